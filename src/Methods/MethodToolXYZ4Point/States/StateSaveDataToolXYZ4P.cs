/*
 * Shows the result of a four-point tool XYZ measurement on the shared measurement-data page and
 * writes it out when the user saves. Its overrides fill in the page layout, the page values, the
 * language-dependent labels and the save step of StateSaveData. This variant shows three read-only
 * values plus the measurement error, and saves the location data against "#BASE".
 */
using System;
using BelneVel.Measurement.StatesCommon;
using SK_CALLBACK = System.EventHandler;

namespace BelneVel.Measurement.Methods.MethodToolXYZ4Point.States
{
    public class StateSaveDataToolXYZ4P : StateSaveData
    {
        public StateSaveDataToolXYZ4P(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// Tool number and name can't be edited here; only the first three values and the error
        /// field are made visible.
        /// </summary>
        protected override void InitPageProperties()
        {
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;

            this.MeasurementDataPage.ShowFrame1();
            this.MeasurementDataPage.ShowFirst3ValuesReadOnly();
            this.MeasurementDataPage.ShowError();
        }

        protected override void SetPageData()
        {
            // dNewData must hold at least three entries, because indices 0 to 2 are read into the
            // three shown values.
            this.MeasurementDataPage.Frame1Index = this.measuredData.nToolNum;
            this.MeasurementDataPage.FrameName = this.measuredData.strToolName;
            this.MeasurementDataPage.FrameVal1 = this.measuredData.dNewData[0];
            this.MeasurementDataPage.FrameVal2 = this.measuredData.dNewData[1];
            this.MeasurementDataPage.FrameVal3 = this.measuredData.dNewData[2];
            this.MeasurementDataPage.ErrorVal = this.measuredData.dMeasureError;
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            this.MeasurementDataPage.Frame1IndexLabel =
                this.measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            this.MeasurementDataPage.FrameNameLabel =
                this.measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            // The hint text gets the result of GetActionsString as its argument.
            this.MeasurementDataPage.ToDo = 
                this.measCtrl.GetLanguageString(LanguageKey.TODO_FINISH_WITHACTIONS, GetActionsString());
        }

        /// <summary>
        /// Joins three softkey labels with ", " into a single string (for example "L1, L2, L3") and
        /// returns it as the only element of the array.
        /// </summary>
        private string[] GetActionsString()
        {
            return new string[] { 
              this.measCtrl.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_ToolABC2P) 
                    + ", " 
                    + this.measCtrl.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_ToolABCWorld)
                    + ", "
                    + this.measCtrl.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_ToolLoad) };
        }

        protected override bool SaveData()
        {
            bool bMeasuredOK = false;

            // The follow-up steps below run only when SaveTool reports success.
            bMeasuredOK = this.measuredData.SaveTool(this.measuredData.GetLocNewDataInString(), "#BASE");
            if (bMeasuredOK)
            {
                // On success it stores the reference point, the measured points and the log entry,
                // then makes nToolNum the current tool; the order of these calls is kept as shown.
                this.measuredData.SaveRefPt();
                this.measuredData.SaveMeasuredPointsTool(LanguageKey.TOOL_XYZ4P, 1);
                this.measuredData.LogDataToolXYZ4Point(LanguageKey.TOOL_XYZ4P);
                this.measuredData.VWSetCurToolBase(this.measuredData.nToolNum);
            }

            // Only SaveTool's result is returned; the follow-up calls can't change it.
            return bMeasuredOK;
        }
    }
}

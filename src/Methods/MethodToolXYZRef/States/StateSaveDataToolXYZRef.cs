/*
 * Shows the result of a tool XYZ reference measurement on the measurement-data page and saves it.
 * It shows three read-only values and no error field, and saves the location data against "#BASE".
 * GetActionsString is virtual, so a derived state such as the calibration-plate one can change the
 * action hint while keeping the rest.
 */
using System;
using BelneVel.Measurement.StatesCommon;
using SK_CALLBACK = System.EventHandler;

namespace BelneVel.Measurement.Methods.MethodToolXYZRef.States
{
    public class StateSaveDataToolXYZRef : StateSaveData
    {
        public StateSaveDataToolXYZRef(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// Unlike the four-point state, ShowError is not called, so no error field appears.
        /// </summary>
        protected override void InitPageProperties()
        {
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;

            this.MeasurementDataPage.ShowFrame1();
            this.MeasurementDataPage.ShowFirst3ValuesReadOnly();
        }

        protected override void SetPageData()
        {
            // Only the first three entries of dNewData are shown.
            this.MeasurementDataPage.Frame1Index = this.measuredData.nToolNum;
            this.MeasurementDataPage.FrameName = this.measuredData.strToolName;
            this.MeasurementDataPage.FrameVal1 = this.measuredData.dNewData[0];
            this.MeasurementDataPage.FrameVal2 = this.measuredData.dNewData[1];
            this.MeasurementDataPage.FrameVal3 = this.measuredData.dNewData[2];
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            this.MeasurementDataPage.Frame1IndexLabel =
                this.measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            this.MeasurementDataPage.FrameNameLabel =
                this.measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            // The hint is built through the virtual GetActionsString, so an override in a subclass
            // changes this text.
            this.MeasurementDataPage.ToDo = 
                this.measCtrl.GetLanguageString(LanguageKey.TODO_FINISH_WITHACTIONS, GetActionsString());
        }

        /// <summary>
        /// Returns one element holding three softkey labels joined by ", ".
        /// </summary>
        protected virtual string[] GetActionsString()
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

            // Follow-up steps run only if SaveTool returns true.
            bMeasuredOK = this.measuredData.SaveTool(this.measuredData.GetLocNewDataInString(), "#BASE");
            if (bMeasuredOK)
            {
                // Stores the reference point, then the points (argument 1) and the log under
                // TOOL_XYZREF, then makes nToolNum the current tool.
                this.measuredData.SaveRefPt();
                this.measuredData.SaveMeasuredPointsTool(LanguageKey.TOOL_XYZREF, 1);
                this.measuredData.LogDataToolXYZRef(LanguageKey.TOOL_XYZREF);
                this.measuredData.VWSetCurToolBase(this.measuredData.nToolNum);
            }

            return bMeasuredOK;
        }
    }
}

/*
 * Shows and saves the result of a direct workpiece measurement. Unlike the tool states, it shows
 * all six values read-only and saves the full new data with GetNewDataInString against "#TCP". It
 * also skips SaveRefPt. Its own softkey bar and a hint listing only the load action go with it.
 */
using System;
using BelneVel.Measurement.StatesCommon;
using SK_CALLBACK = System.EventHandler;

namespace BelneVel.Measurement.Methods.MethodWorkpieceDirect.States
{
    public class StateSaveDataWorkpieceDirect : StateSaveData
    {
        public StateSaveDataWorkpieceDirect(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// No error field is shown; six read-only values are shown in place of three.
        /// </summary>
        protected override void InitPageProperties()
        {
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;

            this.MeasurementDataPage.ShowFrame1();
            this.MeasurementDataPage.Show6ValuesReadOnly();
        }

        protected override void SetPageData()
        {
            // dNewData needs at least six entries, because indices 0 to 5 fill the six value
            // fields.
            this.MeasurementDataPage.Frame1Index = this.measuredData.nToolNum;
            this.MeasurementDataPage.FrameName = this.measuredData.strToolName;
            this.MeasurementDataPage.FrameVal1 = this.measuredData.dNewData[0];
            this.MeasurementDataPage.FrameVal2 = this.measuredData.dNewData[1];
            this.MeasurementDataPage.FrameVal3 = this.measuredData.dNewData[2];
            this.MeasurementDataPage.FrameVal4 = this.measuredData.dNewData[3];
            this.MeasurementDataPage.FrameVal5 = this.measuredData.dNewData[4];
            this.MeasurementDataPage.FrameVal6 = this.measuredData.dNewData[5];
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            // Labels use the workpiece keys, although the index and name still come from nToolNum
            // and strToolName.
            this.MeasurementDataPage.Frame1IndexLabel =
                this.measCtrl.GetLanguageString(LanguageKey.WORKPIECE_NUM);
            this.MeasurementDataPage.FrameNameLabel =
                this.measCtrl.GetLanguageString(LanguageKey.WORKPIECE_NAME);
            this.MeasurementDataPage.ToDo =
                this.measCtrl.GetLanguageString(LanguageKey.TODO_FINISH_WITHACTIONS, GetActionsString());
        }

        /// <summary>
        /// Returns only the load softkey label, as the single element.
        /// </summary>
        private string[] GetActionsString()
        {
            return new string[] { 
              this.measCtrl.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_ToolLoad) };
        }

        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_LOAD_PTS_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            bool bMeasuredOK = false;

            // Passes the full new data, not just its location part, with "#TCP"; the later steps
            // depend on this returning true.
            bMeasuredOK = this.measuredData.SaveTool(this.measuredData.GetNewDataInString(), "#TCP");
            if (bMeasuredOK)
            {
                // Passes 3 to SaveMeasuredPointsTool where the tool states pass 1, and no
                // reference point is saved.
                this.measuredData.SaveMeasuredPointsTool(LanguageKey.WORKPIECE_DIRECT, 3);
                // The log flags are true and false; the indirect state passes true and true.
                this.measuredData.LogDataWorkpiece(LanguageKey.WORKPIECE_DIRECT, true, false);
                this.measuredData.VWSetCurToolBase(this.measuredData.nToolNum);
            }

            return bMeasuredOK;
        }
    }
}

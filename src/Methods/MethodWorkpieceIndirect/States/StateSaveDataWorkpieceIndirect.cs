/*
 * Shows and saves the result of an indirect workpiece measurement. It mirrors the direct workpiece
 * state: six read-only values, full new data saved against "#TCP", and the same softkey bar and
 * hint. It also shows the measurement error and passes true as the last log flag.
 */
using System;
using BelneVel.Measurement.StatesCommon;
using SK_CALLBACK = System.EventHandler;

namespace BelneVel.Measurement.Methods.MethodWorkpieceIndirect.States
{
    public class StateSaveDataWorkpieceIndirect : StateSaveData
    {
        public StateSaveDataWorkpieceIndirect(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// ShowError is called before Show6ValuesReadOnly, so the error field is visible too.
        /// </summary>
        protected override void InitPageProperties()
        {
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;

            this.MeasurementDataPage.ShowFrame1();
            this.MeasurementDataPage.ShowError();
            this.MeasurementDataPage.Show6ValuesReadOnly();
        }

        protected override void SetPageData()
        {
            // dNewData needs six entries; ErrorVal is filled from dMeasureError in addition.
            this.MeasurementDataPage.Frame1Index = this.measuredData.nToolNum;
            this.MeasurementDataPage.FrameName = this.measuredData.strToolName;
            this.MeasurementDataPage.FrameVal1 = this.measuredData.dNewData[0];
            this.MeasurementDataPage.FrameVal2 = this.measuredData.dNewData[1];
            this.MeasurementDataPage.FrameVal3 = this.measuredData.dNewData[2];
            this.MeasurementDataPage.FrameVal4 = this.measuredData.dNewData[3];
            this.MeasurementDataPage.FrameVal5 = this.measuredData.dNewData[4];
            this.MeasurementDataPage.FrameVal6 = this.measuredData.dNewData[5];
            this.MeasurementDataPage.ErrorVal = this.measuredData.dMeasureError;
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            this.MeasurementDataPage.Frame1IndexLabel =
                this.measCtrl.GetLanguageString(LanguageKey.WORKPIECE_NUM);
            this.MeasurementDataPage.FrameNameLabel =
                this.measCtrl.GetLanguageString(LanguageKey.WORKPIECE_NAME);
            // The hint lists only the load softkey, as in the direct state.
            this.MeasurementDataPage.ToDo =
                this.measCtrl.GetLanguageString(LanguageKey.TODO_FINISH_WITHACTIONS, GetActionsString());
        }

        /// <summary>
        /// Returns the load softkey label as the only element.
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

            // Saves the full new data against "#TCP"; the steps below need this to succeed.
            bMeasuredOK = this.measuredData.SaveTool(this.measuredData.GetNewDataInString(), "#TCP");
            if (bMeasuredOK)
            {
                // Both methods of the tool (3), as in the direct method: the four points give the
                // whole frame.
                this.measuredData.SaveMeasuredPointsTool(LanguageKey.WORKPIECE_INDIRECT, 3);
                // The last flag is true here and false in the direct state, which is the only
                // difference between their logging calls.
                this.measuredData.LogDataWorkpiece(LanguageKey.WORKPIECE_INDIRECT, true, true);
                this.measuredData.VWSetCurToolBase(this.measuredData.nToolNum);
            }

            return bMeasuredOK;
        }
    }
}

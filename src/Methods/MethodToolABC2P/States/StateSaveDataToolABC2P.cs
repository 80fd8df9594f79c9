/*
 * Shows and saves a tool orientation from the ABC2P method. The read-only page shows the tool
 * number and name and only dNewData[3] to dNewData[5]. SaveData writes the string from
 * GetOriNewDataInString with SaveTool tagged "#BASE". Only on success does it call SaveRefPtOri,
 * store measured points on the tool side, log and call VWSetCurToolBase with nToolNum.
 */
namespace BelneVel.Measurement.Methods.MethodToolABC2P.States
{
    public class StateSaveDataToolABC2P:BelneVel.Measurement.StatesCommon.StateSaveData
    {

        public StateSaveDataToolABC2P(BelneVel.Measurement.Measurement measCtrl, MeasuredData measuredData):
            base(measCtrl, measuredData)
        {
            
        }

        protected override void InitPageProperties()
        {            
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
            this.MeasurementDataPage.ShowFrame1();            
            // Only values four to six are shown, matching the three entries SetPageData fills.
            this.MeasurementDataPage.ShowSecond3ValuesReadOnly(true);            
        }

        protected override void SetPageData()
        {
            this.MeasurementDataPage.Frame1Index = this.measuredData.nToolNum;
            this.MeasurementDataPage.FrameName = this.measuredData.strToolName;
            // dNewData[0] to dNewData[2] are not put on this page.
            this.MeasurementDataPage.FrameVal4 = this.measuredData.dNewData[3];
            this.MeasurementDataPage.FrameVal5 = this.measuredData.dNewData[4];
            this.MeasurementDataPage.FrameVal6 = this.measuredData.dNewData[5];
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            this.MeasurementDataPage.ToDo = this.measCtrl.
                GetLanguageString(LanguageKey.TODO_FINISH_WITHACTIONS, this.GetActionsString());
        }
        /// <summary>
        /// Returns a one-element array holding the softkey label for SOFTKEYBAR_ToolLoad.
        /// </summary>
        private string[] GetActionsString()
        {
            string[] actions = new string[1];
            actions[0] = this.measCtrl.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_ToolLoad);
            return actions;
        }

        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_LOAD_PTS_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            // Only the orientation string is written. The follow-up steps run only on a true
            // result.
            bool bok = measuredData.SaveTool(measuredData.GetOriNewDataInString(), "#BASE");                    
            if (bok)
            {
                // SaveRefPtOri runs before the points are stored and the log is written.
                measuredData.SaveRefPtOri();
                measuredData.SaveMeasuredPointsTool(LanguageKey.TOOL_ABC2P,2);
                measuredData.LogDataToolABC2Point(LanguageKey.TOOL_ABC2P);
                measuredData.VWSetCurToolBase(measuredData.nToolNum); 
            }
            return bok;
        }

    }
}

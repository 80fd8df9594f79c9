/*
 * Shows and saves a tool orientation from the ABCWorld method. The read-only page shows the tool
 * number and name and only dNewData[3] to dNewData[5]. SaveData writes the string from
 * GetOriNewDataInString with SaveTool tagged "#BASE". Only on success does it call SaveRefPtOri,
 * store tool-side points under TOOL_ABC_WORLD, log and call VWSetCurToolBase with nToolNum.
 */
namespace BelneVel.Measurement.Methods.MethodToolABCWorld.States
{
    public class StateSaveDataToolABCWorld : BelneVel.Measurement.StatesCommon.StateSaveData
    {

        public StateSaveDataToolABCWorld(BelneVel.Measurement.Measurement measCtrl, MeasuredData measuredData):
            base(measCtrl, measuredData)
        {
            
        }

        protected override void InitPageProperties()
        {            
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
            this.MeasurementDataPage.ShowFrame1();            
            // Only the second three values are shown, matching the three entries SetPageData
            // fills.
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
            actions[0]=this.measCtrl.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_ToolLoad);
            return actions;
        }


        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_LOAD_PTS_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            // Follow-up steps run only when SaveTool returns true, starting with SaveRefPtOri.
            bool bok = measuredData.SaveTool(measuredData.GetOriNewDataInString(), "#BASE");                    
            if (bok)
            {
                measuredData.SaveRefPtOri();
                measuredData.SaveMeasuredPointsTool(LanguageKey.TOOL_ABC_WORLD, 2);
                measuredData.LogDataToolABCWorld(LanguageKey.TOOL_ABC_WORLD);
                measuredData.VWSetCurToolBase(measuredData.nToolNum); 
            }
            return bok;
        }

    }
}

/*
 * Shows and saves a tool entered by number. The read-only page shows the tool number and name and
 * all six values from measuredData.dNewData. SaveData writes the full data from GetNewDataInString
 * with SaveTool tagged "#BASE". Only on success does it store tool-side points, log under
 * TOOL_NUM_ENTRY and call VWSetCurToolBase with nToolNum.
 */
namespace BelneVel.Measurement.Methods.MethodToolNumEntry.States
{
    public class StateSaveDataToolNum : BelneVel.Measurement.StatesCommon.StateSaveData
    {

        public StateSaveDataToolNum(BelneVel.Measurement.Measurement measCtrl, MeasuredData measuredData):
            base(measCtrl, measuredData)
        {
            
        }
        protected override void InitPageProperties()
        {            
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
            this.MeasurementDataPage.ShowFrame1();            
            // All six values are shown here, unlike the ABC tool states, which show only the
            // second three.
            this.MeasurementDataPage.Show6ValuesReadOnly();            
        }

        protected override void SetPageData()
        {
            this.MeasurementDataPage.Frame1Index = this.measuredData.nToolNum;
            this.MeasurementDataPage.FrameName = this.measuredData.strToolName;
            // dNewData indexes 0 to 5 fill FrameVal1 to FrameVal6, so the array needs at least six
            // entries.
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
            // The bar has the LOAD entry but no PTS entry.
            return Measurement.SK_LOAD_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            // Writes the full six-value string rather than orientation only, and no SaveRefPtOri
            // call follows.
            bool bok = measuredData.SaveTool(measuredData.GetNewDataInString(),"#BASE");                    
            if (bok)
            {
                // The same TOOL_NUM_ENTRY key tags both the stored points and the log entry.
                measuredData.SaveMeasuredPointsTool(LanguageKey.TOOL_NUM_ENTRY, 3);
                measuredData.LogDataToolNum(LanguageKey.TOOL_NUM_ENTRY);
                measuredData.VWSetCurToolBase(measuredData.nToolNum); 
            }
            return bok;
        }

    }
}

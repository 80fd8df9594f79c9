/*
 * Shows and saves a fixed tool entered by number. The read-only page shows the base number and
 * name and six values from measuredData.dNewData, with fixed-tool labels. SaveData writes the
 * values with SaveBase tagged "#TCP". Only on success does it store measured points on the base
 * side, log under FIXED_TOOL_NUM_ENTRY and call VWSetCurToolBase.
 */
namespace BelneVel.Measurement.Methods.MethodFixedToolNumEntry.States
{
    public class StateSaveDataFixedToolNum : BelneVel.Measurement.StatesCommon.StateSaveData
    {

        public StateSaveDataFixedToolNum(BelneVel.Measurement.Measurement measCtrl, MeasuredData measuredData):
            base(measCtrl, measuredData)
        {
            
        }
        /// <summary>
        /// Same setup as the measured fixed tool: number, name and all six values are locked.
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
            // Base number and name are shown unchanged; there is no mode switch in this state.
            this.MeasurementDataPage.Frame1Index = this.measuredData.nBaseNum;
            this.MeasurementDataPage.FrameName = this.measuredData.strBaseName;
            // dNewData indexes 0 to 5 fill FrameVal1 to FrameVal6 in order.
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
            // The fixed-tool label keys are used in every case.
            this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NUM);
            this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NAME);
            this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_FINISH);
        }


        protected override string OnGetStateSKBar()
        {
            // Returns the bar without the PTS entry, unlike the measured fixed tool state.
            return Measurement.SK_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            // Follow-up steps run only when SaveBase returns true; a false result is passed back
            // unchanged.
            bool bok = measuredData.SaveBase(measuredData.GetNewDataInString(), "#TCP");                    
            if (bok)
            {
                // One key tags both the stored points and the log entry.
                measuredData.SaveMeasuredPointsBase(LanguageKey.FIXED_TOOL_NUM_ENTRY);
                measuredData.LogDataFixedToolNum(LanguageKey.FIXED_TOOL_NUM_ENTRY);
                // Activation passes nBaseNum, as the measured fixed tool step does.
                measuredData.VWSetCurToolBase(measuredData.nBaseNum); 
            }
            return bok;
        }

    }
}

/*
 * Shows and saves a measured fixed tool. The read-only page shows the base number and name and six
 * values from measuredData.dNewData, with fixed-tool labels. SaveData writes the values with
 * SaveBase tagged "#TCP". Only on success does it store measured points on the base side, log
 * under FIXED_TOOL and call VWSetCurToolBase.
 */
namespace BelneVel.Measurement.Methods.MethodFixedTool.States
{
    public class StateSaveDataFixedTool:BelneVel.Measurement.StatesCommon.StateSaveData
    {

        public StateSaveDataFixedTool(BelneVel.Measurement.Measurement measCtrl, MeasuredData measuredData):
            base(measCtrl, measuredData)
        {
            
        }

        protected override void InitPageProperties()
        {            
            this.MeasurementDataPage.NameIsReadOnly = true;
            // Number and name come from measuredData, so the page locks them together with the six
            // values.
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
            this.MeasurementDataPage.ShowFrame1();            
            this.MeasurementDataPage.Show6ValuesReadOnly();            
        }

        protected override void SetPageData()
        {
            // The fixed tool is shown under the base number and base name, not under a tool
            // number.
            this.MeasurementDataPage.Frame1Index = this.measuredData.nBaseNum;
            this.MeasurementDataPage.FrameName = this.measuredData.strBaseName;
            // dNewData indexes 0 to 5 fill FrameVal1 to FrameVal6, so at least six entries are
            // needed.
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
            // The fixed-tool label keys are used in every case; no IsEKOnly check is made here.
            this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NUM);
            this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NAME);
            this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_FINISH);
        }


        protected override string OnGetStateSKBar()
        {
            // Returns the bar with the PTS entry, unlike the number-entry fixed tool state.
            return Measurement.SK_PTS_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            // If SaveBase returns false, no points or log are written and false is returned.
            bool bok = measuredData.SaveBase(measuredData.GetNewDataInString(), "#TCP");                    
            if (bok)
            {
                // The same LanguageKey.FIXED_TOOL key tags both the stored points and the log
                // entry.
                measuredData.SaveMeasuredPointsBase(LanguageKey.FIXED_TOOL);
                measuredData.LogDataFixedTool(LanguageKey.FIXED_TOOL);
                // The fixed tool is activated under the base number it was saved and shown under.
                measuredData.VWSetCurToolBase(measuredData.nBaseNum); 
            }
            return bok;
        }

    }
}

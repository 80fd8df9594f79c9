/*
 * Shows and saves a fixed tool in the ExtMach method. In measCtrl.IsEKOnly mode the read-only page
 * shows the machine number minus one and the machine name. Otherwise it shows the base number and
 * name, plus six values from measuredData.dNewData in both cases. SaveData writes the values with
 * SaveRemoteBase tagged "#TCP". Only on success does it store measured points on the base side,
 * log under a key picked by the same flag and call VWSetCurToolBase.
 */
namespace BelneVel.Measurement.Methods.MethodFixedToolExtMach.States
{
	public class StateSaveDataFixedToolExtMach:BelneVel.Measurement.StatesCommon.StateSaveData
	{
		public StateSaveDataFixedToolExtMach(BelneVel.Measurement.Measurement measCtrl, MeasuredData measuredData):
            base(measCtrl, measuredData)
        {
            
        }
		
        protected override void InitPageProperties()
        {            
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
            this.MeasurementDataPage.ShowFrame1();            
            // Both frame fields and all six values are read-only; they come from measuredData.
            this.MeasurementDataPage.Show6ValuesReadOnly();            
        }

        protected override void SetPageData()
        {
            // For example, with IsEKOnly and nMachineNum 2 the page shows 1 and strMachineName.
            // Without IsEKOnly it shows nBaseNum and strBaseName unchanged.
            if (this.measCtrl.IsEKOnly)
            {
                this.MeasurementDataPage.Frame1Index = this.measuredData.nMachineNum - 1;
                this.MeasurementDataPage.FrameName = this.measuredData.strMachineName;
            }
            else
            {
                this.MeasurementDataPage.Frame1Index = this.measuredData.nBaseNum;
                this.MeasurementDataPage.FrameName = this.measuredData.strBaseName;
            }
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
            // The labels use the same IsEKOnly test as SetPageData, so each label names the same
            // kind of frame as the value beside it.
            if (this.measCtrl.IsEKOnly)
            {
                this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
            }
            else
            {
                this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NUM);
                this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NAME);
            }
            this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_FINISH);
        }

        protected override string OnGetStateSKBar()
        {
            // Returns the bar with the PTS entry, as the plain fixed tool state does.
            return Measurement.SK_PTS_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            // This uses SaveRemoteBase rather than the SaveBase of the plain fixed tool state. The
            // follow-up steps run only on a true result.
            bool bok = measuredData.SaveRemoteBase(measuredData.GetNewDataInString(), "#TCP");                    
            if (bok)
            {
                string strBaseName;
                // Only the key for the stored points and the log differs between the two modes.
                if (this.measCtrl.IsEKOnly)
                {
                    strBaseName = LanguageKey.FIXED_TOOL_EXT_KIN;
                }
                else
                {
                    strBaseName = LanguageKey.FIXED_TOOL_EXT_MACH;
                }
                measuredData.SaveMeasuredPointsBase(strBaseName);
                measuredData.LogDataFixedToolExtMach(strBaseName);
                // Activation passes the base number the fixed tool was saved under, in both modes.
                measuredData.VWSetCurToolBase(measuredData.nBaseNum); 
            }
            return bok;
        }

	}
}

/*
 * Shows and saves a root whose six values were entered by number. The page shows the machine
 * number and name and the values from measuredData.dNewData, all read-only, with labels chosen by
 * measCtrl.IsEKOnly. Saving calls SaveMachineRoot. Only on success does it store measured points
 * on the machine side and log under a mode-specific key; no VWSetCurToolBase call follows.
 */
namespace BelneVel.Measurement.Methods.MethodExtMachRootNumEntry.States
{
	public class StateSaveDataExtMachRootNum:BelneVel.Measurement.StatesCommon.StateSaveData
	{
		public StateSaveDataExtMachRootNum(BelneVel.Measurement.Measurement measCtrl, MeasuredData measuredData):
            base(measCtrl, measuredData)
        {
            
        }
		
        protected override void InitPageProperties()
        {            
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
            this.MeasurementDataPage.ShowFrame1();            
            // No error field is shown here, unlike the measured root page.
            this.MeasurementDataPage.Show6ValuesReadOnly();            
        }

        protected override void SetPageData()
        {
			// IsEKOnly mode shows the machine number minus one, e.g. 4 is shown as 3. Otherwise
			// nMachineNum is shown as is.
			if(this.measCtrl.IsEKOnly)
			{
				this.MeasurementDataPage.Frame1Index = this.measuredData.nMachineNum-1;
			}
			else
			{
				this.MeasurementDataPage.Frame1Index = this.measuredData.nMachineNum;
			}
			this.MeasurementDataPage.FrameName = this.measuredData.strMachineName;
            // Indexes 0 to 5 of dNewData fill FrameVal1 to FrameVal6, so the array needs at least
            // six entries.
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
			if(this.measCtrl.IsEKOnly)
			{
				this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
			}
			else
			{
				this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.MACHINE_NUM);
                this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.MACHINE_NAME);
            }
            this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_FINISH);
        }


        protected override string OnGetStateSKBar()
        {
            // Returns the bar without the PTS entry, unlike the measured root state.
            return Measurement.SK_BACK_SAVE_CANCEL;
        }
		
        protected override bool SaveData()
        {
            // Follow-up steps run only when SaveMachineRoot returns true, and that result is
            // passed back unchanged.
            bool bok = measuredData.SaveMachineRoot(measuredData.GetNewDataInString());                    
            if (bok)
            {
                string strRootName;
                // The mode only picks the key shared by the stored points and the log entry.
                if (this.measCtrl.IsEKOnly)
                {
                    strRootName = LanguageKey.EXTKIN_ROOT_NUM_ENTRY;
                }
                else
                {
                    strRootName = LanguageKey.EXTMACH_ROOT_NUM_ENTRY;
                }
                measuredData.SaveMeasuredPointsMachine(strRootName,1);
                measuredData.LogDataExtMachRootNum(strRootName);
            }
            return bok;
        }

	}
}

/*
 * Shows and saves the result of a measured root. The read-only page shows the machine number and
 * name, six values from measuredData.dNewData and the error dMeasureError, with labels chosen by
 * measCtrl.IsEKOnly. Saving goes through SaveMachineRoot. Only when that succeeds are the measured
 * points stored on the machine side, a log entry written under a mode-specific key and
 * VWSetCurToolBase called with nToolNum.
 */
namespace BelneVel.Measurement.Methods.MethodExtMachRoot.States
{
    public class StateSaveDataExtMachRoot : BelneVel.Measurement.StatesCommon.StateSaveData
    {
		public StateSaveDataExtMachRoot(BelneVel.Measurement.Measurement measCtrl, MeasuredData measuredData):
            base(measCtrl, measuredData)
        {
            
        }
		
        protected override void InitPageProperties()
        {            
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
            this.MeasurementDataPage.ShowFrame1();            
            this.MeasurementDataPage.Show6ValuesReadOnly();     
            // Unlike the number-entry root state, this page also shows the error field, which
            // SetPageData fills with dMeasureError.
            this.MeasurementDataPage.ShowError();       
        }
		
		protected override void SetPageData()
        {
			// The name is always strMachineName; only the number depends on the mode. For example,
			// nMachineNum 2 is shown as 1 in IsEKOnly mode and as 2 otherwise.
			this.MeasurementDataPage.FrameName = this.measuredData.strMachineName;
			if(this.measCtrl.IsEKOnly)
			{
				this.MeasurementDataPage.Frame1Index = this.measuredData.nMachineNum-1;
			}
			else
			{
				this.MeasurementDataPage.Frame1Index = this.measuredData.nMachineNum;
			}
            // Indexes 0 to 5 of dNewData fill FrameVal1 to FrameVal6, so the array needs at least
            // six entries.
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
            // Returns the bar with the PTS entry, where the number-entry root state uses
            // SK_BACK_SAVE_CANCEL.
            return Measurement.SK_PTS_BACK_SAVE_CANCEL;
        }
		
        protected override bool SaveData()
        {
            // Follow-up steps run only on a true result, so a failed save writes no points and no
            // log, and false is returned.
            bool bok = measuredData.SaveMachineRoot(measuredData.GetNewDataInString());                    
            if (bok)
            {
                string strRootName;
				// The mode only picks the key used for both the stored points and the log entry.
				if(this.measCtrl.IsEKOnly)
				{
					strRootName=LanguageKey.EXTKIN_ROOT;
				}
				else
				{                    
					strRootName=LanguageKey.EXTMACH_ROOT;
				}
                measuredData.SaveMeasuredPointsMachine(strRootName,1);
                measuredData.LogDataMachineRoot(strRootName);
                // nToolNum is passed here, not nMachineNum.
                measuredData.VWSetCurToolBase(measuredData.nToolNum); 
            }
            return bok;
        }

    }
}

/*
 * Fills and saves a read-only data page for an offset entered by number. The page shows a frame
 * number, a name and six values from measuredData.dNewData. Its labels, number and name switch
 * between the machine fields and the base fields on measCtrl.IsEKOnly. Saving writes the values
 * with SaveRemoteBase tagged "#BASE". Only if that write succeeds does it store measured points,
 * write a log entry and call VWSetCurToolBase.
 */
namespace BelneVel.Measurement.Methods.MethodExtMachOffsetNumEntry.States
{
	public class StateSaveDataExtMachOffsetNum:BelneVel.Measurement.StatesCommon.StateSaveData
	{
		public StateSaveDataExtMachOffsetNum(BelneVel.Measurement.Measurement measCtrl, MeasuredData measuredData):
            base(measCtrl, measuredData)
        {
            
        }
		
        /// <summary>
        /// Number and name come from measuredData, so the page locks them along with the six
        /// values.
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
            // In IsEKOnly mode the page shows the machine number minus one, e.g. nMachineNum 3 is
            // shown as 2, with strMachineName. Otherwise nBaseNum and strBaseName are shown
            // unchanged.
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
            // dNewData must hold at least six entries; indexes 0 to 5 fill FrameVal1 to FrameVal6
            // in order.
            this.MeasurementDataPage.FrameVal1 = this.measuredData.dNewData[0];
            this.MeasurementDataPage.FrameVal2 = this.measuredData.dNewData[1];
            this.MeasurementDataPage.FrameVal3 = this.measuredData.dNewData[2];
            this.MeasurementDataPage.FrameVal4 = this.measuredData.dNewData[3];
            this.MeasurementDataPage.FrameVal5 = this.measuredData.dNewData[4];
            this.MeasurementDataPage.FrameVal6 = this.measuredData.dNewData[5];
        }

        protected override void OnNewLanguage()
        {
            // The inherited labels are set first. The number and name labels are then overwritten
            // to match the same IsEKOnly branch that SetPageData uses.
            base.OnNewLanguage();
            if (this.measCtrl.IsEKOnly)
            {
                this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
            }
            else
            {
                this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
                this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.BASE_NAME);
            }
            this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_FINISH);
        }


        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            // GetNewDataInString sends all six values as one string. Every later step runs only if
            // this write returns true, so a failed write stores no points and writes no log.
            bool bok = measuredData.SaveRemoteBase(measuredData.GetNewDataInString(), "#BASE");                    
            if (bok)
            {
                string strBaseName;
				// Only in IsEKOnly mode are the points also stored on the machine side. This
				// happens before the base-side store that both modes run.
				if(this.measCtrl.IsEKOnly)
				{
					strBaseName=LanguageKey.EXTKIN_OFFSET_NUM_ENTRY;	
					measuredData.SaveMeasuredPointsMachine(strBaseName,2);
				}
				else
				{                    
					strBaseName=LanguageKey.EXTMACH_OFFSET_NUM_ENTRY;
				}                            
                measuredData.SaveMeasuredPointsBase(strBaseName);
                measuredData.LogDataExtMachOffset(strBaseName);
                // Both modes pass nBaseNum here, even though IsEKOnly mode shows the machine
                // number on the page.
                measuredData.VWSetCurToolBase(measuredData.nBaseNum); 
            }
            return bok;
        }

    }
}

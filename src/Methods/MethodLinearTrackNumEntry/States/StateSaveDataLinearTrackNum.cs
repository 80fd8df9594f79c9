/*
 * Reuses the linear-track save state, with its page, dialog and SaveData flow, for a track entered
 * by number. It hides the error field and uses the bar without PTS. In SaveDataNow it logs under
 * LINEAR_TRACK_NUM_ENTRY, skips VWSetCurToolBase and fills the frame wrappers before handing
 * measuredData to the page.
 */
namespace BelneVel.Measurement.Methods.MethodLinearTrackNumEntry.States
{
    public class StateSaveDataLinearTrackNum : BelneVel.Measurement.Methods.MethodLinearTrack.States.StateSaveDataLinearTrack
    {
        public StateSaveDataLinearTrackNum(BelneVel.Measurement.Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
            
        }
		
        protected override void InitPageProperties()
        {            
            // ShowError is not called, so this page has no error field, unlike the parent's page.
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
            this.MeasurementDataPage.ShowFrame1();            
            this.MeasurementDataPage.Show6ValuesReadOnly();            
        }


        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_BACK_SAVE_CANCEL;
        }
		
        /// <summary>
        /// Called by the inherited dialog handler after a yes or no answer. Nothing after the write
        /// runs if SaveLinearTrack returns false.
        /// </summary>
        protected override void SaveDataNow()
        {
            bool bok = measuredData.SaveLinearTrack(measuredData.GetNewDataInString(FramePrefix.WithoutFramePrefix));                    
            if (bok)
            {
                measuredData.SaveMeasuredPointsMachine(LanguageKey.LINEAR_TRACK_NUM_ENTRY,1);
                measuredData.LogDataLinearTrack(LanguageKey.LINEAR_TRACK_NUM_ENTRY);
                if (this.measuredData.bProgramsUpdated)
                {
                    this.measuredData.GetTrackDataInFrameWrappers();
                    //write trackdata after filling frame wrappers (if choosing "yes")
                    this.SavePage.measuredData = this.measuredData;
                    this.SavePage.DoUpdate = true;
                }
                else
                {
                    // With a no answer the method ends without a page update.
                    this.measCtrl.cancelMethod();
                }
            }
        }

    }
}

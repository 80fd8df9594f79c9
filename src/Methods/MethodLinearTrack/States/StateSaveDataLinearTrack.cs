/*
 * Shows and saves a measured linear track on its own PageSaveLinearTrack, which is created on the
 * first show and reused afterwards. Saving takes two steps. SaveData only opens a yes/no/cancel
 * dialog about updating points and returns false. The answer sets measuredData.bProgramsUpdated
 * and calls SaveDataNow, which writes the values with SaveLinearTrack. After a successful write,
 * the state either hands measuredData to the page and sets DoUpdate when bProgramsUpdated is true,
 * or ends the method with cancelMethod.
 */
using BelneVel.KRCModel.Messages;
using BelneVel.Measurement.Pages;

namespace BelneVel.Measurement.Methods.MethodLinearTrack.States
{
    public class StateSaveDataLinearTrack : BelneVel.Measurement.StatesCommon.StateSaveData
    {
        /// <summary>
        /// Null until the first ShowPage call. It is also assigned to MeasurementDataPage, so the
        /// inherited page code writes to this page.
        /// </summary>
        protected PageSaveLinearTrack SavePage;
        /// <summary>
        /// Set by AskUserToUpdatePoints and read, then cleared, by the answer handler.
        /// </summary>
        private DialogData updatePointsDialog;
		
        public StateSaveDataLinearTrack(BelneVel.Measurement.Measurement measCtrl, MeasuredData measuredData):
            base(measCtrl, measuredData)
        {
            
        }
        /// <summary>
        /// Both overrides route to this class's own page handling instead of the base versions.
        /// </summary>
        public override void ShowPage(){OnShowPage();}
        public override void SetFocus(){OnSetFocus();}
		
        private void OnShowPage()
        {
            // The first call builds the page at 0,16 with size 238 by 326, adds it to
            // measCtrl.Controls and runs InitPageProperties once. Later calls only make it visible
            // again.
            if(this.SavePage==null)
            {
                this.SavePage = new PageSaveLinearTrack(this.measCtrl);
                // MeasurementDataPage must point at SavePage before InitPageProperties runs, since
                // that method configures the page through this property.
                this.MeasurementDataPage=this.SavePage;
                this.SavePage.Location = new System.Drawing.Point(0, 16);
                this.SavePage.Size = new System.Drawing.Size(238, 326);
                this.measCtrl.Controls.AddRange(new System.Windows.Forms.Control[]{this.SavePage});
                this.InitPageProperties();
            }
            else
            {
                this.SavePage.Visible=true;
            }
            // Labels, focus and data are refreshed on every show, in this order.
            this.OnNewLanguage();
            this.OnSetFocus();
            this.SetPageData();
        }
		
        protected override void InitPageProperties()
        {            
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
            this.MeasurementDataPage.ShowFrame1();            
            this.MeasurementDataPage.Show6ValuesReadOnly();
            // This page also shows the error field, which SetPageData fills with dErrorAngle.
            this.MeasurementDataPage.ShowError();           
        }
        
        protected override void SetPageData()
        {
            this.MeasurementDataPage.FrameName = this.measuredData.strMachineName;
            // IsEKOnly mode shows nMachineNum minus one, e.g. 5 is shown as 4. Otherwise the
            // number is shown unchanged.
            if(this.measCtrl.IsEKOnly)
            {
                this.MeasurementDataPage.Frame1Index = this.measuredData.nMachineNum-1;
            }
            else
            {
                this.MeasurementDataPage.Frame1Index = this.measuredData.nMachineNum;
            }
            this.MeasurementDataPage.FrameVal1 = this.measuredData.dNewData[0];
            this.MeasurementDataPage.FrameVal2 = this.measuredData.dNewData[1];
            this.MeasurementDataPage.FrameVal3 = this.measuredData.dNewData[2];
            this.MeasurementDataPage.FrameVal4 = this.measuredData.dNewData[3];
            this.MeasurementDataPage.FrameVal5 = this.measuredData.dNewData[4];
            this.MeasurementDataPage.FrameVal6 = this.measuredData.dNewData[5];
            this.MeasurementDataPage.ErrorVal = this.measuredData.dErrorAngle;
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
            this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_FINISH_LINEAR_TRACK);
        }

        private void OnSetFocus()
        {
            // SavePage stays null until ShowPage has run, so focus can be set only after the first
            // show.
            this.SavePage.SetFocus();
        }
        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_PTS_BACK_SAVE_CANCEL;
        }
		
        protected override bool SaveData()
        {
            // Returns false at once. The write happens later in SaveDataNow, and only if the
            // dialog is answered yes or no.
            this.AskUserToUpdatePoints();
            return false;
        }
        /// <summary>
        /// Writes the values without the frame prefix. Points, log and VWSetCurToolBase with
        /// nRefToolNum follow only if the write succeeds; a failed write does nothing more.
        /// </summary>
        protected virtual void SaveDataNow()
        {
            bool bok = measuredData.SaveLinearTrack(measuredData.GetNewDataInString(FramePrefix.WithoutFramePrefix));                    
            if (bok)
            {
                measuredData.SaveMeasuredPointsMachine(LanguageKey.LINEAR_TRACK,1);
                measuredData.LogDataLinearTrack(LanguageKey.LINEAR_TRACK);
                measuredData.VWSetCurToolBase(measuredData.nRefToolNum);
                if (this.measuredData.bProgramsUpdated)
                {
                    this.SavePage.measuredData = this.measuredData;
                    this.SavePage.DoUpdate = true;
                }
                else
                {
                    this.measCtrl.cancelMethod();
                }
            }
        }

        private void AskUserToUpdatePoints()
        {
            // Seven softkeys: yes at 0, no at 1, four blanks at 2 to 5 and cancel at 6. These
            // positions are the answer values the handler switches on.
            string[] strSoftkeys = new string[7];
            strSoftkeys[0] = this.measCtrl.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_YES);
            strSoftkeys[1] = this.measCtrl.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_NO);

            for (int i = 2; i < 6; i++)
            {
                strSoftkeys[i] = "";
            }
            strSoftkeys[6] = this.measCtrl.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_CANCEL);
            try
            {
                // If creating the dialog throws, the exception is sent as info and no dialog waits
                // for an answer, so nothing is saved.
                this.updatePointsDialog = MessageHelper.CreateDialog(Messages.ErrorUpdatePoints, 
                    this.OnAnswerUpdatePointsDialog, strSoftkeys);
             }
             catch (System.Exception ex)
             {
                 MessageHelper.SendInfo(ex);
             }   
        }

        private void OnAnswerUpdatePointsDialog(object sender, MessageEventArgs ea)
        {
            // The answer is read before Remove, and the field is cleared so that the next save
            // opens a fresh dialog.
            int answer = this.updatePointsDialog.Answer;
            this.updatePointsDialog.Remove();
            this.updatePointsDialog = null;
            // Yes and no both save and differ only in bProgramsUpdated. Cancel and any other
            // answer leave the state without saving.
            switch (answer)
            {
                case 0://yes
                    this.measuredData.bProgramsUpdated = true;
                    this.SaveDataNow();   
                    break;
                case 1://no   
                    this.measuredData.bProgramsUpdated = false;
                    this.SaveDataNow();   
                    break;
                case 6: // cancel
                default:
                    break;
            }
        }

        
    }
}

/*
 * Drives a page for choosing the direction of a linear track. On first ShowPage the state creates
 * its own PageTrackDirection and adds it to measCtrl.Controls. Every display sets machine number 2
 * and looks up the machine name once from the controller. The direction list is MINUS then PLUS.
 * Return records whether direction 0 was chosen as measuredData.bTrackDirCorrect, and Cancel hides
 * the page and removes it from the controls.
 */
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.Pages;

namespace BelneVel.Measurement.StatesCommon
{
    /// <summary>
    /// Summary description for StateInputTrackDir.
    /// </summary>
    public class StateInputTrackDir : State
    {
        #region Constructors

        public StateInputTrackDir(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        { }
        #endregion

        #region StateInterface implementation

        public override void ShowPage()
        {
            OnShowPage();
        }

        public override void NewLanguage()
        {
            OnNewLanguage();
        }

        public override void SetFocus()
        {
            OnSetFocus();
        }

        public override void Visible(bool bIsVisible)
        {
            OnVisible(bIsVisible);
        }

        public override bool Measure()
        {
            // The state needs no measurement step and always reports success.
            return true;
        }

        public override IStateInterface Return()
        {
            return OnReturn();
        }

        public override void Cancel()
        {
            OnCancel();
        }

        #endregion

        #region Overrides

        protected override void OnIncParam(bool bPlus)
        {
            // Parameter increment and decrement are passed on to the page.
            Page.OnIncParam(bPlus);
        }

        #endregion

        #region Private-API

        /// <summary>
        /// Quasi OnProcess
        /// </summary>
        private void OnShowPage()
        {
            // The page is created only once; later calls just make it visible again. Language text
            // is set only on creation.
            if (Page == null)
            {
                Page = new PageTrackDirection(measCtrl);
                Page.Location = new System.Drawing.Point(0, 16);
                Page.Size = new System.Drawing.Size(238, 326);

                measCtrl.Controls.AddRange(new System.Windows.Forms.Control[] {Page});

                InitPageProperties();

                OnNewLanguage();
            }
            else
                Page.Visible = true;

            SetPageData();

            OnSetFocus();

            measCtrl.EnableSkContinue(true);
        }

        protected virtual void InitPageProperties()
        {
            // A new page starts with direction 1.
            Page.TrackDirection = 1;
        }

        protected virtual void SetPageData()
        {
            // The machine number is always set to 2. In external-kinematics-only mode the page
            // shows 1 (2 - 1); otherwise it shows 2.
            measuredData.nMachineNum = 2;


            if (measCtrl.IsEKOnly) 
                Page.Frame1Index = measuredData.nMachineNum - 1;
            else
                Page.Frame1Index = measuredData.nMachineNum;

            // The name is looked up only while still null. Formatting with 1 gives "$ET1_NAME[]".
            // A failed read is reported and leaves the name null.
            if (measuredData.strMachineName == null)
            {
                try
                {
                    string str = string.Format("$ET{0}_NAME[]", 1);
                    measuredData.strMachineName = Measurement.Robot.KRLVariables[str].ConvertToString(true);
                }
                catch (System.Exception ex)
                {
                    MessageHelper.SendInfo(ex);
                }
            }
            // A null name leaves the page's current name as it is.
            if (measuredData.strMachineName != null)
                Page.FrameName = measuredData.strMachineName;
           
        }

        protected virtual void OnNewLanguage()
        {
            if (measCtrl.IsEKOnly)
            {
                Page.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                Page.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
            }
            else
            {
                Page.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NUM);
                Page.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NAME);
            }
            Page.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_LINEAR_TRACK_DIR);
            Page.TrackDirectionLabel = " ";

            // SetDirections could change the selection, so the current direction is saved first
            // and restored afterwards. This keeps a language switch from changing the user's
            // choice.
            int nCurrentTrackDirection = Page.TrackDirection;
            Page.SetDirections(new string[]{
                            measCtrl.GetLanguageString(LanguageKey.MINUS),
                            measCtrl.GetLanguageString(LanguageKey.PLUS)});
            Page.TrackDirection = nCurrentTrackDirection;
        }

        private void OnSetFocus()
        {
            Page.SetFocus();
        }

        private void OnVisible(bool bIsVisible)
        {
            Page.Visible = bIsVisible;
        }

        private IStateInterface OnReturn()
        {
            // 0 is the first entry of the MINUS, PLUS list. Choosing it sets bTrackDirCorrect to
            // false, and any other value sets it to true. null is always returned.
            if (Page.TrackDirection == 0)
                measuredData.bTrackDirCorrect = false;
            else
                measuredData.bTrackDirCorrect = true;

            return null;
        }

        private void OnCancel()
        {
            // The page is hidden first and then removed from measCtrl.Controls if it is present
            // there.
            OnVisible(false);

            if (Page != null && measCtrl.Controls.Contains(Page))
            {
                measCtrl.Controls.Remove(Page);
            }

        }

        #endregion 

        #region member data

        /// <summary>
        /// The one and only page to show with this state.
        /// </summary>
        protected PageTrackDirection Page;

        #endregion
    }
}

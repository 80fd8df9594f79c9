/*
 * Shows an external machine's reference point for the user to confirm. On first show it builds the
 * measurement data page through the base state, locks the index, name and first three values as
 * read-only, and sets its texts. Every show then fills the page from the measured data and the
 * robot's KRL variables, and enables the continue softkey. Subclasses can change the page setup,
 * the texts and the state returned by Return through the virtual hooks.
 */
using System;
using System.Windows.Forms;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.Pages;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodExtMachRoot.States
{
    public class StateCheckRefPt : StateInputMeasInfo
    {
        #region ctor

        public StateCheckRefPt(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        #endregion

        #region public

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

        public override IStateInterface Return()
        {
            return OnReturn();
        }

        protected override void OnIncParam(bool bPlus)
        {
            MeasurementDataPage.OnIncParam(bPlus);
        }

        #endregion

        #region private

        /// <summary>
        /// base.ShowPage runs StateInputMeasInfo's private creation code, so MeasurementDataPage
        /// exists before InitPageProperties and OnNewLanguage use it. A page that already exists is
        /// only made visible, but its values are reloaded on every show.
        /// </summary>
        private void OnShowPage()
        {
            if (MeasurementDataPage == null)
            {
                base.ShowPage();

                InitPageProperties();

                OnNewLanguage();
            }
            else
            {
                MeasurementDataPage.Visible = true;
            }

            OnSetFocus();

            SetPageData();

            // enable softkey buttons
            measCtrl.EnableSkContinue(true);
        }

        protected virtual void InitPageProperties()
        {
            MeasurementDataPage.ShowFrame1();
            MeasurementDataPage.ShowFirst3ValuesReadOnly();
            MeasurementDataPage.Frame1IndexIsReadOnly = true;
            MeasurementDataPage.NameIsReadOnly = true;
        }

        private void SetPageData()
        {
            // Machine numbers are 1-based and the frame index is 0-based, so machine 1 is shown as
            // index 0.
            MeasurementDataPage.Frame1Index = measuredData.nMachineNum - 1;
            MeasurementDataPage.FrameName = measuredData.strMachineName;

            // The variable name uses the same 0-based index: machine 2 gives $ET1_TPINFL, whose
            // .X, .Y and .Z fields are read below.
            string sExtFrame = String.Format("$ET{0}_TPINFL", measuredData.nMachineNum - 1);
            // A failed lookup or conversion is reported as info and skips the remaining reads;
            // fields not yet assigned keep their previous page values.
            try
            {
                MeasurementDataPage.FrameVal1 = Measurement.Robot.KRLVariables[sExtFrame + ".X"].ConvertToDouble(true);
                MeasurementDataPage.FrameVal2 = Measurement.Robot.KRLVariables[sExtFrame + ".Y"].ConvertToDouble(true);
                MeasurementDataPage.FrameVal3 = Measurement.Robot.KRLVariables[sExtFrame + ".Z"].ConvertToDouble(true);
            }
            catch (Exception exc)
            {
                MessageHelper.SendInfo(exc);
            }
        }

        protected virtual void OnNewLanguage()
        {
            // base.NewLanguage reaches StateInputMeasInfo's private label setup, not this
            // override, so there is no recursion; it sets the value and error labels, and the
            // index, name and to-do texts are added after it.
            base.NewLanguage();

            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_CONFIRM_REF_PT);
        }

        private void OnSetFocus()
        {
            MeasurementDataPage.SetFocus();
        }

        /// <summary>
        /// No follow-up state is returned here; subclasses can override this to supply one.
        /// </summary>
        protected virtual IStateInterface OnReturn()
        {
            return null;
        }

        #endregion
    }
}

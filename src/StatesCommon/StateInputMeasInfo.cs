/*
 * Base state for screens that show measurement data on a PageMeasurementData page. The page is
 * created on the first ShowPage, placed at a fixed position and size, and added to the measurement
 * control; later shows only make it visible, and Cancel hides and detaches it. Derived states call
 * ShowPage and NewLanguage through base to get the page and its axis labels, then configure it
 * further.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using BelneVel.Measurement.Pages;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.StatesCommon
{
    public class StateInputMeasInfo : State
    {

        #region field

        /// <summary>
        /// Null until the first ShowPage; NewLanguage and Visible dereference it, so they need the
        /// page to exist.
        /// </summary>
        protected PageMeasurementData MeasurementDataPage;

        #endregion

        #region ctor

        /// <summary>
        /// Passes nothing to the base, so measCtrl and measuredData are whatever State's
        /// parameterless constructor leaves them.
        /// </summary>
        public StateInputMeasInfo()
        {
        }

        public StateInputMeasInfo(Measurement measCtrl, MeasuredData measuredData)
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

        public override void Visible(bool bIsVisible)
        {
            OnVisible(bIsVisible);
        }

        /// <summary>
        /// Measure always succeeds, and Return yields no next state here.
        /// </summary>
        public override bool Measure()
        {
            return true;
        }

        public override BelneVel.Measurement.IStates.IStateInterface Return()
        {
            return OnReturn();
        }

        public override void Cancel()
        {
            OnCancel();
        }

        #endregion

        #region private

        /// <summary>
        /// Derived states reach this through base.ShowPage; because it is private, that call always
        /// runs this creation code, whatever the derived ShowPage does.
        /// </summary>
        private void OnShowPage()
        {
            if (MeasurementDataPage == null)
            {
                MeasurementDataPage = new PageMeasurementData(measCtrl);
                MeasurementDataPage.Location = new Point(0, 16);
                MeasurementDataPage.Size = new Size(238, 326);
                measCtrl.Controls.AddRange(new Control[] { MeasurementDataPage });
            }
            else
            {
                MeasurementDataPage.Visible = true;
            }
        }

        private void OnNewLanguage()
        {
            // The six value labels take the control's position X/Y/Z and orientation A/B/C
            // strings, so they change with the language.
            MeasurementDataPage.Value1Label = measCtrl.strLabelPosX;
            MeasurementDataPage.Value2Label = measCtrl.strLabelPosY;
            MeasurementDataPage.Value3Label = measCtrl.strLabelPosZ;
            MeasurementDataPage.Value4Label = measCtrl.strLabelOriA;
            MeasurementDataPage.Value5Label = measCtrl.strLabelOriB;
            MeasurementDataPage.Value6Label = measCtrl.strLabelOriC;

            MeasurementDataPage.ErrorLabel = measCtrl.GetLanguageString(LanguageKey.ERROR);
        }

        private void OnSetFocus()
        {
        }

        private void OnVisible(bool bIsVisible)
        {
            MeasurementDataPage.Visible = bIsVisible;
        }

        private BelneVel.Measurement.IStates.IStateInterface OnReturn()
        {
            return null;
        }

        private void OnCancel()
        {
            // A page that was never shown has nothing to hide.
            if (MeasurementDataPage != null)
                OnVisible(false);
            // Removal detaches the page from the control, but the field keeps its reference, so
            // the next ShowPage only sets Visible and does not add the page again.
            if (MeasurementDataPage != null && measCtrl.Controls.Contains(MeasurementDataPage))
            {
                measCtrl.Controls.Remove(MeasurementDataPage);
            }
        }

        #endregion
    }
}

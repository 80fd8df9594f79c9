using System;
using System.Windows.Forms;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement.StatesCommon
{
    /// <summary>
    /// Basis für alle Zustände die eintn einzelne Seite zeigen.
    /// </summary>
    public class StateSinglePage : State
    {
        /// <summary>
        /// Stays null until a derived state builds its page. Every use in this class checks for
        /// null first.
        /// </summary>
        protected UserControl Page;

        /// <summary>
        /// C'tor.
        /// </summary>
        /// <param name="measCtrl"></param>
        /// <param name="measuredData"></param>
        public StateSinglePage(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// Zeigt die Seite an.
        /// </summary>
        public override void ShowPage()
        {
            OnShowPage();
        }

        /// <summary>
        /// Führt die Umstellung auf eine neue Sprache aus.
        /// </summary>
        public override void NewLanguage()
        {
            OnNewLanguage();
        }

        /// <summary>
        /// Steuerelement das Einngabefokus erhlalten soll 
        /// </summary>
        public override void SetFocus()
        {
            OnSetFocus();
        }

        /// <summary>
        /// Macht die Seite sichtbar bzw. unsichtbar.
        /// </summary>
        /// <param name="bIsVisible">true=anzeigen, false=ausblenden</param>
        public override void Visible(bool bIsVisible)
        {
            OnVisible(bIsVisible);
        }

        /// <summary>
        /// Setzt die Testpunkte im Modus "TEACH_DATA".
        /// </summary>
        /// <returns>true=OK, false=Fehler.</returns>
        public override bool Measure()
        {
            // A single page has nothing to measure, so this always reports success.
            return true;
        }

        /// <summary>
        /// Schließt die Seite.
        /// </summary>
        /// <returns></returns>
        public override IStateInterface Return()
        {
            return OnReturn();
        }

        /// <summary>
        /// Schliest die Seite ohne die Daten zu speichern.
        /// </summary>
        public override void Cancel()
        {
            OnCancel();
        }

        /// <summary>
        /// Empty on purpose. Derived states create their own page and add it to measCtrl.
        /// </summary>
        private void OnShowPage()
        {
        }

        private void OnNewLanguage()
        {
        }

        private void OnSetFocus()
        {
            if (Page != null)
                Page.Focus();
        }

        private void OnVisible(bool bIsVisible)
        {
            if (Page != null)
                Page.Visible = bIsVisible;
        }

        private IStateInterface OnReturn()
        {
            // return to the robot controller
            //
            return null;
        }

        private void OnCancel()
        {
            // close page without any actions
            //
            OnVisible(false);

            // The page is detached only when it exists and is a child of measCtrl. The Page
            // reference itself is kept.
            if (Page != null && measCtrl.Controls.Contains(Page))
                measCtrl.Controls.Remove(Page);
        }

        /// <summary>
        /// Default key set. Derived states replace it with their own.
        /// </summary>
        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_SAVE_CANCEL;
        }
    }
}

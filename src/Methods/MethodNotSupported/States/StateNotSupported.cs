using System.Windows.Forms;

using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.Pages;

namespace BelneVel.Measurement.Methods.MethodNotSupported.States
{
    /// <summary>
    /// Zeigt die Seite für nichtunterstützte Methoden.
    /// </summary>
    public class StateNotSupported : StateSinglePage
    {
        /// <summary>
        /// Created on the first ShowPage and kept afterwards. It is also assigned to the base Page
        /// so the inherited Visible and Cancel act on it.
        /// </summary>
        protected PageNotSupported NSPage;

        /// <summary>
        /// C'tor.
        /// </summary>
        /// <param name="measCtrl"></param>
        /// <param name="measuredData"></param>
        public StateNotSupported(Measurement measCtrl, MeasuredData measuredData)
            : base (measCtrl, measuredData)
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
            // Replaces the base behaviour that focuses Page, so nothing receives focus here.
            OnSetFocus();
        }

        /// <summary>
        /// Schließt die Seite.
        /// </summary>
        /// <returns></returns>
        public override IStateInterface Return()
        {
            return OnReturn();
        }

        private void OnShowPage()
        {
            // The page is built and added to measCtrl only once. Later calls just make it visible
            // again.
            if (NSPage == null)
            {
                NSPage = new PageNotSupported();
                // Without this the base would see a null Page, and its Visible and Cancel would do
                // nothing.
                Page = NSPage;

                NSPage.Location = new System.Drawing.Point(0, 16);
                NSPage.Size = new System.Drawing.Size(238, 326);

                measCtrl.Controls.AddRange(new System.Windows.Forms.Control[] {
                        NSPage});
            }
            else
                NSPage.Visible = true;

            OnNewLanguage();
            OnSetFocus();
        }

        private void OnNewLanguage()
        {
        }

        private void OnSetFocus()
        {
        }

        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_SAVE_CANCEL;
        }

        private IStateInterface OnReturn()
        {
            // close page and return to the robot controller
            //
            return null;
        }
    }
}

using System.Windows.Forms;

using BelneVel.Measurement.IStates;
using BelneVel.Measurement.Pages;

namespace BelneVel.Measurement.StatesCommon
{
    /// <summary>
    /// Basisklasse für Zustände die eine Seite zum Speichern der Daten zeigen.
    /// </summary>
    public class StateSaveData : StateInputMeasInfo
    {
        public StateSaveData(Measurement measCtrl, MeasuredData measuredData)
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
        /// Schließt die Seite.
        /// </summary>
        /// <returns></returns>
        public override IStateInterface Return()
        {
            return OnReturn();
        }

        /// <summary>
        /// The first call builds the page and sets its fixed properties and texts once. Later calls
        /// only show it again. SetPageData runs every time, so the values follow the current
        /// measuredData.
        /// </summary>
        private void OnShowPage()
        {
            if (MeasurementDataPage == null)
            {
                base.ShowPage();
                InitPageProperties();

                // Needs the page created by base.ShowPage. It is virtual, so the derived labels
                // are set as well.
                OnNewLanguage();
            }
            else
                MeasurementDataPage.Visible = true;

            OnSetFocus();

            SetPageData();

            // The save key is enabled again on every show.
            measCtrl.EnableSkSave(true);
        }

        protected virtual void OnNewLanguage()
        {
            base.NewLanguage();
        }

        private void OnSetFocus()
        {
            // Throws if called before the first ShowPage, because the page does not exist yet.
            MeasurementDataPage.SetFocus();
        }

        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_ORI_LOAD_PTS_BACK_SAVE_CANCEL;
        }

        private IStateInterface OnReturn()
        {
            // On failure the state returns itself so the user can retry. EqualizeDataKSHD runs
            // only after a successful save.
            if (SaveData())
            {
                measuredData.EqualizeDataKSHD();
                return null; // signal end of this/all measure sub-state(s)
            }
            return this;     // stay in this state (until done successfully)
        }

        /// <summary>
        /// Wird in den abgeleiteten Klassen überschrieben um die Seite vorzubereiten.
        /// </summary>
        protected virtual void InitPageProperties()
        {
        }

        /// <summary>
        /// Wird in den abgeleiteten Klassen überschrieben um die Daten für die Anzeige vorzubereiten.
        /// </summary>
        protected virtual void SetPageData()
        {
        }


        /// <summary>
        /// Wird aufgerufen um die gemessenen Daten zu speichern.
        /// </summary>
        /// <returns>true=OK, false=Fehler.</returns>
        protected virtual bool SaveData()
        {
            // Without an override, Return never leaves this state.
            return false;
        }

        /// <summary>
        /// Ruft für die Unittests die interne Funktion "SaveData" auf.
        /// </summary>
        /// <returns></returns>
        public bool UnitTest_SaveData()
        {
            return SaveData();
        }
    }
}

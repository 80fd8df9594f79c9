using System;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.Pages;

namespace BelneVel.Measurement.Methods.MethodTolerances.States
{
  /// <summary>
  /// Tolerances
  /// </summary>
  public class StateTolerances : StateSinglePage
  {
    /// <summary>
    /// PageTool Toleranzen (GUI)
    /// </summary>
    protected PageTolerances TolerancesPage;
    /// <summary>
    /// Tooltoleranzen (XML)
    /// </summary>
    private ToleranceData TolData;

    /// <summary>
    /// Konstruktor StateTolerances
    /// </summary>
    /// <param name="measCtrl">Controller</param>
    /// <param name="measuredData">Messdaten</param>
    public StateTolerances(Measurement measCtrl, MeasuredData measuredData) : base(measCtrl, measuredData)
    {
    }

    /// <summary>
    /// Seite Anzeigen
    /// </summary>
    public override void ShowPage()
    {
      OnShowPage();
    }

    /// <summary>
    /// Sprache Umschalten
    /// </summary>
    public override void NewLanguage()
    {
      OnNewLanguage();
    }

    /// <summary>
    /// Focus Setzen
    /// </summary>
    public override void SetFocus()
    {
      OnSetFocus();
    }

    /// <summary>
    /// Zurück Benachrichtigung
    /// </summary>
    /// <returns>Neuer State oder Leer</returns>
    public override IStateInterface Return()
    {
      return OnReturn();
    }

    /// <summary>
    /// Defaultwerten laden
    /// </summary>
    public override void DefaultTolerances()
    {
      OnDefaultTolerances();
    }

    #region Private Methoden

    /// <summary>
    /// Startseite Anzeigen
    /// </summary>
    private void OnShowPage()
    {
      // The page is created and added to the controller's controls only once. Later calls only
      // make it visible again.
      if (TolerancesPage == null)
      {
        TolerancesPage = new PageTolerances();
        Page = TolerancesPage;
        TolerancesPage.Location = new Point(0, 16); // (0, 16)
        TolerancesPage.Size = new Size(238, 326);
        measCtrl.Controls.AddRange(new Control[] { TolerancesPage });
      }
      else
        TolerancesPage.Visible = true;

      // Both calls use TolerancesPage, so they must come after it has been created.
      OnNewLanguage();
      OnSetFocus();

      // Stored values are reloaded every time the page is shown, so edits that were left without
      // saving are discarded.
      SetPageData();
    }

    /// <summary>
    /// Defaultdaten in die Seite übertragen
    /// </summary>
    private void SetPageData()
    {
      GetTolerances();
      if (TolData != null)
      {
        TolerancesPage.ToolMinDist = TolData.ToolMinDist;
        TolerancesPage.BaseMinDist = TolData.BaseMinDist;
        TolerancesPage.BaseMinAngle = TolData.BaseMinAngle;
        TolerancesPage.MaxError = TolData.MaxError;
      }
    }

    /// <summary>
    /// Sprache umschalten
    /// </summary>
    private void OnNewLanguage()
    {
      TolerancesPage.ToolGroupLabel = measCtrl.GetLanguageString(LanguageKey.TOOL);
      TolerancesPage.ToolMinDistLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_MIN_DIST);

      TolerancesPage.BaseGroupLabel = measCtrl.GetLanguageString(LanguageKey.BASE);
      TolerancesPage.BaseMinDistLabel = measCtrl.GetLanguageString(LanguageKey.BASE_MIN_DIST);
      TolerancesPage.BaseMinAngleLabel = measCtrl.GetLanguageString(LanguageKey.BASE_MIN_ANGLE);

      TolerancesPage.MaxErrorLabel = measCtrl.GetLanguageString(LanguageKey.MEASURE_TOLERANCE);
    }

    /// <summary>
    /// Focus setzen
    /// </summary>
    private void OnSetFocus()
    {
      TolerancesPage.SetFocus();
    }

    /// <summary>
    /// Softkeys Festlegen
    /// </summary>
    /// <returns>Softkeys</returns>
    protected override string OnGetStateSKBar()
    {
      // Offers the default, OK and cancel softkeys. OK leads to Return, default to
      // DefaultTolerances.
      return Measurement.SK_DEFAULT_OK_CANCEL;
    }

    /// <summary>
    /// Zurück Benachrichtigung
    /// </summary>
    /// <returns>Neuer State oder Leer</returns>
    private IStateInterface OnReturn()
    {
      // Values are only stored when every field passes validation and tolerances have been loaded.
      // Returning this keeps the state and page active, whether input was invalid or the save
      // failed.
      if (TolerancesPage.AreValuesValid() && (TolData != null))
      {
        // Werte für Logdatei sichern.
        ToleranceData OldData = new ToleranceData(TolData);
        // Werte in TolData setzen.
        TolData.ToolMinDist = TolerancesPage.ToolMinDist;
        TolData.BaseMinDist = TolerancesPage.BaseMinDist;
        TolData.BaseMinAngle = TolerancesPage.BaseMinAngle;
        TolData.MaxError = TolerancesPage.MaxError;

        if (SaveTolerances())
        {
          // Logging happens only after a successful save, so the log pairs the copy taken before
          // the fields were overwritten with the values now stored.
          measuredData.LogDataTolerances(OldData, TolData);
          return null;
        }
      }

      return this;
    }

    /// <summary>
    /// Defaultwerte laden
    /// </summary>
    private void OnDefaultTolerances()
    {
      try
      {
        // These defaults go only into the page fields. Nothing is stored until the page is
        // confirmed through Return.
        TolerancesPage.MaxError = ToleranceData.MaxErrorDefault;
        TolerancesPage.ToolMinDist = ToleranceData.ToolMinDistDefault;
        TolerancesPage.BaseMinDist = ToleranceData.BaseMinDistDefault;
        TolerancesPage.BaseMinAngle = ToleranceData.BaseMinAngleDefault;
      }
      catch (System.Exception e)
      {
        MessageHelper.SendInfo(e);
      }
    }

    #endregion
    #region Argumente und Datei bearbeiten

    /// <summary>
    /// Toleranzen aus Datei holen
    /// </summary>
    public void GetTolerances()
    {
      TolData = measCtrl.GetTolerances();
      // If nothing is stored, an empty ToleranceData is used, so TolData is never null after this
      // method.
      if (TolData == null)
        TolData = new ToleranceData();
    }

    /// <summary>
    /// Toleranzen in Datei ablegen
    /// </summary>
    public bool SaveTolerances()
    {
      return measCtrl.SaveTolerances(TolData);
    }

    #endregion
  }
}

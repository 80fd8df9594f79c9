/*
 * Save-data state for the indirect base method. It shows the same base number, base name, six
 * read-only values and measurement error as the other base save states, and it also makes the
 * error field visible. Page setup, language labels and data copying are called by the shared
 * save-data base. Closing the page runs SaveData, which writes the base and, only on success, the
 * intermediate points, the log entry and the current tool/base.
 */
using System.Windows.Forms;

using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.Pages;

namespace BelneVel.Measurement.Methods.MethodBaseIndirect.States
{
    /// <summary>
    /// Zustand für "StateSaveDataBaseIndirect".
    /// </summary>
    public class StateSaveDataBaseIndirect : StateSaveData
    {
        /// <summary>
        /// C'tor.
        /// </summary>
        /// <param name="measCtrl"></param>
        /// <param name="measuredData"></param>
        public StateSaveDataBaseIndirect(Measurement measCtrl, MeasuredData measuredData)
            : base (measCtrl, measuredData)
        {
        }

        /// <summary>
        /// This runs only when the page is first created. ShowError is part of this one-time setup,
        /// so the error field stays visible on every later display.
        /// </summary>
        protected override void InitPageProperties()
        {
            MeasurementDataPage.NameIsReadOnly = true;
            MeasurementDataPage.Frame1IndexIsReadOnly = true;

            MeasurementDataPage.ShowFrame1();
            MeasurementDataPage.Show6ValuesReadOnly();
            MeasurementDataPage.ShowError();
        }

        protected override void SetPageData()
        {
            // This is refreshed on every display. The six frame values come from dNewData indices
            // 0 to 5, so the array needs at least six entries.
            MeasurementDataPage.Frame1Index = measuredData.nBaseNum;
            MeasurementDataPage.FrameName = measuredData.strBaseName;

            MeasurementDataPage.FrameVal1 = measuredData.dNewData[0];
            MeasurementDataPage.FrameVal2 = measuredData.dNewData[1];
            MeasurementDataPage.FrameVal3 = measuredData.dNewData[2];
            MeasurementDataPage.FrameVal4 = measuredData.dNewData[3];
            MeasurementDataPage.FrameVal5 = measuredData.dNewData[4];
            MeasurementDataPage.FrameVal6 = measuredData.dNewData[5];

            // The measurement error is copied here, into the field that ShowError made visible.
            MeasurementDataPage.ErrorVal = measuredData.dMeasureError;
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();

            // These labels are applied after the inherited language switch, so they replace the
            // base's texts for these fields.
            MeasurementDataPage.Frame1IndexLabel =  measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NAME);
            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_FINISH);
        }

        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_PTS_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            // The base-save result gates every later write and decides whether the state closes.
            bool ret;
 
            // save complete data
            //
            ret = measuredData.SaveBase(measuredData.GetNewDataInString(),"#BASE");

            // A failed SaveBase skips the point save, the log and the tool/base update, so no
            // partial follow-up data is written.
            if (ret)
            {
                // save all intermediate points (for future reuse)
                //
                measuredData.SaveMeasuredPointsBase(LanguageKey.BASE_INDIRECT);

                // Logging uses the indirect-method key, the same key passed to the point save.
                measuredData.LogDataBaseIndirect(LanguageKey.BASE_INDIRECT);

                // current tool/base abhängige Datem im gesmarten system aktualisieren
                //
                measuredData.VWSetCurToolBase(measuredData.nToolNum);
            }

            // True lets the base equalize the data and leave the state. False keeps this page
            // active for another attempt.
            return ret;
        }
    }
}

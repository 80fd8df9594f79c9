/*
 * Save-data state for the base number entry method. It locks the base number and name fields,
 * shows six read-only values taken from dNewData, and shows no measurement error. It offers a
 * soft-key bar without the points key. On close, the base's return logic calls SaveData, which
 * writes the base first. The point save, log entry and current tool/base update happen only if
 * that write succeeds.
 */
using System.Windows.Forms;

using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.Pages;

namespace BelneVel.Measurement.Methods.MethodBaseNumEntry.States
{
    /// <summary>
    /// Zustand für "StateSaveDataBaseNum".
    /// </summary>
    public class StateSaveDataBaseNum : StateSaveData
    {
        /// <summary>
        /// C'tor.
        /// </summary>
        /// <param name="measCtrl"></param>
        /// <param name="measuredData"></param>
        public StateSaveDataBaseNum(Measurement measCtrl, MeasuredData measuredData)
            : base (measCtrl, measuredData)
        {
        }

        /// <summary>
        /// This is called once, when the shared page is first built. Later displays reuse the page
        /// with these settings.
        /// </summary>
        protected override void InitPageProperties()
        {
            MeasurementDataPage.NameIsReadOnly = true;
            MeasurementDataPage.Frame1IndexIsReadOnly = true;

            MeasurementDataPage.ShowFrame1();
            MeasurementDataPage.Show6ValuesReadOnly();
        }

        protected override void SetPageData()
        {
            // This is called on every display. Unlike the measured-base states, it copies no error
            // value. dNewData must have at least six elements.
            MeasurementDataPage.Frame1Index = measuredData.nBaseNum;
            MeasurementDataPage.FrameName = measuredData.strBaseName;

            MeasurementDataPage.FrameVal1 = measuredData.dNewData[0];
            MeasurementDataPage.FrameVal2 = measuredData.dNewData[1];
            MeasurementDataPage.FrameVal3 = measuredData.dNewData[2];
            MeasurementDataPage.FrameVal4 = measuredData.dNewData[3];
            MeasurementDataPage.FrameVal5 = measuredData.dNewData[4];
            MeasurementDataPage.FrameVal6 = measuredData.dNewData[5];
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();

            // These labels follow the base language switch, so on a language change they replace
            // whatever the base wrote to these fields.
            MeasurementDataPage.Frame1IndexLabel =  measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NAME);
            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_FINISH);
        }

        protected override string OnGetStateSKBar()
        {
            // This bar differs from the other base save states, which use SK_PTS_BACK_SAVE_CANCEL.
            return Measurement.SK_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            // The SaveBase result decides whether the follow-up writes run and whether the state
            // closes.
            bool ret;
 
            // save complete data
            //
            ret = measuredData.SaveBase(measuredData.GetNewDataInString(),"#BASE");

            // When the base write fails, nothing further is saved or logged.
            if (ret)
            {
                // save all intermediate points (for future reuse)
                //
                measuredData.SaveMeasuredPointsBase(LanguageKey.BASE_NUM_ENTRY);

                // The log uses the number-entry key, matching the point save above.
                measuredData.LogDataBaseNum(LanguageKey.BASE_NUM_ENTRY);

                // current tool/base abhängige Datem im gesmarten system aktualisieren
                //
                measuredData.VWSetCurToolBase(measuredData.nBaseNum);
            }

            // True ends the measurement sub-states after the base equalizes the data. False keeps
            // the page open.
            return ret;
        }
    }
}

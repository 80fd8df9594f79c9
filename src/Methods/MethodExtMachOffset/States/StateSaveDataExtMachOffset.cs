/*
 * Save-data state for the external machine offset method. It uses the controller's IsEKOnly flag
 * to choose what the page shows and how data is saved. When the flag is set, the page shows the
 * external kinematic number and name, and the external-kinematic key is used for saving, with an
 * extra machine point save. Otherwise it shows the base number and name and uses the
 * external-machine key. In both cases SaveData writes through SaveRemoteBase first, and the point
 * saves, log entry and tool/base update run only if that write succeeds.
 */
using System.Windows.Forms;

using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.Pages;

namespace BelneVel.Measurement.Methods.MethodExtMachOffset.States
{
    /// <summary>
    /// Zustand für "StateSaveDataExtMachOffset".
    /// </summary>
    public class StateSaveDataExtMachOffset : StateSaveData
    {
        /// <summary>
        /// C'tor.
        /// </summary>
        /// <param name="measCtrl"></param>
        /// <param name="measuredData"></param>
        public StateSaveDataExtMachOffset(Measurement measCtrl, MeasuredData measuredData)
            : base (measCtrl, measuredData)
        {
        }

        /// <summary>
        /// This runs once, when the page is first created, and does the same setup whichever branch
        /// IsEKOnly selects later.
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
            // The flag is checked on every display, so the values shown follow its current value.
            if (measCtrl.IsEKOnly)
            {
                // The displayed index is nMachineNum minus one. For example, nMachineNum 3 shows
                // as 2.
                MeasurementDataPage.Frame1Index = (measuredData.nMachineNum - 1);
                MeasurementDataPage.FrameName = measuredData.strMachineName;
            }
            else
            {
                MeasurementDataPage.Frame1Index = measuredData.nBaseNum;
                MeasurementDataPage.FrameName = measuredData.strBaseName;
            }
            // These six values are copied in both branches, from dNewData indices 0 to 5.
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

            // The labels are chosen by the same flag as the values in SetPageData, so each label
            // matches its field.
            if (measCtrl.IsEKOnly)
            {
                MeasurementDataPage.Frame1IndexLabel =  measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
            }
            else
            {
                MeasurementDataPage.Frame1IndexLabel =  measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NAME);
            }
            // The to-do text does not depend on the flag.
            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_FINISH);
        }

        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_PTS_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            bool ret;
            // This holds the language key chosen by the flag. The same key is passed to the point
            // saves and the log below.
            string lv_key;
 
            // save complete data
            //
            ret = measuredData.SaveRemoteBase(measuredData.GetNewDataInString(), "#BASE");

            // If SaveRemoteBase fails, no point save, log entry or tool/base update happens, and
            // false keeps the state open.
            if (ret)
            {
                if (measCtrl.IsEKOnly)
                {
                    lv_key = LanguageKey.EXTKIN_OFFSET;
                    // Only the external-kinematic branch saves machine points, and it does so
                    // before the base point save.
                    measuredData.SaveMeasuredPointsMachine(lv_key, 2);
                }
                else
                {
                    // In this branch only the key is set. The base point save and the log below
                    // still run.
                    lv_key = LanguageKey.EXTMACH_OFFSET;
                }

                // save all intermediate points (for future reuse)
                //
                measuredData.SaveMeasuredPointsBase(lv_key);

                // The log entry uses the same key as the point saves, so both records carry the
                // branch chosen above.
                measuredData.LogDataExtMachOffset(lv_key);

                // current tool/base abhängige Datem im gesmarten system aktualisieren
                //
                measuredData.VWSetCurToolBase(measuredData.nToolNum);
            }

            // True lets the base equalize the data and end the sub-states. False keeps this page
            // active.
            return ret;
        }
    }
}

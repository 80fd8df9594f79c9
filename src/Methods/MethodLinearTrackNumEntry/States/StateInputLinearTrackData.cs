/*
 * Shows the machine (or external kinematic) being measured together with its six linear-track
 * values, and collects the edited values. The first ShowPage builds the page, sets it up from
 * measuredData and applies the language texts. Later calls only make the page visible again.
 * Return copies the six page values into measuredData.dNewData and returns null once they pass
 * validation. Otherwise it returns this.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement.Methods.MethodLinearTrackNumEntry.States
{
    public class StateInputLinearTrackData : StatesCommon.StateInputMeasInfo
    {
        public StateInputLinearTrackData(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }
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

        /// <summary>
        /// The page is configured and loaded only on the first show, so values the user has edited
        /// survive being hidden and shown again. Focus and the continue key are set on every show.
        /// </summary>
        private void OnShowPage()
        {
            if (MeasurementDataPage == null)
            {
                base.ShowPage();
                // Must follow base.ShowPage(), because that call is what leaves
                // MeasurementDataPage non-null for the property setup.
                InitPageProperties();
                OnNewLanguage();
            }
            else
            {
                MeasurementDataPage.Visible = true;
            }
            OnSetFocus();
            measCtrl.EnableSkContinue(true);
        }

        /// <summary>
        /// Index and name are read-only here because both come from the earlier machine selection.
        /// Only the six values can be edited.
        /// </summary>
        private void InitPageProperties()
        {
            MeasurementDataPage.frameDataType = FrameType.Machine;
            MeasurementDataPage.ShowFrame1();
            MeasurementDataPage.Frame1IndexIsReadOnly = true;
            MeasurementDataPage.NameIsReadOnly = true;
            MeasurementDataPage.Show6ValuesReadWrite();
            SetPageData();
        }

        protected virtual void SetPageData()
        {
            // In external-kinematic mode the page index is one below the stored number, mirroring
            // the +1 applied when a machine is selected. For example, nMachineNum 3 displays as 2.
            if (measCtrl.IsEKOnly)
            {
                MeasurementDataPage.Frame1Index = measuredData.nMachineNum - 1;
            }
            else
            {
                MeasurementDataPage.Frame1Index = measuredData.nMachineNum;
            }
            MeasurementDataPage.FrameName = measuredData.strMachineName;

            // Called before dOldData is read into the fields below, so the page shows the values
            // this call produces.
            measuredData.GetLinearTrackData();

            // Starts the new ET1_TA1KR array as a copy of the old one from index 0. The new array
            // must be at least as long as the old one.
            measuredData.dOldET1_TA1KR.CopyTo(measuredData.dNewET1_TA1KR, 0);

            MeasurementDataPage.FrameVal1 = measuredData.dOldData[0];
            MeasurementDataPage.FrameVal2 = measuredData.dOldData[1];
            MeasurementDataPage.FrameVal3 = measuredData.dOldData[2];
            MeasurementDataPage.FrameVal4 = measuredData.dOldData[3];
            MeasurementDataPage.FrameVal5 = measuredData.dOldData[4];
            MeasurementDataPage.FrameVal6 = measuredData.dOldData[5];
        }

        private void OnNewLanguage()
        {
            // The inherited text update runs first, and the labels are then chosen by mode.
            // External-kinematic mode gets its own number and name captions.
            base.NewLanguage();
            if (measCtrl.IsEKOnly)
            {
                MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
            }
            else
            {
                MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NAME);
            }
            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_LINEAR_TRACK_NUM_ENTRY);
        }

        private void OnSetFocus()
        {
            MeasurementDataPage.SetFocus();
        }

        /// <summary>
        /// The six values are stored as float. If AreValuesValid(6) fails, nothing is written and
        /// the state stays on this page.
        /// </summary>
        protected virtual IStateInterface OnReturn()
        {
            if (MeasurementDataPage.AreValuesValid(6))
            {
                measuredData.dNewData[0] = (float)MeasurementDataPage.FrameVal1;
                measuredData.dNewData[1] = (float)MeasurementDataPage.FrameVal2;
                measuredData.dNewData[2] = (float)MeasurementDataPage.FrameVal3;
                measuredData.dNewData[3] = (float)MeasurementDataPage.FrameVal4;
                measuredData.dNewData[4] = (float)MeasurementDataPage.FrameVal5;
                measuredData.dNewData[5] = (float)MeasurementDataPage.FrameVal6;

                return null;
            }

            return this;
        }
    }
}

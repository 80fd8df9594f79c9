/*
 * Lets the user pick the machine or external kinematic to work with, then checks the choice
 * against controller variables before storing it in measuredData. On first show the page is built,
 * an index is preselected from the current base's machine-frame data, and the frame values are
 * loaded. Return checks the index and name, works out the machine type and cooperating controller,
 * and rejects the choice when self-calibration, a missing controller or a disabled option rules it
 * out. Only when every check passes are the number, names and six frame values written and null
 * returned. Otherwise this is returned.
 */
using System;
using System.Windows.Forms;
using BelneVel.Measurement.IStates;
using CalcMeasurement;

namespace BelneVel.Measurement.StatesCommon
{
    public class StateInputMachine : StateInputMeasInfo
    {
        public StateInputMachine(Measurement measCtrl, MeasuredData measuredData)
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
        /// The parameter up/down step is passed straight to the page.
        /// </summary>
        protected override void OnIncParam(bool bPlus)
        {
            MeasurementDataPage.OnIncParam(bPlus);
        }

        /// <summary>
        /// Setup and texts run only when no page exists yet. Later shows reuse the page and its
        /// current entries.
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
            measCtrl.EnableSkContinue(true);
        }

        /// <summary>
        /// Index 1 is the default. When a base is set, the base's machine-frame entry supplies the
        /// index instead. Virtual so that derived states can change the setup.
        /// </summary>
        protected virtual void InitPageProperties()
        {
            MeasurementDataPage.frameDataType = FrameType.Machine;
            MeasurementDataPage.ShowFrame1();
            MeasurementDataPage.Show6ValuesReadOnly();
            MeasurementDataPage.Frame1Index = 1;

            // For example, nBaseNum 4 reads "MACHINE_FRAME_DAT[4].MACH_DEF_INDEX". A result of 0
            // or less is raised to 1. Any read failure is swallowed and the index stays 1.
            if (measuredData.nBaseNum > 0)
            {
                try
                {
                    String strVar = String.Format("MACHINE_FRAME_DAT[{0}]", measuredData.nBaseNum) + ".MACH_DEF_INDEX";
                    int iMachineNum = Measurement.Robot.KRLVariables[strVar].ConvertToInt32(true);
                    if (iMachineNum < 1)
                    {
                        iMachineNum = 1;
                    }
                    MeasurementDataPage.Frame1Index = iMachineNum;
                }

                catch (Exception) { }
            }

            // Called last, so the frame data is loaded for the index chosen above.
            MeasurementDataPage.GetKRLData();
        }

        protected virtual void OnNewLanguage()
        {
            base.NewLanguage();

            // The error-message key follows the same mode switch as the labels, so index errors
            // name the kind of item the user is entering.
            if (measCtrl.IsEKOnly)
            {
                MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.EXT_KIN_NUM;
                MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
            }
            else
            {
                MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.MACHINE_NUM;
                MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NAME);
            }
            if (strToDo != null)
            {
                MeasurementDataPage.ToDo = measCtrl.GetLanguageString(strToDo);
            }
            else
            {
                MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_MACHINE_NUM);
            }
        }

        private void OnSetFocus()
        {
            MeasurementDataPage.SetFocus();
        }

        protected virtual IStateInterface OnReturn()
        {
            // In external-kinematic mode the entered index is first checked against its mechanism
            // type. Everything else is written only after that check passes.
            if (MeasurementDataPage.IsIndexInputCorrect(true) && MeasurementDataPage.IsNameValid())
            {
                if (measCtrl.IsEKOnly)
                {
                    // The page index is appended directly. For example, index 2 reads
                    // "$EX_KIN.ET2" and, if accepted, is stored as nMachineNum 3.
                    String strVar = "$EX_KIN.ET" + MeasurementDataPage.Frame1Index;
                    String strMech_Type = Measurement.Robot.KRLVariables[strVar].ConvertToString(true);

                    if ((measuredData.CanMeasureExtKinTypeWithExtMachMethode(strMech_Type)))
                    {
                        measuredData.nMachineNum = (MeasurementDataPage.Frame1Index + 1);
                    }
                    else
                    {
                        MessageHelper.SendInfo(Messages.ErrorExtMachRootNotPossibleForErsysOrNone, MeasurementDataPage.Frame1Index.ToString(), strMech_Type);
                        return this;
                    }
                }
                else
                {
                    measuredData.nMachineNum = MeasurementDataPage.Frame1Index;
                }
                measuredData.strMachineName = MeasurementDataPage.FrameName;
                // SavedName is kept next to the current name so that a later step can compare
                // against the name before editing.
                measuredData.strOldMachineName = MeasurementDataPage.SavedName;

                if (measCtrl.IsEKOnly)
                {
                    measuredData.extMachine = MachineType.ExtKin;
                }
                else
                {
                    try
                    {
                        // Built from the number just stored, e.g. "MACHINE_DEF[5].MECH_TYPE". Only
                        // the exact string "#ROBOT" counts as a robot.
                        String strVar = String.Format("MACHINE_DEF[{0}]", measuredData.nMachineNum) + ".MECH_TYPE";
                        String strMech_Type = Measurement.Robot.KRLVariables[strVar].ConvertToString(true);

                        if (strMech_Type == "#ROBOT")
                        {
                            measuredData.extMachine = MachineType.Robot;
                        }
                        else
                        {
                            measuredData.extMachine = MachineType.ExtKin;
                        }
                        
                        strVar = String.Format("MACHINE_DEF[{0}]", measuredData.nMachineNum) + ".COOP_KRC_INDEX";
                        int iCoopKRC_Index = Measurement.Robot.KRLVariables[strVar].ConvertToInt32(true);
                        measuredData.nCoopKRCIndex = iCoopKRC_Index;
                        // A robot on the local controller is rejected as calibrating to itself. An
                        // external kinematic on the local controller is allowed. On another
                        // controller, index 0 means no controller is assigned.
                        if (iCoopKRC_Index == MeasuredData.nLocalController)
                        {
                            if (measuredData.extMachine == MachineType.Robot)
                            {
                                MessageHelper.SendInfo(Messages.ErrorCannotCalToSelf, "");
                                return this;
                            }
                        }
                        else
                        {
                            if (iCoopKRC_Index == 0)
                            {
                                MessageHelper.SendInfo(Messages.ErrorNoKRCForMachine, "");
                                return this;
                            }
                        }
                        // Without robot-to-robot enabled, every machine that is a robot is
                        // rejected.
                        if ((!measCtrl.IsRobotToRobotEnabled) && (measuredData.extMachine == MachineType.Robot))
                        {
                            MessageHelper.SendInfo(Messages.ErrorOptionNotEnabled, "");
                            return this;
                        }
                    }

                    catch (Exception e)
                    {
                        MessageHelper.SendInfo(e);
                        return this;
                    }
                }

                // The displayed frame values become the old data only after all checks have
                // passed.
                measuredData.dOldData[0] = (float)MeasurementDataPage.FrameVal1;
                measuredData.dOldData[1] = (float)MeasurementDataPage.FrameVal2;
                measuredData.dOldData[2] = (float)MeasurementDataPage.FrameVal3;
                measuredData.dOldData[3] = (float)MeasurementDataPage.FrameVal4;
                measuredData.dOldData[4] = (float)MeasurementDataPage.FrameVal5;
                measuredData.dOldData[5] = (float)MeasurementDataPage.FrameVal6;

                return null;
            }

            return this;
        }
    }
}

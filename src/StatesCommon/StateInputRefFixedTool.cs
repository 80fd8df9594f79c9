/*
 * Holds three selection states that build on the tool and machine entry states and change how a
 * selection is stored. The fixed-tool variant loads base-type frames and stores the result as the
 * base number and name. The reference-machine variant adds base-frame loading for external
 * kinematics and a check that the machine's root frame is set. The reference-tool variant stores
 * only the tool number, routed by what is being measured. Each Return gives null on success and
 * this to stay on the page.
 */
using System;
using System.Windows.Forms;
using BelneVel.Measurement.IStates;
using CalcMeasurement;

namespace BelneVel.Measurement.StatesCommon
{
    /// <summary>
    /// Reuses the tool page but reads frames of type Base. The name stays read-only.
    /// </summary>
    public class StateInputRefFixedTool : StateInputTool
    {
        public StateInputRefFixedTool(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// Replaces the tool setup entirely and does not call the base, so the active tool is not
        /// preselected.
        /// </summary>
        protected override void InitPageProperties()
        {
            MeasurementDataPage.frameDataType = FrameType.Base;
            MeasurementDataPage.NameIsReadOnly = true;
            MeasurementDataPage.ShowFrame1();
            MeasurementDataPage.Show6ValuesReadOnly();
            MeasurementDataPage.GetKRLData();
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.FIXEDTOOL_NUM;
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NAME);
            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_REF_FIXEDTOOL_NUM);
        }

        /// <summary>
        /// Only the index is validated. The name is taken as shown because it is read-only, and no
        /// frame values are copied.
        /// </summary>
        protected override IStateInterface OnReturn()
        {
            if (MeasurementDataPage.IsIndexInputCorrect(true))
            {
                measuredData.nBaseNum = MeasurementDataPage.Frame1Index;
                measuredData.strBaseName = MeasurementDataPage.FrameName;
                return null;
            }

            return this;
        }
    }

    /// <summary>
    /// Machine selection for a reference frame. It adds external-kinematic base-frame loading,
    /// linked-kinematic detection and a root-frame check to the machine state's checks.
    /// </summary>
    public class StateInputRefMachine : StateInputMachine
    {
        public StateInputRefMachine(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// Same as the base setup, except that the name stays editable in external-kinematic mode.
        /// </summary>
        protected override void InitPageProperties()
        {
            MeasurementDataPage.frameDataType = FrameType.Machine;
            if (!measCtrl.IsEKOnly)
            {
                MeasurementDataPage.NameIsReadOnly = true;
            }
            MeasurementDataPage.ShowFrame1();
            MeasurementDataPage.Show6ValuesReadOnly();
            MeasurementDataPage.Frame1Index = 1;

            // Same preselection as the base: read the base's MACH_DEF_INDEX, raise values below 1
            // to 1, and fall back to 1 if the read fails.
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

            MeasurementDataPage.GetKRLData();
        }

        protected override void OnNewLanguage()
        {
            // A null strToDo is set to the reference default for the current mode. Once set, it
            // stays set, so later language changes take the first branch. The mode chosen on the
            // first call then stays fixed.
            if (strToDo != null)
            {
                MeasurementDataPage.ToDo = measCtrl.GetLanguageString(strToDo);
            }
            else if (measCtrl.IsEKOnly)
            {
                strToDo = LanguageKey.TODO_REF_EXT_KIN_NUM;
            }
            else
            {
                strToDo = LanguageKey.TODO_REF_MACHINE_NUM;
            }
            base.OnNewLanguage();
        }

        protected override IStateInterface OnReturn()
        {
            if (MeasurementDataPage.IsIndexInputCorrect(true) && MeasurementDataPage.IsNameValid())
            {
                if (measCtrl.IsEKOnly)
                {
                    // Uses the same external-kinematic +1 offset as the base state. For example,
                    // index 2 is stored as nMachineNum 3.
                    measuredData.nMachineNum = (MeasurementDataPage.Frame1Index + 1);
                }
                else
                {
                    measuredData.nMachineNum = MeasurementDataPage.Frame1Index;
                }
                measuredData.strMachineName = MeasurementDataPage.FrameName;
                measuredData.strOldMachineName = MeasurementDataPage.SavedName;
                if (measCtrl.IsEKOnly)
                {
                    if (measCtrl.IsCustomerVW())
                    {
                        // Outside the customer-specific case the base number is the index plus 16.
                        // For example, index 2 gives nBaseNum 18.
                        measuredData.nBaseNum = MeasurementDataPage.Frame1Index;
                    }
                    else
                    {
                        measuredData.nBaseNum = MeasurementDataPage.Frame1Index + 16;
                    }
                    measuredData.extMachine = MachineType.ExtKin;

                    // Reads the six old frame values from the chosen base entry. The orientation
                    // setting is passed to the frame parser.
                    String strVar = String.Format("BASE_DATA[{0}]", measuredData.nBaseNum);
                    String strData = Measurement.Robot.KRLVariables[strVar].ConvertToString(true);
                    CFrameWrapper frm = new CFrameWrapper(strData, Measurement.WithOrientation);
                    for (int i = 0; i < 6; ++i)
                    {
                        measuredData.dOldData[i] = (float)frm.dFrValue[i];
                    }
                }
                else
                {
                    try
                    {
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
                        // On the local controller only a robot is rejected, and a non-robot stays
                        // ExtKin. On another controller, index 0 is rejected and any index above 1
                        // marks the machine as LinkedKin.
                        if (iCoopKRC_Index == MeasuredData.nLocalController)
                        {
                            if (measuredData.extMachine == MachineType.Robot)
                            {
                                MessageHelper.SendInfo(Messages.ErrorCannotCalFrameOnSelf, "");
                                return this;
                            }
                            else
                            {
                                measuredData.extMachine = MachineType.ExtKin;
                            }
                        }
                        else
                        {
                            if (iCoopKRC_Index == 0)
                            {
                                MessageHelper.SendInfo(Messages.ErrorNoKRCForMachine, "");
                                return this;
                            }
                            else if (iCoopKRC_Index > 1)
                            {
                                measuredData.extMachine = MachineType.LinkedKin;
                            }
                        }
                        // Without the frame-on-robot option, a machine on any controller other
                        // than the local one is refused.
                        if ((!measCtrl.IsFrameOnRobotEnabled) && (iCoopKRC_Index != MeasuredData.nLocalController))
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

                // Runs for both modes after type resolution. A ROOT frame whose six values are all
                // zero is reported as not calibrated and keeps the page open.
                String strVarRoot = String.Format("MACHINE_DEF[{0}]", measuredData.nMachineNum) + ".ROOT";
                String strRootData = Measurement.Robot.KRLVariables[strVarRoot].ConvertToString(true);
                CFrameWrapper frmRoot = new CFrameWrapper(strRootData, Measurement.WithOrientation);
                if (frmRoot.dFrValue[0] == 0 && frmRoot.dFrValue[1] == 0 && frmRoot.dFrValue[2] == 0 && frmRoot.dFrValue[3] == 0 && frmRoot.dFrValue[4] == 0 && frmRoot.dFrValue[5] == 0)
                {
                    MessageHelper.SendInfo(Messages.ErrorMachineNotCal, "");
                    return this;
                }

                return null;
            }

            return this;
        }
    }


    /// <summary>
    /// Tool selection with a read-only name. The selected number goes either to the reference-tool
    /// slot or to the tool slot.
    /// </summary>
    public class StateInputRefTool : StateInputTool
    {
        public StateInputRefTool(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// The name flag is set before the base setup so that it applies when the base loads the
        /// active tool's data.
        /// </summary>
        protected override void InitPageProperties()
        {
            MeasurementDataPage.NameIsReadOnly = true;
            base.InitPageProperties();
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.TOOL_NAME;
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.MEASUREMENT_TOOL_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            if (strToDo != null)
            {
                MeasurementDataPage.ToDo = measCtrl.GetLanguageString(strToDo);
            }
            else
            {
                MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_MEASURE_TOOL_NUM);
            }
        }

        /// <summary>
        /// Only the index is validated. When a machine is being measured, the number goes to
        /// nRefToolNum so that nToolNum is left unchanged. Otherwise it goes to nToolNum.
        /// </summary>
        protected override IStateInterface OnReturn()
        {
            if (MeasurementDataPage.IsIndexInputCorrect(true))
            {
                if (measuredData.measuredItem == MeasureThing.Machine)
                {
                    measuredData.nRefToolNum = MeasurementDataPage.Frame1Index;
                }
                else
                {
                    measuredData.nToolNum = MeasurementDataPage.Frame1Index;
                }
                return null;
            }

            return this;

        }
    }
}

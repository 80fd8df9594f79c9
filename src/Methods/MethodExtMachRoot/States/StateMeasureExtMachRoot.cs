/*
 * Records one measurement point of a multi-point measurement of an external machine's or external
 * kinematic's root frame, and on the last point computes the frame. Measure reads two frames per
 * point: first a base value while $BASE holds a kinematic expression built for the chosen machine,
 * then the actual position after $BASE is put back to $WORLD. Return commits both readings into
 * measuredData at index nPointStep - 1, rejecting a repeated base value or a point too close to
 * earlier ones. Once the final step is committed, the four stored position/base pairs go to the
 * frame calculation, and the result lands in measuredData.dNewData.
 */
#region Using Directives

using System;

using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;

using BelneVel.KRCModel;

using CalcMeasurement;

#endregion
namespace BelneVel.Measurement.Methods.MethodExtMachRoot.States
{
    //=====================================================================================
    public class StateMeasureExtMachRoot : StateInputMeasInfo
    //=====================================================================================
    {
        /// <summary>
        /// One-based number of the point this state records; all array slots used here are
        /// nPointStep - 1, so step 3 writes frMeasured[2] and frBaseC[2].
        /// </summary>
        private int nPointStep;
        /// <summary>
        /// Position (with orientation) read by the last successful Measure; it stays local to this
        /// state until Return copies it into measuredData.frMeasured.
        /// </summary>
        private CFrameWrapper tmpMeasuredPoint;
        /// <summary>
        /// Base reading (without orientation) taken while $BASE held the kinematic expression;
        /// Return copies it into measuredData.frBaseC.
        /// </summary>
        private CFrameWrapper tmpMeasuredBaseC;
        /// <summary>
        /// Set only after SetToolBaseVars finished without an exception, so tool, loads and base
        /// are written once per state instance rather than on every page show.
        /// </summary>
        private bool bToolBaseVarsSet;

        /// <summary>
        /// True once Measure succeeded; it drives whether Continue is enabled and is cleared when
        /// the page shows a different tool or machine.
        /// </summary>
        private bool bMeasurementTaken;


        public StateMeasureExtMachRoot( Measurement measCtrl, MeasuredData measuredData, int nPointStep ) : base( measCtrl, measuredData )
        {
            this.nPointStep = nPointStep;
            bToolBaseVarsSet = false;
            bMeasurementTaken = false;
            tmpMeasuredPoint = new CFrameWrapper();
            tmpMeasuredBaseC = new CFrameWrapper();
        }

        #region Public Member Functions
        //-----------------------------------------------------------------------------
        public override void ShowPage()
        //-----------------------------------------------------------------------------
        {
            OnShowPage();
        }

        //-----------------------------------------------------------------------------
        public override void NewLanguage()
        //-----------------------------------------------------------------------------
        {
            OnNewLanguage();
        }

        //-----------------------------------------------------------------------------
        public override void SetFocus()
        //-----------------------------------------------------------------------------
        {
            OnSetFocus();
        }

        //-----------------------------------------------------------------------------
        public override bool Measure()
        //-----------------------------------------------------------------------------
        {
            return OnMeasure();
        }

        //-----------------------------------------------------------------------------
        public override IStateInterface Return()
        //-----------------------------------------------------------------------------
        {
            return OnReturn();
        }
        #endregion

        #region Private Member Functions
        //-----------------------------------------------------------------------------
        private void OnShowPage()
        //-----------------------------------------------------------------------------
        {
            // The data page is created on the first show only; later shows reuse it and just check
            // whether the shown indices still match measuredData.
            if (this.MeasurementDataPage == null)
            {
                base.ShowPage();
                InitPageProperties();
                OnNewLanguage();
            }
            else
            {
                // A different tool or machine on the page means the held reading belongs to other
                // settings, so Continue must be disabled until a new Measure.
                if (MeasurementDataPage.Frame1Index != this.measuredData.nToolNum)
                {
                    bMeasurementTaken = false;
                }

                // With only an external kinematic the page shows the machine number minus one (see
                // SetPageData), so the comparison applies the same offset; e.g. nMachineNum 3 must
                // match Frame2Index 2.
                if (measCtrl.IsEKOnly == true &&
                    MeasurementDataPage.Frame2Index != (this.measuredData.nMachineNum - 1))
                {
                    bMeasurementTaken = false;
                }

                if (measCtrl.IsEKOnly == false &&
                    MeasurementDataPage.Frame2Index != (this.measuredData.nMachineNum))
                {
                    bMeasurementTaken = false;
                }

                MeasurementDataPage.Visible = true;
            }

            // Only the first point sets up tool and base; later points rely on the controller
            // state left by step 1.
            if (nPointStep == 1 && !bToolBaseVarsSet)
            {
                SetToolBaseVars();

                // SetToolBaseVars has already sent the error and navigated back, so focus, page
                // data and softkeys are not touched.
                if (!bToolBaseVarsSet)
                    return;
            }

            OnSetFocus();
            SetPageData();

            // Continue is offered only when a reading exists for the current page settings.
            if (bMeasurementTaken == true)
            {
                measCtrl.EnableSkContinue(true);
            }
            else
            {
                measCtrl.EnableSkContinue(false);
            }
        }

        //-----------------------------------------------------------------------------
        private void InitPageProperties()
        //-----------------------------------------------------------------------------
        {
            MeasurementDataPage.NameIsReadOnly = true;
            MeasurementDataPage.Frame1IndexIsReadOnly = true;
            MeasurementDataPage.ShowFrame1();
            MeasurementDataPage.ShowFrame2();
        }
        //-----------------------------------------------------------------------------
        private void SetPageData()
        //-----------------------------------------------------------------------------
        {
            MeasurementDataPage.Frame1Index = measuredData.nToolNum;

            if (measCtrl.IsEKOnly == true)
            {
                // External-kinematic indices are shown zero-based relative to nMachineNum; e.g.
                // nMachineNum 2 shows as 1.
                MeasurementDataPage.Frame2Index = measuredData.nMachineNum - 1;
            }
            else
            {
                MeasurementDataPage.Frame2Index = measuredData.nMachineNum;
            }

            MeasurementDataPage.FrameName = measuredData.strMachineName;
        }

        //-----------------------------------------------------------------------------
        private void OnNewLanguage()
        //-----------------------------------------------------------------------------
        {
            // Labels and the instruction text switch between external-kinematic and
            // external-machine wording; the instruction text receives nPointStep as its format
            // argument, so step 2 shows the number 2.
            base.NewLanguage();
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString( LanguageKey.MEASUREMENT_TOOL_NUM );

            if (measCtrl.IsEKOnly == true)
            {            
                MeasurementDataPage.Frame2IndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
            }
            else
            {
                MeasurementDataPage.Frame2IndexLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NAME);
            }        

            if (measCtrl.IsEKOnly == true)
            {
                MeasurementDataPage.ToDo = string.Format( measCtrl.GetLanguageString( LanguageKey.TODO_EXTKIN_ROOT ), nPointStep );
            }
            else
            {
                MeasurementDataPage.ToDo = string.Format( measCtrl.GetLanguageString( LanguageKey.TODO_EXTMACH_ROOT ), nPointStep );
            }

        }

        //-----------------------------------------------------------------------------
        private void SetToolBaseVars()
        //-----------------------------------------------------------------------------
        {    
            try
            {
                // Builds the tool reference from the tool number, e.g. nToolNum 4 gives
                // "TOOL_DATA[4]".
                string strTool = String.Format("TOOL_DATA[{0}]", measuredData.nToolNum);

                SetTool(strTool);
                SetToolLoad(measuredData.nToolNum);
                SetAxisLoad();
                // Base is set to $WORLD and SetActBase gets -1 before any reading; Measure later
                // overwrites $BASE only temporarily.
                SetBase("$WORLD");
                SetActBase(-1);
                                
                // Reached only when every setter above returned without throwing.
                bToolBaseVarsSet = true;
            }
            catch (KRCException e)
            {
                // Both handlers report the exception and go back one state, leaving
                // bToolBaseVarsSet false so OnShowPage stops early.
                MessageHelper.SendInfo(e);
                measCtrl.OnSkBack(null);
            }
            catch (Exception e)
            {
                MessageHelper.SendInfo(e);
                measCtrl.OnSkBack(null);
            }      
        }

        //-----------------------------------------------------------------------------
        private void OnSetFocus()
        //-----------------------------------------------------------------------------
        {
            MeasurementDataPage.SetFocus();
        }

        //-----------------------------------------------------------------------------
        protected override string OnGetStateSKBar()
        //-----------------------------------------------------------------------------
        {
            return Measurement.SK_MEASURE_BACK_CONTINUE_CANCEL;
        }

        //-----------------------------------------------------------------------------
        private bool OnMeasure()
        //-----------------------------------------------------------------------------
        {
            CFrameWrapper tmp;

            try
            {
                // The mechanism type and reference tool names feed the $BASE expressions built
                // below; e.g. nMachineNum 2 and nRefToolNum 1 give "MACHINE_DEF[2].MECH_TYPE" and
                // "TOOL_DATA[1]".
                string strMechType = String.Format("MACHINE_DEF[{0}].MECH_TYPE", measuredData.nMachineNum);
                string strMsTool = String.Format("TOOL_DATA[{0}]", measuredData.nRefToolNum);

                if (this.measCtrl.IsEKOnly == true)
                {
                    // For an external kinematic only, the expression uses the text of the
                    // $EX_KIN.ET variable and the matching $ET..._TPINFL name, both indexed by
                    // nMachineNum - 1; e.g. nMachineNum 3 reads $EX_KIN.ET2 and yields
                    // "EK($NULLFRAME,<that text>,$ET2_TPINFL)".
                    string strMsBase_etLL = Measurement.Robot.KRLVariables[String.Format("$EX_KIN.ET{0}", measuredData.nMachineNum - 1)].ConvertToString(true);
                    string strMsBase_etTP = String.Format("$ET{0}_TPINFL", measuredData.nMachineNum - 1);
                    string strMsBase = "EK($NULLFRAME," + strMsBase_etLL + "," + strMsBase_etTP + ")";
                    Measurement.Robot.KRLVariables["$BASE"].RawValue = strMsBase;
                }
                else if (measuredData.extMachine == MachineType.ExtKin && measuredData.nCoopKRCIndex == MeasuredData.nLocalController)
                {
                    // A local external kinematic uses the machine definition's mechanism type and
                    // the reference tool in an EK expression.
                    string strMsBase = "EK($NULLFRAME," + strMechType + "," + strMsTool + ")";
                    Measurement.Robot.KRLVariables["$BASE"].RawValue = strMsBase;
                }
                else   
                {
                    // Any other case builds an LK expression that names the cooperating controller
                    // by its address entry, e.g. nCoopKRCIndex 1 gives "$COOP_KRC[1].IP_ADDR[]".
                    string strIpoRef = String.Format("$COOP_KRC[{0}].IP_ADDR[]", measuredData.nCoopKRCIndex);
                    string strMsBase = "LK($NULLFRAME," + strIpoRef + "," + strMsTool + "," + strMechType + ")";
                    Measurement.Robot.KRLVariables["$BASE"].RawValue = strMsBase;
                }
            }
            catch (KRCException e)
            {
                // A controller exception reports and returns false while staying in this state;
                // any other exception below also goes back one state.
                MessageHelper.SendInfo(e);

                return false;
            }
            catch (Exception e)
            {
                MessageHelper.SendInfo(e);
                measCtrl.OnSkBack(null);
                return false;
            }   

            // The base value is read while $BASE still holds the expression set above, so this
            // order must not be swapped with the reset to $WORLD.
            string strBaseC = GetBaseC();

            if (strBaseC == null)
                return false;
            
            // The base reading keeps position only; the previous content of tmpMeasuredBaseC is
            // reset before the new frame is copied in.
            tmp = new CFrameWrapper(strBaseC, Measurement.WithoutOrientation);
            tmpMeasuredBaseC.ResetCFrame();
            tmpMeasuredBaseC.SetNewFrame(tmp);

            try
            {
                // Restores $WORLD before the position read; a failure here is only reported and
                // does not stop the measurement.
                Measurement.Robot.KRLVariables["$BASE"].RawValue = "$WORLD";  
            }
            catch (Exception e)
            {
                MessageHelper.SendInfo(e);
            }

            // A null position means the read failed, and the earlier base reading stays in
            // tmpMeasuredBaseC while bMeasurementTaken keeps its old value.
            string strPosAct = GetPosAct();

            if (strPosAct == null)       
                return false;

            tmp = new CFrameWrapper(strPosAct, Measurement.WithOrientation);
            tmpMeasuredPoint.ResetCFrame();
            tmpMeasuredPoint.SetNewFrame(tmp);

            // Both readings are now stored; the caller decides whether to enable Continue.
            bMeasurementTaken = true;
            return true;            
        }

        //-----------------------------------------------------------------------------
        private IStateInterface OnReturn()
        //-----------------------------------------------------------------------------
        {
            return CalcTransform();
        }

        //-----------------------------------------------------------------------------
        private IStateInterface CalcTransform()
        //-----------------------------------------------------------------------------
        {
            // Runs on Return; it validates and commits the held readings for this step and, on the
            // final step, computes the frame, returning an error state or null.
            int i;
            bool bSuccess = true;

            // Check if the same point was selected again, which is not allowed for calculation
            for (i = 0; i < (nPointStep - 1); i++)
            {
                // An exact match of all six base values with any earlier step counts as the same
                // point; e.g. at step 3 slots 0 and 1 are compared, and a match at slot 1 reports
                // indices 1 and 2.
                if (measuredData.frBaseC[i].dFrValue[0].Equals(tmpMeasuredBaseC.dFrValue[0]) &&
                    measuredData.frBaseC[i].dFrValue[1].Equals(tmpMeasuredBaseC.dFrValue[1]) &&
                    measuredData.frBaseC[i].dFrValue[2].Equals(tmpMeasuredBaseC.dFrValue[2]) &&
                    measuredData.frBaseC[i].dFrValue[3].Equals(tmpMeasuredBaseC.dFrValue[3]) &&
                    measuredData.frBaseC[i].dFrValue[4].Equals(tmpMeasuredBaseC.dFrValue[4]) &&
                    measuredData.frBaseC[i].dFrValue[5].Equals(tmpMeasuredBaseC.dFrValue[5]))
                {
                    measuredData.nFrameErrorDistIndex1 = i;
                    measuredData.nFrameErrorDistIndex2 = (nPointStep - 1);

                    // The duplicate reading is still written into the current slot so the error
                    // state can refer to it.
                    measuredData.frBaseC[(nPointStep - 1)].SetNewFrame(tmpMeasuredBaseC);

                    return new StateErrorExtMachNoMove(measCtrl, measuredData);
                }
            }

            // check if the last point is not too near to the previous points
            for (i = 0; i < (nPointStep - 1); i++)
            {
                // MinDist compares against each earlier measured position using the BaseMinDist
                // tolerance; on the first failure its error distance and the two indices are
                // handed to the error state.
                bSuccess = tmpMeasuredPoint.MinDist(measuredData.frMeasured[i], measuredData.TolData.BaseMinDist);
                if (bSuccess == false)
                {
                    measuredData.dErrorDist = tmpMeasuredPoint.GetErrorDist();
                    measuredData.nFrameErrorDistIndex1 = i;
                    measuredData.nFrameErrorDistIndex2 = (nPointStep - 1);

                    measuredData.frMeasured[(nPointStep - 1)].SetNewFrame(tmpMeasuredPoint);
                    return new StateErrorMinDist(measCtrl, measuredData);
                }
            }

            // Slots are reset before copying so nothing from a previous pass through this step
            // remains.
            measuredData.frMeasured[(nPointStep - 1)].ResetCFrame();
            measuredData.frMeasured[(nPointStep - 1)].SetNewFrame(tmpMeasuredPoint);

            measuredData.frBaseC[(nPointStep - 1)].ResetCFrame();
            measuredData.frBaseC[(nPointStep - 1)].SetNewFrame(tmpMeasuredBaseC);

            // Only the final step computes; an earlier step, or any invalid stored point, returns
            // null without a new state.
            if (nPointStep == measuredData.nNumPoints)
            {
                for (i = 0; i < measuredData.nNumPoints; i++)
                {
                    bSuccess = measuredData.frMeasured[i].IsValid();
                    if (bSuccess == false)
                    {
                        return null;
                    }
                }
            }
            else
            {
                return null;
            }

            GlobalFuncs cGF = new GlobalFuncs();
            // Both arrays have five slots; slots 1 to 4 receive points 0 to 3 and slot 0 stays
            // null.
            PointWrapper[] aMeasuredPointWrapper = new PointWrapper[5];
            PointWrapper[] aBaseCPointWrapper = new PointWrapper[5];
            FrameWrapper CCalcFrame = new FrameWrapper();

            for (i = 0; i < 4; i++)
            {
                aMeasuredPointWrapper[(i + 1)] = measuredData.frMeasured[i].GetPointWrapper();
                aBaseCPointWrapper[(i + 1)] = measuredData.frBaseC[i].GetPointWrapper();
            }

            // The calculation is limited by MaxError and BaseMinAngle from the tolerance data and
            // writes its result into CCalcFrame.
            bSuccess = cGF.CalcSysFrameBy4KnownPoints(aMeasuredPointWrapper, aBaseCPointWrapper, measuredData.TolData.MaxError, CCalcFrame, measuredData.TolData.BaseMinAngle);
            // The maximum error is stored whether or not the calculation succeeded, so the error
            // state can show it.
            measuredData.dMeasureError = cGF.GetMaxError();

            if (bSuccess == false)
            {
                if (measCtrl.IsEKOnly == true)
                {
                    // The log entry uses external-kinematic or external-machine wording to match
                    // the mode.
                    measuredData.LogMeasureErrorMachine(LanguageKey.EXTKIN_ROOT, (int)MessageHelper.LogMessages.TextExtKinRoot);
                }
                else
                {
                    measuredData.LogMeasureErrorMachine(LanguageKey.EXTMACH_ROOT, (int)MessageHelper.LogMessages.TextExtMachRoot);
                }
                return new StateErrorMeasure(measCtrl, measuredData);
            }

            // The computed frame is narrowed from double to float in X, Y, Z, A, B, C order.
            measuredData.dNewData[0] = (float)CCalcFrame.GetX();
            measuredData.dNewData[1] = (float)CCalcFrame.GetY();
            measuredData.dNewData[2] = (float)CCalcFrame.GetZ();
            measuredData.dNewData[3] = (float)CCalcFrame.GetA();
            measuredData.dNewData[4] = (float)CCalcFrame.GetB();
            measuredData.dNewData[5] = (float)CCalcFrame.GetC();

            // NaN in the result leads to a dedicated error state instead of accepting the values.
            if (measuredData.IsNAN() == true)
            {
                return new StateErrorNaN(measCtrl, measuredData);
            }

            return null;
        }

        /// <summary>
        /// Test hooks replace the held readings directly, run CalcTransform without the controller,
        /// and expose dNewData.
        /// </summary>
        public void UnitTest_SetMeasurePos(double x, double y, double z, double a, double b, double c)
        {
            tmpMeasuredPoint = new CFrameWrapper(x, y, z, a, b, c);
        }

        public void UnitTest_SetMeasureBase(double x, double y, double z, double a, double b, double c)
        {
            tmpMeasuredBaseC = new CFrameWrapper(x, y, z, a, b, c);
        }

        public IStateInterface UnitTest_CalcTransform()
        {
            return CalcTransform();
        }

        public float[] UnitTest_GetTransform()
        {
            return this.measuredData.dNewData;
        }

        #endregion
    }
}

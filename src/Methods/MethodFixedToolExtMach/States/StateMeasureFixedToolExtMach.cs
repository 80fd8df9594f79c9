/*
 * Records one of two points for measuring a tool fixed relative to an external kinematic or an
 * external machine, and on the last point derives its frame. Step 1 saves the interpolation mode,
 * switches to base mode, loads the measuring tool and writes $BASE as an EK or LK expression built
 * from the machine definition, once per state instance. Measure reads the actual position, using a
 * null tool for step 2, and restores the saved interpolation mode after a successful read. Return
 * commits the reading at index nPointStep - 1; the final step takes position from point 1 and
 * orientation from point 2 into measuredData.dNewData.
 */
#region Using Directives

using System;

using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;

using BelneVel.KRCModel;

using CalcMeasurement;

#endregion
namespace BelneVel.Measurement.Methods.MethodFixedToolExtMach.States
{
    //=====================================================================================
    public class StateMeasureFixedToolExtMach : StateInputMeasInfo
    //=====================================================================================
    {
        /// <summary>
        /// One-based step: 1 is the origin point, 2 the orientation point, stored at frMeasured[0]
        /// and frMeasured[1].
        /// </summary>
        private int nPointStep;
        /// <summary>
        /// Reading from the last successful Measure, held until Return copies it into measuredData.
        /// </summary>
        private CFrameWrapper tmpMeasuredPoint;
        /// <summary>
        /// Set only after SetToolBaseVars ran without an exception, so setup happens once and a
        /// failed setup stops OnShowPage.
        /// </summary>
        private bool bToolBaseVarsSet;

        /// <summary>
        /// Controls the Continue softkey; set by Measure and cleared when the step-1 page shows
        /// another tool or machine.
        /// </summary>
        private bool bMeasurementTaken;


        public StateMeasureFixedToolExtMach( Measurement measCtrl, MeasuredData measuredData, int nPointStep ) : base( measCtrl, measuredData )
        {
            this.nPointStep = nPointStep;
            bToolBaseVarsSet = false;
            bMeasurementTaken = false;
            tmpMeasuredPoint = new CFrameWrapper();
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
            if (this.MeasurementDataPage == null)
            {
                base.ShowPage();
                InitPageProperties();
                OnNewLanguage();
            }
            else
            {
                // The page's second index is normalised back to a machine number before comparing.
                int BaseIndex = MeasurementDataPage.Frame2Index;

                if (measCtrl.IsEKOnly == true)
                {
                    // In external-kinematic mode the page shows nMachineNum - 1, so adding one
                    // restores it; e.g. Frame2Index 2 compares as 3.
                    BaseIndex++;
                }

                // Only a step-1 reading is invalidated by a changed tool or machine index.
                if (nPointStep == 1)
                {
                    if ((MeasurementDataPage.Frame1Index != this.measuredData.nToolNum) ||
                        (BaseIndex != this.measuredData.nMachineNum))
                    {
                        bMeasurementTaken = false;
                    }
                }
                MeasurementDataPage.Visible = true;

            }

            // Setup runs once for the first point; if it threw, it has already navigated back and
            // nothing else is done.
            if (nPointStep == 1 && !bToolBaseVarsSet)
            {
                SetToolBaseVars();

                if (!bToolBaseVarsSet)
                    return;
            }

            SetPageData();
            OnSetFocus();            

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

            // External-kinematic mode shows the zero-based kinematic number and machine name;
            // otherwise the base number and base name.
            if (measCtrl.IsEKOnly == true)
            {
                MeasurementDataPage.Frame2Index = measuredData.nMachineNum - 1;
                MeasurementDataPage.FrameName = measuredData.strMachineName;
            }
            else
            {
                MeasurementDataPage.Frame2Index = measuredData.nBaseNum;
                MeasurementDataPage.FrameName = measuredData.strBaseName;
            }
        }

        //-----------------------------------------------------------------------------
        private void OnNewLanguage()
        //-----------------------------------------------------------------------------
        {
            base.NewLanguage();

            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString( LanguageKey.MEASUREMENT_TOOL_NUM );

            if (measCtrl.IsEKOnly == true)
            {
                MeasurementDataPage.Frame2IndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
            }
            else
            {
                MeasurementDataPage.Frame2IndexLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NAME);
            }
            
            // Steps other than 1 and 2 leave the instruction text unchanged; each case picks
            // external-kinematic or external-machine wording.
            switch( nPointStep )
            {
                default:
                    break;
                case 1:
                    if (measCtrl.IsEKOnly == true)
                    {
                        MeasurementDataPage.ToDo = String.Format(measCtrl.GetLanguageString(LanguageKey.TODO_ORIGIN_OFF_EXT_KIN), new object[0]);
                    }
                    else
                    {
                        MeasurementDataPage.ToDo = String.Format(measCtrl.GetLanguageString(LanguageKey.TODO_ORIGIN_OFF_EXT_MACH), new object[0]);
                    }
                    break;
                case 2:
                    if (measCtrl.IsEKOnly == true)
                    {
                        MeasurementDataPage.ToDo = String.Format(measCtrl.GetLanguageString(LanguageKey.TODO_ORIENT_OFF_EXT_KIN), new object[0]);
                    }
                    else
                    {
                        MeasurementDataPage.ToDo = String.Format(measCtrl.GetLanguageString(LanguageKey.TODO_ORIENT_OFF_EXT_MACH), new object[0]);
                    }
                    break;
            }
        }

        //-----------------------------------------------------------------------------
        private void SetToolBaseVars()
        //-----------------------------------------------------------------------------
        {    
            try
            {                
                // The interpolation mode is saved first so Measure can restore it from PrevIPO.
                measuredData.StorePrevIPO();

                SetIpoMode(IPOMODE.BASE);

                string strTool = String.Format("TOOL_DATA[{0}]", measuredData.nToolNum);

                SetTool(strTool);
                SetToolLoad(measuredData.nToolNum);
                SetAxisLoad();

                // The root string ends with a comma so it can be joined straight to the next part;
                // e.g. nMachineNum 2 gives
                // "EK(MACHINE_DEF[2].ROOT,MACHINE_DEF[2].MECH_TYPE,$NULLFRAME)".
                string strMsRoot = String.Format("MACHINE_DEF[{0}].ROOT,", measuredData.nMachineNum);
                string strMechType = String.Format("MACHINE_DEF[{0}].MECH_TYPE", measuredData.nMachineNum);

                if (measuredData.extMachine == MachineType.ExtKin)
                {
                    string strMsBase = "EK(" + strMsRoot + strMechType + ",$NULLFRAME)";
                    Measurement.Robot.KRLVariables["$BASE"].RawValue = strMsBase;
                    
                }
                else
                {
                    // Any other machine type uses an LK expression naming the cooperating
                    // controller; e.g. nMachineNum 2 and nCoopKRCIndex 1 give
                    // "LK(MACHINE_DEF[2].ROOT,$COOP_KRC[1].IP_ADDR[],$NULLFRAME,MACHINE_DEF[2].MECH_TYPE)".
                    string strIpoRef = String.Format("$COOP_KRC[{0}].IP_ADDR[],", measuredData.nCoopKRCIndex);
                    String strMsBase = "LK(" + strMsRoot + strIpoRef + "$NULLFRAME," + strMechType + ")";                               
                    Measurement.Robot.KRLVariables["$BASE"].RawValue = strMsBase;
                }               
                
                // Reached only when every write above succeeded.
                bToolBaseVarsSet = true;
            }
            catch (KRCException e)
            {
                // Both handlers report the exception and go back one state, leaving
                // bToolBaseVarsSet false.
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
            try
            {
                // Base interpolation is set before every reading.
                SetIpoMode(IPOMODE.BASE);

                // For the orientation point the tool is set to $NULLFRAME before reading.
                if (nPointStep == 2)
                {
                    SetTool("$NULLFRAME");
                }

                CFrameWrapper tmpMeasuredPoint;

                string strPosAct = GetPosAct();
                if (strPosAct == null)
                    return false;

                // Point 1 is read without orientation and point 2 with it, matching how
                // CalcTransform uses them.
                if (nPointStep == 1)
                {
                    tmpMeasuredPoint = new CFrameWrapper(strPosAct, Measurement.WithoutOrientation);
                }
                else
                {
                    tmpMeasuredPoint = new CFrameWrapper(strPosAct, Measurement.WithOrientation);
                }
                bMeasurementTaken = true;
                // The local reading shadows the field, so the field is addressed through this and
                // reset before the copy.
                this.tmpMeasuredPoint.ResetCFrame();
                this.tmpMeasuredPoint.SetNewFrame(tmpMeasuredPoint);
                // The saved interpolation mode is put back after a successful reading.
                SetIpoMode(measuredData.PrevIPO);
                return true;
            }
            catch (Exception)
            {
                return false;
            }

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
            int i;
            bool bSuccess = true;

            // The current reading is committed first, so every step keeps its point even when no
            // calculation follows.
            measuredData.frMeasured[(nPointStep - 1)].ResetCFrame();
            measuredData.frMeasured[(nPointStep - 1)].SetNewFrame(tmpMeasuredPoint);

            // Only the last step computes; earlier steps, or any invalid stored point, return null
            // without a new state.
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

            GlobalFuncs calcFunc = new GlobalFuncs();
            FrameWrapper calcFrame = new FrameWrapper();
            FrameWrapper measBuffFrame = new FrameWrapper();

            // Orientation comes only from the second stored point.
            measBuffFrame = measuredData.frMeasured[1].GetFrameWrapper();

            // bDirX selects 'x' as the axis argument, otherwise 'z'; b5D and the constant 2 are
            // passed as they are.
            if (measuredData.bDirX == true)
            {
                calcFunc.CalcOrientByPositioningPerpendicular(measBuffFrame, measuredData.b5D, 2, (sbyte)'x', calcFrame);
            }
            else
            {
                calcFunc.CalcOrientByPositioningPerpendicular(measBuffFrame, measuredData.b5D, 2, (sbyte)'z', calcFrame);
            }

            // Position is taken from point 1's first three values, narrowed to float.
            measuredData.dNewData[0] = (float)measuredData.frMeasured[0].dFrValue[0];
            measuredData.dNewData[1] = (float)measuredData.frMeasured[0].dFrValue[1];
            measuredData.dNewData[2] = (float)measuredData.frMeasured[0].dFrValue[2];
            measuredData.dNewData[3] = (float)calcFrame.GetA();
            measuredData.dNewData[4] = (float)calcFrame.GetB();
            measuredData.dNewData[5] = (float)calcFrame.GetC();

            // NaN in the result leads to a dedicated error state.
            if (measuredData.IsNAN() == true)
            {
                return new StateErrorNaN(measCtrl, measuredData);
            }

            return null;
        }

        /// <summary>
        /// Test hooks set the held reading directly, run CalcTransform without the controller and
        /// return dNewData.
        /// </summary>
        public void UnitTest_SetMeasurePos(double x, double y, double z, double a, double b, double c)
        {
            tmpMeasuredPoint = new CFrameWrapper(x, y, z, a, b, c);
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

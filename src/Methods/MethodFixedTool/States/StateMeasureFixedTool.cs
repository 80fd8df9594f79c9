/*
 * Records one of two points for measuring a fixed tool and, on the last point, derives its frame:
 * position from point 1, orientation from point 2. Step 1 switches interpolation to base mode with
 * $WORLD as base and the measuring tool active, after saving the previous interpolation mode.
 * Measure reads the actual position (step 2 with a null tool) and always puts back the saved
 * interpolation mode. Return commits the reading at index nPointStep - 1 and, when the final point
 * is stored, writes X, Y, Z and A, B, C into measuredData.dNewData.
 */
#region Using Directives

using System;

using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;

using BelneVel.KRCModel;

using CalcMeasurement;

#endregion
namespace BelneVel.Measurement.Methods.MethodFixedTool.States
{
    //=====================================================================================
    public class StateMeasureFixedTool : StateInputMeasInfo
    //=====================================================================================
    {
        /// <summary>
        /// One-based step number; step 1 is the origin point and step 2 the orientation point,
        /// stored at frMeasured[0] and frMeasured[1].
        /// </summary>
        private int nPointStep;
        /// <summary>
        /// Reading from the last successful Measure, held until Return copies it into measuredData.
        /// </summary>
        private CFrameWrapper tmpMeasuredPoint;

        /// <summary>
        /// Controls the Continue softkey; set by Measure and cleared when the step-1 page shows
        /// another tool.
        /// </summary>
        private bool bMeasurementTaken;

        public StateMeasureFixedTool( Measurement measCtrl, MeasuredData measuredData, int nPointStep ) : base( measCtrl, measuredData )
        {
            this.nPointStep = nPointStep;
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
            // The page is built and labelled on the first show only; later shows only re-check and
            // make it visible.
            if (this.MeasurementDataPage == null)
            {
                base.ShowPage();
                InitPageProperties();
                OnNewLanguage();
            }
            else
            {
                // Only the first point depends on the measuring tool shown here, so a changed tool
                // invalidates only a step-1 reading.
                if (MeasurementDataPage.Frame1Index != this.measuredData.nToolNum &&
                    nPointStep == 1)
                {
                    bMeasurementTaken = false;
                }
                MeasurementDataPage.Visible = true;

            }

            // Runs on every show of step 1, so the previous interpolation mode is saved again each
            // time.
            if (nPointStep == 1)
            {
                SetToolBaseVars();
            }

            OnSetFocus();
            SetPageData();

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
            // Tool number, fixed-tool base number and base name are copied to the page on every
            // show.
            MeasurementDataPage.Frame1Index = measuredData.nToolNum;
            MeasurementDataPage.Frame2Index = measuredData.nBaseNum;
            MeasurementDataPage.FrameName = measuredData.strBaseName;
        }
        //-----------------------------------------------------------------------------
        private void OnNewLanguage()
        //-----------------------------------------------------------------------------
        {
            base.NewLanguage();
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString( LanguageKey.MEASUREMENT_TOOL_NUM );
            MeasurementDataPage.Frame2IndexLabel = measCtrl.GetLanguageString( LanguageKey.FIXEDTOOL_NUM );
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString( LanguageKey.FIXEDTOOL_NAME );

            // Steps other than 1 and 2 leave the instruction text unchanged.
            switch( nPointStep )
            {
                default:
                    break;
                case 1:
                    MeasurementDataPage.ToDo = String.Format( measCtrl.GetLanguageString( LanguageKey.TODO_FIXEDTOOL_ORIGIN ), new object[0] );
                    break;
                case 2:
                    MeasurementDataPage.ToDo = String.Format( measCtrl.GetLanguageString( LanguageKey.TODO_FIXEDTOOL_ORIENT ), new object[0] );
                    break;
            }
        }

        //-----------------------------------------------------------------------------
        private void SetToolBaseVars()
        //-----------------------------------------------------------------------------
        {           
            // The current interpolation mode is saved first so Measure can restore it via PrevIPO
            // after each reading.
            measuredData.StorePrevIPO();

            SetIpoMode(IPOMODE.BASE);
            SetBase("$WORLD");             
            // E.g. nToolNum 3 selects "TOOL_DATA[3]" together with its tool load.
            string strTool = String.Format("TOOL_DATA[{0}]", measuredData.nToolNum);            
            SetTool(strTool);
            SetToolLoad(measuredData.nToolNum);
            SetAxisLoad();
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
                // Base interpolation is set before reading, whatever mode the robot was left in.
                SetIpoMode(IPOMODE.BASE);

                // For the orientation point the tool is set to $NULLFRAME and SetActTool gets -1,
                // so the second reading is taken without the measuring tool.
                if (nPointStep == 2)
                {
                    SetTool("$NULLFRAME");
                    SetActTool(-1);
                }

                CFrameWrapper tmpMeasuredPoint;

                string strPosAct = GetPosAct();
                if (strPosAct == null)
                {
                    // A failed read restores the saved mode and leaves the held reading and
                    // bMeasurementTaken unchanged.
                    SetIpoMode(measuredData.PrevIPO);
                    return false;
                }

                if (nPointStep == 1)
                {
                    // Point 1 is read without orientation and point 2 with it; CalcTransform takes only
                    // XYZ from point 1 and uses point 2 for orientation.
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
                // IPO mode is restored on success and on failure.
                SetIpoMode(measuredData.PrevIPO);
                return true;
            }
            catch (Exception)
            {
                // Any exception restores the saved mode and reports failure without a message.
                SetIpoMode(measuredData.PrevIPO);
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

            // The current reading is committed before the completeness check, so leaving an
            // earlier step still keeps its point.
            measuredData.frMeasured[(nPointStep - 1)].ResetCFrame();
            measuredData.frMeasured[(nPointStep - 1)].SetNewFrame(tmpMeasuredPoint);

            // Only the last step computes; earlier steps, or any stored point that is not valid,
            // return null without a new state.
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

            // Position is taken straight from point 1's first three values, narrowed to float.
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
        /// Test hooks set the held reading directly and run CalcTransform without the controller.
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

/*
 * Handles one step of an indirect workpiece measurement. Each step pairs a measured TCP position
 * with a known point whose X, Y and Z the operator types into the first three page fields. Measure
 * reads the position in TCP mode, shows its X, Y and Z in the read-only fields 4 to 6, and then
 * sets BASE mode. Return accepts only valid typed values. It copies them into frUserInput, checks
 * both the measured and the typed points against earlier ones, and stores the measured point. On
 * the final step it passes the first four pairs to CalcSysFrameBy4KnownPoints, where singular,
 * out-of-tolerance or NaN results lead to error states.
 */
using System;
using System.Drawing;
using BelneVel.KRCModel;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.Pages;
using CalcMeasurement;

namespace BelneVel.Measurement.Methods.MethodWorkpieceIndirect.States
{
    /// <summary>
    /// Each instance covers one step. The measured point waits in tmpMeasuredPoint, while the typed
    /// point is read from the page during Return.
    /// </summary>
    public class StateMeasureWorkpieceIndirect : StateInputMeasInfo
    {
        /// <summary>
        /// The step number starts at 1. It selects the slot nPointStep-1 in frMeasured and
        /// frUserInput and appears in the column labels.
        /// </summary>
        int nPointStep = 0;
        CFrameWrapper tmpMeasuredPoint;
        bool bMeasurementTaken = false;

        public StateMeasureWorkpieceIndirect(Measurement measCtrl, MeasuredData measuredData, int nPointStep) : base(measCtrl, measuredData)
        {
            this.nPointStep = nPointStep;
            bMeasurementTaken = false;

            tmpMeasuredPoint = new CFrameWrapper();
        }

        #region public interface Methods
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
        
        public override bool Measure()
        {
            return OnMeasure();
        }
        
        public override IStateInterface Return()
        {
            return OnReturn();
        }
        #endregion

        private void OnShowPage()
        {
            // only first time page will be created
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

            // Unlike the direct method, this setup does not save or change the interpolation mode.
            if (nPointStep == 1)
            {
                SetToolBaseVars();
            }
            
            OnSetFocus();
            SetPageData();

            if (bMeasurementTaken)
            {
                measCtrl.EnableSkContinue(true);
            }
            else
            {
                measCtrl.EnableSkContinue(false);
            }
        }

        private void InitPageProperties()
        {
            MeasurementDataPage.NameIsReadOnly = true;
            MeasurementDataPage.Frame1IndexIsReadOnly = true;

            MeasurementDataPage.ShowFrame1();
            MeasurementDataPage.ShowFrame2();

            MeasurementDataPage.ShowColumnLabels();
            // The first three fields take the typed known point. The second three are read-only
            // and start as dashes until Measure fills them.
            MeasurementDataPage.ShowFirst3ValuesReadWrite();
            MeasurementDataPage.ShowSecond3ValuesReadOnly(false);

            MeasurementDataPage.SetFrameVal4("----------");
            MeasurementDataPage.SetFrameVal5("----------");
            MeasurementDataPage.SetFrameVal6("----------");
        }
        
        private void SetPageData()
        {
            MeasurementDataPage.Frame1Index = measuredData.nToolNum;
            MeasurementDataPage.Frame2Index = measuredData.nBaseNum;
            MeasurementDataPage.FrameName = measuredData.strToolName;
        }

        private void OnNewLanguage()
        {
            base.NewLanguage();
            
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.WORKPIECE_NUM);
            MeasurementDataPage.Frame2IndexLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.WORKPIECE_NAME);

            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_INPUT_POINTS); 
            // Both column labels end with the step number, for example "… 2:" on step 2.
            MeasurementDataPage.Column1Label = measCtrl.GetLanguageString(LanguageKey.POINT)+" "+nPointStep.ToString()+":";
            MeasurementDataPage.Column2Label = measCtrl.GetLanguageString(LanguageKey.MEASURED_POINT)+" "+nPointStep.ToString()+":";
        }

        private void SetToolBaseVars()
        {
            SetTool("$NULLFRAME");
            SetToolLoad(measuredData.nToolNum);
            SetAxisLoad();

            string sBase = String.Format("BASE_DATA[{0}]", measuredData.nBaseNum);
            SetBase(sBase);
        }

        private void OnSetFocus()
        {
            MeasurementDataPage.SetFocus();
        }

        protected override String OnGetStateSKBar()
        {
            return Measurement.SK_MEASURE_BACK_CONTINUE_CANCEL;
        }

        private bool OnMeasure()
        {
            // Every exit path switches to BASE afterwards, not to a saved earlier mode. A null
            // position returns false while still in TCP mode.
            SetIpoMode(IPOMODE.TCP);

            try
            {
                string sPosAct = GetPosAct();

                if(sPosAct == null)
                    return false;

                CFrameWrapper currentPos = new CFrameWrapper(sPosAct,
                    (int)COORDINATESYSTEM.WCSROOT);

                bMeasurementTaken = true;

                tmpMeasuredPoint.ResetCFrame();
                tmpMeasuredPoint.SetNewFrame(currentPos);

                // The measured X, Y and Z are shown next to the typed point. The orientation
                // values are not displayed.
                MeasurementDataPage.FrameVal4 = currentPos.dFrValue[0];
                MeasurementDataPage.FrameVal5 = currentPos.dFrValue[1];
                MeasurementDataPage.FrameVal6 = currentPos.dFrValue[2];

                SetIpoMode(IPOMODE.BASE);

                return true;
            }
            catch
            {
                SetIpoMode(IPOMODE.BASE);

                return false;
            }
        }
        
        private IStateInterface OnReturn()
        {
            // If the first three fields do not hold valid values, the state stays active by
            // returning itself.
            if (MeasurementDataPage.AreValuesValid(3) == false)
            {
                return this;
            }
            
            return CalcTransform();
        }

        private IStateInterface CalcTransform()
        {
            bool bSuccessfullyMeasured = false;

            // Without a page, frUserInput keeps whatever it already holds, for example values set
            // by UnitTest_SetInputPos.
            if (this.MeasurementDataPage != null)
            {
          
                measuredData.frUserInput[nPointStep - 1][0] = MeasurementDataPage.FrameVal1;
                measuredData.frUserInput[nPointStep - 1][1] = MeasurementDataPage.FrameVal2;
                measuredData.frUserInput[nPointStep - 1][2] = MeasurementDataPage.FrameVal3;
            }

            // compare measured Point to previous ones
            for (int i = 0; i < nPointStep - 1; i++)
            {
                // Measured points are compared with ToolMinDist, not BaseMinDist. When MinDist
                // returns false, the distance and both indices are kept, and the point is written
                // to its slot before the error state.
                bSuccessfullyMeasured = tmpMeasuredPoint.MinDist(measuredData.frMeasured[i], 
                    measuredData.TolData.ToolMinDist);

                if (bSuccessfullyMeasured == false)
                {
                    measuredData.dErrorDist = tmpMeasuredPoint.GetErrorDist();
                    
                    measuredData.nFrameErrorDistIndex1 = i;
                    measuredData.nFrameErrorDistIndex2 = nPointStep - 1;

                    measuredData.frMeasured[nPointStep-1].SetNewFrame(tmpMeasuredPoint);

                    return new StateErrorMinDist(measCtrl, measuredData);
                }
            }

            // The slot is reset only when it already holds a valid frame, then overwritten with
            // the new reading.
            if(measuredData.frMeasured[nPointStep-1].IsValid())
            {
                measuredData.frMeasured[nPointStep-1].ResetCFrame();
            }
            
            measuredData.frMeasured[nPointStep-1].SetNewFrame(tmpMeasuredPoint);

            // compare user input Point to previous ones
            CFrameWrapper userInputCurrent = new CFrameWrapper(measuredData.frUserInput[nPointStep - 1]);
            
            for (int i = 0; i < nPointStep - 1; i++)
            {
                CFrameWrapper userInputPrevious = new CFrameWrapper(measuredData.frUserInput[i]);

                bSuccessfullyMeasured = userInputCurrent.MinDist(userInputPrevious, 
                    measuredData.TolData.ToolMinDist);

                if (bSuccessfullyMeasured == false)
                {
                    measuredData.dErrorDist = userInputCurrent.GetErrorDist();
                    
                    measuredData.nFrameErrorDistIndex1 = i;
                    measuredData.nFrameErrorDistIndex2 = nPointStep - 1;

                    return new StateErrorInputPointMinDist(measCtrl, measuredData);
                }
            }

            // calculate measured Points 
            if (nPointStep == measuredData.nNumPoints)
            {
                for (int i = 0; i < measuredData.nNumPoints; i++)
                {
                    if (measuredData.frMeasured[i].IsValid() == false)
                    {
                        return null;
                    }
                }
            }
            else
            {
                return null;
            }

            // This is false only when no comparison ran, which is when nPointStep is 1. Any
            // comparison that failed would already have returned an error state.
            if (bSuccessfullyMeasured)
            {
                GlobalFuncs gf = new GlobalFuncs();
                // Both arrays are used from index 1. Slots 1 to 4 hold the first four measured and
                // typed pairs, and slot 0 stays null.
                PointWrapper[] mP = new PointWrapper[5];
                PointWrapper[] kP = new PointWrapper[5];
                FrameWrapper newFrame = new FrameWrapper();
                
                for (int i = 0; i < 4; i++)
                {
                    mP[i + 1] = measuredData.frMeasured[i].GetPointWrapper();
                    kP[i + 1] = new PointWrapper(measuredData.frUserInput[i][0], 
                        measuredData.frUserInput[i][1], measuredData.frUserInput[i][2]);
                }
                
                // The calculation takes MaxError as its error tolerance and BaseMinAngle as its
                // angle limit, and writes the frame into newFrame.
                bool bBaseFrameCalculated = gf.CalcSysFrameBy4KnownPoints(mP, kP,
                    measuredData.TolData.MaxError, newFrame, measuredData.TolData.BaseMinAngle);

                // The maximum error is stored before the checks, so the error states below can use
                // it.
                measuredData.dMeasureError = gf.GetMaxError();
                // Singularity is checked before the success flag, so a singular set of points
                // reports StateErrorPointsInPlane even when the calculation also failed.
                if (gf.IsSingularity() == 1)
                {
                    return new StateErrorPointsInPlane(measCtrl, measuredData);
                }

                if (!bBaseFrameCalculated)
                {
                    measuredData.LogMeasureErrorTool(LanguageKey.WORKPIECE_INDIRECT, (int)ErrorKeyIndex.ERROR_WORKPIECE_INDIRECT);

                    return new StateErrorMeasure(measCtrl, measuredData);
                }

                // The six frame values are narrowed to float as they are stored.
                measuredData.dNewData[0] = (float)newFrame.GetX();
                measuredData.dNewData[1] = (float)newFrame.GetY();
                measuredData.dNewData[2] = (float)newFrame.GetZ();
                measuredData.dNewData[3] = (float)newFrame.GetA();
                measuredData.dNewData[4] = (float)newFrame.GetB();
                measuredData.dNewData[5] = (float)newFrame.GetC();

                if (measuredData.IsNAN())
                {
                    return new StateErrorNaN(measCtrl, measuredData);
                }
            }
            
            return null;
        }

        //------------------------------------------
        //---Methods for UnitTests---
        //------------------------------------------

        public void UnitTest_SetMeasurePos(double x, double y, double z,
            double a, double b, double c)
        {
            tmpMeasuredPoint = new CFrameWrapper(
            x,  y,  z,
            a,  b,  c);
        }

        public void UnitTest_SetInputPos(double x, double y, double z)
        {
            // These values are overwritten from the page whenever CalcTransform runs with a page
            // present.
            measuredData.frUserInput[nPointStep - 1][0] = x;
            measuredData.frUserInput[nPointStep - 1][1] = y;
            measuredData.frUserInput[nPointStep - 1][2] = z;
        }

        public IStateInterface UnitTest_CalcTransform()
        {
            return CalcTransform();
        }

        public float[] UnitTest_GetTransform()
        {
            return measuredData.dNewData;
        }
    }
}

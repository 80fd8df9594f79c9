/*
 * Handles one step of a three-point workpiece measurement, where each step records one TCP
 * position and the last step derives a frame from the points. Steps 1 to 3 each show their own
 * instruction text. Step 1 also sets BASE interpolation, a null tool and the base from BASE_DATA.
 * Measure switches to TCP mode for the reading and then restores the saved mode. Return checks the
 * new point's distance to the earlier ones, stores it at nPointStep-1, and on the final step calls
 * CalcFrameFrom3Points. It routes to error states for points too close together, a rejected angle,
 * or a NaN result.
 */
using System;
using System.Drawing;
using BelneVel.KRCModel;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.Pages;
using CalcMeasurement;


namespace BelneVel.Measurement.Methods.MethodWorkpieceDirect.States
{
    /// <summary>
    /// Each instance covers one point. The reading stays in tmpMeasuredPoint until Return stores it
    /// in the shared MeasuredData.
    /// </summary>
    public class StateMeasureWorkpieceDirect : StateInputMeasInfo
    {
        /// <summary>
        /// The step number starts at 1. It selects the instruction text and the slot nPointStep-1.
        /// </summary>
        int nPointStep = 0;
        CFrameWrapper tmpMeasuredPoint;
        /// <summary>
        /// Enables Continue in OnShowPage once a position has been read.
        /// </summary>
        bool bMeasurementTaken = false;

        public StateMeasureWorkpieceDirect(Measurement measCtrl, MeasuredData measuredData, int nPointStep) : base(measCtrl, measuredData)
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

            // No flag guards this call, so the setup runs again every time step 1 is shown.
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
        }
        
        private void SetPageData()
        {
            // Frame1 shows the tool number under a workpiece label, and Frame2 shows the base
            // number under a fixed-tool label.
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

            switch(nPointStep)
            {
                case 1:
                    MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_WORKPIECE_ORIGIN);
                    break;
                case 2:
                    MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_WORKPIECE_XAXIS); 
                    break;
                case 3:
                    MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_WORKPIECE_XYPLANE); 
                    break;

            }
        }


        private void SetToolBaseVars()
        {
            // Saving the current mode first lets OnMeasure restore it through
            // measuredData.PrevIPO.
            measuredData.StorePrevIPO();

            SetIpoMode(IPOMODE.BASE);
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
            // The reading is taken in TCP mode. Each exit path (a null position, success, or an
            // exception) switches back to the saved PrevIPO.
            SetIpoMode(IPOMODE.TCP);

            try
            {
                string sPosAct = GetPosAct();

                if(sPosAct == null)
                {
                    SetIpoMode(measuredData.PrevIPO);
                    return false;
                }

                // The position is interpreted in WCSROOT coordinates.
                CFrameWrapper currentPos = new CFrameWrapper(sPosAct,
                    (int)COORDINATESYSTEM.WCSROOT);

                bMeasurementTaken = true;

                tmpMeasuredPoint.ResetCFrame();
                tmpMeasuredPoint.SetNewFrame(currentPos);

                SetIpoMode(measuredData.PrevIPO);

                return true;
            }
            catch
            {
                SetIpoMode(measuredData.PrevIPO);

                return false;
            }
        }
        
        private IStateInterface OnReturn()
        {
            return CalcTransform();
        }

        private IStateInterface CalcTransform()
        {
            bool bSuccessfullyMeasured = false;

            // The new point is checked against every earlier point using BaseMinDist. For step 3
            // that means slots 0 and 1. When MinDist returns false, the distance it measured is
            // kept for the error state, together with both indices.
            for (int i = 0; i < nPointStep - 1; i++)
            {
                bSuccessfullyMeasured = tmpMeasuredPoint.MinDist(measuredData.frMeasured[i], 
                    measuredData.TolData.BaseMinDist);

                if (bSuccessfullyMeasured == false)
                {
                    measuredData.dErrorDist = tmpMeasuredPoint.GetErrorDist();
                    
                    measuredData.nFrameErrorDistIndex1 = i;
                    measuredData.nFrameErrorDistIndex2 = nPointStep - 1;

                    // The rejected point is still written to its slot, without a reset first.
                    measuredData.frMeasured[nPointStep-1].SetNewFrame(tmpMeasuredPoint);

                    return new StateErrorMinDist(measCtrl, measuredData);
                }
            }

            measuredData.frMeasured[nPointStep-1].ResetCFrame();
            measuredData.frMeasured[nPointStep-1].SetNewFrame(tmpMeasuredPoint);

            // Earlier steps return null after storing. The last step returns null without
            // calculating if any stored point is not valid.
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

            GlobalFuncs gf = new GlobalFuncs();
            // The array is used from index 1. With three points, slots 1 to 3 are filled and slot
            // 0 stays null.
            PointWrapper[] mP = new PointWrapper[4];
            FrameWrapper newFrame = new FrameWrapper();
            
            for (int i = 0; i < measuredData.nNumPoints; i++)
            {
                mP[i + 1] = measuredData.frMeasured[i].GetPointWrapper();
            }

            // A true result from CalcFrameFrom3Points is treated as an angle error. The error
            // angle is recorded and logged before the error state is returned.
            if (gf.CalcFrameFrom3Points(mP, measuredData.TolData.BaseMinAngle, newFrame))
            {
                measuredData.dErrorAngle = gf.CalcErrorAngle(mP);

                // Point must be set on error, otherwise first Point will be overwritten
                measuredData.frMeasured[nPointStep - 1].SetNewFrame(tmpMeasuredPoint);

                measuredData.LogWorkpieceAngleError(LanguageKey.WORKPIECE_DIRECT,
                    (int)ErrorKeyIndex.ERROR_WORKPIECE_DIRECT);


                return new StateErrorMinAngle(measCtrl, measuredData);
            }

            // The error angle is also recorded when the frame is accepted.
            measuredData.dErrorAngle = gf.CalcErrorAngle(mP);
            
            // The six frame values are narrowed to float as they are stored.
            measuredData.dNewData[0] = (float)newFrame.GetX();
            measuredData.dNewData[1] = (float)newFrame.GetY();
            measuredData.dNewData[2] = (float)newFrame.GetZ();
            measuredData.dNewData[3] = (float)newFrame.GetA();
            measuredData.dNewData[4] = (float)newFrame.GetB();
            measuredData.dNewData[5] = (float)newFrame.GetC();

            if (measuredData.IsNAN())
            {
                // Any NaN in the new data leads to the NaN error state.
                return new StateErrorNaN(measCtrl, measuredData);
            }

            return null;
        }

        //------------------------------------------
        //---Methods for UnitTests---
        //------------------------------------------

        public void UnitTest_SetMeasurePos(double x, double y, double z,
            double a, double b, double c)
        {
            // Sets the measured point directly, without a controller reading, for use by
            // UnitTest_CalcTransform.
            tmpMeasuredPoint = new CFrameWrapper(
            x,  y,  z,
            a,  b,  c);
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

/*
 * Guides the operator through one point of a four-point tool measurement: each instance handles
 * step nPointStep, shows the tool number and name read-only, and enables Continue once a pose has
 * been captured. Measure reads the robot's actual pose into a private temporary frame. Return then
 * checks that pose against the minimum distance to the earlier points and stores it in
 * measuredData.frMeasured at index nPointStep - 1. On the last step it also computes the tool's X,
 * Y and Z from the four flange frames into measuredData.dNewData. Return yields an error state or
 * null, and null comes back both while more points are needed and after a successful calculation.
 * MoveToPoint can drive the robot back to the pose stored for this step.
 */
using System;
using System.Globalization;
using CalcMeasurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.Methods.MethodToolXYZ4Point;
using BelneVel.Measurement.StatesCommon.Errors;
using System.Windows.Forms;

namespace BelneVel.Measurement.Methods.MethodToolXYZ4Point.States
{
    /// <summary>
    /// Interfaceimplementation of the first state.
    /// </summary>
    public class StateMeasureXYZ4P : StateInputMeasInfo
    {        
        /// <summary>
        /// calculation point step
        /// </summary>
        private int nPointStep;
        /// <summary>
        /// temporary point for measuring
        /// </summary>
        private CFrameWrapper tmpMeasuredPoint;
        /// <summary>
        /// Set by a successful Measure and cleared nowhere in this class after construction; it
        /// enables Continue on the page and switches the soft-key bar to the one with the move-to
        /// key.
        /// </summary>
        private bool bMeasurementTaken;
        /// <summary>
        /// Defines the argument for the constructor.
        /// </summary>
        /// <param name="measCtrl">handle to Measurement Controller object</param>
        /// <param name="measuredData">measured data object</param>
        /// <param name="nPointStep">calculation step</param>
        public StateMeasureXYZ4P(Measurement measCtrl, MeasuredData measuredData, int nPointStep) : base(measCtrl, measuredData)
        {
            this.nPointStep = nPointStep;
            this.bMeasurementTaken = false;
            // Created once and reused: OnMeasure resets and refills this object rather than
            // replacing it, while UnitTest_SetMeasurePos replaces it.
            tmpMeasuredPoint = new CFrameWrapper();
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

        public override bool Measure()
        {
            return OnMeasure();
        }

        public override IStateInterface Return()
        {
            return OnReturn();
        }

        public override void MoveToPoint()
        {
            OnMoveToPoint();
        }

        #region private methods

        #region user interface

        private void OnShowPage()
        {
            // The page is built, set read-only and labelled only on the first show; later shows
            // just make it visible again.
            if (this.MeasurementDataPage == null)
            {
                base.ShowPage();
                this.InitPageProperties();
                this.OnNewLanguage();
            }
            else
            {
                this.MeasurementDataPage.Visible = true;
            }
            // automaticly change the tool and set the base and load numbers
            if (nPointStep == 1)
            {
                // Only step 1 sets interpolation mode, the null tool frame, the world base and the
                // loads; later steps leave those settings untouched.
                SetToolBaseVars();
            }
            this.OnSetFocus();
            SetPageData();
            // Continue is offered only after this state has captured a pose, so the operator
            // cannot skip a point.
            if (bMeasurementTaken)
            {
                this.measCtrl.EnableSkContinue(true);
            }
            else
            {
                this.measCtrl.EnableSkContinue(false);
            }
        }

        /// <summary>
        /// initialize page properties
        /// </summary>
        private void InitPageProperties()
        {
            this.MeasurementDataPage.NameIsReadOnly = true;
            this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
            this.MeasurementDataPage.ShowFrame1();
        }

        /// <summary>
        /// set page data 
        /// </summary>
        private void SetPageData()
        {
            this.MeasurementDataPage.Frame1Index = this.measuredData.nToolNum;
            this.MeasurementDataPage.FrameName = this.measuredData.strToolName;
        }

        private void OnNewLanguage()
        {
            base.NewLanguage();
            this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            // The step number fills the {0} placeholder of the localized instruction, e.g. step 3
            // gives the text asking for the third point.
            this.MeasurementDataPage.ToDo = String.Format(this.measCtrl.GetLanguageString(LanguageKey.TODO_MEAS_TOOL_XYZ4P), nPointStep);
        }

        /// <summary>
        /// set tool base vars
        /// </summary>
        private void SetToolBaseVars()
        {
            this.SetIpoMode(IPOMODE.BASE);
            this.SetTool("$NULLFRAME");
            this.SetBase("$WORLD");
            this.SetToolLoad(this.measuredData.nToolNum);
            this.SetAxisLoad();
        }

        private void OnSetFocus()
        {
            this.MeasurementDataPage.SetFocus();
        }

        protected override string OnGetStateSKBar()
        {
            // Once a pose exists, the bar adds the move-to key that leads to MoveToPoint.
            if (bMeasurementTaken)
            {
                return Measurement.SK_MEASURE_MOVETO_BACK_CONTINUE_CANCEL;
            }
            else
            {
                return Measurement.SK_MEASURE_BACK_CONTINUE_CANCEL;
            }
        }
        #endregion

        #region measurement
        /// <summary>
        /// mesaure the point
        /// </summary>
        /// <returns>true, if measurement was succsessfull</returns>
        private bool OnMeasure()
        {
            try
            {                
                CFrameWrapper tmpFrame;
                // A null actual position counts as a failed measurement and leaves the previous
                // capture and bMeasurementTaken unchanged.
                string posAct = this.GetPosAct();
                if (posAct == null)
                {
                    return false;
                }
                tmpFrame = new CFrameWrapper(posAct, Measurement.WithOrientation);
                // The capture goes only into tmpMeasuredPoint; measuredData is written later by
                // CalcTransform when Return is called.
                this.bMeasurementTaken = true;
                this.tmpMeasuredPoint.ResetCFrame();                
                this.tmpMeasuredPoint.SetNewFrame(tmpFrame);
                return true;
            }
            catch (System.Exception)
            {
                // Any exception while reading or converting the pose yields false without a
                // message.
                return false;
            }
        }

        /// <summary>
        /// calc the tool and returns state fail or success
        /// returns null on calculation step not finished yet
        /// </summary>
        /// <returns>null or state finish fail or succsess</returns>
        private IStateInterface OnReturn()
        {
            return CalcTransform();
        }
        #endregion

        protected void OnMoveToPoint()
        {
            try
            {
                // Moving back to the point is allowed only in operating mode #T1; any other mode
                // sends an info message and does nothing.
                string opMode = Measurement.Robot.KRLVariables["$MODE_OP"].ConvertToString(true);
                if (!opMode.Equals("#T1"))
                {
                    MessageHelper.SendInfo(Messages.ErrorNotT1Mode,"");
                    return;
                }
                // The target is the frame stored in measuredData for this step, written by
                // CalcTransform, not the pending tmpMeasuredPoint.
                if (!this.measuredData.frMeasured[this.nPointStep - 1].IsValid())
                {
                    MessageHelper.SendInfo(Messages.ErrorPointInvalid, "");
                    return;
                }
                // The en-US culture makes the numbers use '.' as decimal separator whatever the
                // current culture, and the doubled braces give literal braces, e.g. {x 10.5,y 0,z
                // 300,a 0,b 90,c 0}.
                CultureInfo ci = new CultureInfo("en-US");
                string command = String.Format(ci, "{{x {0},y {1},z {2},a {3},b {4},c {5}}}",
                    this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[0],
                    this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[1],
                    this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[2],
                    this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[3],
                    this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[4],
                    this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[5]);
                // Point-to-point move to the six values x, y, z, a, b, c of the stored frame.
                Measurement.Robot.Movement.Ptp(command);
            }
            catch (Exception e)
            {
                // Exceptions are sent to the operator as an info message instead of propagating.
                MessageHelper.SendInfo(e);
            }
        }
        /// <summary>
        /// calculation of the transformation
        /// </summary>
        /// <returns>null if not all points are measured or state of calc was succsessfull or not</returns>
        private IStateInterface CalcTransform()
        {
            int i;
            bool bResult = true;
            // check if points are far enough away from themself 
            for (i = 0; i < (this.nPointStep - 1); i++)
            {
                // Compares the new pose only with earlier points, indices 0 to nPointStep - 2:
                // step 1 skips the loop, and step 3 checks against points 0 and 1.
                bResult = this.tmpMeasuredPoint.MinDist(this.measuredData.frMeasured[i], this.measuredData.TolData.ToolMinDist);
                if (!bResult)
                {
                    // The failing pair is recorded as index i and this step's index for the error
                    // state, and the rejected pose is still stored in this step's slot.
                    this.measuredData.dErrorDist = this.tmpMeasuredPoint.GetErrorDist();
                    this.measuredData.nFrameErrorDistIndex1 = i;
                    this.measuredData.nFrameErrorDistIndex2 = this.nPointStep - 1;
                    this.measuredData.frMeasured[nPointStep - 1].SetNewFrame(this.tmpMeasuredPoint);
                    return new StateErrorMinDist(this.measCtrl, this.measuredData);
                }
            }
            // Each step owns slot nPointStep - 1; a pose that passes the distance check is stored
            // there.
            this.measuredData.frMeasured[nPointStep - 1].ResetCFrame();
            this.measuredData.frMeasured[nPointStep - 1].SetNewFrame(this.tmpMeasuredPoint);

            // Only the last step calculates; earlier steps return null so the sequence moves on,
            // and on the last step any invalid slot also returns null without calculating.
            if (nPointStep == measuredData.nNumPoints)
            {
                for (i = 0; i < measuredData.nNumPoints; i++)
                {
                    bResult = measuredData.frMeasured[i].IsValid();
                    if (bResult == false)
                    {
                        return null;
                    }
                }
            }
            else
            {
                return null;
            }
            GlobalFuncs funcObject = new GlobalFuncs();
            PointWrapper point = new PointWrapper();
            // Slot 0 stays null; the calculation receives the four frames in slots 1 to 4, taken
            // from frMeasured[0] to frMeasured[3].
            FrameWrapper[] measFrames = new FrameWrapper[5];
            for (i = 0; i < 4; i++)
            {
                measFrames[i + 1] = measuredData.frMeasured[i].GetFrameWrapper();
            }
            // The call returns the measurement error and writes the resulting tool point into
            // point.
            measuredData.dMeasureError = funcObject.Calc3DToolBy4FlangeFrames(
                measFrames,                
                point);

            // An error above TolData.MaxError is logged and leads to the measure error state; the
            // -1 check below is reached only when -1 did not exceed MaxError.
            if (measuredData.dMeasureError > measuredData.TolData.MaxError)
            {
                measuredData.LogMeasureErrorTool(LanguageKey.TOOL_XYZ4P, 
                                                        (int)MessageHelper.LogMessages.TextToolXYZ4Point);
                return new StateErrorMeasure(measCtrl, measuredData);
            }
            if (measuredData.dMeasureError == -1)
            {
                // A result of exactly -1 is turned into the points-in-plane error state.
                return new StateErrorPointsInPlane(measCtrl, measuredData);
            }
            // Only X, Y and Z of the tool are written, narrowed from double to float;
            // measuredData.IsNAN then decides whether to go to the NaN error state.
            measuredData.dNewData[0] = (float)point.GetX();
            measuredData.dNewData[1] = (float)point.GetY();
            measuredData.dNewData[2] = (float)point.GetZ();
            if (measuredData.IsNAN())
            {
                return new StateErrorNaN(measCtrl, measuredData);
            }
            // Success also returns null; the result is left in measuredData.dNewData.
            return null;
        }
        #endregion

        /// <summary>
        /// unit test set measure position
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="z">z</param>
        /// <param name="a">a</param>
        /// <param name="b">b</param>
        /// <param name="c">c</param>
        public void UnitTest_SetMeasurePos(double x, double y, double z, double a, double b, double c)
        {
            // Sets the pending pose directly without the robot, so tests can drive CalcTransform.
            tmpMeasuredPoint = new CFrameWrapper(x, y, z, a, b, c);
        }

        /// <summary>
        /// unit test calculate tranformation
        /// </summary>
        /// <returns>state</returns>
        public IStateInterface UnitTest_CalcTransform()
        {
            return CalcTransform();
        }
        /// <summary>
        /// unit test get transform
        /// </summary>
        /// <returns>transformation</returns>
        public float[] UnitTest_GetTransform()
        {
            // Returns the array itself, not a copy.
            return measuredData.dNewData;
        }
    }
}

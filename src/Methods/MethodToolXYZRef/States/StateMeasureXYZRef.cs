/*
 * Handles one step of a tool measurement against a reference point. Slot 0 of
 * measuredData.frMeasured, captured at step 1 with REF_TOOL, is used as the reference point, and
 * slot 1 is used as the flange frame. Each instance shows its step's instruction and sets the
 * robot's tool, base and loads both before showing and before measuring. It writes the captured
 * pose straight into frMeasured[nPointStep - 1]. Return computes the tool's X, Y and Z into
 * measuredData.dNewData only on the last step. StateMeasureXYZCalPlate derives from this class and
 * changes only the texts.
 */
using System;
using System.Windows.Forms;
using CalcMeasurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolXYZRef.States
{
    /// <summary>
    /// Interfaceimplementation of the first state.
    /// </summary>
    public class StateMeasureXYZRef : StateInputMeasInfo
    {        
        /// <summary>
        /// calculation point step
        /// </summary>
        protected int nPointStep;
        /// <summary>
        /// measurement taken
        /// </summary>
        private bool bMeasurementTaken;

        #region public methods

        /// <summary>
        /// Defines the argument for the constructor.
        /// </summary>
        /// <param name="measCtrl">handle to  Measurement Controller  object</param>
        /// <param name="measuredData">measured data values</param>
        /// <param name="nPointStep">calculation step</param>
        public StateMeasureXYZRef(Measurement measCtrl, MeasuredData measuredData, int nPointStep) : base(measCtrl, measuredData)
        {
            // nPointStep counts from 1 and is protected so subclasses can choose texts by step.
            this.nPointStep = nPointStep;
            this.bMeasurementTaken = false;                        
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
        #endregion

        #region private methods

        #region user interface

        private void OnShowPage()
        {
            if (this.MeasurementDataPage == null)
            {
                base.ShowPage();
                InitPageProperties();
                // This is a virtual call, so a subclass's NewLanguage override supplies the texts
                // on first show.
                this.NewLanguage();
            }
            else
            {                
                // On a revisit of step 1 after the reference tool changed, the earlier capture no
                // longer counts, so Continue stays disabled until the point is measured again.
                if ((nPointStep == 1) && measuredData.bRefToolChanged)
                {
                    this.bMeasurementTaken = false;                    
                }
                this.MeasurementDataPage.Visible = true;
            }          
            // Runs on every show, so returning to a step puts the controller back into that step's
            // tool setup.
            SetToolBaseVars();
            OnSetFocus();
            SetPageData();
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
            if (this.nPointStep < this.measuredData.nNumPoints)
            {
                this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_XYZREF_PT);
            }
            else
            {
                this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_XYZREF_TOOL);
            }
        }

        /// <summary>
        /// set tool base vars
        /// </summary>
        private void SetToolBaseVars()
        {
            if (nPointStep == 1)
            {
                // Step 1 writes the tool variable directly as REF_TOOL instead of going through
                // SetTool, then sets base mode, world base and loads; later steps only switch to
                // the null frame.
                Measurement.Robot.KRLVariables["$TOOL"].RawValue = "REF_TOOL";
                this.SetIpoMode(IPOMODE.BASE);
                this.SetBase("$WORLD");
                this.SetToolLoad(this.measuredData.nToolNum);
                this.SetAxisLoad();
            }
            else
            {
                this.SetTool("$NULLFRAME");
            }             
        }

        private void OnSetFocus()
        {
            this.MeasurementDataPage.SetFocus();
        }

        protected override string OnGetStateSKBar()
        {
            // This bar has no move-to key, unlike the four-point measurement.
            return Measurement.SK_MEASURE_BACK_CONTINUE_CANCEL;
        }
        #endregion

        #region measurement

        /// <summary>
        /// mesaure the point
        /// </summary>
        /// <returns>true, if measurement was succsessfull</returns>
        private bool OnMeasure()
        {
            // The tool setup is repeated before reading the pose, so the capture uses this step's
            // tool even if it was changed after the page was shown.
            this.SetToolBaseVars();
            try
            {
                string posAct = this.GetPosAct();
                if (posAct == null)
                {
                    return false;
                }
                // The pose goes straight into this step's slot, and a repeated measurement
                // replaces the earlier one.
                this.measuredData.frMeasured[nPointStep - 1] = new CFrameWrapper(posAct, Measurement.WithOrientation);
                this.bMeasurementTaken = true;
                // Clearing the flag marks the reference as captured with the current tool, so a
                // later show of step 1 keeps Continue enabled.
                this.measuredData.bRefToolChanged = false;
                // Before the last step, the tool is switched to the null frame right away.
                if (nPointStep < this.measuredData.nNumPoints) 
                {
                    this.SetTool("$NULLFRAME");                
                }

                return true;
            }
            catch (System.Exception)
            {
                // Any exception yields false without a message; bMeasurementTaken stays unchanged
                // if the exception occurs before the store.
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
            // Only the last step calculates; other steps return null and the flow continues.
            if (this.nPointStep == this.measuredData.nNumPoints)
            {
                return this.CalcTransform();
            }
            else
            {
                return null;
            }
        }
        /// <summary>
        /// calculation of the transformation
        /// </summary>
        /// <returns>null if not all points are measured or state of calc was succsessfull or not</returns>
        private IStateInterface CalcTransform()
        {
            GlobalFuncs funcObject = new GlobalFuncs();
            PointWrapper pointTcp = new PointWrapper();
            PointWrapper pointRef = new PointWrapper();
            FrameWrapper frameFlange = new FrameWrapper();

            // Slot 0 provides only the position of the reference point, while slot 1 provides the
            // full flange frame with orientation.
            pointRef = measuredData.frMeasured[0].GetPointWrapper();
            frameFlange = measuredData.frMeasured[1].GetFrameWrapper();
            // Any return value is not used; the result arrives in pointTcp, and only the NaN test
            // below can turn it into an error state.
            funcObject.Calc3DToolByReferencePoint(
                pointRef,
                frameFlange,
                pointTcp);
            measuredData.dNewData[0] = (float)pointTcp.GetX();
            measuredData.dNewData[1] = (float)pointTcp.GetY();
            measuredData.dNewData[2] = (float)pointTcp.GetZ();
            if (measuredData.IsNAN())
            {
                return new StatesCommon.Errors.StateErrorNaN(measCtrl, measuredData);
            }
            // Success returns null, and the tool's X, Y and Z stay in dNewData[0..2] as floats.
            return null;
        }
        #endregion

        /// <summary>
        /// unit test set reference point
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="z">z</param>
        /// <param name="a">a</param>
        /// <param name="b">b</param>
        /// <param name="c">c</param>
        public void UnitTest_SetRefPoint(double x, double y, double z, double a, double b, double c)
        {            
            // These test hooks write slots 0 and 1 directly, which are the slots CalcTransform
            // reads.
            measuredData.frMeasured[0] = new CalcMeasurement.CFrameWrapper(x,y,z,a,b,c);
        }
        /// <summary>
        /// unit test set flange point
        /// </summary>
        /// <param name="x">x</param>
        /// <param name="y">y</param>
        /// <param name="z">z</param>
        /// <param name="a">a</param>
        /// <param name="b">b</param>
        /// <param name="c">c</param>
        public void UnitTest_SetFlangePoint(double x, double y, double z, double a, double b, double c)
        {
            measuredData.frMeasured[1] = new CalcMeasurement.CFrameWrapper(x, y, z, a, b, c);
        }
        /// <summary>
        /// unit test calculate transformation
        /// </summary>
        /// <returns>state</returns>
        public IStateInterface UnitTest_CalcTransform()
        {
            return CalcTransform();
        }

        /// <summary>
        /// get transformation
        /// </summary>
        /// <returns>transformation</returns>
        public float[] UnitTest_GetTransform()
        {
            // Returns the array itself, not a copy.
            return measuredData.dNewData;
        }
        #endregion
    }
}

/*
 * Walks the operator through one step of a linear-track calibration: each step records the robot
 * position and the robroot frame, and the last step computes new track data. ShowPage builds the
 * page on the first call and only shows it again after that. On step 1 it also sets the tool, base
 * and interpolation mode once; if that setup fails, it goes back. Measure reads the current
 * position and robroot into temporary frames, and ShowPage enables Continue only when a
 * measurement exists. Return stores the frames in the shared MeasuredData at index nPointStep-1,
 * and on the final step calls CalcNewTFLA3 and checks the result for angle tolerance and NaN.
 */
using System;
using BelneVel.KRCModel;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.Pages;
using CalcMeasurement;

namespace BelneVel.Measurement.Methods.MethodLinearTrack.States
{
    /// <summary>
    /// One instance serves one step. Its measurement stays in the temporary frames until Return
    /// copies it into MeasuredData, so measuring again before Continue replaces the earlier
    /// reading.
    /// </summary>
    public class StateMeasureLinearTrack : StateInputMeasInfo
    {
        /// <summary>
        /// The step number starts at 1. It indexes the shared arrays at nPointStep-1, so step 3
        /// writes slot 2. Step 1 is the only step that configures tool and base.
        /// </summary>
        int nPointStep = 0;
        /// <summary>
        /// Position and robroot from the last successful Measure, both read in ROBROOT coordinates.
        /// </summary>
        CFrameWrapper tmpMeasuredPoint; 
        CFrameWrapper tmpMeasuredRobRootC;
        /// <summary>
        /// Becomes true only after every call in SetToolBaseVars has succeeded. This keeps repeated
        /// shows of step 1 from configuring again.
        /// </summary>
        bool bToolBaseVarsSet = false;
        /// <summary>
        /// Drives the Continue softkey in OnShowPage.
        /// </summary>
        bool bMeasurementTaken = false;
        /// <summary>
        /// Holds the reference tool number recorded at the last show. It stays -1 until the first
        /// ShowPage.
        /// </summary>
        int nRefToolNum = -1;

        public StateMeasureLinearTrack(Measurement measCtrl, MeasuredData measuredData, int nPointStep)
            : base(measCtrl, measuredData)
        {
            this.nPointStep = nPointStep;

            bToolBaseVarsSet = false;
            bMeasurementTaken = false;
            nRefToolNum = -1;

            tmpMeasuredPoint = new CFrameWrapper();
            tmpMeasuredRobRootC = new CFrameWrapper();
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
            if(MeasurementDataPage==null)
            {
                base.ShowPage();

                InitPageProperties();
                OnNewLanguage();
            }
            else
            {
                // If the reference tool number changed since the last show, the earlier reading is
                // dropped by clearing the flag, so Continue stays off until Measure runs again.
                if(measuredData.nRefToolNum!=nRefToolNum)
                {
                    bMeasurementTaken = false;
                }

                MeasurementDataPage.Visible = true;
            }

            nRefToolNum = measuredData.nRefToolNum;

            // When setup fails, SetToolBaseVars has already triggered OnSkBack. The early return
            // then skips focus, page data and the softkey update.
            if ((nPointStep == 1) && (!bToolBaseVarsSet))
            {
                SetToolBaseVars();

                if(!bToolBaseVarsSet)
                {
                    return;
                }
            }
            
            OnSetFocus();
            SetPageData();

            if(bMeasurementTaken)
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
        }
        
        private void SetPageData()
        {
            // In EK-only mode the displayed index is one less than the machine number, so machine
            // 3 shows as 2. Otherwise the number is shown unchanged.
            if(measCtrl.IsEKOnly)
            {
                MeasurementDataPage.Frame1Index = measuredData.nMachineNum-1;
            }
            else
            {
                MeasurementDataPage.Frame1Index = measuredData.nMachineNum;
            }

            MeasurementDataPage.FrameName = measuredData.strMachineName;
        }

        private void OnNewLanguage()
        {
            base.NewLanguage();
            
            if(measCtrl.IsEKOnly)
            {
                MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
            }
            else
            {
                MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NUM);
                MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NAME);
            }

            // The step number fills the format placeholder of the localized instruction text.
            MeasurementDataPage.ToDo = String.Format(measCtrl.GetLanguageString(LanguageKey.TODO_LINEAR_TRACK),
                nPointStep);
        }


        private void SetToolBaseVars()
        {
            try
            {
                // The current interpolation mode is saved before the switch to BASE, so it stays
                // available as measuredData.PrevIPO.
                measuredData.StorePrevIPO();

                SetIpoMode(IPOMODE.BASE);

                // The reference tool is addressed as an element of TOOL_DATA by its number. For
                // example, tool 4 gives "TOOL_DATA[4]".
                string sRefTool = String.Format("TOOL_DATA[{0}]", measuredData.nRefToolNum);
                SetTool(sRefTool);

                SetToolLoad(measuredData.nRefToolNum);
                SetAxisLoad();

                SetBase("$NULLFRAME");
                
                bToolBaseVarsSet = true;
            }
            catch(KRCException exc)
            {
                // Any failure, from the controller or otherwise, is reported and then leads back
                // through OnSkBack. bToolBaseVarsSet stays false.
                MessageHelper.SendInfo(exc);
                measCtrl.OnSkBack(null);
            }
            catch(Exception exc)
            {
                MessageHelper.SendInfo(exc);
                measCtrl.OnSkBack(null);
            }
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
            try
            {
                // A null position or null robroot returns false without touching the temporary
                // frames or the flag. Any exception also yields false.
                string sPosAct = GetPosAct();

                if(sPosAct == null)
                    return false;

                CFrameWrapper currentPos = new CFrameWrapper(sPosAct,
                    (int)COORDINATESYSTEM.ROBROOT);

                string sRobRootC = GetRobRootC();

                if(sRobRootC == null)
                    return false;

                CFrameWrapper currentRobRootC = new CFrameWrapper(sRobRootC,
                    (int)COORDINATESYSTEM.ROBROOT);

                // The flag is set before the copies. An exception in ResetCFrame or SetNewFrame
                // still returns false, but leaves the flag true.
                bMeasurementTaken = true;

                tmpMeasuredPoint.ResetCFrame();
                tmpMeasuredPoint.SetNewFrame(currentPos);

                tmpMeasuredRobRootC.ResetCFrame();
                tmpMeasuredRobRootC.SetNewFrame(currentRobRootC);

                return true;
            }
            catch
            {
                return false;
            }
        }
        
        private IStateInterface OnReturn()
        {
            return CalcTransform();
        }

        private IStateInterface CalcTransform()
        {
            bool bSuccessfullyMeasured = true;

            try
            {
                // The new robroot is compared with every earlier step by exact equality of all six
                // values. For step 3 that means slots 0 and 1. An identical frame means the track
                // position did not change between the two steps.
                for (int i = 0; i < nPointStep - 1; i++)
			    {
                    if ((measuredData.frRobRootC[i].dFrValue[0].Equals(tmpMeasuredRobRootC.dFrValue[0])) &&
                        (measuredData.frRobRootC[i].dFrValue[1].Equals(tmpMeasuredRobRootC.dFrValue[1])) &&
                        (measuredData.frRobRootC[i].dFrValue[2].Equals(tmpMeasuredRobRootC.dFrValue[2])) &&
                        (measuredData.frRobRootC[i].dFrValue[3].Equals(tmpMeasuredRobRootC.dFrValue[3])) &&
                        (measuredData.frRobRootC[i].dFrValue[4].Equals(tmpMeasuredRobRootC.dFrValue[4])) &&
                        (measuredData.frRobRootC[i].dFrValue[5].Equals(tmpMeasuredRobRootC.dFrValue[5])))
                    {
                        // The matching pair of indices is kept for the error state. Only the
                        // robroot is stored for the current step; the measured point is not.
                        measuredData.nFrameErrorDistIndex1 = i;
                        measuredData.nFrameErrorDistIndex2 = nPointStep - 1;

                        measuredData.frRobRootC[nPointStep - 1].SetNewFrame(tmpMeasuredRobRootC);

                        return new StateErrorLinearTrackNoMove(measCtrl, measuredData);
                    }
                }

                // Both frames are reset and then overwritten, so a repeated Return for the same
                // step replaces the earlier values.
                measuredData.frMeasured[nPointStep - 1].ResetCFrame();
                measuredData.frMeasured[nPointStep - 1].SetNewFrame(tmpMeasuredPoint);

                measuredData.frRobRootC[nPointStep - 1].ResetCFrame();
                measuredData.frRobRootC[nPointStep - 1].SetNewFrame(tmpMeasuredRobRootC);
                

                // Steps before the last return null right after storing. On the last step, any
                // stored point that is not valid also returns null without calculating.
                if (nPointStep == measuredData.nNumPoints)
                {
                    for (int i = 0; i < measuredData.nNumPoints; i++)
                    {
                        bSuccessfullyMeasured = measuredData.frMeasured[i].IsValid();

                        if (bSuccessfullyMeasured == false)
                        {
                            return null;
                        }
                    }
                }



                else
                {
                    return null;
                } 
                
                measuredData.GetLinearTrackData();
                
                GlobalFuncs gf = new GlobalFuncs();

                //Fill Robroot,machine for CalcNewTFLA3
                if (!measuredData.GetTrackDataInFrameWrappers())
                    return this;

                // The arrays are sized by nNumPoints. The loop below fills indices 0 to 2 from the
                // first three steps.
                FrameWrapper[] robRootFrames = new FrameWrapper[measuredData.nNumPoints];
                FrameWrapper[] tcpFrames = new FrameWrapper[measuredData.nNumPoints];
                FrameWrapper measBase = new FrameWrapper();
                // The measurement base is a zero frame. frTFLA3 starts from the six old values and
                // is passed into CalcNewTFLA3 together with the tool, root, ET1_TA1KR and
                // adjustment frames.
                CFrameWrapper cfMeasBase = new CFrameWrapper(0, 0, 0, 0, 0, 0);
                measBase = cfMeasBase.GetFrameWrapper();

                CFrameWrapper cfOldTFLA3 = new CFrameWrapper(measuredData.dOldData[0], measuredData.dOldData[1], measuredData.dOldData[2], measuredData.dOldData[3], measuredData.dOldData[4], measuredData.dOldData[5]);
                FrameWrapper frTFLA3 = cfOldTFLA3.GetFrameWrapper();

                for (int i = 0; i < 3; i++)
                {
                    robRootFrames[i] = measuredData.frRobRootC[i].GetFrameWrapper();
                    tcpFrames[i] = measuredData.frMeasured[i].GetFrameWrapper();
                }
                                
                // CalcNewTFLA3 returns an angle that is checked against BaseMinAngle. For example,
                // 0.5 against a tolerance of 0.2 is logged and leads to StateErrorMaxAngle.
                measuredData.dErrorAngle = gf.CalcNewTFLA3(robRootFrames, tcpFrames, measBase,
                    measuredData.frToolData, measuredData.frERSYSROOT, measuredData.frET1_TA1KR,
                    frTFLA3, measuredData.frAdjustment);

                if(measuredData.dErrorAngle > measuredData.TolData.BaseMinAngle)
                {
                    measuredData.LogLinearTrackAngleError(LanguageKey.LINEAR_TRACK,
                        (int)ErrorKeyIndex.ERROR_LINEAR_TRACK);

                    return new StateErrorMaxAngle(measCtrl, measuredData);
                }

                if(!measuredData.bTrackDirCorrect)
                {
                    // When the track direction is marked wrong (minus), the old axis direction is
                    // inverted: 1 becomes -1, and any other value becomes 1.
                    measuredData.nAxisDir = (measuredData.nOldAxisDir==1) ? -1 : 1;
                }
                else
                {
                    measuredData.nAxisDir = measuredData.nOldAxisDir;
                }

                // ET1_TA1KR is copied unchanged from the old values to the new ones.
                measuredData.dNewET1_TA1KR[0] = measuredData.dOldET1_TA1KR[0];
                measuredData.dNewET1_TA1KR[1] = measuredData.dOldET1_TA1KR[1];
                measuredData.dNewET1_TA1KR[2] = measuredData.dOldET1_TA1KR[2];
                measuredData.dNewET1_TA1KR[3] = measuredData.dOldET1_TA1KR[3];
                measuredData.dNewET1_TA1KR[4] = measuredData.dOldET1_TA1KR[4];
                measuredData.dNewET1_TA1KR[5] = measuredData.dOldET1_TA1KR[5];

                // The new data is read back from frTFLA3 after CalcNewTFLA3, and each value is
                // narrowed to float.
                measuredData.dNewData[0] = (float)frTFLA3.GetX();
                measuredData.dNewData[1] = (float)frTFLA3.GetY();
                measuredData.dNewData[2] = (float)frTFLA3.GetZ();
                measuredData.dNewData[3] = (float)frTFLA3.GetA();
                measuredData.dNewData[4] = (float)frTFLA3.GetB();
                measuredData.dNewData[5] = (float)frTFLA3.GetC();


                // Any NaN in the new data leads to the NaN error state instead of a normal finish.
                if (measuredData.IsNAN())
                {
                    return new StateErrorNaN(measCtrl, measuredData);
                }
            }
            catch (Exception exc)
            {
                MessageHelper.SendInfo(exc);
                // won't leave the state with stale or partial new data
                return this;
            }

            // null is returned both while more steps remain and after a successful final
            // calculation.
            return null;
        }

        //------------------------------------------
        //---Methods for UnitTests---
        //------------------------------------------

        public void UnitTest_SetMeasurePos(double x, double y, double z,
            double a, double b, double c)
        {
            // Replaces the temporary point directly, without reading from the controller, so
            // CalcTransform can run in isolation.
            tmpMeasuredPoint = new CFrameWrapper(
            x,  y,  z,
            a,  b,  c);
        }

        public void UnitTest_SetRobRootC(double x, double y, double z,
            double a, double b, double c)
        {
            tmpMeasuredRobRootC = new CFrameWrapper(
            x, y, z, a, b, c);
        }

        public IStateInterface UnitTest_CalcTransform()
        {
            return CalcTransform();
        }

        /// <summary>
        /// Returns the same dNewData array that CalcTransform writes into.
        /// </summary>
        public float[] UnitTest_GetTransform()
        {
            return measuredData.dNewData;
        }
    }
}

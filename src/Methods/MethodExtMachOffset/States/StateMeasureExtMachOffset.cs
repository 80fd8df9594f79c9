/*
 * Records one point of a three-point offset measurement and, on the last step, turns the measured
 * points into a new frame. ShowPage prepares the page and, on step 1, the robot variables, where
 * $BASE becomes an EK or LK expression for the selected machine. Measure reads the actual position
 * into a temporary frame. Return checks that position against earlier points, stores it in
 * measuredData.frMeasured, and on the final step computes the frame into measuredData.dNewData.
 * Continue is enabled only after a measurement that was not invalidated by a change of machine,
 * tool or base.
 */
using CalcMeasurement;
using BelneVel.KRCModel;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;
using System;

namespace BelneVel.Measurement.Methods.MethodExtMachOffset.States
{
	/// <summary>
	/// Implementation of the methods measurement state
	/// </summary>
	public class StateMeasureExtMachOffset : StateInputMeasInfo
	{
		private int nPointStep;
		private CFrameWrapper tmpMeasuredPoint;
		/// <summary>
		/// Becomes true only after every robot variable write in SetToolBaseVars succeeds, so a
		/// failed write is retried on the next ShowPage.
		/// </summary>
		private bool bToolBaseVarsSet;
		/// <summary>
		/// Controls the Continue soft key; set by a successful Measure and cleared when the shown
		/// indices no longer match measuredData.
		/// </summary>
		private bool bMeasurementTaken;
		/// <summary>
		/// Machine number seen at the last ShowPage; starts at -1 and is compared only when the
		/// page already exists.
		/// </summary>
		private int nMachineNum;

		public StateMeasureExtMachOffset(Measurement measCtrl, MeasuredData measuredData, int nPointStep)
			: base(measCtrl, measuredData)
		{
			this.nPointStep = nPointStep;
			bToolBaseVarsSet = false;
			bMeasurementTaken = false;
			nMachineNum = -1;
			tmpMeasuredPoint = new CFrameWrapper();
		}

		/// <summary>
		/// show page related to this state
		/// </summary>
		public override void ShowPage()
		{
			OnShowPage();
		}

		/// <summary>
		/// new language
		/// </summary>
		public override void NewLanguage()
		{
			OnNewLanguage();
		}

		/// <summary>
		/// set focus to values
		/// </summary>
		public override void SetFocus()
		{
			OnSetFocus();
		}

		/// <summary>
		/// measure position
		/// </summary>
		public override bool Measure()
		{
			return OnMeasure();
		}

		/// <summary>
		/// return from state
		/// </summary>
		/// <returns>reference to next state if exists, otherwise=null</returns>
		public override IStateInterface Return()
		{
			return OnReturn();
		}

		private void OnShowPage()
		{
			if (this.MeasurementDataPage == null)
			{
				base.ShowPage();
				InitPageProperties();
				OnNewLanguage();
			}
			else
			{
				// Outside EK-only mode a different machine invalidates the taken measurement,
				// because $BASE was built for the old machine.
				if (!measCtrl.IsEKOnly)
				{
					if (measuredData.nMachineNum != nMachineNum)
					{
						bMeasurementTaken = false;
					}
				}
				if (this.MeasurementDataPage.Frame1Index != measuredData.nToolNum)
				{
					bMeasurementTaken = false;
				}
				if (measCtrl.IsEKOnly)
				{
					// In EK-only mode the page shows the machine number minus one, so machine 2 is
					// expected as Frame2Index 1.
					if (this.MeasurementDataPage.Frame2Index != measuredData.nMachineNum - 1)
					{
						bMeasurementTaken = false;
					}
				}
				else
				{
					if (this.MeasurementDataPage.Frame2Index != measuredData.nBaseNum)
					{
						bMeasurementTaken = false;
					}
				}
				this.MeasurementDataPage.Visible = true;
			}
			// Remembered here so the next ShowPage can detect a machine change made while this
			// state was hidden.
			nMachineNum = measuredData.nMachineNum;

			if (nPointStep == 1)
			{
				if (!bToolBaseVarsSet)
				{
					SetToolBaseVars();
					// SetToolBaseVars already reported the error and went back, so the page data
					// and Continue key are left untouched.
					if (!bToolBaseVarsSet)
					{
						return;
					}
				}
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

		/// <summary>
		/// set resolver page properties
		/// </summary>
		private void InitPageProperties()
		{
			this.MeasurementDataPage.NameIsReadOnly = true;
			this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
			this.MeasurementDataPage.ShowFrame1();
			this.MeasurementDataPage.ShowFrame2();
		}

		private void SetPageData()
		{
			this.MeasurementDataPage.Frame1Index = measuredData.nToolNum;
			if (measCtrl.IsEKOnly)
			{
				this.MeasurementDataPage.Frame2Index = measuredData.nMachineNum - 1;
				this.MeasurementDataPage.FrameName = measuredData.strMachineName;
			}
			else
			{
				this.MeasurementDataPage.Frame2Index = measuredData.nBaseNum;
				this.MeasurementDataPage.FrameName = measuredData.strBaseName;
			}
		}

		private void OnNewLanguage()
		{
			base.NewLanguage();
			this.MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.MEASUREMENT_TOOL_NUM);
			if (measCtrl.IsEKOnly)
			{
				this.MeasurementDataPage.Frame2IndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
				this.MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
			}
			else
			{
				this.MeasurementDataPage.Frame2IndexLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
				this.MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NAME);
			}

			// Each step gets its own instruction text: origin, X axis, then XY plane. Any other
			// step keeps the previous text.
			switch (nPointStep)
			{
				case 1:
					if (measCtrl.IsEKOnly)
					{
						this.MeasurementDataPage.ToDo = string.Format(measCtrl.GetLanguageString(LanguageKey.TODO_EXTKIN_OFFSET_ORIGIN), nPointStep);
					}
					else
					{
						this.MeasurementDataPage.ToDo = string.Format(measCtrl.GetLanguageString(LanguageKey.TODO_EXTMACH_OFFSET_ORIGIN), nPointStep);
					}
					break;
				case 2:
					if (measCtrl.IsEKOnly)
					{
						this.MeasurementDataPage.ToDo = string.Format(measCtrl.GetLanguageString(LanguageKey.TODO_EXTKIN_OFFSET_XAXIS), nPointStep);
					}
					else
					{
						this.MeasurementDataPage.ToDo = string.Format(measCtrl.GetLanguageString(LanguageKey.TODO_EXTMACH_OFFSET_XAXIS), nPointStep);
					}
					break;
				case 3:
					if (measCtrl.IsEKOnly)
					{
						this.MeasurementDataPage.ToDo = string.Format(measCtrl.GetLanguageString(LanguageKey.TODO_EXTKIN_OFFSET_XYPLANE), nPointStep);
					}
					else
					{
						this.MeasurementDataPage.ToDo = string.Format(measCtrl.GetLanguageString(LanguageKey.TODO_EXTMACH_OFFSET_XYPLANE), nPointStep);
					}
					break;
			}
		}

		private void SetToolBaseVars()
		{
			try
			{
				// The previous interpolation settings are saved before any variable is
				// overwritten.
				measuredData.StorePrevIPO();

				SetIpoMode(IPOMODE.BASE);

				//tool
				string strTool = string.Format("TOOL_DATA[{0}]", measuredData.nToolNum);
				SetTool(strTool);
				SetToolLoad(measuredData.nToolNum);

				SetAxisLoad();

				//new base of real robot
				string strRoot = string.Format("MACHINE_DEF[{0}].ROOT,", measuredData.nMachineNum);
				string strMechT = string.Format("MACHINE_DEF[{0}].MECH_TYPE", measuredData.nMachineNum);
				//EK
				if (measuredData.extMachine == MachineType.ExtKin)
				{
					string strBase = "EK(" + strRoot + strMechT + ",$NULLFRAME)";
					Measurement.Robot.KRLVariables["$BASE"].RawValue = strBase;
				}
				else //LK
				{
					// The LK form orders its arguments as root, cooperating controller address,
					// null frame, mechanism type.
					string strCoopKrcId = string.Format("$COOP_KRC[{0}].IP_ADDR[],", measuredData.nCoopKRCIndex);
					string strBase = "LK(" + strRoot + strCoopKrcId + "$NULLFRAME," + strMechT + ")";
					Measurement.Robot.KRLVariables["$BASE"].RawValue = strBase;
				}
				bToolBaseVarsSet = true;
			}
			catch (KRCException exc)
			{
				// Both catch blocks report the exception and leave the state through the back soft
				// key.
				MessageHelper.SendInfo(exc);
				measCtrl.OnSkBack(null);
			}
			catch (Exception exc)
			{
				MessageHelper.SendInfo(exc);
				measCtrl.OnSkBack(null);
			}
		}

		/// <summary>
		/// if values only can be entered via measurement
		/// name/index is visible but not changeable
		/// </summary>
		private void OnSetFocus()
		{
			this.MeasurementDataPage.SetFocus();
		}

		protected override string OnGetStateSKBar()
		{
			return Measurement.SK_MEASURE_BACK_CONTINUE_CANCEL;
		}

		/// <summary>
		/// the methodes can either enter info to the resolver page or to the
		/// measurement data storage
		/// </summary>
		/// <returns></returns>
		private bool OnMeasure()
		{
			try
			{
				CFrameWrapper cf;
				string strPosAct = GetPosAct();

				if (strPosAct == null)
				{
					return false;
				}

				// Only the position is taken; orientation is not read.
				cf = new CFrameWrapper(strPosAct, Measurement.WithoutOrientation);

				bMeasurementTaken = true;
				tmpMeasuredPoint.ResetCFrame();
				tmpMeasuredPoint.SetNewFrame(cf);

				return true;
			}
			catch (Exception)
			{
				return false;
			}

		}

		private IStateInterface OnReturn()
		{
			// Null means the step finished without an error state.
			return CalcTransform();
		}

		private IStateInterface CalcTransform()
		{
			int i;
			bool bInTol = true;

			//if measured point is too close to another point => error
			for (i = 0; i < nPointStep - 1; i++)
			{
				// Each earlier point is checked against BaseMinDist. At step 3 that means indices
				// 0 and 1, and the first pair that is too close stops the check.
				bInTol = tmpMeasuredPoint.MinDist(measuredData.frMeasured[i], measuredData.TolData.BaseMinDist);
				if (!bInTol)
				{
					measuredData.dErrorDist = tmpMeasuredPoint.GetErrorDist();
					measuredData.nFrameErrorDistIndex1 = i;
					measuredData.nFrameErrorDistIndex2 = nPointStep - 1;
					// The rejected point is still stored in its slot so the error state can show
					// both frames by their indices.
					measuredData.frMeasured[nPointStep - 1].SetNewFrame(tmpMeasuredPoint);
					return new StateErrorMinDist(measCtrl, measuredData);
				}
			}

			//input points ok => store temp frames new frames
			measuredData.frMeasured[nPointStep - 1].ResetCFrame();
			// The point is stored before the completeness check, so earlier steps keep their
			// points for the final step.
			measuredData.frMeasured[nPointStep - 1].SetNewFrame(tmpMeasuredPoint);

			//check if all points measured
			if (nPointStep == measuredData.nNumPoints)
			{
				for (i = 0; i < measuredData.nNumPoints; i++)
				{
					bInTol = measuredData.frMeasured[i].IsValid();
					if (!bInTol)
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
			FrameWrapper fw = new FrameWrapper();
			// Slot 0 stays null and the measured points occupy slots 1 onward, so the array holds
			// at most three points.
			PointWrapper[] pwMeas = new PointWrapper[4];

			for (i = 0; i < measuredData.nNumPoints; i++)
			{
				pwMeas[i + 1] = measuredData.frMeasured[i].GetPointWrapper();
			}

			//calculate frame from 3 measured points.
			if (gf.CalcFrameFrom3Points(pwMeas, measuredData.TolData.BaseMinAngle, fw))
			{
				// A true result from CalcFrameFrom3Points is handled here as an angle error. The
				// angle is recorded, the point is kept, and the log text depends on EK-only mode.
				measuredData.dErrorAngle = gf.CalcErrorAngle(pwMeas);
				measuredData.frMeasured[nPointStep - 1].SetNewFrame(tmpMeasuredPoint);

				if (measCtrl.IsEKOnly)
				{
					measuredData.LogExtOffsetAngleError(LanguageKey.EXTKIN_OFFSET, (int)MessageHelper.LogMessages.TextExtKinOffset);
				}
				else
				{
					measuredData.LogBaseAngleError(LanguageKey.EXTMACH_OFFSET, (int)MessageHelper.LogMessages.TextExtMachOffset);
				}
				return new StateErrorMinAngle(measCtrl, measuredData);
			}
			else
			{
				// On success the six frame values X, Y, Z, A, B, C are narrowed to float in that
				// order. Any NaN then switches to the NaN error state.
				measuredData.dErrorAngle = gf.CalcErrorAngle(pwMeas);
				measuredData.dNewData[0] = (float)fw.GetX();
				measuredData.dNewData[1] = (float)fw.GetY();
				measuredData.dNewData[2] = (float)fw.GetZ();
				measuredData.dNewData[3] = (float)fw.GetA();
				measuredData.dNewData[4] = (float)fw.GetB();
				measuredData.dNewData[5] = (float)fw.GetC();
				if (measuredData.IsNAN())
				{
					return new StateErrorNaN(measCtrl, measuredData);
				}
			}

			return null;
		}

		/// <summary>
		/// unit test, set the measured position
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		/// <param name="a"></param>
		/// <param name="b"></param>
		/// <param name="c"></param>
		public void UnitTest_SetMeasurePos(double x, double y, double z, double a, double b, double c)
		{
			// Replaces the temporary point directly, bypassing GetPosAct and leaving
			// bMeasurementTaken unchanged.
			tmpMeasuredPoint = new CFrameWrapper(x, y, z, a, b, c);
		}

		/// <summary>
		/// unit test, run the transformation
		/// </summary>
		/// <returns></returns>
		public IStateInterface UnitTest_CalcTransform()
		{
			// Lets tests run the checks and calculation without page validation or robot access.
			return CalcTransform();
		}

		/// <summary>
		/// unit test get the transform
		/// </summary>
		/// <returns></returns>
		public float[] UnitTest_GetTransform()
		{
			// Returns the shared measuredData array itself, so later calculations change what the
			// caller holds.
			return measuredData.dNewData;
		}
	}
}

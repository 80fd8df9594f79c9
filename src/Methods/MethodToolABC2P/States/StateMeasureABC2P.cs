using System;
using System.Globalization;
using CalcMeasurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;

namespace BelneVel.Measurement.Methods.MethodToolABC2P.States
{
	/// <summary>
	/// One of the three measuring steps of the tool orientation (ABC 2-point) method. Each step
	/// records a flange pose with $NULLFRAME in $WORLD: step 1 with the tool tip on a reference
	/// point, step 2 with the reference point on the tool's +X axis, step 3 with the reference
	/// point in the tool's XY plane (+Y side). The tool's X, Y and Z must already be known.
	/// </summary>
	public class StateMeasureABC2P : StateInputMeasInfo
	{
		#region Member Variables

		/// <summary>
		/// calculation point step, 1 to 3; the pose is stored in frMeasured[nPointStep - 1]
		/// </summary>
		private int nPointStep;
		/// <summary>
		/// temporary point for measuring
		/// </summary>
		private CFrameWrapper tmpMeasuredPoint;
		/// <summary>
		/// Set only by a successful Measure, and decides both whether Continue is enabled and
		/// whether the MoveTo soft key is offered.
		/// </summary>
		private bool bMeasurementTaken;

		#endregion

		#region Constructor

		/// <summary>
		/// Defines the argument for the constructor.
		/// </summary>
		/// <param name="measCtrl">handle to Measurement Controller object</param>
		/// <param name="measuredData">measured data object</param>
		/// <param name="nPointStep">calculation step</param>
		public StateMeasureABC2P(Measurement measCtrl, MeasuredData measuredData, int nPointStep) : base(measCtrl, measuredData)
		{
			this.nPointStep = nPointStep;
			this.bMeasurementTaken = false;
			tmpMeasuredPoint = new CFrameWrapper();
		}

		#endregion

		#region public methods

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

		#endregion

		#region private methods

		#region user interface

		/// <summary>
		/// The page is built and labelled only on the first show; later shows just make it visible
		/// again, so labels are refreshed only through NewLanguage.
		/// </summary>
		private void OnShowPage()
		{
			if (this.MeasurementDataPage == null)
			{
				base.ShowPage();
				this.InitPageProperties();
				this.OnNewLanguage();
			}
			else
			{
				// A pose taken for another tool does not count, so Continue is disabled again
				// when the tool was changed on the input page in between.
				if (this.MeasurementDataPage.Frame1Index != this.measuredData.nToolNum)
				{
					this.bMeasurementTaken = false;
				}
				this.MeasurementDataPage.Visible = true;
			}
			if (nPointStep == 1)
			{
				// Only the first of the three steps switches to a null tool in the world base and
				// sets the loads; later steps keep whatever the first step set.
				SetToolBaseVars();
				// Started from the ABC 2-point soft key there is no tool input page, so the tool
				// data and its name are read here.
				ReadToolData();
			}
			this.OnSetFocus();
			SetPageData();
			// Continue stays disabled until this step has taken a position, including when the
			// step is shown again after Back.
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
			switch (nPointStep)
			{
				case 1:
					this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_ABC2P_REF_PT);
					break;
				case 2:
					this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_ABC2P_XAXIS);
					break;
				case 3:
					this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_ABC2P_XYPLANE);
					break;
			}
		}

		/// <summary>
		/// set tool base vars
		/// </summary>
		private void SetToolBaseVars()
		{
			this.SetIpoMode(IPOMODE.BASE);
			// Positions are read with the null tool in the world base, so each recorded pose is
			// the bare flange frame.
			this.SetTool("$NULLFRAME");
			this.SetBase("$WORLD");
			this.SetToolLoad(this.measuredData.nToolNum);
			this.SetAxisLoad();
		}

		/// <summary>
		/// Reads TOOL_DATA[nToolNum] into dOldData and, if no name is known yet, the tool name.
		/// The calculation takes the tool's X, Y and Z from dOldData[0..2].
		/// </summary>
		/// <returns>true, if the tool data could be read</returns>
		private bool ReadToolData()
		{
			try
			{
				// A null name means no input page has set it yet; a name given on the input page
				// is kept.
				if (this.measuredData.strToolName == null)
				{
					int nMaxTool = Measurement.Robot.KRLVariables["MAX_TOOL"].ConvertToInt32(true);
					this.measuredData.strToolName = this.measuredData.GetName(this.measuredData.nToolNum, nMaxTool, MeasureThing.Tool);
				}
				string strTool = String.Format("TOOL_DATA[{0}]", this.measuredData.nToolNum);
				CFrameWrapper frTool = new CFrameWrapper(Measurement.Robot.KRLVariables[strTool].ConvertToString(true), 1);
				for (int i = 0; i < 6; i++)
				{
					this.measuredData.dOldData[i] = (float)frTool.dFrValue[i];
				}
				return true;
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
			}
			return false;
		}

		private void OnSetFocus()
		{
			this.MeasurementDataPage.SetFocus();
		}

		protected override string OnGetStateSKBar()
		{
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
				// Step 1 is measured only with known tool data, because every later step computes
				// the tool tip from it.
				if ((nPointStep == 1) && !ReadToolData())
				{
					return false;
				}
				CFrameWrapper tmpFrame;
				// A null position means the robot could not be read, so nothing is stored and the
				// state is left unchanged.
				string posAct = this.GetPosAct();
				if (posAct == null)
				{
					return false;
				}
				tmpFrame = new CFrameWrapper(posAct, Measurement.WithOrientation);
				this.bMeasurementTaken = true;
				// The pose is kept only in the temporary point here; it reaches the measured data
				// only after the spacing check in CalcTransform passes.
				this.tmpMeasuredPoint.ResetCFrame();
				this.tmpMeasuredPoint.SetNewFrame(tmpFrame);
				return true;
			}
			catch (System.Exception)
			{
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
				// Driving back is allowed only in T1 mode; in any other mode the operator gets an
				// info message and the robot does not move.
				string opMode = Measurement.Robot.KRLVariables["$MODE_OP"].ConvertToString(true);
				if (!opMode.Equals("#T1"))
				{
					MessageHelper.SendInfo(Messages.ErrorNotT1Mode, "");
					return;
				}
				// Uses the pose already stored for this step, not the temporary one, so moving
				// back needs a point that passed the spacing check.
				if (!this.measuredData.frMeasured[this.nPointStep - 1].IsValid())
				{
					MessageHelper.SendInfo(Messages.ErrorPointInvalid, "");
					return;
				}
				// A fixed en-US culture keeps the decimal point as a dot whatever the display
				// language is; a comma would break the position literal.
				CultureInfo ci = new CultureInfo("en-US");
				string command = String.Format(ci, "{{x {0},y {1},z {2},a {3},b {4},c {5}}}",
					this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[0],
					this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[1],
					this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[2],
					this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[3],
					this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[4],
					this.measuredData.frMeasured[this.nPointStep - 1].dFrValue[5]);
				Measurement.Robot.Movement.Ptp(command);
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}

		#region calculation

		/// <summary>
		/// calculation of the transformation
		/// The tool point t (dOldData[0..2]) is fixed in the flange. Pose 1 puts it on the reference
		/// point, so r = R1 * t + p1 in world. In poses 2 and 3 the reference point, expressed in
		/// flange coordinates, is q = Ri^T * (r - pi); it lies on the tool's +X axis (pose 2) and in
		/// the tool's XY plane on the +Y side (pose 3). The frame built from the flange points t, q2
		/// and q3 (origin, X axis, XY plane) is the tool frame in the flange, and its A, B and C are
		/// the tool orientation.
		/// </summary>
		/// <returns>null if not all points are measured or state of calc was succsessfull or not</returns>
		private IStateInterface CalcTransform()
		{
			int i;
			bool bResult = true;
			double[] adToolPoint = GetToolPoint();

			// In steps 2 and 3 the tool tip must be away from the reference point, otherwise the
			// direction to it is not defined; the distance of the tips is the distance of the
			// reference point from the tool point.
			if (this.nPointStep > 1)
			{
				double[] adRefPoint = FlangeToWorld(this.measuredData.frMeasured[0], adToolPoint);
				double[] adTip = FlangeToWorld(this.tmpMeasuredPoint, adToolPoint);
				CFrameWrapper frRefTip = new CFrameWrapper(adRefPoint);
				CFrameWrapper frTip = new CFrameWrapper(adTip);
				bResult = frTip.MinDist(frRefTip, this.measuredData.TolData.ToolMinDist);
				if (!bResult)
				{
					// Records the distance and both indexes for the error page, and stores the
					// rejected pose so it can still be reached with MoveTo.
					this.measuredData.dErrorDist = frTip.GetErrorDist();
					this.measuredData.nFrameErrorDistIndex1 = 0;
					this.measuredData.nFrameErrorDistIndex2 = this.nPointStep - 1;
					this.measuredData.frMeasured[nPointStep - 1].SetNewFrame(this.tmpMeasuredPoint);
					return new StateErrorMinDist(this.measCtrl, this.measuredData);
				}
			}
			// The slot is reset before the new pose is written so that nothing from an earlier
			// pass is left in it.
			this.measuredData.frMeasured[nPointStep - 1].ResetCFrame();
			this.measuredData.frMeasured[nPointStep - 1].SetNewFrame(this.tmpMeasuredPoint);

			// Before the last step nothing is calculated and null keeps the wizard moving; at the
			// last step an invalid earlier pose also returns null.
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
			FrameWrapper toolFrame = new FrameWrapper();
			// reference point in world, taken with the tool point in pose 1
			PointWrapper refPoint = new CFrameWrapper(FlangeToWorld(measuredData.frMeasured[0], adToolPoint)).GetPointWrapper();
			// The 1-based points go into indices 1 to 3; slot 0 stays null. Slots 2 and 3 hold the
			// reference point in flange coordinates of pose 2 (on +X) and pose 3 (in XY plane).
			PointWrapper[] flangePoints = new PointWrapper[4];
			flangePoints[1] = new CFrameWrapper(adToolPoint).GetPointWrapper();
			flangePoints[2] = new PointWrapper();
			flangePoints[3] = new PointWrapper();
			funcObject.Calc3DToolByReferencePoint(refPoint, measuredData.frMeasured[1].GetFrameWrapper(), flangePoints[2]);
			funcObject.Calc3DToolByReferencePoint(refPoint, measuredData.frMeasured[2].GetFrameWrapper(), flangePoints[3]);

			// A true result means the three points lie (nearly) in a line, so the XY plane is not
			// defined.
			if (funcObject.CalcFrameFrom3Points(flangePoints, measuredData.TolData.BaseMinAngle, toolFrame))
			{
				measuredData.dErrorAngle = funcObject.CalcErrorAngle(flangePoints);
				return new StateErrorPointsInLine(measCtrl, measuredData);
			}
			measuredData.dErrorAngle = funcObject.CalcErrorAngle(flangePoints);

			// X, Y and Z of the tool are kept; only A, B and C are new.
			measuredData.dNewData[0] = measuredData.dOldData[0];
			measuredData.dNewData[1] = measuredData.dOldData[1];
			measuredData.dNewData[2] = measuredData.dOldData[2];
			measuredData.dNewData[3] = (float)toolFrame.GetA();
			measuredData.dNewData[4] = (float)toolFrame.GetB();
			measuredData.dNewData[5] = (float)toolFrame.GetC();
			// The orientation is accepted only if none of the new values is NaN; null here means
			// success, not an unfinished step.
			if (measuredData.IsNAN())
			{
				return new StateErrorNaN(measCtrl, measuredData);
			}
			return null;
		}

		/// <summary>
		/// the known tool point X, Y, Z in flange coordinates
		/// </summary>
		/// <returns>the tool point</returns>
		private double[] GetToolPoint()
		{
			return new double[] { measuredData.dOldData[0], measuredData.dOldData[1], measuredData.dOldData[2] };
		}

		/// <summary>
		/// rotation matrix of A, B, C in degrees, R = Rz(A) * Ry(B) * Rx(C)
		/// </summary>
		/// <param name="frFlange">frame whose dFrValue[3..5] hold A, B, C</param>
		/// <returns>the 3x3 rotation matrix</returns>
		private static double[,] GetRotation(CFrameWrapper frFlange)
		{
			double dA = frFlange.dFrValue[3] * Math.PI / 180.0;
			double dB = frFlange.dFrValue[4] * Math.PI / 180.0;
			double dC = frFlange.dFrValue[5] * Math.PI / 180.0;
			double dSinA = Math.Sin(dA), dCosA = Math.Cos(dA);
			double dSinB = Math.Sin(dB), dCosB = Math.Cos(dB);
			double dSinC = Math.Sin(dC), dCosC = Math.Cos(dC);

			double[,] adRot = new double[3, 3];
			adRot[0, 0] = dCosA * dCosB;
			adRot[0, 1] = dCosA * dSinB * dSinC - dSinA * dCosC;
			adRot[0, 2] = dCosA * dSinB * dCosC + dSinA * dSinC;
			adRot[1, 0] = dSinA * dCosB;
			adRot[1, 1] = dSinA * dSinB * dSinC + dCosA * dCosC;
			adRot[1, 2] = dSinA * dSinB * dCosC - dCosA * dSinC;
			adRot[2, 0] = -dSinB;
			adRot[2, 1] = dCosB * dSinC;
			adRot[2, 2] = dCosB * dCosC;
			return adRot;
		}

		/// <summary>
		/// point given in flange coordinates to world: R * point + p
		/// </summary>
		/// <param name="frFlange">flange pose in world</param>
		/// <param name="adPoint">point in flange coordinates</param>
		/// <returns>point in world coordinates</returns>
		private static double[] FlangeToWorld(CFrameWrapper frFlange, double[] adPoint)
		{
			double[,] adRot = GetRotation(frFlange);
			double[] adResult = new double[3];
			for (int i = 0; i < 3; i++)
			{
				adResult[i] = frFlange.dFrValue[i];
				for (int j = 0; j < 3; j++)
				{
					adResult[i] += adRot[i, j] * adPoint[j];
				}
			}
			return adResult;
		}

		#endregion

		#endregion

		#region unit test

		/// <summary>
		/// unit test set tool data, as read from TOOL_DATA
		/// </summary>
		/// <param name="x">x</param>
		/// <param name="y">y</param>
		/// <param name="z">z</param>
		/// <param name="a">a</param>
		/// <param name="b">b</param>
		/// <param name="c">c</param>
		public void UnitTest_SetToolData(double x, double y, double z, double a, double b, double c)
		{
			measuredData.dOldData[0] = (float)x;
			measuredData.dOldData[1] = (float)y;
			measuredData.dOldData[2] = (float)z;
			measuredData.dOldData[3] = (float)a;
			measuredData.dOldData[4] = (float)b;
			measuredData.dOldData[5] = (float)c;
		}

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
			// Replaces the temporary point outright, so CalcTransform can be run without reading a
			// robot position.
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
			return measuredData.dNewData;
		}

		#endregion
	}
}

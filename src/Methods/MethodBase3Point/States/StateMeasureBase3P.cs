using System;
using CalcMeasurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;

namespace BelneVel.Measurement.Methods.MethodBase3Point.States
{
	/// <summary>
	/// Wizard state for one point of the base 3-point method (origin, X axis, XY plane), taken
	/// with the reference tool in $WORLD and stored in slot nPointStep-1.
	/// </summary>
	public class StateMeasureBase3P : StateInputMeasInfo
	{
		#region Member Variables

		/// <summary>
		/// calculation point step, 1 to 3
		/// </summary>
		private int nPointStep;
		/// <summary>
		/// temporary point for measuring, kept until Continue
		/// </summary>
		private CFrameWrapper tmpMeasuredPoint;
		/// <summary>
		/// Set only by a successful Measure; decides whether Continue is enabled.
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
		public StateMeasureBase3P(Measurement measCtrl, MeasuredData measuredData, int nPointStep)
			: base(measCtrl, measuredData)
		{
			this.nPointStep = nPointStep;
			bMeasurementTaken = false;
			tmpMeasuredPoint = new CFrameWrapper();
		}

		#endregion

		#region public interface Methods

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

		#endregion

		#region private methods

		private void OnShowPage()
		{
			// only first time page will be created
			if (this.MeasurementDataPage == null)
			{
				base.ShowPage();
				InitPageProperties();
				OnNewLanguage();
			}
			else
			{
				// On a page shown again, the taken measurement is cleared if the reference tool or
				// the base has changed since the last visit, so Continue is not offered for a
				// point taken under other settings.
				if (this.MeasurementDataPage.Frame1Index != measuredData.nToolNum)
				{
					bMeasurementTaken = false;
				}
				if (this.MeasurementDataPage.Frame2Index != measuredData.nBaseNum)
				{
					bMeasurementTaken = false;
				}
				this.MeasurementDataPage.Visible = true;
			}

			// Tool, base and loads are set on every show of the first point, so later steps
			// measure with the same settings.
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

		/// <summary>
		/// set page properties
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
			this.MeasurementDataPage.Frame2Index = measuredData.nBaseNum;
			this.MeasurementDataPage.FrameName = measuredData.strBaseName;
		}

		private void OnNewLanguage()
		{
			base.NewLanguage();
			this.MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.MEASUREMENT_TOOL_NUM);
			this.MeasurementDataPage.Frame2IndexLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
			this.MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NAME);

			switch (nPointStep)
			{
				case 1:
					this.MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_BASE_3P_ORIGIN);
					break;
				case 2:
					this.MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_BASE_3P_XAXIS);
					break;
				case 3:
					this.MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_BASE_3P_XYPLANE);
					break;
			}
		}

		private void SetToolBaseVars()
		{
			SetIpoMode(IPOMODE.BASE);
			// With the reference tool in the world base, the positions read are the reference
			// tool's TCP in world coordinates.
			SetBase("$WORLD");

			//tool
			SetTool(string.Format("TOOL_DATA[{0}]", measuredData.nToolNum));
			SetToolLoad(measuredData.nToolNum);

			SetAxisLoad();
		}

		private void OnSetFocus()
		{
			this.MeasurementDataPage.SetFocus();
		}

		protected override string OnGetStateSKBar()
		{
			return Measurement.SK_MEASURE_BACK_CONTINUE_CANCEL;
		}

		/// <summary>
		/// reads the TCP position and keeps it until Continue
		/// </summary>
		/// <returns>true, if measurement was succsessfull</returns>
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

				// A failed parse throws and ends in the catch, so bMeasurementTaken and the stored
				// point only change after a successful read.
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
			return CalcTransform();
		}

		/// <summary>
		/// calculation of the base frame from origin, point on X axis and point in XY plane
		/// </summary>
		/// <returns>null if not all points are measured or the calculation succeeded, otherwise
		/// the error state</returns>
		private IStateInterface CalcTransform()
		{
			int i;
			bool bInTol = true;

			//if measured point is too close to another point => error
			for (i = 0; i < nPointStep - 1; i++)
			{
				bInTol = tmpMeasuredPoint.MinDist(measuredData.frMeasured[i], measuredData.TolData.BaseMinDist);
				if (!bInTol)
				{
					measuredData.dErrorDist = tmpMeasuredPoint.GetErrorDist();
					measuredData.nFrameErrorDistIndex1 = i;
					measuredData.nFrameErrorDistIndex2 = nPointStep - 1;
					// The point is stored without a reset so the error state can show it.
					measuredData.frMeasured[nPointStep - 1].SetNewFrame(tmpMeasuredPoint);
					return new StateErrorMinDist(measCtrl, measuredData);
				}
			}

			//input points ok => store temp frames new frames
			measuredData.frMeasured[nPointStep - 1].ResetCFrame();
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
			// Slot 0 is left empty and the three points go into slots 1 to 3.
			PointWrapper[] pwMeas = new PointWrapper[4];

			for (i = 0; i < measuredData.nNumPoints; i++)
			{
				pwMeas[i + 1] = measuredData.frMeasured[i].GetPointWrapper();
			}

			// A true result is the angle failure: the three points lie (nearly) in a line.
			if (gf.CalcFrameFrom3Points(pwMeas, measuredData.TolData.BaseMinAngle, fw))
			{
				measuredData.dErrorAngle = gf.CalcErrorAngle(pwMeas);
				// Point must be set on error, otherwise first Point will be overwritten
				measuredData.frMeasured[nPointStep - 1].SetNewFrame(tmpMeasuredPoint);

				measuredData.LogBaseAngleError(LanguageKey.BASE_3P, (int)MessageHelper.LogMessages.TextBase3P);
				return new StateErrorMinAngle(measCtrl, measuredData);
			}

			// The angle is recorded even on success so it can be shown with the result.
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

			return null;
		}

		#endregion

		#region unit test

		/// <summary>
		/// unit test, set the measured position
		/// </summary>
		/// <param name="x">x</param>
		/// <param name="y">y</param>
		/// <param name="z">z</param>
		/// <param name="a">a</param>
		/// <param name="b">b</param>
		/// <param name="c">c</param>
		public void UnitTest_SetMeasurePos(double x, double y, double z, double a, double b, double c)
		{
			tmpMeasuredPoint = new CFrameWrapper(x, y, z, a, b, c);
		}

		/// <summary>
		/// unit test, run the transformation
		/// </summary>
		/// <returns>state</returns>
		public IStateInterface UnitTest_CalcTransform()
		{
			return CalcTransform();
		}

		/// <summary>
		/// unit test get the transform
		/// </summary>
		/// <returns>transformation</returns>
		public float[] UnitTest_GetTransform()
		{
			return measuredData.dNewData;
		}

		#endregion
	}
}

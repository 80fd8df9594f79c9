using CalcMeasurement;
using BelneVel.KRCModel;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;
using System;

namespace BelneVel.Measurement.Methods.MethodBaseIndirect.States
{
	/// <summary>
	/// Implementation of the methods state
	/// </summary>
	public class StateMeasureBaseIndirect : StateInputMeasInfo
	{
		private int nPointStep;
		private CFrameWrapper tmpMeasuredPoint;
		private bool bMeasurementTaken;

		public StateMeasureBaseIndirect(Measurement measCtrl, MeasuredData measuredData, int nPointStep)
			: base(measCtrl, measuredData)
		{
			this.nPointStep = nPointStep;
			bMeasurementTaken = false;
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
				this.MeasurementDataPage.Visible = true;
			}

			// Tool, base and loads are only set on the first point so later steps measure with the
			// same settings; the base is $WORLD so positions are taken in world coordinates.
			if (nPointStep == 1)
			{
				SetToolBaseVars();
			}
			SetPageData();
			OnSetFocus();
			// Continue stays disabled until a position has been taken in this state, also when the
			// page is shown again after returning.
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
			this.MeasurementDataPage.ShowFirst3ValuesReadWrite();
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
			this.MeasurementDataPage.ToDo = string.Format(measCtrl.GetLanguageString(LanguageKey.TODO_BASE_INDIRECT), nPointStep);
		}

		private void SetToolBaseVars()
		{
			SetIpoMode(IPOMODE.BASE);
			SetBase("$WORLD");

			//tool
			SetTool(string.Format("TOOL_DATA[{0}]", measuredData.nToolNum));
			SetToolLoad(measuredData.nToolNum);

			SetAxisLoad();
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
			//check if input is ok
			if (this.MeasurementDataPage.AreValuesValid(3))
			{
				return CalcTransform();
			}
			return this;
		}

		private IStateInterface CalcTransform()
		{
			int i;
			bool bInTol = true;

			//get user input values from resolver page
			if (this.MeasurementDataPage != null)
			{
				// Typed values are stored before any distance check, so a point rejected below
				// still keeps what the user entered for its step.
				measuredData.frUserInput[nPointStep - 1][0] = this.MeasurementDataPage.FrameVal1;
				measuredData.frUserInput[nPointStep - 1][1] = this.MeasurementDataPage.FrameVal2;
				measuredData.frUserInput[nPointStep - 1][2] = this.MeasurementDataPage.FrameVal3;
			}

			//if measured point is too close to another point => error
			for (i = 0; i < nPointStep - 1; i++)
			{
				bInTol = tmpMeasuredPoint.MinDist(measuredData.frMeasured[i], measuredData.TolData.ToolMinDist);
				if (!bInTol)
				{
					measuredData.dErrorDist = tmpMeasuredPoint.GetErrorDist();
					measuredData.nFrameErrorDistIndex1 = i;
					measuredData.nFrameErrorDistIndex2 = nPointStep - 1;
					// The rejected point is still written to its slot so the error page can show
					// both points that are too close; it is reset and written again on the next
					// accepted Return.
					measuredData.frMeasured[nPointStep - 1].SetNewFrame(tmpMeasuredPoint);
					return new StateErrorMinDist(measCtrl, measuredData);
				}
			}

			//input points ok => store temp frames new frames
			measuredData.frMeasured[nPointStep - 1].ResetCFrame();
			measuredData.frMeasured[nPointStep - 1].SetNewFrame(tmpMeasuredPoint);

			// Typed coordinates must keep the same minimum spacing from each other as the touched
			// points; tool tolerance ToolMinDist is used for both checks.
			CFrameWrapper cfcurInput = new CFrameWrapper(measuredData.frUserInput[nPointStep - 1]);
			CFrameWrapper cfinput;
			i = 0;
			while (i < nPointStep - 1)
			{
				cfinput = new CFrameWrapper(measuredData.frUserInput[i]);
				bInTol = cfcurInput.MinDist(cfinput, measuredData.TolData.ToolMinDist);
				if (!bInTol)
				{
					measuredData.dErrorDist = cfcurInput.GetErrorDist();
					measuredData.nFrameErrorDistIndex1 = i;
					measuredData.nFrameErrorDistIndex2 = nPointStep - 1;
					return new StateErrorInputPointMinDist(measCtrl, measuredData);
				}
				i++;
			}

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

			//if all points measured normalize measured values
			GlobalFuncs gf = new GlobalFuncs();
			// Slot 0 stays unset and the four points go into slots 1 to 4, so the calculation is
			// given arrays indexed from one; the arrays hold five entries for that reason.
			PointWrapper[] pwMeas = new PointWrapper[5];
			PointWrapper[] pwKnown = new PointWrapper[5];
			FrameWrapper fw = new FrameWrapper();

			// Exactly four points are copied here whatever nNumPoints says, so this step relies on
			// nNumPoints being 4 and on frMeasured and frUserInput holding at least four entries.
			for (i = 0; i < 4; i++)
			{
				pwMeas[i + 1] = measuredData.frMeasured[i].GetPointWrapper();
				pwKnown[i + 1] = new PointWrapper(
					measuredData.frUserInput[i][0],
					measuredData.frUserInput[i][1],
					measuredData.frUserInput[i][2]);
			}
			bool bResult = gf.CalcSysFrameBy4KnownPoints(pwMeas, pwKnown, measuredData.TolData.MaxError, fw, measuredData.TolData.BaseMinAngle);

			// The max error is stored before any result check, so the error pages read the value
			// of this run.
			measuredData.dMeasureError = gf.GetMaxError();

			//there was a singularity => error message
			if (gf.IsSingularity() == 1)
			{
				return new StateErrorPointsInPlane(measCtrl, measuredData);
			}

			//write result to the new data member
			if (!bResult)
			{
				measuredData.LogMeasureErrorBase(LanguageKey.BASE_INDIRECT, (int)MessageHelper.LogMessages.TextBaseIndirect);
				return new StateErrorMeasure(measCtrl, measuredData);
			}
			else
			{
				// The result is cast to float for dNewData; a NaN in any of the six values sends
				// the user to the NaN error page and not to the result.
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
			tmpMeasuredPoint = new CFrameWrapper(x, y, z, a, b, c);
		}

		/// <summary>
		/// unit test, set the input position
		/// </summary>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <param name="z"></param>
		public void UnitTest_SetInputPos(double x, double y, double z)
		{
			measuredData.frUserInput[nPointStep - 1][0] = x;
			measuredData.frUserInput[nPointStep - 1][1] = y;
			measuredData.frUserInput[nPointStep - 1][2] = z;
		}

		/// <summary>
		/// unit test, run the transformation
		/// </summary>
		/// <returns></returns>
		public IStateInterface UnitTest_CalcTransform()
		{
			return CalcTransform();
		}

		/// <summary>
		/// unit test get the transform
		/// </summary>
		/// <returns></returns>
		public float[] UnitTest_GetTransform()
		{
			return measuredData.dNewData;
		}
	}
}

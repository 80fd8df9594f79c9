using System;
using CalcMeasurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.StatesCommon.Errors;

namespace BelneVel.Measurement.Methods.MethodToolABCWorld.States
{
	/// <summary>
	/// Measuring step of the tool orientation against world (ABC world). One flange pose is
	/// recorded with $NULLFRAME in $WORLD, in which the tool's working axis (X or Z, chosen with
	/// 5D or 6D in StateInput5D6D) stands along a world axis. StateMeasureABCCalPlate derives from
	/// this state and replaces only the page texts through NewLanguage.
	/// </summary>
	public class StateMeasureABCWorld : StateInputMeasInfo
	{
		#region Member Variables

		/// <summary>
		/// Passed to CalcOrientByPositioningPerpendicular: the tool is mounted on the flange
		/// (the fixed tool states pass 2).
		/// </summary>
		private const int ORIENT_MODE_TOOL = 1;
		/// <summary>
		/// temporary point for measuring
		/// </summary>
		private CFrameWrapper tmpMeasuredPoint;
		/// <summary>
		/// measurement taken
		/// </summary>
		private bool bMeasurementTaken;

		#endregion

		#region public methods

		/// <summary>
		/// Defines the argument for the constructor.
		/// </summary>
		/// <param name="measCtrl">handle to Measurement Controller object</param>
		/// <param name="measuredData">measured data values</param>
		public StateMeasureABCWorld(Measurement measCtrl, MeasuredData measuredData) : base(measCtrl, measuredData)
		{
			this.bMeasurementTaken = false;
			tmpMeasuredPoint = new CFrameWrapper();
		}

		public override void ShowPage()
		{
			OnShowPage();
		}

		/// <summary>
		/// Stays overridable: StateMeasureABCCalPlate calls this first and then sets its own texts.
		/// </summary>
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
				// This calls the virtual NewLanguage rather than the private text setup, so a
				// subclass that overrides it also sets its texts on first show.
				this.NewLanguage();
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
			// Called on every show, so coming back to the step always puts the robot back into
			// the null tool in the world base.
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
			// Started from a soft key without the tool input or 5D/6D page, no name is known yet,
			// so it is looked up here; a failed lookup is reported and tried again on the next
			// show.
			if (this.measuredData.strToolName == null)
			{
				try
				{
					int nMaxTool = Measurement.Robot.KRLVariables["MAX_TOOL"].ConvertToInt32(true);
					this.measuredData.strToolName = this.measuredData.GetName(this.measuredData.nToolNum, nMaxTool, MeasureThing.Tool);
				}
				catch (Exception e)
				{
					MessageHelper.SendInfo(e);
				}
			}
			this.MeasurementDataPage.Frame1Index = this.measuredData.nToolNum;
			this.MeasurementDataPage.FrameName = this.measuredData.strToolName;
		}

		private void OnNewLanguage()
		{
			base.NewLanguage();
			this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
			this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
			this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_ABCW_POS);
		}

		/// <summary>
		/// set tool base vars
		/// </summary>
		private void SetToolBaseVars()
		{
			this.SetIpoMode(IPOMODE.BASE);
			// The pose is read with the null tool in the world base, so the recorded pose is the
			// bare flange frame.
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
			try
			{
				CFrameWrapper tmpFrame;
				string posAct = this.GetPosAct();
				if (posAct == null)
				{
					return false;
				}
				tmpFrame = new CFrameWrapper(posAct, Measurement.WithOrientation);
				this.bMeasurementTaken = true;
				// The pose is kept in the temporary point until Continue stores it.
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
		/// </summary>
		/// <returns>null or state finish fail or succsess</returns>
		private IStateInterface OnReturn()
		{
			return this.CalcTransform();
		}

		/// <summary>
		/// calculation of the orientation
		/// The flange pose is handed to CalcOrientByPositioningPerpendicular with the working axis
		/// ('x' or 'z') and 5D/6D; the tool orientation relative to the flange comes back in A, B
		/// and C.
		/// </summary>
		/// <returns>null if the calculation was succsessfull, otherwise the error state</returns>
		private IStateInterface CalcTransform()
		{
			measuredData.frMeasured[0].ResetCFrame();
			measuredData.frMeasured[0].SetNewFrame(tmpMeasuredPoint);
			if (!measuredData.frMeasured[0].IsValid())
			{
				return null;
			}

			GlobalFuncs funcObject = new GlobalFuncs();
			FrameWrapper calcFrame = new FrameWrapper();
			FrameWrapper flangeFrame = new FrameWrapper();

			flangeFrame = measuredData.frMeasured[0].GetFrameWrapper();
			// bDirX selects the working axis 'x' or 'z'.
			if (measuredData.bDirX == true)
			{
				funcObject.CalcOrientByPositioningPerpendicular(flangeFrame, measuredData.b5D, ORIENT_MODE_TOOL, (sbyte)'x', calcFrame);
			}
			else
			{
				funcObject.CalcOrientByPositioningPerpendicular(flangeFrame, measuredData.b5D, ORIENT_MODE_TOOL, (sbyte)'z', calcFrame);
			}

			// Only A, B and C are calculated; the save page shows and stores only these.
			measuredData.dNewData[3] = (float)calcFrame.GetA();
			measuredData.dNewData[4] = (float)calcFrame.GetB();
			measuredData.dNewData[5] = (float)calcFrame.GetC();
			if (measuredData.IsNAN())
			{
				return new StateErrorNaN(measCtrl, measuredData);
			}
			return null;
		}

		#endregion

		#endregion

		#region unit test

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
			tmpMeasuredPoint = new CFrameWrapper(x, y, z, a, b, c);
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
			return measuredData.dNewData;
		}

		#endregion
	}
}

/*
 * Collects the axis number for a supplementary-load measurement, along with the load data
 * currently shown for it. The base class creates the load page and sets its labels. This state
 * then enables the supplementary-load view, starts the editable axis index at 3 and lets the page
 * read its data. On Return, a correct index stores the axis number, mass, centre-of-mass frame and
 * inertia in the measured data as the old load. DefaultLoad replaces the page values with the
 * robot's default-load variables.
 */
namespace BelneVel.Measurement.Methods.MethodSuppLoad.States
{
	using System;

	/// <summary>
	/// state input for input of measurement infos 
	/// and input of axis for measurement
	/// </summary>
	public class StateInputAxisForLoad : StatesCommon.StateInputLoadInfo
	{
		public StateInputAxisForLoad(Measurement measCtrl, MeasuredData measuredData) : 
			base(measCtrl, measuredData)
		{
		}

		public override void ShowPage() 
		{			
			this.OnShowPage();
		}

		public override void NewLanguage() 
		{
			this.OnNewLanguage();
		}

		public override void SetFocus() 
		{
			this.OnSetFocus();
		}

		public override IStates.IStateInterface Return() 
		{	
			return this.OnReturn();
		}

		protected override void OnIncParam(bool bPlus) 
		{
			this.LoadPage.OnIncParam(bPlus);
		}

		/// <summary>
		/// loads default values into the fields
		/// </summary>
		public override void DefaultLoad() 
		{
			OnDefaultLoad();
		}		

		/// <summary>
		/// displays the page
		/// </summary>
		private void OnShowPage() 
		{				
			if (this.LoadPage == null) 
			{	// page hasn't been created yet
				base.ShowPage();
				this.InitPageProperties();
				this.OnNewLanguage();
			}
			else 
			{	// page already exists
				// On later shows the base ShowPage resizes the host control and makes the existing
				// page visible; it does not reload the page data, so the entered index and values
				// stay as they were.
				base.ShowPage();
			}

			this.OnSetFocus();
			this.measCtrl.EnableSkContinue(true);
		}

		/// <summary>
		/// initializes the properties of the page
		/// </summary>
		protected void InitPageProperties() 
		{
			this.LoadPage.ShowSuppLoad = true;
			this.LoadPage.IndexIsReadOnly = false;
			// The axis index starts at 3 and stays editable. SetPageData is called after it is
			// set, so the index is already in place when GetKRLData runs.
			this.LoadPage.Index = 3;
			this.SetPageData();
		}
	
		private void SetPageData()
		{
			this.LoadPage.GetKRLData();
		}

		/// <summary>
		/// sets new language strings
		/// </summary>
		private void OnNewLanguage() 
		{
			base.NewLanguage();
			this.LoadPage.strMaxErrorMsgKey = LanguageKey.AXIS_NUM; 
			this.LoadPage.IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.AXIS_NUM);
			this.LoadPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_SUPP_LOAD);
		}
		
		private void OnSetFocus() 
		{
			this.LoadPage.SetFocus();
		}
		
		protected override string OnGetStateSKBar() 
		{
			return Measurement.SK_BACK_CONTINUE_CANCEL;
		}

		private IStates.IStateInterface OnReturn() 
		{
			// Only the index is validated; mass and frame values are copied as they stand. The
			// inertia frame holds JX, JY and JZ in its first three fields and zeros in the rest.
			if (this.LoadPage.IsIndexInputCorrect(true)) 
			{
				this.measuredData.nAxisNum = this.LoadPage.Index;
				this.measuredData.dOldMass = this.LoadPage.Mass;
				this.measuredData.frOldLoad = new CalcMeasurement.CFrameWrapper(this.LoadPage.X, this.LoadPage.Y,this.LoadPage.Z,this.LoadPage.A,this.LoadPage.B,this.LoadPage.C);
				this.measuredData.frOldLoadInertia = new CalcMeasurement.CFrameWrapper(this.LoadPage.JX, this.LoadPage.JY,this.LoadPage.JZ,0,0,0);

				return null; // end of state
			}
		
			// won't leave state
			return this;
		}
		protected void OnDefaultLoad() 
		{
			try
			{
				// Each variable is read with ConvertToDouble(true) and narrowed to float. If any
				// read throws, the exception goes to MessageHelper.SendInfo. Fields assigned
				// before that read keep their new values, and the rest keep their old ones.
				this.LoadPage.Mass = (float)Measurement.Robot.KRLVariables["$DEF_L_M"].ConvertToDouble(true);
				this.LoadPage.X = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.X"].ConvertToDouble(true);
				this.LoadPage.Y = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.Y"].ConvertToDouble(true);
				this.LoadPage.Z = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.Z"].ConvertToDouble(true);
				this.LoadPage.A = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.A"].ConvertToDouble(true);
				this.LoadPage.B = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.B"].ConvertToDouble(true);
				this.LoadPage.C = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.C"].ConvertToDouble(true);
				this.LoadPage.JX = (float)Measurement.Robot.KRLVariables["$DEF_L_J.X"].ConvertToDouble(true);
				this.LoadPage.JY = (float)Measurement.Robot.KRLVariables["$DEF_L_J.Y"].ConvertToDouble(true);
				this.LoadPage.JZ = (float)Measurement.Robot.KRLVariables["$DEF_L_J.Z"].ConvertToDouble(true);
			}
			catch (Exception Exc)
			{
				MessageHelper.SendInfo(Exc);
			}
		}		
	}
}

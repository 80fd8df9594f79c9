namespace BelneVel.Measurement.StatesCommon
{
	using System;

	/// <summary>
	/// state input working direction (with 5D or 6D)
	/// </summary>
	public class StateInput5D6D : State
	{
		/// <summary>Page for working direction</summary>
		protected Pages.PageWorkingDirection Page;

		/// <summary>
		/// Collects the 5D/6D method and the tool direction; no measurement happens in this state.
		/// </summary>
		public StateInput5D6D(Measurement measCtrl, MeasuredData measuredData) : 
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

		public override void Visible(bool bIsVisible) 
		{
			this.OnVisible(bIsVisible);
		}
		        
		/// <summary>
		/// Returns true without measuring, because this state only collects the operator's choices.
		/// </summary>
		public override bool Measure() 
		{
			return true; // don't want any measurement
		}

		public override IStates.IStateInterface Return() 
		{	
			return this.OnReturn();
		}
        
		public override void Cancel() 
		{
			this.OnCancel();
		}

		protected override void OnIncParam(bool bPlus) 
		{
			this.Page.OnIncParam(bPlus);
		}
		
		private void OnShowPage() 
		{				
			// The page is created and added to the controls only once. Init and labels run only
			// then, so the chosen direction and method survive leaving and re-entering the state.
			if (this.Page == null) 
			{	// page hasn't been created yet
				this.Page = new Pages.PageWorkingDirection(this.measCtrl);
				this.Page.Location = new System.Drawing.Point(0, 16);
				this.Page.Size = new System.Drawing.Size(238, 326);
				this.measCtrl.Controls.AddRange(new System.Windows.Forms.Control[] {this.Page});
				
				this.InitPageProperties();
				this.OnNewLanguage();
			}
			else
			{	// page already exists
				this.Page.Visible = true;
			}

			// Page data is refreshed on every show, because the tool number may have changed
			// between visits.
			this.SetPageData();

			this.OnSetFocus();
			this.measCtrl.EnableSkContinue(true);
		}

		/// <summary>
		/// initializes the properties of the page
		/// </summary>
		protected virtual void InitPageProperties() 
		{
			this.Page.WorkingDirection = 0;
			this.Page.Method = 0;
		}
		
		/// <summary>
		/// sets the data of the page
		/// </summary>
		protected virtual void SetPageData()
		{
			this.Page.Frame1Index = this.measuredData.nToolNum;
			
			// A null name means no lookup has been made yet. After a successful lookup the name
			// stays cached in the measured data. If reading MAX_TOOL or the lookup throws, the
			// error is reported and the name stays null, so the next show tries again.
			if (this.measuredData.strToolName == null) 
			{	// didn't check for the name
				// until now
				try 
				{
					int nMaxTool = Measurement.Robot.KRLVariables["MAX_TOOL"].ConvertToInt32(true);
					this.measuredData.strToolName = this.measuredData.GetName(this.measuredData.nToolNum, nMaxTool, MeasureThing.Tool);
				} 
				catch (Exception Exc) 
				{
					MessageHelper.SendInfo(Exc);
				}
			}
			
			// With no name available, the name field keeps whatever it showed before.
			if (this.measuredData.strToolName != null) 
			{
				this.Page.FrameName = this.measuredData.strToolName;
			}
		}		

		/// <summary>
		/// sets new language strings
		/// </summary>
		protected virtual void OnNewLanguage() 
		{
			this.Page.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
			this.Page.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
			this.Page.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_5D6D_METHOD);
			this.Page.WorkingDirectionLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_DIRECTION);
			this.Page.MethodLabel = this.measCtrl.GetLanguageString(LanguageKey.METHOD_5D6D);
			
			// The selected indexes are saved before the choice lists are replaced and written back
			// afterwards, so a language change keeps the operator's selection.
			int nWorkingDirIndex = this.Page.WorkingDirection;
			int nMethodIndex = this.Page.Method;

			// Z is offered only when the controller reports it as available; otherwise X is the
			// only direction.
			if (this.measCtrl.IsZToolDirectionAvailable()) 
			{	
				this.Page.SetDirections(new string[] {this.measCtrl.GetLanguageString(LanguageKey.DIRECTION_X),
													  this.measCtrl.GetLanguageString(LanguageKey.DIRECTION_Z)});
			}
			else 
			{	
				this.Page.SetDirections(new string[] {this.measCtrl.GetLanguageString(LanguageKey.DIRECTION_X)});
			}
			this.Page.WorkingDirection = nWorkingDirIndex;

			this.Page.SetMethods(new string[] {this.measCtrl.GetLanguageString(LanguageKey.METHOD_5D),
											   this.measCtrl.GetLanguageString(LanguageKey.METHOD_6D)});
			this.Page.Method = nMethodIndex;

			this.Page.Method5DDesc = this.measCtrl.GetLanguageString(LanguageKey.DESCRIPTION_5D);
			this.Page.Method6DDesc = this.measCtrl.GetLanguageString(LanguageKey.DESCRIPTION_6D);
			// The descriptions must be set before this call so the shown text matches the selected
			// method in the new language.
			this.Page.UpdateMethodDesc();

		}
		
		/// <summary>
		/// Key: CursorUp,CursorDown
		/// sets focus
		/// </summary>
		private void OnSetFocus() 
		{
			this.Page.SetFocus();
		}
		
		private void OnVisible(bool bIsVisible) 
		{
			if (this.Page != null)
				this.Page.Visible = bIsVisible;
		}

		/// <summary>
		/// Key: Continue
		/// Checks input and returns next state,
		/// can also return same state if error
		/// occurs (e.g. invalid input)
		/// </summary>
		private IStates.IStateInterface OnReturn() 
		{
			// 0: 5D, 1: 6D
			if (this.Page.Method == 0) 
			{	// 5D
				// Any method index other than 0 is treated as 6D, and any direction index other
				// than 0 as Z.
				this.measuredData.b5D = true;
			}
			else 
			{	// 6D
				this.measuredData.b5D = false;
			}
			
			// 0: X, 1: Z
			if (this.Page.WorkingDirection == 0) 
			{	// X
				this.measuredData.bDirX = true;
			}
			else 
			{	// Z
				this.measuredData.bDirX = false;
			}

			// Always returns null: nothing is rejected here, so Continue always leaves the state.
			return null;
		}

		/// <summary>
		/// called when state is being cancelled
		/// and has to be removed
		/// </summary>
		private void OnCancel()
		{	// free resources and remove page from measurement's controls collection
			this.OnVisible(false);
			// The page is removed only while it is still in the collection, so a repeated Cancel
			// removes nothing. It is disposed and dropped, so a later show builds it anew.
			if (Page != null && this.measCtrl.Controls.Contains(this.Page))
			{
				this.measCtrl.Controls.Remove(this.Page);
				this.Page.Dispose();
				this.Page = null;
			}	
		}
	}
}

namespace BelneVel.Measurement.StatesCommon
{
	using System;

	/// <summary>
	/// state input load info
	/// </summary>
	public class StateInputLoadInfo : State
	{
		/// <summary>Page for load data</summary>
		protected Pages.PageLoadData LoadPage;

		public StateInputLoadInfo(Measurement measCtrl, MeasuredData measuredData) : 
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
		        
		public override bool Measure() 
		{
			// No measurement is taken; this state only collects load data.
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

		private void OnShowPage() 
		{
			// The control is resized on every show, before the page is created or shown, to fit
			// the 376-wide load page.
			this.measCtrl.SetSize(new System.Drawing.Size(376, 328));
				
			// The page is created and added to the controls only once. No labels, data or focus
			// are set here; derived states do that.
			if (this.LoadPage == null) 
			{	// page hasn't been created yet
				this.LoadPage = new Pages.PageLoadData(this.measCtrl);
				this.LoadPage.Location = new System.Drawing.Point(0, 16);
				this.LoadPage.Size = new System.Drawing.Size(376, 326);
				this.measCtrl.Controls.AddRange(new System.Windows.Forms.Control[] {this.LoadPage});
			}
			else 
			{	// page already exists
				this.LoadPage.Visible = true;
			}
		}

		private void OnNewLanguage() 
		{
			this.LoadPage.LabelMass = this.measCtrl.GetLanguageString(LanguageKey.MASS);
			this.LoadPage.LabelX = this.measCtrl.GetLanguageString(LanguageKey.X);
			this.LoadPage.LabelY = this.measCtrl.GetLanguageString(LanguageKey.Y);
			this.LoadPage.LabelZ = this.measCtrl.GetLanguageString(LanguageKey.Z);
			this.LoadPage.LabelA = this.measCtrl.GetLanguageString(LanguageKey.A);
			this.LoadPage.LabelB = this.measCtrl.GetLanguageString(LanguageKey.B);
			this.LoadPage.LabelC = this.measCtrl.GetLanguageString(LanguageKey.C);
			this.LoadPage.LabelJX = this.measCtrl.GetLanguageString(LanguageKey.JX);
			this.LoadPage.LabelJY = this.measCtrl.GetLanguageString(LanguageKey.JY);
			this.LoadPage.LabelJZ = this.measCtrl.GetLanguageString(LanguageKey.JZ);
		}

		/// <summary>
		/// Does nothing here; derived states provide focus handling.
		/// </summary>
		private void OnSetFocus() 
		{
		}
		
		private void OnVisible(bool bIsVisible) 
		{
			if (this.LoadPage != null)
				this.LoadPage.Visible = bIsVisible;
		}

		private IStates.IStateInterface OnReturn() 
		{
			// No input is checked, so Continue always leaves the state.
			return null;
		}
        
		private void OnCancel() 
		{	// free resources and remove page from measurement's controls collection
			this.OnVisible(false);
			// The page is removed only while it is still in the collection, so a repeated Cancel
			// removes nothing. It is disposed and dropped, so a later show builds it anew.
			if (LoadPage != null && this.measCtrl.Controls.Contains(this.LoadPage))
			{
				this.measCtrl.Controls.Remove(this.LoadPage);
				this.LoadPage.Dispose();
				this.LoadPage = null;
			}	
		}
	}
}

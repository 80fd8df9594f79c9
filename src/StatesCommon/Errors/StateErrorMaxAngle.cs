namespace BelneVel.Measurement.StatesCommon.Errors
{
	/// <summary>
	/// Error: Max angle between two measurement planes exceeded
	/// </summary>
	public class StateErrorMaxAngle : StateError
	{
		public StateErrorMaxAngle(Measurement measCtrl, MeasuredData measuredData) :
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

		/// <summary>
		/// shows the page
		/// </summary>
		private void OnShowPage()
		{
			// The page is set up and labelled only when first created. The angle values are
			// refreshed on every show, so a repeated error shows the latest angle.
			if (this.ErrorPage == null)
			{
				base.ShowPage();
				this.InitPageProperties();
				this.OnNewLanguage();
			}
			else
			{
				this.ErrorPage.Visible = true;
			}
			this.SetPageData();
		}

		/// <summary>
		/// initializes the page properties
		/// </summary>
		protected virtual void InitPageProperties()
		{
			// This error shows no points, only the current value and limit value rows.
			this.ErrorPage.PointsDisplayed = 0;	// shows no points
			this.ErrorPage.CurrentValueVisible = true;
			this.ErrorPage.LimitValueVisible = true;
		}
		
		/// <summary>
		/// sets the page data
		/// </summary>
		protected virtual void SetPageData()
		{
			this.ErrorPage.CurrentValue = this.measuredData.dErrorAngle;
			// The limit row is filled from the tolerance data.
			this.ErrorPage.LimitValue = this.measuredData.TolData.BaseMinAngle;
		}

		/// <summary>
		/// sets new language strings
		/// </summary>
		protected virtual void OnNewLanguage()
		{
			base.NewLanguage();
			this.ErrorPage.ErrorMsg = this.measCtrl.GetLanguageString(LanguageKey.MAX_ANGLE_ERROR_EXCEEDED);
			this.ErrorPage.CurrentValueLabel = this.measCtrl.GetLanguageString(LanguageKey.CURRENT_ANGLE);
			this.ErrorPage.LimitValueLabel = this.measCtrl.GetLanguageString(LanguageKey.MAX_ANGLE);
		}
	}
}

namespace BelneVel.Measurement.StatesCommon.Errors
{
	using System;

	/// <summary>
	/// Error: the linear track wasn't moved at all
	/// </summary>
	public class StateErrorLinearTrackNoMove : StateError
	{
		public StateErrorLinearTrackNoMove(Measurement measCtrl, MeasuredData measuredData) :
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
			// The page is built and set up only on the first show. Later shows just make it
			// visible again, but the point labels and values are rewritten on every show because
			// the failing point indexes can differ each time.
			if (this.ErrorPage == null)
			{
				base.ShowPage();
				this.InitPageProperties();
				this.OnNewLanguage();
			}
			else
			{
				this.ErrorPage.Visible = true;
				this.OnNewLanguage();
			}
			this.SetPageData();
		}

		/// <summary>
		/// initializes the page properties
		/// </summary>
		protected virtual void InitPageProperties()
		{	// shows two measured points as millimeter values
			this.ErrorPage.PointsDisplayed = 2;
			this.ErrorPage.CurrentValueVisible = false;
			this.ErrorPage.LimitValueVisible = false;
		}
		
		/// <summary>
		/// sets the page data
		/// </summary>
		protected virtual void SetPageData()
		{
			// Shows the two measured points whose distance check failed, using the indexes stored
			// in the measured data.
			this.ErrorPage.SetPoint(0, this.measuredData.GetMeasuredRobRootC(this.measuredData.nFrameErrorDistIndex1));
			this.ErrorPage.SetPoint(1, this.measuredData.GetMeasuredRobRootC(this.measuredData.nFrameErrorDistIndex2));
		}
        /// <summary>
		/// sets new language strings
		/// </summary>
		protected virtual void OnNewLanguage()
		{
			base.NewLanguage();
			// The linear-track softkey text fills the placeholder in the shared "not moved"
			// message.
			this.ErrorPage.ErrorMsg = String.Format(this.measCtrl.GetLanguageString(LanguageKey.EXT_MACH_NOT_MOVED), this.measCtrl.GetLanguageSoftkeyString(LanguageKey.LINEAR_TRACK));
			string strlblPoint = this.measCtrl.GetLanguageString(LanguageKey.POINT);
			// Point labels are one-based: index 0 is labelled as point 1. Only two points are
			// displayed, so the last two labels stay empty.
			this.ErrorPage.SetPointLabels(
				strlblPoint + (this.measuredData.nFrameErrorDistIndex1+1).ToString(),
				strlblPoint + (this.measuredData.nFrameErrorDistIndex2+1).ToString(),
				"",
				"");
		}
	}
}

/*
 * Shows an error page whose message is the language string for a key fixed at construction; the
 * first ShowPage builds and fills the page, and later calls only unhide it.
 */
using BelneVel;
using BelneVel.Measurement.Pages;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement.StatesCommon.Errors
{
	/// <summary>
	/// Summary description for StateErrorSimple.
	/// </summary>
	public class StateErrorSimple : StateError
	{
		private string strErrorKey;
		
		public StateErrorSimple(Measurement measCtrl, MeasuredData measuredData, string strErr)
			: base(measCtrl, measuredData)
		{
			strErrorKey = strErr;
		}

		public override void ShowPage()
		{
			OnShowPage();
		}

		public override void NewLanguage()
		{
			OnNewLanguage();
		}

		private void OnShowPage()
		{
			if (ErrorPage == null)
			{
				// InitPageProperties and OnNewLanguage dereference ErrorPage, so they must run
				// after base.ShowPage.
				base.ShowPage();
				InitPageProperties();
				OnNewLanguage();
			}
			else
			{
				ErrorPage.Visible = true;
			}
		}

		protected virtual void InitPageProperties()
		{
			ErrorPage.PointsDisplayed = 0;
			ErrorPage.CurrentValueVisible = false;
			ErrorPage.LimitValueVisible = false;
		}

		protected virtual void OnNewLanguage()
		{
			// The key is looked up on every call, so a language change refreshes the message.
			ErrorPage.ErrorMsg = measCtrl.GetLanguageString(strErrorKey);
		}
	}
}

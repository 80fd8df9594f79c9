/*
 * Shows a tool configuration page inside the measurement control and saves it when the user
 * confirms. The page is created on the first ShowPage, placed in the control, filled with
 * localized labels and loaded through GetKRLData; later calls only make it visible again. In
 * expert mode the configuration list is enabled and the soft keys offer save and cancel. Return
 * validates the tool index and saves, staying in this state when the check fails or the save
 * throws.
 */
using System;
using System.Windows.Forms;
using BelneVel.Measurement.Pages;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolConfig.States
{
	public class StateToolConfig : StateSinglePage
	{
		/// <summary>
		/// Null until the first ShowPage; NewLanguage, SetFocus, OnIncParam and Return dereference
		/// it, so ShowPage must run before them.
		/// </summary>
		private PageToolConfig ConfigPage;

		#region constructor

		/// <summary> the constructor </summary>
		public StateToolConfig(Measurement measCtrl, MeasuredData measuredData)
			: base(measCtrl, measuredData)
		{
			this.ConfigPage = null;
		}
		#endregion

		#region public functions from IStateInterface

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
		
		public override IStateInterface Return()
		{
			return OnReturn();
		}
		#endregion

		#region private methods

		private void OnShowPage()
		{
			if(this.ConfigPage == null)
			{
				this.ConfigPage = new PageToolConfig(measCtrl);
				// Also stored in the inherited Page field, so the base class works on the same
				// control.
				this.Page = this.ConfigPage;
				this.ConfigPage.Location = new System.Drawing.Point(0, 16);
				this.ConfigPage.Size = new System.Drawing.Size(238, 326);
				measCtrl.Controls.AddRange(new Control[] {this.ConfigPage});
				// Runs before OnNewLanguage and SetPageData, so expert mode enables the list
				// before labels and data are applied.
				InitPageProperties();
				OnNewLanguage();
				SetPageData();
			}
			else
			{
				this.ConfigPage.Visible = true;
			}
			OnSetFocus();
		}

		private void InitPageProperties()
		{
			if(measCtrl.IsExpertMode())
			{
				this.ConfigPage.EnableToolConfigList();
			}			
		}

		private void SetPageData()
		{
			this.ConfigPage.GetKRLData();
		}

		private void OnNewLanguage()
		{
			this.ConfigPage.ToolIndexLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
			this.ConfigPage.NameLabel = measCtrl.GetLanguageString(LanguageKey.NAME);
			this.ConfigPage.Warning = measCtrl.GetLanguageString(LanguageKey.TOOL_CONFIG_WARNING);
			// Passes the language keys themselves, not GetLanguageString results as the labels
			// above do.
			this.ConfigPage.SetToolConfigurations(new String[] { LanguageKey.TOOL_ONLY, LanguageKey.TOOL_AND_BASE,
				LanguageKey.FIXED_TOOL_ONLY, LanguageKey.FIXED_TOOL_AND_WORKPIECE,
				LanguageKey.TOOL_AND_EK_BASE, LanguageKey.FIXED_TOOL_ON_EK});
			this.ConfigPage.strConfigParamKey = measCtrl.GetLanguageString(LanguageKey.TYPE);
		}

		private void OnSetFocus()
		{
			this.ConfigPage.SetFocus();
		}

		protected override String OnGetStateSKBar()
		{
			// Expert mode gets save and cancel keys; any other mode gets only a close key.
			if(measCtrl.IsExpertMode())
			{
				return Measurement.SK_SAVE_CANCEL;
			}
			else
			{
				return Measurement.SK_CLOSE;
			}
		}

		protected override void OnIncParam(Boolean bPlus)
		{
			this.ConfigPage.OnIncParam(bPlus);
		}

		private IStateInterface OnReturn()
		{
			// A wrong tool index keeps this state active and nothing is saved.
			if(ConfigPage.IsToolIndexInputCorrect(false) == false)
			{
				return this;
			}
			try
			{
				// Any exception from SaveData is reported through MessageHelper and keeps this
				// state, so a failed save does not leave the page.
				ConfigPage.SaveData();
				return null;
			}
			catch (Exception ex)
			{
				MessageHelper.SendInfo(ex);	
				return this;
			}
		}
		#endregion	//	private methods
	}
}

/*
 * Lists tool or base entries and lets the user rename them. The target comes from
 * measuredData.measuredItem: Tool selects tools, and every other value selects bases. The page is
 * created once, but each ShowPage reapplies labels, sets focus and reloads data. Return acts only
 * when the page reports that the user confirmed. It then writes, saves and logs every changed name
 * through measuredData, and it equalizes the data once at the end if anything changed.
 */
using System;
using System.Windows.Forms;
using BelneVel.Measurement.Pages;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolDefinition.States
{
	public class StateToolDefinition : StateSinglePage
	{
		/// <summary>
		/// Protected, and the setup methods are virtual, so derived states can change the page type
		/// settings and labels.
		/// </summary>
		protected PageToolDefinition DefPage;

		#region constructor

		/// <summary> the constructor </summary>
		public StateToolDefinition(Measurement measCtrl, MeasuredData measuredData)
			: base(measCtrl, measuredData)
		{
			this.DefPage = null;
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
		}

		public override Boolean Measure()
		{
			return true;
		}

		public override IStateInterface CancelSpecial()
		{
			return OnCancel();
		}

		public override IStateInterface Return()
		{
			return OnReturn();
		}

		public override void ChangeName()
		{
			OnChangeName();
		}
		#endregion

		#region private methods

		private void OnShowPage()
		{
			if(this.DefPage == null)
			{
				this.DefPage = new PageToolDefinition();
				this.Page = this.DefPage;
				this.DefPage.Location = new System.Drawing.Point(0, 16);
				this.DefPage.Size = new System.Drawing.Size(344, 326);

				measCtrl.Controls.AddRange(new Control[] {this.DefPage});

				InitPageProperties();
				OnNewLanguage();
			}
			else
			{
				this.DefPage.Visible = true;
			}
			// Runs on every show, so a page that was only hidden gets current labels again; on
			// first creation the labels are set twice.
			OnNewLanguage();
			OnSetFocus();
			// Reloads data on each show, so the list reflects the stored names and not earlier
			// unsaved edits.
			SetPageData();
		}

		protected virtual void InitPageProperties()
		{
			// Any item other than Tool, such as Workpiece, is treated as a base list.
			if(measuredData.measuredItem == MeasureThing.Tool)
			{
				this.DefPage.DataType = FrameType.Tool;
			}
			else
			{
				this.DefPage.DataType = FrameType.Base;
			}
		}

		protected virtual void OnNewLanguage()
		{
			this.DefPage.TypeLabel = measCtrl.GetLanguageString(LanguageKey.LIST_COLUMN_TYPE);
			this.DefPage.NameLabel = measCtrl.GetLanguageString(LanguageKey.LIST_COLUMN_NAME);
			this.DefPage.IndexLabel = measCtrl.GetLanguageString(LanguageKey.LIST_COLUMN_NUM);

			this.DefPage.strTool = measCtrl.GetLanguageString(LanguageKey.LIST_TYPE_TOOL);
			this.DefPage.strOffset = measCtrl.GetLanguageString(LanguageKey.LIST_TYPE_OFFSET);
			this.DefPage.strWorkpiece = measCtrl.GetLanguageString(LanguageKey.LIST_TYPE_WORKPIECE);
			this.DefPage.strNone = measCtrl.GetLanguageString(LanguageKey.LIST_TYPE_NONE);
		}

		private void SetPageData()
		{
			this.DefPage.GetKRLData();
		}

		private void OnSetFocus()
		{
			this.DefPage.SetFocus();
		}

		protected override String OnGetStateSKBar()
		{
			return Measurement.SK_NAME_OK_CANCEL;
		}

		private void OnChangeName()
		{
			DefPage.BeginEditName();
		}

		private IStateInterface OnReturn()
		{
			String	strOld = "", strNew = "";
			Boolean	bChange = false;
			Int32	nItem, nIdx;

			if (DefPage.IsUserDoneOK() == true)
			{
				nItem = DefPage.MaxItem;
				// Checks every row from 0 to MaxItem minus 1, so several renames are handled in
				// one confirmation.
				for (nIdx = 0; nIdx < nItem; nIdx++)
				{
					if (DefPage.GetNameChange(nIdx, ref strOld, ref strNew) == true)
					{
						bChange = true;

						// Row indices are zero-based and frame numbers one-based: a change in row
						// 2 is written as number 3.
						SetData(nIdx + 1, strOld, strNew);
						// SetData, SaveNameChange and LogNameChange all branch on the same
						// measuredItem, so they must run in this order for each row.
						SaveNameChange();
						LogNameChange();
					}
				}
				// Runs once after the loop, and only if at least one name changed.
				if (bChange == true)
					measuredData.EqualizeDataKSHD();
				return null;
			}
			// Without a confirmation from the page the state stays active and nothing is written.
			return this;
		}

		private IStateInterface OnCancel()
		{
			// Leaves only when the page reports a cancel; otherwise the state stays active.
			if (DefPage.IsUserDoneCancel() == true)
			{
				return null;
			}
			return this;
		}

		private void SetData(Int32 nIndex, String strOldName, String strNewName)
		{
			if (measuredData.measuredItem == MeasureThing.Tool)
			{
				measuredData.nToolNum			= nIndex;
				measuredData.strToolName		= strNewName;
				measuredData.strOldToolName	= strOldName;
			}
			else
			{
				measuredData.nBaseNum			= nIndex;
				measuredData.strBaseName		= strNewName;
				measuredData.strOldBaseName	= strOldName;
			}
		}

		private void SaveNameChange()
		{
			if (measuredData.measuredItem == MeasureThing.Tool)
			{
				measuredData.SaveToolName();
			}
			else
			{
				measuredData.SaveBaseName();
			}
		}

		private void LogNameChange()
		{
			if (measuredData.measuredItem == MeasureThing.Tool)
			{
				measuredData.LogDataToolName();
			}
			else
			{
				measuredData.LogDataBaseName();
			}
		}
		#endregion	//	private methods
	}	//	 public class StateToolDefinition : StateSinglePage
}

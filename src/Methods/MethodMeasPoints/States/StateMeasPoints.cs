/*
 * Runs the measurement-points step of a measurement dialog. It sizes the host control and creates
 * one PageMeasurementPoints the first time ShowPage is called. It then sets the page up from the
 * measured item and fills its labels from the host's language strings. Later ShowPage calls only
 * make that same page visible again. Return and Cancel hide the page and detach it from the host.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.Pages;

namespace BelneVel.Measurement.Methods.MethodMeasPoints.States
{
	public class StateMeasPoints : State
	{
		/// <summary>
		/// Set on the first ShowPage and kept afterwards; OnIncParam, OnVisible and OnNewLanguage
		/// dereference it, so they rely on ShowPage having run first.
		/// </summary>
		protected PageMeasurementPoints PointsPage;
		public StateMeasPoints(Measurement measCtrl, MeasuredData measuredData) 
			: base (measCtrl, measuredData)
		{
			measCtrl.SetSize(new Size(344,328));
		}
	
		public override void ShowPage()
		{
			OnShowPage();
		}

		public override void NewLanguage()
		{
			OnNewLanguage();
		}

		public override void SetFocus()
		{}

		public override void Visible(bool bIsVisible)
		{
			OnVisible(bIsVisible);
		}
		public override bool Measure()
		{
			return true;
		}

		public override IStateInterface Return()
		{
			OnCancel();
			return null;
		}
		public override void Cancel()
		{
			OnCancel();
		}
		protected override void OnIncParam(bool bPlus)
		{
			PointsPage.OnIncParam(bPlus);
		}
		#region private Methods
		private void OnShowPage()
		{
			if(this.PointsPage == null)
			{
				// The page is added to the host before InitPageProperties, so frameDataType is set
				// before GetData loads the page's data.
				this.PointsPage = new PageMeasurementPoints(measCtrl);
				this.PointsPage.Location = new Point(0,16);
				this.PointsPage.Size = new Size(344,326);
				this.measCtrl.Controls.AddRange(new System.Windows.Forms.Control[]{this.PointsPage});
				InitPageProperties();
				this.OnNewLanguage();
			}
			else
			{
				this.PointsPage.Visible = true;
			}
		}
		
		protected virtual void InitPageProperties()
		{
			// If measuredItem matches none of these three cases, frameDataType keeps whatever
			// value the page already had before GetData runs.
			if(this.measuredData.measuredItem == MeasureThing.Tool)
				this.PointsPage.frameDataType = FrameType.Tool;
			else if(this.measuredData.measuredItem == MeasureThing.Base)
				this.PointsPage.frameDataType = FrameType.Base;
			else if(this.measuredData.measuredItem == MeasureThing.Machine)
				this.PointsPage.frameDataType = FrameType.Machine;
			
			PointsPage.GetData();
		}

		private void OnNewLanguage()
		{
			PointsPage.MethodLabel = this.measCtrl.GetLanguageString(LanguageKey.METHOD);
			
			switch(this.measuredData.measuredItem)
			{
				case MeasureThing.Tool:
				{
					PointsPage.strMaxErrorMsgKey = LanguageKey.TOOL_NUM;
					PointsPage.IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
					break;
				}
				case MeasureThing.Base:
				{
					PointsPage.strMaxErrorMsgKey = LanguageKey.BASE_NUM;
					PointsPage.IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
					break;
				}
				case MeasureThing.Machine:
				{
					// On IsEKOnly hosts, EXT_KIN_NUM replaces MACHINE_NUM for both the index label
					// and the error message key.
					if(this.measCtrl.IsEKOnly)
					{
						PointsPage.strMaxErrorMsgKey = LanguageKey.EXT_KIN_NUM;
						PointsPage.IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
					}
					else
					{
						PointsPage.strMaxErrorMsgKey = LanguageKey.MACHINE_NUM;
						PointsPage.IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.MACHINE_NUM);
					}
						
					break;
				}
			}
			
			PointsPage.SetCoordinateLabels(this.measCtrl.strLabelPosX, this.measCtrl.strLabelPosY, this.measCtrl.strLabelPosZ, this.measCtrl.strLabelOriA, this.measCtrl.strLabelOriB, this.measCtrl.strLabelOriC);
			
			string strPoint = this.measCtrl.GetLanguageString(LanguageKey.POINT);
			// If the POINT string is "Point", the labels become "Point1" to "Point4", with no
			// space before the number.
			PointsPage.SetPointLabels(strPoint+"1", strPoint +"2", strPoint+"3", strPoint+"4");
		}
		
		private void OnVisible(bool bIsVisible)
		{
			this.PointsPage.Visible = bIsVisible;
		}
		protected override string OnGetStateSKBar()
		{
			return BelneVel.Measurement.Measurement.SK_CLOSE;
		}
		
		private void OnCancel()
		{
			OnVisible(false);
			// The field is not cleared here, so a later ShowPage only sets Visible on the detached
			// page.
			if(PointsPage != null && this.measCtrl.Controls.Contains(this.PointsPage))
				this.measCtrl.Controls.Remove(this.PointsPage);
		}
		
		#endregion
	}
}

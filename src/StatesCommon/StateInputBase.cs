/*
 * Lets the user pick the base to monitor and records its current data as the old values. On the
 * first show the base class builds the page, InitPageProperties selects the Base type with
 * read-only values and starts at the robot's active base, and OnNewLanguage sets the labels and
 * the to-do text. Later shows only make the page visible again. Return accepts the entry when the
 * index and name are valid and copies the number, name, saved name and six values into the
 * measured data.
 */
namespace BelneVel.Measurement.StatesCommon
{
	/// <summary>
	/// state input for monitoring base
	/// </summary>
	public class StateInputBase : StateInputMeasInfo
	{
		public StateInputBase(Measurement measCtrl, MeasuredData measuredData) : 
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
			this.MeasurementDataPage.OnIncParam(bPlus);
		}
		
		/// <summary>
		/// displays the page
		/// </summary>
		private void OnShowPage() 
		{				
			if (this.MeasurementDataPage == null) 
			{	// page hasn't been created yet
				base.ShowPage();
				this.InitPageProperties();
				this.OnNewLanguage();
			}
			else 
			{	// page already exists
				this.MeasurementDataPage.Visible = true;
			}

			this.OnSetFocus();
			this.measCtrl.EnableSkContinue(true);
		}

		/// <summary>
		/// initializes the properties of the page
		/// </summary>
		protected virtual void InitPageProperties() 
		{
			this.MeasurementDataPage.frameDataType = FrameType.Base;
			this.MeasurementDataPage.ShowFrame1();
			this.MeasurementDataPage.Show6ValuesReadOnly();
				
			// get current base number and position
			int nBaseNum = Measurement.Robot.KRLVariables["$ACT_BASE"].ConvertToInt32(true);
			// An active base below 1 is replaced by 1, so the starting index is at least 1.
			// Example: $ACT_BASE 0 gives index 1, while 4 stays 4.
			if (nBaseNum < 1) 
			{	// use base #1 if base #0
				nBaseNum = 1;
			}
			this.MeasurementDataPage.Frame1Index = nBaseNum;
			this.MeasurementDataPage.GetKRLData();
		}

		/// <summary>
		/// sets new language strings
		/// </summary>
		protected virtual void OnNewLanguage() 
		{
			base.NewLanguage();
			this.MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.BASE_NUM;
			this.MeasurementDataPage.Frame1IndexLabel =	this.measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
			this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.BASE_NAME);
			// When strToDo is set, it picks the to-do text key; otherwise the default base-number
			// text is used.
			if (this.strToDo != null)
			{
				this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(this.strToDo);
			}
			else
			{
				this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_BASE_NUM);
			}
		}

		private void OnSetFocus() 
		{
			this.MeasurementDataPage.SetFocus();
		}

		protected virtual BelneVel.Measurement.IStates.IStateInterface OnReturn() 
		{
			// Both checks must pass; otherwise this is returned and the page stays open for
			// correction. The values go into dOldData, narrowed to float, not into dNewData.
			if (this.MeasurementDataPage.IsIndexInputCorrect(true) &&
				this.MeasurementDataPage.IsNameValid()) 
			{
				this.measuredData.nBaseNum = this.MeasurementDataPage.Frame1Index;
				this.measuredData.strBaseName = this.MeasurementDataPage.FrameName;
				this.measuredData.strOldBaseName = this.MeasurementDataPage.SavedName;
				this.measuredData.dOldData[0] = (float)this.MeasurementDataPage.FrameVal1;
				this.measuredData.dOldData[1] = (float)this.MeasurementDataPage.FrameVal2;
				this.measuredData.dOldData[2] = (float)this.MeasurementDataPage.FrameVal3;
				this.measuredData.dOldData[3] = (float)this.MeasurementDataPage.FrameVal4;
				this.measuredData.dOldData[4] = (float)this.MeasurementDataPage.FrameVal5;
				this.measuredData.dOldData[5] = (float)this.MeasurementDataPage.FrameVal6;
				return null; // end of state
			}
		
			// won't leave state
			return this;
		}
	}
}

/*
 * Shows a data page for a fixed external-machine offset entry. The frame index and name are
 * read-only and come from the measured data, while the six frame values can be edited. IsEKOnly
 * picks the source throughout: when it is set, the index is nMachineNum minus one and the name is
 * strMachineName, with external-kinematics labels; otherwise nBaseNum and strBaseName are used
 * with base labels. On the first show the base class builds the page, InitPageProperties fills it
 * and OnNewLanguage labels it; later shows refresh the data only when the stored number no longer
 * matches. Return copies the six values into dNewData once they pass validation.
 */
namespace BelneVel.Measurement.Methods.MethodExtMachOffsetNumEntry.States
{
	/// <summary>
	/// state input for input of ext.machine offset number and position ("Fixed extmach")
	/// </summary>
	public class StateInputExtMachOffsetData : StatesCommon.StateInputMeasInfo
	{
		public StateInputExtMachOffsetData(Measurement measCtrl, MeasuredData measuredData) : 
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

				// The comparison uses the same IsEKOnly choice as SetPageData, so a page filled
				// from nMachineNum-1 is not treated as changed. Example: with IsEKOnly set and
				// nMachineNum 3, the page holds index 2, which equals 3-1, so only the name is
				// rewritten.
				if (this.MeasurementDataPage.Frame1Index != (measCtrl.IsEKOnly ? this.measuredData.nMachineNum-1 : this.measuredData.nBaseNum)) 
				{	// base or machine number has been changed
					this.SetPageData();
				}
				else 
				{	// base or machine number hasn't been changed
					this.MeasurementDataPage.FrameName = measCtrl.IsEKOnly ? this.measuredData.strMachineName : this.measuredData.strBaseName; 
				}
				
				this.MeasurementDataPage.Visible = true;
			}

			this.OnSetFocus();
			this.measCtrl.EnableSkContinue(true);
		}

		/// <summary>
		/// initializes the properties of the page
		/// </summary>
		private void InitPageProperties() 
		{
			if (measCtrl.IsEKOnly)
			{
				this.MeasurementDataPage.frameDataType = FrameType.EKBase;	// external kinematics
			}
			else
			{
				this.MeasurementDataPage.frameDataType = FrameType.Base;	// ext. mach.
			}
			this.MeasurementDataPage.ShowFrame1();
			this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
			this.MeasurementDataPage.NameIsReadOnly = true;
			this.MeasurementDataPage.Show6ValuesReadWrite();
			// frameDataType is assigned before SetPageData runs, so the type is already in place
			// when GetKRLData is called.
			this.SetPageData();
		}

		/// <summary>
		/// sets the data in the page
		/// </summary>
		protected virtual void SetPageData()
		{
			if (measCtrl.IsEKOnly)
			{
				this.MeasurementDataPage.Frame1Index = this.measuredData.nMachineNum-1;
			}
			else
			{
				this.MeasurementDataPage.Frame1Index = this.measuredData.nBaseNum;
			}
			// The name is written after GetKRLData, so the value from the measured data is the
			// last one assigned to the page.
			this.MeasurementDataPage.GetKRLData();
			
			if (measCtrl.IsEKOnly)
			{
				this.MeasurementDataPage.FrameName = this.measuredData.strMachineName;
			}
			else
			{
				this.MeasurementDataPage.FrameName = this.measuredData.strBaseName;
			}
		}

		/// <summary>
		/// sets new language strings
		/// </summary>
		private void OnNewLanguage() 
		{
			base.NewLanguage();
			if (measCtrl.IsEKOnly)
			{
				this.MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.EXT_KIN_NUM;	// external kinematics
				this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
				this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
				this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_EXTKIN_OFFSET_NUM_ENTRY);
			}
			else
			{
				this.MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.BASE_NUM;	// ext.mach.
				this.MeasurementDataPage.Frame1IndexLabel =	this.measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
				this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.BASE_NAME);
				this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_EXTMACH_OFFSET_NUM_ENTRY);
			}
		}

		private void OnSetFocus() 
		{
			this.MeasurementDataPage.SetFocus();
		}

		protected virtual BelneVel.Measurement.IStates.IStateInterface OnReturn() 
		{
			// The six page values are stored only when AreValuesValid(6) passes, and each is
			// narrowed to float. Returning null ends the state; returning this keeps the page open
			// for correction.
			if (this.MeasurementDataPage.AreValuesValid(6)) 
			{
				this.measuredData.dNewData[0] = (float)this.MeasurementDataPage.FrameVal1;
				this.measuredData.dNewData[1] = (float)this.MeasurementDataPage.FrameVal2;
				this.measuredData.dNewData[2] = (float)this.MeasurementDataPage.FrameVal3;
				this.measuredData.dNewData[3] = (float)this.MeasurementDataPage.FrameVal4;
				this.measuredData.dNewData[4] = (float)this.MeasurementDataPage.FrameVal5;
				this.measuredData.dNewData[5] = (float)this.MeasurementDataPage.FrameVal6;
				return null; // end of state
			}
		
			// won't leave state
			return this;
		}
	}
}

/*
 * Shows a data page for a fixed external-machine root entry, with a read-only frame index and name
 * and six editable frame values of type Machine. The index comes from nMachineNum, reduced by one
 * when IsEKOnly is set, and the name is always strMachineName. IsEKOnly also switches the labels
 * and the error-message key to external kinematics. The page is created and set up once and
 * refreshed on later shows only when the machine number differs. Return writes the six values into
 * dNewData after validation.
 */
namespace BelneVel.Measurement.Methods.MethodExtMachRootNumEntry.States
{
	/// <summary>
	/// state input for input of ext.machine root number and position ("Fixed extmach root value")
	/// </summary>
	public class StateInputExtMachRootData : StatesCommon.StateInputMeasInfo
	{
		public StateInputExtMachRootData(Measurement measCtrl, MeasuredData measuredData) : 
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

				// Both branches read nMachineNum, so the check matches what SetPageData wrote.
				// Example: with IsEKOnly false and nMachineNum 2, a page index of 2 counts as
				// unchanged; with IsEKOnly true the expected index is 1.
				if (this.MeasurementDataPage.Frame1Index != (measCtrl.IsEKOnly ? this.measuredData.nMachineNum-1 : this.measuredData.nMachineNum)) 
				{	// machine number has been changed
					this.SetPageData();
				}
				else 
				{	// machine number hasn't been changed
					this.MeasurementDataPage.FrameName = this.measuredData.strMachineName; 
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
			// frameDataType is Machine in both IsEKOnly cases; only the index offset and the
			// labels differ.
			this.MeasurementDataPage.frameDataType = FrameType.Machine;
			this.MeasurementDataPage.ShowFrame1();
			this.MeasurementDataPage.Frame1IndexIsReadOnly = true;
			this.MeasurementDataPage.NameIsReadOnly = true;
			this.MeasurementDataPage.Show6ValuesReadWrite();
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
				this.MeasurementDataPage.Frame1Index = this.measuredData.nMachineNum;
			}
			this.MeasurementDataPage.GetKRLData();
			
			// The name is assigned after GetKRLData, so the name from the measured data is the
			// last value written to the page.
			this.MeasurementDataPage.FrameName = this.measuredData.strMachineName;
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
				this.MeasurementDataPage.Frame1IndexLabel =	this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
				this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
				this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_EXTKIN_ROOT_NUM_ENTRY);
			}
			else
			{
				this.MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.MACHINE_NUM;	// ext.mach.
				this.MeasurementDataPage.Frame1IndexLabel =	this.measCtrl.GetLanguageString(LanguageKey.MACHINE_NUM);
				this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.MACHINE_NAME);
				this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_EXTMACH_ROOT_NUM_ENTRY);
			}
		}

		private void OnSetFocus() 
		{
			this.MeasurementDataPage.SetFocus();
		}

		protected virtual BelneVel.Measurement.IStates.IStateInterface OnReturn() 
		{
			// Values are narrowed to float and stored only when all six are valid. Null ends the
			// state, and this keeps it open.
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

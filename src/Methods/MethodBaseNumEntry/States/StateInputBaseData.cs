namespace BelneVel.Measurement.Methods.MethodBaseNumEntry.States
{
	/// <summary>
	/// state input for input of base number and position ("Fixed base")
	/// </summary>
	public class StateInputBaseData : StatesCommon.StateInputMeasInfo
	{
		public StateInputBaseData(Measurement measCtrl, MeasuredData measuredData) : 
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
				// Init must run before the labels, since it sets the frame type and reads the data
				// the page shows.
				this.InitPageProperties();
				this.OnNewLanguage();
			}
			else 
			{	// page already exists

				if (this.MeasurementDataPage.Frame1Index != this.measuredData.nBaseNum) 
				{	// base number has been changed
					this.SetPageData();
				}
				else 
				{	// base number hasn't been changed
					this.MeasurementDataPage.FrameName = this.measuredData.strBaseName; 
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
			this.MeasurementDataPage.frameDataType = FrameType.Base;
			this.MeasurementDataPage.ShowFrame1();
			// Number and name are read-only; only the six frame values can be edited.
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
			// The index is set before reading so the controller data belongs to that base. The
			// name is set after reading, so the stored base name is what appears.
			this.MeasurementDataPage.Frame1Index = this.measuredData.nBaseNum;
			this.MeasurementDataPage.GetKRLData();
			this.MeasurementDataPage.FrameName = this.measuredData.strBaseName;
		}		


		/// <summary>
		/// sets new language strings
		/// </summary>
		protected virtual void OnNewLanguage() 
		{
			base.NewLanguage();
			this.MeasurementDataPage.Frame1IndexLabel =	this.measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
			this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.BASE_NAME);
			this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_BASE_NUM_ENTRY);
		}

		private void OnSetFocus() 
		{
			this.MeasurementDataPage.SetFocus();
		}

		protected virtual BelneVel.Measurement.IStates.IStateInterface OnReturn() 
		{
			// All six values must be valid; otherwise the state returns itself and the page stays
			// open.
			if (this.MeasurementDataPage.AreValuesValid(6)) 
			{
				// The edited values go to the new data only; the old frame data stays as it was.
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

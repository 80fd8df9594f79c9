namespace BelneVel.Measurement.Methods.MethodFixedToolExtMach.States
{
	/// <summary>
	/// state input working direction (with 5D or 6D)
	/// </summary>
	public class StateInput5D6DFixedToolExtKin : StatesCommon.StateInput5D6D
	{
		public StateInput5D6DFixedToolExtKin(Measurement measCtrl, MeasuredData measuredData) : 
			base(measCtrl, measuredData)
		{
		}
		
		/// <summary>
		/// initializes the properties of the page
		/// </summary>
		protected override void InitPageProperties() 
		{
			base.InitPageProperties();
			this.Page.ShowFrame2Index();
		}

		/// <summary>
		/// sets the data of the page
		/// </summary>
		protected override void SetPageData()
		{
			this.Page.Frame1Index = this.measuredData.nToolNum;
			// The machine number is shown one lower: machine 2 appears as index 1.
			this.Page.Frame2Index = this.measuredData.nMachineNum-1;
			this.Page.FrameName = this.measuredData.strMachineName;
		}		

		/// <summary>
		/// sets new language strings
		/// </summary>
		protected override void OnNewLanguage() 
		{
			// Runs after the base method so these labels replace the tool labels it set.
			base.OnNewLanguage();
			this.Page.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.MEASUREMENT_TOOL_NUM);
			// The second index is labelled as the external kinematics number.
			this.Page.Frame2IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
			this.Page.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
		}
	}
}

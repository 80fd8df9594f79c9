namespace BelneVel.Measurement.Methods.MethodFixedTool.States
{
	/// <summary>
	/// state input working direction (with 5D or 6D)
	/// </summary>
	public class StateInput5D6DFixedTool : StatesCommon.StateInput5D6D
	{
		public StateInput5D6DFixedTool(Measurement measCtrl, MeasuredData measuredData) : 
			base(measCtrl, measuredData)
		{
		}
		
		/// <summary>
		/// initializes the properties of the page
		/// </summary>
		protected override void InitPageProperties() 
		{
			base.InitPageProperties();
			// Adds a second index field so the fixed tool number shows next to the measurement
			// tool number.
			this.Page.ShowFrame2Index();
		}

		/// <summary>
		/// sets the data of the page
		/// </summary>
		protected override void SetPageData()
		{
			// Replaces the base version entirely: no tool name lookup is made, and the stored base
			// name is shown as it is.
			this.Page.Frame1Index = this.measuredData.nToolNum;
			this.Page.Frame2Index = this.measuredData.nBaseNum;
			this.Page.FrameName = this.measuredData.strBaseName;
		}		

		/// <summary>
		/// sets new language strings
		/// </summary>
		protected override void OnNewLanguage() 
		{
			base.OnNewLanguage();
			// Runs after the base method so these labels replace the tool labels it set.
			this.Page.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.MEASUREMENT_TOOL_NUM);
			this.Page.Frame2IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NUM);
			this.Page.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NAME);
		}
	}
}

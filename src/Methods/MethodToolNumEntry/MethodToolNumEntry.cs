using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolNumEntry
{
	public class MethodToolNumEntry : Method
	{
		#region constructor

		public MethodToolNumEntry(Measurement measCtrl) : base(measCtrl)
		{
			measureData = new MeasuredData(measCtrl, MeasureThing.Tool, 0);

			InitMethod();

			this.HandleSkBar();
		}
	
		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new StateInputTool(measCtrl, measureData),
															   new States.StateInputToolData(measCtrl, measureData),
															   new States.StateSaveDataToolNum(measCtrl, measureData)
														   });
			((State)calibMethodState[0]).ToDoString = LanguageKey.TODO_TOOL_TO_CHANGE;
			((State)calibMethodState[0]).NewLanguage();
		}
		#endregion

		/// <summary>
		/// Returns whatever the shared measureData holds.
		/// </summary>
		public override int GetToolNumber()
		{
			return measureData.nToolNum;
		}
	}
}

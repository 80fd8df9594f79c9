using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodFixedToolNumEntry
{
	/// <summary>
	/// Enters the data for a fixed tool by hand. There are no measure steps, so MeasuredData is
	/// created with 0.
	/// </summary>
	public class MethodFixedToolNumEntry : Method
	{
		#region constructor

		public MethodFixedToolNumEntry(Measurement measCtrl) : base(measCtrl)
		{
			measureData = new MeasuredData(measCtrl, MeasureThing.FixedTool, 0);

			InitMethod();

			this.HandleSkBar();
		}
	
		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new StateInputFixedTool(measCtrl, measureData),
															   new States.StateInputFixedToolData(measCtrl, measureData),
															   new States.StateSaveDataFixedToolNum(measCtrl, measureData)
														   });
			((State)calibMethodState[0]).ToDoString = LanguageKey.TODO_FIXEDTOOL_TO_CHANGE;
			((State)calibMethodState[0]).NewLanguage();
		}
		#endregion

	}
}

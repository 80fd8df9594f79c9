using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolLoad
{
	public class MethodToolLoad : Method
	{
		#region constructor

		private int nToolNumber = 0;

		public MethodToolLoad(Measurement measCtrl, int nToolNum) : base(measCtrl)
		{
			nToolNumber = nToolNum;
			measureData = new MeasuredData(measCtrl, MeasureThing.Tool, 0);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			// For example, 2 yields two states with nToolNum 2, while 0 yields three states. In
			// that case the index 0 used below is StateInputToolForLoad only in this branch.
			if (nToolNumber != 0)
			{
				measureData.nToolNum = nToolNumber;

				RegisterStates(measCtrl, new IStateInterface[] {
																   new States.StateInputToolLoad(measCtrl, measureData),
																   new StatesCommon.StateSaveLoad(measCtrl, measureData)
															   });
			}
			else
			{
				RegisterStates(measCtrl, new IStateInterface[] {
																   new States.StateInputToolForLoad(measCtrl, measureData),
																   new States.StateInputToolLoad(measCtrl, measureData),
																   new StatesCommon.StateSaveLoad(measCtrl, measureData)
															   });
				((State)calibMethodState[0]).ToDoString = LanguageKey.TODO_TOOL_NUM_LOAD;
				((State)calibMethodState[0]).NewLanguage();
			}
		}
		#endregion

	}
}

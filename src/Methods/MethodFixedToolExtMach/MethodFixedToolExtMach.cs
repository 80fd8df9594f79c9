/*
 * Builds the state sequence for a MeasureThing.RemoteTool measurement, choosing between two lists
 * by measCtrl.IsEKOnly. The constructor creates the shared MeasuredData first, registers the
 * states that receive it, then calls HandleSkBar. Both lists end with two
 * StateMeasureFixedToolExtMach steps, numbered 1 and 2, followed by StateSaveDataFixedToolExtMach.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodFixedToolExtMach
{
	public class MethodFixedToolExtMach : Method
	{
		#region constructor

		public MethodFixedToolExtMach(Measurement measCtrl) : base(measCtrl)
		{
			// Created before InitMethod because every state constructor below receives
			// measureData. The third argument, 2, equals the number of measuring steps registered.
			measureData = new MeasuredData(measCtrl, MeasureThing.RemoteTool, 2);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			// The EK-only list has no StateInputFixedTool and uses StateInput5D6DFixedToolExtKin
			// in place of the MethodFixedTool 5D6D state. The early return keeps the general list
			// from also being registered.
			if (measCtrl.IsEKOnly)
			{
				RegisterStates(measCtrl, new IStateInterface[] {
																	   new StateInputRefMachine(measCtrl, measureData),
																	   new StateInputRefTool(measCtrl, measureData),
																	   new States.StateInput5D6DFixedToolExtKin(measCtrl, measureData),
																	   new States.StateMeasureFixedToolExtMach(measCtrl, measureData, 1),
																	   new States.StateMeasureFixedToolExtMach(measCtrl, measureData, 2),
																	   new States.StateSaveDataFixedToolExtMach(measCtrl, measureData)
															   });
				((State)calibMethodState[1]).ToDoString = LanguageKey.TODO_LOCALMSR_TOOL_NUM;
				return;
			}

			RegisterStates(measCtrl, new IStateInterface[] {
															   new StateInputFixedTool(measCtrl, measureData),
															   new StateInputRefMachine(measCtrl, measureData),
															   new StateInputRefTool(measCtrl, measureData),
															   new Methods.MethodFixedTool.States.StateInput5D6DFixedTool(measCtrl, measureData),
															   new States.StateMeasureFixedToolExtMach(measCtrl, measureData, 1),
															   new States.StateMeasureFixedToolExtMach(measCtrl, measureData, 2),
															   new States.StateSaveDataFixedToolExtMach(measCtrl, measureData)
														   });
			((State)calibMethodState[0]).ToDoString = LanguageKey.TODO_REMOTETOOL_NUM;
			((State)calibMethodState[0]).NewLanguage();
			((State)calibMethodState[2]).ToDoString = LanguageKey.TODO_LOCALMSR_TOOL_NUM;
		}

		#endregion

	}
}

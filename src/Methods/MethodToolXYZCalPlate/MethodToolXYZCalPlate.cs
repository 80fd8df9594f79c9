/*
 * Registers StateInputTool, StateInputQuickChangePlateDim, two StateMeasureXYZCalPlate steps
 * numbered 1 and 2, then StateSaveDataToolXYZCalPlate for MeasureThing.Tool. measureData is
 * created first and passed to every state. GetToolNumber reads measureData.nToolNum.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolXYZCalPlate
{
	public class MethodToolXYZCalPlate : Method
	{
		#region constructor

		public MethodToolXYZCalPlate(Measurement measCtrl) : base(measCtrl)
		{
			// The third argument, 2, equals the two StateMeasureXYZCalPlate steps.
			measureData = new MeasuredData(measCtrl, MeasureThing.Tool, 2);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new StateInputTool(measCtrl, measureData),
															   new States.StateInputQuickChangePlateDim(measCtrl, measureData),
															   new States.StateMeasureXYZCalPlate(measCtrl, measureData, 1),
															   new States.StateMeasureXYZCalPlate(measCtrl, measureData, 2),
															   new States.StateSaveDataToolXYZCalPlate(measCtrl, measureData)
														   });
		}

		#endregion

		public override int GetToolNumber()
		{
			return measureData.nToolNum;
		}
	}
}

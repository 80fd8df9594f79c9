/*
 * Registers StateInputTool, StateInputRefToolDim, two StateMeasureXYZRef steps numbered 1 and 2,
 * then StateSaveDataToolXYZRef for MeasureThing.Tool. measureData exists before any state is
 * built, and GetToolNumber returns measureData.nToolNum.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolXYZRef
{
	public class MethodToolXYZRef : Method
	{
		#region constructor

		public MethodToolXYZRef(Measurement measCtrl) : base(measCtrl)
		{
			// The third argument, 2, equals the two StateMeasureXYZRef steps registered.
			measureData = new MeasuredData(measCtrl, MeasureThing.Tool, 2);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new StateInputTool(measCtrl, measureData),
															   new StateInputRefToolDim(measCtrl, measureData),
															   new States.StateMeasureXYZRef(measCtrl, measureData, 1),
															   new States.StateMeasureXYZRef(measCtrl, measureData, 2),
															   new States.StateSaveDataToolXYZRef(measCtrl, measureData)
														   });
		}
		#endregion

		public override int GetToolNumber()
		{
			return measureData.nToolNum;
		}
	}
}

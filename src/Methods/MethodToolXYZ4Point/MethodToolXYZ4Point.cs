/*
 * Sets up a MeasureThing.Tool sequence: StateInputTool, four StateMeasureXYZ4P steps numbered 1 to
 * 4, then StateSaveDataToolXYZ4P. measureData is built before the states so they all receive it.
 * Move-to-point is forwarded to the current state, and GetToolNumber reads measureData.nToolNum.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolXYZ4Point
{
	public class MethodToolXYZ4Point : Method
	{
		#region constructor

		public MethodToolXYZ4Point(Measurement measCtrl) : base(measCtrl)
		{
			// The third argument, 4, equals the number of StateMeasureXYZ4P steps.
			measureData = new MeasuredData(measCtrl, MeasureThing.Tool, 4);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new StateInputTool(measCtrl, measureData),
															   new States.StateMeasureXYZ4P(measCtrl, measureData, 1),
															   new States.StateMeasureXYZ4P(measCtrl, measureData, 2),
															   new States.StateMeasureXYZ4P(measCtrl, measureData, 3),
															   new States.StateMeasureXYZ4P(measCtrl, measureData, 4),
															   new States.StateSaveDataToolXYZ4P(measCtrl, measureData)
														   });
		}
		#endregion

		/// <summary>
		/// Delegates to GetCurrentState() with no checks here.
		/// </summary>
		public override void OnMoveToPoint()
		{
			this.GetCurrentState().MoveToPoint();
		}

		public override int GetToolNumber()
		{
			return measureData.nToolNum;
		}
	}
}

/*
 * Sets up a MeasureThing.Workpiece sequence: StateInputWorkpiece, StateInputRefFixedTool, three
 * StateMeasureWorkpieceDirect steps numbered 1 to 3, then StateSaveDataWorkpieceDirect.
 * measureData is built before the states receive it, and HandleSkBar is called last.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodWorkpieceDirect
{
	public class MethodWorkpieceDirect : Method
	{
		#region constructor

		public MethodWorkpieceDirect(Measurement measCtrl) : base(measCtrl)
		{
			// The third argument, 3, equals the number of StateMeasureWorkpieceDirect steps.
			measureData = new MeasuredData(measCtrl, MeasureThing.Workpiece, 3);

			InitMethod();
	
			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new StateInputWorkpiece(measCtrl, measureData),
															   new StateInputRefFixedTool(measCtrl, measureData),
															   new States.StateMeasureWorkpieceDirect(measCtrl, measureData, 1),
															   new States.StateMeasureWorkpieceDirect(measCtrl, measureData, 2),
															   new States.StateMeasureWorkpieceDirect(measCtrl, measureData, 3),
															   new States.StateSaveDataWorkpieceDirect(measCtrl, measureData)
														   });
		}
		#endregion

		/// <summary>
		/// Returns measureData.nToolNum. This class never sets it itself.
		/// </summary>
		public override int GetToolNumber()
		{
			return measureData.nToolNum;
		}
	}
}

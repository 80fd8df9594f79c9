/*
 * Wraps a single StateMeasPoints state around a MeasuredData of the caller-chosen MeasureThing,
 * with third argument 0. The data is created before registration so the state receives it, and
 * HandleSkBar follows.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodMeasPoints
{
	public class MethodMeasPoints : Method
	{
		#region constructor

		public MethodMeasPoints(Measurement measCtrl, MeasureThing type) : base(measCtrl)
		{
			measureData = new MeasuredData(measCtrl, type, 0);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new States.StateMeasPoints(measCtrl, measureData)
														   });
		}
		#endregion

	}
}

/*
 * Registers three states for MeasureThing.AxisLoad: StateInputAxisForLoad, StateInputSuppLoad,
 * then the shared StatesCommon.StateSaveLoad. measureData is built before InitMethod so all three
 * receive it, and HandleSkBar is called last.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodSuppLoad
{
	public class MethodSuppLoad : Method
	{
		#region constructor

		public MethodSuppLoad(Measurement measCtrl) : base(measCtrl)
		{
			measureData = new MeasuredData(measCtrl, MeasureThing.AxisLoad, 0);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new States.StateInputAxisForLoad(measCtrl, measureData),
															   new States.StateInputSuppLoad(measCtrl, measureData),
															   new StatesCommon.StateSaveLoad(measCtrl, measureData)
														   });
		}
		#endregion

	}
}

/*
 * Registers one StateNotSupported state and passes it null for the measured data. measureData is
 * not assigned in this class, and HandleSkBar is called after registration.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodNotSupported
{
	public class MethodNotSupported : Method
	{
		#region constructor

		public MethodNotSupported(Measurement measCtrl) : base(measCtrl)
		{
			InitMethod();

			this.HandleSkBar();
		}
	
		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new States.StateNotSupported(measCtrl, null)
														   });
		}
		#endregion
	}
}

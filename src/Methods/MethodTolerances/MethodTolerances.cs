/*
 * Runs one StateTolerances state over a MeasuredData for MeasureThing.None, with third argument 0.
 * Finish is delegated to that state's Return().
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodTolerances
{
	public class MethodTolerances : Method
	{
		#region constructor

		public MethodTolerances(Measurement measCtrl) : base(measCtrl)
		{
			measureData = new MeasuredData(measCtrl, MeasureThing.None, 0);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new States.StateTolerances(measCtrl, measureData),
														   });
		}

		#endregion

		/// <summary>
		/// HandleSkBar runs after Return() in either case. True is returned only when Return()
		/// yields null, otherwise false.
		/// </summary>
		public override bool OnFinish()
		{
			IStateInterface result = null;
			result = calibMethodState[(int)nCurrentState].Return();

			this.HandleSkBar();

			if (result == null)
			{
				return true;
			}

			return false;
		}
	}
}

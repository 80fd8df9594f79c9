/*
 * Registers StateInputTrackDir, StateInputLinearTrackData and StateSaveDataLinearTrackNum for
 * MeasureThing.Machine, with no measuring step. The third MeasuredData argument is 0. Finishing is
 * delegated to the current state's Return().
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodLinearTrackNumEntry
{
	public class MethodLinearTrackNumEntry : Method
	{
		#region constructor

		public MethodLinearTrackNumEntry(Measurement measCtrl) : base(measCtrl)
		{
			measureData = new MeasuredData(measCtrl, MeasureThing.Machine, 0);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new StateInputTrackDir(measCtrl, measureData),
															   new States.StateInputLinearTrackData(measCtrl, measureData),
															   new States.StateSaveDataLinearTrackNum(measCtrl, measureData)
														   });
		}
		#endregion

		/// <summary>
		/// HandleSkBar runs after Return() whatever it gives. The result is true only when Return()
		/// yielded null.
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

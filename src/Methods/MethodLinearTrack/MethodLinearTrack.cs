/*
 * Sets up a MeasureThing.Machine sequence: StateInputRefTool and StateInputTrackDir, then three
 * StateMeasureLinearTrack steps numbered 1 to 3, then StateSaveDataLinearTrack. measureData is
 * created first and handed to every state, and HandleSkBar runs after registration.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodLinearTrack
{
	public class MethodLinearTrack : Method
	{
		#region constructor

		public MethodLinearTrack(Measurement measCtrl) : base(measCtrl)
		{
			// The third argument, 3, equals the number of StateMeasureLinearTrack steps registered
			// below.
			measureData = new MeasuredData(measCtrl, MeasureThing.Machine, 3);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new StateInputRefTool(measCtrl, measureData),
															   new StateInputTrackDir(measCtrl, measureData),
															   new States.StateMeasureLinearTrack(measCtrl, measureData, 1),
															   new States.StateMeasureLinearTrack(measCtrl, measureData, 2),
															   new States.StateMeasureLinearTrack(measCtrl, measureData, 3),
															   new States.StateSaveDataLinearTrack(measCtrl, measureData)
														   });
		}
		#endregion

		/// <summary>
		/// Calls Return() on the current state and then HandleSkBar. It reports true only when
		/// Return() gave null, and false for any non-null state.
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

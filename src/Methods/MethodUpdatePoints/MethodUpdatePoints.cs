/*
 * Runs one StateUpdatePoints state over a MeasuredData handed in by the caller rather than a new
 * one. Cancel is routed through the state's CancelSpecial() before the base cancel.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodUpdatePoints
{
	public class MethodUpdatePoints : Method
	{
		#region constructor

		public MethodUpdatePoints(Measurement measCtrl, MeasuredData measData) : base(measCtrl)
		{
			// Must be assigned before InitMethod, since StateUpdatePoints is constructed with
			// measureData.
			measureData = measData;

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new States.StateUpdatePoints(measCtrl, measureData)
														   });
		}
		#endregion

		/// <summary>
		/// The base OnCancel runs only when CancelSpecial() returned null, because &amp;&amp;
		/// short-circuits. A non-null result returns false after HandleSkBar.
		/// </summary>
		public override bool OnCancel()
		{
			IStateInterface result = null;
			result = calibMethodState[(int)nCurrentState].CancelSpecial();
			this.HandleSkBar();
			return (result == null && base.OnCancel());
		}
	}
}

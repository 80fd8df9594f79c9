/*
 * Registers one state for MeasureThing.Tool: StateSetCurrentToolVW when measCtrl.IsCustomerVW() is
 * true, StateSetCurrentTool otherwise. The IPO TCP and IPO base commands are forwarded to the
 * current state. Finish returns true when that state's Return() is null.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodSetCurrentTool
{
	public class MethodSetCurrentTool : Method
	{
		#region constructor

		public MethodSetCurrentTool(Measurement measCtrl) : base(measCtrl)
		{
			measureData = new MeasuredData(measCtrl, MeasureThing.Tool, 0);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			if (measCtrl.IsCustomerVW())
			{
				RegisterStates(measCtrl, new IStateInterface[] {
																   new States.StateSetCurrentToolVW(measCtrl, measureData)
															   });
			}
			else
			{
				RegisterStates(measCtrl, new IStateInterface[] {
																   new States.StateSetCurrentTool(measCtrl, measureData)
															   });
			}
		}
		#endregion

		/// <summary>
		/// Return() is taken from the current state before HandleSkBar. A null result gives true,
		/// anything else false.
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

		/// <summary>
		/// Forwards to whichever of the two registered states is current. No check is made here.
		/// </summary>
		public override void OnSetIPOTCP()
		{
			GetCurrentState().SetIPOTCP();
		}

		public override void OnSetIPOBase()
		{
			GetCurrentState().SetIPOBase();
		}

		/// <summary>
		/// These three overrides have empty bodies, so back, continue and measure calls on this
		/// method do nothing instead of running the base Method behavior.
		/// </summary>
		public override void OnBack()
		{
		}

		public override void OnContinue()
		{
		}

		public override void OnMeasure()
		{
		}
	}
}

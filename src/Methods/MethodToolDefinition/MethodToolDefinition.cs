/*
 * Registers one StateToolDefinition state over a MeasuredData of the caller-chosen MeasureThing.
 * Finish and cancel both go through the current state first: finish via Return(), cancel via
 * CancelSpecial() before the base cancel.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement.Methods.MethodToolDefinition
{
	public class MethodToolDefinition : Method
	{
		#region constructor

		public MethodToolDefinition(Measurement measCtrl, MeasureThing type) : base(measCtrl)
		{
			measureData = new MeasuredData(measCtrl, type, 0);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] {
															   new States.StateToolDefinition(measCtrl, measureData)
														   });
		}
		#endregion

		/// <summary>
		/// HandleSkBar runs whatever Return() gives. True only for a null result.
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
		/// CancelSpecial on the current state runs first. Because of &amp;&amp;, base.OnCancel is
		/// called only when it returned null; otherwise false comes back without the base cancel.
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

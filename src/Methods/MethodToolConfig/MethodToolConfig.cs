/*
 * Registers a single StateToolConfig state over a MeasuredData for MeasureThing.None. The Enter
 * key is marked as ignored, and finish is delegated to the state's Return().
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement.Methods.MethodToolConfig
{
	public class MethodToolConfig : Method
	{
		#region constructor

		public MethodToolConfig(Measurement measCtrl) : base(measCtrl)
		{
			measureData = new MeasuredData(measCtrl, MeasureThing.None, 0);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			RegisterStates(measCtrl, new IStateInterface[] { new States.StateToolConfig(measCtrl, measureData) });
		}
		#endregion

		/// <summary>
		/// Always true for this method.
		/// </summary>
		public override bool ignoreEnterKey()
		{
			return true;
		}

		/// <summary>
		/// True only when the current state's Return() yields null. HandleSkBar runs first.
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

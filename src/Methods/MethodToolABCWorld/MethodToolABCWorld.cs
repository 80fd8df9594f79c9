/*
 * Registers a MeasureThing.Tool sequence of StateInput5D6D, one StateMeasureABCWorld step and
 * StateSaveDataToolABCWorld. A nonzero constructor tool number is copied into measureData.nToolNum
 * and StateInputTool is omitted; zero places StateInputTool first. GetToolNumber reads the number
 * back from measureData.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolABCWorld
{
	public class MethodToolABCWorld : Method
	{
		#region constructor

		private int nToolNumber = 0;

		public MethodToolABCWorld(Measurement measCtrl, int nToolNum) : base(measCtrl)
		{
			nToolNumber = nToolNum;
			// The third argument, 1, equals the single StateMeasureABCWorld step.
			measureData = new MeasuredData(measCtrl, MeasureThing.Tool, 1);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			// For example, 4 yields three states with nToolNum 4, while 0 yields four states
			// starting with StateInputTool.
			if (nToolNumber != 0)
			{
				measureData.nToolNum = nToolNumber;

				RegisterStates(measCtrl, new IStateInterface[] {
																   new StateInput5D6D(measCtrl, measureData),
																   new States.StateMeasureABCWorld(measCtrl, measureData),
																   new States.StateSaveDataToolABCWorld(measCtrl, measureData)
															   });
			}
			else
			{
				RegisterStates(measCtrl, new IStateInterface[] {
																   new StateInputTool(measCtrl, measureData),
																   new StateInput5D6D(measCtrl, measureData),
																   new States.StateMeasureABCWorld(measCtrl, measureData),
																   new States.StateSaveDataToolABCWorld(measCtrl, measureData)
															   });
			}
		}
		#endregion
		/// <summary>
		/// Returns measureData.nToolNum rather than the constructor field.
		/// </summary>
		public override int GetToolNumber()
		{
			return measureData.nToolNum;
		}
	}
}

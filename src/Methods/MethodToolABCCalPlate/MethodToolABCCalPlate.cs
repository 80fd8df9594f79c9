/*
 * Registers a MeasureThing.Tool sequence with one StateMeasureABCCalPlate step and
 * StateSaveDataToolABCCalPlate. A nonzero tool number from the constructor is stored in
 * measureData.nToolNum and StateInputTool is skipped; zero adds StateInputTool in front.
 * GetToolNumber returns measureData.nToolNum.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolABCCalPlate
{
	public class MethodToolABCCalPlate : Method
	{
		#region constructor

		private int nToolNumber = 0;

		public MethodToolABCCalPlate(Measurement measCtrl, int nToolNum) : base(measCtrl)
		{
			nToolNumber = nToolNum;
			// The third argument, 1, equals the single measuring step registered.
			measureData = new MeasuredData(measCtrl, MeasureThing.Tool, 1);

			InitMethod();

			this.HandleSkBar();
		}
	
		private void InitMethod()
		{
			// For example, passing 3 gives nToolNum 3 and a two-state list. Passing 0 leaves
			// nToolNum as MeasuredData set it and gives three states.
			if (nToolNumber != 0)
			{
				measureData.nToolNum = nToolNumber;

				RegisterStates(measCtrl, new IStateInterface[] {
																   new States.StateMeasureABCCalPlate(measCtrl, measureData),
																   new States.StateSaveDataToolABCCalPlate(measCtrl, measureData)
															   });
			}
			else
			{
				RegisterStates(measCtrl, new IStateInterface[] {
																   new StateInputTool(measCtrl, measureData),
																   new States.StateMeasureABCCalPlate(measCtrl, measureData),
																   new States.StateSaveDataToolABCCalPlate(measCtrl, measureData)
															   });
			}
		}
		#endregion

		/// <summary>
		/// Reads measureData, not nToolNumber, so it reflects the value the states hold.
		/// </summary>
		public override int GetToolNumber()
		{
			return measureData.nToolNum;
		}
	}
}

/*
 * Sets up a MeasureThing.Tool sequence of three StateMeasureABC2P steps, numbered 1 to 3, plus
 * StateSaveDataToolABC2P. A nonzero tool number from the caller is written into
 * measureData.nToolNum and StateInputTool is left out; zero puts StateInputTool first.
 * Move-to-point is forwarded to the current state, and GetToolNumber reads nToolNum back.
 */
using System.Windows.Forms;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolABC2P
{
	public class MethodToolABC2P : Method
	{
		#region constructor

		/// <summary>
		/// Caller-supplied tool number. InitMethod only checks whether it is zero.
		/// </summary>
		private int nToolNumber = 0;

		public MethodToolABC2P(Measurement measCtrl, int nToolNum) : base(measCtrl)
		{
			nToolNumber = nToolNum;
			// The third argument, 3, equals the number of StateMeasureABC2P steps.
			measureData = new MeasuredData(measCtrl, MeasureThing.Tool, 3);

			InitMethod();

			this.HandleSkBar();
		}

		private void InitMethod()
		{
			// For example, new MethodToolABC2P(ctrl, 7) sets nToolNum to 7 and registers four
			// states. Passing 0 registers five, starting with StateInputTool.
			if (nToolNumber != 0)
			{
				measureData.nToolNum = nToolNumber;

				RegisterStates(measCtrl, new IStateInterface[] {
																   new States.StateMeasureABC2P(measCtrl, measureData, 1),
																   new States.StateMeasureABC2P(measCtrl, measureData, 2),
																   new States.StateMeasureABC2P(measCtrl, measureData, 3),
																   new States.StateSaveDataToolABC2P(measCtrl, measureData)
															   });
			}
			else
			{
				RegisterStates(measCtrl, new IStateInterface[] {
																   new StateInputTool(measCtrl, measureData),
																   new States.StateMeasureABC2P(measCtrl, measureData, 1),
																   new States.StateMeasureABC2P(measCtrl, measureData, 2),
																   new States.StateMeasureABC2P(measCtrl, measureData, 3),
																   new States.StateSaveDataToolABC2P(measCtrl, measureData)
															   });
			}
		}
		#endregion

		public override void OnMoveToPoint()
		{
			this.GetCurrentState().MoveToPoint();
		}

		/// <summary>
		/// Holds the constructor's nonzero number; after a zero argument it returns whatever
		/// measureData's nToolNum then holds.
		/// </summary>
		public override int GetToolNumber()
		{
			return measureData.nToolNum;
		}
	}
}

/*
 * Builds the indirect workpiece measurement method by creating one MeasuredData for four points
 * and passing it to every state it registers. The states are registered in this order: workpiece
 * input, reference fixed tool input, measurements 1 to 4, then saving.
 */
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.Methods.MethodWorkpieceIndirect.States;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodWorkpieceIndirect
{
    /// <summary>
    /// Workpiece measuring method
    /// </summary>
	public class MethodWorkpieceIndirect : Method
    {
        public MethodWorkpieceIndirect(Measurement measCtrl) : base(measCtrl)
        {
            // Must be created before InitMethod, because each state constructor receives this
            // instance. The 4 equals the number of measure states registered there.
            measureData = new MeasuredData(measCtrl, MeasureThing.Workpiece, 4);
            InitMethod();
            HandleSkBar();
        }

        /// <summary>
        /// Registers the states for this method
        /// </summary>
        private void InitMethod()
        {
            RegisterStates(
                measCtrl,
                new StateInputWorkpiece(measCtrl, measureData),
                new StateInputRefFixedTool(measCtrl, measureData),
                new StateMeasureWorkpieceIndirect(measCtrl, measureData, 1),
                new StateMeasureWorkpieceIndirect(measCtrl, measureData, 2),
                new StateMeasureWorkpieceIndirect(measCtrl, measureData, 3),
                new StateMeasureWorkpieceIndirect(measCtrl, measureData, 4),
                new StateSaveDataWorkpieceIndirect(measCtrl, measureData)
                );
        }

        public override int GetToolNumber()
        {
            // Read from the shared measured data, so it returns whatever tool number the states
            // have stored there.
            return this.measureData.nToolNum;
        }
    }
}

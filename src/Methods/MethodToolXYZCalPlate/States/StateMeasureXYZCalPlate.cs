/*
 * Calibration-plate variant of the reference-point tool measurement. It inherits the whole show,
 * measure and calculation flow of StateMeasureXYZRef and replaces only the instruction texts.
 */
using CalcMeasurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.Methods.MethodToolXYZRef.States;

namespace BelneVel.Measurement.Methods.MethodToolXYZCalPlate.States
{
    public class StateMeasureXYZCalPlate : StateMeasureXYZRef
    {
        #region public methods

        /// <summary>
        /// Defines the argument for the constructor.
        /// </summary>
        /// <param name="measCtrl">handle to  Measurement Controller  object</param>
        /// <param name="measuredData">measured data values</param>
        /// <param name="nPointStep">calculation step</param>
        public StateMeasureXYZCalPlate(Measurement measCtrl, MeasuredData measuredData, int nPointStep)
            : base(measCtrl, measuredData, nPointStep)
        {
        }        

        public override void NewLanguage()
        {
            OnNewLanguage();
        }


        private void OnNewLanguage()
        {
            // base.NewLanguage runs the parent's text setup, which writes the reference-method
            // instruction. The lines below then overwrite the labels and the instruction, so the
            // calibration-plate text wins. Steps before the last get the reference text and the
            // last step gets the tool text.
            base.NewLanguage();
            this.MeasurementDataPage.Frame1IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            this.MeasurementDataPage.FrameNameLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            if (this.nPointStep < this.measuredData.nNumPoints)
            {
                this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_XYZCALPLATE_REF);
            }
            else
            {
                this.MeasurementDataPage.ToDo = this.measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_XYZCALPLATE_TOOL);
            }
        }
        #endregion
    }
}

/*
 * Adapts the reference-tool dimension entry for the quick-change plate by changing only its
 * instruction text. The base class supplies the page, the values and the return handling.
 */
using System.Windows.Forms;
using BelneVel.Measurement.IStates;


namespace BelneVel.Measurement.Methods.MethodToolXYZCalPlate.States
{
    public class StateInputQuickChangePlateDim : StatesCommon.StateInputRefToolDim
    {
        public StateInputQuickChangePlateDim(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// Overridden because the base's first show calls the virtual NewLanguage, so this text is
        /// used from the very first display.
        /// </summary>
        public override void NewLanguage()
        {
            OnNewLanguage();
        }

        private void OnNewLanguage()
        {
            base.NewLanguage();
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_XYZCALPLATE_DIM);
        }
    }
}

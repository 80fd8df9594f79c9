
/*
 * Measurement state for the ABC calibration plate that keeps the inherited world-measurement
 * behaviour and only swaps the data page's labels and to-do text for tool-specific strings.
 */
namespace BelneVel.Measurement.Methods.MethodToolABCCalPlate.States
{
    public class StateMeasureABCCalPlate : BelneVel.Measurement.Methods.MethodToolABCWorld.States.StateMeasureABCWorld
    {
        #region Konstruktoren

        public StateMeasureABCCalPlate(Measurement measCtrl, MeasuredData measuredData) : base(measCtrl, measuredData)
        {
        }

        #endregion

        public override void NewLanguage()
        {
            OnNewLanguage();
        }

        void OnNewLanguage()
        {
            // The base labels are set first, so the three assignments below are the values left on
            // the page.
            base.NewLanguage();

            MeasurementDataPage.Frame1IndexLabel  = measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            MeasurementDataPage.FrameNameLabel    = measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            MeasurementDataPage.ToDo              = measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_ABCCALPLATE_POS);
        }
    }
}

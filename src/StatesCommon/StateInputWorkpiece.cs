/*
 * Reuses the tool-input state for workpieces. It keeps the base behaviour and replaces the
 * maximum-error message key, labels and to-do text with workpiece wording.
 */
using BelneVel.Measurement.Pages;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement.StatesCommon
{
    /// <summary>
    /// Summary description for StateInputWorkpiece.
    /// </summary>
    public class StateInputWorkpiece : StateInputTool
    {
        #region Constructors

        public StateInputWorkpiece(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        { }

        #endregion

        #region Overrides

        protected override void OnNewLanguage()
        {
            // The base runs first, so the workpiece values below overwrite the labels the tool
            // state set.
            base.OnNewLanguage();

            MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.WORKPIECE_NUM;

            //Labels
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.WORKPIECE_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.WORKPIECE_NAME);

            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_WORKPIECE_NUM);
        }
        #endregion
    }
}

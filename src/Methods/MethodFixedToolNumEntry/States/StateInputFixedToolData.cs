/*
 * Reuses the inherited data-entry state for fixed tools and only changes its wording: after the
 * base language update it sets fixed-tool strings for the index label, the name label and the
 * instruction text.
 */
using System.Windows.Forms;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement.Methods.MethodFixedToolNumEntry.States
{
    public class StateInputFixedToolData : MethodBaseNumEntry.States.StateInputBaseData
    {
        public StateInputFixedToolData(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// The base runs first, so these three assignments replace whatever it set for the same
        /// properties, and every other page text stays as the base left it.
        /// </summary>
        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NAME);
            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_FIXEDTOOL_NUM_ENTRY);
        }
    }
}

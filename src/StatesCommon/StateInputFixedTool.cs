/*
 * Adapts the base input state for fixed tools. It adds a parameter-key caption when the page is
 * set up, and on each language change it sets fixed-tool labels, the error-message key and an
 * instruction that a preset strToDo can replace.
 */
using System.Windows.Forms;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement.StatesCommon
{
    public class StateInputFixedTool : StateInputBase
    {
        public StateInputFixedTool(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// The parameter-key caption is set only during page setup, after the base setup.
        /// OnNewLanguage does not update it.
        /// </summary>
        protected override void InitPageProperties()
        {
            base.InitPageProperties();
            MeasurementDataPage.ParamKeyLabel = measCtrl.GetLanguageString(LanguageKey.PK_T);
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.FIXEDTOOL_NUM;
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NAME);
            // A non-null strToDo takes precedence, so a caller can set its own instruction.
            // Otherwise the default fixed-tool instruction is shown.
            if (strToDo != null)
            {
                MeasurementDataPage.ToDo = measCtrl.GetLanguageString(strToDo);
            }
            else
            {
                MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_FIXEDTOOL_NUM);
            }
        }
    }
}

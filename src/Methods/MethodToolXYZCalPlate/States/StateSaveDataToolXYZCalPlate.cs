/*
 * Reuses the tool-XYZ reference save state for the calibration-plate method. Page layout and
 * labels are inherited unchanged. Only the action hint, the softkey bar and the keys used for
 * storing and logging are replaced.
 */
using System;
using BelneVel.Measurement.Methods.MethodToolXYZRef.States;
using SK_CALLBACK = System.EventHandler;

namespace BelneVel.Measurement.Methods.MethodToolXYZCalPlate.States
{
    public class StateSaveDataToolXYZCalPlate : StateSaveDataToolXYZRef
    {
        public StateSaveDataToolXYZCalPlate(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// Overrides the virtual hint builder of the base class: two labels joined by ", " in one
        /// element, where the base uses three.
        /// </summary>
        protected override string[] GetActionsString()
        {
            return new string[] { 
              this.measCtrl.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_ToolABCCalPlate) 
                    + ", "
                    + this.measCtrl.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_ToolLoad) };
        }

        /// <summary>
        /// Selects a softkey bar for this state in place of the base class default.
        /// </summary>
        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_CALPLATEORI_LOAD_PTS_BACK_SAVE_CANCEL;
        }

        protected override bool SaveData()
        {
            bool bMeasuredOK = false;

            // Uses the same save sequence as the reference method, but stores the points and log
            // under TOOL_XYZ_CALPLATE.
            bMeasuredOK = this.measuredData.SaveTool(this.measuredData.GetLocNewDataInString(), "#BASE");
            if (bMeasuredOK)
            {
                this.measuredData.SaveRefPt();
                this.measuredData.SaveMeasuredPointsTool(LanguageKey.TOOL_XYZ_CALPLATE, 1);
                this.measuredData.LogDataToolXYZRef(LanguageKey.TOOL_XYZ_CALPLATE);
                this.measuredData.VWSetCurToolBase(this.measuredData.nToolNum);
            }

            return bMeasuredOK;
        }
    }
}

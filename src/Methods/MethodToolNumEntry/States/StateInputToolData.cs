/*
 * Drives the page where six values are entered for a known tool number. The tool number and name
 * are shown read-only and the six values are editable. On repeat displays the page is reloaded
 * only when the tool number has changed. Return writes the six page values into
 * measuredData.dNewData once the page validates them. SetPageData and OnReturn are virtual, so a
 * derived state can change how the page is filled or how its values are taken over.
 */
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolNumEntry.States
{
    /// <summary>
    /// StateInputToolData.
    /// </summary>
    /// <remarks>
	/// History:
	/// <list type="table">
	///		<listheader>
	///			<term>Date</term>	
	///			<description>Description</description>
	///		</listheader>
	///		<item>
	///			<term>2010-08-16</term>
	///			<description>New</description>
	///		</item>
    /// </list>
    /// </remarks>
    public class StateInputToolData : StateInputMeasInfo
    {
        #region Constructors

        public StateInputToolData(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        { }

        #endregion

        #region Public-API

        public override void ShowPage()
        {
            OnShowPage();
        }

        public override void NewLanguage()
        {
           OnNewLanguage();
        }

        public override void SetFocus()
        {
            OnSetFocus();
        }

        public override IStateInterface Return()
        {
            return OnReturn();
        }
        #endregion

        #region Private-API

        private void OnShowPage()
        {
            // On first display base.ShowPage creates the page before it is configured. Later
            // displays only make the existing page visible.
            if (MeasurementDataPage == null)
            {
                base.ShowPage();

                InitPageProperties();

                OnNewLanguage();
            }
            else
            {
                // An unchanged tool number keeps the entered values and refreshes only the name.
                if (MeasurementDataPage.Frame1Index != measuredData.nToolNum)
                    SetPageData();
                else
                    MeasurementDataPage.FrameName = measuredData.strToolName;

                MeasurementDataPage.Visible = true;
            }

            OnSetFocus();

            measCtrl.EnableSkContinue(true);
        }

        private void InitPageProperties()
        {
            // The frame type is set before ShowFrame1 and the read-only flags, and before
            // SetPageData reads data.
            MeasurementDataPage.frameDataType = FrameType.Tool;
            MeasurementDataPage.ShowFrame1();

            //Read only fields
            MeasurementDataPage.Frame1IndexIsReadOnly = true;
            MeasurementDataPage.NameIsReadOnly = true;
            //Read/write fields
            MeasurementDataPage.Show6ValuesReadWrite();

            SetPageData();
        }

        /// <summary>
        /// Set page data
        /// </summary>
        protected virtual void SetPageData()
        {
            // FrameName is written after GetKRLData, so the page ends up showing the name from
            // measuredData.
            MeasurementDataPage.Frame1Index = measuredData.nToolNum;
            MeasurementDataPage.GetKRLData();
            MeasurementDataPage.FrameName = measuredData.strToolName;
        }

        /// <summary>
        /// Set page language
        /// </summary>
        private void OnNewLanguage()
        {
            base.NewLanguage();

            // The tool-number key is handed to the page as the key for its maximum-error message.
            MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.TOOL_NUM;

            //Labels
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);

            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_NUM_ENTRY);
        }

        private void OnSetFocus()
        {
            MeasurementDataPage.SetFocus();
        }
        protected virtual IStateInterface OnReturn()
        {            
            // Six values must validate. FrameVal1..6 are then narrowed to float into
            // dNewData[0..5]. On failure dNewData is untouched and this state is returned.
            if (MeasurementDataPage.AreValuesValid(6))
            {
                measuredData.dNewData[0] = (float)MeasurementDataPage.FrameVal1;
                measuredData.dNewData[1] = (float)MeasurementDataPage.FrameVal2;
                measuredData.dNewData[2] = (float)MeasurementDataPage.FrameVal3;
                measuredData.dNewData[3] = (float)MeasurementDataPage.FrameVal4;
                measuredData.dNewData[4] = (float)MeasurementDataPage.FrameVal5;
                measuredData.dNewData[5] = (float)MeasurementDataPage.FrameVal6;

                return null;
            }

            return this;
        }


        #endregion
    }  
}

/*
 * Holds tool selection states and a reference-tool dimension entry that share the measuring page.
 * StateInputTool sizes the window and preselects the active tool ($ACT_TOOL, at least 1). On
 * return it stores the tool number, names and six frame values. StateInputMeasTool makes the name
 * read-only and stores only the number and names. StateInputRefToolDim edits the REF_TOOL X/Y/Z
 * values, records whether they changed since the last entry, and writes them back to the
 * controller. In all of them Return gives null to accept and this to stay.
 */
using System;
using System.Windows.Forms;
using BelneVel.Measurement.IStates;
using System.Drawing;
using CalcMeasurement;

namespace BelneVel.Measurement.StatesCommon
{
    /// <summary>
    /// Base tool selection. Its setup, text and return steps are virtual so derived states can
    /// replace each step on its own.
    /// </summary>
    public class StateInputTool : StateInputMeasInfo
    {
        public StateInputTool(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }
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

        /// <summary>
        /// The parameter up/down step is handled by the page.
        /// </summary>
        protected override void OnIncParam(bool bPlus)
        {
            MeasurementDataPage.OnIncParam(bPlus);
        }

        private void OnShowPage()
        {
            // The window size is applied on every show, before the first-time page creation.
            measCtrl.SetSize(new Size(240, 328));
            // Only the first show calls InitPageProperties and OnNewLanguage. Later shows keep the
            // page's current entries.
            if (MeasurementDataPage == null)
            {
                base.ShowPage();
                InitPageProperties();
                OnNewLanguage();
            }
            else
            {
                MeasurementDataPage.Visible = true;
            }
            OnSetFocus();
            measCtrl.EnableSkContinue(true);
        }

        protected virtual void InitPageProperties()
        {
            MeasurementDataPage.frameDataType = FrameType.Tool;
            MeasurementDataPage.ShowFrame1();
            MeasurementDataPage.Show6ValuesReadOnly();

            // The active tool is the default. Values below 1 become 1, so an active tool of 0
            // preselects tool 1.
            int iToolNum = Measurement.Robot.KRLVariables["$ACT_TOOL"].ConvertToInt32(true);
            if (iToolNum < 1)
            {
                iToolNum = 1;
            }

            MeasurementDataPage.Frame1Index = iToolNum;
            // Called after the index is set, so the loaded frame belongs to the preselected tool.
            MeasurementDataPage.GetKRLData();
        }

        /// <summary>
        /// A non-null strToDo replaces the default instruction. The error-message key is set to the
        /// tool-number key.
        /// </summary>
        protected virtual void OnNewLanguage()
        {
            base.NewLanguage();
            MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.TOOL_NUM;
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            if (strToDo != null)
            {
                MeasurementDataPage.ToDo = measCtrl.GetLanguageString(strToDo);
            }
            else
            {
                MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_NUM);
            }
        }

        private void OnSetFocus()
        {
            MeasurementDataPage.SetFocus();
        }


        /// <summary>
        /// Accepts only when both the index and the name pass. SavedName keeps the name as it was
        /// before editing.
        /// </summary>
        protected virtual IStateInterface OnReturn()
        {
            if (MeasurementDataPage.IsIndexInputCorrect(true) && MeasurementDataPage.IsNameValid())
            {
                measuredData.nToolNum = MeasurementDataPage.Frame1Index;
                measuredData.strToolName = MeasurementDataPage.FrameName;
                measuredData.strOldToolName = MeasurementDataPage.SavedName;

                // The six double page values are narrowed to float when stored as the old data.
                measuredData.dOldData[0] = (float)MeasurementDataPage.FrameVal1;
                measuredData.dOldData[1] = (float)MeasurementDataPage.FrameVal2;
                measuredData.dOldData[2] = (float)MeasurementDataPage.FrameVal3;
                measuredData.dOldData[3] = (float)MeasurementDataPage.FrameVal4;
                measuredData.dOldData[4] = (float)MeasurementDataPage.FrameVal5;
                measuredData.dOldData[5] = (float)MeasurementDataPage.FrameVal6;

                return null;
            }

            return this;
        }
    }

    /// <summary>
    /// Tool selection in which the name cannot be edited and the frame values are not carried over
    /// on return.
    /// </summary>
    public class StateInputMeasTool : StateInputTool
    {
        public StateInputMeasTool(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }

        /// <summary>
        /// Set before base.InitPageProperties so the flag is in place when the tool data is loaded.
        /// </summary>
        protected override void InitPageProperties()
        {
            MeasurementDataPage.NameIsReadOnly = true;
            base.InitPageProperties();
        }

        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            MeasurementDataPage.strMaxErrorMsgKey = LanguageKey.TOOL_NAME;
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.MEASUREMENT_TOOL_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            if (strToDo != null)
            {
                MeasurementDataPage.ToDo = measCtrl.GetLanguageString(strToDo);
            }
            else
            {
                MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_MEASURE_TOOL_NUM);
            }
        }

        /// <summary>
        /// Only the index is checked because the name cannot be edited. dOldData is left as it was.
        /// </summary>
        protected override IStateInterface OnReturn()
        {
            if (MeasurementDataPage.IsIndexInputCorrect(true))
            {
                measuredData.nToolNum = MeasurementDataPage.Frame1Index;
                measuredData.strToolName = MeasurementDataPage.FrameName;
                measuredData.strOldToolName = MeasurementDataPage.SavedName;

                return null;
            }

            return this;

        }
    }

    /// <summary>
    /// Edits the X/Y/Z of the reference tool for the tool already selected. Number and name are
    /// shown read-only, and the three values are read from and written to REF_TOOL on the
    /// controller.
    /// </summary>
    public class StateInputRefToolDim : StateInputMeasInfo
    {
        public StateInputRefToolDim(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        {
        }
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

        protected override void OnIncParam(bool bPlus)
        {
            MeasurementDataPage.OnIncParam(bPlus);
        }

        /// <summary>
        /// The first show calls the virtual NewLanguage, not the private OnNewLanguage, so a
        /// derived state's text override is applied at once.
        /// </summary>
        private void OnShowPage()
        {
            if (MeasurementDataPage == null)
            {
                base.ShowPage();
                InitPageProperties();
                NewLanguage();
            }
            else
            {
                MeasurementDataPage.Visible = true;
            }
            OnSetFocus();
            measCtrl.EnableSkContinue(true);
        }

        /// <summary>
        /// Index and name come from the earlier tool selection in measuredData. Only the first
        /// three values are editable.
        /// </summary>
        private void InitPageProperties()
        {
            MeasurementDataPage.Frame1IndexIsReadOnly = true;
            MeasurementDataPage.NameIsReadOnly = true;
            MeasurementDataPage.ShowFrame1();
            MeasurementDataPage.ShowFirst3ValuesReadWrite();

            MeasurementDataPage.Frame1Index = measuredData.nToolNum;
            MeasurementDataPage.FrameName = measuredData.strToolName;

            // The fields start from the controller's current REF_TOOL values, not from
            // measuredData.frRefTool.
            MeasurementDataPage.FrameVal1 = Measurement.Robot.KRLVariables["REF_TOOL.X"].ConvertToDouble(true);
            MeasurementDataPage.FrameVal2 = Measurement.Robot.KRLVariables["REF_TOOL.Y"].ConvertToDouble(true);
            MeasurementDataPage.FrameVal3 = Measurement.Robot.KRLVariables["REF_TOOL.Z"].ConvertToDouble(true);
        }

        private void OnNewLanguage()
        {
            base.NewLanguage();
            MeasurementDataPage.Frame1IndexLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            MeasurementDataPage.FrameNameLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            MeasurementDataPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_XYZREF_DATA);
        }

        private void OnSetFocus()
        {
            MeasurementDataPage.SetFocus();
        }

        /// <summary>
        /// Records whether the reference tool changed, replaces frRefTool and writes it to the
        /// controller. Any failure is reported and keeps the page open.
        /// </summary>
        private IStateInterface OnReturn()
        {
            try
            {
                // The comparison is exact. A null frRefTool, such as on the first entry, or any
                // differing coordinate counts as changed.
                if ((measuredData.frRefTool != null) && (measuredData.frRefTool.dFrValue[0] == MeasurementDataPage.FrameVal1) && (measuredData.frRefTool.dFrValue[1] == MeasurementDataPage.FrameVal2) && (measuredData.frRefTool.dFrValue[2] == MeasurementDataPage.FrameVal3))
                {
                    measuredData.bRefToolChanged = false;
                }
                else
                {
                    measuredData.bRefToolChanged = true;
                }

                // Built with zero orientation, so only the X/Y/Z from the page are carried
                // forward.
                measuredData.frRefTool = new CFrameWrapper(MeasurementDataPage.FrameVal1, MeasurementDataPage.FrameVal2, MeasurementDataPage.FrameVal3, 0, 0, 0);

                // The values written back come from the new frame, so the controller and
                // measuredData hold the same numbers.
                Measurement.Robot.KRLVariables["REF_TOOL.X"].RawValue = measuredData.frRefTool.dFrValue[0];
                Measurement.Robot.KRLVariables["REF_TOOL.Y"].RawValue = measuredData.frRefTool.dFrValue[1];
                Measurement.Robot.KRLVariables["REF_TOOL.Z"].RawValue = measuredData.frRefTool.dFrValue[2];

                return null;
            }
            catch (Exception ex)
            {
                // An error here, including a failed write to the controller, is shown to the user.
                // The page then stays open through the final return.
                MessageHelper.SendInfo(ex);
            }
            return this;
        }


    }
}

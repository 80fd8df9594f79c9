/*
 * Shows the tool and base names for a robot tool chosen by number, extending the base
 * tool-selection page with per-tool data read from the robot controller. The constructor hides the
 * base index and base name fields, loads the ADV_TOOL[], TOOL_TYPE[] and $ET1_NAME[] to
 * $ET6_NAME[] variables into string arrays, and then shows the current tool. Each refresh uses the
 * 1-based ToolIndex to pick one entry from each array. That entry's mode and type decide which of
 * the base, tool or ET names become ToolName and BaseName. Read failures in the loaders and in
 * ShowCurrentData are reported through MessageHelper.SendInfo.
 */
using System;
using System.Windows.Forms;

namespace BelneVel.Measurement.Pages
{
    public class PageSetCurrentToolVW : PageSetCurrentTool
    {
        /// <summary>
        /// Holds one mode string per tool at position ToolIndex - 1. It stays null if the
        /// controller read fails before allocation.
        /// </summary>
        protected string[] strAdvTool;
        protected string[] strToolType;
        protected string[] strETNames;
        
        /// <summary>
        /// The arrays must be loaded before ShowCurrentData, which reads them. Any exception thrown
        /// in this sequence is swallowed without a report.
        /// </summary>
        public PageSetCurrentToolVW(Measurement measCtrl) : base(measCtrl)
        {
            try
            {
                HideBaseIndex();
                HideBaseName();
                GetAdvTool();
                GetToolTypes();
                GetETNames();
                ShowCurrentData();
            }
            catch (Exception)
            {
            }
        }
        
        public string ADVTool
        {
            get
            {
                try
                {
                    if (strAdvTool == null)
                    {
                        return "";
                    }
                    // ToolIndex 0 gives index -1, which throws and returns "" through the catch. A
                    // slot the controller never filled returns null, not "".
                    return strAdvTool[ToolIndex - 1];
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
        
        public string ToolType
        {
            get
            {
                try
                {
                    if (strToolType == null)
                    {
                        return "";
                    }
                    return strToolType[ToolIndex - 1];
                }
                catch (Exception)
                {
                    return "";
                }
            }
        }
        
        protected override void TxtToolIndexOnKeyUp(object sender, KeyEventArgs ka)
        {
            bool isToolIndexInputCorrect;
            
            // 48 to 57 are the top-row digit keys and 96 to 105 are the keypad digits. The flag
            // tells IsToolIndexInputCorrect whether a digit was typed.
            if (ka.KeyValue >= 48 && ka.KeyValue <= 57 || ka.KeyValue >= 96 && ka.KeyValue <= 105)
            {
                isToolIndexInputCorrect = IsToolIndexInputCorrect(true);
            }
            else
            {
                isToolIndexInputCorrect = IsToolIndexInputCorrect(false);
            }
            if (txtToolIndex.Text != "")
            {
                if (isToolIndexInputCorrect)
                {
                    ShowCurrentData();
                    return;
                }
            }
            // Reached when the text box is empty or the input is rejected. It clears the tool
            // display and sets the tool parameter key to an empty value.
            lblToolNameValue.Text = "";
            HideBaseName();
            paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_T), "");
        }
        
        public override void GetKRLData()
        {
            base.GetKRLData();
            // Falls back to the base index when no tool is set. For example, ToolIndex 0 with
            // BaseIndex 4 becomes ToolIndex 4.
            if (ToolIndex == 0 && BaseIndex != 0)
            {
                ToolIndex = BaseIndex;
            }
        }
        
        private void GetAdvTool()
        {
            try
            {
                var array = (KRLDom.ArrayValue)Measurement.Robot.KRLVariables["ADV_TOOL[]"].ADSValue;
                // The array is sized by nMaxToolIndex, not by the controller array. A longer
                // controller array throws partway through the loop, and the throw is reported. A
                // shorter one leaves the trailing slots null.
                strAdvTool = new string[nMaxToolIndex];
                for (int i = 0; i < array.Count; i++)
                {
                    strAdvTool[i] = array[i].Value.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageHelper.SendInfo(ex);
            }
        }
        
        private void GetToolTypes()
        {
            try
            {
                var array = (KRLDom.ArrayValue)Measurement.Robot.KRLVariables["TOOL_TYPE[]"].ADSValue;
                strToolType = new string[nMaxToolIndex];
                for (int i = 0; i < array.Count; i++)
                {
                    strToolType[i] = array[i].Value.ToString();
                }
            }
            catch (Exception ex)
            {
                MessageHelper.SendInfo(ex);
            }
        }
        
        private void GetETNames()
        {
            try
            {
                // There are always six slots: slot i holds $ET(i+1)_NAME[].
                strETNames = new string[6];
                for (int i = 0; i < 6; i++)
                {
                    string name = string.Format("$ET{0}_NAME[]", i + 1);
                    strETNames[i] = Measurement.Robot.KRLVariables[name].ConvertToString(true);
                }
                return;
            }
            catch (Exception ex)
            {
                MessageHelper.SendInfo(ex);
            }
        }
        
        protected override void ShowCurrentData()
        {
            try
            {
                // Tool 0 is the null frame, so both names are set to $NULLFRAME and the base name
                // is hidden.
                if (ToolIndex == 0)
                {
                    ToolName = "$NULLFRAME";
                    BaseName = "$NULLFRAME";
                    HideBaseName();
                    UpdateParamKey();
                    return;
                }
                // If the tool data never loaded, the current display is left unchanged.
                if (strAdvTool == null)
                {
                    return;
                }
                ShowOrHideBaseName();
                // In #STANDARD mode only ToolName is set. BaseName keeps its earlier value but
                // stays hidden. For each mode, type #TCP swaps which list supplies the tool name
                // and which supplies the base name.
                if (strAdvTool[ToolIndex - 1].Equals("#STANDARD"))
                {
                    if (strToolType[ToolIndex - 1].Equals("#TCP"))
                    {
                        ToolName = strBaseNames[ToolIndex - 1];
                    }
                    else
                    {
                        ToolName = strToolNames[ToolIndex - 1];
                    }
                }
                else if (strAdvTool[ToolIndex - 1].Equals("#TOOL_BASE"))
                {
                    if (strToolType[ToolIndex - 1].Equals("#TCP"))
                    {
                        ToolName = strBaseNames[ToolIndex - 1];
                        BaseName = strToolNames[ToolIndex - 1];
                    }
                    else
                    {
                        ToolName = strToolNames[ToolIndex - 1];
                        BaseName = strBaseNames[ToolIndex - 1];
                    }
                }
                else if (strAdvTool[ToolIndex - 1].Equals("#TOOL_EXAX"))
                {
                    if (strToolType[ToolIndex - 1].Equals("#TCP"))
                    {
                        // strETNames has six entries, so a ToolIndex above 6 throws here. The
                        // catch reports it, and UpdateParamKey is skipped.
                        ToolName = strETNames[ToolIndex - 1];
                        BaseName = strToolNames[ToolIndex - 1];
                    }
                    else
                    {
                        ToolName = strToolNames[ToolIndex - 1];
                        BaseName = strETNames[ToolIndex - 1];
                    }
                }
                // A mode other than the three matched above leaves both names as they were but
                // still refreshes the parameter key.
                UpdateParamKey();
                return;
            }
            catch (Exception ex)
            {
                MessageHelper.SendInfo(ex);
            }
        }
        
        /// <summary>
        /// The range checks run before indexing, so an out-of-range ToolIndex hides the base name
        /// instead of throwing.
        /// </summary>
        private void ShowOrHideBaseName()
        {
            // Tools 1 to nMaxToolIndex whose mode is not standard show the base name.
            if (strAdvTool != null && ToolIndex > 0 && ToolIndex <= nMaxToolIndex &&
                strAdvTool[ToolIndex - 1].CompareTo("#STANDARD") != 0)
            {
                ShowBaseName();
                return;
            }
            HideBaseName();
        }
    }
}

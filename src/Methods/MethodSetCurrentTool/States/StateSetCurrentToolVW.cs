/*
 * Works like the base selection state but uses a VW page and a VW validator. Its own OnShowPage
 * creates PageSetCurrentToolVW and stores it in both page fields, so inherited methods act on the
 * same object. SaveData derives the tool and base numbers from the page's ADVTool and ToolType and
 * looks up names by number. After saving, it writes the selected ToolType to $IPO_MODE.
 */
using System;
using BelneVel.Measurement;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;
using BelneVel.Measurement.Pages;
using BelneVel.Measurement.Helpers;
using BelneVel.KRLDom;


namespace BelneVel.Measurement.Methods.MethodSetCurrentTool.States
{
    /**
    <summary>This state is used for selecting the current base and current tool</summary>
    */
    public class StateSetCurrentToolVW : StateSetCurrentTool
    {
        /// <summary>
        /// Points to the same object as SetCurrentToolPage, typed so ADVTool and ToolType can be
        /// read.
        /// </summary>
        private PageSetCurrentToolVW SetCurrentToolPageVW;

        public StateSetCurrentToolVW(Measurement measCtrl, MeasuredData measuredData) :
            base(measCtrl, measuredData)
        {
            // Replaces the validator the base constructor created, so the inherited OnReturn
            // validates with the VW rules.
            validator = new ToolBaseValidatorVW(measCtrl);
        }

        /// <summary>
        /// Calls this class's private OnShowPage, not the base one, so the VW page gets created
        /// instead of the plain one.
        /// </summary>
        public override void ShowPage()
        {
            OnShowPage();
        }

        #region OnMethods ---------------------

        private void OnShowPage()
        {
            if (SetCurrentToolPage == null)
            {
                SetCurrentToolPageVW = new PageSetCurrentToolVW(measCtrl);
                // Both fields must be set, because inherited methods such as OnReturn and
                // OnIncParam read SetCurrentToolPage.
                SetCurrentToolPage = SetCurrentToolPageVW;
                Page = SetCurrentToolPage;
                SetCurrentToolPage.Location = new System.Drawing.Point(0, 16);
                SetCurrentToolPage.Size = new System.Drawing.Size(238, 326);
                measCtrl.Controls.AddRange(new System.Windows.Forms.Control[] { SetCurrentToolPage });

                base.NewLanguage();
            }
            else
                SetCurrentToolPageVW.Visible = true;

            base.SetFocus();

            GetKRLData();
        }

        protected override bool SaveData(MeasuredData measuredData)
        {
            bool bRet = false;
            
            try
            {

            // When ADVTool is "#STANDARD" and ToolType is "#TCP", the tool number is forced to 0
            // instead of the page index.
            if (SetCurrentToolPageVW.ADVTool.Equals("#STANDARD") && SetCurrentToolPageVW.ToolType.Equals("#TCP"))
                measuredData.nToolNum = 0;
            else
                measuredData.nToolNum = SetCurrentToolPage.ToolIndex;            

            int nActNum = Measurement.Robot.KRLVariables["$ACT_TOOL"].ConvertToInt32(true);
            if (nActNum < 0)
                measuredData.nOldToolNum = 0;
            else
                measuredData.nOldToolNum = nActNum;
            // The name comes from the number, not from the page's ToolName, so a forced 0 gets the
            // name stored at index 0.
            measuredData.strToolName = SetCurrentToolPage.GetToolName(measuredData.nToolNum);            
            measuredData.strOldToolName = SetCurrentToolPage.GetToolName(measuredData.nOldToolNum);

            // When ADVTool is "#STANDARD" and ToolType is "#BASE", the base number is forced to 0.
            if (SetCurrentToolPageVW.ADVTool.Equals("#STANDARD") && SetCurrentToolPageVW.ToolType.Equals("#BASE"))
                measuredData.nBaseNum = 0;
            else
                measuredData.nBaseNum = SetCurrentToolPage.ToolIndex;
            
            nActNum = Measurement.Robot.KRLVariables["$ACT_BASE"].ConvertToInt32(true);
            if (nActNum < 0)
                measuredData.nOldBaseNum = 0;
            else
                measuredData.nOldBaseNum = nActNum;
            measuredData.strBaseName = SetCurrentToolPage.GetBaseName(measuredData.nBaseNum);            
            measuredData.strOldBaseName = SetCurrentToolPage.GetBaseName(measuredData.nOldBaseNum);


            //Save the data ---------------------
            bRet = measuredData.SetTool();
            if (bRet == true)
                bRet = measuredData.SetBase();
            if (bRet == true)
                bRet = measuredData.LogDataSetCurTool();

            //Set selected mode ADV, BASE, AXIS, TCP
            string strType = SetCurrentToolPageVW.ToolType;
            // An empty ToolType falls back to "#BASE". $IPO_MODE is written even when bRet is
            // false.
            if (strType.Equals(""))
                strType = "#BASE";
            Measurement.Robot.KRLVariables["$IPO_MODE"].RawValue = strType;
            return bRet;
            }

            catch (Exception exp)
            {
                // Any exception makes the method return false, so the inherited OnReturn keeps the
                // state open.
                MessageHelper.SendInfo(exp);
            }

            return false;
        }

        #endregion OnMethods

    } //StateSetCurrentToolVW
} //namespace

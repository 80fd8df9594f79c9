/*
 * Lets the user pick the current tool and base on a page, then stores the choice and the
 * previously active tool and base through MeasuredData. Each public override hands off to a
 * private or protected On method. ShowPage builds the page only once, adds it to measCtrl's
 * controls, and after that only makes it visible again. Each time the page is shown, the KRL type
 * arrays are read again. Return validates the chosen indices and saves them. It returns null when
 * the state is finished and returns the state itself to keep the page open.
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
    public class StateSetCurrentTool : StateSinglePage
    {
        /// <summary>
        /// Stays null until the first ShowPage. OnNewLanguage, OnSetFocus, OnIncParam, the IPO
        /// setters and SaveData all use it, so they need ShowPage to have run first.
        /// </summary>
        protected PageSetCurrentTool SetCurrentToolPage;
        /// <summary>
        /// Filled by GetKRLData with MAX_TOOL entries. Slots beyond the controller array's count
        /// stay null.
        /// </summary>
        protected string[] strToolTypes;
        protected string[] strBaseTypes;
        /// <summary>
        /// A subclass can replace this in its own constructor, and OnReturn uses whatever instance
        /// is here at that point.
        /// </summary>
        protected ToolBaseValidator validator;
        

        public StateSetCurrentTool(Measurement measCtrl, MeasuredData measuredData) : base (measCtrl, measuredData)
        {
            SetCurrentToolPage = null;
            validator = new ToolBaseValidator(measCtrl);
            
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

        public override void SetIPOTCP()
        {
            OnSetIPOTCP();
        }

        public override void SetIPOBase()
        {
            OnSetIPOBase();
        }

        #region OnMethods ---------------------

        private void OnShowPage()
        {
            // The first call creates the page; later calls reuse it, so each state object owns
            // exactly one page.
            if (SetCurrentToolPage == null)
            {
                SetCurrentToolPage = new PageSetCurrentTool(measCtrl);
                Page = SetCurrentToolPage;
                SetCurrentToolPage.Location = new System.Drawing.Point(0, 16);
                SetCurrentToolPage.Size = new System.Drawing.Size(238, 326);
                measCtrl.Controls.AddRange(new System.Windows.Forms.Control[] { SetCurrentToolPage });

                // This has to run after SetCurrentToolPage is assigned, because OnNewLanguage
                // writes the labels through that field.
                OnNewLanguage();
            }
            else
                SetCurrentToolPage.Visible = true;

            OnSetFocus();
            
            GetKRLData();
        }

        private void OnNewLanguage()
        {
            SetCurrentToolPage.ToolIndexLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            SetCurrentToolPage.ToolNameLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
            SetCurrentToolPage.BaseIndexLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
            SetCurrentToolPage.BaseNameLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NAME);
            SetCurrentToolPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_SET_CUR_TOOL);
        }

        private void OnSetFocus()
        {
            SetCurrentToolPage.SetFocus();
        }

        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_EXTTOOL_TOOL_OK_CANCEL;
        }

        protected override void OnIncParam(bool bPlus)
        {
            // The plus/minus parameter key is handled entirely by the page.
            SetCurrentToolPage.OnIncParam(bPlus);
        }

        protected void OnSetIPOTCP()
        {
            // If writing $IPO_MODE fails, the exception is reported and the icon is not refreshed;
            // nothing is thrown to the caller.
            try
            {
                //Set IPO to TCP ---------                
                Measurement.Robot.KRLVariables["$IPO_MODE"].RawValue = "#TCP";
                SetCurrentToolPage.UpdateIPOIcon();
            }            
            catch (Exception exp)
            {
                MessageHelper.SendInfo(exp);
            }
        }

        protected void OnSetIPOBase()
        {
            try
            {
                //Set IPO to Base---------
                Measurement.Robot.KRLVariables["$IPO_MODE"].RawValue = "#BASE";
                SetCurrentToolPage.UpdateIPOIcon();
            }
            catch (Exception exp)
            {
                MessageHelper.SendInfo(exp);
            }
        }

        private IStateInterface OnReturn()
        {
            try
            {
                // Because && short-circuits, SaveData runs only after validation passes. Null ends
                // the state; returning this, including after an exception, keeps the user on the
                // page.
                if (validator.AreToolAndBaseValid(SetCurrentToolPage.ToolIndex, SetCurrentToolPage.BaseIndex) &&
                    SaveData(measuredData))
                    return null;

                return this;
            }
            catch (Exception exp)
            {
                MessageHelper.SendInfo(exp);
                return this;
            }
        }

        /// <summary>
        /// Records the new tool and base from the page and the old ones from $ACT_TOOL and
        /// $ACT_BASE, then applies them in order. Returns true only if every step succeeds.
        /// </summary>
        protected virtual bool SaveData(MeasuredData measuredData)
        {
            bool bRet = false;

            measuredData.nToolNum     = SetCurrentToolPage.ToolIndex;
            int nActNum = Measurement.Robot.KRLVariables["$ACT_TOOL"].ConvertToInt32(true);
            // A negative active number is clamped to 0, so -1 becomes 0 and the old name is looked
            // up for index 0.
            if (nActNum < 0)
                measuredData.nOldToolNum = 0;
            else
                measuredData.nOldToolNum = nActNum;
            measuredData.strToolName      = SetCurrentToolPage.ToolName;
            measuredData.strOldToolName = SetCurrentToolPage.GetToolName(measuredData.nOldToolNum);

            measuredData.nBaseNum     = SetCurrentToolPage.BaseIndex;
            nActNum = Measurement.Robot.KRLVariables["$ACT_BASE"].ConvertToInt32(true);
            if (nActNum < 0)
                measuredData.nOldBaseNum = 0;
            else
                measuredData.nOldBaseNum = nActNum;
            measuredData.strBaseName      = SetCurrentToolPage.BaseName;
            measuredData.strOldBaseName = SetCurrentToolPage.GetBaseName(measuredData.nOldBaseNum);


            //Save the data ---------------------
            bRet = measuredData.SetTool();
            // Each later step runs only if the earlier one returned true. A failed SetTool skips
            // both SetBase and the log entry.
            if (bRet == true)
                bRet = measuredData.SetBase();
            if (bRet == true)
                bRet = measuredData.LogDataSetCurTool();

            return bRet;
        }


        protected void GetKRLData()
        {
            try
            {
                int nMaxTool  = Measurement.Robot.KRLVariables["MAX_TOOL"].ConvertToInt32(true);
                int nMaxBase  = Measurement.Robot.KRLVariables["MAX_BASE"].ConvertToInt32(true);

                int i;
                KRLDom.ArrayValue arval;

                //Read out tool-types ----------------- 
                arval = (ArrayValue)Measurement.Robot.KRLVariables["TOOL_TYPE[]"].ADSValue;
                strToolTypes = new string[nMaxTool];
                int nCnt = arval.Count;
                // nCnt is the smaller of MAX_TOOL and the array length. With MAX_TOOL 16 and 20
                // entries, 16 are copied; with 10 entries, slots 10 to 15 stay null.
                if (nMaxTool < arval.Count)
                    nCnt = nMaxTool;
                for (i = 0; i < nCnt; i++)
                    strToolTypes[i] = arval[i].Value.ToString();

                //Read out base-types -------------------
                arval = (ArrayValue)Measurement.Robot.KRLVariables["BASE_TYPE[]"].ADSValue;
                strBaseTypes = new string[nMaxBase];
                nCnt = arval.Count;
                if (nMaxBase < arval.Count)
                    nCnt = nMaxBase;
                for (i = 0; i < nCnt; i++)
                    strBaseTypes[i] = arval[i].Value.ToString();
            }
            catch (Exception exp)
            {
                // If a variable is missing or the cast fails, the error is reported and the arrays
                // may be left only partly rebuilt.
                MessageHelper.SendInfo(exp);
            }
        }

        #endregion OnMethods

    } //StateSetCurrentTool
} //namespace

/*
 * Shows the final page of a load determination and saves the load when the user confirms. Each
 * public state entry point forwards to a private or protected handler. The page is built once, on
 * the first show, and is made visible again on later shows. The content depends on whether an axis
 * load or a tool load was measured. Return saves the load, equalizes the data and ends the state;
 * if the save fails, the state stays on the page.
 */
using System;

using SK_CALLBACK = System.EventHandler;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement.StatesCommon
{
    /// <summary>
    /// Saving the last page of loadDataDetermination.
    /// </summary>
    public class StateSaveLoad : StateInputLoadInfo
    {
        public StateSaveLoad(Measurement measCtrl, MeasuredData measuredData)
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

        #region Private functions


        private void OnShowPage()
        {
            // A null LoadPage marks the first show: the base creates the page, then properties and
            // labels are set once. Later shows only make it visible again.
            if (this.LoadPage == null)
            {
                // Calls base.ShowPage, not ShowPage, because this class's override calls back into
                // OnShowPage and would recurse.
                base.ShowPage();
                InitPageProperties();
                OnNewLanguage();
            }
            else
            {
                this.LoadPage.Visible = true;
            }
            // Focus, page data and the enabled Save softkey are refreshed on every show.
            OnSetFocus();
            SetPageData();
            measCtrl.EnableSkSave(true);
        }

        protected void InitPageProperties()
        {
            // The name field is shown only for tool loads, since an axis load has no name.
            if (this.measuredData.measuredItem != MeasureThing.AxisLoad)
            {
                this.LoadPage.ShowName();
            }
            this.LoadPage.IndexIsReadOnly = true;
            this.LoadPage.LoadIsReadOnly = true;
        }

        protected virtual void SetPageData()
        {
            // For an axis load the index is the axis number and no name is set; otherwise the tool
            // number and name are used.
            if (this.measuredData.measuredItem == MeasureThing.AxisLoad)
            {
                this.LoadPage.Index = this.measuredData.nAxisNum;
            }
            else
            {
                this.LoadPage.Index = this.measuredData.nToolNum;
                this.LoadPage.ToolName = this.measuredData.strToolName;
            }

            // Values are narrowed from double to float for display. frLoad must hold six values
            // and frLoadInertia three.
            this.LoadPage.Mass = (float)this.measuredData.dMass;
            this.LoadPage.X = (float)this.measuredData.frLoad.dFrValue[0];
            this.LoadPage.Y = (float)this.measuredData.frLoad.dFrValue[1];
            this.LoadPage.Z = (float)this.measuredData.frLoad.dFrValue[2];
            this.LoadPage.A = (float)this.measuredData.frLoad.dFrValue[3];
            this.LoadPage.B = (float)this.measuredData.frLoad.dFrValue[4];
            this.LoadPage.C = (float)this.measuredData.frLoad.dFrValue[5];
            this.LoadPage.JX = (float)this.measuredData.frLoadInertia.dFrValue[0];
            this.LoadPage.JY = (float)this.measuredData.frLoadInertia.dFrValue[1];
            this.LoadPage.JZ = (float)this.measuredData.frLoadInertia.dFrValue[2];
        }

        protected virtual void OnNewLanguage()
        {
            // base.NewLanguage is used because this class's NewLanguage calls OnNewLanguage and
            // would recurse.
            base.NewLanguage();
            if (this.measuredData.measuredItem == MeasureThing.AxisLoad)
            {
                this.LoadPage.IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.AXIS_NUM);
                this.LoadPage.ToDo =
                this.measCtrl.GetLanguageString(LanguageKey.TODO_SAVE_SUPP_LOAD);
            }
            else
            {
                this.LoadPage.IndexLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
                this.LoadPage.NameLabel = this.measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
                this.LoadPage.ToDo =
                this.measCtrl.GetLanguageString(LanguageKey.TODO_SAVE_TOOL_LOAD);
            }
        }

        private void OnSetFocus()
        {
            this.LoadPage.SetFocus();
        }

        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_BACK_SAVE_CANCEL;
        }

        private IStateInterface OnReturn()
        { // save
            // If the save succeeds, the data is equalized and null is returned to end the state.
            // If it fails, this state is returned so the page stays open.
            if (SaveData())
            {
                this.measuredData.EqualizeDataKSHD();
                return null;//done
            }
            else
            {
                return this;//Stay in current page
            }
        }

        protected bool SaveData()
        {
            bool bMeasuredOK = false;

            // The log entry is written only when SaveLoad reports success.
            bMeasuredOK = this.measuredData.SaveLoad();
            if (bMeasuredOK)
            {
                this.measuredData.LogDataLoad();
            }

            return bMeasuredOK;
        }

        #endregion Private functions
    }
}

/*
 * Shows the measured points of the current frame in a read-only table, enlarging the measurement
 * control for it. The constructor chooses the index and name label texts from the measured item
 * and IsEKOnly, and it records how many points to show. On the first ShowPage the page is created,
 * filled with the frame number, name and points, and labelled. Later calls only make it visible
 * again. Cancel restores the control size, hides the page and removes it from the control.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using BelneVel.Measurement.Pages;
using BelneVel.Measurement.IStates;

namespace BelneVel.Measurement.StatesCommon
{
    public class StateShowPoints : State
    {
        protected PageMeasurementPointsSimple MeasPointsPage;
        /// <summary>
        /// Resolved once in the constructor, so OnNewLanguage reapplies these stored texts while it
        /// fetches the coordinate and point labels fresh.
        /// </summary>
        private String strIndexLabel;
        private String strNameLabel;
        /// <summary>
        /// Copied from nNumPoints at construction; later changes in measuredData do not change how
        /// many points are shown.
        /// </summary>
        private Int32 nPointsToShow;

        #region constructor

        /// <summary> the constructor </summary>
        public StateShowPoints(Measurement measCtrl, MeasuredData measuredData)
        : base(measCtrl, measuredData)
        {
            this.MeasPointsPage = null;
            // The control is enlarged here; OnCancel calls ResetSize to undo it.
            measCtrl.SetSize(new Size(344, 328));
            // There is no default branch, so an item not listed leaves both labels null.
            switch (measuredData.measuredItem)
            {
                case MeasureThing.Tool:
                    this.strIndexLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
                    this.strNameLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);
                    break;

                case MeasureThing.Base:
                    this.strIndexLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
                    this.strNameLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NAME);
                    break;

                case MeasureThing.Machine:
                    // In IsEKOnly mode a machine is labelled as external kinematics instead of a
                    // machine.
                    if (measCtrl.IsEKOnly)
                    {
                        this.strIndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                        this.strNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
                    }
                    else
                    {
                        this.strIndexLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NUM);
                        this.strNameLabel = measCtrl.GetLanguageString(LanguageKey.MACHINE_NAME);
                    }
                    break;

                case MeasureThing.Workpiece:
                    this.strIndexLabel = measCtrl.GetLanguageString(LanguageKey.WORKPIECE_NUM);
                    this.strNameLabel = measCtrl.GetLanguageString(LanguageKey.WORKPIECE_NAME);
                    break;

                case MeasureThing.FixedTool:
                    this.strIndexLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NUM);
                    this.strNameLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NAME);
                    break;

                case MeasureThing.RemoteTool:
                    // Remote tools and remote bases use the same external kinematics labels in
                    // IsEKOnly mode, but otherwise use fixed tool and base labels.
                    if (measCtrl.IsEKOnly)
                    {
                        this.strIndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                        this.strNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
                    }
                    else
                    {
                        this.strIndexLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NUM);
                        this.strNameLabel = measCtrl.GetLanguageString(LanguageKey.FIXEDTOOL_NAME);
                    }
                    break;

                case MeasureThing.RemoteBase:
                    if (measCtrl.IsEKOnly)
                    {
                        this.strIndexLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NUM);
                        this.strNameLabel = measCtrl.GetLanguageString(LanguageKey.EXT_KIN_NAME);
                    }
                    else
                    {
                        this.strIndexLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NUM);
                        this.strNameLabel = measCtrl.GetLanguageString(LanguageKey.BASE_NAME);
                    }
                    break;
            }
            this.nPointsToShow = measuredData.nNumPoints;
        }		//	public StateShowPoints (Measurement measCtrl, MeasuredData measuredData)
        #endregion

        #region public functions from IStateInterface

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
        }

        public override void Visible(Boolean bIsVisible)
        {
            OnVisible(bIsVisible);
        }

        public override Boolean Measure()
        {
            return true;
        }

        public override IStateInterface Return()
        {
            return null;
        }

        public override void Cancel()
        {
            OnCancel();
        }

        #endregion

        #region private methods

        private void OnShowPage()
        {
            if (this.MeasPointsPage == null)
            {
                this.MeasPointsPage = new PageMeasurementPointsSimple();
                this.MeasPointsPage.Location = new System.Drawing.Point(0, 16);
                this.MeasPointsPage.Size = new System.Drawing.Size(344, 326);
                measCtrl.Controls.AddRange(new Control[] { this.MeasPointsPage });
                this.InitPageProperties();
                OnNewLanguage();
            }
            else
            {
                MeasPointsPage.Visible = true;
            }
            // Disabled on every show, both on first creation and on re-show.
            measCtrl.EnableSkContinue(false);
        }

        protected virtual void InitPageProperties()
        {
            // Uses the same count that bounds the SetPoint loop below.
            this.MeasPointsPage.PointsDisplayed = this.nPointsToShow;
            // Tool and Workpiece read the tool number and name, while Base and FixedTool read the
            // base number and name.
            switch (measuredData.measuredItem)
            {
                case MeasureThing.Tool:
                case MeasureThing.Workpiece:
                    this.MeasPointsPage.Index = measuredData.nToolNum;
                    this.MeasPointsPage.FrameName = measuredData.strToolName;
                    break;
                case MeasureThing.Base:
                case MeasureThing.FixedTool:
                    this.MeasPointsPage.Index = measuredData.nBaseNum;
                    this.MeasPointsPage.FrameName = measuredData.strBaseName;
                    break;
                case MeasureThing.RemoteTool:
                case MeasureThing.RemoteBase:
                    if (measCtrl.IsEKOnly)
                    {
                        // External kinematics are shown one lower than nMachineNum: with
                        // nMachineNum 1, Index becomes 0.
                        this.MeasPointsPage.Index = measuredData.nMachineNum - 1;
                        this.MeasPointsPage.FrameName = measuredData.strMachineName;
                    }
                    else
                    {
                        this.MeasPointsPage.Index = measuredData.nBaseNum;
                        this.MeasPointsPage.FrameName = measuredData.strBaseName;
                    }
                    break;
                case MeasureThing.Machine:
                    // The machine name is used in both modes; only the number depends on IsEKOnly.
                    this.MeasPointsPage.FrameName = measuredData.strMachineName;
                    if (measCtrl.IsEKOnly)
                    {
                        this.MeasPointsPage.Index = measuredData.nMachineNum - 1;
                    }
                    else
                    {
                        this.MeasPointsPage.Index = measuredData.nMachineNum;
                    }
                    break;
            }
            // Points are fetched only when the page is created, so a re-show displays the values
            // loaded the first time.
            for (int i = 0; i < nPointsToShow; i++)
            {
                MeasPointsPage.SetPoint(i, measuredData.GetMeasuredPoint(i));
            }
        }

        /// <summary>
        /// Virtual, so a derived state can replace the labelling.
        /// </summary>
        protected virtual void OnNewLanguage()
        {
            //set index and name label
            MeasPointsPage.IndexLabel = strIndexLabel;
            MeasPointsPage.NameLabel = strNameLabel;

            //set coordinate labels
            MeasPointsPage.SetCoordinateLabels(measCtrl.strLabelPosX, measCtrl.strLabelPosY, measCtrl.strLabelPosZ,
                    measCtrl.strLabelOriA, measCtrl.strLabelOriB, measCtrl.strLabelOriC);
            //set point labels
            String currPointLabel = measCtrl.GetLanguageString(LanguageKey.POINT);
            // Always four labels, the point text followed by 1 to 4, whatever nPointsToShow is.
            MeasPointsPage.SetPointLabels(currPointLabel + "1", currPointLabel + "2",
                currPointLabel + "3", currPointLabel + "4");
        }

        protected override String OnGetStateSKBar()
        {
            // Offers back, continue and cancel keys, although OnShowPage disables the continue
            // key.
            return Measurement.SK_BACK_CONTINUE_CANCEL;
        }

        private void OnVisible(Boolean bIsVisible)
        {
            MeasPointsPage.Visible = bIsVisible;
        }

        private void OnCancel()
        {
            // Undoes the SetSize call in the constructor before the page is removed.
            measCtrl.ResetSize();
            OnVisible(false);
            if (MeasPointsPage != null)
            {
                // The Contains check makes the removal a no-op when the page is no longer in the
                // control.
                if (measCtrl.Controls.Contains(MeasPointsPage))
                    measCtrl.Controls.Remove(MeasPointsPage);
            }
        }

        #endregion	//	private methods

    }	//	 public class StateShowPoints : State
}

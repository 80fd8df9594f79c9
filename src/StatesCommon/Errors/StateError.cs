/*
 * Defines the error screens shown when a measurement check fails. StateError owns one PageError,
 * creates it and attaches it to the measurement control on first show, disables the continue
 * softkey, and detaches the page on Cancel. Each subclass follows the same sequence: base
 * creation, then InitPageProperties and language texts on first show, then fresh values from
 * MeasuredData on every show. The subclasses differ in which value, limit and points they display:
 * measure error against tolerance, point distance against minimum distance, angle against the base
 * minimum angle, or two base C readings.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using System.Drawing;
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.Pages;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.StatesCommon.Errors
{
    /// <summary>
    /// Measure always returns true and Return always returns null; the softkey bar offers back,
    /// continue and cancel.
    /// </summary>
    public class StateError : State
    {
        #region field

        /// <summary>
        /// Null until the first ShowPage creates it, and shared by every subclass; NewLanguage and
        /// Visible dereference it, so they need a prior ShowPage.
        /// </summary>
        protected PageError ErrorPage;

        #endregion
        #region ctor

        public StateError(Measurement measCtrl, MeasuredData measuredData)
            :
            base(measCtrl, measuredData)
        {
        }

        #endregion

        #region public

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

        public override void Visible(bool bIsVisible)
        {
            OnVisible(bIsVisible);
        }

        public override bool Measure()
        {
            return true;
        }

        public override IStateInterface Return()
        {
            return null;
        }

        #endregion
        #region private

        /// <summary>
        /// The page is built only once, at a fixed position and size, and added to the control;
        /// later shows only make it visible again.
        /// </summary>
        private void OnShowPage()
        {
            if (ErrorPage == null)
            {
                ErrorPage = new PageError();
                ErrorPage.Location = new Point(0, 16);
                ErrorPage.Size = new Size(238, 326);
                measCtrl.Controls.AddRange(new Control[] { ErrorPage });
            }
            else
            {
                ErrorPage.Visible = true;
            }

            // disable continue softkey
            measCtrl.EnableSkContinue(false);
        }

        private void OnNewLanguage()
        {
            // The six axis labels come from the measurement control's current label strings.
            ErrorPage.SetCoordinateLabels(measCtrl.strLabelPosX, measCtrl.strLabelPosY, measCtrl.strLabelPosZ, measCtrl.strLabelOriA, measCtrl.strLabelOriB, measCtrl.strLabelOriC);
        }

        private void OnVisible(bool bIsVisible)
        {
            ErrorPage.Visible = bIsVisible;
        }

        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_BACK_CONTINUE_CANCEL;
        }

        override public void Cancel()
        {
            OnCancel();
        }

        /// <summary>
        /// Hides the page, then removes it from the control if it is still attached. ErrorPage
        /// keeps its reference, so a later ShowPage takes the make-visible path instead of
        /// recreating and re-adding the page.
        /// </summary>
        private void OnCancel()
        {
            OnVisible(false);
            if (ErrorPage != null && measCtrl.Controls.Contains(ErrorPage))
            {
                measCtrl.Controls.Remove(ErrorPage);
            }
        }

        #endregion
    }

    /// <summary>
    /// Compares the overall measure error with the tolerance's maximum error; no point rows are
    /// shown.
    /// </summary>
    public class StateErrorMeasure : StateError
    {
        #region ctor

        public StateErrorMeasure(Measurement measCtrl, MeasuredData measuredData)
            :
            base(measCtrl, measuredData)
        {
        }

        #endregion

        #region public

        public override void ShowPage()
        {
            OnShowPage();
        }

        public override void NewLanguage()
        {
            OnNewLanguage();
        }

        #endregion

        #region private

        /// <summary>
        /// base.ShowPage runs StateError's creation code non-virtually. The private OnNewLanguage
        /// then calls base.NewLanguage for the coordinate labels before it sets the error texts.
        /// </summary>
        private void OnShowPage()
        {
            if (ErrorPage == null)
            {
                base.ShowPage();

                InitPageProperties();

                OnNewLanguage();
            }
            else
            {
                ErrorPage.Visible = true;
            }

            // Values are refreshed on every show, but texts are set only when the page is first
            // created.
            SetPageData();
        }

        protected virtual void InitPageProperties()
        {
            ErrorPage.PointsDisplayed = 0;
            ErrorPage.CurrentValueVisible = true;
            ErrorPage.LimitValueVisible = true;
        }

        private void SetPageData()
        {
            ErrorPage.CurrentValue = measuredData.dMeasureError;
            ErrorPage.LimitValue = measuredData.TolData.MaxError;
        }

        private void OnNewLanguage()
        {
            base.NewLanguage();
            ErrorPage.ErrorMsg = measCtrl.GetLanguageString(LanguageKey.MEASURE_MAX_ERROR);
            ErrorPage.CurrentValueLabel = measCtrl.GetLanguageString(LanguageKey.CURRENT_MEASURE_ERROR);
            ErrorPage.LimitValueLabel = measCtrl.GetLanguageString(LanguageKey.MEASURE_TOLERANCE);
        }

        #endregion
    }

    /// <summary>
    /// Reports two measured points that lie closer together than the allowed minimum distance, and
    /// shows both points.
    /// </summary>
    public class StateErrorMinDist : StateError
    {
        #region ctor

        public StateErrorMinDist(Measurement measCtrl, MeasuredData measuredData)
            :
            base(measCtrl, measuredData)
        {
        }

        #endregion

        #region public

        public override void ShowPage()
        {
            OnShowPage();
        }

        public override void NewLanguage()
        {
            OnNewLanguage();
        }

        #endregion

        #region private

        private void OnShowPage()
        {
            if (ErrorPage == null)
            {
                base.ShowPage();

                InitPageProperties();

                OnNewLanguage();
            }
            else
            {
                ErrorPage.Visible = true;
                // the point labels follow the indexes of this show
                OnNewLanguage();
            }

            SetPageData();
        }

        protected virtual void InitPageProperties()
        {
            ErrorPage.PointsDisplayed = 2;
            ErrorPage.CurrentValueVisible = true;
            ErrorPage.LimitValueVisible = true;
        }


        protected virtual void SetPageData()
        {
            ErrorPage.CurrentValue = measuredData.dErrorDist;
            // Tool and workpiece measurements use the tool minimum distance; every other measured
            // item uses the base minimum distance.
            if (measuredData.measuredItem == MeasureThing.Tool || measuredData.measuredItem == MeasureThing.Workpiece)
            {
                ErrorPage.LimitValue = measuredData.TolData.ToolMinDist;
            }
            else
            {
                ErrorPage.LimitValue = measuredData.TolData.BaseMinDist;
            }
            // The two stored 0-based indexes choose which measured points go into rows 0 and 1.
            ErrorPage.SetPoint(0, measuredData.GetMeasuredPoint(measuredData.nFrameErrorDistIndex1));
            ErrorPage.SetPoint(1, measuredData.GetMeasuredPoint(measuredData.nFrameErrorDistIndex2));
        }

        protected virtual void OnNewLanguage()
        {
            base.NewLanguage();
            ErrorPage.ErrorMsg = measCtrl.GetLanguageString(LanguageKey.MEASURED_POINT_DIST_ERROR);
            ErrorPage.CurrentValueLabel = measCtrl.GetLanguageString(LanguageKey.CURRENT_DIST);
            ErrorPage.LimitValueLabel = measCtrl.GetLanguageString(LanguageKey.MIN_DIST);

            String sPtName = measCtrl.GetLanguageString(LanguageKey.POINT);

            // Labels are 1-based: indexes 0 and 3 give the point name followed directly by 1 and
            // 4, with no separator. The unused third and fourth labels are cleared.
            ErrorPage.SetPointLabels(
                sPtName + (measuredData.nFrameErrorDistIndex1 + 1).ToString(),
                sPtName + (measuredData.nFrameErrorDistIndex2 + 1).ToString(),
                "",
                "");

        }

        #endregion
    }

    /// <summary>
    /// derived from StateErrorMinDist
    /// </summary>
    public class StateErrorInputPointMinDist : StateErrorMinDist
    {
        #region ctor

        public StateErrorInputPointMinDist(Measurement measCtrl, MeasuredData measuredData)
            :
            base(measCtrl, measuredData)
        {
        }

        #endregion

        #region public

        public override void NewLanguage()
        {
            OnNewLanguage();
        }

        #endregion

        #region private

        /// <summary>
        /// Works like the parent but for input points: the limit is always the tool minimum
        /// distance and the points come from GetInputPoint. The parent's OnShowPage calls this
        /// virtual method, so the override applies on every show.
        /// </summary>
        protected override void SetPageData()
        {
            ErrorPage.CurrentValue = measuredData.dErrorDist;
             
            ErrorPage.LimitValue = measuredData.TolData.ToolMinDist;
            
            ErrorPage.SetPoint(0, measuredData.GetInputPoint(measuredData.nFrameErrorDistIndex1));
            ErrorPage.SetPoint(1, measuredData.GetInputPoint(measuredData.nFrameErrorDistIndex2));
        }

        /// <summary>
        /// Keeps the parent's labels and point names and replaces only the error message.
        /// </summary>
        protected override void OnNewLanguage()
        {
            base.OnNewLanguage();
            ErrorPage.ErrorMsg = measCtrl.GetLanguageString(LanguageKey.INPUT_POINT_DIST_ERROR);
        }

        #endregion
    }

    /// <summary>
    /// Uses the POINTS_IN_A_LINE message and compares the current angle with the base minimum
    /// angle; no point rows are shown.
    /// </summary>
    public class StateErrorMinAngle : StateError
    {
        #region ctor

        public StateErrorMinAngle(Measurement measCtrl, MeasuredData measuredData)
            :
            base(measCtrl, measuredData)
        {
        }

        #endregion

        #region public

        public override void ShowPage()
        {
            OnShowPage();
        }

        public override void NewLanguage()
        {
            OnNewLanguage();
        }

        #endregion

        #region private

        private void OnShowPage()
        {
            if (ErrorPage == null)
            {
                base.ShowPage();

                InitPageProperties();

                OnNewLanguage();
            }
            else
            {
                ErrorPage.Visible = true;
            }

            SetPageData();
        }

        protected virtual void InitPageProperties()
        {
            ErrorPage.PointsDisplayed = 0;
            ErrorPage.CurrentValueVisible = true;
            ErrorPage.LimitValueVisible = true;
        }

        protected virtual void SetPageData()
        {
            ErrorPage.CurrentValue = measuredData.dErrorAngle;
            ErrorPage.LimitValue = measuredData.TolData.BaseMinAngle;
        }

        protected virtual void OnNewLanguage()
        {
            base.NewLanguage();
            ErrorPage.ErrorMsg = measCtrl.GetLanguageString(LanguageKey.POINTS_IN_A_LINE);
            ErrorPage.CurrentValueLabel = measCtrl.GetLanguageString(LanguageKey.CURRENT_ANGLE);
            ErrorPage.LimitValueLabel = measCtrl.GetLanguageString(LanguageKey.BASE_MIN_ANGLE);
        }

        #endregion
    }
    /// <summary>
    /// Shows two base C readings taken at the stored indexes, with the current and limit values
    /// hidden.
    /// </summary>
    public class StateErrorExtMachNoMove : StateError
    {
        #region ctor

        public StateErrorExtMachNoMove(Measurement measCtrl, MeasuredData measuredData)
            :
            base(measCtrl, measuredData)
        {
        }

        #endregion

        #region public

        public override void ShowPage()
        {
            OnShowPage();
        }

        public override void NewLanguage()
        {
            OnNewLanguage();
        }

        #endregion

        #region private

        private void OnShowPage()
        {
            if (ErrorPage == null)
            {
                base.ShowPage();

                InitPageProperties();

                OnNewLanguage();
            }
            else
            {
                ErrorPage.Visible = true;
            }

            // Unlike StateErrorMinDist, a re-show does not refresh the point labels, so they keep
            // the indexes from the first show.
            SetPageData();
        }

        protected virtual void InitPageProperties()
        {
            ErrorPage.PointsDisplayed = 2;
            ErrorPage.CurrentValueVisible = false;
            ErrorPage.LimitValueVisible = false;
        }


        protected virtual void SetPageData()
        {
            ErrorPage.SetPoint(0, measuredData.GetMeasuredBaseC(measuredData.nFrameErrorDistIndex1)); // at moving ext machine, the base C coordinates are changing the same way as for the measure points at moving base
            ErrorPage.SetPoint(1, measuredData.GetMeasuredBaseC(measuredData.nFrameErrorDistIndex2));
        }

        protected virtual void OnNewLanguage()
        {
            base.NewLanguage();
            // The localized message is a format string whose {0} is filled with the external
            // machine's softkey name.
            ErrorPage.ErrorMsg = String.Format(measCtrl.GetLanguageString(LanguageKey.EXT_MACH_NOT_MOVED), measCtrl.GetLanguageSoftkeyString(LanguageKey.EXT_MACHINE));

            String sPtName = measCtrl.GetLanguageString(LanguageKey.POINT);

            // Point labels follow the same 1-based pattern as in StateErrorMinDist: index 1 gives
            // the point name followed by 2.
            ErrorPage.SetPointLabels(
                sPtName + (measuredData.nFrameErrorDistIndex1 + 1).ToString(),
                sPtName + (measuredData.nFrameErrorDistIndex2 + 1).ToString(),
                "",
                "");

        }

        #endregion
    }
}

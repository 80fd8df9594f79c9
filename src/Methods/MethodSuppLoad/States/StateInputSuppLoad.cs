/*
 * Drives the page where a supplementary load for an axis is entered. On first display it sets up
 * the shared load page: the index is read-only, the load fields are editable, and the page is
 * filled for measuredData.nAxisNum. On later displays it reloads page data only when the axis
 * number has changed. Return copies mass, centre of gravity and inertia from the page into
 * measuredData once the page accepts its values. DefaultLoad fills the page with controller
 * defaults for axis 3 and with zeros for any other axis.
 */
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodSuppLoad.States
{
    /// <summary>
    /// StateInputSuppLoad.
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
    public class StateInputSuppLoad : StateInputLoadInfo
    {
        #region Constructors

        public StateInputSuppLoad(Measurement measCtrl, MeasuredData measuredData)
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

        public override void DefaultLoad()
        {
            OnDefaultLoad();
        }
        #endregion

        #region Private-API

        private void OnShowPage()
        {
            // A null LoadPage marks the first display. base.ShowPage runs before
            // InitPageProperties and OnNewLanguage because both of them write to LoadPage.
            if (LoadPage == null)
            {
                base.ShowPage();

                InitPageProperties();

                // Labels are set here only on first display; later language switches arrive
                // through NewLanguage.
                OnNewLanguage();
            }
            else
            {
                // On a repeat display an unchanged axis number leaves the page as it is, so values
                // the user already typed are kept.
                base.ShowPage();

                //Change of supplementary load data not supported
                if (LoadPage.Index != measuredData.nAxisNum)
                    SetPageData();
            }

            // Focus and the continue softkey are set on every display, whichever branch ran.
            OnSetFocus();

            measCtrl.EnableSkContinue(true);
        }

        /// <summary>
        /// Page properties
        /// </summary>
        protected void InitPageProperties()
        {
            // The page flags are set before SetPageData, so the page is already in
            // supplementary-load mode when it reads its data.
            LoadPage.ShowSuppLoad = true;

            //Read only fields
            LoadPage.IndexIsReadOnly = true;
            //Read/write fields
            LoadPage.LoadIsReadOnly = false;
            
            SetPageData();
        }

        /// <summary>
        /// Set data in page
        /// </summary>
        private void SetPageData()
        {
            // Index is assigned before GetKRLData, so the page reads with the current axis number.
            LoadPage.Index = measuredData.nAxisNum;

            LoadPage.GetKRLData();
        }

        private void OnNewLanguage()
        {
            // The base language handling runs first; the axis label and to-do text below then
            // replace whatever it set.
            base.NewLanguage();

            //labels
            LoadPage.IndexLabel = measCtrl.GetLanguageString(LanguageKey.AXIS_NUM);

            LoadPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_SUPP_LOAD);
        }

        private void OnSetFocus()
        {
            LoadPage.SetFocus();
        }

        protected override string OnGetStateSKBar()
        {
            return Measurement.SK_DEFAULT_BACK_SAVE_CANCEL;
        }

        private IStateInterface OnReturn()
        {
            // If the page rejects its values, measuredData stays unchanged and this state is
            // returned. Otherwise all three values are copied and null is returned.
            if (LoadPage.AreValuesValid())
            {
                measuredData.dMass = LoadPage.Mass;
                measuredData.frLoad = new CalcMeasurement.CFrameWrapper(
                    LoadPage.X, LoadPage.Y, LoadPage.Z,
                    LoadPage.A, LoadPage.B, LoadPage.C);
                // Inertia uses only the three X/Y/Z values from the page; the three angle slots
                // are filled with 0.
                measuredData.frLoadInertia = new CalcMeasurement.CFrameWrapper(
                    LoadPage.JX, LoadPage.JY, LoadPage.JZ,
                    0, 0, 0);

                return null;
            }

            return this;
        }

        protected void OnDefaultLoad()
        {
            try
            {
                // Defaults are read only for axis 3. For example, nAxisNum 3 gives the names
                // "$DEF_LA3_M", "$DEF_LA3_CM" and "$DEF_LA3_J". Any other axis number sets all ten
                // fields to 0.
                if (measuredData.nAxisNum == 3)
                {
                    string str = string.Format("$DEF_LA{0}_M", measuredData.nAxisNum);

                    string strCM = string.Format("$DEF_LA{0}_CM",measuredData.nAxisNum);

                    string strJ = string.Format("$DEF_LA{0}_J",measuredData.nAxisNum);

                    // Each controller value is read as a double and narrowed to float for the
                    // page.
                    LoadPage.Mass = (float)Measurement.Robot.KRLVariables[str].ConvertToDouble(true);

                    LoadPage.X = (float)Measurement.Robot.KRLVariables[strCM + ".X"].ConvertToDouble(true);
                    LoadPage.Y = (float)Measurement.Robot.KRLVariables[strCM + ".Y"].ConvertToDouble(true);
                    LoadPage.Z = (float)Measurement.Robot.KRLVariables[strCM + ".Z"].ConvertToDouble(true);
                    LoadPage.A = (float)Measurement.Robot.KRLVariables[strCM + ".A"].ConvertToDouble(true);
                    LoadPage.B = (float)Measurement.Robot.KRLVariables[strCM + ".B"].ConvertToDouble(true);
                    LoadPage.C = (float)Measurement.Robot.KRLVariables[strCM + ".C"].ConvertToDouble(true);

                    LoadPage.JX = (float)Measurement.Robot.KRLVariables[strJ + ".X"].ConvertToDouble(true);
                    LoadPage.JY = (float)Measurement.Robot.KRLVariables[strJ + ".Y"].ConvertToDouble(true);
                    LoadPage.JZ = (float)Measurement.Robot.KRLVariables[strJ + ".Z"].ConvertToDouble(true);

                }
                else
                {
                    LoadPage.Mass = 0;

                    LoadPage.X = 0;
                    LoadPage.Y = 0;
                    LoadPage.Z = 0;
                    LoadPage.A = 0;
                    LoadPage.B = 0;
                    LoadPage.C = 0;

                    LoadPage.JX = 0;
                    LoadPage.JY = 0;
                    LoadPage.JZ = 0;
                }
            }
            catch (System.Exception ex)
            {
                // A failed read is only reported. Fields assigned before the failure keep their
                // new values, and the rest keep their old ones.
                MessageHelper.SendInfo(ex);
            }
        }
        #endregion
    }

}

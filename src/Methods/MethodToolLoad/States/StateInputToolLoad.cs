/*
 * Drives the page where the load of a tool is entered. It mirrors the supplementary-load state,
 * but it keys on measuredData.nToolNum and also handles a tool name. When the page is filled, the
 * tool's current mass, centre of gravity and inertia are first stored in measuredData as "old"
 * values, and then the page loads its own data. Return copies the edited name, mass, centre of
 * gravity and inertia back into measuredData once the page accepts them. DefaultLoad fills the
 * page from fixed controller default variables that do not depend on the tool number.
 */
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolLoad.States
{
    /// <summary>
    /// StateInputToolLoad.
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
    public class StateInputToolLoad : StateInputLoadInfo
    {
        #region Constructors

        public StateInputToolLoad(Measurement measCtrl, MeasuredData measuredData)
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
            // A null LoadPage marks the first display; base.ShowPage has to run before
            // InitPageProperties writes to LoadPage.
            if (LoadPage == null)
            {
                base.ShowPage();

                InitPageProperties();

                OnNewLanguage();
            }
            else
            {
                // A changed tool number reloads everything through SetPageData. An unchanged
                // number only refreshes the name from measuredData and leaves the values already
                // on the page.
                base.ShowPage();

                if (LoadPage.Index != measuredData.nToolNum)
                    SetPageData();
                else
                    LoadPage.ToolName = measuredData.strToolName;  
            }

            OnSetFocus();

            measCtrl.EnableSkContinue(true);
        }

        /// <summary>
        /// Page properties
        /// </summary>
        protected void InitPageProperties()
        {
            // The name field is shown before SetPageData assigns ToolName.
            LoadPage.ShowName();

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
            // The name is looked up only while strToolName is still null. MAX_TOOL is read and
            // passed to GetName together with the tool number. If that fails, the error is
            // reported and the name stays null.
            if (measuredData.strToolName == null)
            {
                try
                {
                    int nMax_Tool = Measurement.Robot.KRLVariables["MAX_TOOL"].ConvertToInt32(true);
                    measuredData.strToolName = measuredData.GetName(measuredData.nToolNum,
                        nMax_Tool, MeasureThing.Tool);
                }
                catch (System.Exception ex)
                {
                    MessageHelper.SendInfo(ex);
                }
            }

            // For example, nToolNum 5 reads "LOAD_DATA[5].M", ".CM" and ".J". These reads are
            // outside any try block, so a failure propagates to the caller.
            string str = string.Format("LOAD_DATA[{0}].M", measuredData.nToolNum);
            measuredData.dOldMass = Measurement.Robot.KRLVariables[str].ConvertToDouble(true);

            //CoG-Data
            str = string.Format("LOAD_DATA[{0}].CM", measuredData.nToolNum);
            // The centre of gravity and the inertia are both built from the controller's string
            // form, with different second arguments (1 and 0).
            measuredData.frOldLoad = new CalcMeasurement.CFrameWrapper(
                Measurement.Robot.KRLVariables[str].ConvertToString(true), 1);

            //Load inertia
            str = string.Format("LOAD_DATA[{0}].J", measuredData.nToolNum);
            measuredData.frOldLoadInertia = new CalcMeasurement.CFrameWrapper(
                Measurement.Robot.KRLVariables[str].ConvertToString(true), 0);
            
            // Index and name are assigned before GetKRLData, so the page reads for the current
            // tool.
            LoadPage.Index = measuredData.nToolNum;
            LoadPage.ToolName = measuredData.strToolName;

            LoadPage.GetKRLData();
        }

        private void OnNewLanguage()
        {
            base.NewLanguage();

            //labels
            LoadPage.IndexLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NUM);
            LoadPage.NameLabel = measCtrl.GetLanguageString(LanguageKey.TOOL_NAME);

            LoadPage.ToDo = measCtrl.GetLanguageString(LanguageKey.TODO_TOOL_LOAD);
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
            if (LoadPage.AreValuesValid())
            {
                // The name is copied back as well, so an edited name reaches measuredData.
                measuredData.strToolName = LoadPage.ToolName;

                measuredData.dMass = LoadPage.Mass;
                measuredData.frLoad = new CalcMeasurement.CFrameWrapper(
                    LoadPage.X, LoadPage.Y, LoadPage.Z,
                    LoadPage.A, LoadPage.B, LoadPage.C);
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
                // The default values come from fixed names and are narrowed to float. A failing
                // read stops here and keeps the fields that were already set.
                LoadPage.Mass = (float)Measurement.Robot.KRLVariables["$DEF_L_M"].ConvertToDouble(true);

                LoadPage.X = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.X"].ConvertToDouble(true);
                LoadPage.Y = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.Y"].ConvertToDouble(true);
                LoadPage.Z = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.Z"].ConvertToDouble(true);
                LoadPage.A = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.A"].ConvertToDouble(true);
                LoadPage.B = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.B"].ConvertToDouble(true);
                LoadPage.C = (float)Measurement.Robot.KRLVariables["$DEF_L_CM.C"].ConvertToDouble(true);

                LoadPage.JX = (float)Measurement.Robot.KRLVariables["$DEF_L_J.X"].ConvertToDouble(true);
                LoadPage.JY = (float)Measurement.Robot.KRLVariables["$DEF_L_J.Y"].ConvertToDouble(true);
                LoadPage.JZ = (float)Measurement.Robot.KRLVariables["$DEF_L_J.Z"].ConvertToDouble(true);
            }
            catch (System.Exception ex)
            {
                MessageHelper.SendInfo(ex);
            }
        }
        #endregion
    }
}

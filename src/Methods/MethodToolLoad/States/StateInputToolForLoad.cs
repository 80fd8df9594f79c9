/*
 * Tool-input state used in load measurement, with the tool name field locked against editing.
 * Apart from that lock, page setup and language handling come from StateInputTool.
 */
using BelneVel.Measurement.IStates;
using BelneVel.Measurement.StatesCommon;

namespace BelneVel.Measurement.Methods.MethodToolLoad.States
{
    /// <summary>
    /// StateInputToolForLoad, Read-only.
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
    public class StateInputToolForLoad : StateInputTool
    {
        #region Constructors

        public StateInputToolForLoad(Measurement measCtrl, MeasuredData measuredData)
            : base(measCtrl, measuredData)
        { }

        #endregion

        #region implementing StatesCommon.StateInputTool
    	protected override void InitPageProperties()
        {
            // The read-only flag is set before the base setup runs.
            MeasurementDataPage.NameIsReadOnly = true;
            base.InitPageProperties();
        }

        public override void NewLanguage()
        {
            // NewLanguage goes straight to the inherited OnNewLanguage.
            OnNewLanguage();
        }

        #endregion
    }
}

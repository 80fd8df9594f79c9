using BelneVel;

namespace BelneVel.Measurement.StatesCommon.Errors
{
	/// <summary>
	/// Summary description for StateErrorNaN.
	/// </summary>
	public class StateErrorNaN : StateErrorSimple
	{
		/// <summary>
		/// Shows the message found under LanguageKey.NAN, with no points or values displayed.
		/// </summary>
		public StateErrorNaN(Measurement measCtrl, MeasuredData measuredData)
			: base(measCtrl, measuredData, LanguageKey.NAN)
		{
		}
	}
}

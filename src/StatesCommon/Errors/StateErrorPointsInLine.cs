/*
 * Error state whose page shows the language string for the POINTS_IN_A_LINE key, with all page
 * handling inherited from StateErrorSimple.
 */
using BelneVel;

namespace BelneVel.Measurement.StatesCommon.Errors
{
	/// <summary>
	/// Summary description for StateErrorPointsInLine.
	/// </summary>
	public class StateErrorPointsInLine : StateErrorSimple
	{
		public StateErrorPointsInLine(Measurement measCtrl, MeasuredData measuredData)
			: base(measCtrl, measuredData, LanguageKey.POINTS_IN_A_LINE)
		{
		}
	}
}

/*
 * Holds the measurement tolerances: the maximum error, the minimum point distances for tool and
 * base, and the minimum base angle. It also defines their defaults and allowed limits as
 * constants, and its copy constructor copies all four values.
 */
using System;

namespace BelneVel.Measurement
{
	public class ToleranceData
	{
		public const Double MaxErrorDefault = 5.0;
		/// <summary>
		/// The Min and Max limits are not enforced here; the fields accept any value.
		/// </summary>
		public const Double MinErr          = 0.0;
		public const Double MaxErr          = 200.0;

		public const Double ToolMinDistDefault = 8.0;
		public const Double BaseMinDistDefault = 50.0;
		public const Double MinDist            = 0.0;
		public const Double MaxDist            = 200.0;

		public const Double BaseMinAngleDefault   = 2.5;
		public const Double MinAngle              = 0.0;
		public const Double MaxAngle              = 360.0;

		public Double MaxError    = MaxErrorDefault;

		public Double ToolMinDist = ToolMinDistDefault;
		public Double BaseMinDist = BaseMinDistDefault;

		public Double BaseMinAngle = BaseMinAngleDefault;

		public ToleranceData()
		{}

		/// <summary>
		/// Copies values only, so changing the copy leaves td unchanged.
		/// </summary>
		public ToleranceData(ToleranceData td)
		{
			this.MaxError     = td.MaxError;
			this.ToolMinDist  = td.ToolMinDist;
			this.BaseMinDist  = td.BaseMinDist;
			this.BaseMinAngle = td.BaseMinAngle;
		}
	}	//	public class ToleranceData
}	//	namespace BelneVel.Measurement

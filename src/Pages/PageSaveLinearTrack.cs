/*
 * A PageMeasurementData page that, when it gets focus and DoUpdate is set, passes measuredData to
 * the controller's startPointUpdate after the usual focus handling.
 */
using System;
using System.Windows.Forms;
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.Measurement.UserControls;

namespace BelneVel.Measurement.Pages
{
	/// <summary>
	/// Summary description for PageSaveLinearTrack.
	/// </summary>
	public class PageSaveLinearTrack : PageMeasurementData
	{
		public bool DoUpdate;
		public MeasuredData measuredData;

		public PageSaveLinearTrack(Measurement measCtrl) : 
			base(measCtrl)
		{
		}

		#region Event Handler
		protected override void OnGotFocus(System.EventArgs e)
		{
			SetFocus();

			base.OnGotFocus(e);

			// DoUpdate is never cleared here, so every later focus gain starts the update again.
			if(this.DoUpdate)
			{
				this.measCtrl.startPointUpdate(this.measuredData);
			}
		}
		#endregion
	}
}

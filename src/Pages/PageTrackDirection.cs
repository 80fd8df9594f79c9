using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BelneVel.Measurement.UserControls;


namespace BelneVel.Measurement.Pages
{
	/// <summary>
	/// Reuses the working-direction page for a track direction: the same combo, without the 5D/6D
	/// choice.
	/// </summary>
	public class PageTrackDirection : PageWorkingDirection
	{
		private System.ComponentModel.Container components = null;

		public PageTrackDirection (Measurement measCtrl) : base(measCtrl)
		{
			//
			// Hide 5D / 6D stuff: we don't need that for direction.
			//
			Hide5D6D();
			// The instruction label grows to 64 pixels high, so the direction combo moves down
			// into the place of the hidden method combo.
			EnlargeToDoDesc();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}

			base.Dispose( disposing );
		}

		//---------------------------------------------
		// Properties
		//---------------------------------------------

		/// <summary>
		/// Gets or sets the user selection for the track direction
		/// </summary>
		public int TrackDirection 
		{
			set { WorkingDirection = value; } 
			get { return WorkingDirection; }
		}
		/// <summary>
		/// Sets the Label for the track direction
		/// </summary>
		public string TrackDirectionLabel
		{
			set { WorkingDirectionLabel = value; }
		}

		public void Hide5D6D()
		{
			// A hidden combo cannot be entered, so +/- keys never reach the method combo.
			cmbDimension.Visible = false;
			lblDimension.Visible = false;
			lblDimensionDesc.Visible = false;
		}
		public void EnlargeToDoDesc()
		{
			//----------- increase ToDo-Area & combobox
			lblToDo.Size = new System.Drawing.Size(224,64);
			cmbWorkingDirection.Location = new System.Drawing.Point(160, 192);
		}
	}
}

/*
 * A placeholder page showing a fixed label that the chosen measurement method is not supported; it
 * holds no state and handles no input.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.Measurement.UserControls;

namespace BelneVel.Measurement.Pages
{
	public class PageNotSupported : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label label1;

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PageNotSupported()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Builds only the single fixed label; the page has no other content.
		/// </summary>
		private void InitializeComponent()
		{
			this.label1 = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(16, 16);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(216, 64);
			this.label1.TabIndex = 0;
			this.label1.Text = "The chosen measurement method is not supported at this time.";
			// 
			// PageNotSupported
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.label1});
			this.Name = "PageNotSupported";
			this.Size = new System.Drawing.Size(240, 300);
			this.ResumeLayout(false);
		}
	}// end of PageNotSupported
}

/*
 * A user control that shows a read-only index and frame name above a grid of point data. Callers
 * fill it only through write-only setters and methods, which pass each value straight to a child
 * control. Clicking any child gives the page focus.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace BelneVel.Measurement.Pages
{
	/// <summary>
	/// Summary description for PageMeasurementPointsSimple.
	/// </summary>
	public class PageMeasurementPointsSimple : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblIndex;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtName;
		private System.Windows.Forms.Label lblName;
		private BelneVel.Measurement.UserControls.CtrlPointsData ctrlPointsData;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtIndex;
		/// <summary> 
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PageMeasurementPointsSimple()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
		}

		/// <summary> 
		/// Clean up any resources being used.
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

		public string IndexLabel
		{
			set
			{
				this.lblIndex.Text = value;
			}
		}

        /// <summary>
        /// Shown as the integer's ToString() text in a read-only box that the user cannot tab into.
        /// </summary>
        public int Index
		{
			set
			{
                this.txtIndex.Text = value.ToString();
			}
		}

		public string NameLabel
		{
			set
			{
				this.lblName.Text = value;
			}
		}

        public string FrameName
		{
			set
			{
                this.txtName.Text = value;
			}
		}

        /// <summary>
        /// Any value of zero or less hides the grid. The value is still forwarded, so 0 hides the
        /// grid and also sets its count to 0.
        /// </summary>
        public int PointsDisplayed
        {
            set
            {
                if ( value > 0 )
                    ctrlPointsData.Visible = true;
                else
                    ctrlPointsData.Visible = false;

                ctrlPointsData.NumberOfPointsToShow = value;
            }
        }

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.ctrlPointsData = new BelneVel.Measurement.UserControls.CtrlPointsData();
            this.lblIndex = new System.Windows.Forms.Label();
            this.txtName = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
            this.lblName = new System.Windows.Forms.Label();
            this.txtIndex = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
            this.SuspendLayout();
            // 
            // ctrlPointsData
            // 
            this.ctrlPointsData.Location = new System.Drawing.Point(0, 102);
            this.ctrlPointsData.Name = "ctrlPointsData";
            this.ctrlPointsData.NumberOfPointsToShow = 4;
            this.ctrlPointsData.Size = new System.Drawing.Size(344, 184);
            this.ctrlPointsData.TabIndex = 3;
            this.ctrlPointsData.Click += new System.EventHandler(this.lblOnClick);
            // 
            // lblIndex
            // 
            this.lblIndex.Location = new System.Drawing.Point(112, 8);
            this.lblIndex.Name = "lblIndex";
            this.lblIndex.Size = new System.Drawing.Size(176, 16);
            this.lblIndex.TabIndex = 0;
            this.lblIndex.Text = "lblIndex:";
            this.lblIndex.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.lblIndex.Click += new System.EventHandler(this.lblOnClick);
            // 
            // txtName
            // 
            this.txtName.Location = new System.Drawing.Point(16, 56);
            this.txtName.MaxLength = 24;
            this.txtName.Name = "txtName";
            this.txtName.ReadOnly = true;
            this.txtName.Size = new System.Drawing.Size(320, 20);
            this.txtName.TabIndex = 5;
            this.txtName.TabStop = false;
            this.txtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtName.Click += new System.EventHandler(this.lblOnClick);
            // 
            // lblName
            // 
            this.lblName.Location = new System.Drawing.Point(16, 40);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(320, 16);
            this.lblName.TabIndex = 4;
            this.lblName.Text = "lblNameDesc:";
            this.lblName.Click += new System.EventHandler(this.lblOnClick);
            // 
            // txtIndex
            // 
            this.txtIndex.Location = new System.Drawing.Point(296, 8);
            this.txtIndex.MaxLength = 24;
            this.txtIndex.Name = "txtIndex";
            this.txtIndex.ReadOnly = true;
            this.txtIndex.Size = new System.Drawing.Size(40, 20);
            this.txtIndex.TabIndex = 6;
            this.txtIndex.TabStop = false;
            this.txtIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtIndex.Click += new System.EventHandler(this.lblOnClick);
            // 
            // PageMeasurementPointsSimple
            // 
            this.Controls.Add(this.txtIndex);
            this.Controls.Add(this.txtName);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.ctrlPointsData);
            this.Controls.Add(this.lblIndex);
            this.Name = "PageMeasurementPointsSimple";
            this.Size = new System.Drawing.Size(344, 300);
            this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Shared Click handler for every child. ContainsFocus is also true when a child holds
		/// focus, so focus is requested only when neither the page nor any child has it.
		/// </summary>
		private void lblOnClick( object sender, EventArgs e )
		{
			if ( !ContainsFocus )
				Focus();
		}

		/// <summary>
		/// The four labels become column labels in argument order.
		/// </summary>
		public void SetPointLabels( string p1, string p2, string p3, string p4 )
		{
			ctrlPointsData.SetColumnLabels( new String[] { p1, p2, p3, p4 } );
		}

		/// <summary>
		/// The six names become row labels, in the order x, y, z, a, b, c.
		/// </summary>
		public void SetCoordinateLabels( string x, string y, string z, string a, string b, string c )
		{
			ctrlPointsData.SetRowLabels( new String[] { x, y, z, a, b, c } );
		}

		public void SetPoint( int nIndex, double[] dPoint )
		{
			// Passes the index and array unchanged; no checks are made here.
			ctrlPointsData.SetPointData( nIndex, dPoint );
		}
	}
}

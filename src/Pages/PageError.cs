using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using BelneVel.Measurement.UserControls;

namespace BelneVel.Measurement.Pages
{
	/// <summary>
	/// Description of PageError.
	/// </summary>
	public class PageError : System.Windows.Forms.UserControl
	{
        //KRC use special culture format. (because floats are in en-US)
        CultureInfo krcCulture = new System.Globalization.CultureInfo("en-US");

        //Label controls
        private System.Windows.Forms.Label lblErrorMsg;
        private System.Windows.Forms.Label lblCurrentValue;
        private System.Windows.Forms.Label lblLimitValue;
        private System.Windows.Forms.Label lblCurrentValueDesc;
        private System.Windows.Forms.Label lblLimitValueDesc;

        private CtrlPointsData ctrlPointsData;

        /// <summary>
        /// No designer component is ever added, so this can stay null and Dispose checks for that.
        /// </summary>
        private System.ComponentModel.Container components = null;  // Required by the Windows Form designer 
		
		public PageError()
		{
            InitializeComponent();
		}
		
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Description: Label text for DKError
        /// </summary>
        public string ErrorMsg
        {
            set
            {
                //set Label Text for the error message
                lblErrorMsg.Text = value;
            }
        }

        /// <summary>
        /// Label text for the DKErrorResult, that shows the value of the error
        /// </summary>
        public string CurrentValueLabel
        {
            set
            {
                lblCurrentValueDesc.Text = value;
            }
        }

        /// <summary>
        /// Value of this variable is set to the label that shows the difference in
        /// the previous and current 3d point measured in mm
        /// </summary>
        public double CurrentValue
        {
            set
            {
                // en-US with "F3" always gives a point separator and three decimals, whatever the
                // system culture. Example: 1.5 shows as "1.500".
                lblCurrentValue.Text = value.ToString("F3", krcCulture);
            }
        }

        /// <summary>
        /// Label text for the DKCriticalValue, that shows the upper limit
        /// </summary>
        public string LimitValueLabel
        {
            set
            {
                lblLimitValueDesc.Text = value;
            }
        }
        /// <summary>
        /// Value of show the upper limit in mm
        /// </summary>
        public double LimitValue
        {
            set
            {
                // Same format as CurrentValue, so both values line up at three decimals.
                lblLimitValue.Text = value.ToString("F3", krcCulture);
            }
        }

        /// <summary>
        /// Controls how many points are displayed (set the number of points wanted)
        /// </summary>
        public int PointsDisplayed
        {
            set
            {
                // Zero or a negative count hides the table, but the value is still passed on to
                // NumberOfPointsToShow.
                if (value > 0)
                {
                    // Necessary to change by call from StateMeasureWrist that the table is shown
                    ctrlPointsData.Visible = true;
                }
                else
                {
                    ctrlPointsData.Visible = false;
                }

                ctrlPointsData.NumberOfPointsToShow = value;
                

                // Move error labels
                int iSpace = 6;	// Space between label and right border

                // Positions follow the page width at the time of this call, so a later resize
                // moves nothing until PointsDisplayed is set again. Example: width 328, value
                // label 48 and iSpace 6 give newX = 274.
                int newX = this.Size.Width - this.lblLimitValue.Size.Width - iSpace;

                lblLimitValue.Location = new Point(newX, lblLimitValue.Location.Y);
                lblCurrentValue.Location = new Point(newX, lblCurrentValue.Location.Y);

                // Resize Labels with texts
                newX = this.Size.Width - this.lblLimitValue.Size.Width - iSpace * 3;
                
                lblLimitValueDesc.Size = new Size(newX, lblLimitValueDesc.Size.Height);
                lblCurrentValueDesc.Size = new Size(newX, lblCurrentValueDesc.Size.Height);

                // Example: 328 - 12 gives a 316-wide message with 6 free on each side.
                lblErrorMsg.Size = new Size(this.Size.Width - iSpace * 2, lblErrorMsg.Size.Height);
            }
        }

        /// <summary>
        /// Shows or hides the value labels (after next set call)
        /// </summary>
        public bool CurrentValueVisible
        {
            set
            {
                // The description labels start hidden in the designer and the value labels start
                // visible. This setter always sets both to the same state.
                lblCurrentValue.Visible = value;
                lblCurrentValueDesc.Visible = value;
            }
        }

        /// <summary>
        /// Shows or hides the value labels (after next set call)
        /// </summary>
        public bool LimitValueVisible
        {
            set
            {
                lblLimitValue.Visible = value;
                lblLimitValueDesc.Visible = value;
            }
        }

        /// <summary>
        /// Sets the labels (column) for all possible points (sets the name of the points shown)
        /// </summary>
        /// <param name="p1">label for first point</param>
        /// <param name="p2">label for second point</param>
        /// <param name="p3">label for third point</param>
        /// <param name="p4">label for fourth point</param>
        public void SetPointLabels(string p1, string p2, string p3, string p4)
        {
            //set labels for the points displayed in the datagrid
            ctrlPointsData.SetColumnLabels(new string[] { p1, p2, p3, p4 });
        }

        /// <summary>
        /// Sets the labels (rows) for all possible dimensions (x, y, z, a, b, c)
        /// </summary>
        /// <param name="x">label for X</param>
        /// <param name="y">label for Y</param>
        /// <param name="z">label for Z</param>
        /// <param name="a">label for A</param>
        /// <param name="b">label for B</param>
        /// <param name="c">label for C</param>
        public void SetCoordinateLabels(string x, string y, string z, string a, string b, string c)
        {
            //lables for the values displayed in the datagrid
            ctrlPointsData.SetRowLabels(new string[] { x, y, z, a, b, c });
        }

        /// <summary>
        /// Sets Point values (the headline rows: x, y, z, A, B, C (values set with the Set...Labels functions)
        /// </summary>
        /// <param name="nIndex">Col (0..3) (the point number defined by the SetPointLabels function)</param>
        /// <param name="dPoint">Double array of new values</param>
        public void SetPoint(int nIndex, double[] dPoint)
        {
            //points are entered into a vertical datagrid
            ctrlPointsData.SetPointData(nIndex, dPoint);
        }

		#region Code generated by Designer
		/// <summary>
		/// Every child control routes Click to lblOnClick. The points table starts hidden with 4
		/// points.
		/// </summary>
		private void InitializeComponent()
		{
            this.ctrlPointsData = new CtrlPointsData();
            this.lblErrorMsg = new System.Windows.Forms.Label();
            this.lblCurrentValue = new System.Windows.Forms.Label();
            this.lblLimitValue = new System.Windows.Forms.Label();
            this.lblCurrentValueDesc = new System.Windows.Forms.Label();
            this.lblLimitValueDesc = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // ctrlPointsData
            // 
            this.ctrlPointsData.Location = new System.Drawing.Point(-8, 112);
            this.ctrlPointsData.Name = "ctrlPointsData";
            this.ctrlPointsData.NumberOfPointsToShow = 4;
            this.ctrlPointsData.Size = new System.Drawing.Size(392, 184);
            this.ctrlPointsData.TabIndex = 3;
            this.ctrlPointsData.Visible = false;
            this.ctrlPointsData.Click += new System.EventHandler(this.lblOnClick);
            // 
            // lblErrorMsg
            // 
            this.lblErrorMsg.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblErrorMsg.Location = new System.Drawing.Point(8, 8);
            this.lblErrorMsg.Name = "lblErrorMsg";
            this.lblErrorMsg.Size = new System.Drawing.Size(328, 30);
            this.lblErrorMsg.TabIndex = 0;
            this.lblErrorMsg.Text = "error message text";
            this.lblErrorMsg.Click += new System.EventHandler(this.lblOnClick);
            // 
            // lblCurrentValue
            // 
            this.lblCurrentValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblCurrentValue.Location = new System.Drawing.Point(264, 48);
            this.lblCurrentValue.Name = "lblCurrentValue";
            this.lblCurrentValue.Size = new System.Drawing.Size(48, 20);
            this.lblCurrentValue.TabIndex = 4;
            this.lblCurrentValue.Click += new System.EventHandler(this.lblOnClick);
            // 
            // lblLimitValue
            // 
            this.lblLimitValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblLimitValue.Location = new System.Drawing.Point(264, 80);
            this.lblLimitValue.Name = "lblLimitValue";
            this.lblLimitValue.Size = new System.Drawing.Size(48, 20);
            this.lblLimitValue.TabIndex = 5;
            this.lblLimitValue.Click += new System.EventHandler(this.lblOnClick);
            // 
            // lblCurrentValueDesc
            // 
            this.lblCurrentValueDesc.Location = new System.Drawing.Point(8, 40);
            this.lblCurrentValueDesc.Name = "lblCurrentValueDesc";
            this.lblCurrentValueDesc.Size = new System.Drawing.Size(248, 30);
            this.lblCurrentValueDesc.TabIndex = 6;
            this.lblCurrentValueDesc.Text = "Current Value:";
            this.lblCurrentValueDesc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblCurrentValueDesc.Visible = false;
            this.lblCurrentValueDesc.Click += new System.EventHandler(this.lblOnClick);
            // 
            // lblLimitValueDesc
            // 
            this.lblLimitValueDesc.Location = new System.Drawing.Point(8, 72);
            this.lblLimitValueDesc.Name = "lblLimitValueDesc";
            this.lblLimitValueDesc.Size = new System.Drawing.Size(248, 30);
            this.lblLimitValueDesc.TabIndex = 7;
            this.lblLimitValueDesc.Text = "Limit:";
            this.lblLimitValueDesc.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.lblLimitValueDesc.Visible = false;
            this.lblLimitValueDesc.Click += new System.EventHandler(this.lblOnClick);
            // 
            // PageError
            // 
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
									this.lblLimitValueDesc,
									this.lblCurrentValueDesc,
									this.lblLimitValue,
									this.lblCurrentValue,
									this.ctrlPointsData,
									this.lblErrorMsg});
            this.Name = "PageError";
            this.Size = new System.Drawing.Size(328, 300);
            this.ResumeLayout(false);

        }

		#endregion

        /// <summary>
        /// Handle click on Error Page.
        /// Focus the page if it does not contain the focus yet.
        /// </summary>
        private void lblOnClick(object sender, EventArgs e)
        {
            // Clicks on any child land here. Focus is only taken when it is outside the page, so a
            // control inside that already holds focus keeps it.
            if (!this.ContainsFocus)
            {
                this.Focus();
            }
        }
    }
}

/*
 * Shows a grid of read-only values for measured points. Six row labels sit down the left side.
 * Each point has a header label and, below it, six value labels in its own column. The constructor
 * sets the grid sizes and spacing and then calls InitBaseComponents, which creates and places
 * every label. NumberOfPointsToShow hides columns, the Set methods fill in text, and a click on
 * any label is raised as this control's Click.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

using BelneVel.Measurement;

namespace BelneVel.Measurement.UserControls
{
	/// <summary>
	/// Summary description for CtrlPointsData.
	/// </summary>
	public class CtrlPointsData : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Indexed as [point][coordinate]. The outer length is nNumberMeasuredPoints and each inner
		/// array holds 6 labels.
		/// </summary>
		protected System.Windows.Forms.Label[][] lblFrameValue;
		protected System.Windows.Forms.Label[] lblCoordinateLabel;
		protected System.Windows.Forms.Label[] lblPointLabel;
		private int nCtrlWidth;
		private int nXOffset;
		private int nYOffset;
		/// <summary>
		/// Sets the array sizes only once, in InitBaseComponents. Later loops rely on it still
		/// matching those sizes.
		/// </summary>
		private int nNumberMeasuredPoints;
		private int nNumberPointsVisible;
		private System.ComponentModel.Container components;

		/// <summary>
		/// A fixed culture, so values are formatted with a '.' decimal separator whatever the
		/// thread culture is.
		/// </summary>
		System.Globalization.CultureInfo krcCulture = new System.Globalization.CultureInfo("en-US");

		public CtrlPointsData()
		{
			// These values must be assigned before InitBaseComponents runs, because it reads them
			// to size the arrays and lay out the grid.
			nNumberMeasuredPoints	= 4;
			nNumberPointsVisible	= 4;
			nCtrlWidth	= 60;
			nXOffset	= 8;
			nYOffset	= 2;
			InitBaseComponents();
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		public int NumberOfPointsToShow
		{
			get{return nNumberPointsVisible;}
			// The row labels are hidden only when the value is 0. Columns below the value are
			// shown and the rest are hidden, so 2 shows points 0 and 1 and hides 2 and 3. A value
			// above nNumberMeasuredPoints, or below 0, indexes outside the arrays and throws
			// IndexOutOfRangeException.
			set
			{
				nNumberPointsVisible = value;
				int nIndex;
				for (nIndex = 0; nIndex < 6; nIndex++)
				{
					if (nNumberPointsVisible == 0)
					{
						lblCoordinateLabel[nIndex].Visible = false;
					}
					else
					{
						lblCoordinateLabel[nIndex].Visible = true;
					}
				}
				for (nIndex = 0; nIndex < nNumberPointsVisible; nIndex++)
				{
					lblPointLabel[nIndex].Visible = true;
					int nDataIndex;
					for (nDataIndex = 0; nDataIndex < 6; nDataIndex++)
					{
						lblFrameValue[nIndex][nDataIndex].Visible = true;
					}
				}
				for (nIndex = nNumberPointsVisible; nIndex < nNumberMeasuredPoints; nIndex++)
				{
					lblPointLabel[nIndex].Visible = false;
					int nDataIndex;
					for (nDataIndex = 0; nDataIndex < 6; nDataIndex++)
					{
						lblFrameValue[nIndex][nDataIndex].Visible = false;
					}
				}
			}
		}

		/// <summary>
		/// The array may hold at most nNumberMeasuredPoints entries. Headers past the end of a
		/// shorter array keep their old text.
		/// </summary>
		public void SetColumnLabels(string[] strColumnLabels)
		{
			for (int nIndex = 0; nIndex < strColumnLabels.Length; nIndex++)
			{
				lblPointLabel[nIndex].Text = strColumnLabels[nIndex];
			}
		}

		/// <summary>
		/// The array may hold at most six entries, one for each row label.
		/// </summary>
		public void SetRowLabels(string[] strRowLabels)
		{
			for (int nIndex = 0; nIndex < strRowLabels.Length; nIndex++)
			{
				lblCoordinateLabel[nIndex].Text = strRowLabels[nIndex];
			}
		}
		/// <summary>
		/// Each value is cast to Single and then formatted with three decimals, so 1.23456 is shown
		/// as "1.235". dPointData may hold at most six values, and columns past its length keep
		/// their old text.
		/// </summary>
		public void SetPointData(int nPointIndex, double[] dPointData)
		{
			for (int nDataIndex = 0; nDataIndex < dPointData.Length; nDataIndex++)
			{
				lblFrameValue[nPointIndex][nDataIndex].Text = ((Single)dPointData[nDataIndex]).ToString("F3", krcCulture);
			}
		}

		/// <summary>
		/// Clears every value cell, including hidden columns, but leaves the header and row label
		/// text as it was.
		/// </summary>
		public void SetPointDataBlank()
		{
			for (int nPointIndex = 0; nPointIndex < nNumberMeasuredPoints; nPointIndex++)
			{
				for (int nDataIndex = 0; nDataIndex < 6; nDataIndex++)
				{
					lblFrameValue[nPointIndex][nDataIndex].Text="";
				}
			}
		}

		/// <summary>
		/// y is increased before each row is placed, so row 0 lands at 2 + 24 + 2 = 28 and each
		/// following row 26 lower, down to 158. The header row stays at y = 2.
		/// </summary>
		private void InitBaseComponents()
		{
			int nXLocation	= 8;
			int nYLocation	= 2;

			lblPointLabel	= new Label[nNumberMeasuredPoints];
			lblFrameValue	= new Label[nNumberMeasuredPoints][];
			for (int nIndex = 0; nIndex < nNumberMeasuredPoints; nIndex++)
			{
				lblFrameValue[nIndex] = new Label[6];
			}
			lblCoordinateLabel = new Label[6];
			for (int nIndex = 0; nIndex < 6; nIndex++)
			{
				lblCoordinateLabel[nIndex]					= new Label();
				lblCoordinateLabel[nIndex].Size				= new System.Drawing.Size(48,24);
				lblCoordinateLabel[nIndex].TextAlign		= ContentAlignment.MiddleRight;
				nYLocation += lblCoordinateLabel[nIndex].Size.Height + nYOffset;
				lblCoordinateLabel[nIndex].Location			= new Point(nXLocation,nYLocation);
				lblCoordinateLabel[nIndex].Text				= "label";
				lblCoordinateLabel[nIndex].Click			+= new EventHandler(this.lblOnClick);

			}
			// The first point column starts at 8 + 48 + 8 = 64. Each later column moves right by
			// 60 + 8, giving 64, 132, 200 and 268.
			nXLocation					+= lblCoordinateLabel[0].Size.Width + nXOffset;

			for (int nPointIndex = 0; nPointIndex < nNumberMeasuredPoints; nPointIndex++)
			{
				nYLocation = 2;
				lblPointLabel[nPointIndex]					= new Label();
				lblPointLabel[nPointIndex].Size				= new Size(nCtrlWidth, 24);
				lblPointLabel[nPointIndex].Location			= new Point(nXLocation , nYLocation);
				lblPointLabel[nPointIndex].TextAlign		= ContentAlignment.MiddleCenter;
				lblPointLabel[nPointIndex].Text				= "Point n";
				lblPointLabel[nPointIndex].Click			+= new EventHandler(this.lblOnClick);
				for (int nFrameIndex = 0; nFrameIndex < 6; nFrameIndex++)
				{
					lblFrameValue[nPointIndex][nFrameIndex]					= new Label();
					lblFrameValue[nPointIndex][nFrameIndex].BorderStyle		= BorderStyle.Fixed3D;
					lblFrameValue[nPointIndex][nFrameIndex].Size			= new Size(nCtrlWidth, 24);
					lblFrameValue[nPointIndex][nFrameIndex].TextAlign		= ContentAlignment.MiddleRight;
					nYLocation += lblFrameValue[nPointIndex][nFrameIndex].Size.Height + nYOffset;
					lblFrameValue[nPointIndex][nFrameIndex].Location		= new Point(nXLocation , nYLocation);
					lblFrameValue[nPointIndex][nFrameIndex].Click			+= new EventHandler(this.lblOnClick);
					// This placeholder text stays until SetPointData or SetPointDataBlank replaces
					// it.
					lblFrameValue[nPointIndex][nFrameIndex].Text			= "-9999.999";
				}
				nXLocation += lblFrameValue[nPointIndex][0].Size.Width + nXOffset;
			}

			#region Component Designer generated code
			// Layout is suspended while the 6 + 4 × 7 = 34 labels are added, and it resumes once
			// at the end.
			this.SuspendLayout();

			for (int nIndex = 0; nIndex < 6; nIndex++)
			{
				this.Controls.AddRange(new System.Windows.Forms.Control[] {lblCoordinateLabel[nIndex]});
			}

			for (int nPointIndex = 0; nPointIndex < nNumberMeasuredPoints; nPointIndex++)
			{
				this.Controls.AddRange(new System.Windows.Forms.Control[] {lblPointLabel[nPointIndex]});
				for (int nFrameIndex = 0; nFrameIndex < 6; nFrameIndex++)
				{
					this.Controls.AddRange(new System.Windows.Forms.Control[] {lblFrameValue[nPointIndex][nFrameIndex]});
				}
			}
			this.ResumeLayout(false);

			#endregion
		}
		/// <summary>
		/// Shared by every label, so a click anywhere in the grid reaches subscribers to this
		/// control's Click event.
		/// </summary>
		private void lblOnClick(object sender, System.EventArgs e)
		{
			this.OnClick(e);
		}

	}
}

/*
 * A Windows Forms user control that edits four tolerance values: tool minimum distance, base
 * minimum distance, base minimum angle and maximum error. Each value is shown in a text box and
 * exposed as a double property that writes two decimals and reads with en-US number rules. Key
 * handlers limit which characters can be typed and let the Up and Down arrows move between fields
 * like Tab and Shift+Tab. AreValuesValid first checks that every field parses, then checks each
 * value against the ToleranceData ranges. It reports problems through MessageHelper and moves
 * focus to the field at fault.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelneVel.Measurement.UserControls;
using System.Globalization;
using BelneVel.Measurement.Pages;

namespace BelneVel.Measurement.Pages
{
	/// <summary>
	/// Summary description for PageTolerances.
	/// </summary>
	public class PageTolerances : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.GroupBox grpTool;
		private System.Windows.Forms.Label lblToolMinDist;
		private System.Windows.Forms.TextBox txtToolMinDist;
		private System.Windows.Forms.GroupBox grpBase;
		private System.Windows.Forms.TextBox txtBaseMinDist;
		private System.Windows.Forms.Label lblBaseMinDist;
		private System.Windows.Forms.TextBox txtBaseMinAngle;
		private System.Windows.Forms.Label lblBaseMinAngle;
		private System.Windows.Forms.GroupBox grpMaxError;
		private System.Windows.Forms.TextBox txtMaxError;
		private System.Windows.Forms.Label lblMaxError;
		/// <summary>
		/// Target for wrapping when Up is pressed on the first field; TxtOnCursorDownUp assigns it
		/// on every key down.
		/// </summary>
		private System.Windows.Forms.Control ctrlLastTabStop;
		/// <summary>
		/// A fixed en-US culture keeps the decimal separator as '.', which matches the '.' that
		/// TxtOnKeyPress lets through; a ',' can never be typed.
		/// </summary>
		private System.Globalization.CultureInfo krcCulture = new System.Globalization.CultureInfo("en-US");

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		public PageTolerances()
		{		
			ctrlLastTabStop = null;
			//
			// This call is required by the Windows.Forms Designer.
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
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Properties
		/// <summary>
		/// The caption properties below are write-only setters that replace the designer's default
		/// texts.
		/// </summary>
		public string ToolGroupLabel
		{
			set
			{
				this.grpTool.Text = value;
			}
		}

		public string ToolMinDistLabel
		{
			set
			{
				this.lblToolMinDist.Text = value;
			}
		}

		public string BaseGroupLabel
		{
			set
			{
				this.grpBase.Text = value;
			}
		}

		public string BaseMinDistLabel
		{
			set
			{
				this.lblBaseMinDist.Text = value;
			}
		}

		public string BaseMinAngleLabel
		{
			set
			{
				this.lblBaseMinAngle.Text = value;
			}
		}

		public string MaxErrorLabel
		{
			set
			{
				this.lblMaxError.Text = value;
			}
		}

		/// <summary>
		/// Returns -1 for any text that fails to parse, such as "" or "1.2.3", and also for a typed
		/// "-1". The setter rounds to two decimals, so 3 is written as "3.00" and 2.345 is written
		/// as "2.35" or "2.34" by standard formatting.
		/// </summary>
		public double ToolMinDist
		{
			get
			{
				double result;
				try
				{
					result = double.Parse(this.txtToolMinDist.Text,krcCulture);
				}
				catch (Exception)
				{
					result = -1;
				}
				return result;
			}
			set
			{
				this.txtToolMinDist.Text = value.ToString("F2",krcCulture);
			}
		}

		/// <summary>
		/// Uses the same parse and format rules as ToolMinDist, including -1 on failure.
		/// </summary>
		public double BaseMinDist
		{
			get
			{
				double result;
				try
				{
					result = double.Parse(this.txtBaseMinDist.Text,krcCulture);
				}
				catch (Exception)
				{
					result = -1;
				}
				return result;
			}
			set
			{
				this.txtBaseMinDist.Text = value.ToString("F2",krcCulture);
			}
		}

		/// <summary>
		/// Uses the same parse and format rules as ToolMinDist; the value is an angle, not a
		/// distance.
		/// </summary>
		public double BaseMinAngle
		{
			get
			{
				double result;
				try
				{
					result = double.Parse(this.txtBaseMinAngle.Text,krcCulture);
				}
				catch (Exception)
				{
					result = -1;
				}
				return result;
			}
			set
			{
				this.txtBaseMinAngle.Text = value.ToString("F2",krcCulture);
			}
		}

		/// <summary>
		/// Uses the same parse and format rules as ToolMinDist.
		/// </summary>
		public double MaxError
		{
			get
			{
				double result;
				try
				{
					result = double.Parse(this.txtMaxError.Text,krcCulture);
				}
				catch (Exception)
				{
					result = -1;
				}
				return result;
			}
			set
			{
				this.txtMaxError.Text = value.ToString("F2",krcCulture);
			}
		}
		#endregion

		#region Windows Form Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.grpTool = new System.Windows.Forms.GroupBox();
			this.txtToolMinDist = new System.Windows.Forms.TextBox();
			this.lblToolMinDist = new System.Windows.Forms.Label();
			this.grpBase = new System.Windows.Forms.GroupBox();
			this.txtBaseMinAngle = new System.Windows.Forms.TextBox();
			this.lblBaseMinAngle = new System.Windows.Forms.Label();
			this.txtBaseMinDist = new System.Windows.Forms.TextBox();
			this.lblBaseMinDist = new System.Windows.Forms.Label();
			this.grpMaxError = new System.Windows.Forms.GroupBox();
			this.txtMaxError = new System.Windows.Forms.TextBox();
			this.lblMaxError = new System.Windows.Forms.Label();
			this.grpTool.SuspendLayout();
			this.grpBase.SuspendLayout();
			this.grpMaxError.SuspendLayout();
			this.SuspendLayout();
			// 
			// grpTool
			// 
			this.grpTool.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.txtToolMinDist,
																				  this.lblToolMinDist});
			this.grpTool.Location = new System.Drawing.Point(4, 8);
			this.grpTool.Name = "grpTool";
			this.grpTool.Size = new System.Drawing.Size(232, 56);
			this.grpTool.TabIndex = 0;
			this.grpTool.TabStop = false;
			this.grpTool.Text = "Tool measurement";
			this.grpTool.Click += new System.EventHandler(this.lblOnClick);
			// 
			// txtToolMinDist
			// 
			this.txtToolMinDist.Location = new System.Drawing.Point(184, 24);
			this.txtToolMinDist.Name = "txtToolMinDist";
			this.txtToolMinDist.Size = new System.Drawing.Size(40, 20);
			this.txtToolMinDist.TabIndex = 0;
			this.txtToolMinDist.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtToolMinDist.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtOnKeyPress);
			this.txtToolMinDist.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			// 
			// lblToolMinDist
			// 
			this.lblToolMinDist.Location = new System.Drawing.Point(8, 24);
			this.lblToolMinDist.Name = "lblToolMinDist";
			this.lblToolMinDist.Size = new System.Drawing.Size(176, 20);
			this.lblToolMinDist.TabIndex = 0;
			this.lblToolMinDist.Text = "Minimum Distance (TOOL) [mm]:";
			this.lblToolMinDist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblToolMinDist.Click += new System.EventHandler(this.lblOnClick);
			// 
			// grpBase
			// 
			this.grpBase.Controls.AddRange(new System.Windows.Forms.Control[] {
																				  this.txtBaseMinAngle,
																				  this.lblBaseMinAngle,
																				  this.txtBaseMinDist,
																				  this.lblBaseMinDist});
			this.grpBase.Location = new System.Drawing.Point(4, 70);
			this.grpBase.Name = "grpBase";
			this.grpBase.Size = new System.Drawing.Size(232, 88);
			this.grpBase.TabIndex = 1;
			this.grpBase.TabStop = false;
			this.grpBase.Text = "Base measurement";
			this.grpBase.Click += new System.EventHandler(this.lblOnClick);
			// 
			// txtBaseMinAngle
			// 
			this.txtBaseMinAngle.Location = new System.Drawing.Point(184, 56);
			this.txtBaseMinAngle.Name = "txtBaseMinAngle";
			this.txtBaseMinAngle.Size = new System.Drawing.Size(40, 20);
			this.txtBaseMinAngle.TabIndex = 2;
			this.txtBaseMinAngle.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtBaseMinAngle.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtOnKeyPress);
			this.txtBaseMinAngle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			// 
			// lblBaseMinAngle
			// 
			this.lblBaseMinAngle.Location = new System.Drawing.Point(8, 56);
			this.lblBaseMinAngle.Name = "lblBaseMinAngle";
			this.lblBaseMinAngle.Size = new System.Drawing.Size(176, 20);
			this.lblBaseMinAngle.TabIndex = 2;
			this.lblBaseMinAngle.Text = "Minimum Angle [º]:";
			this.lblBaseMinAngle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblBaseMinAngle.Click += new System.EventHandler(this.lblOnClick);
			// 
			// txtBaseMinDist
			// 
			this.txtBaseMinDist.Location = new System.Drawing.Point(184, 24);
			this.txtBaseMinDist.Name = "txtBaseMinDist";
			this.txtBaseMinDist.Size = new System.Drawing.Size(40, 20);
			this.txtBaseMinDist.TabIndex = 1;
			this.txtBaseMinDist.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtBaseMinDist.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtOnKeyPress);
			this.txtBaseMinDist.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			// 
			// lblBaseMinDist
			// 
			this.lblBaseMinDist.Location = new System.Drawing.Point(8, 24);
			this.lblBaseMinDist.Name = "lblBaseMinDist";
			this.lblBaseMinDist.Size = new System.Drawing.Size(176, 20);
			this.lblBaseMinDist.TabIndex = 0;
			this.lblBaseMinDist.Text = "Minimum Distance (BASE) [mm]:";
			this.lblBaseMinDist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblBaseMinDist.Click += new System.EventHandler(this.lblOnClick);
			// 
			// grpMaxError
			// 
			this.grpMaxError.Controls.AddRange(new System.Windows.Forms.Control[] {
																					  this.txtMaxError,
																					  this.lblMaxError});
			this.grpMaxError.Location = new System.Drawing.Point(4, 164);
			this.grpMaxError.Name = "grpMaxError";
			this.grpMaxError.Size = new System.Drawing.Size(232, 56);
			this.grpMaxError.TabIndex = 2;
			this.grpMaxError.TabStop = false;
			this.grpMaxError.Click += new System.EventHandler(this.lblOnClick);
			// 
			// txtMaxError
			// 
			this.txtMaxError.Location = new System.Drawing.Point(184, 24);
			this.txtMaxError.Name = "txtMaxError";
			this.txtMaxError.Size = new System.Drawing.Size(40, 20);
			this.txtMaxError.TabIndex = 3;
			this.txtMaxError.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtMaxError.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtOnKeyPress);
			this.txtMaxError.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			// 
			// lblMaxError
			// 
			this.lblMaxError.Location = new System.Drawing.Point(8, 24);
			this.lblMaxError.Name = "lblMaxError";
			this.lblMaxError.Size = new System.Drawing.Size(176, 20);
			this.lblMaxError.TabIndex = 0;
			this.lblMaxError.Text = "Maximum Measurement Error [mm]:";
			this.lblMaxError.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblMaxError.Click += new System.EventHandler(this.lblOnClick);
			// 
			// PageTolerances
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.grpMaxError,
																		  this.grpBase,
																		  this.grpTool});
			this.Name = "PageTolerances";
			this.Size = new System.Drawing.Size(240, 300);
			this.grpTool.ResumeLayout(false);
			this.grpTool.PerformLayout();
			this.grpBase.ResumeLayout(false);
			this.grpBase.PerformLayout();
			this.grpMaxError.ResumeLayout(false);
			this.grpMaxError.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Down moves to the next tab stop and wraps to the first field at the end. Up moves back
		/// and wraps to ctrlLastTabStop at the start. After a move, the new field's text is
		/// selected so that typing replaces it.
		/// </summary>
		private void TxtOnCursorDownUp(object sender, System.Windows.Forms.KeyEventArgs ke)
		{
			this.ctrlLastTabStop = this.txtMaxError;
			if(this.ctrlLastTabStop == null)
			{
				this.DetermineLastTabStop();
			}
			// Matches by the enum member's name, so only the plain arrow keys trigger these
			// branches.
			if (ke.KeyCode.ToString() == "Down")
			{					
				if (this.ProcessTabKey(true))
				{
					// The exact-type comparison means a control of any other type derived from
					// TextBox is focused but its text is not selected.
					if (this.ActiveControl.GetType() == typeof(TextBox))
					{
						((TextBox) this.ActiveControl).SelectAll();
					}
					else if (this.ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
					{
						((CtrlLANDALIATextBox) this.ActiveControl).SelectAll();
					}
				}
				else
				{
					// SetFocus provides the wrap from the last field back to txtToolMinDist.
					this.SetFocus();
				}
			}
			else if (ke.KeyCode.ToString() == "Up")
			{					
				if (this.ProcessTabKey(false))
				{
					if (this.ActiveControl.GetType() == typeof(TextBox))
					{
						((TextBox) this.ActiveControl).SelectAll();
					}
					else if (this.ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
					{
						((CtrlLANDALIATextBox) this.ActiveControl).SelectAll();
					}
				}
				else
				{
					if(this.ctrlLastTabStop != null)
					{						
						this.ctrlLastTabStop.Focus();
						if (this.ActiveControl.GetType() == typeof(TextBox))
						{
							((TextBox) this.ActiveControl).SelectAll();
						}
						else if (this.ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
						{
							((CtrlLANDALIATextBox) this.ActiveControl).SelectAll();
						}
					}
				}
			}
		}

		/// <summary>
		/// Scans only the page's direct children for the visible tab stop with the highest
		/// TabIndex. Leaves null if none is nMaxTabIndex.
		/// </summary>
		private void DetermineLastTabStop()
		{
			System.Collections.IEnumerator MyEnumerator = this.Controls.GetEnumerator();
			System.Windows.Forms.Control ctrl = null;
			System.Windows.Forms.Control ctrlReturn = null;
			// Starting at -1 lets a control with TabIndex 0 win, and the strict comparison keeps
			// the first of several equal indexes.
			int nMaxTabIndex = -1;
			while (MyEnumerator.MoveNext()) 
			{
				ctrl = (System.Windows.Forms.Control) MyEnumerator.Current;
				if((ctrl.TabStop == true) && (ctrl.Visible == true))
				{
					if(ctrl.TabIndex > nMaxTabIndex)
					{
						nMaxTabIndex = ctrl.TabIndex;
						ctrlReturn = ctrl;
					}
				}
			}			
			this.ctrlLastTabStop = ctrlReturn;
		}

		/// <summary>
		/// Allows digits, '.', '-' and control keys such as Backspace; any other key is dropped by
		/// setting Handled. Only single keys are filtered, not their order, so "5-" can still be
		/// typed and is then rejected by the parse step in AreValuesValid.
		/// </summary>
		private void TxtOnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs ka)
		{
			if (!Char.IsDigit(ka.KeyChar) && ka.KeyChar != '.' && ka.KeyChar != '-' && !Char.IsControl(ka.KeyChar))
			{
				ka.Handled = true;
			}
		}

		private void lblOnClick(object sender, System.EventArgs e)
		{
			// Clicking a caption focuses the page only when focus is outside it, so a text box
			// that already has focus keeps it.
			if (!this.ContainsFocus)
			{
				this.Focus();
			}
		}

		public void SetFocus()
		{
			if (this.txtToolMinDist != null)
			{
				this.txtToolMinDist.Focus();
				this.txtToolMinDist.SelectAll();
			}
		}

		public bool AreValuesValid()
		{
			// Holds the field currently being checked, so the catch block can focus the field
			// whose parse threw.
			System.Windows.Forms.TextBox curr_txt = null;
			try
			{
				System.Globalization.CultureInfo ci = new System.Globalization.CultureInfo("en-US");
				curr_txt = this.txtToolMinDist;
				double.Parse(curr_txt.Text,ci);
				curr_txt = this.txtBaseMinDist;
				double.Parse(curr_txt.Text,ci);
				curr_txt = this.txtBaseMinAngle;
				double.Parse(curr_txt.Text,ci);
				curr_txt = this.txtMaxError;
				double.Parse(curr_txt.Text,ci);
			}
			catch (Exception)
			{
                MessageHelper.SendInfo(Messages.ErrorOnlyDigits, new string[] { "MsgOnlyDigit"});
				curr_txt.Focus();
				curr_txt.SelectAll();
				return false;
			}
			// Range phase. Every check runs and each failing field sends its own message, with
			// bounds inclusive. curr_txt ends at the last failing field. For example, if both
			// ToolMinDist and MaxError are out of range, two messages are sent and txtMaxError
			// receives focus.
			bool retVal = true;
			try
			{
				// The parse phase has already succeeded here, so these getters cannot return their
				// -1 failure value.
				if ((this.ToolMinDist < ToleranceData.MinDist) || (this.ToolMinDist > ToleranceData.MaxDist))
				{
                    MessageHelper.SendInfo(Messages.ErrorRangeMinToolDist, new string[] { ""});
					retVal = false;
					curr_txt = this.txtToolMinDist;
				}
				if ((this.BaseMinDist < ToleranceData.MinDist) || (this.BaseMinDist > ToleranceData.MaxDist))
				{
                    MessageHelper.SendInfo(Messages.ErrorRangeMinBaseDist, new string[] { ""});
					retVal = false;
					curr_txt = this.txtBaseMinDist;
				}
				if ((this.BaseMinAngle < ToleranceData.MinAngle) || (this.BaseMinAngle > ToleranceData.MaxAngle))
				{
                    MessageHelper.SendInfo(Messages.ErrorRangeMinBaseAngle, new string[] { ""});
					retVal = false;
					curr_txt = this.txtBaseMinAngle;
				}
				if ((this.MaxError < ToleranceData.MinErr) || (this.MaxError > ToleranceData.MaxErr))
				{
                    MessageHelper.SendInfo(Messages.ErrorRangeMaxToolErr, new string[] { ""});
					retVal = false;
					curr_txt = this.txtMaxError;
				}
				if (!retVal)
				{
					curr_txt.Focus();
					curr_txt.SelectAll();
				}
			}
			catch (Exception)
			{
				return false;
			}
			return retVal;
		}
	}
}

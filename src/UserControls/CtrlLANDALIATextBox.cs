/*
 * A single input box built from a TextBox and a Label that have the same size and overlap.
 * ReadOnly shows exactly one of them. Text reads and writes whichever one is visible and keeps the
 * last value set in strText. Key events from the TextBox and clicks on the Label are raised again
 * as this control's own events, so handlers attached to the control receive them.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using BelneVel.Measurement;
namespace BelneVel.Measurement.UserControls
{
	/// <summary>
	/// Summary description for CtrlLANDALIATextBox.
	/// </summary>
	public class CtrlLANDALIATextBox : System.Windows.Forms.UserControl
	{
		private string strText;
		private bool bReadOnly;
		private int nMaxLength;

		private System.Windows.Forms.Label label;
		private System.Windows.Forms.TextBox textBox;

		private System.ComponentModel.Container components = null;

		public CtrlLANDALIATextBox()
		{
			strText = "";
			bReadOnly = false;
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			// This has to follow InitializeComponent, because textBox does not exist before that
			// call.
			nMaxLength = textBox.MaxLength;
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

		/// <summary>
		/// Reports the focus of the inner TextBox, not of the UserControl itself.
		/// </summary>
		public override bool Focused
		{
			get
			{
				return textBox.Focused;
			}
		}

		/// <summary>
		/// The ReadOnly setter does not copy text between the two children, so right after a switch
		/// the getter returns whatever the newly visible child last held.
		/// </summary>
		public override string Text
		{
			get
			{
				if (bReadOnly)
				{
					return label.Text;
				}
				else
				{
					return textBox.Text;
				}
			}
			set
			{
				strText = value;
				if (bReadOnly)
				{
					label.Text = strText;
				}
				else
				{
					textBox.Text = strText;
				}
			}
		}

		public bool ReadOnly
		{
			get
			{
				return bReadOnly;
			}
			// Changes visibility and tab stops together, so a read-only box is skipped when
			// tabbing and shows only the Label.
			set
			{
				bReadOnly = value;
				textBox.Visible = !bReadOnly;
				label.Visible = bReadOnly;
				textBox.TabStop = !bReadOnly;
				this.TabStop = !bReadOnly;
			}
		}

		public int MaxLength
		{
			get
			{
				return nMaxLength;
			}
			// The limit applies only to the TextBox; text shown in the Label is never truncated.
			set
			{
				nMaxLength = value;
				textBox.MaxLength = value;
			}
		}

		[Description("The horizontal text alignment")]
		[Category("Appearance")]
		public HorizontalAlignment TextAlign
		{
			get
			{
				return textBox.TextAlign;
			}
			set
			{
				textBox.TextAlign = value;
				// Maps the alignment onto the middle row of ContentAlignment, so Right becomes
				// MiddleRight; any value not listed falls back to MiddleLeft.
				switch(value)
				{
					case HorizontalAlignment.Left:
						label.TextAlign = ContentAlignment.MiddleLeft;
						break;
					case HorizontalAlignment.Center:
						label.TextAlign = ContentAlignment.MiddleCenter;
						break;
					case HorizontalAlignment.Right:
						label.TextAlign = ContentAlignment.MiddleRight;
						break;
					default:
						label.TextAlign = ContentAlignment.MiddleLeft;
						break;
				}
			}
		}

		public void SelectAll()
		{
			textBox.SelectAll();
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.label = new System.Windows.Forms.Label();
			this.textBox = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// label
			// 
			this.label.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label.Name = "label";
			this.label.Size = new System.Drawing.Size(136, 20);
			this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.label.TabIndex = 0;
			this.label.Text = "1";
			this.label.Visible = false;
			this.label.Click += new System.EventHandler(this.lblOnClick);
			// 
			// textBox
			// 
			this.textBox.Name = "textBox";
			this.textBox.Size = new System.Drawing.Size(136, 20);
			this.textBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.textBox.TabIndex = 1;
			this.textBox.Text = "1";
			this.textBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyDown);
			this.textBox.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.textBox_KeyPress);
			this.textBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.textBox_KeyUp);
			// 
			// CtrlLANDALIATextBox
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.textBox,
																		  this.label});
			this.Name = "CtrlLANDALIATextBox";
			this.Size = new System.Drawing.Size(136, 20);
			this.SizeChanged += new System.EventHandler(this.CtrlLANDALIATextBox_SizeChanged);
			this.TextChanged += new System.EventHandler(this.CtrlLANDALIATextBox_TextChanged);
			this.ResumeLayout(false);
		}
		#endregion

		/// <summary>
		/// Both children sit at the same location, so both must track the control's size for the
		/// switch between them to look seamless.
		/// </summary>
		private void CtrlLANDALIATextBox_SizeChanged(object sender, System.EventArgs e)
		{
			textBox.Size = this.Size;
			label.Size = this.Size;
		}

		/// <summary>
		/// Writes the stored strText into both children, whichever one is visible.
		/// </summary>
		private void CtrlLANDALIATextBox_TextChanged(object sender, System.EventArgs e)
		{
			textBox.Text = strText;
			label.Text = strText;
		}
		private void textBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.OnKeyDown(e);
		}

		private void textBox_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			this.OnKeyPress(e);
		}

		private void textBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			this.OnKeyUp(e);
		}

		private void lblOnClick(object sender, System.EventArgs e)
		{
			this.OnClick(e);
		}
	}
}

using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using BelneVel;
using BelneVel.Measurement.UserControls;

namespace BelneVel.Measurement.Pages
{
	/// <summary>
	/// Summary description for PageUpdatePoints.
	/// </summary>
	public class PageUpdatePoints : System.Windows.Forms.UserControl
	{
		#region Member Variables

		/// <summary>
		/// the measurement control interface
		/// </summary>
		private Measurement measCtrl;
		private System.Windows.Forms.Label lblToDo;
		private System.Windows.Forms.Label lblNameDesc;

		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtItemIndex;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtName;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtProgramBeingUpdated;
		
		private System.Windows.Forms.Label lblItemIndexDesc;
		
		private System.Windows.Forms.ProgressBar progressUpdate;
		private System.Windows.Forms.Label lblUpdateComplete;
		
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region Constructor

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="measCtrl">the measurement control interface</param>
		public PageUpdatePoints(Measurement measCtrl)
		{
			// The control interface is stored before InitializeComponent runs, so it is already
			// set when any of the child controls is created.
			this.measCtrl = measCtrl;
			this.InitializeComponent();
		}

		/// <summary>
		/// dispose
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

		#endregion

		#region Properties

		/// <summary>
		/// Access to the label for the Index
		/// </summary>
		public string IndexLabel
		{
			get
			{
				return lblItemIndexDesc.Text;
			}
			set
			{
				lblItemIndexDesc.Text = value;
			}
		}

		/// <summary>
		/// Access to the text field for the Index
		/// </summary>
		public int Index
		{
			get
			{
				try
				{
					// A blank or non-numeric field makes int.Parse throw, and the caught exception
					// turns that into -1. Callers must treat -1 as "no index".
					return int.Parse(txtItemIndex.Text);
				}
				catch
				{
					return -1;
				}
			}
			set
			{
				txtItemIndex.Text = value.ToString();
			}
		}

		/// <summary>
		/// Access to the label for the Name of the Point
		/// </summary>
		public string NameLabel
		{
			get
			{
				return lblNameDesc.Text;
			}
			set
			{
				lblNameDesc.Text = value;
			}
		}
		
		/// <summary>
		/// Access to the text field for the Name of the Point
		/// </summary>
		public string FrameName
		{
			get
			{
				return txtName.Text;
			}
			set
			{
				txtName.Text = value;
			}
		}
		
		/// <summary>
		/// Access to the 1st Line of the To Do
		/// </summary>
		public string ToDo
		{
			get
			{
				return lblToDo.Text;
			}
			set
			{
				lblToDo.Text = value;
			}
		}

		/// <summary>
		/// the Text to display when the update is successfully completed
		/// </summary>
		public string UpdateComplete
		{
			get
			{
				return lblUpdateComplete.Text;
			}
			set
			{
				lblUpdateComplete.Text = value;
			}
		}

		/// <summary>
		/// Access to the Current Program
		/// </summary>
		public string CurrentProgram
		{
			get
			{
				return txtProgramBeingUpdated.Text;
			}
			set
			{
				txtProgramBeingUpdated.Text = value;
			}
		}
		
		/// <summary>
		/// Access to the Progress Bar Value
		/// </summary>
		public int ProgressValue
		{
			get
			{
				return progressUpdate.Value;
			}
			set
			{
				// ProgressBar.Value throws if the value falls outside Minimum..Maximum. When the
				// range grows, set ProgressMax first.
				progressUpdate.Value = value;
			}
		}

		/// <summary>
		/// Access to the Progress Bar Maximum
		/// </summary>
		public int ProgressMax
		{
			get
			{
				return progressUpdate.Maximum;
			}
			set
			{
				// Set this before ProgressValue so the new value fits within the range.
				progressUpdate.Maximum = value;
			}
		}
		
		#endregion

		#region Initialization Code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblItemIndexDesc = new System.Windows.Forms.Label();
			this.lblNameDesc = new System.Windows.Forms.Label();
			this.lblToDo = new System.Windows.Forms.Label();
			this.progressUpdate = new System.Windows.Forms.ProgressBar();
			this.lblUpdateComplete = new System.Windows.Forms.Label();
			this.txtItemIndex = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.txtName = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.txtProgramBeingUpdated = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.SuspendLayout();
			// 
			// lblItemIndexDesc
			// 
			this.lblItemIndexDesc.Location = new System.Drawing.Point(8, 8);
			this.lblItemIndexDesc.Name = "lblItemIndexDesc";
			this.lblItemIndexDesc.Size = new System.Drawing.Size(152, 20);
			this.lblItemIndexDesc.TabIndex = 0;
			this.lblItemIndexDesc.Text = "lblItem1IndexDesc:";
			this.lblItemIndexDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblItemIndexDesc.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblNameDesc
			// 
			this.lblNameDesc.Location = new System.Drawing.Point(8, 58);
			this.lblNameDesc.Name = "lblNameDesc";
			this.lblNameDesc.Size = new System.Drawing.Size(224, 16);
			this.lblNameDesc.TabIndex = 0;
			this.lblNameDesc.Text = "lblNameDesc:";
			this.lblNameDesc.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblToDo
			// 
			this.lblToDo.Location = new System.Drawing.Point(8, 104);
			this.lblToDo.Name = "lblToDo";
			this.lblToDo.Size = new System.Drawing.Size(224, 40);
			this.lblToDo.TabIndex = 0;
			this.lblToDo.Text = "lblToDo                                                                                     line2                                                                  line3 ";
			this.lblToDo.Click += new System.EventHandler(this.lblOnClick);
			// 
			// progressUpdate
			// 
			this.progressUpdate.Location = new System.Drawing.Point(8, 184);
			this.progressUpdate.Name = "progressUpdate";
			this.progressUpdate.Size = new System.Drawing.Size(224, 23);
			this.progressUpdate.TabIndex = 9;
			this.progressUpdate.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblUpdateComplete
			// 
			this.lblUpdateComplete.Location = new System.Drawing.Point(8, 216);
			this.lblUpdateComplete.Name = "lblUpdateComplete";
			this.lblUpdateComplete.Size = new System.Drawing.Size(224, 16);
			this.lblUpdateComplete.TabIndex = 10;
			this.lblUpdateComplete.Text = "Update Complete";
			this.lblUpdateComplete.Click += new System.EventHandler(this.lblOnClick);
			// 
			// txtItemIndex
			// 
			this.txtItemIndex.Location = new System.Drawing.Point(160, 8);
			this.txtItemIndex.MaxLength = 2;
			this.txtItemIndex.Name = "txtItemIndex";
			this.txtItemIndex.ReadOnly = true;
			this.txtItemIndex.Size = new System.Drawing.Size(72, 20);
			this.txtItemIndex.TabIndex = 0;
			this.txtItemIndex.TabStop = false;
			this.txtItemIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtItemIndex.Click += new System.EventHandler(this.lblOnClick);
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(8, 74);
			this.txtName.MaxLength = 24;
			this.txtName.Name = "txtName";
			this.txtName.ReadOnly = true;
			this.txtName.Size = new System.Drawing.Size(224, 20);
			this.txtName.TabIndex = 1;
			this.txtName.TabStop = false;
			this.txtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtName.Click += new System.EventHandler(this.lblOnClick);
			// 
			// txtProgramBeingUpdated
			// 
			this.txtProgramBeingUpdated.Location = new System.Drawing.Point(8, 152);
			this.txtProgramBeingUpdated.MaxLength = 24;
			this.txtProgramBeingUpdated.Name = "txtProgramBeingUpdated";
			this.txtProgramBeingUpdated.ReadOnly = true;
			this.txtProgramBeingUpdated.Size = new System.Drawing.Size(224, 20);
			this.txtProgramBeingUpdated.TabIndex = 0;
			this.txtProgramBeingUpdated.TabStop = false;
			this.txtProgramBeingUpdated.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtProgramBeingUpdated.Click += new System.EventHandler(this.lblOnClick);
			// 
			// PageUpdatePoints
			// 
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.txtItemIndex);
			this.Controls.Add(this.txtProgramBeingUpdated);
			this.Controls.Add(this.lblUpdateComplete);
			this.Controls.Add(this.progressUpdate);
			this.Controls.Add(this.lblToDo);
			this.Controls.Add(this.lblNameDesc);
			this.Controls.Add(this.lblItemIndexDesc);
			this.Name = "PageUpdatePoints";
			this.Size = new System.Drawing.Size(240, 296);
			this.ResumeLayout(false);
		}
		#endregion

		#region Event Handlers

		/// <summary>
		/// Event Handler for clicking on a label
		/// focus gets sent to the control
		/// </summary>
		/// <param name="sender">the label</param>
		/// <param name="e">the associated event arguments</param>
		private void lblOnClick(object sender, System.EventArgs e)
		{
			// Focus moves to the page only when no child already holds it, so a click never takes
			// focus away from a focused child.
			if (!ContainsFocus)
			{
				Focus();
			}
		}

		#endregion 
		
		#region Interface Implementation
		
		/// <summary>
		/// Allows a user to set focus to this page
		/// </summary>
		public void SetFocus()
		{
			Focus();
		}

		#endregion

	}
}

/*
 * Runs an operator page that shows frame indices, a frame name, an instruction text and two
 * drop-down lists, one for working direction and one for the 5D/6D method. Callers fill the labels
 * through write-only properties and replace the list items with SetMethods and SetDirections. When
 * a list gains focus or its selection changes, the selected item text is sent to the shared
 * Measurement object through SetParamKey. Two flags remember which list was entered last, so
 * OnIncParam can step that list's selection from outside. Up and Down keys move focus through the
 * tab order and wrap at either end, and hiding the page calls DisableParamKey.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using BelneVel.Measurement.UserControls;


namespace BelneVel.Measurement.Pages
{
	public class PageWorkingDirection : System.Windows.Forms.UserControl
	{
		private System.Windows.Forms.Label lblItem1IndexDesc;
		private System.Windows.Forms.Label lblItem2IndexDesc;
		protected System.Windows.Forms.Label lblToDo;
		private System.Windows.Forms.Label lblNameDesc;
		private System.Windows.Forms.Label lblItem1Index;
		private System.Windows.Forms.Label lblItem2Index;
		private System.Windows.Forms.Label lblName;
		private System.Windows.Forms.Label lblWorkingDirection;
		protected System.Windows.Forms.Label lblDimension;
		protected System.Windows.Forms.Label lblDimensionDesc;
		protected System.Windows.Forms.ComboBox cmbWorkingDirection;
		protected System.Windows.Forms.ComboBox cmbDimension;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Filled once, on the first Up or Down key, by DetermineLastTabStop and not recomputed
		/// afterwards, so later visibility changes do not move it.
		/// </summary>
		private Control       ctrlLastTabStop = null;
		/// <summary>
		/// Held here until UpdateMethodDesc copies one of them into lblDimensionDesc.
		/// </summary>
		private string        Desc5D, Desc6D;
		private Measurement   paramKeyAccess;
		/// <summary>
		/// Both flags start false, and each Enter handler sets one and clears the other. Nothing
		/// clears them when focus leaves, so OnIncParam acts on the list entered most recently.
		/// </summary>
		private bool          bParamKeyDimension;
		private bool          bParamKeyWorkingDirection;

		public PageWorkingDirection(Measurement measCtrl)
		{
			ctrlLastTabStop = null;
			paramKeyAccess = measCtrl;
			bParamKeyDimension = false ;
			bParamKeyWorkingDirection = false;
			
			InitializeComponent();
		}


		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}


		#region	// Properties --------------------------------------------------------------
		/// <summary>
		/// Sets the Label displaying the index of tool frame 1 
		/// </summary>
		public string Frame1IndexLabel {
			set { lblItem1IndexDesc.Text = value; }
		}
		/// <summary>
		/// Sets the Label displaying the tool base index
		/// </summary>
		public int Frame1Index {
			set { lblItem1Index.Text = value.ToString(); }
		}
		/// <summary>
		/// Sets the label displaying the name of the selected tool coordinate system
		/// </summary>
		public string FrameNameLabel {
			set { lblNameDesc.Text = value; }
		}
		/// <summary>
		/// Sets the label displaying the name of the selected tool coordinate system
		/// </summary>
		public string FrameName {
			set { lblName.Text = value; }
		}
		/// <summary>
		/// Sets the Label displaying the index of tool frame 2 
		/// </summary>
		public string Frame2IndexLabel {
			set { lblItem2IndexDesc.Text = value; }
		}
		/// <summary>
		/// Sets the Label displaying the tool base index
		/// </summary>
		public int Frame2Index {
			set { lblItem2Index.Text = value.ToString(); }
		}
		/// <summary>
		/// Sets the Label instructing the operator what to do.
		/// </summary>
		public string ToDo {
			set { lblToDo.Text = value; }
		}
		/// <summary>
		/// Sets the Label for the working direction
		/// </summary>
		public string WorkingDirectionLabel {
			set { lblWorkingDirection.Text = value; }
		}
		/// <summary>
		/// Sets the Label for 5d/6d
		/// </summary>
		public string MethodLabel {
			set { lblDimension.Text = value; }
		}
		/// <summary>
		/// Sets the description for the 5D method.
		/// </summary>
		public string Method5DDesc {
			set { Desc5D = value; }
		}
		/// <summary>
		/// Sets the description for the 6D method.
		/// </summary>
		public string Method6DDesc {
			set { Desc6D = value; }
		}
		/// <summary>
		/// Sets the description for the selected method
		/// </summary>
		public string MethodDesc {
			set {lblDimensionDesc.Text = value; }
		}
		/// <summary>
		/// Gets or sets the user selction for the toolworking direction
		/// </summary>
		public int WorkingDirection {
			// Returns -1 when nothing is selected; ComboBox throws on a set value below -1 or not
			// less than the item count.
			get { return cmbWorkingDirection.SelectedIndex; }
			set { cmbWorkingDirection.SelectedIndex = value; }
		}
		/// <summary>
		/// Gets or sets the user selection for the tool 5D/6D method
		/// </summary>
		public int Method {
			get { return cmbDimension.SelectedIndex; }
			set { cmbDimension.SelectedIndex = value; }
		}
		#endregion // Properties -----------------------------------------------------------

		/// <summary>
		/// Replaces the designer items "5-D"/"6-D"; clearing the items also clears the selection,
		/// so Method reads -1 until set again.
		/// </summary>
		public void  SetMethods(string[] methods)
		{
			cmbDimension.Items.Clear();
			for (int i = 0; i < methods.Length; i++)
			{
				cmbDimension.Items.Add(methods[i]);
			}
		}
		public void  SetDirections(string[] directions)
		{
			cmbWorkingDirection.Items.Clear();
			for (int i = 0; i < directions.Length; i++)
			{
				cmbWorkingDirection.Items.Add(directions[i]);
			}
		}
		public void  ShowFrame2Index()
		{
			lblItem2IndexDesc.Visible = true;
			lblItem2Index.Visible = true;
			// Each call attaches one more Click handler, so calling this twice runs lblOnClick
			// twice per click.
			lblItem2Index.Click +=new EventHandler(this.lblOnClick);
		}
		public void  UpdateMethodDesc()
		{
			// Index 0 shows the 5D text; any other index, including -1 for no selection, shows the
			// 6D text.
			if (cmbDimension.SelectedIndex == 0)
				lblDimensionDesc.Text = Desc5D;
			else
				lblDimensionDesc.Text = Desc6D;
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.lblItem1IndexDesc = new System.Windows.Forms.Label();
			this.lblNameDesc = new System.Windows.Forms.Label();
			this.lblItem2IndexDesc = new System.Windows.Forms.Label();
			this.lblToDo = new System.Windows.Forms.Label();
			this.lblItem1Index = new System.Windows.Forms.Label();
			this.lblItem2Index = new System.Windows.Forms.Label();
			this.lblName = new System.Windows.Forms.Label();
			this.cmbWorkingDirection = new System.Windows.Forms.ComboBox();
			this.cmbDimension = new System.Windows.Forms.ComboBox();
			this.lblWorkingDirection = new System.Windows.Forms.Label();
			this.lblDimension = new System.Windows.Forms.Label();
			this.lblDimensionDesc = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// lblItem1IndexDesc
			// 
			this.lblItem1IndexDesc.Location = new System.Drawing.Point(8, 8);
			this.lblItem1IndexDesc.Name = "lblItem1IndexDesc";
			this.lblItem1IndexDesc.Size = new System.Drawing.Size(152, 20);
			this.lblItem1IndexDesc.TabIndex = 0;
			this.lblItem1IndexDesc.Text = "lblItem1IndexDesc:";
			this.lblItem1IndexDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblItem1IndexDesc.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblNameDesc
			// 
			this.lblNameDesc.Location = new System.Drawing.Point(8, 72);
			this.lblNameDesc.Name = "lblNameDesc";
			this.lblNameDesc.Size = new System.Drawing.Size(224, 16);
			this.lblNameDesc.TabIndex = 0;
			this.lblNameDesc.Text = "lblNameDesc:";
			this.lblNameDesc.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblItem2IndexDesc
			// 
			this.lblItem2IndexDesc.Location = new System.Drawing.Point(8, 40);
			this.lblItem2IndexDesc.Name = "lblItem2IndexDesc";
			this.lblItem2IndexDesc.Size = new System.Drawing.Size(152, 20);
			this.lblItem2IndexDesc.TabIndex = 0;
			this.lblItem2IndexDesc.Text = "lblItem2IndexDesc:";
			this.lblItem2IndexDesc.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblItem2IndexDesc.Visible = false;
			this.lblItem2IndexDesc.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblToDo
			// 
			this.lblToDo.Location = new System.Drawing.Point(8, 120);
			this.lblToDo.Name = "lblToDo";
			this.lblToDo.Size = new System.Drawing.Size(224, 32);
			this.lblToDo.TabIndex = 0;
			this.lblToDo.Text = "lblToDo                                                                                " +
				"     line2 ";
			this.lblToDo.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblItem1Index
			// 
			this.lblItem1Index.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblItem1Index.Location = new System.Drawing.Point(160, 8);
			this.lblItem1Index.Name = "lblItem1Index";
			this.lblItem1Index.Size = new System.Drawing.Size(72, 20);
			this.lblItem1Index.TabIndex = 0;
			this.lblItem1Index.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblItem2Index
			// 
			this.lblItem2Index.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblItem2Index.Location = new System.Drawing.Point(160, 40);
			this.lblItem2Index.Name = "lblItem2Index";
			this.lblItem2Index.Size = new System.Drawing.Size(72, 20);
			this.lblItem2Index.TabIndex = 0;
			this.lblItem2Index.Visible = false;
			// 
			// lblName
			// 
			this.lblName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.lblName.Location = new System.Drawing.Point(8, 88);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(224, 20);
			this.lblName.TabIndex = 0;
			this.lblName.Click += new System.EventHandler(this.lblOnClick);
			// 
			// cmbWorkingDirection
			// 
			this.cmbWorkingDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbWorkingDirection.Items.AddRange(new object[] {
																	 "X-Axis",
																	 "Z-Axis"});
			this.cmbWorkingDirection.Location = new System.Drawing.Point(160, 160);
			this.cmbWorkingDirection.Name = "cmbWorkingDirection";
			this.cmbWorkingDirection.Size = new System.Drawing.Size(72, 21);
			this.cmbWorkingDirection.TabIndex = 1;
			this.cmbWorkingDirection.Enter += new System.EventHandler(this.cmbWorkingDirection_OnEnter);
			this.cmbWorkingDirection.SelectedIndexChanged += new System.EventHandler(this.cmbWorkingDirection_OnIndexChanged);
			this.cmbWorkingDirection.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			// 
			// cmbDimension
			// 
			this.cmbDimension.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cmbDimension.Items.AddRange(new object[] {
															  "5-D",
															  "6-D"});
			this.cmbDimension.Location = new System.Drawing.Point(160, 192);
			this.cmbDimension.Name = "cmbDimension";
			this.cmbDimension.Size = new System.Drawing.Size(72, 21);
			this.cmbDimension.TabIndex = 2;
			this.cmbDimension.Enter += new System.EventHandler(this.cmbDimension_OnEnter);
			this.cmbDimension.SelectedIndexChanged += new System.EventHandler(this.cmbDimension_OnIndexChanged);
			this.cmbDimension.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			// 
			// lblWorkingDirection
			// 
			this.lblWorkingDirection.Location = new System.Drawing.Point(8, 160);
			this.lblWorkingDirection.Name = "lblWorkingDirection";
			this.lblWorkingDirection.Size = new System.Drawing.Size(152, 21);
			this.lblWorkingDirection.TabIndex = 0;
			this.lblWorkingDirection.Text = "Tool working direction:";
			this.lblWorkingDirection.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblWorkingDirection.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblDimension
			// 
			this.lblDimension.Location = new System.Drawing.Point(8, 192);
			this.lblDimension.Name = "lblDimension";
			this.lblDimension.Size = new System.Drawing.Size(152, 21);
			this.lblDimension.TabIndex = 0;
			this.lblDimension.Text = "5D / 6D:";
			this.lblDimension.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblDimension.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblDimensionDesc
			// 
			this.lblDimensionDesc.Location = new System.Drawing.Point(8, 224);
			this.lblDimensionDesc.Name = "lblDimensionDesc";
			this.lblDimensionDesc.Size = new System.Drawing.Size(224, 64);
			this.lblDimensionDesc.TabIndex = 0;
			this.lblDimensionDesc.Text = "Dimension Description";
			this.lblDimensionDesc.Click += new System.EventHandler(this.lblOnClick);
			// 
			// PageWorkingDirection
			// 
			this.Controls.Add(this.lblToDo);
			this.Controls.Add(this.lblDimensionDesc);
			this.Controls.Add(this.lblDimension);
			this.Controls.Add(this.lblWorkingDirection);
			this.Controls.Add(this.cmbDimension);
			this.Controls.Add(this.cmbWorkingDirection);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblItem2Index);
			this.Controls.Add(this.lblItem1Index);
			this.Controls.Add(this.lblNameDesc);
			this.Controls.Add(this.lblItem1IndexDesc);
			this.Controls.Add(this.lblItem2IndexDesc);
			this.Name = "PageWorkingDirection";
			this.Size = new System.Drawing.Size(240, 300);
			this.VisibleChanged += new System.EventHandler(this.OnVisible);
			this.ResumeLayout(false);

		}
		#endregion

		//-----------------------------------------
		// SYSTEM HANDLER
		//-----------------------------------------
		private void TxtOnCursorDownUp(object sender, System.Windows.Forms.KeyEventArgs ke)
		{
			// The lookup is deferred to the first key press so that visibility set after
			// construction, such as Hide5D6D in a subclass, is taken into account.
			if (ctrlLastTabStop == null)
				DetermineLastTabStop();
			
			// Marking the key handled stops the combo box from changing its own selection with the
			// arrow key, so the keys only move focus.
			if ( ke.KeyCode.ToString() == "Down" || ke.KeyCode.ToString() == "Up" )
				ke.Handled = true;

			//---------- DOWN-KEY Pressed
			if (ke.KeyCode.ToString() == "Down")
			{
				// ProcessTabKey returns false when there is no next tab stop; focus then wraps to
				// the working direction list.
				if (ProcessTabKey(true) == false)
				{
					SetFocusToFirstControl();
				}
				else
				{
					// The type test is exact, so controls derived from TextBox or
					// CtrlLANDALIATextBox do not get their text selected.
					if(this.ActiveControl.GetType() == typeof(TextBox))
					{
						((TextBox)this.ActiveControl).SelectAll ();
					}
					else if(this.ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
					{
						((CtrlLANDALIATextBox)this.ActiveControl).SelectAll ();
					}
				}
			}
			//------------- UP-KEY PRESSED
			else if (ke.KeyCode.ToString() == "Up")
			{
				// With no previous tab stop, focus wraps to the control found by
				// DetermineLastTabStop.
				if (ProcessTabKey(false) == false)
				{
					if (ctrlLastTabStop != null)
					{
						//----------- focus to the last control
						ctrlLastTabStop.Focus();
						// 30.01.2008 select all text in text box
						if(this.ActiveControl.GetType() == typeof(TextBox))
						{
							((TextBox)this.ActiveControl).SelectAll ();
						}
						else if(this.ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
						{
							((CtrlLANDALIATextBox)this.ActiveControl).SelectAll ();
						}
					}
				}
				else
				{
					// select all text in text box
					if(this.ActiveControl.GetType() == typeof(TextBox))
					{
						((TextBox)this.ActiveControl).SelectAll ();
					}
					// select all text in text box
					else if(this.ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
					{
						((CtrlLANDALIATextBox)this.ActiveControl).SelectAll ();
					}
				}//end if select..
			}//end if drop..		
		}

		/// <summary>
		/// Picks the visible tab stop with the highest TabIndex; on a tie the first one enumerated
		/// is kept. With both lists visible, cmbDimension (2) beats cmbWorkingDirection (1); once
		/// Hide5D6D has run, cmbWorkingDirection is chosen.
		/// </summary>
		public void DetermineLastTabStop()
		{
			IEnumerator	   myEnumerator = this.Controls.GetEnumerator();
			Control        ctrl;
			Control        ctrlFound = null;
			int            maxIndex = -1; 
			
			while (myEnumerator.MoveNext()) 
			{	
				ctrl = (Control) myEnumerator.Current;
				if ((ctrl.TabStop==true) && (ctrl.Visible==true) && (ctrl.TabIndex > maxIndex))
				{
					maxIndex = ctrl.TabIndex;
					ctrlFound = ctrl;
				}
			}
			ctrlLastTabStop = ctrlFound;
		}

		private void lblOnClick(object sender, System.EventArgs e)
		{
			// Clicking a label gives focus to the page only when none of its child controls
			// already has it.
			if (this.ContainsFocus == false)
				this.Focus();
		}

		private void cmbWorkingDirection_OnEnter(object sender, System.EventArgs e)
		{
			// Needs a selected item, because SelectedItem is null when the index is -1.
			paramKeyAccess.SetParamKey("", cmbWorkingDirection.SelectedItem.ToString() );
			bParamKeyDimension = false ; 
			bParamKeyWorkingDirection = true;
		}

		private void cmbDimension_OnEnter(object sender, System.EventArgs e)
		{
			paramKeyAccess.SetParamKey("", cmbDimension.SelectedItem.ToString() );
			bParamKeyWorkingDirection = false ; 
			bParamKeyDimension = true;
		}

		private void cmbDimension_OnIndexChanged(object sender, System.EventArgs e)
		{
			UpdateMethodDesc();
			// The description is updated before the key text is sent, so both show the same
			// selection.
			paramKeyAccess.SetParamKey("", cmbDimension.SelectedItem.ToString() );
		}

		private void cmbWorkingDirection_OnIndexChanged(object sender, System.EventArgs e)
		{
			paramKeyAccess.SetParamKey("", cmbWorkingDirection.SelectedItem.ToString() );
		}


		public void OnIncParam(bool bPlus)
		{		
			// The method list is checked first and wins if both conditions could hold.
			if (cmbDimension.Focused || bParamKeyDimension)
			{			
				// only change index if desired
				int i = cmbDimension.SelectedIndex;
				if (bPlus)
					i++;
				else
					i--;
				//----------- check bounds
					if (i < 0)
						i = 0;
					// Clamps to the last index. Example with two items: index 0 plus 1 gives 1,
					// and 1 >= 1 keeps 1; index 0 minus 1 gives -1, which the line above raises to
					// 0.
					if (i >= cmbDimension.Items.Count-1)
						i = cmbDimension.Items.Count-1;

				// Setting a different index raises SelectedIndexChanged, whose handler also calls
				// SetParamKey before the call below runs.
				cmbDimension.SelectedIndex = i;
				paramKeyAccess.SetParamKey("", cmbDimension.SelectedItem.ToString() );
				// Returning here means one call changes at most one list.
				return;
			}
			if (cmbWorkingDirection.Focused || bParamKeyWorkingDirection)
			{			
				// only change index if desired
				int i = cmbWorkingDirection.SelectedIndex;
				if (bPlus)
					i++;
				else
					i--;
				//----------- check bounds
				if (i < 0)
					i = 0;
				if (i >= cmbWorkingDirection.Items.Count-1)
					i = cmbWorkingDirection.Items.Count-1;

				cmbWorkingDirection.SelectedIndex = i;
				paramKeyAccess.SetParamKey("", cmbWorkingDirection.SelectedItem.ToString() );
			}
		}

		/// <summary>
		/// The key window is disabled only when the page is hidden; showing the page again does not
		/// enable it here.
		/// </summary>
		private void OnVisible(object sender, System.EventArgs e)
		{
			//----------- disable Keywindow if nothing is visible.
			if (this.Visible == false)
				paramKeyAccess.DisableParamKey();
		}

		public void SetFocus()
		{
			SetFocusToFirstControl();
		}

		public void SetFocusToFirstControl() 
		{
			if(cmbWorkingDirection != null)
			{
				cmbWorkingDirection.Focus();
				// 30.01.2008 select all text in text box
				cmbWorkingDirection.SelectAll();
				// Calling the Enter handler directly sets the flags and sends the key text whether
				// or not Focus raised Enter.
				this.cmbWorkingDirection_OnEnter(null,null);
			}
		}
	}
}

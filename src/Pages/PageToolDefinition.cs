/*
 * Shows the robot's tool or base frames as a list of index, type and name, and lets the user
 * rename one frame in place. GetKRLData reads the frame count, type array and name array from
 * robot variables, turns raw types into the caller's labels and fills the list. BeginEditName lays
 * the hidden text box over the selected row's name cell; EndEditName or IsUserDoneOK commit it
 * through IsNameValid, while IsUserDoneCancel discards it. The public label strings and DataType
 * must be set before GetKRLData runs.
 */
namespace BelneVel.Measurement.Pages
{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Windows.Forms;


	public class PageToolDefinition : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Any value other than Tool reads the BASE_* variables, but types are only mapped for Tool
		/// and Base.
		/// </summary>
		private FrameType Type;
		public string strTool;
		public string strOffset;
		public string strWorkpiece;
		public string strNone;

		/// <summary>
		/// Values as read from the robot; strNames keeps the untrimmed text that IsNameValid and
		/// GetNameChange compare against, while strTypes is overwritten with display labels.
		/// </summary>
		private string[] strNames;
		private string[] strTypes;

		/// <summary>
		/// Rows shown: the smallest of MAX_TOOL/MAX_BASE and both array lengths, e.g. MAX_TOOL 16
		/// with 16-entry arrays gives 16.
		/// </summary>
		private int nMaxIndex;
		/// <summary>
		/// Saved by BeginEditName so EndEditName targets the edited row even if the selection
		/// changes.
		/// </summary>
		private int nSelectedIndex;

		#region GUI elements
		private System.Windows.Forms.ListView lstTypes;
		private System.Windows.Forms.ColumnHeader columnHeaderIndex;
		private System.Windows.Forms.ColumnHeader columnHeaderType;
		private System.Windows.Forms.ColumnHeader columnHeaderName;
		private System.Windows.Forms.TextBox txtName;

		private System.ComponentModel.Container components = null;
		#endregion

		#region Properties
		public string TypeLabel
		{
			set
			{
				columnHeaderType.Text = value;
			}
		}
		public string NameLabel
		{
			set
			{
				columnHeaderName.Text = value;
			}
		}
		public string IndexLabel
		{
			set
			{
				columnHeaderIndex.Text = value;
			}
		}
		public FrameType DataType
		{
			get { return Type; }
			set { Type = value; }
		}
		public int MaxItem
		{
			get{return nMaxIndex;}
		}
		#endregion

		#region Init
		public PageToolDefinition()
		{
			InitializeComponent();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose(); 
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.lstTypes = new System.Windows.Forms.ListView();
			this.columnHeaderIndex = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderType = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderName = new System.Windows.Forms.ColumnHeader();
			this.txtName = new System.Windows.Forms.TextBox();
			this.SuspendLayout();
			// 
			// lstTypes
			// 
			this.lstTypes.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																					  this.columnHeaderIndex,
																					  this.columnHeaderType,
																					  this.columnHeaderName});
			this.lstTypes.FullRowSelect = true;
			this.lstTypes.Location = new System.Drawing.Point(8, 8);
			this.lstTypes.MultiSelect = false;
			this.lstTypes.Name = "lstTypes";
			this.lstTypes.Size = new System.Drawing.Size(224, 280);
			this.lstTypes.TabIndex = 0;
			this.lstTypes.View = System.Windows.Forms.View.Details;
			// 
			// columnHeaderIndex
			// 
			this.columnHeaderIndex.Text = "#";
			this.columnHeaderIndex.Width = 26;
			// 
			// columnHeaderType
			// 
			this.columnHeaderType.Text = "Type";
			this.columnHeaderType.Width = 68;
			// 
			// columnHeaderName
			// 
			this.columnHeaderName.Text = "Name";
			this.columnHeaderName.Width = 126;
			// 
			// txtName
			// 
			this.txtName.AutoSize = false;
			this.txtName.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.txtName.Enabled = false;
			this.txtName.Location = new System.Drawing.Point(104, 24);
			this.txtName.MaxLength = 24;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(128, 16);
			this.txtName.TabIndex = 1;
			this.txtName.TabStop = false;
			this.txtName.Text = "textName";
			this.txtName.Visible = false;
			// 
			// PageToolDefinition
			// 
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.txtName,
																		  this.lstTypes});
			this.Name = "PageToolDefinition";
			this.Size = new System.Drawing.Size(240, 300);
			this.ResumeLayout(false);

		}
		#endregion

		#region KRL data
		public void GetKRLData()
		{
			try
			{
				string strTypesVar, strNamesVar;

				if(Type == FrameType.Tool)
				{
					nMaxIndex = Measurement.Robot.KRLVariables["MAX_TOOL"].ConvertToInt32(true);
					strTypesVar = "TOOL_TYPE[]";
					strNamesVar = "TOOL_NAME[,]";
				}
				else
				{
					nMaxIndex = Measurement.Robot.KRLVariables["MAX_BASE"].ConvertToInt32(true);
					strTypesVar = "BASE_TYPE[]";
					strNamesVar = "BASE_NAME[,]";
				}

				BelneVel.KRLDom.ArrayValue arrTypes =  (BelneVel.KRLDom.ArrayValue)Measurement.Robot.KRLVariables[strTypesVar].ADSValue;
				// Clamping keeps strTypes[i] and strNames[i] inside both arrays for every i below
				// nMaxIndex.
				if(arrTypes.Count < nMaxIndex) nMaxIndex = arrTypes.Count;

				strTypes = new string[arrTypes.Count];
				for(int i = 0; i < arrTypes.Count; i++)
					strTypes[i] = arrTypes[i].Value.ToString();

				arrTypes = (BelneVel.KRLDom.ArrayValue)Measurement.Robot.KRLVariables[strNamesVar].ADSValue;
				if(arrTypes.Count < nMaxIndex) nMaxIndex = arrTypes.Count;

				strNames = new string[arrTypes.Count];
				for(int i = 0; i < arrTypes.Count; i++)
					strNames[i] = arrTypes[i].Value.ToString();

				// map "#BASE" and "#TCP" to tool, offset, workpiece or none
				for(int i = 0; i < nMaxIndex; i++)
				{
					// Tool frames show "#BASE" as strTool and "#TCP" as strWorkpiece; base frames
					// show "#BASE" as strOffset and "#TCP" as strTool; anything else shows
					// strNone.
					if(Type == FrameType.Tool)
					{
						if(strTypes[i].Equals("#BASE")) strTypes[i] = strTool;
						else if(strTypes[i].Equals("#TCP")) strTypes[i] = strWorkpiece;
						else strTypes[i] = strNone;
					}
					else if(Type == FrameType.Base)
					{
						if(strTypes[i].Equals("#BASE")) strTypes[i] = strOffset;
						else if(strTypes[i].Equals("#TCP")) strTypes[i] = strTool;
						else strTypes[i] = strNone;
					}
				}

				FillList();
			}
			catch(Exception e)
			{
				// Failures are reported and swallowed, so the list may stay empty or partly
				// filled.
				MessageHelper.SendInfo(e);
			}
		}

		/// <summary>
		/// Rows are addressed by loop index, so the list must be empty on entry.
		/// </summary>
		private void FillList()
		{
			try
			{
				int index;

				for(index = 0; index < nMaxIndex; index++)
				{
					// index, types, name
					lstTypes.Items.Add((index+1).ToString());
					lstTypes.Items[index].SubItems.Add(strTypes[index]);
					lstTypes.Items[index].SubItems.Add(strNames[index].Trim());
				}

				AdjustColumnWidth();

				// With zero rows Items[0] throws, which the catch reports.
				ListViewItem itemSel= lstTypes.Items[0];
				itemSel.Selected = true;	
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}
		#endregion
		#region Sizing
		/// <summary>
		/// The name column takes the width left after the index and type columns, e.g. a 220-pixel
		/// client area gives 220 - 26 - 68 = 126.
		/// </summary>
		private void AdjustColumnWidth()
		{
			Rectangle region = lstTypes.ClientRectangle;
			lstTypes.Columns[2].Width = region.Width - lstTypes.Columns[0].Width - lstTypes.Columns[1].Width;
		}
		#endregion
		#region Edit name and type
		public void BeginEditName()
		{
			try
			{
				if(lstTypes.SelectedItems.Count > 0)
				{
					ListViewItem itemSel= lstTypes.SelectedItems[0];
					nSelectedIndex = itemSel.Index;

					txtName.Text = lstTypes.Items[nSelectedIndex].SubItems[2].Text;

					// calculate position
					Rectangle region;
					// Shifts the row rectangle past the first two columns and into this control's
					// coordinates, e.g. row X 0, columns 26 and 68, list at X 8 gives 0 + 94 + 8 +
					// 6 = 108; the Y steps net to the list's offset.
					region = lstTypes.GetItemRect(nSelectedIndex);
					region.X += lstTypes.Columns[0].Width + lstTypes.Columns[1].Width;
					region.X += this.lstTypes.Location.X + 6;	// edge + column bar
					region.Y += this.lstTypes.Location.Y + 2;
					region.Width -= lstTypes.Columns[0].Width + lstTypes.Columns[1].Width + 4; 
					region.Y -= 2;
					region.Height += 3;
					
					// move the text box to column position and display
					txtName.Location = region.Location;
					txtName.Size = region.Size;
					txtName.Enabled = true;
					txtName.Visible = true;
					txtName.Focus();
					txtName.SelectAll();
				}
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}				
		}

		/// <summary>
		/// The box stays open for another try unless IsNameValid accepts the text.
		/// </summary>
		public void EndEditName()
		{
			ListViewItem itemSel = lstTypes.Items[nSelectedIndex];
			if(this.IsNameValid(itemSel.Index))
			{
				try
				{
					lstTypes.Items[itemSel.Index].SubItems[2].Text = txtName.Text;
					CloseEditBox();
					itemSel.Selected = true;
				}
				catch(Exception e)
				{
					MessageHelper.SendInfo(e);
				}				
			}
		}

		public void CloseEditBox()
		{
			txtName.Visible = false;
			txtName.Enabled = false;
			txtName.Text = "";
		}
		#endregion

		public void SetFocus()
		{
			if(lstTypes != null) lstTypes.Focus();
		}

		/// <summary>
		/// While an edit is open this commits it and returns false, so the first OK only ends the
		/// edit.
		/// </summary>
		public bool IsUserDoneOK()
		{
			if(txtName.Visible)
			{
				EndEditName();
				return false;
			}
			return true;
		}

		/// <summary>
		/// An open edit is discarded and false returned, so only a second cancel leaves the page.
		/// </summary>
		public bool IsUserDoneCancel()
		{
			if(txtName.Visible)
			{
				CloseEditBox();
				return false;
			}
			return true;
		}

		/// <summary>
		/// Needs some row selected but reads the row at nIndex; names equal after trimming count as
		/// unchanged.
		/// </summary>
		public bool GetNameChange(int nIndex, ref string strOldName, ref string strNewName)
		{
			if(lstTypes.SelectedItems.Count > 0)
			{
				ListViewItem itemSel = lstTypes.Items[nIndex];
				string strName = lstTypes.Items[itemSel.Index].SubItems[2].Text;

				if(strNames[nIndex].Trim().Equals(strName.Trim())) return false;

				strOldName = strNames[nIndex];
				strNewName = strName;

				return true;
			}

			return false;
		}

		/// <summary>
		/// Blank text is accepted without touching the robot; otherwise a case-insensitive match
		/// with any other robot name is rejected, then the name is test-written to the 1-based KRL
		/// element.
		/// </summary>
		public bool IsNameValid(int index)
		{
			string strTemp, strKRL, strText;
			string strVar;

			strText = txtName.Text;
			strText = strText.Trim();
			if(!strText.Equals(""))
			{
				strText = strText.ToLower();
				for(int i = 0; i < strNames.GetLength(0); i++)
				{
					if((i != index) && (strText.Length == strNames[i].Trim().Length))
					{
						strTemp = strNames[i].Trim().ToLower();
						if(strTemp == strText)
						{
							NameExistError();
							return false;
						}
					}
				}

				if(DataType == FrameType.Tool)
				{
					strVar = string.Format("TOOL_NAME[{0},]", index + 1);
				}
				else
				{
					strVar = string.Format("BASE_NAME[{0},]", index + 1);
				}
				
				strKRL = strNames[index];

				// Padding to the old length lets a shorter name overwrite every character, e.g.
				// old "Gripper" and new "G1" write "G1" plus five spaces.
				strText = txtName.Text;
				while(strText.Length < strKRL.Length) strText += " ";
				try
				{
					// If the controller rejects the write, the old value is written back and the
					// box refocused.
					Measurement.Robot.KRLVariables[strVar].RawValue = "\"" + strText + "\"";
				}
				catch(BelneVel.KRCModel.KRCException e)
				{
					// update failed
					MessageHelper.SendInfo(e);
					// set back old value
					Measurement.Robot.KRLVariables[strVar].RawValue = ("\"" + strKRL + "\"");
					txtName.Focus();
					txtName.SelectAll();
					return false;
				}
				catch(Exception e)
				{
					MessageHelper.SendInfo(e);
					txtName.Focus();
					txtName.SelectAll();
					return false;
				}

				while(strKRL.Length < strText.Length) strKRL += " ";
				// After a successful trial write, the old name padded to the new length is written
				// back, so the robot variable keeps its previous name while the list cell shows
				// the new one.
				Measurement.Robot.KRLVariables[strVar].RawValue = "\"" + strKRL + "\"";
			}
			return true;
		}

		/// <summary>
		/// Focus and selection come first so the user can retype right after the message.
		/// </summary>
		private void NameExistError()
		{
			txtName.Focus();
			txtName.SelectAll();

			MessageHelper.SendInfo(Messages.ErrorNameExists, txtName.Text);
		}
	}
}

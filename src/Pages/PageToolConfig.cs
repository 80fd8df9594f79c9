/*
 * A WinForms page where the user picks a robot tool index and chooses how that tool is configured:
 * held by the robot or fixed, alone, with a base, or on an external machine. GetKRLData reads tool
 * types, advance-tool modes, names and mechanism types from robot variables into arrays indexed by
 * tool number minus one. ShowCurrentData derives the stored configuration from those arrays,
 * rebuilds the combo list and lets ShowData fill the name labels. If the user leaves an index
 * while the combo differs from the stored configuration, a save dialog opens and
 * OnAnswerSaveDialog may call SaveData, which writes the choice back, logs it and reapplies it
 * when the tool is active. SetToolConfigurations and GetKRLData must run before the index and
 * combo handlers, because those handlers read the lists and arrays they fill.
 */
namespace BelneVel.Measurement.Pages
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using BelneVel.KRCModel.Messages;
    using BelneVel.KrcFileLib;
    using BelneVel.KRLDom;
    using BelneVel.Measurement.UserControls;

    public class PageToolConfig : UserControl
    {
        // Types of tool configurations
        public enum ConfigType
        {
            /// <summary>
            /// Each value equals its combo box index, since ToolConfig casts SelectedIndex directly
            /// to this enum; strConfigList must list its keys in the same order.
            /// </summary>
            TOOL_ONLY = 0,
            TOOL_AND_BASE = 1,
            FIXED_TOOL_ONLY = 2,
            FIXED_TOOL_AND_WORKPIECE = 3,
            TOOL_AND_EK_BASE = 4,
            FIXED_TOOL_ON_EK = 5
        }

        /// <summary>
		/// Contains the names of all possible kinds of base types.
		/// </summary>
		private string[] strBaseTypes;
		/// <summary>
		/// This control links to the last TabStop which isn't overlapped.
		/// </summary>
		private Control ctrlLastTabStop = null;
		// Last input error
		public string strMaxErrorMsgKey;
		/// <summary>
		/// Language key shown as the parameter key label while the combo box is active; it is set
		/// from outside the page.
		/// </summary>
		public string strConfigParamKey;
		/// <summary>
		/// Owning control; it supplies language strings, the parameter key display and the data for
		/// saving and logging.
		/// </summary>
		private Measurement paramKeyAccess;
		/// <summary>
		/// These two flags select whether UpdateParamKey shows the tool index or the configuration
		/// and which value OnIncParam steps; both false disables the key.
		/// </summary>
		private bool bParamKeyTool;
		private bool bParamKeyConfig;

		// Minimum and maximum tool index
		private int nMinTool = 1;
		/// <summary>
		/// Set by GetKRLData to MAX_TOOL, clipped to the shortest of the tool arrays; it stays 0
		/// before that, so validation rejects every index.
		/// </summary>
		private int nMaxToolIndex;

		// All possible tools
		private string[] strToolNames;
		// All possible bases
		private string[] strBaseNames;
		// All possible machine names
		private string[] strMachineNames;
		// Mechanism types of the external machines
		private string[] strMechTypes;
		// Current robot tool configuration
		private string[] strToolTypes;
		/// <summary>
		/// Parallel to strToolTypes and indexed by tool number minus one; ShowCurrentData reads
		/// "#STANDARD", "#TOOL_BASE" or "#TOOL_EXAX" from it.
		/// </summary>
		private string[] strAdvTool;
		/// <summary>
		/// Language keys of the configuration names, in ConfigType order.
		/// </summary>
		private string[] strConfigList;
		/// <summary>
		/// Label texts saved by ShowData just before it overwrites them; LogData reports them as
		/// the previous names.
		/// </summary>
		private string strOldToolName;
		private string strOldBaseName;

		/// <summary>
		/// The index whose robot data was last shown; when it differs from the text box, the user
		/// has typed a new index that is not yet shown.
		/// </summary>
		private int nToolIndex = -1;
		/// <summary>
		/// The index to switch to once the save dialog is answered; -1 makes the answer clear the
		/// text box instead.
		/// </summary>
		private int nNextToolIndex = -1;
		/// <summary>
		/// The configuration stored on the robot for nToolIndex; a combo selection that differs
		/// from it is an unsaved change.
		/// </summary>
		private ConfigType ToolConfigType;

		private Label lblToDo;
		private Label lblToolIndex;
		private Label lblNameDesc;
		private ComboBox cmbToolConfig;
		private CtrlLANDALIATextBox txtToolIndex;
		private Label lblToolName;
		private Label lblBaseName;
		private Container components;
		/// <summary>
		/// The open save dialog; it is set to null once an answer has been handled.
		/// </summary>
		private DialogData saveDialog;

		public PageToolConfig(Measurement measCtrl)
		{
			this.paramKeyAccess = measCtrl;
			bParamKeyTool = false;
			bParamKeyConfig = false;
			strMaxErrorMsgKey = "";
			strConfigParamKey = "";
			InitializeComponent();
			// Only the base types are read here; the tool data waits for GetKRLData.
			GetBaseTypesArray();
		}

		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		public string ToolIndexLabel
		{
			set { lblToolIndex.Text = value; }
		}

		public int ToolIndex
		{
			get
			{
				try
				{
					// Empty or non-numeric text gives -1, which callers treat as no index;
					// MaxLength 2 and the digit-only key filter keep typed values within 0..99.
					return int.Parse(txtToolIndex.Text);
				}
				catch(Exception)
				{
					return -1;
				}
			}
			set { txtToolIndex.Text = value.ToString();	}
		}

		public string NameLabel
		{
			set { lblNameDesc.Text = value; }
		}

		public string ToolName
		{
			get { return lblToolName.Text;  }
			set { lblToolName.Text = value; }
		}

		public string BaseName
		{
			get { return lblBaseName.Text;  }
			set { lblBaseName.Text = value; }
		}

		public string Warning
		{
			set { lblToDo.Text = value; }
		}

		public int ToolConfig
		{
			get { return cmbToolConfig.SelectedIndex; }
			set { cmbToolConfig.SelectedIndex = value; }
		}

		public void SetToolConfigurations(string[] configs)
		{
            // Stores its own copy of the keys, then rebuilds the combo entries from them.
            strConfigList = new string[configs.Length];
            for (int i = 0; i < configs.Length; i++)
            {
                strConfigList[i] = configs[i];
            }
			UpdateConfigList();
		}

		private void UpdateConfigList()
		{
			// The entry count follows from the index: an empty or invalid index gives 0 entries;
			// index 8 gives 4; index 3 with strMechTypes[2] equal to "#NONE" gives 4; a base type
			// of "#NONE" cuts the list to 1, TOOL_ONLY. Dropping entries 5 and 6 removes both
			// external-machine configurations.
			int i = strConfigList.Length;
			if (ToolIndex == -1)
			{
				i = 0;
			}
			else
			{
				// MovSensTools may not change configuration
				if(ToolIndex > 6)
				{
					i = 4;
				}
				else if(ToolIndex > 0 && strMechTypes != null && strMechTypes[ToolIndex - 1].Equals("#NONE"))
				{
					i = 4;
				}
				// A #NONE base type overrides the limits above, leaving only TOOL_ONLY. A tool
				// without a base entry (above MAX_BASE or the received types) keeps them.
				if(ToolIndex > 0 && ToolIndex <= strBaseTypes.Length && "#NONE".Equals(strBaseTypes[ToolIndex - 1]))
				{
					i = 1;
				}
			}
			cmbToolConfig.Items.Clear();
			for (int j = 0; j < i; j++)
			{
				// Entries read "1 - name", "2 - name" and so on, so entry j stands for ConfigType
				// j.
				cmbToolConfig.Items.Add(string.Format("{0} - ", j + 1) + paramKeyAccess.GetLanguageString(strConfigList[j]));
			}
		}

		private string[] GetBaseTypesArray()
		{
			// The array is sized by MAX_BASE and filled only as far as BASE_TYPE[] reaches. With
			// MAX_BASE 32 and 20 received values, entries 20..31 stay null, and UpdateConfigList
			// does not treat those as "#NONE".
			int i = Measurement.Robot.KRLVariables["MAX_BASE"].ConvertToInt32(true);
            int j;
			ArrayValue arval = (ArrayValue) Measurement.Robot.KRLVariables["BASE_TYPE[]"].ADSValue;
			strBaseTypes = new string[i];
			int cnt = arval.Count;
			if (i < arval.Count)
			{
				cnt = i;
			}
			
			for(j = 0; j < cnt; j++)
			{
				strBaseTypes[j] = arval[j].Value.ToString();
			}
			
			return strBaseTypes;
		}

		public void EnableToolConfigList()
		{
			cmbToolConfig.Enabled = true;
		}

		/// <summary>
		/// Designer layout; the combo box starts disabled until EnableToolConfigList runs, and the
		/// index field takes at most two characters.
		/// </summary>
		private void InitializeComponent()
		{
            this.lblToolIndex = new System.Windows.Forms.Label();
            this.lblNameDesc = new System.Windows.Forms.Label();
            this.lblToDo = new System.Windows.Forms.Label();
            this.lblToolName = new System.Windows.Forms.Label();
            this.cmbToolConfig = new System.Windows.Forms.ComboBox();
            this.lblBaseName = new System.Windows.Forms.Label();
            this.txtToolIndex = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
            this.SuspendLayout();
            // 
            // lblToolIndex
            // 
            this.lblToolIndex.Location = new System.Drawing.Point(8, 8);
            this.lblToolIndex.Name = "lblToolIndex";
            this.lblToolIndex.Size = new System.Drawing.Size(152, 20);
            this.lblToolIndex.TabIndex = 0;
            this.lblToolIndex.Text = "lblToolIndex:";
            this.lblToolIndex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblToolIndex.Click += new System.EventHandler(this.lblOnClick);
            // 
            // lblNameDesc
            // 
            this.lblNameDesc.Location = new System.Drawing.Point(8, 224);
            this.lblNameDesc.Name = "lblNameDesc";
            this.lblNameDesc.Size = new System.Drawing.Size(112, 16);
            this.lblNameDesc.TabIndex = 0;
            this.lblNameDesc.Text = "lblNameDesc:";
            this.lblNameDesc.Click += new System.EventHandler(this.lblOnClick);
            // 
            // lblToDo
            // 
            this.lblToDo.Location = new System.Drawing.Point(8, 138);
            this.lblToDo.Name = "lblToDo";
            this.lblToDo.Size = new System.Drawing.Size(224, 64);
            this.lblToDo.TabIndex = 0;
            this.lblToDo.Text = "lblToDo                                                                                     line" +
                "2                                                                   line3";
            this.lblToDo.Click += new System.EventHandler(this.lblOnClick);
            // 
            // lblToolName
            // 
            this.lblToolName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblToolName.Location = new System.Drawing.Point(8, 240);
            this.lblToolName.Name = "lblToolName";
            this.lblToolName.Size = new System.Drawing.Size(224, 20);
            this.lblToolName.TabIndex = 0;
            this.lblToolName.Click += new System.EventHandler(this.lblOnClick);
            // 
            // cmbToolConfig
            // 
            this.cmbToolConfig.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbToolConfig.Enabled = false;
            this.cmbToolConfig.Items.AddRange(new object[] {
            "1",
            "2"});
            this.cmbToolConfig.Location = new System.Drawing.Point(8, 40);
            this.cmbToolConfig.Name = "cmbToolConfig";
            this.cmbToolConfig.Size = new System.Drawing.Size(224, 21);
            this.cmbToolConfig.TabIndex = 1;
            this.cmbToolConfig.Enter += new System.EventHandler(this.cmbToolConfig_OnEnter);
            this.cmbToolConfig.SelectedIndexChanged += new System.EventHandler(this.cmbToolConfig_OnIndexChanged);
            this.cmbToolConfig.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
            // 
            // lblBaseName
            // 
            this.lblBaseName.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBaseName.Location = new System.Drawing.Point(8, 264);
            this.lblBaseName.Name = "lblBaseName";
            this.lblBaseName.Size = new System.Drawing.Size(224, 20);
            this.lblBaseName.TabIndex = 3;
            this.lblBaseName.Click += new System.EventHandler(this.lblOnClick);
            // 
            // txtToolIndex
            // 
            this.txtToolIndex.Location = new System.Drawing.Point(160, 8);
            this.txtToolIndex.MaxLength = 2;
            this.txtToolIndex.Name = "txtToolIndex";
            this.txtToolIndex.ReadOnly = false;
            this.txtToolIndex.Size = new System.Drawing.Size(72, 20);
            this.txtToolIndex.TabIndex = 0;
            this.txtToolIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
            this.txtToolIndex.Enter += new System.EventHandler(this.OnFocusToolIndex);
            this.txtToolIndex.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtIndexOnKeyUp);
            this.txtToolIndex.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtIndexOnKeyPress);
            this.txtToolIndex.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
            // 
            // PageToolConfig
            // 
            this.Controls.Add(this.txtToolIndex);
            this.Controls.Add(this.lblBaseName);
            this.Controls.Add(this.cmbToolConfig);
            this.Controls.Add(this.lblToolName);
            this.Controls.Add(this.lblToDo);
            this.Controls.Add(this.lblToolIndex);
            this.Controls.Add(this.lblNameDesc);
            this.Name = "PageToolConfig";
            this.Size = new System.Drawing.Size(240, 300);
            this.ResumeLayout(false);
        }

		/// <summary>
		/// Selects the next/previous tabstop in taborder.
		/// </summary>
		/// <param name="sender">Control that send the event.</param>
		/// <param name="ke">Event-</param>
		private void TxtOnCursorDownUp(object sender, KeyEventArgs ke)
		{
			// The Up and Down keys act as Shift+Tab and Tab; the last tab stop is found only once,
			// on the first arrow key.
			if(ctrlLastTabStop == null)
			{
				DetermineLastTabStop();
			}
			if(ke.KeyCode.ToString().Equals("Down") || ke.KeyCode.ToString().Equals("Up"))
			{
				ke.Handled = true;
			}

			if(ke.KeyCode.ToString().Equals("Down"))
			{
				// If Tab reaches no further control, Down wraps to the index field; a text box
				// that gets focus has its text selected so that typing replaces it.
				if(ProcessTabKey(true) == true)
				{
					if(this.ActiveControl.GetType().Equals(typeof(TextBox)))
					{
						((TextBox) ActiveControl).SelectAll();
					}
					else if(this.ActiveControl.GetType().Equals(typeof(CtrlLANDALIATextBox)))
					{
						((CtrlLANDALIATextBox) ActiveControl).SelectAll();
					}
				}
				else
				{
					SetFocusToFirstControl();
				}
				return;
			}
			else if(ke.KeyCode.ToString().Equals("Up"))
			{
				// if end of TabOrder has not been reached yet
				if(ProcessTabKey(false) == true)
				{
					// special handling for Textboxes
					if(this.ActiveControl.GetType().Equals(typeof(TextBox)))
					{
						((TextBox) ActiveControl).SelectAll();
					}
					else if(this.ActiveControl.GetType().Equals(typeof(CtrlLANDALIATextBox)))
					{
						((CtrlLANDALIATextBox) ActiveControl).SelectAll();
					}
				}
				// otherwise wrap around to the last tab stop
				else if (ctrlLastTabStop != null)
				{
					// Up from the first control wraps to the highest tab stop found by
					// DetermineLastTabStop.
					ctrlLastTabStop.Focus();
					// special handling for Textboxes
					if(this.ActiveControl.GetType().Equals(typeof(TextBox)))
					{
						((TextBox) ActiveControl).SelectAll();
					}
					else if(this.ActiveControl.GetType().Equals(typeof(CtrlLANDALIATextBox)))
					{
						((CtrlLANDALIATextBox) ActiveControl).SelectAll();
					}
				}
			}
		}

		/// <summary>
		/// Determines the last active and visable TabStop Control by it's highest taborder.
		/// </summary>
		public void DetermineLastTabStop()
		{
			// Scans all child controls and keeps the visible tab stop with the highest TabIndex;
			// among equal indexes the first one found wins.
			IEnumerator e = this.Controls.GetEnumerator();
			int tempIndex = -1;
			Control result = null;
			while(e.MoveNext())
			{
				Control ctrLoop = (Control)e.Current;
				if(ctrLoop.TabStop == true && ctrLoop.Visible == true && ctrLoop.TabIndex > tempIndex)
				{
					tempIndex = ctrLoop.TabIndex;
					result = ctrLoop;
				}
			}
			ctrlLastTabStop = result;
		}

		/// <summary>
		/// Accepts only digits and control chars, otherwise sets Handled to true.
		/// </summary>
		/// <param name="sender">Textbox that caused the KeyPress.</param>
		/// <param name="ka">KeyEventArgs that contain the key that triggered the event</param>
		protected void TxtIndexOnKeyPress(object sender, KeyPressEventArgs ka)
		{
			// Accept only digits and control-chars
			if (!(Char.IsDigit(ka.KeyChar) || Char.IsControl(ka.KeyChar)))
				ka.Handled = true;
		}

		/// <summary>
		/// Shows the configuration and checks the input after every key has been pressed.
		/// </summary>
		/// <param name="sender">Textbox that caused the event.</param>
		/// <param name="ka">KeyEventArgs that contain the key that triggered the event</param>
		protected void TxtIndexOnKeyUp(object sender, KeyEventArgs ka)
		{
			// ToolNo changed, but not set
			if (nToolIndex!=ToolIndex && ToolConfig>=0 && ToolConfigType!=(ConfigType)ToolConfig)
			{
				// The index was changed by typing while the configuration is unsaved: the typed
				// value becomes the dialog's target and the text returns to the shown index until
				// the user answers.
				nNextToolIndex = ToolIndex;
				ToolIndex = nToolIndex;
				AskUserToSaveChanges();
			}
			bool isInputCorrect;
			// KeyValue 48..57 are the top-row digits and 96..105 the numpad digits; only these
			// show a range error, while keys such as Backspace validate silently.
			if (ka.KeyValue >= 48 && ka.KeyValue <= 57 || ka.KeyValue >= 96 && ka.KeyValue <= 105)
				isInputCorrect = IsToolIndexInputCorrect(true);
			else
				isInputCorrect = IsToolIndexInputCorrect(false);
			// Tool and CmbBox show same value, or some value changed
			if (!txtToolIndex.Text.Equals("") && isInputCorrect)
			{
				if (nToolIndex!=ToolIndex)
				{	
					// Display Info
					ShowCurrentData();
				}
			}
			else
			{
				// An empty or out-of-range index clears the value shown on the parameter key.
				paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_T), "");
			}
		}

		private void lblOnClick(object sender, EventArgs e)
		{
			if(!ContainsFocus)
			{
				// A click on a label moves focus into the page unless a child already has it.
				Focus();
			}
		}

		/// <summary>
		/// Switches the parameter key to the tool index.
		/// </summary>
		/// <param name="sender">N/A</param>
		/// <param name="e">N/A</param>
		private void OnFocusToolIndex(object sender, EventArgs e)
		{
			// The parameter key now shows the tool index, and OnIncParam steps the index.
			bParamKeyConfig = false;
			bParamKeyTool = true;
			UpdateParamKey();
		}


		/// <summary>
		/// Switches the parameter key to the tool configuration if the tool index is valid.
		/// </summary>
		/// <param name="sender">Numeric field landing on this control.</param>
		/// <param name="e">N/A</param>
		private void cmbToolConfig_OnEnter(object sender, EventArgs e)
		{
			// Go only to this page, if no error in the IndexInput
			if (!txtToolIndex.Text.Equals("") && IsToolIndexInputCorrect(false))
			{	
				// With an empty or invalid index the key state stays as it was, so the
				// configuration cannot be stepped.
				bParamKeyTool = false;
				bParamKeyConfig = true;
				UpdateParamKey();
			}
		}

		/// <summary>
		/// Shows the names belonging to the selected configuration.
		/// </summary>
		/// <param name="sender">Listbox.</param>
		/// <param name="e">N/A</param>
		private void cmbToolConfig_OnIndexChanged(object sender, EventArgs e)
		{
			// A user choice only changes the labels; ToolConfigType keeps the stored value, and
			// the mismatch marks the choice as unsaved.
			ShowData((ConfigType)ToolConfig);
		}

		/// <summary>
		/// Increases or decreases the value of the control by one.
		/// </summary>
		/// <param name="bPlus">Increase or decrease.</param>
		public void OnIncParam(bool bPlus)
		{
			if (bParamKeyConfig)
			{
				// Steps the selection and clamps it to 0..Count-1: with 4 entries, Up at 3 gives
				// 4, clamped to 3, and Down at 0 gives -1, raised to 0.
				int nConfig = ToolConfig;
				if(bPlus)
				{
					nConfig++;
				}
				else
				{
					nConfig--;
				}
				if(nConfig < 0)
				{
					nConfig = 0;
				} 
				if(nConfig >= cmbToolConfig.Items.Count - 1)
				{
					nConfig = cmbToolConfig.Items.Count - 1;
				}
				ToolConfig = nConfig;
			}
			else if(bParamKeyTool)
			{
				// Allow manipulation of ToolIndex only if something is inside the textBox
				if(!txtToolIndex.Text.Equals("") && IsToolIndexInputCorrect(false))
				{
					// A valid index steps within nMinTool..nMaxToolIndex; with an unsaved
					// configuration, the step becomes the dialog's target and is carried out in
					// OnAnswerSaveDialog.
					if(bPlus && (ToolIndex + 1) <= nMaxToolIndex)
					{
						if(ToolConfigType!=(ConfigType)ToolConfig)
						{
							nNextToolIndex = ToolIndex + 1;
							AskUserToSaveChanges();
							return;
						}
						else
						{
							ToolIndex ++;
						}
					}
					else if(!bPlus && ToolIndex > nMinTool)
					{
						if(ToolConfigType!=(ConfigType)ToolConfig)
						{
							nNextToolIndex = ToolIndex - 1;
							AskUserToSaveChanges();
							return;
						}
						else
						{
							ToolIndex --;
						}
					}
				}
				else if(ToolIndex > nMaxToolIndex)
				{
					// Invalid text is snapped into range: "99" with a maximum of 16 becomes 16,
					// and empty text (ToolIndex -1) becomes 1.
					ToolIndex = nMaxToolIndex;
				}
				else
				{
					ToolIndex = nMinTool;
				}
				// The text is selected so the next keystroke replaces it, and the newly chosen
				// tool's data is shown.
				txtToolIndex.SelectAll();
				ShowCurrentData();
			}
		}

		public void OnTxtIndexInputErr(int nMaxVal)
		{
			// The first argument is a language key and is marked for translation; the two limits
			// are plain numbers.
			string[] argMessages = new string[3];
			bool[] argTranslated = new bool[3];
			argMessages[0] = strMaxErrorMsgKey;
			argTranslated[0] = true;
			argMessages[1] = nMinTool.ToString();
			argTranslated[1] = false;
			argMessages[2] = nMaxVal.ToString();
			argTranslated[2] = false;
			MessageHelper.SendInfo(Messages.ErrorRangeOverflow, argMessages, argTranslated);
		}

		/// <summary>
		/// Verifies the input inside the ToolIndex-Text.
		/// </summary>
		/// <returns>True, if no error occured.</returns>
		public bool IsToolIndexInputCorrect(bool displayMessage)
		{
			try
			{
				// Empty or non-numeric text throws in int.Parse and reaches the catch, so it also
				// counts as wrong.
				if (int.Parse(txtToolIndex.Text) > nMaxToolIndex || int.Parse(txtToolIndex.Text) < nMinTool)
				{
					if(displayMessage)
					{
						SetToolIndexErrMsg();
					}

					return false;
				}
				else
				{
					return true;
				}
			}
			catch(Exception)
			{
				if(displayMessage)
				{
					SetToolIndexErrMsg();
				}

				return false;
			}
		}

		private void SetToolIndexErrMsg()
		{
			// Focus on Fals TextBox
			txtToolIndex.Focus();
			txtToolIndex.SelectAll();
			// The current text of the index label serves as the message key that names the field
			// in the range error.
			strMaxErrorMsgKey = lblToolIndex.Text;
			OnTxtIndexInputErr(nMaxToolIndex);
		}

		/// <summary>
		/// Gets all informations about the Tools to determine whether a tool can handle motion, base and so on.
		/// </summary>
		public void GetKRLData()
		{
			// Reset first, so that if a read throws, every index fails validation until the next
			// successful load.
			nMaxToolIndex = 0;
			int i, j = 0;
			try
			{
				i = Measurement.Robot.KRLVariables["$ACT_TOOL"].ConvertToInt32(true);
				if(i < nMinTool)
				{
					i = nMinTool;
				}
				// An active tool below 1, for example 0, is shown as tool 1.
				ToolIndex = i;
				nMaxToolIndex = Measurement.Robot.KRLVariables["MAX_TOOL"].ConvertToInt32(true);
				j = Measurement.Robot.KRLVariables["MAX_BASE"].ConvertToInt32(true);

				ArrayValue arVal = (ArrayValue) Measurement.Robot.KRLVariables["TOOL_TYPE[]"].ADSValue;
				// The maximum is clipped to the shortest array; with MAX_TOOL 16 and TOOL_NAME[,]
				// holding 20 entries, it stays 16.
				if(arVal.Count < nMaxToolIndex)
				{
					nMaxToolIndex = arVal.Count;
				}
				strToolTypes = new string[arVal.Count];
				for (i = 0; i < arVal.Count; i++)
				{
					strToolTypes[i] = arVal[i].Value.ToString();
				}
				arVal = (ArrayValue) Measurement.Robot.KRLVariables["ADV_TOOL[]"].ADSValue;
				if(arVal.Count < nMaxToolIndex)
				{
					nMaxToolIndex = arVal.Count;
				}
				strAdvTool = new string[arVal.Count];
				for (i = 0; i < arVal.Count; i++)
				{
					strAdvTool[i] = arVal[i].Value.ToString();
				}
				
				arVal = (ArrayValue) Measurement.Robot.KRLVariables["TOOL_NAME[,]"].ADSValue;
				if(arVal.Count < nMaxToolIndex)
				{
					nMaxToolIndex = arVal.Count;
				}
				strToolNames = new string[arVal.Count];
				for (i = 0; i < arVal.Count; i++)
				{
					strToolNames[i] = arVal[i].Value.ToString();
				}
				
				arVal = (ArrayValue) Measurement.Robot.KRLVariables["BASE_NAME[,]"].ADSValue;
				if(arVal.Count < j)
				{
					j = arVal.Count;
				}
				strBaseNames = new string[arVal.Count];
				for (i = 0; i < arVal.Count; i++)
				{
					strBaseNames[i] = arVal[i].Value.ToString();
				}
				
				strMachineNames = new string[6];
				for (i = 0; i < 6; i++)
				{
					// Reads names from $ET1_NAME[] to $ET6_NAME[]; ShowData uses them by tool
					// index for the external-machine configurations.
					string strET = string.Format(@"$ET{0}_NAME[]", i + 1);
					strMachineNames[i] = Measurement.Robot.KRLVariables[strET].ConvertToString(true);
				}

				strMechTypes = new string[6];
				for(i = 0; i < 6; i++)
				{
					// Tool n is paired with MACHINE_DEF[n+1], so tool 1 reads
					// MACHINE_DEF[2].MECH_TYPE.
					string strET = string.Format(@"MACHINE_DEF[{0}]", i + 2) + ".MECH_TYPE";
					strMechTypes[i] = Measurement.Robot.KRLVariables[strET].ConvertToString(true);
				}
	
				ShowCurrentData();
			}
			catch (Exception e)
			{
				// Arrays read before the failure stay filled, and the others keep their earlier
				// contents.
				MessageHelper.SendInfo(e);
			}
		}

		/// <summary>
		/// Sets the focus to the control affecting all input. Call this if you load a new page.
		/// </summary>
		public void SetFocus()
		{
			SetFocusToFirstControl();
		}

		/// <summary>
		/// Sets the focus to the control affecting all input.
		/// </summary>
		public void SetFocusToFirstControl()
		{
			if (txtToolIndex != null)
			{
				txtToolIndex.Focus();
				txtToolIndex.SelectAll();
				// Also switches the parameter key to the tool index, as a real focus change would.
				OnFocusToolIndex(null, null);
			}
		}

		private void ShowCurrentData()
		{
			// Mapping: "#STANDARD" gives TOOL_ONLY or FIXED_TOOL_ONLY, "#TOOL_BASE" gives
			// TOOL_AND_BASE or FIXED_TOOL_AND_WORKPIECE, and "#TOOL_EXAX" gives the two
			// external-machine types. The first of each pair needs TOOL_TYPE "#BASE"; any other
			// type counts as fixed. An unknown mode or out-of-range index leaves TOOL_ONLY.
			ConfigType currentConfig = ConfigType.TOOL_ONLY;
			try
			{
				int iIndex = ToolIndex - 1;

				// check config
				if(strAdvTool[iIndex].Equals("#STANDARD"))
				{
					if(strToolTypes[iIndex].Equals("#BASE"))
					{
						currentConfig = ConfigType.TOOL_ONLY;
					}
					else
					{
						currentConfig = ConfigType.FIXED_TOOL_ONLY;
					}
				}
				else if(strAdvTool[iIndex].Equals("#TOOL_BASE"))
				{
					if(strToolTypes[iIndex].Equals("#BASE"))
					{
						currentConfig = ConfigType.TOOL_AND_BASE;
					}
					else
					{
						// FIXED_TOOL
						currentConfig = ConfigType.FIXED_TOOL_AND_WORKPIECE;
					}
				}
				else if(strAdvTool[iIndex].Equals("#TOOL_EXAX"))
				{
					if(strToolTypes[iIndex].Equals("#BASE"))
					{
						currentConfig = ConfigType.TOOL_AND_EK_BASE;
					}
					else
					{
						// FIXED_TOOL_ON_EK
						currentConfig = ConfigType.FIXED_TOOL_ON_EK;
					}
				}
			}
			catch (Exception)
			{
			}
			// These two fields record the stored state against which later edits count as unsaved.
			ToolConfigType = currentConfig;
			nToolIndex = ToolIndex;
			// SetToolConfig
			UpdateConfigList();
			ShowData(currentConfig);
		}

		private void ShowData(ConfigType Type)
		{
			int iIndex = ToolIndex - 1;

			try
			{
				// Save OldVariables
				strOldToolName = ToolName;
				strOldBaseName = BaseName;

				// When the index actually changes, SelectedIndexChanged re-enters ShowData with
				// the same type before the switch below runs.
				ToolConfig = (int)Type;
				
				switch(Type)
				{
					case ConfigType.TOOL_ONLY:
					{
						ToolName = strToolNames[iIndex];
						BaseName = "-";
						lblToolName.Visible = true;
						lblBaseName.Visible = false;
					}
						break;
					case ConfigType.TOOL_AND_BASE:
					{
						ToolName = strToolNames[iIndex];
						BaseName = strBaseNames[iIndex];
						lblToolName.Visible = true;
						lblBaseName.Visible = true;
					}
						break;
					case ConfigType.FIXED_TOOL_ONLY:
					{
						// For fixed tools the roles swap: the base name is shown as the tool and
						// the tool name as the workpiece.
						ToolName = strBaseNames[iIndex];
						BaseName = "-";
						lblToolName.Visible = true;
						lblBaseName.Visible = false;
					}
						break;
					case ConfigType.FIXED_TOOL_AND_WORKPIECE:
					{
						ToolName = strBaseNames[iIndex];
						BaseName = strToolNames[iIndex];
						lblToolName.Visible = true;
						lblBaseName.Visible = true;
					}
						break;
					case ConfigType.TOOL_AND_EK_BASE:
					{
						ToolName = strToolNames[iIndex];
						// strMachineNames has six entries, so this works only for tools 1..6;
						// UpdateConfigList already hides this type for higher indexes.
						BaseName = strMachineNames[iIndex];
						lblToolName.Visible = true;
						lblBaseName.Visible = true;
					}
						break;
					case ConfigType.FIXED_TOOL_ON_EK:
					{
						ToolName = strMachineNames[iIndex];
						BaseName = strToolNames[iIndex];
						lblToolName.Visible = true;
						lblBaseName.Visible = true;
					}
						break;
				}

				UpdateParamKey();
			}
			catch (Exception)
			{
			}
		}

		protected void UpdateParamKey()
		{
			try
			{
				if (bParamKeyTool)
				{
					paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_T), txtToolIndex.Text);
				}
				else if(bParamKeyConfig)
				{
					if(cmbToolConfig.SelectedItem == null)
					{
						paramKeyAccess.DisableParamKey();
					}
					else
					{
						// The configuration is shown 1-based, matching the "1 - " numbering of the
						// combo entries.
						paramKeyAccess.SetParamKey(strConfigParamKey, (ToolConfig + 1).ToString());
					}
				}
				else
				{
					paramKeyAccess.DisableParamKey();
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Ask the User to save the Data.
		/// </summary>
		public void AskUserToSaveChanges()
		{
			// Softkey slots: yes at 0, no at 1 and cancel at 6; OnAnswerSaveDialog tests the
			// answer against these slot numbers.
			string[] strAppButtons = new string[7];
			strAppButtons[0] = paramKeyAccess.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_YES);
			strAppButtons[1] = paramKeyAccess.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_NO);
			for (int i = 2; i < 6; i++)
			{
				strAppButtons[i] = "";
			}
			strAppButtons[6] = paramKeyAccess.GetLanguageSoftkeyString(LanguageKey.SOFTKEYBAR_CANCEL);

			try
			{
				saveDialog = MessageHelper.CreateDialog(Messages.ErrorSaveChanges,
					new MessageEventHandler(OnAnswerSaveDialog), strAppButtons);
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}

		protected void OnAnswerSaveDialog(object sender, MessageEventArgs ea)
		{
			// get dialog answer (index of the pressed softkey)
			int answer = saveDialog.Answer;

			// remove dialog
			saveDialog.Remove();
			saveDialog = null;

			// save everything
			if (answer == 0)
			{
				SaveData();
			}

			// Both Yes and No move on to nNextToolIndex, or clear the text if it is -1, and reload
			// from the arrays, so No discards the combo choice. Cancel leaves the page as it was.
			if (answer != 6)
			{
				// empty old data
				if(nNextToolIndex == -1)
				{
				    txtToolIndex.Text = "";
				}
				else
				{
					ToolIndex = nNextToolIndex;
					IsToolIndexInputCorrect(false);
				}
				ShowCurrentData();
			}
		}

		public void SaveData()
		{
			string curTool = null;
			string curBase = null;

			// do nothing if no configuration exists
			if (ToolConfig == -1)
			{
				return;
			}

			// This reverses the mapping of ShowCurrentData: TOOL_AND_BASE writes TOOL_TYPE "#BASE"
			// and ADV_TOOL "#TOOL_BASE".
			switch((ConfigType) ToolConfig)
			{
				case ConfigType.TOOL_ONLY:
					curTool = "#BASE";
					curBase = "#STANDARD";
					break;
				case ConfigType.TOOL_AND_BASE:
					curTool = "#BASE";
					curBase = "#TOOL_BASE";
					break;
				case ConfigType.FIXED_TOOL_ONLY:
					curTool = "#TCP";
					curBase = "#STANDARD";
					break;
				case ConfigType.FIXED_TOOL_AND_WORKPIECE:
					curTool = "#TCP";
					curBase = "#TOOL_BASE";
					break;
				case ConfigType.TOOL_AND_EK_BASE:
					curTool = "#BASE";
					curBase = "#TOOL_EXAX";
					break;
				case ConfigType.FIXED_TOOL_ON_EK:
					curTool = "#TCP";
					curBase = "#TOOL_EXAX";
					break;
			}

			try
			{
				string strADV = string.Format(@"ADV_TOOL[{0}]", ToolIndex);
				string strToolT = string.Format(@"TOOL_TYPE[{0}]", ToolIndex);
				Measurement.Robot.KRLVariables[strADV].RawValue = curBase;
				Measurement.Robot.KRLVariables[strToolT].RawValue = curTool;
				MeasuredData M = new MeasuredData(paramKeyAccess, MeasureThing.Base, 0);
				M.nBaseNum = ToolIndex;
				M.SaveToolConfigUpdate(ToolIndex, curBase);
				KRCFileContent.RefreshAll();

				// The local arrays are updated as well, so the next ShowCurrentData shows the
				// saved choice without a reload.
				strToolTypes[ToolIndex - 1] = curTool;
				strAdvTool[ToolIndex - 1] = curBase;

				// Must run before ShowCurrentData updates ToolConfigType, because LogData reports
				// that field as the old configuration.
				LogData();

				// The saved tool is reapplied when it matches the active base, or the active tool
				// if no base is active.
				int nActiveIndex = Measurement.Robot.KRLVariables["$ACT_BASE"].ConvertToInt32(true);
				if(nActiveIndex < 1)
				{
					nActiveIndex = Measurement.Robot.KRLVariables["$ACT_TOOL"].ConvertToInt32(true);
				}
				if(nActiveIndex == ToolIndex)
				{
					UpdateCurrentTool(ToolIndex, curBase, curTool);
				}
			}
			catch(Exception e)
			{
				MessageHelper.SendInfo(e);
			}
		}

		private bool UpdateCurrentTool(int ToolIndex, string ADVTool, string ToolType)
		{
			bool ret = false;
			MeasuredData MTool = new MeasuredData(paramKeyAccess, MeasureThing.Tool, 0);
			try
			{
				// A fixed tool in standard mode applies tool 0, which GetToolName turns into
				// "$NULLFRAME"; a robot tool in standard mode applies base 0 in the same way.
				if(ADVTool.Equals("#STANDARD") && ToolType.Equals("#TCP"))
				{
					MTool.nToolNum = 0;
				}
				else
				{
					MTool.nToolNum = ToolIndex;
				}
				
				int nActTool = Measurement.Robot.KRLVariables["$ACT_TOOL"].ConvertToInt32(true);
				if(nActTool < 0)
				{
					// A negative active number is logged as 0.
					MTool.nOldToolNum = 0;
				}
				else
				{
					MTool.nOldToolNum = nActTool;
				}
				MTool.strToolName = GetToolName(MTool.nToolNum);
				MTool.strOldToolName = GetToolName(MTool.nOldToolNum);
				
				if(ADVTool.Equals("#STANDARD") && ToolType.Equals("#BASE"))
				{
					MTool.nBaseNum = 0;
				}
				else
				{
					MTool.nBaseNum = ToolIndex;
				}
				int nActBase = Measurement.Robot.KRLVariables["$ACT_BASE"].ConvertToInt32(true);
				if(nActBase < 0)
				{
					MTool.nOldBaseNum = 0;
				}
				else
				{
					MTool.nOldBaseNum = nActBase;
				}
				MTool.strBaseName = GetBaseName(MTool.nBaseNum);
				MTool.strOldBaseName = GetBaseName(MTool.nOldBaseNum);
				// Tool, base and log steps run in order, and each one runs only if the step before
				// it returned true.
				ret = MTool.SetTool();
				if(ret == true)
				{
					ret = MTool.SetBase();
				}
				if(ret == true)
				{
					ret = MTool.LogDataSetCurTool();
				}
				
				// If there is no IPO_Mode set
				string strIPOType = ToolType;
				// $IPO_MODE gets the tool type whatever the steps returned, with "#BASE" used for
				// an empty type.
				if(strIPOType.Equals(""))
				{
					strIPOType = "#BASE";
				}
				Measurement.Robot.KRLVariables["$IPO_MODE"].RawValue = strIPOType;
				
				return ret;
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
				return false;
			}
		}

		public string GetToolName(int nIndex)
		{
			// Numbers are 1-based; 0, negatives and numbers past the array give "$NULLFRAME":
			// index 3 returns strToolNames[2].
			if(nIndex <= 0 || nIndex > strToolNames.Length)
			{
				return "$NULLFRAME";
			}
			else
			{
				return strToolNames[nIndex - 1];
			}
		}

		public string GetBaseName(int nIndex)
		{
			if(nIndex <= 0 || nIndex > strBaseNames.Length)
			{
				return "$NULLFRAME";
			}
			else
			{
				return strBaseNames[nIndex - 1];
			}
		}

		public void LogData()
		{
			// Log arguments: index, old configuration, old tool, old base, new configuration, new
			// tool and new base; both configuration names are translated keys.
			string[] argMessage = new string[7];
			bool[] argTranslated = new bool[7];
			
			for(int i = 0; i < 7; i++)
			{
				argTranslated[i] = false;
			}
			argMessage[0] = ToolIndex.ToString();
			argMessage[1] = strConfigList[(int) ToolConfigType];
			argTranslated[1] = true;
			argMessage[2] = strOldToolName;
			// An empty name is logged as "-" so that no field of the log line is blank.
			if(argMessage[2].Equals(""))
			{
				argMessage[2] = "-";
			}
			argMessage[3] = strOldBaseName;
			if(argMessage[3].Equals(""))
			{
				argMessage[3] = "-";
			}
			argMessage[4] = strConfigList[ToolConfig];
			argTranslated[4] = true;
			argMessage[5] = ToolName;
			if(argMessage[5].Equals(""))
			{
				argMessage[5] = "-";
			}
			argMessage[6] = BaseName;
			if(argMessage[6].Equals(""))
			{
				argMessage[6] = "-";
			}
			MessageHelper.WriteLog(LanguageKey.LOG_TOOL_CONFIG, MessageHelper.LogMessages.TextToolConfig,
				argMessage, argTranslated);
		}
    }
}

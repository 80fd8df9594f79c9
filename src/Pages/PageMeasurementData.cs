/*
 * A WinForms panel that shows one measurement frame and lets the user edit it: its index, its name
 * and six numeric values, read from and written to robot variables through
 * Measurement.Robot.KRLVariables. Setting frameDataType first picks the variable name patterns for
 * the frame kind. GetKRLData then reads the maximum index, the name table and the current frame's
 * values, in that order. After that, key and focus handlers on the index box reload the data each
 * time the index changes and keep the owning Measurement's parameter key in step. IsNameValid and
 * AreValuesValid check the input before it is used, and GetFrame hands the values back.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using BelneVel.Measurement.UserControls;
using System.Globalization;
using BelneVel.KRCModel;
using BelneVel.KRLDom;

namespace BelneVel.Measurement.Pages
{
	/// <summary>
	/// Page showing index, name and values of a measurement frame.
	/// </summary>
	public class PageMeasurementData : System.Windows.Forms.UserControl
	{
		#region Member variables
		private System.Windows.Forms.Label lblItem1IndexDesc;
		private System.Windows.Forms.Label lblItem2IndexDesc;
		private System.Windows.Forms.Label lblToDo;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtVal1;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtVal2;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtVal3;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtVal4;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtVal5;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtVal6;
		private System.Windows.Forms.Label lblVal1;
		private System.Windows.Forms.Label lblVal2;
		private System.Windows.Forms.Label lblVal3;
		private System.Windows.Forms.Label lblVal4;
		private System.Windows.Forms.Label lblVal5;
		private System.Windows.Forms.Label lblVal6;
		private System.Windows.Forms.Label lblCol1;
		private System.Windows.Forms.Label lblCol2;
		private System.Windows.Forms.Label lblNameDesc;
		private System.Windows.Forms.Label lblError;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtItem1Index;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtItem2Index;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtName;
		private BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtError;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Fixed en-US culture, so values always use '.' as the decimal separator. This matches
		/// TxtValOnKeyPress, which allows '.' and '-' as the only non-digit characters.
		/// </summary>
		private CultureInfo krcCulture = new CultureInfo("en-US");			
		/// <summary>
		/// Set through frameDataType, which also fills the KRL name patterns below. None leaves
		/// every pattern empty.
		/// </summary>
		private FrameType frameType = FrameType.None;
		private bool bFrameIsReadOnly = true;
		/// <summary>
		/// The whole frame struct as the ADS string last read by GetCalibData. GetFrame() returns
		/// it.
		/// </summary>
		private string strFrame = "";
		/// <summary>
		/// Highest valid frame index; valid indices run from 1 to this value. GetMaxIndex sets it
		/// from the robot, GetNames may lower it to the size of the name array, and EK modes fix it
		/// at 6. At 0 no index passes IsIndexInputCorrect.
		/// </summary>
		private int nMaxItemIndex = 0;

		/// <summary>
		/// Index text for which data was last loaded. ShowCurrentData skips the robot read while
		/// the index box still holds this text.
		/// </summary>
		private string strIndex;

		//Parameters 
	    private string strKRLMaxItem = "";			// max tools/bases/machines/...
		private string strKRLName = "";				// frame name
		/// <summary>
		/// Pattern for reading names. Tool and Base read the whole array at once; the machine kinds
		/// format it once per index.
		/// </summary>
		private	string strKRLNameArray = "";		// Array with frame names
		private	string strKRLData = "";				// XYZ and angles
		private string strParamKeyLbl;				// label shown in parameter index mode
	    /// <summary>
	    /// Trimmed frame names, where name i+1 is stored at slot i. Filled by GetNames and read by
	    /// GetCurrentName, SavedName and IsNameValid.
	    /// </summary>
	    private	string[] strNames = null;
        /// <summary>
        /// Language key passed as the first, key-translated detail of the range-overflow message.
        /// </summary>
        public string strMaxErrorMsgKey = "";

		/// <summary>
		/// Last visible tab stop, cached on first use by TxtOnCursorDownUp. Pressing Up on the
		/// first field wraps to it.
		/// </summary>
		private Control ctrlLastTabStop = null;

		protected Measurement measCtrl;

		/// <summary>
		/// True once the index box has had focus and until the name box gets focus. OnIncParam and
		/// ShowCurrentData treat this the same as the index box being focused.
		/// </summary>
		private bool bParamKeyIndex = false;
		/// <summary>
		/// Set to true by the EK branches of frameDataType. Those branches then offset the variable
		/// indices in GetNames, IsNameValid and GetCalibData.
		/// </summary>
		private bool bEKOnly = false;

		#endregion
		#region Construction destruction

		/// <summary>
		/// The owner is stored before InitializeComponent, because frameDataType and the focus
		/// handlers call into measCtrl. The six value boxes start at "0.0" and strIndex starts
		/// empty, so the first non-empty index loads data.
		/// </summary>
		public PageMeasurementData(Measurement measCtrl) : base()
		{
            this.measCtrl = measCtrl;

			// This call is required by the Windows Form Designer.
			InitializeComponent();				
	
			// Initialize measurement data
			txtVal1.Text = "0.0";
			txtVal2.Text = "0.0";
			txtVal3.Text = "0.0";
			txtVal4.Text = "0.0";
			txtVal5.Text = "0.0";
			txtVal6.Text = "0.0";
			strIndex  = "";
		}
		#endregion	
			
		#region Dispose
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
		#endregion

		#region Properties
		public FrameType frameDataType
		{
			get { return(frameType); }
			// Set this before GetKRLData: it chooses which robot variables every later read and
			// write uses. The {0} placeholders take the frame index. Only the EK branches change
			// bEKOnly and nMaxItemIndex; the other cases leave them as they were.
			set
			{
				frameType = value;
				switch (frameType)
				{
					case FrameType.None:
						strKRLMaxItem = "";
						strKRLData = "";
						strKRLNameArray = "";
						strKRLName = "";
						break;
					case FrameType.Tool:
						strKRLMaxItem = "MAX_TOOL";
						strKRLData = "TOOL_DATA[{0}]";
						strKRLNameArray = "TOOL_NAME[,]";
						strKRLName = "TOOL_NAME[{0},]";
						strParamKeyLbl = measCtrl.GetLanguageString(LanguageKey.PK_T);
						break;
					case FrameType.Base:
						strKRLMaxItem = "MAX_BASE";
						strKRLData = "BASE_DATA[{0}]";
						strKRLNameArray = "BASE_NAME[,]";
						strKRLName = "BASE_NAME[{0},]";
						strParamKeyLbl = measCtrl.GetLanguageString(LanguageKey.PK_B);
						break;
					case FrameType.Machine:
                        // In EK-only mode there is no maximum-index variable, so the maximum is
                        // fixed at 6. GetNames and GetCalibData then read from index+1.
                        if (this.measCtrl.IsEKOnly)
                        {
                            bEKOnly = true;
                            strKRLMaxItem = "";
                            nMaxItemIndex = 6;
                            strParamKeyLbl = measCtrl.GetLanguageString(LanguageKey.PK_K);
                        }
                        else
                        {
                            strKRLMaxItem = "MAX_MACHINES";
                            strParamKeyLbl = measCtrl.GetLanguageString(LanguageKey.PK_M);
                        }
						strKRLData = "MACHINE_DEF[{0}].ROOT";
						strKRLNameArray = "MACHINE_DEF[{0}].NAME[]";
						strKRLName = "MACHINE_DEF[{0}].NAME[]";
						break;
					// Names come from the MACHINE_DEF table, while the data comes from BASE_DATA,
					// with the index offset applied in GetCalibData.
					case FrameType.EKBase:
						bEKOnly = true;
						strKRLMaxItem = "";
						nMaxItemIndex = 6;
						strParamKeyLbl = measCtrl.GetLanguageString(LanguageKey.PK_K);
						strKRLData = "BASE_DATA[{0}]";
						strKRLNameArray = "MACHINE_DEF[{0}].NAME[]";
						strKRLName = "MACHINE_DEF[{0}].NAME[]";
						break;
				}
			}
		}

		public string ParamKeyLabel
		{
			set { strParamKeyLbl = value; }
		}

		public string Frame1IndexLabel
		{
			get { return(lblItem1IndexDesc.Text);  }
			set	{ lblItem1IndexDesc.Text = value; }
		}

		/// <summary>
		/// Parsed content of the index box, or -1 when the text is empty or not an integer.
		/// </summary>
		public Int32 Frame1Index
		{
			get 
			{
				try
				{
					return(Int32.Parse(txtItem1Index.Text));
				}
				catch (Exception)
				{
					return(-1);
				}
			}
			set { txtItem1Index.Text = value.ToString(); }
		}

		public string FrameNameLabel
		{
			get { return(lblNameDesc.Text);  }
			set	{ lblNameDesc.Text = value; }
		}

		public string FrameName
		{
			get { return(txtName.Text);  }
			set	{ txtName.Text = value; }
		}

		public string Frame2IndexLabel
		{
			get { return(lblItem2IndexDesc.Text); }
			set { lblItem2IndexDesc.Text = value; }
		}

		public Int32 Frame2Index
		{
			get 
			{
				try
				{
					return(Int32.Parse(txtItem2Index.Text));
				}
				catch (Exception)
				{
					return(-1);
				}
			}
			set { txtItem2Index.Text = value.ToString(); }
		}

		public string ToDo
		{
			get { return(lblToDo.Text); }
			set { lblToDo.Text = value; }
		}

		public string Value1Label
		{
			get { return(lblVal1.Text);  }
			set	{ lblVal1.Text = value; }
		}

		public string Value2Label
		{
			get { return(lblVal2.Text);  }
			set	{ lblVal2.Text = value; }
		}

		public string Value3Label
		{
			get { return(lblVal3.Text);  }
			set	{ lblVal3.Text = value; }
		}

		public string Value4Label
		{
			get { return(lblVal4.Text);  }
			set	{ lblVal4.Text = value; }
		}

		public string Value5Label
		{
			get { return(lblVal5.Text);  }
			set	{ lblVal5.Text = value; }
		}

		public string Value6Label
		{
			get { return(lblVal6.Text);  }
			set	{ lblVal6.Text = value; }
		}

		public string Column1Label
		{
			get { return(lblCol1.Text);  }
			set	{ lblCol1.Text = value; }
		}

		public string Column2Label
		{
			get { return(lblCol2.Text);  }
			set	{ lblCol2.Text = value; }
		}

		public string ErrorLabel
		{
			set	{ lblError.Text = value; }
		}

		/// <summary>
		/// Shown with three decimals in en-US format. For example, 0.04567 is shown as "0.046".
		/// </summary>
		public double ErrorVal
		{
			set	{ txtError.Text = value.ToString("F3", krcCulture); }
		}
	
		/// <summary>
		/// The getter returns -1 when the box text does not parse, including when it is empty. The
		/// setter rounds to three decimals, so 12.3456 is shown as "12.346".
		/// </summary>
		public double FrameVal1
		{
			get 
			{
				try
				{
					return(double.Parse(txtVal1.Text, krcCulture));
				}
				catch (Exception)
				{
					return(-1);
				}
			}
			set	{ txtVal1.Text = value.ToString("F3", krcCulture); }
		}

		public double FrameVal2
		{
			get 
			{
				try
				{
					return(double.Parse(txtVal2.Text, krcCulture));
				}
				catch (Exception)
				{
					return(-1);
				}
			}
			set	{ txtVal2.Text = value.ToString("F3", krcCulture); }
		}

		public double FrameVal3
		{
			get 
			{
				try
				{
					return(double.Parse(txtVal3.Text, krcCulture));
				}
				catch (Exception)
				{
					return(-1);
				}
			}
			set	{ txtVal3.Text = value.ToString("F3", krcCulture); }
		}

		public double FrameVal4
		{
			get 
			{
				try
				{
					return(double.Parse(txtVal4.Text, krcCulture));
				}
				catch (Exception)
				{
					return(-1);
				}
			}
			set	{ txtVal4.Text = value.ToString("F3", krcCulture); }
		}

		public double FrameVal5
		{
			get 
			{
				try
				{
					return(double.Parse(txtVal5.Text, krcCulture));
				}
				catch (Exception)
				{
					return(-1);
				}
			}
			set	{ txtVal5.Text = value.ToString("F3", krcCulture); }
		}

		public double FrameVal6
		{
			get 
			{
				try
				{
					return(double.Parse(txtVal6.Text, krcCulture));
				}
				catch (Exception)
				{
					return(-1);
				}
			}
			set	{ txtVal6.Text = value.ToString("F3", krcCulture); }
		}
		#endregion
	
		/// <summary>Returns the saved name of the selected frame</summary>
		public string SavedName
		{
			get
			{
				// Maps the 1-based index to a slot of strNames. An index outside the array, or -1
				// from an unparsable box, throws here.
				return strNames[Frame1Index - 1];
			}
		}


		public bool FrameIsReadOnly
		{
			get	{ return(bFrameIsReadOnly); }
			set	{ bFrameIsReadOnly = value; }
		}

		public bool NameIsReadOnly
		{
			get	{ return(txtName.ReadOnly); }
			set	{ txtName.ReadOnly = value; }
		}

		/// <summary>
		/// Making the box read-only also unsubscribes OnFocusItem1Index, so entering it no longer
		/// sets the parameter key. Setting false does not subscribe it again.
		/// </summary>
		public bool Frame1IndexIsReadOnly
		{
			get	{ return(txtItem1Index.ReadOnly); }
			set	
			{ 
				txtItem1Index.ReadOnly = value;
				if (value)
				{
					txtItem1Index.Enter -= new EventHandler(OnFocusItem1Index);
				}
			}
		}

		/// <summary>
		/// Shows the index and name rows and wires them according to their ReadOnly state, so call
		/// it after setting Frame1IndexIsReadOnly and NameIsReadOnly. Each handler is removed
		/// before it is added; removing a delegate that was never added does nothing. Calling this
		/// repeatedly therefore never attaches a handler twice.
		/// </summary>
		public void ShowFrame1()
		{
			lblNameDesc.Visible = true;
			lblItem1IndexDesc.Visible = true;
			txtItem1Index.Visible = true;
			txtName.Visible = true;
            // A read-only box only forwards clicks, which moves focus to the page.
            if (txtItem1Index.ReadOnly)
            {
			    txtItem1Index.Click -= new EventHandler(lblOnClick);
			    txtName.Click -= new EventHandler(lblOnClick);
			    txtItem1Index.Click += new EventHandler(lblOnClick);
			    txtName.Click += new EventHandler(lblOnClick);
            }
            else
            {
                // An editable index box filters keys to digits, reloads data on key-up and moves
                // between fields with the cursor keys.
                txtItem1Index.KeyDown -= new KeyEventHandler(TxtOnCursorDownUp);
		        txtItem1Index.KeyPress -= new KeyPressEventHandler(TxtItem1IndexOnKeyPress);
		        txtItem1Index.KeyUp -= new KeyEventHandler(TxtItem1IndexOnKeyUp);
                txtItem1Index.KeyDown += new KeyEventHandler(TxtOnCursorDownUp);
                txtItem1Index.KeyPress += new KeyPressEventHandler(TxtItem1IndexOnKeyPress);
                txtItem1Index.KeyUp += new KeyEventHandler(TxtItem1IndexOnKeyUp);
                if (txtName.ReadOnly)
                {
                    txtName.Click -= new EventHandler(lblOnClick);
                    txtName.Click += new EventHandler(lblOnClick);
                }
                else
                {
                    txtName.KeyDown -= new KeyEventHandler(TxtOnCursorDownUp);
                    txtName.KeyDown += new KeyEventHandler(TxtOnCursorDownUp);
                }
            }
		}

		/// <summary>
		/// The second index row is always read-only here, so only the click forwarding is wired.
		/// </summary>
		public void ShowFrame2()
		{
			lblItem2IndexDesc.Visible = true;
			txtItem2Index.Visible = true;
			txtItem2Index.Click -= new EventHandler(lblOnClick);
			txtItem2Index.Click += new EventHandler(lblOnClick);
		}

		/// <summary>
		/// Makes all six value boxes visible before ShowValueLabels, because that method shows only
		/// the labels whose box is visible.
		/// </summary>
		public void Show6ValuesReadOnly()
		{
			txtVal1.ReadOnly = true;
			txtVal2.ReadOnly = true;
			txtVal3.ReadOnly = true;
			txtVal4.ReadOnly = true;
			txtVal5.ReadOnly = true;
			txtVal6.ReadOnly = true;
			txtVal1.Visible = true;
			txtVal2.Visible = true;
			txtVal3.Visible = true;
			txtVal4.Visible = true;
			txtVal5.Visible = true;
			txtVal6.Visible = true;
			ShowValueLabels();
			CreateReadOnlyEventHandlersForFirst3Values();
			CreateReadOnlyEventHandlersForSecond3Values();
		}

		public void Show6ValuesReadWrite()
		{
			txtVal1.ReadOnly = false;
			txtVal2.ReadOnly = false;
			txtVal3.ReadOnly = false;
			txtVal4.ReadOnly = false;
			txtVal5.ReadOnly = false;
			txtVal6.ReadOnly = false;
			txtVal1.Visible = true;
			txtVal2.Visible = true;
			txtVal3.Visible = true;
			txtVal4.Visible = true;
			txtVal5.Visible = true;
			txtVal6.Visible = true;
			ShowValueLabels();
			CreateEventHandlersForFirst3Values();
			CreateEventHandlersForSecond3Values();
		}

		public void ShowFirst3ValuesReadWrite()
		{
			txtVal1.Visible = true;
			txtVal2.Visible = true;
			txtVal3.Visible = true;
			ShowFirst3ValueLabels();
			CreateEventHandlersForFirst3Values();
		}

		public void ShowFirst3ValuesReadOnly()
		{
			txtVal1.ReadOnly = true;
			txtVal2.ReadOnly = true;
			txtVal3.ReadOnly = true;
			txtVal1.Visible = true;
			txtVal2.Visible = true;
			txtVal3.Visible = true;
			ShowFirst3ValueLabels();
			CreateReadOnlyEventHandlersForFirst3Values();
		}

		public void ShowSecond3ValuesReadOnly(bool bShowLabels)
		{
			txtVal4.ReadOnly = true;
			txtVal5.ReadOnly = true;
			txtVal6.ReadOnly = true;
			txtVal4.Visible = true;
			txtVal5.Visible = true;
			txtVal6.Visible = true;
			if (bShowLabels) ShowSecond3ValueLabels();
			CreateReadOnlyEventHandlersForSecond3Values();
		}

		/// <summary>
		/// Each label follows the visibility of its box, so values that stay hidden also keep their
		/// labels hidden.
		/// </summary>
		private void ShowValueLabels()
		{
			if (txtVal1.Visible)
				lblVal1.Visible = true;
			if (txtVal2.Visible)
				lblVal2.Visible = true;
			if (txtVal3.Visible)
				lblVal3.Visible = true;
			if (txtVal4.Visible)
				lblVal4.Visible = true;
			if (txtVal5.Visible)
				lblVal5.Visible = true;
			if (txtVal6.Visible)
				lblVal6.Visible = true;
		}

		private void ShowFirst3ValueLabels()
		{
			if (txtVal1.Visible)
				lblVal1.Visible = true;
			if (txtVal2.Visible)
				lblVal2.Visible = true;
			if (txtVal3.Visible)
				lblVal3.Visible = true;
		}

		private void ShowSecond3ValueLabels()
		{
			if (txtVal4.Visible)
				lblVal4.Visible = true;
			if (txtVal5.Visible)
				lblVal5.Visible = true;
			if (txtVal6.Visible)
				lblVal6.Visible = true;
		}

		public void ShowError()
		{
			lblError.Visible = true;
			txtError.Visible = true;
		}
		/// <summary>
		/// Boxes that accept input get number filtering and cursor-key navigation. The
		/// remove-then-add pattern keeps at most one subscription per handler.
		/// </summary>
		private void CreateEventHandlersForFirst3Values()
		{
			txtVal1.KeyDown -= new KeyEventHandler(TxtOnCursorDownUp);
			txtVal1.KeyPress -= new KeyPressEventHandler(TxtValOnKeyPress);
			txtVal2.KeyDown -= new KeyEventHandler(TxtOnCursorDownUp);
			txtVal2.KeyPress -= new KeyPressEventHandler(TxtValOnKeyPress);
			txtVal3.KeyDown -= new KeyEventHandler(TxtOnCursorDownUp);
			txtVal3.KeyPress -= new KeyPressEventHandler(TxtValOnKeyPress);
			txtVal1.KeyDown += new KeyEventHandler(TxtOnCursorDownUp);
			txtVal1.KeyPress += new KeyPressEventHandler(TxtValOnKeyPress);
			txtVal2.KeyDown += new KeyEventHandler(TxtOnCursorDownUp);
			txtVal2.KeyPress += new KeyPressEventHandler(TxtValOnKeyPress);
			txtVal3.KeyDown += new KeyEventHandler(TxtOnCursorDownUp);
			txtVal3.KeyPress += new KeyPressEventHandler(TxtValOnKeyPress);
		}

		private void CreateEventHandlersForSecond3Values()
		{
			txtVal4.KeyDown -= new KeyEventHandler(TxtOnCursorDownUp);
			txtVal4.KeyPress -= new KeyPressEventHandler(TxtValOnKeyPress);
			txtVal5.KeyDown -= new KeyEventHandler(TxtOnCursorDownUp);
			txtVal5.KeyPress -= new KeyPressEventHandler(TxtValOnKeyPress);
			txtVal6.KeyDown -= new KeyEventHandler(TxtOnCursorDownUp);
			txtVal6.KeyPress -= new KeyPressEventHandler(TxtValOnKeyPress);
			txtVal4.KeyDown += new KeyEventHandler(TxtOnCursorDownUp);
			txtVal4.KeyPress += new KeyPressEventHandler(TxtValOnKeyPress);
			txtVal5.KeyDown += new KeyEventHandler(TxtOnCursorDownUp);
			txtVal5.KeyPress += new KeyPressEventHandler(TxtValOnKeyPress);
			txtVal6.KeyDown += new KeyEventHandler(TxtOnCursorDownUp);
			txtVal6.KeyPress += new KeyPressEventHandler(TxtValOnKeyPress);
		}

		/// <summary>
		/// Read-only boxes just pass clicks on to lblOnClick.
		/// </summary>
		private void CreateReadOnlyEventHandlersForFirst3Values()
		{
			txtVal1.Click -= new EventHandler(lblOnClick);
			txtVal2.Click -= new EventHandler(lblOnClick);
			txtVal3.Click -= new EventHandler(lblOnClick);
			txtVal1.Click += new EventHandler(lblOnClick);
			txtVal2.Click += new EventHandler(lblOnClick);
			txtVal3.Click += new EventHandler(lblOnClick);
		}

		private void CreateReadOnlyEventHandlersForSecond3Values()
		{
			txtVal4.Click -= new EventHandler(lblOnClick);
			txtVal5.Click -= new EventHandler(lblOnClick);
			txtVal6.Click -= new EventHandler(lblOnClick);
			txtVal4.Click += new EventHandler(lblOnClick);
			txtVal5.Click += new EventHandler(lblOnClick);
			txtVal6.Click += new EventHandler(lblOnClick);
		}

		public void ShowColumnLabels()
		{
			lblCol1.Visible = true;
			lblCol2.Visible = true;
		}

		public void SetFrameVal4(string strValue)
		{
			txtVal4.Text = strValue;
		}

		public void SetFrameVal5(string strValue)
		{
			txtVal5.Text = strValue;
		}

		public void SetFrameVal6(string strValue)
		{
			txtVal6.Text = strValue;
		}
	
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageMeasurementData));
			this.lblItem1IndexDesc = new System.Windows.Forms.Label();
			this.lblNameDesc = new System.Windows.Forms.Label();
			this.lblItem2IndexDesc = new System.Windows.Forms.Label();
			this.lblToDo = new System.Windows.Forms.Label();
			this.lblVal1 = new System.Windows.Forms.Label();
			this.lblVal2 = new System.Windows.Forms.Label();
			this.lblVal3 = new System.Windows.Forms.Label();
			this.lblVal4 = new System.Windows.Forms.Label();
			this.lblVal5 = new System.Windows.Forms.Label();
			this.lblVal6 = new System.Windows.Forms.Label();
			this.lblCol1 = new System.Windows.Forms.Label();
			this.lblCol2 = new System.Windows.Forms.Label();
			this.lblError = new System.Windows.Forms.Label();
			this.txtError = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.txtName = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.txtItem2Index = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.txtItem1Index = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.txtVal6 = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.txtVal5 = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.txtVal4 = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.txtVal3 = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.txtVal2 = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
			this.txtVal1 = new BelneVel.Measurement.UserControls.CtrlLANDALIATextBox();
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
			this.lblItem1IndexDesc.Visible = false;
			this.lblItem1IndexDesc.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblNameDesc
			// 
			this.lblNameDesc.Location = new System.Drawing.Point(8, 58);
			this.lblNameDesc.Name = "lblNameDesc";
			this.lblNameDesc.Size = new System.Drawing.Size(224, 16);
			this.lblNameDesc.TabIndex = 0;
			this.lblNameDesc.Text = "lblNameDesc:";
			this.lblNameDesc.Visible = false;
			this.lblNameDesc.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblItem2IndexDesc
			// 
			this.lblItem2IndexDesc.Location = new System.Drawing.Point(8, 32);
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
			this.lblToDo.Location = new System.Drawing.Point(8, 104);
			this.lblToDo.Name = "lblToDo";
			this.lblToDo.Size = new System.Drawing.Size(224, 64);
			this.lblToDo.TabIndex = 0;
			this.lblToDo.Text = resources.GetString("lblToDo.Text");
			this.lblToDo.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblVal1
			// 
			this.lblVal1.Location = new System.Drawing.Point(8, 192);
			this.lblVal1.Name = "lblVal1";
			this.lblVal1.Size = new System.Drawing.Size(45, 20);
			this.lblVal1.TabIndex = 0;
			this.lblVal1.Text = "lblVal1";
			this.lblVal1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblVal1.Visible = false;
			this.lblVal1.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblVal2
			// 
			this.lblVal2.Location = new System.Drawing.Point(8, 218);
			this.lblVal2.Name = "lblVal2";
			this.lblVal2.Size = new System.Drawing.Size(45, 20);
			this.lblVal2.TabIndex = 0;
			this.lblVal2.Text = "lblVal2";
			this.lblVal2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblVal2.Visible = false;
			this.lblVal2.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblVal3
			// 
			this.lblVal3.Location = new System.Drawing.Point(8, 244);
			this.lblVal3.Name = "lblVal3";
			this.lblVal3.Size = new System.Drawing.Size(45, 20);
			this.lblVal3.TabIndex = 0;
			this.lblVal3.Text = "lblVal3";
			this.lblVal3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblVal3.Visible = false;
			this.lblVal3.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblVal4
			// 
			this.lblVal4.Location = new System.Drawing.Point(123, 192);
			this.lblVal4.Name = "lblVal4";
			this.lblVal4.Size = new System.Drawing.Size(45, 20);
			this.lblVal4.TabIndex = 0;
			this.lblVal4.Text = "lblVal4";
			this.lblVal4.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblVal4.Visible = false;
			this.lblVal4.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblVal5
			// 
			this.lblVal5.Location = new System.Drawing.Point(123, 218);
			this.lblVal5.Name = "lblVal5";
			this.lblVal5.Size = new System.Drawing.Size(45, 20);
			this.lblVal5.TabIndex = 0;
			this.lblVal5.Text = "lblVal5";
			this.lblVal5.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblVal5.Visible = false;
			this.lblVal5.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblVal6
			// 
			this.lblVal6.Location = new System.Drawing.Point(123, 244);
			this.lblVal6.Name = "lblVal6";
			this.lblVal6.Size = new System.Drawing.Size(45, 20);
			this.lblVal6.TabIndex = 0;
			this.lblVal6.Text = "lblVal6";
			this.lblVal6.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblVal6.Visible = false;
			this.lblVal6.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblCol1
			// 
			this.lblCol1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCol1.Location = new System.Drawing.Point(53, 176);
			this.lblCol1.Name = "lblCol1";
			this.lblCol1.Size = new System.Drawing.Size(64, 16);
			this.lblCol1.TabIndex = 0;
			this.lblCol1.Text = "lblCol1:";
			this.lblCol1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblCol1.Visible = false;
			this.lblCol1.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblCol2
			// 
			this.lblCol2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lblCol2.Location = new System.Drawing.Point(168, 176);
			this.lblCol2.Name = "lblCol2";
			this.lblCol2.Size = new System.Drawing.Size(64, 16);
			this.lblCol2.TabIndex = 0;
			this.lblCol2.Text = "lblCol2:";
			this.lblCol2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.lblCol2.Visible = false;
			this.lblCol2.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblError
			// 
			this.lblError.Location = new System.Drawing.Point(8, 271);
			this.lblError.Name = "lblError";
			this.lblError.Size = new System.Drawing.Size(45, 20);
			this.lblError.TabIndex = 0;
			this.lblError.Text = "lblError";
			this.lblError.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblError.Visible = false;
			this.lblError.Click += new System.EventHandler(this.lblOnClick);
			// 
			// txtError
			// 
			this.txtError.Location = new System.Drawing.Point(53, 271);
			this.txtError.MaxLength = 32767;
			this.txtError.Name = "txtError";
			this.txtError.ReadOnly = true;
			this.txtError.Size = new System.Drawing.Size(64, 20);
			this.txtError.TabIndex = 0;
			this.txtError.TabStop = false;
			this.txtError.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtError.Visible = false;
			this.txtError.Click += new System.EventHandler(this.lblOnClick);
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(8, 74);
			this.txtName.MaxLength = 24;
			this.txtName.Name = "txtName";
			this.txtName.ReadOnly = false;
			this.txtName.Size = new System.Drawing.Size(224, 20);
			this.txtName.TabIndex = 1;
			this.txtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtName.Visible = false;
			this.txtName.Enter += new System.EventHandler(this.OnFocusName);
			// 
			// txtItem2Index
			// 
			this.txtItem2Index.Location = new System.Drawing.Point(160, 32);
			this.txtItem2Index.MaxLength = 2;
			this.txtItem2Index.Name = "txtItem2Index";
			this.txtItem2Index.ReadOnly = true;
			this.txtItem2Index.Size = new System.Drawing.Size(72, 20);
			this.txtItem2Index.TabIndex = 12;
			this.txtItem2Index.TabStop = false;
			this.txtItem2Index.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtItem2Index.Visible = false;
			// 
			// txtItem1Index
			// 
			this.txtItem1Index.Location = new System.Drawing.Point(160, 8);
			this.txtItem1Index.MaxLength = 2;
			this.txtItem1Index.Name = "txtItem1Index";
			this.txtItem1Index.ReadOnly = false;
			this.txtItem1Index.Size = new System.Drawing.Size(72, 20);
			this.txtItem1Index.TabIndex = 0;
			this.txtItem1Index.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtItem1Index.Visible = false;
			this.txtItem1Index.Enter += new System.EventHandler(this.OnFocusItem1Index);
			// 
			// txtVal6
			// 
			this.txtVal6.Location = new System.Drawing.Point(168, 244);
			this.txtVal6.MaxLength = 32767;
			this.txtVal6.Name = "txtVal6";
			this.txtVal6.ReadOnly = false;
			this.txtVal6.Size = new System.Drawing.Size(64, 20);
			this.txtVal6.TabIndex = 7;
			this.txtVal6.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtVal6.Visible = false;
			// 
			// txtVal5
			// 
			this.txtVal5.Location = new System.Drawing.Point(168, 218);
			this.txtVal5.MaxLength = 32767;
			this.txtVal5.Name = "txtVal5";
			this.txtVal5.ReadOnly = false;
			this.txtVal5.Size = new System.Drawing.Size(64, 20);
			this.txtVal5.TabIndex = 6;
			this.txtVal5.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtVal5.Visible = false;
			// 
			// txtVal4
			// 
			this.txtVal4.Location = new System.Drawing.Point(168, 192);
			this.txtVal4.MaxLength = 32767;
			this.txtVal4.Name = "txtVal4";
			this.txtVal4.ReadOnly = false;
			this.txtVal4.Size = new System.Drawing.Size(64, 20);
			this.txtVal4.TabIndex = 5;
			this.txtVal4.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtVal4.Visible = false;
			// 
			// txtVal3
			// 
			this.txtVal3.Location = new System.Drawing.Point(53, 244);
			this.txtVal3.MaxLength = 32767;
			this.txtVal3.Name = "txtVal3";
			this.txtVal3.ReadOnly = false;
			this.txtVal3.Size = new System.Drawing.Size(64, 20);
			this.txtVal3.TabIndex = 4;
			this.txtVal3.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtVal3.Visible = false;
			// 
			// txtVal2
			// 
			this.txtVal2.Location = new System.Drawing.Point(53, 218);
			this.txtVal2.MaxLength = 32767;
			this.txtVal2.Name = "txtVal2";
			this.txtVal2.ReadOnly = false;
			this.txtVal2.Size = new System.Drawing.Size(64, 20);
			this.txtVal2.TabIndex = 3;
			this.txtVal2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtVal2.Visible = false;
			// 
			// txtVal1
			// 
			this.txtVal1.Location = new System.Drawing.Point(53, 192);
			this.txtVal1.MaxLength = 32767;
			this.txtVal1.Name = "txtVal1";
			this.txtVal1.ReadOnly = false;
			this.txtVal1.Size = new System.Drawing.Size(64, 20);
			this.txtVal1.TabIndex = 2;
			this.txtVal1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtVal1.Visible = false;
			// 
			// PageMeasurementData
			// 
			this.Controls.Add(this.txtError);
			this.Controls.Add(this.lblError);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.txtItem2Index);
			this.Controls.Add(this.txtItem1Index);
			this.Controls.Add(this.lblCol2);
			this.Controls.Add(this.lblCol1);
			this.Controls.Add(this.lblVal6);
			this.Controls.Add(this.lblVal5);
			this.Controls.Add(this.lblVal4);
			this.Controls.Add(this.lblVal3);
			this.Controls.Add(this.lblVal2);
			this.Controls.Add(this.lblVal1);
			this.Controls.Add(this.txtVal6);
			this.Controls.Add(this.txtVal5);
			this.Controls.Add(this.txtVal4);
			this.Controls.Add(this.txtVal3);
			this.Controls.Add(this.txtVal2);
			this.Controls.Add(this.txtVal1);
			this.Controls.Add(this.lblToDo);
			this.Controls.Add(this.lblNameDesc);
			this.Controls.Add(this.lblItem1IndexDesc);
			this.Controls.Add(this.lblItem2IndexDesc);
			this.Name = "PageMeasurementData";
			this.Size = new System.Drawing.Size(240, 296);
			this.VisibleChanged += new System.EventHandler(this.OnVisible);
			this.ResumeLayout(false);

		}
		#endregion
		
		/// <summary>
		/// Accepts only an integer from 1 to nMaxItemIndex. For example, with a maximum of 16, "0",
		/// "17" and "" fail and "5" passes. With displayMessage set, a failure also focuses and
		/// selects the box and sends the range message.
		/// </summary>
		public bool IsIndexInputCorrect(bool displayMessage)
		{
		    try
		    {
                // An empty or non-numeric text throws here and reaches the catch, which gives the
                // same false result.
                if (Int32.Parse(txtItem1Index.Text) > nMaxItemIndex || Int32.Parse(txtItem1Index.Text) < 1)
                {
				    if (displayMessage)
					    SetIndexErrMsg();
				    return false;
                }
                return true;
            }
            catch (Exception)
            {
                if (displayMessage)
                    SetIndexErrMsg();
                return false;
            }
		}

		private void SetIndexErrMsg()
		{
			txtItem1Index.Focus();
			txtItem1Index.SelectAll();
			OnTxtItem1IndexInputErr();
		}

		#region Event handler
        /// <summary>
        /// Blocks every character except digits and control characters such as Backspace. The box's
        /// MaxLength of 2 limits the input further.
        /// </summary>
        protected void TxtItem1IndexOnKeyPress(object sender, KeyPressEventArgs ka)
		{
			if (!(Char.IsDigit(ka.KeyChar) || Char.IsControl(ka.KeyChar)))
				ka.Handled = true;
		}

		/// <summary>
		/// Runs after the text has changed, so the new index is checked here.
		/// </summary>
		protected void TxtItem1IndexOnKeyUp(object sender, KeyEventArgs ka)
		{
			bool bCorrect;
			// 48–57 are the main-row digit keys and 96–105 the numeric-keypad digit keys. Only a
			// typed digit raises the error message; keys such as Backspace check quietly.
			if ((ka.KeyValue >=48 && ka.KeyValue <= 57) || (ka.KeyValue >=96 && ka.KeyValue <= 105))
			{
				bCorrect = IsIndexInputCorrect(true);
			}
			else
			{
				bCorrect = IsIndexInputCorrect(false);
			}

			// A valid, non-empty index reloads the frame, and ShowCurrentData updates the
			// parameter key. Any other case clears the key's value.
			if (txtItem1Index.Text != "")
			{
				if (bCorrect)
				{
					ShowCurrentData();
					return;
				}
			}
			// The parameter-key label stays, with no value beside it.
			measCtrl.SetParamKey(strParamKeyLbl, "");
		}

		public void OnTxtItem1IndexInputErr()
		{
            string[] strDetails = new string[3];
			bool [] bDetailsHandleAsKey = new bool [3];
			// The message gets three details: the key named by strMaxErrorMsgKey, translated as a
			// language key, and the literal bounds 1 and nMaxItemIndex.
			strDetails[0] = strMaxErrorMsgKey;
			bDetailsHandleAsKey[0] = true;
			strDetails[1] = "1";
			bDetailsHandleAsKey[1] = false;
			strDetails[2] = nMaxItemIndex.ToString();
			bDetailsHandleAsKey[2] = false;
			MessageHelper.SendInfo(Messages.ErrorRangeOverflow, strDetails,
				bDetailsHandleAsKey);
		}


		/// <summary>
		/// Whenever the page itself gets focus, SetFocus passes it on to the first editable box.
		/// </summary>
		protected override void OnGotFocus ( EventArgs e)
		{
			SetFocus();
			base.OnGotFocus (e);
		}
		
		/// <summary>
		/// Down moves to the next tab stop, and Up to the previous one, selecting the text of a
		/// plain or CtrlLANDALIATextBox target. Past the last stop, Down restarts at the first
		/// editable box through SetFocus. Before the first stop, Up wraps to ctrlLastTabStop.
		/// </summary>
		private void TxtOnCursorDownUp(object sender, KeyEventArgs ke)
		{
			// The last tab stop is worked out once, from the visibility at that moment. Fields
			// shown later do not change it.
			if (ctrlLastTabStop == null)
				DetermineLastTabStop();

			if (ke.KeyCode.ToString() == "Down")
			{
				if (ProcessTabKey(true))
				{
					if (ActiveControl.GetType() == typeof(TextBox))
						((TextBox)ActiveControl).SelectAll();
					else if (ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
						((CtrlLANDALIATextBox)ActiveControl).SelectAll();
				}
				else
				{
					SetFocus();
				}
			} 
			else if (ke.KeyCode.ToString() == "Up")
			{
				if (ProcessTabKey(false))
				{
					if (ActiveControl.GetType() == typeof(TextBox))
						((TextBox)ActiveControl).SelectAll();
					else if (ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
						((CtrlLANDALIATextBox)ActiveControl).SelectAll();
				}
				else if (ctrlLastTabStop != null)
				{
					ctrlLastTabStop.Focus();
					if (ActiveControl.GetType() == typeof(TextBox))
						((TextBox)ActiveControl).SelectAll();
					else if (ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
						((CtrlLANDALIATextBox)ActiveControl).SelectAll();
				}
			}
		}

		/// <summary>
		/// Picks the visible tab stop with the highest TabIndex. For example, txtVal6 with 7 beats
		/// txtName with 1. Because the test is a strict '&gt;', the first control enumerated wins a
		/// tie.
		/// </summary>
		public void DetermineLastTabStop()
		{
			IEnumerator en = this.Controls.GetEnumerator();
			Control ctrl, ctrlLast = null;
			int nMaxTabStop = -1;

			while (en.MoveNext())
			{
				ctrl = (Control)en.Current;
				if (ctrl.TabStop && ctrl.Visible && ctrl.TabIndex > nMaxTabStop)
				{
					nMaxTabStop = ctrl.TabIndex;
					ctrlLast = ctrl;
				}
			}
            ctrlLastTabStop = ctrlLast;
        }

        /// <summary>
        /// Allows digits, '.', '-' and control keys. The order of these characters is not checked
        /// here, so AreValuesValid still parses each box.
        /// </summary>
        private void TxtValOnKeyPress(object sender, KeyPressEventArgs ka)
		{
			if (!(Char.IsDigit(ka.KeyChar) || ka.KeyChar == '.' || ka.KeyChar == '-' 
				|| Char.IsControl(ka.KeyChar)))
				ka.Handled = true;
		}

        /// <summary>
        /// Wired to labels and read-only boxes. A click moves focus into the page only when it is
        /// not already inside; OnGotFocus then picks the editable box.
        /// </summary>
        private void lblOnClick(object sender, System.EventArgs e)
		{
			if (!ContainsFocus) Focus();
		}
		#endregion

		/// <summary>
		/// Steps the index up or down by one, within 1 to nMaxItemIndex, and reloads the data. It
		/// acts only while the index box has focus or bParamKeyIndex is set, and never on an empty
		/// box.
		/// </summary>
		public void OnIncParam(bool bPlus)
		{
			if (txtItem1Index.Focused || bParamKeyIndex)
			{
				if (txtItem1Index.Text != "")
				{
					if (IsIndexInputCorrect(false))
					{
						if (bPlus)
						{
							if (Frame1Index + 1 <= nMaxItemIndex)
							{
								Frame1Index = Frame1Index + 1;
								ShowCurrentData();
							}
						}
						else
						{
							if (Frame1Index - 1 >= 1)
							{
								Frame1Index = Frame1Index - 1;
								ShowCurrentData();
							}
						}
					}
					else
					{
						// An index outside the range is clamped instead of stepped. With a maximum
						// of 16, "20" becomes 16, while "0" becomes 1. A value that does not parse
						// reads as -1, so it also becomes 1.
						if (Frame1Index > nMaxItemIndex)
						{
							Frame1Index = nMaxItemIndex;
						}
						else
						{
							Frame1Index = 1;
						}
						ShowCurrentData();
					}
				}
			}
		}

		/// <summary>
		/// Entering the index box shows the parameter key with the current index when it is valid,
		/// and with no value otherwise.
		/// </summary>
		private void OnFocusItem1Index(object sender, System.EventArgs e)
		{
			if ((txtItem1Index.Text != "") && IsIndexInputCorrect(false))
			{
				measCtrl.SetParamKey(strParamKeyLbl, txtItem1Index.Text);
			}
			else
			{
				measCtrl.SetParamKey(strParamKeyLbl, "");
			}
			// Stays set after focus leaves, so the parameter key keeps driving OnIncParam until
			// the name box is entered.
			bParamKeyIndex = true;
		}

		/// <summary>
		/// Editing the name turns the parameter key off and stops OnIncParam from changing the
		/// index.
		/// </summary>
		private void OnFocusName(object sender, System.EventArgs e)
		{
			measCtrl.DisableParamKey();
			bParamKeyIndex = false;
		}

		/// <summary>
		/// Hiding the page turns off the parameter key it may have set.
		/// </summary>
		private void OnVisible(object sender, System.EventArgs e)
		{
			if (!Visible)
				measCtrl.DisableParamKey();
		}

		
		/// <summary>
		/// Order matters: GetNames sizes its array with the maximum from GetMaxIndex and may lower
		/// that maximum. ShowCurrentData then reads the name from strNames.
		/// </summary>
		public   void GetKRLData()
		{
			GetMaxIndex();
			GetNames();
			ShowCurrentData();
		}

		/// <summary>
		/// Reloads the name and six values only when the index text differs from strIndex, and then
		/// always updates the parameter key.
		/// </summary>
		protected void ShowCurrentData()
		{
			string[] d = new string[6];
			//
			// If the index has not changed, no need to display current data
			//
			if (!txtItem1Index.Text.Equals(strIndex))
			{
				//
				// Save current index
				//
				strIndex = txtItem1Index.Text;

				//
				// Get data from robot
				//
				txtName.Text = GetCurrentName().Trim();
				// With FrameType.None there are no data variables, so only the name is refreshed.
				if (frameDataType != FrameType.None)
				{
					d = GetCalibData();
					// GetCalibData returns an empty array when the read fails, and one sized to
					// the struct's field count otherwise. The values are applied only when it has
					// exactly six entries.
					if (d.Length == 6)
					{
						CultureInfo c = new CultureInfo("en-US");
						try
						{
							FrameVal1 = Double.Parse(d[0], c);
							FrameVal2 = Double.Parse(d[1], c);
							FrameVal3 = Double.Parse(d[2], c);
							FrameVal4 = Double.Parse(d[3], c);
							FrameVal5 = Double.Parse(d[4], c);
							FrameVal6 = Double.Parse(d[5], c);
						}
						catch (Exception)
						{
							// If any entry does not parse, all six boxes are cleared, including
							// ones already filled in this pass.
							txtVal1.Text = "";
							txtVal2.Text = "";
							txtVal3.Text = "";
							txtVal4.Text = "";
							txtVal5.Text = "";
							txtVal6.Text = "";
						}
					}
				}
			}

			// The parameter key shows the index only while the index box is editable and active;
			// otherwise it is turned off.
			if (!this.txtItem1Index.ReadOnly)
			{
				if (txtItem1Index.Focused || bParamKeyIndex)
					measCtrl.SetParamKey(strParamKeyLbl, txtItem1Index.Text);
				else
					measCtrl.DisableParamKey();
			}
			else
				measCtrl.DisableParamKey();
		}

		/// <summary>
		/// Index text "3" returns strNames[2]. An empty or out-of-range index, or names not yet
		/// loaded, give "".
		/// </summary>
		protected string GetCurrentName()
		{
			string strName = "";
			try
			{
				strName = strNames[Int32.Parse(txtItem1Index.Text)-1];
			}
			catch {}
			return(strName);
		}

		public string GetFrame()
		{
			return(strFrame);
		}

		/// <summary>
		/// Fills the first six slots of fOldData from the value boxes, so the array needs at least
		/// six entries. On a FormatException a message is sent, and the slots filled before the
		/// failing box keep their new values.
		/// </summary>
		public  void GetFrame(float[] fOldData)
		{
			try
			{
			CultureInfo c = new CultureInfo("en-US");
               fOldData[0] = Single.Parse(txtVal1.Text, c);
               fOldData[1] = Single.Parse(txtVal2.Text, c);
               fOldData[2] = Single.Parse(txtVal3.Text, c);
               fOldData[3] = Single.Parse(txtVal4.Text, c);
               fOldData[4] = Single.Parse(txtVal5.Text, c);
               fOldData[5] = Single.Parse(txtVal6.Text, c);
			}
			catch (FormatException e)
			{
				string[] strDetails = new string[1];

				strDetails[0] = e.Message;
				MessageHelper.SendInfo(Messages.FormatError, strDetails);
			}

		}	

		/// <summary>
		/// Checks the name in the box, then writes it to the robot name variable to test it. The
		/// write is the check: the robot can reject it. An empty or blank name is accepted without
		/// any write. An unparsable index returns false with no message.
		/// </summary>
		public bool IsNameValid()
		{
			string strResult = txtName.Text;
			string strSavedName;
			string strErrVar;
			//
			// Check if index is correct
			//
			Int32 nIndex = 0;
			try
			{
				nIndex = Int32.Parse(txtItem1Index.Text);
			}
			catch (Exception)
			{
				return(false);
			}

			//
			// If not, return 'false'
			//
			strResult = strResult.Trim();
			if (strResult != "")
			{
				//
				// Check that no other name equals the new name
				//
				strResult = strResult.ToLower();
				// The duplicate check ignores case and skips the frame's own slot. Names of
				// different length are skipped without comparing.
				for (int i=0; i<strNames.GetLength(0); i++)
				{
					if ((i != nIndex-1) && (strResult.Length == strNames[i].Length))
					{
						strSavedName=strNames[i].ToLower();
						if (strSavedName == strResult)
						{
							NameExistError();
							return(false);
						}
					}
				}
				//
				// Get Name ot current item
				//
                if (bEKOnly)
                {
                    // EK-only mode shifts the variable index by one, matching GetNames. For
                    // example, index 2 writes MACHINE_DEF[3].NAME[].
                    strErrVar = String.Format(strKRLName, (nIndex + 1).ToString());
                }
                else
                {
				    strErrVar = String.Format(strKRLName, nIndex.ToString());
                }
				// The stored name length decides the padding. The new name is padded with spaces
				// up to it, so "AB" against "Base" is written as "AB  ".
				strSavedName = strNames[nIndex-1];
				//
				// Write new name
				//
				strResult = txtName.Text;
				//
				// Fill name with spaces
				//
				for (; strResult.Length<strSavedName.Length; strResult+=" ");

				try 
				{
					// The name is written inside quotes, as a KRL string literal.
					Measurement.Robot.KRLVariables[strErrVar].RawValue = "\"" + strResult + "\"";
				}
				catch (KRCException e)
				{
					MessageHelper.SendInfo(e);
					// A rejected write puts the saved name back and returns focus to the box.
					Measurement.Robot.KRLVariables[strErrVar].RawValue = "\"" + strSavedName + "\"";
					txtName.Focus();
					txtName.SelectAll();
					return (false);
				}
				catch (Exception e)
				{
					MessageHelper.SendInfo(e);
					return (false);
				}
				//
				// Restore Name in this class
				//
				for (; strSavedName.Length<strResult.Length; strSavedName+=" ");
				// After a successful test write, the saved name is padded to at least the new
				// name's length and written back. For example, "Base" against "Fixture1" is
				// written as "Base    ". The robot therefore again holds the saved name.
				Measurement.Robot.KRLVariables[strErrVar].RawValue = "\"" + strSavedName + "\"";
			}
			return(true);
		}
		
		private void NameExistError()
		{
			txtName.Focus();
			txtName.SelectAll();

			string[] strDetails = new string[1];
			strDetails[0] = txtName.Text;

			MessageHelper.SendInfo(Messages.ErrorNameExists, strDetails);
		}

		/// <summary>
		/// Parses boxes 1–3, and 4–6 too when nCount is above 3. txtInputBox tracks the box being
		/// parsed, so the catch can focus the one that failed.
		/// </summary>
		public bool AreValuesValid(int nCount)
		{
			BelneVel.Measurement.UserControls.CtrlLANDALIATextBox txtInputBox = null;
			try
			{
				CultureInfo c = new CultureInfo("en-US");
				txtInputBox = txtVal1;
				Double.Parse(txtInputBox.Text, c);
				txtInputBox = txtVal2;
				Double.Parse(txtInputBox.Text, c);
				txtInputBox = txtVal3;
				Double.Parse(txtInputBox.Text, c);
				if (nCount > 3)
				{
					txtInputBox = txtVal4;
					Double.Parse(txtInputBox.Text, c);
					txtInputBox = txtVal5;
					Double.Parse(txtInputBox.Text, c);
					txtInputBox = txtVal6;
					Double.Parse(txtInputBox.Text, c);
				}
			}
			catch (Exception)
			{
				string[] strDetails = new string[] {"MsgOnlyDigit"};
				MessageHelper.SendInfo(Messages.ErrorOnlyDigits, strDetails);
				txtInputBox.Focus();
				txtInputBox.SelectAll();
				return(false);
			}
			return(true);
		}
		/// <summary>
		/// Focuses the page, then the first editable box: the index box if it is editable,
		/// otherwise the first value box. When both are read-only, focus stays on the page.
		/// </summary>
		public void SetFocus()
		{
			Focus();
			if (txtItem1Index != null && !txtItem1Index.ReadOnly)
			{
				txtItem1Index.Focus();
				txtItem1Index.SelectAll();
			}
			else if (txtVal1 != null && !txtVal1.ReadOnly)
			{
				txtVal1.Focus();
				txtVal1.SelectAll();
			}
		}
		/// <summary>
		/// An empty strKRLMaxItem (None and the EK modes) keeps the current maximum, which EK mode
		/// has set to 6. The reset to 0 means a failed read leaves no valid index.
		/// </summary>
		protected void GetMaxIndex()
		{
            if (strKRLMaxItem.Length > 0)
			{
				nMaxItemIndex = 0;
				try
				{
					nMaxItemIndex = Measurement.Robot.KRLVariables[strKRLMaxItem].ConvertToInt32(true);
				}
				catch (Exception e)
				{
					MessageHelper.SendInfo(e);
				}
			}
		}

		/// <summary>
		/// The machine kinds read one name variable per index. Tool and Base read the whole name
		/// array in one call.
		/// </summary>
		protected void GetNames()
		{
			if (frameType == FrameType.Machine || frameType == FrameType.EKBase)
			{
				int index = 0;
				// In EK-only mode names start at index 2. With the fixed maximum of 6 they come
				// from MACHINE_DEF[2] to MACHINE_DEF[7].
				if (bEKOnly)
				{
					index = 1;
				}
				string strErrVar="";
				try
				{
					strNames = new string[nMaxItemIndex];
					for (int i=0; i<nMaxItemIndex; i++)
					{
						strErrVar = String.Format(strKRLNameArray, (i+1+index).ToString());
						strNames[i] = Measurement.Robot.KRLVariables[strErrVar].ConvertToString(true);
						strNames[i] = strNames[i].Trim();
					}
				}
				catch (Exception e)
				{
					MessageHelper.SendInfo(e);
				}
			}
			else
			{
                try
			    {
                    ArrayValue aryNames = (ArrayValue) Measurement.Robot.KRLVariables[strKRLNameArray].ADSValue;
					// The maximum never exceeds the number of names, so every valid index has a
					// name slot.
					if (aryNames.Count < nMaxItemIndex)
						nMaxItemIndex = aryNames.Count;

					strNames = new string[aryNames.Count];
					for (int i=0; i<aryNames.Count; i++)
					{
						strNames[i] = aryNames[i].Value.ToString().Trim();
					}
				}
				catch (Exception ex)
				{
					MessageHelper.SendInfo(ex);
				}
			}
		}

		/// <summary>Fetches calibration data from robot.</summary>
		private string[] GetCalibData()
		{
			StructValue data;
			string strErrVar;
			string[] strFrameData = new string[0];

			// The index sent to the robot depends on mode and customer. For index 2: VW with
			// EKBase reads BASE_DATA[2]; Machine reads MACHINE_DEF[3].ROOT; non-VW with EKBase
			// reads BASE_DATA[18]. Outside EK mode, the index text is used as it stands.
			if (bEKOnly)
			{
                if (measCtrl.IsCustomerVW())
                {
                    if (frameType == FrameType.EKBase)
                    {
                        strErrVar = String.Format(strKRLData, txtItem1Index.Text);
                    }
                    else
                    {
                        strErrVar = String.Format(strKRLData, (Frame1Index + 1).ToString());
                    }
                }
                else
                {
					if (frameType == FrameType.EKBase)
					{
						strErrVar = String.Format(strKRLData, (Frame1Index + 16).ToString());
					}
                    else
                    {
                        strErrVar = String.Format(strKRLData, (Frame1Index + 1).ToString());
                    }
                }
			}
			else
			{
				strErrVar = String.Format(strKRLData, txtItem1Index.Text);
			}

			try
			{
				data = (StructValue) Measurement.Robot.KRLVariables[strErrVar].ADSValue;
				strFrame = data.ToADSString();
				// The array size follows the struct's field count, but only the first six fields
				// are converted. A struct with fewer fields throws into the catch.
				strFrameData = new string[data.Fields.Length];
				for (int i=0; i<6; i++)
				{
					strFrameData[i] = data.Fields[i].Value.ToADSString();
				}
			}
			catch (Exception e)
			{
				MessageHelper.SendInfo(e);
			}
			return(strFrameData);
		}
	}
}

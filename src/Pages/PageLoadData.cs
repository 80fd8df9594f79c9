/*
 * Shows one load record (mass, centre-of-mass frame X/Y/Z/A/B/C and inertia JX/JY/JZ) as a Windows
 * Forms page, with the record picked by a typed or stepped index from 1 to nMaxIndex. Typing in
 * the index box, or calling OnIncParam, runs IsIndexInputCorrect first and then ShowCurrentData.
 * ShowCurrentData builds variable access strings from the index text, reads each value through
 * Measurement.Robot.KRLVariables and writes it into a text box through the float properties,
 * always using en-US formatting. The page also drives the parameter key of the Measurement object
 * it was given, using bParamKeyIndex as shared state. GetKRLData runs GetNames before
 * ShowCurrentData, so the name table is loaded before the first record is displayed.
 */
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using BelneVel.KRLDom;
using BelneVel.Measurement.UserControls;
using System.Globalization;
using System;
using BelneVel.Measurement;
using System.Windows.Forms;

namespace BelneVel.Measurement.Pages
{
	/// <summary>
	/// Summary description for PageLoadData.
	/// </summary>

	public class PageLoadData : UserControl
	{
		/// <summary>
		/// Upper bound of a valid index; the lower bound is 1. It is also the bound that OnIncParam
		/// clamps to and the maximum shown in the range error message.
		/// </summary>
		private const int		nMaxIndex = 3;
		/// <summary>
		/// Filled by GetNames, one entry per element of TOOL_NAME[,]. It stays null until GetNames
		/// succeeds, and GetCurrentName turns that case into an empty string.
		/// </summary>
		private string[]		strNames;

		/// <summary>
		/// Passed as the first argument of the range-overflow message in OntxtIndexInputErr. It is
		/// empty unless the owner sets it.
		/// </summary>
		public	string			strMaxErrorMsgKey;
		private	Control			ctrlLastTabStop;
		/// <summary>
		/// The Measurement passed to the constructor; the page uses it only to set or disable the
		/// parameter key and to look up its label text.
		/// </summary>
		private	Measurement		paramKeyAccess;
		/// <summary>
		/// Set to true in OnFocusIndex, and nothing in this class clears it, so after the index box
		/// has been entered once, ShowCurrentData and OnIncParam keep treating the index as the
		/// parameter-key target.
		/// </summary>
		private bool			bParamKeyIndex;
		/// <summary>
		/// When true, ShowCurrentData reads LOAD_A{n}_DATA variables instead of LOAD_DATA[{n}].
		/// </summary>
		private bool			bSuppLoad;
        
		private System.Windows.Forms.Label lblIndex;
		private System.Windows.Forms.Label lblName;
		private CtrlLANDALIATextBox txtIndex;
		private CtrlLANDALIATextBox txtName;
		private System.Windows.Forms.Label lblToDo;
		private System.Windows.Forms.Label lblMass;
		private System.Windows.Forms.Label lblX;
		private System.Windows.Forms.Label lblY;
		private System.Windows.Forms.Label lblZ;
		private System.Windows.Forms.Label lblA;
		private System.Windows.Forms.Label lblB;
		private System.Windows.Forms.Label lblC;
		private System.Windows.Forms.Label lblJX;
		private System.Windows.Forms.Label lblJY;
		private System.Windows.Forms.Label lblJZ;
		private CtrlLANDALIATextBox txtMass;
		private CtrlLANDALIATextBox txtX;
		private CtrlLANDALIATextBox txtY;
		private CtrlLANDALIATextBox txtZ;
		private CtrlLANDALIATextBox txtA;
		private CtrlLANDALIATextBox txtB;
		private CtrlLANDALIATextBox txtC;
		private CtrlLANDALIATextBox txtJX;
		private CtrlLANDALIATextBox txtJY;
		private CtrlLANDALIATextBox txtJZ;
		private System.ComponentModel.Container components = null;

        /// <summary>
        /// en-US culture, so '.' is the decimal separator whatever the UI culture; this matches
        /// TxtValOnKeyPress, which admits '.' but not ','.
        /// </summary>
        private System.Globalization.CultureInfo krcCulture = new System.Globalization.CultureInfo("en-US");

		public PageLoadData(Measurement measCtrl)
		{
			strMaxErrorMsgKey = "";
			ctrlLastTabStop = null;
			bParamKeyIndex      = false;
			bSuppLoad			= false;
			paramKeyAccess      = measCtrl;

			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Initial display before any data is read; the index box stays empty, so Index returns
			// -1 until it is filled.
			txtMass.Text = "-1";
			txtX.Text  = "0";
			txtY.Text  = "0";
			txtZ.Text  = "0";
			txtA.Text  = "0";
			txtB.Text  = "0";
			txtC.Text  = "0";
			txtJX.Text = "0";
			txtJY.Text = "0";
			txtJZ.Text = "0";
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

		#region properties

		public string IndexLabel
		{
			set
			{
				this.lblIndex.Text = value;
			}
		}

		public int Index
		{
			get
			{
				try
				{
					// Any text that does not parse, including an empty box, makes the getter
					// return -1 instead of throwing.
					return int.Parse(this.txtIndex.Text);
				}
				catch(Exception)
				{
					return -1;
				}
			}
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

		public string ToolName
		{
			get
			{
				return this.txtName.Text;
			}
			set
			{
				this.txtName.Text = value;
			}
		}

		public string ToDo
		{
			set
			{
				this.lblToDo.Text = value;
			}
		}

		public string LabelMass
		{
			set
			{
				this.lblMass.Text = value;
			}
		}

		public float Mass
		{
			get
			{
				try
				{
					// Example: "2.5" gives 2.5f, while "abc" or an empty box falls through to the
					// catch below and gives -1.
					return float.Parse(this.txtMass.Text, krcCulture);
				}
				catch(Exception)
				{
					return -1;
				}
			}
			set
			{
				// Always three decimals in en-US form, for example 1.5f is shown as "1.500".
				this.txtMass.Text = value.ToString("F3", krcCulture);
			}
		}

		public string LabelX
		{
			set
			{
				this.lblX.Text = value;
			}
		}

		public string LabelY
		{
			set
			{
				this.lblY.Text = value;
			}
		}

		public string LabelZ
		{
			set
			{
				this.lblZ.Text = value;
			}
		}

		public string LabelA
		{
			set
			{
				this.lblA.Text = value;
			}
		}

		public string LabelB
		{
			set
			{
				this.lblB.Text = value;
			}
		}

		public string LabelC
		{
			set
			{
				this.lblC.Text = value;
			}
		}

		public string LabelJX
		{
			set
			{
				this.lblJX.Text = value;
			}
		}

		public string LabelJY
		{
			set
			{
				this.lblJY.Text = value;
			}
		}

		public string LabelJZ
		{
			set
			{
				this.lblJZ.Text = value;
			}
		}

		/// <summary>
		/// X through JZ follow the same pattern as Mass: an en-US parse with -1 on failure, and an
		/// "F3" en-US format on set.
		/// </summary>
		public float X
		{
			get
			{
				try
				{
					return float.Parse(this.txtX.Text, krcCulture);
				}
				catch(Exception)
				{
					return -1;
				}
			}
			set
			{
				this.txtX.Text = value.ToString("F3", krcCulture);
			}
		}

		public float Y
		{
			get
			{
				try
				{
					return float.Parse(this.txtY.Text, krcCulture);
				}
				catch(Exception)
				{
					return -1;
				}
			}
			set
			{
				this.txtY.Text = value.ToString("F3", krcCulture);
			}
		}

		public float Z
		{
			get
			{
				try
				{
					return float.Parse(this.txtZ.Text, krcCulture);
				}
				catch(Exception)
				{
					return -1;
				}
			}
			set
			{
				this.txtZ.Text = value.ToString("F3", krcCulture);
			}
		}

		public float A
		{
			get
			{
				try
				{
					return float.Parse(this.txtA.Text, krcCulture);
				}
				catch(Exception)
				{
					return -1;
				}
			}
			set
			{
				this.txtA.Text = value.ToString("F3", krcCulture);
			}
		}

		public float B
		{
			get
			{
				try
				{
					return float.Parse(this.txtB.Text, krcCulture);
				}
				catch(Exception)
				{
					return -1;
				}
			}
			set
			{
				this.txtB.Text = value.ToString("F3", krcCulture);
			}
		}

		public float C
		{
			get
			{
				try
				{
					return float.Parse(this.txtC.Text, krcCulture);
				}
				catch(Exception)
				{
					return -1;
				}
			}
			set
			{
				this.txtC.Text = value.ToString("F3", krcCulture);
			}
		}

		public float JX
		{
			get
			{
				try
				{
					return float.Parse(this.txtJX.Text, krcCulture);
				}
				catch(Exception)
				{
					return -1;
				}
			}
			set
			{
				this.txtJX.Text = value.ToString("F3", krcCulture);
			}
		}

		public float JY
		{
			get
			{
				try
				{
					return float.Parse(this.txtJY.Text, krcCulture);
				}
				catch(Exception)
				{
					return -1;
				}
			}
			set
			{
				this.txtJY.Text = value.ToString("F3", krcCulture);
			}
		}

		public float JZ
		{
			get
			{
				try
				{
					return float.Parse(this.txtJZ.Text, krcCulture);
				}
				catch(Exception)
				{
					return -1;
				}
			}
			set
			{
				this.txtJZ.Text = value.ToString("F3", krcCulture);
			}
		}

		public bool IndexIsReadOnly
		{
			set
			{
				// Setting true detaches the index box's key filter, parameter-key focus handler,
				// key-up lookup and cursor navigation; setting false changes only ReadOnly and
				// does not attach them again.
				this.txtIndex.ReadOnly = value;
				if (true == value)
				{
					txtIndex.KeyPress -=new System.Windows.Forms.KeyPressEventHandler(this.txtIndexOnKeyPress);
					txtIndex.Enter    -=new System.EventHandler(this.OnFocusIndex);
					txtIndex.KeyUp    -=new System.Windows.Forms.KeyEventHandler(this.txtIndexOnKeyUp);

					txtIndex.KeyDown -=new KeyEventHandler(this.TxtOnCursorDownUp);
				}
			}
		}

		public bool LoadIsReadOnly
		{
			set
			{
				this.txtMass.ReadOnly = value;
				this.txtX.ReadOnly    = value;
				this.txtY.ReadOnly    = value;
				this.txtZ.ReadOnly    = value;
				this.txtA.ReadOnly    = value;
				this.txtB.ReadOnly    = value;
				this.txtC.ReadOnly    = value;
				this.txtJX.ReadOnly   = value;
				this.txtJY.ReadOnly   = value;
				this.txtJZ.ReadOnly   = value;

				// Read-only value boxes can still be clicked to move focus into the page through
				// lblOnClick; each call with true adds another subscription.
				if (true == value)
				{
					txtMass.Click += new EventHandler(lblOnClick);
					txtX.Click    += new EventHandler(lblOnClick);
					txtY.Click    += new EventHandler(lblOnClick);
					txtZ.Click    += new EventHandler(lblOnClick);
					txtA.Click    += new EventHandler(lblOnClick);
					txtB.Click    += new EventHandler(lblOnClick);
					txtC.Click    += new EventHandler(lblOnClick);
					txtJX.Click   += new EventHandler(lblOnClick);
					txtJY.Click   += new EventHandler(lblOnClick);
					txtJZ.Click   += new EventHandler(lblOnClick);
				}
			}
		}

		public bool ShowSuppLoad
		{
			set
			{
				// Only stored here; ShowCurrentData reads it on each refresh to choose the
				// variable naming scheme.
				this.bSuppLoad = value;
			}
		}
		#endregion


		public void ShowName()
		{
			// The name row starts hidden in InitializeComponent and appears only after this call.
			this.lblName.Visible = true;
			this.txtName.Visible = true;
			lblName.Click += new EventHandler(lblOnClick);
			txtName.Click += new EventHandler(lblOnClick);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageLoadData));

			this.lblIndex		= new System.Windows.Forms.Label();
			this.lblName		= new System.Windows.Forms.Label();
			this.lblToDo		= new System.Windows.Forms.Label();
			this.lblX			= new System.Windows.Forms.Label();
			this.lblY			= new System.Windows.Forms.Label();
			this.lblZ			= new System.Windows.Forms.Label();
			this.lblA			= new System.Windows.Forms.Label();
			this.lblB			= new System.Windows.Forms.Label();
			this.lblC			= new System.Windows.Forms.Label();
			this.lblMass		= new System.Windows.Forms.Label();
			this.lblJX			= new System.Windows.Forms.Label();
			this.lblJY			= new System.Windows.Forms.Label();
			this.lblJZ			= new System.Windows.Forms.Label();
			this.txtJZ			= new CtrlLANDALIATextBox();
			this.txtJY			= new CtrlLANDALIATextBox();
			this.txtJX			= new CtrlLANDALIATextBox();
			this.txtMass		= new CtrlLANDALIATextBox();
			this.txtName		= new CtrlLANDALIATextBox();
			this.txtIndex		= new CtrlLANDALIATextBox();
			this.txtC			= new CtrlLANDALIATextBox();
			this.txtB			= new CtrlLANDALIATextBox();
			this.txtA			= new CtrlLANDALIATextBox();
			this.txtZ			= new CtrlLANDALIATextBox();
			this.txtY			= new CtrlLANDALIATextBox();
			this.txtX			= new CtrlLANDALIATextBox();

			this.SuspendLayout();
			// 
			// lblIndex
			// 
			this.lblIndex.Location = new System.Drawing.Point(8, 8);
			this.lblIndex.Name = "lblIndex";
			this.lblIndex.Size = new System.Drawing.Size(136, 20);
			this.lblIndex.TabIndex = 0;
			this.lblIndex.Text = "lblIndex:";
			this.lblIndex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblIndex.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblName
			// 
			this.lblName.Location = new System.Drawing.Point(8, 40);
			this.lblName.Name = "lblName";
			this.lblName.Size = new System.Drawing.Size(136, 20);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "lblName:";
			this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.lblName.Visible = false;
			this.lblName.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblToDo
			// 
			this.lblToDo.Location = new System.Drawing.Point(8, 72);
			this.lblToDo.Name = "lblToDo";
			this.lblToDo.Size = new System.Drawing.Size(360, 72);
			this.lblToDo.TabIndex = 0;
			this.lblToDo.Text = resources.GetString("lblToDo.Text");
			this.lblToDo.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblX
			// 
			this.lblX.Location = new System.Drawing.Point(3, 193);
			this.lblX.Name = "lblX";
			this.lblX.Size = new System.Drawing.Size(45, 20);
			this.lblX.TabIndex = 0;
			this.lblX.Text = "X [mm]:";
			this.lblX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblX.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblY
			// 
			this.lblY.Location = new System.Drawing.Point(3, 225);
			this.lblY.Name = "lblY";
			this.lblY.Size = new System.Drawing.Size(45, 20);
			this.lblY.TabIndex = 0;
			this.lblY.Text = "Y [mm]:";
			this.lblY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblY.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblZ
			// 
			this.lblZ.Location = new System.Drawing.Point(3, 257);
			this.lblZ.Name = "lblZ";
			this.lblZ.Size = new System.Drawing.Size(45, 20);
			this.lblZ.TabIndex = 0;
			this.lblZ.Text = "Z [mm]:";
			this.lblZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblZ.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblA
			// 
			this.lblA.Location = new System.Drawing.Point(128, 193);
			this.lblA.Name = "lblA";
			this.lblA.Size = new System.Drawing.Size(40, 20);
			this.lblA.TabIndex = 0;
			this.lblA.Text = "A [º]:";
			this.lblA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblA.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblB
			// 
			this.lblB.Location = new System.Drawing.Point(128, 225);
			this.lblB.Name = "lblB";
			this.lblB.Size = new System.Drawing.Size(40, 20);
			this.lblB.TabIndex = 0;
			this.lblB.Text = "B [º]:";
			this.lblB.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblB.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblC
			// 
			this.lblC.Location = new System.Drawing.Point(128, 257);
			this.lblC.Name = "lblC";
			this.lblC.Size = new System.Drawing.Size(40, 20);
			this.lblC.TabIndex = 0;
			this.lblC.Text = "C [º]:";
			this.lblC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblC.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblMass
			// 
			this.lblMass.Location = new System.Drawing.Point(3, 161);
			this.lblMass.Name    = "lblMass";
			this.lblMass.Size     = new System.Drawing.Size(45, 20);
			this.lblMass.TabIndex = 8;
			this.lblMass.Text     = "M [kg]:";
			this.lblMass.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblMass.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblJX
			// 
			this.lblJX.Location = new System.Drawing.Point(240, 193);
			this.lblJX.Name = "lblJX";
			this.lblJX.Size = new System.Drawing.Size(64, 20);
			this.lblJX.TabIndex = 10;
			this.lblJX.Text = "JX [kg•m²]:";
			this.lblJX.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblJX.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblJY
			// 
			this.lblJY.Location = new System.Drawing.Point(240, 225);
			this.lblJY.Name = "lblJY";
			this.lblJY.Size = new System.Drawing.Size(64, 20);
			this.lblJY.TabIndex = 14;
			this.lblJY.Text = "JY [kg•m²]:";
			this.lblJY.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblJY.Click += new System.EventHandler(this.lblOnClick);
			// 
			// lblJZ
			// 
			this.lblJZ.Location = new System.Drawing.Point(240, 257);
			this.lblJZ.Name = "lblJZ";
			this.lblJZ.Size = new System.Drawing.Size(64, 20);
			this.lblJZ.TabIndex = 16;
			this.lblJZ.Text = "JZ [kg•m²]:";
			this.lblJZ.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.lblJZ.Click += new System.EventHandler(this.lblOnClick);

			// 
			// txtJZ
			// 
			this.txtJZ.Location = new System.Drawing.Point(304, 257);
			this.txtJZ.MaxLength = 32767;
			this.txtJZ.Name = "txtJZ";
			this.txtJZ.ReadOnly = true;
			this.txtJZ.Size = new System.Drawing.Size(64, 20);
			this.txtJZ.TabIndex = 11;
			this.txtJZ.TabStop = false;
			this.txtJZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtJZ.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtValOnKeyPress);
			this.txtJZ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			
			// 
			// txtJY
			// 
			this.txtJY.Location = new System.Drawing.Point(304, 225);
			this.txtJY.MaxLength = 32767;
			this.txtJY.Name = "txtJY";
			this.txtJY.ReadOnly = true;
			this.txtJY.Size = new System.Drawing.Size(64, 20);
			this.txtJY.TabIndex = 10;
			this.txtJY.TabStop = false;
			this.txtJY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtJY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtValOnKeyPress);
			this.txtJY.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			
			// 
			// txtJX
			// 
			this.txtJX.Location = new System.Drawing.Point(304, 193);
			this.txtJX.MaxLength = 32767;
			this.txtJX.Name = "txtJX";
			this.txtJX.ReadOnly = true;
			this.txtJX.Size = new System.Drawing.Size(64, 20);
			this.txtJX.TabIndex = 9;
			this.txtJX.TabStop = false;
			this.txtJX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtJX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtValOnKeyPress);
			this.txtJX.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			
			// 
			// txtMass
			// 
			this.txtMass.Location = new System.Drawing.Point(48, 161);
			this.txtMass.MaxLength    = 32767;
			this.txtMass.Name         = "txtMass";
			this.txtMass.ReadOnly     = true;
			this.txtMass.Size         = new System.Drawing.Size(64, 20);
			this.txtMass.TabIndex = 2;
			this.txtMass.TabStop = false;
			this.txtMass.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtMass.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtValOnKeyPress);
			this.txtMass.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			
			// 
			// txtName
			// 
			this.txtName.Location = new System.Drawing.Point(144, 40);
			this.txtName.MaxLength = 24;
			this.txtName.Name = "txtName";
			this.txtName.ReadOnly = true;
			this.txtName.Size = new System.Drawing.Size(224, 20);
			this.txtName.TabIndex = 1;
			this.txtName.TabStop = false;
			this.txtName.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.txtName.Visible = false;
			// 
			// txtIndex
			// 
			this.txtIndex.Location = new System.Drawing.Point(144, 8);
			this.txtIndex.MaxLength = 2;
			this.txtIndex.Name = "txtIndex";
			this.txtIndex.ReadOnly = true;
			this.txtIndex.Size = new System.Drawing.Size(112, 20);
			this.txtIndex.TabIndex = 0;
			this.txtIndex.TabStop = false;
			this.txtIndex.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			
			this.txtIndex.Enter += new System.EventHandler(this.OnFocusIndex);
			this.txtIndex.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtIndexOnKeyUp);
			this.txtIndex.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtIndexOnKeyPress);
			this.txtIndex.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			
			// 
			// txtC
			// 
			this.txtC.Location = new System.Drawing.Point(168, 257);
			this.txtC.MaxLength = 32767;
			this.txtC.Name = "txtC";
			this.txtC.ReadOnly = true;
			this.txtC.Size = new System.Drawing.Size(64, 20);
			this.txtC.TabIndex = 8;
			this.txtC.TabStop = false;
			this.txtC.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtC.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtValOnKeyPress);
			this.txtC.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			
			// 
			// txtB
			// 
			this.txtB.Location = new System.Drawing.Point(168, 225);
			this.txtB.MaxLength = 32767;
			this.txtB.Name = "txtB";
			this.txtB.ReadOnly = true;
			this.txtB.Size = new System.Drawing.Size(64, 20);
			this.txtB.TabIndex = 7;
			this.txtB.TabStop = false;
			this.txtB.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtB.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtValOnKeyPress);
			this.txtB.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			
			// 
			// txtA
			// 
			this.txtA.Location = new System.Drawing.Point(168, 193);
			this.txtA.MaxLength = 32767;
			this.txtA.Name = "txtA";
			this.txtA.ReadOnly = true;
			this.txtA.Size = new System.Drawing.Size(64, 20);
			this.txtA.TabIndex = 6;
			this.txtA.TabStop = false;
			this.txtA.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtA.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtValOnKeyPress);
			this.txtA.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			
			// 
			// txtZ
			// 
			this.txtZ.Location = new System.Drawing.Point(48, 257);
			this.txtZ.MaxLength = 32767;
			this.txtZ.Name = "txtZ";
			this.txtZ.ReadOnly = true;
			this.txtZ.Size = new System.Drawing.Size(64, 20);
			this.txtZ.TabIndex = 5;
			this.txtZ.TabStop = false;
			this.txtZ.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtZ.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtValOnKeyPress);
			this.txtZ.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			
			// 
			// txtY
			// 
			this.txtY.Location = new System.Drawing.Point(48, 225);
			this.txtY.MaxLength = 32767;
			this.txtY.Name = "txtY";
			this.txtY.ReadOnly = true;
			this.txtY.Size = new System.Drawing.Size(64, 20);
			this.txtY.TabIndex = 4;
			this.txtY.TabStop = false;
			this.txtY.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtY.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtValOnKeyPress);
			this.txtY.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			
			// 
			// txtX
			// 
			this.txtX.Location = new System.Drawing.Point(48, 193);
			this.txtX.MaxLength = 32767;
			this.txtX.Name = "txtX";
			this.txtX.ReadOnly = true;
			this.txtX.Size = new System.Drawing.Size(64, 20);
			this.txtX.TabIndex = 3;
			this.txtX.TabStop = false;
			this.txtX.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.txtX.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtValOnKeyPress);
			this.txtX.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
			
			// 
			// PageLoadData
			// 
			this.Controls.Add(this.txtJZ);
			this.Controls.Add(this.lblJZ);
			this.Controls.Add(this.txtJY);
			this.Controls.Add(this.lblJY);
			this.Controls.Add(this.txtJX);
			this.Controls.Add(this.lblJX);
			this.Controls.Add(this.lblMass);
			this.Controls.Add(this.txtMass);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.txtIndex);
			this.Controls.Add(this.lblC);
			this.Controls.Add(this.lblB);
			this.Controls.Add(this.lblA);
			this.Controls.Add(this.lblZ);
			this.Controls.Add(this.lblY);
			this.Controls.Add(this.lblX);
			this.Controls.Add(this.txtC);
			this.Controls.Add(this.txtB);
			this.Controls.Add(this.txtA);
			this.Controls.Add(this.txtZ);
			this.Controls.Add(this.txtY);
			this.Controls.Add(this.txtX);
			this.Controls.Add(this.lblToDo);
			this.Controls.Add(this.lblName);
			this.Controls.Add(this.lblIndex);
			this.Name = "PageLoadData";
			this.Size = new System.Drawing.Size(376, 300);
			this.ResumeLayout(false);

		}
		#endregion

        #region data correctness functions
		public bool IsIndexInputCorrect(bool displayMessage)
		{
			try
			{
				// Accepts 1 to nMaxIndex inclusive: "2" gives true, while "0" and "4" give false.
				// Empty or non-numeric text makes int.Parse throw and is handled in the catch
				// below.
				if ((int.Parse(txtIndex.Text) > nMaxIndex) || (int.Parse(txtIndex.Text) <= 0))
				{
					if (true == displayMessage)
						SetIndexErrMsg();
					return false;
				}
				return true;
			}
			catch(Exception)
			{
				if (true == displayMessage)
					SetIndexErrMsg();
				return false;
			}
		}

		private void SetIndexErrMsg()
		{
			// Focusing and selecting the index text before the message lets the user overwrite the
			// bad value straight away.
			txtIndex.Focus();
			txtIndex.SelectAll();
			OntxtIndexInputErr(true);
		}

		protected void txtIndexOnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs ka)
		{
			if ((!char.IsDigit(ka.KeyChar)) && (!char.IsControl(ka.KeyChar)))
			{
				ka.Handled = true;
			}
		}

		protected void txtIndexOnKeyUp(object sender, System.Windows.Forms.KeyEventArgs ka)
		{
			bool bInputIsCorrect;

			// check: is it a digit or is it really necessary to check if it is right and complain if not
			if( ( (ka.KeyValue >= 48) && (ka.KeyValue <= 57) ) || ( (ka.KeyValue >= 96) && (ka.KeyValue <= 105) ) )
			{
				// The ranges 48–57 and 96–105 are the top-row and numeric-keypad digit key codes,
				// so only digit keys raise the error message. Other keys, such as Backspace, are
				// checked silently, so editing does not show a message on every key.
				bInputIsCorrect = IsIndexInputCorrect( true );
			}
			else
			{
				bInputIsCorrect = IsIndexInputCorrect( false );
			}
			
			// check: if there is no content in the load textbox it doesn't make sense to try to display it
			if( txtIndex.Text != "" )
			{
				// initialise current load
				if(true == bInputIsCorrect)
					ShowCurrentData();
			}
		}

		public void OntxtIndexInputErr(bool bIsNum)
		{
			if (bIsNum)
			{
				// SetIndexErrMsg always passes true, so this range message is the branch it uses,
				// with 1 and nMaxIndex as the bounds.
				MessageHelper.SendInfo(Messages.ErrorRangeOverflow,
					new string[]{strMaxErrorMsgKey, "1", nMaxIndex.ToString()},
					new bool[]{true, false, false});
			}
			else
			{
				MessageHelper.SendInfo(Messages.ErrorOnlyDigits, "MsgOnlyDigit");
			}
		}
		#endregion		//data correctness functions

		protected override void OnGotFocus(EventArgs e)
		{
			this.SetFocus();
			base.OnGotFocus(e);
		}

		#region key and other event handling
		
		// up-/down cursor key
		private void TxtOnCursorDownUp(object sender, KeyEventArgs ke)
		{	
			// The last tab stop is found once, on the first cursor key, and cached; later changes
			// to visibility or TabStop are not seen.
			if(ctrlLastTabStop == null)
				DetermineLastTabStop();

			// down key moves forwards
			if(ke.KeyCode.ToString() == "Down")
			{
				// if there is a control to go to
				if(this.ProcessTabKey(true) == true)
				{
					// The exact-type comparison means only plain TextBox and CtrlLANDALIATextBox
					// get their text selected, not subclasses.
					if(this.ActiveControl.GetType() == typeof(TextBox))
						((TextBox) this.ActiveControl).SelectAll();
					else if(this.ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
						((CtrlLANDALIATextBox) this.ActiveControl).SelectAll();
				}
				// otherwise go to the first control
				else
					SetFocus();
			}

			// up key moves backwards
			else if(ke.KeyCode.ToString() == "Up")
			{
				// if there is a control to go to
				if(this.ProcessTabKey(false) == true)
				{					
					if(this.ActiveControl.GetType() == typeof(TextBox))
						((TextBox) this.ActiveControl).SelectAll();
					else if(this.ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
						((CtrlLANDALIATextBox) this.ActiveControl).SelectAll();
				}
				// otherwise go to the last control
				else if(ctrlLastTabStop != null)
				{
					// Up from the first stop wraps to the cached last tab stop. If no visible
					// control has TabStop set, ctrlLastTabStop is null and Up does nothing.
					ctrlLastTabStop.Focus();					
					if(this.ActiveControl.GetType() == typeof(TextBox))
						((TextBox) this.ActiveControl).SelectAll();
					else if(this.ActiveControl.GetType() == typeof(CtrlLANDALIATextBox))
						((CtrlLANDALIATextBox) this.ActiveControl).SelectAll();
				}
			}
		}

		public void DetermineLastTabStop()
		{
			// Picks the visible tab-stop control with the highest TabIndex; on a tie, the first
			// one found in Controls order is kept.
			IEnumerator controlEnumerator = this.Controls.GetEnumerator();
			Control currentControl;

			Control lastControl = null;
			int nLastTaborder = -1;

			while(controlEnumerator.MoveNext()) 
			{
				currentControl = (Control) controlEnumerator.Current;
				if(currentControl.TabStop && currentControl.Visible)	// so no hidden controls can get the focus
				{
					if(currentControl.TabIndex > nLastTaborder)
					{
						nLastTaborder = currentControl.TabIndex;
						lastControl = currentControl;
					}
				}
			}

			ctrlLastTabStop = lastControl;
		}

		// allow only a few chars
		private void TxtValOnKeyPress(object sender, KeyPressEventArgs ka)
		{
			// Only filters characters, not where they go, so text such as "1-2" can still be
			// typed; AreValuesValid does the full parse.
			if ((!char.IsDigit(ka.KeyChar)) && (ka.KeyChar != '.') && (ka.KeyChar != '-') && (!char.IsControl(ka.KeyChar)))
			{
				ka.Handled = true;
			}
		}

		// ensures focus is set if mouse click on labels or the tool name
		private void lblOnClick(object sender, EventArgs e)
		{
			// Pulls focus into the page only when it is outside, so clicking while a field is
			// being edited does not move the caret.
			if(this.ContainsFocus == false)
				this.Focus();
		}
		#endregion

		#region parameter access key


		public void OnIncParam(bool bPlus)
		{
			// Acts only while the index is the parameter-key target and is not empty.
			if(txtIndex.Focused == true || bParamKeyIndex == true)
			{
				// is there any actual valid data there? The current content
				// as measTool.Number is not necessarily the displayed value
				if(txtIndex.Text != "")
				{
					// check: is the current input really ok or already
					// incorrect? This assures no invalid stuff will pop up here
					// but changes to the current index will be possible
					if(IsIndexInputCorrect(false) == true)
					{
						if(bPlus == true)
						{
							// Steps are clamped to 1..nMaxIndex: at index 3, a plus step is
							// ignored and nothing is reloaded.
							if(Index + 1 <= nMaxIndex)
							{
								Index += 1;
								ShowCurrentData();
							}
						}
						else
						{
							if(Index - 1 >= 1)
							{
								Index -= 1;
								ShowCurrentData();
							}
						}
					}
					else	// use the default instead
					{
						// An invalid index is reset rather than stepped: "7" becomes 3, and "0"
						// (or a value that does not parse, where Index is -1) becomes 1.
						Index = (Index > nMaxIndex) ? nMaxIndex : 1;
						ShowCurrentData();
					}
				}
			}
		}

		private void OnFocusIndex(object sender, EventArgs e)
		{
			// Shows the index on the parameter key only when it is valid; otherwise the key is set
			// with empty text.
			if(txtIndex.Text != "" && IsIndexInputCorrect(false) == true)
			{
				// set index on param key
				paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_A), txtIndex.Text);
			}
			else	// after all, who knows if there is a name there...
			{
				paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_A), "");
			}
			bParamKeyIndex = true;
		}
		#endregion

		public void GetKRLData()
		{
			// The name table is loaded first, so GetCurrentName can resolve names for the record
			// being shown.
			GetNames();
			ShowCurrentData();
		}

		// get Name
		protected void GetNames()
		{
			try
			{
				ArrayValue aMeasToolName;
				// Any failure, such as a missing variable or a value that is not an ArrayValue, is
				// reported through MessageHelper and leaves strNames as it was.
				aMeasToolName = (ArrayValue)Measurement.Robot.KRLVariables["TOOL_NAME[,]"].ADSValue;
				
				this.strNames = new string[aMeasToolName.Count];
				for (int i=0; i<aMeasToolName.Count; i++)
				{
					strNames[i] = aMeasToolName[i].Value.ToString();
				}
			}
			catch(Exception ex)
			{
				MessageHelper.SendInfo(ex);
			}
		}

		protected void ShowCurrentData()
		{
			try
			{
				// preassemble the different variable access strings
				string strMassAccessString;
				string strMassVectorAccessString;
				string strInertiaAccessString;
				// The raw index text is put straight into the variable names, for example "2"
				// gives LOAD_A2_DATA.M here.
				if(bSuppLoad == true)
				{
					strMassAccessString			= string.Format("LOAD_A{0}_DATA.M", txtIndex.Text);
					strMassVectorAccessString	= string.Format("LOAD_A{0}_DATA.CM", txtIndex.Text);
					strInertiaAccessString		= string.Format("LOAD_A{0}_DATA.J", txtIndex.Text);
				}
				else
				{
					// For example, "2" gives LOAD_DATA[2].M, LOAD_DATA[2].CM and LOAD_DATA[2].J;
					// the component suffixes are added below.
					strMassAccessString			= string.Format("LOAD_DATA[{0}].M", txtIndex.Text);
					strMassVectorAccessString	= string.Format("LOAD_DATA[{0}].CM", txtIndex.Text);
					strInertiaAccessString		= string.Format("LOAD_DATA[{0}].J", txtIndex.Text);

				}
				// get mass (and convert value to show kg)
				Mass = (float)Measurement.Robot.KRLVariables[strMassAccessString].ConvertToDouble(true);

				// generate the vector
				string strCurrentIndexFragment;
				// x
				strCurrentIndexFragment = strMassVectorAccessString + ".X";
				this.X = (float)Measurement.Robot.KRLVariables[strCurrentIndexFragment].ConvertToDouble(true);
				// y
				strCurrentIndexFragment = strMassVectorAccessString + ".Y";
				this.Y = (float)Measurement.Robot.KRLVariables[strCurrentIndexFragment].ConvertToDouble(true);
				// z
				strCurrentIndexFragment = strMassVectorAccessString + ".Z";
				this.Z = (float)Measurement.Robot.KRLVariables[strCurrentIndexFragment].ConvertToDouble(true);
				// a
				strCurrentIndexFragment = strMassVectorAccessString + ".A";
				this.A = (float)Measurement.Robot.KRLVariables[strCurrentIndexFragment].ConvertToDouble(true);
				// b
				strCurrentIndexFragment = strMassVectorAccessString + ".B";
				this.B = (float)Measurement.Robot.KRLVariables[strCurrentIndexFragment].ConvertToDouble(true);
				// c
				strCurrentIndexFragment = strMassVectorAccessString + ".C";
				this.C = (float)Measurement.Robot.KRLVariables[strCurrentIndexFragment].ConvertToDouble(true);

				// generate the inertia
				// X
				strCurrentIndexFragment = strInertiaAccessString + ".X";
				this.JX = (float)Measurement.Robot.KRLVariables[strCurrentIndexFragment].ConvertToDouble(true);
				// Y
				strCurrentIndexFragment = strInertiaAccessString + ".Y";
				this.JY = (float)Measurement.Robot.KRLVariables[strCurrentIndexFragment].ConvertToDouble(true);
				// Z
				strCurrentIndexFragment = strInertiaAccessString + ".Z";
				this.JZ = (float)Measurement.Robot.KRLVariables[strCurrentIndexFragment].ConvertToDouble(true);
			}
			catch(Exception e)
			{
				// A failed read stops the remaining reads; boxes already written keep their new
				// values and the rest keep their old ones. The parameter-key step below runs
				// either way.
				MessageHelper.SendInfo(e);
			}

			// if currently focused set the ParamKey
			if(txtIndex.Focused == true || bParamKeyIndex == true)
			{
				// set index on param key
				paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_A), txtIndex.Text);
			}
			else
			{
				// When the index is not the parameter-key target, the key is switched off after
				// each refresh.
				paramKeyAccess.DisableParamKey();
			}

		}

		protected string GetCurrentName()
		{
			string strResult = "";

			try
			{
				// The index is 1-based: "1" gives strNames[0]. A null table, text that does not
				// parse, or an index out of range all give "".
				strResult = strNames[int.Parse(txtIndex.Text) - 1];
			}
			catch
			{
			}
			
			return strResult;
		}

		public bool AreValuesValid()
		{
			// finding which is the incorrect one is handled by the UI
			CtrlLANDALIATextBox currentControl = null;
			
			try
			{
				CultureInfo ci = new CultureInfo("en-US");

				// mass
				currentControl = txtMass;
				// The boxes are checked in display order, and the first one that fails is the one
				// focused in the catch. The parsed values are discarded; only parse success
				// counts.
				double.Parse(currentControl.Text, ci);

				// tool center point vector describing the center of mass
				currentControl = txtX;
				double.Parse(currentControl.Text, ci);
				currentControl = txtY;
				double.Parse(currentControl.Text, ci);
				currentControl = txtZ;
				double.Parse(currentControl.Text, ci);
				currentControl = txtA;
				double.Parse(currentControl.Text, ci);
				currentControl = txtB;
				double.Parse(currentControl.Text, ci);
				currentControl = txtC;
				double.Parse(currentControl.Text, ci);

				// inertia vector
				currentControl = txtJX;
				double.Parse(currentControl.Text, ci);
				currentControl = txtJY;
				double.Parse(currentControl.Text, ci);
				currentControl = txtJZ;
				double.Parse(currentControl.Text, ci);
			}
			catch(Exception)
			{
				// show error
				MessageHelper.SendInfo(Messages.ErrorOnlyDigits, "MsgOnlyDigit");

				// focus wrong control - it is actually always not null due the assignments
				currentControl.Focus();
				// The text is selected so the user can retype the bad value, for example "1.2.3",
				// at once.
				currentControl.SelectAll();

				return false;
			}

			return true;
		}

		public void SetFocus()
		{
			// set the focus to the whole page
			this.Focus();
			// Focus goes to the index box when it is editable, otherwise to the mass box; if both
			// are read-only, only the page itself is focused.
			if(txtIndex != null && txtIndex.ReadOnly == false)
			{
				// set focus and marks text within input line if index can be changed
				txtIndex.Focus();
				txtIndex.SelectAll();
			}
			else if(txtMass != null && txtMass.ReadOnly == false)
			{
				// set focus and marks text within input line if index can't be changed
				txtMass.Focus();
				txtMass.SelectAll();
			}
		}
	}
}

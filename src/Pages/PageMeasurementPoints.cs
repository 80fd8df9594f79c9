/*
 * A page where the user types a 1-based tool, base or machine number and sees the measurement
 * points recorded for it. Setting frameDataType chooses which robot variable holds the highest
 * number and which parameter-key label is used. GetData then reads that maximum from the robot,
 * fetches the MeasurementPoints from the Measurement controller, and calls ShowCurrentData.
 * ShowCurrentData builds the method list for the chosen frame and fills the points grid from the
 * selected method. frameDataType must be set before GetData, or the wrong limit and label are
 * used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BelneVel.Measurement.MeasurementPointData;
using BelneVel.Measurement.UserControls;

namespace BelneVel.Measurement.Pages
{
	public class PageMeasurementPoints : System.Windows.Forms.UserControl
	{
		/// <summary>
		/// Backing field for frameDataType; while it is None, ShowCurrentData does nothing.
		/// </summary>
		private FrameType frameType;

		/// <summary>
		/// Highest valid index. It starts at 0, so every typed index fails the range check until
		/// GetMaxIndex or the EK-only Machine case sets it.
		/// </summary>
		protected int nMaxIndex;
		/// <summary>
		/// Name of the robot variable read by GetMaxIndex; empty means GetMaxIndex leaves nMaxIndex
		/// unchanged.
		/// </summary>
		protected string strKRLMaxItem;
		/// <summary>
		/// Language key passed as the first detail of the range error message.
		/// </summary>
		public string strMaxErrorMsgKey;

		private Measurement measCtrl;
		private string strParamKeyLbl;
		/// <summary>
		/// Set once the index box has been entered and never cleared here; OnIncParam and
		/// ShowCurrentData then treat the index as active even without focus.
		/// </summary>
		private bool bParamKeyIndex;
		/// <summary>
		/// Null until GetData runs; before that, ShowCurrentData's exception path blanks the grid.
		/// </summary>
		BelneVel.Measurement.MeasurementPointData.MeasurementPoints MP;
		/// <summary>
		/// Array index for which the method list was last built; -1 forces the next ShowCurrentData
		/// to rebuild it.
		/// </summary>
		private int nCurrentIndex;

		private System.Windows.Forms.GroupBox grpMeasurementMethod;
		private System.Windows.Forms.ListBox lstMeasurementMethod;
		private System.Windows.Forms.TextBox txtIndex;
		private System.Windows.Forms.Label lblIndex;
		private BelneVel.Measurement.UserControls.CtrlPointsData ctrlPointsData;

		#region Windows Form-Designer generierter Code

		/// <summary>
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.Container components = null;


		/// <summary>
		/// Starts with no frame type and a maximum of 0; the caller sets frameDataType and then
		/// calls GetData.
		/// </summary>
		public PageMeasurementPoints(Measurement measCtrl)
		{
			this.strKRLMaxItem = "";
			this.strMaxErrorMsgKey = "";

			this.frameType = FrameType.None;

			this.nMaxIndex = 0;
			this.bParamKeyIndex = false;

			this.measCtrl = measCtrl;
			this.nCurrentIndex = -1;
			//
			// Erforderlich für die Windows Form-Designerunterstützung
			//
			InitializeComponent();
		}

		/// <summary>
		/// Die verwendeten Ressourcen bereinigen.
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

		#region Windows Form-Designer generierter Code
		/// <summary>
		/// Erforderliche Methode für die Designerunterstützung
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.txtIndex = new System.Windows.Forms.TextBox();
            this.grpMeasurementMethod = new System.Windows.Forms.GroupBox();
            this.lstMeasurementMethod = new System.Windows.Forms.ListBox();
            this.lblIndex = new System.Windows.Forms.Label();
            this.ctrlPointsData = new BelneVel.Measurement.UserControls.CtrlPointsData();
            this.grpMeasurementMethod.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtIndex
            // 
            this.txtIndex.Location = new System.Drawing.Point(296, 8);
            this.txtIndex.MaxLength = 2;
            this.txtIndex.Name = "txtIndex";
            this.txtIndex.Size = new System.Drawing.Size(40, 20);
            this.txtIndex.TabIndex = 0;
            this.txtIndex.Text = "1";
            this.txtIndex.Enter += new System.EventHandler(this.OnFocusIndex);
            this.txtIndex.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtIndexOnKeyUp);
            this.txtIndex.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtIndexOnKeyPress);
            this.txtIndex.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
            // 
            // grpMeasurementMethod
            // 
            this.grpMeasurementMethod.Controls.Add(this.lstMeasurementMethod);
            this.grpMeasurementMethod.Location = new System.Drawing.Point(8, 44);
            this.grpMeasurementMethod.Name = "grpMeasurementMethod";
            this.grpMeasurementMethod.Size = new System.Drawing.Size(328, 56);
            this.grpMeasurementMethod.TabIndex = 2;
            this.grpMeasurementMethod.TabStop = false;
            this.grpMeasurementMethod.Text = "Measurement method";
            this.grpMeasurementMethod.Click += new System.EventHandler(this.lblOnClick);
            // 
            // lstMeasurementMethod
            // 
            this.lstMeasurementMethod.Location = new System.Drawing.Point(8, 16);
            this.lstMeasurementMethod.Name = "lstMeasurementMethod";
            this.lstMeasurementMethod.Size = new System.Drawing.Size(312, 30);
            this.lstMeasurementMethod.TabIndex = 0;
            this.lstMeasurementMethod.TabStop = false;
            this.lstMeasurementMethod.SelectedIndexChanged += new System.EventHandler(this.MethodSelectionChanged);
            // 
            // lblIndex
            // 
            this.lblIndex.Location = new System.Drawing.Point(112, 8);
            this.lblIndex.Name = "lblIndex";
            this.lblIndex.Size = new System.Drawing.Size(176, 16);
            this.lblIndex.TabIndex = 0;
            this.lblIndex.Text = "lblIndex:";
            this.lblIndex.TextAlign = System.Drawing.ContentAlignment.BottomRight;
            this.lblIndex.Click += new System.EventHandler(this.lblOnClick);
            // 
            // ctrlPointsData
            // 
            this.ctrlPointsData.Location = new System.Drawing.Point(0, 100);
            this.ctrlPointsData.Name = "ctrlPointsData";
            this.ctrlPointsData.NumberOfPointsToShow = 4;
            this.ctrlPointsData.Size = new System.Drawing.Size(344, 184);
            this.ctrlPointsData.TabIndex = 3;
            // 
            // PageMeasurementPoints
            // 
            this.Controls.Add(this.ctrlPointsData);
            this.Controls.Add(this.grpMeasurementMethod);
            this.Controls.Add(this.txtIndex);
            this.Controls.Add(this.lblIndex);
            this.Name = "PageMeasurementPoints";
            this.Size = new System.Drawing.Size(344, 300);
            this.grpMeasurementMethod.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		/// <summary>
		/// Setting None clears the variable name but keeps the previous label. The default branch
		/// changes nothing.
		/// </summary>
		public FrameType frameDataType
		{
			get
			{
				return this.frameType;
			}
			set
			{
				this.frameType = value;

				switch(this.frameType)
				{
					default:
						break;

					case FrameType.None:
						this.strKRLMaxItem = "";
						break;

					case FrameType.Tool:
						this.strKRLMaxItem = "MAX_TOOL";
						this.strParamKeyLbl = this.measCtrl.GetLanguageString(LanguageKey.PK_T);
						break;

					case FrameType.Base:
						this.strKRLMaxItem = "MAX_BASE";
						this.strParamKeyLbl = this.measCtrl.GetLanguageString(LanguageKey.PK_B);
						break;

					case FrameType.Machine:
						if(this.measCtrl.IsEKOnly)
						{
							this.strKRLMaxItem = "";
							// Fixed limit used because the empty variable name makes GetMaxIndex
							// skip its robot read.
							this.nMaxIndex = 6;
							this.strParamKeyLbl = this.measCtrl.GetLanguageString(LanguageKey.PK_K);
						}
						else
						{
							this.strKRLMaxItem = "MAX_MACHINES";
							this.strParamKeyLbl = this.measCtrl.GetLanguageString(LanguageKey.PK_M);
						}
						break;
				}
			}
		}
		
		#endregion

		public string IndexLabel
		{
			set
			{
				this.lblIndex.Text = value;
			}

		}

		/// <summary>
		/// Returns the parsed text, or -1 after reporting the exception, for example when the box
		/// is empty.
		/// </summary>
		public int Index
		{
			get
			{
				try
				{
					return int.Parse(this.txtIndex.Text);
				}
				catch (Exception e)
				{
					MessageHelper.SendInfo(e);
				}

				// input is not correct
				return -1;
			}
			set
			{
				this.txtIndex.Text = value.ToString();
			}
		}

		public string MethodLabel
		{
			set
			{
				this.grpMeasurementMethod.Text = value;
			}
		}

		/// <summary>
		/// True only for integer text within 1..nMaxIndex. With a maximum of 16, "17" and "0" fail,
		/// and empty text fails through the parse exception.
		/// </summary>
		public bool IsIndexInputCorrect(bool displayMessage)
		{
			try
			{
				int nIndex = int.Parse(this.txtIndex.Text);

				if (nIndex > this.nMaxIndex || nIndex <= 0)
				{
					if (displayMessage)
					{
						SetIndexErrMsg();
					}
					return false;
				}

				return true;
			}
			catch (Exception)
			{
				if (displayMessage)
				{
					SetIndexErrMsg();
				}
				return false;
			}
		}

		/// <summary>
		/// Puts focus back in the index box with its text selected, so the next keystroke replaces
		/// the bad value, then reports the allowed range.
		/// </summary>
		private void SetIndexErrMsg()
		{
			this.txtIndex.Focus();
			this.txtIndex.SelectAll();
			OnTxtIndexInputErr();
		}

		/// <summary>
		/// Blocks every character that is neither a digit nor a control character; Backspace and
		/// Delete still get through.
		/// </summary>
		protected void TxtIndexOnKeyPress(object sender, KeyPressEventArgs ka)
		{
			if (!Char.IsDigit(ka.KeyChar) && !Char.IsControl(ka.KeyChar))
			{
				ka.Handled = true;
			}
		}

		/// <summary>
		/// The error message is shown only after a digit key. Backspace or arrow keys that leave
		/// bad text clear the parameter key without raising a message.
		/// </summary>
		protected void TxtIndexOnKeyUp(object sender, KeyEventArgs ka)
		{
			bool nowCorrect;
			if (ka.KeyValue >= (int)Keys.D0 && ka.KeyValue <= (int)Keys.D9 ||
				ka.KeyValue >= (int)Keys.NumPad0 && ka.KeyValue <= (int)Keys.NumPad9)
			{
				nowCorrect = IsIndexInputCorrect(true);
			}
			else
			{
				nowCorrect = IsIndexInputCorrect(false);
			}

			if (this.txtIndex.Text != "")
			{
				if (nowCorrect)
				{
					ShowCurrentData();
					return;
				}
			}

			measCtrl.SetParamKey(this.strParamKeyLbl, "");
		}

		/// <summary>
		/// The first detail is translated as a language key; the second and third, "1" and the
		/// maximum, are shown literally as the allowed range.
		/// </summary>
		public void OnTxtIndexInputErr()
		{
			string[] arrDetails = new string[3];
			bool[] arrIsKey = new bool[3];

			arrDetails[0] = this.strMaxErrorMsgKey;
			arrIsKey[0] = true;

			arrDetails[1] = "1";
			arrIsKey[1] = false;

			arrDetails[2] = this.nMaxIndex.ToString();
			arrIsKey[2] = false;

			MessageHelper.SendInfo(Messages.ErrorRangeOverflow, arrDetails, arrIsKey);
		}

		// general focus setting
		protected override void OnGotFocus(System.EventArgs e)
		{
			// SetFocus already focuses the index box. Focus is set again after the base handler so
			// the index box ends up focused with its text selected.
			SetFocus();

			base.OnGotFocus(e);

			// set back to index
			this.txtIndex.Focus();
			this.txtIndex.SelectAll();
		}

		/// <summary>
		/// Up and Down in the index box move the method selection, stopping at both ends. With one
		/// entry or none, the keys are not handled here. Each change raises MethodSelectionChanged
		/// and redraws the points.
		/// </summary>
		private void TxtOnCursorDownUp(object sender, KeyEventArgs ke)
		{
			if(this.lstMeasurementMethod.Items.Count > 1)
			{
				if(ke.KeyCode.ToString() == "Down")
				{
					if(this.lstMeasurementMethod.SelectedIndex+1 < this.lstMeasurementMethod.Items.Count)
					{
						this.lstMeasurementMethod.SelectedIndex++;
					}
					ke.Handled = true;
				}
				else if(ke.KeyCode.ToString() == "Up")
				{
					if(this.lstMeasurementMethod.SelectedIndex > 0)
					{
						this.lstMeasurementMethod.SelectedIndex--;
					}
					ke.Handled = true;
				}	
			}
		}

		/// <summary>
		/// Focusing the page routes through OnGotFocus, which moves focus into the index box.
		/// </summary>
		private void lblOnClick(object sender, System.EventArgs e)
		{
			if (!ContainsFocus)
			{
				this.Focus();
			}
		}

		/// <summary>
		/// Steps the index by one within 1..nMaxIndex and redraws; at a limit it returns without
		/// redrawing. A number out of range snaps to a limit: with a maximum of 16, "20" becomes 16
		/// and "0" becomes 1. Non-numeric text gives Index -1, so it also goes to 1.
		/// </summary>
		public void OnIncParam(bool bPlus)
		{
			if (this.txtIndex.Focused || bParamKeyIndex)
			{
				// if text is in correct format, check for INC / DEC as well
				if (this.txtIndex.Text != "")
				{
					if (IsIndexInputCorrect(false))
					{
						if (bPlus && (this.Index + 1) <= this.nMaxIndex)
						{
							// increment
							this.Index++;
						}
						else if (!bPlus && (this.Index - 1) >= 1)
						{
							// decrement
							this.Index--;
						}

						else 
						{
							return;
						}

						// show the new data
						ShowCurrentData();
					}
						// otherwise go to first / last available
					else
					{
						if (this.Index > nMaxIndex)
						{
							// to last available
							this.Index = nMaxIndex;
						}
						else
						{
							// to first available
							this.Index = 1;
						}

						// show the new data
						ShowCurrentData();
					}
				}
			}
		}

		/// <summary>
		/// Shows the typed index as the parameter key only when it is valid; otherwise the key is
		/// shown empty.
		/// </summary>
		private void OnFocusIndex(object sender, System.EventArgs e)
		{
			if (this.txtIndex.Text != "" && IsIndexInputCorrect(false))
			{
				measCtrl.SetParamKey(this.strParamKeyLbl, this.txtIndex.Text);
			}
			else
			{
				measCtrl.SetParamKey(this.strParamKeyLbl, "");
			}
			this.bParamKeyIndex = true;
		}

		private void MethodSelectionChanged(object sender, System.EventArgs e)
		{
			ShowCurrentData();
		}

		public void GetData()
		{
			// The maximum is read first so the new limit applies before the data is shown.
			GetMaxIndex();

			this.MP = this.measCtrl.GetMeasurementPoints();

			// New points or another frame type: the method list is rebuilt for the typed index too.
			this.nCurrentIndex = -1;
			ShowCurrentData();

			// set focus to index field
			this.txtIndex.Focus();
			this.txtIndex.SelectAll();
		}

		/// <summary>
		/// Any exception, such as MP being null or an index of -1 from bad text, lands in the catch
		/// and blanks the grid.
		/// </summary>
		protected void ShowCurrentData()
		{
            double[] data = new double[6];
			if(this.frameDataType != FrameType.None)
			{
				try
				{
					int index = this.Index-1;
					BelneVel.Measurement.MeasurementPointData.MeasurementMethod method1 = null;
					BelneVel.Measurement.MeasurementPointData.MeasurementMethod method2 = null;

					switch(this.frameDataType)
					{
						default:
						case FrameType.None:
							// do nothing
							break;

						case FrameType.Tool:
							method1 = this.MP.Tool[index].Method1;
							method2 = this.MP.Tool[index].Method2;
							break;

						case FrameType.Base:
							method1 = this.MP.Base[index].Method;
							break;

						case FrameType.Machine:
							if(this.measCtrl.IsEKOnly)
							{
								// EK-only machine data starts at position 1, so a typed 1 reads
								// Machine[1].
								index++;
							}
							method1 = this.MP.Machine[index].Method1;
							method2 = this.MP.Machine[index].Method2;
							break;
					}

					// Rebuilding only on an index change keeps the user's method choice during
					// redraws. nCurrentIndex is updated before SetMethods because SetMethods
					// selects entry 0, which calls this method again; by then the index matches,
					// so the list is not rebuilt a second time.
					if (this.nCurrentIndex != index)
					{
						this.nCurrentIndex = index;

						if(method1 == null && method2 == null)
						{
							SetMethods(LanguageKey.NOT_MEASURED,null);
							this.ctrlPointsData.NumberOfPointsToShow = 0;
						}
						else
						{
							string strMethod1 = null;
							string strMethod2 = null;

							if(method1 != null)
							{
								strMethod1 = method1.Name;
							}
							if(method2 != null)
							{
								strMethod2 = method2.Name;
							}

							SetMethods(strMethod1,strMethod2);
						}
					}


					// Entry 1 in the list is Method2. When only Method2 exists it is the sole
					// entry at position 0, so it is picked explicitly.
					if(this.frameDataType == FrameType.Tool || this.frameDataType == FrameType.Machine)
					{
						if(this.lstMeasurementMethod.SelectedIndex == 1 || (method1 == null && method2 != null))
						{
							method1 = method2;
						}
					}

					// With no method, no points are written; the not-measured path has already set
					// the count to 0.
					if(method1 != null)
					{
						int numPoints = method1.NumPoints;
						this.ctrlPointsData.NumberOfPointsToShow = numPoints;
						for(int pointIndex = 0; pointIndex < numPoints; pointIndex++)
						{
							data[0] = method1.Points[pointIndex].x;
							data[1] = method1.Points[pointIndex].y;
							data[2] = method1.Points[pointIndex].z;
							data[3] = method1.Points[pointIndex].a;
							data[4] = method1.Points[pointIndex].b;
							data[5] = method1.Points[pointIndex].c;

                            ctrlPointsData.SetPointData(pointIndex, data);
						}
					}

					// Shows the typed index as the parameter key while the index is active;
					// otherwise the key is disabled.
					if (this.txtIndex.Focused || bParamKeyIndex)
					{
						// show index
						this.measCtrl.SetParamKey(this.strParamKeyLbl, this.txtIndex.Text);
					}
					else
					{
						this.measCtrl.DisableParamKey();
					}
				}
				catch(Exception)
				{
                    this.ctrlPointsData.SetPointDataBlank();
                }
			}
		}

		/// <summary>
		/// Names go through GetLanguageString, so they are language keys. Selecting the first entry
		/// raises SelectedIndexChanged.
		/// </summary>
		private void SetMethods(string strMethod1, string strMethod2)
		{
			this.lstMeasurementMethod.Items.Clear();
			if(strMethod1 != null)
			{
				this.lstMeasurementMethod.Items.Add(this.measCtrl.GetLanguageString(strMethod1));
			}

			if(strMethod2 != null)
			{
				this.lstMeasurementMethod.Items.Add(this.measCtrl.GetLanguageString(strMethod2));
			}

			if(this.lstMeasurementMethod.Items.Count > 0)
			{
				this.lstMeasurementMethod.SelectedIndex = 0;
			}
		}

		public void SetFocus()
		{
			this.Focus();

			// set back to index
			if(this.txtIndex != null)
			{
				this.txtIndex.Focus();
				this.txtIndex.SelectAll();
			}
		}

		/// <summary>
		/// Four labels, one per point, become the grid's column headers.
		/// </summary>
		public void SetPointLabels(string p1, string p2, string p3, string p4)
		{
            string[] names = new string[4];

            names[0] = p1;
            names[1] = p2;
            names[2] = p3;
            names[3] = p4;

            this.ctrlPointsData.SetColumnLabels(names);
		}

		/// <summary>
		/// Row labels follow the x, y, z, a, b, c order that ShowCurrentData writes into each
		/// point.
		/// </summary>
		public void SetCoordinateLabels(string x, string y, string z, string a, string b, string c)
		{
            string[] names = new string[6];

            names[0] = x;
            names[1] = y;
            names[2] = z;
            names[3] = a;
            names[4] = b;
            names[5] = c;

            this.ctrlPointsData.SetRowLabels(names);
		}

		/// <summary>
		/// Resets to 0 before reading, so a failed read leaves every index invalid. An empty
		/// variable name keeps the current value, such as the fixed 6 for EK-only machines.
		/// </summary>
		protected void GetMaxIndex()
		{
			if (this.strKRLMaxItem.Length > 0)
			{
				this.nMaxIndex = 0;

				try
				{
					this.nMaxIndex = Measurement.Robot.KRLVariables[this.strKRLMaxItem].ConvertToInt32(true);
				}
				catch (Exception e)
				{
					MessageHelper.SendInfo(e);
				}
			}
		}

	}// end of class PageMeasurementPoints

}

namespace BelneVel.Measurement.Pages
{
    using BelneVel.Measurement.UserControls;
    using BelneVel.KRLDom;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Bietet eine Klasse zum Anzeigen der Tool- und Base-Indizes.
    /// </summary>
    public class PageSetCurrentTool : System.Windows.Forms.UserControl
    {
        // member
        /// <summary>
        /// Maximaler Tool-Index.
        /// </summary>
        protected int nMaxToolIndex;

        /// <summary>
        /// Maximaler Base-Index.
        /// </summary>
        protected int nMaxBaseIndex;

        /// <summary>
        /// Interpolationsmode.
        /// </summary>
        protected IPOMODE IPOMode;

        /// <summary>
        /// Array der Toolnames.
        /// </summary>
        protected string[] strToolNames;

        /// <summary>
        /// Array der Basenames.
        /// </summary>
        protected string[] strBaseNames;

        /// <summary>
        /// paramKeyBuffer.
        /// </summary>
        public string strMaxErrorMsgKey;

        /// <summary>
        /// Gibt an, ob txtToolIndex den Focus hat.
        /// </summary>
        private bool bParamKeyTool;

        /// <summary>
        /// Gibt an, ob txtBaseIndex den Focus hat.
        /// </summary>
        private bool bParamKeyBase;

        /// <summary>
        /// Zeigt das als letztes gesetzte TabStop.
        /// </summary>
        private System.Windows.Forms.Control ctrlLastTabStop;

        // auxiliary components

        /// <summary>
        /// Needs necessary fields for accessing the Measurement from here.
        /// </summary>
        protected Measurement paramKeyAccess;

        // components

        /// <summary>
        /// Zeigt die Bezeichnung für den Tool-Index.
        /// </summary>
        private System.Windows.Forms.Label lblToolIndex;

        /// <summary>
        /// Ermöglicht den Tool-Index-Eintrag.
        /// </summary>
        protected System.Windows.Forms.TextBox txtToolIndex;

        /// <summary>
        /// Zeigt die Bezeichnung für den Tool-Namen.
        /// </summary>
        private System.Windows.Forms.Label lblToolName;

        /// <summary>
        /// Zeigt den Tool-Namen.
        /// </summary>
        protected System.Windows.Forms.Label lblToolNameValue;

        /// <summary>
        /// Zeigt die Bezeichnung für den Base-Index.
        /// </summary>
        private System.Windows.Forms.Label lblBaseIndex;

        /// <summary>
        /// Ermöglicht den Base-Index-Eintrag.
        /// </summary>
        private System.Windows.Forms.TextBox txtBaseIndex;

        /// <summary>
        /// Zeigt die Bezeichnung für den Base-Namen.
        /// </summary>
        private System.Windows.Forms.Label lblBaseName;

        /// <summary>
        /// Zeigt den Base-Namen.
        /// </summary>
        private System.Windows.Forms.Label lblBaseNameValue;

        /// <summary>
        /// Zeigt den Hinweistext.
        /// </summary>
        private System.Windows.Forms.Label lblToDo;

        /// <summary>
        /// Ist die Picturebox des IPO-Mode-Icons.
        /// </summary>
        private System.Windows.Forms.PictureBox icoIPOMode;

        /// <summary>
        /// Vorhaltetray der IPO-Icon-Images.
        /// </summary>
        private System.Windows.Forms.ImageList imgIPOMode;

        /// <summary>
        /// Dient als Behälter für alle anderen Komponenten.
        /// </summary>
        private System.ComponentModel.IContainer components;

        // methods

        /// <summary>
        /// Konstruktor für die Page SetCurrentTool.
        /// </summary>
        /// <param name="measCtrl">Ist die Measurement-Instanz.</param>
        public PageSetCurrentTool(Measurement measCtrl)
        {
            // These fields are set before GetKRLData because it ends in ShowCurrentData and
            // UpdateParamKey, which read the flags and paramKeyAccess.
            ctrlLastTabStop = null;
            IPOMode = IPOMODE.BASE;
            strMaxErrorMsgKey = "";
            paramKeyAccess = measCtrl;
            bParamKeyTool = false;
            bParamKeyBase = false;

            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {
            }

            // GetKRLData is virtual. An override runs here, before the body of a derived
            // constructor, so it must not rely on fields that constructor sets.
            GetKRLData();
        }

        /// <summary>
        /// Räumt das Objekt auf.
        /// </summary>
        /// <param name="disposing">Gibt an, ob die von den geerbten Klassen belegten sonstigen Reosurcen freigegeben werden sollen.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Setzt das Label für den Tool-Index.
        /// </summary>
        public string ToolIndexLabel
        {
            set
            {
                lblToolIndex.Text = value;
            }
        }

        /// <summary>
        /// Setzt das Label für den Base-Index.
        /// </summary>
        public string BaseIndexLabel
        {
            set
            {
                lblBaseIndex.Text = value;
            }
        }

        /// <summary>
        /// Setzt das Label für den Tool-Namen.
        /// </summary>
        public string ToolNameLabel
        {
            set
            {
                lblToolName.Text = value;
            }
        }

        /// <summary>
        /// Setzt das Label für den Base-Namen.
        /// </summary>
        public string BaseNameLabel
        {
            set
            {
                lblBaseName.Text = value;
            }
        }

        /// <summary>
        /// Setzt oder liefert den Tool-Index.
        /// </summary>
        public int ToolIndex
        {
            get
            {
                try
                {
                    // Returns -1 for empty, non-numeric or overflowing text. That is below the
                    // valid range, so callers treat it as invalid.
                    return int.Parse(txtToolIndex.Text);
                }
                catch (Exception)
                {
                    return -1;
                }
            }
            set
            {
                txtToolIndex.Text = value.ToString();
            }
        }

        /// <summary>
        /// Setzt oder liefert den Base-Index.
        /// </summary>
        public int BaseIndex
        {
            get
            {
                try
                {
                    // Returns -1 for unusable text, the same as ToolIndex.
                    return int.Parse(txtBaseIndex.Text);
                }
                catch (Exception)
                {
                    return -1;
                }
            }
            set
            {
                txtBaseIndex.Text = value.ToString();
            }
        }

        /// <summary>
        /// Zeigt den Hinweistext an.
        /// </summary>
        public string ToDo
        {
            set
            {
                lblToDo.Text = value;
            }
        }

        /// <summary>
        /// Setzt oder liefert den Tool-Namen.
        /// </summary>
        public string ToolName
        {
            get
            {
                return lblToolNameValue.Text;
            }
            set
            {
                lblToolNameValue.Text = value;
            }
        }

        /// <summary>
        /// Setzt oder liefert den Base-Namen.
        /// </summary>
        public string BaseName
        {
            get
            {
                return lblBaseNameValue.Text;
            }
            set
            {
                lblBaseNameValue.Text = value;
            }
        }

        // help methods

        /// <summary>
        /// Zeigt die Komponenten des Base-Namens an.
        /// </summary>
        protected void ShowBaseName()
        {
            lblBaseName.Visible = true;
            lblBaseNameValue.Visible = true;
        }

        /// <summary>
        /// Versteckt die Komponenten des Base-Namens.
        /// </summary>
        protected void HideBaseName()
        {
            lblBaseName.Visible = false;
            lblBaseNameValue.Visible = false;
        }

        /// <summary>
        /// Versteckt die Komponenten des Base-Index.
        /// </summary>
        protected void HideBaseIndex()
        {
            lblBaseIndex.Visible = false;
            txtBaseIndex.Visible = false;
        }

        // GUI element management stuff

        /// <summary>
        /// Initialisiert die Komponente.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageSetCurrentTool));
            this.lblToolIndex = new System.Windows.Forms.Label();
            this.lblToolName = new System.Windows.Forms.Label();
            this.lblToDo = new System.Windows.Forms.Label();
            this.txtToolIndex = new System.Windows.Forms.TextBox();
            this.lblToolNameValue = new System.Windows.Forms.Label();
            this.lblBaseNameValue = new System.Windows.Forms.Label();
            this.txtBaseIndex = new System.Windows.Forms.TextBox();
            this.lblBaseName = new System.Windows.Forms.Label();
            this.lblBaseIndex = new System.Windows.Forms.Label();
            this.icoIPOMode = new System.Windows.Forms.PictureBox();
            this.imgIPOMode = new System.Windows.Forms.ImageList(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.icoIPOMode)).BeginInit();
            this.SuspendLayout();
            //
            // lblToolIndex
            //
            this.lblToolIndex.Location = new System.Drawing.Point(8, 8);
            this.lblToolIndex.Name = "lblToolIndex";
            this.lblToolIndex.Size = new System.Drawing.Size(112, 20);
            this.lblToolIndex.TabIndex = 0;
            this.lblToolIndex.Text = "Tool no.";
            this.lblToolIndex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblToolIndex.Click += new System.EventHandler(this.lblOnClick);
            //
            // lblToolName
            //
            this.lblToolName.Location = new System.Drawing.Point(8, 40);
            this.lblToolName.Name = "lblToolName";
            this.lblToolName.Size = new System.Drawing.Size(112, 16);
            this.lblToolName.TabIndex = 0;
            this.lblToolName.Text = "Tool name:";
            this.lblToolName.Click += new System.EventHandler(this.lblOnClick);
            //
            // lblToDo
            //
            this.lblToDo.Location = new System.Drawing.Point(8, 220);
            this.lblToDo.Name = "lblToDo";
            this.lblToDo.Size = new System.Drawing.Size(224, 64);
            this.lblToDo.TabIndex = 0;
            this.lblToDo.Text = resources.GetString("lblToDo.Text");
            this.lblToDo.Click += new System.EventHandler(this.lblOnClick);
            //
            // txtToolIndex
            //
            this.txtToolIndex.Location = new System.Drawing.Point(136, 8);
            this.txtToolIndex.Name = "txtToolIndex";
            this.txtToolIndex.Size = new System.Drawing.Size(32, 20);
            this.txtToolIndex.TabIndex = 8;
            this.txtToolIndex.Text = "0";
            this.txtToolIndex.Enter += new System.EventHandler(this.OnFocusToolIndex);
            this.txtToolIndex.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtToolIndexOnKeyUp);
            this.txtToolIndex.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtToolIndexOnKeyPress);
            this.txtToolIndex.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
            //
            // lblToolNameValue
            //
            this.lblToolNameValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblToolNameValue.Location = new System.Drawing.Point(8, 56);
            this.lblToolNameValue.Name = "lblToolNameValue";
            this.lblToolNameValue.Size = new System.Drawing.Size(224, 20);
            this.lblToolNameValue.TabIndex = 9;
            this.lblToolNameValue.Click += new System.EventHandler(this.lblOnClick);
            //
            // lblBaseNameValue
            //
            this.lblBaseNameValue.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBaseNameValue.Location = new System.Drawing.Point(8, 136);
            this.lblBaseNameValue.Name = "lblBaseNameValue";
            this.lblBaseNameValue.Size = new System.Drawing.Size(224, 20);
            this.lblBaseNameValue.TabIndex = 13;
            this.lblBaseNameValue.Click += new System.EventHandler(this.lblOnClick);
            //
            // txtBaseIndex
            //
            this.txtBaseIndex.Location = new System.Drawing.Point(136, 88);
            this.txtBaseIndex.Name = "txtBaseIndex";
            this.txtBaseIndex.Size = new System.Drawing.Size(32, 20);
            this.txtBaseIndex.TabIndex = 12;
            this.txtBaseIndex.Text = "0";
            this.txtBaseIndex.Enter += new System.EventHandler(this.OnFocusBaseIndex);
            this.txtBaseIndex.KeyUp += new System.Windows.Forms.KeyEventHandler(this.TxtBaseIndexOnKeyUp);
            this.txtBaseIndex.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.TxtBaseIndexOnKeyPress);
            this.txtBaseIndex.KeyDown += new System.Windows.Forms.KeyEventHandler(this.TxtOnCursorDownUp);
            //
            // lblBaseName
            //
            this.lblBaseName.Location = new System.Drawing.Point(8, 120);
            this.lblBaseName.Name = "lblBaseName";
            this.lblBaseName.Size = new System.Drawing.Size(112, 16);
            this.lblBaseName.TabIndex = 10;
            this.lblBaseName.Text = "Base name:";
            this.lblBaseName.Click += new System.EventHandler(this.lblOnClick);
            //
            // lblBaseIndex
            //
            this.lblBaseIndex.Location = new System.Drawing.Point(8, 88);
            this.lblBaseIndex.Name = "lblBaseIndex";
            this.lblBaseIndex.Size = new System.Drawing.Size(112, 20);
            this.lblBaseIndex.TabIndex = 11;
            this.lblBaseIndex.Text = "Base no.";
            this.lblBaseIndex.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblBaseIndex.Click += new System.EventHandler(this.lblOnClick);
            //
            // icoIPOMode
            //
            this.icoIPOMode.Location = new System.Drawing.Point(184, 8);
            this.icoIPOMode.Name = "icoIPOMode";
            this.icoIPOMode.Size = new System.Drawing.Size(32, 32);
            this.icoIPOMode.TabIndex = 14;
            this.icoIPOMode.TabStop = false;
            //
            // imgIPOMode
            //
            this.imgIPOMode.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgIPOMode.ImageStream")));
            this.imgIPOMode.TransparentColor = System.Drawing.Color.Transparent;
            this.imgIPOMode.Images.SetKeyName(0, "");
            this.imgIPOMode.Images.SetKeyName(1, "");
            //
            // PageSetCurrentTool
            //
            this.Controls.Add(this.icoIPOMode);
            this.Controls.Add(this.lblBaseNameValue);
            this.Controls.Add(this.txtBaseIndex);
            this.Controls.Add(this.lblBaseName);
            this.Controls.Add(this.lblBaseIndex);
            this.Controls.Add(this.lblToolNameValue);
            this.Controls.Add(this.txtToolIndex);
            this.Controls.Add(this.lblToDo);
            this.Controls.Add(this.lblToolName);
            this.Controls.Add(this.lblToolIndex);
            this.Name = "PageSetCurrentTool";
            this.Size = new System.Drawing.Size(240, 300);
            ((System.ComponentModel.ISupportInitialize)(this.icoIPOMode)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Ermittelt die Korrektheit des Inputs.
        /// </summary>
        /// <param name="displayMessage">Gibt an, ob im Falle falschen Inputs eine Fehlermeldung ausgegeben werden soll.</param>
        /// <returns>Liefert true, wenn der Input korrekt ist, andernfalls false.</returns>
        public bool IsToolIndexInputCorrect(bool displayMessage)
        {
            try
            {
                // Valid input is 0..nMaxToolIndex inclusive. Empty, non-numeric or overflowing
                // text makes int.Parse throw and also counts as invalid. With a limit of 16, "16"
                // passes, while "17" and "" fail.
                if ((int.Parse(txtToolIndex.Text) > nMaxToolIndex) || (int.Parse(txtToolIndex.Text) < 0))
                {
                    if (displayMessage)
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
            catch (Exception)
            {
                if (displayMessage)
                {
                    SetToolIndexErrMsg();
                }
                return false;
            }
        }

        /// <summary>
        /// Sorgt für die Anzeige der Fehlermeldung.
        /// </summary>
        private void SetToolIndexErrMsg()
        {
            txtToolIndex.Focus();
            txtToolIndex.SelectAll();
            // This must be set before OnTxtIndexInputErr, which reads it as the first message
            // argument.
            strMaxErrorMsgKey = lblToolIndex.Text;
            OnTxtIndexInputErr(nMaxToolIndex);
        }

        /// <summary>
        /// Ermittelt die Korrektheit des Inputs.
        /// </summary>
        /// <param name="displayMessage">Gibt an, ob im Falle falschen Inputs eine Fehlermeldung ausgegeben werden soll.</param>
        /// <returns>Liefert true, wenn der Input korrekt ist, andernfalls false.</returns>
        public bool IsBaseIndexInputCorrect(bool displayMessage)
        {
            try
            {
                // Same rule as the tool index, using nMaxBaseIndex.
                if ((int.Parse(txtBaseIndex.Text) > nMaxBaseIndex) || (int.Parse(txtBaseIndex.Text) < 0))
                {
                    if (displayMessage)
                    {
                        SetBaseIndexErrMsg();
                    }
                    return false;
                }
                else
                {
                    return true;
                }
            }
            catch (Exception)
            {
                if (displayMessage)
                {
                    SetBaseIndexErrMsg();
                }
                return false;
            }
        }

        /// <summary>
        /// Sorgt für die Anzeige der Fehlermeldung.
        /// </summary>
        private void SetBaseIndexErrMsg()
        {
            txtBaseIndex.Focus();
            txtBaseIndex.SelectAll();
            // Must precede OnTxtIndexInputErr for the same reason as the tool error.
            strMaxErrorMsgKey = lblBaseIndex.Text;
            OnTxtIndexInputErr(nMaxBaseIndex);
        }

        /// <summary>
        /// Stellt sicher, dass nur gültige Zeichen in txtToolIndex eingegeben werden können.
        /// </summary>
        /// <param name="sender">Verweist auf das auslösende Objekt.</param>
        /// <param name="ka">Enthält die event data.</param>
        protected void TxtToolIndexOnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs ka)
        {
            // Control characters such as Backspace still pass, so the field can be edited. All
            // other non-digits are dropped.
            if ((!char.IsDigit(ka.KeyChar)) && (!char.IsControl(ka.KeyChar)))
            {
                ka.Handled = true;
            }
        }

        /// <summary>
        /// Stellt sicher, dass nur gültige Zeichen in txtToolIndex eingegeben werden können.
        /// </summary>
        /// <param name="sender">Verweist auf das auslösende Objekt.</param>
        /// <param name="ka">Enthält die event data.</param>
        protected virtual void TxtToolIndexOnKeyUp(object sender, System.Windows.Forms.KeyEventArgs ka)
        {
            bool b;
            // These are the key values of the digit keys 0-9 and the numeric keypad 0-9. Only
            // their release shows the range error. Other keys such as Backspace validate silently,
            // so clearing the box raises no message.
            if (((ka.KeyValue >= 48) && (ka.KeyValue <= 57)) || ((ka.KeyValue >= 96) && (ka.KeyValue <= 105)))
            {
                b = IsToolIndexInputCorrect(true);
            }
            else
            {
                b = IsToolIndexInputCorrect(false);
            }

            // Empty or invalid text clears the name and sends an empty tool parameter key instead
            // of refreshing.
            if (txtToolIndex.Text != "")
            {
                if (b)
                {
                    ShowCurrentData();
                    return;
                }
            }

            lblToolNameValue.Text = "";
            paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_T), "");
        }

        /// <summary>
        /// Stellt sicher, dass nur gültige Zeichen in txtBaseIndex eingegeben werden können.
        /// </summary>
        /// <param name="sender">Verweist auf das auslösende Objekt.</param>
        /// <param name="ka">Enthält die event data.</param>
        protected void TxtBaseIndexOnKeyPress(object sender, System.Windows.Forms.KeyPressEventArgs ka)
        {
            // Same filter as the tool field.
            if ((!char.IsDigit(ka.KeyChar)) && (!char.IsControl(ka.KeyChar)))
            {
                ka.Handled = true;
            }
        }

        /// <summary>
        /// Stellt sicher, dass nur gültige Zeichen in txtBaseIndex eingegeben werden können.
        /// </summary>
        /// <param name="sender">Verweist auf das auslösende Objekt.</param>
        /// <param name="ka">Enthält die event data.</param>
        protected void TxtBaseIndexOnKeyUp(object sender, System.Windows.Forms.KeyEventArgs ka)
        {
            bool b;
            // Same key ranges as the tool field: the range error appears only when a digit key is
            // released.
            if (((ka.KeyValue >= 48) && (ka.KeyValue <= 57)) || ((ka.KeyValue >= 96) && (ka.KeyValue <= 105)))
            {
                b = IsBaseIndexInputCorrect(true);
            }
            else
            {
                b = IsBaseIndexInputCorrect(false);
            }

            // Empty or invalid text clears the base name and sends an empty base parameter key.
            if (txtBaseIndex.Text != "")
            {
                if (b)
                {
                    ShowCurrentData();
                    return;
                }
            }

            lblBaseNameValue.Text = "";
            paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_B), "");
        }

        /// <summary>
        /// Gibt die FehlerMessageBox für tool und base aus.
        /// </summary>
        /// <param name="nMaxVal">Gibt den Wert der maximalen Tool- oder Base-Anzahl im Roboter.</param>
        public void OnTxtIndexInputErr(int nMaxVal)
        {
            string[] s = new string[3];
            bool[] bLngKey = new bool[3];
            // The message gets three arguments: the field label, flagged as a language key, then
            // the bounds 0 and nMaxVal as plain numbers. With a limit of 16 the arguments are
            // label, "0", "16".
            s[0] = strMaxErrorMsgKey;
            bLngKey[0] = true;
            s[1] = "0";
            bLngKey[1] = false;
            s[2] = nMaxVal + "";
            bLngKey[2] = false;
            MessageHelper.SendInfo(Messages.ErrorRangeOverflow, s, bLngKey);
        }

        /// <summary>
        /// Wird aufgerufen, wenn sich die Komponente die Fokussierung erhalten hat.
        /// </summary>
        /// <param name="e">Enthält die event data.</param>
        protected override void OnGotFocus(EventArgs e)
        {
            // SetFocus moves focus into the base field if it was entered last, otherwise into the
            // tool field, and selects its text.
            SetFocus();
            base.OnGotFocus(e);
        }

        /// <summary>
        /// Wird aufgerufen, wenn die Cursor-Up- oder Cursor-Down-Taste gedrueckt wird.
        /// </summary>
        /// <param name="sender">Verweist auf das auslösende Objekt.</param>
        /// <param name="ke">Enthält die event data.</param>
        private void TxtOnCursorDownUp(object sender, KeyEventArgs ke)
        {
            // The last tab stop is looked up once and then cached. DetermineLastTabStop is public
            // so it can be run again after controls are shown or hidden.
            if (ctrlLastTabStop == null)
            {
                DetermineLastTabStop();
            }

            // This compares against the names of Keys.Down and Keys.Up.
            if (ke.KeyCode.ToString() == "Down")
            {
                // ProcessTabKey returns false past the last tab stop. Down then wraps to the tool
                // index field.
                if (this.ProcessTabKey(true))
                {
                    if (this.ActiveControl.GetType() == typeof(TextBox))
                    {
                        ((TextBox)this.ActiveControl).SelectAll();
                    }
                    else if (this.ActiveControl.GetType() == typeof(UserControls.CtrlLANDALIATextBox))
                    {
                        ((UserControls.CtrlLANDALIATextBox)this.ActiveControl).SelectAll();
                    }
                }
                else if (txtToolIndex != null)
                {
                    txtToolIndex.Focus();
                    txtToolIndex.SelectAll();
                }
            }
            else if (ke.KeyCode.ToString() == "Up")
            {
                // Up from the first tab stop wraps to the cached last tab stop. If none was found
                // it stays null and nothing moves.
                if (this.ProcessTabKey(false))
                {
                    if (this.ActiveControl.GetType() == typeof(TextBox))
                    {
                        ((TextBox)this.ActiveControl).SelectAll();
                    }
                    else if (this.ActiveControl.GetType() == typeof(UserControls.CtrlLANDALIATextBox))
                    {
                        ((UserControls.CtrlLANDALIATextBox)this.ActiveControl).SelectAll();
                    }
                }
                else if (ctrlLastTabStop != null)
                {
                    ctrlLastTabStop.Focus();

                    if (this.ActiveControl.GetType() == typeof(TextBox))
                    {
                        ((TextBox)this.ActiveControl).SelectAll();
                    }
                    else if (this.ActiveControl.GetType() == typeof(UserControls.CtrlLANDALIATextBox))
                    {
                        ((UserControls.CtrlLANDALIATextBox)this.ActiveControl).SelectAll();
                    }
                }
            }
        }

        /// <summary>
        /// Sucht das letzte TabStop.
        /// </summary>
        public void DetermineLastTabStop()
        {
            IEnumerator ec = this.Controls.GetEnumerator();
            System.Windows.Forms.Control c;
            System.Windows.Forms.Control ctrlBuffer = null;
            int nBufferTabIndex = -1;

            while (ec.MoveNext())
            {
                c = (System.Windows.Forms.Control)ec.Current;
                // Labels and icoIPOMode are not tab stops, so with both text boxes visible this
                // picks txtBaseIndex (TabIndex 12). After HideBaseIndex it picks txtToolIndex (8).
                // Because the comparison is strict, a tie keeps the earlier control in Controls
                // order.
                if ((c.TabStop) && (c.Visible) && (c.TabIndex > nBufferTabIndex))
                {
                    nBufferTabIndex = c.TabIndex;
                    ctrlBuffer = c;
                }
            }

            ctrlLastTabStop = ctrlBuffer;
        }

        /// <summary>
        /// Wird aufgerufen, wenn auf Lebel geklickt wird.
        /// </summary>
        /// <param name="sender">Verweist auf das auslösende Objekt.</param>
        /// <param name="e">Event data of the OnClick-event.</param>
        private void lblOnClick(object sender, System.EventArgs e)
        {
            // Focus goes to the page only if it is not already inside. OnGotFocus then passes it
            // on to the text box entered last.
            if (!this.ContainsFocus)
            {
                this.Focus();
            }
        }

        /// <summary>
        /// Wird aufgerufen, wenn auf Page_SetCurrentTool der Shortcut F2 bzw. F3 gedrueckt wird.
        /// </summary>
        /// <param name="bPlus">Gibt an wenn der Shortcut F3 gedrueckt wird.</param>
        public virtual void OnIncParam(bool bPlus)
        {
            if (txtToolIndex.Focused || bParamKeyTool)
            {
                // Textbox hat Focus
                if ((txtToolIndex.Text != "") && (IsToolIndexInputCorrect(false)))
                {// Wert steht schon drin, ist korrekt
                    // F3 steps up and F2 steps down, within 0..nMaxToolIndex. At either limit
                    // nothing changes and no refresh happens.
                    if ((bPlus == true) && ((ToolIndex + 1) <= nMaxToolIndex))
                    {
                        // Setting ToolIndex only writes the text and raises no KeyUp, so the names
                        // must be refreshed here.
                        ToolIndex = ToolIndex + 1;
                        ShowCurrentData();
                        return;
                    }
                    else if (!(bPlus) && ((ToolIndex - 1) >= 0))
                    {
                        ToolIndex = ToolIndex - 1;
                        ShowCurrentData();
                        return;
                    }
                }
                else
                {// Wert ist nich korrekt oder Textbox ist leer
                    // Empty or unparsable text reads as -1 and becomes 0. A value above the limit
                    // is clamped, for example "20" with a limit of 16 becomes 16.
                    if (ToolIndex > nMaxToolIndex)
                    {
                        ToolIndex = nMaxToolIndex;
                    }
                    else
                    {
                        ToolIndex = 0;
                    }

                    ShowCurrentData();
                    return;
                }
            }
            else if (txtBaseIndex.Focused || bParamKeyBase)
            {
                // Textbox hat Focus
                if ((txtBaseIndex.Text != "") && (IsBaseIndexInputCorrect(false)))
                {// Wert steht schon drin, ist korrekt
                    if ((bPlus == true) && ((BaseIndex + 1) <= nMaxBaseIndex))
                    {
                        BaseIndex = BaseIndex + 1;
                        ShowCurrentData();
                        return;
                    }
                    else if (!(bPlus) && ((BaseIndex - 1) >= 0))
                    {
                        BaseIndex = BaseIndex - 1;
                        ShowCurrentData();
                        return;
                    }
                }
                else
                {// Wert ist nich korrekt oder Textbox ist leer
                    // Same recovery as the tool field: an empty value (-1) becomes 0 and an excess
                    // value becomes nMaxBaseIndex.
                    if (BaseIndex > nMaxBaseIndex)
                    {
                        BaseIndex = nMaxBaseIndex;
                    }
                    else
                    {
                        BaseIndex = 0;
                    }

                    ShowCurrentData();
                }
            }
        }

        /// <summary>
        /// Wird aufgerufen, wenn txtToolIndex den Focus erhaelt.
        /// </summary>
        /// <param name="sender">Verweist auf das auslösende Objekt.</param>
        /// <param name="e">Event data of the OnFocus-event.</param>
        private void OnFocusToolIndex(object sender, System.EventArgs e)
        {
            if ((txtToolIndex.Text != "") && (IsToolIndexInputCorrect(false)))
            {
                // The parameter key shows the index only when it is valid. Otherwise it is
                // cleared.
                paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_T), txtToolIndex.Text);
            }
            else
            {
                paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_T), "");
            }

            // The two flags are always set as a pair, so at most one field is the step-key target.
            bParamKeyTool = true;
            bParamKeyBase = false;
        }

        /// <summary>
        /// Wird aufgerufen, wenn txtBaseIndex den Focus erhaelt.
        /// </summary>
        /// <param name="sender">Verweist auf das auslösende Objekt.</param>
        /// <param name="e">Event data of the OnFocus-event.</param>
        private void OnFocusBaseIndex(object sender, System.EventArgs e)
        {
            if ((txtBaseIndex.Text != "") && (IsBaseIndexInputCorrect(false)))
            {
                paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_B), txtBaseIndex.Text);
            }
            else
            {
                paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_B), "");
            }

            // The two flags are always set as a pair, so at most one field is the step-key target.
            bParamKeyTool = false;
            bParamKeyBase = true;
        }

        /// <summary>
        /// Gibt den passenden Tool-Namen zu einem Index.
        /// </summary>
        /// <param name="nIndex">Ist der Index des Tools.</param>
        /// <returns>Liefert den Namen des zum Index gehörigen Tools.</returns>
        public string GetToolName(int nIndex)
        {
            // Names are 1-based. 0, negative indices and indices beyond the array all return
            // "$NULLFRAME".
            if ((nIndex > 0) && (nIndex <= strToolNames.Length))
            {
                return strToolNames[nIndex - 1];
            }
            else
            {
                return "$NULLFRAME";
            }
        }

        /// <summary>
        /// Gibt den passenden Base-Namen zu einem Index.
        /// </summary>
        /// <param name="nIndex">Ist der Index der Base.</param>
        /// <returns>Liefert den Namen des zum Index gehörigen Bases.</returns>
        public string GetBaseName(int nIndex)
        {
            if ((nIndex > 0) && (nIndex <= strBaseNames.Length))
            {
                return strBaseNames[nIndex - 1];
            }
            else
            {
                return "$NULLFRAME";
            }
        }

        // methods

        /// <summary>
        /// Liest die KRL-Daten ein.
        /// </summary>
        public virtual void GetKRLData()
        {
            ArrayValue arr;
            // Both limits are reset before the read. If reading the controller fails, the valid
            // range collapses to 0..0 and only index 0 passes validation.
            nMaxToolIndex = 0;
            nMaxBaseIndex = 0;

            try
            {
                int tmp = Measurement.Robot.KRLVariables["$ACT_TOOL"].ConvertToInt32(true);

                // A reading of -1 is shown as 0, so the text box starts with a non-negative number
                // that parses.
                if (tmp == -1)
                {
                    tmp = 0;
                }

                txtToolIndex.Text = tmp.ToString();

                tmp = Measurement.Robot.KRLVariables["$ACT_BASE"].ConvertToInt32(true);

                if (tmp == -1)
                {
                    tmp = 0;
                }

                txtBaseIndex.Text = tmp.ToString();

                // UpdateIPOIcon catches its own exceptions, so a failed mode read does not skip
                // reading the limits and names below.
                UpdateIPOIcon();

                // max tool index
                nMaxToolIndex = Measurement.Robot.KRLVariables["MAX_TOOL"].ConvertToInt32(true);

                // max base index
                nMaxBaseIndex = Measurement.Robot.KRLVariables["MAX_BASE"].ConvertToInt32(true);

                // get tool names
                arr = (ArrayValue)Measurement.Robot.KRLVariables["TOOL_NAME[,]"].ADSValue;
                strToolNames = new string[arr.Count];

                // The highest allowed index is capped at the number of names, so that
                // strNames[index - 1] in GetCurrentName stays inside the array. For example, with
                // MAX_TOOL 16 and 10 names the limit becomes 10, and index 10 reads
                // strToolNames[9].
                if (arr.Count < nMaxToolIndex)
                {
                    nMaxToolIndex = arr.Count;
                }

                for (tmp = 0; tmp < arr.Count; ++tmp)
                {
                    strToolNames[tmp] = arr[tmp].Value.ToString();
                }

                // get base names
                arr = (ArrayValue)Measurement.Robot.KRLVariables["BASE_NAME[,]"].ADSValue;
                strBaseNames = new string[arr.Count];

                if (arr.Count < nMaxBaseIndex)
                {
                    nMaxBaseIndex = arr.Count;
                }

                for (tmp = 0; tmp < arr.Count; ++tmp)
                {
                    strBaseNames[tmp] = arr[tmp].Value.ToString();
                }
            }
            catch (Exception e)
            {
                MessageHelper.SendInfo(e);
            }

            // This runs outside the try, so the labels are refreshed even when reading the
            // controller failed.
            ShowCurrentData();
        }

        /// <summary>
        /// Aktualisiert das Icon und den IPO-Mode.
        /// </summary>
        public void UpdateIPOIcon()
        {
            try
            {
                string s = Measurement.Robot.KRLVariables["$IPO_MODE"].ConvertToString(true);

                // Only the exact string "#TCP" selects TCP mode and image 0. Any other value,
                // including an empty one, selects BASE and image 1, so the two images in
                // imgIPOMode must stay in this order.
                if (s.CompareTo("#TCP") == 0)
                {
                    IPOMode = IPOMODE.TCP;
                    icoIPOMode.Image = imgIPOMode.Images[0];
                }
                else
                {
                    IPOMode = IPOMODE.BASE;
                    icoIPOMode.Image = imgIPOMode.Images[1];
                }
            }
            catch (Exception e)
            {
                MessageHelper.SendInfo(e);
            }
        }

        /// <summary>
        /// Zeigt die aktuell Gewählten Tools/Bases an.
        /// </summary>
        protected virtual void ShowCurrentData()
        {
            try
            {
                // Index 0 is the null frame and has no entry in the name arrays. Index n maps to
                // element n - 1. Text that does not parse throws here, so the labels keep their
                // old text and UpdateParamKey is skipped.
                if (int.Parse(txtToolIndex.Text) == 0)
                {
                    lblToolNameValue.Text = "$NULLFRAME";
                }
                else
                {
                    lblToolNameValue.Text = GetCurrentName(txtToolIndex.Text, strToolNames).Trim();
                }

                if (int.Parse(txtBaseIndex.Text) == 0)
                {
                    lblBaseNameValue.Text = "$NULLFRAME";
                }
                else
                {
                    lblBaseNameValue.Text = GetCurrentName(txtBaseIndex.Text, strBaseNames).Trim();
                }

                UpdateParamKey();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Aktualisiert die ParamKey-Werte.
        /// </summary>
        protected void UpdateParamKey()
        {
            try
            {
                // Tool is checked before base. The flags are set only by the Enter handlers, so
                // they still point to the last entered field after focus leaves the page.
                if (txtToolIndex.Focused || bParamKeyTool)
                {
                    paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_T), txtToolIndex.Text);
                }
                else if (txtBaseIndex.Focused || bParamKeyBase)
                {
                    paramKeyAccess.SetParamKey(paramKeyAccess.GetLanguageString(LanguageKey.PK_B), txtBaseIndex.Text);
                }
                else
                {
                    // With no field focused or entered yet, as during construction, the parameter
                    // key is disabled.
                    paramKeyAccess.DisableParamKey();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Liefert einen String-Wert.
        /// </summary>
        /// <param name="strIndex">Enthält einen bestimmten String.</param>
        /// <param name="strNames">Ist das Array der zu liefernden Strings.</param>
        /// <returns>Liefert einen bestimmten String.</returns>
        protected string GetCurrentName(string strIndex, string[] strNames)
        {
            String strNameBuffer = "";

            try
            {
                // The index is 1-based. "3" reads strNames[2]. Out-of-range or non-numeric text
                // yields "", so the name label is left blank.
                strNameBuffer = strNames[int.Parse(strIndex) - 1];
            }
            catch
            {
            }

            return strNameBuffer;
        }

        /// <summary>
        /// Setzt den Focus.
        /// </summary>
        public void SetFocus()
        {
            if (bParamKeyBase)
            {
                if (txtBaseIndex != null)
                {
                    txtBaseIndex.Focus();
                    txtBaseIndex.SelectAll();
                }
            }
            else
            {
                if (txtToolIndex != null)
                {
                    txtToolIndex.Focus();
                    txtToolIndex.SelectAll();
                }
            }
        }
    }
}

/*
 * Shows a dialog that collects SIM codes for the request mode given at construction, which is one
 * of the three modes laid out in LoadStrings: change with enable/disable choice, enable, or
 * unblock. The caller can set the retry count and UI state and then shows the form. Load clears
 * the boxes, applies the error state, then sets the texts and which boxes are visible. The
 * radio-button and text handlers keep box visibility and the OK button's enabled state in step
 * with the input. On OK the entered codes are stored for the getters, and DialogResult tells the
 * caller whether the user confirmed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Resources;
using DetectWanInterface;
using DetectWanIntUtils;

namespace Wananc
{
	/// <summary>
	/// Dialog for changing, enabling, disabling or unblocking the SIM PIN.
	/// </summary>
	public class PinChangeForm : System.Windows.Forms.Form
    {
        private System.Resources.ResourceManager m_rmImages;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.Label lblNewPin;
        private System.Windows.Forms.Label lblPinVerify;
        private System.Windows.Forms.TextBox txtUnblockPin;
        private System.Windows.Forms.TextBox txtNewPin;
        private System.Windows.Forms.Label lblPin;
        private System.Windows.Forms.TextBox txtVerifyPin;
        private System.Drawing.Pen m_BorderPen;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        /// <summary>
        /// Fixed in the constructor. It picks the layout in LoadStrings and in both radio handlers,
        /// and the minimum length of the first box in txtUnblockPin_TextChanged.
        /// </summary>
        private SimPrompt.PIN_REQUEST_MODE m_ChangeRequest;
        /// <summary>
        /// Assigned only in buttonOK_Click, so it stays null if the dialog is cancelled. In unblock
        /// mode it holds the unblocking code, because that is what the first box holds.
        /// </summary>
        private string m_CurrentPin;
        private string m_NewPin;
        private System.Windows.Forms.RadioButton Disableradiobtn;
        private System.Windows.Forms.RadioButton Enableradiobtn;
        private System.Windows.Forms.Label lblRetry;
        /// <summary>
        /// Read only by LoadStrings, which runs once on Load, so a later change is not shown.
        /// </summary>
        private int m_Retries = 3;
        private System.Windows.Forms.PictureBox errIcon;
        /// <summary>
        /// Recorded by SetUIState and applied to the error icon and message only when UpdateUI
        /// runs.
        /// </summary>
        private DetectWanInterface.CurrentUIState m_uiState;
        private System.Windows.Forms.Label labelErrorMessage;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// The designer leaves the error picture box empty, so the system error icon is loaded
        /// here. The state starts as UINONE, so no error shows unless SetUIState is called before
        /// the form loads.
        /// </summary>
        public PinChangeForm(SimPrompt.PIN_REQUEST_MODE request, System.Resources.ResourceManager rmImages)
        {
            InitializeComponent();
            errIcon.Image = SystemIcons.Error.ToBitmap();
            SetUIState(CurrentUIState.UINONE);
            m_rmImages = rmImages;
            m_ChangeRequest = request;
            m_Retries = 3;
        }
        /// <summary>
        /// Only records the state. Nothing on screen changes until UpdateUI runs, which Load does
        /// once.
        /// </summary>
        public void SetUIState(CurrentUIState uiState)
        {

            m_uiState = uiState;
        }
        /// <summary>
        /// A state other than the three tested leaves the icon and message as they were. In every
        /// state OK is disabled and focus moves to the first box, so the user must type again
        /// before confirming. Update repaints at once.
        /// </summary>
        public void UpdateUI()
        {
            if (m_uiState == CurrentUIState.UINONE)
            {
                errIcon.Visible = false;
                labelErrorMessage.Visible = false;
            }
            else if (m_uiState == CurrentUIState.UIPINPUKERROR)
            {
                labelErrorMessage.Visible = true;
                errIcon.Visible = true;
                labelErrorMessage.Text = StringResAccess.GetString("SimPukCodeNotValidString_Line1");
            }
            else if (m_uiState == CurrentUIState.UISIMSECURITYMODE)
            {
                labelErrorMessage.Visible = true;
                errIcon.Visible = true;
                labelErrorMessage.Text = StringResAccess.GetString("Error_SimPinSecurity"); 
                
            }
            buttonOK.Enabled = false;
            txtUnblockPin.Focus();
            this.Update();
        }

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

        /// <summary>
        /// Both return null unless OK completed. After a Disable confirmation GetNewPin returns an
        /// empty string.
        /// </summary>
        public string GetNewPin() { return m_NewPin; }
        public string GetCurrentPin() { return m_CurrentPin; }
        /// <summary>
        /// This affects the retry label only if it is called before Load, since LoadStrings is the
        /// one reader of m_Retries.
        /// </summary>
        public void SetRetries(int retries) { m_Retries = retries; }

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PinChangeForm));
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblPin = new System.Windows.Forms.Label();
            this.lblNewPin = new System.Windows.Forms.Label();
            this.lblPinVerify = new System.Windows.Forms.Label();
            this.txtUnblockPin = new System.Windows.Forms.TextBox();
            this.txtNewPin = new System.Windows.Forms.TextBox();
            this.txtVerifyPin = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.lblRetry = new System.Windows.Forms.Label();
            this.labelErrorMessage = new System.Windows.Forms.Label();
            this.errIcon = new System.Windows.Forms.PictureBox();
            this.Disableradiobtn = new System.Windows.Forms.RadioButton();
            this.Enableradiobtn = new System.Windows.Forms.RadioButton();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblInfo.Location = new System.Drawing.Point(3, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(256, 16);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "lblInfo";
            // 
            // lblPin
            // 
            this.lblPin.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblPin.Location = new System.Drawing.Point(5, 72);
            this.lblPin.Name = "lblPin";
            this.lblPin.Size = new System.Drawing.Size(214, 36);
            this.lblPin.TabIndex = 1;
            this.lblPin.Text = "lblPin";
            // 
            // lblNewPin
            // 
            this.lblNewPin.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblNewPin.Location = new System.Drawing.Point(5, 115);
            this.lblNewPin.Name = "lblNewPin";
            this.lblNewPin.Size = new System.Drawing.Size(214, 20);
            this.lblNewPin.TabIndex = 2;
            this.lblNewPin.Text = "lblNewPin";
            this.lblNewPin.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPinVerify
            // 
            this.lblPinVerify.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblPinVerify.Location = new System.Drawing.Point(5, 144);
            this.lblPinVerify.Name = "lblPinVerify";
            this.lblPinVerify.Size = new System.Drawing.Size(214, 20);
            this.lblPinVerify.TabIndex = 3;
            this.lblPinVerify.Text = "lblPinVerify";
            this.lblPinVerify.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUnblockPin
            // 
            this.txtUnblockPin.BackColor = System.Drawing.SystemColors.Window;
            this.txtUnblockPin.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtUnblockPin.Location = new System.Drawing.Point(225, 72);
            this.txtUnblockPin.MaxLength = 8;
            this.txtUnblockPin.Name = "txtUnblockPin";
            this.txtUnblockPin.PasswordChar = 'x';
            this.txtUnblockPin.Size = new System.Drawing.Size(140, 20);
            this.txtUnblockPin.TabIndex = 3;
            this.txtUnblockPin.TextChanged += new System.EventHandler(this.txtUnblockPin_TextChanged);
            this.txtUnblockPin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtUnblockPin_KeyPress);
            // 
            // txtNewPin
            // 
            this.txtNewPin.BackColor = System.Drawing.SystemColors.Window;
            this.txtNewPin.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtNewPin.Location = new System.Drawing.Point(225, 115);
            this.txtNewPin.MaxLength = 8;
            this.txtNewPin.Name = "txtNewPin";
            this.txtNewPin.PasswordChar = 'x';
            this.txtNewPin.Size = new System.Drawing.Size(140, 20);
            this.txtNewPin.TabIndex = 4;
            this.txtNewPin.TextChanged += new System.EventHandler(this.txtUnblockPin_TextChanged);
            this.txtNewPin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtNewPin_KeyPress);
            // 
            // txtVerifyPin
            // 
            this.txtVerifyPin.BackColor = System.Drawing.SystemColors.Window;
            this.txtVerifyPin.ForeColor = System.Drawing.SystemColors.WindowText;
            this.txtVerifyPin.Location = new System.Drawing.Point(225, 144);
            this.txtVerifyPin.MaxLength = 8;
            this.txtVerifyPin.Name = "txtVerifyPin";
            this.txtVerifyPin.PasswordChar = 'x';
            this.txtVerifyPin.Size = new System.Drawing.Size(140, 20);
            this.txtVerifyPin.TabIndex = 5;
            this.txtVerifyPin.TextChanged += new System.EventHandler(this.txtUnblockPin_TextChanged);
            this.txtVerifyPin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtVerifyPin_KeyPress);
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.lblRetry);
            this.panel1.Controls.Add(this.labelErrorMessage);
            this.panel1.Controls.Add(this.errIcon);
            this.panel1.Controls.Add(this.Disableradiobtn);
            this.panel1.Controls.Add(this.Enableradiobtn);
            this.panel1.Controls.Add(this.lblInfo);
            this.panel1.Controls.Add(this.txtVerifyPin);
            this.panel1.Controls.Add(this.lblPin);
            this.panel1.Controls.Add(this.txtNewPin);
            this.panel1.Controls.Add(this.lblNewPin);
            this.panel1.Controls.Add(this.txtUnblockPin);
            this.panel1.Controls.Add(this.lblPinVerify);
            this.panel1.Location = new System.Drawing.Point(16, 12);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(372, 230);
            this.panel1.TabIndex = 0;
            // 
            // lblRetry
            // 
            this.lblRetry.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblRetry.Location = new System.Drawing.Point(5, 176);
            this.lblRetry.Name = "lblRetry";
            this.lblRetry.Size = new System.Drawing.Size(292, 20);
            this.lblRetry.TabIndex = 15;
            this.lblRetry.Text = "lblRetry";
            // 
            // labelErrorMessage
            // 
            this.labelErrorMessage.AutoSize = true;
            this.labelErrorMessage.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelErrorMessage.ForeColor = System.Drawing.SystemColors.WindowText;
            this.labelErrorMessage.Location = new System.Drawing.Point(26, 203);
            this.labelErrorMessage.Name = "labelErrorMessage";
            this.labelErrorMessage.Size = new System.Drawing.Size(94, 13);
            this.labelErrorMessage.TabIndex = 17;
            this.labelErrorMessage.Text = "labelErrorMessage";
            this.labelErrorMessage.Visible = false;
            // 
            // errIcon
            // 
            this.errIcon.Location = new System.Drawing.Point(0, 203);
            this.errIcon.Name = "errIcon";
            this.errIcon.Size = new System.Drawing.Size(20, 20);
            this.errIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.errIcon.TabIndex = 16;
            this.errIcon.TabStop = false;
            this.errIcon.Visible = false;
            // 
            // Disableradiobtn
            // 
            this.Disableradiobtn.AutoSize = true;
            this.Disableradiobtn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Disableradiobtn.Location = new System.Drawing.Point(53, 28);
            this.Disableradiobtn.Name = "Disableradiobtn";
            this.Disableradiobtn.Size = new System.Drawing.Size(98, 17);
            this.Disableradiobtn.TabIndex = 1;
            this.Disableradiobtn.TabStop = true;
            this.Disableradiobtn.Text = "Disableradiobtn";
            this.Disableradiobtn.UseVisualStyleBackColor = true;
            this.Disableradiobtn.CheckedChanged += new System.EventHandler(this.Disableradiobtn_CheckedChanged);
            // 
            // Enableradiobtn
            // 
            this.Enableradiobtn.AutoSize = true;
            this.Enableradiobtn.ForeColor = System.Drawing.SystemColors.WindowText;
            this.Enableradiobtn.Location = new System.Drawing.Point(171, 30);
            this.Enableradiobtn.Name = "Enableradiobtn";
            this.Enableradiobtn.Size = new System.Drawing.Size(96, 17);
            this.Enableradiobtn.TabIndex = 2;
            this.Enableradiobtn.TabStop = true;
            this.Enableradiobtn.Text = "Enableradiobtn";
            this.Enableradiobtn.UseVisualStyleBackColor = true;
            this.Enableradiobtn.CheckedChanged += new System.EventHandler(this.Enableradiobtn_CheckedChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.Enabled = false;
            this.buttonOK.ForeColor = System.Drawing.SystemColors.WindowText;
            this.buttonOK.Location = new System.Drawing.Point(232, 248);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 1;
            this.buttonOK.Tag = "IDOK";
            this.buttonOK.Text = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.buttonCancel.Location = new System.Drawing.Point(313, 248);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 2;
            this.buttonCancel.Text = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // PinChangeForm
            // 
            this.AcceptButton = this.buttonOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(393, 277);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PinChangeForm";
            this.Padding = new System.Windows.Forms.Padding(2);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PinChange";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.PinChangeForm_Load);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errIcon)).EndInit();
            this.ResumeLayout(false);

        }
		#endregion
        /// <summary>
        /// Setting a radio button's Checked raises its CheckedChanged handler, which clears the
        /// boxes and changes visibility. The visibility settings that follow it in each case then
        /// fix the layout for the mode. A mode the switch does not match keeps the designer layout
        /// with neither radio checked.
        /// </summary>
        private void PinChangeForm_LoadStrings()
        {
            buttonOK.Text = StringResAccess.GetString("IDS_WC_SIMSTATUS_OK");
            buttonCancel.Text = StringResAccess.GetString("CancelString");
            this.Text = StringResAccess.GetString("PINChangeTitle");
            this.Enableradiobtn.Text = StringResAccess.GetString("EnableString");
            this.Disableradiobtn.Text = StringResAccess.GetString("DisableString");
            this.lblNewPin.Text = StringResAccess.GetString("NewPinString");
            this.lblPinVerify.Text = StringResAccess.GetString("VerifyPinString");
            switch (m_ChangeRequest)
            {
                // Enable is preselected and all three boxes are shown, so the current PIN, new PIN
                // and verify boxes are all required.
                case SimPrompt.PIN_REQUEST_MODE.SIM_Verify_PinChange:
                    Enableradiobtn.Checked = true;
                    this.Enableradiobtn.Visible = true;
                    this.Disableradiobtn.Visible = true;
                    this.lblPin.Visible = true;
                    this.lblNewPin.Visible = true;
                    this.lblPinVerify.Visible = true;
                    this.txtUnblockPin.Visible = true;
                    this.txtNewPin.Visible = true;
                    this.txtVerifyPin.Visible = true;
                    this.txtNewPin.Text = "";
                    this.txtVerifyPin.Text = "";
                    this.lblInfo.Text = StringResAccess.GetString("ChangePinInfoString");
                    this.lblPin.Text = StringResAccess.GetString("CurrentPinString");
                    this.lblRetry.Text = StringResAccess.GetString("SimRetryString");
                    // For example, this gives the retry text followed by ": 3" when SetRetries was
                    // not called.
                    this.lblRetry.Text = this.lblRetry.Text + ": " + m_Retries;

                    break;
                // Disable is preselected and every box is hidden. The boxes were already emptied
                // by Load, so no TextChanged fires and OK stays disabled from UpdateUI.
                case SimPrompt.PIN_REQUEST_MODE.SIM_Enable_Pin:
                    Disableradiobtn.Checked = true;
                    this.Enableradiobtn.Visible = true;
                    this.Disableradiobtn.Visible = true;
                    this.lblPin.Visible = false;
                    this.lblNewPin.Visible = false;
                    this.lblPinVerify.Visible = false;
                    this.txtUnblockPin.Visible = false;
                    this.txtNewPin.Visible = false;
                    this.txtVerifyPin.Visible = false;
                    this.txtUnblockPin.Text = "";
                    this.txtNewPin.Text = "";
                    this.txtVerifyPin.Text = "";
                    this.lblInfo.Text = StringResAccess.GetString("CreatePinInfoString");
                    this.lblPin.Text = StringResAccess.GetString("CurrentPinString");
                    this.lblRetry.Text = StringResAccess.GetString("SimRetryString");
                    this.lblRetry.Text = this.lblRetry.Text + ": " + m_Retries;
                    break;
                // The radios are hidden, but Enable is checked so buttonOK_Click takes the branch
                // that compares the new and verify boxes. The first box takes the unblocking code.
                case SimPrompt.PIN_REQUEST_MODE.SIM_Unblock:
                    Enableradiobtn.Checked = true;
                    this.Enableradiobtn.Visible = false;
                    this.Disableradiobtn.Visible = false;
                    this.lblPin.Visible = true;
                    this.lblNewPin.Visible = true;
                    this.lblPinVerify.Visible = true;
                    this.txtUnblockPin.Visible = true;
                    this.txtNewPin.Visible = true;
                    this.txtVerifyPin.Visible = true;
                    this.lblInfo.Text = StringResAccess.GetString("SimBlockedString");
                    this.lblPin.Text = StringResAccess.GetString("EnterUnblockingCodeString");
                    this.txtUnblockPin.Text = "";
                    this.txtNewPin.Text = "";
                    this.txtVerifyPin.Text = "";
                    this.lblRetry.Text = StringResAccess.GetString("SimRetryString");
                    this.lblRetry.Text = this.lblRetry.Text + ": " + m_Retries;
                    break;
            }
        }

		private void PinChangeForm_Resize()
		{
		}

		/// <summary>
		/// UpdateUI disables OK and focuses the first box before LoadStrings sets the texts and
		/// layout, so the dialog opens with OK off.
		/// </summary>
		private void PinChangeForm_Load(object sender, System.EventArgs e)
		{
            this.Text = StringResAccess.GetString("PINChangeTitle");
            this.txtNewPin.Text = "";
            this.txtUnblockPin.Text = "";
            this.txtVerifyPin.Text = "";
            UpdateUI();
            m_BorderPen = new Pen(System.Drawing.SystemColors.Window, 1);
            PinChangeForm_LoadStrings();
		}

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// This is also called with null arguments from the boxes' KeyPress handlers when Enter is
        /// pressed. If neither radio is checked it does nothing. The match between new and verify
        /// is tested only here, because TextChanged checks lengths alone.
        /// </summary>
        private void buttonOK_Click(object sender, System.EventArgs e)
        {
            if (this.Disableradiobtn.Checked)
            {
                Wantracelog.LogEntry("Disable PIN change");
                // Disable returns an empty new PIN, and the first box is returned as the current
                // PIN.
                m_NewPin = "";
                m_CurrentPin = txtUnblockPin.Text;
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            else if (this.Enableradiobtn.Checked)
            {
                // On a mismatch the form stays open. Clearing boxes that held text raises
                // TextChanged, which turns OK off until valid lengths are typed again.
                if (txtNewPin.Text != txtVerifyPin.Text)
                {
                    String message = StringResAccess.GetString("PinsDontMatchString");
                    String title = StringResAccess.GetString("AppTitleLong");
                    Wantracelog.LogEntry("new PINs do not match");
                    MessageBox.Show(message, title, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    this.txtNewPin.Text = "";
                    this.txtUnblockPin.Text = "";
                    this.txtVerifyPin.Text = "";
                }
                else
                {
                    // In enable mode the new and verify boxes are hidden and empty, so they match
                    // and m_NewPin ends up an empty string.
                    Wantracelog.LogEntry("PIN change enabled");
                    m_NewPin = txtNewPin.Text;
                    m_CurrentPin = txtUnblockPin.Text;

                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// It does not test Checked, so it runs both when this button is checked and when it is
        /// unchecked. Unblock mode has no case here, so there it only clears the boxes and sets the
        /// info text.
        /// </summary>
        private void Disableradiobtn_CheckedChanged(object sender, System.EventArgs e)
        {
            this.txtNewPin.Text = "";
            this.txtUnblockPin.Text = "";
            this.txtVerifyPin.Text = "";
            this.lblInfo.Text = StringResAccess.GetString("CreatePinInfoString");
            switch (m_ChangeRequest)
            {
                // Only the current PIN box remains visible.
                case (SimPrompt.PIN_REQUEST_MODE.SIM_Verify_PinChange):
                    this.lblPin.Visible = true;
                    this.lblNewPin.Visible = false;
                    this.lblPinVerify.Visible = false;
                    this.txtUnblockPin.Visible = true;
                    this.txtNewPin.Visible = false;
                    this.txtVerifyPin.Visible = false;
                    break;
                case (SimPrompt.PIN_REQUEST_MODE.SIM_Enable_Pin):
                    this.lblPin.Visible = false;
                    this.lblNewPin.Visible = false;
                    this.lblPinVerify.Visible = false;
                    this.txtUnblockPin.Visible = false;
                    this.txtNewPin.Visible = false;
                    this.txtVerifyPin.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Like the Disable handler, this also runs on uncheck. Unblock mode has no case, so there
        /// it only clears the boxes.
        /// </summary>
        private void Enableradiobtn_CheckedChanged(object sender, System.EventArgs e)
        {
            this.txtNewPin.Text = "";
            this.txtUnblockPin.Text = "";
            this.txtVerifyPin.Text = "";
            switch (m_ChangeRequest)
            {
                case (SimPrompt.PIN_REQUEST_MODE.SIM_Verify_PinChange):
                    this.lblPin.Visible = true;
                    this.lblNewPin.Visible = true;
                    this.lblPinVerify.Visible = true;
                    this.txtUnblockPin.Visible = true;
                    this.txtNewPin.Visible = true;
                    this.txtVerifyPin.Visible = true;
                    this.lblInfo.Text = StringResAccess.GetString("ChangePinInfoString");
                    break;
                // Only the first box is shown, which gives buttonOK_Click an empty new PIN.
                case (SimPrompt.PIN_REQUEST_MODE.SIM_Enable_Pin):
                    this.lblPin.Visible = true;
                    this.lblNewPin.Visible = false;
                    this.lblPinVerify.Visible = false;
                    this.txtUnblockPin.Visible = true;
                    this.txtNewPin.Visible = false;
                    this.txtVerifyPin.Visible = false;
                    this.lblInfo.Text = StringResAccess.GetString("CreatePinInfoString");
                    break;
            }

        }

        /// <summary>
        /// All three boxes share this handler, so a keystroke in any of them re-checks all three.
        /// With Disable checked, the first box only has to be non-empty. Otherwise each visible box
        /// must reach its minimum length and hidden boxes are ignored. For example, in change mode
        /// 1234 / 5678 / 567 keeps OK off until the fourth verify digit, and in unblock mode seven
        /// digits in the first box keep it off.
        /// </summary>
        private void txtUnblockPin_TextChanged(object sender, System.EventArgs e)
        {
            if (this.Disableradiobtn.Checked)
            {
                if (this.txtUnblockPin.Text.Length > 0)
                {
                    this.buttonOK.Enabled = true;
                }
                else
                {
                    this.buttonOK.Enabled = false;
                }
            }
            // The first box holds the 8-digit unblocking code only when unblocking; else the 4-to-8-digit PIN.
            else if (this.txtUnblockPin.Text.Length < ((m_ChangeRequest == SimPrompt.PIN_REQUEST_MODE.SIM_Unblock) ? 8 : 4) && this.txtUnblockPin.Visible ||
                this.txtNewPin.Text.Length < 4 && this.txtNewPin.Visible ||
                this.txtVerifyPin.Text.Length < 4 && this.txtVerifyPin.Visible)
            {
                this.buttonOK.Enabled = false;
            }
            else this.buttonOK.Enabled = true;
        }

        /// <summary>
        /// Enter invokes the OK handler only while OK is enabled, so the length rules cannot be
        /// skipped from the keyboard. Any character other than a digit or backspace is marked
        /// handled and never reaches the box, and MaxLength 8 caps the count.
        /// </summary>
        private void txtUnblockPin_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == (int)Keys.Enter)
            {
                if (this.buttonOK.Enabled)
                {
                    this.buttonOK_Click(null, null);
                }
            }
            else
            {
                bool filter = Char.IsDigit(e.KeyChar) || (Convert.ToInt32(e.KeyChar) == (int)Keys.Back);
                if (filter == false) e.Handled = true;
            }
        }

        /// <summary>
        /// Same Enter handling and digit filter as txtUnblockPin_KeyPress.
        /// </summary>
        private void txtNewPin_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == (int)Keys.Enter)
            {
                if (this.buttonOK.Enabled)
                {
                    this.buttonOK_Click(null, null);

                }
            }
            else
            {
                bool filter = Char.IsDigit(e.KeyChar) || (Convert.ToInt32(e.KeyChar) == (int)Keys.Back);
                if (filter == false) e.Handled = true;
            }
        }

        /// <summary>
        /// Same Enter handling and digit filter as txtUnblockPin_KeyPress.
        /// </summary>
        private void txtVerifyPin_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if (Convert.ToInt32(e.KeyChar) == (int)Keys.Enter)
            {
                if (this.buttonOK.Enabled)
                {
                    this.buttonOK_Click(null, null);
                }
            }
            else
            {
                bool filter = Char.IsDigit(e.KeyChar) || (Convert.ToInt32(e.KeyChar) == (int)Keys.Back);
                if (filter == false) e.Handled = true;
            }
        }

    }
}

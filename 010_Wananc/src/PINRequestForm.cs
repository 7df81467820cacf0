using System;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;
using DetectWanInterface;

namespace Wananc
{
    /// <summary>
    /// Asks for the SIM PIN at start-up (SimPrompt.PromptForPin). The same form is shown again
    /// after a wrong PIN, with the error and the retries left.
    /// </summary>
    public class PINRequestForm : Form
    {
        private ResourceManager m_rmImages;
        private Label lblInfo;
        private Label lblPin;
        private TextBox txtPin;
        private Label lblRetry;
        private PictureBox errIcon;
        private Label labelErrorMessage;
        private Button buttonOK;
        private Button buttonCancel;
        private int m_Retries = 3;
        private string m_Pin = "";
        private CurrentUIState m_uiState = CurrentUIState.UINONE;

        public PINRequestForm(ResourceManager rmImages)
        {
            InitializeComponent();
            errIcon.Image = SystemIcons.Error.ToBitmap();
            m_rmImages = rmImages;
        }

        public void SetRetries(int retries) { m_Retries = retries; }

        public string GetPin() { return m_Pin; }

        /// <summary>
        /// Stored here, shown the next time the dialog opens.
        /// </summary>
        public void SetUIState(CurrentUIState uiState)
        {
            m_uiState = uiState;
        }

        /// <summary>
        /// Opens the dialog with the strings, retries and state set since the last time.
        /// </summary>
        public new DialogResult ShowDialog()
        {
            UpdateUI();
            return base.ShowDialog();
        }

        private void UpdateUI()
        {
            this.Text = StringResAccess.GetString("AppTitleLong");
            lblInfo.Text = StringResAccess.GetString("SimLockedString");
            lblPin.Text = StringResAccess.GetString("CurrentPinString");
            lblRetry.Text = StringResAccess.GetString("SimRetryString") + ": " + m_Retries;
            buttonOK.Text = StringResAccess.GetString("IDS_WC_SIMSTATUS_OK");
            buttonCancel.Text = StringResAccess.GetString("CancelString");

            bool bError = (m_uiState == CurrentUIState.Error_InvalidPinMessage);
            errIcon.Visible = bError;
            labelErrorMessage.Visible = bError;
            labelErrorMessage.Text = StringResAccess.GetString("SimPinCodeNotValidString_Line1");

            txtPin.Enabled = (m_uiState != CurrentUIState.SimPinEntry_Darken);
            txtPin.Text = "";
            buttonOK.Enabled = false;
        }

        private void txtPin_TextChanged(object sender, EventArgs e)
        {
            // A SIM PIN has 4 to 8 digits.
            buttonOK.Enabled = (txtPin.Text.Length >= 4);
        }

        private void txtPin_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (!Char.IsDigit(e.KeyChar) && (Convert.ToInt32(e.KeyChar) != (int)Keys.Back))
            {
                e.Handled = true;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            m_Pin = txtPin.Text;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblInfo = new System.Windows.Forms.Label();
            this.lblPin = new System.Windows.Forms.Label();
            this.txtPin = new System.Windows.Forms.TextBox();
            this.lblRetry = new System.Windows.Forms.Label();
            this.errIcon = new System.Windows.Forms.PictureBox();
            this.labelErrorMessage = new System.Windows.Forms.Label();
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.errIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // lblInfo
            // 
            this.lblInfo.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfo.Location = new System.Drawing.Point(12, 9);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(360, 32);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "lblInfo";
            // 
            // lblPin
            // 
            this.lblPin.Location = new System.Drawing.Point(12, 50);
            this.lblPin.Name = "lblPin";
            this.lblPin.Size = new System.Drawing.Size(200, 20);
            this.lblPin.TabIndex = 1;
            this.lblPin.Text = "lblPin";
            // 
            // txtPin
            // 
            this.txtPin.Location = new System.Drawing.Point(225, 48);
            this.txtPin.MaxLength = 8;
            this.txtPin.Name = "txtPin";
            this.txtPin.PasswordChar = 'x';
            this.txtPin.Size = new System.Drawing.Size(140, 20);
            this.txtPin.TabIndex = 2;
            this.txtPin.TextChanged += new System.EventHandler(this.txtPin_TextChanged);
            this.txtPin.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtPin_KeyPress);
            // 
            // lblRetry
            // 
            this.lblRetry.Location = new System.Drawing.Point(12, 80);
            this.lblRetry.Name = "lblRetry";
            this.lblRetry.Size = new System.Drawing.Size(292, 20);
            this.lblRetry.TabIndex = 3;
            this.lblRetry.Text = "lblRetry";
            // 
            // errIcon
            // 
            this.errIcon.Location = new System.Drawing.Point(12, 106);
            this.errIcon.Name = "errIcon";
            this.errIcon.Size = new System.Drawing.Size(20, 20);
            this.errIcon.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.errIcon.TabIndex = 4;
            this.errIcon.TabStop = false;
            this.errIcon.Visible = false;
            // 
            // labelErrorMessage
            // 
            this.labelErrorMessage.AutoSize = true;
            this.labelErrorMessage.Location = new System.Drawing.Point(38, 109);
            this.labelErrorMessage.Name = "labelErrorMessage";
            this.labelErrorMessage.TabIndex = 5;
            this.labelErrorMessage.Text = "labelErrorMessage";
            this.labelErrorMessage.Visible = false;
            // 
            // buttonOK
            // 
            this.buttonOK.Enabled = false;
            this.buttonOK.Location = new System.Drawing.Point(216, 136);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 6;
            this.buttonOK.Text = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(297, 136);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 7;
            this.buttonCancel.Text = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // PINRequestForm
            // 
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(384, 171);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.labelErrorMessage);
            this.Controls.Add(this.errIcon);
            this.Controls.Add(this.lblRetry);
            this.Controls.Add(this.txtPin);
            this.Controls.Add(this.lblPin);
            this.Controls.Add(this.lblInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PINRequestForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "PINRequestForm";
            this.TopMost = true;
            ((System.ComponentModel.ISupportInitialize)(this.errIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

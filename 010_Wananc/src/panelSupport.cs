using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Security.Principal;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Resources;

using DetectWanInterface;



namespace Wananc
{
	/// <summary>
	/// Summary description for panelSupport.
	/// </summary>
	public class panelSupport : WanLitePanel
	{
	    private System.ComponentModel.IContainer components;
		/// <summary>
		/// These three pens are created in panelSupport_Load and used by panelSupport_Paint to draw
		/// the divider.
		/// </summary>
		private Pen m_BorderPen;
		private Pen m_GreenPen;
		private Pen m_PaleGreenPen;

		/// <summary>
		/// Placeholder shown only until panelSupport_LoadStrings replaces it with the version read
		/// from the registry.
		/// </summary>
		private string m_VersionString = "3.0.0.0";
		private PictureBox imageSP;
		private Label lblCopyright;
		private Label lblAppName;
		private RichTextBox lblEvritraPhone;
		private LinkLabel linkEvritraSupport;
		private RichTextBox lblEvritraSupport;
		private Label lblVersion;
		private WanLiteRichText lblVendorSupportRichText;
		private LinkLabel linkStatusDetails;
		private LinkLabel linkUpdateNwParam;
		private LinkLabel linkChangeSimSecurity;

		/// <summary>
		/// Written through the out parameter of every ReadSIMStatus call in
		/// linkChangeSimSecurity_LinkClicked.
		/// </summary>
		private int m_WanSimRetries = 0;		// how many retries we have left for unblocking SIM card
		/// <summary>
		/// Created once at load with the WAN interface, then reused for each SIM security request.
		/// </summary>
		private SimPrompt m_SimPrompt;
	    
	    
	    /// <summary>
	    /// Only stores references; the logo, pens, SIM prompt and strings are set up when the Load
	    /// event fires.
	    /// </summary>
	    public panelSupport(ResourceManager rmImages, SPxmlData spd, DetectWanIF WanInterface, MainForm mainFrm)
        {
            InitializeComponent();

            m_rmImages = rmImages;

            m_Wanspd = spd;                 // store SPdata pointer
            m_WanInterface = WanInterface;  // generic handle to store DLL reference
            m_MainForm = mainFrm;           // form we are on
        }

        /// <summary>
        /// Creates the pens before the first paint and the SIM prompt before any SIM link click can
        /// use it; an exception partway leaves the later steps undone and is only logged.
        /// </summary>
        private void panelSupport_Load(object sender, System.EventArgs e)
        {
            string LogTitle = "panelSupport_Load: ";
            Wantracelog.LogEntry(LogTitle + "Entered");

            try
            {
                // Load imaged
                if (null != m_Wanspd.LogoImageOnWhite)
                {
                    this.imageSP.Image = (System.Drawing.Image)m_rmImages.GetObject(m_Wanspd.LogoImageOnWhite);
                }

                // pens for borders
                m_BorderPen = new Pen(Color.Gray, 4);
                m_GreenPen = new Pen(Wananc_common.GetColor_Green(), 2);
                m_PaleGreenPen = new Pen(Wananc_common.GetColor_LightGreen(), 1);

                // this context will speed up UI latency for OTA
                m_SimPrompt = new SimPrompt(m_WanInterface);

                // make sure we didn't miss any strings
                panelSupport_LoadStrings();

                // Set last, so a failure in any earlier step keeps the designer background.
                this.BackColor = Wananc_common.GetBackgroundSolidColor();
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(LogTitle + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(LogTitle + "Exited");
        }

        public bool  panelSupport_LoadStrings()
        {
            string LogTitle = "panelSupport_LoadStrings: ";
            Wantracelog.LogEntry(LogTitle + "Entered");
            bool bRetval = false;

            try
            {
                // The carrier text holds literal two-character "\n" sequences, which are turned
                // into real line breaks, so "Call us\nToday" shows on two lines.
                lblEvritraSupport.Text = m_Wanspd.SupportEvritraText.Replace("\\n", Environment.NewLine);
                lblEvritraSupport.AccessibleName = lblEvritraSupport.Text;
                linkEvritraSupport.Text = m_Wanspd.SupportEvritraURL;
                lblEvritraPhone.Text = m_Wanspd.SupportEvritraPhoneNumber.Replace("\\n", Environment.NewLine);
                lblEvritraPhone.AccessibleName = lblEvritraPhone.Text;
                // The vendor text goes in as RTF, so it must be valid RTF or the setter throws and
                // the remaining labels keep their designer text.
                lblVendorSupportRichText.Rtf = m_Wanspd.SupportVendorRichText;
                lblVendorSupportRichText.AccessibleName = lblVendorSupportRichText.Text;

                // The registry version replaces the placeholder and is shown after the localized
                // "VersionString" label.
                m_VersionString = DetectWanInterface.RegistryAccess.REG_GetWanancVersion();
                lblVersion.Text = StringResAccess.GetString("VersionString") + " " + m_VersionString;
                lblAppName.Text = StringResAccess.GetString("AppNameLong");
                lblCopyright.Text = StringResAccess.GetString("CopyrightString");
                linkStatusDetails.Text = StringResAccess.GetString("StatusDetailsString");
                linkUpdateNwParam.Text = StringResAccess.GetString("UpdateNwParamString");
                linkChangeSimSecurity.Text = StringResAccess.GetString("ChangeSimSecurityString");
                bRetval = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(LogTitle + "***Exception: " + ex.Message);
            }
            Wantracelog.LogEntry(LogTitle + "Exited");
            return bRetval;
        }

        /// <summary>
        /// Draws a 2-pixel green line down the horizontal center, from y=10 to 20 pixels above the
        /// bottom, with 1-pixel pale green lines beside it. At the designer size of 778 by 478, the
        /// green line sits at x=389 from y=10 to y=458, and the pale lines at x=387 and x=390.
        /// </summary>
        private void panelSupport_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            Rectangle PanelSize = new Rectangle(0, 0, this.Size.Width, this.Size.Height);

            Point TopPoint = new Point(this.Width / 2, 10);
            Point BottomPoint = new Point(this.Width / 2, this.Height - 20);
            e.Graphics.DrawLine(m_GreenPen, TopPoint, BottomPoint);
            Point TopPointLeft = new Point(TopPoint.X - 2, TopPoint.Y);
            Point BottomPointLeft = new Point(BottomPoint.X - 2, BottomPoint.Y);
            e.Graphics.DrawLine(m_PaleGreenPen, TopPointLeft, BottomPointLeft);

            Point TopPointRight = new Point(TopPoint.X + 1, TopPoint.Y);
            Point BottomPointRight = new Point(BottomPoint.X + 1, BottomPoint.Y);
            e.Graphics.DrawLine(m_PaleGreenPen, TopPointRight, BottomPointRight);

        }

        /// <summary>
        /// Collects card properties, connection status and hardware ID from the WAN interface, in
        /// that order, and hands all three to the status dialog.
        /// </summary>
        private void linkStatusDetails_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            FormStatusDetails dlg = new FormStatusDetails(m_rmImages);
            DetectWanInterface.WC_CARD_INFO CardProps;
            m_WanInterface.DWIFWcGetWanProperties(out CardProps);

            DetectWanInterface.WC_CONNECTION_STATUS cs;
            m_WanInterface.DWIFWcGetConnectionStatus(out cs);

            DetectWanInterface.WanHardwareId hwID;
            m_WanInterface.DWIFWcGetHwID(out hwID);

            dlg.DisplayStatusDialog(CardProps, cs, hwID);
        }

        private void linkUpdateNwParam_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            DialogResult drResult = DialogResult.OK;

            // Nothing runs unless the user answers Yes; the caption is the app name that
            // panelSupport_LoadStrings put into lblAppName.
            drResult = MessageBox.Show(StringResAccess.GetString("OTA_confirm"), lblAppName.Text.ToString(), MessageBoxButtons.YesNo);

            if (drResult == DialogResult.Yes)
            {
                // Change the cursor to startup
                Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

                Wantracelog.LogEntry("linkUpdateNwParam_LinkClicked Entered");

                // Runs on the UI thread and blocks it, which is why the wait cursor is set before
                // the call and reset right after.
                DetectWanInterface.WanReturnCode result = m_WanInterface.DWIFWcUpdateNetworkParams();

                Wantracelog.LogEntry("linkUpdateNwParam_LinkClicked Exited");

                // Change the cursor back to default
                Cursor.Current = System.Windows.Forms.Cursors.Default;

                // Any return code other than WC_SUCCESS is reported with the same generic error
                // message.
                if (result == DetectWanInterface.WanReturnCode.WC_SUCCESS)
                {
                    MessageBox.Show(StringResAccess.GetString("OTA_success"), lblAppName.Text.ToString(), MessageBoxButtons.OK);
                }
                else
                {
                    MessageBox.Show(StringResAccess.GetString("OTA_error"), lblAppName.Text.ToString(), MessageBoxButtons.OK);
                }
            }
        }

        private void linkChangeSimSecurity_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Wantracelog.LogEntry("linkChangeSimSecurity_LinkClicked Entered");

            // Reads the SIM state and PIN setting once, up front; both choose the PIN dialog mode
            // below.
            DetectWanInterface.SimStatus simStatus = Wananc_common.ReadSIMStatus(m_WanInterface, out m_WanSimRetries); ;
            int pinEnabled = Wananc_common.IsSIMPinEnabled(m_WanInterface);
            Wantracelog.LogEntry("linkChangeSimSecurity_LinkClicked simstatus="+pinEnabled);

            try
            {
                DialogResult dlgRet;

                // always check to see if PIN is blocked, even if state is stale.
                if (simStatus == DetectWanInterface.SimStatus.WC_SIM_ERROR_SIM_BLOCKED)
                {
                    // A blocked SIM goes straight to unblocking, and its result is not checked
                    // again here.
                    dlgRet = m_SimPrompt.EnterNewPin(SimPrompt.PIN_REQUEST_MODE.SIM_Unblock, m_rmImages);
                }
                else
                {
                    // With the PIN enabled, the user verifies and changes it; otherwise the dialog
                    // turns the PIN on.
                    if (pinEnabled == (int)Wananc_common.SIM_PIN_STATUS.SIM_PIN_ENABLED)
                    {
                        Wantracelog.LogEntry("DEBUG: Changing SIM Security with PIN *ENABLED*");
                        dlgRet = m_SimPrompt.EnterNewPin(SimPrompt.PIN_REQUEST_MODE.SIM_Verify_PinChange, m_rmImages);
                    }
                    else
                    {
                        Wantracelog.LogEntry("DEBUG: Changing SIM Security with PIN *DISABLED*");
                        dlgRet = m_SimPrompt.EnterNewPin(SimPrompt.PIN_REQUEST_MODE.SIM_Enable_Pin, m_rmImages);
                    }

                    // If we are here, then the user entered the PIN and the card is no longer locked.  However, we don't
                    // get called back from the WC003 APIs; therefore, the status is wrong.  We need to manually make a call
                    // and read the SIM status.
                    if (dlgRet == DialogResult.OK)
                    {
                        simStatus = Wananc_common.ReadSIMStatus(m_WanInterface, out m_WanSimRetries);

                        // If the dialog's attempts left the SIM blocked, the user is sent straight
                        // into the unblock prompt.
                        if (simStatus == DetectWanInterface.SimStatus.WC_SIM_ERROR_SIM_BLOCKED)
                        {
                            dlgRet = m_SimPrompt.EnterNewPin(SimPrompt.PIN_REQUEST_MODE.SIM_Unblock, m_rmImages);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("linkChangeSimSecurity_LinkClicked ***Exception***" + ex.Message);
            }

            Wantracelog.LogEntry("linkChangeSimSecurity_LinkClicked Exited");
        }

        /// <summary>
        /// Opens the support URL that panelSupport_LoadStrings placed in this link's text.
        /// </summary>
        private void linkEvritraSupport_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Wantracelog.LogEntry("linkEvritraSupport_LinkClicked Entered");
            try
            {
                // open the URL
                Wananc_common.LaunchWebSite(linkEvritraSupport.Text);
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("linkEvritraSupport_LinkClicked ***Exception***" + ex.Message);
            }

            Wantracelog.LogEntry("linkEvritraSupport_LinkClicked Exited");
        }

        /// <summary>
        /// Fires for links the rich text box detects in the vendor support text; the link's own
        /// text is used as the address.
        /// </summary>
        private void lblVendorSupportRichText_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
        {
            // Launch the web site.
            Wantracelog.LogEntry("lblVendorSupportRichText_LinkClicked Entered, Link clicked = " + e.LinkText);
            Wananc_common.LaunchWebSite(e.LinkText);
            Wantracelog.LogEntry("lblVendorSupportRichText_LinkClicked Exited");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.imageSP = new System.Windows.Forms.PictureBox();
            this.lblCopyright = new System.Windows.Forms.Label();
            this.lblAppName = new System.Windows.Forms.Label();
            this.lblEvritraPhone = new System.Windows.Forms.RichTextBox();
            this.linkEvritraSupport = new System.Windows.Forms.LinkLabel();
            this.lblEvritraSupport = new System.Windows.Forms.RichTextBox();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblVendorSupportRichText = new WanLiteRichText();
            this.linkStatusDetails = new System.Windows.Forms.LinkLabel();
            this.linkUpdateNwParam = new System.Windows.Forms.LinkLabel();
            this.linkChangeSimSecurity = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.imageSP)).BeginInit();
            this.SuspendLayout();
            // 
            // imageSP
            // 
            this.imageSP.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.imageSP.Location = new System.Drawing.Point(3, 383);
            this.imageSP.Name = "imageSP";
            this.imageSP.Size = new System.Drawing.Size(150, 75);
            this.imageSP.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.imageSP.TabIndex = 36;
            this.imageSP.TabStop = false;
            // 
            // lblCopyright
            // 
            this.lblCopyright.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblCopyright.AutoSize = true;
            this.lblCopyright.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblCopyright.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblCopyright.Location = new System.Drawing.Point(416, 444);
            this.lblCopyright.Name = "lblCopyright";
            this.lblCopyright.Size = new System.Drawing.Size(71, 13);
            this.lblCopyright.TabIndex = 35;
            this.lblCopyright.Text = "lblCopyright";
            // 
            // lblAppName
            // 
            this.lblAppName.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblAppName.AutoSize = true;
            this.lblAppName.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAppName.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblAppName.Location = new System.Drawing.Point(416, 414);
            this.lblAppName.Name = "lblAppName";
            this.lblAppName.Size = new System.Drawing.Size(70, 13);
            this.lblAppName.TabIndex = 34;
            this.lblAppName.Text = "lblAppName";
            // 
            // lblEvritraPhone
            // 
            this.lblEvritraPhone.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblEvritraPhone.BackColor = System.Drawing.SystemColors.Window;
            this.lblEvritraPhone.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblEvritraPhone.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEvritraPhone.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblEvritraPhone.Location = new System.Drawing.Point(418, 196);
            this.lblEvritraPhone.Name = "lblEvritraPhone";
            this.lblEvritraPhone.ReadOnly = true;
            this.lblEvritraPhone.Size = new System.Drawing.Size(330, 67);
            this.lblEvritraPhone.TabIndex = 3;
            this.lblEvritraPhone.Text = "lblEvritraPhone";
            // 
            // linkEvritraSupport
            // 
            this.linkEvritraSupport.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.linkEvritraSupport.AutoSize = true;
            this.linkEvritraSupport.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.linkEvritraSupport.Location = new System.Drawing.Point(418, 176);
            this.linkEvritraSupport.Name = "linkEvritraSupport";
            this.linkEvritraSupport.Size = new System.Drawing.Size(107, 15);
            this.linkEvritraSupport.TabIndex = 2;
            this.linkEvritraSupport.TabStop = true;
            this.linkEvritraSupport.Text = "linkEvritraSupport";
            this.linkEvritraSupport.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkEvritraSupport_LinkClicked);
            // 
            // lblEvritraSupport
            // 
            this.lblEvritraSupport.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblEvritraSupport.BackColor = System.Drawing.SystemColors.Window;
            this.lblEvritraSupport.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblEvritraSupport.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblEvritraSupport.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblEvritraSupport.Location = new System.Drawing.Point(418, 100);
            this.lblEvritraSupport.Name = "lblEvritraSupport";
            this.lblEvritraSupport.ReadOnly = true;
            this.lblEvritraSupport.Size = new System.Drawing.Size(330, 70);
            this.lblEvritraSupport.TabIndex = 1;
            this.lblEvritraSupport.Text = "lblEvritraSupport";
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblVersion.AutoSize = true;
            this.lblVersion.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblVersion.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblVersion.Location = new System.Drawing.Point(416, 430);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(59, 13);
            this.lblVersion.TabIndex = 29;
            this.lblVersion.Text = "lblVersion";
            // 
            // lblVendorSupportRichText
            // 
            this.lblVendorSupportRichText.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblVendorSupportRichText.BackColor = System.Drawing.SystemColors.Window;
            this.lblVendorSupportRichText.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblVendorSupportRichText.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblVendorSupportRichText.Location = new System.Drawing.Point(3, 18);
            this.lblVendorSupportRichText.Name = "lblVendorSupportRichText";
            this.lblVendorSupportRichText.ReadOnly = true;
            this.lblVendorSupportRichText.Size = new System.Drawing.Size(378, 344);
            this.lblVendorSupportRichText.TabIndex = 0;
            this.lblVendorSupportRichText.Text = "";
            this.lblVendorSupportRichText.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.lblVendorSupportRichText_LinkClicked);
            // 
            // linkStatusDetails, linkUpdateNwParam, linkChangeSimSecurity
            // 
            LinkLabel[] tasks = { this.linkStatusDetails, this.linkUpdateNwParam, this.linkChangeSimSecurity };
            string[] taskNames = { "linkStatusDetails", "linkUpdateNwParam", "linkChangeSimSecurity" };
            for (int i = 0; i < tasks.Length; i++)
            {
                tasks[i].Anchor = System.Windows.Forms.AnchorStyles.Top;
                tasks[i].AutoSize = true;
                tasks[i].Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
                tasks[i].Location = new System.Drawing.Point(418, 290 + (i * 24));
                tasks[i].Name = taskNames[i];
                tasks[i].TabIndex = 4 + i;
                tasks[i].TabStop = true;
                tasks[i].Text = taskNames[i];
                this.Controls.Add(tasks[i]);
            }
            this.linkStatusDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkStatusDetails_LinkClicked);
            this.linkUpdateNwParam.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkUpdateNwParam_LinkClicked);
            this.linkChangeSimSecurity.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkChangeSimSecurity_LinkClicked);
            // 
            // panelSupport
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblVendorSupportRichText);
            this.Controls.Add(this.imageSP);
            this.Controls.Add(this.lblCopyright);
            this.Controls.Add(this.lblAppName);
            this.Controls.Add(this.lblEvritraPhone);
            this.Controls.Add(this.linkEvritraSupport);
            this.Controls.Add(this.lblEvritraSupport);
            this.Controls.Add(this.lblVersion);
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "panelSupport";
            this.Size = new System.Drawing.Size(778, 478);
            this.Load += new System.EventHandler(this.panelSupport_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.panelSupport_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.imageSP)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}

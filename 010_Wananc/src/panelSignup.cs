/*
 * Shows the carrier sign-up page: a welcome message, a terms link, a carrier logo, a status line
 * and a sign-up button. The constructor only stores the carrier data, the parent tab, the WAN
 * interface and the image resources. The Load handler then fills the fixed strings and draws the
 * carrier data with the button disabled. Later, UpdateCarrierInfo swaps in new carrier data and
 * redraws, enabling the button once initialization is reported complete, and
 * panelSignup_AddErrorMessage turns the panel's connection result and SIM state into a status
 * message. Clicking sign-up asks the parent tab for its "ACTIVATE" panel, and clicked links open
 * as web sites.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Resources;

using DetectWanInterface;

namespace Wananc
{
	/// <summary>
	/// Summary description for panelSignup.
	/// </summary>
    public class panelSignup : WanLitePanel
	{
		private System.ComponentModel.IContainer components;
	    /// <summary>
	    /// Read-only rich text box used as the welcome label, so carrier text can carry RTF
	    /// formatting and clickable links.
	    /// </summary>
	    private WanLiteRichText lblWelcome;
        private VistaButtonTest.VistaButton btnSignup;
        private PictureBox spLogo;
        private LinkLabel linkSpInfo;
        private Label lblMoreInfo;
        private Label lblSystemStatus;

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

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblWelcome = new Wananc.WanLiteRichText();
            this.btnSignup = new VistaButtonTest.VistaButton();
            this.spLogo = new System.Windows.Forms.PictureBox();
            this.linkSpInfo = new System.Windows.Forms.LinkLabel();
            this.lblMoreInfo = new System.Windows.Forms.Label();
            this.lblSystemStatus = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.spLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblWelcome
            // 
            this.lblWelcome.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblWelcome.BackColor = System.Drawing.SystemColors.Window;
            this.lblWelcome.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblWelcome.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblWelcome.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblWelcome.Location = new System.Drawing.Point(21, 3);
            this.lblWelcome.Name = "lblWelcome";
            this.lblWelcome.ReadOnly = true;
            this.lblWelcome.Size = new System.Drawing.Size(591, 254);
            this.lblWelcome.TabIndex = 1;
            this.lblWelcome.Text = "";
            this.lblWelcome.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.lblWelcome_LinkClicked);
            // 
            // btnSignup
            // 
            this.btnSignup.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnSignup.BackColor = System.Drawing.Color.Transparent;
            this.btnSignup.ButtonEnabled = true;
            this.btnSignup.ButtonText = "btnSignup";
            this.btnSignup.CornerRadius = 3;
            this.btnSignup.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnSignup.Location = new System.Drawing.Point(495, 303);
            this.btnSignup.Margin = new System.Windows.Forms.Padding(12);
            this.btnSignup.Name = "btnSignup";
            this.btnSignup.Size = new System.Drawing.Size(110, 32);
            this.btnSignup.TabIndex = 17;
            this.btnSignup.Click += new System.EventHandler(this.btnSignup_Click);
            // 
            // spLogo
            // 
            this.spLogo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.spLogo.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.spLogo.Location = new System.Drawing.Point(21, 263);
            this.spLogo.Name = "spLogo";
            this.spLogo.Size = new System.Drawing.Size(150, 75);
            this.spLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.spLogo.TabIndex = 18;
            this.spLogo.TabStop = false;
            // 
            // linkSpInfo
            // 
            this.linkSpInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.linkSpInfo.AutoSize = true;
            this.linkSpInfo.Location = new System.Drawing.Point(314, 264);
            this.linkSpInfo.Name = "linkSpInfo";
            this.linkSpInfo.Size = new System.Drawing.Size(54, 13);
            this.linkSpInfo.TabIndex = 19;
            this.linkSpInfo.TabStop = true;
            this.linkSpInfo.Text = "linkSpInfo";
            this.linkSpInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSpInfo_LinkClicked);
            // 
            // lblMoreInfo
            // 
            this.lblMoreInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblMoreInfo.Location = new System.Drawing.Point(178, 262);
            this.lblMoreInfo.Name = "lblMoreInfo";
            this.lblMoreInfo.Size = new System.Drawing.Size(128, 19);
            this.lblMoreInfo.TabIndex = 20;
            this.lblMoreInfo.Text = "lblMoreInfo";
            this.lblMoreInfo.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblSystemStatus
            // 
            this.lblSystemStatus.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblSystemStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblSystemStatus.Location = new System.Drawing.Point(176, 285);
            this.lblSystemStatus.Name = "lblSystemStatus";
            this.lblSystemStatus.Size = new System.Drawing.Size(316, 55);
            this.lblSystemStatus.TabIndex = 21;
            this.lblSystemStatus.Text = "lblSystemStatus";
            this.lblSystemStatus.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // panelSignup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.lblSystemStatus);
            this.Controls.Add(this.lblMoreInfo);
            this.Controls.Add(this.linkSpInfo);
            this.Controls.Add(this.spLogo);
            this.Controls.Add(this.btnSignup);
            this.Controls.Add(this.lblWelcome);
            this.Name = "panelSignup";
            this.Size = new System.Drawing.Size(630, 352);
            this.Load += new System.EventHandler(this.panelSignup_Load);
            ((System.ComponentModel.ISupportInitialize)(this.spLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion


        //////////////////////////////////////////////////////////////////////////////////////////

        /// CONSTRUCTOR
        /// Default constructor
        public panelSignup(SPxmlData spd, WanLiteTabPage ParentTab, DetectWanInterface.DetectWanIF WanInterface, System.Resources.ResourceManager rmImages)
        {
            // Controls must exist before anything touches them, but the carrier data is drawn only
            // later, when the Load event fires on first display.
            InitializeComponent();

            // These references are read later by panelSignup_Load, DisplayCarrierData and
            // btnSignup_Click, not inside the constructor.
            m_Wanspd = spd; // store SPdata pointer
            m_ParentTab = ParentTab;  // store pointer to our parent tab
            m_WanInterface = WanInterface; // generic handle to store DLL reference
            m_rmImages = rmImages;
        }

        /// <summary>
        /// The Load handler writes IDS_INITIALIZING into the same label, so text set here before
        /// the panel first loads is replaced.
        /// </summary>
        public void SetInitText(string sText)
        {
            this.lblSystemStatus.Text = sText;

        }
        
        /// <summary>
        /// Caches the new carrier data, carrier ID and GSM state, then redraws; bInitCompleted is
        /// passed on as the sign-up button's enabled state.
        /// </summary>
        public void UpdateCarrierInfo(SPxmlData spd, DetectWanInterface.CARRIER_ID carrierID,
												int gsmState, bool bInitCompleted)
        {
            string LogTitle = "panelSignup.UpdateCarrierInfo: ";
            Wantracelog.LogEntry(LogTitle + "Entered, CarrierID(passed in) = " + Wananc_common.ToString(carrierID) + 
                                            " GSM = " + gsmState + " Init completed = " + Wananc_common.ToString(bInitCompleted));

            m_Wanspd = spd;
            m_WanCarrierID = carrierID;
            m_WanIsGSM = gsmState;

            // Redraws with the spd just stored, so the welcome text and logo always match the
            // latest data passed in.
            DisplayCarrierData(bInitCompleted);

            Wantracelog.LogEntry(LogTitle + "Exited");
        }

		
		/// <summary>
		/// This method is called every time we have a confirmed status of going online (ready).
		/// </summary>
        private void DisplayCarrierData(bool bInitCompleted)
        {
            string sWelcome = "";
            string LogTitle = "DisplayCarrierData: ";
            Wantracelog.LogEntry(LogTitle + "Entered");
            try
            {
                // Fill this page if INIT is complete.  This will not happen until signup invoked.
                btnSignup.ButtonEnabled = bInitCompleted;
               
                // we might not need to update the TandC stuff more than once, but we will for now, since we don't know how things
                // will progress.

                lblMoreInfo.Text = m_Wanspd.WelcomeTandCLinkText;
                // The link label's own text is the URL, because linkSpInfo_LinkClicked opens
                // whatever text the label shows.
                linkSpInfo.Text = m_Wanspd.WelcomeTandCLinkTarget;

                // WelcomeText1 decides between carrier text and the generic fallback; a null value
                // throws here and lands in the catch, which shows the fallback.
                sWelcome = m_Wanspd.WelcomeText1;

                // Any first part shorter than two characters, for example "" or "A", counts as no
                // carrier text and the resource fallback is shown instead.
                if (sWelcome.Length < 2)
                {
                    Wantracelog.LogEntry("   Using Default strings for signup page (UnknownCarrierMessageString)");

                    // Prepend a couple blank lines to offset the text in the label
                    sWelcome = System.Environment.NewLine + System.Environment.NewLine;
                    // The two leading line breaks push the fallback message down inside the
                    // welcome box.
                    sWelcome += StringResAccess.GetString("UnknownCarrierMessageString");

                    // Write this error message to the label
                    lblWelcome.Text = sWelcome;
                    lblWelcome.AccessibleDescription = lblWelcome.Text;
                    
                }
                else
                {
                    // The three welcome parts are joined with a blank line between each, so "A",
                    // "B", "C" becomes A, blank line, B, blank line, C.
                    Wantracelog.LogEntry("Using text from XML file");

                    sWelcome = sWelcome + System.Environment.NewLine + System.Environment.NewLine;
                    sWelcome += m_Wanspd.WelcomeText2;

                    sWelcome = sWelcome + System.Environment.NewLine + System.Environment.NewLine;
                    sWelcome += m_Wanspd.WelcomeText3;

                    Wantracelog.LogEntry("Using text from XML file:" + System.Environment.NewLine + sWelcome);
                    // Assigned as RTF, so the joined carrier text must be valid RTF; if the setter
                    // throws, the catch block shows the plain fallback instead.
                    lblWelcome.Rtf = sWelcome;
                    lblWelcome.AccessibleName = lblWelcome.Text;
                }

                // No logo name leaves the picture box as it was; a name that resolves to a
                // non-image resource fails the cast and lands in the catch.
                if (null != m_Wanspd.LogoImageOnWhite)
                {
                    this.spLogo.Image = (System.Drawing.Image)m_rmImages.GetObject(m_Wanspd.LogoImageOnWhite);
                }
            }
            catch (Exception ex)
		    {
			  // By now the sign-up button's enabled state and the link texts may already be
			  // updated; only the welcome text is reset to the fallback.
			  Wantracelog.LogEntry(LogTitle + "***Exception: " + ex.Message);
              sWelcome = System.Environment.NewLine + System.Environment.NewLine + StringResAccess.GetString("UnknownCarrierMessageString");
              lblWelcome.Text = sWelcome;
            }
              
            Wantracelog.LogEntry(LogTitle + "Exited");
        }

        /// <summary>
        /// Returns true only when all the string assignments finish; panelSignup_Load treats false
        /// as a failure and skips drawing carrier data.
        /// </summary>
        public bool panelSignup_LoadStrings()
        {
            string LogTitle = "panelSignup_LoadStrings: ";
            Wantracelog.LogEntry(LogTitle + "Entered");
            bool bRetval = false;

            try
            {
                // The status line starts as the initializing message until SetInitText or
                // panelSignup_AddErrorMessage replaces it.
                this.lblSystemStatus.Text = StringResAccess.GetString("IDS_INITIALIZING");
                this.btnSignup.ButtonText = StringResAccess.GetString("SignupString");
                btnSignup.AccessibleDescription = btnSignup.ButtonText;
                btnSignup.AccessibleName = btnSignup.ButtonText;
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
        /// Builds the status message from the panel's m_WanReadyResult and m_WanSimState, writes it
        /// to the status label and returns it; an empty string means neither switch found an error.
        /// </summary>
        public string panelSignup_AddErrorMessage()
        {
            string LogTitle = "panelSignup_AddErrorMessage: ";
            Wantracelog.LogEntry(LogTitle + "Entered");
            string sMsg = "";

            try
            {
                // Every non-success result also turns the status text red; WC_SUCCESS leaves the
                // label and its color untouched.
                switch (m_WanReadyResult)
                {
                    case DetectWanInterface.WanReturnCode.WC_CONNECTION_FAILED_SIM_ERROR:
                        // Display the SIM error
                        sMsg = StringResAccess.GetString("BroadbandStatusString3");
                        this.lblSystemStatus.Text = sMsg;
                        this.lblSystemStatus.ForeColor = System.Drawing.Color.Red;

                        break;

                    case DetectWanInterface.WanReturnCode.WC_CONNECTION_FAILED_SIM_LOCKED:
                        // Display the SIM lock message
                        sMsg = StringResAccess.GetString("SimLockedString");
                        this.lblSystemStatus.Text = sMsg;
                        this.lblSystemStatus.ForeColor = System.Drawing.Color.Red;

                        break;

                    case DetectWanInterface.WanReturnCode.WC_CONNECTION_FAILED_SIM_BLOCKED:
                        // Display the SIM block message
                        sMsg = StringResAccess.GetString("SimBlockedString");
                        this.lblSystemStatus.Text = sMsg;
                        this.lblSystemStatus.ForeColor = System.Drawing.Color.Red;

                        break;

                    case DetectWanInterface.WanReturnCode.WC_SUCCESS:
                        // There is no SIM error.
                        break;
                        
                    default:
                        // Display a general failure, since the connection failed.
                        sMsg = StringResAccess.GetString("WC_Failed_MsgString");
                        this.lblSystemStatus.Text = sMsg;
                        this.lblSystemStatus.ForeColor = System.Drawing.Color.Red;
                        break;
                }

                // Runs after the first switch, so a matching SIM state replaces the result message
                // while keeping any red color it set. For example, SIM_LOCKED with
                // WC_SIM_ERROR_SIM_FAULT shows and returns SimErrorString_Line1 in red.
                switch (m_WanSimState)
                {
                    case DetectWanInterface.SimStatus.WC_SIM_NOT_IMPLEMENTED:
                        // display "SIM card is not inserted or is faulty"
                        sMsg = StringResAccess.GetString("SimNotPresentString_Line1");
                        this.lblSystemStatus.Text = sMsg;
                        break;

                    case DetectWanInterface.SimStatus.WC_SIM_NOT_CHECKED:
                        // display "SIM card is not inserted or is faulty"
                        sMsg = StringResAccess.GetString("SimNotPresentString_Line1");
                        this.lblSystemStatus.Text = sMsg;
                        break;

                    case DetectWanInterface.SimStatus.WC_SIM_CHECKED_PASSWORD_NEEDED:
                        // display "SIM card is faulty"
                        sMsg = StringResAccess.GetString("SimErrorString_Line1");
                        this.lblSystemStatus.Text = sMsg;
                        break;

                    case DetectWanInterface.SimStatus.WC_SIM_LOCKED_FOR_OP:
                        // display "SIM card is faulty"
                        sMsg = StringResAccess.GetString("SimErrorString_Line1");
                        this.lblSystemStatus.Text = sMsg;
                        break;

                    case DetectWanInterface.SimStatus.WC_SIM_ERROR_SIM_LOCKED:
                        // display the SIM locked message
                        sMsg = StringResAccess.GetString("SimLockedString");
                        this.lblSystemStatus.Text = sMsg;
                        break;

                    case DetectWanInterface.SimStatus.WC_SIM_ERROR_SIM_BLOCKED:
                        // display the SIM blocked message
                        sMsg = StringResAccess.GetString("SimBlockedString");
                        this.lblSystemStatus.Text = sMsg;
                        break;

                    case DetectWanInterface.SimStatus.WC_SIM_ERROR_SIM_FAULT:
                        // display "SIM card is faulty"
                        sMsg = StringResAccess.GetString("SimErrorString_Line1");
                        this.lblSystemStatus.Text = sMsg;
                        break;

                    case DetectWanInterface.SimStatus.WC_SIM_ERROR_HOME_ROAMING_ISSUE:
                        // display "Roaming restricted (PIN unblocking not required)"
                        sMsg = StringResAccess.GetString("IDS_WC_SIMSTATUS_NetworkReject");
                        this.lblSystemStatus.Text = sMsg;
                        break;

                    // Unlisted SIM states keep whatever the first switch produced.
                    default:
                        // No error.
                        break;
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(LogTitle + "***Exception: " + ex.Message);
            }
            Wantracelog.LogEntry(LogTitle + "Exited");
            // On an exception, the message gathered so far is returned.
            return sMsg;
        }


        //
        // Events
        //

        private void panelSignup_Load(object sender, System.EventArgs e)
        {
            string LogTitle = "panelSignup_Load: ";
            Wantracelog.LogEntry(LogTitle + "Entered");

            try
            {
                // A string-loading failure is turned into an exception, so the carrier data is not
                // drawn and only the log records it.
                if (!panelSignup_LoadStrings())
                {
                    throw (new Exception("Unable to load strings for panelSignup"));
                }

                // False keeps the sign-up button disabled until UpdateCarrierInfo reports that
                // initialization completed.
                DisplayCarrierData(false);
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(LogTitle + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(LogTitle + "Exited");
        }

        /// <summary>
        /// Passes the key "ACTIVATE" to the parent tab given in the constructor, which switches
        /// panels directly.
        /// </summary>
        private void btnSignup_Click(object sender, System.EventArgs e)
        {
            // swtich to tab directly using parent tab pointer.
            // called with a message received as input to tab
            m_ParentTab.ShowPanel("ACTIVATE");
        }

        /// <summary>
        /// The clicked label's text is used as the address, which DisplayCarrierData set from
        /// WelcomeTandCLinkTarget.
        /// </summary>
        private void linkSpInfo_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            string link = ((LinkLabel)sender).Text;
            Wananc_common.LaunchWebSite(link);
        }


        /// <summary>
        /// Fires for links the rich text box detects in the welcome text; the link's own text is
        /// used as the address.
        /// </summary>
        private void lblWelcome_LinkClicked(object sender, System.Windows.Forms.LinkClickedEventArgs e)
        {
            // Launch the web site.
            Wantracelog.LogEntry("lblWelcome_LinkClicked Entered, Link clicked = " + e.LinkText);
            Wananc_common.LaunchWebSite(e.LinkText);
            Wantracelog.LogEntry("lblWelcome_LinkClicked Exited");
        }

    } // End of type panelSignup
}

/*
 * Drives a WinForms panel that shows the state of a wireless WAN card and lets the user connect,
 * disconnect and edit connection settings. The Load handler fills the labels and the fixed
 * property rows, then starts a one-second timer. Each tick reads the card through m_WanInterface,
 * caches the connection state, coverage, roaming, signal and byte counts in fields, and calls
 * panelConnect_UpdateWanStatus through a delegate to redraw the status, button and list. The
 * button and link handlers start a connect or disconnect by changing m_WanNWConnectState and
 * m_bUserConnecting, and the next tick reconciles that with what the card reports. Public methods
 * let the owner mark setup as beginning, failed or completed, swap carrier data, and stop or start
 * the polling.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;

using DetectWanInterface;

namespace Wananc
{
    /// <summary>
    /// All panel state lives in instance fields that the timer tick writes and the refresh methods
    /// read. The Forms timer raises Tick on the UI thread, so the tick, the refresh and the click
    /// handlers all run on that thread.
    /// </summary>
    public class panelConnect : WanLitePanel
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label lblMoreInfo;
        private System.Windows.Forms.LinkLabel linkSpInfo;
        private System.Windows.Forms.PictureBox spLogo;
        private VistaButtonTest.VistaButton btnConDiscon;
        private System.Windows.Forms.ListView listWanInfo;
        private SignalStrengthIndicator signalStrength;
        private System.Windows.Forms.Label lblAccount;
        private System.Windows.Forms.Label lblConnectedStatus;
        private System.Windows.Forms.Label lblActivatedStatus;
        private System.Windows.Forms.LinkLabel linkModifyProperties;
        private System.Windows.Forms.LinkLabel linkStatusDetails;
        private System.Windows.Forms.LinkLabel linkSignup;
        private System.Windows.Forms.Timer m_UpdateTimer;
        const int WAN_PROP_COL = 1;
        /// <summary>
        /// Subitem index of the value cell in each list row. Index 0 is the item text, which sits
        /// under a zero-width first column, and index 1 holds the row's label.
        /// </summary>
        const int WAN_DATA_COL = 2;

        const int WAN_MAX_CONNECT_RETRIES = 3;
        /// <summary>
        /// Seconds during which an accepted connect request still counts as in progress while the
        /// card reports idle. A request made at time t still counts on a tick at t+59 s and stops
        /// counting once more than 60 s have passed.
        /// </summary>
        const int WAN_CONNECT_TIMEOUT = 60;
        private bool m_bFailedToConnect = false;

        private DetectWanInterface.PreferencesRegistryAccess m_PrefRegAcces;
        private DetectWanInterface.WC_CoverageMode m_coverageMode;
        private DetectWanInterface.WC_RoamingState m_roamingMode;
        /// <summary>
        /// Replaced with sSignalInfo on each successful status read. Only the disconnected view
        /// passes its nSignalPerc to the signal indicator.
        /// </summary>
        private DetectWanInterface.WC_SIGNAL_INFO m_wcSignalInfo = new DetectWanInterface.WC_SIGNAL_INFO();
        /// <summary>
        /// Device state cast from nDeviceState on each successful status read. A radio-off value
        /// makes panelConnect_UpdateWanStatus show the error and skip the whole state display.
        /// </summary>
        private DetectWanInterface.WanReturnCode m_deviceState;
        /// <summary>
        /// Roaming choice read from the registry on load and changed by the CDMA properties dialog.
        /// It is copied into every connect request.
        /// </summary>
        private DetectWanInterface.WC_RoamingState m_UserDesiredRoamingState;
        /// <summary>
        /// Reused for every connect. panelConnect_BeginConnect sets roaming plus only the fields of
        /// the current radio type; the other type's fields are not touched there.
        /// </summary>
        private DetectWanInterface.WC_CONNECTION_SETTING m_connectionSettings;
        /// <summary>
        /// Set by the button click just before a connect starts. panelConnect_UpdateConnectionTime
        /// measures the shown duration from it.
        /// </summary>
        private DateTime m_StartTime;
        /// <summary>
        /// Set only when the card accepts a connect request; the tick compares it against
        /// WAN_CONNECT_TIMEOUT.
        /// </summary>
        private DateTime m_BeginMakingConnectionTime;
        /// <summary>
        /// Last elapsed time computed for the list, exposed through ConnectTime. It changes only
        /// while the connected view is being drawn.
        /// </summary>
        private TimeSpan m_connectTime;
        /// <summary>
        /// The panel's view of the connection. panelConnect_IsWanConnected writes it on each tick,
        /// and the begin-connect and begin-disconnect methods also set it directly so the UI reacts
        /// before the card reports. The button click, WanConnected and the refresh switch all
        /// decide from it.
        /// </summary>
        private DetectWanInterface.WC_ConnectionState m_WanNWConnectState;
        /// <summary>
        /// Last status block from the card. The byte counts and network name shown in the list are
        /// read from it directly. The cached device, coverage, roaming and signal fields are copied
        /// from it only when the read returns success.
        /// </summary>
        private DetectWanInterface.WC_CONNECTION_STATUS m_wcConnStatus;
        /// <summary>
        /// Bound to panelConnect_UpdateWanStatus in the constructor; the tick invokes it as its
        /// last step.
        /// </summary>
        private System.Windows.Forms.MethodInvoker m_UpdateTimerMi;

        /// <summary>
        /// True while the main form is hidden behind a tray icon after a connect. It keeps the hide
        /// from repeating on every connected tick and tells the idle branch to bring the form back.
        /// </summary>
        bool m_bMinimizedToTray = false;
        /// <summary>
        /// Whether the connect-time and data rows are in the list.
        /// panelConnect_ShowConnectListItems acts only when the requested value differs from it.
        /// </summary>
        bool m_ConnectedItemVisible = false;
        /// <summary>
        /// Set when the card accepts a button connect and cleared by the tick. While it is set, the
        /// idle branch of the refresh leaves the display as it is.
        /// </summary>
        bool m_bUserConnecting = false;
        /// <summary>
        /// Set on the first radio-off refresh. Nothing in this class clears it, so the radio-off
        /// message box appears at most once per panel.
        /// </summary>
        bool m_bErrorDisplayed = false;
        /// <summary>
        /// Arms PostConnectAction. It is true at construction and on each connect attempt, and it
        /// is cleared after the first CONNECTED refresh has run the check.
        /// </summary>
        bool m_bPostFlag = true;
        /// <summary>
        /// Starting count for the poll loop in PostConnectAction. Because the loop tests with a
        /// post-decrement, a value of 2 allows up to three polls.
        /// </summary>
        const int TRANSIENT_WAIT_STATES = 2;
        /// <summary>
        /// Set on every refresh after system setup completes and cleared on every refresh before
        /// it. The button's enabled state follows it in the idle and not-ready views.
        /// </summary>
        private bool m_bAllowUserToConnect = true;

        /// <summary>
        /// Status and button texts filled from string resources by panelConnect_LoadStrings; they
        /// stay empty if that load fails.
        /// </summary>
        private string m_strActivated = "";
        private string m_strNotActivated = "";
        private string m_strConnecting = "";
        private string m_strConnected = "";
        private string m_strDisconnecting = "";
        private string m_strDisconnected = "";
        private string m_strConnectedLocal = "";
        private string m_strDisconnect = "";
        private string m_strConnect = "";

        /// <summary>
        /// GSM connection settings. On load they come from the registry, with provider defaults
        /// filling empty values. The GSM properties dialog edits them, and
        /// panelConnect_BeginConnect uses them only when m_gsmUseCustomConnectionSettings is true.
        /// </summary>
        private bool m_gsmUseCustomConnectionSettings;
        private string m_gsmAPN;
        private string m_gsmUserName;
        private string m_gsmPassword;
        private string m_gsmDNS1;
        private int m_gsmAuthentication;

        public panelConnect(SPxmlData spd, WanLiteTabPage ParentTab, DetectWanInterface.DetectWanIF WanInterface,
                            System.Resources.ResourceManager rmImages, MainForm mainForm)
        {
            // Builds the controls before anything else, since the stored-field setup below and
            // every later method use them.
            InitializeComponent();

            // The arguments are stored before the panel can load. panelConnect_Load and the
            // refresh read m_Wanspd, m_rmImages, m_WanInterface and m_MainForm.
            m_Wanspd = spd;
            m_ParentTab = ParentTab;
            m_WanInterface = WanInterface;
            m_rmImages = rmImages;
            m_MainForm = mainForm;

            // Lets the tick reach the refresh through a delegate.
            m_UpdateTimerMi = new System.Windows.Forms.MethodInvoker(panelConnect_UpdateWanStatus);
            // Source of the minimize-to-tray preference, which is read on each CONNECTED refresh.
            m_PrefRegAcces = new DetectWanInterface.PreferencesRegistryAccess();
        }

        /// <summary>
        /// Disposes the components container, which owns the update timer, before the base class
        /// disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and places the controls and wires the link, button, timer and Load handlers. It
        /// sets the update timer to 1000 ms. The timer is created stopped and runs only once
        /// panelConnect_StartTimer is called.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.m_UpdateTimer = new System.Windows.Forms.Timer(this.components);
            this.lblMoreInfo = new System.Windows.Forms.Label();
            this.linkSpInfo = new System.Windows.Forms.LinkLabel();
            this.spLogo = new System.Windows.Forms.PictureBox();
            this.btnConDiscon = new VistaButtonTest.VistaButton();
            this.listWanInfo = new System.Windows.Forms.ListView();
            this.signalStrength = new Wananc.SignalStrengthIndicator();
            this.lblAccount = new System.Windows.Forms.Label();
            this.lblConnectedStatus = new System.Windows.Forms.Label();
            this.lblActivatedStatus = new System.Windows.Forms.Label();
            this.linkModifyProperties = new System.Windows.Forms.LinkLabel();
            this.linkStatusDetails = new System.Windows.Forms.LinkLabel();
            this.linkSignup = new System.Windows.Forms.LinkLabel();
            ((System.ComponentModel.ISupportInitialize)(this.spLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // lblMoreInfo
            // 
            this.lblMoreInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblMoreInfo.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblMoreInfo.Location = new System.Drawing.Point(10, 156);
            this.lblMoreInfo.Name = "lblMoreInfo";
            this.lblMoreInfo.Size = new System.Drawing.Size(199, 33);
            this.lblMoreInfo.TabIndex = 23;
            this.lblMoreInfo.Text = "lblMoreInfo";
            this.lblMoreInfo.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // linkSpInfo
            // 
            this.linkSpInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.linkSpInfo.Location = new System.Drawing.Point(10, 190);
            this.linkSpInfo.Name = "linkSpInfo";
            this.linkSpInfo.Size = new System.Drawing.Size(204, 34);
            this.linkSpInfo.TabIndex = 0;
            this.linkSpInfo.TabStop = true;
            this.linkSpInfo.Text = "linkSpInfo";
            this.linkSpInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSpInfo_LinkClicked);
            // 
            // spLogo
            // 
            this.spLogo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.spLogo.Location = new System.Drawing.Point(6, 230);
            this.spLogo.Name = "spLogo";
            this.spLogo.Size = new System.Drawing.Size(150, 75);
            this.spLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.spLogo.TabIndex = 21;
            this.spLogo.TabStop = false;
            // 
            // btnConDiscon
            // 
            this.btnConDiscon.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnConDiscon.BackColor = System.Drawing.Color.Transparent;
            this.btnConDiscon.ButtonEnabled = true;
            this.btnConDiscon.ButtonText = "btnConDiscon";
            this.btnConDiscon.CornerRadius = 3;
            this.btnConDiscon.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnConDiscon.Location = new System.Drawing.Point(480, 273);
            this.btnConDiscon.Margin = new System.Windows.Forms.Padding(12);
            this.btnConDiscon.Name = "btnConDiscon";
            this.btnConDiscon.Size = new System.Drawing.Size(110, 29);
            this.btnConDiscon.TabIndex = 4;
            this.btnConDiscon.Click += new System.EventHandler(this.btnConDiscon_Click);
            // 
            // listWanInfo
            // 
            this.listWanInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.listWanInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listWanInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listWanInfo.Location = new System.Drawing.Point(220, 131);
            this.listWanInfo.Name = "listWanInfo";
            this.listWanInfo.Size = new System.Drawing.Size(369, 132);
            this.listWanInfo.TabIndex = 27;
            this.listWanInfo.UseCompatibleStateImageBehavior = false;
            this.listWanInfo.View = System.Windows.Forms.View.Details;
            // 
            // signalStrength
            // 
            this.signalStrength.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.signalStrength.BackColor = System.Drawing.Color.Transparent;
            this.signalStrength.Connected = false;
            this.signalStrength.Location = new System.Drawing.Point(221, 21);
            this.signalStrength.Name = "signalStrength";
            this.signalStrength.PercentSignalStrength = 0;
            this.signalStrength.Size = new System.Drawing.Size(200, 83);
            this.signalStrength.TabIndex = 28;
            // 
            // lblAccount
            // 
            this.lblAccount.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblAccount.AutoSize = true;
            this.lblAccount.BackColor = System.Drawing.SystemColors.Window;
            this.lblAccount.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblAccount.Location = new System.Drawing.Point(221, 111);
            this.lblAccount.Name = "lblAccount";
            this.lblAccount.Size = new System.Drawing.Size(94, 13);
            this.lblAccount.TabIndex = 30;
            this.lblAccount.Text = "lblActivationStatus";
            // 
            // lblConnectedStatus
            // 
            this.lblConnectedStatus.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblConnectedStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 11.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblConnectedStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblConnectedStatus.Location = new System.Drawing.Point(432, 29);
            this.lblConnectedStatus.Name = "lblConnectedStatus";
            this.lblConnectedStatus.Size = new System.Drawing.Size(162, 59);
            this.lblConnectedStatus.TabIndex = 33;
            this.lblConnectedStatus.Text = "lblConnectedStatus";
            this.lblConnectedStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblActivatedStatus
            // 
            this.lblActivatedStatus.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblActivatedStatus.AutoSize = true;
            this.lblActivatedStatus.BackColor = System.Drawing.SystemColors.Window;
            this.lblActivatedStatus.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lblActivatedStatus.Location = new System.Drawing.Point(436, 111);
            this.lblActivatedStatus.Name = "lblActivatedStatus";
            this.lblActivatedStatus.Size = new System.Drawing.Size(92, 13);
            this.lblActivatedStatus.TabIndex = 32;
            this.lblActivatedStatus.Text = "lblActivatedStatus";
            // 
            // linkModifyProperties
            // 
            this.linkModifyProperties.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.linkModifyProperties.AutoSize = true;
            this.linkModifyProperties.Location = new System.Drawing.Point(221, 288);
            this.linkModifyProperties.Name = "linkModifyProperties";
            this.linkModifyProperties.Size = new System.Drawing.Size(101, 13);
            this.linkModifyProperties.TabIndex = 2;
            this.linkModifyProperties.TabStop = true;
            this.linkModifyProperties.Text = "linkModifyProperties";
            this.linkModifyProperties.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkModifyProperties_LinkClicked);
            // 
            // linkStatusDetails
            // 
            this.linkStatusDetails.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.linkStatusDetails.AutoSize = true;
            this.linkStatusDetails.Location = new System.Drawing.Point(221, 267);
            this.linkStatusDetails.Name = "linkStatusDetails";
            this.linkStatusDetails.Size = new System.Drawing.Size(85, 13);
            this.linkStatusDetails.TabIndex = 1;
            this.linkStatusDetails.TabStop = true;
            this.linkStatusDetails.Text = "linkStatusDetails";
            this.linkStatusDetails.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkStatusDetails_LinkClicked);
            // 
            // linkSignup
            // 
            this.linkSignup.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.linkSignup.AutoSize = true;
            this.linkSignup.Location = new System.Drawing.Point(536, 111);
            this.linkSignup.Name = "linkSignup";
            this.linkSignup.Size = new System.Drawing.Size(56, 13);
            this.linkSignup.TabIndex = 3;
            this.linkSignup.TabStop = true;
            this.linkSignup.Text = "linkSignup";
            this.linkSignup.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSignup_LinkClicked);
            // 
            // m_UpdateTimer
            // 
            this.m_UpdateTimer.Interval = 1000;
            this.m_UpdateTimer.Tick += new System.EventHandler(this.m_UpdateTimer_Tick);
            // 
            // panelConnect
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.linkSignup);
            this.Controls.Add(this.linkStatusDetails);
            this.Controls.Add(this.linkModifyProperties);
            this.Controls.Add(this.lblConnectedStatus);
            this.Controls.Add(this.lblActivatedStatus);
            this.Controls.Add(this.lblAccount);
            this.Controls.Add(this.signalStrength);
            this.Controls.Add(this.listWanInfo);
            this.Controls.Add(this.btnConDiscon);
            this.Controls.Add(this.lblMoreInfo);
            this.Controls.Add(this.linkSpInfo);
            this.Controls.Add(this.spLogo);
            this.Name = "panelConnect";
            this.Size = new System.Drawing.Size(600, 310);
            this.Load += new System.EventHandler(this.panelConnect_Load);
            ((System.ComponentModel.ISupportInitialize)(this.spLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Returns the duration last computed by panelConnect_UpdateConnectionTime, not a live
        /// value. It stays zero until a connected refresh has run.
        /// </summary>
        public TimeSpan ConnectTime
        {
            get { return m_connectTime; }
        }

        /// <summary>
        /// Counts DORMANT as connected alongside CONNECTED. CONNECTED_LIMITED, CONNECTING,
        /// DISCONNECTING and IDLE all report false.
        /// </summary>
        public bool WanConnected
        {
            get
            {
                bool bConnected = false;
                if ((m_WanNWConnectState == DetectWanInterface.WC_ConnectionState.WC_CONNECTED) ||
                    (m_WanNWConnectState == DetectWanInterface.WC_ConnectionState.WC_DORMANT))
                {
                    bConnected = true;
                }
                return bConnected;
            }
        }

        /// <summary>
        /// Also written by the refresh when it hides or restores the main form, so the owner sees
        /// the panel's current tray state.
        /// </summary>
        public bool MinimizedToTray
        {
            get { return m_bMinimizedToTray; }
            set { m_bMinimizedToTray = value; }
        }

        //##############################################################
        // Update the carrier info parameters
        //##############################################################
        public void UpdateCarrierInfo(SPxmlData spd, DetectWanInterface.CARRIER_ID carrierID,
                                        DetectWanInterface.WC_ActivationState ActivationState)
        {
            // Swaps in new carrier data without reloading the panel. The logo and link text are
            // redrawn here. The carrier ID is kept for PostConnectAction, and the activation state
            // is what panelConnect_LoadStrings reads to choose the activated label.
            string strMsg = "panelConnect.UpdateCarrierInfo: ";

            Wantracelog.LogEntry(strMsg + "Entered");

            try
            {
                m_Wanspd = spd;
                m_WanCarrierID = carrierID;
                m_WanActivationState = ActivationState;

                // A null logo key leaves the current image in place.
                if (m_Wanspd.LogoImageOnWhite != null)
                {
                    spLogo.Image = (Image)m_rmImages.GetObject(m_Wanspd.LogoImageOnWhite);
                }

                lblMoreInfo.Text = m_Wanspd.ConnectText1;
                // A literal backslash-n in the provider text is turned into a real line break.
                linkSpInfo.Text = m_Wanspd.ConnectDownloadLinkText.Replace(@"\n", System.Environment.NewLine);
                // An empty link text hides the link. Otherwise the target is stored in Tag, where
                // linkSpInfo_LinkClicked reads it.
                if (m_Wanspd.ConnectDownloadLinkText.Length < 1)
                {
                    linkSpInfo.Visible = false;
                }
                else
                {
                    linkSpInfo.Tag = m_Wanspd.ConnectDownloadLinkTarget;
                }

            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }
           
        }

        //##############################################################
        // Initialize the Connect tab before we start enabling APIs
        //##############################################################
        public void panelConnect_InitializeBeginning()
        {
            // Puts the panel in a waiting state before the card is set up. It shows the
            // initializing text, treats the connection as idle, disables the button and all three
            // links, resets the four fixed rows to dashes and drops the connected-only rows.
            string strMsg = "panelConnect_InitializeBeginning: ";

            Wantracelog.LogEntry(strMsg + "Entered");

            int ListViewIndex = 0;

            try
            {
                lblConnectedStatus.Text = StringResAccess.GetString("IDS_INITIALIZING");
                m_WanNWConnectState = DetectWanInterface.WC_ConnectionState.WC_IDLE;
                btnConDiscon.ButtonEnabled = false;
                linkSignup.Enabled = false;
                linkStatusDetails.Enabled = false;
                linkModifyProperties.Enabled = false;

                // Each fixed row is found by its Tag. If the list has not been filled yet, the
                // lookup fails and that row is skipped.
                if (Wananc_common.ItemInListView("NetworkName", listWanInfo, out ListViewIndex))
                {
                    listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = "--";
                }

                if (Wananc_common.ItemInListView("ServiceProvider", listWanInfo, out ListViewIndex))
                {
                    listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = "--";
                }

                if (Wananc_common.ItemInListView("Coverage", listWanInfo, out ListViewIndex))
                {
                    listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = "--";
                }

                if (Wananc_common.ItemInListView("Roaming", listWanInfo, out ListViewIndex))
                {
                    listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = "--";
                }

                panelConnect_ShowConnectListItems(false);

                // Invalidate followed by Update repaints at once rather than on the next
                // message-loop pass, so the waiting state shows even if the caller blocks right
                // after.
                this.Invalidate();
                this.Update();
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
        }

        //##############################################################
        // Initialization of the Connect tab failed
        //##############################################################
        public void panelConnect_InitializeFailed(string sMessage)
        {
            // Shows the caller's message as the status and disables the button and links. The
            // timer is not stopped, so a later refresh can replace this text.
            string strMsg = "panelConnect_InitializeFailed: ";

            Wantracelog.LogEntry(strMsg + "Entered");

            try
            {
                lblConnectedStatus.Text = sMessage;

                btnConDiscon.ButtonEnabled = false;
                linkSignup.Enabled = false;
                linkStatusDetails.Enabled = false;
                linkModifyProperties.Enabled = false;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");

        }

        //##############################################################
        // Initialize the Connect tab
        //##############################################################
        public void panelConnect_InitializeCompleted()
        {
            // Enables the three links again and starts polling. The button is left for the next
            // refresh to enable according to the connection state.
            string strMsg = "panelConnect_InitializeCompleted: ";

            Wantracelog.LogEntry(strMsg + "Entered");

            try
            {
                //enable controls
                linkSignup.Enabled = true;
                linkStatusDetails.Enabled = true;
                linkModifyProperties.Enabled = true;

                panelConnect_StartTimer();
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
        }

        /// <summary>
        /// Start and stop the one-second poll. The connect and disconnect methods stop it before
        /// their card calls and start it again afterwards.
        /// </summary>
        public void panelConnect_StartTimer()
        {
            m_UpdateTimer.Start();
        }

        public void panelConnect_KillTimer()
        {
            m_UpdateTimer.Stop();
        }

        //##############################################################
        // Timer: read the card's state, then refresh the tab with it
        //##############################################################
        private void m_UpdateTimer_Tick(object sender, EventArgs e)
        {
            // The connection state is read first, so m_WanNWConnectState is current for both the
            // in-progress check below and the refresh.
            panelConnect_IsWanConnected();

            // The cached device, coverage, roaming and signal values change only on success; after
            // a failed read the last values are shown again.
            if (m_WanInterface.DWIFWcGetConnectionStatus(out m_wcConnStatus) == DetectWanInterface.WCRETURN_CODE.WCRC_SUCCESS)
            {
                m_deviceState = (DetectWanInterface.WanReturnCode)m_wcConnStatus.nDeviceState;
                m_coverageMode = m_wcConnStatus.nCoverageMode;
                m_roamingMode = m_wcConnStatus.nRoamingMode;
                m_wcSignalInfo = m_wcConnStatus.sSignalInfo;
            }

            // A connect from the button is over once the card has taken it up, or when it has not
            // within WAN_CONNECT_TIMEOUT seconds.
            if (m_bUserConnecting && ((m_WanNWConnectState != DetectWanInterface.WC_ConnectionState.WC_IDLE) ||
                ((System.DateTime.Now - m_BeginMakingConnectionTime).TotalSeconds > WAN_CONNECT_TIMEOUT)))
            {
                // Clearing the flag lets the idle branch redraw on this same tick. For example, a
                // card still idle 61 s after the request is shown as disconnected by the refresh
                // that follows.
                m_bUserConnecting = false;
            }

            // The refresh runs on every tick, even when both reads above failed.
            m_UpdateTimerMi();
        }

        //##############################################################
        // is the Wan Service connected?
        //##############################################################
        private void panelConnect_IsWanConnected()
        {
            // Maps the card's connect state into m_WanNWConnectState. For CONNECTED or DORMANT,
            // the value stored comes from Wananc_common.IsIPConnected and can differ from the raw
            // reading. Transitional states are copied as they are, and every other reading becomes
            // IDLE. If the state read itself fails, the field keeps its previous value, including
            // a CONNECTING or DISCONNECTING set by the begin methods.
            string strMsg = "panelConnect_IsWanConnected: ";

            Wantracelog.LogEntry(strMsg + "Entered");

            try
            {
                DetectWanInterface.WC_ConnectionState connectionState;

                if (Wananc_common.WanConnectState(m_WanInterface, out connectionState) == DetectWanInterface.WCRETURN_CODE.WCRC_SUCCESS)
                {
                    Wantracelog.LogEntry("  tabConnect: Call to [DWIFWcGetConnectState], m_AuthConnectState= " +
                                                                           Wananc_common.ToString(connectionState));
                    if ((connectionState == DetectWanInterface.WC_ConnectionState.WC_CONNECTED) ||
                        (connectionState == DetectWanInterface.WC_ConnectionState.WC_DORMANT))
                    {
                        string ip_addr = "";
                        string ip_gateway = "";

                        // determine if connected
                        m_WanNWConnectState = Wananc_common.IsIPConnected(m_WanInterface, out ip_addr, out ip_gateway);

                        Wantracelog.LogEntry(
                            "wananc_common.IsIPConnected Exited, returned: " + Wananc_common.ToString(m_WanNWConnectState) +
                            "ip address=" + ip_addr + "gwy address=" + ip_gateway);
                    }
                    else if ((connectionState == DetectWanInterface.WC_ConnectionState.WC_CONNECTING) ||
                        (connectionState == DetectWanInterface.WC_ConnectionState.WC_DISCONNECTING))
                    {
                        // in the middle of making a [dis]connection...
                        m_WanNWConnectState = connectionState;
                    }
                    else
                    {
                        // An IDLE value here is what lets the next button click start a connect.
                        m_WanNWConnectState = DetectWanInterface.WC_ConnectionState.WC_IDLE;
                    }
                }

            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
        }

        /// <summary>
        /// Runs the carrier-specific check after a CONNECTED reading. Only the
        /// CARRIER_DALRADEX_WIRELESS case does any work. It returns false only when it has started a
        /// disconnect; an exception is logged and counts as success.
        /// </summary>
        private bool PostConnectAction()
        {
            string strMsg = "PostConnectAction: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bConnSucceeded = true;
            int iSignupDalradex = 0;
            int iConnectionType = 0;
            bool bRoaming = false;

            try
            {
                DetectWanInterface.CARRIER_ID currentCarrierId = m_WanCarrierID;
                switch (currentCarrierId)
                {
                    //For dalradex CDMA devices we need to check if connectivity actually succeeded.
                    case DetectWanInterface.CARRIER_ID.CARRIER_DALRADEX_WIRELESS:
                        {

                            
                            // The signup type is read once. Only a value other than 2 leads on to
                            // the connection check below.
                            Wananc_common.SP_GetSignupType(m_WanInterface,out iSignupDalradex);
                            
                            if (2 != iSignupDalradex)
                            {
                                Wantracelog.LogEntry("panelConnect checking signup service for dalradex = " + iSignupDalradex.ToString());
                                // Trace of the loop: wStateCheckRetry starts at 2 and the test
                                // sees 2, 1 and then 0, so the status is polled at most three
                                // times. A poll returning type 2 waits 100 ms before the next one,
                                // and any other type ends the loop at once.
                                int wStateCheckRetry = TRANSIENT_WAIT_STATES;

                                do
                                {
                                    Wantracelog.LogEntry("panelConnect checking signup service for dalradex = " + iSignupDalradex.ToString() + "retry=" + wStateCheckRetry.ToString());
                                    // Each poll passes 20000 and gets back the connection type
                                    // that decides the loop and the outcome.
                                    Wananc_common.SP_DetectPostConnectStatus(m_WanInterface, 20000, out iConnectionType, out bRoaming);
                                    Wantracelog.LogEntry("panelConnect dalradex- connection type= " + iConnectionType.ToString());
                                    
                                    if (2 == iConnectionType)//Wait
                                    {
                                        System.Threading.Thread.Sleep(100); //Sleep for 100 ms
                                    }
                                    if(2 != iConnectionType)
                                    {
                                        break;
                                    }
                                    
                                } while (wStateCheckRetry-- > 0);

                                // Only a final type of 1 counts as failure. A type still at 2
                                // after three polls, or any other value, leaves the connection in
                                // place. The disconnect starts before the modal message box, so
                                // the card is already disconnecting while the notice is up.
                                if (1 == iConnectionType)
                                {
                                    bConnSucceeded = false;
                                    panelConnect_BeginDisconnect();
                                    string caption = StringResAccess.GetString("AppTitleLong");
                                    string message = StringResAccess.GetString("NotSignedUpString").Replace(@"\n", System.Environment.NewLine);
                                    MessageBox.Show(message, caption, MessageBoxButtons.OK);
                                }
                            }
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bConnSucceeded;
        }

        //##############################################################
        // Refresh our tab with current status
        //##############################################################
        private void panelConnect_UpdateWanStatus()
        {
            // Draws the cached state. Before system setup completes, it always shows disconnected
            // and blocks connecting. After setup, a radio-off device gets a one-time error and
            // skips the state display, and otherwise the display follows m_WanNWConnectState. The
            // tray icon text is refreshed on every pass after setup.
            string strMsg = "panelConnect_UpdateWanStatus: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bMinimizeToSystemTray = false;
            bool bConnSucceeded = true;

            try
            {
                Wantracelog.LogEntry(strMsg + "::m_WanNWConnectState = " + m_WanNWConnectState.ToString() + ", m_bUserConnecting.ToString = " + m_bUserConnecting.ToString());

                if (true == m_MainForm.SysInitializationCompleted)
                {
                    m_bAllowUserToConnect = true;
                    // check for error condition, only display once
                    if (m_deviceState == DetectWanInterface.WanReturnCode.WWAN_DEVICE_STATUS_RADIO_OFF)
                    {
                        if (false == m_bErrorDisplayed)
                        {
                            m_bErrorDisplayed = true;
                            // The radio-off code is also stored in m_WanReadyResult.
                            m_WanReadyResult = m_deviceState;

                            // The status label gets the radio-off text and the button and links
                            // are disabled before the message box blocks.
                            panelConnect_InitializeFailed(StringResAccess.GetString("IDS_RADIO_OFF"));
                            string message = StringResAccess.GetString("HardwareSwitchOffString");

                            MessageBox.Show(message, StringResAccess.GetString("AppTitleLong"), MessageBoxButtons.OK);
                        }
                        // Clearing bConnSucceeded skips the state switch. While the radio stays
                        // off, later ticks leave the radio-off text and disabled controls as they
                        // are.
                        bConnSucceeded = false;
                    }

                    //Update the connection parameters in the system tray icon
                    m_MainForm.MainForm_UpdateSystemTrayIconText();

                    if (true == bConnSucceeded)
                    {
                        if (m_bFailedToConnect)
                        {
                            m_bFailedToConnect = false;
                            string caption = StringResAccess.GetString("AppTitleLong");
                            string message = StringResAccess.GetString("NotSignedUpString").Replace(@"\n", System.Environment.NewLine);
                            MessageBox.Show(message, caption, MessageBoxButtons.OK);
                        }

                        switch (m_WanNWConnectState)
                        {
                            case DetectWanInterface.WC_ConnectionState.WC_CONNECTED:
                                // PostConnectAction runs once per connect attempt. m_bPostFlag is
                                // cleared whatever the check returns, so a later CONNECTED refresh
                                // goes straight to the connected view.
                                if (m_bPostFlag == true)
                                {
                                    bConnSucceeded = PostConnectAction();
                                    m_bPostFlag = false;
                                }
                                // When the check has started a disconnect, the disconnecting
                                // display set by panelConnect_BeginDisconnect stays for this tick.
                                if (false == bConnSucceeded)
                                    break;
                                // Connected view: green status, the button switched to disconnect,
                                // connected-only rows shown, and the property and signup links
                                // disabled while the connection is up.
                                lblConnectedStatus.Text = m_strConnected;
                                lblConnectedStatus.ForeColor = Wananc_common.GetColor_Green();
                                btnConDiscon.ButtonEnabled = true;
                                btnConDiscon.ButtonText = m_strDisconnect;
                                panelConnect_DisplayConnectionInfo(true);
                                linkModifyProperties.Enabled = false;
                                linkSignup.Enabled = false;
                                // if desired, hide UI when connected.
                                bMinimizeToSystemTray = m_PrefRegAcces.AfterConnectMinToSysTrayInsteadOfTaskbar;

                                // The preference is read on each CONNECTED refresh, but the form
                                // is hidden only once per connection, because m_bMinimizedToTray
                                // stays set until the idle branch restores the form.
                                if ((bMinimizeToSystemTray == true) && (m_bMinimizedToTray == false))
                                {
                                    m_bMinimizedToTray = true;
                                    //Show System tray Icon
                                    m_MainForm.MainForm_UpdateSystemTrayIcon(enumSYSTEM_TRAY_ICON_OPTIONS.CREATE_ICON);
                                    m_MainForm.Hide();

                                }
                                break;

                            // A limited connection gets the same controls as a full one, but it
                            // shows the local-only text, skips PostConnectAction and never hides
                            // the form to the tray.
                            case DetectWanInterface.WC_ConnectionState.WC_CONNECTED_LIMITED:
                                lblConnectedStatus.Text = m_strConnectedLocal;
                                lblConnectedStatus.ForeColor = Wananc_common.GetColor_Green();
                                btnConDiscon.ButtonEnabled = true;
                                btnConDiscon.ButtonText = m_strDisconnect;
                                panelConnect_DisplayConnectionInfo(true);
                                linkModifyProperties.Enabled = false;
                                linkSignup.Enabled = false;
                                break;

                            // Nothing is redrawn here, so the connecting or disconnecting text set
                            // by the begin methods stays up until the card reports another state.
                            case DetectWanInterface.WC_ConnectionState.WC_CONNECTING:
                            case DetectWanInterface.WC_ConnectionState.WC_DISCONNECTING:
                                // in the middle of making a [dis]connection, leave the display as it is
                                break;

                            // IDLE and any state without its own case above land here.
                            case DetectWanInterface.WC_ConnectionState.WC_IDLE:
                            default:
                                // only change display for external connect or disconnect, not during button initiated
                                if (m_bUserConnecting == false)
                                {
                                    // Disconnected view: red status, connect text on the button,
                                    // the fixed rows with coverage, roaming and signal percentage,
                                    // and the property and signup links enabled again.
                                    lblConnectedStatus.Text = m_strDisconnected;
                                    lblConnectedStatus.ForeColor = Wananc_common.GetColor_Red();
                                    // The button follows m_bAllowUserToConnect rather than being
                                    // forced on. The not-initialized branch below clears it, and
                                    // it is set again once initialization completes.
                                    btnConDiscon.ButtonEnabled = m_bAllowUserToConnect;
                                    btnConDiscon.ButtonText = m_strConnect;
                                    panelConnect_DisplayConnectionInfo(false);
                                    linkModifyProperties.Enabled = true;
                                    linkSignup.Enabled = true;

                                    // A form hidden to the tray after a connect comes back when
                                    // the connection drops, and its tray icon is removed.
                                    if (m_bMinimizedToTray == true)
                                    {
                                        //Remove System tray icon
                                        m_MainForm.MainForm_UpdateSystemTrayIcon(enumSYSTEM_TRAY_ICON_OPTIONS.REMOVE_ICON);
                                        m_MainForm.Show();
                                        // restore back to taskbar if minimized
                                        m_bMinimizedToTray = false;
                                    }
                                }
                                break;
                        }
                    }
                }
                else
                {
                    // Until system initialization completes, the panel always shows disconnected
                    // and blocks connecting. m_bAllowUserToConnect stays cleared until a refresh
                    // after initialization completes.
                    m_bAllowUserToConnect = false;
                    // Not-ready view: the status reads disconnected, the button is disabled with
                    // the connect text, and the list shows only the fixed rows.
                    lblConnectedStatus.Text = m_strDisconnected;
                    btnConDiscon.ButtonEnabled = m_bAllowUserToConnect;
                    btnConDiscon.ButtonText = StringResAccess.GetString("ConnectString");
                    panelConnect_DisplayConnectionInfo(false);
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
        }

        //##############################################################
        // update display info depending on connection state
        //##############################################################
        private bool panelConnect_DisplayConnectionInfo(bool bConnected)
        {
            // Fills the list for either view and returns true unless an exception is logged. The
            // byte counts are converted to kilobytes and the network name is read from the cached
            // status before the try block. An exception from those reads is therefore not caught
            // here; it reaches the catch in panelConnect_UpdateWanStatus.
            string strMsg = "panelConnect_DisplayConnectionInfo: ";
            Wantracelog.LogEntry(strMsg + "Entered");

            bool bSuccess = false;

            // nBytesReceived feeds DataGood and nBytesSent feeds DataBad; both are cast to int
            // before the conversion.
            int DataGood = Wananc_common.ConvertToKilobytes((int)m_wcConnStatus.nBytesReceived);
            int DataBad = Wananc_common.ConvertToKilobytes((int)m_wcConnStatus.nBytesSent);

            string sNetworkName = Wananc_common.WanGetNetworkName(m_wcConnStatus);

            try
            {
                // provider for both states
                panelConnect_UpdateServiceProvider(m_Wanspd.CarrierName);
                // The provider row is refreshed in both views. The connected-only rows are added
                // or removed to match before any of them is written.
                panelConnect_ShowConnectListItems(bConnected);

                if (bConnected)
                {
                    panelConnect_UpdateNetworkName(sNetworkName);
                    signalStrength.Connected = true;
                    // DataBad, the sent count, goes first, so the row reads sent / received.
                    panelConnect_UpdateDataStats(DataBad, DataGood);
                    panelConnect_UpdateConnectionTime();
                }
                else
                {
                    // Coverage and roaming are refreshed only in the disconnected view. While
                    // connected, those rows and the signal percentage keep their last values, and
                    // the indicator is only marked connected.
                    panelConnect_UpdateNetworkCoverage(m_coverageMode);
                    panelConnect_UpdateRoamingState(m_roamingMode);

                    panelConnect_UpdateNetworkName(sNetworkName);
                    signalStrength.PercentSignalStrength = m_wcSignalInfo.nSignalPerc;
                    signalStrength.Connected = false;
                }

                bSuccess = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bSuccess;
        }

        /// <summary>
        /// Writes the resource string for each known coverage mode into the Coverage row. A mode
        /// without a case leaves the row's previous text, and a missing row is skipped. Returns
        /// true unless an exception is logged.
        /// </summary>
        private bool panelConnect_UpdateNetworkCoverage(DetectWanInterface.WC_CoverageMode coverageMode)
        {
            string strMsg = "panelConnect_UpdateNetworkCoverage: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bSuccess = false;

            int ListViewIndex = 0;

            try
            {
                if (Wananc_common.ItemInListView("Coverage", listWanInfo, out ListViewIndex))
                {
                    switch (coverageMode)
                    {
                        case DetectWanInterface.WC_CoverageMode.WC_CDMA_1XRTT:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_CDMA");
                            break;
                        case DetectWanInterface.WC_CoverageMode.WC_CDMA_1XEVDO:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_CDMA_1X");
                            break;
                        case DetectWanInterface.WC_CoverageMode.WC_COVERAGE_UNKNOWN:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_UNKNOWN");
                            break;
                        case DetectWanInterface.WC_CoverageMode.WC_PREF_1XEVDO:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_CDMA_EVDO");
                            break;
                        case DetectWanInterface.WC_CoverageMode.WC_PREF_1XEVDO_REV0:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_CDMA_EVDO_REV_A");
                            break;
                        case DetectWanInterface.WC_CoverageMode.WC_PREF_1XEVDO_REV1:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_CDMA_EVDO_REV_B");
                            break;
                        case DetectWanInterface.WC_CoverageMode.MMDL_GSM_COVERAGE_GSM:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_GSM");
                            break;
                        case DetectWanInterface.WC_CoverageMode.MMDL_GSM_COVERAGE_GPRS:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_GSM_GPRS");
                            break;
                        case DetectWanInterface.WC_CoverageMode.MMDL_GSM_COVERAGE_EDGE:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_GSM_EDGE");
                            break;
                        case DetectWanInterface.WC_CoverageMode.MMDL_GSM_COVERAGE_HSDPA:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_GSM_HSDPA");
                            break;
                        case DetectWanInterface.WC_CoverageMode.MMDL_GSM_COVERAGE_HSPA:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_GSM_HSPA");
                            break;
                        case DetectWanInterface.WC_CoverageMode.MMDL_GSM_COVERAGE_UMTS:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_GSM_UMTS");
                            break;
                    }
                }
                bSuccess = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bSuccess;
        }

        /// <summary>
        /// Only HOME and ROAM change the Roaming row; any other value leaves the last text in
        /// place. Returns true unless an exception is logged.
        /// </summary>
        private bool panelConnect_UpdateRoamingState(DetectWanInterface.WC_RoamingState newRoamingState)
        {
            string strMsg = "panelConnect_UpdateRoamingState: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bSuccess = false;

            int ListViewIndex = 0;

            try
            {
                if (Wananc_common.ItemInListView("Roaming", listWanInfo, out ListViewIndex))
                {
                    switch (newRoamingState)
                    {
                        case DetectWanInterface.WC_RoamingState.WC_HOME:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_Home");
                            break;
                        case DetectWanInterface.WC_RoamingState.WC_ROAM:
                            listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = StringResAccess.GetString("IDS_WC_Roaming");
                            break;
                    }
                }

                bSuccess = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bSuccess;
        }

        /// <summary>
        /// Writes the given name into the NetworkName row unchanged; a missing row is skipped.
        /// </summary>
        private bool panelConnect_UpdateNetworkName(string sNetworkName)
        {
            string strMsg = "panelConnect_UpdateNetworkName: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bSuccess = false;

            int ListViewIndex = 0;

            try
            {
                if (Wananc_common.ItemInListView("NetworkName", listWanInfo, out ListViewIndex))
                {
                    listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = sNetworkName;
                }

                bSuccess = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bSuccess;
        }

        /// <summary>
        /// Writes the carrier name into the ServiceProvider row. Both views call it with
        /// m_Wanspd.CarrierName.
        /// </summary>
        private bool panelConnect_UpdateServiceProvider(string sServiceProviderName)
        {
            string strMsg = "panelConnect_UpdateServiceProvider: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bSuccess = false;

            int ListViewIndex = 0;

            try
            {
                if (Wananc_common.ItemInListView("ServiceProvider", listWanInfo, out ListViewIndex))
                {
                    listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = sServiceProviderName;
                }

                bSuccess = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bSuccess;
        }

        /// <summary>
        /// Writes the two kilobyte counts into the TxRx row as sent / received; for example, 12 and
        /// 340 give "12 / 340". That row exists only while the connected-only rows are shown, so
        /// without it nothing is written.
        /// </summary>
        private bool panelConnect_UpdateDataStats(int DataSent, int DataReceieved)
        {
            string strMsg = "panelConnect_UpdateDataStats: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bSuccess = false;

            int ListViewIndex = 0;

            try
            {
                if (Wananc_common.ItemInListView("TxRx", listWanInfo, out ListViewIndex))
                {
                    listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = DataSent.ToString() +
                                                                              " / " + DataReceieved.ToString();
                }

                bSuccess = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bSuccess;
        }

        /// <summary>
        /// Computes the time since m_StartTime, keeps it in m_connectTime and writes it as
        /// zero-padded hh:mm:ss; 1 h 5 min 7 s gives 01:05:07. Hours is the hour part of the
        /// TimeSpan, so whole days drop out: 25 h 0 min 3 s shows as 01:00:03.
        /// </summary>
        private bool panelConnect_UpdateConnectionTime()
        {
            string strMsg = "panelConnect_UpdateConnectionTime: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bSuccess = false;

            int ListViewIndex = 0;
            string sConnectTime = "";

            try
            {
                m_connectTime = System.DateTime.Now - m_StartTime;

                // Each part below 10 gets a leading zero, and parts of 10 or more are used as they
                // are.
                if (m_connectTime.Hours < 10)
                {
                    sConnectTime = "0" + m_connectTime.Hours.ToString() + ":";
                }
                else
                {
                    sConnectTime = m_connectTime.Hours.ToString() + ":";
                }
                if (m_connectTime.Minutes < 10)
                {
                    sConnectTime = sConnectTime + "0" + m_connectTime.Minutes.ToString() + ":";
                }
                else
                {
                    sConnectTime = sConnectTime + m_connectTime.Minutes.ToString() + ":";
                }
                if (m_connectTime.Seconds < 10)
                {
                    sConnectTime = sConnectTime + "0" + m_connectTime.Seconds.ToString();
                }
                else
                {
                    sConnectTime = sConnectTime + m_connectTime.Seconds.ToString();
                }

                // The ConnectTime row exists only while the connected-only rows are shown.
                if (Wananc_common.ItemInListView("ConnectTime", listWanInfo, out ListViewIndex))
                {
                    listWanInfo.Items[ListViewIndex].SubItems[WAN_DATA_COL].Text = sConnectTime;
                }

                bSuccess = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bSuccess;
        }

        //##############################################################
        // Form Load Event
        //##############################################################
        private void panelConnect_Load(object sender, EventArgs e)
        {
            // Runs when the panel is first shown. In order it loads the strings, the logo, the
            // saved roaming choice, the GSM settings when m_WanIsGSM is 1, and the fixed list
            // rows, then starts the timer and reads the state once. A failure to load the strings
            // or fill the list throws to the catch below, which logs it and skips every later
            // step, including starting the timer.
            string strMsg = "panelConnect_Load: ";
            Wantracelog.LogEntry(strMsg + "Entered");

            int iSignupDalradex = 0;

            try
            {
                if (false == panelConnect_LoadStrings())
                    throw new System.Exception("Unable to load strings");

                if (m_Wanspd.LogoImageOnWhite != null)
                {
                    spLogo.Image = (Image)m_rmImages.GetObject(m_Wanspd.LogoImageOnWhite);
                }

                // The registry value is cast straight to the roaming enum and becomes the roaming
                // setting for later connects.
                m_UserDesiredRoamingState = (DetectWanInterface.WC_RoamingState)DetectWanInterface.DetectWanIF.REG_GetRoaming();

                //Retrieve GSM connection settings, and set them to the default values, if not existing. (first time)
                if (1 == m_WanIsGSM)
                {
                    // Registry values come first, and an empty APN, user name or password falls
                    // back to the provider data; DNS1 has no fallback. A stored authentication of
                    // 0 is replaced by the provider's converted auth type, a stored 99 becomes 0,
                    // and any other value is kept.
                    m_gsmUseCustomConnectionSettings = DetectWanInterface.DetectWanIF.REG_GetUseCustomSettings();
                    m_gsmAPN = DetectWanInterface.DetectWanIF.REG_GetGsmAPN();
                    m_gsmUserName = DetectWanInterface.DetectWanIF.REG_GetGsmUserName();
                    m_gsmPassword = DetectWanInterface.DetectWanIF.REG_GetGsmPassword();
                    m_gsmDNS1 = DetectWanInterface.DetectWanIF.REG_GetGsmDNS1();
                    m_gsmAuthentication = DetectWanInterface.DetectWanIF.REG_GetGsmAuth();

                    if (m_gsmAPN.Length < 1)
                        m_gsmAPN = m_Wanspd.GsmApn;
                    if (m_gsmUserName.Length < 1)
                        m_gsmUserName = m_Wanspd.GsmUsername;
                    if (m_gsmPassword.Length < 1)
                        m_gsmPassword = m_Wanspd.GsmPwd;

                    //Retreive the authentication method:
                    //an existing registry value will overwrite the default value restreived from spxmlData.
                    if (m_gsmAuthentication == 0)
                        m_gsmAuthentication = Wananc_common.ConvertGsmAuthString(m_Wanspd.AuthType);
                    else if (m_gsmAuthentication == 99)
                        m_gsmAuthentication = 0;
                    
                    // A SIM status other than SIM_READY disables the button here. The idle branch
                    // of a later refresh sets it again from m_bAllowUserToConnect.
                    if (DetectWanInterface.SimStatus.SIM_READY !=
                            Wananc_common.ReadSIMStatus(m_WanInterface, out iSignupDalradex))
                    {
                        btnConDiscon.ButtonEnabled = false;
                    }

                }

                if (false == panelConnect_LoadListBox())
                    throw new System.Exception("Unable to populate listbox");

                // The timer starts before the state read below, so m_WanNWConnectState is filled
                // without waiting for the first tick. The display itself is first refreshed on
                // that tick.
                panelConnect_StartTimer();

                panelConnect_IsWanConnected();

            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
        }

        //##############################################################
        // Load Labels
        //##############################################################
        private bool panelConnect_LoadStrings()
        {
            // Fills every label, link and cached status string from m_Wanspd and the string
            // resources. It returns false only if one of these steps throws, which makes
            // panelConnect_Load abort. The button starts on the connect text and the status shows
            // the initializing text until the first refresh.
            string strMsg = "panelConnect_LoadStrings: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bSuccess = false;

            try
            {
                lblMoreInfo.Text = m_Wanspd.ConnectText1;
                linkSpInfo.Text = m_Wanspd.ConnectDownloadLinkText.Replace(@"\n", System.Environment.NewLine);
                if (m_Wanspd.ConnectDownloadLinkText.Length < 1)
                {
                    linkSpInfo.Visible = false;
                }
                else
                {
                    linkSpInfo.Tag = m_Wanspd.ConnectDownloadLinkTarget;
                }

                // The connect and disconnect texts are cached because the refresh swaps the button
                // between them on every state change.
                linkModifyProperties.Text = StringResAccess.GetString("ModifyConnectionPropertiesString");
                m_strConnect = StringResAccess.GetString("ConnectString");
                m_strDisconnect = StringResAccess.GetString("DisconnectString");
                btnConDiscon.ButtonText = m_strConnect;

                // status strings
                m_strActivated = StringResAccess.GetString("IDS_WC_ACTIVATED");
                m_strNotActivated = StringResAccess.GetString("IDS_WC_NOT_ACTIVATED");
                m_strConnecting = StringResAccess.GetString("IDS_WC_CONNECTING");
                m_strConnected = StringResAccess.GetString("IDS_WC_CONNECTED");
                m_strDisconnecting = StringResAccess.GetString("IDS_WC_DISCONNECTING");
                m_strDisconnected = StringResAccess.GetString("IDS_WC_NOT_CONNECTED");
                m_strConnectedLocal = StringResAccess.GetString("IDS_CONNECTED_LIMITED");

                lblAccount.Text = StringResAccess.GetString("IDS_ACCOUNT");
                linkSignup.Text = StringResAccess.GetString("SignupString");
                linkStatusDetails.Text = StringResAccess.GetString("FormStatusDetailTitle");

                // Only WC_ACTIVATED shows the activated text; every other activation state shows
                // not activated.
                switch (m_WanActivationState)
                {
                    case DetectWanInterface.WC_ActivationState.WC_ACTIVATED:
                        lblActivatedStatus.Text = m_strActivated;
                        break;

                    default:
                        lblActivatedStatus.Text = m_strNotActivated;
                        break;
                }

                lblConnectedStatus.Text = StringResAccess.GetString("IDS_INITIALIZING");

                bSuccess = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bSuccess;
        }

        /// <summary>
        /// Adds three columns and the four fixed rows, each tagged so other methods can find it by
        /// name. The first column has width 0, so item text is hidden and subitems 1 and 2 hold the
        /// label and the value. The other two columns split the width less one pixel 58 to 42; at
        /// the set width of 369 that is 213 and 154 pixels after truncation. Calling it twice would
        /// add the columns and rows again, and panelConnect_Load is its only caller.
        /// </summary>
        private bool panelConnect_LoadListBox()
        {
            string strMsg = "panelConnect_LoadListBox: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bSuccess = false;

            string LabelText = "";

            try
            {
                double dPropertyPercent = 0.58;
                listWanInfo.Columns.Add("Dummy", 0, HorizontalAlignment.Left);
                listWanInfo.Columns.Add("PropertyName", (int)((listWanInfo.Width - 1) * dPropertyPercent), HorizontalAlignment.Left);
                listWanInfo.Columns.Add("PropertyValue", (int)((listWanInfo.Width - 1) * (1 - dPropertyPercent)), HorizontalAlignment.Left);

                ListViewItem lvi = new ListViewItem();

                lvi.Text = "";
                LabelText = StringResAccess.GetString("StringNetworkName");
                lvi.SubItems.Add(LabelText);
                lvi.Tag = "NetworkName";
                lvi.SubItems.Add("--");
                // Each row shows -- as its value until a refresh writes real data.
                listWanInfo.Items.Add(lvi);

                lvi = new ListViewItem();
                lvi.Text = "";
                LabelText = StringResAccess.GetString("ServiceProviderString");
                lvi.SubItems.Add(LabelText);
                lvi.Tag = "ServiceProvider";
                lvi.SubItems.Add("--");
                listWanInfo.Items.Add(lvi);

                lvi = new ListViewItem();
                lvi.Text = "";
                LabelText = StringResAccess.GetString("CoverageString");
                lvi.SubItems.Add(LabelText);
                lvi.Tag = "Coverage";
                lvi.SubItems.Add("--");
                listWanInfo.Items.Add(lvi);

                lvi = new ListViewItem();
                lvi.Text = "";
                LabelText = StringResAccess.GetString("IDS_ROAMING_STATE");
                lvi.SubItems.Add(LabelText);
                lvi.Tag = "Roaming";
                lvi.SubItems.Add("--");
                listWanInfo.Items.Add(lvi);

                bSuccess = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bSuccess;
        }

        /// <summary>
        /// Adds the connect-time and data rows when Show is true and removes them when it is false.
        /// The m_ConnectedItemVisible check makes repeated calls with the same value do nothing, so
        /// rows change only when the view switches.
        /// </summary>
        private void panelConnect_ShowConnectListItems(bool Show)
        {
            Wantracelog.LogEntry("panelConnect_ShowConnectListItems Entered, Show = " + Show.ToString());

            int ListViewIndex = 0;
            try
            {
                if (m_ConnectedItemVisible != Show)
                {
                    if (Show == true)
                    {
                        if (!Wananc_common.ItemInListView("ConnectTag", listWanInfo, out ListViewIndex))
                        {
                            //Connect time item.
                            ListViewItem lvi = new ListViewItem();
                            // New rows go to the end of the list, after the four fixed rows. They
                            // start at 00:00:00 and 0 / 0 until the next connected refresh fills
                            // them.
                            lvi.Text = "";
                            string LabelText = StringResAccess.GetString("ConnectionString");
                            lvi.SubItems.Add(LabelText);
                            lvi.SubItems.Add("00:00:00");
                            lvi.Tag = "ConnectTime";
                            listWanInfo.Items.Add(lvi);
                        }

                        if (!Wananc_common.ItemInListView("TxRxString", listWanInfo, out ListViewIndex))
                        {
                            //TxRx item.
                            ListViewItem lvi = new ListViewItem();
                            lvi.Text = "";
                            string LabelText = StringResAccess.GetString("TxRxString");
                            lvi.SubItems.Add(LabelText);
                            lvi.Tag = "TxRx";
                            lvi.SubItems.Add("0 / 0");
                            listWanInfo.Items.Add(lvi);
                        }
                    }
                    else
                    {
                        // Removal finds each row by its Tag, wherever it sits in the list.
                        if (Wananc_common.ItemInListView("ConnectTime", listWanInfo, out ListViewIndex))
                        {
                            listWanInfo.Items[ListViewIndex].Remove();
                        }

                        if (Wananc_common.ItemInListView("TxRx", listWanInfo, out ListViewIndex))
                        {
                            listWanInfo.Items[ListViewIndex].Remove();
                        }
                    }

                    m_ConnectedItemVisible = Show;
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("panelConnect_ShowConnectListItems ***Exception***" + ex.Message);
            }

            Wantracelog.LogEntry("panelConnect_ShowConnectListItems Exited");
        }

        //##############################################################
        // Begin request to disconnect
        //##############################################################
        private bool panelConnect_BeginDisconnect()
        {
            // Asks the card to disconnect and shows the disconnecting state at once: grey status,
            // button and property link disabled, and m_WanNWConnectState set to DISCONNECTING so
            // the refresh leaves this display alone until the card reports another state. The
            // timer is stopped before the request and started after it, which restarts the
            // one-second interval. Returns true unless an exception is logged.
            string strMsg = "panelConnect_BeginDisconnect: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bSuccess = false;

            try
            {
                panelConnect_KillTimer();

                m_WanInterface.DWIFWcDisconnect();

                lblConnectedStatus.Text = m_strDisconnecting;
                lblConnectedStatus.ForeColor = Color.DarkGray;
                btnConDiscon.ButtonEnabled = false;
                linkModifyProperties.Enabled = false;

                m_WanNWConnectState = DetectWanInterface.WC_ConnectionState.WC_DISCONNECTING;

                panelConnect_StartTimer();

                bSuccess = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bSuccess;
        }

        //##############################################################
        // Begin request to connect
        //
        // Assumptions: command completion maybe asynchronous from dwif, but assume it always took effect and was synchronous
        // and this was indicated by return code of requested operation.
        //##############################################################
        private bool panelConnect_BeginConnect()
        {
            // Builds the connection settings, asks the card to connect and sets the panel to wait
            // for the result. It returns true unless an exception is logged, even when the card
            // rejects the request.
            string strMsg = "panelConnect_BeginConnect: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            bool bSuccess = false;
            DetectWanInterface.WCRETURN_CODE dwif_retcode = DetectWanInterface.WCRETURN_CODE.WCRC_SUCCESS;

            try
            {
                panelConnect_KillTimer();

                lblConnectedStatus.Text = m_strConnecting;
                lblConnectedStatus.ForeColor = Color.DarkGray;
                btnConDiscon.ButtonEnabled = false;
                linkModifyProperties.Enabled = false;
                linkSignup.Enabled = false;

                m_WanNWConnectState = DetectWanInterface.WC_ConnectionState.WC_CONNECTING;
                // Arms PostConnectAction for this attempt, so it runs on the first CONNECTED
                // refresh that follows.
                m_bPostFlag = true;

                m_connectionSettings.nRoaming = m_UserDesiredRoamingState;
                // An m_WanIsGSM of 0 takes the CDMA path with the provider's connect string; any
                // other value takes the GSM path.
                if (m_WanIsGSM == 0)
                {
                    m_connectionSettings.strCdmaConnection = m_Wanspd.CdmaConnectStr;
                    Wantracelog.LogEntry(string.Format("    DEBUG: Connecting (CDMA) with parameters: Connection = {0}, Roaming = {1}", m_connectionSettings.strCdmaConnection, m_connectionSettings.nRoaming));
                }
                else
                {
                    // Without custom settings, the provider's APN, user name, password and auth
                    // type are used and DNS1 is cleared. With them, the values loaded at start-up
                    // or saved from the properties dialog are used.
                    if (!m_gsmUseCustomConnectionSettings)   // (Do What MFG Said)
                    {
                        m_connectionSettings.strGsmApn = m_Wanspd.GsmApn;
                        m_connectionSettings.strGsmUsername = m_Wanspd.GsmUsername;
                        m_connectionSettings.strGsmPassword = m_Wanspd.GsmPwd;
                        m_connectionSettings.strGsmDns1 = "";
                        m_connectionSettings.nAuthentication = Wananc_common.ConvertGsmAuthString(m_Wanspd.AuthType);
                    }
                    else    // (Do What user asks for)
                    {
                        m_connectionSettings.strGsmApn = m_gsmAPN;
                        m_connectionSettings.strGsmUsername = m_gsmUserName;
                        m_connectionSettings.strGsmPassword = m_gsmPassword;
                        m_connectionSettings.strGsmDns1 = m_gsmDNS1;
                        m_connectionSettings.nAuthentication = m_gsmAuthentication;
                    }
                    // The password goes to the trace as a fixed mask, not as its value.
                    Wantracelog.LogEntry(string.Format("    DEBUG: Connecting (GSM) with parameters: strGsmApn = {0}, Roaming = {1}, strGsmUsername = {2}, strGsmPassword = {3}", m_connectionSettings.strGsmApn, m_connectionSettings.nRoaming, m_connectionSettings.strGsmUsername, "********"));
                }
                dwif_retcode = m_WanInterface.DWIFWcConnect(m_connectionSettings);

                // On acceptance, m_bUserConnecting and its start time keep the idle branch of the
                // refresh from showing disconnected until the card leaves idle or
                // WAN_CONNECT_TIMEOUT passes. On rejection, the panel goes straight back to the
                // disconnected, idle state with the button and property link enabled.
                if (dwif_retcode == DetectWanInterface.WCRETURN_CODE.WCRC_SUCCESS)
                {
                    m_bUserConnecting = true;
                    m_BeginMakingConnectionTime = System.DateTime.Now;
                }
                else
                {
                    lblConnectedStatus.Text = m_strDisconnected;
                    btnConDiscon.ButtonEnabled = true;
                    linkModifyProperties.Enabled = true;
                    m_WanNWConnectState = DetectWanInterface.WC_ConnectionState.WC_IDLE;
                }

                panelConnect_StartTimer();

                bSuccess = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
            return bSuccess;
        }

        //##############################################################
        // Connect to Wan network
        //##############################################################
        private void btnConDiscon_Click(object sender, EventArgs e)
        {
            // The button toggles on m_WanNWConnectState alone: IDLE starts a connect, and every
            // other state, including CONNECTING and CONNECTED_LIMITED, starts a disconnect.
            // m_StartTime is set at the click, so the shown connection time counts from here
            // rather than from when the card reports connected.
            string strMsg = "btnConDiscon_Click: ";
            Wantracelog.LogEntry(strMsg + "Entered");

            try
            {
                if (m_WanNWConnectState == DetectWanInterface.WC_ConnectionState.WC_IDLE)
                {
                    m_StartTime = System.DateTime.Now;
                    panelConnect_BeginConnect();
                }
                else
                {
                    panelConnect_BeginDisconnect();
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
        }

        /// <summary>
        /// Opens the target that UpdateCarrierInfo or panelConnect_LoadStrings stored in Tag, using
        /// the system's default handler for it.
        /// </summary>
        private void linkSpInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string target = ((LinkLabel)sender).Tag.ToString();

            System.Diagnostics.Process.Start(target);
        }

        //##############################################################
        // User requested to modify connection properties
        //##############################################################
        private void linkModifyProperties_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Opens the CDMA or GSM properties dialog, chosen by m_WanIsGSM, and saves the result
            // only on OK. The new values are used by the next connect, not by a connection that is
            // already up.
            string strMsg = "linkModifyProperties_LinkClicked: ";
            Wantracelog.LogEntry(strMsg + "Entered");

            try
            {
                if (0 == m_WanIsGSM)
                {
                    cdmaConnectProperties cdmaProps = new cdmaConnectProperties(m_rmImages, m_Wanspd);
                    DialogResult dr = DialogResult.Cancel;

                    // The CDMA dialog edits only roaming. On OK the choice is kept for the next
                    // connect and written to the registry.
                    cdmaProps.SetRoamingMode(m_UserDesiredRoamingState);
                    dr = cdmaProps.ShowDialog(this);
                    if (dr == DialogResult.OK)
                    {
                        m_UserDesiredRoamingState = cdmaProps.GetRoamingMode();
                        DetectWanInterface.DetectWanIF.REG_SetRoaming((int)m_UserDesiredRoamingState);
                    }
                }
                else
                {
                    gsmConnectProperties gsmProps = new gsmConnectProperties(m_rmImages, m_WanInterface);
                    DialogResult dr = DialogResult.Cancel;

                    // The GSM dialog is seeded with the current values, including those that came
                    // from provider defaults at load.
                    gsmProps.SetUseCustomProperties(m_gsmUseCustomConnectionSettings);
                    gsmProps.Apn = m_gsmAPN;
                    gsmProps.UserName = m_gsmUserName;
                    gsmProps.Password = m_gsmPassword;
                    gsmProps.DNS1 = m_gsmDNS1;
                    gsmProps.AuthMode = m_gsmAuthentication;

                    dr = gsmProps.ShowDialog(this);
                    if (dr == DialogResult.OK)
                    {
                        // The custom flag is always taken and saved on OK, but the five custom
                        // fields are copied and saved only while it is true. Switching custom
                        // settings off therefore keeps the last custom values in memory and in the
                        // registry.
                        m_gsmUseCustomConnectionSettings = gsmProps.GetUseCustomProperties();

                        if (m_gsmUseCustomConnectionSettings)
                        {
                            m_gsmAPN = gsmProps.Apn;
                            m_gsmUserName = gsmProps.UserName;
                            m_gsmPassword = gsmProps.Password;
                            m_gsmDNS1 = gsmProps.DNS1;
                            m_gsmAuthentication = gsmProps.AuthMode;
                        }
                        DetectWanInterface.DetectWanIF.REG_SetUseCustomSettings(m_gsmUseCustomConnectionSettings);

                        if (m_gsmUseCustomConnectionSettings)
                        {
                            DetectWanInterface.DetectWanIF.REG_SetGsmAPN(m_gsmAPN);
                            DetectWanInterface.DetectWanIF.REG_SetGsmUserName(m_gsmUserName);
                            DetectWanInterface.DetectWanIF.REG_SetGsmPassword(m_gsmPassword);
                            DetectWanInterface.DetectWanIF.REG_SetGsmDNS1(m_gsmDNS1);
                            DetectWanInterface.DetectWanIF.REG_SetGsmAuth(m_gsmAuthentication);
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
        }

        //##############################################################
        // switch tab to the ACTIVATE tab
        //##############################################################
        private void linkSignup_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Asks the parent tab to show the panel named ACTIVATE.
            string strMsg = "linkSignup_LinkClicked: ";
            Wantracelog.LogEntry(strMsg + "Entered");
            try
            {
                m_ParentTab.ShowPanel("ACTIVATE");
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strMsg + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strMsg + "Exited");
        }

        //##############################################################
        // user selected the status details link -- show status details
        //##############################################################
        private void linkStatusDetails_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Reads the card properties, connection status and hardware ID afresh, without using
            // the cached status, and passes all three to the status dialog.
            FormStatusDetails statusDetails = new FormStatusDetails(m_rmImages);

            // data gathered below sets up information for status detail dialog

            // get card status
            DetectWanInterface.WC_CARD_INFO wcCardInfo;
            m_WanInterface.DWIFWcGetWanProperties(out wcCardInfo);

            // get connection status
            DetectWanInterface.WC_CONNECTION_STATUS wcConnStatus;
            m_WanInterface.DWIFWcGetConnectionStatus(out wcConnStatus);

            // get hardware id
            DetectWanInterface.WanHardwareId wcHwId;
            m_WanInterface.DWIFWcGetHwID(out wcHwId);

            //display status detail dialog
            statusDetails.DisplayStatusDialog(wcCardInfo, wcConnStatus, wcHwId);
        }

    }
}

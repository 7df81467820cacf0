/*
 * InitializeComponent builds three tab pages of panels from the interface, the image resources and
 * the provisional provider data. On load, StartInitialization runs MainForm_DoInitialize on a
 * BackgroundWorker, which writes the card's values into the start-up fields.
 * MainForm_UpdateUIAfterInitializationCompleted reads those fields on the UI thread after the
 * worker completes. Depending on the result, it prompts for the SIM, shows ErrorPanel, or calls
 * FillPanels. m_bSysInitCompleted, which is volatile, tells the ReadyResult setter whether a
 * re-run may be queued. When the user chooses another provider, the panels set the displayed
 * carrier and GSM state and then call MainForm_UpdateTabs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using DetectWanInterface;
using DetectWanIntUtils;

namespace Wananc
{
    /// <summary>
    /// The main window. The "Sign up" page holds the welcome, sign-up and activation panels, the
    /// other pages hold the connect and support panels; the ErrorPanel lies over them when the card
    /// cannot be used. The card is started on a BackgroundWorker (MainForm_DoInitialize), then the
    /// panels are filled from the card and the provider data and the page for the card's state is
    /// shown.
    /// </summary>
    public class MainForm : Form
    {
        private DetectWanIF m_WanInterface;
        private ResourceManager m_rmImages;
        /// <summary>
        /// Replaced whenever the provider changes; the panels get the new instance through their
        /// update calls, while panelSupport is rebuilt instead.
        /// </summary>
        private SPxmlData m_Wanspd;
        private SimPrompt m_SimPrompt;

        private TabControl tabMain;
        private WanLiteTabPage m_tabSignup;
        private WanLiteTabPage m_tabConnect;
        private WanLiteTabPage m_tabSupport;
        private panelWelcome m_panelWelcome;
        private panelWin7Signup m_panelSignup;
        private panelActivate m_panelActivate;
        private panelConnect m_panelConnect;
        private panelSupport m_panelSupport;
        private ErrorPanel m_ErrorPanel;
        private NotifyIcon m_NotifyIcon;
        private BackgroundWorker m_InitWorker;

        private bool m_bACIsInstalled = false;
        private bool m_bSignupOnly = false;
        /// <summary>
        /// Volatile because the ReadyResult setter can read it from a pool thread while the UI
        /// thread writes it.
        /// </summary>
        private volatile bool m_bSysInitCompleted = false;
        private string m_CurrentSelectedRegion = "";

        // What start-up read from the card (written by MainForm_DoInitialize).
        private WanReturnCode m_ReadyResult = WanReturnCode.Success;
        /// <summary>
        /// These start-up fields keep their defaults until a run finds a ready card; on a re-run,
        /// any field that run does not reach keeps its earlier value.
        /// </summary>
        private WanHardwareId m_HardwareID = WanHardwareId.WanHWNone;
        private CARRIER_ID m_HardwareCarrierID = CARRIER_ID.WAN_CARRIER_UNKNOWN;
        private int m_WanIsGSM = 0;
        private SimStatus m_SimState = SimStatus.Ok;
        private int m_SimRetries = 0;
        private WC_ActivationState m_ActivationState = WC_ActivationState.WC_NOT_ACTIVATED;
        private WC_CARD_INFO m_CardInfo;

        // The provider shown on the sign-up panel and its GSM state (1 = GSM).
        private CARRIER_ID m_DisplayedCarrierID = CARRIER_ID.WAN_CARRIER_UNKNOWN;
        /// <summary>
        /// Both values are reset to the card's values by FillPanels and changed by the sign-up
        /// panel through the two setters below.
        /// </summary>
        private int m_DisplayedGSMState = 0;

        public MainForm(DetectWanIF WanInterface, ResourceManager rmImages)
        {
            Wantracelog.LogEntry("MainForm Constructor Entered");
            m_WanInterface = WanInterface;
            m_rmImages = rmImages;
            m_SimPrompt = new SimPrompt(m_WanInterface);

            // Until the card is read, the panels show the unknown provider's data.
            m_Wanspd = new SPxmlData((int)CARRIER_ID.WAN_CARRIER_UNKNOWN, Wananc_common.GetCurrentCulture());

            // Must follow the assignments above: InitializeComponent passes m_Wanspd,
            // m_WanInterface and m_rmImages to the panel constructors.
            InitializeComponent();

            m_InitWorker = new BackgroundWorker();
            // DoWork runs on a pool thread; RunWorkerCompleted is raised back on the UI thread
            // because the worker is started from it.
            m_InitWorker.DoWork += new DoWorkEventHandler(this.MainForm_DoInitialize);
            m_InitWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(this.InitWorker_RunWorkerCompleted);
            Wantracelog.LogEntry("MainForm Constructor Exited");
        }

        #region Properties set and read by Program and the panels

        public bool ACIsInstalled
        {
            get { return m_bACIsInstalled; }
            set { m_bACIsInstalled = value; }
        }

        public bool SignupOnly
        {
            get { return m_bSignupOnly; }
            set
            {
                // Each panel gets the flag directly; RenewSupportPanel copies it onto every new
                // support panel, so that panel's copy does not go stale.
                m_bSignupOnly = value;
                m_panelWelcome.SignupOnly = value;
                m_panelSignup.SignupOnly = value;
                m_panelActivate.SignupOnly = value;
                m_panelConnect.SignupOnly = value;
                m_panelSupport.SignupOnly = value;
            }
        }

        public CARRIER_ID CommandLineCarrier
        {
            // Kept only on the sign-up panel; this form stores no copy of its own.
            get { return m_panelSignup.CommandLineCarrier; }
            set { m_panelSignup.CommandLineCarrier = value; }
        }

        public string CommandLineMccMnc
        {
            get { return m_panelSignup.CommandLineMccMnc; }
            set { m_panelSignup.CommandLineMccMnc = value; }
        }

        /// <summary>
        /// Set by the ErrorPanel's poll (on a pool thread) once the card stops asking to retry; a
        /// card that is then ready gets the start-up run again.
        /// </summary>
        public WanReturnCode ReadyResult
        {
            get { return m_ReadyResult; }
            set
            {
                m_ReadyResult = value;
                // A re-run is queued only after a finished start-up (none is running), once a
                // handle exists for BeginInvoke, and only for a ready card. BeginInvoke moves the
                // run onto the UI thread.
                if (m_bSysInitCompleted && IsHandleCreated && IsCardReady(value))
                {
                    BeginInvoke(new MethodInvoker(StartInitialization));
                }
            }
        }

        public bool SysInitializationCompleted
        {
            get { return m_bSysInitCompleted; }
        }

        public string CurrentSelectedRegion
        {
            get { return m_CurrentSelectedRegion; }
            set { m_CurrentSelectedRegion = value; }
        }

        #endregion

        #region Start-up

        private static bool IsCardReady(WanReturnCode ret)
        {
            // WanReady counts as ready too; DoInitialize turns it into Success.
            return (ret == WanReturnCode.Success) || (ret == WanReturnCode.WanReady);
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            Wantracelog.LogEntry("MainForm_Load Entered");
            this.Text = StringResAccess.GetString("AppTitleLong");
            m_NotifyIcon.Icon = this.Icon;
            // Each page shows its first panel before the card is read; the sign-up page switches
            // to SIGNUP after a successful start-up.
            m_tabSignup.ShowPanel("WELCOME");
            m_tabConnect.ShowPanel("CONNECT");
            m_tabSupport.ShowPanel("SUPPORT");
            StartInitialization();
            Wantracelog.LogEntry("MainForm_Load Exited");
        }

        private void StartInitialization()
        {
            // A request that arrives while a run is in progress is dropped; RunWorkerAsync would
            // throw on a busy worker.
            if (m_InitWorker.IsBusy)
            {
                return;
            }
            // Cleared first, so the ReadyResult setter queues no second run while this one is
            // going.
            m_bSysInitCompleted = false;
            m_ErrorPanel.Visible = false;
            m_panelConnect.panelConnect_InitializeBeginning();
            m_InitWorker.RunWorkerAsync();
        }

        /// <summary>
        /// Starts the card and reads what the panels show. Runs on a worker thread (or, from the
        /// sign-up panel after a firmware switch, directly), so it touches no control.
        /// </summary>
        public void MainForm_DoInitialize(object sender, DoWorkEventArgs e)
        {
            const string FUNC = "MainForm_DoInitialize: ";
            Wantracelog.LogEntry(FUNC + "Entered");
            try
            {
                Wananc_common.InitializeDelay();
                m_WanInterface.InitializeAPI();
                // Only a Success here goes on to detection; any other code stays in m_ReadyResult
                // and later selects the error panel.
                m_ReadyResult = Wananc_common.WancardInitialize(m_WanInterface);
                if (m_ReadyResult == WanReturnCode.Success)
                {
                    bool bHardwareFound = false;
                    Wananc_common.GetWanDetected(m_WanInterface, out bHardwareFound);
                    if (!bHardwareFound)
                    {
                        // An initialized API with no card found is reported as DeviceNotFound.
                        m_ReadyResult = WanReturnCode.DeviceNotFound;
                    }
                    else
                    {
                        Wananc_common.WanGetHwID(m_WanInterface, out m_HardwareID);
                        m_ReadyResult = Wananc_common.WancardIsReady(m_WanInterface);
                        if (IsCardReady(m_ReadyResult))
                        {
                            // A card that reports WanReady is folded into Success, so later code
                            // sees a single ready value.
                            m_ReadyResult = WanReturnCode.Success;
                        }
                    }
                }

                // The card values are read only for a ready card.
                if (IsCardReady(m_ReadyResult))
                {
                    Wananc_common.IsGSM(m_WanInterface, out m_WanIsGSM);
                    m_SimState = SimStatus.Ok;
                    // Only a GSM card (value 1) has its SIM read; any other card keeps
                    // SimStatus.Ok.
                    if (m_WanIsGSM == 1)
                    {
                        m_SimState = Wananc_common.ReadSIMStatus(m_WanInterface, out m_SimRetries);
                    }
                    Wananc_common.GetWanCarrierID(m_WanInterface, out m_HardwareCarrierID, false);
                    Wananc_common.GetWanActivationState(m_WanInterface, out m_ActivationState);
                    m_WanInterface.DWIFWcGetWanProperties(out m_CardInfo);
                }
            }
            catch (Exception ex)
            {
                // The exception is logged only; the completion handler then acts on whatever
                // m_ReadyResult held last.
                Wantracelog.LogEntry(FUNC + "***Exception: " + ex.Message);
            }
            Wantracelog.LogEntry(FUNC + "Exited, ReadyResult = " + Wananc_common.ToString(m_ReadyResult));
        }

        private void InitWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            MainForm_UpdateUIAfterInitializationCompleted();
        }

        /// <summary>
        /// Shows what start-up found: the error panel for a card that cannot be used, the SIM
        /// prompt for a SIM that asks for its PIN or PUK, else the filled panels.
        /// </summary>
        public void MainForm_UpdateUIAfterInitializationCompleted()
        {
            const string FUNC = "MainForm_UpdateUIAfterInitializationCompleted: ";
            Wantracelog.LogEntry(FUNC + "Entered");
            try
            {
                // Set even when an error is shown, so that the ErrorPanel's poll can trigger a
                // re-run through ReadyResult from now on.
                m_bSysInitCompleted = true;
                // A local copy, so that a SIM failure can change what is shown while the panels
                // still receive the card's own m_ReadyResult.
                WanReturnCode errorCode = m_ReadyResult;

                if (IsCardReady(errorCode) && (m_WanIsGSM == 1) && (m_SimState != SimStatus.Ok))
                {
                    // Cancel is the default for SIM states without a prompt; those go straight to
                    // the mapping below.
                    DialogResult dr = DialogResult.Cancel;
                    if (m_SimState == SimStatus.Locked)
                    {
                        dr = m_SimPrompt.PromptForPin(m_rmImages, m_SimRetries);
                    }
                    else if (m_SimState == SimStatus.Pin1Blocked)
                    {
                        dr = m_SimPrompt.EnterNewPin(SimPrompt.PIN_REQUEST_MODE.SIM_Unblock, m_rmImages);
                    }
                    if (dr == DialogResult.OK)
                    {
                        // The status is read again after OK, because the dialog's result alone
                        // does not show whether the SIM opened.
                        m_SimState = Wananc_common.ReadSIMStatus(m_WanInterface, out m_SimRetries);
                        if (m_SimState == SimStatus.Ok)
                        {
                            // The SIM is open now: read the card again.
                            StartInitialization();
                            // Returning here keeps stale values off the panels; the new run's
                            // completion fills them.
                            return;
                        }
                    }
                    // The mapped code then decides below whether the error panel is shown; a
                    // cancelled prompt leaves the SIM state as it was.
                    errorCode = Wananc_common.ConvertSIMResultToReturnCode(m_SimState);
                }

                m_panelWelcome.WanReadyResult = m_ReadyResult;
                m_panelWelcome.WanSimState = m_SimState;

                if (!IsCardReady(errorCode))
                {
                    m_panelWelcome.panelWelcome_AddErrorMessage();
                    m_ErrorPanel.SetErrorDisplay(errorCode);
                    // Centres the panel in the client area: for an 800x520 client and a 400x200
                    // panel, the position is (200, 160).
                    m_ErrorPanel.Location = new Point((ClientSize.Width - m_ErrorPanel.Width) / 2,
                                                      (ClientSize.Height - m_ErrorPanel.Height) / 2);
                    m_ErrorPanel.Visible = true;
                    // Needed so the panel lies over tabMain, which fills the form.
                    m_ErrorPanel.BringToFront();
                    m_panelConnect.panelConnect_InitializeFailed(m_ErrorPanel.GetErrorMessage());
                }
                else
                {
                    FillPanels();
                    m_tabSignup.ShowPanel("SIGNUP");
                    // An activated card goes to the Connect page unless the form is in
                    // sign-up-only mode.
                    if (!m_bSignupOnly && (m_ActivationState == WC_ActivationState.WC_ACTIVATED))
                    {
                        tabMain.SelectedTab = m_tabConnect;
                    }
                }
                MainForm_UpdateSystemTrayIconText();
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(FUNC + "***Exception: " + ex.Message);
            }
            Wantracelog.LogEntry(FUNC + "Exited");
        }

        /// <summary>
        /// Hands the card's values and its provider's data to the panels.
        /// </summary>
        private void FillPanels()
        {
            // Resets the displayed provider to the card's provider, dropping any choice made
            // earlier on the sign-up panel.
            m_DisplayedCarrierID = m_HardwareCarrierID;
            m_DisplayedGSMState = m_WanIsGSM;
            m_Wanspd = new SPxmlData((int)m_HardwareCarrierID, Wananc_common.GetCurrentCulture());

            bool bExclusive;
            // Must follow the line above: the tag-file search walks the providers of the newly
            // loaded m_Wanspd.
            CARRIER_ID tagFileCarrier = GetTagFileCarrier(out bExclusive);

            m_panelSignup.HardwareID = m_HardwareID;
            m_panelSignup.WanReadyResult = m_ReadyResult;
            m_panelSignup.WanSimState = m_SimState;
            m_panelSignup.WanActivation = m_ActivationState;
            m_panelSignup.TagFileCarrier = tagFileCarrier;
            m_panelSignup.ExclusiveCarrier = bExclusive;
            m_panelSignup.DisplayedCarrier = m_HardwareCarrierID;
            m_panelSignup.SystemInitialized = true;
            // The trailing true appears to mark this as the card's own provider;
            // MainForm_UpdateTabs uses UpdateDisplayedCarrierInfo instead.
            m_panelSignup.UpdateHardwareCarrierInfo(m_Wanspd, m_HardwareCarrierID, m_WanIsGSM, true);
            m_panelSignup.panelSignup_AddErrorMessage();

            m_panelActivate.HardwareID = m_HardwareID;
            m_panelActivate.WanReadyResult = m_ReadyResult;
            m_panelActivate.WanActivation = m_ActivationState;
            m_panelActivate.CarrierESN = Wananc_common.GetESN(m_CardInfo);
            m_panelActivate.CarrierIMEI = Wananc_common.GetIMEI(m_CardInfo);
            m_panelActivate.CarrierICCID = Wananc_common.GetICCID(m_CardInfo);
            m_panelActivate.CarrierIMSI = Wananc_common.GetIMSI(m_CardInfo);
            m_panelActivate.DriverVer = m_CardInfo.strDriverVersion;
            m_panelActivate.FirmwareVer = Wananc_common.GetFWVersion(m_CardInfo);
            m_panelActivate.InitializationCompleted = true;
            m_panelActivate.UpdateCarrierInfo(m_Wanspd, m_HardwareCarrierID, m_WanIsGSM);

            m_panelConnect.HardwareID = m_HardwareID;
            m_panelConnect.WanReadyResult = m_ReadyResult;
            m_panelConnect.WanSimState = m_SimState;
            m_panelConnect.WanGSMState = m_WanIsGSM;
            m_panelConnect.UpdateCarrierInfo(m_Wanspd, m_HardwareCarrierID, m_ActivationState);
            m_panelConnect.panelConnect_InitializeCompleted();

            // panelSupport is rebuilt rather than updated, so that it picks up the new m_Wanspd.
            RenewSupportPanel();
        }

        /// <summary>
        /// A provider's tag file beside the program presets that provider on the sign-up panel;
        /// an exclusive tag file also keeps the user from changing it.
        /// </summary>
        private CARRIER_ID GetTagFileCarrier(out bool bExclusive)
        {
            bExclusive = false;
            try
            {
                string sDir = DetectWanCommon.GetExecutableDir();
                // The first provider in list order with a file present wins. Within one provider,
                // the exclusive file is checked before the plain one, but an earlier provider's
                // plain file beats a later provider's exclusive file.
                foreach (SpInfo info in m_Wanspd.ServiceProviders)
                {
                    if ((info.ExclusiveTagfileName.Length > 0) && File.Exists(Path.Combine(sDir, info.ExclusiveTagfileName)))
                    {
                        bExclusive = true;
                        // CarrierID is a string here; a non-numeric id throws, is caught below,
                        // and the method returns UNKNOWN with bExclusive still false.
                        return (CARRIER_ID)Convert.ToInt32(info.CarrierID);
                    }
                    if ((info.TagfileName.Length > 0) && File.Exists(Path.Combine(sDir, info.TagfileName)))
                    {
                        return (CARRIER_ID)Convert.ToInt32(info.CarrierID);
                    }
                }
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("MainForm GetTagFileCarrier ***Exception: " + ex.Message);
            }
            return CARRIER_ID.WAN_CARRIER_UNKNOWN;
        }

        #endregion

        #region Provider chosen on the sign-up panel

        public void MainForm_WanSetDisplayedCarrierID(CARRIER_ID carrierID)
        {
            Wantracelog.LogEntry("MainForm_WanSetDisplayedCarrierID: " + Wananc_common.ToString(carrierID));
            // Only recorded; nothing is reloaded until MainForm_UpdateTabs is called.
            m_DisplayedCarrierID = carrierID;
        }

        public void MainForm_WanSetGSMState(int gsmState)
        {
            m_DisplayedGSMState = gsmState;
        }

        /// <summary>
        /// Loads the chosen provider's data and hands it to the panels.
        /// </summary>
        public void MainForm_UpdateTabs()
        {
            const string FUNC = "MainForm_UpdateTabs: ";
            Wantracelog.LogEntry(FUNC + "Entered, carrier = " + Wananc_common.ToString(m_DisplayedCarrierID));
            try
            {
                m_Wanspd = new SPxmlData((int)m_DisplayedCarrierID, Wananc_common.GetCurrentCulture());
                // m_bSysInitCompleted tells the sign-up panel whether the card's values have been
                // read yet.
                m_panelSignup.UpdateDisplayedCarrierInfo(m_Wanspd, m_DisplayedCarrierID, m_DisplayedGSMState, m_bSysInitCompleted);
                m_panelActivate.UpdateCarrierInfo(m_Wanspd, m_DisplayedCarrierID, m_DisplayedGSMState);
                // The connect panel always gets the card's activation state, whichever provider is
                // displayed.
                m_panelConnect.UpdateCarrierInfo(m_Wanspd, m_DisplayedCarrierID, m_ActivationState);
                RenewSupportPanel();
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(FUNC + "***Exception: " + ex.Message);
            }
            Wantracelog.LogEntry(FUNC + "Exited");
        }

        /// <summary>
        /// The connect panel's sign-up link opens the activation panel on the "Sign up" page:
        /// bring that page forward whenever it changes panel.
        /// </summary>
        private void tabSignup_TextChanged(object sender, EventArgs e)
        {
            tabMain.SelectedTab = m_tabSignup;
        }

        #endregion

        #region Tray icon and exit

        public void MainForm_UpdateSystemTrayIcon(enumSYSTEM_TRAY_ICON_OPTIONS option)
        {
            Wantracelog.LogEntry("MainForm_UpdateSystemTrayIcon: " + option.ToString());
            // CREATE and SHOW both refresh the text and show the icon; REMOVE and HIDE only hide
            // it; any other option does nothing.
            switch (option)
            {
                case enumSYSTEM_TRAY_ICON_OPTIONS.CREATE_ICON:
                case enumSYSTEM_TRAY_ICON_OPTIONS.SHOW_ICON:
                    MainForm_UpdateSystemTrayIconText();
                    m_NotifyIcon.Visible = true;
                    break;
                case enumSYSTEM_TRAY_ICON_OPTIONS.UPDATE_ICON_TEXT:
                    MainForm_UpdateSystemTrayIconText();
                    break;
                case enumSYSTEM_TRAY_ICON_OPTIONS.REMOVE_ICON:
                case enumSYSTEM_TRAY_ICON_OPTIONS.HIDE_ICON:
                    m_NotifyIcon.Visible = false;
                    break;
            }
        }

        public void MainForm_UpdateSystemTrayIconText()
        {
            // The text comes from the connect panel's current state, so it is accurate only after
            // a refresh following a connection change.
            string sText = StringResAccess.GetString("AppTitleLong") + " - " +
                StringResAccess.GetString(m_panelConnect.WanConnected ? "IDS_WC_CONNECTED" : "IDS_WC_NOT_CONNECTED");
            // The tray accepts at most 63 characters.
            m_NotifyIcon.Text = (sText.Length > 63) ? sText.Substring(0, 63) : sText;
        }

        private void NotifyIcon_DoubleClick(object sender, EventArgs e)
        {
            // Restores the window from the tray: show it, bring it out of any minimized state,
            // then give it focus.
            this.Show();
            this.WindowState = FormWindowState.Normal;
            this.Activate();
        }

        public void MainForm_ExitApp()
        {
            Wantracelog.LogEntry("MainForm_ExitApp Entered");
            // Closing raises FormClosed, which does the cleanup.
            this.Close();
        }

        private void MainForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            Wantracelog.LogEntry("MainForm_FormClosed Entered");
            // Stops the connect panel's timer and disposes the icon so that it does not stay in
            // the tray after exit.
            m_panelConnect.panelConnect_KillTimer();
            m_NotifyIcon.Visible = false;
            m_NotifyIcon.Dispose();
            AmIAlive.Close();
        }

        #endregion

        /// <summary>
        /// panels, tags and titleKeys are parallel arrays indexed by panels, so tags and titleKeys
        /// need at least as many entries.
        /// </summary>
        private void AddPage(WanLiteTabPage page, WanLitePanel[] panels, string[] tags, string[] titleKeys)
        {
            page.BackColor = Wananc_common.GetBackgroundSolidColor();
            for (int i = 0; i < panels.Length; i++)
            {
                AddPanel(page, panels[i], tags[i], titleKeys[i]);
            }
            tabMain.TabPages.Add(page);
        }

        private static void AddPanel(WanLiteTabPage page, WanLitePanel panel, string tag, string titleKey)
        {
            // Tag is the name passed to ShowPanel elsewhere in this form; every panel starts
            // hidden until ShowPanel picks it.
            panel.Tag = tag;
            panel.TabTitle = StringResAccess.GetString(titleKey);
            panel.Dock = DockStyle.Fill;
            panel.Visible = false;
            page.Controls.Add(panel);
        }

        /// <summary>
        /// panelSupport takes its provider data only when it is made: make it anew for the
        /// provider now shown.
        /// </summary>
        private void RenewSupportPanel()
        {
            // The old panel is removed and disposed before its replacement is made; m_Wanspd must
            // already hold the provider to be shown.
            m_tabSupport.Controls.Remove(m_panelSupport);
            m_panelSupport.Dispose();
            m_panelSupport = new panelSupport(m_rmImages, m_Wanspd, m_WanInterface, this);
            m_panelSupport.SignupOnly = m_bSignupOnly;
            // The new panel is added under the same "SUPPORT" tag, so the ShowPanel call that
            // follows finds it.
            AddPanel(m_tabSupport, m_panelSupport, "SUPPORT", "IDS_TAB_SUPPORT");
            m_tabSupport.ShowPanel("SUPPORT");
        }

        /// <summary>
        /// The panels are built here from fields that the constructor sets beforehand; the tab
        /// order of the pages follows the order of the AddPage calls.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabMain = new System.Windows.Forms.TabControl();
            this.m_NotifyIcon = new System.Windows.Forms.NotifyIcon();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Name = "tabMain";
            this.tabMain.TabIndex = 0;
            // 
            // pages and panels
            // 
            m_tabSignup = new WanLiteTabPage();
            m_tabConnect = new WanLiteTabPage();
            m_tabSupport = new WanLiteTabPage();
            m_panelWelcome = new panelWelcome(m_tabSignup, m_WanInterface, m_rmImages);
            m_panelSignup = new panelWin7Signup(m_Wanspd, m_tabSignup, m_WanInterface, m_rmImages, this);
            m_panelActivate = new panelActivate(m_Wanspd, m_tabSignup, m_WanInterface, m_rmImages, this);
            m_panelConnect = new panelConnect(m_Wanspd, m_tabSignup, m_WanInterface, m_rmImages, this);
            m_panelSupport = new panelSupport(m_rmImages, m_Wanspd, m_WanInterface, this);
            AddPage(m_tabSignup, new WanLitePanel[] { m_panelWelcome, m_panelSignup, m_panelActivate },
                    new string[] { "WELCOME", "SIGNUP", "ACTIVATE" },
                    new string[] { "IDS_TAB_WELCOME", "IDS_TAB_SIGNUP", "IDS_TAB_ACTIVATE" });
            AddPage(m_tabConnect, new WanLitePanel[] { m_panelConnect }, new string[] { "CONNECT" },
                    new string[] { "IDS_TAB_CONNECT" });
            AddPage(m_tabSupport, new WanLitePanel[] { m_panelSupport }, new string[] { "SUPPORT" },
                    new string[] { "IDS_TAB_SUPPORT" });
            m_tabSignup.TextChanged += new EventHandler(this.tabSignup_TextChanged);
            // 
            // m_ErrorPanel
            // 
            m_ErrorPanel = new ErrorPanel(this, m_WanInterface);
            m_ErrorPanel.Visible = false;
            // 
            // m_NotifyIcon
            // 
            this.m_NotifyIcon.Visible = false;
            this.m_NotifyIcon.DoubleClick += new System.EventHandler(this.NotifyIcon_DoubleClick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.BackColor = Wananc_common.GetBackgroundSolidColor();
            this.ClientSize = new System.Drawing.Size(800, 520);
            this.Controls.Add(this.m_ErrorPanel);
            this.Controls.Add(this.tabMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "MainForm";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            this.ResumeLayout(false);
        }
    }
}

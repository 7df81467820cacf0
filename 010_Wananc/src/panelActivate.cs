/*
 * Builds the activation page of a mobile broadband setup panel: a two-column list of hardware
 * identifiers, provider text and logo taken from an SPxmlData, and the links and buttons through
 * which the user starts activation. Setup runs the same chain from two places, the Load event and
 * UpdateCarrierInfo: load the strings, rebuild the hardware list, rebuild the signup-methods
 * control and button states, then run provider tasks. The identifier fields are set through public
 * properties and are read only when the list is built, so the list shows "-" for any value not set
 * by then. The method number chosen while the buttons are set up decides what the launch button's
 * click does later: start an external plugin and exit the app once it ends, or open the target
 * through the shell.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

namespace Wananc
{
	/// <summary>
	/// Reads and sets inherited fields such as m_Wanspd, m_WanInterface, m_MainForm, m_WanIsGSM and
	/// m_WanCarrierID; the constructor and UpdateCarrierInfo fill them, and every setup method
	/// works from them.
	/// </summary>
	public class panelActivate : WanLitePanel
	{
		#region Data members
		private IContainer components;
		private ListView listHWInfo;
		private RichTextBox lblMoreInfo;
		private LinkLabel linkSpInfo;
		private PictureBox spLogo;
		private RichTextBox lblInfoRequired;
		private Panel pnlMethodsLoc;
        private LinkLabel linkActivateWebPage;
        private WanLiteRichText lblSignup;
        private RichTextBox lblOnceActivated;
        private Label lblClickSignUp;
        private Label lblWebSignUp;
        private Button btnFinishActivation;
        private Button btnLaunchCarrierOTA;
        private RichTextBox FinishButtonInstructions;
        private RichTextBox OnlineActivationLabel;
        /// <summary>
        /// Name passed to AmIAlive.Running with true right before the carrier plugin process is
        /// started in btnLaunchCarrierOTA_Click.
        /// </summary>
        private string MUTEX_NAME_PLUGIN = "EvritraMobileBroadbandPluginRunning";
		#endregion
		
		#region Class initialization

        /// <summary>
        /// Replacement values for the %PROGRAM_FILES% token in the button target and plugin
        /// arguments; IsVista64 tests whether the x64 path exists.
        /// </summary>
        private const string PROGRAM_FILES_X32 = @"C:\Program Files";
        private const string PROGRAM_FILES_X64 = @"C:\Program Files (x86)";        

        // sample args: -t "Sierra Wireless MC5725 Modem Device" -w "%PROGRAM_FILES%\Dalradex Wireless\Self Activation\WMCSWI.dll"
        public const string DALRADEX_PLUGIN_SIERRA_ARGS = "-t \"Sierra Wireless MC5725 Modem Device\" -w \"%PROGRAM_FILES%\\Dalradex Wireless\\Self Activation\\WMCSWI.dll\"";

        // sample args: -t "Qualcomm HS-USB Modem 9202" -w "%PROGRAM_FILES%\Dalradex Wireless\Self Activation\WMCQU2.dll"
        public const string DALRADEX_PLUGIN_QUALCOM_ARGS = "-t \"Qualcomm HS-USB Modem 9202\" -w \"%PROGRAM_FILES%\\Dalradex Wireless\\Self Activation\\WMCQU2.dll\"";

        /// <summary>
        /// Identifier fields default to "-" so the hardware list shows a placeholder until a caller
        /// sets them through these properties; later changes appear only after the next list
        /// rebuild.
        /// </summary>
        private string m_sESN = "-";
        public string CarrierESN
        {
            get { return m_sESN; }
            set { m_sESN = value; }
        }

        private string m_sIMEI = "-";
        public string CarrierIMEI
        {
            get { return m_sIMEI; }
            set { m_sIMEI = value; }
        }

        private string m_sICCID = "-";
        public string CarrierICCID
        {
            get { return m_sICCID; }
            set { m_sICCID = value; }
        }

        private string m_sIMSI = "-";
        public string CarrierIMSI
        {
            get { return m_sIMSI; }
            set { m_sIMSI = value; }
        }


        private string m_sDriverVer = "-";
        public string DriverVer
        {
            get { return m_sDriverVer; }
            set { m_sDriverVer = value; }
        }


        private string m_sFirmwareVer = "-";
        public string FirmwareVer
        {
            get { return m_sFirmwareVer; }
            set { m_sFirmwareVer = value; }
        }

        /// <summary>
        /// Recomputed from m_WanActivationState on every list build and kept as text for the list
        /// cell and its tooltip.
        /// </summary>
        private string m_sActivationState = "-";

        /// <summary>
        /// Current signup-methods control; each setup replaces it, first removing the old one from
        /// Controls and disposing it.
        /// </summary>
        private volatile SignupMethodsControl m_Signupmethods;
        private bool m_bInitializationCompleted = false;
        public bool InitializationCompleted
        {
            get { return m_bInitializationCompleted; }
            set { m_bInitializationCompleted = value; }
        }
		
		/// <summary>
		/// Creates the child controls first, then stores the provider data, parent tab, interface,
		/// image resources and main form; no page content is filled in until Load or
		/// UpdateCarrierInfo runs.
		/// </summary>
		public panelActivate(SPxmlData spd, WanLiteTabPage ParentTab, DetectWanInterface.DetectWanIF WanInterface,System.Resources.ResourceManager rmImages, MainForm mainPanel)			
		{
			InitializeComponent();
			
			m_Wanspd = spd;
			m_ParentTab = ParentTab;
            m_WanInterface = WanInterface;
            m_rmImages = rmImages;
            m_MainForm = mainPanel;
		}
		
		/// <summary>
		/// Refreshes the page for a new carrier: stores the GSM state (0 selects the single ESN
		/// row, any other value the IMEI, ICCID and IMSI rows), the provider data and the carrier
		/// ID, then reruns the Load chain without profile creation or focus. A failing step throws,
		/// is caught and logged, and the later steps are skipped, so the page can be left partly
		/// updated.
		/// </summary>
		public void UpdateCarrierInfo(SPxmlData spd, DetectWanInterface.CARRIER_ID carrierID, int GsmState)
		{
			const string FUNC = "panelActivate.UpdateCarrierInfo: ";
            Wantracelog.LogEntry(FUNC + "Entered");
            try
            {
                m_WanIsGSM = GsmState;
                m_Wanspd = spd;
                m_WanCarrierID = carrierID;

                // remove signup methods control
                if (m_Signupmethods != null)
                {
                    this.Controls.Remove(m_Signupmethods);
                    m_Signupmethods.Dispose();
                }




                // Requires a length above 1, so an empty or one-character resource name leaves the
                // current logo in place; the name is used as a key into the image resource
                // manager.
                if (m_Wanspd.LogoImageOnWhite.Length > 1)
                {
                    spLogo.Image = (Image)m_rmImages.GetObject(m_Wanspd.LogoImageOnWhite);
                }

                // Each step logs its own exception and returns false; turning that into a throw
                // stops the remaining steps.
                if (panelActivate_LoadStrings() == false)
                    throw new Exception("Unable to load strings");
                if (panelActivate_CreateHwList() == false)
                    throw new Exception("Unable to create HW ListView");
                if (panelActivate_AddSignupMethodsPanel() == false)
                    throw new Exception("Unable to add signup methods to panelActivate_Load");
                
                panelActivate_ProviderCustomTasks();
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(FUNC + "***Exception: " + ex.Message);
            }
			Wantracelog.LogEntry(FUNC + "Exited");
			
		}

		/// <summary>
		/// Counts the machine as 64-bit when the x86 Program Files folder exists; an exception
		/// during the check is logged and counts as false.
		/// </summary>
		private bool IsVista64()
        {
            const string FUNC = "IsVista64: ";
            Wantracelog.LogEntry(FUNC + "Entered");
            bool bResult = false;

            try
            {
                if(Directory.Exists(PROGRAM_FILES_X64))
                    bResult = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(FUNC + "***Exception: " + ex.Message);
            }
            Wantracelog.LogEntry(FUNC + "Exited, result = " + Wananc_common.ToString(bResult));
            return bResult;
        }

        // flag to identify if this is 64bit os environment
        private bool m_b64BitOS = false;

		/// <summary>
		/// Sets up everything around the signup area: the signup text, a new SignupMethodsControl
		/// placed where pnlMethodsLoc sits, the web activation link, the finish button and the
		/// carrier launch button. It also sets button_method_postion and the launch button's Tag,
		/// which btnLaunchCarrierOTA_Click depends on. Returns true only when no step threw.
		/// </summary>
		private bool panelActivate_AddSignupMethodsPanel()
		{
            const string FUNC = "panelActivate_AddSignupMethodsPanel: ";
            Wantracelog.LogEntry(FUNC + "Entered");
			bool bResult = false;
			string sButtonTarget = "";
			
			try
			{
                // Stored in a field because btnLaunchCarrierOTA_Click expands the plugin arguments
                // with the same choice.
                m_b64BitOS = IsVista64();
				lblSignup.Rtf = m_Wanspd.ActivateMethods;
                // The accessible name takes the plain text of the RTF just assigned.
                lblSignup.AccessibleName = lblSignup.Text;
                lblSignup.BringToFront();

                // Load and each update make a new one for its place: drop the one there before.
                if (m_Signupmethods != null)
                {
                    this.Controls.Remove(m_Signupmethods);
                    m_Signupmethods.Dispose();
                }
                m_Signupmethods = new SignupMethodsControl(m_rmImages, m_Wanspd, m_WanInterface, m_MainForm);
				// pnlMethodsLoc is hidden and serves only to mark the position of the new control.
				m_Signupmethods.Location = new Point(pnlMethodsLoc.Location.X ,pnlMethodsLoc.Location.Y );
				this.Controls.Add(m_Signupmethods);
				
                // A null or empty association gives 0, which hides the launch button further down;
                // otherwise the text is parsed, so "2" gives 2, and a non-numeric value makes
                // Convert.ToInt32 throw, which is caught below and makes the method return false.
                if (m_Wanspd.ActivateButtonAssociation != null)
                {
                    if (m_Wanspd.ActivateButtonAssociation.Length > 0)
                    {
                        button_method_postion = Convert.ToInt32(m_Wanspd.ActivateButtonAssociation);
                    }
                    else
                    {
                        button_method_postion = 0;
                    }
                }
                else
                {
                    button_method_postion = 0;
                }

                
                // Any non-empty link association shows the web link with ActivateLinkText and its
                // label with ActivateMethodText1; an empty one hides both.
                if (m_Wanspd.ActivateLinkAssociation.Length > 0)
                {
                    SetLabelText(OnlineActivationLabel, m_Wanspd.ActivateMethodText1);
                    linkActivateWebPage.Text = m_Wanspd.ActivateLinkText;
                    OnlineActivationLabel.Visible = true;
                    linkActivateWebPage.Visible = true;
                }
                else
                {
                    linkActivateWebPage.Visible = false;
                    OnlineActivationLabel.Visible = false;
                }

                // The finish button appears only when it has text, and its instructions appear
                // only when the button does and ActivateMethodText3 is non-empty.
                if (m_Wanspd.ActivateMethodText2.Length > 0)
                {
                    btnFinishActivation.Text = m_Wanspd.ActivateMethodText2;
                    btnFinishActivation.Visible = true;
                    if (m_Wanspd.ActivateMethodText3.Length > 0)
                    {
                        SetLabelText(FinishButtonInstructions, m_Wanspd.ActivateMethodText3);
                        FinishButtonInstructions.Visible = true;
                    }
                    else
                    {
                        FinishButtonInstructions.Visible = false;
                    }
                }
                else
                {
                    btnFinishActivation.Visible = false;
                    FinishButtonInstructions.Visible = false;
                }

                // Any non-zero method number sets up the launch button; zero hides it together
                // with the click-signup label.
                if (button_method_postion != 0)
                {
                    #region Activation required
                    // Sets the label text even when no link association showed it above; its
                    // visibility is settled by the button checks that follow.
                    SetLabelText(OnlineActivationLabel, m_Wanspd.ActivateMethodText1);
                    btnLaunchCarrierOTA.Text = m_Wanspd.ActivateButtonText;
                    btnLaunchCarrierOTA.AccessibleDescription = m_Wanspd.ActivateButtonText;
                    btnLaunchCarrierOTA.AccessibleName = m_Wanspd.ActivateButtonText;

                    // have to replace variables in file path.
                    if (m_b64BitOS)
                    {
                        // Expands the %PROGRAM_FILES% token. On a 64-bit system,
                        // "%PROGRAM_FILES%\Dalradex Wireless\Self Activation\WMCSWI.dll" becomes
                        // "C:\Program Files (x86)\Dalradex Wireless\Self Activation\WMCSWI.dll".
                        sButtonTarget = m_Wanspd.ActivateButtonTarget.Replace(@"%PROGRAM_FILES%", PROGRAM_FILES_X64);
                    }
                    else
                    {
                        sButtonTarget = m_Wanspd.ActivateButtonTarget.Replace(@"%PROGRAM_FILES%", PROGRAM_FILES_X32);
                    }

                    // The Tag holds the expanded target, and the click handler starts exactly this
                    // path.
                    btnLaunchCarrierOTA.Tag = sButtonTarget;



                    bool bHasButton = false;
                    // Button text must be longer than one character to count as present; only then
                    // does the signup text switch to the plugin variant and the label show.
                    if (btnLaunchCarrierOTA.Text.Length > 1)
                    {
                        bHasButton = true;
                    }

                    if (bHasButton == true)
                    {
                        btnLaunchCarrierOTA.Visible = true;
                        btnLaunchCarrierOTA.Enabled = true;
                        lblSignup.Rtf = m_Wanspd.ActivateMethodsWithPlugin;
                        lblSignup.AccessibleName = lblSignup.Text;
                        OnlineActivationLabel.Visible = true;
                    }
                    else
                    {
                        btnLaunchCarrierOTA.Visible = false;
                        btnLaunchCarrierOTA.Enabled = false;
                        lblClickSignUp.Visible = false;
                    }
                    #endregion
                    #region whether finished button need to disable.
                    // && binds tighter than ||, so this is true when the readiness result is
                    // WR_MANAGABILITYNOLOAD, or when the method is the carrier plugin and the
                    // expanded target file does not exist; in either case the button stays visible
                    // if shown above but is disabled, and the label is hidden.
                    if ((m_WanReadyResult == DetectWanInterface.WanReturnCode.WR_MANAGABILITYNOLOAD) ||
                        (File.Exists(sButtonTarget) == false) && button_method_postion == (int)WanActivateMethod.AM_STARTCARRIERPLUGIN
                        )
                    {
                        Wantracelog.LogEntry("DEBUG: WARNING! Unable to location file: " + sButtonTarget);
                        btnLaunchCarrierOTA.Enabled = false;
                        OnlineActivationLabel.Visible = false;
                    }
                    #endregion
                }
                else
                {
                    btnLaunchCarrierOTA.Visible = false;
                    btnLaunchCarrierOTA.Enabled = false;
                    lblClickSignUp.Visible = false;
                }
				
				bResult = true;
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(FUNC + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(FUNC + "Exited");
			return bResult;
		}
		
		/// <summary>
		/// Fills the fixed texts. The once-activated message is a format string whose {0} gets one
		/// fixed name when m_MainForm.ACIsInstalled is true, otherwise the connect-with-Windows
		/// resource text. A malformed format string makes string.Format throw, which is logged and
		/// returns false.
		/// </summary>
		private bool panelActivate_LoadStrings()
		{
			const string FUNC = "panelActivate_LoadStrings: ";
            Wantracelog.LogEntry(FUNC + "Entered");
			bool bResult = false;
			try
			{
                lblMoreInfo.Text = m_Wanspd.WelcomeTandCLinkText;
				linkSpInfo.Text = m_Wanspd.WelcomeTandCLinkTarget;

                SetLabelText(lblInfoRequired, StringResAccess.GetString("IDS_PHONE_ACTIVATION"));
                string str1 = StringResAccess.GetString("IDS_ONCE_ACTIVATED");
                if (m_MainForm.ACIsInstalled)
                {
                    str1 = string.Format(str1, "Access Connections");
                }
                else
                {
                    str1 = string.Format(str1, StringResAccess.GetString("IDS_CONNECT_WITH_WINDOWS"));
                    // Hides the message unless the OS version is 6.x with minor 1 or above: 6.0
                    // hides it, 6.1 shows it, and 10.0 hides it because the major is not 6.
                    // Nothing in this class sets it visible again, so once hidden it stays hidden
                    // on later updates.
                    if ((System.Environment.OSVersion.Version.Major != 6) || (System.Environment.OSVersion.Version.Minor < 1))
                    {
                        lblOnceActivated.Visible = false;
                    }
                }
                SetLabelText(lblOnceActivated, str1);
				
                bResult = true;
			}
			catch (Exception ex)
			{
				Wantracelog.LogEntry(FUNC + "***Exception: " + ex.Message);
			}
			Wantracelog.LogEntry(FUNC + "Exited");
			return bResult;		
		}

        /// <summary>
        /// Two overloads let the same call work on a Label and on a RichTextBox; both set Text.
        /// </summary>
        void SetLabelText(Label labelId, string sText)
        {
            labelId.Text = sText;
        }

        void SetLabelText(RichTextBox labelId, string sText)
        {
            labelId.Text = sText;
        }
		
        /// <summary>
        /// Runs the same chain as UpdateCarrierInfo, then also creates the WAN profile for the
        /// current interface and carrier and puts focus on the signup text. Any exception is
        /// logged, and the steps after it are skipped.
        /// </summary>
        private void panelActivate_Load(object sender, EventArgs e)
        {
            const string FUNC = "panelActivate_Load: ";
            Wantracelog.LogEntry(FUNC + "Entered");

            try
            {
                if (m_Wanspd.LogoImageOnWhite.Length > 1)
                {
                    spLogo.Image = (Image)m_rmImages.GetObject(m_Wanspd.LogoImageOnWhite);
                }

                if (panelActivate_LoadStrings() == false)
                    throw new Exception("Unable to load strings");
                if (panelActivate_CreateHwList() == false)
                    throw new Exception("Unable to create HW ListView");
                if (panelActivate_AddSignupMethodsPanel() == false)
                    throw new Exception("Unable to add signup methods to panelActivate_Load");
                panelActivate_ProviderCustomTasks();
                Wananc_common.CreateWanProfile(m_WanInterface, m_WanCarrierID);
                lblSignup.Focus();
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(FUNC + "***Exception: " + ex.Message);
            }
            Wantracelog.LogEntry(FUNC + "Exited");
        }

        /// <summary>
        /// Clear removes both items and columns, so the two columns are added back each time, each
        /// taking half the width less one pixel: a 573-pixel list gives 286 and 286 after
        /// truncation. GSM state 0 gives one identifier row and any other value three; adapter,
        /// driver, firmware and activation rows follow, for 5 or 7 rows in all. Each row's Tag
        /// names the value it shows.
        /// </summary>
        private bool panelActivate_CreateHwList()
        {
            const string FUNC = "panelActivate_CreateHwList: ";
            Wantracelog.LogEntry(FUNC + "Entered");
            bool bResult = false;

            try
            {
                listHWInfo.Clear();

                double dblWidthScale = 0.5;
                listHWInfo.Columns.Add("PropertyName", (int)((listHWInfo.Width - 1) * dblWidthScale), HorizontalAlignment.Left);
                listHWInfo.Columns.Add("PropertyValue", (int)((listHWInfo.Width - 1) * (1 - dblWidthScale)), HorizontalAlignment.Left);
                ListViewItem li = new ListViewItem();

                if (m_WanIsGSM == 0)
                {
                    li.Text = StringResAccess.GetString("CardIDStringUNDP");
                    li.SubItems.Add(m_sESN);
                    li.ToolTipText = li.Text + " " + m_sESN;
                    li.Tag = "ESN";
                    listHWInfo.Items.Add(li);
                }
                else
                {
                    li.Text = StringResAccess.GetString("CardIDStringGSM");
                    li.SubItems.Add(m_sIMEI);
                    li.ToolTipText = li.Text + " " + m_sIMEI;
                    li.Tag = "IMEI";
                    listHWInfo.Items.Add(li);

                    li = new ListViewItem();
                    li.Text = StringResAccess.GetString("SIMIDString");
                    li.SubItems.Add(m_sICCID);
                    li.ToolTipText = li.Text + " " + m_sICCID;
                    li.Tag = "ICCID";
                    listHWInfo.Items.Add(li);

                    li = new ListViewItem();
                    li.Text = StringResAccess.GetString("SubscriberIDString");
                    li.SubItems.Add(m_sIMSI);
                    li.ToolTipText = li.Text + " " + m_sIMSI;
                    li.Tag = "IMSI";                    
                    listHWInfo.Items.Add(li);
                }

                li = new ListViewItem();
                li.Text = StringResAccess.GetString("AdapterDescrString");
                li.SubItems.Add(m_shwID);
                li.ToolTipText = li.Text + " " + m_shwID;
                li.Tag = "HWID";
                listHWInfo.Items.Add(li);

                li = new ListViewItem();
                li.Text = StringResAccess.GetString("DriverVersionString");
                li.SubItems.Add(m_sDriverVer);
                li.ToolTipText = li.Text + " " + m_sDriverVer;
                li.Tag = "DRIVERVER";                
                listHWInfo.Items.Add(li);

                li = new ListViewItem();
                li.Text = StringResAccess.GetString("FirmwareVersionString");
                li.SubItems.Add(m_sFirmwareVer);
                li.ToolTipText = li.Text + " " + m_sFirmwareVer;
                li.Tag = "FWVER";
                listHWInfo.Items.Add(li);

                li = new ListViewItem();
                li.Text = StringResAccess.GetString("ActivationStatusString");
                // Converted on every build so the row matches the activation state at the moment
                // of the rebuild.
                m_sActivationState = Wananc_common.ToString(m_WanActivationState);
                li.SubItems.Add(m_sActivationState);
                li.ToolTipText = li.Text + " " + m_sActivationState;
                li.Tag = "ACTIVATION";
                listHWInfo.Items.Add(li);

                bResult = true;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(FUNC + "***Exception:" + ex.Message);
            }
            Wantracelog.LogEntry(FUNC + "Exited");
			return bResult;
        }
		
		/// <summary>
		/// Opens the provider's terms file through the shell when a non-empty path is set; it runs
		/// on every setup, so each Load and each UpdateCarrierInfo opens it again. A failure to
		/// start is logged and otherwise ignored.
		/// </summary>
		private void panelActivate_ProviderCustomTasks()
		{
            const string FUNC = "panelActivate_ProviderCustomTasks: ";
			Wantracelog.LogEntry(FUNC + "Entered, Carrier = " + m_WanCarrierID.ToString());
			
            try
            {

                if (m_Wanspd.ActivateTandCFile != null && m_Wanspd.ActivateTandCFile.Length > 0)
                {
                    System.Diagnostics.Process.Start(m_Wanspd.ActivateTandCFile);
                }

            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(FUNC + "***Exception:" + ex.Message);
            }
			Wantracelog.LogEntry(FUNC + "Exited");
		}

        /// <summary>
        /// Uses the link's displayed text as the address; panelActivate_LoadStrings set that text
        /// from WelcomeTandCLinkTarget.
        /// </summary>
        private void linkSpInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            string strLink = ((LinkLabel)sender).Text;
            Wananc_common.LaunchWebSite(strLink);
        }
		
        private void btnActivateNow_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns the part after the last backslash, so "C:\A\b.exe" gives "b.exe"; a path with no
        /// backslash comes back whole, null or empty gives an empty string, and a trailing
        /// backslash also yields an empty string.
        /// </summary>
        private string _GetRequestControlAppName(string strFullPath)
        {
            if (strFullPath == null) return "";
            if (strFullPath.Length == 0) return "";
            string strAppName;
            int i;

            i = strFullPath.LastIndexOf("\\");
            if (i == -1)
            {
                strAppName = strFullPath;
            }
            else
            {
                strAppName = strFullPath.Substring(i + 1, strFullPath.Length - i - 1);
            }

            return strAppName;
        }

        /// <summary>
        /// Links embedded in the signup RTF open the clicked link text as a web address.
        /// </summary>
        private void lblSignup_LinkClicked(object sender, LinkClickedEventArgs e)
		{
			Wantracelog.LogEntry("lblSignup_LinkClicked Entered, Link clicked = " + e.LinkText);
			
			Wananc_common.LaunchWebSite(e.LinkText);
			Wantracelog.LogEntry("lblSignup_LinkClicked Exited");
		}

        /// <summary>
        /// Opens ActivateLinkTarget, not the displayed text, which came from ActivateLinkText.
        /// </summary>
        private void linkActivateWebPage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Wananc_common.LaunchWebSite(m_Wanspd.ActivateLinkTarget);
        }

        /// <summary>
        /// Shows the progress dialog modally, so the page is blocked until it closes.
        /// </summary>
        private void btnFinishActivation_Click(object sender, EventArgs e)
        {
            ActivationProgressDialog apgd = new ActivationProgressDialog(m_WanInterface);
            apgd.ShowDialog();
        }

        #endregion

        private void lblOnlineAct_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Method number set in panelActivate_AddSignupMethodsPanel; 0 means none, and the click
        /// handler acts only on AM_STARTCARRIERPLUGIN or AM_BROWSERLAUNCH.
        /// </summary>
        int button_method_postion = 0;
        /// <summary>
        /// Does nothing unless the Tag holds a target. For the plugin method it picks the argument
        /// set, expands %PROGRAM_FILES%, turns off NIC mode, releases the device, marks the mutex,
        /// waits one second, starts the plugin, hides the main form, waits for the plugin to exit
        /// and then exits the app. For browser launch it only starts the target through the shell.
        /// </summary>
        private void btnLaunchCarrierOTA_Click(object sender, EventArgs e)
        {
           const string FUNC = "btnLaunchCarrierOTA_Click: ";
            Wantracelog.LogEntry(FUNC + "Entered");
            string plugin_args = "";
            DetectWanInterface.WanHardwareId hwid = DetectWanInterface.WanHardwareId.WHI_NONE;
           try
           {
               Cursor.Current = Cursors.WaitCursor;
               if (btnLaunchCarrierOTA.Tag != null && btnLaunchCarrierOTA.Tag.ToString().Length > 0)
               {
                   if (button_method_postion == (int)WanActivateMethod.AM_STARTCARRIERPLUGIN)
                   {
                       Wantracelog.LogEntry(btnLaunchCarrierOTA.Tag.ToString());
                       Wantracelog.LogEntry(m_Wanspd.ActivateButtonParameters.ToString());
                       Wantracelog.LogEntry(m_Wanspd.ActivateButtonParameters2.ToString());
                       // For this one carrier ID, the second parameter set replaces the first when
                       // the hardware is WHI_HL7565; the change is written into m_Wanspd, so it
                       // persists for later clicks.
                       if (Wananc_common.GetCarrierID(m_WanInterface) == DetectWanInterface.CARRIER_ID.CID_DALRADEX)
                       {
                           m_WanInterface.DWIFWcGetHwID(out hwid);
                           if (hwid == DetectWanInterface.WanHardwareId.WHI_HL7565)
                           {
                               m_Wanspd.ActivateButtonParameters = m_Wanspd.ActivateButtonParameters2;
                           }
                           else
                           {
                               m_Wanspd.ActivateButtonParameters = m_Wanspd.ActivateButtonParameters;
                           }
                       }
                       // have to replace variables in file path.
                       if (m_b64BitOS)
                       {
                           plugin_args = m_Wanspd.ActivateButtonParameters.Replace(@"%PROGRAM_FILES%", PROGRAM_FILES_X64);
                       }
                       else
                       {
                           plugin_args = m_Wanspd.ActivateButtonParameters.Replace(@"%PROGRAM_FILES%", PROGRAM_FILES_X32);
                       }
                       Wantracelog.LogEntry(plugin_args);
                       Wantracelog.LogEntry(FUNC + " -- Calling to disable NIC mode");
                       Wananc_common.SetNICMode(m_WanInterface, 0);	//Disable the NIC mode.
                       Wananc_common.ReleaseWithRadioOn(m_WanInterface); //Release and WITH Radio ON

                       AmIAlive.Running(MUTEX_NAME_PLUGIN, true);
                       System.Threading.Thread.Sleep(1000);
                       System.Diagnostics.Process p = System.Diagnostics.Process.Start(btnLaunchCarrierOTA.Tag.ToString(), plugin_args);
                       m_MainForm.Visible = false;
                       // WaitForExit blocks the UI thread, so the hidden app does nothing until
                       // the plugin ends, and then it exits whatever the plugin's outcome.
                       p.WaitForExit();
                       m_MainForm.MainForm_ExitApp();
                   }
                   else if (button_method_postion == (int)WanActivateMethod.AM_BROWSERLAUNCH)
                   {
                       System.Diagnostics.Process.Start(btnLaunchCarrierOTA.Tag.ToString());
                   }


               }
               // Reached only when nothing above throws; an exception goes straight to the log.
               Cursor.Current = Cursors.Default;
           }
           catch (Exception ex)
           {
               Wantracelog.LogEntry(FUNC + "***Exception:" + ex.Message);
           }

           Wantracelog.LogEntry(FUNC + "Exited");
        }

        /// <summary>
        /// Disposes components only on the disposing path and only when it is not null; the base
        /// class disposes the child controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every child control, sets positions, sizes, fonts and initial visibility, wires
        /// the click, link and Load handlers, and adds all the controls to this panel. Most action
        /// controls start hidden and are shown by the setup methods as the provider data allows.
        /// </summary>
        private void InitializeComponent()
        {
            this.listHWInfo = new System.Windows.Forms.ListView();
            this.lblMoreInfo = new System.Windows.Forms.RichTextBox();
            this.linkSpInfo = new System.Windows.Forms.LinkLabel();
            this.spLogo = new System.Windows.Forms.PictureBox();
            this.lblInfoRequired = new System.Windows.Forms.RichTextBox();
            this.pnlMethodsLoc = new System.Windows.Forms.Panel();
            this.linkActivateWebPage = new System.Windows.Forms.LinkLabel();
            this.lblSignup = new Wananc.WanLiteRichText();
            this.lblOnceActivated = new System.Windows.Forms.RichTextBox();
            this.lblClickSignUp = new System.Windows.Forms.Label();
            this.lblWebSignUp = new System.Windows.Forms.Label();
            this.btnFinishActivation = new System.Windows.Forms.Button();
            this.btnLaunchCarrierOTA = new System.Windows.Forms.Button();
            this.FinishButtonInstructions = new System.Windows.Forms.RichTextBox();
            this.OnlineActivationLabel = new System.Windows.Forms.RichTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.spLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // listHWInfo
            // 
            this.listHWInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.listHWInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.listHWInfo.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.listHWInfo.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listHWInfo.Location = new System.Drawing.Point(8, 208);
            this.listHWInfo.MultiSelect = false;
            this.listHWInfo.Name = "listHWInfo";
            this.listHWInfo.Size = new System.Drawing.Size(573, 138);
            this.listHWInfo.TabIndex = 4;
            this.listHWInfo.UseCompatibleStateImageBehavior = false;
            this.listHWInfo.View = System.Windows.Forms.View.Details;
            // 
            // lblMoreInfo
            // 
            this.lblMoreInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblMoreInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblMoreInfo.Location = new System.Drawing.Point(614, 255);
            this.lblMoreInfo.Name = "lblMoreInfo";
            this.lblMoreInfo.Size = new System.Drawing.Size(128, 33);
            this.lblMoreInfo.TabIndex = 29;
            this.lblMoreInfo.Text = "lblMoreInfo";
            this.lblMoreInfo.Visible = false;
            // 
            // linkSpInfo
            // 
            this.linkSpInfo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.linkSpInfo.AutoSize = true;
            this.linkSpInfo.Location = new System.Drawing.Point(614, 241);
            this.linkSpInfo.Name = "linkSpInfo";
            this.linkSpInfo.Size = new System.Drawing.Size(54, 13);
            this.linkSpInfo.TabIndex = 28;
            this.linkSpInfo.TabStop = true;
            this.linkSpInfo.Text = "linkSpInfo";
            this.linkSpInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSpInfo_LinkClicked);
            // 
            // spLogo
            // 
            this.spLogo.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.spLogo.Location = new System.Drawing.Point(617, 30);
            this.spLogo.Name = "spLogo";
            this.spLogo.Size = new System.Drawing.Size(150, 75);
            this.spLogo.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.spLogo.TabIndex = 27;
            this.spLogo.TabStop = false;
            // 
            // lblInfoRequired
            // 
            this.lblInfoRequired.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblInfoRequired.BackColor = System.Drawing.SystemColors.Window;
            this.lblInfoRequired.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblInfoRequired.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblInfoRequired.Location = new System.Drawing.Point(8, 170);
            this.lblInfoRequired.Name = "lblInfoRequired";
            this.lblInfoRequired.ReadOnly = true;
            this.lblInfoRequired.Size = new System.Drawing.Size(761, 31);
            this.lblInfoRequired.TabIndex = 3;
            this.lblInfoRequired.Text = "lblInfoRequired";
            // 
            // pnlMethodsLoc
            // 
            this.pnlMethodsLoc.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.pnlMethodsLoc.Location = new System.Drawing.Point(94, 1);
            this.pnlMethodsLoc.Name = "pnlMethodsLoc";
            this.pnlMethodsLoc.Size = new System.Drawing.Size(253, 40);
            this.pnlMethodsLoc.TabIndex = 31;
            this.pnlMethodsLoc.Visible = false;
            // 
            // linkActivateWebPage
            // 
            this.linkActivateWebPage.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.linkActivateWebPage.AutoSize = true;
            this.linkActivateWebPage.Location = new System.Drawing.Point(8, 398);
            this.linkActivateWebPage.Name = "linkActivateWebPage";
            this.linkActivateWebPage.Size = new System.Drawing.Size(110, 13);
            this.linkActivateWebPage.TabIndex = 7;
            this.linkActivateWebPage.TabStop = true;
            this.linkActivateWebPage.Text = "linkActivateWebPage";
            this.linkActivateWebPage.Visible = false;
            this.linkActivateWebPage.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkActivateWebPage_LinkClicked);
            // 
            // lblSignup
            // 
            this.lblSignup.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblSignup.BackColor = System.Drawing.SystemColors.Window;
            this.lblSignup.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblSignup.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.lblSignup.Location = new System.Drawing.Point(9, 6);
            this.lblSignup.Name = "lblSignup";
            this.lblSignup.ReadOnly = true;
            this.lblSignup.Size = new System.Drawing.Size(589, 122);
            this.lblSignup.TabIndex = 0;
            this.lblSignup.Text = "";
            this.lblSignup.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.lblSignup_LinkClicked);
            // 
            // lblOnceActivated
            // 
            this.lblOnceActivated.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblOnceActivated.BackColor = System.Drawing.SystemColors.Window;
            this.lblOnceActivated.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.lblOnceActivated.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblOnceActivated.Location = new System.Drawing.Point(8, 427);
            this.lblOnceActivated.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblOnceActivated.Name = "lblOnceActivated";
            this.lblOnceActivated.ReadOnly = true;
            this.lblOnceActivated.Size = new System.Drawing.Size(626, 34);
            this.lblOnceActivated.TabIndex = 8;
            this.lblOnceActivated.Text = "lblOnceActivated";
            // 
            // lblClickSignUp
            // 
            this.lblClickSignUp.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblClickSignUp.AutoSize = true;
            this.lblClickSignUp.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblClickSignUp.Location = new System.Drawing.Point(616, 288);
            this.lblClickSignUp.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblClickSignUp.Name = "lblClickSignUp";
            this.lblClickSignUp.Size = new System.Drawing.Size(84, 15);
            this.lblClickSignUp.TabIndex = 35;
            this.lblClickSignUp.Text = "lblClickSignUp";
            this.lblClickSignUp.Visible = false;
            // 
            // lblWebSignUp
            // 
            this.lblWebSignUp.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.lblWebSignUp.AutoSize = true;
            this.lblWebSignUp.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblWebSignUp.Location = new System.Drawing.Point(614, 226);
            this.lblWebSignUp.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblWebSignUp.Name = "lblWebSignUp";
            this.lblWebSignUp.Size = new System.Drawing.Size(86, 15);
            this.lblWebSignUp.TabIndex = 36;
            this.lblWebSignUp.Text = "lblWebSignUp";
            this.lblWebSignUp.Visible = false;
            // 
            // btnFinishActivation
            // 
            this.btnFinishActivation.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnFinishActivation.Location = new System.Drawing.Point(11, 142);
            this.btnFinishActivation.Name = "btnFinishActivation";
            this.btnFinishActivation.Size = new System.Drawing.Size(107, 23);
            this.btnFinishActivation.TabIndex = 2;
            this.btnFinishActivation.Text = "btnFinishActivation";
            this.btnFinishActivation.UseVisualStyleBackColor = true;
            this.btnFinishActivation.Visible = false;
            this.btnFinishActivation.Click += new System.EventHandler(this.btnFinishActivation_Click);
            // 
            // btnLaunchCarrierOTA
            // 
            this.btnLaunchCarrierOTA.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.btnLaunchCarrierOTA.AutoSize = true;
            this.btnLaunchCarrierOTA.Location = new System.Drawing.Point(11, 393);
            this.btnLaunchCarrierOTA.Name = "btnLaunchCarrierOTA";
            this.btnLaunchCarrierOTA.Size = new System.Drawing.Size(120, 23);
            this.btnLaunchCarrierOTA.TabIndex = 6;
            this.btnLaunchCarrierOTA.Text = "btnLaunchCarrierOTA";
            this.btnLaunchCarrierOTA.UseVisualStyleBackColor = true;
            this.btnLaunchCarrierOTA.Visible = false;
            this.btnLaunchCarrierOTA.Click += new System.EventHandler(this.btnLaunchCarrierOTA_Click);
            // 
            // FinishButtonInstructions
            // 
            this.FinishButtonInstructions.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.FinishButtonInstructions.BackColor = System.Drawing.SystemColors.Window;
            this.FinishButtonInstructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.FinishButtonInstructions.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FinishButtonInstructions.ForeColor = System.Drawing.SystemColors.ControlText;
            this.FinishButtonInstructions.Location = new System.Drawing.Point(124, 145);
            this.FinishButtonInstructions.Name = "FinishButtonInstructions";
            this.FinishButtonInstructions.ReadOnly = true;
            this.FinishButtonInstructions.Size = new System.Drawing.Size(474, 20);
            this.FinishButtonInstructions.TabIndex = 1;
            this.FinishButtonInstructions.Text = "FinishButtonInstructions";
            // 
            // OnlineActivationLabel
            // 
            this.OnlineActivationLabel.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.OnlineActivationLabel.BackColor = System.Drawing.SystemColors.Window;
            this.OnlineActivationLabel.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.OnlineActivationLabel.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.OnlineActivationLabel.ForeColor = System.Drawing.SystemColors.ControlText;
            this.OnlineActivationLabel.Location = new System.Drawing.Point(11, 367);
            this.OnlineActivationLabel.Name = "OnlineActivationLabel";
            this.OnlineActivationLabel.ReadOnly = true;
            this.OnlineActivationLabel.Size = new System.Drawing.Size(570, 20);
            this.OnlineActivationLabel.TabIndex = 5;
            this.OnlineActivationLabel.Text = "OnlineActivationLabel";
            // 
            // panelActivate
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.OnlineActivationLabel);
            this.Controls.Add(this.FinishButtonInstructions);
            this.Controls.Add(this.btnLaunchCarrierOTA);
            this.Controls.Add(this.btnFinishActivation);
            this.Controls.Add(this.lblWebSignUp);
            this.Controls.Add(this.lblClickSignUp);
            this.Controls.Add(this.lblOnceActivated);
            this.Controls.Add(this.lblSignup);
            this.Controls.Add(this.linkActivateWebPage);
            this.Controls.Add(this.pnlMethodsLoc);
            this.Controls.Add(this.lblInfoRequired);
            this.Controls.Add(this.lblMoreInfo);
            this.Controls.Add(this.linkSpInfo);
            this.Controls.Add(this.listHWInfo);
            this.Controls.Add(this.spLogo);
            this.Name = "panelActivate";
            this.Size = new System.Drawing.Size(778, 478);
            this.Load += new System.EventHandler(this.panelActivate_Load);
            ((System.ComponentModel.ISupportInitialize)(this.spLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Lets outside code show or hide the web activation link; the next run of
        /// panelActivate_AddSignupMethodsPanel sets it again from the provider data.
        /// </summary>
        public bool ConnectLinkVisible
        {
            get
            {
                return linkActivateWebPage.Visible;
            }
            set
            {
                linkActivateWebPage.Visible = value;
            }
        }    

	}
}

/*
 * Runs the welcome panel's text area: on load it replaces the placeholder text with a welcome line
 * and a please-wait line and hides the PIN link, after which callers append free text through
 * panelWelcome_AddMessage or status lines through panelWelcome_AddErrorMessage. The error method
 * builds its lines from the fields m_WanReadyResult and m_WanSimState, so those must hold current
 * values before it is called. Each method logs its entry and exit and catches any exception,
 * logging only its message instead of passing it on.
 */
#pragma warning disable 1591

using System;
using System.Resources;
using System.Windows.Forms;
using DetectWanInterface;

namespace Wananc
{
    public partial class panelWelcome : WanLitePanel
    {
        /// <summary>
        /// InitializeComponent must run first because it creates welcomeText and the link and hooks
        /// up the Load handler; the three arguments are only stored in fields here.
        /// </summary>
        public panelWelcome(WanLiteTabPage Parent, DetectWanIF WanInterface, ResourceManager rmImages)
        {
            InitializeComponent();
            m_ParentTab = Parent;
            m_WanInterface = WanInterface;
            m_rmImages = rmImages;
        }

        /// <summary>
        /// Message is appended directly with no separator, so the caller must supply any line
        /// breaks it wants.
        /// </summary>
        public void panelWelcome_AddMessage(string Message)
        {
            const string strFile = "panelWelcome_AddMessage: ";
            Wantracelog.LogEntry(strFile + "Entered");
            try
            {
                //Add the text to the end of the welcome panel text
                welcomeText.Text += Message;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strFile + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strFile + "Exited");
            return;
        }

        /// <summary>
        /// Two independent switches run in turn: the ready result may add one line, then the SIM
        /// state may add another, each preceded by a blank line. Only the last string looked up is
        /// returned, or an empty string if neither switch added one. For example,
        /// RC_WAN_HW_NOT_PRESENT with SIM_LOCKED appends both messages but returns only the
        /// SimLockedString text.
        /// </summary>
        public string panelWelcome_AddErrorMessage()
        {
            const string strFile = "panelWelcome_AddErrorMessage: ";
            Wantracelog.LogEntry(strFile + "Entered");

            // sOldtext carries the first switch's addition into the second, so the SIM line lands
            // after the hardware line rather than replacing it.
            string sOldtext = welcomeText.Text;
            string sErrorString = "";

            try
            {
                switch (m_WanReadyResult)
                {
                    case WanReturnCode.RC_WAN_HW_NOT_PRESENT:
                        sErrorString = StringResAccess.GetString("HardwareSwitchOffString");
                        sOldtext += Environment.NewLine + Environment.NewLine + sErrorString;
                        welcomeText.Text = sOldtext;
                        break;
                    // RC_SUCCESS and RC_WAN_HW_SWITCHED_OFF add nothing; every other code,
                    // including unexpected ones, gets the generic failure message.
                    case WanReturnCode.RC_SUCCESS:
                        break;
                    case WanReturnCode.RC_WAN_HW_SWITCHED_OFF:
                        break;
                    default:
                        sErrorString = StringResAccess.GetString("WC_Failed_MsgString");
                        sOldtext += Environment.NewLine + Environment.NewLine + sErrorString;
                        welcomeText.Text = sOldtext;
                        break;
                }

                // SIM states not listed here leave the text as it is and keep whatever
                // sErrorString the first switch set; several listed states share a message, such
                // as not-present and hardware-disabled.
                switch (m_WanSimState)
                {
                    case SimStatus.SIM_NOT_PRESENT:
                        sErrorString = StringResAccess.GetString("SimNotPresentString_Line1");
                        sOldtext += Environment.NewLine + Environment.NewLine + sErrorString;
                        welcomeText.Text = sOldtext;
                        break;

                    case SimStatus.SIM_HW_DISABLED:
                        sErrorString = StringResAccess.GetString("SimNotPresentString_Line1");
                        sOldtext += Environment.NewLine + Environment.NewLine + sErrorString;
                        welcomeText.Text = sOldtext;
                        break;

                    case SimStatus.SIM_ERROR:
                        sErrorString = StringResAccess.GetString("SimErrorString_Line1");
                        sOldtext += Environment.NewLine + Environment.NewLine + sErrorString;
                        welcomeText.Text = sOldtext;
                        break;

                    case SimStatus.SIM_UNKNOWN:
                        sErrorString = StringResAccess.GetString("SimErrorString_Line1");
                        sOldtext += Environment.NewLine + Environment.NewLine + sErrorString;
                        welcomeText.Text = sOldtext;
                        break;

                    case SimStatus.SIM_LOCKED:
                        sErrorString = StringResAccess.GetString("SimLockedString");
                        sOldtext += Environment.NewLine + Environment.NewLine + sErrorString;
                        welcomeText.Text = sOldtext;
                        break;

                    case SimStatus.SIM_BLOCKED:
                        sErrorString = StringResAccess.GetString("SimBlockedString");
                        sOldtext += Environment.NewLine + Environment.NewLine + sErrorString;
                        welcomeText.Text = sOldtext;
                        break;

                    case SimStatus.SIM_LOADING:
                        sErrorString = StringResAccess.GetString("SimErrorString_Line1");
                        sOldtext += Environment.NewLine + Environment.NewLine + sErrorString;
                        welcomeText.Text = sOldtext;
                        break;

                    case SimStatus.SIM_NETWORK_REJECTED:
                        sErrorString = StringResAccess.GetString("IDS_WC_SIMSTATUS_NetworkReject");
                        sOldtext += Environment.NewLine + Environment.NewLine + sErrorString;
                        welcomeText.Text = sOldtext;
                        break;
                } 
            }
            catch (Exception ex)
            {
                // If a lookup or assignment throws partway through, lines already written to
                // welcomeText stay, and the returned string is whatever was assigned last.
                Wantracelog.LogEntry(strFile + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strFile + "Exited");
            return sErrorString;
        }

        /// <summary>
        /// The text becomes a newline, the welcome string, a newline, a blank line and the
        /// please-wait string; later appends follow this text.
        /// </summary>
        private void panelWelcome_Load(object sender, EventArgs e)
        {
            const string strFile = "panelWelcome_Load: ";
            Wantracelog.LogEntry(strFile + "Entered");

            try
            {
                string sWelcomeText = Environment.NewLine + StringResAccess.GetString("SplashWelcome") + Environment.NewLine;
                sWelcomeText +=  Environment.NewLine;
                sWelcomeText += StringResAccess.GetString("IDS_PLEASE_WAIT");
                welcomeText.Text = sWelcomeText;
                this.linkPromptForPin.Visible = false;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry(strFile + "***Exception: " + ex.Message);
            }

            Wantracelog.LogEntry(strFile + "Exited");
            return;
        }

        /// <summary>
        /// Clicking the link only writes trace entries, and the link is hidden on load.
        /// </summary>
        private void linkPromptForPin_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            const string strFile = "linkPromptForPin_LinkClicked: ";
            Wantracelog.LogEntry(strFile + "Entered");
            Wantracelog.LogEntry(strFile + "Exited");
        }
    }
}
#pragma warning restore 1591

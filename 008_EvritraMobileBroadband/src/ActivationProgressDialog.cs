/*
 * Shows a progress window while a mobile broadband card is provisioned, polls the driver once a
 * second until provisioning ends, then shows either completion or a localized error. On load,
 * colours and strings are applied and a one-second WinForms timer is created.
 * WanHardwareAbstraction.ProvisionWanCard then starts provisioning: on success
 * UpdateProvisioningStatus runs once and the timer starts, otherwise DisplayProvisioningError
 * shows the error code. Each tick calls UpdateProvisioningStatus, which refreshes the status,
 * updates the state line from WanConfiguration and reports whether polling is finished. Every
 * error display goes through DisplayError, which needs m_Timer to exist, so the timer must be
 * created before any error can be shown.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DetectWanIntUtils;
using Evritra.MobileBroadband.Logging;
using Evritra.MobileBroadband.Strings;
using Evritra.TVT.Core.Logging;
using Microsoft.Win32;

namespace Evritra.MobileBroadband
{
    #region Class: ActivationProgressDialog

    public class ActivationProgressDialog : Form
    {
        #region Private Members

        private readonly System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button button1;
        /// <summary>
        /// lblInfo, lblState and lblError are read-only, borderless RichTextBox controls on the
        /// window background, used as labels: lblInfo holds the activation message, lblState the
        /// current provisioning state, and lblError the error text that stays hidden until
        /// DisplayError shows it.
        /// </summary>
        private System.Windows.Forms.RichTextBox lblInfo;
        private System.Windows.Forms.RichTextBox lblState;
        private System.Windows.Forms.RichTextBox lblError;

        #region - Controls -

        /// <summary>
        /// Runs in Marquee style while provisioning is in progress; StopProgressBar switches it to
        /// Continuous so a fixed end value can be drawn.
        /// </summary>
        private System.Windows.Forms.ProgressBar progressBar1;
        /// <summary>
        /// Hidden at first; it gets the system Error icon on load and is made visible together with
        /// lblError.
        /// </summary>
        private System.Windows.Forms.PictureBox iconError;

        #endregion

        /// <summary>
        /// Created in the Load handler, not the constructor; while it is still null StopTimer logs
        /// and returns false, which makes DisplayError fail as well.
        /// </summary>
        private System.Windows.Forms.Timer m_Timer = null;
        /// <summary>
        /// Holds the last result of UpdateProvisioningStatus from a tick; true means polling has
        /// ended.
        /// </summary>
        private bool m_ProvisioningComplete = false;

        #endregion

        #region Protected Methods

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            button1 = new System.Windows.Forms.Button();
            lblInfo = new System.Windows.Forms.RichTextBox();
            lblState = new System.Windows.Forms.RichTextBox();
            lblError = new System.Windows.Forms.RichTextBox();
            progressBar1 = new ProgressBar();
            iconError = new PictureBox();
            ((System.ComponentModel.ISupportInitialize)(iconError)).BeginInit();
            SuspendLayout();
            // 
            // button1
            // 
            button1.AutoSize = true;
            button1.Location = new System.Drawing.Point(476, 194);
            button1.Name = "button1";
            button1.Size = new System.Drawing.Size(75, 25);
            button1.TabIndex = 0;
            button1.Text = "button1";
            button1.UseVisualStyleBackColor = true;
            button1.Click += new System.EventHandler(button1_Click);
            // 
            // lblInfo
            // 
            lblInfo.BackColor = System.Drawing.SystemColors.Window;
            lblInfo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lblInfo.Location = new System.Drawing.Point(19, 13);
            lblInfo.Name = "lblInfo";
            lblInfo.ReadOnly = true;
            lblInfo.Size = new System.Drawing.Size(532, 40);
            lblInfo.TabIndex = 1;
            lblInfo.Text = "lblInfo";
            // 
            // lblState
            // 
            lblState.AutoSize = true;
            lblState.BackColor = System.Drawing.SystemColors.Window;
            lblState.BorderStyle = System.Windows.Forms.BorderStyle.None;
            lblState.Location = new System.Drawing.Point(19, 53);
            lblState.Name = "lblState";
            lblState.ReadOnly = true;
            lblState.ScrollBars = System.Windows.Forms.RichTextBoxScrollBars.None;
            lblState.Size = new System.Drawing.Size(532, 19);
            lblState.TabIndex = 2;
            lblState.Text = "lblState";
            // 
            // lblError
            // 
            lblError.BackColor = SystemColors.Window;
            lblError.BorderStyle = BorderStyle.None;
            lblError.ForeColor = SystemColors.ControlText;
            lblError.Location = new Point(57, 113);
            lblError.Name = "lblError";
            lblError.ReadOnly = true;
            lblError.Size = new Size(494, 75);
            lblError.TabIndex = 3;
            lblError.Text = "lblError";
            lblError.Visible = false;
            // 
            // progressBar1
            // 
            progressBar1.Location = new Point(19, 80);
            progressBar1.Name = "progressBar1";
            progressBar1.Size = new Size(532, 23);
            progressBar1.Style = ProgressBarStyle.Marquee;
            progressBar1.TabIndex = 4;
            // 
            // iconError
            // 
            iconError.Location = new System.Drawing.Point(19, 124);
            iconError.Name = "iconError";
            iconError.Size = new System.Drawing.Size(32, 32);
            iconError.TabIndex = 5;
            iconError.TabStop = false;
            iconError.Visible = false;
            // 
            // ActivationProgressDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            ClientSize = new System.Drawing.Size(573, 231);
            Controls.Add(iconError);
            Controls.Add(progressBar1);
            Controls.Add(lblError);
            Controls.Add(lblState);
            Controls.Add(lblInfo);
            Controls.Add(button1);
            DoubleBuffered = true;
            Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            Name = "ActivationProgressDialog";
            ShowIcon = false;
            StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            Text = "ActivationProgressDialog";
            Load += new System.EventHandler(ActivationProgressDialog_Load);
            ((System.ComponentModel.ISupportInitialize)(iconError)).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// ActivationProgressDialog
        /// </summary>
        public ActivationProgressDialog()
        {
            // Any exception while building the controls is logged and swallowed, so the
            // constructor returns normally even if control setup stopped part way.
            try
            {
                InitializeComponent();
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// DisplayError
        /// </summary>
        /// <param name="errorText"></param>
        /// <returns></returns>
        private bool DisplayError(String errorText)
        {
            bool retVal = false;

            try
            {
                // Only null is refused and logged; an empty string is accepted and shows an empty
                // error area.
                if (errorText != null)
                {
                    // The && chain short-circuits, so if setting the text fails the bar and timer
                    // are left as they are and nothing is made visible; true is returned only when
                    // all three steps succeed.
                    if (SetLabelText(this.lblError, errorText) && StopProgressBar(0) &&
                        StopTimer())
                    {
                        lblError.Visible = true;
                        iconError.Visible = true;
                        // Only the caption changes; the click handler stops the timer and closes
                        // the form either way.
                        button1.Text = StringResAccess.GetString("IDS_CLOSE");
                        retVal = true;
                    }
                    else
                    {
                        CLog.writeError("Error occurred while displaying error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("errorText is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return retVal;
        }

        /// <summary>
        /// StopProgressBar
        /// </summary>
        /// <param name="finalValue"></param>
        /// <returns></returns>
        private bool StopProgressBar(int finalValue)
        {
            bool retVal = false;

            try
            {
                // Marquee ignores Value, so the style is switched to Continuous first for the
                // final value to be drawn.
                progressBar1.Style = ProgressBarStyle.Continuous;
                // Value must lie between the bar's Minimum and Maximum (0 and 100 by default,
                // unchanged here); a value outside throws, which is caught and reported as false.
                // DisplayError passes 0 to empty the bar, and a finished tick passes 100 to fill
                // it.
                progressBar1.Value = finalValue;
                retVal = true;
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return retVal;
        }

        /// <summary>
        /// StopTimer
        /// </summary>
        /// <returns></returns>
        private bool StopTimer()
        {
            bool retVal = false;

            try
            {
                // Returns false before the Load handler has created the timer; stopping a timer
                // that is already stopped still returns true.
                if (m_Timer != null)
                {
                    m_Timer.Stop();
                    retVal = true;
                }
                else
                {
                    CLog.writeError("m_Timer is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return retVal;
        }

        /// <summary>
        /// SetStateMessage
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private bool SetStateMessage(String text)
        {
            bool retVal = false;

            try
            {
                // Only null is refused; the empty string is valid and clears the state line, as
                // DisplayProvisioningError uses it.
                if (text != null)
                {
                    if (SetLabelText(this.lblState, text))
                    {
                        retVal = true;
                    }
                    else
                    {
                        CLog.writeError("SetLabelText returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("text is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return retVal;
        }

        /// <summary>
        /// SetLabelText
        /// </summary>
        /// <param name="labelId"></param>
        /// <param name="text"></param>
        /// <returns></returns>
        private static bool SetLabelText(RichTextBox labelId, String text)
        {
            bool retVal = false;

            try
            {
                // Shared by the error and state paths; it only assigns Text, and returns false
                // with a log entry when either the control or the text is null.
                if (labelId != null)
                {
                    if (text != null)
                    {
                        labelId.Text = text;
                        retVal = true;
                    }
                    else
                    {
                        CLog.writeError("text is null", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("labelId is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return retVal;
        }

        /// <summary>
        /// SessionStateToString
        /// </summary>
        /// <returns></returns>
        private static string SessionStateToString()
        {
            string retVal = "";

            try
            {
                // Maps the state held in WanConfiguration to a localized string; a state with no
                // case here, such as Unknown, leaves the empty string, so the state line is
                // cleared.
                switch (WanConfiguration.ProvisioningState)
                {
                    case ProvisioningState.CompleteInfoAvailable:
                        retVal = StringResAccess.GetString("IDS_PROVISION_STATE_00");
                        break;

                    case ProvisioningState.CompleteInfoUnavailable:
                        retVal = StringResAccess.GetString("IDS_PROVISION_STATE_01");
                        break;

                    case ProvisioningState.Failed:
                        retVal = StringResAccess.GetString("IDS_PROVISION_STATE_02");
                        break;

                    case ProvisioningState.Retrying:
                        retVal = StringResAccess.GetString("IDS_PROVISION_STATE_03");
                        break;

                    case ProvisioningState.Connecting:
                        retVal = StringResAccess.GetString("IDS_PROVISION_STATE_04");
                        break;

                    case ProvisioningState.Connected:
                        retVal = StringResAccess.GetString("IDS_PROVISION_STATE_05");
                        break;

                    case ProvisioningState.Authenticating:
                        retVal = StringResAccess.GetString("IDS_PROVISION_STATE_06");
                        break;

                    case ProvisioningState.MdnDownloaded:
                        retVal = StringResAccess.GetString("IDS_PROVISION_STATE_07");
                        break;

                    case ProvisioningState.MsidDownloaded:
                        retVal = StringResAccess.GetString("IDS_PROVISION_STATE_08");
                        break;

                    case ProvisioningState.PrlDownloaded:
                        retVal = StringResAccess.GetString("IDS_PROVISION_STATE_09");
                        break;

                    case ProvisioningState.MipProfileDownloaded:
                        retVal = StringResAccess.GetString("IDS_PROVISION_STATE_0A");
                        break;
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return retVal;
        }

        /// <summary>
        /// FailureReasonToString
        /// </summary>
        /// <returns></returns>
        private static string FailureReasonToString()
        {
            string retVal = "";

            try
            {
                // Builds a two-line message: the localized header, a line break, then the
                // IDS_ERROR text and the reason in parentheses. For ServerUnavailable it reads
                // header, newline, IDS_ERROR text, " (", IDS_PROVISION_FAILURE_02 text, ")".
                var errorText = new StringBuilder(StringResAccess.GetString("IDS_SPRINT_ERROR"));

                if (errorText != null)
                {
                    errorText.Append(Environment.NewLine);
                    errorText.Append(StringResAccess.GetString("IDS_ERROR"));
                    errorText.Append(" (");

                    //  Try to determine the provisioning failure from the driver
                    switch (WanConfiguration.ProvisioningFailureReason)
                    {
                        case ProvisioningFailure.NetworkUnavailable:
                            errorText.Append(StringResAccess.GetString("IDS_PROVISION_FAILURE_01"));
                            break;

                        case ProvisioningFailure.ServerUnavailable:
                            errorText.Append(StringResAccess.GetString("IDS_PROVISION_FAILURE_02"));
                            break;

                        case ProvisioningFailure.AuthenticationFailed:
                            errorText.Append(StringResAccess.GetString("IDS_PROVISION_FAILURE_03"));
                            break;

                        case ProvisioningFailure.MaximumRetryCountExceeded:
                            errorText.Append(StringResAccess.GetString("IDS_PROVISION_FAILURE_04"));
                            break;

                        case ProvisioningFailure.SessionCanceled:
                            errorText.Append(StringResAccess.GetString("IDS_PROVISION_FAILURE_05"));
                            break;

                        // Reasons with no string of their own, including GeneralError set by
                        // UpdateProvisioningStatus, appear as the IDS_ERROR_CODE text followed by
                        // the ProvisioningFailureReason value as StringBuilder appends it.
                        default:
                            errorText.Append(StringResAccess.GetString("IDS_ERROR_CODE"));
                            errorText.Append(WanConfiguration.ProvisioningFailureReason);
                            break;
                    }
                    errorText.Append(")");
                    retVal = errorText.ToString();
                }
                else
                {
                    CLog.writeError("Unable to allocate memory for ErrorText", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            // Stays the empty string if building the message throws.
            return retVal;
        }

        /// <summary>
        /// UpdateProvisioningStatus
        /// </summary>
        /// <returns></returns>
        private bool UpdateProvisioningStatus()
        {
            bool retVal = false;

            try
            {
                // Asks the hardware layer to refresh the provisioning status; the rest of the
                // method reads WanConfiguration, so it shows whatever that holds after this call.
                DetectWanInterface.WanReturnCode wrc = WanHardwareAbstraction.RetrieveProvisioningStatus();

                //  Update device provisioning state display
                var message = SessionStateToString();
                // The state line is updated before the return code is checked, so it is written on
                // a failed refresh too.
                if (message == null)
                {
                    message = "";
                }
                if (!SetStateMessage(message))
                {
                    CLog.writeError("SetStateMessage returned error", HokusaiLogInfo.MethodName());
                }

                //  Check for updated provisioning state
                if (wrc == DetectWanInterface.WanReturnCode.Success)
                {
                    // The return value means stop polling: it becomes true for Unknown,
                    // CompleteInfoUnavailable and Failed, and stays false for every other state,
                    // so the timer keeps ticking.
                    switch (WanConfiguration.ProvisioningState)
                    {
                        case ProvisioningState.Unknown:
                        case ProvisioningState.CompleteInfoUnavailable:
                        case ProvisioningState.Failed:
                            retVal = true;
                            break;
                    }

                    // A failed state also shows the reason through DisplayError, which stops the
                    // timer and sets the Close caption before the tick handler does the same.
                    if (WanConfiguration.ProvisioningState == ProvisioningState.Failed)
                    {
                        //  Provisioning failure - retrieve failure reason and display error message
                        DisplayError(FailureReasonToString());
                    }
                }
                else
                {
                    //  Error communicating with WAN driver - display general error
                    WanConfiguration.ProvisioningFailureReason = ProvisioningFailure.GeneralError;
                    // A driver communication failure is stored as GeneralError first, so
                    // FailureReasonToString takes its default branch and shows the generic
                    // error-code text; true is returned so polling ends.
                    var failureReason = FailureReasonToString();
                    if (failureReason == null)
                    {
                        failureReason = "";
                    }

                    if (!DisplayError(failureReason))
                    {
                        CLog.writeError("DisplayError returned error", HokusaiLogInfo.MethodName());
                    }
                    retVal = true;
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return retVal;
        }

        /// <summary>
        /// ProcessSystemColorsChanged
        /// </summary>
        /// <returns></returns>
        private bool ProcessSystemColorsChanged()
        {
            bool retVal = false;

            try
            {
                // In high-contrast mode the error text takes the system window-text colour;
                // otherwise it is red.
                lblError.ForeColor = SystemInformation.HighContrast ? SystemColors.WindowText : Color.Red;
                retVal = true;
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return retVal;
        }

        /// <summary>
        /// SystemEvents_UserPreferenceChanged
        /// </summary>
        private void SystemEvents_UserPreferenceChanged(object sender, UserPreferenceChangedEventArgs e)
        {
            try
            {
                // Runs for every user preference change, not only colour changes, and simply
                // re-applies the error colour, which keeps it in step when high contrast is
                // switched on or off.
                if (!ProcessSystemColorsChanged())
                {
                    CLog.writeError("ProcessSystemColorsChanged returned error", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }

        /// <summary>
        /// DisplayProvisioningError
        /// </summary>
        /// <returns></returns>
        private bool DisplayProvisioningError()
        {
            bool retVal = false;

            try
            {
                // Used when provisioning could not be started: the message is the localized
                // header, a line break, then the IDS_ERROR_CODE text followed by
                // WanConfiguration.ProvisioningErrorCode; the state line is cleared first so no
                // state text sits above the error.
                var errorText = new StringBuilder(StringResAccess.GetString("IDS_SPRINT_ERROR"));

                if (errorText != null)
                {
                    errorText.Append(Environment.NewLine);
                    errorText.Append(StringResAccess.GetString("IDS_ERROR_CODE"));
                    errorText.Append(WanConfiguration.ProvisioningErrorCode);
                    if (!SetStateMessage(""))
                    {
                        CLog.writeError("SetStateMessage returned error", HokusaiLogInfo.MethodName());
                    }

                    if (!DisplayError(errorText.ToString()))
                    {
                        CLog.writeError("DisplayError returned error", HokusaiLogInfo.MethodName());
                    }
                    else
                    {
                        // True only when the error was actually displayed.
                        retVal = true;
                    }
                }
                else
                {
                    CLog.writeError("Unable to allocate memory for ErrorText", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return retVal;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// ActivationProgressDialog_Load
        /// </summary>
        private void ActivationProgressDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Colours are applied once now and then kept current through the system preference
                // event.
                ProcessSystemColorsChanged();
                SystemEvents.UserPreferenceChanged +=
                    new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);

                //  Apply localized strings from the current resource pack.
                iconError.Image = SystemIcons.Error.ToBitmap();
                // Localized title, message and caption replace the designer placeholders such as
                // "lblInfo" and "button1".
                Text = StringResAccess.GetString("APP_TITLE");
                lblInfo.Text = StringResAccess.GetString("IDS_FINISHING_ACTIVATION");
                button1.Text = StringResAccess.GetString("IDS_CANCEL");
                progressBar1.Style = ProgressBarStyle.Marquee;

                //  Instantiate our tick timer
                m_Timer = new System.Windows.Forms.Timer();

                if (m_Timer != null)
                {
                    // Polls every 1000 ms; WinForms timer ticks run on the UI thread, so the tick
                    // handler can change the controls directly.
                    m_Timer.Interval = 1000;
                    m_Timer.Tick += new System.EventHandler(m_Timer_Tick);

                    //  Initiate provisioning on the device
                    DetectWanInterface.WanReturnCode wrc = WanHardwareAbstraction.ProvisionWanCard();

                    // On success the status is read once at once, so the first state appears
                    // without waiting a full second, and then polling starts.
                    if (wrc == DetectWanInterface.WanReturnCode.Success)
                    {
                        UpdateProvisioningStatus();
                        m_Timer.Start();
                    }
                    else
                    {
                        // If provisioning cannot start, the timer is never started; the error path
                        // still needs the timer object, which is why it was created above.
                        if (!DisplayProvisioningError())
                        {
                            CLog.writeError("DisplayProvisioningError returned error", HokusaiLogInfo.MethodName());
                        }
                    }

                    lblInfo.Focus();
                }
                else
                {
                    CLog.writeError("Unable to allocate memory for Timer", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }

        /// <summary>
        /// m_Timer_Tick
        /// </summary>
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Polling stops once UpdateProvisioningStatus reports a finishing state or a
                // driver error.
                m_ProvisioningComplete = UpdateProvisioningStatus();

                if (m_ProvisioningComplete)
                {
                    StopTimer();

                    // A failed run keeps the bar at the 0 that DisplayError set; any other
                    // finishing state fills it to 100.
                    if (WanConfiguration.ProvisioningState != ProvisioningState.Failed)
                    {
                        StopProgressBar(100);
                    }
                    // Repeats the caption change DisplayError makes on failure, and sets it for
                    // the states that finish without an error.
                    button1.Text = StringResAccess.GetString("IDS_CLOSE");
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }

        /// <summary>
        /// button1_Click
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            // Stopping the timer before Close keeps further ticks from polling the driver while
            // the form closes; the same handler serves as both Cancel and Close.
            StopTimer();
            Close();
        }

        #endregion
    }

    #endregion
}

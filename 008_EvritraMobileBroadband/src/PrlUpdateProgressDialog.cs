/*
 * Runs an over-the-air preferred roaming list update inside a modal progress dialog, which
 * Dalradex.UpdatePreferredRoamingList shows with ShowDialog before it reads the PRL version. The
 * Load handler starts the update through WanHardwareAbstraction and, if that call returns zero,
 * checks the status once and then starts a one-second timer. Each tick reads the activation status
 * again, writes it to the state line, and stops polling when the state is Activated or
 * ActivatedCommitted, or when the status read fails. Errors go through DisplayError, which stops
 * the progress bar and timer and turns the Cancel button into Close. The button stops the timer
 * and closes the form, which ends the modal call in Dalradex.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.Win32;
using DetectWanInterface;
using DetectWanIntUtils;
using Evritra.MobileBroadband.Strings;
using Evritra.TVT.Core.Logging;
using Evritra.MobileBroadband.Logging;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// The progress dialog box displayed when an OTA PRL update needs to be performed.
    /// </summary>
    /// 
    // Class Name:          PrlUpdateProgressDialog
    // Description:         Provides an OTA PRL Updating user interface to the users.
    public partial class PrlUpdateProgressDialog : Form
    {
        /// <summary>
        /// Holds the result of the most recent tick's status check; it becomes true once polling is
        /// meant to stop.
        /// </summary>
        private bool m_UpdatingComplete;
        /// <summary>
        /// Stays null until the Load handler creates it, so any method that calls StopTimer before
        /// Load gets false back. This is a System.Windows.Forms.Timer, so Tick runs on the UI
        /// thread and the handlers can set control properties directly.
        /// </summary>
        private Timer m_Timer;

        /// <summary>
        /// Default constructor.
        /// </summary>
        /// <returns>None</returns>
        public PrlUpdateProgressDialog()
        {
            try
            {
                // If designer setup throws, the exception is logged and the constructor still
                // returns. The caller then gets a form whose controls may be only partly built.
                InitializeComponent();
            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }
        }

        /// <summary>
        /// Displays an error message.
        /// </summary>
        /// <param name="errorText"> Pointer to the string that will be displayed.</param> 
        /// <returns>True if successful; otherwise, false.</returns>
        private bool DisplayError(string errorText)
        {
            bool returnCode = false;

            try
            {
                if (errorText != null)
                {
                    // The && chain short-circuits in order. If the label text cannot be set, the
                    // progress bar and timer are left alone, and if the bar cannot be stopped, the
                    // timer keeps running. The error label, icon and Close caption appear only
                    // when all three steps succeed.
                    if (SetLabelText(lblError, errorText) &&
                        StopProgressBar(0) &&
                        StopTimer())
                    {
                        lblError.Visible = true;
                        iconError.Visible = true;

                        // Changes only the caption. The click handler stops the timer and closes
                        // the form whether the caption reads Cancel or Close.
                        button1.Text = StringResAccess.GetString("IDS_CLOSE");

                        returnCode = true;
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
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }

            return returnCode;

        }

        /// <summary>
        /// Stops the progress bar timer.
        /// </summary>
        /// <param name="finalValue"> Progress bar final value.</param> 
        /// <returns>True if successful; otherwise, false.</returns>
        private bool StopProgressBar(int finalValue)
        {
            bool returnValue = false;

            try
            {
                // Marquee style ignores Value, so the bar is switched to Continuous first;
                // otherwise the fixed fill set next would not show.
                progressBar1.Style = ProgressBarStyle.Continuous;

                // The designer leaves Minimum and Maximum at their defaults of 0 and 100. A
                // finalValue outside that range throws ArgumentOutOfRangeException, which is
                // caught here, and the method returns false.
                progressBar1.Value = finalValue;

                returnValue = true;
            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }

            return returnValue;
        }

        /// <summary>
        /// Stops the default update timer.
        /// </summary>
        /// <returns>True if successful; otherwise, false.</returns>
        private bool StopTimer()
        {
            bool returnValue = false; ;

            try
            {
                // A null timer means Load has not run yet or failed before creating it. Stopping a
                // timer that was never started still counts as success.
                if (m_Timer != null)
                {
                    m_Timer.Stop();
                    returnValue = true;
                }
                else
                {
                    CLog.writeError("m_Timer is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }
            return returnValue;
        }

        /// <summary>
        /// Sets the state message for feedback facility.
        /// </summary>
        /// <param name="text"> Message to be displayed in the feedback window.</param> 
        /// <returns>True if successful; otherwise, false.</returns>
        private bool SetStateMessage(string text)
        {
            bool retval = false;

            try
            {
                // A null text is rejected here and again in SetLabelText. The caller in
                // UpdatePrlUpdatingStatus swaps null for "" so that a missing state string does
                // not show up as an error.
                if (text != null)
                {
                    if (SetLabelText(lblState, text))
                    {
                        retval = true;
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
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }

            return retval;
        }

        /// <summary>
        /// Sets the label UI element to the provided text.
        /// </summary>
        /// <param name="labelId"> Pointer to the label control to be set.</param> 
        /// <param name="text"> Text to be assigned to the label.</param> 
        /// <returns>True if successful; otherwise, false.</returns>
        private static bool SetLabelText(RichTextBox labelId, string text)
        {
            bool returnCode = false;

            try
            {
                if (labelId != null)
                {
                    if (text != null)
                    {
                        // Setting the text replaces the box's whole contents, including any
                        // earlier formatting.
                        labelId.Text = text;
                        returnCode = true;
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
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }
            return returnCode;
        }

        /// <summary>
        /// Converts the session state value to a user-readable string. 
        /// </summary>
        /// <returns>Session state value to a user-readable string value </returns>
        private static string SessionStateToString()
        {
            // Stays "" for any activation state that no case matches, and also when the lookup
            // throws. The state line then shows as blank.
            string sessionStateValue = "";

            try
            {
                switch (WanConfiguration.ActivationState)
                {
                    // Activated and ActivatedCommitted both map to the same IDS_DONE text. These
                    // two are also the only states that UpdatePrlUpdatingStatus treats as
                    // finished.
                    case DetectWanInterface.WC_ActivationState.Activated:
                        sessionStateValue = StringResAccess.GetString("IDS_DONE");
                        break;

                    case DetectWanInterface.WC_ActivationState.ActivatedCommitted:
                        sessionStateValue = StringResAccess.GetString("IDS_DONE");
                        break;

                    case DetectWanInterface.WC_ActivationState.ActivatedUnkn:
                        sessionStateValue = StringResAccess.GetString("IDS_ACTIVATION_UNKNOWN");
                        break;

                    case DetectWanInterface.WC_ActivationState.ActivatedIndRcvd:
                        sessionStateValue = StringResAccess.GetString("IDS_ACTIVATED_MAYBE");
                        break;

                    case DetectWanInterface.WC_ActivationState.UserIndActivated:
                        sessionStateValue = StringResAccess.GetString("IDS_USER_INDICATED_ACTIVATED");
                        break;

                    case DetectWanInterface.WC_ActivationState.SecurityCodeAccepted:
                        sessionStateValue = StringResAccess.GetString("IDS_RESERVED");
                        break;

                    case DetectWanInterface.WC_ActivationState.Connecting:
                        sessionStateValue = StringResAccess.GetString("IDS_ACTIVATION_CONNECTING");
                        break;

                    case DetectWanInterface.WC_ActivationState.Connected:
                        sessionStateValue = StringResAccess.GetString("IDS_ACTIVATION_CONNECTED");
                        break;

                    case DetectWanInterface.WC_ActivationState.SecurityAuthenticated:
                        sessionStateValue = StringResAccess.GetString("IDS_SECURITY_AUTHENTICATED");
                        break;

                    case DetectWanInterface.WC_ActivationState.NAMDownloaded:
                        sessionStateValue = StringResAccess.GetString("IDS_NAM_DOWNLOADED");
                        break;

                    case DetectWanInterface.WC_ActivationState.MDNDownloaded:
                        sessionStateValue = StringResAccess.GetString("IDS_MDN_DOWNLOADED");
                        break;

                    case DetectWanInterface.WC_ActivationState.IMSIDownloaded:
                        sessionStateValue = StringResAccess.GetString("IDS_IMSI_DOWNLOADED");
                        break;

                    case DetectWanInterface.WC_ActivationState.PRLDownloaded:
                        sessionStateValue = StringResAccess.GetString("IDS_PRL_DOWNLOADED");
                        break;

                    case DetectWanInterface.WC_ActivationState.SPCDownloaded:
                        sessionStateValue = StringResAccess.GetString("IDS_SPC_DOWNLOADED");
                        break;

                    case DetectWanInterface.WC_ActivationState.SettingsCommitted:
                        sessionStateValue = StringResAccess.GetString("IDS_SETTINGS_COMMITED");
                        break;

                    case DetectWanInterface.WC_ActivationState.Uninitialized:
                        sessionStateValue = StringResAccess.GetString("IDS_NOT_FOUND");
                        break;

                }
            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }

            return sessionStateValue;

        }


        /// <summary>
        /// Detects the session state then updates the application GUI. 
        /// </summary>
        /// <returns>True if successful; otherwise, false.</returns>
        private bool UpdatePrlUpdatingStatus()
        {
            bool returnValue = false;

            try
            {
                // Refreshes WanConfiguration.ActivationState, which SessionStateToString then
                // reads. The state line is updated even when rc reports a failure, so it can show
                // the state as it was before this call.
                WanReturnCode rc = WanHardwareAbstraction.RetrieveActivationStatus();

                string sessionStateMessage = SessionStateToString();


                if (sessionStateMessage == null)
                {
                    sessionStateMessage = "";
                }

                if (!SetStateMessage(sessionStateMessage))
                {
                    CLog.writeError("SetStateMessage returned error", HokusaiLogInfo.MethodName());
                }
                // WanReturnCode is compared with the literal 0, which C# converts to the enum's
                // zero value, and zero is taken as success. On success, the method returns true
                // only for the two committed-activation states, so every other state keeps the
                // timer polling.
                if (rc == 0)
                {
                    returnValue = (WanConfiguration.ActivationState == DetectWanInterface.WC_ActivationState.ActivatedCommitted)
                                  || (WanConfiguration.ActivationState == DetectWanInterface.WC_ActivationState.Activated);

                }
                else
                {
                    // rc.ToString() gives the enum member's name when one exists and the number
                    // otherwise. For example, a code with no named member of value 5 would read
                    // "... Error returned = 5".
                    string errorText = StringResAccess.GetString("IDS_PRL_FAILURE") +
                        " Error returned = " + rc.ToString();

                    if (!DisplayError(errorText))
                    {
                        CLog.writeError("DisplayError returned error", HokusaiLogInfo.MethodName());
                    }


                    // Returning true on failure tells the tick handler to stop polling, so a
                    // failed status read ends the update instead of retrying every second.
                    returnValue = true;

                }

            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }

            return returnValue;
        }

        /// <summary>
        /// Manages text colors when system colors are changed. 
        /// </summary>
        /// <returns>True if successful; otherwise, false.</returns>
        private bool ProcessSystemColorsChanged()
        {
            bool returnValue = false;

            try
            {
                // High-contrast mode uses the system window text colour, because a fixed red may
                // not show against a high-contrast background. Otherwise error text is red.
                lblError.ForeColor = SystemInformation.HighContrast ? SystemColors.WindowText : Color.Red;

                returnValue = true;
            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }
            return returnValue;
        }

        /// <summary>
        /// Event that handles the SystemColorsChanged Event. 
        /// </summary>
        private void SystemEvents_UserPreferenceChanged(object sender, Microsoft.Win32.UserPreferenceChangedEventArgs e)
        {
            try
            {
                // UserPreferenceChanged fires for many kinds of preference change, not only colour
                // changes, so the error colour is simply recomputed each time.
                if (!ProcessSystemColorsChanged())
                {
                    CLog.writeError("ProcessSystemColorsChanged returned error", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }
        }

        /// <summary>
        /// Displays the provisioning error. 
        /// </summary>
        /// <returns>True if successful; otherwise, false.</returns>
        private bool DisplayProvisioningError()
        {
            bool returnValue = false;

            try
            {
                // Builds the message as the resource text, a line break, the IDS_ERROR_CODE text,
                // and then WanConfiguration.ProvisioningErrorCode appended with no separator.
                StringBuilder errorText = new StringBuilder(StringResAccess.GetString("IDS_SPRINT_ERROR"));
                if (errorText != null)
                {
                    errorText.Append(Environment.NewLine);
                    errorText.Append(StringResAccess.GetString("IDS_ERROR_CODE"));
                    errorText.Append(WanConfiguration.ProvisioningErrorCode);

                    // Clears the state line first so that an earlier progress message is not shown
                    // next to the provisioning error.
                    if (!SetStateMessage(""))
                    {
                        CLog.writeError("SetStateMessage returned error", HokusaiLogInfo.MethodName());
                    }

                    if (!DisplayError(errorText.ToString()))
                    {
                        CLog.writeError("DisplayError returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("Unable to allocate memory for ErrorText", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }

            // returnValue is not assigned after its initial false, so this method returns false on
            // every path.
            return returnValue;
        }

        /// <summary>
        /// Initialize and populate the dialog box strings.
        /// </summary>
        /// <param name="sender"> ActivationProgressDialog.</param> 
        /// <param name="e"> EventArgs.</param> 
        private void ActivationProgressDialog_Load(object sender, EventArgs e)
        {
            try
            {
                // Called once directly so the error label colour matches the current contrast
                // setting before any preference-change event arrives.
                ProcessSystemColorsChanged();

                // SystemEvents is static, so this subscription belongs to the application, not to
                // the form's controls.
                SystemEvents.UserPreferenceChanged += new UserPreferenceChangedEventHandler(SystemEvents_UserPreferenceChanged);

                iconError.Image = SystemIcons.Error.ToBitmap();

                this.Text = StringResAccess.GetString("APP_TITLE");

                lblInfo.Text = StringResAccess.GetString("IDS_FINISHING_ACTIVATION");
                // The button starts as Cancel. DisplayError and a finished tick both change it to
                // Close.
                button1.Text = StringResAccess.GetString("IDS_CANCEL");

                progressBar1.Style = ProgressBarStyle.Marquee;


                m_Timer = new Timer();

                if (m_Timer != null)
                {
                    // The interval is in milliseconds, so the status is polled once a second.
                    m_Timer.Interval = 1000;
                    // The handler is attached before the update request so that it is in place
                    // before the timer can start further down.
                    m_Timer.Tick += new EventHandler(m_Timer_Tick);

                    // Asks the hardware layer to start the roaming list update. Status polling
                    // begins only if this returns zero.
                    WanReturnCode rc = (WanHardwareAbstraction.UpdatePreferredRoamingList());
                    if (rc == 0)
                    {
                        // Runs one status check right away so that the state line is filled in
                        // before the first tick, a second later. Its return value is ignored, and
                        // the timer is started after it.
                        UpdatePrlUpdatingStatus();
                        m_Timer.Start();
                    }
                    else
                    {
                        string errorText = StringResAccess.GetString("IDS_PRL_FAILED");
                        // Blanks the state line directly, because no status has been read when the
                        // update request itself fails.
                        lblState.Text = "";

                        // DisplayError stops the timer here even though it was never started. That
                        // stop succeeds because m_Timer is already set.
                        if (!DisplayError(errorText))
                        {
                            CLog.writeError("DisplayError returned error", HokusaiLogInfo.MethodName());
                        }
                    }

                    lblInfo.Focus();
                }

                else
                {
                    CLog.writeError("Unable to allocate memory for Timer", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }
        }


        /// <summary>
        /// Fires off when the update timer expires. Runs the UpdatePrlUpdatingStatus method.
        /// </summary>
        /// <param name="sender"> Update timer </param> 
        /// <param name="e"> EventArgs </param> 
        private void m_Timer_Tick(object sender, EventArgs e)
        {
            try
            {
                // Each tick stores the latest result. When the result is true, the timer is
                // stopped so that no further ticks call the hardware layer.
                m_UpdatingComplete = UpdatePrlUpdatingStatus();
                if (m_UpdatingComplete)
                {
                    StopTimer();

                    // 100 is the default Maximum, so this sets the bar to full. It also switches
                    // the bar from Marquee to Continuous.
                    StopProgressBar(100);

                    button1.Text = StringResAccess.GetString("IDS_CLOSE");

                }

            }
            catch  (Exception exc)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exc);
            }
        }

        /// <summary>
        /// Event that handles the Close button click. 
        /// </summary>
        /// <param name="sender"> Button click handler </param> 
        /// <param name="e"> EventArgs </param> 
        private void button1_Click(object sender, EventArgs e)
        {
            // Stops polling before Close, because a tick still queued after the form closes would
            // update controls that have gone away. Closing ends ShowDialog, and control returns to
            // Dalradex, which then reads the PRL version.
            StopTimer();
            Close();
        }

    };
}

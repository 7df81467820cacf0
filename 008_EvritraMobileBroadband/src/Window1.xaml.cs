using System;
using System.IO;
using System.Diagnostics;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.ComponentModel;
using System.Windows.Markup;
using Evritra.MobileBroadband.Logging;
using Microsoft.Win32;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband
{
    using System.Runtime.InteropServices;
    using Evritra.MobileBroadband.Strings;

    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class Window1 : Window, IDisposable, IComponentConnector
    {
        /// <summary>
        /// Result of GetAddressOfAttachedCarriers indicating that no carrier is set 
        /// </summary>
        const int CarrierNotFound = 0;


        /// <summary>
        /// Value describing Radio is ON
        /// </summary>
        const int RadioOn = 1;


        /// <summary>
        /// Value describing Radio is OFF
        /// </summary>		
        const int RadioOff = 0;


        /// <summary>
        /// Mobile broadband data location on local disk
        /// </summary>
        const string MobileBroadbandAppDataPath = "\\Evritra\\Mobile Broadband";


        /// <summary>
        /// WAN driver image
        /// </summary>
        const string ImageDllName = "wanancimgres.dll";


        /// <summary>
        /// Help application
        /// </summary>
        const string EvritraUserGuideAppName = "lenovouserguide.exe";

        /// <summary>
        ///Macheen Client regedit path(32bit) and name
        /// </summary>
        const string MacheenClientAppPath = @"SOFTWARE\Macheen\Client";

        /// <summary>
        /// Macheen Client regedit path(64bit)
        /// </summary>
        const string MacheenClient64AppPath = @"SOFTWARE\Wow6432Node\Macheen\Client";

        /// <summary>
        /// Macheen Client application name
        /// </summary>
        const string MacheenClientAppName = "macheen_client.exe";

        /// <summary>
        ///Install path
        /// </summary>
        const string MacheenClientInstallDir = "InstallDir";

        /// <summary>
        /// Registry value holding the Macheen Client active status
        /// </summary>
        const string MacheenClientActivateStatus = "IsActive";

        /// <summary>
        /// Launch argument for Evritra Mobile Access
        /// </summary>
        const string SelectedEvritraMobileAccessArg = " activate_client";

        /// <summary>
        /// UnSelected Launch argument for Evritra Mobile Access
        /// </summary>
        const string UnSelectedEvritraMobileAccessArg = " deactivate_client";

        /// <summary>
        /// Register Launch argument for Evritra Mobile Access
        /// </summary>
        const string RegistrationEvritraMobileAccessArg = "launch_registration_page";

        /// <summary>
        /// Regedit value(Macheen Client IsActive)
        /// </summary>
        const int RegeditValueMacheenClientActivate = 1;
        /// <summary>
        /// This value is compared with the registry IsActive value to mean the client is inactive.
        /// </summary>
        const int RegeditValueMacheenClientDeactivate = 0;

        /// <summary>
        /// Issue Macheen Client after resume
        /// </summary>
        const int ActivateMacheenClientMode = 1;
        /// <summary>
        /// This mode is passed to LaunchMacheenClient to send the deactivate command.
        /// </summary>
        const int DeActivateMacheenClientMode = 0;
        

        /// <summary>
        /// Window timer for WPF painting
        /// </summary>
        DispatcherTimer PaintTimer = null;


        /// <summary>
        /// Indicates which page is being displayed
        /// </summary>
        ActivationPageDisplayed CurrentPageDisplayed;


        /// <summary>
        /// If set to true, the object Dispose method has already been called
        /// </summary>
        private bool _disposed;


        /// <summary>
        /// Support Menu custome command 
        /// </summary>
        private static readonly RoutedUICommand HelpCommand = new RoutedUICommand("HelpCommand", "HelpCommand", typeof(Window1), new InputGestureCollection(new InputGesture[]{new KeyGesture(Key.F1, ModifierKeys.None, "Help")}));

        /// <summary>
        /// Reference to the welcome screen
        /// </summary>
        WelcomePage WelcomePanel = null;


        /// <summary>
        /// Reference to the activation method selection panel
        /// </summary>
        MethodSelection ActivationMethodsPanel = null;


        /// <summary>
        /// Reference to the activation instruction screen
        /// </summary>
        ActivationPage ActivationPanel = null;


        /// <summary>
        /// Reference to the summary panel
        /// </summary>
        WanSummaryPage SummaryPanel = null;


        /// <summary>
        /// Hyperlink handler
        /// </summary>
        WanHyperlinkHandler HyperlinkHandler = null;


        /// <summary>
        /// Progress dialog
        /// </summary>
        ProgressDialog ProgressWindow = null;


        /// <summary>
        /// Hardware initialization thread
        /// </summary>
        BackgroundWorker InitializationThread = null;

        /// <summary>
        /// These flags are static and set once in GetSystemProperties. They are never cleared, so
        /// they hold for the whole process.
        /// </summary>
        static bool m_bIsGobi4KDalradexModule = false;
        static bool m_bIsGobi4KATTModule = false;
        static bool m_bIsGobi5KModule = false;

        static bool m_bIsEM7345 = false;
        /// <summary>
        /// Return whether this object has been disposed.
        /// </summary>
        public bool IsDisposed
        {
            get
            {
                return _disposed;
            }
        }
        /// <summary>
        /// Gets the value indicating if the module is a Gobi4k Dalradex module.
        /// Property will return True if module connected is Gobi4k Dalradex
        /// </summary>
        public bool IsGobi4KDalradexModule
        {
            get { return m_bIsGobi4KDalradexModule; }
            set { m_bIsGobi4KDalradexModule = value; }
        }
        /// <summary>
        /// Gets the value indicating if the module is a Gobi5k module.
        /// Property will return True if module connected is Gobi5k
        /// </summary>
        public bool IsGobi5KModule
        {
            get { return m_bIsGobi5KModule; }
            set { m_bIsGobi5KModule = value; }
        }
        /// <summary>
        /// Gets the value indicating if the module is a Gobi4k ATT module.
        /// Property will return True if module connected is Gobi4k ATT
        /// </summary>
        public bool IsGobi4KATTModule
        {
            get { return m_bIsGobi4KATTModule; }
            set { m_bIsGobi4KATTModule = value; }
        }

        /// <summary>
        /// Gets the value indicating if the module is a EM7345 module.
        /// Property will return True if module connected is EM7345
        /// </summary>
        public bool IsEM7345
        {
            get { return m_bIsEM7345; }
            set { m_bIsEM7345 = value; }
        }

        /// <summary>
        /// Initializes itself
        /// </summary>
        public Window1()
        {
            try
            {
                // Required to initialize variables
                InitializeComponent();


                // Make sure we start with focus on the help button for screen reader users.
                BtnHelp.Focus();
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);

                // rethrow up the chain
                throw;
            }
        }


        /// <summary>
        /// Return the passed string in an AccessText element
        /// </summary>
        /// <param name="strResString">Resource to place in Text attribute of AccessText element</param>
        /// <returns>AccessText element containing strResString in its Text attribute</returns>
        public AccessText GetAccessText(string strResString)
        {
            // Instantiate a new AccessText and set its text to the passed string			
            AccessText TempAccessText = new AccessText();
            // AccessText treats an underscore as an access-key marker, so a resource string
            // containing "_" shows an access key, not the underscore itself.
            TempAccessText.Text = strResString;


            // Return the string
            return TempAccessText;
        }



        /// <summary>
        /// Attempts to reestablish internet connectivity to determine if a machine is currently connected and capable 
        /// of Over the Internet Activation.  Called from the Activation Methods page when the refresh button is clicked.
        /// </summary>
        /// <returns>True if success, false otherwise</returns>
        public bool RecheckInternetState()
        {
            bool success = false;


            try
            {
                // Make sure this object hasn't been disposed of
                if (IsDisposed == false)
                {
                    // Attempt to remove error message from the Activation Methods panel
                    if (ActivationMethodsPanel.RecheckInternetState())
                    {
                        success = true;
                    }
                    else
                    {
                        // Hmm- Activation method panel returned an error
                        CLog.writeError("ActivationMethodsPanel.RecheckInternetState returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // Hmm - should never happen
                    CLog.writeError("Method called when object is disposed", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return results
            return success;
        }


        /// <summary>
        /// Queries the hardware switch status, and if set to ON, enables the welcome page controls, so the person can 
        /// continue on with the activation plan.
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        public bool RecheckHardwareSwitchState()
        {
            bool success = false;


            try
            {
                // Query the hardware switch state and store the value off
                WanConfiguration.HardwareSwitchState = WanHardwareAbstraction.RetrieveHardwareSwitchState();
                // When the switch is still off, nothing changes and the result is true, so the
                // welcome page keeps its turn-on-radio error.
                if (true == WanConfiguration.HardwareSwitchState)
                {
                    // Clear the welcome panel error (inform user to turn on radio)
                    if (WelcomePanel.ClearErrors(true))
                    {
                        // Enable the next button
                        if (SetButtonState(MainWindowButton.Next, ActivationButtonState.ButtonEnabled))
                        {
                            // Enable the selector controls
                            if (WelcomePanel.EnableSelectorControls(true, true))
                            {
                                // Return success to caller
                                success = true;
                            }
                            else
                            {
                                // Should never happen
                                CLog.writeError("WelcomePanel.EnableSelectorControls returned error", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("SetButtonState returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        // Should never happen
                        CLog.writeError("WelcomePanel.ClearErrors returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // Just return success
                    success = true;
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return results
            return success;
        }


        /// <summary>
        /// Remove fatal error messages from panels.  Called when the carrier selector button is clicked.
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        public bool RemoveErrorMessages()
        {
            bool success = false;


            try
            {
                // Attempt to remove error messages from all panels
                if (WelcomePanel.ClearErrors(false) &&
                    ActivationMethodsPanel.ClearErrors(true) &&
                    ActivationPanel.ClearErrors(true) &&
                    SummaryPanel.ClearErrors(true))
                {
                    // Return success to caller
                    success = true;
                }
                else
                {
                    // Should never happen
                    CLog.writeError("ClearErrors returned error", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return results
            return success;
        }



        /// <summary>
        /// Handles releasing all resources, including user allocated memory, when the Window1 object is no 
        /// longer needed by code
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Indicate that we've cleaned everything up properly
                Dispose(true);
                // No finalizer is shown, so this call only matters for derived types.
                GC.SuppressFinalize(this);
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Update controls after cultureid and/or carrierid have been selected
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        [System.Security.Permissions.EnvironmentPermissionAttribute(
         System.Security.Permissions.SecurityAction.LinkDemand, Unrestricted = true)]
        public bool UpdatePagesForNewCarrier()
        {
            bool success = false;


            try
            {
                // Update footer with carrier text
                if (false == String.IsNullOrEmpty(WanConfiguration.CarrierContent.SupportFooterText))
                {
                    // Set the footer text
                    WanPage.SetRichTextBoxText(CarrierFooterText, WanConfiguration.CarrierContent.SupportFooterText);
                    CarrierFooterText.Visibility = Visibility.Visible;
                }
                else
                {
                    // Hide the visibility of the footer
                    CarrierFooterText.Visibility = Visibility.Hidden;
                }


                // Default the state of the next button to Disabled
                ActivationButtonState NextButtonState = ActivationButtonState.ButtonDisabled;

                // Next is offered only once a carrier is chosen. None keeps it disabled.
                if (WanConfiguration.CarrierId != DetectWanInterface.WanCarrierId.None)
                {
                    NextButtonState = ActivationButtonState.ButtonEnabled;
                }

                // Need to change the text for Get Started to Start Activation
                if ((int)WanConfiguration.CarrierId == 208)
                {
                    NextButtonState = ActivationButtonState.ButtonDisabled;
                    btnNext.Content = StringResAccess.GetString(("IDS_GET_STARTED"));
                }
                else
                {
                    btnNext.Content = StringResAccess.GetString(("IDS_START_ACTIVATION"));
                }

                // Update the controls for the newly activation carrier and direct the main window buttons for the welcome page
                if (WelcomePanel.UpdateControlsForNewCarrier() &&
                    ActivationMethodsPanel.UpdateControlsForNewCarrier() &&
                    ActivationPanel.UpdateControlsForNewCarrier() &&
                    SummaryPanel.UpdateControlsForNewCarrier() &&
                    SetButtonState(MainWindowButton.Next, NextButtonState))
                {
                    // Everything worked fine
                    success = true;
                }
                else
                {
                    // Should never happen
                    CLog.writeError("Error occurred updating controls for new carrier", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }

            // Return result to caller
            return success;
        }


        /// <summary>
        /// Set the specified button to Enabled, Disabled or hidden
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        public bool SetButtonState(MainWindowButton button, ActivationButtonState state)
        {
            bool success = false;


            try
            {
                switch (button)
                {
                    case MainWindowButton.Back:

                        if (SetButtonState(btnBack, state))
                        {
                            success = true;
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("Error setting Back button to state:" + state.ToString(), HokusaiLogInfo.MethodName());
                        }
                        break;

                    case MainWindowButton.Next:

                        if (SetButtonState(btnNext, state))
                        {
                            success = true;
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("Error setting Next button to state:" + state.ToString(), HokusaiLogInfo.MethodName());
                        }
                        break;

                    default:

                        // Should never happen
                        CLog.writeError("button illegal value: " + button.ToString(), HokusaiLogInfo.MethodName());
                        break;
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }

        /// <summary>
        /// Launch the initialization thread
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        public bool LaunchInitializationThread(bool resuming)
        {
            bool success = false;


            try
            {
                // Only re-initialize if state has changed
                if (WanConfiguration.CarrierId != WanConfiguration.InitializedCarrier)
                {
                    // Create the progress window
                    ProgressWindow = new ProgressDialog();
                    if (ProgressWindow != null)
                    {
                        // Update some initial control values
                        ProgressWindow.Owner = this;
                        ProgressWindow.BannerText = StringResAccess.GetString("APP_TITLE");

                        if (ProgressWindow.SetDisplayContentWithStandardText(StringResAccess.GetString("IDS_INITIALIZING_TEXT")) == false)
                        {
                            // Should never happen
                            CLog.writeError("Error setting standard text", HokusaiLogInfo.MethodName());
                        }


                        // Create the initialization thread
                        InitializationThread = new BackgroundWorker();
                        if (InitializationThread != null)
                        {
                            // This allows the error message (if present) to be seen while waiting for
                            // hardware power down and up on reccurring errors within a session.
                            WanHardwareAbstraction.Resuming = resuming;

                            // Add callback function that is called when initialization is done 
                            // (so we can stop the spinning progress image)
                            InitializationThread.DoWork += InitializeHardware;
                            // InitializeCompleted runs on the UI thread. It detaches these
                            // handlers, disposes the worker, and closes the progress dialog.
                            InitializationThread.RunWorkerCompleted += InitializeCompleted;


                            // Launch the initialization thread
                            InitializationThread.RunWorkerAsync();


                            // Launch the progress indicator
                            ProgressWindow.ShowDialog();


                            // Return error from progess dialog if necessary
                            if (DetectWanInterface.WanReturnCode.Success == WanConfiguration.LastError)
                            {
                                // Everything worked fine
                                success = true;
                            }
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("Error creating Initialization thread", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        // Should never happen
                        CLog.writeError("Error creating progress dialog", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // Already done the initialize, so no need to do it again
                    success = true;
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Handles advancing through and setting the carrier SIM to read at the time of activation.
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        public bool HandleSim(bool resuming)
        {
            bool success = false;


            try
            {
                // Carrier id 209 skips all SIM checks and is always reported as ready, whatever
                // the SIM status is.
                if ((int)WanConfiguration.CarrierId == 209)
                {
                    return true;
                } // else need to do SIM processing below

                // Only GSM carriers have a SIM to check. Every other carrier counts as ready at
                // once.
                if (WanConfiguration.IsCarrierGsm)
                {
                    // These states are final for this pass and are not retried. LastError is set
                    // so that the page can show the SIM-not-found message, and success stays
                    // false.
                    if ((WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.Absent) ||
                        (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.RadioOff) ||
                        (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.Error))
                    {
                        // Error power cycle may have helped clear this up
                        WanConfiguration.LastError = DetectWanInterface.WanReturnCode.GsmSimNotFound;
                    }
                    else if (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.LockedBlocked)
                    {
                        // Handle blocked SIM
                        success = SimIsBlocked();
                    }
                    else if (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.LockedWaitingForPin)
                    {
                        // Handle locked SIM
                        success = SimIsLocked(resuming);
                    }
                    else if (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.PinRequired)
                    {
                        // Handle pin required SIM
                        success = SimIsLocked(false);
                    }
                    else if ((WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.ReadyKeys) ||
                             (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.PeristentLockActive))
                    {
                        // Handle personalized SIM card error
                        WanConfiguration.LastError = DetectWanInterface.WanReturnCode.GsmSimPersonalized;
                    }
                    else if ((WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.NotInitialized) ||
                             (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.Initializing) ||
                             (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.Initialized) ||
                             (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.NoImsi) ||
                             (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.Ready) ||
                             (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.Usable))
                    {
                        // Handle as usual
                        success = GetConfigurationProblems();
                    }
                    else
                    {
                        // Should never happen
                        CLog.writeError("Unhandled case: " + WanConfiguration.WanSimStatus.ToString(), HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // Not a GSM carrier, so just return success
                    success = true;
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Cleans up and GC allocated memory
        /// </summary>
        /// <param name="disposing">Set to true if your calling class also calls IDispose()</param>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
                // Only the worker is disposed. It is usually already disposed and set to null by
                // InitializeCompleted.
                if (disposing && InitializationThread != null)
                {
                    // Dispose of the threads
                    InitializationThread.Dispose();
                }


                // Indicate that we've been disposed
                _disposed = true;
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Allocates memory for the child panels used to display user activation instructions
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool AllocateMemoryForChildPanels()
        {
            bool success = false;


            try
            {
                //
                // Allocate the panels
                //
                WelcomePanel = new WelcomePage(this);
                if (WelcomePanel == null)
                {
                    // Should never happen
                    CLog.writeError("WelcomePanel is null", HokusaiLogInfo.MethodName());
                }

                ActivationMethodsPanel = new MethodSelection(this);
                if (ActivationMethodsPanel == null)
                {
                    // Should never happen
                    CLog.writeError("ActivationMethodsPanel (user choices) is null", HokusaiLogInfo.MethodName());
                }

                ActivationPanel = new ActivationPage(this);
                if (ActivationPanel == null)
                {
                    // Should never happen
                    CLog.writeError("ActivationPanel is null", HokusaiLogInfo.MethodName());
                }

                SummaryPanel = new WanSummaryPage();
                if (SummaryPanel == null)
                {
                    // Should never happen
                    CLog.writeError("SummaryPanel is null", HokusaiLogInfo.MethodName());
                }


                // All good
                success = true;
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Allocates memory for variables used throughout the program
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool AllocateMemoryForVariables()
        {
            bool success = false;


            try
            {
                HyperlinkHandler = new WanHyperlinkHandler();
                if (HyperlinkHandler == null)
                {
                    // Should never happen
                    CLog.writeError("HyperlinkHandler is null", HokusaiLogInfo.MethodName());
                }

                WanConfiguration.CarrierContent = new ServiceProviderXmlData();
                if (WanConfiguration.CarrierContent == null)
                {
                    // Should never happen
                    CLog.writeError("WanConfiguration.CarrierContent is null", HokusaiLogInfo.MethodName());
                }

                PaintTimer = new DispatcherTimer();
                if (PaintTimer != null)
                {
                    PaintTimer.Tick += new EventHandler(PaintTimer_Tick);
                }
                else
                {
                    // Should never happen
                    CLog.writeError("PaintTimer is null", HokusaiLogInfo.MethodName());
                }


                // All good
                success = true;
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Handles performing any carrier specific activation needs prior to the user choices
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        static private bool LaunchOtaAssistant()
        {
            bool success = false;


            try
            {
                switch (WanConfiguration.SelectedActivationChoice)
                {
                    case ActivationChoice.OverTheAir:
                        switch (WanConfiguration.CarrierId)
                        {
                            case DetectWanInterface.WanCarrierId.Dalradex:
                                if (Dalradex.LaunchActivationTool())
                                {
                                    success = true;
                                }
                                else
                                {
                                    // Should never happen rare
                                    CLog.writeError("Dalradex.LaunchActivationTool returned error", HokusaiLogInfo.MethodName());
                                }
                                break;


                            default:

                                // Should never happen
                                CLog.writeError("No code defined for OTA for carrier:" + WanConfiguration.CarrierId.ToString(), HokusaiLogInfo.MethodName());
                                break;
                        }
                        break;


                    default:

                        // Just return success
                        success = true;
                        break;
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return results
            return success;
        }


        /// <summary>
        /// Presents the user with a window to enter and entry a pin for unlocking the SIM
        /// </summary>
        /// <returns>True if the user entered a pin and it was accepted, false otherwise</returns>
        private bool PromptUserForPin()
        {
            bool success = false;


            try
            {
                PinEntryDialog PinDialog = new PinEntryDialog();
                PinDialog.DisplayMode = PinEntryDialogMode.SimLocked;
                PinDialog.RetriesRemaining = WanConfiguration.WanSimRetryCount;
                PinDialog.Owner = this;
                // The wrong-PIN text is shown only when the previous unlock set LastError to
                // IncorrectPin. This depends on UnlockSim setting that code before it returns
                // false.
                if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.IncorrectPin)
                {
                    // Show the incorrect pin error
                    PinDialog.PinError = StringResAccess.GetString("IDS_INCORRECT_PIN");
                }
                else
                {
                    // Clear error
                    PinDialog.PinError = "";
                }


                // Ask user for pin
                PinDialog.ShowDialog();
                // If the user cancels or closes the dialog, nothing is sent to the modem and the
                // result is false.
                if (PinEntryDialogButton.Ok == PinDialog.ButtonPressed)
                {
                    // Attempt to unlock the Sim with the specified pin
                    if (WanHardwareAbstraction.UnlockSim(PinDialog.CurrentPin))
                    {
                        // Everything worked fine
                        success = true;
                    }
                    else
                    {
                        // Hmm - should never happen
                        CLog.writeError("UnlockSim returned error", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Presents the user with a series of dialogs to unlock a SIM card and handles logic if 
        /// maximum SIM retries is reached.
        /// </summary>
        /// <param name="resuming">Enables the unknown pin error detection, and bypasses the pin query and auto sets locked</param>
        /// <returns>True if success, false otherwise.</returns>
        private bool HandleLockedSim(bool resuming)
        {
            bool success = false;


            try
            {
                if (resuming)
                {
                    // After resume the SIM may be locked again. A saved PIN lets the unlock happen
                    // without asking the user. With no saved PIN, the code falls back to the
                    // normal prompt.
                    if (String.IsNullOrEmpty(WanHardwareAbstraction.SavedPin))
                    {
                        // The pin is unknown, so ask the user for the pin.
                        resuming = false;
                    }
                }


                // The saved PIN is tried only once. If it fails, success is false and SimIsLocked
                // records SimNotUnblocked. The user is not prompted on this pass.
                if (resuming)
                {
                    // Try to unlock the sim with the saved off pin
                    if (WanHardwareAbstraction.UnlockSim(WanHardwareAbstraction.SavedPin))
                    {
                        // Everything worked fine
                        success = true;
                    }
                    else
                    {
                        // Hmm - should never happen
                        CLog.writeError("UnlockSim returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // Try to determine the pin and unlock
                    success = PromptUserForPin();
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Handles logic for disabling the Sim card and then prompting 
        /// the user for a PUK so the Sim Card can be unblocked.
        /// </summary>
        private bool HandleBlockedSim()
        {
            bool success = false;


            try
            {
                // Display the PUK handler
                PinEntryDialog PinDialog = new PinEntryDialog();
                PinDialog.DisplayMode = PinEntryDialogMode.SimBlocked;
                PinDialog.RetriesRemaining = WanConfiguration.WanSimRetryCount;
                PinDialog.Owner = this;
                // The PUK dialog uses the same IncorrectPin code to decide whether to show the
                // wrong-PUK text.
                if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.IncorrectPin)
                {
                    // Show the incorrect PUK error
                    PinDialog.PinError = StringResAccess.GetString("IDS_INCORRECT_PUK");
                }
                else
                {
                    // Clear error
                    PinDialog.PinError = "";
                }


                // Need to unblock
                PinDialog.ShowDialog();
                if (PinEntryDialogButton.Ok == PinDialog.ButtonPressed)
                {
                    // Attempt to remove SIM block
                    if (WanHardwareAbstraction.UnblockSim(PinDialog.CurrentPin, PinDialog.NewPin))
                    {
                        // Everything worked fine
                        success = true;
                    }
                    else
                    {
                        // Hmm - should never happen
                        CLog.writeError("UnblockSim returned error", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }

        /// <summary>
        /// Queries the state of the configuration devices and sets LastError if stuff isn't happy
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        static private bool GetConfigurationProblems()
        {
            bool success = false;


            try
            {
                if (WanConfiguration.CarrierContent != null)
                {
                    // The id is turned into an int and formatted with the invariant culture so
                    // that it can be compared as plain digits with the Mccmnc text from the
                    // carrier XML.
                    int CarrierID = (int)WanConfiguration.CarrierId;

                    if ((WanConfiguration.CarrierContent.Mccmnc != null) && (WanConfiguration.HardwareMccmnc != null))
                    {
                        // A mismatch needs both tests to fail: the SIM's MCC/MNC is not found
                        // anywhere in the carrier's Mccmnc text (Contains is a substring test),
                        // and that text is not just the carrier id written as a number. A carrier
                        // whose Mccmnc entry equals its own id, for example "208" for id 208,
                        // therefore accepts any SIM.
                        if ((WanConfiguration.CarrierContent.Mccmnc.Contains(WanConfiguration.HardwareMccmnc) == false) &&
                            (WanConfiguration.CarrierContent.Mccmnc != CarrierID .ToString(CultureInfo.InvariantCulture))) //Shouldn't use WanConfiguration.CarrierId directly
                        {
                            // This leaves success false, so HandleSim reports failure and the
                            // caller shows the wrong-SIM error stored here.
                            WanConfiguration.LastError = DetectWanInterface.WanReturnCode.IncorrectSimCarrier;
                        }
                        else
                        {
                            // Everything checks out
                            WanConfiguration.LastError = DetectWanInterface.WanReturnCode.Success;
                            success = true;
                        }
                    }
                    else if (WanConfiguration.HardwareMccmnc == null)
                    {
                        CLog.writeError("WanConfiguration.HardwareMccmnc is null", HokusaiLogInfo.MethodName());
                    }
                    else
                    {
                        CLog.writeError("WanConfiguration.CarrierContent.Mccmnc is null", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("WanConfiguration.CarrierContent is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }

        /// <summary>
        /// Handle unlocking the SIM if it is locked.  
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool SimIsLocked(bool resuming)
        {
            bool success = false;


            try
            {
                // HandleSim calls SimIsLocked and SimIsLocked calls HandleSim again. The loop only
                // stops once the SIM leaves the locked states or the user cancels the PIN dialog.
                // Each new call passes resuming=false, so a saved PIN is tried at most once.
                success = HandleLockedSim(resuming);
                if (success)
                {
                    // Recurse and do another test to see what the status is after a pin entry
                    success = HandleSim(false);
                }
                else
                {
                    // A cancelled dialog or a failed unlock both end here. This replaces any
                    // IncorrectPin code, so the next prompt will not show the wrong-PIN text.
                    WanConfiguration.LastError = DetectWanInterface.WanReturnCode.SimNotUnblocked;
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }

        /// <summary>
        /// Handle unlocking the SIM if it is blocked.  In this case we want to prompt the user 
        /// to enter the PUK and then change the unblocked Sim to the currentPIN, as indicated by the 
        /// user in the prior page.
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool SimIsBlocked()
        {
            bool success = false;


            try
            {
                success = HandleBlockedSim();
                if (success)
                {
                    // Recurse and do another test to see what the status is after a pin entry
                    success = HandleSim(false);
                }
                else
                {
                    // A cancelled or failed PUK entry is reported as the SIM being unavailable,
                    // not as a wrong PUK.
                    WanConfiguration.LastError = DetectWanInterface.WanReturnCode.GsmSimUnavailable;
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }

        /// <summary>
        /// Hardware Initialization thread
        /// </summary>
        /// <param name="sender">Object requesting callback</param>
        /// <param name="args">Given additinoal arguments</param>
        static void InitializeHardware(object sender, DoWorkEventArgs args)
        {
            try
            {
                // LastError is reset at the start of each run, so only errors from this run and
                // the configuration read afterwards decide the result.
                WanConfiguration.LastError = DetectWanInterface.WanReturnCode.Success;
                // Firmware for the selected carrier is loaded before the modem is initialized. If
                // the download fails, the initialize step is skipped completely.
                int gobiFW = WanConfiguration.CarrierContent.GetGobiFWValueForCarrier(WanConfiguration.CarrierId);
                if (WanHardwareAbstraction.UpdateFirmware(gobiFW))
                {
                    if (WanHardwareAbstraction.WanInitialize(WanHardwareAbstraction.Resuming) == false)
                    {
                        // Should never happen
                        CLog.writeError("Error initializing WAN card", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // Should never happen
                    CLog.writeError("Error downloading firmware to WAN card", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// This callback is called when the initialization thread is done.  At this point, we
        /// can close the progress window.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        void InitializeCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // 
                // The background thread is now considered destructed, so clean up the thread object and callbacks.
                //
                InitializationThread.DoWork -= InitializeHardware;
                InitializationThread.RunWorkerCompleted -= InitializeCompleted;
                InitializationThread.Dispose();
                InitializationThread = null;


                // Update the value of the variables tied to the carrier
                if (WanHardwareAbstraction.RetrieveWanConfiguration())
                {
                    // Track the initialization state
                    WanConfiguration.WanInitializationCompleted = true;
                    // Recording the carrier here is what lets LaunchInitializationThread skip the
                    // work the next time for the same carrier. It is recorded only after the
                    // configuration was read successfully.
                    WanConfiguration.InitializedCarrier = WanConfiguration.CarrierId;
                }
                else
                {
                    CLog.writeError("GetWanConfiguration returned error", HokusaiLogInfo.MethodName());


                    // Need to abort rest of initialization
                    WanConfiguration.LastError = DetectWanInterface.WanReturnCode.UnexpectedFailure;
                }


                // And close the progress window
                if (ProgressWindow != null)
                {
                    ProgressWindow.Close();
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Makes the specified activation panel the visible panel for the main window.
        /// </summary>
        /// <param name="pageToDisplay">Activation panel to make visible</param>
        /// <returns>True if success, false otherwise.</returns>
        private bool MakePageVisible(ActivationPageDisplayed pageToDisplay)
        {
            bool success = false;
            bool enterSuccess = false;


            try
            {
                switch (pageToDisplay)
                {
                    case ActivationPageDisplayed.ActivationWelcome:

                        // Make sure the welcome Ui is visible along with the footer
                        WelcomePanel.Focus();
                        WelcomePanel.Visibility = Visibility.Visible;
                        ActivationMethodsPanel.Visibility = Visibility.Collapsed;
                        ActivationPanel.Visibility = Visibility.Collapsed;
                        SummaryPanel.Visibility = Visibility.Collapsed;

                        // Done no need to call enter on the welcome panel
                        enterSuccess = true;
                        break;

                    case ActivationPageDisplayed.ActivationMethodSelector:

                        ActivationMethodsPanel.Focus();


                        ActivationMethodsPanel.Visibility = Visibility.Visible;
                        WelcomePanel.Visibility = Visibility.Collapsed;
                        ActivationPanel.Visibility = Visibility.Collapsed;
                        SummaryPanel.Visibility = Visibility.Collapsed;

                        if (ActivationMethodsPanel.EnteringPanel())
                        {
                            enterSuccess = true;
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("ActivationMethodsPanel.Enter returned error for page: " + pageToDisplay.ToString(), HokusaiLogInfo.MethodName());
                        }
                        break;

                    case ActivationPageDisplayed.ActivationMethodInstructions:

                        ActivationPanel.Focus();

                        WelcomePanel.Visibility = Visibility.Collapsed;
                        ActivationMethodsPanel.Visibility = Visibility.Collapsed;
                        ActivationPanel.Visibility = Visibility.Visible;
                        SummaryPanel.Visibility = Visibility.Collapsed;

                        if (ActivationPanel.EnteringPanel())
                        {
                            enterSuccess = true;
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("ActivationPanel.Enter returned error", HokusaiLogInfo.MethodName());
                        }
                        break;

                    case ActivationPageDisplayed.ActivationSummary:

                        SummaryPanel.Focus();

                        WelcomePanel.Visibility = Visibility.Collapsed;
                        ActivationMethodsPanel.Visibility = Visibility.Collapsed;
                        ActivationPanel.Visibility = Visibility.Collapsed;
                        SummaryPanel.Visibility = Visibility.Visible;

                        if (SummaryPanel.EnteringPanel())
                        {
                            enterSuccess = true;
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("SummaryPanel.EnteringPanel returned error", HokusaiLogInfo.MethodName());
                        }
                        break;

                    default:

                        // Should never happen
                        CLog.writeError("Illegal value for PageToDisplay: " + pageToDisplay.ToString(), HokusaiLogInfo.MethodName());
                        break;
                }


                // Track if the whole show succeeded
                if (enterSuccess)
                {
                    // CurrentPageDisplayed changes only when the panel accepted being entered.
                    // Back, Next and resume handling all switch on it, so a failed enter leaves
                    // them treating the old page as current.
                    CurrentPageDisplayed = pageToDisplay;
                    success = true;
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Handles enabling, disabling or hiding the specified button
        /// </summary>
        /// <param name="ButtonName">Button to configure</param>
        /// <param name="ButtonState">Desired state of region</param>
        /// <returns>True if success, false otherwise.</returns>
        static private bool SetButtonState(Button ButtonName, ActivationButtonState ButtonState)
        {
            bool success = false;


            try
            {
                if (ButtonName != null)
                {
                    switch (ButtonState)
                    {
                        case ActivationButtonState.ButtonDisabled:
                            ButtonName.Visibility = Visibility.Visible;
                            ButtonName.IsEnabled = false;
                            success = true;
                            break;

                        case ActivationButtonState.ButtonEnabled:
                            ButtonName.Visibility = Visibility.Visible;
                            ButtonName.IsEnabled = true;
                            success = true;
                            break;

                        case ActivationButtonState.ButtonHidden:
                            ButtonName.Visibility = Visibility.Hidden;
                            success = true;
                            break;

                        default:

                            // Should never happen
                            CLog.writeError("ButtonState illegal value: " + ButtonState.ToString(), HokusaiLogInfo.MethodName());
                            break;
                    }
                }
                else
                {
                    // Should never happen
                    CLog.writeError("ButtonName is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }

        /// <summary>
        /// Control the suppression/display of the help text based on carrier
        /// </summary>
        /// <param name="PageToDisplay">Major Activation step to display</param>
        /// <param name="BackButtonState">State of the back button (enabled, disabled or hidden)</param>
        /// <param name="NextButtonState">State of the next button (enabled, disabled or hidden)</param>
        /// <returns>True if success, false otherwise.</returns>
        private bool DisplayStepPage(ActivationPageDisplayed PageToDisplay, ActivationButtonState BackButtonState, ActivationButtonState NextButtonState)
        {
            bool success = false;


            try
            {
                // Update the state of the buttons and make the selected page the one visible
                if (SetButtonState(btnBack, BackButtonState) &&
                    SetButtonState(btnNext, NextButtonState) &&
                    MakePageVisible(PageToDisplay))
                {
                    // Everything worked as designed
                    success = true;
                }
                else
                {
                    // Should never happen
                    CLog.writeError("Error displaying step page", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return the result to the caller
            return success;
        }

        /// <summary>
        /// Load custom strings into controls
        /// </summary>
        private bool LoadMainWindowStrings()
        {
            bool success = false;


            try
            {
                // Title bar
                tbAppTitle.Text = StringResAccess.GetString("APP_TITLE");
                Title = tbAppTitle.Text;

                // The main menu
                WindowMin.Content = StringResAccess.GetString("IDS_MINIMIZE");
                WindowMin.ToolTip = WindowMin.Content;
                WindowClose.Content = StringResAccess.GetString("IDS_CLOSE");
                WindowClose.ToolTip = WindowClose.Content;
                BtnHelp.Content = StringResAccess.GetString("IDS_HELP_MENU");
                BtnHelp.ToolTip = BtnHelp.Content;

                // The action buttons
                btnClose.Content = GetAccessText(StringResAccess.GetString("IDS_CLOSE"));   // WinAppDriver can't find buttons without this.
                btnSupport.Content = GetAccessText(StringResAccess.GetString("IDS_SUPPORT"));   // WinAppDriver can't find buttons without this.
                btnNext.Content = GetAccessText(StringResAccess.GetString("IDS_START_ACTIVATION"));    // WinAppDriver can't find buttons without this.
                btnBack.Content = GetAccessText(StringResAccess.GetString("IDS_BACK"));   // WinAppDriver can't find buttons without this.

                // Everything worked fine
                success = true;
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Load custom strings into controls
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool LoadStrings()
        {
            bool success = false;


            try
            {
                // Load Main Window strings
                if (LoadMainWindowStrings())
                {
                    // All done
                    success = true;
                }
                else
                {
                    // Should never happen
                    CLog.writeError("Error loading common strings", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }



        /// <summary>
        /// Load resources the Mobile Broadband resource file to pass along to child panels
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        static private bool LoadWanResources()
        {
            bool success = false;


            try
            {
                ResourceManager WanResources;


                // Get the path for the image satellite file
                string ImagePath = (string)WanRegistryAccess.GetLocalMachineValue(LocalMachineRegistryValue.Path);
                string ImagePathAndFile = "";
                if (ImagePath != null)
                {
                    // Try to load the specified dll
                    ImagePathAndFile = ImagePath + ImageDllName;
                }
                else
                {
                    // Just use the default relative path
                    ImagePathAndFile = ImageDllName;
                }


                // Load ImageResource from correct Image ResDll
                WanResources = new ResourceManager("Wanancimgres", Assembly.LoadFrom(ImagePathAndFile));
                if (WanResources != null)
                {
                    // Set this as the image resource we're working with
                    WanConfiguration.ImageResource = WanResources;


                    // Everythign worked fine, all values loaded
                    success = true;
                }
                else
                {
                    // Should never happen
                    CLog.writeError("Error loading ImageResource", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Handles setting up the strings in the help menu specified at runtime
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool SetHelpMenuItems()
        {
            bool success = false;


            try
            {
                // Read the strings at runtime
                ((MenuItem)HelpMenu.Items.GetItemAt(0)).Header = StringResAccess.GetString("IDS_INSTALL_SIM");
                ((MenuItem)HelpMenu.Items.GetItemAt(1)).Header = StringResAccess.GetString("IDS_ABOUT_LMBC");
                success = true;
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }

            // Return result to caller
            return success;
        }


        /// <summary>
        /// Adds child panels to the main window
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool AddCustomControls()
        {
            bool success = false;


            try
            {
                // Initialize the hyperlink handler to hook up webpage navigation
                CarrierFooterText.AddHandler(Hyperlink.RequestNavigateEvent, HyperlinkHandler.WebpageLauncher);


                //
                // Load the userchoices, welcome panel, and view panel
                //		
                if (WelcomePanel.Load() && ActivationMethodsPanel.Load() && ActivationPanel.Load() && SummaryPanel.Load())
                {
                    //
                    // Add all UI elements to the stack panel
                    //			
                    PanelParent.Children.Add(WelcomePanel);
                    PanelParent.Children.Add(ActivationMethodsPanel);
                    PanelParent.Children.Add(ActivationPanel);
                    PanelParent.Children.Add(SummaryPanel);

                    // All done
                    success = true;
                }
                else
                {
                    // Should never happen
                    CLog.writeError("Error loading Child Panels", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }

        /// <summary>
        /// Loads the xml data for the specified culture and specified carrier
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        static private bool LoadXmlData()
        {
            bool success = false;


            try
            {
                if (WanConfiguration.CarrierContent != null)
                {
                    if (WanConfiguration.CultureId != null)
                    {
                        // Changing the carrier content also resets the string resources to the
                        // languages that carrier supports.
                        if (WanConfiguration.CarrierContent.Load(WanConfiguration.CarrierId, WanConfiguration.CultureId))
                        {
                            if (StringResAccess.InitResourceLanguageSupport(WanConfiguration.CarrierContent.Languages, WanConfiguration.CultureId))
                            {
                                // Everything loaded fine
                                success = true;
                            }
                            else
                            {
                                // Should never happen
                                CLog.writeError("Error resetting languages to: " + WanConfiguration.CarrierContent.Languages + " for carrier: " + WanConfiguration.CarrierId.ToString(), HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("Error loading XML file for carrier: " + WanConfiguration.CarrierId.ToString() + ": " + WanConfiguration.CultureId, HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        // Should never happen
                        CLog.writeError("WanConfiguration.CultureId is null", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // Should never happen
                    CLog.writeError("CarrierContent is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            //
            // Return results
            //		
            return success;
        }


        /// <summary>
        /// Kills the paint timer after the first timer triggers a tick.  We want to repaint, but only
        /// need to do this once, after the window contents have been loaded and updated.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void PaintTimer_Tick(object sender, EventArgs e)
        {
            try
            {
                if (PaintTimer != null)
                {
                    // The timer is stopped on its first tick, so it fires once per Start.
                    PaintTimer.Stop();
                }
                else
                {
                    // Should never happen
                    CLog.writeError("PaintTimer delegate is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern bool BringWindowToTop(IntPtr hwnd);

        [DllImport("user32.dll", ExactSpelling = true, CharSet = CharSet.Auto)]
        static extern bool SetForegroundWindow(IntPtr hWnd);

        [DllImport("kernel32.dll")]
        public static extern void GetNativeSystemInfo([MarshalAs(UnmanagedType.Struct)] ref SYSTEM_INFO lpSystemInfo);


        /// <summary>
        /// Activation driven by machine preset and queried as carriers are chosen and activation is selected
        /// </summary>
        /// <returns>
        /// The last state of the current selection, 
        /// </returns>
        DetectWanInterface.WanCarrierId DetermineCarrier()
        {
            DetectWanInterface.WanCarrierId LastCarrier = DetectWanInterface.WanCarrierId.None;


            try
            {
                // Check for a hidden mode
                if (WanConfiguration.CommandLineCarrier != DetectWanInterface.WanCarrierId.None)
                {
                    // Return requested carrier at the command line
                    LastCarrier = WanConfiguration.CommandLineCarrier;
                    WanConfiguration.UseRecommendedCarrier = true;
                }
                else if (String.IsNullOrEmpty(WanConfiguration.CommandLineMccmnc) == false)
                {
                    // When no carrier supports the MCC/MNC, ValidateMccmnc returns Unknown, not
                    // None, so that carrier value is still used but is not marked as recommended.
                    LastCarrier = ValidateMccmnc();


                    // Check result
                    if (LastCarrier != DetectWanInterface.WanCarrierId.Unknown)
                    {
                        // Set as the recommended carrier
                        WanConfiguration.UseRecommendedCarrier = true;
                    }
                }
                else
                {
                    object ObjectHolder = WanRegistryAccess.GetCurrentUserValue(CurrentUserRegistryValue.CarrierId);
                    int CarrierId = 0;
                    if (ObjectHolder != null)
                    {
                        CarrierId = (int)ObjectHolder;
                    }

                    // A saved value of 0 or a missing value leaves LastCarrier as None. The (int)
                    // cast throws if the registry holds another type, and the catch then returns
                    // None.
                    if (CarrierId != 0) // Defensive check in case previous install failed
                    {
                        LastCarrier = (DetectWanInterface.WanCarrierId)CarrierId;
                    }


                    // Check for a special install
                    DetectWanInterface.WanCarrierId RecommendedCarrier = ReturnTagFileCarrier();
                    if (RecommendedCarrier != DetectWanInterface.WanCarrierId.None)
                    {
                        // A tag file only takes over when no carrier was saved. If it matches the
                        // saved carrier, that carrier is only marked as recommended. A different
                        // saved carrier wins over the tag file.
                        if (RecommendedCarrier == LastCarrier)
                        {
                            // Use the recommended carrier
                            WanConfiguration.UseRecommendedCarrier = true;
                        }
                        else if (LastCarrier == DetectWanInterface.WanCarrierId.None)
                        {
                            // Use the recommended carrier
                            WanConfiguration.UseRecommendedCarrier = true;


                            // This is a special install
                            LastCarrier = RecommendedCarrier;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return the last used carrier
            return LastCarrier;
        }



        /// <summary>
        /// Validate that command line Mccmnc is supported by one of the carriers
        /// </summary>
        /// <returns>Carrier supporting specified Mccmnc, unknown otherwise</returns>
        static private DetectWanInterface.WanCarrierId ValidateMccmnc()
        {
            // Default to unknown
            DetectWanInterface.WanCarrierId LastCarrier = DetectWanInterface.WanCarrierId.Unknown;


            try
            {
                // Loop through each carrier and make sure it is suppoted!
                ServiceProviderXmlData CarrierInformation = new ServiceProviderXmlData();
                // The carrier list is loaded with Unknown and "EN" so that the full list is read,
                // independent of the user's carrier and culture.
                if (CarrierInformation.Load(DetectWanInterface.WanCarrierId.Unknown, "EN"))
                {
                    // Loop through the list of supported carriers
                    foreach (ServiceProviderInfo CarrierDetails in CarrierInformation.ServiceProviders)
                    {
                        // Contains is a substring test, so a short MCC/MNC may match a longer
                        // entry. The first carrier in list order wins.
                        if (CarrierDetails.Mccmnc.Contains(WanConfiguration.CommandLineMccmnc) == true)
                        {
                            // Found a match to an authorized carrier, so this will configure nicely
                            LastCarrier = (DetectWanInterface.WanCarrierId)Convert.ToInt32(CarrierDetails.CarrierId, CultureInfo.InvariantCulture);
                            break;
                        }
                    }
                }
                else
                {
                    // Should never happen
                    CLog.writeError("Error loading temp copy of XML carrier data", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return it to the caller
            return LastCarrier;
        }



        /// <summary>
        /// Checks for the existence of a tag file in the %program data%\evritra\mobile broadband 
        /// folder. If a particular file is found, will recommend the associated carrier.  If non-zero
        /// the value for LastCarrier is overriden to the return carrier.
        /// </summary>
        /// <returns>Carrier the file is associated as (for a special client install)</returns>
        DetectWanInterface.WanCarrierId ReturnTagFileCarrier()
        {
            DetectWanInterface.WanCarrierId RecommendedCarrier = DetectWanInterface.WanCarrierId.None;


            try
            {
                // Get the list of supported carriers and associated tag information
                ServiceProviderXmlData Directory = new ServiceProviderXmlData();
                if (Directory.Load(DetectWanInterface.WanCarrierId.Unknown, "EN"))
                {
                    // Check for a special client install
                    DirectoryInfo Source = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + MobileBroadbandAppDataPath);
                    if (Source.Exists)
                    {
                        FileInfo[] Files = Source.GetFiles();
                        if (Files != null)
                        {
                            foreach (FileInfo file in Files)
                            {
                                // Only files with the .wantag extension are checked, compared
                                // without regard to case. A later matching file overwrites the
                                // carrier chosen by an earlier one.
                                if (file.Extension.ToUpperInvariant() == ".WANTAG")
                                {
                                    foreach (ServiceProviderInfo ServiceInfo in Directory.ServiceProviders)
                                    {
                                        // Check for a match on the standard service name tag file
                                        if (ServiceInfo.TagFileName.ToUpperInvariant() == file.Name.ToUpperInvariant())
                                        {
                                            // Select this as the installed carrier, regardless if it switches from one carrier to another
                                            RecommendedCarrier = Directory.GetCarrierIdForProvider(ServiceInfo.ServiceName);
                                            break;
                                        }
                                        // Check for a match on the exclusive carrier tag file
                                        if (ServiceInfo.ExclusiveTagFileName.ToUpperInvariant() == file.Name.ToUpperInvariant())
                                        {
                                            // Select this as the installed carrier, so that it displays and activates as exclusive
                                            RecommendedCarrier = Directory.GetCarrierIdForProvider(ServiceInfo.ServiceName);
                                            WanConfiguration.ExclusiveCarrier = true;
                                            break;
                                        }
                                    }
                                }
                            }


                            // Additional error detection is now performed in the calling routine
                        }
                    }
                }
                else
                {
                    // Should never happen
                    CLog.writeError("Error loading temp copy of XML carrier data", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return RecommendedCarrier;
        }


        /// <summary>
        /// Retrieves the data that the user can modify at startup.  If the user canceled
        /// changes during the last session, the state of the variables may be inconsistant, so restore
        /// them here.  Values that don't change just get loaded once and added to the display.
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool RetrieveCustomSettings()
        {
            bool success = false;


            try
            {
                // Retrieve culture information where it makes sense and create child pages
                WanGlobalization Globalization = new WanGlobalization();
                if (null != Globalization)
                {
                    // The culture must be set before DetermineCarrier and LoadXmlData, because the
                    // carrier XML and the string resources are picked by it.
                    WanConfiguration.CultureId = Globalization.ParentCulture;


                    // Load the string resources
                    if (StringResAccess.InitResourceLanguageSupport(WanConfiguration.CultureId) == false)
                    {
                        // Should never happen
                        CLog.writeError("InitResourceLanguageSupport returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // Should never happen
                    CLog.writeError("Unable to retrieve culture information", HokusaiLogInfo.MethodName());
                }


                // Setup the recommended initial carrier (set to none if the one in registry is no longer valid)
                WanConfiguration.CarrierId = DetermineCarrier();


                // Everything worked out fine
                success = true;
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// First time hardware query, activation check, and phone home switch
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        static private bool GetSystemProperties()
        {
            bool success = false;


            try
            {
                //
                // Retrieve hardware Id, WWAN state, and Firmware revision
                // 
                WanConfiguration.HardwareId = (WanHardwareAbstraction.RetrieveHardwareId());
                // At most one module flag is set, in the same order as this chain of checks.
                if (WanConfiguration.HardwareId == DetectWanInterface.WanHardwareId.Gobi4KDalradex)
                {
                    m_bIsGobi4KDalradexModule = true;
                }
                else if (WanConfiguration.HardwareId == DetectWanInterface.WanHardwareId.Gobi4KATT)
                {
                    m_bIsGobi4KATTModule = true;
                }
                else if (WanConfiguration.HardwareId == DetectWanInterface.WanHardwareId.Gobi5K)
                {
                    m_bIsGobi5KModule = true;
                }
                else if (WanConfiguration.HardwareId == DetectWanInterface.WanHardwareId.EM7345)
                {
                    m_bIsEM7345 = true;
                }


                // Get Hardware switch status
                WanConfiguration.HardwareSwitchState = WanHardwareAbstraction.RetrieveHardwareSwitchState();


                // Check for an error
                if (WanConfiguration.HardwareId != DetectWanInterface.WanHardwareId.Error)
                {
                    // Everything worked fine
                    success = true;
                }
                else if (WanConfiguration.HardwareId == DetectWanInterface.WanHardwareId.Error)
                {
                    // Should never happen
                    CLog.writeError("Error occurred while getting Wan HW ID", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Displays the Welcome page with state determined at startup
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool DisplayWelcomeWindow()
        {
            bool success = false;


            try
            {
                //
                // Setup initial button state to hide left, disable right
                //
                ActivationButtonState NextButton = ActivationButtonState.ButtonDisabled;

                // Next starts enabled only when the hardware is present, a carrier is known and
                // was chosen either by the user or on the command line, and the radio switch is
                // on.
                if ((WanConfiguration.HardwareId > DetectWanInterface.WanHardwareId.NotPresent) &&
                    (WanConfiguration.CarrierId != DetectWanInterface.WanCarrierId.None))
                {
                    if ((WanConfiguration.IsCarrierSelected == true) ||
                        (WanConfiguration.CommandLineCarrier != DetectWanInterface.WanCarrierId.None) ||
                        (String.IsNullOrEmpty(WanConfiguration.CommandLineMccmnc) == false))
                    {
                        if (WanConfiguration.HardwareSwitchState == true)
                        {
                            // Enable the next button
                            NextButton = ActivationButtonState.ButtonEnabled;
                        }
                    }
                }


                // Display the welcome page
                if (DisplayStepPage(ActivationPageDisplayed.ActivationWelcome, ActivationButtonState.ButtonHidden, NextButton))
                {
                    success = true;
                }
                else
                {
                    // Should never happen
                    CLog.writeError("DisplayActivationPage returned error", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Link main window controls and windows handlers and loads resource file
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        /// 
        private void OnMainWindowLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                // Determine is it 32bit or 64bit system
                String strSysArch = String.Empty;
                // The result is only used to choose the 32-bit or WOW64 registry path for the
                // partner client.
                strSysArch = GetCPUArchitecture();
                if (strSysArch.Contains("x86"))
                {
                    WanConfiguration.Is32BitSystem = true;
                }
                else
                {
                    WanConfiguration.Is32BitSystem = false;
                }

                // Issue Macheen Client command(Get name/pps)
                WanConfiguration.IsIssueMacheenCommand = true;


                // Initialize the connected radio card information
                if (AllocateMemoryForVariables() &&
                    AllocateMemoryForChildPanels() &&
                    GetSystemProperties() &&
                    LoadWanResources() &&
                    RetrieveCustomSettings() &&
                    LoadXmlData() &&
                    LoadStrings() &&
                    AddCustomControls() &&
                    SetHelpMenuItems() &&
                    SetSystemEventCallbacks() &&
                    DisplayWelcomeWindow())
                {
                    // All activities were completed successfully
                    WanConfiguration.MainWindow = this;

                    // Support HelpCommand
                    this.CommandBindings.Add(new CommandBinding(HelpCommand, HelpCommandHandler));
                }
                else
                {
                    // Should never happen
                    CLog.writeError("Error occurred while loading MainWindow", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Setup callbacks for power management and shutdown events
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool SetSystemEventCallbacks()
        {
            bool success = false;


            try
            {
                // Callback function for power management (notify when suspend and resume are going to happen)
                SystemEvents.PowerModeChanged += new PowerModeChangedEventHandler(PowerModeChanged);


                // Callback function for shutdown
                SystemEvents.SessionEnding += new SessionEndingEventHandler(SessionEnding);


                // Setup the adapter specific handler
                success = WanHardwareAbstraction.AdapterSpecificTasksStartup();
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return the result to the caller
            return success;
        }


        /// <summary>
        /// Handles NDIS Reset call if necessary.
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool SuspendWan()
        {
            bool success = false;


            try
            {
                // Attempt NDIS Reset
                if (WanHardwareAbstraction.ReleaseWanCard(1, 0))
                {
                    // Everything worked fine, so return success
                    success = true;
                }
                else
                {
                    // Should never happen
                    CLog.writeError("Releasing WANcard on suspend returned error", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Display Errors in controls on a power resume
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool DisplayPowerResumeErrors()
        {
            bool success = false;


            try
            {
                // Track when called from welcome page
                bool HandlingNextButton = false;


                // Handle each page seperately
                switch (CurrentPageDisplayed)
                {
                    case ActivationPageDisplayed.ActivationWelcome:

                        // On the first three pages an error means the user must not continue, so
                        // Next is disabled. The summary page has no Next button.
                        HandlingNextButton = true;
                        success = WelcomePanel.DisplayError();
                        break;

                    case ActivationPageDisplayed.ActivationMethodSelector:

                        HandlingNextButton = true;
                        success = ActivationMethodsPanel.DisplayError();
                        break;

                    case ActivationPageDisplayed.ActivationMethodInstructions:

                        HandlingNextButton = true;
                        success = ActivationPanel.DisplayError();
                        break;

                    case ActivationPageDisplayed.ActivationSummary:
                        success = SummaryPanel.DisplayError();
                        break;
                }


                // Disable the next button
                if (HandlingNextButton)
                {
                    if (SetButtonState(btnNext, ActivationButtonState.ButtonDisabled) == false)
                    {
                        // Should never happen
                        CLog.writeError("Error disabling Next Button", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return results
            return success;
        }


        /// <summary>
        /// Clear Errors in controls on a power resume
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool ClearPowerResumeErrors()
        {
            bool success = false;


            try
            {
                // Default tracker of Next button
                bool HandlingNextButton = false;

                // Handle each page seperately
                switch (CurrentPageDisplayed)
                {
                    case ActivationPageDisplayed.ActivationWelcome:

                        HandlingNextButton = true;
                        success = WelcomePanel.ClearErrors(true);
                        break;


                    case ActivationPageDisplayed.ActivationMethodSelector:

                        // On the method page, Next is re-enabled only if the panel agrees. On the
                        // other pages it is enabled whenever errors are cleared.
                        HandlingNextButton = ActivationMethodsPanel.CanEnableNextButton(false);
                        success = ActivationMethodsPanel.ClearErrors(true);
                        break;


                    case ActivationPageDisplayed.ActivationMethodInstructions:

                        HandlingNextButton = true;
                        success = ActivationPanel.ClearErrors(true);
                        break;


                    case ActivationPageDisplayed.ActivationSummary:

                        success = SummaryPanel.ClearErrors(true);
                        break;
                }


                // Enable the next button if need be
                if (HandlingNextButton)
                {
                    if (SetButtonState(btnNext, ActivationButtonState.ButtonEnabled) == false)
                    {
                        // Should never happen
                        CLog.writeError("Error enabling Next Button", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return results
            return success;
        }


        /// <summary>
        /// Handles adding back in the wanadapter, setting it to the content SIM, and cleaning up pages.
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool ResumeWan()
        {
            bool success = false;


            try
            {
                // If no initialization has finished in this session, there is nothing to restore
                // and resume is treated as success.
                if (WanConfiguration.WanInitializationCompleted)
                {
                    // Wipe out the initial carrier ID to enable an actual power cycle
                    WanConfiguration.InitializedCarrier = DetectWanInterface.WanCarrierId.None;


                    // Reinitialize the device
                    if (LaunchInitializationThread(true))
                    {
                        // Get the sim state and deal with it when undergoing a resume operation
                        if (HandleSim(true))
                        {
                            // A good SIM state removes the errors from the current page. A bad
                            // state shows them instead, and both paths count as handled.
                            if (ClearPowerResumeErrors())
                            {
                                success = true;
                            }
                            else
                            {
                                // Should never happen
                                CLog.writeError("ClearPowerResumeErrors returned error", HokusaiLogInfo.MethodName());
                            }
                        }
                        else if (DisplayPowerResumeErrors())
                        {
                            success = true;
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("DisplayPowerResumeErrors returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        // Should never happen
                        CLog.writeError("Initializing after resume returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // There was another error elsewhere, so return, since computer is not ready to resume
                    // operating after wake.
                    success = true;
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return results
            return success;
        }



        /// <summary>
        /// Called when a Power Suspend event happens before the event occurs.
        /// </summary>
        /// <param name="sender"> Tells you the sender of the caller</param>
        /// <param name="e"> Tells you the kind of power event that occurred</param>
        private void PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            try
            {
                // Handle power suspend events
                if (e.Mode == PowerModes.Suspend)
                {
                    // Handle any post suspend state operations
                    if (SuspendWan() == false)
                    {
                        // Should never happen
                        CLog.writeError("SuspendWan returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else if (e.Mode == PowerModes.Resume)
                {
                    // Give the application focus
                    this.Focus();

                    // Handle any post resume operations
                    if (ResumeWan() == false)
                    {
                        // Should never happen
                        CLog.writeError("ResumeWan returned error", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Handles perfomring any shutdown operations prior to the application closing.
        /// In particular, this makes sure to power down the WWAN card, which some long
        /// initialization processes may not have completed.
        /// </summary>
        /// <param name="sender"> Tells you the sender of the caller</param>
        /// <param name="e"> Tells you the reason for ending the session.</param>
        private void SessionEnding(object sender, SessionEndingEventArgs e)
        {
            try
            {
                // If a user logs off the machine, we want to power cycle the WAN device
                if (e.Reason == SessionEndReasons.Logoff)
                {
                    // Release the WAN adapter
                    if (WanHardwareAbstraction.ReleaseWanCard(1, 0) == false)
                    {
                        // Should never happen
                        CLog.writeError("Releasing WANcard on Logoff returned error", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }



        /// <summary>
        /// Handle All button click events
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void BtnHelp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                if (BtnHelp != null)
                {
                    if (BtnHelp.ContextMenu != null)
                    {
                        BtnHelp.ContextMenu.IsOpen = true;
                    }
                    else
                    {
                        // Should never happen
                        CLog.writeError("BtnHelp.ContextMenu is null", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // Should never happen
                    CLog.writeError("BtnHelp is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Handle RunSim request
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void InstallSimClick(object sender, RoutedEventArgs e)
        {
            try
            {
                if (LaunchAppHelp() == false)
                {
                    // Should never happen
                    CLog.writeError("LaunchAppHelp failed", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Handle AboutHelp request
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void AboutLmbcClick(object sender, RoutedEventArgs e)
        {
            try
            {
                 AboutScreen aboutScreenObj = new AboutScreen();

                if(aboutScreenObj != null)
                {
                    aboutScreenObj.Owner = this;
                    if (aboutScreenObj.ShowDialog().HasValue == false)
                    {
                        // Should never happen
                        CLog.writeError("AboutScreen was not able to be shown", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // Should never happen
                    CLog.writeError("AboutScreen was not allocated", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Handle F1 press for help handler
        /// </summary>
        private void HelpCommandHandler(object sender, ExecutedRoutedEventArgs e)
        {
            try
            {
                if (LaunchAppHelp() == false)
                {
                    // Should never happen
                    CLog.writeError("LaunchAppHelp failed", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Launches the HTML helper file that explains how to install the product on 
        /// the specified plaform
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        static private bool LaunchAppHelp()
        {
            bool success = false;


            try
            {
                // Track if the help page launched
                bool PageLaunched = false;


                // The path is held in the registry install 
                string ProgramPath = WanRegistryAccess.GetHelpInstallPath();
                string Application = "";
                // Any path that fails, such as no registry path, a missing exe or a null process,
                // ends in the same message box. The method returns true even then, because only
                // exceptions count as failure.
                if (string.IsNullOrEmpty(ProgramPath) == false)
                {
                    // Try to launch the help utility
                    Application = ProgramPath + "\\" + EvritraUserGuideAppName;
                    if (File.Exists(Application))
                    {
                        // Found, so launch it
                        Process MyProcess = Process.Start(Application);
                        if (MyProcess != null)
                        {
                            // Helped page viewer launched
                            PageLaunched = true;
                        }
                    }
                }


                if (PageLaunched == false)
                {
                    // Tell the user the target help page is not present
                    MessageBox.Show(StringResAccess.GetString("IDS_HELP_NOT_DISPLAYED"),
                                    StringResAccess.GetString("APP_TITLE"),
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Exclamation);
                }


                // If we got here, everything worked out
                success = true;
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to the caller
            return success;
        }

        /// <summary>
        /// Exits entire application out.
        /// </summary>
        private void ExitProgram()
        {
            try
            {
                // Adapter-specific shutdown runs before the card is released, matching
                // AdapterSpecificTasksStartup in SetSystemEventCallbacks.
                WanHardwareAbstraction.AdapterSpecificTasksShutdown();


                // Power down the WAN adapter
                int PowerMode = 0;
                // The radio stays on at close only when configured. Otherwise power mode 0 turns
                // it off on release.
                if (WanConfiguration.KeepRadioOnAtClose == true)
                {
                    PowerMode = 1;
                }


                // Insure we permanently close the wan device if desired, or else the behaviour is unknown
                if (WanHardwareAbstraction.ReleaseWanCard(PowerMode, 0) == false)
                {
                    // Should never happen
                    CLog.writeError("ReleaseWanCard failed", HokusaiLogInfo.MethodName());
                }


                Close();
                // Shutdown is called explicitly, so the app exits even if other windows are still
                // open.
                Application.Current.Shutdown();


            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }

        /// <summary>
        /// If a carrier falls out of range, repaint support button to make sure the latest link associated with the carrier is displayed.
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">Event data</param>
        private void OnBtnClickBtnSupport(object sender, RoutedEventArgs e)
        {
            try
            {
                // Instantiate the dialog and provide required data
                WanSupportDialog dlg = new WanSupportDialog(this);
                dlg.Owner = this;
                dlg.Title = Title;
                dlg.ShowDialog();
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Handle main panel event for "Back" button
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void OnBtnClickBtnBack(object sender, RoutedEventArgs e)
        {
            try
            {
                // Load the next page, based on what is being displayed now.
                bool success = false;

                switch (CurrentPageDisplayed)
                {
                    case ActivationPageDisplayed.ActivationMethodSelector:
                        // The back button should move the user back to the main passive 
                        // initial welcome screen to select a carrier
                        success = DisplayStepPage(ActivationPageDisplayed.ActivationWelcome, ActivationButtonState.ButtonHidden, ActivationButtonState.ButtonEnabled);
                        break;

                    case ActivationPageDisplayed.ActivationMethodInstructions:
                        // Back has to mirror the way forward. If the method choice was skipped,
                        // Back returns to the welcome page.
                        if (WanConfiguration.CarrierContent.SkipActivationChoices)
                        {
                            // Back to main window since the user can't select something else here.
                            success = DisplayStepPage(ActivationPageDisplayed.ActivationWelcome, ActivationButtonState.ButtonHidden, ActivationButtonState.ButtonEnabled);
                        }
                        else
                        {
                            // Go back to the method selection.
                            success = DisplayStepPage(ActivationPageDisplayed.ActivationMethodSelector, ActivationButtonState.ButtonEnabled, ActivationButtonState.ButtonEnabled);
                        }
                        break;


                    case ActivationPageDisplayed.ActivationSummary:
                        // Reset the 'Finish & Close' button content to 'Close'
                        btnClose.Content = StringResAccess.GetString("IDS_CLOSE");
                        // If the instructions were skipped on the way forward, Back skips them
                        // too.
                        if (ActivationMethodsPanel.SkipActivationInstructions())
                        {
                            // Back to the method selection since there are no instructions for this method.
                            success = DisplayStepPage(ActivationPageDisplayed.ActivationMethodSelector, ActivationButtonState.ButtonEnabled, ActivationButtonState.ButtonEnabled);
                        }
                        else
                        {
                            // The back button should move the user back to the activation panel.
                            success = DisplayStepPage(ActivationPageDisplayed.ActivationMethodInstructions, ActivationButtonState.ButtonEnabled, ActivationButtonState.ButtonEnabled);
                        }
                        break;

                    case ActivationPageDisplayed.ActivationWelcome:
                        // The back button is hidden on the welcome page, so this should never get reached.
                        break;

                    default:


                        // Should never happen
                        CLog.writeError("Unhandled value in switch statement: " + CurrentPageDisplayed.ToString(), HokusaiLogInfo.MethodName());
                        break;
                }


                // Check that the operation succeded
                if (success == false)
                {
                    // Should never happen
                    CLog.writeError("Error occurred while displaying page:" + CurrentPageDisplayed.ToString(), HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Handle welcome panel event for "Next" button
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool WelcomePanelNext()
        {
            bool success = false;


            try
            {
                // Carriers flagged for the partner client in Europe or the US are handed to that
                // client with mode 1 or 2. This window then closes, and the normal activation path
                // is not used.
                if (WanConfiguration.IsEvritraMobileAccessCarrierInEurope)
                {
                    // In Europe , it's always OTAA even if PPS
                    DealLMABusiness(1);
                }
                else if (WanConfiguration.IsEvritraMobileAccessCarrierInUS)
                {
                    // In US , it's only OTAA when PPS, otherwise it's always AA
                    DealLMABusiness(2);
                }
                else
                {
                    // Deactivate Macheen Client on this hardware
                    if ((int)WanConfiguration.HardwareId == (int)DetectWanInterface.WanHardwareId.Evritra824 &&
                        WanConfiguration.IsIssueMacheenCommand)
                    {
                        LaunchMacheenClient(DeActivateMacheenClientMode);
                    }

                    // The welcome panel must accept leaving before the modem is initialized for
                    // the chosen carrier.
                    if (WelcomePanel.ExitingPanel())
                    {
                        // Update any carrier specific changes and launch initialize to get the device into a usable state
                        if (LaunchInitializationThread(false))
                        {
                            // Get the sim state and deal with it always on the Next
                            if (HandleSim(false))
                            {
                                // Set the next button text to continue
                                btnNext.Content = GetAccessText(StringResAccess.GetString("IDS_NEXT"));

                                // Some carriers have no method choice and go straight to the
                                // instructions. Otherwise Next stays disabled until a method is
                                // picked.
                                if (WanConfiguration.CarrierContent.SkipActivationChoices == true)
                                {
                                    success = DisplayStepPage(ActivationPageDisplayed.ActivationMethodInstructions, ActivationButtonState.ButtonEnabled, ActivationButtonState.ButtonEnabled);
                                }
                                else
                                {
                                    success = DisplayStepPage(ActivationPageDisplayed.ActivationMethodSelector, ActivationButtonState.ButtonEnabled, ActivationButtonState.ButtonDisabled);
                                }
                            }
                            else if (RemoveErrorMessages())
                            {
                                success = WelcomePanel.DisplayError();
                            }
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("LaunchInitializationThread() returned error", HokusaiLogInfo.MethodName());
                            success = WelcomePanel.DisplayError();
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Handle method panel events for "Next" button
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool ActivationSelectorNext()
        {
            bool success = false;


            try
            {
                // Proceed to launch the OTA Assistant App only if the Gobi4k Dalradex module is not present
                if (! m_bIsGobi4KDalradexModule) 
                { 
                    // Process the selection
                    if (LaunchOtaAssistant())
                    {
                        // Check for no instructions
                        if (ActivationMethodsPanel.SkipActivationInstructions())
                        {
                            // Select the finish mesage
                            btnClose.Content = GetAccessText(StringResAccess.GetString("IDS_FINISH_AND_CLOSE"));

                            // Proceed to the finish page
                            success = DisplayStepPage(ActivationPageDisplayed.ActivationSummary, ActivationButtonState.ButtonEnabled, ActivationButtonState.ButtonHidden);
                        }
                        else
                        {
                            // Move on to the activation instructions
                            success = DisplayStepPage(ActivationPageDisplayed.ActivationMethodInstructions, ActivationButtonState.ButtonEnabled, ActivationButtonState.ButtonEnabled);
                        }
                    }
                    else
                    {
                        // Should never happen
                        CLog.writeError("LaunchOtaAssistant returned error", HokusaiLogInfo.MethodName());
                    }
                } 
                else 
                { 
                    // Proceed to the activation instructions
                    success = DisplayStepPage(ActivationPageDisplayed.ActivationMethodInstructions, ActivationButtonState.ButtonEnabled, ActivationButtonState.ButtonEnabled); 
                } 
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }


        /// <summary>
        /// Handle activation instructions panel and graphic panel events for "Next" button
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>
        private bool ActivationInstructionsNext()
        {
            bool success = false;


            try
            {
                // Select the finish mesage
                btnClose.Content = GetAccessText(StringResAccess.GetString("IDS_FINISH_AND_CLOSE"));

                // Proceed to the finish page
                success = DisplayStepPage(ActivationPageDisplayed.ActivationSummary, ActivationButtonState.ButtonEnabled, ActivationButtonState.ButtonHidden);
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }


            // Return result to caller
            return success;
        }
 
        /// <summary>
        /// Handle button event for "Next" button
        /// </summary>
        /// <param name="sender">source of the click</param>
        /// <param name="e">details of the event</param>
        private void OnBtnClickBtnNext(object sender, RoutedEventArgs e)
        {
            try
            {

                switch (CurrentPageDisplayed)
                {
                    // Each page has its own forward step. The summary page hides Next, so the case
                    // below is not expected to run.
                    case ActivationPageDisplayed.ActivationWelcome:
                        WelcomePanelNext();
                        break;

                    case ActivationPageDisplayed.ActivationMethodSelector:
                        ActivationSelectorNext();
                        break;

                    case ActivationPageDisplayed.ActivationMethodInstructions:
                        ActivationInstructionsNext();
                        break;

                    case ActivationPageDisplayed.ActivationSummary:

                        // Should never happen
                        CLog.writeError("Next button visible on Final page", HokusaiLogInfo.MethodName());
                        break;

                    default:


                        // Should never happen
                        CLog.writeError("Unhandled value in switch statement: " + CurrentPageDisplayed.ToString(), HokusaiLogInfo.MethodName());
                        break;
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }

     
        /// <summary>
        /// Handle main panel event for "Close" button
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void OnBtnClickBtnClose(object sender, RoutedEventArgs e)
        {
            try
            {
                ExitProgram();
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Get system architecture from GetNativeSystemInfo.
        /// </summary>
        /// <returns> It returns one of the following 
        /// x64 – If this is a 64-bit processor.
        /// IA64 – If this is an Intel Itanium-based processor.
        /// x86 – If this is a 32-bit processor. 
        /// Unknown Architecture – Otherwise.
        /// </returns>		
        private static string GetCPUArchitecture()
        {
            String CPU_Architecture = "Unknown Architecture";
            SYSTEM_INFO siSystemInfo = new SYSTEM_INFO();
            GetNativeSystemInfo(ref siSystemInfo);
            // The values follow the documented processor architecture codes. Anything else,
            // including ARM, is reported as Unknown and handled as 64-bit by the caller.
            switch (siSystemInfo.uProcessorInfo.wProcessorArchitecture)
            {
                case (0): CPU_Architecture = "x86"; break;
                case (6): CPU_Architecture = "IA64"; break;
                case (9): CPU_Architecture = "x64"; break;
            }
            return CPU_Architecture;
        }

        /// <summary>
        /// Lanuch/Stop Macheen Client application after user selection
        /// </summary>
        /// <returns>True if success, false otherwise.</returns>		
        private bool LaunchMacheenClient(int nInvokeMode)
        {
            try
            {
                string appPath = string.Empty;
                // Initialize the Access value of the Macheen Client registry
                if (WanConfiguration.Is32BitSystem)
                {
                    appPath = MacheenClientAppPath;
                }
                else
                {
                    appPath = MacheenClient64AppPath;
                }

                object rcd;
                int nRcd;
                RegistryKey hklmRegMachKey = Registry.LocalMachine;
                RegistryKey currentuserkey = hklmRegMachKey.OpenSubKey(appPath);
                // A missing key or value ends the partner-client handling for the session. Note
                // that the default "" is not null, so a key that exists but lacks IsActive gets
                // through this check, and Convert.ToInt32("") then throws into the catch.
                rcd = (currentuserkey != null) ? currentuserkey.GetValue(MacheenClientActivateStatus, "") : null;

                if (null != rcd)
                {
                    nRcd = Convert.ToInt32(rcd, CultureInfo.InvariantCulture);
                }
                else
                {
                    WanConfiguration.IsIssueMacheenCommand = false;
                    CLog.writeError("Can't get the Macheen Client Active status in the regedit and return", HokusaiLogInfo.MethodName());
                    // Returning false here has no effect on the callers shown, because both ignore
                    // the result.
                    return false;
                }

                // For DeActivateMode, don't issue command if Macheen Client IsActive reg is 0
                if (DeActivateMacheenClientMode == nInvokeMode && RegeditValueMacheenClientDeactivate == nRcd)
                {
                    return true;
                }

                string InstallDir = string.Empty;
                string IssueCommand = string.Empty;
                if (currentuserkey != null)
                {
                    InstallDir = currentuserkey.GetValue(MacheenClientInstallDir, "").ToString();
                }
                else
                {
                    WanConfiguration.IsIssueMacheenCommand = false;
                    CLog.writeError("Can't get the Macheen Client installation path in the regedit and return", HokusaiLogInfo.MethodName());
                    return false;
                }

                string appPathName = string.Empty;
                if (!string.IsNullOrEmpty(InstallDir))
                {
                    // InstallDir is joined to the exe name with no separator, so the registry
                    // value must end with a backslash.
                    InstallDir += MacheenClientAppName;
                    appPathName = InstallDir;
                    if (File.Exists(appPathName))
                    {
                        appPathName = InstallDir;

                        // Activate Macheen Client when selecting Sprint PPS
                        if (ActivateMacheenClientMode == nInvokeMode && RegeditValueMacheenClientDeactivate == nRcd)
                        {
                            IssueCommand = SelectedEvritraMobileAccessArg;
                        }
                        else if (ActivateMacheenClientMode == nInvokeMode && RegeditValueMacheenClientActivate == nRcd)
                        {
                            IssueCommand = RegistrationEvritraMobileAccessArg;
                        }
                        // DeActivate Macheen Client
                        else if (DeActivateMacheenClientMode == nInvokeMode)
                        {
                            IssueCommand = UnSelectedEvritraMobileAccessArg;
                            // Append -providername argument for deactivate command
                            if (WanConfiguration.CarrierId == DetectWanInterface.WanCarrierId.Dalradex)
                            {
                                IssueCommand += " -providername=Dalradex";
                            }
                            else if (WanConfiguration.CarrierId == DetectWanInterface.WanCarrierId.Sprint)
                            {
                                IssueCommand += " -providername=Sprint";
                            }
                            else if (WanConfiguration.CarrierId == DetectWanInterface.WanCarrierId.ATT)
                            {
                                IssueCommand += " -providername=ATT";
                            }
                            else if ((int)WanConfiguration.CarrierId == 201)
                            {
                                IssueCommand += " -providername=Swisscom";
                            }
                            else if ((int)WanConfiguration.CarrierId == 205)
                            {
                                IssueCommand += " -providername=KPN";
                            }
                            else if ((int)WanConfiguration.CarrierId == 209)
                            {
                                IssueCommand += " -providername=T-Mobile";
                            }
                            else
                            {
                                IssueCommand += " -providername=other";
                            }
                        }

                        ProcessStartInfo startInfo = new ProcessStartInfo(appPathName, IssueCommand);
                        startInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        startInfo.CreateNoWindow = true;

                        Process proc = new Process();
                        proc.StartInfo = startInfo;
                        // The runas verb asks for elevation. If the user refuses, Start throws,
                        // the catch logs it, and the method still returns true.
                        proc.StartInfo.Verb = "runas";
                        if (proc.Start())
                        {
                            CLog.writeInformation(String.Format("User approve the Administrator priviledge for Macheen Client, the issue commad is {0}", IssueCommand), HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        MessageBox.Show(
                            StringResAccess.GetString("IDS_OTA_APP_NOT_FOUND") + Environment.NewLine + InstallDir,
                            StringResAccess.GetString("APP_TITLE"),
                            MessageBoxButton.OK,
                            MessageBoxImage.Error);
                    }
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }

            // Return true once the launch has been handled
            return true;
        }

        /// <summary>
        /// Deal with Evritra Mobile Access activation
        /// </summary>
        private void DealLMABusiness(int _nMode)
        {
          
                // Launch Macheen Client (registration)
                if (WanConfiguration.IsIssueMacheenCommand)
                {
                    // The client is launched before this window hides and the app exits. For the
                    // US mode, firmware is also updated first, on the UI thread and with no
                    // progress dialog.
                    LaunchMacheenClient(ActivateMacheenClientMode);
                }

                // Exit LMBC
                this.Hide();

                if (_nMode == 2)
                {
                    // This is LMA US version
                    // Update FW version to operate firmware
                    int gobiFW = WanConfiguration.CarrierContent.GetGobiFWValueForCarrier(WanConfiguration.CarrierId);
                    if (WanHardwareAbstraction.UpdateFirmware(gobiFW) == false)
                    {
                        // Should never happen
                        CLog.writeError("Error downloading firmware to WAN card for LMA carrier in US", HokusaiLogInfo.MethodName());
                    }
                }

                ExitProgram();
         } 

        #region MouseEvents
        /// <summary>
        /// MouseLeftButtonDown is an event that is generated on the rectangle
        /// and propagates up the element tree.  This handler uses the DragMove() method in 
        /// order to drag the active window.  This is used in the case of the title bar 
        /// text control.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void OnAppTextLButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Allow window to be dragged around by clicking
                DragMove();
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// MouseLeftButtonDown is an event that is generated on the rectangle
        /// and propagates up the element tree.  This handler uses the DragMove() method in 
        /// order to drag the active window.  This is used in the case of the LDB icon control.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void OnBumpedRedCircleLButDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Allow window to be dragged around by clicking
                DragMove();
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// MouseLeftButtonDown is an event that is generated on the rectangle
        /// and propagates up the element tree.  This handler is called when the user clicks 
        /// outside of the rectangle, as it is small and white and the border is thin.  This allows
        /// additional space to be used for the window drag operation.
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void OnWindowBKLeftButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                // Allow window to be dragged around by clicking
                DragMove();
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Handler for close click.  Releases the driver and closes the application.
        /// </summary> 
        /// <param name="sender">Source of the event</param>
        /// <param name="e">Event data</param>
        private void OnWindowCloseClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Shutdown the application
                ExitProgram();
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Minimizes the window.
        /// </summary>
        /// <param name="sender">Source of the event</param>
        /// <param name="e">Event data</param>
        private void OnWindowMinClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Minimize the application
                WindowState = WindowState.Minimized;
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }
        #endregion


        #region WindowEvents
        /// <summary>
        /// Main frame event handler to animate focus ring to active state
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void MainFrame_Activated(object sender, System.EventArgs e)
        {
            try
            {
                // Use a solid gradient to highlight the window rectangle
                if (Outline_Deactivated != null)
                {
                    Outline_Deactivated.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Should never happen
                    CLog.writeError("UI Element: Outline_Deactivated not found", HokusaiLogInfo.MethodName());
                }
                Storyboard sb = (Storyboard)Resources["WindowActivated"];
                if (sb != null)
                {
                    sb.Begin(this);
                }
                else
                {
                    // Should never happen
                    CLog.writeError("WindowActivated not found in Resources", HokusaiLogInfo.MethodName());
                }


                // Change the color of the focus brush
                SolidColorBrush ListAlternateColor = new SolidColorBrush();
                if (ListAlternateColor != null)
                {
                    // This is the fixed accent colour for the focus outline while the window is
                    // active. The deactivated handler resets it to silver.
                    ListAlternateColor.Color = System.Windows.Media.Color.FromArgb(255, 11, 157, 221);
                    if (Outline_Focus != null && Outline != null)
                    {
                        Outline_Focus.Stroke = ListAlternateColor;
                        Outline.Stroke = Brushes.LightGray;
                    }
                    else
                    {
                        // Should never happen
                        if (Outline_Focus == null)
                        {
                            CLog.writeError("UI Element: Outline_Focus not found", HokusaiLogInfo.MethodName());
                        }
                        if (Outline == null)
                        {
                            CLog.writeError("UI Element: Outline not found", HokusaiLogInfo.MethodName());
                        }
                    }
                }
                else
                {
                    // Should never happen
                    CLog.writeError("ListAlternateColor not found in Resources", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Main frame event handler to animate focus ring to inactive state
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void MainFrame_Deactivated(object sender, System.EventArgs e)
        {
            try
            {
                // Use a solid gradient to highlight the window rectangle
                if (Outline_Deactivated != null)
                {
                    Outline_Deactivated.Visibility = Visibility.Visible;
                }
                else
                {
                    // Should never happen
                    CLog.writeError("UI Element: Outline_Deactivated not found", HokusaiLogInfo.MethodName());
                }
                Storyboard sb = (Storyboard)Resources["WindowDeactivated"];
                if (sb != null)
                {
                    sb.Begin(this);
                }
                else
                {
                    // Should never happen
                    CLog.writeError("WindowDeactivated not found in Resources", HokusaiLogInfo.MethodName());
                }


                if (Outline_Focus != null && Outline != null)
                {
                    // Change the color of the focus brush
                    Outline_Focus.Stroke = Brushes.Silver;
                    Outline.Stroke = Brushes.DarkGray;
                }
                else
                {
                    // Should never happen
                    if (Outline_Focus == null)
                    {
                        CLog.writeError("UI Element: Outline_Focus not found", HokusaiLogInfo.MethodName());
                    }
                    if (Outline == null)
                    {
                        CLog.writeError("UI Element: Outline not found", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Mouse event for deactivated focus ring mouse enter
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void Outline_Deactivated_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                // Use a solid gradient to highlight the window rectangle
                if (Outline_Deactivated != null)
                {
                    Outline_Deactivated.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Should never happen
                    CLog.writeError("UI Element: Outline_Deactivated not found", HokusaiLogInfo.MethodName());
                }
                Storyboard sb = (Storyboard)Resources["WindowActivated"];
                if (sb != null)
                {
                    sb.Begin(this);
                }
                else
                {
                    // Should never happen
                    CLog.writeError("WindowActivated not found in Resources", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        /// <summary>
        /// Main frame mouse move event handler to deactivate the focus ring
        /// </summary>
        /// <param name="sender">source of the event</param>
        /// <param name="e">details of the event</param>
        private void MainFrame_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            try
            {
                if (MainFrame != null)
                {
                    // The dimmed overlay comes back on mouse leave only while the window is
                    // inactive. The overlay's MouseEnter hides it again.
                    if (MainFrame.IsActive == false)
                    {
                        // Use a solid gradient to highlight the window rectangle
                        if (Outline_Deactivated != null)
                        {
                            Outline_Deactivated.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("UI Element: Outline_Deactivated not found", HokusaiLogInfo.MethodName());
                        }
                        Storyboard sb = (Storyboard)Resources["WindowDeactivated"];
                        if (sb != null)
                        {
                            sb.Begin(this);
                        }
                        else
                        {
                            // Should never happen
                            CLog.writeError("WindowDeactivated not found in Resources", HokusaiLogInfo.MethodName());
                        }
                    }
                }
                else
                {
                    // Should never happen
                    CLog.writeError("UI Element: MainFrame not found", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception exception)
            {
                // Log any unhandled exception
                CLog.writeException(CLog.UNHANDLED_EXCEPTION, HokusaiLogInfo.MethodName(), exception);
            }
        }


        #endregion

        /// <summary>
        /// System information returned by GetNativeSystemInfo
        /// </summary>
        public struct SYSTEM_INFO
        {
            /// <summary>
            /// The field order and types must match the native SYSTEM_INFO layout, because the
            /// struct is passed by reference to GetNativeSystemInfo.
            /// </summary>
            internal _PROCESSOR_INFO_UNION uProcessorInfo;
            public uint pagesize;
            public IntPtr minimumApplicationAddress;
            public IntPtr maximumApplicationAddress;
            public IntPtr activeProcessorMask;
            public uint numberOfProcessors;
            public uint processorType;
            public uint allocationGranularity;
            public ushort processorLevel;
            public ushort processorRevision;
        }

        /// <summary>
        /// Processor information part of SYSTEM_INFO
        /// </summary>
        [StructLayout(LayoutKind.Explicit)]
        public struct _PROCESSOR_INFO_UNION
        {
            /// <summary>
            /// This mirrors the union in the native SYSTEM_INFO. The architecture field overlays
            /// the low 16 bits of dwOemId, so the explicit offsets must stay as they are.
            /// </summary>
            [FieldOffset(0)]
            internal uint dwOemId;
            [FieldOffset(0)]
            internal ushort wProcessorArchitecture;
            [FieldOffset(2)]
            internal ushort wReserved;
        }
    }
}

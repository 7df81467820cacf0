/*
 * Summary page that shows summary text chosen by carrier type and SIM presence, the carrier logo,
 * and a link that either starts an installed program or opens a web page. Load sets label strings
 * and then configures the links, recording in _AcInstalled whether the program is installed. The
 * action-link handlers read that flag, so Load has to run before they fire for the choice to match
 * the registry. The carrier image stays hidden after Load until UpdateControlsForNewCarrier sets
 * its source. Every public method reports failure as false and logs it; the constructor instead
 * logs and rethrows.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using System.Windows.Media;
using System.Windows.Input;

using Evritra.MobileBroadband.Logging;
using Evritra.MobileBroadband.Strings;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Interaction logic for WanSummaryPage.xaml
    /// </summary>
    public sealed partial class WanSummaryPage : WanPage
    {
        #region Consts

        private const string AccessConnectionsWebLink = "http://support.example/accessconnections/download";
        /// <summary>
        /// File name joined to the registry install path in LaunchAccessConnections to form the
        /// full program path.
        /// </summary>
        private const string AccessConnectionsAppName = "Access Connections.exe";
        
        #endregion

        #region Private Members

        /// <summary>
        /// Set by ConfigureControls from the registry check and read by the action-link handlers.
        /// It stays false until Load has run, so before that both action handlers open the web
        /// page.
        /// </summary>
        private bool _AcInstalled;

        #endregion

        #region Public methods

        //
        // Constructor
        // 
        public WanSummaryPage()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
                throw;
            }
        }

        //
        // Called when the page is visible 
        //
        public bool EnteringPanel()
        {
            // True once the summary text is set; false only when setting it throws.
            bool rtnValue = false;

            try
            {
                // The no-SIM text is shown only for a GSM carrier without a SIM. A non-GSM carrier
                // gets the standard text whether or not a SIM is present.
                if (WanConfiguration.IsCarrierGsm && !WanConfiguration.IsSimPresent)
                {
                    SummaryText.Text = StringResAccess.GetString("IDS_SUMMARY_TEXT_NO_SIM");
                }
                else
                {
                    SummaryText.Text = StringResAccess.GetString("IDS_SUMMARY_TEXT");
                }
                rtnValue = true;
            }
            catch (Exception ex)
            {
                CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return(rtnValue);
        }

        //
        // ClearErrors
        // 
        // bool allErrors - [in] true -> clear all error messages; false -> clear encountered errors
        //
        // returns true if function succeeds; false otherwise
        // 
        // Clears error message lables from beneath the main settings panel
        //
        public bool ClearErrors(bool allErrors)
        {
            // Delegates to WanPage.RemoveError on the page's ContentArea, passing allErrors
            // through. Its bool result becomes this method's result, and a false is also logged.
            bool rtnValue = false;
            
            try
            {
                // remove the error messages
                if (WanPage.RemoveError(ContentArea, allErrors))
                {
                    rtnValue = true;
                }
                else
                {
                    CLog.writeError("Error clearing error messages on Method selection Page",
                                    HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }
        //
        // DisplayError
        // 
        // returns 
        // 
        // Displays the error label and sets the focus to the required control
        //
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public bool DisplayError()
        {
            // Passes ContentArea and null to WanPage.DisplayError and returns its result. The
            // LinkDemand attribute requires code linking to this method to hold unrestricted
            // environment permission under code access security.
            bool rtnValue = false;
            
            try
            {
                if (WanPage.DisplayError(ContentArea, null))
                {
                    rtnValue = true;
                }
                else
                {
                    CLog.writeError("Error displaying error message on Method selection Page",
                                    HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }

        //
        // UpdateControlsForNewCarrier
        // 
        // called from the UpdateWindowForNewCarrier member while processing WM_UPDATEFORNEWCARRIER
        // message.  Handles the event of a new carrier being detected.  Carrier may be new, changed,
        // or no change.  this method sets the correct carrier image.
        //
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public bool UpdateControlsForNewCarrier()
        {
            bool rtnValue = false;

            try
            {
                // use the source image path from the carrier content
                if (WanPage.SetImageSource(CarrierImage, WanConfiguration.CarrierContent.LogoImageOnWhite))
                {
                    // Visibility is set only after SetImageSource reports success, so a failed
                    // logo load does not make the image visible.
                    CarrierImage.Visibility = Visibility.Visible;
                    rtnValue = true;
                }
                else
                {
                    CLog.writeError("Error setting Image control for carrier",
                                    HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }

        //
        // Load
        // 
        // Loads the required strings for the page and sets the initial position
        // of all page controls.
        // 
        public bool Load()
        {
            bool rtnValue = false;
            try
            {
                // && short-circuits, so ConfigureControls and its install check are skipped when
                // LoadStrings fails, leaving _AcInstalled false.
                if (LoadStrings() && ConfigureControls())
                {
                    rtnValue = true;
                }
                else
                {
                    CLog.writeError("Error occurred while configuring window",
                                    HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }
        #endregion

        #region Private methods
        //
        // configureControls
        // 
        // returns 
        // 
        // This function is resolution independent.
        // 
        private bool ConfigureControls()
        {
            bool rtnValue = false;

            try
            {
                // set the link content color
                LearnMoreLink.Foreground = (Brush)SystemColors.HotTrackBrush;
                // HotTrackBrush follows the user's Windows colour scheme, so the links keep the
                // system hyperlink colour rather than a fixed one.
                ActionLink.Foreground = (Brush)SystemColors.HotTrackBrush;
                // set the text for the ActionLink - it could be Launch or Download
                if (WanRegistryAccess.IsACInstalled())
                {
                    ActionLink.Text = StringResAccess.GetString("IDS_LAUNCH");
                    // The flag is set together with the link text, so the action the handlers take
                    // always matches the label the user sees.
                    _AcInstalled = true;
                }
                else
                {
                    ActionLink.Text = StringResAccess.GetString("IDS_DOWNLOAD");
                    _AcInstalled = false;
                }
                // Kept hidden until UpdateControlsForNewCarrier successfully loads a logo, so no
                // empty image area shows after Load.
                CarrierImage.Visibility = Visibility.Hidden;

                rtnValue = true;
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }
        //
        // loadStrings
        // 
        // returns 
        // 
        // Sets the label strings from the string table for the application
        //
        private bool LoadStrings()
        {
            bool rtnValue = false;

            try
            {
                // AcName takes Content while LearnMoreLink takes Text. ActionLink's text is set in
                // ConfigureControls instead, because it depends on the install check.
                AcName.Content = StringResAccess.GetString("IDS_AC_NAME");
                LearnMoreLink.Text = StringResAccess.GetString("IDS_LEARN_MORE");

                rtnValue = true;
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }
        
        //
        // OpenAccessConnectionsWebPage
        // 
        // 
        // returns true if the function succeeds; false otherwise
        // 
        // Launches the default browser and navigates to the Access Connections
        // download page
        //
        private bool OpenAccessConnectionsWebPage()
        {
            bool rtnValue = false;

            try
            {
                // The fixed web address is passed to Process.Start to open. Any failure to start
                // it throws, is caught below, and returns false.
                Process.Start(AccessConnectionsWebLink);
                rtnValue = true;
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }

        private bool LaunchAccessConnections()
        {
            bool rtnValue = false;

            try
            {
                // If the registry gives C:\Programs\Tool, the path becomes C:\Programs\Tool\
                // followed by AccessConnectionsAppName.
                string sAcPath = WanRegistryAccess.GetACInstallPath() + @"\" + AccessConnectionsAppName;

                Process acProcess = Process.Start(sAcPath);
                // Process.Start returns null when no new process resource is started, so that case
                // is logged as an error rather than treated as success.
                if (acProcess != null)
                {
                    rtnValue = true;
                }
                else
                {
                    CLog.writeError("Error launching AC: Path = " + sAcPath,
                                    HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return (rtnValue);
        }

        
        #endregion

        #region Event handlers

        private void LearnMoreLabel_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // Only the Return key acts; other keys and a null event args do nothing.
                if ((null != e) && (Key.Return == e.Key))
                {
                    if (!OpenAccessConnectionsWebPage())
                    {
                        CLog.writeError("OpenAccessConnectionsWebPage returned error",
                                        HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }

        private void LearnMoreLink_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A mouse release opens the page with no further check, whereas the matching key
                // handler requires Return.
                if (!OpenAccessConnectionsWebPage())
                {
                    CLog.writeError("OpenAccessConnectionsWebPage returned error",
                                    HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }

        private void ActionLabel_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                if ((null != e) && (Key.Return == e.Key))
                {
                    // Same choice as the mouse handler: launch the program when it is installed,
                    // otherwise open the web page. The flag comes from the last Load.
                    if (_AcInstalled)
                    {
                        if (!LaunchAccessConnections())
                        {
                            CLog.writeError("LaunchAccessConnections returned error",
                                            HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        if (!OpenAccessConnectionsWebPage())
                        {
                            CLog.writeError("OpenAccessConnectionsWebPage returned error",
                                            HokusaiLogInfo.MethodName());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }
        private void ActionLink_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Clicking the action link launches the installed program or opens the web page,
                // depending on the _AcInstalled value recorded by ConfigureControls.
                if (_AcInstalled)
                {
                    if (!LaunchAccessConnections())
                    {
                        CLog.writeError("LaunchAccessConnections returned error",
                                        HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    if (!OpenAccessConnectionsWebPage())
                    {
                        CLog.writeError("OpenAccessConnectionsWebPage returned error",
                                        HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }
        #endregion
    }

}

/*
 * Shows one WAN error on a page. DetermineError picks a message from the shared WanConfiguration
 * state, and SetErrorMessage writes that text and a red-X or yellow-bang image into the XAML
 * controls. The ButtonText property shows or hides the try-again button. Clicking the button asks
 * WanConfiguration.MainWindow to recheck the hardware switch or, if the switch reads on, the
 * internet state. The constructor accepts an optional margin and an optional parent panel.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Resources;
using System.Security.Permissions;



using Evritra.MobileBroadband.Strings;
using Evritra.TVT.Core.Logging;
using Evritra.MobileBroadband.Logging;


namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Interaction logic for WanError.xaml
    /// </summary>
    public sealed partial class WanError : WanPage
    {
        // container panel
        private Panel _Parent;

        /// <summary>
        /// Reads and writes ErrorText.MaxWidth directly, so it depends on InitializeComponent
        /// having created the control.
        /// </summary>
        public double TextMaxWidth
        {
            get
            {
                return ErrorText.MaxWidth;
            }

            set
            {
                ErrorText.MaxWidth = value;
            }
        }

        public string ButtonText
        {
            get
            {
                return btnTryAgain.Content.ToString();
            }

            set
            {
                // A null or empty value hides the button with Hidden, which keeps its layout space
                // and leaves its old Content in place. Any non-empty value replaces the content
                // and makes the button visible again.
                if (!String.IsNullOrEmpty(value))
                {
                    btnTryAgain.Content = value;
                    btnTryAgain.Visibility = Visibility.Visible;
                }
                else
                {
                    btnTryAgain.Visibility = Visibility.Hidden;
                }
            }


        }

        public Panel ParentPanel
        {
            get
            {
                return _Parent;
            }
            set
            {
                _Parent = value;
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="parent"></param>
        public WanError(Panel parent, Thickness? spacing)
        {
            // Failures are logged and then rethrown, so a caller never gets a page whose controls
            // failed to load.
            try
            {
                InitializeComponent();

                //see if we passed in a spacing member
                if (spacing.HasValue)
                {
                    // Without a spacing value, the margin from the XAML is kept.
                    this.Margin = (Thickness)spacing;
                }

                // if we have an insertion panel we are not
                // going to be losing focus, the panel is a
                // link list
                if (parent != null)
                {
                    ParentPanel = parent;
                }
            }
            catch(Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);

                throw;
            }
        }

        public bool DetermineError()
        {
            // Checks run in priority order and the first match wins: missing hardware, then switch
            // off, then specific LastError codes, then a mismatch between the card's MCC-MNC and
            // the carrier content. If nothing matches, msg stays empty, yet SetErrorMessage still
            // shows the red X with blank text and can return true.
            bool result = false;
            try
            {
                string msg = "";
                string btn = "";
                
                // Determine result message and image
                if(WanConfiguration.HardwareId <= DetectWanInterface.WanHardwareId.UNKNOWN)
                {
                    msg = StringResAccess.GetString("IDS_NO_WANCARD_PRESENT");
                }
                else if(!WanConfiguration.HardwareSwitchState)
                {
                    msg = StringResAccess.GetString("IDS_HARDWARE_SWITCH_OFF");
                    // Only the switch-off case fills btn. Every other outcome passes an empty
                    // string to ButtonText, which hides the button.
                    btn = StringResAccess.GetString("IDS_TRY_AGAIN");
                }
                else if(WanConfiguration.LastError == DetectWanInterface.WanReturnCode.INIT_FAILED)
                {
                    msg = StringResAccess.GetString("IDS_WAN_INITIALIZATION_FAILED");
                }
                else if(WanConfiguration.LastError == DetectWanInterface.WanReturnCode.SIM_NOT_INSERTED)
                {
                    msg = StringResAccess.GetString("IDS_NO_SIM_FOUND");
                }
                else if(WanConfiguration.LastError == DetectWanInterface.WanReturnCode.SIM_READ_ERROR)
                {
                    msg = StringResAccess.GetString("IDS_SIM_READ_ERROR");
                }
                else if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.SIM_REJECTED)
                {
                    msg = StringResAccess.GetString("IDS_SIM_REJECTED_ERROR");
                }
                else if(WanConfiguration.LastError == DetectWanInterface.WanReturnCode.PIN_REQUIRED)
                {
                    msg = StringResAccess.GetString("IDS_SIM_LOCKED");
                }
                else if(WanConfiguration.LastError == DetectWanInterface.WanReturnCode.SIM_BLOCKED)
                {
                    msg = StringResAccess.GetString("IDS_SIM_BLOCKED");
                }
                else if(WanConfiguration.HardwareMccmnc != WanConfiguration.CarrierContent.Mccmnc)
                {
                    // With the European carrier flag set, a mismatch reaches the incorrect-SIM
                    // text only when LastError is MCCMNC_MISMATCH. Any other error returns false
                    // at once, leaving the text, image and button as they were.
                    if (WanConfiguration.IsEvritraMobileAccessCarrierInEurope)
                    {
                        if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.MCCMNC_MISMATCH)
                        {
                            msg = StringResAccess.GetString("IDS_INCORRECT_SIM");
                        }
                        else
                        {
                            return false;
                        }
                    }
                    msg = StringResAccess.GetString("IDS_INCORRECT_SIM");
                }

                
                ButtonText = btn;
                // The button state is applied before the message, so it is updated even when the
                // image step below fails.
                result = SetErrorMessage(msg, ImageSelection.Error);
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return result;
        }

        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public bool SetErrorMessage(string message, ImageSelection bitmapImage)
        {
            bool result = false;
            try
            {
                // The text is set before the image is chosen, so an unrecognised ImageSelection or
                // a failed SetImageSource still leaves the new message on screen while the method
                // returns false.
                ErrorText.Text = message;

                string img = null;
                switch (bitmapImage)
                {
                    case ImageSelection.Error:
                        {
                            img = "Red-X";
                            break;
                        }
                    case ImageSelection.Warning:
                        {
                            img = "Yellow-Bang";
                            break;
                        }
                    default:
                        {
                            CLog.writeError("bitmapImage not used in case: " + bitmapImage.ToString(), HokusaiLogInfo.MethodName());
                            break;
                        }
                }

                if (img != null)
                {
                    if (SetImageSource(ErrorImage, img))
                    {
                        result = true;
                    }
                    else
                    {
                        CLog.writeError("Error setting image to: " + img, HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch(Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return result;
           
        }

        private void btnTryAgain_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // the user may have turned on the hardware switch
                if (!WanConfiguration.HardwareSwitchState)
                {
                    if (!WanConfiguration.MainWindow.RecheckHardwareSwitchState())
                    {
                        CLog.writeError("MainWindow.RecheckHardwareSwitchState returned error", HokusaiLogInfo.MethodName());
                    }
                }
                // the user did not see a popup Internet connection available
                // message and needs to expel the error
                else if (!WanConfiguration.InternetState)
                {
                    if (!WanConfiguration.MainWindow.RecheckInternetState())
                    {
                        CLog.writeError("MainWindow.RecheckInternetState returned error", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }

    }
}

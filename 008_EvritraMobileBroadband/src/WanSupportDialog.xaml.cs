/*
 * Builds a support window for a mobile broadband device. It shows localized support text, a
 * preferred roaming list version for non-GSM carriers, SIM and PIN management links for GSM
 * carriers, and a hardware details tab once WAN initialization has completed. On load,
 * Window_Loaded calls LoadStrings, which calls UpdateControlStrings, which calls
 * SetSimStatusControls, so the layout is chosen from carrier and SIM state held in the shared
 * static WanConfiguration. Clicking a link, or pressing Enter on it, goes through
 * ProcessHyperLink, which refreshes the SIM state and hands off to one routine per action; the PIN
 * routines open a PinEntryDialog owned by this window, call WanHardwareAbstraction, re-read the
 * SIM state and redraw the links. Every routine except the constructor catches and logs its own
 * exceptions, so failures show up as false results and log entries rather than thrown errors.
 */
using System;
using System.Text;
using System.Windows;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Controls;
using System.Xml.XPath;
using System.Diagnostics;
using System.Data;
using System.Windows.Forms;
using Evritra.MobileBroadband.Strings;
using Evritra.MobileBroadband.Logging;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Dialog window for the mobile broadband support window
    /// </summary>
    public partial class WanSupportDialog : System.Windows.Window, IDisposable
    {
        #region Symbols

        /// <summary>
        /// Handler to call when a hyperlink is activated
        /// </summary>
        private WanHyperlinkHandler HyperlinkHandler;

        #endregion

        #region Properties

        /// <summary>
        /// Set only by the constructor, and only when a parent is given. UpdateControlStrings uses
        /// it to start an initialization retry for the Europe carrier case.
        /// </summary>
        public Window1 ParentWindow { get; set; }
        #endregion


        #region Event handlers

        #region WanSupportDialog

        /// <summary>
        /// Handler called when the window is instantiated
        /// </summary>
        /// <param name="parent">Window that instantiated this window</param>
        public WanSupportDialog(Window1 parent)
        {
            // Construction failures are logged and then rethrown, so whoever creates the dialog
            // still sees the exception.
            try
            {
                // Creates the XAML-defined controls (links, labels, group boxes, rich text boxes)
                // that every later routine reaches by name.
                this.InitializeComponent();

                // If the parent window is not null, make the parent the owner
                if (parent != null)
                {
                    // CenterOwner only takes effect once Owner is set, which the next line does.
                    this.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // Owner is what SetSimStatusControls later casts back to Window1 to call
                    // RemoveErrorMessages, so a parentless dialog logs "Owner is null" there
                    // instead.
                    this.Owner = parent;
                    // Keeps the same window as a typed Window1 reference, so UpdateControlStrings
                    // can call LaunchInitializationThread without a cast.
                    this.ParentWindow = parent;
                }                
                else
                {
                    // Center on the screen
                    this.WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;
                }

                // The handler created here is attached in Window_Loaded to the RequestNavigate
                // events of both support rich text boxes.
                this.HyperlinkHandler = new WanHyperlinkHandler();
                if (this.HyperlinkHandler == null)
                    CLog.writeError("HyperlinkHandler is null", HokusaiLogInfo.MethodName());
            }
            catch (Exception e)
            {
                // Logs with the method name before the bare throw.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
                // A bare throw keeps the original stack trace, unlike throw e.
                throw;
            }
        }

        #endregion

        #region Dispose

        /// <summary>
        /// Clean up unmanaged resources
        /// </summary>
        public void Dispose()
        {
            try
            {
                // Passes true to mark an explicit dispose, following the standard dispose pattern
                // that the virtual overload below belongs to.
                this.Dispose(true);
                // Tells the runtime not to run a finalizer for this object, since disposal has
                // already happened.
                System.GC.SuppressFinalize(this);
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }
        }

        /// <summary>
        /// Virtual overload of the dispose pattern, reached from Dispose() with disposing set to
        /// true. A derived class can override it to release its own resources.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            try
            {
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

        }
        #endregion

        #region General routines

        #region ProcessHyperLink

        /// <summary>
        /// Process hyperlink activation
        /// </summary>
        /// <param name="sender">Source of hyperlink action</param>
        /// <returns>true if successful, false otherwise</returns>
        private bool ProcessHyperLink(object sender)
        {
            // Stays false unless the sender matches one of the five actions and that action
            // reports success. A non-null sender that matches no control also returns false.
            bool success = false;

            try
            {
                // A null sender cannot match any control, so it is logged and the method returns
                // false.
                if (sender != null)
                {
                    // Get the latest sim status
                    WanHardwareAbstraction.RetrieveSimState();

                    // Each action accepts two controls, its link text and its label, compared by
                    // reference, so clicking either one runs the same routine.
                    if (sender == FirmwareUpdateLink || sender == FirmwareUpdate)
                    {
                        // UpdatePreferredRoamingList reports false only when its own code throws
                        // or the dialog is not created; the outcome of the update itself does not
                        // change its result.
                        if (this.UpdatePreferredRoamingList() == true)
                        {
                            success = true;
                        }
                        else
                        {
                            // The firmware branch is the only one that tells the user about a
                            // failure here; the PIN branches only log, because their routines
                            // already show their own message boxes.
                            System.Windows.MessageBox.Show(StringResAccess.GetString("IDS_PRL_FAILURE"), StringResAccess.GetString("APP_TITLE"),
                                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        }
                    }
                    
                    else if (sender == this.SimUnlockLink || sender == this.SimUnlockLabel)
                    {
                        // Show the PIN entry control according to the SIM status
                        if (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.SIM_STATUS_LOCKED)
                        {
                            // The status was refreshed at the top of this method, so if the SIM
                            // changed since the links were drawn, the current state picks the
                            // unlock or unblock dialog.
                            if (UnlockSim() == true)
                            {
                                success = true;
                            }
                            else
                            {
                                CLog.writeError("UnlockSim returned error", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            // Any status other than LOCKED, including BLOCKED, takes the PUK-based
                            // unblock path.
                            if (UnblockSim() == true)
                            {
                                success = true;
                            }
                            else
                            {
                                CLog.writeError("UnblockSim returned error", HokusaiLogInfo.MethodName());
                            }
                        }
                    }

                    // Change PIN
                    else if (sender == this.ChangePinLink || sender == this.ChangePinLabel)
                    {
                        // ChangePin refreshes the SIM state again before it shows its dialog, and
                        // returns false if that refresh fails.
                        if (ChangePin() == true)
                        {
                            success = true;
                        }
                        else
                        {
                            CLog.writeError("ChangePin returned error", HokusaiLogInfo.MethodName());
                        }
                    }

                    // Disable PIN
                    else if (sender == this.RemovePinLink || sender == this.RemovePinLabel)
                    {
                        // DisablePin shows a RemovePin-mode dialog and reports false if re-reading
                        // the state or redrawing the links fails afterwards, even when the PIN was
                        // removed.
                        if (DisablePin() == true)
                        {
                            success = true;
                        }
                        else
                        {
                            CLog.writeError("DisablePin returned error", HokusaiLogInfo.MethodName());
                        }
                    }

                    // Enable PIN
                    else if (sender == this.SetPinLink || sender == this.SetPinLabel)
                    {
                        // EnablePin follows the same pattern in SetPin mode, sending only the new
                        // PIN to the hardware.
                        if (EnablePin() == true)
                        {
                            success = true;
                        }
                        else
                        {
                            CLog.writeError("EnablePin returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                }
                else
                {
                    // Only reached from the mouse handler path if a null sender gets through,
                    // since both event handlers check the sender first.
                    CLog.writeError("sender is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                // Any exception from the SIM refresh or a dispatched routine ends here, and the
                // method returns false.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            // Both input handlers log an error when this is false, without further recovery.
            return success;
        }
        #endregion

        #region SetSimStatusControls

        /// <summary>
        /// Redraws the SIM status label and the four PIN links from WanConfiguration.WanSimStatus.
        /// All links are first made visible, and each case then hides those that do not apply.
        /// Returns true for ERROR, LOCKED, NOT_INSERTED and UNKNOWN; for BLOCKED it returns
        /// UpdateForPinBlocked's result; for READY and the PIN states it needs both an owner and a
        /// successful RemoveErrorMessages; for an unlisted value it returns false.
        /// </summary>
        private bool SetSimStatusControls()
        {
            bool success = false;

            try
            {
                // Show the link control and change the SIM status according to
                // the SIM status
                this.SimUnlockLink.Visibility = Visibility.Visible;
                // Resetting every link to visible first means each case only has to hide links.
                // Without this, a link hidden by an earlier call would stay hidden after a state
                // change.
                this.ChangePinLink.Visibility = Visibility.Visible;
                this.RemovePinLink.Visibility = Visibility.Visible;
                this.SetPinLink.Visibility = Visibility.Visible;

                // Visible links per state: READY shows change, disable and enable. BLOCKED and
                // LOCKED show only the unlock link with its text swapped. PIN_DISABLE shows only
                // enable. PIN_ENABLE and PIN_VERIFIED show change and disable. ERROR,
                // NOT_INSERTED and UNKNOWN show none.
                switch (WanConfiguration.WanSimStatus)
                {
                    // READY keeps change, disable and enable visible and hides only the unlock
                    // link.
                    case DetectWanInterface.SimStatus.SIM_STATUS_READY:
                        this.SimCardStatus.Content = StringResAccess.GetString("IDS_UNLOCKED");
                        this.SimUnlockLink.Visibility = Visibility.Hidden;

                        // Remove any error about the pin being too short, etc.
                        if (this.Owner != null)
                        {
                            // The cast assumes the owner is a Window1, which holds when the
                            // constructor was given a parent, because that is the only place Owner
                            // is set here.
                            if (((Window1)this.Owner).RemoveErrorMessages() == true)
                            {
                                success = true;
                            }
                            else
                            {
                                // READY then returns false, though the label and links have
                                // already been updated.
                                CLog.writeError("RemoveErrorMessages returned error", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            CLog.writeError("Owner is null", HokusaiLogInfo.MethodName());
                        }
                        // Leaving the switch here means success reflects only the owner and
                        // RemoveErrorMessages checks for this state.
                        break;
                    // BLOCKED keeps SimUnlockLink visible with its text changed to the unblock
                    // string. ProcessHyperLink then sends the click to UnblockSim, since the
                    // status is not LOCKED.
                    case DetectWanInterface.SimStatus.SIM_STATUS_BLOCKED:
                        success = UpdateForPinBlocked();
                        break;
                    // A SIM error leaves no action available, so all four links are hidden and the
                    // status is drawn in red.
                    case DetectWanInterface.SimStatus.SIM_STATUS_ERROR:
                        this.SimCardStatus.Content = StringResAccess.GetString("IDS_SIM_ERROR");
                        this.SimCardStatus.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.SimUnlockLink.Visibility = Visibility.Hidden;
                        this.ChangePinLink.Visibility = Visibility.Hidden;
                        this.RemovePinLink.Visibility = Visibility.Hidden;
                        this.SetPinLink.Visibility = Visibility.Hidden;
                        success = true;
                        break;
                    // LOCKED sets the link text back to the unlock string. That matters because an
                    // earlier BLOCKED redraw may have changed it to the unblock string.
                    case DetectWanInterface.SimStatus.SIM_STATUS_LOCKED:
                        this.SimCardStatus.Content = StringResAccess.GetString("IDS_LOCKED");
                        this.SimUnlockLink.Text = StringResAccess.GetString("IDS_UNLOCK");
                        this.ChangePinLink.Visibility = Visibility.Hidden;
                        this.RemovePinLink.Visibility = Visibility.Hidden;
                        this.SetPinLink.Visibility = Visibility.Hidden;
                        success = true;
                        break;
                    // A missing SIM is handled like ERROR: red status text and no links.
                    case DetectWanInterface.SimStatus.SIM_NOT_INSERTED:
                        this.SimCardStatus.Content = StringResAccess.GetString("IDS_SIM_NOT_INSERTED");
                        this.SimCardStatus.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.SimUnlockLink.Visibility = Visibility.Hidden;
                        this.ChangePinLink.Visibility = Visibility.Hidden;
                        this.RemovePinLink.Visibility = Visibility.Hidden;
                        this.SetPinLink.Visibility = Visibility.Hidden;
                        success = true;
                        break;
                    // UNKNOWN gets the same red, no-links layout as ERROR and NOT_INSERTED.
                    case DetectWanInterface.SimStatus.SIM_STATUS_UNKNOWN:
                        this.SimCardStatus.Content = StringResAccess.GetString("IDS_UNKNOWN");
                        this.SimCardStatus.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);
                        this.SimUnlockLink.Visibility = Visibility.Hidden;
                        this.ChangePinLink.Visibility = Visibility.Hidden;
                        this.RemovePinLink.Visibility = Visibility.Hidden;
                        this.SetPinLink.Visibility = Visibility.Hidden;
                        success = true;
                        break;
                    // With the PIN off, only the enable link stays visible, so the user cannot
                    // change or disable a PIN that is not set.
                    case DetectWanInterface.SimStatus.SIM_STATUS_PIN_DISABLE:
                        this.SimCardStatus.Content = StringResAccess.GetString("IDS_PIN_NOT_ENABLED");
                        this.SimUnlockLink.Visibility = Visibility.Hidden;
                        this.ChangePinLink.Visibility = Visibility.Hidden;
                        this.RemovePinLink.Visibility = Visibility.Hidden;

                        // Remove any error about the pin being too short, etc.
                        if (this.Owner != null)
                        {
                            // Uses the same owner cast as the READY case, with the same
                            // owner-dependent success.
                            if (((Window1)this.Owner).RemoveErrorMessages() == true)
                            {
                                success = true;
                            }
                            else
                            {
                                CLog.writeError("RemoveErrorMessages returned error", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            CLog.writeError("Owner is null", HokusaiLogInfo.MethodName());
                        }
                        // Success again depends only on the owner cleanup above, since setting the
                        // label cannot fail without throwing.
                        break;
                    case DetectWanInterface.SimStatus.SIM_STATUS_PIN_ENABLE:
                        // Shows the same string and layout as PIN_VERIFIED, leaving the change
                        // and disable links visible.
                        this.SimCardStatus.Content = StringResAccess.GetString("IDS_UNLOCKED");
                        this.SimUnlockLink.Visibility = Visibility.Hidden;
                        this.SetPinLink.Visibility = Visibility.Hidden;

                        // Remove any error about the pin being too short, etc.
                        if (this.Owner != null)
                        {
                            if (((Window1)this.Owner).RemoveErrorMessages() == true)
                            {
                                success = true;
                            }
                            else
                            {
                                CLog.writeError("RemoveErrorMessages returned error", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            CLog.writeError("Owner is null", HokusaiLogInfo.MethodName());
                        }
                        break;
                    // PIN_VERIFIED matches PIN_ENABLE in label, links and owner cleanup.
                    case DetectWanInterface.SimStatus.SIM_STATUS_PIN_VERIFIED:
                        this.SimCardStatus.Content = StringResAccess.GetString("IDS_UNLOCKED");
                        this.SimUnlockLink.Visibility = Visibility.Hidden;
                        this.SetPinLink.Visibility = Visibility.Hidden;

                        // Remove any error about the pin being too short, etc.
                        if (this.Owner != null)
                        {
                            // Uses the same owner cast as READY, PIN_DISABLE and PIN_ENABLE.
                            if (((Window1)this.Owner).RemoveErrorMessages() == true)
                            {
                                success = true;
                            }
                            else
                            {
                                CLog.writeError("RemoveErrorMessages returned error", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            CLog.writeError("Owner is null", HokusaiLogInfo.MethodName());
                        }
                        break;
                    // An enum value not listed above gets the UNKNOWN layout, but success stays
                    // false so callers log an error as well.
                    default:
                        this.SimCardStatus.Content = StringResAccess.GetString("IDS_UNKNOWN");
                        this.SimCardStatus.Foreground = new SolidColorBrush(System.Windows.Media.Colors.Red);

                        // All buttons disabled
                        this.SimUnlockLink.Visibility = Visibility.Hidden;
                        this.ChangePinLink.Visibility = Visibility.Hidden;
                        this.RemovePinLink.Visibility = Visibility.Hidden;
                        this.SetPinLink.Visibility = Visibility.Hidden;

                        // Logs the raw enum name, so a new status value can be spotted in the log.
                        CLog.writeError("Unhandled value for WanSimStatus: " + WanConfiguration.WanSimStatus.ToString(), HokusaiLogInfo.MethodName());
                        break;
                }
            }
            catch (Exception e)
            {
                // An exception partway through can leave some links in their reset, visible state.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            // UnlockSim and UnblockSim also need this to be true before they refresh the hardware
            // panel.
            return success;
        }
        #endregion

        #region UpdateForPinBlocked

        /// <summary>
        /// Applies the BLOCKED layout: status label and link text switched to the blocked and
        /// unblock strings, and the three PIN links hidden. It does not set the foreground color.
        /// </summary>
        private bool UpdateForPinBlocked()
        {
            bool success = false;

            try
            {
                // Like SetSimStatusControls, this assumes SimUnlockLink was already made visible
                // before it is called.
                this.SimCardStatus.Content = StringResAccess.GetString("IDS_BLOCKED");
                this.SimUnlockLink.Text = StringResAccess.GetString("IDS_UNBLOCK");
                this.ChangePinLink.Visibility = Visibility.Hidden;
                this.RemovePinLink.Visibility = Visibility.Hidden;
                this.SetPinLink.Visibility = Visibility.Hidden;
                // Returns false only if setting a control throws.
                success = true;
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return success;
        }
        #endregion

        #region UpdateControlStrings

        /// <summary>
        /// Picks which group boxes show, based on WanConfiguration.CarrierId, IsCarrierGsm and
        /// WanInitializationCompleted. GSM carriers get SIM management, other carriers get the
        /// firmware box, and WAN_CARRIER_ID_NONE gets neither.
        /// </summary>
        private bool UpdateControlStrings()
        {
            bool success = false;

            try
            {
                // If CarrierId == WAN_CARRIER_ID_NONE, then all we can do is information on how to reinstate
                // the WAN device
                if (WanConfiguration.CarrierId == DetectWanInterface.WanCarrierId.WAN_CARRIER_ID_NONE)
                {
                    // With no carrier, the window is reduced to the support text and the technical
                    // tab that Window_Loaded decides on.
                    this.FirmwareGroupBox.Visibility = Visibility.Hidden;
                    this.SimManagementGroupBox.Visibility = Visibility.Hidden;
                    success = true;
                }
                else
                {
                    // Only a Evritra Mobile Access carrier in Europe whose initialization has not
                    // finished triggers a fresh initialization thread when the dialog opens. The
                    // visibility checks below still read the current, unfinished state.
                    if (WanConfiguration.IsEvritraMobileAccessCarrierInEurope == true &&
                        WanConfiguration.WanInitializationCompleted == false)
                    {
                        // retry initialization here
                        this.ParentWindow.LaunchInitializationThread(false);
                    }

                    // If the carrier is GSM, SIM management is the primary control left
                    if (WanConfiguration.IsCarrierGsm == true)
                    {
                        // The firmware box is hidden for GSM in every initialization state, so the
                        // roaming list update is offered only to non-GSM carriers.
                        this.FirmwareGroupBox.Visibility = Visibility.Hidden;

                        // The SIM box reads WanSimStatus through SetSimStatusControls, so it is
                        // shown only once initialization has completed.
                        if (WanConfiguration.WanInitializationCompleted == true)
                        {
                            // Shown before SetSimStatusControls runs, so the box is visible even
                            // if redrawing the links fails.
                            this.SimManagementGroupBox.Visibility = Visibility.Visible;

                            if (SetSimStatusControls() == true)
                            {
                                success = true;
                            }
                            else
                            {
                                CLog.writeError("Error occurred setting SIM / PIN controls", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            // While initialization is still running, hiding the SIM box counts as
                            // success.
                            this.SimManagementGroupBox.Visibility = Visibility.Hidden;
                            success = true;
                        }
                    }
                    else
                    {
                        // If WAN initialization is completed, show the Firmware group box
                        if (WanConfiguration.WanInitializationCompleted == true)
                        {
                            // Non-GSM carriers get the firmware box only after initialization,
                            // matching the GSM rule for the SIM box.
                            this.FirmwareGroupBox.Visibility = Visibility.Visible;
                        }
                        else
                        {
                            this.FirmwareGroupBox.Visibility = Visibility.Hidden;
                        }

                        // SIM management is hidden for all non-GSM carriers, whatever their
                        // initialization state.
                        this.SimManagementGroupBox.Visibility = Visibility.Hidden;
                        // The version label is filled even when the box is hidden, so it is
                        // current if the box becomes visible later.
                        this.FirmwareUpdateDate.Content = WanConfiguration.PrlVersion;                        

                        // The non-GSM path has no step that reports failure, so it returns true
                        // unless a control assignment throws.
                        success = true;
                    }
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return success;
        }
        #endregion

        #region LoadStrings

        /// <summary>
        /// Loads all localized strings and then applies the carrier-specific layout. Returns true
        /// only if the Evritra support text and UpdateControlStrings both succeed.
        /// </summary>
        private bool LoadStrings()
        {
            // Set true only at the end of the chain, when both the Evritra support text and
            // UpdateControlStrings succeed.
            bool success = false;

            try
            {
                // The button and tab captions are set before the rich text step, so they appear
                // even if that step fails.
                CloseButton.Content = StringResAccess.GetString("IDS_CLOSE");
                this.GeneralTab.Header = StringResAccess.GetString("IDS_GENERAL");
                this.TechnicalInformation.Header = StringResAccess.GetString("IDS_TECHNICAL_INFO");
                // TableTitle belongs to the technical information tab, whose visibility
                // Window_Loaded sets later.
                this.TableTitle.Content = StringResAccess.GetString("IDS_MOBILE_BROADBAND_TECH");

                // Set the Evritra support link text
                if (WanPage.SetRichTextBoxText(this.EvritraSupportText, WanConfiguration.CarrierContent.SupportEvritraRichText) == true)
                {
                    // If the CarrierId is neither WAN_CARRIER_ID_NONE nor WAN_CARRIER_ID_OTHER
                    // set the carrier support link text
                    if (WanConfiguration.CarrierId != DetectWanInterface.WanCarrierId.WAN_CARRIER_ID_NONE &&
                        WanConfiguration.CarrierId != DetectWanInterface.WanCarrierId.WAN_CARRIER_ID_OTHER)
                    {
                        // Only update the rich text box if the CarrierId is not WAN_CARRIER_ID_NONE or WAN_CARRIER_ID_OTHER
                        if (WanPage.SetRichTextBoxText(this.CarrierSupportText, WanConfiguration.CarrierContent.SupportVendorRichText) != true)
                        {
                            // A failure with the carrier text is only logged; it does not stop the
                            // rest of the setup or change the result.
                            CLog.writeError("SupportWindow: Error setting CarrierSupportText", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        // NONE and OTHER carriers have no vendor support text, so the box is
                        // hidden rather than left empty.
                        this.CarrierSupportText.Visibility = Visibility.Hidden;
                    }

                    // This and everything after it runs only when the Evritra support text was
                    // set. If that fails, the group boxes keep no captions and their visibility is
                    // not adjusted.
                    this.FirmwareGroupBox.Header = StringResAccess.GetString("IDS_FIRMWARE_GROUPBOX_HEADER");
                    // These captions are the same for GSM and non-GSM carriers;
                    // UpdateControlStrings then decides which box is visible.
                    this.FirmwareUpdateLabel.Content = StringResAccess.GetString("IDS_FIRMWARE_UPDATE");
                    this.FirmwareUpdateLink.Text = StringResAccess.GetString("IDS_CHECK_FOR_UPDATES");

                    this.SimManagementGroupBox.Header = StringResAccess.GetString("IDS_SIM_CARD_MANAGEMENT");
                    this.SimCardLabel.Content = StringResAccess.GetString("IDS_SIM_CARD_STATUS");
                    // The link starts with the unlock text; SetSimStatusControls changes it to the
                    // unblock text if the SIM is BLOCKED.
                    this.SimUnlockLink.Text = StringResAccess.GetString("IDS_UNLOCK");
                    this.ChangePinLink.Text = StringResAccess.GetString("IDS_CHANGE_PIN");
                    this.RemovePinLink.Text = StringResAccess.GetString("IDS_DISABLE_PIN");
                    this.SetPinLink.Text = StringResAccess.GetString("IDS_ENABLE_PIN");

                    // Update controls according to Carrier and WAN initialization status
                    if (UpdateControlStrings() == true)
                    {
                        // This result reaches Window_Loaded, which only logs a failure and carries
                        // on wiring handlers and colors.
                        success = true;
                    }
                    else
                    {
                        CLog.writeError("UpdateControlStrings returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // In this case the method returns false without calling UpdateControlStrings.
                    CLog.writeError("SupportWindow: Error setting EvritraSupportText", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return success;
        }
        #endregion

        #region UpdateSimErrorMessage

        /// <summary>
        /// Shows or hides the SimError label after an unlock or unblock attempt, based on the
        /// refreshed WanSimStatus. For example, after an unblock (unblocking true) the status
        /// LOCKED counts as success and hides the label, while the same LOCKED status after an
        /// unlock (unblocking false) shows the incorrect PIN text.
        /// </summary>
        private bool UpdateSimErrorMessage(bool unblocking)
        {
            bool success = false;

            try
            {
                // If the PIN action was successful then hide the error message
                if (WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.SIM_STATUS_READY ||
                    WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.SIM_STATUS_PIN_VERIFIED ||
                    WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.SIM_STATUS_PIN_ENABLE ||
                    (unblocking == true && WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.SIM_STATUS_LOCKED))
                {
                    // READY, PIN_VERIFIED and PIN_ENABLE count as success after either action;
                    // PIN_DISABLE is not in the list and so shows an error text.
                    this.SimError.Visibility = Visibility.Hidden;
                }
                else
                {
                    // Localized error message
                    string pinError = "";
                    // The unblock path reports a wrong PUK, the unlock path a wrong PIN.
                    if (unblocking == true)
                    {
                        pinError = StringResAccess.GetString("IDS_INCORRECT_PUK");
                    }
                    else
                    {
                        pinError = StringResAccess.GetString("IDS_INCORRECT_PIN");
                    }

                    // The text is set before the label is made visible, so it never appears with
                    // stale text.
                    this.SimError.Content = pinError;
                    this.SimError.Visibility = Visibility.Visible;
                }

                // True whether the label ends up shown or hidden; only an exception makes this
                // false.
                success = true;
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return success;
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Handler called when the window is loaded
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event Arguments</param>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // The steps run in order: strings and layout, then hyperlink wiring, then link colors,
            // then the technical tab. A failure in an earlier step is logged and does not skip the
            // later ones.
            try
            {
                // Continuing after a failure still wires the hyperlinks and sets the link colors,
                // even if captions or layout are incomplete.
                if (LoadStrings() == false)
                {
                    CLog.writeError("LoadStrings returned error", HokusaiLogInfo.MethodName());
                }

                // Set command bindings for the hyperlink rich text box
                this.CarrierSupportText.AddHandler(Hyperlink.RequestNavigateEvent, 
                                                       HyperlinkHandler.WebpageLauncher);
                // In WPF a RichTextBox needs IsDocumentEnabled set before hyperlinks inside its
                // document respond to clicks.
                this.CarrierSupportText.IsDocumentEnabled = true;

                // The Evritra support box gets the same navigate handler, so links in both boxes
                // are opened through WanHyperlinkHandler.WebpageLauncher.
                this.EvritraSupportText.AddHandler(Hyperlink.RequestNavigateEvent,
                                                       HyperlinkHandler.WebpageLauncher);
                this.EvritraSupportText.IsDocumentEnabled = true;

                // Set the color of the hyperlinks
                this.FirmwareUpdateLink.Foreground = System.Windows.SystemColors.HotTrackBrush;
                // SystemColors.HotTrackBrush follows the system hot-track color, so the text-block
                // links look like links under the current theme.
                this.SimUnlockLink.Foreground = System.Windows.SystemColors.HotTrackBrush;
                this.ChangePinLink.Foreground = System.Windows.SystemColors.HotTrackBrush;
                this.RemovePinLink.Foreground = System.Windows.SystemColors.HotTrackBrush;
                this.SetPinLink.Foreground = System.Windows.SystemColors.HotTrackBrush;

                // Only load the technical information panel if the WAN card has completed initialization
                if (WanConfiguration.WanInitializationCompleted == true)
                {
                    // Make sure the retry count is correct
                    WanHardwareAbstraction.RetrieveSimState();

                    // This refresh runs after LoadStrings has drawn the SIM links. It updates the
                    // retry count that later PIN dialogs and the hardware panel read.
                    this.TechnicalInformation.Visibility = Visibility.Visible;
                    // The hardware panel is added into HardwareInformationLocation; UnlockSim and
                    // UnblockSim later refresh it there through UpdateHardwareDetailsPanel.
                    if (WanPage.AddHardwareDetailsPanel(this.HardwareInformationLocation) != true)
                    {
                        CLog.writeError("AddHardwareDetailsPanel returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // Collapsed, unlike Hidden, removes the tab from layout entirely, so no empty
                    // tab header is shown before initialization.
                    this.TechnicalInformation.Visibility = Visibility.Collapsed;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }

        /// <summary>
        /// Handler called when the Close button is clicked
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event Arguments</param>
        private void CloseButton_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only closes the window; disposal is left to whoever created the dialog.
                this.Close();
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }
        #endregion

        #region HyperLink_KeyDown

        /// <summary>
        /// Handler called when the user presses a key inside a block of text used as a hyperlink
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event Arguments</param>
        private void HyperLink_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            try
            {
                // Both arguments are checked because the handler reads e.Key; a null in either is
                // logged and ignored.
                if (sender != null && e != null)
                {
                    // This handler only processes the RETURN or ENTER keys
                    if (e.Key == Key.Return)
                    {
                        // In WPF, Key.Return and Key.Enter are the same value, so this matches the
                        // Enter key; any other key does nothing.
                        if (this.ProcessHyperLink(sender) != true)
                        {
                            CLog.writeError("ProcessHyperLink returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                }
                else
                {
                    CLog.writeError("e or sender is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }
        #endregion

        #region HyperLink_MouseDown

        /// <summary>
        /// Handler called when the user clicks on text used as a hyperlink
        /// </summary>
        /// <param name="sender">Object sending the event</param>
        /// <param name="e">Event Arguments</param>
        private void HyperLink_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    // Mouse clicks need no key filtering: any left button release on a link or
                    // label goes straight to the shared dispatcher.
                    if (this.ProcessHyperLink(sender) != true)
                    {
                        CLog.writeError("ProcessHyperLink returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("sender is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }
        #endregion

        #region UnlockSim

        #region UnlockSimSetup
        /// <summary>
        /// Does setup up work common for unlock and unblock requests
        /// </summary>
        private bool UnlockSimSetup(PinEntryDialog pinDialog)
        {
            // Configures a dialog for an unlock: SimLocked mode, the current retry count, this
            // window as owner, and an incorrect-PIN text when the last hardware call reported a
            // wrong PIN. Returns false only if a property assignment throws.
            bool success = false;

            try
            {
                // Unlock request
                pinDialog.DisplayMode = PinEntryDialogMode.SimLocked;
                // The retry count is whatever the last RetrieveSimState stored, and
                // ProcessHyperLink refreshes it just before this runs.
                pinDialog.RetriesRemaining = WanConfiguration.WanSimRetryCount;
                // Owning the PIN dialog keeps it above this window while ShowDialog blocks.
                pinDialog.Owner = this;
                // LastError is left over from the previous hardware call, so a failed attempt
                // shows the incorrect PIN text the next time the dialog opens.
                if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.WAN_RETURN_PIN_INCORRECT)
                {
                    pinDialog.PinError = StringResAccess.GetString("IDS_INCORRECT_PIN");
                }
                else
                {
                    pinDialog.PinError = "";
                }

                // Reported back to UnlockSim, which shows the dialog only when this is true.
                success = true;
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return success;
        }
        #endregion

        #region UnlockSim

        /// <summary>
        /// Shows the unlock dialog and, on OK, sends the entered PIN to the hardware, then updates
        /// the error label, SIM links and hardware panel. Cancel returns true because it is not an
        /// error.
        /// </summary>
        private bool UnlockSim()
        {
            bool success = false;

            try
            {
                // A fresh dialog each time, so no entered value carries over from an earlier
                // attempt.
                PinEntryDialog pinDialog = new PinEntryDialog();
                if (this.UnlockSimSetup(pinDialog) == true)
                {

                    // ShowDialog blocks until the user closes the PIN dialog, and ButtonPressed is
                    // read afterwards.
                    pinDialog.ShowDialog();
                    if (pinDialog.ButtonPressed == PinEntryDialogButton.Ok)
                    {
                        // Wait cursor
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        // This sets the Windows Forms cursor while the hardware call blocks.
                        if (WanHardwareAbstraction.UnlockSim(pinDialog.CurrentPin) == true)
                        {
                            // With short-circuit evaluation, the links are redrawn only if
                            // updating the error label succeeded.
                            if (this.UpdateSimErrorMessage(false) == true && SetSimStatusControls() == true)
                            {
                                // The final result depends on the hardware panel refresh, so a
                                // successful unlock can still return false if that refresh fails.
                                success = WanPage.UpdateHardwareDetailsPanel(this.HardwareInformationLocation);
                            }
                            else
                            {
                                CLog.writeError("Error updating controls", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            // A rejected unlock leaves the error label, links and panel as they
                            // were.
                            CLog.writeError("UnlockSim returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        // OK not pressed, so no hardware call is made and no error is reported.
                        success = true;
                    }
                }
            }
            catch (Exception e)
            {
                // An exception still reaches the cursor reset below, because that reset sits
                // outside the try block.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            // Regular cursor
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            // The cursor is put back after try and catch on every path (success, failure, cancel
            // or caught exception) before returning.
            return success;
        }
        #endregion
        #endregion

        #region UnblockSim

        #region UnblockSimSetup
        /// <summary>
        /// Does setup up work common for unlock and unblock requests
        /// </summary>
        private bool UnblockSimSetup(PinEntryDialog pinDialog)
        {
            // Configures a dialog for an unblock: SimBlocked mode, the retry count, this window as
            // owner, and an incorrect-PUK text when the last hardware call reported an incorrect
            // PIN code.
            bool success = false;

            try
            {
                // A null dialog is logged and returns false, so UnblockSim then skips the whole
                // operation.
                if (pinDialog != null)
                {
                    // Unblock request
                    pinDialog.DisplayMode = PinEntryDialogMode.SimBlocked;
                    // As in the unlock setup, this is the count from the most recent
                    // RetrieveSimState.
                    pinDialog.RetriesRemaining = WanConfiguration.WanSimRetryCount;
                    pinDialog.Owner = this;
                    // The PIN routines reset LastError to success when they detect a change to
                    // BLOCKED, so the first unblock dialog after that shows no incorrect-PUK text.
                    if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.WAN_RETURN_PIN_INCORRECT)
                    {
                        pinDialog.PinError = StringResAccess.GetString("IDS_INCORRECT_PUK");
                    }
                    else
                    {
                        pinDialog.PinError = "";
                    }

                    // The caller shows the dialog only when this is true.
                    success = true;
                }
                else
                {
                    // The method then returns false without opening any dialog.
                    CLog.writeError("pinDialog is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return success;
        }
        #endregion

        #region UnblockSim
        /// <summary>
        /// Given the correct PUK and a new PIN, changes the SIM state from blocked to unlocked
        /// </summary>
        private bool UnblockSim()
        {
            // Mirrors UnlockSim, but sends two values to the hardware and calls
            // UpdateSimErrorMessage with unblocking true, so a resulting LOCKED state is treated
            // as success.
            bool success = false;

            try
            {
                // A new dialog each time, so earlier PUK or PIN entries are not kept.
                PinEntryDialog pinDialog = new PinEntryDialog();
                if (this.UnblockSimSetup(pinDialog) == true)
                {
                    // ShowDialog blocks until the user confirms or cancels.
                    pinDialog.ShowDialog();
                    if (pinDialog.ButtonPressed == PinEntryDialogButton.Ok)
                    {
                        // Wait cursor
                        System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                        // The dialog's CurrentPin and NewPin go to the hardware in that order;
                        // both are read only after OK.
                        if (WanHardwareAbstraction.UnblockSim(pinDialog.CurrentPin, pinDialog.NewPin) == true)
                        {
                            // Passing true makes UpdateSimErrorMessage accept LOCKED as success
                            // and choose the PUK text on failure.
                            if (this.UpdateSimErrorMessage(true) == true && SetSimStatusControls() == true)
                            {
                                // As in UnlockSim, the final result comes from the hardware panel
                                // refresh.
                                success = WanPage.UpdateHardwareDetailsPanel(this.HardwareInformationLocation);
                            }
                            else
                            {
                                CLog.writeError("Error updating controls", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            // A rejected unblock leaves the controls as they were, and the next
                            // dialog shows the PUK text from LastError.
                            CLog.writeError("UnblockSim returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        // Cancelling counts as success.
                        success = true;
                    }
                }
            }
            catch (Exception e)
            {
                // The cursor reset below still runs after a caught exception.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            // Regular cursor
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            // The cursor has already been reset to the default by the line above on every path.
            return success;
        }
        #endregion
        #endregion

        #region EnablePin

        #region EnablePin
        /// <summary>
        /// Shows a SetPin dialog, sends the new PIN to the hardware on OK, re-reads the SIM state,
        /// redraws the links and then reports the outcome in a message box. It does not refresh the
        /// SIM state before the dialog, relying on the refresh ProcessHyperLink has just done.
        /// </summary>
        private bool EnablePin()
        {
            bool success = false;

            try
            {
                PinEntryDialog pinDialog = new PinEntryDialog();

                // In SetPin mode only NewPin is read from the dialog afterwards.
                pinDialog.DisplayMode = PinEntryDialogMode.SetPin;
                pinDialog.Owner = this;
                // Shows the incorrect PIN text when the previous hardware call failed with a wrong
                // PIN.
                if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.WAN_RETURN_PIN_INCORRECT)
                {
                    pinDialog.PinError = StringResAccess.GetString("IDS_INCORRECT_PIN");
                }
                else
                {
                    pinDialog.PinError = "";
                }
                pinDialog.RetriesRemaining = WanConfiguration.WanSimRetryCount;
                // Blocks until the dialog closes; ButtonPressed decides whether the hardware is
                // called.
                pinDialog.ShowDialog();

                // Any result other than OK is treated as a cancel and returns true without a
                // hardware call.
                if (pinDialog.ButtonPressed == PinEntryDialogButton.Ok)
                {
                    // Saved before the hardware call, so the refresh below can tell whether this
                    // attempt moved the SIM into BLOCKED.
                    DetectWanInterface.SimStatus oldStatus = WanConfiguration.WanSimStatus;
                    bool retriesExhausted = false;
                    // The result is kept and reported only after the state refresh, so the links
                    // are redrawn before any message box appears.
                    bool enabled = WanHardwareAbstraction.EnablePin(pinDialog.NewPin);
                    // If this refresh fails, the links are not redrawn and success stays false,
                    // but the outcome message is still shown.
                    if (WanHardwareAbstraction.RetrieveSimState() == true)
                    {
                        // Only a change into BLOCKED counts. For example, PIN_DISABLE before and
                        // BLOCKED after sets retriesExhausted; BLOCKED before and after does not.
                        if (oldStatus != DetectWanInterface.SimStatus.SIM_STATUS_BLOCKED && WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.SIM_STATUS_BLOCKED)
                        {
                            // Needed because LastError is overwritten on the next line, and this
                            // flag is all that is left for picking the incorrect PIN message.
                            retriesExhausted = true;

                            // Allow the SIM to be force unlocked
                            WanConfiguration.LastError = DetectWanInterface.WanReturnCode.WAN_RETURN_SUCCESS;
                        }
                        
                        // Redrawing with the new status shows the unblock link if the SIM became
                        // BLOCKED.
                        if (SetSimStatusControls() == true)
                        {
                            success = true;
                        }
                        else
                        {
                            CLog.writeError("SetSimStatusControls returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        CLog.writeError("RetrieveSimState returned error", HokusaiLogInfo.MethodName());
                    }

                    // The message reports whether the PIN was enabled, separately from whether the
                    // refresh and redraw worked, which decides the return value.
                    if (enabled == true)
                    {
                        System.Windows.MessageBox.Show(StringResAccess.GetString("IDS_PIN_ENABLE_SUCCESS"), StringResAccess.GetString("APP_TITLE"),
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    }
                    else
                    {
                        // Load the appropriate error message
                        string pinError = "";
                        // A wrong PIN, or a change into BLOCKED (where LastError has just been
                        // reset to success), both produce the short incorrect PIN message.
                        if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.WAN_RETURN_PIN_INCORRECT ||
                            retriesExhausted == true)
                        {
                            pinError = StringResAccess.GetString("IDS_INCORRECT_PIN");
                        }
                        else
                        {
                            // Other failures get the generic enable-error text followed by
                            // ConvertReturnCodeToString's text for the code.
                            pinError = StringResAccess.GetString("IDS_PIN_ENABLE_ERROR") +
                                " " + WanConfiguration.ConvertReturnCodeToString(WanConfiguration.LastError);

                            // Write log for information only
                            CLog.writeError("EnablePin returned error. LastError = " + WanConfiguration.LastError.ToString(), HokusaiLogInfo.MethodName());
                        }

                        // The box is shown only if the chosen string is not empty.
                        if (!String.IsNullOrEmpty(pinError))
                        {
                            System.Windows.MessageBox.Show(pinError, StringResAccess.GetString("APP_TITLE"),
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        }
                    }
                }
                else
                {
                    // Cancel makes no hardware call and returns true.
                    success = true;
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return success;
        }
        #endregion 
        #endregion

        #region ChangePin

        #region ChangePin
        /// <summary>
        /// Unlike the enable and disable routines, this refreshes the SIM state before opening its
        /// dialog. If that refresh fails, it logs LastError and returns false without asking for a
        /// PIN.
        /// </summary>
        private bool ChangePin()
        {
            bool success = false;

            try
            {
                // Update the PIN information
                if (WanHardwareAbstraction.RetrieveSimState() == true)
                {
                    // Change PIN request uses the PinEntryDialog
                    PinEntryDialog pinDialog = new PinEntryDialog();
                    // ChangePin mode collects both values: CurrentPin for verification and NewPin
                    // as the replacement.
                    pinDialog.DisplayMode = PinEntryDialogMode.ChangePin;
                    pinDialog.RetriesRemaining = WanConfiguration.WanSimRetryCount;
                    pinDialog.Owner = this;
                    // The refresh just above may itself have updated LastError, so the incorrect
                    // PIN text reflects the latest hardware call.
                    if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.WAN_RETURN_PIN_INCORRECT)
                    {
                        pinDialog.PinError = StringResAccess.GetString("IDS_INCORRECT_PIN");
                    }
                    else
                    {
                        pinDialog.PinError = "";
                    }
                    // Blocks until the dialog closes.
                    pinDialog.ShowDialog();

                    //These lines will run after the dialog closes
                    if (pinDialog.ButtonPressed == PinEntryDialogButton.Ok)
                    {
                        // Same BLOCKED detection as EnablePin: the status is saved before the
                        // hardware call and compared after the refresh.
                        DetectWanInterface.SimStatus oldStatus = WanConfiguration.WanSimStatus;
                        bool retriesExhausted = false;
                        // The result is held until the refresh and redraw are done, so the links
                        // are updated before the message box.
                        bool changed = WanHardwareAbstraction.ChangePin(pinDialog.CurrentPin, pinDialog.NewPin);
                        // A failed refresh skips the redraw and leaves success false, but the
                        // change result is still reported below.
                        if (WanHardwareAbstraction.RetrieveSimState() == true)
                        {
                            // A change into BLOCKED during this attempt sets retriesExhausted; a
                            // SIM that was already BLOCKED does not.
                            if (oldStatus != DetectWanInterface.SimStatus.SIM_STATUS_BLOCKED && WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.SIM_STATUS_BLOCKED)
                            {
                                // Keeps the wrong-PIN outcome once LastError is reset below.
                                retriesExhausted = true;

                                // Allow the SIM to be force unlocked
                                WanConfiguration.LastError = DetectWanInterface.WanReturnCode.WAN_RETURN_SUCCESS;
                            }

                            // The return value depends on this redraw, not on whether the PIN was
                            // actually changed.
                            if (SetSimStatusControls() == true)
                            {
                                success = true;
                            }
                            else
                            {
                                CLog.writeError("SetSimStatusControls returned error", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            CLog.writeError("RetrieveSimState returned error", HokusaiLogInfo.MethodName());
                        }

                        // The user sees success or failure of the change itself, independent of
                        // the return value.
                        if (changed == true)
                        {
                            System.Windows.MessageBox.Show(StringResAccess.GetString("IDS_PIN_CHANGE_SUCCESS"), StringResAccess.GetString("APP_TITLE"),
                                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                        }
                        else
                        {
                            
                            // Load the appropriate error message
                            string pinError = "";
                            // A wrong PIN, or exhausted retries with LastError reset to success,
                            // gives the short incorrect PIN text.
                            if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.WAN_RETURN_PIN_INCORRECT ||
                                retriesExhausted == true)
                            {
                                pinError = StringResAccess.GetString("IDS_INCORRECT_PIN");
                            }
                            else
                            {
                                // Other failures combine the change-error text with the text for
                                // the hardware return code and are logged.
                                pinError = StringResAccess.GetString("IDS_PIN_CHANGE_ERROR") +
                                    " " + WanConfiguration.ConvertReturnCodeToString(WanConfiguration.LastError);

                                // Write log for information only
                                CLog.writeError("ChangePin returned error. LastError = " + WanConfiguration.LastError.ToString(), HokusaiLogInfo.MethodName());
                            }

                            // Shows the error box only when a non-empty string was produced.
                            if (!String.IsNullOrEmpty(pinError))
                            {
                                System.Windows.MessageBox.Show(pinError, StringResAccess.GetString("APP_TITLE"),
                                System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                            }
                        }
                    }
                    else
                    {
                        // Cancel returns true without any hardware call.
                        success = true;
                    }
                }
                else
                {
                    // No dialog is shown in this case; the logged LastError comes from the failed
                    // refresh.
                    CLog.writeError("RetrieveSimState returned error. LastError = " + WanConfiguration.LastError.ToString(), HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return success;
        }
        #endregion 
        #endregion

        #region DisablePin

        #region DisablePin
        /// <summary>
        /// Shows a RemovePin dialog, sends the current PIN to the hardware on OK, re-reads the SIM
        /// state, redraws the links and reports the outcome, in the same order as EnablePin and
        /// ChangePin.
        /// </summary>
        private bool DisablePin()
        {
            bool success = false;

            try
            {
                // A new dialog per request.
                PinEntryDialog pinDialog = new PinEntryDialog();

                // Disable PIN request
                pinDialog.DisplayMode = PinEntryDialogMode.RemovePin;
                // Owned by this window so it stays in front while ShowDialog blocks.
                pinDialog.Owner = this;
                // The incorrect PIN text is pre-filled when the last hardware call reported a
                // wrong PIN.
                if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.WAN_RETURN_PIN_INCORRECT)
                {
                    pinDialog.PinError = StringResAccess.GetString("IDS_INCORRECT_PIN");
                }
                else
                {
                    pinDialog.PinError = "";
                }
                // The retry count comes from the refresh ProcessHyperLink did before calling this
                // routine.
                pinDialog.RetriesRemaining = WanConfiguration.WanSimRetryCount;
                // Blocks until the user confirms or cancels.
                pinDialog.ShowDialog();

                // Anything other than OK skips the hardware call and returns true.
                if (pinDialog.ButtonPressed == PinEntryDialogButton.Ok)
                {
                    // Saved first so that a change into BLOCKED caused by this attempt can be
                    // detected after the refresh.
                    DetectWanInterface.SimStatus oldStatus = WanConfiguration.WanSimStatus;
                    bool retriesExhausted = false;
                    // Disabling needs only the current PIN; NewPin is not read in this mode.
                    bool disabled = WanHardwareAbstraction.DisablePin(pinDialog.CurrentPin);
                    // If the refresh fails, the links are left as they were and the method returns
                    // false, but the outcome is still shown.
                    if (WanHardwareAbstraction.RetrieveSimState() == true)
                    {
                        // Same rule as in the other PIN routines: only a change from a non-BLOCKED
                        // to a BLOCKED state counts.
                        if (oldStatus != DetectWanInterface.SimStatus.SIM_STATUS_BLOCKED && WanConfiguration.WanSimStatus == DetectWanInterface.SimStatus.SIM_STATUS_BLOCKED)
                        {
                            // This flag keeps the wrong-PIN outcome once LastError is reset on the
                            // next line.
                            retriesExhausted = true;

                            // Allow the SIM to be force unlocked
                            WanConfiguration.LastError = DetectWanInterface.WanReturnCode.WAN_RETURN_SUCCESS;
                        }

                        // After a successful disable the refreshed status normally draws the
                        // PIN_DISABLE layout, which leaves only the enable link.
                        if (SetSimStatusControls() == true)
                        {
                            success = true;
                        }
                        else
                        {
                            CLog.writeError("SetSimStatusControls returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        CLog.writeError("RetrieveSimState returned error", HokusaiLogInfo.MethodName());
                    }

                    // The message is based on the hardware result, not on the redraw that sets the
                    // return value.
                    if (disabled == true)
                    {
                        System.Windows.MessageBox.Show(StringResAccess.GetString("IDS_PIN_DISABLED_SUCCESS"), StringResAccess.GetString("APP_TITLE"),
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Information);
                    }
                    else
                    {
                        // Load the appropriate error message
                        string pinError = "";
                        // Exhausted retries are reported as an incorrect PIN, because LastError no
                        // longer holds the wrong-PIN code at this point.
                        if (WanConfiguration.LastError == DetectWanInterface.WanReturnCode.WAN_RETURN_PIN_INCORRECT ||
                            retriesExhausted == true)
                        {
                            pinError = StringResAccess.GetString("IDS_INCORRECT_PIN");
                        }
                        else
                        {
                            // Other hardware return codes get the disable-error text plus their
                            // converted description, and are logged.
                            pinError = StringResAccess.GetString("IDS_PIN_DISABLED_ERROR") +
                                " " + WanConfiguration.ConvertReturnCodeToString(WanConfiguration.LastError);

                            // Write log for information only
                            CLog.writeError("DisablePin returned error. LastError = " + WanConfiguration.LastError.ToString(), HokusaiLogInfo.MethodName());
                        }

                        // The error box is shown only for a non-empty message.
                        if (!String.IsNullOrEmpty(pinError))
                        {
                            System.Windows.MessageBox.Show(pinError, StringResAccess.GetString("APP_TITLE"),
                            System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Error);
                        }
                    }
                }
                else
                {
                    // Cancel returns true with no hardware call.
                    success = true;
                }
            }
            catch (Exception e)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return success;
        }
        #endregion 
        #endregion

        #region UpdatePreferredRoamingList
        /// <summary>
        /// Runs the roaming list update inside PrlUpdateProgressDialog, then re-reads the version
        /// into FirmwareUpdateDate. The update's own outcome is not checked here.
        /// </summary>
        private bool UpdatePreferredRoamingList()
        {
            bool success = false;

            try
            {
                // The progress dialog does the update itself; this method only shows it and reads
                // the version afterwards.
                PrlUpdateProgressDialog progressDialog = new PrlUpdateProgressDialog();
                if (progressDialog != null)
                {
                    // ShowDialog blocks until the progress dialog closes, so the version is read
                    // only after the update has finished or been abandoned.
                    progressDialog.ShowDialog();

                    // Update the version after the update completes
                    if (WanHardwareAbstraction.RetrievePrlVersion() == true)
                    {
                        // The label changes only when the version read succeeds; otherwise the
                        // earlier version text stays.
                        this.FirmwareUpdateDate.Content = WanConfiguration.PrlVersion;
                    }

                    // True regardless of the update or version read, so ProcessHyperLink shows its
                    // failure box only after an exception here.
                    success = true;
                }
                else
                {
                    CLog.writeError("Could not allocate memory for PrlUpdateProgressDialog", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                // An exception from the dialog or the version read makes the method return false,
                // which leads ProcessHyperLink to show IDS_PRL_FAILURE.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            // Only the firmware branch of ProcessHyperLink reads this result.
            return success;
        }
        #endregion

        #endregion

        #endregion
    }
}

using System;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Evritra.TVT.Core.Logging;
using Evritra.MobileBroadband.Logging;
using Evritra.MobileBroadband.Strings;
using System.Security.Permissions;


namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Provides Wizard page for selecting activation method.
    /// </summary>
    public sealed partial class MethodSelection : WanPage
    {
        private bool _ErrorDisplayed;

        /// <summary>
        /// Constructor. Stores a reference to Parent window.
        /// </summary>
        /// <param name="parent">reference to parent window</param>
        public MethodSelection(Window1 parent)
        {
            // The exception is logged and rethrown so a failed page is never created half-built.
            try
            {
                InitializeComponent();
                if (parent != null)
                {
                    this.ParentWindow = parent;
                }
                else
                {
                    // A null parent is only logged; later use of ParentWindow would then throw and
                    // be caught by each method.
                    CLog.writeError("parent is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
                throw;
            }
        }
        #region Code associated with Base class



        /// <summary>
        /// On MethodSelection page we use this function to clear any errors displayed by MethodPanel.
        /// </summary>
        /// <param name="allErrors">for all page errors we set param to true,</param>
        /// <returns>true if error was displayed successfully, false otherwise</returns>
        public bool ClearErrors(bool allErrors)
        {
            bool bOK = false;
            try
            {
                // Clears errors shown in ContentArea and resets _ErrorDisplayed only when the
                // removal succeeds, so Next stays blocked if it fails.
                if (WanPage.RemoveError(ContentArea, allErrors) == true)
                {
                    bOK = true;
                    _ErrorDisplayed = false;
                }
                else
                {
                    CLog.writeError("Error clearing error messages on Method selection Page", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception except)
            {
                CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }



        /// <summary>
        /// On MethodSelection page we use this function to display the page error in the content area.
        /// </summary>
        /// <returns>true if error was displayed successfully, false otherwise</returns>
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public bool DisplayError()
        {
            bool bOK = false;
            try
            {
                // Places the page error 12 units below the content above it.
                Thickness margin = new Thickness(0.0, 12.0, 0.0, 0.0);
                if (WanPage.DisplayError(ContentArea, margin) == true)
                {
                    // Setting this flag makes CanEnableNextButton(true) keep Next disabled on the
                    // non-Dalradex path.
                    _ErrorDisplayed = true;
                    bOK = true;
                }
                else
                {
                    CLog.writeError("Error displaying error message on Method selection Page", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception except)
            {
                CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }

        /// <summary>
        /// When error is being displayed on this page we need to periodically
        /// verify internet state.  This function allows for that verification and
        /// clears any errors if appropriate.
        /// </summary>
        /// <returns>true if verify was successful, false otherwise</returns>
        public bool RecheckInternetState()
        {
            bool bOK = false;
            try
            {
                // The fresh state overwrites the shared WanConfiguration value used elsewhere on
                // this page.
                WanConfiguration.InternetState = WanHardwareAbstraction.RetrieveInternetState();
                if (WanConfiguration.InternetState == true)
                {
                    // Once internet is back, all method warnings are removed and their buttons
                    // re-enabled, then the over-the-air warning is shown again if its target is
                    // still missing; while internet is still missing this counts as success and
                    // the warnings stay.
                    if ((ClearErrors() == true) && (CheckForOtaApplicationPresent() == true))
                    {
                        bOK = true;
                    }
                    else
                    {
                        CLog.writeError("ClearErrors returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    bOK = true;
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }
        #endregion

        #region Code to handle carrier change

        /// <summary>
        /// Changes carrier on this page.  For MethodSelect page we need to update the carrier image
        /// and texts depending on carrier.
        /// </summary>
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public bool UpdateControlsForNewCarrier()
        {
            bool bOK = false;
            try
            {
                // The && stops at the first failure, so controls are not customized if the logo
                // cannot be set.
                if ((WanPage.SetImageSource(CarrierImage, WanConfiguration.CarrierContent.LogoImageOnWhite) == true) &&
                    (CustomizeControls() == true))
                {
                    bOK = true;
                }
                else
                {
                    CLog.writeError("Error curred updating carrier on MethodSelection page", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }

            return bOK;
        }
        #endregion

        #region Program logic

        /// <summary>
        /// Called to load the page.  Allows us to load strings from resoruce file and load images from file into controls
        /// </summary>
        /// <returns>true if load was successful, false otherwise</returns>
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        public bool Load()
        {
            bool bOK = false;
            try
            {
                if ((WanPage.SetImageSource(CarrierImage, WanConfiguration.CarrierContent.LogoImageOnWhite) == true) &&
                (LoadStrings() == true))
                {
                    bOK = true;
                }
                else
                {
                    CLog.writeError("Error occurred while creating MethodSelectionPanel", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }


        /// <summary>
        /// User just entered the panel, we need to do certain tasks.  Set next button to the right state and
        /// verify any buttons are set to visible.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        public bool EnteringPanel()
        {
            bool bOK = false;
            try
            {
                ActivationButtonState buttonState;
                if (CanEnableNextButton(true) == true)
                {
                    buttonState = ActivationButtonState.ButtonEnabled;
                }
                else
                {
                    buttonState = ActivationButtonState.ButtonDisabled;
                }
                if (this.ParentWindow.SetButtonState(MainWindowButton.Next, buttonState) == true)
                {
                    // On these modules the "how to activate" label is always shown; elsewhere it
                    // is hidden when method 1 is not visible, keeping its layout space because
                    // Hidden, unlike Collapsed, still reserves it.
                    if ((ParentWindow.IsGobi4KDalradexModule) || ParentWindow.IsGobi5KModule)
                    {
                        ActivateHow.Visibility = Visibility.Visible;
                    }
                    else if (ActivationMethod1RadioButton.Visibility != Visibility.Visible)
                    {
                        ActivateHow.Visibility = Visibility.Hidden;
                    }
                    bOK = true;
                }
                else
                {
                    CLog.writeError("Unable to set next button to: " + buttonState, HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }

        /// <summary>
        /// This question is used for a lot of logic, so we encapulate that logic here.
        /// </summary>
        /// <returns>if we determine to ask the user the activate method, we return true, otherwise false</returns>
        public bool UserNeedsToActivateCard()
        {
            bool bDisplay = true;
            try
            {
                // Only a GSM carrier with an existing account skips activation; for any other
                // carrier, or if reading the button throws, the answer stays true.
                if (WanConfiguration.IsCarrierGsm == true)
                {
                    if (HaveAccountRadioButton.IsChecked.Value == true)
                    {
                        bDisplay = false;
                    }
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bDisplay;
        }

        /// <summary>
        /// If user selects OTA we can skip the instructions panel. We check for that case here.
        /// Just a shortcut method for fellow panels.
        /// </summary>
        public bool SkipActivationInstructions()
        {
            bool bOK = false;
            try
            {
                // Instructions are skipped either when no activation is needed or when
                // over-the-air was chosen.
                if (UserNeedsToActivateCard() == false ||
                    WanConfiguration.SelectedActivationChoice == ActivationChoice.OverTheAir)
                {
                    bOK = true;
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }

        /// <summary>
        /// If we determince that the user selected an acceptable choice for proceeding with activation this function
        /// returns true.  Set includeError to false if no error should be considered.
        /// </summary>
        /// <returns>true if user selection is an enabled state, false otherwise</returns>
        public bool CanEnableNextButton(bool includeError)
        {
            bool bReturn = false;
            try
            {
                if(ParentWindow.IsGobi4KDalradexModule == true)
                {
                    // Method 1 is left out here because SetRadioButtons gives it no text on this
                    // module, so only the account answer or methods 2 and 3 count.
                    bReturn = (HaveAccountRadioButton.IsChecked.Value || 
                              ActivationMethod2RadioButton.IsChecked.Value ||
                              ActivationMethod3RadioButton.IsChecked.Value);
                }
                else
                {

                    // The last clause lets "do not have an account" alone enable Next when the
                    // first method is hidden, because then there may be nothing else to pick; on
                    // the Gobi 4K Dalradex path that clause is absent, so a method must be chosen.
                    bReturn = (HaveAccountRadioButton.IsChecked.Value ||
                              ActivationMethod1RadioButton.IsChecked.Value ||
                              ActivationMethod2RadioButton.IsChecked.Value ||
                              ActivationMethod3RadioButton.IsChecked.Value ||
                               ((ActivationMethod1RadioButton.Visibility != Visibility.Visible) &&
                               DoNotHaveAccountRadioButton.IsChecked.Value));

                     // A displayed page error blocks Next only when includeError is true, and
                     // never on the Gobi 4K Dalradex path, which returns before this check.
                     if ((includeError == true) && (_ErrorDisplayed == true))
                     {
                         bReturn = false;
                     }
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bReturn;
        }
        #endregion

        #region Private methods of Methodselection class
        /// <summary>
        /// When bad error has occurred on this page we will do the following:
        /// 1. disable the radio button that is in error
        /// 2. change the text color to disabled text on the textbox for the radio button
        /// 3 Present the error.
        /// </summary>
        /// <param name="choicePanel">panel holding the choice in error</param>
        /// <param name="radioButton">radio button to disable</param>
        /// <param name="textControl">text of the radio button</param>
        /// <param name="errorMessage">message to present</param>
        /// <returns>true if error was displayed successfully, false otherwise</returns>
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
        private bool DisplayError(Panel choicePanel, System.Windows.Controls.Primitives.ToggleButton radioButton, TextBox textControl, string errorMessage)
        {
            bool bOK = false;
            try
            {
                if ((choicePanel != null) && (radioButton != null))
                {
                    // The button is disabled before the warning is built, so it stays disabled
                    // even if creating or adding the warning fails.
                    radioButton.IsEnabled = false;
                    WanError ErrorDisplay = new WanError(choicePanel, null);
                    if (ErrorDisplay != null)
                    {
                        // With no internet, the warning gets a retry button; RecheckInternetState
                        // is the method that later clears it.
                        if (WanConfiguration.InternetState == false)
                        {
                            ErrorDisplay.ButtonText = StringResAccess.GetString("IDS_TRY_AGAIN");
                        }
                        if (ErrorDisplay.SetErrorMessage(errorMessage, ImageSelection.Warning) == true)
                        {
                            // The warning is added as the last child of the choice panel, which is
                            // what the private ClearErrors removes.
                            choicePanel.Children.Add(ErrorDisplay);

                            textControl.Foreground = DisabledTextBrush;
                            bOK = true;
                        }
                        else
                        {
                            CLog.writeError("Unable to create errorPanel", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        CLog.writeError("Unable to create errorPanel", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    if (choicePanel == null)
                    {
                        CLog.writeError("parent Panel is null", HokusaiLogInfo.MethodName());
                    }
                    if (radioButton == null)
                    {
                        CLog.writeError("parent radioButton is null", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }

        /// <summary>
        /// Clears any warning error messages from display on all Activation Methods.
        /// </summary>
        private bool ClearErrors()
        {
            bool bOK = false;
            try
            {
                // Each panel is cleared independently, so one method can be restored even if
                // another had no warning.
                if ((Method1DockPanel != null) &&
                   (Method1DockPanel.Children != null) &&
                   (Method1DockPanel.Children.Count > 1))
                {
                    // Removes the last child on the assumption that it is the WanError added by
                    // DisplayError; the radio button is the only child declared in XAML, so a
                    // count above one means a warning is present.
                    Method1DockPanel.Children.RemoveAt(Method1DockPanel.Children.Count - 1);
                    ActivationMethod1RadioButtonText.Foreground = EnabledTextBrush;
                    ActivationMethod1RadioButton.IsEnabled = true;
                }

                if ((Method2DockPanel != null) &&
                   (Method2DockPanel.Children != null) &&
                   (Method2DockPanel.Children.Count > 1))
                {
                    Method2DockPanel.Children.RemoveAt(Method2DockPanel.Children.Count - 1);
                    ActivationMethod2RadioButtonText.Foreground = EnabledTextBrush;
                    ActivationMethod2RadioButton.IsEnabled = true;
                }

                if ((Method3DockPanel != null) &&
                   (Method3DockPanel.Children != null) &&
                   (Method3DockPanel.Children.Count > 1))
                {
                    Method3DockPanel.Children.RemoveAt(Method3DockPanel.Children.Count - 1);
                    ActivationMethod3RadioButtonText.Foreground = EnabledTextBrush;
                    ActivationMethod3RadioButton.IsEnabled = true;
                }
                bOK = true;
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }

        /// <summary>
        /// Checks to see if a particular choice allows for choosing over the air or over the internet.
        /// If over the airis chosen, a check is made to see if over the air target exists on the machine.
        /// If it does not, the radio button is disabled and an error message is displayed
        /// </summary>
        /// <returns>true if error when appropriate, false otherwise</returns>
        private bool CheckForOtaApplicationPresent()
        {
            bool bOK = false;
            try
            {
                // These modules skip the check entirely and report success without looking for the
                // target.
                if (ParentWindow.IsGobi4KDalradexModule || ParentWindow.IsGobi5KModule || ParentWindow.IsEM7345)
                {
                    return true;
                }
                else if (WanConfiguration.CarrierContent != null)
                {
                    bool otaTargetExists = WanConfiguration.DoesOverTheAirTargetExist();
                    if (otaTargetExists == false)
                    {
                        string errorMessage = StringResAccess.GetString("IDS_OTA_APP_NOT_FOUND");
                        // Only the first choice that is OverTheAir gets the warning; if none of
                        // the three is, a missing target is not an error.
                        if (WanConfiguration.CarrierContent.ActivationChoice1 == ActivationChoice.OverTheAir)
                        {
                            if (DisplayError(Method1DockPanel, ActivationMethod1RadioButton, ActivationMethod1RadioButtonText, errorMessage) == true)
                            {
                                bOK = true;
                            }
                            else
                            {
                                CLog.writeError("DisplayError returned error for Choice1", HokusaiLogInfo.MethodName());
                            }
                        }
                        else if (WanConfiguration.CarrierContent.ActivationChoice2 == ActivationChoice.OverTheAir)
                        {
                            if (DisplayError(Method2DockPanel, ActivationMethod2RadioButton, ActivationMethod2RadioButtonText, errorMessage) == true)
                            {
                                bOK = true;
                            }
                            else
                            {
                                CLog.writeError("DisplayError returned error for Choice2", HokusaiLogInfo.MethodName());
                            }
                        }
                        else if (WanConfiguration.CarrierContent.ActivationChoice3 == ActivationChoice.OverTheAir)
                        {
                            if (DisplayError(Method3DockPanel, ActivationMethod3RadioButton, ActivationMethod3RadioButtonText, errorMessage) == true)
                            {
                                bOK = true;
                            }
                            else
                            {
                                CLog.writeError("DisplayError returned error for Choice3", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            bOK = true;
                        }
                    }
                    else // otaTargetExists is true
                    {
                        bOK = true;
                    }
                }
                else
                {
                    CLog.writeError("CarrierContent is null", HokusaiLogInfo.MethodName()); 
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }

        /// <summary>
        /// Checks to see if a particular choice allows for choosing over the internet. 
        /// If internet is selected, a check is made for Internet presence on the PC.
        /// If not found, radio button is disabled and error is displayed.
        /// </summary>
        /// <returns>true if error when appropriate, false otherwise</returns>
        private bool CheckForInternet()
        {
            bool bOK = false;
            try
            {
                if (WanConfiguration.CarrierContent != null)
                {
                    // The internet state is refreshed and stored here, so DisplayError below sees
                    // the current value when choosing the button text.
                    WanConfiguration.InternetState = WanHardwareAbstraction.RetrieveInternetState();
                    if (WanConfiguration.InternetState == false)
                    {
                        string errorMessage = StringResAccess.GetString("IDS_INTERNET_NOT_FOUND");
                        // Only the first choice that is ByInternet gets the warning; if none is,
                        // having no internet is not an error.
                        if (WanConfiguration.CarrierContent.ActivationChoice1 == ActivationChoice.ByInternet)
                        {
                            if (DisplayError(Method1DockPanel, ActivationMethod1RadioButton, ActivationMethod1RadioButtonText, errorMessage) == true)
                            {
                                bOK = true;
                            }
                            else
                            {
                                CLog.writeError("DisplayError returned error for Choice1", HokusaiLogInfo.MethodName());
                            }
                        }
                        else if (WanConfiguration.CarrierContent.ActivationChoice2 == ActivationChoice.ByInternet)
                        {
                            if (DisplayError(Method2DockPanel, ActivationMethod2RadioButton, ActivationMethod2RadioButtonText, errorMessage) == true)
                            {
                                bOK = true;
                            }
                            else
                            {
                                CLog.writeError("DisplayError returned error for Choice2", HokusaiLogInfo.MethodName());
                            }
                        }
                        else if (WanConfiguration.CarrierContent.ActivationChoice3 == ActivationChoice.ByInternet)
                        {
                            if (DisplayError(Method3DockPanel, ActivationMethod3RadioButton, ActivationMethod3RadioButtonText, errorMessage) == true)
                            {
                                bOK = true;
                            }
                            else
                            {
                                CLog.writeError("DisplayError returned error for Choice3", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            bOK = true;
                        }
                    }
                    else // InternetState is OK
                    {
                        bOK = true;
                    }
                }
                else
                {
                    CLog.writeError("CarrierContent is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }

        /// <summary>
        /// Takes text from resource file with variable substitutions and sets it to the radio buttons
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool SetRadioButtons()
        {
            bool bOK = false;
            try
            {
                
               if (ParentWindow.IsGobi4KDalradexModule)
               {
                   // On this module the first method gets null text, which CanEnableNextButton and
                   // EnteringPanel rely on when they ignore or test method 1.
                   if ((WanPage.SetToggleButton(ActivationMethod3RadioButton, ActivationMethod3RadioButtonText, WanConfiguration.CarrierContent.ActivationChoice3Text, false) == true) &&
                      (WanPage.SetToggleButton(ActivationMethod2RadioButton, ActivationMethod2RadioButtonText, WanConfiguration.CarrierContent.ActivationChoice2Text, false) == true) &&
                      (WanPage.SetToggleButton(ActivationMethod1RadioButton, ActivationMethod1RadioButtonText, null, false) == true))
                   {
                        // Choice 3 is forced to ByInternet after its text is set, so
                        // HandleActivationMethodButtons and CheckForInternet treat the third
                        // button as the internet method on this module regardless of the carrier
                        // content.
                        WanConfiguration.CarrierContent.ActivationChoice3 = ActivationChoice.ByInternet;
                        bOK = true;
                    }
                    else
                    {
                        CLog.writeError("Error occurred while setting sepcial Dalradex Module of Gobi 4K Radio buttons", HokusaiLogInfo.MethodName());
                    }
               }
               else if (ParentWindow.IsGobi5KModule)
               {
                    // Only these carrier IDs set any buttons on this module; any other carrier
                    // leaves bOK false and CustomizeControls logs an error.
                    if (
                        (WanConfiguration.CarrierId == DetectWanInterface.WanCarrierId.ActivateATT) ||
                        (WanConfiguration.CarrierId == DetectWanInterface.WanCarrierId.ActivateSprint))
                    {
                        if ((WanPage.SetToggleButton(ActivationMethod1RadioButton, ActivationMethod1RadioButtonText, null, false) == true) &&
                           (WanPage.SetToggleButton(ActivationMethod2RadioButton, ActivationMethod2RadioButtonText, WanConfiguration.CarrierContent.ActivationChoice2Text, false) == true) &&
                           (WanPage.SetToggleButton(ActivationMethod3RadioButton, ActivationMethod3RadioButtonText, null, false) == true))
                        {
                            bOK = true;
                        }
                        else
                        {
                            CLog.writeError("Error occurred while setting Radio buttons", HokusaiLogInfo.MethodName());
                        }
                    }
                    else if (WanConfiguration.CarrierId == DetectWanInterface.WanCarrierId.EvdoUnlocked)
                    {
                        if ((WanPage.SetToggleButton(ActivationMethod1RadioButton, ActivationMethod1RadioButtonText, WanConfiguration.CarrierContent.ActivationChoice1Text, false) == true) &&
                                                  (WanPage.SetToggleButton(ActivationMethod2RadioButton, ActivationMethod2RadioButtonText, WanConfiguration.CarrierContent.ActivationChoice2Text, false) == true) &&
                                                  (WanPage.SetToggleButton(ActivationMethod3RadioButton, ActivationMethod3RadioButtonText, null, false) == true))
                        {
                            bOK = true;
                        }
                        else
                        {
                            CLog.writeError("Error occurred while setting Radio buttons", HokusaiLogInfo.MethodName());
                        }
                    }
               }
               else if (ParentWindow.IsEM7345)
               {
                    // As with the Gobi 5K branch, carriers other than these two leave bOK false.
                    if (
                        (WanConfiguration.CarrierId == DetectWanInterface.WanCarrierId.ActivateATT))
                    {
                        if ((WanPage.SetToggleButton(ActivationMethod1RadioButton, ActivationMethod1RadioButtonText, null, false) == true) &&
                           (WanPage.SetToggleButton(ActivationMethod2RadioButton, ActivationMethod2RadioButtonText, WanConfiguration.CarrierContent.ActivationChoice2Text, false) == true) &&
                           (WanPage.SetToggleButton(ActivationMethod3RadioButton, ActivationMethod3RadioButtonText, null, false) == true))
                        {
                            bOK = true;
                        }
                        else
                        {
                            CLog.writeError("Error occurred while setting Radio buttons", HokusaiLogInfo.MethodName());
                        }
                    }
                    else if (WanConfiguration.CarrierId == DetectWanInterface.WanCarrierId.EvdoUnlocked)
                    {
                        if ((WanPage.SetToggleButton(ActivationMethod1RadioButton, ActivationMethod1RadioButtonText, WanConfiguration.CarrierContent.ActivationChoice1Text, false) == true) &&
                                                  (WanPage.SetToggleButton(ActivationMethod2RadioButton, ActivationMethod2RadioButtonText, WanConfiguration.CarrierContent.ActivationChoice2Text, false) == true) &&
                                                  (WanPage.SetToggleButton(ActivationMethod3RadioButton, ActivationMethod3RadioButtonText, null, false) == true))
                        {
                            bOK = true;
                        }
                        else
                        {
                            CLog.writeError("Error occurred while setting Radio buttons", HokusaiLogInfo.MethodName());
                        }
                    }
               }
               else
               {
                   if ((WanPage.SetToggleButton(ActivationMethod1RadioButton, ActivationMethod1RadioButtonText, WanConfiguration.CarrierContent.ActivationChoice1Text, false) == true) &&
                       (WanPage.SetToggleButton(ActivationMethod2RadioButton, ActivationMethod2RadioButtonText, WanConfiguration.CarrierContent.ActivationChoice2Text, false) == true) &&
                       (WanPage.SetToggleButton(ActivationMethod3RadioButton, ActivationMethod3RadioButtonText, null, false) == true))
                   {
                       bOK = true;
                   }
                   else
                   {
                       CLog.writeError("Error occurred while setting Radio buttons", HokusaiLogInfo.MethodName());
                   }
               }
               
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }

        /// <summary>
        /// Configure text boxes for current carrier
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool SetTextBoxes()
        {
            bool bOK = false;
            try
            {
                if ((WanPage.SetCarrierDependantControlText(HaveAccountQuestionText, "IDS_HAVE_ACCOUNT_QUESTION", WanConfiguration.CarrierContent.CarrierName) == true) &&
                    (WanPage.SetCarrierDependantControlText(HaveAccountRadioButtonText, "IDS_HAVE_ACCOUNT", WanConfiguration.CarrierContent.CarrierName) == true) &&
                    (WanPage.SetCarrierDependantControlText(DoNotHaveAccountRadioButtonText, "IDS_DO_NOT_HAVE_ACCOUNT", WanConfiguration.CarrierContent.CarrierName) == true))
                {
                    bOK = true;
                }
                else
                {
                    CLog.writeError("Error occurred while setting Text Boxes", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }

        /// <summary>
        /// Called when we need to update the controls on this page
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool CustomizeControls()
        {
            bool bOk = false;
            try
            {
                // With no carrier detected the controls are left as they are and the call still
                // counts as success.
                if (WanConfiguration.CarrierId != DetectWanInterface.WanCarrierId.None)
                {
                    if (WanConfiguration.IsCarrierGsm == true)
                    {
                        HaveAccountInfo.Text = StringResAccess.GetString("IDS_HAVE_ACCOUNT_INFO_GSM");
                    }
                    else
                    {
                        HaveAccountInfo.Text = StringResAccess.GetString("IDS_HAVE_ACCOUNT_INFO_CDMA");
                    }

                    // Order matters: the texts must be set before ClearErrors restores button
                    // colors, stale warnings must be removed before CheckForInternet and
                    // CheckForOtaApplicationPresent add new ones, and every selection is reset
                    // last. The && chain stops at the first step that fails, so later steps are
                    // skipped.
                    if ((SetRadioButtons() == true) &&
                       (SetTextBoxes() == true) &&
                       (ClearErrors() == true) &&
                       (CheckForInternet() == true) &&
                       (CheckForOtaApplicationPresent() == true) &&
                       (UncheckAllRadioButtons() == true)
                        )
                    {
                        bOk = true;
                    }
                    else
                    {
                        CLog.writeError("Error occurred while configuring controls", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    bOk = true;
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOk;
        }

        /// <summary>
        /// Unchecks all radio buttons after carrier change
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool UncheckAllRadioButtons()
        {
            bool bOK = false;
            try
            {
                // Clears every selection and collapses the dependent panels so a new carrier
                // starts with nothing chosen and Next disabled.
                HaveAccountRadioButton.IsChecked = false;
                DoNotHaveAccountRadioButton.IsChecked = false;
                ActivationMethod1RadioButton.IsChecked = false;
                ActivationMethod2RadioButton.IsChecked = false;
                ActivationMethod3RadioButton.IsChecked = false;
                HaveAccountInfo.Visibility = Visibility.Collapsed;
                ActivationChoicesStackPanel.Visibility = Visibility.Collapsed;
                bOK = true;

            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }



        /// <summary>
        /// Gets strings from resource and loads them on the page.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool LoadStrings()
        {
            bool bOK = false;
            try
            {
                ActivateHeader.Content = StringResAccess.GetString("IDS_ACTIVATE_METHOD_HEADER");
                ActivateHow.Content = StringResAccess.GetString("IDS_ACTIVATE_HOW");
                bOK = true;

            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }


        /// <summary>
        /// Called when our radiobutton used for knowing it user has activated account before is clicked.
        /// Assumes true was in the is clicked object.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool HandleHaveAccountRadioButton()
        {
            bool bOK = false;
            try
            {
                if (HaveAccountRadioButton.IsChecked.Value == true)
                {
                    HaveAccountInfo.Visibility = Visibility.Visible;
                    ActivationChoicesStackPanel.Visibility = Visibility.Collapsed;
                    // For a non-GSM carrier an existing account still goes through activation, so
                    // the choice is set to ByPhone.
                    if (WanConfiguration.IsCarrierGsm == false)
                    {
                        WanConfiguration.SelectedActivationChoice = ActivationChoice.ByPhone;
                    }
                }
                bOK = true;
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }


        /// <summary>
        /// Called when our radiobutton used for knowing it user has not activated account before is clicked.
        /// Assumes true was in the is clicked object.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool HandleDoNotHaveAccountRadioButton()
        {
            bool bOK = false;
            try
            {
                if (DoNotHaveAccountRadioButton.IsChecked.Value == true)
                {
                    // Earlier method choices are cleared so that Next depends on a new pick,
                    // though SelectedActivationChoice keeps its last value.
                    ActivationMethod1RadioButton.IsChecked = false;
                    ActivationMethod2RadioButton.IsChecked = false;
                    ActivationMethod3RadioButton.IsChecked = false;
                    HaveAccountInfo.Visibility = Visibility.Collapsed;
                    ActivationChoicesStackPanel.Visibility = Visibility.Visible;
                }
                bOK = true;
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }


        /// <summary>
        /// Called when any Activation Method button is clicked. Makes sure only one button is marked at a time.
        /// </summary>
        /// <param name="button">clicked radio button</param>
        /// <returns>true if button processed successfully, false otherwise</returns>
        private bool HandleActivationMethodButtons(RadioButton button)
        {
            bool bReturn = false;
            try
            {
                // Radio buttons in different DockPanels do not group with each other, so the other
                // two are unchecked here and the selected carrier choice is stored.
                if (button == ActivationMethod1RadioButton)
                {
                    if (button.IsChecked.Value == true)
                    {
                        ActivationMethod2RadioButton.IsChecked = false;
                        ActivationMethod3RadioButton.IsChecked = false;
                        WanConfiguration.SelectedActivationChoice = WanConfiguration.CarrierContent.ActivationChoice1;
                    }
                }
                else if (button == ActivationMethod2RadioButton)
                {
                    if (button.IsChecked.Value == true)
                    {
                        ActivationMethod1RadioButton.IsChecked = false;
                        ActivationMethod3RadioButton.IsChecked = false;
                        WanConfiguration.SelectedActivationChoice = WanConfiguration.CarrierContent.ActivationChoice2;
                    }
                }
                else if (button == ActivationMethod3RadioButton)
                {
                    if (button.IsChecked.Value == true)
                    {
                        ActivationMethod1RadioButton.IsChecked = false;
                        ActivationMethod2RadioButton.IsChecked = false;
                        WanConfiguration.SelectedActivationChoice = WanConfiguration.CarrierContent.ActivationChoice3;
                    }
                }
                bReturn = true;
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bReturn;
        }


        /// <summary>
        /// Evaluates next button state and adjust button state accordingly.
        /// </summary>
        /// <returns>true if function was successful, false otherwise</returns>
        private bool HandleNextButton()
        {
            bool bOK = false;
            try
            {
                if (CanEnableNextButton(true) == true)
                {
                    if (this.ParentWindow.SetButtonState(MainWindowButton.Next, ActivationButtonState.ButtonEnabled) == false)
                    {
                        CLog.writeError("Error enabling next button", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    if (this.ParentWindow.SetButtonState(MainWindowButton.Next, ActivationButtonState.ButtonDisabled) == false)
                    {
                        CLog.writeError("Error disabling next button", HokusaiLogInfo.MethodName());
                    }
                }
                bOK = true;
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return bOK;
        }
        #endregion

        #region UI Event Handlers
        /// <summary>
        /// Event handler for all radio buttons on this page.
        /// Dispatches to the handler of the clicked button and updates the next button.
        /// </summary>
        /// <param name="sender">clicked radio button</param>
        /// <param name="e">event arguments</param>
        private void RadioButtonClicked(object sender, RoutedEventArgs e)
        {
            try
            {
                if (sender != null)
                {
                    // The direct cast throws if a non-RadioButton is wired to this handler; the
                    // catch below logs it.
                    RadioButton PressedButton = (RadioButton)sender;

                    if (PressedButton == HaveAccountRadioButton)
                    {
                        if (HandleHaveAccountRadioButton() == false)
                        {
                            CLog.writeError("HandleHaveAccountRadioButton returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                    else if (PressedButton == DoNotHaveAccountRadioButton)
                    {
                        if (HandleDoNotHaveAccountRadioButton() == false)
                        {
                            CLog.writeError("HandleDoNotHaveAccountRadioButton returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        // Any button other than the two account buttons is treated as an
                        // activation method.
                        if (HandleActivationMethodButtons(PressedButton) == false)
                        {
                            CLog.writeError("ProcessAcctivationMethodButtons returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                    // Next is re-evaluated after every click, whichever handler ran.
                    if (HandleNextButton() == false)
                    {
                        CLog.writeError("HandleNextButton returned error", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("sender is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception except)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), except);
            }
            return;
        }
        #endregion
    }
}

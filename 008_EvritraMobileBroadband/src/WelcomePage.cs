using System;
using System.Collections;
using System.Data;
using System.Globalization;
using System.Security.Permissions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using Evritra.MobileBroadband.Logging;
using Evritra.MobileBroadband.Strings;
using Evritra.TVT.Core.Logging;
using Microsoft.Win32;
using DetectWanInterface;

namespace Evritra.MobileBroadband
{
    public sealed partial class WelcomePage : WanPage
    {
        private WanComboBox CountrySelector;
        private WanComboBox ProviderSelector;
        private ArrayList SupportedRegions;
        private WanHyperlinkHandler HyperlinkHandler;
        private bool m_bShowDalradexCarrier = true;
        private bool m_bShowSprintCarrier = true;
        #region PUBLIC METHODS

        #region  - Constructor -
        /// <summary>
        /// Constructor for class. Calls InitializeComponent and passes reference to parent window
        /// to the parent member.
        /// </summary>
        /// <parameters>
        /// Window1 parent - Reference to the parent window.
        /// </parameters>
        public WelcomePage(Window1 parent)
        {
            try
            {
                InitializeComponent();

                // Set parent member
                if (parent != null)
                    ParentWindow = parent;
                else
                    CLog.writeError("parent is null", HokusaiLogInfo.MethodName());

                // Create list to hold region names
                SupportedRegions = new ArrayList();

                // Create object to handle requests for navigation to outside webpages
                HyperlinkHandler = new WanHyperlinkHandler();

                if (HyperlinkHandler == null)
                    CLog.writeError("HyperlinkHandler is null", HokusaiLogInfo.MethodName());

                if (SupportedRegions == null)
                    CLog.writeError("SupportedRegions is null", HokusaiLogInfo.MethodName());

                // The mask flags are read here, before Load builds the selectors, because
                // CountrySelector_SelectionChanged reads them while filling the provider list.
                ShowDalradexAndSprintCarrierDependRegedit();

                // Disable other window elements for URL Anchors
                EvritraWelcomeText.Focusable = false;
                CarrierImage.Focusable = false;
                CarrierWelcomeContent.Focusable = false;
                SelectedCarrierLabel.Focusable = false;
                AnotherCarrierLink.Focusable = false;
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
                throw;
            }
        }
        #endregion

        #region  - EnableSelectorControls() -
        /// <summary>
        /// The selectors are created in Load, so each control is null-checked. Calling this method
        /// before Load changes only the labels that exist.
        /// </summary>
        public bool EnableSelectorControls(bool regionSelectorState, bool carrierSelectorState)
        {
            bool returnValue = false;

            try
            {
                if (CountryLabel != null)
                    CountryLabel.IsEnabled = regionSelectorState;

                if (CountrySelector != null)
                    CountrySelector.IsEnabled = regionSelectorState;

                if (ProviderLabel != null)
                    ProviderLabel.IsEnabled = carrierSelectorState;

                if (ProviderSelector != null)
                    ProviderSelector.IsEnabled = carrierSelectorState;

                returnValue = true;
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return returnValue;
        }
        #endregion

        #region  - UpdateControlsForNewCarrier() -
        /// <summary>
        /// Updates the controls on this panel based on the users new carrier selection.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public bool UpdateControlsForNewCarrier()
        {
            bool returnValue = false;

            try
            {
                // Set content of the rich text boxes.
                if (SetRichTextBoxText(CarrierWelcomeContent, WanConfiguration.CarrierContent.WelcomeText1)
                    && SetImageSource(CarrierImage, WanConfiguration.CarrierContent.LogoImageOnWhite))
                    returnValue = true;
                else
                    CLog.writeError("WelcomePage: Error setting CarrierWelcomeContent", HokusaiLogInfo.MethodName());

                returnValue = true;
            }
            catch (Exception ex)
            {
                CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return returnValue;
        }
        #endregion

        #region  - ClearErrors() -
        /// <summary>
        /// Clears error messages.
        /// </summary>
        /// <param name="allErrors">If true, a the message "Your device does not support Evritra Welcome and Carrier messages"
        /// will be cleared along with the general "An unknown error has occurred" message.  Otherwise, just the general message
        /// is cleared.</param>
        /// <returns>True if successful. False otherwise.</returns>
        public bool ClearErrors(bool allErrors)
        {
            bool returnValue = false;

            try
            {
                if (RemoveError(ContentArea, allErrors))
                    returnValue = true;
                else
                    CLog.writeError("Error clearing error messages on Welcome Page", HokusaiLogInfo.MethodName());
            }
            catch (Exception ex)
            {
                CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return returnValue;
        }
        #endregion

        #region  - DisplayError() -
        /// <summary>
        /// Displays the error message "Your device does not support Evritra Welcome and Carrier messages".
        /// </summary>
        /// <returns>True if successful, false otherwise</returns>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public bool DisplayError()
        {
            bool returnValue = false;

            try
            {
                if (DisplayError(ContentArea, null))
                    returnValue = true;
                else
                    CLog.writeError("Error displaying error message on Welcome Page", HokusaiLogInfo.MethodName());
            }
            catch (Exception ex)
            {
                CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return returnValue;
        }
        #endregion  - DisplayError() -

        #region  - ExitingPage() -
        /// <summary>
        /// Called when user is exiting this panel.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        public bool ExitingPanel()
        {
            bool returnValue = false;

            try
            {
                // Save the selected carrier.
                if (SaveCurrentCarrier())
                    returnValue = true;
                else
                    CLog.writeError("WelcomePage: Error occurred while saving selected carrier", HokusaiLogInfo.MethodName());
            }
            catch (Exception ex)
            {
                CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return returnValue;
        } // ExitingPanel
        #endregion

        #region  - Load() -
        /// <summary>
        /// Loads the page (initial load, or reload after cache clear).
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        public bool Load()
        {
            bool returnValue = false;

            try
            {
                // Set the content of components that don't change
                if (SetImageSource(CarrierImage, WanConfiguration.CarrierContent.LogoImageOnWhite)
                    && LoadStrings()
                    && AddCustomControls())
                    returnValue = true;
                else
                    CLog.writeError("WelcomePage: Error occurred while loading", HokusaiLogInfo.MethodName());
            }
            catch (Exception ex)
            {
                CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            } // catch

            return returnValue;
        } // Load
        #endregion
        #endregion

        #region PRIVATE METHODS
        private bool ShowDalradexAndSprintCarrierDependRegedit()
        {
            string strRegeditPath = String.Empty;
            object regObjectDalradex = null;
            object regObjectSprint = null;
            int regBConvert_Dalradex = 0;
            int regBConvert_Sprint = 0;
            try
            {
                // On 64-bit Windows, this 32-bit process reads its settings from the Wow6432Node
                // branch of HKLM.
                if (WanConfiguration.Is32BitSystem)
                {
                    strRegeditPath = "SOFTWARE\\Evritra\\MobileBroadbandConnect";
                }
                else
                {
                    strRegeditPath = "SOFTWARE\\Wow6432Node\\Evritra\\MobileBroadbandConnect";
                }

                RegistryKey rkTemp1 = Registry.LocalMachine;
                RegistryKey rkTemp2 = rkTemp1.OpenSubKey(strRegeditPath);
                if (rkTemp2 != null)
                {
                    // A missing value returns the empty-string default rather than null.
                    // Convert.ToInt32 then throws, the catch logs the error, and both flags keep
                    // their default of true.
                    regObjectDalradex = rkTemp2.GetValue("MASKDALRADEX", "");
                    regObjectSprint = rkTemp2.GetValue("MASKSPRINT", "");
                }
                else
                {
                    return false;
                }
                if (regObjectDalradex != null)
                {
                    // If this conversion throws, the second mask value is never read, so its flag
                    // also stays true.
                    regBConvert_Dalradex = Convert.ToInt32(regObjectDalradex, CultureInfo.InvariantCulture);
                    // Only the exact value 1 hides the carrier. Any other number leaves it shown.
                    if (regBConvert_Dalradex == 1)
                    {
                        m_bShowDalradexCarrier = false;
                    }
                }
                else
                {
                    CLog.writeInformation("Can't get MASKDALRADEX value at the LMBA regedit path", HokusaiLogInfo.MethodName());
                }

                if (regObjectSprint != null)
                {
                    regBConvert_Sprint = Convert.ToInt32(regObjectSprint, CultureInfo.InvariantCulture);
                    if (regBConvert_Sprint == 1)
                    {
                        m_bShowSprintCarrier = false;
                    }
                }
                else
                {
                    CLog.writeInformation("Can't get MASKSPRINT value at the LMBA regedit path", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            } // catch

            return true;
        }
        /// <summary>
        /// Save the selected carrier to the registry.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool SaveCurrentCarrier()
        {
            bool returnValue = false;

            try
            {
                // Has a real carrier been selected for the user's region?
                if (WanConfiguration.CarrierId != WanCarrierId.DefaultCarrierId &&
                    WanConfiguration.CarrierId != WanCarrierId.UndeterminedCarrierId &&
                    WanGlobalization.GetUsersRegion() == CountrySelector.SelectedItemTag)
                {
                    // Valid carrier selected, store it in registry.
                    if (WanRegistryAccess.SetCurrentUserValue(CurrentUserRegistryValue.CarrierId, WanConfiguration.CarrierId))
                        returnValue = true;
                    else
                        CLog.writeError("Error occurred while writing carrier ID to registry", HokusaiLogInfo.MethodName());
                }
                else
                {
                    // Having nothing to save is not an error, so leaving the page is not blocked.
                    returnValue = true;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return returnValue;
        }
        /// <summary>
        /// Populates the list of supported locales and regions.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool PopulateRegionList()
        {
            bool returnValue = false;

            try
            {
                if (SupportedRegions != null)
                {
                    // The list is cleared first, so that a reload does not add duplicate regions.
                    SupportedRegions.Clear();

                    // Note - These could also be obtained by enumerating all 
                    //  SpecificCultures and obtaining the country name from the culture info for each.

                    // This list should be comprised only of countries that are supported

                    SupportedRegions.Add("US");     // United States
                    SupportedRegions.Add("AR");     // Argentina
                    SupportedRegions.Add("AU");     // Australia
                    SupportedRegions.Add("AT");     // Austria
                    SupportedRegions.Add("BE");     // Belgium
                    SupportedRegions.Add("BO");     // Bolivia
                    SupportedRegions.Add("BR");     // Brazil
                    SupportedRegions.Add("BG");     // Bulgaria
                    SupportedRegions.Add("CA");     // Canada
                    SupportedRegions.Add("CL");     // Chile
                    SupportedRegions.Add("CN");     // China
                    SupportedRegions.Add("CO");     // Colombia
                    SupportedRegions.Add("HR");     // Croatia
                    SupportedRegions.Add("CZ");     // Czech
                    SupportedRegions.Add("DK");     // Denmark
                    SupportedRegions.Add("EC");     // Ecuador
                    SupportedRegions.Add("EE");     // Estonia
                    SupportedRegions.Add("FI");     // Finland
                    SupportedRegions.Add("FR");     // France
                    SupportedRegions.Add("DE");     // Germany
                    SupportedRegions.Add("GR");     // Greece
                    SupportedRegions.Add("HK");     // Hong Kong
                    SupportedRegions.Add("HU");     // Hungary
                    SupportedRegions.Add("IN");     // India
                    SupportedRegions.Add("ID");     // Indonesia
                    SupportedRegions.Add("IE");     // Ireland
                    SupportedRegions.Add("IL");     // Israel
                    SupportedRegions.Add("IT");     // Italy
                    SupportedRegions.Add("JP");     // Japan
                    SupportedRegions.Add("KR");     // Korea
                    SupportedRegions.Add("LV");     // Latvia
                    SupportedRegions.Add("LT");     // Lithuania
                    SupportedRegions.Add("MY");     // Malaysia
                    SupportedRegions.Add("MX");     // Mexico
                    SupportedRegions.Add("NL");     // Netherlands
                    SupportedRegions.Add("NZ");     // New Zealand
                    SupportedRegions.Add("NO");     // Norway
                    SupportedRegions.Add("PY");     // Paraguay
                    SupportedRegions.Add("PE");     // Peru
                    SupportedRegions.Add("PH");     // Philippines
                    SupportedRegions.Add("PL");     // Poland
                    SupportedRegions.Add("PT");     // Portugal
                    SupportedRegions.Add("RO");     // Romania
                    SupportedRegions.Add("RU");     // Russia
                    SupportedRegions.Add("SA");     // Saudi Arabia
                    SupportedRegions.Add("SG");     // Singapore
                    SupportedRegions.Add("SK");     // Slovakia
                    SupportedRegions.Add("SI");     // Slovenia
                    SupportedRegions.Add("ZA");     // South Africa
                    SupportedRegions.Add("ES");     // Spain
                    SupportedRegions.Add("SE");     // Sweden
                    SupportedRegions.Add("CH");     // Switzerland
                    SupportedRegions.Add("TR");     // Turkey
                    SupportedRegions.Add("AE");     // UAE
                    SupportedRegions.Add("GB");     // United Kingdom
                    SupportedRegions.Add("UY");     // Uruguay
                    SupportedRegions.Add("VE");     // Venezuela
                    SupportedRegions.Add("VN");     // Vietnam

                    returnValue = true;
                }
                else
                {
                    CLog.writeError("SupportedRegions is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
                throw;
            }

            return returnValue;
        }
        #region - LoadStrings() -
        /// <summary>
        /// Loads the page.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        [EnvironmentPermission(SecurityAction.LinkDemand, Unrestricted = true)]
        private bool LoadStrings()
        {
            bool returnValue = false;

            try
            {
                // Load re-evaluated welcome text.
                if (!SetRichTextBoxText(EvritraWelcomeText, StringResAccess.GetString("IDS_EVRITRA_WELCOME")))
                {
                    CLog.writeError("Error setting EvritraWelcomeText content", HokusaiLogInfo.MethodName());
                }

                // Is carrier content supported in browser on this hardware?  
                if (((int)WanConfiguration.HardwareId > 100) && WanConfiguration.HardwareSwitchState)
                {
                    // Load Carrier Content into the richtextbox
                    if (!SetRichTextBoxText(CarrierWelcomeContent, WanConfiguration.CarrierContent.WelcomeText1))
                    {
                        CLog.writeError("Error setting CarrierWelcomeContent content", HokusaiLogInfo.MethodName());
                    }
                }
                else // Carrier content is not supported in browser, alert the user
                {
                    // Hide rich text box so that the error message does not get moved to the right of the 
                    //  carrier image (RTB and image take up the same amount of space).
                    CarrierWelcomeContent.Visibility = Visibility.Collapsed;

                    if (!DisplayError(ContentArea, null))
                    {
                        CLog.writeError("Error displaying the error control", HokusaiLogInfo.MethodName());
                    }
                }

                CountryLabel.Content = ParentWindow.GetAccessText(StringResAccess.GetString("IDS_COUNTRY"));
                ProviderLabel.Content = ParentWindow.GetAccessText(StringResAccess.GetString("IDS_PROVIDER"));

                returnValue = true;
            } // try
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            } // catch
            return returnValue;
        } // LoadStrings
        # endregion

        #region  - AddCountrySelectorComboBox() -
        /// <summary>
        /// Creates and adds the country selector combo box.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool AddCountrySelectorComboBox()
        {
            bool returnValue = false;

            try
            {
                if (CountrySelecterBorder != null)
                {
                    // Create and init ComboBox
                    CountrySelector = new WanComboBox();

                    if (CountrySelector != null)
                    {
                        CountrySelecterBorder.Child = CountrySelector;

                        // Set up the event handler for the selection change
                        CountrySelector.SelectionChanged += CountrySelector_SelectionChanged;

                        // Obtain the list of supported locales/regions
                        if (PopulateRegionList())
                        {
                            // Check for a valid array
                            if (HokusaiLogInfo.IsArrayValid(SupportedRegions))
                            {
                                // Clear old list items
                                if (CountrySelector.ClearItems())
                                {
                                    foreach (string region in SupportedRegions)
                                    {
                                        if (!string.IsNullOrEmpty(region))
                                        {
                                            // Obtain localized country name
                                            // This region will be used only for name lookup purpose. Use default
                                            // culture, not the knone specific culture.
                                            var ri = new RegionInfo(region);

                                            if (!CountrySelector.AddItem(ri.DisplayName, region))
                                            {
                                                CLog.writeError("Error adding " + ri.DisplayName + "to CountrySelector", HokusaiLogInfo.MethodName());
                                            }
                                        }
                                    } // foreach

                                    // Reflect currently selected region on this combobox
                                    if (!SetDisplayedRegion())
                                    {
                                        CLog.writeError("WelcomePanelSetDisplayedRegion() returned error", HokusaiLogInfo.MethodName());
                                    }

                                    // Disable control for non IO 1.5 platform
                                    if (((int)WanConfiguration.HardwareId <= 100) ||
                                        !WanConfiguration.HardwareSwitchState)
                                    {
                                        CountryLabel.IsEnabled = false;
                                        CountrySelector.IsEnabled = false;
                                    }
                                }
                                else
                                {
                                    CLog.writeError("CountrySelector.ClearItems() returned error", HokusaiLogInfo.MethodName());
                                }
                            } // IsArrayValid
                        }
                        else
                        {
                            CLog.writeError("WelcomePanelPopulateRegionList() returned error", HokusaiLogInfo.MethodName());
                        }

                        returnValue = true;
                    }
                    else
                    {
                        CLog.writeError("CountrySelector is null", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("CountrySelecterBorder is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return returnValue;
        }
        #endregion

        #region  - SetDisplayedRegion() -
        /// <summary>
        /// Sets the CountrySelector ComboBox based on the currently selected (active) WWAN region.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool SetDisplayedRegion()
        {
            bool returnValue = false;

            try
            {
                string currentRegion = WanGlobalization.GetUsersRegion();

                if (!string.IsNullOrEmpty(currentRegion))
                {
                    int areaIndex = CountrySelector.GetIndexFromTag(currentRegion);
                    CountrySelector.SelectedIndex = areaIndex;

                    returnValue = true;
                }
                else
                {
                    CLog.writeError("currentRegion is null or empty", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return returnValue;
        }
        #endregion  - SetDisplayedRegion() -

        #region  - AddProviderSelectorComboBox() -
        /// <summary>
        /// Creates and adds the provider selector combo box.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool AddProviderSelectorComboBox()
        {
            bool returnValue = false;

            try
            {
                if (ProviderSelecterBorder != null)
                {
                    // Create combobox
                    ProviderSelector = new WanComboBox();

                    if (ProviderSelector != null)
                    {
                        ProviderSelecterBorder.Child = ProviderSelector;

                        // Set up the event handler for the selection change
                        ProviderSelector.SelectionChanged += ProviderSelector_SelectionChanged;

                        // Disable control for non IO 1.5 platform
                        if (((int)WanConfiguration.HardwareId <= 100) ||
                            !WanConfiguration.HardwareSwitchState)
                        {
                            ProviderLabel.IsEnabled = false;
                            ProviderSelector.IsEnabled = false;
                        }

                        returnValue = true;
                    }
                    else
                    {
                        CLog.writeError("ProviderSelector is null", HokusaiLogInfo.MethodName());
                    }
                } // ProviderSelecterBorder != null
                else
                {
                    CLog.writeError("ProviderSelecterBorder is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return returnValue;
        }
        #endregion  - AddProviderSelectorComboBox() -

        #region  - AddCustomControls() -
        /// <summary>
        /// Creates and adds any custom controls.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool AddCustomControls()
        {
            bool returnValue = false;

            try
            {
                // Add event handler for Navigate event of hyperlink - no external navigation will occur.
                CarrierWelcomeContent.AddHandler(Hyperlink.RequestNavigateEvent, HyperlinkHandler.WebpageLauncher);
                // IsDocumentEnabled must be true for hyperlinks inside the read-only rich text box
                // to respond. Their RequestNavigate events go to the handler added above.
                CarrierWelcomeContent.IsDocumentEnabled = true;

                // Add comboxes
                if (AddProviderSelectorComboBox() && AddCountrySelectorComboBox())
                {
                    // Did we find a carrier?
                    if (WanConfiguration.CarrierId != WanCarrierId.DefaultCarrierId)
                    {
                        // Obtain carrier content
                        if (!LoadCarrierContent())
                            CLog.writeError("LoadCarrierContent returned error", HokusaiLogInfo.MethodName());

                        // Convert the Carrier ID to a string for comparison purposes (because queerying the combobox returns
                        // a string).
                        int cid = Convert.ToInt32(WanConfiguration.CarrierId, CultureInfo.InvariantCulture);

                        // This runs after the country selection has filled the provider list, so
                        // that the stored carrier can be found by its tag. Tags are strings, so
                        // the ID is compared in its invariant decimal form.
                        int index = ProviderSelector.SelectItemFromTag(cid.ToString(CultureInfo.InvariantCulture));

                        // A result below 1 means the carrier was not found, or that only the
                        // placeholder at index 0 matched. Either way, no carrier counts as
                        // selected.
                        if (index < 1)
                            WanConfiguration.IsCarrierSelected = false;
                        else
                            WanConfiguration.IsCarrierSelected = true;

                        // If program has been switched to country carrier mode, display only the long name for the service provider
                        // selected by the user and hide the selection comboboxes.
                        if (WanConfiguration.UseRecommendedCarrier)
                        {
                            // Hid the selection comboxes
                            RegionDockPanel.Visibility = Visibility.Collapsed;
                            ProviderDockPanel.Visibility = Visibility.Collapsed;

                            // Display the carrier name for the selected carrier
                            SelectedCarrierLabel.Visibility = Visibility.Visible;

                            // If program has been switched to country carrier mode but not
                            // exclusively, display a text label and a hyperlink that the user can
                            // click on to go back down the path of manually selecting a carrier
                            if (!WanConfiguration.ExclusiveCarrier)
                            {
                                AnotherCarrierLabel.Visibility = Visibility.Visible;
                            }

                            SelectedCarrierLabel.Content = WanConfiguration.CarrierContent.ServiceName;

                            // On these modules the link is Hidden rather than Collapsed. It keeps
                            // its layout space, so the label does not shift.
                            if (!ParentWindow.IsGobi4KDalradexModule &&
                                !ParentWindow.IsGobi4KATTModule)
                            {
                                AnotherCarrierLink.Text = StringResAccess.GetString("IDS_DIFFERENT_PROVIDER");
                            }
                            else
                            {
                                // Hide Another Carrier Link for NAEU carrier use case
                                AnotherCarrierLink.Visibility = Visibility.Hidden;
                            }
                        }

                        returnValue = true;
                    } // Real carrier
                    else
                    {
                        returnValue = true;
                    }
                }
                else
                {
                    CLog.writeError("Error adding Welcome stackpanel custom controls", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return returnValue;
        }
        #endregion  - AddCustomControls() -

        #region  - LoadCarrierContent() -
        /// <summary>
        /// Reloads the carrier content, but only if the carrier changes.
        /// </summary>
        /// <returns>true if successful, false otherwise</returns>
        private bool LoadCarrierContent()
        {
            bool returnValue = false;

            try
            {
                // Every page is updated only after the carrier content has loaded successfully, so
                // that no page shows a partly loaded carrier.
                if (WanConfiguration.CarrierContent.Load(WanConfiguration.CarrierId, WanConfiguration.CultureId))
                {
                    // Give all pages a chance to update to the new carrier
                    if (ParentWindow.UpdatePagesForNewCarrier())
                        returnValue = true;
                    else
                        CLog.writeError("ParentWindow.UpdatePagesForNewCarrier returned error, Carrier = " + WanConfiguration.CarrierId, HokusaiLogInfo.MethodName());
                }
                else
                {
                    CLog.writeError("Error loading XML data for carrier: " + WanConfiguration.CarrierId, HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return returnValue;
        }
        #endregion  - LoadCarrierContent() -

        #region  - ProviderSelector_SelectionChanged() -
        /// <summary>
        /// A new carrer has been selected - load the resources for the carrier, that user has
        /// selected.
        /// </summary>
        /// <param name="sender">Generated by system, ownder that triggered event.</param>
        /// <param name="e">Generated by system, passes event information.</param>
        private void ProviderSelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if ((ProviderSelector != null) && !string.IsNullOrEmpty(ProviderSelector.SelectedItemTag))
                {
                    string tagBuffer = ProviderSelector.SelectedItemTag;

                    // The tag must be a decimal carrier ID. A non-numeric tag throws here and is
                    // logged by the catch, and the carrier stays unchanged.
                    WanConfiguration.CarrierId = (WanCarrierId)Convert.ToInt32(tagBuffer, CultureInfo.InvariantCulture);                    // Set carrier

                    // Load carrier's XML content
                    if (!LoadCarrierContent())
                    {
                        CLog.writeError("Error loading XML data for carrier: " + WanConfiguration.CarrierId, HokusaiLogInfo.MethodName());
                    }

                    // clear clear error message
                    if (!RemoveError(ContentArea, false))
                    {
                        CLog.writeError("RemoveError returned error", HokusaiLogInfo.MethodName());
                    }

                    // Handle carrier id 208
                    if (WanConfiguration.CarrierId == WanCarrierId.EvritraMobileAccessCarrierId && CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("US"))
                    {
                        WanConfiguration.IsEvritraMobileAccessCarrierInUS = true;
                        WanConfiguration.IsEvritraMobileAccessCarrierInEurope = false;
                        WanConfiguration.IsCarrierGsm = false;

                        // Enable "Next" buttn
                        ParentWindow.btnNext.IsEnabled = true;

                        // Add support phone number
                        WanConfiguration.CarrierContent.SupportEvritraRichText += "866-555-0100";
                    }
                    else if (WanConfiguration.CarrierId == WanCarrierId.EvritraMobileAccessCarrierId)
                    {
                        WanConfiguration.IsEvritraMobileAccessCarrierInUS = false;
                        WanConfiguration.IsEvritraMobileAccessCarrierInEurope = true;
                        WanConfiguration.IsCarrierGsm = true;
                        // at this time we need update support content by Country
                        if (CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("GB")) // GB:United Kingdom
                        {
                            WanConfiguration.CarrierContent.SupportEvritraRichText += "+44 (0)8005550101";
                        }
                        else if (CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("IT")) // IT:Italy
                        {
                            WanConfiguration.CarrierContent.SupportEvritraRichText += "+39(0)8005550102";
                        }
                        else if (CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("DK")) // DK:Danmark
                        {
                            WanConfiguration.CarrierContent.SupportEvritraRichText += "+45 (0)8005550103";
                        }
                        else if (CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("IE")) // IE:Ireland
                        {
                            WanConfiguration.CarrierContent.SupportEvritraRichText += "+353 (0)8005550104";
                        }
                        else if (CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("AT")) // AT:Austria
                        {
                            WanConfiguration.CarrierContent.SupportEvritraRichText += "+43 (0)8005550105";
                        }
                        else if (CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("SE")) // SE:Sweden
                        {
                            WanConfiguration.CarrierContent.SupportEvritraRichText += "+46 (0)8005550106";
                        }
                        else if (CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("DE")) // DE:Germany
                        {
                            WanConfiguration.CarrierContent.SupportEvritraRichText += "+49(0)8005550107";
                        }
                        else if (CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("NL")) // NL:Netherlands(the)
                        {
                            WanConfiguration.CarrierContent.SupportEvritraRichText += "+31(0)8005550108";
                        }
                        else if (CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("FR")) // FR:France
                        {
                            WanConfiguration.CarrierContent.SupportEvritraRichText += "+33 (0)8005550109";
                        }
                        else if (CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("BE")) // BE:Belgium
                        {
                            WanConfiguration.CarrierContent.SupportEvritraRichText += "+32 (0)8005550110";
                        }

                        // SIM data can only be read after WAN initialization. If the
                        // initialization thread cannot be launched, the handler returns early and
                        // leaves Next and LastError unchanged.
                        if (!WanConfiguration.WanInitializationCompleted)
                        {
                            if (!ParentWindow.LaunchInitializationThread(false))
                            {
                                return;
                            }

                            WanHardwareAbstraction.RetrieveCarrierNameFromSIMCard();
                        }
                        else
                        {
                            WanHardwareAbstraction.RetrieveCarrierNameFromSIMCard();
                        }

                        // Now need to double check whether the simcard is valid when select  eu120
                        if (WanConfiguration.WanSimStatus == SimStatus.NoSimCard
                            || WanConfiguration.WanSimStatus == SimStatus.SimCardError
                            || WanConfiguration.WanSimStatus == SimStatus.SimLocked)
                        {
                            WanConfiguration.LastError = WanReturnCode.ReturnNoSIM;
                            // Disable "Next" buttn
                            ParentWindow.btnNext.IsEnabled = false;
                        }
                        else if (WanConfiguration.CarrierNameInSIMCard.Contains("Evritra"))
                        {
                            WanConfiguration.LastError = WanReturnCode.ReturnOperationSuccess;
                            // Enable "Next" buttn
                            ParentWindow.btnNext.IsEnabled = true;
                        }
                        else
                        {
                            CLog.writeError(String.Format("The error Evritra unique SIM card name is {0}",WanConfiguration.CarrierNameInSIMCard), HokusaiLogInfo.MethodName());
                            WanConfiguration.LastError = WanReturnCode.ReturnEvritraUniqueSimNotFound;
                            // Disable "Next" buttn
                            ParentWindow.btnNext.IsEnabled = false;
                        }
                        // The error control is shown again only after the parent has cleared its
                        // old messages, so that the new LastError is what gets displayed.
                        if (ParentWindow.RemoveErrorMessages())
                        {
                            DisplayError();
                        }
                    }
                    else
                    {
                        // Any other carrier clears both flags, so that a previous selection of the
                        // maker's service does not carry over.
                        WanConfiguration.IsEvritraMobileAccessCarrierInUS = false;
                        WanConfiguration.IsEvritraMobileAccessCarrierInEurope = false;
                    }
                }
                else
                {
                    if (ProviderSelector != null)
                    {
                        // An empty tag means the placeholder is selected, so the user must not be
                        // able to move on.
                        if (!ParentWindow.SetButtonState(MainWindowButton.Next, ActivationButtonState.ButtonDisabled))
                            CLog.writeError("Error disabling next button", HokusaiLogInfo.MethodName());
                    }
                    else
                    {
                        CLog.writeError("ProviderSelector is null", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }
        #endregion

        #region  - CountrySelector_SelectionChanged() -
        private void CountrySelector_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            try
            {
                if (ProviderSelector != null)
                {
                    if (ProviderSelector.Items != null)
                    {
                        // Can't proceed without the content being loaded
                        if (WanConfiguration.CarrierContent != null)
                        {
                            // Valid content?
                            if (HokusaiLogInfo.IsArrayValid(WanConfiguration.CarrierContent.ServiceProviders))
                            {
                                // Remove items from previous region if any
                                ProviderSelector.ClearItems();

                                // Add the initial item
                                if (ProviderSelector.AddItem(StringResAccess.GetString("IDS_PLEASE_SELECT"), ""))
                                {
                                    //--------------------------------------------
                                    // Add rest of items that match this region
                                    //--------------------------------------------
                                    bool bCarrierAdded;
                                    // Add all of the providers for this country
                                    string countryTag = CountrySelector.SelectedItemTag.ToUpperInvariant();
                                    foreach (ServiceProviderInfo serviceProvider in WanConfiguration.CarrierContent.ServiceProviders)
                                    {
                                        if (serviceProvider != null)
                                        {
                                            bCarrierAdded = true;
                                            // This is a substring match on the upper-cased country
                                            // field, so one provider entry can list several
                                            // country codes. A code that appears inside a longer
                                            // string also matches.
                                            if (serviceProvider.Country != null && serviceProvider.Country.ToUpperInvariant().Contains(countryTag))
                                            {
                                                //
                                                // Below if meet the condition, will not add item to the provider selector
                                                //
                                                if (serviceProvider.CarrierId == "1")
                                                {
                                                    // Not supporting Sierra for these carriers because their sim
                                                    //  cards cannot easily be changed between modules.
                                                    bCarrierAdded = false;
                                                }
                                                else
                                                {
                                                    // The two registry mask flags only take effect on
                                                    // this hardware ID. On all other hardware those
                                                    // carriers are filtered only by the checks below.
                                                    if (WanConfiguration.HardwareId == WanHardwareId.PrivateHardwareId)
                                                    {
                                                        if (!m_bShowDalradexCarrier)
                                                        {
                                                            // Hardware is carved out and configured to hide dalradex carvier
                                                            if (serviceProvider.ServiceName.Equals("Dalradex"))
                                                            {
                                                                bCarrierAdded = false;
                                                                // The continue skips the rest of this entry, so the
                                                                // hidden carrier is never added. This gives the same
                                                                // result as leaving bCarrierAdded false.
                                                                continue;
                                                            }
                                                        }
                                                        if (!m_bShowSprintCarrier)
                                                        {
                                                            // Hardware is carved out and configured to hide sprint carvier
                                                            if (serviceProvider.ServiceName.Equals("Sprint"))
                                                            {
                                                                bCarrierAdded = false;
                                                                continue;
                                                            }
                                                        }
                                                    }

                                                    // Phone doesn't support CDMA, so don't add non-gsm carriers 
                                                    if (WanConfiguration.IsGsmOnlyHardware && !serviceProvider.IsGsm)
                                                    {
                                                        bCarrierAdded = false;
                                                    }		// Hardware is gsm only, and carrier is all
                                                    else if (WanConfiguration.IsGsmOnlyHardware && int.Parse(serviceProvider.CarrierId) == 5)
                                                    {
                                                        bCarrierAdded = false;
                                                    } // If on gsm hardware platform, don't show MVNO image
                                                    else if ((WanConfiguration.HardwareId == WanHardwareId.PrivateHardwareFve) && (int.Parse(serviceProvider.CarrierId) == 2))
                                                    {
                                                        bCarrierAdded = false;
                                                    } // If on FVE platform, don't show MVNO image
                                                    // Only FAN platform can show "T-Mobile"
                                                    else if (WanConfiguration.HardwareId != WanHardwareId.PrivateHardwareFane
                                                        && serviceProvider.ServiceName.Equals("T-Mobile"))
                                                    {
                                                        bCarrierAdded = false;
                                                    }
                                                    else if ((CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("US")) && (WanConfiguration.HardwareId != WanHardwareId.PrivateHardwareFane)
                                                        && (serviceProvider.ServiceName.Equals("Evritra Mobile Access")))
                                                    {
                                                        // only FAN platform can show "Evritra Mobile Access" image in US 
                                                        bCarrierAdded = false;
                                                    }
                                                    else // Carrier passed the checks above
                                                    {
                                                        if (serviceProvider.ServiceName.Equals("Evritra Mobile Access"))
                                                        {
                                                            // This country list must stay in step with the
                                                            // per-country support numbers in
                                                            // ProviderSelector_SelectionChanged. Otherwise a
                                                            // listed country would get no number appended.
                                                            if (CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("GB") //United Kingdom
                                                                || CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("IT") //Italy
                                                                || CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("DK") //Danmark
                                                                || CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("IE") //Ireland
                                                                || CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("AT") //Austria
                                                                || CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("SE") //Sweden
                                                                || CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("DE") //Germany
                                                                || CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("NL") //Netherlands(the)
                                                                || CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("FR") //France
                                                                || CountrySelector.SelectedIndex == CountrySelector.GetIndexFromTag("BE")) // Beglium
                                                            {
                                                                // Only these platforms can show "Evritra Mobile Access" image in countries besides US.
                                                                if (WanConfiguration.HardwareId != WanHardwareId.PrivateHardwareFeb
                                                                   && WanConfiguration.HardwareId != WanHardwareId.PrivateHardwareF3q)
                                                                {
                                                                    bCarrierAdded = false;
                                                                    // The maker's service is offered in these countries
                                                                    // only on the two listed hardware IDs. On other
                                                                    // hardware it is skipped before it can be added.
                                                                    continue;
                                                                }
                                                            }
                                                        }

                                                        // Only entries that passed every filter above reach
                                                        // this add. Entries whose country does not match are
                                                        // never added.
                                                        if (bCarrierAdded)
                                                            ProviderSelector.AddItem(serviceProvider.ServiceName, serviceProvider.CarrierId);
                                                    }
                                                }
                                            }
                                        }
                                    } // foreach

                                    // The "Other"  entry needs to be added at the end of the list
                                    // The other entry is the first entry in the Service Provider list
                                    ServiceProviderInfo serviceProviderInfo = (ServiceProviderInfo)WanConfiguration.CarrierContent.ServiceProviders[0];
                                    if (serviceProviderInfo.Country != null && serviceProviderInfo.Country.ToUpperInvariant().Contains(countryTag))
                                    {
                                        ProviderSelector.AddItem(StringResAccess.GetString("IDS_OTHER"), serviceProviderInfo.CarrierId);
                                    }

                                    // Select the first item
                                    ProviderSelector.SelectedIndex = 0;
                                }
                                else
                                {
                                    CLog.writeError("Error adding IDS_PLEASE_SELECT", HokusaiLogInfo.MethodName());
                                }
                            }
                        } // if (null != CarrierContent)
                        else
                        {
                            CLog.writeError("WanConfiguration.CarrierContent is null", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        CLog.writeError("ProviderSelector (ComboBox) Items is null", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("ProviderSelector (ComboBox) is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }
        #endregion
        #endregion

        #region EVENT HANDLING METHODS
        #region  - AnotherCarrierLink_MouseLeftButtonUp() -
        /// <summary>
        /// Clicking the Another Carrier link restores the service provider selection
        /// drop down list.
        /// </summary>
        /// <param name="sender">Object generating the event - in this case a click on the link.</param>
        /// <param name="e">Event args - ignored.</param>
        private void AnotherCarrierLink_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // This restores the manual selectors and hides the recommended-carrier label and
                // link. It does the reverse of what AddCustomControls set up.
                RegionDockPanel.Visibility = Visibility.Visible;
                ProviderDockPanel.Visibility = Visibility.Visible;
                SelectedCarrierLabel.Visibility = Visibility.Collapsed;
                AnotherCarrierLabel.Visibility = Visibility.Collapsed;
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
        }
        #endregion  - AnotherCarrierLink_MouseLeftButtonUp() -
        #endregion
    }
}

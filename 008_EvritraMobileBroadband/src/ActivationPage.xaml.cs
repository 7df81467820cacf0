/*
 * Shows carrier-specific activation instructions and hardware details on a page of the mobile
 * broadband activation window. Load fills the hardware header text from string resources, and
 * EnteringPanel builds the instruction panel that matches
 * WanConfiguration.SelectedActivationChoice before adding the hardware details panel.
 * UpdateControlsForNewCarrier swaps the carrier logo and resets the choice to None, so the next
 * EnteringPanel shows the default instructions built from ActivateMethods. The instruction
 * builders read panel names and entry lists from WanConfiguration.CarrierContent and replace
 * whatever sits in ActivationInstructionsLocation. Every method except the constructor catches
 * exceptions, logs them and returns false instead of throwing.
 */
namespace Evritra.MobileBroadband
{
	using System;
	using System.Data;
	using System.Text;
	using System.Security.Permissions;
	using System.Windows;
	using System.Windows.Automation.Peers;
	using System.Windows.Media.Animation;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;

	using Evritra.TVT.Core.Logging;
	using Evritra.MobileBroadband.Logging;
	using Evritra.MobileBroadband.Strings;
    using DetectWanInterface;


    public sealed partial class ActivationPage : WanPage 
    {
        /// <summary>
        /// Panel name that selects the CDMA layout, in which entry 0 is the instruction text, entry
        /// 1 the button text and entry 2 the button label; it is matched ordinal and
        /// case-insensitive against the configured internet and phone panel names.
        /// </summary>
        private const string CdmaPhonePanelName = "CDMAPHONE";
        private const int CdmaPhonePanelNumEntries = 3;
        
        /// <summary>
        /// Panel name that selects the plain layout, in which only entry 0 is used; the internet,
        /// phone and over-the-air names are all compared with it ordinal and case-insensitive, so
        /// "standard" also matches.
        /// </summary>
        private string StandardPanelName = "STANDARD";		

        /// <summary>
        /// Constructor for the class
        /// </summary>
        /// <param name="parent">Parent Window</param>
        /// <returns></returns>
        public ActivationPage(Window1 parent)            
        {
            // Runs before the try block so the named XAML controls exist; an exception thrown here
            // leaves the constructor without being logged by the handler below.
            this.InitializeComponent();
			// A null parent is only logged and does not stop construction, so ParentWindow is not
			// assigned by this constructor in that case.
			try
			{
				// Null argument checks
				if (parent == null) { CLog.writeError("parent is null", HokusaiLogInfo.MethodName()); }
                else
                {
                    // store parent window
                    this.ParentWindow = parent;
                }
			}
			catch (Exception ex)
			{
				// Unlike the other methods, the constructor logs and then rethrows, so a failure
				// here prevents the page from being created at all.
				CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
				throw;
			}
        }

		#region ClearErrors method
		/// <summary>
		/// Clear the showing error signal in activation page
		/// </summary>
		/// <param name="allErrors">Clear All Error when allErrors = true, otherwise only reset visibitity of showed Error indicator</param>
		public Boolean ClearErrors(bool allErrors)
		{
			// Stays false unless RemoveError reports success, so a caught exception and a failed
			// removal both give the caller false.
			Boolean bRet = false;
 			try
            {
				// The allErrors flag is passed through unchanged, so true clears every error on
				// ContentArea and false only resets the visibility of the error indicator that is
				// showing.
				if (WanPage.RemoveError(this.ContentArea, allErrors)) { bRet = true; }
				else { CLog.writeError("Error clearing error messages on Method selection Page", HokusaiLogInfo.MethodName()); }
			}
			catch (Exception ex)
			{
  				CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), ex);
			}
			return bRet;
		}
        #endregion ClearErrors method

		#region DisplayError method
        /// <summary>
		/// Display an error signal in activation page
		/// </summary>
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
		public Boolean DisplayError()
		{
			// The LinkDemand above requires the immediate caller to hold unrestricted environment
			// permission when the call is linked, not at each call.
			Boolean bRet = false;
 			try
            {
				// Null is passed as the second argument, and the return value of
				// WanPage.DisplayError becomes this method's result.
				if (WanPage.DisplayError(this.ContentArea, null)) { bRet = true; }
				else { CLog.writeError("Error displaying error message on Method selection Page", HokusaiLogInfo.MethodName()); }
			}
			catch (Exception ex)
			{
  				CLog.writeException("WelcomePage: Unhandled exception", HokusaiLogInfo.MethodName(), ex);
			}
			return bRet;
		}
		#endregion DisplayError method

		#region EnteringPanel method	
        /// <summary>
        /// Entering Panel
        /// </summary>
        /// <returns></returns>
		public Boolean EnteringPanel()
		{
			// initialize return value
			bool bRet = false;
			// Any exception from either panel step is logged here and the method returns false, so
			// the caller only sees the boolean.
			try
			{
                // The instruction panel is built first, and the hardware details panel is added
                // only when it succeeds, so a failed instruction panel also leaves the hardware
                // area unfilled.
                if (AddActivationInstructionsPanel())
                {
                    // True is returned only when both steps succeed; the hardware panel goes into
                    // HardwareInformationLocation, which is separate from the instruction
                    // location.
                    if (WanPage.AddHardwareDetailsPanel(this.HardwareInformationLocation)) { bRet = true; }
                    else { CLog.writeError("AddHardwareDetailsPanel returned error", HokusaiLogInfo.MethodName()); }
                }
                else { CLog.writeError("AddActivationInstructionsPanel returned error", HokusaiLogInfo.MethodName()); }
			}
			catch (Exception ex)
			{
				CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
			}
			return bRet;
		}
		#endregion EnteringPanel method

		#region UpdateControlsForNewCarrier method
        /// <summary>
        /// Update Controls for new carrier
        /// </summary>
        /// <returns></returns>
        [EnvironmentPermissionAttribute(SecurityAction.LinkDemand, Unrestricted = true)]
		public bool UpdateControlsForNewCarrier()
		{
			// initialize return value
			bool bRet = false;
			// CarrierContent is dereferenced below without a null check, so a missing carrier
			// configuration raises an exception that is caught here and produces false.
			try
			{
				// The logo is loaded from the current carrier's LogoImageOnWhite into
				// CarrierImage; the choice reset below is skipped when this fails, so the previous
				// choice then stays in effect.
				if (WanPage.SetImageSource(this.CarrierImage, WanConfiguration.CarrierContent.LogoImageOnWhite))
                {
                    // Resetting to None makes the next EnteringPanel call take the default path,
                    // which shows the carrier's ActivateMethods text instead of an internet, phone
                    // or over-the-air panel chosen for the previous carrier.
                    WanConfiguration.SelectedActivationChoice = ActivationChoice.None;
                    bRet = true;
                }
				else { CLog.writeError("Activation Page: Error setting Image control for carrier", HokusaiLogInfo.MethodName()); }
			}
			catch (Exception ex)
			{
				CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
			}
			return bRet;
		}
		#endregion UpdateControlsForNewCarrier method

		#region Load method
        /// <summary>
        /// Load
        /// </summary>
        /// <returns></returns>
		public bool Load()
		{
			// initialize return value
			bool bRet = false;
			// Load only loads strings; instruction and hardware panels are built later by
			// EnteringPanel.
			try
			{
				// The result of LoadStrings is the only condition for success.
				if (LoadStrings()) {
					bRet = true;
				}
				else { CLog.writeError("LoadStrings returned error", HokusaiLogInfo.MethodName()); }

			}
			catch (Exception ex)
			{
				CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
			}
			return bRet;
		}
		#endregion Load method

		#region Private methods
    

        #region AddActivationInstructionsPanel method
        /// <summary>
        /// Adds Activation Instructions Panel
        /// </summary>
        /// <returns>True if Activation Instructions Panel Successful; otherwise, false</returns>
        private bool AddActivationInstructionsPanel()
        {
            // initialize return value
            bool bRet = false;
            // Each case replaces the content of ActivationInstructionsLocation only when its
            // builder succeeds; on failure the earlier child is left in place.
            try
            {
                // The selected choice is read from shared configuration, so whatever the last
                // caller set, including the reset in UpdateControlsForNewCarrier, decides the
                // panel.
                switch (WanConfiguration.SelectedActivationChoice)
                {
                    // Internet activation dispatches on CarrierContent.InternetActivationPanel,
                    // which may be the standard or the CDMA layout.
                    case ActivationChoice.ByInternet:
                        bRet = AddInternetActivationInstructionsPanel();                        
                        break;
                    // Phone activation dispatches on CarrierContent.PhoneActivationPanel, which
                    // may also be either layout.
                    case ActivationChoice.ByPhone:
                        bRet = AddPhoneActivationInstructionsPanel();
                        break;
                    // Over-the-air activation supports only the standard layout.
                    case ActivationChoice.OverTheAir:
                        bRet = AddOtaActivationInstructionsPanel();
                        break;
                    // None shows the default instructions, built from ActivateMethods rather than
                    // from an entry list.
                    case ActivationChoice.None:
                        bRet = AddDefaultActivationInstructionsPanel();                            
                        break;
                    // Reached only for a value outside the four named members, for example an
                    // integer cast to ActivationChoice; it is logged and the result stays false.
                    default:
                        CLog.writeError("Invalid value for SelectedActivationChoice:" + WanConfiguration.SelectedActivationChoice.ToString(), HokusaiLogInfo.MethodName());
                        break;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            // False here means no new instruction panel was placed.
            return bRet;
        }
        #endregion AddActivationInstructionsPanel method

        #region AddStandardInternetPanel method
        /// <summary>
        /// Adds Standard internet Panel
        /// </summary>
        /// <returns>True if AddStandardInternetPanel is successful; false otherwise</returns>
        private bool AddStandardInternetPanel()
        {
            // Initialize return value           
            bool bRet = false;
            // CarrierContent is not null-checked here; AddInternetActivationInstructionsPanel
            // checks it before calling.
            try
            {
                StandardActivationInstructions panel = new StandardActivationInstructions();
                if (panel != null)
                {                    
                    // When entry 0 is not a valid index the method returns false without writing a
                    // log entry, and the location keeps its previous child.
                    if (HokusaiLogInfo.IsArrayIndexValid(WanConfiguration.CarrierContent.InternetActivationPanelEntries, 0))
                    {
                        // Only entry 0 is used by the standard layout; any further entries in the
                        // list are ignored.
                        if (panel.SetActivationContent(WanConfiguration.CarrierContent.InternetActivationPanelEntries[0].ToString()))                                                    
                        {
                            // Assigning Child replaces any panel already shown in the location.
                            this.ActivationInstructionsLocation.Child= panel;
                            bRet = true;
                        }
                        else
                        {
                            CLog.writeError("panel.SetActivationContent returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                }              
                else
                {
                    CLog.writeError("unable to allocate new StandardActivationInstructions panel", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                // An exception from constructing or filling the panel is logged and yields false.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return bRet;
        }
        #endregion AddStandardInternetPanel method

        #region AddCdmaInternetPanel method
        /// <summary>
        /// Adds CDMA internet Panel
        /// </summary>
        /// <returns>True if AddCdmaInternetPanel is successful; false otherwise</returns>
        private bool AddCdmaInternetPanel()
        {
            // Initialize return value           
            bool bRet = false;
            // Builds the CDMA layout from InternetActivationPanelEntries; CarrierContent is
            // null-checked by the caller, not here.
            try
            {
                CdmaPhoneActivationInstructions panel = new CdmaPhoneActivationInstructions();
                // Entry 0 must exist; without it the method returns false without logging.
                if (HokusaiLogInfo.IsArrayIndexValid(WanConfiguration.CarrierContent.InternetActivationPanelEntries, 0))
                {
                    // Button text and label are set only after the instruction text is accepted,
                    // so a rejected text leaves the location unchanged.
                    if (panel.SetActivationContent(WanConfiguration.CarrierContent.InternetActivationPanelEntries[0].ToString()))
                    {
                        // Missing optional entries become empty strings; for example a list of two
                        // entries sets ButtonText from entry 1 and ButtonLabel to an empty string.
                        if (WanConfiguration.CarrierContent.InternetActivationPanelEntries.Count > 1)
                        {
                            (panel as CdmaPhoneActivationInstructions).ButtonText = WanConfiguration.CarrierContent.InternetActivationPanelEntries[1].ToString();
                        }
                        else
                        {
                            (panel as CdmaPhoneActivationInstructions).ButtonText = "";
                        }
                        // A list of three or more entries supplies ButtonLabel from entry 2;
                        // entries after index 2 are ignored.
                        if (WanConfiguration.CarrierContent.InternetActivationPanelEntries.Count > 2)
                        {
                            (panel as CdmaPhoneActivationInstructions).ButtonLabel = WanConfiguration.CarrierContent.InternetActivationPanelEntries[2].ToString();
                        }
                        else
                        {
                            (panel as CdmaPhoneActivationInstructions).ButtonLabel = "";
                        }
                        // The filled panel replaces whatever was shown in the instruction
                        // location.
                        this.ActivationInstructionsLocation.Child = panel;
                        bRet = true;
                    }
                    else
                    {
                        CLog.writeError("panel.SetActivationContent returned error", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors while reading entries or setting the button strings are logged and give
                // false.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return bRet;
        }
        #endregion AddCdmaInternetPanel method

        #region AddInternetActivationInstructionsPanel method
        /// <summary>
        /// Adds Internet Activation Instruction Panel
        /// </summary>
        /// <returns>True if successful; otherwise, false</returns>
        private bool AddInternetActivationInstructionsPanel()
        {
            // Initialize return value
            bool bRet = false;
            // Dispatches on the configured internet panel name; the helper's result is returned as
            // is, without an extra log entry on failure.
            try
            {
                // This null check protects both helpers below, which read CarrierContent without
                // checking it.
                if (WanConfiguration.CarrierContent != null)
                {
                    // Only null is rejected here; an empty name fails both comparisons and ends in
                    // the not-defined log below.
                    if (WanConfiguration.CarrierContent.InternetActivationPanel != null)
                    {
                        // Compared ordinal and case-insensitive, so casing differences in
                        // configuration still select the standard layout.
                        if (WanConfiguration.CarrierContent.InternetActivationPanel.Equals(StandardPanelName, StringComparison.OrdinalIgnoreCase))
                        {
                            bRet = AddStandardInternetPanel();
                        }
                        else if (WanConfiguration.CarrierContent.InternetActivationPanel.Equals(CdmaPhonePanelName, StringComparison.OrdinalIgnoreCase))
                        {
                            // The CDMA layout adds button text and label from entries 1 and 2.
                            bRet = AddCdmaInternetPanel();
                        }
                        else
                        {
                            // Any other name leaves the result false and the location unchanged.
                            CLog.writeError(WanConfiguration.CarrierContent.InternetActivationPanel + "not defined as panel", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        CLog.writeError("WanConfiguration.CarrierContent.InternetActivationPanel is null", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("WanConfiguration.CarrierContent is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                // Exceptions raised by either helper are already caught inside it, so this handler
                // covers the dispatch itself.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return bRet;
        }
        #endregion AddInternetActivationInstructionsPanel method

        #region AddDefaultActivationInstructionsPanel method
        /// <summary>
        /// Adds Default Activation Instructions Panel
        /// </summary>
        /// <returns>True if successful; otherwise, false</returns>
        private bool AddDefaultActivationInstructionsPanel()
        {
            // Initialize return value
            bool bRet = false;
            // Used when no activation choice is selected, for example after
            // UpdateControlsForNewCarrier.
            try
            {
                if (WanConfiguration.CarrierContent != null)
                {
                    // Unlike the entry-based builders, the text comes from the single
                    // ActivateMethods string, and both null and empty values are rejected with a
                    // log entry.
                    if (string.IsNullOrEmpty(WanConfiguration.CarrierContent.ActivateMethods) == false)
                    {
                        StandardActivationInstructions panel = new StandardActivationInstructions();
                        if (panel != null)
                        {                            
                            // The whole ActivateMethods string becomes the instruction content of
                            // a standard panel.
                            if (panel.SetActivationContent(WanConfiguration.CarrierContent.ActivateMethods))                                                    
                            {
                                // The panel is shown only when the content is accepted; otherwise
                                // the previous child stays.
                                this.ActivationInstructionsLocation.Child = panel;
                                bRet = true;
                            }
                            else
                            {
                                CLog.writeError("panel.SetActivationContent returned error", HokusaiLogInfo.MethodName());
                            }
                                                       
                        }                                                
                        else
                        {
                            CLog.writeError("unable to allocate new StandardActivationInstructions panel", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        CLog.writeError("WanConfiguration.CarrierContent.ActivateMethods is null or empty", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("WanConfiguration.CarrierContent is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                // Any exception while building the default panel is logged and yields false.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return bRet;
        }
        #endregion AddDefaultActivationInstructionsPanel method

        #region AddStandardPhonePanel
        /// <summary>
        /// Adds Standard Phone Panel
        /// </summary>
        /// <returns>True if successful; otherwise, false</returns>
        private bool AddStandardPhonePanel()
        {
            // Initialize return value.
            bool bRet = false;
            // Same as the standard internet panel but reads PhoneActivationPanelEntries;
            // CarrierContent is null-checked by AddPhoneActivationInstructionsPanel.
            try
            {
                StandardActivationInstructions panel = new StandardActivationInstructions();
                
                if (panel != null)
                {                    
                    // Without entry 0 the method returns false without logging; its caller then
                    // logs that this method failed.
                    if (HokusaiLogInfo.IsArrayIndexValid(WanConfiguration.CarrierContent.PhoneActivationPanelEntries, 0))
                    {
                        // Only entry 0 is used as the instruction text.
                        if (panel.SetActivationContent(WanConfiguration.CarrierContent.PhoneActivationPanelEntries[0].ToString()))                            
                        {
                            // Replaces the panel currently shown in the instruction location.
                            this.ActivationInstructionsLocation.Child = panel;
                            bRet = true;
                        }
                        else
                        {
                            CLog.writeError("panel.SetActivationContent returned error", HokusaiLogInfo.MethodName());
                        }
                    }
                }
                else
                {
                    CLog.writeError("unable to allocate new StandardActivationInstructions panel", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                // Exceptions are logged and give false, which the caller also logs.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return bRet;
        }
        #endregion AddStandardPhonePanel

        #region AddCdmaPhonePanel method
        /// <summary>
        /// Adds CDMA Phone Panel
        /// </summary>
        /// <returns>True if successful; otherwise, false</returns>
        private bool AddCdmaPhonePanel()
        {
            // Initialize return value.
            bool bRet = false;
            // The first two branches depend on the module flags of ParentWindow combined with the
            // carrier ID; the last is the general entry-list path.
            try
            {                
                // For a Gobi5K module with this carrier, entry 2 is used as the instruction text
                // instead of entry 0, and both button strings are set empty.
                if ((this.ParentWindow.IsGobi5KModule) && (WanConfiguration.CarrierId == WanCarrierId.UsCellularCorporation))
                {
                    CdmaPhoneActivationInstructions panel = new CdmaPhoneActivationInstructions();
                    // Entry 2 is read directly; with fewer than three entries the indexer throws,
                    // which the handler below turns into false.
                    panel.SetActivationContent(WanConfiguration.CarrierContent.PhoneActivationPanelEntries[2].ToString());
                    (panel as CdmaPhoneActivationInstructions).ButtonText = "";
                    (panel as CdmaPhoneActivationInstructions).ButtonLabel = "";                    
                    // The panel is shown and success reported in this branch.
                    this.ActivationInstructionsLocation.Child = panel;
                    bRet = true;
                }
                else if (this.ParentWindow.IsEM7345 && (WanConfiguration.CarrierId == WanCarrierId.UsCellularCorporation))
                {
                    // Display text instructions
                    CdmaPhoneActivationInstructions panel = new CdmaPhoneActivationInstructions();
                    // Entry 2 is read here too, so a list shorter than three entries ends in the
                    // exception handler.
                    panel.SetActivationContent(WanConfiguration.CarrierContent.PhoneActivationPanelEntries[2].ToString());
                    (panel as CdmaPhoneActivationInstructions).ButtonText = "";
                    (panel as CdmaPhoneActivationInstructions).ButtonLabel = "";
                    // The panel is placed in the instruction location and success is reported.
                    this.ActivationInstructionsLocation.Child = panel;
                    bRet = true;
                }
                else if (HokusaiLogInfo.IsArrayIndexValid(WanConfiguration.CarrierContent.PhoneActivationPanelEntries, 0))
                {
                    // Entry 0 is the text, entry 1 the button text and entry 2 the button label,
                    // each optional entry falling back to an empty string.
                    CdmaPhoneActivationInstructions panel = new CdmaPhoneActivationInstructions();                        
                    // The button strings are filled only when the text is accepted.
                    if (panel.SetActivationContent(WanConfiguration.CarrierContent.PhoneActivationPanelEntries[0].ToString()))                            
                    {
                        // With a single entry, both ButtonText and ButtonLabel end up as empty
                        // strings.
                        if (WanConfiguration.CarrierContent.PhoneActivationPanelEntries.Count > 1)
                        {
                            (panel as CdmaPhoneActivationInstructions).ButtonText = WanConfiguration.CarrierContent.PhoneActivationPanelEntries[1].ToString();
                        }
                        else
                        {
                            (panel as CdmaPhoneActivationInstructions).ButtonText = "";
                        }
                        // Entry 2 becomes ButtonLabel only when at least three entries exist.
                        if (WanConfiguration.CarrierContent.PhoneActivationPanelEntries.Count > 2)
                        {
                            (panel as CdmaPhoneActivationInstructions).ButtonLabel = WanConfiguration.CarrierContent.PhoneActivationPanelEntries[2].ToString();
                        }
                        else
                        {
                            (panel as CdmaPhoneActivationInstructions).ButtonLabel = "";
                        }
                        // Replaces any earlier child in the instruction location.
                        this.ActivationInstructionsLocation.Child = panel;
                        bRet = true;
                    }
                    else
                    {
                        CLog.writeError("panel.SetActivationContent returned error", HokusaiLogInfo.MethodName());
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any of the three branches are logged here and give false.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return bRet;
        }
        #endregion AddCdmaPhonePanel method

        #region AddPhoneActivationInstructionsPanel method
        /// <summary>
        /// Adds Phone Activation Instructions Panel
        /// </summary>
        /// <returns>True if successful; otherwise, false</returns>
        private bool AddPhoneActivationInstructionsPanel()
        {
            // Initialize return value
            bool bRet = false;
            // Dispatches on the configured phone panel name and, unlike the internet dispatcher,
            // logs again when the chosen helper fails.
            try
            {                
                // This null check protects both phone helpers, which read CarrierContent without
                // checking it.
                if (WanConfiguration.CarrierContent != null)
                {       
                    // A null name is logged here; an empty name fails both comparisons and is
                    // logged as not defined.
                    if (WanConfiguration.CarrierContent.PhoneActivationPanel != null)
                    {
                        // Case-insensitive ordinal match selects the standard phone layout, which
                        // uses entry 0 only.
                        if (WanConfiguration.CarrierContent.PhoneActivationPanel.Equals(StandardPanelName, StringComparison.OrdinalIgnoreCase))
                        {
                            if (AddStandardPhonePanel())
                            {
                                bRet = true;
                            }
                            else
                            {
                                CLog.writeError("AddStandardPhonePanel returned error", HokusaiLogInfo.MethodName());
                            }
                        }
                        else if (WanConfiguration.CarrierContent.PhoneActivationPanel.Equals(CdmaPhonePanelName, StringComparison.OrdinalIgnoreCase))
                        {
                            // The CDMA phone layout may also apply the module- and
                            // carrier-specific rules in AddCdmaPhonePanel.
                            if (AddCdmaPhonePanel())
                            {
                                bRet = true;
                            }
                            else
                            {
                                CLog.writeError("AddCdmaPhonePanel returned error", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            // Unknown names are logged and leave the location unchanged.
                            CLog.writeError(WanConfiguration.CarrierContent.PhoneActivationPanel + "not defined as panel", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        CLog.writeError("WanConfiguration.CarrierContent.PhoneActivationPanel is null", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("WanConfiguration.CarrierContent is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                // Covers exceptions in the dispatch itself; the helpers handle their own.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return bRet;
        }
        #endregion AddPhoneActivationInstructionsPanel method

        #region AddOtaActivationInstructionsPanel method
        /// <summary>
        /// Add OTA Activation Instructions Panel
        /// </summary>
        /// <returns>True if successful; otherwise, false</returns>
        private bool AddOtaActivationInstructionsPanel()
        {
            // Initialize return value
            bool bRet = false;
            // Over-the-air activation has only a standard layout; there is no CDMA branch here.
            try
            {                
                if (WanConfiguration.CarrierContent != null)
                {       
                    
                    // Null and empty names are both rejected with one log message, unlike the
                    // internet and phone dispatchers, which only reject null.
                    if (string.IsNullOrEmpty(WanConfiguration.CarrierContent.OverTheAirActivationPanel) == false)
                    {
                        // Any name other than the standard one, including the CDMA name, is logged
                        // as not defined.
                        if (WanConfiguration.CarrierContent.OverTheAirActivationPanel.Equals(StandardPanelName, StringComparison.OrdinalIgnoreCase))
                        {
                            StandardActivationInstructions panel = new StandardActivationInstructions();
                            
                            if (panel != null)
                            {
                                // Without entry 0 in OverTheAirActivationPanelEntries the method
                                // returns false without logging.
                                if (HokusaiLogInfo.IsArrayIndexValid(WanConfiguration.CarrierContent.OverTheAirActivationPanelEntries, 0))
                                {
                                    // Entry 0 is the whole instruction text; later entries are not
                                    // read.
                                    if (panel.SetActivationContent(WanConfiguration.CarrierContent.OverTheAirActivationPanelEntries[0].ToString()))                                        
                                    {
                                        // The panel replaces the current child only after its
                                        // content is accepted.
                                        this.ActivationInstructionsLocation.Child = panel;
                                        bRet = true;
                                    }
                                    else
                                    {
                                        CLog.writeError("panel.SetActivationContent returned error", HokusaiLogInfo.MethodName());
                                    }
                                }
                            }
                            else
                            {
                                CLog.writeError("unable to allocate new StandardActivationInstructions panel", HokusaiLogInfo.MethodName());
                            }
                        }
                        else
                        {
                            CLog.writeError(WanConfiguration.CarrierContent.OverTheAirActivationPanel + "not defined as panel", HokusaiLogInfo.MethodName());
                        }
                    }
                    else
                    {
                        CLog.writeError("WanConfiguration.CarrierContent.OverTheAirActivationPanel is null or empty", HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    CLog.writeError("WanConfiguration.CarrierContent is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                // Exceptions while building the over-the-air panel are logged and yield false.
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return bRet;
        }
        #endregion AddOtaActivationInstructionsPanel method

		#region LoadStrings method
        /// <summary>
        /// Load Strings
        /// </summary>
        /// <returns></returns>
		private bool LoadStrings()
		{
			// initialize return value
			bool bRet = false;
			// Only the hardware information header is loaded here; the instruction panels get
			// their text from carrier configuration instead.
			try
			{				
				// The header text is looked up by resource key and written into the rich text box,
				// and success depends only on whether the setter reports it applied.
				if (WanPage.SetRichTextBoxText(this.HardwareInformationHeaderText, StringResAccess.GetString("IDS_HARDWARE_INFORMATION_HEADER"))) { bRet = true; }
				else { CLog.writeError("Error setting HW info header ", HokusaiLogInfo.MethodName()); }
			}
			catch (Exception ex)
			{
				// A failed lookup or setter exception is logged and makes Load return false.
				CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
			}
			return bRet;
		}
		#endregion LoadStrings method
		#endregion Private methods

    }
}

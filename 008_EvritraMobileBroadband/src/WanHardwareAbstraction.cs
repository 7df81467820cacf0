/*
 * Wraps a mobile broadband card behind static methods that either call the shared DetectWanIF
 * instance or, when the registry holds a simulated hardware id other than -1, read and write
 * simulated values through WanRegistryAccess instead. Results are pushed into static properties of
 * WanConfiguration, such as SIM status, retry count, provisioning state, device identifiers and
 * LastError, so callers check there after a method returns its bool or WanReturnCode.
 * WanInitialize brings up the API and the radio. UnlockSim and UnblockSim send a code, re-read SIM
 * status and, for usable SIM states on real hardware, refresh the whole configuration. Most
 * methods catch every exception, log it through CLog and return a failure value rather than
 * throwing. The simulator copies the card's PIN rules by counting down a retry counter and
 * switching the SIM state held in the registry.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows;
using DetectWanIntUtils;
using DetectWanInterface;
using Evritra.MobileBroadband.Logging;
using Evritra.MobileBroadband.Strings;
using Evritra.TVT.Core.Logging;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Sealed, with a private constructor and only static members, so it is never instantiated. All
    /// state sits in static fields here and in WanConfiguration.
    /// </summary>
    public sealed class WanHardwareAbstraction
    {
        /// <summary>
        /// One interface object shared by every method, created when the type is first used.
        /// Nothing in this class assigns it again.
        /// </summary>
        private static DetectWanInterface.DetectWanIF WanInterface = new DetectWanInterface.DetectWanIF();
        #region constants
        /// <summary>
        /// Sentinel meaning "no registry override". SimulatingHardware treats a hardware id of -1
        /// as real hardware, and locals read from the registry start at this value so that an
        /// absent entry falls through to the card.
        /// </summary>
        private const int NotSimulating = -1;
        /// <summary>
        /// Lower and upper values handed to HokusaiLogInfo.IsValueValid when UpdateFirmware checks
        /// its argument.
        /// </summary>
        private const int MinFirmwareValue = 0;
        private const int MaxFirmwareValue = 9;
        /// <summary>
        /// Milliseconds, compared against differences of Environment.TickCount in
        /// WaitForWanCardToBeReady.
        /// </summary>
        private const int TimeoutForWanCardToBeReady = 20000; //20 seconds
        /// <summary>
        /// Sent with DWIFRequestControlFromAC, only when WanRegistryAccess.IsACInstalled reports
        /// true.
        /// </summary>
        private const string ApplicationName = "EvvaVo";
        /// <summary>
        /// Stored by the simulator as the SIM carrier name in place of reading the card.
        /// </summary>
        private const string EVRITRA_MOBILE_ACCESS_CARRIER_NAME = "Evritra Mobile Access";

        #endregion
        #region properties
        /// <summary>
        /// When true, UpdateFirmware skips the update and reports success; nothing in this class
        /// sets it.
        /// </summary>
        public static bool Resuming { get; set; }
        /// <summary>
        /// Last PIN the card or simulator accepted. SendPinToSIM, UnblockSim and the hardware path
        /// of ChangePin write it; EnablePin and DisablePin leave it alone.
        /// </summary>
        public static string SavedPin { get; set; }
        #endregion
        #region public methods
        /// <summary>
        /// Reads WanConfiguration.HardwareId, so that id must already be set (for example from
        /// RetrieveHardwareId) before this runs. Returns true whenever the interface exists,
        /// whether or not any event was subscribed, and it ignores simulation mode.
        /// </summary>
        public static bool AdapterSpecificTasksStartup()
        {
            bool bResult = false;
            try
            {
                if (null != WanInterface)
                {
                    if (WanConfiguration.HardwareId == WanHardwareId.Ericsson_H5321GW)
                    {
                        // Only this hardware id gets the event subscription;
                        // AdapterSpecificTasksShutdown removes the same handler under the same
                        // test.
                        WanInterface.DWIFSubscribeToBelnoBexEvent(EriccsonEventhandler);
                    }

                    bResult = true;
                }
                else
                {
                    CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Counterpart of AdapterSpecificTasksStartup. If HardwareId changed between the two calls,
        /// the test below no longer matches and the handler stays subscribed.
        /// </summary>
        public static bool AdapterSpecificTasksShutdown()
        {
            bool bResult = false;
            try
            {
                if (null != WanInterface)
                {
                    if (WanConfiguration.HardwareId == WanHardwareId.Ericsson_H5321GW)
                    {
                        WanInterface.DWIFUnsubscribeFromBelnoBexEvent(EriccsonEventhandler);
                    }

                    bResult = true;
                }
                else
                {
                    CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Calls the API to retrieve the Carrier Name from the SIM Card. 
        /// Once retrieved sets the Global Carrier Name in SIM Card
        /// </summary>
        /// <returns></returns>
        public static string RetrieveCarrierNameFromSIMCard()
        {
            // Returns the name read from the card and also copies it into
            // WanConfiguration.CarrierNameInSIMCard.
            string sCarrierName = string.Empty;
            try
            {
                // In simulation the method returns an empty string; only
                // WanConfiguration.CarrierNameInSIMCard receives the fixed name.
                if (!SimulatingHardware())
                {
                    WanInterface.DWIFWcGetCarrierNameFromSIMCard(out sCarrierName);
                    WanConfiguration.CarrierNameInSIMCard = sCarrierName;
                }
                else
                {
                    SimulateReadingCarrierNameFromSIMCard();
                }
            }
            catch (Exception)
            {
                // Any exception gives an empty string, and nothing is logged on this path.
                sCarrierName = string.Empty;
            }

            return sCarrierName;
        }

        /// <summary>
        /// Returns true only when a status was actually read, and then stores both the status and
        /// the retry count in WanConfiguration. A false result leaves the previous values in place.
        /// </summary>
        public static bool RetrieveSimState()
        {
            bool bResult = false;
            try
            {
                if (!SimulatingHardware())
                {
                    SimStatus ssTmp = SimStatus.Unknown;
                    int iTmp;
                    int rc;
                    // The third out value becomes the retry count; the second is read into iTmp
                    // and not used.
                    WanReturnCode retCode = WanInterface.DWIFWcGetSIMStatus(out ssTmp, out iTmp, out rc);
                    if (WanReturnCode.Ok == retCode)
                    {
                        WanConfiguration.WanSimStatus = ssTmp;
                        WanConfiguration.WanSimRetryCount = rc;
                        bResult = true;
                    }
                    else
                    {
                        CLog.writeError("DWIFWcGetSIMStatus returned error: " + retCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                    }
                }
                else
                {
                    // The simulated read fails when the registry has no SimState entry. A missing
                    // SimRetries entry is still allowed.
                    if (SimulateReadingSimStatus())
                    {
                        bResult = true;
                    }
                    else
                    {
                        CLog.writeError("SimulateReadingSimStatus returned error", HokusaiLogInfo.MethodName(), 0);
                    }
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }

            return bResult;
        }

        /// <summary>
        /// Starts at UnknownError, so any path that does not assign a code (null interface, missing
        /// simulated value, exception) reports UnknownError.
        /// </summary>
        public static WanReturnCode ProvisionWanCard()
        {
            WanReturnCode wcRtnCode = WanReturnCode.UnknownError; // Unknown return code
            try
            {
                if (!SimulatingHardware())
                {
                    if (null != WanInterface)
                    {
                        int iResult;
                        wcRtnCode = WanInterface.DWIFWcProvisionWanCard(out iResult);
                        // The detail code is stored even when the call fails, so
                        // ProvisioningErrorCode always reflects the latest hardware attempt.
                        WanConfiguration.ProvisioningErrorCode = iResult;
                        if (wcRtnCode != WanReturnCode.Ok)
                        {
                            CLog.writeError("DWIFWcProvisionWanCard returned error " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                        }
                    }
                    else
                    {
                        CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                    }
                }
                else
                {
                    // The simulated result is one integer used both as the stored error code and
                    // as the success test. A value equal to (int)WanReturnCode.Ok gives Ok, and
                    // any other value keeps UnknownError.
                    object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.ProvisioningResult);
                    if (simValue != null)
                    {
                        // The unboxing cast throws InvalidCastException if the registry value is
                        // not a boxed int; the catch below logs it and UnknownError is returned.
                        WanConfiguration.ProvisioningErrorCode = (int)simValue;
                        if (WanConfiguration.ProvisioningErrorCode == (int)WanReturnCode.Ok)
                        {
                            wcRtnCode = WanReturnCode.Ok;
                        }
                    }
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }

            return wcRtnCode;
        }

        /// <summary>
        /// On hardware the activation state is stored whatever the return code. In simulation a
        /// missing registry value returns UnknownError and leaves ActivationState unchanged.
        /// </summary>
        public static WanReturnCode RetrieveActivationStatus()
        {
            WanReturnCode wcRtnCode = WanReturnCode.UnknownError; // Unknown return code
            try
            {
                WC_ActivationState activationState = WC_ActivationState.WC_ACTIVATION_STATE_UNKNOWN; // Unknown Activation State

                if (!SimulatingHardware())
                {
                    // This branch calls the interface without the null check used by the
                    // neighbouring methods.
                    wcRtnCode = WanInterface.DWIFWcGetActivationState(out activationState);
                    WanConfiguration.ActivationState = activationState;
                }
                else
                {
                    object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.ActivationState);
                    if (simValue != null)
                    {
                        WanConfiguration.ActivationState = (WC_ActivationState)simValue;
                        wcRtnCode = WanReturnCode.Ok;
                    }
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }

            return wcRtnCode;
        }

        /// <summary>
        /// Reads two integers from the card and casts them to ProvisioningState and
        /// ProvisioningFailure with no range check, so an undefined number is kept as an unnamed
        /// enum value.
        /// </summary>
        public static WanReturnCode RetrieveProvisioningStatus()
        {
            WanReturnCode wcRtnCode = WanReturnCode.UnknownError; // Unknown return code
            try
            {
                if (!SimulatingHardware())
                {
                    if (null != WanInterface)
                    {
                        int provisioningState;
                        int provisioningFailureReason;
                        wcRtnCode = WanInterface.DWIFWcGetProvisioningStatus(out provisioningState, out provisioningFailureReason);
                        // Both values are stored before the return code is checked, so a failed
                        // call still overwrites the configuration.
                        WanConfiguration.ProvisioningState = (ProvisioningState)provisioningState;
                        WanConfiguration.ProvisioningFailureReason = (ProvisioningFailure)provisioningFailureReason;
                        if (wcRtnCode != WanReturnCode.Ok)
                        {
                            CLog.writeError("DWIFWcGetProvisioningStatus returned error " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                        }
                    }
                    else
                    {
                        CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                    }
                }
                else
                {
                    // Each simulated value is optional and is applied on its own; a missing entry
                    // keeps the earlier configuration value.
                    object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.ProvisioningState);
                    if (simValue != null)
                    {
                        WanConfiguration.ProvisioningState = (ProvisioningState)simValue;
                    }

                    simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.ProvisioningFailureReason);
                    if (simValue != null)
                    {
                        WanConfiguration.ProvisioningFailureReason = (ProvisioningFailure)simValue;
                    }

                    // Simulation reports Ok even when neither registry entry exists.
                    wcRtnCode = WanReturnCode.Ok;
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }

            return wcRtnCode;
        }

        /// <summary>
        /// Passes both integers to DWIFWcRelease unchanged. The simulator always succeeds without
        /// touching anything.
        /// </summary>
        public static bool ReleaseWanCard(int radioState, int reuseWanCardResource)
        {
            bool bResult = false;
            try
            {
                if (!SimulatingHardware())
                {
                    if (null != WanInterface)
                    {
                        WanReturnCode wcRtnCode = WanInterface.DWIFWcRelease(radioState, reuseWanCardResource);
                        // E_SOFTWARE_SWITCH_OFF counts as a successful release along with Ok.
                        if (wcRtnCode == WanReturnCode.Ok || wcRtnCode == WanReturnCode.E_SOFTWARE_SWITCH_OFF)
                        {
                            bResult = true;
                        }
                        else
                        {
                            CLog.writeError("DWIFWcRelease returned error code: " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                        }
                    }
                    else
                    {
                        CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                    }
                }
                else
                {
                    bResult = true;
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }

            return bResult;
        }

        /// <summary>
        /// A true result means the PIN reached the card or simulator, not that it was accepted. A
        /// rejected PIN shows up only as WanConfiguration.LastError set to E_SIM_PIN_FAILURE.
        /// </summary>
        private static bool SendPinToSIM(string pin)
        {
            bool bResult = false;
            try
            {
                // A null or empty PIN returns false without contacting the card or the simulator.
                if (!string.IsNullOrEmpty(pin))
                {
                    if (!SimulatingHardware())
                    {
                        if (null != WanInterface)
                        {
                            WanReturnCode wcRtnCode = WanInterface.DWIFWcVerifySim(pin);
                            if (wcRtnCode == WanReturnCode.Ok)
                            {
                                // SavedPin changes only when the card accepts the PIN.
                                SavedPin = pin;
                            }
                            else
                            {
                                // Firmware doesn't tell us if the failure
                                // is due to incorrect PIN or other failures.
                                WanConfiguration.LastError = WanReturnCode.E_SIM_PIN_FAILURE;
                            }

                            // Set on both the accepted and the rejected path; only a missing
                            // interface or an exception makes this method return false.
                            bResult = true;
                        }
                        else
                        {
                            CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                        }
                    }
                    else
                    {
                        // With unBlocking false, a PIN that matches the registry PIN moves the
                        // simulated SimState to PinDisabled. A mismatch uses up one simulated
                        // retry.
                        WanReturnCode wanRc = SimulateUnlockingSim(pin, false);
                        if (wanRc == WanReturnCode.Ok)
                        {
                            SavedPin = pin;
                        }
                        else
                        {
                            WanConfiguration.LastError = WanReturnCode.E_SIM_PIN_FAILURE;
                        }
                        bResult = true;
                    }
                }
                else
                {
                    CLog.writeError("pin is null or empty", HokusaiLogInfo.MethodName(), 0);
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Re-reads SIM status after a PIN was sent. Returns false only when the status read or the
        /// follow-up configuration read fails, so every SIM state, blocked ones included, can yield
        /// true.
        /// </summary>
        private static bool RetrieveNewSimState()
        {
            bool bResult = false;
            try
            {
                if (RetrieveSimState())
                {
                    // These four states are treated as a usable SIM here, in UnblockSim and in
                    // ReadWanHardwareValues; a change to this set has to be made in all three
                    // places.
                    if (WanConfiguration.WanSimStatus == SimStatus.Ready ||            //0
                        WanConfiguration.WanSimStatus == SimStatus.PinDisabled ||      //14
                        WanConfiguration.WanSimStatus == SimStatus.NetworkSimLocked || //13
                        WanConfiguration.WanSimStatus == SimStatus.SimLocked)  //12
                    {
                        // On hardware a usable SIM triggers a full reread of identifiers and
                        // MCC/MNC. In simulation nothing more is read.
                        if (!SimulatingHardware())
                        {
                            bResult = RetrieveWanConfiguration();
                        }
                        else
                        {
                            bResult = true;
                        }
                    }
                    else
                    {
                        // SimVerifyError additionally records E_SIM_UNKNOWN_FAILURE in LastError,
                        // replacing any PIN failure SendPinToSIM set a moment earlier.
                        if (WanConfiguration.WanSimStatus == SimStatus.SimVerifyError)
                        {
                            WanConfiguration.LastError = WanReturnCode.E_SIM_UNKNOWN_FAILURE;
                        }
                        bResult = true;
                    }
                }
                else
                {
                    CLog.writeError("RetrieveSimState returned error", HokusaiLogInfo.MethodName(), 0);
                }

            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// The &amp;&amp; short-circuits, so SIM status is not re-read when the PIN could not be
        /// sent. Trace for a wrong PIN on hardware: SendPinToSIM returns true with LastError
        /// E_SIM_PIN_FAILURE, RetrieveNewSimState reads a locked status and returns true, and
        /// UnlockSim returns true. Callers must inspect LastError and WanSimStatus for the real
        /// outcome.
        /// </summary>
        public static bool UnlockSim(string pin)
        {
            bool bResult = false;
            try
            {
                if (SendPinToSIM(pin) && RetrieveNewSimState())
                {
                    bResult = true;
                }
                else
                {
                    CLog.writeError("Error occurred unlocking SIM", HokusaiLogInfo.MethodName(), 0);
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Unlike UnlockSim, neither code is checked for null or empty here. The result of the
        /// unblock attempt goes into LastError, and the return value only reports whether the
        /// follow-up status and configuration reads worked.
        /// </summary>
        public static bool UnblockSim(string unblockCode, string pin)
        {
            bool bResult = false;
            try
            {

                if (!SimulatingHardware())
                {
                    if (null != WanInterface)
                    {
                        WanReturnCode wcRtnCode = WanInterface.DWIFWcUnBlockSim(unblockCode, pin);
                        // The raw return code becomes LastError, so a success also overwrites an
                        // earlier error with Ok.
                        WanConfiguration.LastError = wcRtnCode;
                        if (wcRtnCode == WanReturnCode.Ok)
                        {
                            SavedPin = pin;
                        }
                    }
                    else
                    {
                        CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                    }
                }
                else
                {
                    // In simulation the unblock code, not the new PIN, is compared with the
                    // registry PIN. With unBlocking true a match sets the simulated SimState to
                    // PinVerified; the new PIN is only kept in SavedPin and is not written to the
                    // registry.
                    WanReturnCode wanRc = SimulateUnlockingSim(unblockCode, true);
                    if (wanRc == WanReturnCode.Ok)
                    {
                        SavedPin = pin;
                        WanConfiguration.LastError = wanRc;
                    }
                    else
                    {
                        WanConfiguration.LastError = WanReturnCode.E_SIM_PIN_FAILURE;
                    }
                }

                // Status is re-read even after a rejected code, so WanSimStatus and the retry
                // count show the card's state after the attempt.
                if (RetrieveSimState())
                {
                    if (WanConfiguration.WanSimStatus == SimStatus.Ready ||            //0
                        WanConfiguration.WanSimStatus == SimStatus.PinDisabled ||      //14
                        WanConfiguration.WanSimStatus == SimStatus.NetworkSimLocked || //13
                        WanConfiguration.WanSimStatus == SimStatus.SimLocked)  //12
                    {
                        // Same usable-state rule as RetrieveNewSimState. Only real hardware
                        // rereads the full configuration.
                        if (!SimulatingHardware())
                        {
                            if (RetrieveWanConfiguration())
                            {
                                bResult = true;
                            }
                            else
                            {
                                CLog.writeError("GetWanConfiguration returned error", HokusaiLogInfo.MethodName(), 0);
                            }
                        }
                        else
                        {
                            bResult = true;
                        }
                    }
                    else
                    {
                        // Any other state, including a SIM still blocked, returns true; the
                        // unblock result is left in LastError.
                        bResult = true;
                    }
                }
                else
                {
                    CLog.writeError("RetrieveSimState returned error", HokusaiLogInfo.MethodName(), 0);
                }

            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// On hardware the result follows the card, and LastError is set on every path: the card's
        /// code, or UnknownError for a missing interface or an empty PIN. The simulator compares
        /// against the registry PIN and may not set LastError when no PIN is stored there.
        /// </summary>
        public static bool EnablePin(string pin)
        {
            bool bResult = false;
            try
            {
                if (!SimulatingHardware())
                {
                    if (null != WanInterface)
                    {
                        // The interface is checked before the PIN, so with both missing the logged
                        // reason is the null interface.
                        if (!string.IsNullOrEmpty(pin))
                        {
                            WanReturnCode wcRtnCode = WanInterface.DWIFWcEnableSimPin(pin);
                            WanConfiguration.LastError = wcRtnCode;
                            if (wcRtnCode == WanReturnCode.Ok)
                            {
                                bResult = true;
                            }
                            else
                            {
                                CLog.writeError("DWIFWcEnableSimPin returned error: " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                            }
                        }
                        else
                        {
                            CLog.writeError("pin is null or empty", HokusaiLogInfo.MethodName(), 0);
                            WanConfiguration.LastError = WanReturnCode.UnknownError;
                        }
                    }
                    else
                    {
                        CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                        WanConfiguration.LastError = WanReturnCode.UnknownError;
                    }
                }
                else
                {
                    // An empty PIN is passed to the simulator unchecked, where it simply fails to
                    // match a stored PIN.
                    bResult = SimulateEnablingSim(pin);
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Mirrors EnablePin: hardware calls set LastError on every path, and simulation defers to
        /// the registry PIN comparison.
        /// </summary>
        public static bool DisablePin(string pin)
        {
            bool bResult = false;
            try
            {
                if (!SimulatingHardware())
                {
                    if (null != WanInterface)
                    {
                        if (!string.IsNullOrEmpty(pin))
                        {
                            WanReturnCode wcRtnCode = WanInterface.DWIFWcDisableSimPin(pin);
                            WanConfiguration.LastError = wcRtnCode;
                            if (wcRtnCode == WanReturnCode.Ok)
                            {
                                bResult = true;
                            }
                            else
                            {
                                CLog.writeError("DWIFWcDisableSimPin returned error: " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                            }
                        }
                        else
                        {
                            CLog.writeError("pin is null or empty", HokusaiLogInfo.MethodName(), 0);
                            WanConfiguration.LastError = WanReturnCode.UnknownError;
                        }
                    }
                    else
                    {
                        CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                        WanConfiguration.LastError = WanReturnCode.UnknownError;
                    }
                }
                else
                {
                    bResult = SimulateDisablingSim(pin);
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// On hardware success SavedPin moves to newPin. Empty input is logged but, unlike
        /// EnablePin and DisablePin, leaves LastError untouched.
        /// </summary>
        public static bool ChangePin(string oldPin, string newPin)
        {
            bool bResult = false;
            try
            {
                if (!SimulatingHardware())
                {
                    if (null != WanInterface)
                    {
                        if (!string.IsNullOrEmpty(oldPin) && !string.IsNullOrEmpty(newPin))
                        {
                            WanReturnCode wcRtnCode = WanInterface.DWIFWcChangeSimPin(oldPin, newPin);
                            WanConfiguration.LastError = wcRtnCode;
                            if (wcRtnCode == WanReturnCode.Ok)
                            {
                                SavedPin = newPin;
                                bResult = true;
                            }
                            else
                            {
                                CLog.writeError("DWIFWcChangeSimPin returned error: " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                            }
                        }
                        else
                        {
                            // With both PINs empty, only the old PIN is reported.
                            if (string.IsNullOrEmpty(oldPin))
                            {
                                CLog.writeError("oldPin is null or empty", HokusaiLogInfo.MethodName(), 0);
                            }
                            else
                            {
                                CLog.writeError("newPin is null or empty", HokusaiLogInfo.MethodName(), 0);
                            }
                        }
                    }
                    else
                    {
                        CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                    }
                }
                else
                {
                    // A simulated success only rewrites the registry PIN; SavedPin is not changed
                    // on this path.
                    bResult = SimulateChangingPin(oldPin, newPin);
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Initialize WAN hardware
        /// </summary>
        /// <param name="_bIsResume">true if resuming</param>
        /// <returns>true of success, false on failure</returns>
        public static bool WanInitialize(bool _bIsResume)
        {
            bool bResult = false;
            try
            {
                // Runs a fixed chain in which each step starts only after the previous one
                // returned Ok: InitializeAPI, optional control request, DWIFWcInitialize with the
                // resume flag, radio state read, and if needed radio on plus readiness wait. A
                // failure at any step logs its code and returns false, leaving the later steps
                // unrun.
                if (!SimulatingHardware())
                {
                    if (null != WanInterface)
                    {
                        if (WanInterface.InitializeAPI())
                        {
                            WanReturnCode wcRtnCode;
                            // The control request is made only when the registry says it is
                            // needed; otherwise the chain goes on as if it had returned Ok.
                            if (WanRegistryAccess.IsACInstalled())
                            {
                                wcRtnCode = WanInterface.DWIFRequestControlFromAC(ApplicationName);
                            }
                            else
                            {
                                wcRtnCode = WanReturnCode.Ok;
                            }

                            if (wcRtnCode == WanReturnCode.Ok)
                            {

                                wcRtnCode = WanInterface.DWIFWcInitialize(_bIsResume);
                                if (wcRtnCode == WanReturnCode.Ok)
                                {
                                    WanRadioStatus radioState;
                                    // The branch below depends only on the reported radio state.
                                    wcRtnCode = WanInterface.DWIFWcGetRadioState(out radioState);
                                    if (radioState == WanRadioStatus.On)
                                    {
                                        // KeepRadioOnAtClose is true only when the radio was
                                        // already on here; when this method had to switch it on,
                                        // it is false.
                                        WanConfiguration.KeepRadioOnAtClose = true;
                                        bResult = true;
                                    }
                                    else
                                    {
                                        WanConfiguration.KeepRadioOnAtClose = false;
                                        // Turning the radio on can leave the card still
                                        // initializing, hence the wait that follows. The
                                        // already-on path skips that wait.
                                        wcRtnCode = WanInterface.DWIFWcSetRadioState(WanRadioStatus.On);
                                        if (wcRtnCode == WanReturnCode.Ok)
                                        {
                                            // Waits up to 20 seconds; a card reported as not
                                            // detected also counts as ready.
                                            if (WaitForWanCardToBeReady())
                                            {
                                                bResult = true;
                                            }
                                            else
                                            {
                                                CLog.writeError("WanHardware never became ready", HokusaiLogInfo.MethodName(), 0);
                                            }
                                        }
                                        else
                                        {
                                            CLog.writeError("Error turning radio on, returned code: " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                                        }
                                    }
                                }
                                else
                                {
                                    CLog.writeError("DWIFWcInitialize failed, returned code: " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                                }
                            }
                            else
                            {
                                CLog.writeError("DWIFRequestControlFromAC failed, returned code: " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                            }
                        }
                        else
                        {
                            CLog.writeError("InitializeAPI failed", HokusaiLogInfo.MethodName(), 0);
                        }
                    }
                    else
                    {
                        CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                    }
                }
                else
                {
                    // Simulation skips every step, including radio handling, and leaves
                    // KeepRadioOnAtClose as it was.
                    bResult = true;
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Dispatches to the hardware or simulated reader. Both fill the identifier fields of
        /// WanConfiguration, and the hardware reader also relies on WanConfiguration.IsCarrierGsm
        /// being set first.
        /// </summary>
        public static bool RetrieveWanConfiguration()
        {
            bool bResult = false;
            try
            {
                if (!SimulatingHardware())
                {
                    if (ReadWanHardwareValues())
                    {
                        bResult = true;
                    }
                    else
                    {
                        CLog.writeError("ReadWanHardwareValues returned error", HokusaiLogInfo.MethodName(), 0);
                    }
                }
                else
                {
                    if (ReadWanSimulatedValues())
                    {
                        bResult = true;
                    }
                    else
                    {
                        CLog.writeError("ReadWanSimulatedValues returned error", HokusaiLogInfo.MethodName(), 0);
                    }
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Returns true without doing anything while Resuming or when the hardware is not one of
        /// the supported models. When HokusaiLogInfo.IsValueValid rejects firmwareValue against 0
        /// and 9, it returns false with no log entry. Simulation accepts any valid value.
        /// </summary>
        public static bool UpdateFirmware(int firmwareValue)
        {
            bool bResult = false;
            try
            {
                // Short-circuit: the hardware check is not evaluated while resuming.
                if (!Resuming && WanHardwareSupportsFirmwareUpdate())
                {
                    if (HokusaiLogInfo.IsValueValid(firmwareValue, MinFirmwareValue, MaxFirmwareValue))
                    {
                        if (!SimulatingHardware())
                        {
                            if (null != WanInterface)
                            {
                                WanReturnCode wcRtnCode = WanInterface.DWIFWcUpdateFW(firmwareValue);
                                if (wcRtnCode == WanReturnCode.Ok)
                                {
                                    bResult = true;
                                }
                                else
                                {
                                    CLog.writeError("DWIFWcUpdateFW returned error. Code = " + wcRtnCode.ToString()
                                        + ", FW value = " + firmwareValue.ToString(CultureInfo.InvariantCulture),
                                        HokusaiLogInfo.MethodName(), 0);
                                }
                            }
                            else
                            {
                                CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                            }
                        }
                        else
                        {
                            bResult = true;
                        }
                    }
                }
                else
                {
                    // Skipping the update counts as success, so callers cannot tell an update from
                    // a skip by the return value.
                    bResult = true;
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }

            return bResult;
        }

        /// <summary>
        /// Starts at Ok, so simulation returns Ok without doing anything. If the card call throws,
        /// the exception is logged and Ok is still returned, because the variable keeps its initial
        /// value.
        /// </summary>
        public static WanReturnCode UpdatePreferredRoamingList()
        {
            WanReturnCode wcRtnCode = WanReturnCode.Ok;
            try
            {
                // Not support simulating this.
                if (!SimulatingHardware())
                {
                    wcRtnCode = WanInterface.DWIFWcUpdateNetworkParams();
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }

            return wcRtnCode;
        }

        /// <summary>
        /// Stores the PRL version only on success. In simulation the registry PrlVersion entry is
        /// required, and without it the method returns false. ReadWanHardwareValues calls this for
        /// non-GSM carriers and ReadWanSimulatedValues calls it every time.
        /// </summary>
        public static bool RetrievePrlVersion()
        {
            bool bResult = false;
            try
            {
                // The sentinel serves only as a starting value here; both branches overwrite it
                // before it is stored.
                int prlVersion = NotSimulating;
                if (!SimulatingHardware())
                {
                    WanReturnCode wcRtnCode = WanInterface.DWIFWcGetPrlVersion(out prlVersion);
                    if (wcRtnCode == WanReturnCode.Ok)
                    {
                        WanConfiguration.PrlVersion = prlVersion;
                        bResult = true;
                    }
                    else
                    {
                        CLog.writeError("DWIFWcGetPrlVersion returned error: " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                    }
                }
                else
                {
                    object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.PrlVersion);
                    if (simValue != null)
                    {
                        prlVersion = (int)simValue;
                        WanConfiguration.PrlVersion = prlVersion;
                        bResult = true;
                    }
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }

            return bResult;
        }


        /// <summary>
        /// Reads WanConfiguration.HardwareId as already set; exactly three hardware ids allow a
        /// firmware update.
        /// </summary>
        private static bool WanHardwareSupportsFirmwareUpdate()
        {
            bool bResult = false;
            try
            {
                if (WanConfiguration.HardwareId == WanHardwareId.Novatel_U620L || WanConfiguration.HardwareId == WanHardwareId.Pantech_U830 || WanConfiguration.HardwareId== WanHardwareId.Novatel_U678L)
                {
                    bResult = true;
                }

            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Uses a per-value registry override that is independent of SimulatingHardware. Examples:
        /// registry 1 gives true without calling the card, 0 or 2 gives false, and absent or -1
        /// asks the card, where Ok means true.
        /// </summary>
        public static bool RetrieveInternetState()
        {
            bool bResult = false;
            try
            {
                int iInternetState = NotSimulating;
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.InternetAvailable);
                if (simValue != null)
                {
                    iInternetState = (int)simValue;
                }

                if (NotSimulating == iInternetState)
                {
                    WanReturnCode wcRtnCode = WanInterface.DWIFWcIsInternetAvailable();
                    if (wcRtnCode == WanReturnCode.Ok)
                    {
                        iInternetState = 1;
                    }
                }
                // Only the value 1 means available, whether it came from the registry or was set
                // after an Ok from the card.
                bResult = (iInternetState == 1);
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Same override pattern as RetrieveInternetState, using HardwareSwitchState. The card
        /// answers through its return code, and only E_HARDWARE_SWITCH_ON maps to true.
        /// </summary>
        public static bool RetrieveHardwareSwitchState()
        {
            bool bResult = false;
            try
            {
                int iHardwareSwitchState = NotSimulating;
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.HardwareSwitchState);
                if (simValue != null)
                {
                    iHardwareSwitchState = (int)simValue;
                }

                if (NotSimulating == iHardwareSwitchState)
                {
                    WanReturnCode wcRtnCode = WanInterface.DWIFWcRadioHwSwitchStatus();
                    if (wcRtnCode == WanReturnCode.E_HARDWARE_SWITCH_ON)
                    {
                        iHardwareSwitchState = 1;
                    }
                }
                bResult = (iHardwareSwitchState == 1);
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Reads the same registry HardwareId that SimulatingHardware checks, so a simulated id
        /// both turns on simulation and is returned here. Any value other than -1 is cast to
        /// WanHardwareId without a range check.
        /// </summary>
        public static WanHardwareId RetrieveHardwareId()
        {
            WanHardwareId hardwareId = WanHardwareId.Invalid;
            try
            {
                int iHardwareId = NotSimulating;
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.HardwareId);
                if (simValue != null)
                {
                    iHardwareId = (int)simValue;
                }

                if (NotSimulating == iHardwareId)
                {
                    if (null != WanInterface)
                    {
                        WanReturnCode wcRtnCode = WanReturnCode.Ok;
                        // On an error return, the id written to the out parameter is still
                        // returned, after the error is logged.
                        wcRtnCode = WanInterface.DWIFWcGetHwID(out hardwareId);
                        if (wcRtnCode != WanReturnCode.Ok)
                        {
                            CLog.writeError("DWIFWcGetHwID returned error: " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                        }
                    }
                    else
                    {
                        CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                    }
                }
                else
                {
                    hardwareId = (WanHardwareId)iHardwareId;
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return hardwareId;
        }

        #endregion

        #region private methods
        /// <summary>
        /// Runs when the card raises its event and shows a localized modal message saying a
        /// firmware update is running. MessageBox.Show blocks the raising thread until the user
        /// closes it; the event arguments are not used.
        /// </summary>
        private static void EriccsonEventhandler(object src, WWANEventArgs args)
        {
            try
            {
                string msg = StringResAccess.GetString("IDS_FIRMWARE_UPDATE_IN_PROGRESS");
                string caption = StringResAccess.GetString("APP_TITLE");
                MessageBoxButton bt = MessageBoxButton.OK;
                MessageBoxImage msgBtn = MessageBoxImage.Information;
                MessageBox.Show(msg, caption, bt, msgBtn);
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
        }

        /// <summary>
        /// A registry ReadyState other than -1 is returned directly as a WanReturnCode, which lets
        /// a test force any readiness answer. If an exception occurs, UnknownError is returned,
        /// which ends the wait loop as a failure.
        /// </summary>
        private static WanReturnCode RetrieveWanCardState()
        {
            WanReturnCode wcRtnCode = WanReturnCode.UnknownError; // Unknown return code
            try
            {
                int iActualState = NotSimulating;
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.ReadyState);
                if (simValue != null)
                {
                    iActualState = (int)simValue;
                }
                if (NotSimulating == iActualState)
                {
                    // Get read state from real API.
                    wcRtnCode = WanInterface.DWIFWcIsReady();
                }
                else
                {
                    wcRtnCode = (WanReturnCode)iActualState;
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return wcRtnCode;
        }

        /// <summary>
        /// Check state of WAN hardware until ready or until it times out.
        /// </summary>
        /// <returns>true if successful, false if still not ready</returns>
        private static bool WaitForWanCardToBeReady()
        {
            bool bResult = false;
            try
            {
                WanReturnCode wcRtnCode = WanReturnCode.UnknownError;
                // Elapsed time is the difference of two Environment.TickCount readings in
                // milliseconds. In the default unchecked context that difference stays correct
                // when TickCount wraps past int.MaxValue.
                int iTimeInit = System.Environment.TickCount;
                int iCurrentTime = iTimeInit;
                // This loop will end when the WAN state is ready, or when the time elapsed is greater than the timeout
                do
                {
                    // Polls back to back with no delay between calls. Any code other than
                    // E_INITIALIZING ends the loop at once, success or not.
                    wcRtnCode = RetrieveWanCardState();
                    if (wcRtnCode != WanReturnCode.E_INITIALIZING)
                    {
                        break;
                    }

                    // Only polls that still answer E_INITIALIZING refresh the clock. After 20000
                    // ms of that answer the loop exits with E_INITIALIZING, which fails the check
                    // below.
                    iCurrentTime = System.Environment.TickCount;
                } while (iCurrentTime - iTimeInit < TimeoutForWanCardToBeReady);

                // Ok and E_NOT_DETECTED both count as ready. Any other code, such as a state that
                // stayed E_INITIALIZING for the whole timeout, logs and returns false.
                if (wcRtnCode == WanReturnCode.E_NOT_DETECTED || wcRtnCode == WanReturnCode.Ok)
                {
                    bResult = true;
                }
                else
                {
                    CLog.writeError("Hardware never got into ready state. State = " + wcRtnCode.ToString(), HokusaiLogInfo.MethodName(), 0);
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Determines whether to use the simulator.
        /// </summary>
        /// <returns>true if registry contains simulated hardware id value, otherwise false</returns>
        private static bool SimulatingHardware()
        {
            bool bResult = false;
            try
            {
                object simValue = null;
                // The registry is read on every call, so changing the value switches between
                // hardware and simulation between calls. Absent or -1 gives false, any other int
                // gives true, and a non-int value throws InvalidCastException, which is logged and
                // gives false.
                simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.HardwareId);
                if (simValue != null && (int)simValue != NotSimulating)
                {
                    bResult = true;
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Reads the card property block into WanConfiguration, then branches on IsCarrierGsm. GSM
        /// reads SIM status and, for a usable SIM, MCC/MNC; other carriers read the PRL version.
        /// Any failed call along the chain returns false, though fields copied before the failure
        /// stay updated.
        /// </summary>
        private static bool ReadWanHardwareValues()
        {
            bool bResult = false;
            try
            {
                if (null != WanInterface)
                {
                    WC_CARD_INFO pDevInfo;
                    WanReturnCode wcRtnCode = WanInterface.DWIFWcGetWanProperties(out pDevInfo);
                    if (wcRtnCode == WanReturnCode.Ok)
                    {
                        // The card's strESN field is stored as the Meid.
                        WanConfiguration.Meid = pDevInfo.strESN;
                        WanConfiguration.DriverVersion = pDevInfo.strDriverVersion;
                        WanConfiguration.FirmwareVersion = pDevInfo.strFirmwareVersion;
                        WanConfiguration.Iccid = pDevInfo.strIccId;
                        WanConfiguration.Imei = pDevInfo.strImei;
                        WanConfiguration.Imsi = pDevInfo.strImsi;

                        // IsCarrierGsm must be correct before this call, because it decides
                        // between the SIM-based and the PRL-based identity read.
                        if (WanConfiguration.IsCarrierGsm)
                        {
                            if (RetrieveSimState())
                            {
                                if (WanConfiguration.WanSimStatus == SimStatus.Ready ||                 //0
                                    WanConfiguration.WanSimStatus == SimStatus.PinDisabled ||           //14
                                    WanConfiguration.WanSimStatus == SimStatus.NetworkSimLocked ||      //13
                                    WanConfiguration.WanSimStatus == SimStatus.SimLocked)               //12
                                {
                                    int iMccmnc;
                                    // MCC/MNC comes back as an integer and is formatted with the
                                    // invariant culture.
                                    wcRtnCode = WanInterface.DWIFWcGetSIMInfo(out iMccmnc);
                                    if (wcRtnCode == WanReturnCode.Ok)
                                    {
                                        // Throw away any leading zeroes to conform to toolset.
                                        WanConfiguration.HardwareMccmnc = iMccmnc.ToString(CultureInfo.InvariantCulture);
                                        bResult = true;
                                    }
                                    else
                                    {
                                        CLog.writeError("DWIFWcGetSIMInfo returned error", HokusaiLogInfo.MethodName(), 0);
                                    }
                                }
                                else
                                {
                                    // Cannot read Mccmnc from the hardware yet.
                                    bResult = true;
                                }
                            }
                            else
                            {
                                CLog.writeError("RetrieveSimState returned error", HokusaiLogInfo.MethodName(), 0);
                            }
                        }
                        else
                        {
                            // For non-GSM carriers the result is the PRL read alone;
                            // HardwareMccmnc is not touched.
                            bResult = RetrievePrlVersion();
                        }
                    }
                    else
                    {
                        CLog.writeError("DWIFWcGetWanProperties returned " + 
                                        wcRtnCode.ToString(),
                                        HokusaiLogInfo.MethodName(), 0);
                    }
                }
                else
                {
                    CLog.writeError("WanInterface is null", HokusaiLogInfo.MethodName(), 0);
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Each identifier is set from its own registry entry, with an empty string where the entry
        /// is missing, so earlier values are always overwritten. After that, both SimState and
        /// PrlVersion must exist in the registry.
        /// </summary>
        private static bool ReadWanSimulatedValues()
        {
            bool bResult = false;
            try
            {
                WanConfiguration.Meid = SimulateReadingMeid();
                WanConfiguration.HardwareMccmnc = SimulateReadingMccmnc();
                WanConfiguration.DriverVersion = SimulateReadingDriverVersion();
                WanConfiguration.FirmwareVersion = SimulateReadingFirmwareVersion();
                WanConfiguration.Iccid = SimulateReadingIccid();
                WanConfiguration.Imei = SimulateReadingImei();
                WanConfiguration.Imsi = SimulateReadingImsi();
                // The && short-circuits: PRL is not read when SimState is missing. The log line
                // names the SIM read even when the PRL read is the one that failed.
                if (SimulateReadingSimStatus() && RetrievePrlVersion())
                {
                    bResult = true;
                }
                else
                {
                    CLog.writeError("SimulateReadingSimStatus returned error", HokusaiLogInfo.MethodName(), 0);
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// Temporarily a constant string to display on the GUI 
        private static bool SimulateReadingCarrierNameFromSIMCard()
        {
            // The caller ignores this return value.
            WanConfiguration.CarrierNameInSIMCard = WanHardwareAbstraction.EVRITRA_MOBILE_ACCESS_CARRIER_NAME;
            
            return true;
        }

        /// <summary>
        /// SimState is required and is cast to SimStatus without a range check. SimRetries is
        /// optional, and when it is absent the previous retry count stays.
        /// </summary>
        private static bool SimulateReadingSimStatus()
        {
            bool bResult = false;
            try
            {
                int iSimStatus = NotSimulating;
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.SimState);
                if (simValue != null)
                {
                    iSimStatus = (int)simValue;
                    WanConfiguration.WanSimStatus = (SimStatus)iSimStatus;

                    simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.SimRetries);
                    // The retry count is read here and then changed in memory by the PIN
                    // simulators, which also write it back to the registry.
                    if ( simValue != null ) WanConfiguration.WanSimRetryCount = (int)simValue;
                        
                    bResult = true;
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Returns the registry string, or an empty string when the entry is absent. A non-string
        /// value throws InvalidCastException, which is logged, and the empty string is returned.
        /// </summary>
        private static string SimulateReadingMeid()
        {
            string sSimMeid = "";
            try
            {
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.Meid);
                if (simValue != null)
                { sSimMeid = (string)simValue; }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return sSimMeid;
        }

        /// <summary>
        /// Same pattern as SimulateReadingMeid but public. Both ReadWanSimulatedValues and outside
        /// callers can read the simulated MCC/MNC this way.
        /// </summary>
        public static string SimulateReadingMccmnc()
        {
            string sSimMccmnc = "";
            try
            {
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.Mccmnc);
                if (simValue != null)
                { sSimMccmnc = (string)simValue; }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return sSimMccmnc;
        }

        /// <summary>
        /// Same absent-or-empty rule, applied to the driver version entry.
        /// </summary>
        private static string SimulateReadingDriverVersion()
        {
            string sSimDriverVersion = "";
            try
            {
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.DriverVersion);
                if (simValue != null)
                { sSimDriverVersion = (string)simValue;}
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return sSimDriverVersion;
        }

        /// <summary>
        /// Public like SimulateReadingMccmnc; same absent-or-empty rule for the firmware version
        /// entry.
        /// </summary>
        public static string SimulateReadingFirmwareVersion()
        {
            string sSimFirmwareVersion = "";
            try
            {
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.FirmwareVersion);
                if (simValue != null)
                { sSimFirmwareVersion = (string)simValue; }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return sSimFirmwareVersion;
        }

        /// <summary>
        /// Same absent-or-empty rule, applied to the ICCID entry.
        /// </summary>
        private static string SimulateReadingIccid()
        {
            string sSimIccid = "";
            try
            {
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.Iccid);
                if (simValue != null)
                { sSimIccid  = (string)simValue; }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return sSimIccid ;
        }

        /// <summary>
        /// Same absent-or-empty rule, applied to the IMEI entry.
        /// </summary>
        private static string SimulateReadingImei()
        {
            string sSimImei = "";
            try
            {
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.Imei);
                if (simValue != null)
                { sSimImei = (string)simValue; }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return sSimImei ;
        }

        /// <summary>
        /// Same absent-or-empty rule, applied to the IMSI entry.
        /// </summary>
        private static string SimulateReadingImsi()
        {
            string sSimImsi = "";
            try
            {
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.Imsi);
                if (simValue != null)
                { sSimImsi = (string)simValue; }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return sSimImsi;
        }

        #region Emulator methods
        /// <summary>
        /// Simulates a PIN change against the registry PIN. With no PIN stored, it returns false
        /// and leaves LastError and the retry count untouched. On success only the registry PIN
        /// changes; LastError and SavedPin are not updated.
        /// </summary>
        private static bool SimulateChangingPin(string oldPin, string newPin)
        {
            bool bResult = false;
            try
            {
                // Get the current pin from the registry and compare
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.SimPin);
                if (simValue != null)
                {
                    string sPin = (string)simValue;
                    // String comparison is ordinal and case-sensitive, and a null oldPin never
                    // matches a stored string.
                    if (sPin != oldPin)
                    {
                        WanConfiguration.LastError = WanReturnCode.E_SIM_PIN_FAILURE;
                        // Trace with 3 retries and three wrong PINs: the count goes 2, 1, 0, and
                        // at 0 SimState becomes SimVerifyError. The test is equality with zero, so
                        // a count already at zero or below keeps dropping and never triggers the
                        // state change.
                        WanConfiguration.WanSimRetryCount--;
                        WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimRetries, WanConfiguration.WanSimRetryCount);
                        if ( WanConfiguration.WanSimRetryCount == 0 )
                        {
                            WanRegistryAccess.SetSimulatedValue(
                                WanSimulatorRegistryValue.SimState,
                                (int)SimStatus.SimVerifyError);
                            // The reset value goes to the registry only; the in-memory count stays
                            // 0 until the next SimulateReadingSimStatus reloads it.
                            WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimRetries, 10);
                        }
                        bResult = false;
                    }
                    else
                    {
                        WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimPin, newPin);
                        bResult = true;
                    }
                }
            }            
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Same mismatch and retry rules as SimulateChangingPin. A match sets LastError to Ok and
        /// writes PinDisabled as the simulated SimState.
        /// </summary>
        private static bool SimulateEnablingSim(string pin)
        {
            bool bResult = false;
            try
            {
                // Get the current pin from the registry and compare
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.SimPin);
                if (simValue != null)
                {
                    string sPin = (string)simValue;
                    if (sPin != pin)
                    {
                        WanConfiguration.LastError = WanReturnCode.E_SIM_PIN_FAILURE;
                        WanConfiguration.WanSimRetryCount--;
                        WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimRetries, WanConfiguration.WanSimRetryCount);
                        if (WanConfiguration.WanSimRetryCount == 0)
                        {
                            WanRegistryAccess.SetSimulatedValue(
                                WanSimulatorRegistryValue.SimState,
                                (int)SimStatus.SimVerifyError);
                            WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimRetries, 10);
                        }

                        bResult = false;
                    }
                    else
                    {
                        WanConfiguration.LastError = WanReturnCode.Ok;
                        WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimState, (int)SimStatus.PinDisabled);
                        bResult = true;
                    }
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        /// <summary>
        /// Same comparison and retry rules as SimulateEnablingSim; a match also writes PinDisabled
        /// and sets LastError to Ok.
        /// </summary>
        private static bool SimulateDisablingSim(string pin)
        {
            bool bResult = false;
            try
            {
                // Get the current pin from the registry and compare
                object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.SimPin);
                if (simValue != null)
                {
                    string sPin = (string)simValue;
                    if (sPin != pin)
                    {
                        WanConfiguration.LastError = WanReturnCode.E_SIM_PIN_FAILURE;
                        WanConfiguration.WanSimRetryCount--;
                        WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimRetries, WanConfiguration.WanSimRetryCount);
                        if (WanConfiguration.WanSimRetryCount == 0)
                        {
                            WanRegistryAccess.SetSimulatedValue(
                                WanSimulatorRegistryValue.SimState,
                                (int)SimStatus.SimVerifyError);
                            WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimRetries, 10);
                        }
                        bResult = false;
                    }
                    else
                    {
                        WanConfiguration.LastError = WanReturnCode.Ok;
                        WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimState, (int)SimStatus.PinDisabled);
                        bResult = true;
                    }
                }
            }
            catch (Exception exception)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), exception, 0);
            }
            return bResult;
        }

        // Unlock SIM Simulation.
        private static WanReturnCode SimulateUnlockingSim(string pin, bool unBlocking)
        {
            // Has no try/catch, so a non-string registry PIN throws to the caller, which catches
            // and logs it. With no PIN stored, it returns Ok without changing any state, so every
            // code is accepted.
            WanReturnCode rc = WanReturnCode.Ok;

            // Get the current pin from the registry and compare
            object simValue = WanRegistryAccess.GetSimulatedValue(WanSimulatorRegistryValue.SimPin);
            if (simValue != null)
            {
                string sPin = (string)simValue;
                if (sPin != pin)
                {
                    rc = WanReturnCode.E_SIM_PIN_FAILURE;
                    // A mismatch returns E_SIM_PIN_FAILURE and applies the same retry countdown
                    // and reset-to-10 rule as the other PIN simulators.
                    WanConfiguration.WanSimRetryCount--;
                    WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimRetries, WanConfiguration.WanSimRetryCount);
                    if (WanConfiguration.WanSimRetryCount == 0)
                    {
                        WanRegistryAccess.SetSimulatedValue(
                            WanSimulatorRegistryValue.SimState,
                            (int)SimStatus.SimVerifyError);
                        WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimRetries, 10);
                    }
                }
                else
                {
                    rc = WanReturnCode.Ok;
                    // unBlocking picks the state a correct code leaves behind: PinVerified after
                    // an unblock, PinDisabled after an ordinary unlock.
                    if (unBlocking) WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimState, (int)SimStatus.PinVerified);
                    else WanRegistryAccess.SetSimulatedValue(WanSimulatorRegistryValue.SimState, (int)SimStatus.PinDisabled);
                }
            }

            return rc;
        }
        #endregion

        /// <summary>
        /// Private so no instance can be created; every member is static.
        /// </summary>
        private WanHardwareAbstraction()
        {
        }
        #endregion
    }
}

/*
 * Gives the rest of the program one object for controlling a mobile broadband card, and also holds
 * static helpers for registry values and an external plugin. Most public DWIFWc methods send one
 * card operation either to native exports of wancom.dll or to a managed ErGsmif2 wrapper held in
 * m_IWWANDotNetInf. InitializeAPI must run first: it reads the hardware ID into m_HWID and sets
 * the two routing flags m_bIsDotNetInterface and m_bypassDotNetInterface, which later calls check.
 * DWIFWcInitialize then creates the wrapper when the flags call for one. Most public methods start
 * from a default return code and default out values, catch and log any exception through
 * _LogError, and return the code they held at that point. The static REG_ and REGTEST_ helpers
 * each open one registry subkey, read or write one value, close the subkey in finally, and fall
 * back to 0 or an empty string when the key, the value or its parse fails.
 */
using System;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.IO;
using System.Collections;
using System.Runtime.InteropServices;
using System.Net;
using System.Net.Sockets;
using System.ServiceProcess;
using Microsoft.Win32;
using System.Globalization;
using System.ComponentModel;
using Wananc;
using DetectWanIntUtils;
using BelnoBex;

namespace DetectWanInterface
{
    /// <summary>
    /// Instance state covers the card's hardware ID, the two routing flags, up to two wrapper
    /// objects, the stored event handler and the network-list counter; the static helpers share
    /// only the constants. The instance call order is InitializeAPI, then
    /// DWIFSubscribeToBelnoBexEvent if events are wanted, then DWIFWcInitialize, then the other
    /// DWIFWc calls, then DWIFWcRelease.
    /// </summary>
    public class DetectWanIF
    {
        /// <summary>
        /// Signature of the callback that DWIFWcWiMaxRegisterCSharpCallback passes to native code,
        /// which calls it with one integer event code. The class keeps no reference to the delegate
        /// it passes, so the caller must keep that delegate object reachable while it is
        /// registered; otherwise the garbage collector may reclaim it while native code still holds
        /// the function pointer.
        /// </summary>
        public delegate void WimaxCallback(
                                      Int32       nWimaxCallbackEvent);

        // hardware switch  
        private const string REG_KEY_HW_RADIO_SWITCH_DATA_PATH
               = "SYSTEM\\CurrentControlSet\\Services\\IBMPMSVC\\Parameters\\Notification";

        /// <summary>
        /// Per-user options key. The REG_ getters and setters open it under HKEY_CURRENT_USER, and
        /// REG_GetCustomMode opens the same path under HKEY_LOCAL_MACHINE. Setters use
        /// CreateSubKey, so the first write creates the key; getters use OpenSubKey and return
        /// their default while the key is absent.
        /// </summary>
        private const string REG_KEY_APPLICATION_DATA_PATH
                = "SOFTWARE\\Evritra\\MobileBroadbandConnect\\Options"; // user

        // local machine key
        private const string REG_KEY_APPLICATION_DATA_EXT_PATH
                = "SOFTWARE\\Evritra\\MobileBroadbandConnect\\Data"; // local machine

        // test debug key
        private const string REG_KEY_TESTDEBUG_PATH
                = "SOFTWARE\\Evritra\\MobileBroadbandConnect\\Testanc";

        /// <summary>
        /// Device enumeration key that REG_GetCardInfo reads under HKEY_LOCAL_MACHINE. Only its
        /// first subkey, in the order GetSubKeyNames returns them, is examined.
        /// </summary>
        private const string REG_KEY_SW_NET
                = "SYSTEM\\CurrentControlSet\\Enum\\SWMUXBUS\\SW_NET";

        /// <summary>
        /// DWORD written by REG_SetReminder and read back by REG_GetReminder with a direct int
        /// cast.
        /// </summary>
        private const string REG_VALUE_REMINDER
                = "Reminder";

        /// <summary>
        /// Holds 1 or 0, written from a bool by REG_SetShowAtStartupRadio and read with a direct
        /// int cast by REG_GetShowAtStartupRadio.
        /// </summary>
        private const string REG_VALUE_REMINDER_RADIO
                = "ReminderRadio";

        /// <summary>
        /// REG_GetCardInfo reads this name as a multi-string and keeps only its first entry;
        /// REGTEST_GetHardwareID reads the same name from the test key and parses it as a number.
        /// </summary>
        private const string REG_VALUE_HARDWARE_ID
                = "HardwareID";

        /// <summary>
        /// Manufacturer string that REG_GetCardInfo copies into the Mfg field of WC_CARD_INFO_EX.
        /// </summary>
        private const string REG_VALUE_MANUFACTURER
                = "Mfg";

        /// <summary>
        /// Description string read by REG_GetCardInfo; when the hardware ID, manufacturer and
        /// description all come back empty, this field is replaced by a localized text instead.
        /// </summary>
        private const string REG_VALUE_DEVICE_DESC
                = "DeviceDesc";

        /// <summary>
        /// Holds 1 or 0, written from a bool by REG_SetDoNotDisplayAccConnErrors and read with a
        /// direct int cast by REG_GetDoNotDisplayAccConnErrors.
        /// </summary>
        private const string REG_VALUE_NOSHOW_ACCCON
                = "NoShowAccConErrors"; // user options

        /// <summary>
        /// Same 1 or 0 scheme as NoShowAccConErrors, handled by the REG_ pair for third-party
        /// connection-manager errors.
        /// </summary>
        private const string REG_VALUE_NOSHOW_3RDPARTYCM
                = "NoShowOtherCMErrors"; // user options

        /// <summary>
        /// Culture string read by REG_GetCultureDebugKey; a missing value is returned as an empty
        /// string.
        /// </summary>
        private const string REG_VALUE_CULTURE_INFO
                = "CultureInfo";

        /// <summary>
        /// APN string, read and written as a plain string by REG_GetGsmAPN and REG_SetGsmAPN.
        /// </summary>
        private const string REG_VALUE_GSM_APN_INFO
                = "GsmAPN";

        /// <summary>
        /// User name string for the GSM custom settings, handled by REG_GetGsmUserName and
        /// REG_SetGsmUserName.
        /// </summary>
        private const string REG_VALUE_GSM_USERNAME_INFO
                = "GsmUserName";

        /// <summary>
        /// Password string for the GSM custom settings, stored as a plain registry string by
        /// REG_SetGsmPassword.
        /// </summary>
        private const string REG_VALUE_GSM_PASSWORD_INFO
                = "GsmPassword";

        /// <summary>
        /// First DNS server string for the GSM custom settings; REG_GetGsmDNS1 turns a missing
        /// value into an empty string.
        /// </summary>
        private const string REG_VALUE_GSM_DNS1_INFO
                    = "GsmDNS1";

        /// <summary>
        /// Authentication number. REG_SetGsmAuth never stores 0: it writes 99 in its place, so a
        /// reader sees 99 after a zero was set.
        /// </summary>
        private const string REG_VALUE_GSM_AUTH_INFO
                    = "GsmAuth";

        /// <summary>
        /// Holds 1 or 0; REG_GetUseCustomSettings maps any nonzero number to true.
        /// </summary>
        private const string REG_VALUE_GSM_USE_CUSTOM_SETTINGS_INFO
                    = "GsmUseCustomSettings";

        //Post Connect processing
        public const string REG_KEY_DALRADEX_PLGIN_PATH
                    = "Software\\Smith Micro\\BroadbandAccess Self Activation";

        public const string REG_VALUE_DALRADEX_PLGIN_FOLDER
                    = "InstallPath";

        /// <summary>
        /// AppPath value under REG_KEY_DALRADEX_PLGIN_PATH. _GetDalradexPlugInPath reads it from
        /// HKEY_LOCAL_MACHINE, and the SP_ methods launch the executable it names.
        /// </summary>
        public const string REG_VALUE_DALRADEX_PLGIN_PATH
                    = "AppPath";

        /// <summary>
        /// Key that SP_GetSignupType opens under HKEY_CURRENT_USER, not under the local-machine
        /// hive.
        /// </summary>
        public const string REG_KEY_DALRADEX_SIGNUP_TYPE
                    = "Software\\Smith Micro\\QuickAccess";

        /// <summary>
        /// Read with a direct int cast, so a string-typed value makes the cast throw and the signup
        /// type stays at NOT_DETECTED.
        /// </summary>
        public const string REG_VALUE_DALRADEX_SIGNUP_TYPE
                    = "ServicePlan";

        /// <summary>
        /// Argument that SP_DetectPostConnectStatus passes to the plugin; the plugin's exit code is
        /// returned to the caller as the connection type.
        /// </summary>
        public const string DALRADEX_PLUGIN_ARGS
                    = "-postconnect";

        /// <summary>
        /// Argument that SP_ResetSignup passes; the plugin is launched with a zero timeout, so
        /// nothing waits for it.
        /// </summary>
        public const string DALRADEX_PLUGIN_FORCEEXPIRE
            = "-forceexpire";

        /// <summary>
        /// Fixed argument string that SP_PostConnectLaunchActivation passes; the plugin is started
        /// without waiting, and its exit code is never read.
        /// </summary>
        public const string DALRADEX_PLUGIN_SIERRA_ARGS
            = "-t \"Sierra Wireless MC5725 Modem Device\" -w \"C:\\Program Files\\Dalradex Wireless\\Self Activation\\WMCSWI.dll\"";

        /// <summary>
        /// LCID that GetCurrentCultureInfo returns when the current UI culture cannot be read.
        /// </summary>
        private const int DEFAULT_LCID = 1033;
        /// <summary>
        /// Name returned as both the culture and its parent in that same fallback case.
        /// </summary>
        public const string DEFAULT_CULTURE = "en";

        // Added to allow the querying of Internet availability.
        static string ibmHostName = "www.ibm.com";
        /// <summary>
        /// DWIFWcIsInternetAvailable probes these host names in the order evritraHostName,
        /// ibmHostName, googleHostName; it only resolves the names through DNS and opens no
        /// connection.
        /// </summary>
        static string evritraHostName = "www.evritra.com";
        static string googleHostName = "www.google.com";

        /// <summary>
        /// Default placed in integer out parameters before a query runs, so a query that throws or
        /// is skipped hands back 0.
        /// </summary>
        private const int NOT_DETECTED = 0;
        /// <summary>
        /// Bit mask applied to the Type2 value in DWIFWcRadioHwSwitchStatus: bit 0 set means radio
        /// off and bit 0 clear means radio on. For example 3 &amp; 1 = 1 gives off, and 2 &amp; 1 =
        /// 0 gives on.
        /// </summary>
        private const int HW_RADIO_ON_OFF = 1;
        /// <summary>
        /// Value the masked bit is compared with for the radio-on case.
        /// </summary>
        private const int HW_RADIO_ON = 0;
        private const int HW_RADIO_OFF = 1;

        private const int WC_BUFFER = 512;

        /// <summary>
        /// Every DllImport below binds to this DLL. It is loaded on the first imported call, and a
        /// missing DLL shows up as DllNotFoundException inside the calling wrapper's try block,
        /// where it is logged.
        /// </summary>
        private const string WANCOM_DLL = "wancom.dll";

        #region WanCom imports

        /// <summary>
        /// The entry points are given as exact exported decorated names, so each binding depends on
        /// that symbol existing; a mismatch raises EntryPointNotFoundException on the first call,
        /// which the wrappers catch and log like any other exception. Every import returns an int
        /// status, which the wrappers cast to WanReturnCode or WCRETURN_CODE.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetServiceCoverage@Cwancon@@QAEHPAUWC_COVERAGE_STATUS@@@Z")]
        static extern int WcGetServiceCoverage(out WC_COVERAGE_STATUS sCoverageStatus);

        /// <summary>
        /// The settings struct goes by reference, but DWIFWcConnect passes its own by-value
        /// parameter, so changes the native side makes do not reach the caller's copy.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcConnect@Cwancon@@QAEHPAUWC_CONNECTION_SETTING@@@Z")]
        static extern int WcConnect(ref WC_CONNECTION_SETTING wcConnectSetting);

        /// <summary>
        /// Takes no arguments; DWIFWcDisconnect calls it only on the native path.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcDisconnect@Cwancon@@QAEHXZ")]
        static extern int WcDisconnect();

        /// <summary>
        /// DWIFWcGetConnectState uses this to read just nConnectionState, and
        /// DWIFWcGetConnectionStatus uses it for the whole struct.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetConnectionStatus@Cwancon@@QAEHPAUWC_CONNECTION_STATUS@@@Z")]
        static extern int WcGetConnectionStatus(out WC_CONNECTION_STATUS wcStatus);

        /// <summary>
        /// Native radio query; the enum is written through the out pointer.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetRadioState@Cwancon@@QAEHPAW4WC_RadioStatus@@@Z")]
        static extern int WcGetRadioState(out WanRadioStatus nRadioState);

        /// <summary>
        /// Native signal query; this class calls only the WiMax counterpart.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetSignalStrength@Cwancon@@QAEHPAUWC_SIGNAL_INFO@@@Z")]
        static extern int WcGetSignalStrength(out WC_SIGNAL_INFO wcSignalInfo);

        /// <summary>
        /// Called by DWIFWcGetWanProperties on the native path and in bypass mode.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetWanProperties@Cwancon@@QAEHPAUWC_CARD_INFO@@@Z")]
        static extern int WcGetWanProperties(out WC_CARD_INFO wcProperty);

        /// <summary>
        /// Returns readiness as its status code, with no out data.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcIsReady@Cwancon@@QAEHXZ")]
        static extern int WcIsReady();

        /// <summary>
        /// Takes the radio state by value.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcSetRadioState@Cwancon@@QAEHW4WC_RadioStatus@@@Z")]
        static extern int WcSetRadioState(WanRadioStatus nRadioState);

        /// <summary>
        /// LPTStr strings marshal as wide UTF-16 strings on Unicode Windows; the first argument is
        /// the current PIN and the second the new one.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcChangeSimPin@Cwancon@@QAEHPA_W0@Z")]
        static extern int WcChangeSimPin(
                             [MarshalAs(UnmanagedType.LPTStr)] string szSimPin,
                             [MarshalAs(UnmanagedType.LPTStr)] string szSimNewPin);

        /// <summary>
        /// One PIN string; used by DWIFWcDisableSimPin on the native path.
        /// </summary>
        [DllImport(WANCOM_DLL,
             EntryPoint = "?WcDisableSimPin@Cwancon@@QAEHPA_W@Z")]
        static extern int WcDisableSimPin([MarshalAs(UnmanagedType.LPTStr)] string szSimPin);

        /// <summary>
        /// One PIN string; used by DWIFWcEnableSimPin on the native path.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcEnableSimPin@Cwancon@@QAEHPA_W@Z")]
        static extern int WcEnableSimPin([MarshalAs(UnmanagedType.LPTStr)] string szSimPin);

        /// <summary>
        /// Used by DWIFWcGetActivationState on the native path.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetActivationState@Cwancon@@QAEHPAW4WC_ActivationState@@@Z")]
        static extern int WcGetActivationState(out WC_ActivationState nActivationState);

        /// <summary>
        /// Used by DWIFWcGetCDMACarrierID on the native path.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetCarrierID@Cwancon@@QAEHPAW4CARRIER_ID@@@Z")]
        static extern int WcGetCarrierID(out CARRIER_ID carrierid);

        /// <summary>
        /// Called first by InitializeAPI; its output fills m_HWID, which decides every later
        /// routing choice. DWIFWcGetHwID also calls it directly.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetHwID@Cwancon@@QAEHPAW4HARDWARE_ID@@@Z")]
        static extern int WcGetHwID(out WanHardwareId hwid);

        /// <summary>
        /// InitializeAPI uses this only for hardware in the _IsEricssonHW list, to choose bypass
        /// mode on WIN_VISTA and WIN_7.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetOSVersion@Cwancon@@QAEHPAW4WIN_VERSION@@@Z")]
        static extern int WcGetOSVersion(
                          out WIN_VERSION osversion);

        /// <summary>
        /// Single int out for the SIM's code; used by DWIFWcGetSIMInfo on the native path.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetSIMInfo@Cwancon@@QAEHPAH@Z")]
        static extern int WcGetSIMInfo(out int nMccMnc);

        /// <summary>
        /// Three outs: SIM state, whether the PIN is enabled, and the retry count.
        /// DWIFWcGetSIMStatus calls it on the native path and in bypass mode.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetSIMStatus@Cwancon@@QAEHPAW4WC_SIMStatus@@PAH1@Z")]
        static extern int WcGetSIMStatus(
                            out SimStatus nSIMState,
                            out int iEnableSimPin,
                            out int nRetryCount);

        /// <summary>
        /// Vendor ID query, always called natively by DWIFWcGetVendorID.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetVendorID@Cwancon@@QAEHPAW4VENDOR_ID@@@Z")]
        static extern int WcGetVendorID(out VENDOR_ID vendorid);

        /// <summary>
        /// The bool parameter marshals by default as a 4-byte Win32 BOOL; DWIFWcInitialize passes
        /// its own resume flag straight through.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcInitialize@Cwancon@@QAEH_N@Z")]
        static extern int WcInitialize(
                        bool bIsResume);

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcSetWanMonitorMode@Cwancon@@QAEHXZ")]
        static extern int WcSetWanMonitorMode();

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcResetWanMonitorMode@Cwancon@@QAEHXZ")]
        static extern int WcResetWanMonitorMode();

        /// <summary>
        /// Writes a flag through the int out; DWIFWcIsGSM passes it back to the caller.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcIsGSM@Cwancon@@QAEHPAH@Z")]
        static extern int WcIsGSM(out int nIsGSM);

        /// <summary>
        /// iFlag comes straight from DWIFWcRelease; DWIFWcUnBlockSim passes 1.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcRelease@Cwancon@@QAEHH@Z")]
        static extern int WcRelease(int iFlag);

        /// <summary>
        /// First string is the unblock code and second the new PIN, matching DWIFWcUnBlockSim's
        /// argument order.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcUnBlockSim@Cwancon@@QAEHPA_W0@Z")]
        static extern int WcUnBlockSim(
                            [MarshalAs(UnmanagedType.LPTStr)] string szSimBlockCode,
                            [MarshalAs(UnmanagedType.LPTStr)] string szSimPin);

        /// <summary>
        /// One PIN string; DWIFWcVerifySim uses it on the native path.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcVerifySim@Cwancon@@QAEHPA_W@Z")]
        static extern int WcVerifySim([MarshalAs(UnmanagedType.LPTStr)] string szSimPin);

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetDiagnosticsInfo@Cwancon@@QAEHPAUWC_DIAGNOSTIC_INFO@@@Z")]
        static extern int WcGetDiagnosticsInfo(out WC_DIAGNOSTIC_INFO wcDiagnosticInfo);

        /// <summary>
        /// Called by DWIFWcUpdateNetworkParams only when the wrapper path is off.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcUpdateNetworkParams@Cwancon@@QAEHXZ")]
        static extern int WcUpdateNetworkParams();

        /// <summary>
        /// Called by DWIFWcSetNICMode only when the wrapper path is off.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcSetNICMode@Cwancon@@QAEHH@Z")]
        static extern int WcSetNICMode(int nMode);

        /// <summary>
        /// Two int outs, called by DWIFWcGetCarrierSIMInfo whatever the routing flags say.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetCarrierSIMInfo@Cwancon@@QAEHPAH0@Z")]
        static extern int WcGetCarrierSIMInfo(out int nMccMnc, out int fwType);

        /// <summary>
        /// PRL version query; DWIFWcGetPrlVersion skips it on the wrapper path.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetPrlVersion@Cwancon@@QAEHPAH@Z")]
        static extern int WcGetPrlVersion(out int pPrlVersion);

        /// <summary>
        /// Session state and failure reason outs, filled for DWIFWcGetProvisioningStatus.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcGetProvisioningStatus@Cwancon@@QAEHPAH0@Z")]
        static extern int WcGetProvisioningStatus(out int pSessionState, out int pFailureReason);

        /// <summary>
        /// Provisioning call with an error out; DWIFWcProvisionWanCard always uses it natively.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcProvisionWanCard@Cwancon@@QAEHPAH@Z")]
        static extern int WcProvisionWanCard(out int provisionError);

        /// <summary>
        /// Firmware update request; DWIFWcUpdateFW forwards its int argument here.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcUpdateFW@Cwancon@@QAEHH@Z")]
        static extern int WcUpdateFW(int nMode);

        #region WiMax

        /// <summary>
        /// No EntryPoint is given, so this binds by the method's own name; the delegate is
        /// marshaled to native code as a function pointer.
        /// </summary>
        [DllImport(WANCOM_DLL,
            CharSet=CharSet.Auto)]
        static extern void RegisterEventNotificationCallback(WimaxCallback lpfn);

        /// <summary>
        /// Removes the native registration; DWIFWcWiMaxUnregisterCSharpCallback calls it without a
        /// try block.
        /// </summary>
        [DllImport(WANCOM_DLL,
            CharSet = CharSet.Auto)]
        static extern void UnregisterEventNotificationCallback();

        /// <summary>
        /// WiMax connect; the settings struct is passed by reference from a local copy.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxConnect@Cwancon@@QAEHPAUWC_CONNECTION_SETTING@@@Z")]
        static extern int WcWiMaxConnect(ref WC_CONNECTION_SETTING wcConnectSetting);

        /// <summary>
        /// WiMax disconnect with no arguments.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxDisconnect@Cwancon@@QAEHXZ")]
        static extern int WcWiMaxDisconnect();

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxGetActivationState@Cwancon@@QAEHPAW4WC_ActivationState@@@Z")]
        static extern int WcWiMaxGetActivationState(out WC_ActivationState nActivationState);

        /// <summary>
        /// WiMax connect-state query used by DWIFWcWiMaxGetConnectState.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxGetConnectState@Cwancon@@QAEHPAW4WC_ConnectionState@@@Z")]
        static extern int WcWiMaxGetConnectState(out WC_ConnectionState nConnectState);

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxGetConnectionStatus@Cwancon@@QAEHPAUWC_CONNECTION_STATUS@@@Z")]
        static extern int WcWiMaxGetConnectionStatus(out WC_CONNECTION_STATUS wcStatus);

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxGetDiagnosticsInfo@Cwancon@@QAEHPAUWC_DIAGNOSTIC_INFO@@@Z")]
        static extern int WcWiMaxGetDiagnosticsInfo(out WC_DIAGNOSTIC_INFO wcDiagnosticInfo);

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxGetProperties@Cwancon@@QAEHPAUWC_CARD_INFO@@@Z")]
        static extern int WcWiMaxGetProperties(out WC_CARD_INFO wcProperty);

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxGetRadioState@Cwancon@@QAEHPAW4WC_RadioStatus@@@Z")]
        static extern int WcWiMaxGetRadioState(out WanRadioStatus nRadioState);

        /// <summary>
        /// Fills a coverage struct that DWIFWcWiMaxGetServiceCoverage prefills first.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxGetServiceCoverage@Cwancon@@QAEHPAUWC_COVERAGE_STATUS@@@Z")]
        static extern int WcWiMaxGetServiceCoverage(out WC_COVERAGE_STATUS sCoverageStatus);

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxGetSignalStrength@Cwancon@@QAEHPAUWC_SIGNAL_INFO@@@Z")]
        static extern int WcWiMaxGetSignalStrength(out WC_SIGNAL_INFO wcSignalInfo);

        /// <summary>
        /// WiMax initialize, called with no resume flag, unlike WcInitialize.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxInitialize@Cwancon@@QAEHXZ")]
        static extern int WcWiMaxInitialize();

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxIsReady@Cwancon@@QAEHXZ")]
        static extern int WcWiMaxIsReady();

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxRelease@Cwancon@@QAEHH@Z")]
        static extern int WcWiMaxRelease(int iFlag);

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxSetRadioState@Cwancon@@QAEHW4WC_RadioStatus@@@Z")]
        static extern int WcWiMaxSetRadioState(WanRadioStatus nRadioState);

        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxPerformWideScan@Cwancon@@QAEHXZ")]
        static extern int WcWiMaxPerformWideScan();

        /// <summary>
        /// Returns one network entry per call; bMoreNetworks tells DWIFWcWiMaxGetAvailableNetworks
        /// whether to call again. The bool out marshals by default as a 4-byte BOOL.
        /// </summary>
        [DllImport(WANCOM_DLL,
            EntryPoint = "?WcWiMaxGetAvailableNetworks@Cwancon@@QAEHPAUWC_WIMAX_API_NSP_INFO@@AAH1@Z")]
        static extern int WcWiMaxGetAvailableNetworks(
         out WC_WIMAX_API_NSP_INFO pNSPInfo, out int iCallerID, out bool bMoreNetworks);
        #endregion

        #endregion

        #region Public Section

        /// <summary>
        /// Counter that starts at 1 and is copied into iCallerID at the start of each
        /// DWIFWcWiMaxGetAvailableNetworks call; the finally block there adds one per call.
        /// </summary>
        int m_UniqueNetworkListID = 1;
        #endregion
        #region Private Section

        /// <summary>
        /// Filled by InitializeAPI. Until then it holds the enum's default value, which
        /// _IsEricssonHW and DWIFWcInitialize compare like any other ID.
        /// </summary>
        WanHardwareId m_HWID;

        /// <summary>
        /// Target of every wrapper-routed call. After DWIFWcInitialize it points at m_Ericsson or
        /// m_Ericsson2; before that it is null, and a routed call through it throws and is logged
        /// by the caller's catch.
        /// </summary>
        IWWANDotNet m_IWWANDotNetInf;
        /// <summary>
        /// Wrapper created only for ERICSSON_F3507G_WWAN while WMCoreService is not running, and
        /// only once per instance.
        /// </summary>
        ErGsmif2 m_Ericsson;        
        /// <summary>
        /// Wrapper for the LTE and F3607GW IDs, and for ERICSSON_F3507G_WWAN while WMCoreService
        /// runs; created once and reused by later initializes.
        /// </summary>
        ErGsmif2 m_Ericsson2;

        /// <summary>
        /// Set by InitializeAPI for hardware in the _IsEricssonHW list. While true, most calls go
        /// to m_IWWANDotNetInf instead of wancom.dll.
        /// </summary>
        bool m_bIsDotNetInterface = false;
        /// <summary>
        /// Set together with m_bIsDotNetInterface when the OS reports WIN_VISTA or WIN_7. It adds
        /// native initialize and release after the wrapper calls, and sends properties, SIM status
        /// and unblock to wancom.dll.
        /// </summary>
        bool m_bypassDotNetInterface = false;

        /// <summary>
        /// Plain flag behind DWIFControlReturnedToAC; within this class only that property's setter
        /// changes it.
        /// </summary>
        bool m_ControlReturnedToAC = false;

        /// <summary>
        /// Handler kept by DWIFSubscribeToBelnoBexEvent. It is handed to a wrapper only at the
        /// moment DWIFWcInitialize creates that wrapper, and DWIFUnsubscribeFromBelnoBexEvent uses
        /// it again.
        /// </summary>
        WWANEventDelegate m_eventHandler = null;

        /// <summary>
        /// Subscribing to the BelnoBexInterface.dll BelnoBexEvent event
        /// </summary>
        public void DWIFSubscribeToBelnoBexEvent(WWANEventDelegate eventHandler)
        {
            // Only stores the handler; no wrapper is touched here, so the handler reaches a
            // wrapper only if this runs before the wrapper is created.
            m_eventHandler = eventHandler;
        }

        /// <summary>
        /// Unsubscribe from the BelnoBexInterface.dll BelnoBexEvent event
        /// </summary>
        public void DWIFUnsubscribeFromBelnoBexEvent(WWANEventDelegate eventHandler)
        {
            // Removes the stored m_eventHandler from each wrapper that exists. The field keeps its
            // value, so a wrapper created afterwards would still be subscribed with it.
            if( m_Ericsson != null && m_eventHandler != null )
            {
                m_Ericsson.UnsubscribeFromBelnoBexEvent(m_eventHandler);
            }

            if (m_Ericsson2 != null && m_eventHandler != null)
            {
                m_Ericsson2.UnsubscribeFromBelnoBexEvent(m_eventHandler);
            }
        }
        /// <summary>
        /// Returns false only when the hardware ID query fails; the flags then stay as they were,
        /// so on a fresh instance later calls go to wancom.dll. For hardware in the _IsEricssonHW
        /// list, WIN_VISTA or WIN_7 sets both flags, and any other OS or a failed OS query sets
        /// only m_bIsDotNetInterface. Any other hardware leaves both flags false.
        /// </summary>
        public bool InitializeAPI()
        {
            bool result = true;

            WCRETURN_CODE code;
            WIN_VERSION wVersion = WIN_VERSION.WIN_UNKNOWN;

            // The hardware ID must come first because _IsEricssonHW below compares against m_HWID.
            int iResult = WcGetHwID(out m_HWID);
            if (iResult != (int)WCRETURN_CODE.OPERATION_SUCCESSFUL)
                result = false;

            else if (_IsEricssonHW())
            {
                // The OS version is only queried for hardware in the wrapper family.
                code = (WCRETURN_CODE)WcGetOSVersion(out wVersion);
                if (code == WCRETURN_CODE.OPERATION_SUCCESSFUL)
                {
                    // Example: hardware ERICSSON_F5521GW_LTE on WIN_7 sets both flags, so
                    // DWIFWcInitialize later runs the wrapper's Initialize and then WcInitialize.
                    if (wVersion == WIN_VERSION.WIN_VISTA || wVersion == WIN_VERSION.WIN_7)
                    {
                        m_bIsDotNetInterface = true;
                        m_bypassDotNetInterface = true;
                    }
                    else
                    {
                        // Windows XP
                        m_bIsDotNetInterface = true;
                    }
                }
                else
                    m_bIsDotNetInterface = true;

            }
            // Flags are only ever set to true here, so a second call does not clear flags that an
            // earlier call set.
            return result;
        }
        /// <summary>
        /// Returns true unless the body throws; the wrappers and flags are left as they are.
        /// </summary>
        public bool CloseAPI()
        {
            bool result = true;

            try
            {
                if(_IsEricssonHW())
                { //no longer use m_Ericsson
                }
            }
            catch (System.Exception)
            {
                result = false;
            }

            return result;
        }
        /// <summary>
        /// Request control from AC. 
        /// </summary>
        /// <param name="strAppName">The app name, will be something like "falcon". No extension is needed.
        /// </param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFRequestControlFromAC(string strAppName)
        {
            try
            {
                // Any exception from DetectWanCommon is logged, and WAN_RC_SUCCESS is returned
                // either way, so the return value never reports a failure.
                DetectWanCommon.RequestWanCtrlFromAC(strAppName);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
        }

        /// <summary>
        /// Plain get/set over m_ControlReturnedToAC; this class reads it nowhere else.
        /// </summary>
        public bool DWIFControlReturnedToAC 
        { 
            get
            {
                return m_ControlReturnedToAC;
            }
            set
            {
                m_ControlReturnedToAC = value;
            }
        }

        /// <summary>
        /// Return control to AC. This is part of the Evritra / AC fixed handle / deadlock solution.
        /// </summary>
        /// <param name="strAppName">The app name, will be something like "falcon". No extension is needed.
        /// </param>
        /// <returns>WCRETURN_CODE.OPERATION_SUCCESSFUL</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFReturnControlToAC(string strAppName)
        {
            try
            {
                // Exceptions from DetectWanCommon.ReturnWanCtrlToAC are dropped without logging,
                // unlike DWIFRequestControlFromAC, and OPERATION_SUCCESSFUL is returned.
                DetectWanCommon.ReturnWanCtrlToAC(strAppName);
            }
            catch (System.Exception)
            {
            }
            return DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
        }

        /// <summary>
        /// Reports the hardware radio switch from the Type2 value under
        /// REG_KEY_HW_RADIO_SWITCH_DATA_PATH in HKEY_LOCAL_MACHINE. It returns one of the two
        /// detected codes when the read succeeds and WAN_RC_SUCCESS when it throws.
        /// </summary>
        public WanReturnCode DWIFWcRadioHwSwitchStatus()
        {
            int iValue = 0;

            RegistryKey regLocalMachine = null;
            RegistryKey regApp = null;
            WanReturnCode ret = WanReturnCode.WAN_RC_SUCCESS;

            try
            {
                regLocalMachine = Registry.LocalMachine;
                // A missing subkey leaves iValue at 0, which the checks below report as radio on.
                regApp = regLocalMachine.OpenSubKey(REG_KEY_HW_RADIO_SWITCH_DATA_PATH);

                if (regApp != null)
                {
                    // The value goes through ToString and int.Parse: a missing value gives "0", a
                    // DWORD of 5 gives 5, and a non-numeric string throws, is logged, and leaves
                    // ret at WAN_RC_SUCCESS.
                    iValue = int.Parse(regApp.GetValue("Type2",
                        "0").ToString());
                }

                // Masking with 1 gives only 0 or 1, so once the read succeeds one of these two
                // branches always runs.
                if ((iValue & HW_RADIO_ON_OFF) == HW_RADIO_ON_OFF)
                {
                    ret = WanReturnCode.WAN_HARDWARE_RADIO_OFF_DETECTED;
                }
                else if ((iValue & HW_RADIO_ON_OFF) == HW_RADIO_ON)
                {
                    ret = WanReturnCode.WAN_HARDWARE_RADIO_ON_DETECTED;
                }
            }
            catch (System.Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                // Only the opened subkey is closed; Registry.LocalMachine is a shared root key.
                if (regApp != null)
                {
                    regApp.Close();
                }
                
            }

            return ret;
        }

        /// <summary>
        /// Initializes the API, as well as the selected WAN NIC card.
        /// </summary>
        /// <param name="bIsResume">Whether or not this is a resume. 1 = resume.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcInitialize(bool _bIsResume)
        {
            // Prefix for this method's trace lines.
            string Title = "DWIFWcInitialize: ";

            Wantracelog.LogEntry(Title + "Entered");
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                // The wrapper path is used when InitializeAPI found hardware in the wrapper
                // family.
                if (m_bIsDotNetInterface)
                {
                    // These IDs take m_Ericsson2: the LTE and F3607GW IDs always, and
                    // ERICSSON_F3507G_WWAN only when _IsWMCoreServiceRunning reports WMCoreService
                    // as Running. The service is checked again on every call for that ID.
                    if (m_HWID == WanHardwareId.ERICSSON_F5521GW_LTE ||
                        m_HWID == WanHardwareId.ERICSSON_F3607GW_EV_DO ||
                        m_HWID == WanHardwareId.ERICSSON_F3607GW_GSM_HSPA_HSUPA || 
                        (m_HWID == WanHardwareId.ERICSSON_F3507G_WWAN && 
                        _IsWMCoreServiceRunning()==WCRETURN_CODE.OPERATION_SUCCESSFUL ) ||
                        m_HWID == WanHardwareId.ERICSSON_F5521GW_LTE_SA ||
                        m_HWID == WanHardwareId.ERICSSON_F5521GW_LTE_NSA )
                    {
                        Wantracelog.LogEntry(Title + "Use the m_Ericsson2 class Initialize");
                        // The wrapper is created once; later initializes, such as after a release
                        // or on resume, reuse the same object and its subscription.
                        if (m_Ericsson2 == null)
                        {
                            m_Ericsson2 = new ErGsmif2();
                            // The subscription uses whatever handler
                            // DWIFSubscribeToBelnoBexEvent stored before this call. If none
                            // was stored, null is passed, and a handler set later is not attached
                            // to an object that already exists.
                            m_Ericsson2.SubscribeToBelnoBexEvent(m_eventHandler);
                            m_IWWANDotNetInf =  m_Ericsson2;
                            // The one-second pause follows creation only, not reuse.
                            System.Threading.Thread.Sleep(1000);
                        }
                    }
                    else if (m_HWID == WanHardwareId.ERICSSON_F3507G_WWAN && m_Ericsson==null)
                    {
                        // The same stored handler is subscribed here as for m_Ericsson2.
                        m_Ericsson = new ErGsmif2();
                        m_Ericsson.SubscribeToBelnoBexEvent(m_eventHandler);
                        m_IWWANDotNetInf = m_Ericsson;
                        System.Threading.Thread.Sleep(1000);
                    }

                    // common initialize
                    ret = (WanReturnCode)m_IWWANDotNetInf.Initialize();

                    // In bypass mode the native WcInitialize runs after the wrapper's Initialize,
                    // and its code replaces the wrapper's in ret.
                    if (m_bypassDotNetInterface) // um, needed for this adapter to get the initialize into modemcore
                    {
                        ret = (WanReturnCode)WcInitialize(_bIsResume);
                        Wantracelog.LogEntry(Title + "Use the wancom dll to initialize at Win7+Ericsson combination");
                    }
                }
                else
                {
                    // Native path for hardware outside the wrapper family, or after InitializeAPI
                    // failed on a fresh instance.
                    ret = (WanReturnCode)WcInitialize(_bIsResume);
                    Wantracelog.LogEntry(Title + "Use the wancom dll to initialize");
                }
            }
            catch (System.Exception e)
            {
                // An exception, including one from a null m_IWWANDotNetInf, is logged, and ret
                // keeps its last value: WAN_RC_SUCCESS if nothing had returned yet.
                _LogError(e);
            }
            Wantracelog.LogEntry(Title + "Exited");
            return ret;
        }

        /// <summary>
        /// Releases the selected WAN NIC card.  This may be ignored for wireless cards.
        /// </summary>
        /// <param name="iReuseWanCardResource">iReuseWanCardResource == 0 is a REQUEST TO RELEASE</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcRelease(int iFlag, int iReuseWanCardResource)
        {
            // Release mirrors initialize: the wrapper's Release runs, and in bypass mode the
            // native WcRelease follows and its code replaces the wrapper's.
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    // m_IWWANDotNetInf must have been set by DWIFWcInitialize; otherwise this
                    // throws, the exception is logged, and WAN_RC_SUCCESS is returned.
                    ret = (WanReturnCode)m_IWWANDotNetInf.Release(iFlag);
                    if(m_bypassDotNetInterface)
                    {
                        ret = (WanReturnCode)WcRelease(iFlag);
                        Wantracelog.LogEntry("DWIFWcRelease: Use the wancom dll to release at Win7+Ericsson combination");
                    }
                }            
                else
                {
                    // Native path; iFlag is forwarded unchanged.
                    ret = (WanReturnCode)WcRelease(iFlag);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }

            return ret;
        }

        /// <summary>
        /// Indicates whether or not the card is communicating.
        /// </summary>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcIsReady()
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                // No bypass check here: in bypass mode readiness comes from the wrapper alone.
                if (m_bIsDotNetInterface )
                {
                    ret = (WanReturnCode)m_IWWANDotNetInf.IsReady();
                } 
                else
                {
                    ret = (WanReturnCode)WcIsReady();
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Indicates whether the card is GSM or CDMA.
        /// </summary>
        /// <param name="nIsGSM">When you use WCRETURN_CODE read true 1 when set false 0</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcIsGSM(out int nIsGSM)
        {
            WCRETURN_CODE ret = WCRETURN_CODE.OPERATION_SUCCESSFUL;
            // Preset so an exception leaves the caller with NOT_DETECTED, which is 0.
            nIsGSM = NOT_DETECTED;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    // On either path the callee writes nIsGSM; the doc comment describes 1 as GSM
                    // and 0 as not.
                    ret = (WCRETURN_CODE)m_IWWANDotNetInf.IsGSM(out nIsGSM); 
                }
                else
                {
                    ret = (WCRETURN_CODE)WcIsGSM(out nIsGSM);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Connects to a network.
        /// </summary>
        /// <param name="connectionSettings">The connection settings.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcConnect(WC_CONNECTION_SETTING connectionSettings)
        {
			// Entry and exit are traced, and the exit line includes the return code.
			string Title = "DWIFWcConnect: ";
            Wantracelog.LogEntry(Title + "Entered");
            WCRETURN_CODE ret = WCRETURN_CODE.OPERATION_SUCCESSFUL;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    // The wrapper receives the settings struct by value.
                    ret = (WCRETURN_CODE)m_IWWANDotNetInf.Connect(connectionSettings);
                }
                else
                {
                    // ref here refers to the local parameter copy, so the caller's struct does not
                    // see changes the native side makes.
                    ret = (WCRETURN_CODE)WcConnect(ref connectionSettings);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }

            Wantracelog.LogEntry(Title + "Exited, return code = " + ret.ToString());
            return ret;
        }

        /// <summary>
        /// Disconnects from the network.
        /// </summary>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcDisconnect()
        {
            WCRETURN_CODE ret = WCRETURN_CODE.OPERATION_SUCCESSFUL;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    ret = (WCRETURN_CODE)m_IWWANDotNetInf.Disconnect();
                }
                else
                {
                    ret = (WCRETURN_CODE)WcDisconnect();
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the connection state of the selected NIC.
        /// </summary>
        /// <param name="nConnectState">The connection state.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcGetConnectState(out WC_ConnectionState nConnectState)
        {
            WCRETURN_CODE ret = WCRETURN_CODE.OPERATION_SUCCESSFUL;
            // Default returned if the query throws.
            nConnectState = WC_ConnectionState.WIRELESS_WAN_CONNECTION_STATE_UNKNOWN;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    ret = (WCRETURN_CODE)m_IWWANDotNetInf.GetConnectState(out nConnectState);
                }
                else
                {
                    // The native path has no separate connect-state export, so the full status is
                    // fetched and only nConnectionState is passed out, whatever code the call
                    // returned.
                    WC_CONNECTION_STATUS wcStatus;
                    ret = (WCRETURN_CODE)WcGetConnectionStatus(out wcStatus);
                    nConnectState = wcStatus.nConnectionState;
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the connection status of the selected NIC.
        /// </summary>
        /// <param name="wcStatus">The connection status.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcGetConnectionStatus(
                                        out WC_CONNECTION_STATUS wcStatus)
        {
            WCRETURN_CODE ret = WCRETURN_CODE.OPERATION_SUCCESSFUL;
            // Prefilled with unknown values so an exception still returns a well-defined struct; a
            // successful out assignment replaces it.
            wcStatus = Init_WC_CONNECTION_STATUS();

            try
            {
                if (m_bIsDotNetInterface)
                {
                    ret = (WCRETURN_CODE)m_IWWANDotNetInf.GetConnectionStatus(out wcStatus);
                }
                else
                {
                    ret = (WCRETURN_CODE)WcGetConnectionStatus(out wcStatus);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Returns the radio state of the selected NIC.
        /// </summary>
        /// <param name="nRadioState">The radio state.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcGetRadioState(out WanRadioStatus nRadioState)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            // Default radio state returned if the query throws.
            nRadioState = WanRadioStatus.WAN_RADIO_STATE_UNKNOWN;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    ret = (WanReturnCode)m_IWWANDotNetInf.GetRadioState(out nRadioState);
                }
                else
                {
                    ret = (WanReturnCode)WcGetRadioState(out nRadioState);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Sets the radio state of the selected NIC.
        /// </summary>
        /// <param name="nRadioState">The radio state.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcSetRadioState(WanRadioStatus nRadioState)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    // Setting the radio goes to the wrapper even in bypass mode.
                    ret = (WanReturnCode)m_IWWANDotNetInf.SetRadioState(nRadioState);
                }
                else
                {
                    ret = (WanReturnCode)WcSetRadioState(nRadioState);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the properties of selected NIC.
        /// </summary>
        /// <param name="wcProperty">The card properties.</param>
        public DetectWanInterface.WanReturnCode DWIFWcGetWanProperties(
                                                out WC_CARD_INFO wcProperty)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            // Default-constructed, so every field starts at its type default if the query throws.
            wcProperty = new WC_CARD_INFO();
            try
            {
                // Unlike the readiness and radio calls, properties come from wancom.dll in bypass
                // mode. The wrapper path also passes m_HWID so the wrapper receives the model.
                if (m_bIsDotNetInterface && !m_bypassDotNetInterface)
                {
                    ret = (WanReturnCode)m_IWWANDotNetInf.GetWanProperties(out wcProperty, m_HWID);
                }
                else
                {
                    ret = (WanReturnCode)WcGetWanProperties(out wcProperty);
                }

                // A null strDriverVersion makes ToString throw; that is caught and logged, and ret
                // already holds the query's code.
                Wantracelog.LogEntry("Detectwanif:: Driver version=" + wcProperty.strDriverVersion.ToString());
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Returns the activation state of the selected NIC.
        /// </summary>
        /// <param name="nActivationState">The activation state.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcGetActivationState(out WC_ActivationState nActivationState)
        {
            Wantracelog.LogEntry("DWIFWcGetActivationState Entered");
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            // Defaults to not activated if the query throws; the value at exit is traced either
            // way.
            nActivationState = WC_ActivationState.WC_ACTIVATION_STATE_NOT_ACTIVATED;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    ret = (WanReturnCode)m_IWWANDotNetInf.GetActivationState(out nActivationState);
                }
                else
                {
                    ret = (WanReturnCode)WcGetActivationState(out nActivationState);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            Wantracelog.LogEntry("DWIFWcGetActivationState Exited, nActivationState = " + nActivationState.ToString());
            return ret;
        }

        /// <summary>
        /// Gets the CDMA carrier ID of the selected NIC.
        /// </summary>
        public DetectWanInterface.WCRETURN_CODE DWIFWcGetCDMACarrierID(out CARRIER_ID carrierid)
        {
            Wantracelog.LogEntry("DWIFWcGetCDMACarrierID Entered");
            WCRETURN_CODE ret = WCRETURN_CODE.OPERATION_SUCCESSFUL;
            // Generic carrier ID is returned if the query throws.
            carrierid = CARRIER_ID.C_ID_GENERIC;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    // The Step1/Step2 and Step3/Step4 trace lines bracket the carrier query on
                    // each path, so the log shows whether the call returned.
                    Wantracelog.LogEntry("DWIFWcGetCDMACarrierID Step1");
                    ret = (WCRETURN_CODE)m_IWWANDotNetInf.GetCarrierID(out carrierid);
                    Wantracelog.LogEntry("DWIFWcGetCDMACarrierID Step2");
                }
                else
                {
                    Wantracelog.LogEntry("DWIFWcGetCDMACarrierID Step3");
                    ret = (WCRETURN_CODE)WcGetCarrierID(out carrierid);
                    Wantracelog.LogEntry("DWIFWcGetCDMACarrierID Step4");
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            Wantracelog.LogEntry("DWIFWcGetCDMACarrierID Exited, carrierID = " + carrierid.ToString());
            return ret;
        }

        /// <summary>
        /// Returns the hardware Id of the selected NIC.
        /// </summary>
        /// <param name="hwid">The hardware Id.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcGetHwID(out WanHardwareId hwid)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            hwid = DetectWanInterface.WanHardwareId.HW_UNKNOWN;
            try
            {
                // Hardware ID, OS version, vendor ID, carrier SIM info, firmware update and
                // provisioning always call wancom.dll, whatever the routing flags say.
                ret = (WanReturnCode)WcGetHwID(out hwid);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// OS version.
        /// </summary>
        /// <returns>A value.</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcGetOSVersion(out WIN_VERSION osversion)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            osversion = WIN_VERSION.WIN_UNKNOWN;
            try
            {
                // OS version straight from native code; InitializeAPI makes the same call during
                // setup.
                ret = (WCRETURN_CODE)WcGetOSVersion(out osversion);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the MCCMNC of the selected NIC.
        /// </summary>
        /// <param name="nMccMnc">The MCCMNC.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcGetSIMInfo(out int nMccMnc)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            // Preset to 0 so an exception leaves a defined value.
            nMccMnc = NOT_DETECTED;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    ret = (WanReturnCode)m_IWWANDotNetInf.GetSIMInfo(out nMccMnc);
                }
                else
                {
                    ret = (WanReturnCode)WcGetSIMInfo(out nMccMnc);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Always goes to the wrapper, whatever the flags. Without a wrapper the call throws, the
        /// catch sets an empty name, and ret stays WAN_RC_SUCCESS.
        /// </summary>
        public DetectWanInterface.WanReturnCode DWIFWcGetCarrierNameFromSIMCard(out string strCarrieName)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                ret = (WanReturnCode)m_IWWANDotNetInf.GetCarrierNameFromSIMcard(out strCarrieName);
            }
            catch (System.Exception e)
            {
                // The out parameter must be assigned on this path because the throwing call may
                // not have written it.
                strCarrieName = string.Empty;
                _LogError(e);
            }


            return ret;
        }      

        /// <summary>
        /// Gets the SIM state of the selected NIC.
        /// </summary>
        /// <param name="nSIMState">The SIM state.</param>
        /// <param name="iEnableSimPin">Is SIM Pin enabled</param>
        /// <param name="nRetryCount">SIM PIN retry count.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcGetSIMStatus(out SimStatus nSIMState,
                                                         out int iEnableSimPin,
                                                         out int nRetryCount)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            // All three outs are preset so each path that skips or fails the query still returns
            // defined values.
            nSIMState = SimStatus.WC_SIM_STATUS_UNKNOWN;
            iEnableSimPin = NOT_DETECTED;
            nRetryCount = NOT_DETECTED;
            try
            {
                // The wrapper is used only outside bypass mode; bypass mode and the plain native
                // mode both fall to WcGetSIMStatus.
                if (m_bIsDotNetInterface && !m_bypassDotNetInterface)
                {
                    // When this check fails the outs keep the defaults set above and ret stays
                    // success.
                    if(_IsEricssonHW())
                    {
                        ret = (WanReturnCode)m_IWWANDotNetInf.GetSIMStatus(out nSIMState, out iEnableSimPin, out nRetryCount);
                    }
                }
                else
                {
                    ret = (WanReturnCode)WcGetSIMStatus(out nSIMState, out iEnableSimPin, out nRetryCount);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the vendor Id of the selected NIC.
        /// </summary>
        /// <param name="vendorid">The vendor id.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcGetVendorID(out VENDOR_ID vendorid)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            vendorid = DetectWanInterface.VENDOR_ID.VID_GENERIC;
            try
            {
                ret = (WCRETURN_CODE)WcGetVendorID(out vendorid);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Sends the unblock PIN to the selected NIC.
        /// </summary>
        /// <param name="strPUK">The unblock PIN or SIM block code.</param>
        /// <param name="strPIN">The new SIM PIN.</param>
        /// <returns>A value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcUnBlockSim(string strPUK, string strPIN)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            // Locals for the SIM status read after a bypass-mode unblock.
            SimStatus eSImStatus = SimStatus.WC_SIM_STATUS_UNKNOWN;
            int iSimRetriesLeft = NOT_DETECTED;
            int iEnablePin = NOT_DETECTED;
            try
            {
                // Outside bypass mode the wrapper performs the unblock and nothing else follows.
                if (m_bIsDotNetInterface && !m_bypassDotNetInterface)
                {
                    ret = (WanReturnCode)
                            m_IWWANDotNetInf.UnBlockSim(strPUK, strPIN);
                }
                else
                {
                    // The native unblock runs in bypass mode and in plain native mode; only bypass
                    // mode runs the follow-up below.
                    ret = (WanReturnCode)WcUnBlockSim(strPUK, strPIN);
                    if (m_bypassDotNetInterface)
                    {
                        // Waits two seconds before asking the wrapper for the SIM status.
                        System.Threading.Thread.Sleep(2000);
                        // ret now holds the status query's code; the two checks below may replace
                        // it.
                        ret = (WanReturnCode)m_IWWANDotNetInf.GetSIMStatus(out eSImStatus, out iEnablePin, out iSimRetriesLeft);
                        Wantracelog.LogEntry("DWIFWcUnBlockSim, nSIMState = " + eSImStatus.ToString());
                        // Example: WC_SIM_READY gives success; WC_SIM_BLOCKED gives
                        // E_WAN_SIM_INVALID_PUK_CODE, cast to WanReturnCode, and tells the wrapper
                        // through _SimUnblockFailed; any other status leaves the GetSIMStatus code
                        // in ret.
                        if (eSImStatus == SimStatus.WC_SIM_READY)
                        {
                            Wantracelog.LogEntry("DWIFWcUnBlockSim, *** STEP - 1 ****");
                            ret = (WanReturnCode)WCRETURN_CODE.OPERATION_SUCCESSFUL;
                        }
                        else if (eSImStatus == SimStatus.WC_SIM_BLOCKED)
                        {
                            Wantracelog.LogEntry("DWIFWcUnBlockSim, *** STEP - 2 ****");
                            ret = (WanReturnCode)WCRETURN_CODE.E_WAN_SIM_INVALID_PUK_CODE;
                            m_IWWANDotNetInf._SimUnblockFailed();
                        }

                        Wantracelog.LogEntry("DWIFWcUnBlockSim, *** STEP - 3 ****");

                        // Release with iFlag 1 and a non-resume initialize then run whatever the
                        // unblock outcome was. Their return codes are discarded, so ret keeps the
                        // value set above.
                        this.DWIFWcRelease(1, 0);

                        bool bIsResume = false;
                        this.DWIFWcInitialize(bIsResume);
                    }
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Verifies the SIM with the specified PIN.
        /// </summary>
        /// <param name="strPin">The SIM PIN.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcVerifySim(string strPin)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    // Verifying, changing, disabling and enabling the PIN go to the wrapper even
                    // in bypass mode, unlike the unblock.
                    ret = (WanReturnCode)m_IWWANDotNetInf.VerifySim(strPin);
                }
                else
                {
                    ret = (WanReturnCode)WcVerifySim(strPin);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Changes the PIN on the selected NIC's SIM.
        /// </summary>
        /// <param name="szSimPin">The SIM PIN.</param>
        /// <param name="szSimPin2">The new SIM PIN.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcChangeSimPin(string szSimPin, string szSimPin2)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    ret = (WanReturnCode)m_IWWANDotNetInf.ChangeSimPin(szSimPin, szSimPin2);
                }
                else
                {
                    // Native PIN change; the current PIN goes first and the new one second.
                    ret = (WanReturnCode)WcChangeSimPin(szSimPin, szSimPin2);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Disables SIM PIN on the selected NIC's SIM.
        /// </summary>
        /// <param name="szSimPin">The SIM PIN.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcDisableSimPin(string szSimPin)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    ret = (WanReturnCode)m_IWWANDotNetInf.DisableSimPin(szSimPin);
                }
                else
                {
                    ret = (WanReturnCode)WcDisableSimPin(szSimPin);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Enables SIM PIN on the selected NIC's SIM.
        /// </summary>
        /// <param name="szSimPin">The SIM PIN.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcEnableSimPin(string szSimPin)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                if (m_bIsDotNetInterface)
                {
                    ret = (WanReturnCode)m_IWWANDotNetInf.EnableSimPin(szSimPin);
                }
                else
                {
                    ret = (WanReturnCode)WcEnableSimPin(szSimPin);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Sets the mode to manual or automatic on the selected NIC.
        /// </summary>
        public DetectWanInterface.WanReturnCode DWIFWcSetNICMode(int nNicMode)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                if(m_bIsDotNetInterface)
                {
                    // The wrapper path reports success without touching the card, so nNicMode only
                    // matters on the native path.
                    ret = (WanReturnCode)DetectWanIntUtils.WC_Proc_Errors.WAN_OPERATION_SUCCESS;
                }
                else
                {
                    ret = (WanReturnCode)WcSetNICMode(nNicMode);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Updates the network parameters on the selected NIC.
        /// </summary>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcUpdateNetworkParams()
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                if(m_bIsDotNetInterface)
                {
                    // The wrapper path reports success without asking the card to update anything.
                    ret = (WanReturnCode)DetectWanIntUtils.WC_Proc_Errors.WAN_OPERATION_SUCCESS;
                }
                else
                {
                    ret = (WanReturnCode)WcUpdateNetworkParams();
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the MccMnc and the fwType of the selected NIC.
        /// </summary>
        /// <param name="nMccMnc">The MCCMNC.</param>
        /// <param name="fwType">The firmware carrier type number.</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcGetCarrierSIMInfo(out int nMccMnc, out int fwType)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            nMccMnc = NOT_DETECTED;
            fwType = NOT_DETECTED;
            try
            {
                // Native only; both outs are preset to 0 in case the call throws.
                ret = (WCRETURN_CODE)WcGetCarrierSIMInfo(out nMccMnc, out fwType);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Issues a command to update the firmware on the NIC to match the carrier
        /// </summary>
        /// <param name="nMode">Currently only 1 is supported, but this may pave the way to NIC updates in the future</param>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcUpdateFW(int fwType)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                // The parameter passes straight through as the native mode argument.
                ret = (WanReturnCode)WcUpdateFW(fwType);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }



        /// <summary>
        /// Provisions the WAN card using the AT commands on CDMA technology devices
        /// </summary>
        /// <returns>A return value</returns>
        public DetectWanInterface.WanReturnCode DWIFWcProvisionWanCard(out int pProvisionError)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            pProvisionError = 0;
            try
            {
                // Native only; pProvisionError is preset to 0 for the throwing case.
                ret = (WanReturnCode)WcProvisionWanCard(out pProvisionError);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }
        
        /// <summary>
        /// Retrives the CDMA prov session state and prov failure reason
        /// </summary>
        public DetectWanInterface.WanReturnCode DWIFWcGetProvisioningStatus(out int pSessionState, out int pFailureReason)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            pSessionState = 0;
            pFailureReason = 0;
            try
            {
                // Native only; both outs start at 0.
                ret = (WanReturnCode)WcGetProvisioningStatus(out pSessionState, out pFailureReason);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }
        
        /// <summary>
        /// Tests to see if Internet is available.  Tries to contact
        /// multiple hosts to minimize false positive / negative results.
        /// </summary>
        /// <returns>WAN_RC_SUCCESS if Internet is available, ERROR_CODE otherwise.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcIsInternetAvailable()
        {
            // ret is overwritten by each failed lookup and by the first lookup that finds
            // addresses.
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
        
            // Order matters because the first host that resolves ends the loop.
            string[] hostNames = new string[]
                                 { 
                                    evritraHostName,
                                    ibmHostName,
                                    googleHostName
                                 };
            // Example: the first lookup throws, so ret becomes WAN_SERVICE_UNAVAILABLE; the second
            // returns one address, so ret becomes 0 and the loop stops. If every lookup throws,
            // ret stays the unavailable code.
            foreach (string host in hostNames)
            {
                try
                {
                    // A failed lookup marks the service unavailable and the next host is tried.
                    IPHostEntry heserver = Dns.GetHostEntry(host);
                    // A lookup that returns an empty address list without throwing leaves ret as
                    // it was and moves on to the next host.
                    if (heserver.AddressList != null && heserver.AddressList.Length > 0)
                    {
                        // Zero is cast to WanReturnCode here; break skips the remaining hosts.
                        ret = 0;
                        break;
                    }
                }
                catch(Exception) // DNS lookup failed.
                {
                    ret = (WanReturnCode)DetectWanIntUtils.WC_Proc_Errors.WAN_SERVICE_UNAVAILABLE;
                }
            }

            return ret;
        }


        /// <summary>
        /// Returns the prl version of the selected NIC.
        /// </summary>
        /// <param name="pPrlVersion">Contains the current PRL Version</param>
        /// <returns>A return value.</returns>
        public WanReturnCode DWIFWcGetPrlVersion(out int pPrlVersion)
        {
            WanReturnCode ret = WanReturnCode.WAN_RC_SUCCESS;
            // Preset to 0; the wrapper path leaves it there because the PRL version is not
            // queried.
            pPrlVersion = NOT_DETECTED;
            try
            {            
                if (m_bIsDotNetInterface)
                {
                    // Wrapper path reports success without a query.
                    ret = (WanReturnCode)DetectWanIntUtils.WC_Proc_Errors.WAN_OPERATION_SUCCESS;
                }
                else
                {
                    ret = (WanReturnCode)WcGetPrlVersion(out pPrlVersion);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        #region WiMax

        /// <summary>
        /// Registers a camllback function for Wimax.
        /// </summary>
        /// <returns>return code.</returns>
        public WCRETURN_CODE DWIFWcWiMaxRegisterCSharpCallback(DetectWanIF.WimaxCallback lpfn)
        {

            // No try block: a missing DLL or export throws straight to the caller, and a call that
            // returns always reports OPERATION_SUCCESSFUL.
            RegisterEventNotificationCallback(lpfn);

            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;

            return ret;
        }

        /// <summary>
        /// Unregisters a camllback function for Wimax.
        /// </summary>
        /// <returns>n return code.</returns>
        public WCRETURN_CODE DWIFWcWiMaxUnregisterCSharpCallback()
        {

            // Also outside any try block; a call that returns always reports success.
            UnregisterEventNotificationCallback();

            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;

            return ret;
        }

        /// <summary>
        /// Initialize Wimax card
        /// </summary>
        /// <returns>Returns the error code</returns>
        public DetectWanInterface.WanReturnCode DWIFWcWiMaxInitialize()
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                // WiMax calls always use wancom.dll; the routing flags play no part.
                ret = (WanReturnCode)WcWiMaxInitialize();
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Wimax Release.
        /// </summary>
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxRelease(int iFlag)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            try
            {
                // iFlag passes through unchanged.
                ret = (WCRETURN_CODE)WcWiMaxRelease(iFlag);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Checks if the WIMAX card is ready.
        /// </summary>
        /// <returns>A return value.</returns>
        public DetectWanInterface.WanReturnCode DWIFWcWiMaxIsReady()
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            try
            {
                // Readiness comes back as the native status code.
                ret = (WanReturnCode)WcWiMaxIsReady();
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }

            return ret;
        }

        /// <summary>
        /// Indicates whether WIMAX is present.
        /// </summary>
        /// <param name="nIsWiMaxPresent">set 1 if present 0 if not</param>
        /// <returns>Returns success/failure</returns>
        public DetectWanInterface.WanReturnCode DWIFWcWiMaxIsWiMaxPresent(out int nIsWiMaxPresent)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            // No query is made: the method reports not present, 0, together with success.
            nIsWiMaxPresent = NOT_DETECTED;

            return ret;
        }

        /// <summary>
        /// Connects the selected card to the network.
        /// </summary>
        /// <returns>Returns the WCRETURN code</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxConnect(WC_CONNECTION_SETTING connectionSettings)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            try
            {
                // ref refers to the local parameter copy; the caller's struct is not updated.
                ret = (WCRETURN_CODE)WcWiMaxConnect(ref connectionSettings);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Disconnects the selected card from the network.
        /// </summary>
        /// <returns>Returns the WCRETURN code</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxDisconnect()
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            try
            {
                ret = (WCRETURN_CODE)WcWiMaxDisconnect();
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the selected wimax card's connect state.
        /// </summary>
        /// <param name="nConnectState">The connection state.</param>
        /// <returns>Returns the WCRETURN code</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxGetConnectState(out WC_ConnectionState nConnectState)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            // Unknown state is returned if the query throws.
            nConnectState = WC_ConnectionState.WIRELESS_WAN_CONNECTION_STATE_UNKNOWN ;
            try
            {
                ret = (WCRETURN_CODE)WcWiMaxGetConnectState(out nConnectState);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the selected card's connection status.
        /// </summary>
        /// <param name="wcStatus">Passes out the connection status structure.</param>
        /// <returns>Returns the WCRETURN code</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxGetConnectionStatus(out WC_CONNECTION_STATUS wcStatus)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            // Prefilled with unknown values so an exception still returns a defined struct.
            wcStatus = Init_WC_CONNECTION_STATUS();
            try
            {
                ret = (WCRETURN_CODE)WcWiMaxGetConnectionStatus(out wcStatus);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }

            return ret;
        }

        /// <summary>
        /// Gets the selected wimax card's radio state.
        /// </summary>
        /// <param name="nRadioState">The radio state.</param>
        /// <returns>The WCRETURN code.</returns>
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxGetRadioState(out WanRadioStatus nRadioState)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            // Unknown radio state if the query throws.
            nRadioState = WanRadioStatus.WAN_RADIO_STATE_UNKNOWN;
            try
            {
                ret = (WCRETURN_CODE)WcWiMaxGetRadioState(out nRadioState);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxSetRadioState(WanRadioStatus nRadioState)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            try
            {
                // Radio state goes by value to the native WiMax setter.
                ret = (WCRETURN_CODE)WcWiMaxSetRadioState(nRadioState);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }
     
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxGetSignalStrength(out WC_SIGNAL_INFO wcSignalInfo)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            // Zeroed signal values are returned if the query throws.
            wcSignalInfo = Init_WC_SIGNAL_INFO();
            try
            {
                ret = (WCRETURN_CODE)WcWiMaxGetSignalStrength(out wcSignalInfo);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the properties of selected Wimax card.
        /// </summary>
        /// <param name="wcProperty">The selected Wimax card properties.</param>
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxGetProperties(out WC_CARD_INFO wcProperty)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            // Default-constructed before the query so fields are defined if it throws.
            wcProperty = new WC_CARD_INFO();
            try
            {
                ret = (WCRETURN_CODE)WcWiMaxGetProperties(out wcProperty);
                // A null strDriverVersion throws on ToString; the catch logs it and ret already
                // holds the query's code.
                Wantracelog.LogEntry("Detectwanif:: Driver version=" + wcProperty.strDriverVersion.ToString());
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the selected WiMax cards service coverage.
        /// </summary>
        /// <param name="wcCoverageStatus">Passes out the coverage status structure.</param>
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxGetServiceCoverage(out WC_COVERAGE_STATUS wcCoverageStatus)
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            // Unknown coverage and roaming values are returned if the query throws.
            wcCoverageStatus = Init_WC_COVERAGE_STATUS();
            try
            {
                ret = (WCRETURN_CODE)WcWiMaxGetServiceCoverage(out wcCoverageStatus);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the activation state of selected Wimax card.
        /// </summary>
        /// <param name="nActivationState">The activation state.</param>
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxGetActivationState(out WC_ActivationState nActivationState)
        {
            // The trace texts reuse the non-WiMax method's name, so log lines from both methods
            // read alike.
            Wantracelog.LogEntry("DWIFWcGetActivationState Entered");
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;
            nActivationState = WC_ActivationState.WC_ACTIVATION_STATE_NOT_ACTIVATED;
            try
            {
                ret = (WCRETURN_CODE)WcWiMaxGetActivationState(out nActivationState);
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            Wantracelog.LogEntry("DWIFWcGetActivationState Exited, nActivationState = " + nActivationState.ToString());
            return ret;
        }

        /// <summary>
        /// Gets the WiMax carrier ID.
        /// </summary>
        public DetectWanInterface.WanReturnCode DWIFWcWiMaxGetCarrierID(out WIMAX_CARRIER_ID carrierid)
        {
            WanReturnCode ret = DetectWanInterface.WanReturnCode.WAN_RC_SUCCESS;
            // No query is made: WC_CARRIER_NONE is returned with success.
            carrierid = WIMAX_CARRIER_ID.WC_CARRIER_NONE;

            return ret;
        }

        /// <summary>
        /// Gets latest NSP information from the modem, across device states
        /// </summary>
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxPerformWideScan()
        {
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;

            try
            {
                // The scan's status code is returned as is.
                ret = (WCRETURN_CODE)WcWiMaxPerformWideScan();
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            return ret;
        }

        /// <summary>
        /// Gets the available networks on the wima devcie, across device states
        /// </summary>
        public DetectWanInterface.WCRETURN_CODE DWIFWcWiMaxGetAvailableNetworks(out ArrayList list_WC_WIMAX_API_NSP_INFO)
        {
            // A new list on each call; if a call throws it holds the entries gathered before the
            // exception.
            list_WC_WIMAX_API_NSP_INFO = new ArrayList();
            WCRETURN_CODE ret = DetectWanInterface.WCRETURN_CODE.OPERATION_SUCCESSFUL;

            bool bMoreNetworks;
            // Starts from the instance counter; the native call then writes iCallerID through its
            // out parameter.
            int iCallerID = m_UniqueNetworkListID;

            try
            {
                bMoreNetworks = true;
                // Loops until the native call sets bMoreNetworks to false. The entry from the
                // final call is added too, so N native calls give N entries. Error codes do not
                // end the loop, and ret is the code of the last call.
                while (bMoreNetworks)
                {
                    // Fill it!
                    WC_WIMAX_API_NSP_INFO nspInfo = Init_WC_NSPINFO();

                    ret = (DetectWanInterface.WCRETURN_CODE)WcWiMaxGetAvailableNetworks(out nspInfo,
                        out iCallerID, out bMoreNetworks);
                    list_WC_WIMAX_API_NSP_INFO.Add(nspInfo);
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
            }
            finally
            {
                // Being in finally, the counter advances even when a call throws: the first call
                // starts from 1, the next from 2.
                m_UniqueNetworkListID++;
            }
            return ret;
        }
        #endregion

        #endregion

        #region Private Functions

        /// <summary>
        /// Reports OPERATION_SUCCESSFUL only when WMCoreService is Running. Every other status, and
        /// any exception such as the service not being installed, gives OPERATION_UNSUCCESSFUL.
        /// </summary>
        private WCRETURN_CODE _IsWMCoreServiceRunning()
        {
            WCRETURN_CODE returnCode = WCRETURN_CODE.OPERATION_SUCCESSFUL;
            // The controller looks at the named service on the local machine; Status is read when
            // the switch evaluates it.
            ServiceController sc = new ServiceController();

            sc.ServiceName = "WMCoreService";

            try
            {
                // The seven listed cases cover the members of ServiceControllerStatus; a status
                // outside them would keep the initial success value.
                switch (sc.Status)
                {
                    case ServiceControllerStatus.ContinuePending:
                        returnCode = WCRETURN_CODE.OPERATION_UNSUCCESSFUL;
                        break;

                    case ServiceControllerStatus.Paused:
                        returnCode = WCRETURN_CODE.OPERATION_UNSUCCESSFUL;
                        break;

                    case ServiceControllerStatus.PausePending:
                        returnCode = WCRETURN_CODE.OPERATION_UNSUCCESSFUL;
                        break;

                    case ServiceControllerStatus.Running:
                        returnCode = WCRETURN_CODE.OPERATION_SUCCESSFUL;
                        break;

                    case ServiceControllerStatus.StartPending:
                        returnCode = WCRETURN_CODE.OPERATION_UNSUCCESSFUL;
                        break;

                    case ServiceControllerStatus.Stopped:
                        returnCode = WCRETURN_CODE.OPERATION_UNSUCCESSFUL;
                        break;

                    case ServiceControllerStatus.StopPending:
                        returnCode = WCRETURN_CODE.OPERATION_UNSUCCESSFUL;
                        break;
                }
            }
            catch (System.Exception)
            {
                returnCode = WCRETURN_CODE.OPERATION_UNSUCCESSFUL;
            }

            return returnCode;
        }


        /// <summary>
        /// Returns the first device under REG_KEY_SW_NET: the first entry of its HardwareID
        /// multi-string plus its Mfg and DeviceDesc strings. When nothing is found, DeviceDesc
        /// holds a localized text instead.
        /// </summary>
        public static WC_CARD_INFO_EX REG_GetCardInfo()
        {
            WC_CARD_INFO_EX retinfo;

            // The struct is not created with new, so every field must be assigned before it is
            // returned; these empty strings also serve as the not-found markers checked at the
            // end.
            retinfo.HardwareID = "";
            retinfo.Mfg = "";
            retinfo.DeviceDesc = "";
            RegistryKey regLocalMachine = null;
            RegistryKey regNetCards = null;
            RegistryKey regNetCardSubKeys = null;

            try
            {
                regLocalMachine = Registry.LocalMachine;
                regNetCards = regLocalMachine.OpenSubKey(REG_KEY_SW_NET);

                if (regNetCards != null && regNetCards.SubKeyCount > 0)
                {
                    string[] subkeynames = regNetCards.GetSubKeyNames();
                    // Only the first subkey is used, even when several devices are listed.
                    string subkeyname = subkeynames[0];
                    regNetCardSubKeys = regNetCards.OpenSubKey(subkeyname);

                    // A missing HardwareID gives the default "", which fails the string[] cast; an
                    // empty array fails on index 0. Either way the catch runs, and Mfg and
                    // DeviceDesc, which are read after it, stay empty.
                    string[] hardwareids = (string[])regNetCardSubKeys.GetValue(REG_VALUE_HARDWARE_ID, "");
                    retinfo.HardwareID = hardwareids[0];
                    retinfo.Mfg = (string)regNetCardSubKeys.GetValue(REG_VALUE_MANUFACTURER, "");
                    retinfo.DeviceDesc = (string)regNetCardSubKeys.GetValue(REG_VALUE_DEVICE_DESC, "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                // Both opened keys are closed; the subkey may still be null if nothing was opened.
                if (regNetCards != null)
                {
                    regNetCards.Close();
                }
                if (regNetCardSubKeys != null)
                {
                    regNetCardSubKeys.Close();
                }
            }

            // Example: no SW_NET key leaves all three fields empty, so DeviceDesc becomes the
            // IDS_NONE_DETECTED text; if any one field is non-empty, DeviceDesc stays as read.
            if (retinfo.HardwareID.Length == 0
                && retinfo.Mfg.Length == 0
                && retinfo.DeviceDesc.Length == 0)
            {
                retinfo.DeviceDesc = Wananc.StringResAccess.GetString("IDS_NONE_DETECTED");
            }

            return retinfo;
        }

        /// <summary>
        /// Reads the IMSI string from the per-user options key, or "" when the key or value is
        /// missing. A value that is not a string fails the cast, is logged, and "" is returned.
        /// </summary>
        public static string REG_GetIMSI()
        {
            string retval = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    retval = (string)regApp.GetValue("IMSI", "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            return retval;
        }

        /// <summary>
        /// Writes the IMSI as a registry string, creating the options key if needed. A null imsi
        /// makes SetValue throw ArgumentNullException, which is logged.
        /// </summary>
        public static void REG_SetIMSI(string imsi)
        {
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue("IMSI", imsi, RegistryValueKind.String);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null) regApp.Close();
            }
        }

        /// <summary>
        /// Same pattern as REG_GetIMSI for the ESN value.
        /// </summary>
        public static string REG_GetESN()
        {
            string retval = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    retval = (string)regApp.GetValue("ESN", "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null) regApp.Close();
            }
            return retval;
        }

        /// <summary>
        /// Same pattern as REG_SetIMSI for the ESN value.
        /// </summary>
        public static void REG_SetESN(string esn)
        {
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue("ESN", esn, RegistryValueKind.String);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
        }

        /// <summary>
        /// Reads the Path value from the product key under HKEY_LOCAL_MACHINE; DWUpdateRegValues
        /// uses it as the folder that holds detectwan.exe.
        /// </summary>
        public static string REG_GetInstallPath()
        {
            string rstr_InstalPath = "";
            RegistryKey regLocalMachine = null;
            RegistryKey regApp = null;

            try
            {
                regLocalMachine = Registry.LocalMachine;
                regApp = regLocalMachine.OpenSubKey("SOFTWARE\\Evritra\\MobileBroadbandConnect");

                if (regApp != null)
                {
                    rstr_InstalPath = (string)regApp.GetValue("Path", "");
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_InstalPath;
        }

        /// <summary>
        /// Reads DebugLog from HKEY_CURRENT_USER, despite the local variable's name. Any value
        /// above 0 gives true; 0, negative and unparsable values give false.
        /// </summary>
        public static bool REG_IsDebugEnabled()
        {
            Int32 iValue = 0;
            bool retval = false;
            RegistryKey regLocalMachine = null;
            RegistryKey regApp = null;

            try
            {
                regLocalMachine = Registry.CurrentUser;
                regApp = regLocalMachine.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("DebugLog",
                          "0").ToString());
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            if (iValue > 0)
            {
                retval = true;
            }

            return retval;
        }

        /// <summary>
        /// Reads CustomMode from HKEY_LOCAL_MACHINE using the per-user options path. A missing
        /// value gives 0.
        /// </summary>
        public static int REG_GetCustomMode()
        {
            Int32 iValue = 0;
            RegistryKey regLocalMachine = null;
            RegistryKey regApp = null;

            try
            {
                regLocalMachine = Registry.LocalMachine;
                regApp = regLocalMachine.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("CustomMode",
                          "0").ToString());
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return iValue;
        }

        /// <summary>
        /// The registry value name is the enum member's name from ToString, and the int is stored
        /// as a DWORD. A numeric value with no matching member is named by its digits.
        /// </summary>
        static public void REG_SetAncRegistryValue(ENUM_ANC_REG_VALUES erg, int iNewVal)
        {
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue(erg.ToString(), iNewVal);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return;
        }

        /// <summary>
        /// Uses a direct int cast, so a missing value unboxes null and throws, and a string-typed
        /// value fails the cast; in both cases retval stays 0.
        /// </summary>
        static public void REG_GetAncRegistryValue(ENUM_ANC_REG_VALUES erg, out int retval)
        {
            retval = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    retval = (int)regApp.GetValue(erg.ToString());
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return;
        }

        /// <summary>
        /// Direct int cast on ReminderRadio; a missing key, a missing value or a non-DWORD value
        /// all return 0.
        /// </summary>
        public static int REG_GetShowAtStartupRadio()
        {
            Int32 retval = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    retval = (int)regApp.GetValue(REG_VALUE_REMINDER_RADIO);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            return retval;
        }

        public static void REG_SetShowAtStartupRadio(bool bShowAtStartUp)
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            // Maps the bool to 1 or 0 before writing.
            if (bShowAtStartUp == true)
            {
                iValue = 1;
            }
            else
            {
                iValue = 0;
            }
            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue(REG_VALUE_REMINDER_RADIO, iValue);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null) regApp.Close();
            }
            return;
        }

        /// <summary>
        /// Stores the reminder integer as a DWORD.
        /// </summary>
        public static void REG_SetReminder(Int32 iValue)
        {
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue(REG_VALUE_REMINDER, iValue);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            return;
        }

        /// <summary>
        /// Direct int cast on NoShowAccConErrors; a missing value throws internally and 0 is
        /// returned.
        /// </summary>
        public static Int32 REG_GetDoNotDisplayAccConnErrors()
        {
            Int32 retval = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    retval = (int)regApp.GetValue(REG_VALUE_NOSHOW_ACCCON);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            return retval;
        }

        /// <summary>
        /// true is stored as 1 and false as 0.
        /// </summary>
        public static void REG_SetDoNotDisplayAccConnErrors(bool bShowAccErrors)
        {
            Int32 dwVal = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            if (bShowAccErrors == true)
            {
                dwVal = 1;
            }
            else
            {
                dwVal = 0;
            }
            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue(REG_VALUE_NOSHOW_ACCCON, dwVal);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null) regApp.Close();
            }
            return;
        }

        /// <summary>
        /// Same direct-cast read as the account-connection flag, for the third-party value.
        /// </summary>
        public static Int32 REG_GetDoNotDisplay3rdPartyCMErrors()
        {
            Int32 retval = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    retval = (int)regApp.GetValue(REG_VALUE_NOSHOW_3RDPARTYCM);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            return retval;
        }

        /// <summary>
        /// true is stored as 1 and false as 0 under the third-party value name.
        /// </summary>
        public static void REG_SetDoNotDisplay3rdPartyCMErrors(bool bShowAccErrors)
        {
            Int32 dwVal = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            if (bShowAccErrors == true)
            {
                dwVal = 1;
            }
            else
            {
                dwVal = 0;
            }
            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue(REG_VALUE_NOSHOW_3RDPARTYCM, dwVal);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null) regApp.Close();
            }
            return;
        }

        /// <summary>
        /// bError is set only when the read throws, for example when the value is missing (null
        /// unbox) or is not a DWORD. A missing key returns 0 with bError false, so callers can tell
        /// a missing key from a missing value.
        /// </summary>
        public static Int32 REG_GetReminder( out bool bError )
        {
            Int32 retval = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;
            bError = false;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    retval = (int)regApp.GetValue(REG_VALUE_REMINDER);
                }
            }
            catch (System.Exception iEx)
            {
                bError = true;
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }

            }

            return retval;
        }

        /// <summary>
        /// Parses Activation through ToString, so a missing value gives 0 and a numeric string also
        /// parses.
        /// </summary>
        public static int REG_GetWancardActivated()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("Activation",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            return iValue;
        }

        /// <summary>
        /// Stores the activation number as a DWORD.
        /// </summary>
        public static void REG_SetWancardActivated(int nActivated)
        {
            Int32 iValue = nActivated;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue("Activation", iValue);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            return;
        }

        /// <summary>
        /// Reads CarrierID through int.Parse, with 0 when it is missing. The root key is taken
        /// outside the try block, and entry and exit are traced with the value.
        /// </summary>
        public static int REG_GetCarrierID()
        {
            Wantracelog.LogEntry("REG_GetCarrierID Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = Registry.CurrentUser;
            RegistryKey regApp = null;

            try
            {
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);
                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("CarrierID",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Reg_GetCarrierID: ***Exception***" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REG_GetCarrierID Exited, Carrier = " + iValue.ToString());
            return iValue;
        }

        /// <summary>
        /// Stores the carrier ID as a DWORD in the options key.
        /// </summary>
        public static void REG_SetCarrierID(Int32 nCarrierID)
        {
            Int32 iValue = nCarrierID;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue("CarrierID", iValue);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }

            }
            return;
        }

        /// <summary>
        /// Reads Roaming with the same int.Parse fallback and trace lines as REG_GetCarrierID.
        /// </summary>
        public static int REG_GetRoaming()
        {
            Wantracelog.LogEntry("REG_GetRoaming Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = Registry.CurrentUser;
            RegistryKey regApp = null;

            try
            {
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);
                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("Roaming",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("REG_GetRoaming: ***Exception***" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REG_GetRoaming Exited, Roaming = " + iValue.ToString());
            return iValue;
        }

        /// <summary>
        /// Stores the roaming number as a DWORD.
        /// </summary>
        public static void REG_SetRoaming(Int32 nRoaming)
        {
            Int32 iValue = nRoaming;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue("Roaming", iValue);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            return;
        }

        /// <summary>
        /// Returns the current thread's UI culture: its LCID, its name and its parent's name. For
        /// example "de-DE" gives the name "de-DE" and the parent "de"; a neutral culture's parent
        /// is the invariant culture with an empty name. The English defaults are used only when
        /// reading throws.
        /// </summary>
        public static void GetCurrentCultureInfo(out Int32 iLCID, out string strCultureID, out string strParentCulture)
        {

            try
            {
                CultureInfo g;
                g = Thread.CurrentThread.CurrentUICulture;

                iLCID = g.LCID;
                strCultureID = g.Name;
                strParentCulture = g.Parent.Name;
            }
            catch (System.Exception iEx)
            {
                // Default 'English'
                iLCID = DEFAULT_LCID;
                strCultureID = DEFAULT_CULTURE;
                strParentCulture = DEFAULT_CULTURE;

                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            return;
        }

        /// <summary>
        /// A missing value makes GetValue return null, which is turned into "" after the exit
        /// trace; a non-string value fails the cast and also gives "".
        /// </summary>
        public static string REG_GetCultureDebugKey()
        {
            string rstr_debugKey = "";

            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                Wantracelog.LogEntry("REG_GetCultureDebugKey Entered");

                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    rstr_debugKey = (string)regApp.GetValue(REG_VALUE_CULTURE_INFO);
                }
            }
            catch (System.Exception ex)
            {
                rstr_debugKey = "";

                Wantracelog.LogEntry("REG_GetCultureDebugKey Exception: " + ex.ToString());
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            // This trace runs before the null check; concatenating null yields "", so a missing
            // value logs an empty result.
            Wantracelog.LogEntry("REG_GetCultureDebugKey Exit. Result: " + rstr_debugKey);

            if (rstr_debugKey == null)
            {
                rstr_debugKey = "";
            }

            return rstr_debugKey;
        }

        /// <summary>
        /// Same read, null handling and tracing as REG_GetCultureDebugKey, for the APN value.
        /// </summary>
        public static string REG_GetGsmAPN()
        {
            string rstr_debugKey = "";

            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                Wantracelog.LogEntry("REG_GetGsmAPN Entered");

                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    rstr_debugKey = (string)regApp.GetValue(REG_VALUE_GSM_APN_INFO);
                }
            }
            catch (System.Exception ex)
            {
                rstr_debugKey = "";

                Wantracelog.LogEntry("REG_GetGsmAPN Exception: " + ex.ToString());
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            Wantracelog.LogEntry("REG_GetGsmAPN Exit. Result: " + rstr_debugKey);

            if (rstr_debugKey == null)
            {
                rstr_debugKey = "";
            }

            return rstr_debugKey;
        }

        /// <summary>
        /// Writes the APN as a string; a null argument throws inside SetValue and is logged.
        /// </summary>
        public static void REG_SetGsmAPN(string sNewValue)
        {
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;
            try
            {
                Wantracelog.LogEntry("REG_SetGsmAPN Entered");

                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue(REG_VALUE_GSM_APN_INFO, sNewValue);
                }
            }
            catch (System.Exception ex)
            {
                Wantracelog.LogEntry("REG_SetGsmAPN Exception: " + ex.ToString());
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            Wantracelog.LogEntry("REG_SetGsmAPN Exit.");

            return;
        }

        /// <summary>
        /// Same read-and-trace pattern for the GSM user name.
        /// </summary>
        public static string REG_GetGsmUserName()
        {
            string rstr_debugKey = "";

            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                Wantracelog.LogEntry("REG_GetGsmUserName Entered");

                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    rstr_debugKey = (string)regApp.GetValue(REG_VALUE_GSM_USERNAME_INFO);
                }
            }
            catch (System.Exception ex)
            {
                rstr_debugKey = "";

                Wantracelog.LogEntry("REG_GetGsmUserName Exception: " + ex.ToString());
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            Wantracelog.LogEntry("REG_GetGsmUserName Exit. Result: " + rstr_debugKey);

            if (rstr_debugKey == null)
            {
                rstr_debugKey = "";
            }

            return rstr_debugKey;
        }

        /// <summary>
        /// Writes the user name; failures are logged and not rethrown.
        /// </summary>
        public static void REG_SetGsmUserName(string sNewValue)
        {
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;
            try
            {
                Wantracelog.LogEntry("REG_SetGsmUserName Entered");

                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue(REG_VALUE_GSM_USERNAME_INFO, sNewValue);
                }
            }
            catch (System.Exception ex)
            {
                Wantracelog.LogEntry("REG_SetGsmUserName Exception: " + ex.ToString());
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            Wantracelog.LogEntry("REG_SetGsmUserName Exit.");

            return;
        }

        /// <summary>
        /// Same read pattern for the password.
        /// </summary>
        public static string REG_GetGsmPassword()
        {
            string rstr_debugKey = "";

            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                Wantracelog.LogEntry("REG_GetGsmPassword Entered");

                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    rstr_debugKey = (string)regApp.GetValue(REG_VALUE_GSM_PASSWORD_INFO);
                }
            }
            catch (System.Exception ex)
            {
                rstr_debugKey = "";

                Wantracelog.LogEntry("REG_GetGsmPassword Exception: " + ex.ToString());
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            // Unlike the other GSM getters, the exit trace here carries no result.
            Wantracelog.LogEntry("REG_GetGsmPassword Exit.");

            if (rstr_debugKey == null)
            {
                rstr_debugKey = "";
            }

            return rstr_debugKey;
        }

        /// <summary>
        /// Writes the password as a plain registry string under the per-user key.
        /// </summary>
        public static void REG_SetGsmPassword(string sNewValue)
        {
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;
            try
            {
                Wantracelog.LogEntry("REG_SetGsmPassword Entered");

                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue(REG_VALUE_GSM_PASSWORD_INFO, sNewValue);
                }
            }
            catch (System.Exception ex)
            {
                Wantracelog.LogEntry("REG_SetGsmPassword Exception: " + ex.ToString());
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            Wantracelog.LogEntry("REG_SetGsmPassword Exit.");

            return;
        }

        /// <summary>
        /// The null check comes before the exit trace here, so a missing value is logged as an
        /// empty result.
        /// </summary>
        public static string REG_GetGsmDNS1()
        {
            string retval = "";

            RegistryKey regCurrentUser, regApp = null;

            try
            {
                Wantracelog.LogEntry("REG_GetGsmDNS1 Entered");

                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    retval = (string)regApp.GetValue(REG_VALUE_GSM_DNS1_INFO);
                }
            }
            catch (System.Exception ex)
            {
                retval = "";

                Wantracelog.LogEntry("REG_GetGsmDNS1 Exception: " + ex.ToString());
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            if (retval == null)
            {
                retval = "";
            }

            Wantracelog.LogEntry("REG_GetGsmDNS1 Exit. Result: " + retval);

            return retval;
        }

        /// <summary>
        /// Writes the DNS string; failures are logged and not rethrown.
        /// </summary>
        public static void REG_SetGsmDNS1(string sNewValue)
        {
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;
            try
            {
                Wantracelog.LogEntry("REG_SetGsmDNS1 Entered");

                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue(REG_VALUE_GSM_DNS1_INFO, sNewValue);
                }
            }
            catch (System.Exception ex)
            {
                Wantracelog.LogEntry("REG_SetGsmDNS1 Exception: " + ex.ToString());
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            Wantracelog.LogEntry("REG_SetGsmDNS1 Exit.");

            return;
        }

        /// <summary>
        /// Parses GsmAuth, with 0 when it is missing. After REG_SetGsmAuth(0) this returns 99, not
        /// 0.
        /// </summary>
        public static int REG_GetGsmAuth()
        {
            Wantracelog.LogEntry("REG_GetGsmAuth Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = Registry.CurrentUser;
            RegistryKey regApp = null;

            try
            {
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);
                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue(REG_VALUE_GSM_AUTH_INFO,
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("REG_GetGsmAuth: ***Exception***" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REG_GetGsmAuth Exited, Roaming = " + iValue.ToString());
            return iValue;
        }

        /// <summary>
        /// Zero is remapped to 99 before writing, and any other value is stored as given:
        /// REG_SetGsmAuth(0) stores 99 and REG_SetGsmAuth(2) stores 2.
        /// </summary>
        public static void REG_SetGsmAuth(Int32 nAuth)
        {
            Wantracelog.LogEntry("REG_SetGsmAuth Entered");
            Int32 iValue = nAuth;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                if (iValue == 0)
                {
                    iValue = 99;
                }

                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue(REG_VALUE_GSM_AUTH_INFO, iValue);
                }
            }
            catch (System.Exception ex)
            {
                Wantracelog.LogEntry("REG_SetGsmAuth Exception: " + ex.ToString());
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REG_SetGsmAuth Exit.");
            return;
        }

        /// <summary>
        /// Reads NetworkName from the test key, not from the options key, giving "" when it is
        /// missing.
        /// </summary>
        public static string REG_GetHardwareDescription()
        {
            string rstr_desc = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    rstr_desc = (string)regApp.GetValue("NetworkName", "");
                    regApp.Close();
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_desc;
        }

        /// <summary>
        /// 0 or a missing value gives false; any other number, such as 2, gives true.
        /// </summary>
        public static bool REG_GetUseCustomSettings()
        {
            Wantracelog.LogEntry("REG_GetUseCustomSettings Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = Registry.CurrentUser;
            RegistryKey regApp = null;

            try
            {
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);
                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue(REG_VALUE_GSM_USE_CUSTOM_SETTINGS_INFO,
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("REG_GetUseCustomSettings: ***Exception***" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REG_GetUseCustomSettings Exited, Roaming = " + iValue.ToString());
            if (iValue == 0)
            {
                return false;
            }
            else
            {
                return true;
            }

        }

        /// <summary>
        /// true is stored as 1 and false as 0.
        /// </summary>
        public static void REG_SetUseCustomSettings(bool bUseCustomSettings)
        {
            Wantracelog.LogEntry("REG_SetUseCustomSettings Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                if (bUseCustomSettings)
                {
                    iValue = 1;
                }
                else
                {
                    iValue = 0;
                }

                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.CreateSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    regApp.SetValue(REG_VALUE_GSM_USE_CUSTOM_SETTINGS_INFO, iValue);
                }
            }
            catch (System.Exception ex)
            {
                Wantracelog.LogEntry("REG_SetUseCustomSettings Exception: " + ex.ToString());
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REG_SetUseCustomSettings Exit.");
            return;
        }


        /// <summary>
        /// Only C_ID_DALRADEX reads the registry; every other carrier gets NOT_DETECTED.
        /// OPERATION_SUCCESSFUL is returned in every case.
        /// </summary>
        public WCRETURN_CODE SP_GetSignupType(out int iSignupType, CARRIER_ID carrierID)
        {
            WCRETURN_CODE ret = WCRETURN_CODE.OPERATION_SUCCESSFUL;
            iSignupType = NOT_DETECTED;

            if (carrierID == CARRIER_ID.C_ID_DALRADEX)
            {
                RegistryKey regLocalMachine = null;
                RegistryKey regApp = null;
                try
                {
                    // Opens HKEY_CURRENT_USER, despite the local variable's name.
                    regLocalMachine = Registry.CurrentUser;
                    regApp = regLocalMachine.OpenSubKey(REG_KEY_DALRADEX_SIGNUP_TYPE);

                    if (regApp != null)
                    {
                        // The default 0 is used when the value is missing; a string-typed value
                        // fails the cast and leaves iSignupType at 0.
                        iSignupType = (int)regApp.GetValue(REG_VALUE_DALRADEX_SIGNUP_TYPE, 0);
                        Wantracelog.LogEntry("SP_GetSignupType Exit. Result: " + iSignupType.ToString());
                    }
                }
                catch (System.Exception iEx)
                {
                    Wantracelog.LogEntry("Exception -" + iEx.Message);
                }
                finally
                {
                    if (regApp != null)
                    {
                        regApp.Close();
                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// Runs the post-connect plugin with DALRADEX_PLUGIN_ARGS and a timeout, and returns the
        /// plugin's exit code as iConnectionType and whether it timed out. The return code is
        /// always OPERATION_SUCCESSFUL.
        /// </summary>
        public WCRETURN_CODE SP_DetectPostConnectStatus(Int32 iTimeoutInMilliseconds,
            out int iConnectionType,
            out bool bTimedOut, CARRIER_ID carrierID)
        {
            WCRETURN_CODE retval = WCRETURN_CODE.OPERATION_SUCCESSFUL;
            bTimedOut = false;
            iConnectionType = NOT_DETECTED;
            string postConnectPluginName = "";
            if (carrierID == CARRIER_ID.C_ID_DALRADEX)
            {
                // Only this carrier gets a plugin path; any other leaves it empty, skips the
                // launch, and returns NOT_DETECTED with bTimedOut false.
                postConnectPluginName = _GetDalradexPlugInPath();
            }
            try
            {
                if (postConnectPluginName.Length > 0)
                {
                    Wantracelog.LogEntry("SP_DetectPostConnectStatus calling  " + postConnectPluginName + "argument-postconnect");
                    // With a positive timeout _ExecuteProcess waits and returns the exit code;
                    // with zero or less it does not wait and gives 0. Its own return code is not
                    // examined here.
                    _ExecuteProcess(postConnectPluginName, DALRADEX_PLUGIN_ARGS, iTimeoutInMilliseconds,
                                            out iConnectionType, out bTimedOut);
                    Wantracelog.LogEntry("SP_DetectPostConnectStatus Exit. Result: " + iConnectionType.ToString());
                }
            }
            catch (System.Exception)
            {
            }
            return retval;
        }


        public WCRETURN_CODE SP_ResetSignup(DetectWanInterface.CARRIER_ID carrierID)
        {
            string postConnectPluginName = "";
            WCRETURN_CODE retval = WCRETURN_CODE.OPERATION_SUCCESSFUL;

            if (carrierID == CARRIER_ID.C_ID_DALRADEX)
            {
                postConnectPluginName = _GetDalradexPlugInPath();
            }

            try
            {
                if (postConnectPluginName.Length > 0)
                {
                    bool bTimedOut = false;
                    // The out argument overwrites 3000 before it is used: with a timeout of 0,
                    // _ExecuteProcess does not wait and sets it to 0, so the trace shows 0.
                    int iConnectionType = 3000;

                    Wantracelog.LogEntry("SP_DetectPostConnectStatus calling " + postConnectPluginName + "argument-forceexpire");
                    _ExecuteProcess(postConnectPluginName, DALRADEX_PLUGIN_FORCEEXPIRE, 0, out iConnectionType, out bTimedOut);
                    Wantracelog.LogEntry("SP_DetectPostConnectStatus Exit. Result: " + iConnectionType.ToString());
                }
            }
            catch (System.Exception)
            {
                // _ExecuteProcess catches its own exceptions, so this catch only sees ones raised
                // outside it.
                retval = WCRETURN_CODE.E_WAN_GENERIC_FAILURE;
            }

            return retval;
        }

        /// <summary>
        /// Launches the plugin with DALRADEX_PLUGIN_SIERRA_ARGS for C_ID_DALRADEX and returns
        /// without waiting; other carriers launch nothing.
        /// </summary>
        public WCRETURN_CODE SP_PostConnectLaunchActivation(DetectWanInterface.CARRIER_ID carrierID)
        {
            string postConnectPluginName = "";
            WCRETURN_CODE retval = WCRETURN_CODE.OPERATION_SUCCESSFUL;

            if (carrierID == CARRIER_ID.C_ID_DALRADEX)
            {
                postConnectPluginName = _GetDalradexPlugInPath();
            }

            try
            {
                if (postConnectPluginName.Length > 0)
                {
                    bool bTimedOut = false;
                    int iConnectionType = 0;

                    _ExecuteProcess(postConnectPluginName, DALRADEX_PLUGIN_SIERRA_ARGS, 0, out iConnectionType, out bTimedOut);
                }
            }
            catch (System.Exception)
            {
                retval = WCRETURN_CODE.E_WAN_GENERIC_FAILURE;
            }

            return retval;
        }

        /// <summary>
        /// Each REGTEST_ reader reads one value from REG_KEY_TESTDEBUG_PATH under HKEY_CURRENT_USER
        /// and returns 0 or "" when the key or value is absent or will not parse. This one parses
        /// WiMaxCarrierID through ToString and int.Parse.
        /// </summary>
        public static int REGTEST_WiMaxGetCarrierID()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxCarrierID",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        /// <summary>
        /// Parses WiMaxPresent; a missing value gives 0.
        /// </summary>
        public static int REGTEST_WiMaxIsPresent()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxPresent",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        /// <summary>
        /// Parses WiMaxInitializeState; a non-numeric string throws, is logged, and 0 is returned.
        /// </summary>
        public static int REGTEST_WiMaxInitialize()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxInitializeState",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        /// <summary>
        /// Parses WiMaxReadyState with the same fallback to 0.
        /// </summary>
        public static int REGTEST_WiMaxIsReady()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxReadyState",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        /// <summary>
        /// Parses WiMaxHwID; a DWORD value becomes its decimal text before parsing.
        /// </summary>
        public static int REGTEST_WiMaxGetHwID()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxHwID",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        /// <summary>
        /// Parses WiMaxActivation and traces the result on exit.
        /// </summary>
        public static int REGTEST_WiMaxGetActivationState()
        {
            Wantracelog.LogEntry("REGTEST_WiMaxActivationState Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxActivation",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REGTEST_WiMaxActivationState Exited, result = " + iValue.ToString());
            return iValue;
        }

        /// <summary>
        /// Parses WiMaxConnectState and traces the result on exit.
        /// </summary>
        public static int REGTEST_WiMaxGetConnectionState()
        {
            Wantracelog.LogEntry("REGTEST_WiMaxGetConnectionState Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxConnectState",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REGTEST_WiMaxGetConnectionState Exited, result = " + iValue.ToString());
            return iValue;
        }

        /// <summary>
        /// Parses WiMaxRadioState and traces the result on exit.
        /// </summary>
        public static int REGTEST_WiMaxGetRadioState()
        {
            Wantracelog.LogEntry("REGTEST_WiMaxGetRadioState Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxRadioState",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REGTEST_WiMaxGetRadioState Exited, result = " + iValue.ToString());
            return iValue;
        }

        /// <summary>
        /// Parses WiMaxServiceCoverage; the three readers after it each read one more field of the
        /// coverage as its own value.
        /// </summary>
        public static int REGTEST_WiMaxGetServiceCoverage()
        {
            Wantracelog.LogEntry("REGTEST_WiMaxGetServiceCoverage Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxServiceCoverage",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REGTEST_WiMaxGetServiceCoverage Exited, result = " + iValue.ToString());
            return iValue;
        }

        /// <summary>
        /// Parses WiMaxServiceCoverage_DeviceState, with 0 when it is missing.
        /// </summary>
        public static int REGTEST_WiMaxGetServiceCoverage_DeviceState()
        {
            Wantracelog.LogEntry("REGTEST_WiMaxGetServiceCoverage_DeviceState Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxServiceCoverage_DeviceState",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REGTEST_WiMaxGetServiceCoverage_DeviceState Exited, result = " + iValue.ToString());
            return iValue;
        }

        /// <summary>
        /// Parses WiMaxServiceCoverage_CoverageMode, with 0 when it is missing.
        /// </summary>
        public static int REGTEST_WiMaxGetServiceCoverage_CoverageMode()
        {
            Wantracelog.LogEntry("REGTEST_WiMaxGetServiceCoverage_CoverageMode Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxServiceCoverage_CoverageMode",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REGTEST_WiMaxGetServiceCoverage_CoverageMode Exited, result = " + iValue.ToString());
            return iValue;
        }

        /// <summary>
        /// Parses WiMaxServiceCoverage_RoamingMode, with 0 when it is missing.
        /// </summary>
        public static int REGTEST_WiMaxGetServiceCoverage_RoamingMode()
        {
            Wantracelog.LogEntry("REGTEST_WiMaxGetServiceCoverage_RoamingMode Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WiMaxServiceCoverage_RoamingMode",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REGTEST_WiMaxGetServiceCoverage_RoamingMode Exited, result = " + iValue.ToString());
            return iValue;
        }

        /// <summary>
        /// Reads WiMaxServiceCoverage_NetworkName as a string; a non-string value fails the cast
        /// and "" is returned.
        /// </summary>
        public static string REGTEST_WiMaxGetServiceCoverage_NetworkName()
        {
            string rstr_desc = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    rstr_desc = (string)regApp.GetValue("WiMaxServiceCoverage_NetworkName", "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_desc;

        }

        /// <summary>
        /// Parses the value named GetConnectionStatus, which has no WiMax prefix unlike its
        /// neighbours.
        /// </summary>
        public static int REGTEST_WiMaxGetConnectionStatus()
        {
            Wantracelog.LogEntry("REGTEST_WiMaxGetConnectionStatus Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("GetConnectionStatus",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REGTEST_WiMaxGetConnectionStatus Exited, result = " + iValue.ToString());
            return iValue;
        }

        /// <summary>
        /// Reads SimPin as a plain string, or "" when it is missing.
        /// </summary>
        public static string REGTEST_GetSimPin()
        {
            string rstr_desc = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    rstr_desc = (string)regApp.GetValue("SimPin", "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_desc;
        }

        /// <summary>
        /// Reads SimPUK as a plain string, or "" when it is missing.
        /// </summary>
        public static string REGTEST_GetSimPuk()
        {
            string rstr_desc = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    rstr_desc = (string)regApp.GetValue("SimPUK", "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_desc;
        }

        /// <summary>
        /// Parses InitializeDelay; the number is returned as stored, with no unit applied here.
        /// </summary>
        public static Int32 REGTEST_GetInitializeDelay()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("InitializeDelay",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        /// <summary>
        /// Parses GetSignupType from the test key.
        /// </summary>
        public static Int32 REGTEST_SP_GetSignupType()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("GetSignupType",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        //============================================================================
        // WAN Applications Over-Ride Function
        //
        //============================================================================

        // Roaming State = 1

        public static int REGTEST_GetRoamingState()
        {

            // Parses Roaming from the test key, a separate value from the options-key Roaming that
            // REG_GetRoaming reads.
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("Roaming",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        /// <summary>
        /// Parses WanDetected, with 0 when it is missing.
        /// </summary>
        public static int REGTEST_IsWancardDetected()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("WanDetected",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        /// <summary>
        /// Parses ConnectState, with 0 when it is missing.
        /// </summary>
        public static int REGTEST_GetConnectState()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("ConnectState",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        /// <summary>
        /// Parses InitializeState, with 0 when it is missing.
        /// </summary>
        public static int REGTEST_WcInitialize()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("InitializeState",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        /// <summary>
        /// Parses ReadyState, with 0 when it is missing.
        /// </summary>
        public static int REGTEST_WcIsReady()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("ReadyState",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        /// <summary>
        /// Parses GSMState, with 0 when it is missing.
        /// </summary>
        public static int REGTEST_IsGSM()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    iValue = int.Parse(regApp.GetValue("GSMState",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        public static int REGTEST_GetCarrierID()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // NumberStyles.None accepts digits only: "42" parses to 42, while a DWORD
                    // holding -1 becomes "-1", fails to parse, and 0 is returned.
                    iValue = int.Parse(regApp.GetValue("CarrierID",
                          "0").ToString(), NumberStyles.None);
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        public static int REGTEST_GetVendorID()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Digits-only parse of VendorID; a sign or surrounding spaces make it fall
                    // back to 0.
                    iValue = int.Parse(regApp.GetValue("VendorID",
                          "0").ToString(), NumberStyles.None);
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        public static int REGTEST_GetHardwareID()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Digits-only parse of HardwareID from the test key; a multi-string value
                    // turns into its type name through ToString, fails to parse, and 0 is
                    // returned.
                    iValue = int.Parse(regApp.GetValue(REG_VALUE_HARDWARE_ID,
                          "0").ToString(), NumberStyles.None);
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        public static int REGTEST_GetSimRetries()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Digits-only parse of SIM_Retries.
                    iValue = int.Parse(regApp.GetValue("SIM_Retries",
                          "0").ToString(), NumberStyles.None);
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        public static int REGTEST_GetSimStatus()
        {

            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Digits-only parse of SIM.
                    iValue = int.Parse(regApp.GetValue("SIM",
                          "0").ToString(), NumberStyles.None);
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        public static int REGTEST_IsSimPinEnable()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Digits-only parse of IsSimPin.
                    iValue = int.Parse(regApp.GetValue("IsSimPin",
                          "0").ToString(), NumberStyles.None);
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        public static int REGTEST_IsWancardActivated()
        {
            Wantracelog.LogEntry("REGTEST_IsWancardActivated Entered");
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Parses Activation from the test key with the default number styles and
                    // traces the result.
                    iValue = int.Parse(regApp.GetValue("Activation",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }
            Wantracelog.LogEntry("REGTEST_IsWancardActivated Exited, result = " + iValue.ToString());
            return iValue;
        }

        public static int REGTEST_GetRadioState()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Parses RadioState with the default number styles, so a leading sign is
                    // accepted.
                    iValue = int.Parse(regApp.GetValue("RadioState",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        public static int REGTEST_GetSignalPct()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Parses SignalPct; the value is returned unclamped.
                    iValue = int.Parse(regApp.GetValue("SignalPct",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        public static int REGTEST_GetDeviceState()
        {
            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Parses DeviceState, with 0 when it is missing.
                    iValue = int.Parse(regApp.GetValue("DeviceState",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        public static int REGTEST_GetNetworkCoverage()
        {

            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Parses NetworkCoverage, with 0 when it is missing.
                    iValue = int.Parse(regApp.GetValue("NetworkCoverage",
                          "0").ToString());
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return (iValue);
        }

        public static int REGTEST_GetCarrierSimInfo()
        {
            Int32 retval = 0;
            string sResult = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // The value is cast to string, so a DWORD-typed MccMnc fails the cast and
                    // reaches the outer catch; a non-numeric string fails Convert.ToInt32 in the
                    // inner catch. Both give 0, and "12345" gives 12345.
                    sResult = (string)regApp.GetValue("MccMnc", "0");
                    try
                    {
                        retval = Convert.ToInt32(sResult);
                    }
                    catch (System.Exception)
                    {
                        retval = 0;
                    }
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return retval;
        }

        public static int REGTEST_GetFWType()
        {

            Int32 retval = 0;
            string sResult = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Same two-level fallback as MccMnc, applied to FwType.
                    sResult = (string)regApp.GetValue("FwType", "0");
                    try
                    {
                        retval = Convert.ToInt32(sResult);
                    }
                    catch (System.Exception)
                    {
                        retval = 0;
                    }
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return retval;
        }

        public static string REGTEST_GetNetworkName()
        {

            string rstr_desc = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Reads NetworkName from the test key, the same value
                    // REG_GetHardwareDescription returns.
                    rstr_desc = (string)regApp.GetValue("NetworkName", "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_desc;

        }

        public static string REGTEST_GetESN()
        {
            string rstr_desc = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Reads ESN from the test key, separate from the options-key ESN that
                    // REG_GetESN reads.
                    rstr_desc = (string)regApp.GetValue("ESN", "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_desc;
        }

        public static string REGTEST_GetIMEI()
        {

            string rstr_desc = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Reads IMEI as a string, or "" when it is missing.
                    rstr_desc = (string)regApp.GetValue("IMEI", "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_desc;

        }

        public static string REGTEST_GetICCID()
        {
            string rstr_desc = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Reads ICCID as a string, or "" when it is missing.
                    rstr_desc = (string)regApp.GetValue("ICCID", "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_desc;
        }

        public static string REGTEST_GetIMSI()
        {
            string rstr_desc = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Reads IMSI from the test key, separate from the options-key IMSI that
                    // REG_GetIMSI reads.
                    rstr_desc = (string)regApp.GetValue("IMSI", "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_desc;

        }

        
        /// <summary>
        /// Despite the REGTEST_ prefix, RegionInfo is read from the options key, not the test key.
        /// </summary>
        public static string REGTEST_GetRegion()
        {
            string rstr_desc = "";
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);

                if (regApp != null)
                {
                    rstr_desc = (string)regApp.GetValue("RegionInfo", "");
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_desc;

        }

       

        public static Int32 REGTEST_GetProvisionSimulation()
        {

            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Direct int cast with a boxed 0 default, so a string-typed value fails the
                    // cast and 0 is returned.
                    iValue = (int)regApp.GetValue("ProvisionSimulate", 0);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return iValue;

        }

        public static Int32 REGTEST_GetProvisionResult()
        {

            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Same direct cast for ProvisionResult.
                    iValue = (int)regApp.GetValue("ProvisionResult", 0);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return iValue;

        }

        public static Int32 REGTEST_GetProvisionState()
        {

            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Same direct cast for ProvisionState.
                    iValue = (int)regApp.GetValue("ProvisionState", 0);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return iValue;

        }

        public static Int32 REGTEST_GetProvisionFailure()
        {

            Int32 iValue = 0;
            RegistryKey regCurrentUser = null;
            RegistryKey regApp = null;

            try
            {
                regCurrentUser = Registry.CurrentUser;
                regApp = regCurrentUser.OpenSubKey(REG_KEY_TESTDEBUG_PATH);

                if (regApp != null)
                {
                    // Same direct cast for ProvisionFailure.
                    iValue = (int)regApp.GetValue("ProvisionFailure", 0);
                }
            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return iValue;

        }

        /// <summary>
        /// Runs detectwan.exe from the install folder and blocks until it exits; returns 0 in every
        /// case. An empty install path launches nothing. Only Win32Exception, for example a missing
        /// file, is caught; other exceptions go to the caller.
        /// </summary>
        public static Int32 DWUpdateRegValues()
        {
            Int32 retVal = 0;

            string iFullPath = REG_GetInstallPath();
            if (!iFullPath.Equals(""))
            {
                Process iProcess = null;
                try
                {
                    Wantracelog.LogEntry(string.Format("WanActivate: --- Starting {0} process", iFullPath));

                    iProcess = new Process();
                    // The working directory is set to the folder before the path is extended:
                    // folder C:\App gives FileName C:\App\detectwan.exe with working directory
                    // C:\App.
                    iProcess.StartInfo.WorkingDirectory = iFullPath;

                    iFullPath = iFullPath + "\\detectwan.exe";
                    iProcess.StartInfo.FileName = iFullPath;
                    Wantracelog.LogEntry(string.Format("WanActivate: --- Starting {0} process", iFullPath));

                    iProcess.Start();

                    // WaitForExit without a timeout blocks the calling thread for as long as the
                    // child runs.
                    iProcess.WaitForExit();
                }
                catch (Win32Exception launchExc)
                {
                    Wantracelog.LogEntry(string.Format("WanActivate: --- Failed to start {0} process with error {1}", iFullPath, launchExc.ToString()));
                }
            }
            return retVal;
        }

        /// <summary>
        /// Reads DWIConstants.REG_WAN_VALUE_HW_ID under DWIConstants.REG_WAN_KEY in
        /// HKEY_LOCAL_MACHINE; strRegValue does not choose the value. A missing value unboxes null
        /// and throws, which is logged, and 0 is returned.
        /// </summary>
        int _GetDWORDRegistryValue(string strRegValue)
        {
            int iVal = 0;
            RegistryKey regLocalMachine = null;

            try
            {
                regLocalMachine =
                    Registry.LocalMachine.OpenSubKey(DWIConstants.REG_WAN_KEY);

                if (regLocalMachine != null)
                {
                    iVal = (int)(regLocalMachine.GetValue(DWIConstants.REG_WAN_VALUE_HW_ID));
                    // The key is closed here on success and in the catch on failure.
                    regLocalMachine.Close();
                }
            }
            catch (System.Exception e)
            {
                _LogError(e);
                if (regLocalMachine != null)
                {
                    regLocalMachine.Close();
                }
            }

            return iVal;
        }

        string _GetStringRegistryValue(string strRegValue)
        {
            // Returns "" for any argument.
            return "";
        }

        /// <summary>
        /// Six hardware IDs count as this family. InitializeAPI uses the check to set the routing
        /// flags, and DWIFWcGetSIMStatus uses it to gate the wrapper call. DWIFWcInitialize lists
        /// the same six but sends ERICSSON_F3507G_WWAN to one wrapper or the other depending on the
        /// service state.
        /// </summary>
        bool _IsEricssonHW()
        {
            bool ericsson = false;
            if (m_HWID == WanHardwareId.ERICSSON_F5521GW_LTE ||
                m_HWID == WanHardwareId.ERICSSON_F3507G_WWAN ||
                m_HWID == WanHardwareId.ERICSSON_F3607GW_EV_DO ||
                m_HWID == WanHardwareId.ERICSSON_F3607GW_GSM_HSPA_HSUPA ||
                m_HWID == WanHardwareId.ERICSSON_F5521GW_LTE_SA ||
                m_HWID == WanHardwareId.ERICSSON_F5521GW_LTE_NSA )
            {
                ericsson = true;
            }
            return ericsson;
        }

        /// <summary>
        /// Initializes a diagnostic info struct.
        /// </summary>
        /// <returns>WC_DIAGNOSTIC_INFO</returns>
        public WC_DIAGNOSTIC_INFO Init_WC_DIAGNOSTIC_INFO()
        {
            // Built with new, so any field not set below keeps its type default. The nested
            // connection status gets the unknown-valued struct from Init_WC_CONNECTION_STATUS.
            WC_DIAGNOSTIC_INFO retVal = new WC_DIAGNOSTIC_INFO();
            retVal.sWanCardInfo = new WC_CARD_INFO();
            retVal.sConnectionStatus = Init_WC_CONNECTION_STATUS();
            retVal.eSimStatus = SimStatus.WC_SIM_STATUS_UNKNOWN;
            retVal.strBootVersion = "";
            retVal.strFirmwareBuildDate = "";
            retVal.szReservedBuffer = "";
            return retVal;
        }

        /// <summary>
        /// Initializes a WC_COVERAGE_STATUS struct.
        /// </summary>
        /// <returns>WC_COVERAGE_STATUS structure.</returns>
        WC_COVERAGE_STATUS Init_WC_COVERAGE_STATUS()
        {
            // Not created with new, so each field must be assigned before return; a public field
            // added to the struct would also have to be set here for this to compile. nDeviceState
            // gets E_WAN_DEVICE_CALLFLOWFAILEDMIN as its placeholder.
            WC_COVERAGE_STATUS structure;
            structure.szNetworkName = "";
            structure.ncoverageMode = WC_CoverageMode.WC_NETWORK_COVERAGE_UNKNOWN;
            structure.nRoamingMode = WC_RoamingState.WC_ROAM_STATE_UNKNOWN;
            structure.nDeviceState = WCRETURN_CODE.E_WAN_DEVICE_CALLFLOWFAILEDMIN;

            return structure;
        }

        /// <summary>
        /// Initializes a WC_WIMAX_API_NSPINFO struct.
        /// </summary>
        /// <returns>WC_WIMAX_API_NSPINFO structure.</returns>
        WC_WIMAX_API_NSP_INFO Init_WC_NSPINFO()
        {
            WC_WIMAX_API_NSP_INFO structure;
            structure = new WC_WIMAX_API_NSP_INFO();
            // structureSize is taken from Marshal.SizeOf, the marshaled size of this layout, so
            // the native call sees the size it is given.
            structure.structureSize = (uint)System.Runtime.InteropServices.Marshal.SizeOf(structure);
            structure.RSSI = 0;
            // The LAST network type serves as the placeholder until native code fills the entry.
            structure.networkType = WC_WIMAX_API_NETWORK_TYPE.WC_WIMAX_API_NW_TYPE_LAST;
            structure.NSPid = 0;
            structure.CINR = 0;
            structure.NSPName = "";
            return structure;
        }

        /// <summary>
        /// Initializes a WC_SIGNAL_INFO struct.
        /// </summary>
        /// <returns>WC_SIGNAL_INFO structure.</returns>
        WC_SIGNAL_INFO Init_WC_SIGNAL_INFO()
        {
            // Not created with new, so all three signal fields must be set before return.
            WC_SIGNAL_INFO structure;

            structure.nSignalbar = 0;
            structure.nSignalDbm = 0;
            structure.nSignalPerc = 0;

            return structure;
        }

        /// <summary>
        /// Initializes a WC_CONNECTION_STATUS struct.
        /// </summary>
        /// <returns>WC_CONNECTION_STATUS structure.</returns>
        WC_CONNECTION_STATUS Init_WC_CONNECTION_STATUS()
        {
            // Not created with new; every field is assigned, and the nested signal info comes from
            // Init_WC_SIGNAL_INFO. DWIFWcGetConnectionStatus and the WiMax variant use this as
            // their prefill.
            WC_CONNECTION_STATUS structure;
            structure.nConnectionState = WC_ConnectionState.WIRELESS_WAN_CONNECTION_STATE_UNKNOWN;
            structure.sSignalInfo = Init_WC_SIGNAL_INFO();
            structure.nDeviceState = WCRETURN_CODE.E_WAN_DEVICE_CALLFLOWFAILEDMIN;
            structure.nCoverageMode = WC_CoverageMode.WC_NETWORK_COVERAGE_UNKNOWN;
            structure.nRoamingMode = WC_RoamingState.WC_ROAM_STATE_UNKNOWN;
            structure.nRadioState = WanRadioStatus.WAN_RADIO_STATE_UNKNOWN;
            structure.nConnectionTime = 0.0;
            structure.nBytesSent = 0.0;
            structure.nBytesReceived = 0.0;
            structure.nReserved1 = 0;
            structure.nReserved2 = 0;
            structure.strNetworkName = "";
            structure.strReservedBuffer = "";
            return structure;
        }

        /// <summary>
        /// Initializes a WC_CONNECTION_SETTING struct.
        /// </summary>
        /// <returns>WC_CONNECTION_SETTING structure.</returns>
        WC_CONNECTION_SETTING InitWC_CONNECTION_SETTING()
        {
            // String fields are set to "" rather than left null, and the numeric fields to 0.
            WC_CONNECTION_SETTING retVal = new WC_CONNECTION_SETTING();
            retVal.nMode = 0;
            retVal.nRoaming = WC_RoamingState.WC_ROAM_STATE_UNKNOWN;
            retVal.nAuthentication = 0;
            retVal.nMCCMNC = 0;
            retVal.strCdmaConnection = "";
            retVal.strGsmApn = "";
            retVal.strGsmDns1 = "";
            retVal.strGsmDns2 = "";
            retVal.strGsmUsername = "";
            retVal.strGsmPassword = "";
            retVal.strGsmNetworkName = "";
            retVal.szReservedBuffer1 = "";
            retVal.szReservedBuffer2 = "";
            retVal.strNspName = "";
            retVal.strWimaxPassword = "";
            retVal.uProfileID = 0;

            return retVal;
        }

        /// <summary>
        /// Logs an exception
        /// </summary>
        private void _LogError(Exception e)
        {
            try
            {
                // Frame 1 is the method that called _LogError; JIT inlining can change which
                // method that frame shows.
                StackFrame frame = new StackFrame(1);
                
                // get the method that aims to call this function, e.g _LogError(e).
                // And print it out.
                MethodBase method = frame.GetMethod();
                // DeclaringType can be null for some methods, and the resulting exception falls
                // into the catch below.
                string assemblyName = method.DeclaringType.Assembly.GetName().Name;

                string ExceptionString =  "Method name: " +
                        method.DeclaringType.Name +
                        "." +
                        method.Name +
                        "()" +
                        ", Error message: " +
                        e.ToString();

                // The trace line carries the full exception text, including its stack trace.
                Wantracelog.LogEntry("Error in DetectWanIF: " + e.ToString());
            }
            catch (System.Exception iEx)
            {
               // Failures while reading frame information are logged here rather than thrown back
               // into the caller's catch block.
               Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
        }

        /// <summary>
        /// Reads the plugin executable path from REG_VALUE_DALRADEX_PLGIN_PATH in
        /// HKEY_LOCAL_MACHINE, or "" when it is missing or not a string.
        /// </summary>
        private string _GetDalradexPlugInPath()
        {
            string rstr_InstalPath = "";
            RegistryKey regLocalMachine = null;
            RegistryKey regApp = null;

            try
            {
                regLocalMachine = Registry.LocalMachine;
                regApp = regLocalMachine.OpenSubKey(REG_KEY_DALRADEX_PLGIN_PATH);

                if (regApp != null)
                {
                    rstr_InstalPath = (string)regApp.GetValue(REG_VALUE_DALRADEX_PLGIN_PATH, "");
                }

            }
            catch (System.Exception iEx)
            {
                Wantracelog.LogEntry("Exception -" + iEx.Message);
            }
            finally
            {
                if (regApp != null)
                {
                    regApp.Close();
                }
            }

            return rstr_InstalPath;
        }


        /// <summary>
        /// Starts strPath with strArguments and, when iTimeoutInMilliseconds is positive, waits up
        /// to that long and reports the exit code. Any failure returns E_WAN_GENERIC_FAILURE with
        /// the outs as they stood.
        /// </summary>
        public WCRETURN_CODE _ExecuteProcess(string strPath, string strArguments,
                               int iTimeoutInMilliseconds, out int iExitCode, out bool bOperationTimedOut)
        {
            iExitCode = 0;
            bOperationTimedOut = false;

            WCRETURN_CODE retval = WCRETURN_CODE.OPERATION_SUCCESSFUL;
            try
            {
                // A start failure, such as a missing file, throws and is reported as
                // E_WAN_GENERIC_FAILURE with iExitCode 0 and bOperationTimedOut false.
                Process plugInProcess = Process.Start(strPath, strArguments);

                // With a timeout of zero or less the method returns right after launch, with
                // iExitCode 0 and bOperationTimedOut false.
                if (iTimeoutInMilliseconds > 0)
                {
                    plugInProcess.WaitForExit(iTimeoutInMilliseconds);

                    // On timeout the process is asked to close its main window if it responds, or
                    // killed otherwise; neither call waits for it to exit.
                    if (plugInProcess.HasExited == false)
                    {
                        bOperationTimedOut = true;

                        if (plugInProcess.Responding == true)
                            plugInProcess.CloseMainWindow();
                        else
                            plugInProcess.Kill();
                    }

                   // Example: a 5000 ms timeout and a plugin that exits after 2 s with code 2 give
                   // iExitCode 2 and no timeout. If it timed out and is still running, reading
                   // ExitCode throws InvalidOperationException, so the method returns
                   // E_WAN_GENERIC_FAILURE with bOperationTimedOut true and iExitCode 0.
                   iExitCode = plugInProcess.ExitCode;
                }
            }
            catch (System.Exception)
            {
                retval = WCRETURN_CODE.E_WAN_GENERIC_FAILURE;
            }
 
            return retval;
        }

        /// <summary>
        /// Function to return Hardware ID as str
        /// </summary>
        private string _GetHardwareID(Int32 iHWID)
        {
            // Maps a numeric hardware ID to its localized display name, or to the unknown text
            // when the ID is not listed.
            Int32 id = iHWID;
            //Set the initial to Unknown and if we are able to find one we replace it with the correct value
            string mHardwareID = StringResAccess.GetString("IDS_WAN_HW_UNKNOWN");
            try
            {
                Int32 hwID = id;

                // Case labels must be compile-time constants, so the DWI_HW_IDS members used here
                // are const ints; IDs without a case keep the unknown text.
                switch (hwID)
                {
                    case DWI_HW_IDS.QUALCOMM_QDL9202:  // 0x6A
                        mHardwareID = StringResAccess.GetString("IDS_WAN_HW_QUALCOMM_QDL9202");
                        break;
                    case DWI_HW_IDS.ERICSSON_F3507G_WWAN: // 0x6B
                        mHardwareID = StringResAccess.GetString("IDS_WAN_HW_ERICSSON_F3507G");
                        break;
                    // The literal 0x64 maps to the same unknown text as an unlisted ID.
                    case 0x64: // 0x64
                        mHardwareID = StringResAccess.GetString("IDS_WAN_HW_UNKNOWN");
                        break;
                    case DWI_HW_IDS.ERICSSON_F3607GW_EV_DO: // 0x6d
                        mHardwareID = StringResAccess.GetString("IDS_WAN_HW_ERICSSON_F3607GW");
                        break;
                    // Both F3607GW IDs share one resource string.
                    case DWI_HW_IDS.ERICSSON_F3607GW_GSM_HSPA_HSUPA: // 0x6e
                        mHardwareID = StringResAccess.GetString("IDS_WAN_HW_ERICSSON_F3607GW");
                        break;
                       
                    case DWI_HW_IDS.ERICSSON_F5521GW_LTE: // 0x6f
                        mHardwareID = StringResAccess.GetString("IDS_WAN_HW_ERICSSON_F5521GW");
                        break;
                }
            }
            catch (System.Exception iEx)
            {
                // A failing lookup inside the switch keeps the text chosen before it; the initial
                // lookup above the try is not covered by this catch.
                string iExStr = iEx.ToString();
            }
            // A lookup that returns null ends as "", so callers never receive null.
            if (mHardwareID == null)
            {
                mHardwareID = "";
            }
            return mHardwareID;
        }
        #endregion
    }
}

/*
 * Holds shared names and values for the detection code: registry key paths and value names,
 * executable names, slash-prefixed command-line strings, buffer sizes and hardware ID strings. The
 * const members are copied into any calling assembly at compile time, so changing one means
 * rebuilding those callers. The static fields are read at run time, and since they are neither
 * const nor readonly, any code can reassign them.
 */
namespace DetectWanInterface
{
    /// <summary>
    /// A struct with only const and static members, so an instance carries no data of its own.
    /// </summary>
    public struct DWIConstants
    {
        #region Public const variables

        /// <summary>
        /// WC_BUFFER and BUFSIZE hold the same numbers as WanInterfaceConstants.LargeBuffer and
        /// SmallBuffer.
        /// </summary>
        public const int WC_BUFFER = 512;
        public const int BUFSIZE = 80;
        public const int WC_MAX_SIZE_OF_NSP_NAME = 129;
        public const string ERICSSON_DLL_NAME = "F3507gAPI.dll";
        public const string START_UP = "/startup";
        public const string SIGN_UP = "/signup";
        public const string MCCMNC_SPECIFIER = "/c";

        //registry strings
        public const string REG_KEY_APPLICATION_PATH = @"SOFTWARE\Evritra\MobileBroadbandConnect";
        public const string REG_VALUE_PATH = @"Path";

        public const string APPLICATION_NAME = @"Wananc.exe";
        public const string QCTRAY_NAME = @"QcTray.exe";
		public const string WIN7WAN_APPNAME = @"CreateWin7WanProfile.exe"; 

        public const string QCTRAY_CREATE_WAN_PROFILE = @"/CreateDefaultWANProfile";

        public const double MIN_AC_VERSION = 5.6;

        #endregion

        #region Public static variables

        /// <summary>
        /// Any code can overwrite these static value names, and every later reader then uses the
        /// new name.
        /// </summary>
        public static string REG_WAN_KEY = @"SOFTWARE\Evritra\ActivateWan";
        public static string REG_WAN_VALUE_HW_DESC = @"HardwareDescription";
        public static string REG_WAN_VALUE_ACTIVATION = @"Activation";
        public static string REG_WAN_VALUE_RUN_DEBUG = @"RunDebug";
        public static string REG_WAN_VALUE_REMINDER = @"Reminder";
        public static string REG_WAN_VALUE_REMINDER_OPTION = @"ReminderOption";
        public static string REG_WAN_VALUE_PATH = @"Path";
        public static string REG_WAN_VALUE_WAN_DETECTED= @"WanDetected";
        public static string REG_WAN_VALUE_DEBUG_LOG = @"DebugLog";
        public static string REG_WAN_VALUE_HW_ID = @"HardwareID";
        public static string REG_WAN_VALUE_MCC_MNC = @"MccMnc";
        public static string REG_WAN_VALUE_ICC_ID = @"ICCID";
        public static string REG_WAN_VALUE_IMSI = @"IMSI";
        public static string REG_WAN_VALUE_IMEI = @"IMEI";
        public static string REG_WAN_VALUE_SIM = @"SIM";
        public static string REG_WAN_VALUE_MCC_NC = @"Mccnc";
        public static string REG_WAN_VALUE_CARRIER_ID = @"CarrierID";
        public static string REG_WAN_VALUE_VENDOR_ID = @"VendorID";
        public static string REG_WAN_VALUE_ESN = @"ESN";
        public static string REG_WAN_VALUE_MANUAL_ACTIVATION = @"ManualActivation";
        public static string REG_WAN_VALUE_LAST_VALID_CARRIER_ID = @"LastValidCarrierID";
        public static string REG_WAN_VALUE_WAN_INFO_INITIALIZED = @"WaninfoInitialized";
                
        /// <summary>
        /// Hardware ID strings in VID_...&amp;Pid_... form. The first group also appears in
        /// PNP_HW_IDS, but HW_PNP_ID_107 holds a different string there.
        /// </summary>
        public static string HW_PNP_ID_101 = @"VID_1199&Pid_0218";
        public static string HW_PNP_ID_102 = @"VID_1199&Pid_6804";
        public static string HW_PNP_ID_103 = @"VID_1199&Pid_6805";
        public static string HW_PNP_ID_104 = @"VID_1199&Pid_0220";
        public static string HW_PNP_ID_105 = @"VID_1199&Pid_6813";
        public static string HW_PNP_ID_106 = @"VID_05C6&Pid_9202";
        public static string HW_PNP_ID_1061 = @"VID_05C6&Pid_9201";
        public static string HW_PNP_ID_107 = @"VID_0BDB&Pid_1900";
        public static string HW_PNP_ID_1071 = @"VID_0FCE&Pid_D0D1";

        public static string HW_PNP_ID_501 = @"VID_8086&PID_1403";
        public static string HW_PNP_ID_5011 = @"VID_8086&PID_1405";
        public static string HW_PNP_ID_5012 = @"VID_8086&PID_1406";
        public static string HW_PNP_ID_5013 = @"VID_8086&PID_0180";

        #endregion
    }
}

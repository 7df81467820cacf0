/*
 * Declares the shared vocabulary for WAN hardware data: SIM, carrier, coverage, activation,
 * connection and return-code enums, plus structures for card, connection, coverage, diagnostic and
 * NSP information. Many enums give several names to one value, so code using any of those
 * spellings compiles to the same number. A value therefore has no single name, and ToString may
 * return any of its aliases. Structures marked with StructLayout are set up for marshaling, with
 * fixed-length UTF-16 string buffers and enum fields passed as 4-byte integers. The unmarked
 * structures are plain managed records.
 */
using System;
using System.Runtime.InteropServices;
using System.Management;

namespace DetectWanInterface
{
    public enum APPFEATURE_CONTROL
    {
        Full,
        NoConnectFeature,
        OnlyConnectFeature,
        OnlyWelcomeSplash,
        NoShowFeature
    }
    /// <summary>
    /// This is a separate scale from SimStatus below. Here SIM_NOT_PRESENT is 0, while
    /// SimStatus.SIM_NOT_PRESENT is 1, so values must not be cast from one enum to the other.
    /// </summary>
    public enum SIM_STATUS
    {
        SIM_NOT_PRESENT ,
        SIM_READ_SUCCESS,
        SIM_READ_ERROR,
        SIM_PIN1_UNLOCKED ,
        SIM_PIN1_LOCKED,
        SIM_PIN1_VERIFIED,
        SIM_PIN1_REJECTED,
        SIM_PIN1_BLOCKED
    }
    /// <summary>
    /// The first fifteen members fix the values 0 (Ok) to 14 (PinEnabledVerified). Every later name
    /// either aliases one of them or takes an explicit number from 15 to 18. Adding a member before
    /// PinEnabledVerified would move it to 15, where it would share a value with ERROR_SIMIO.
    /// ErcWWANUnlockStatusEventArgs stores a SimStatus as a byte, so values must stay below 256.
    /// </summary>
    public enum SimStatus
    {
        Ok = 0,
        NotInserted,
        Removed,
        Unknown,
        Failure,
        Locked,
        Pin1Blocked,
        Pin2Blocked,
        Pin1Rejected,
        Pin2Rejected,
        MepLocked,
        NetworkReject,
        PinNotInitialized,
        PinDisabled,
        PinEnabledVerified,

        // 002's and 006's spellings
        WC_SIM_STATUS_UNKNOWN = Unknown,
        WC_SIM_READY = Ok,
        WC_SIM_BLOCKED = Pin1Blocked,
        SimNotInserted = NotInserted,
        PinRequired = Locked,
        /// <summary>
        /// PinRequired, PhoneToSimLocked, LOCKED and the other Locked aliases all equal 5, so a
        /// stored 5 cannot tell these names apart.
        /// </summary>
        PhoneToSimLocked = Locked,
        PukRequired = Pin1Blocked,
        SimFailure = Failure,
        ERROR = Failure,
        UNLOCKED_SECUREMODE = PinDisabled,
        LOCKED_SECUREMODE = PinEnabledVerified,

        // 010's spellings
        OK = Ok,
        READY = Ok,
        SIM_READY = Ok,
        NOT_PRESENT = NotInserted,
        SIM_NOT_PRESENT = NotInserted,
        WC_SIM_NOT_IMPLEMENTED = NotInserted,
        REMOVED = Removed,
        SIM_UNKNOWN = Unknown,
        WCSIM_NOT_READY = Unknown,
        WC_SIM_NOT_CHECKED = Unknown,
        SIM_ERROR = Failure,
        WC_SIM_ERROR_SIM_FAULT = Failure,
        LOCKED = Locked,
        SIM_LOCKED = Locked,
        WC_SIM_ERROR_SIM_LOCKED = Locked,
        PIN1Blocked = Pin1Blocked,
        BLOCKED = Pin1Blocked,
        SIM_BLOCKED = Pin1Blocked,
        WC_SIM_ERROR_SIM_BLOCKED = Pin1Blocked,
        PIN1Rejected = Pin1Rejected,
        WC_SIM_CHECKED_PASSWORD_NEEDED = Pin1Rejected,
        MEPLocked = MepLocked,
        WC_SIM_LOCKED_FOR_OP = MepLocked,
        ERROR_NW_REJECT = NetworkReject,
        SIM_NETWORK_REJECTED = NetworkReject,
        WC_SIM_ERROR_HOME_ROAMING_ISSUE = NetworkReject,
        /// <summary>
        /// These three take 15, 16 and 17, the first numbers after PinEnabledVerified; RadioOff and
        /// Initializing below alias the last two.
        /// </summary>
        ERROR_SIMIO = 15,
        SIM_HW_DISABLED = 16,
        SIM_LOADING = 17,

        // 008's spellings
        Ready = Ok,
        SIM_STATUS_READY = Ok,
        Absent = NotInserted,
        NoSimCard = NotInserted,
        SIM_ABSENT = NotInserted,
        SIM_NOT_INSERTED = NotInserted,
        SIM_STATUS_UNKNOWN = Unknown,
        Error = Failure,
        SimCardError = Failure,
        SIM_STATUS_ERROR = Failure,
        SIM_INVALID = Failure,
        LockedWaitingForPin = Locked,
        SIM_STATUS_LOCKED = Locked,
        LockedBlocked = Pin1Blocked,
        SIM_STATUS_BLOCKED = Pin1Blocked,
        SimVerifyError = Pin1Blocked,          // 008's simulator sets it when the PIN tries run out
        ReadyKeys = MepLocked,
        PeristentLockActive = MepLocked,
        SIM_INVALIDATED = NetworkReject,
        // 008 numbers its states that can be read (Ready 0, SimLocked 12, NetworkSimLocked 13,
        // PinDisabled 14): with PinDisabled 13 here, its 12 to 14 are the three below.
        NotInitialized = PinNotInitialized,
        SimLocked = PinNotInitialized,
        SIM_STATUS_PIN_ENABLE = PinNotInitialized,
        Usable = PinDisabled,
        SIM_STATUS_PIN_DISABLE = PinDisabled,
        Initialized = PinEnabledVerified,
        PinVerified = PinEnabledVerified,
        NetworkSimLocked = PinEnabledVerified,
        SIM_STATUS_PIN_VERIFIED = PinEnabledVerified,
        RadioOff = SIM_HW_DISABLED,
        Initializing = SIM_LOADING,
        /// <summary>
        /// NoImsi takes 18, one past SIM_LOADING.
        /// </summary>
        NoImsi = 18
    }
    /// <summary>
    /// Values are explicit and leave gaps (3, 6 to 99, 117 to 200, 206 to 207, 218 to 300), so a
    /// number from outside may match no member. Enum.IsDefined tells whether it does. The blocks in
    /// use are 0 to 5, 100 to 116, 201 to 217, and 301 for WAN_CARRIER_TEST.
    /// </summary>
    public enum CARRIER_ID
    {
        WAN_CARRIER_UNKNOWN       =0,
        WAN_CARRIER_UNSUPPORTED     =1,
        WAN_CARRIER_SPRINT      =2,
        WAN_CARRIER_TELUS         =4,
        WAN_CARRIER_DALRADEX       =5,
        WAN_CARRIER_GSM_UNKNOWN   =100,
        WAN_CARRIER_CINGULAR      =101,
        WAN_CARRIER_VODAFONE_AUSTRALIA    =102, 
        WAN_CARRIER_VODAFONE_GERMANY  = 103,
        WAN_CARRIER_VODAFONE_GREECE   = 104,
        WAN_CARRIER_SFR_FRANCE        = 105,
        WAN_CARRIER_VODAFONE_IRELAND  = 106, 
        WAN_CARRIER_VODAFONE_ITALY    = 107,
        WAN_CARRIER_VODAFONE_NETHERLAND    = 108,
        WAN_CARRIER_VODAFONE_NEWZEALAND    = 109,
        WAN_CARRIER_VODAFONE_PORTUGAL      = 110,
        WAN_CARRIER_VODAFONE_SPAIN         = 111, 
        WAN_CARRIER_VODAFONE_SOUTHAFRICA   = 112,
        WAN_CARRIER_VODAFONE_SWEDEN        = 113,
        WAN_CARRIER_VODAFONE_UK           = 114, 
        WAN_CARRIER_SMARTONE_HONGKONG     = 115,
        WAN_CARRIER_ELISA_FINLAND     = 116,
        WAN_CARRIER_SWISSCOM          =201,
        WAN_CARRIER_TELENOR_SWEDEN    =202,
        WAN_CARRIER_TELENOR_NORWAY    =203,
        WAN_CARRIER_SONOFON_DENMARK   =204,
        WAN_CARRIER_KPN_NETHERLAND     = 205,
        WAN_CARRIER_EVRITRA_MOBILE_ACCESS     = 208,
        WAN_CARRIER_T_MOBILE        = 209,  
        WAN_CARRIER_TEST          =301,

        // 001's, 002's and 006's spellings
        UNKNOWN = WAN_CARRIER_UNKNOWN,
        CARRIER_ID_UNKNOWN = WAN_CARRIER_UNKNOWN,
        C_ID_GENERIC = WAN_CARRIER_UNKNOWN,
        C_ID_DALRADEX = WAN_CARRIER_DALRADEX,
        GENERIC_GSM = WAN_CARRIER_GSM_UNKNOWN,
        GRC_VOF = WAN_CARRIER_VODAFONE_GREECE,
        IRE_VODA = WAN_CARRIER_VODAFONE_IRELAND,
        NDL_VODA = WAN_CARRIER_VODAFONE_NETHERLAND,
        ESP_VOD = WAN_CARRIER_VODAFONE_SPAIN,
        GBR_VOD = WAN_CARRIER_VODAFONE_UK,
        SWITZ_SWISSCOM = WAN_CARRIER_SWISSCOM,
        KPN = WAN_CARRIER_KPN_NETHERLAND,
        GMN_TMOB = WAN_CARRIER_T_MOBILE,
        /// <summary>
        /// The eight names from here take new numbers, 210 to 217, continuing after 209, and have
        /// no WAN_CARRIER_ counterpart.
        /// </summary>
        TELSTRA = 210,
        FRA_ORG = 211,
        ITA_TIM = 212,
        TWO_NEW_ZEALAND = 213,
        PRT_TMN = 214,
        ZAF_MOM = 215,
        SWD_TLSRA = 216,
        HK = 217,

        // 010's spellings
        CARRIER_OTHER = WAN_CARRIER_UNSUPPORTED,
        CARRIER_DALRADEX_WIRELESS = WAN_CARRIER_DALRADEX,
        CARRIER_ID_DALRADEX = WAN_CARRIER_DALRADEX,
        CID_DALRADEX = WAN_CARRIER_DALRADEX
    }

    /// <summary>
    /// Numbering starts at 500, so these values never overlap a CARRIER_ID value, all of which are
    /// 301 or below. The second member is 501, and WC_CARRIER_NONE aliases 500.
    /// </summary>
    public enum WIMAX_CARRIER_ID
    {
        WIMAX_CARRIER_UNKNOWN = 500,
        WIMAX_CARRIER_SPRINT_XOHM,
        WC_CARRIER_NONE = WIMAX_CARRIER_UNKNOWN
    }

    public enum VENDOR_ID
    {
        WAN_VENDOR_UNKNOWN,
        WAN_VENDOR_DALRADEX,
        WAN_VENDOR_VODAFONE,
        WAN_VENDOR_CINGULAR,
        WAN_VENDOR_SWISSCOM,
        WAN_VENDOR_TELUS,
        WAN_VENDOR_SMARTONE,
        VID_GENERIC = WAN_VENDOR_UNKNOWN
    }
    /// <summary>
    /// The 32-bit and 64-bit variants get separate numbers (3 and 4, 5 and 6). WIN_VISTA and WIN_7
    /// alias only the 32-bit ones, 3 and 5, so a test for WIN_VISTA does not match WIN_VT_64.
    /// </summary>
    public enum WIN_VERSION
    {
        WIN_UNKNOWN = 0,
        WIN_2K,
        WIN_XP,
        WIN_VT_32,
        WIN_VT_64,
        WIN_7_32,
        WIN_7_64,
        WIN_VISTA = WIN_VT_32,
        WIN_7 = WIN_7_32
    }

    public enum ENUM_ANC_REG_VALUES
    {
        CarrierID = 0,
        Activation
    }

   /// <summary>
   /// This is an independent scale from WCRETURN_CODE: WAN_DLL_LOAD_FAILED is 5 here, while
   /// WC_ERR_API_DLL_LOAD_FAILED is 6.
   /// </summary>
   public enum RETURN_CODE
       {
        WAN_SUCCESS,
        WAN_API_FAILED ,
        WAN_API_UNAVAILABLE,
        WAN_ERROR_UNKNOWN,
        WAN_DEVICE_BUSY,        
        WAN_DLL_LOAD_FAILED,
        WAN_SIM_READ_ERROR,

    }

    /// <summary>
    /// The implicit members run from 0 (WC_SUCCESS) to 29 (WC_SIM_NETWORK_REJECT).
    /// WC_DEVICE_HW_SWITCH_ON jumps to 50, the WC_OTHER_ pair to 512 and 513, and
    /// E_WAN_DEVICE_CALLFLOWFAILEDMIN to 100, leaving 30 to 49 unused. The SIM codes 20 to 29 share
    /// names with SimStatus aliases but not values: here WC_SIM_BLOCKED is 22, while
    /// SimStatus.WC_SIM_BLOCKED is 6.
    /// </summary>
    public enum WCRETURN_CODE
    {
        WC_SUCCESS = 0,
        WC_ERR_INVALID_PARAM,
        WC_ERR_GENERAL,
        WC_ERR_NOT_SUPPORTED,
        WC_ERR_API_TIMED_OUT,
        WC_ERR_API_ERROR,
        WC_ERR_API_DLL_LOAD_FAILED,
        WC_ERR_DEVICE_SWITCH_OFF,
        WC_ERR_DEVICE_BUSY,
        WC_ERR_DEVICE_NOT_FOUND,
        WC_WANCON_READY,
        WC_WANCON_NOT_IN_CONTROL,
        WC_WANCON_RETRY,
        WC_WANCON_FAILED,
        WC_WANCON_READY_BUT_ACWANPROFILE_ACTIVE,
        WC_WANCON_READY_BUT_ACWANPROFILE_DETECTED,
        WC_WANCON_READY_BUT_AC_DETECTED,
        WC_WANCON_READY_BUT_3CMWAN_DETECTED,
        WC_WANCON_NOT_IN_CONTROL_BUT_ACWANPROFILE_ACTIVE,
        WC_WANCON_NEED_INITIALIZE,
        WC_SIM_PIN_NOT_REQUIRED,
        WC_SIM_PIN_REQUIRED,
        WC_SIM_BLOCKED,
        WC_SIM_PIN_CODE_NOT_VALID,
        WC_SIM_UNBLOCK_CODE_NOT_VALID,
        WC_SIM_READ_ERROR,
        WC_SIM_NOT_INSERTED,
        WC_SIM_REMOVED,
        WC_SIM_UNKNOWN,
        WC_SIM_NETWORK_REJECT,

        WC_DEVICE_HW_SWITCH_ON=50,
        WC_OTHER_NOTACTIVATED=512,
		WC_OTHER_ACTIVATION_UNKNOWN=513,

        // 002's spellings
        OPERATION_SUCCESSFUL = WC_SUCCESS,
        OPERATION_UNSUCCESSFUL = WC_ERR_GENERAL,
        E_WAN_GENERIC_FAILURE = WC_ERR_GENERAL,
        E_WAN_SIM_INVALID_PUK_CODE = WC_SIM_UNBLOCK_CODE_NOT_VALID,
        E_WAN_DEVICE_CALLFLOWFAILEDMIN = 100,

        // 006's spellings
        WC_NO_ERROR = WC_SUCCESS,
        WAN_CMD_RESULT_SUCCESS = WC_SUCCESS,
        WAN_CMD_RESULT_FAIL = WC_ERR_GENERAL,
        WC_NOT_SUPPORTED = WC_ERR_NOT_SUPPORTED,
        WC_INVALID_PARAMETERS = WC_ERR_INVALID_PARAM,
        WC_COMMAND_TIMED_OUT = WC_ERR_API_TIMED_OUT,
        WC_API_NOT_READY_FOR_OPERATION = WC_ERR_DEVICE_BUSY,
        WC_UNKNOWN_HANDLE = WC_ERR_DEVICE_NOT_FOUND,
        /// <summary>
        /// WC_UNKNOWN_HANDLE and WC_NO_CARD_INSTALLED both equal WC_ERR_DEVICE_NOT_FOUND (9), so a
        /// received 9 does not tell them apart.
        /// </summary>
        WC_NO_CARD_INSTALLED = WC_ERR_DEVICE_NOT_FOUND,
        WC_SIM_LOCKED = WC_SIM_PIN_REQUIRED,
        WC_SIM_PUK_LOCKED = WC_SIM_BLOCKED,
        WC_SIM_CARD_BLOCKED = WC_SIM_BLOCKED,
        WC_INCORRECT_PIN_CODE = WC_SIM_PIN_CODE_NOT_VALID,
        WC_SIM_FAILURE = WC_SIM_READ_ERROR,
        WC_SIM_NOT_PRESENT = WC_SIM_NOT_INSERTED,
        WC_NETWORK_LOCKED = WC_SIM_NETWORK_REJECT,
        WC_CANNOT_GET_CURRENT_SIMLOCK_STATE = WC_SIM_UNKNOWN,
        WC_SIM_INVALID = WC_SIM_UNKNOWN,

        // 010's spellings
        SUCCESS = WC_SUCCESS,
        WCRC_SUCCESS = WC_SUCCESS
    }

    public enum WC_WIMAX_CALLBACK_EVENTS
    {
        /// <summary>
        /// Event numbers run from 0 to 8 in declaration order.
        /// </summary>
        WC_WIMAX_CB_EVENT_CALLBACK_REGISTERED = 0,
        WC_WIMAX_CB_EVENT_CALLBACK_UNREGISTERED,
        WC_WIMAX_CB_EVENT_NETWORK_CONNECT,
        WC_WIMAX_CB_EVENT_NETWORK_DISCONNECT,
        WC_WIMAX_CB_EVENT_RADIO_OFF,
        WC_WIMAX_CB_EVENT_RADIO_ON,
        WC_WIMAX_CB_EVENT_WIDESCAN_COMPLETED,
        WC_WIMAX_CB_EVENT_CARD_REMOVED,
        WC_WIMAX_CB_EVENT_CARD_INSERTED
    }
    public enum WC_WIMAX_API_NETWORK_TYPE
    {
        /// <summary>
        /// WC_WIMAX_API_NW_TYPE_LAST is 4, the count of the four network types declared before it.
        /// </summary>
        WC_WIMAX_API_HOME
        , WC_WIMAX_API_PARTNER
        , WC_WIMAX_API_ROAMING_PARTNER
        , WC_WIMAX_API_UNKNOWN
        , WC_WIMAX_API_NW_TYPE_LAST
    } ;


    /// <summary>
    /// The values fall in blocks by high nibble. (value &gt;&gt; 4) gives 0 for the CDMA members, 1
    /// for the GSM ones, 2 for WC_WIMAX_1 and 15 for the unknown value. For example, WC_GSM_HSDPA
    /// is 0x13 = 19, and 19 &gt;&gt; 4 = 1.
    /// </summary>
    public enum WC_CoverageMode
    {
        WC_COVERAGE_NONE ,
        WC_CDMA ,
        WC_CDMA_1X ,
        WC_CDMA_EVDO ,
        WC_CDMA_EVDO_REV_A ,
        WC_CDMA_EVDO_REV_B ,
        WC_GSM = 0x10 ,
        WC_GSM_GPRS  ,
        WC_GSM_EDGE,
        WC_GSM_HSDPA ,
        WC_GSM_HSPA ,
        WC_GSM_UMTS
	,
	/// <summary>
	/// WC_WIMAX_1 is 0x20 = 32, the start of its own block.
	/// </summary>
	WC_WIMAX_1 = 0x20,

        // 002's and 006's spellings
        WC_NETWORK_COVERAGE_UNKNOWN = 0xFF,
        WC_MODE_UNKNOWN = WC_NETWORK_COVERAGE_UNKNOWN,
        WC_MODE_GSM = WC_GSM,
        WC_MODE_GPRS = WC_GSM_GPRS,
        WC_MODE_EDGE = WC_GSM_EDGE,
        WC_MODE_UMTS = WC_GSM_UMTS,
        /// <summary>
        /// 0x16 is the first value after WC_GSM_UMTS (0x15), so this name still falls in the GSM
        /// block.
        /// </summary>
        WC_MODE_GSM_COMPACT = 0x16,

        // 010's spellings
        WC_COVERAGE_UNKNOWN = WC_NETWORK_COVERAGE_UNKNOWN,
        /// <summary>
        /// These CDMA aliases take 1 to 5 in order: WC_CDMA_1XRTT is 1 and WC_PREF_1XEVDO_REV1 is
        /// 5. None of them maps to WC_COVERAGE_NONE (0).
        /// </summary>
        WC_CDMA_1XRTT = WC_CDMA,
        WC_CDMA_1XEVDO = WC_CDMA_1X,
        WC_PREF_1XEVDO = WC_CDMA_EVDO,
        WC_PREF_1XEVDO_REV0 = WC_CDMA_EVDO_REV_A,
        WC_PREF_1XEVDO_REV1 = WC_CDMA_EVDO_REV_B,
        MMDL_GSM_COVERAGE_GSM = WC_GSM,
        MMDL_GSM_COVERAGE_GPRS = WC_GSM_GPRS,
        MMDL_GSM_COVERAGE_EDGE = WC_GSM_EDGE,
        MMDL_GSM_COVERAGE_HSDPA = WC_GSM_HSDPA,
        MMDL_GSM_COVERAGE_HSPA = WC_GSM_HSPA,
        MMDL_GSM_COVERAGE_UMTS = WC_GSM_UMTS
    }

    public enum WC_RoamingState
    {
        /// <summary>
        /// WC_ROAM_STATE_UNKNOWN is 2. WC_HOME_ONLY and WC_ROAM_INTL_OK below collapse onto plain
        /// home (0) and roaming (1), so the finer meaning is not kept in the value.
        /// </summary>
        WC_Home,
        WC_Roaming,
        WC_ROAM_STATE_UNKNOWN,
        HomeNetwork = WC_Home,
        Roaming = WC_Roaming,

        // 010's spellings
        WC_HOME = WC_Home,
        WC_HOME_ONLY = WC_Home,
        WC_ROAM = WC_Roaming,
        WC_ROAM_INTL_OK = WC_Roaming
    }

    public enum WC_AUTH_TYPE
    {
        /// <summary>
        /// Sequential values from 0 to 4.
        /// </summary>
        AUTH_NONE ,
        AUTH_PAP,
        AUTH_CHAP ,
        AUTH_PAP_CHAP ,
        AUTH_RESERVED 
    }

    //This is defines the device activation method AC is intersted in.
    public enum WC_ActivationState
    {
        /// <summary>
        /// Implicit values run from 0 to 16. The in-progress states, WC_ACTIVATION_CONNECTING to
        /// WC_OTASP_SETTINGS_COMMITTED, are 6 to 14; WC_NOT_FOUND is 15 and WC_NOT_CONFIGURED is
        /// 16. ActivatedCommitted takes 17, the next free number. WC_CARD_INFO.nActivationState
        /// carries these values as a 4-byte integer.
        /// </summary>
        WC_NOT_ACTIVATED,/* Device is not activated */
        WC_ACTIVATED,   /* Successfully activated ( not associated with any VAS) */
        WC_ACTIVATION_UNKNOWN, /* Unable to retrieve activation status */
        WC_ACTIVATED_MAYBE, /* Activated, Not yet associated with any VAS */
        WC_USER_INDICATED_ACTIVATED, /* User has indicated that he has activated via the carrier web site */
        WC_RESERVED, /* not implemented */
        WC_ACTIVATION_CONNECTING, /* Activation in progress..successfully connected to activation server */
        WC_ACTIVATION_CONNECTED, /* Activation in progress..connected with carrier server */
        WC_OTASP_SECURITY_AUTHENTICATED, /* Activation in progress..authenticated with the server */
        WC_OTASP_NAM_DOWNLOADED, /* Activation in progress..NAM data download complete */
        WC_OTASP_MDN_DOWNLOADED, /* Activation in progress..MDN download complete */
        WC_OTASP_IMSI_DOWNLOADED, /* Activation in progress..IMSI download complete */
        WC_OTASP_PRL_DOWNLOADED, /* Activation in progress..PRL data download complete */
        WC_OTASP_SPC_DOWNLOADED, /* Activation in progress..Service Programming Code download complete */
        WC_OTASP_SETTINGS_COMMITTED, /* Activation in progress..settings committed on the device */
        WC_NOT_FOUND,
        WC_NOT_CONFIGURED,

        // 002's and 006's spellings
        WC_ACTIVATION_STATE_NOT_ACTIVATED = WC_NOT_ACTIVATED,
        WC_OTHER_ERROR = WC_ACTIVATION_UNKNOWN,

        // 010's spellings
        NotActivated = WC_NOT_ACTIVATED,
        Activated = WC_ACTIVATED,
        WAS_Activating = WC_ACTIVATION_CONNECTING,

        // 008's spellings
        WC_ACTIVATION_STATE_UNKNOWN = WC_ACTIVATION_UNKNOWN,
        ActivatedUnkn = WC_ACTIVATION_UNKNOWN,
        ActivatedIndRcvd = WC_ACTIVATED_MAYBE,
        UserIndActivated = WC_USER_INDICATED_ACTIVATED,
        SecurityCodeAccepted = WC_RESERVED,
        Connecting = WC_ACTIVATION_CONNECTING,
        Connected = WC_ACTIVATION_CONNECTED,
        SecurityAuthenticated = WC_OTASP_SECURITY_AUTHENTICATED,
        NAMDownloaded = WC_OTASP_NAM_DOWNLOADED,
        MDNDownloaded = WC_OTASP_MDN_DOWNLOADED,
        IMSIDownloaded = WC_OTASP_IMSI_DOWNLOADED,
        PRLDownloaded = WC_OTASP_PRL_DOWNLOADED,
        SPCDownloaded = WC_OTASP_SPC_DOWNLOADED,
        SettingsCommitted = WC_OTASP_SETTINGS_COMMITTED,
        Uninitialized = WC_NOT_FOUND,
        ActivatedCommitted = 17
    }

    public enum WC_ConnectionState
    {
        /// <summary>
        /// Values run from 0 to 13 in declaration order. WC_IDLE and DISCONNECTED both read as 0,
        /// and WC_DORMANT as WC_CONNECTED_IDLE (3).
        /// </summary>
        WC_NOT_CONNECTED ,
        WC_CONNECTED ,
        WC_STATE_UNKNOWN ,
        WC_CONNECTED_IDLE ,
        WC_CONNECTING ,
        WC_DISCONNECTING ,
        WC_STATE_BUSY ,
        WC_READY ,
        WC_SCANNING ,
        WC_CONNECTED_LOCAL ,
        WC_OTA_STARTED,      /* OTA has started */
        WC_OTA_PROGRAMED,    /* OTA package complete or wait for data retry */
        WC_OTA_ENDED,        /* OTA has completed */
        WC_OTA_FAILED,        /* Unknown reason */

        // 002's and 006's spellings
        WIRELESS_WAN_CONNECTION_STATE_UNKNOWN = WC_STATE_UNKNOWN,
        DISCONNECTED = WC_NOT_CONNECTED,

        // 010's spellings
        NotConnected = WC_NOT_CONNECTED,
        WC_IDLE = WC_NOT_CONNECTED,
        Connected = WC_CONNECTED,
        Unknown = WC_STATE_UNKNOWN,
        ConnectedIdle = WC_CONNECTED_IDLE,
        WC_DORMANT = WC_CONNECTED_IDLE,
        Connecting = WC_CONNECTING,
        Disconnecting = WC_DISCONNECTING,
        Busy = WC_STATE_BUSY,
        Ready = WC_READY,
        Scanning = WC_SCANNING,
        ConnectedLocaline = WC_CONNECTED_LOCAL,
        WC_CONNECTED_LIMITED = WC_CONNECTED_LOCAL,
        OTAStarted = WC_OTA_STARTED,
        OTAProgrammed = WC_OTA_PROGRAMED,
        OTAEnded = WC_OTA_ENDED,
        OTAFailed = WC_OTA_FAILED
    }

    /// <summary>
    /// The iFlag of DWIFWcRelease: RESET_SELECT_DEVICE turns the radio off, INIT_DEVICE keeps it on.
    /// </summary>
    public enum enumReleaseFlags
    {
        RESET_SELECT_DEVICE,
        INIT_DEVICE
    }

    /// <summary>
    /// The nIsGSM value of WC_CARD_INFO.
    /// </summary>
    public enum e_CARRIER_TYPE
    {
        /// <summary>
        /// CDMA is 0 and GSM is 1, so nIsGSM == 1 corresponds to GSM.
        /// </summary>
        CDMA,
        GSM
    }

    public enum CurrentUIState
    {
        /// <summary>
        /// Values 0 to 3 are implicit. Error_SIMNotBlocked and SimPinEntry_Darken take 4 and 5,
        /// while UIPINPUKERROR and UISIMSECURITYMODE alias 2 and 3.
        /// </summary>
        NORMAL,
        SIM_ENTRY_ERROR,
        PUK_ENTRY_ERROR,
        SIM_CHANGE_ERROR,

        // 010's spellings
        UINONE = NORMAL,
        Error_InvalidPinMessage = SIM_ENTRY_ERROR,
        UIPINPUKERROR = PUK_ENTRY_ERROR,
        Error_PinChangeFailure = SIM_CHANGE_ERROR,
        UISIMSECURITYMODE = SIM_CHANGE_ERROR,
        Error_SIMNotBlocked = 4,
        SimPinEntry_Darken = 5
    }

    //
    // PUBLIC STRUCTURES
    //
    public struct MOBILE_BROADBAND_CONNECT_INFORMATION
    {
        /// <summary>
        /// This and the next few structures have no layout attributes and hold only strings, so
        /// they are ordinary managed values.
        /// </summary>
        public string Version;
    }

    public struct MACHINE_INFORMATION
    {
        public string strModelID;
    }

    /// <summary>
    /// Every field is a string, so numeric properties such as OSType or ServicePackMajorVersion are
    /// kept as text and must be parsed before numeric comparison.
    /// </summary>
    public struct OPERATION_SYSTEM_INFO
    {
        public string Caption;
        public string CountryCode;
        public string CSDVersion;
        public string Locale;
        public string Manufacturer;
        public string Name;
        public string OSLanguage;
        public string OSType;
        public string ServicePackMajorVersion;
        public string ServicePackMinorVersion;
        public string Version;
    }

    public struct PROCESSOR_INFORMATION
    {
        public string Manufacturer;
        public string Name;
    }

    public struct SYSTEM_INFORMATION
    {
        public string Manufacturer;
        public string Model;
        public string SerialNumber;
        public string Name;
        public string TotalPhysicalMemory;
    }

    /// <summary>
    /// There is no StructLayout attribute, but C# structs default to sequential layout. When
    /// embedded in WC_CONNECTION_STATUS, its three ints therefore occupy 12 bytes in declaration
    /// order.
    /// </summary>
    public struct WC_SIGNAL_INFO
    {
        public int nSignalbar;
        public int nSignalDbm;
        public int nSignalPerc;
    }

    /// <summary>
    /// Field order is the marshaled layout. Twelve 4-byte fields come first (48 bytes), then six
    /// 80-character and two 512-character UTF-16 buffers: 1504 characters, or 3008 bytes. That
    /// makes 3056 bytes in all, and reordering or resizing any field changes every later offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WC_CARD_INFO
    {
        public int nIsGSM;
        public int nCarrierID;
        public int nESN;
        public int nPRLVersion;
        public int nHomeSID;
        public int nHomeNID;
        public int nNam;
        public int nIMEI;
        public int nIMSI;
        /// <summary>
        /// nActivationState has an int underlying type, so it occupies the same four bytes as the
        /// int fields around it.
        /// </summary>
        public WC_ActivationState nActivationState;
        public int nReserved1;
        public int nReserved2;
        /// <summary>
        /// SizeConst counts characters including the terminating null, so strESN holds at most 79
        /// characters. A longer managed string is cut to fit when marshaled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string strESN;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string strImei;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string strImsi;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strIccId;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string strPhoneNumber;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string strDriverVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string strFirmwareVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string szReservedBuffer;
    }

    public struct WC_CARD_INFO_EX
    {
        public string HardwareID;
        public string Mfg;
        public string DeviceDesc;
    }

    /// <summary>
    /// The layout is nMode at 0 and nRoaming at 4, then strCdmaConnection (1024 bytes) at 8,
    /// nMCCMNC at 1032 and nAuthentication at 1036. Ten more 512-character buffers follow from
    /// 1040, which puts uProfileID at 11280 and makes the total 11284 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WC_CONNECTION_SETTING
    {
        public int nMode;
        public WC_RoamingState nRoaming;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strCdmaConnection;
        public int nMCCMNC;
        public int nAuthentication;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strGsmApn;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strGsmDns1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strGsmDns2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strGsmUsername;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strGsmPassword;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strGsmNetworkName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string szReservedBuffer1;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string szReservedBuffer2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strNspName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strWimaxPassword;
        public int uProfileID;
    }

    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WC_CONNECTION_STATUS
    {
        /// <summary>
        /// nDeviceState reuses WCRETURN_CODE, so the device condition arrives as a return code such
        /// as WC_ERR_DEVICE_SWITCH_OFF (7).
        /// </summary>
        public WC_ConnectionState nConnectionState;
        public WC_SIGNAL_INFO sSignalInfo;
        public WCRETURN_CODE nDeviceState;
        public WC_CoverageMode nCoverageMode;
        public WC_RoamingState nRoamingMode;
        public WanRadioStatus nRadioState;
        /// <summary>
        /// Connection time and byte counts are doubles rather than ints, so totals beyond the
        /// 32-bit range can still be represented.
        /// </summary>
        public double nConnectionTime;
        public double nBytesSent;
        public double nBytesReceived;
        public int nReserved1;
        public int nReserved2;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strNetworkName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strReservedBuffer;
    }

    /// <summary>
    /// Carries four of WC_CONNECTION_STATUS's kinds of data without signal or counters: device
    /// state, coverage mode, roaming mode and a 512-character network name.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WC_COVERAGE_STATUS
    {
        public WCRETURN_CODE nDeviceState;
        public WC_CoverageMode ncoverageMode;
        public WC_RoamingState nRoamingMode;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string szNetworkName;
    }

    /// <summary>
    /// WC_CARD_INFO and WC_CONNECTION_STATUS are embedded by value, so any field change in either
    /// structure also changes this structure's size and later offsets.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WC_DIAGNOSTIC_INFO
    {
        public WC_CARD_INFO sWanCardInfo;
        public WC_CONNECTION_STATUS sConnectionStatus;
        public SimStatus eSimStatus;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strBootVersion;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string strFirmwareBuildDate;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 512)]
        public string szReservedBuffer;
    }

    /// <summary>
    /// The layout is structureSize at 0 and NSPName (129 characters, 258 bytes) from 4. NSPid is
    /// aligned to 264, RSSI and CINR sit at 268 and 269, and networkType is aligned to 272, for 276
    /// bytes in all. NSPName fits at most 128 characters plus the null.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
    public struct WC_WIMAX_API_NSP_INFO
    {
        public uint structureSize;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 129)]
        public string NSPName;
        public uint NSPid;
        public byte RSSI;
        public byte CINR;
        public WC_WIMAX_API_NETWORK_TYPE networkType;
    }

    /// <summary>
    /// These are const strings, so their values are copied into every assembly that uses them at
    /// compile time; changing one requires rebuilding those callers.
    /// </summary>
    public struct PrefStringIDNames
    {
        public const string RUN_AT_STARTUP = "PrefRunAtStartupString";
        public const string RUN_AT_STARTUP_MIN_SYSTRAY = "PrefRunAtStartupMinToSysTrayString";
        public const string AFTER_CONNECT_MIN_TO_SYSTRAY = "PrefAfterConnectMinToSysTrayString";
        public const string TURN_OFF_RADIO_ON_CLOSE = "PrefTurnOffRadioOnCloseAppString";
        public const string CONFIRM_DISCONNECT_ON_EXIT = "PrefConfirmDisconnectOnExit";
        public const string RECONNECT_ON_SYSTEM_RESUME = "PrefReconnectOnSystemResume";
        public const string AUTO_CONNECT_AT_STARTUP = "PrefAutoConnectAtStartup";
        public const string DISPLAY_WARNING_AFTER_3_MINS = "PrefDisplayWarningAfter3Mins";
        public const string NETWORK_UPDATE_AFTER_DAYS = "PrefNetworkUpdateAfterDays";
        public const string AFTER_CONNECT_MIN_TASKBAR = "PrefAfterConnectMinToTaskBar";
        public const string RUN_IN_SYSTEM_TRAY = "PrefRunInSysTray";
        public const string MINIMIZE_TO_SYS_TRAY = "PrefMinimizeToSysTray";
        public const string PROVIDE_NOTIFICATION_IF_NOT_ACTIVATED = "PrefProvideNotificationIfNotActivated";
        public const string MIN_TO_SYSTEM_TRAY_INSTEAD_OF_TASKBAR = "PrefAfterConMinToSystrayInstdOfTaskbar";
    }
}

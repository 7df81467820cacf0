/*
 * Defines the states a WAN radio can report and the result codes that WAN operations return, both
 * as int-backed enums. Each enum lists its canonical members first, then groups of alias names set
 * equal to them, so results arriving under any spelling compare equal with ==. Where several names
 * share a number, ToString may print any of them. A few members stand alone with numbers of their
 * own and have no canonical twin.
 */
using System.Windows.Forms;

namespace DetectWanInterface
{
    /// <summary>
    /// Only 0 to 5 are named; any other int cast to this type is undefined, and ToString prints it
    /// as a number.
    /// </summary>
    public enum WanRadioStatus
    {
        Off = 0,
        On = 1,
        Unknown = 2,
        /// <summary>
        /// A hardware switch that is off is kept apart from a radio turned off in software (0), so
        /// code asking whether the radio is off should test both values.
        /// </summary>
        HardwareSwitchOff = 3, 

        // 002's and 006's spellings
        WAN_RADIO_STATE_UNKNOWN = Unknown,
        ScanningOff = 4,
        On_Permanent = 5,
    }

    /// <summary>
    /// Codes are grouped by range: 0 to 9 general and device errors, 10 to 19 connection state, 20
    /// to 29 SIM state, 50 switch on, 512 to 516 activation, and 1000 upward. Range tests on these
    /// groups depend on the gaps staying empty.
    /// </summary>
    public enum WanReturnCode
    {
        Success = 0,
        InvalidParameter = 1,
        ErrorGeneral = 2,
        NotSupported = 3,
        ApiTimedOut = 4,
        ApiError = 5,
        ApiDllLoadFailed = 6,
        DeviceSwitchOff = 7,
        DeviceBusy = 8,
        DeviceNotFound = 9,

        /// <summary>
        /// 14 to 18 have no name, so WanConnectionNeedsInitializing at 19 is the only member above
        /// 13 in this group.
        /// </summary>
        WanReady = 10,
        WanConnectionNotInControl = 11,
        WanConnectionRetrying = 12,
        WanConnectionFailed = 13,
        WanConnectionNeedsInitializing = 19,

        SimPinNotRequired = 20,
        SimPinRequired = 21,
        SimBlocked = 22,
        SimPinNotValid = 23,
        SimUnblockCodeNotValid = 24,
        SimReadError = 25,
        SimNotInserted = 26,
        SimRemoved = 27,
        SimUnknown = 28,
        SimRejectedByNetwork = 29,

        DeviceSwitchOn = 50,

        /// <summary>
        /// 512 equals 0x200, so the activation codes sit well clear of the low groups.
        /// </summary>
        WanNotActivated = 512,
        WanActivationUnknown = 513,
        WanInitializationFailed = 514,
        WanMccMncMismatch = 515,
        PrlUpdateFailed = 516,

        // 002's spellings
        WAN_RC_SUCCESS = Success,
        WAN_HARDWARE_RADIO_OFF_DETECTED = DeviceSwitchOff,
        WAN_HARDWARE_RADIO_ON_DETECTED = DeviceSwitchOn,

        // 010's spellings
        RC_SUCCESS = Success,
        RETURN_SUCCESS = Success,
        WCRESULT_SUCCESS = Success,
        WC_SUCCESS = Success,
        WRC_NO_ERROR = Success,
        RETURN_UNKNOWN_ERROR = ErrorGeneral,
        UNKNOWN_REASON = ErrorGeneral,
        WC_SYSTEM_TEMP_ERROR = ErrorGeneral,
        RETURN_INTERFACE_ERROR = ApiError,
        WC_LOAD_DRIVER_FAILED = ApiDllLoadFailed,
        WR_MANAGABILITYNOLOAD = ApiDllLoadFailed,
        RC_WAN_HW_SWITCHED_OFF = DeviceSwitchOff,
        WC_HARDWARE_TURNED_OFF = DeviceSwitchOff,
        /// <summary>
        /// Despite its name, this is a WanReturnCode equal to 7, not WanRadioStatus.Off (0); the
        /// two enums are separate types, and a cast between them does not map one meaning onto the
        /// other.
        /// </summary>
        WWAN_DEVICE_STATUS_RADIO_OFF = DeviceSwitchOff,
        RC_WAN_HW_NOT_PRESENT = DeviceNotFound,
        WC_NO_DEVICE_FOUND = DeviceNotFound,
        WC_NOT_IN_CONTROL = WanConnectionNotInControl,
        WC_RETRY = WanConnectionRetrying,
        SIM_PUC_NOT_BLOCKED = SimPinNotRequired,
        RETURN_SIM_LOCKED = SimPinRequired,
        WC_CONNECTION_FAILED_SIM_LOCKED = SimPinRequired,
        WC_STS_SimStatusLock = SimPinRequired,
        RETURN_SIM_BLOCKED = SimBlocked,
        WC_CONNECTION_FAILED_SIM_BLOCKED = SimBlocked,
        WC_STS_SimStatusBlocked = SimBlocked,
        WC_STS_InvalidPIN = SimPinNotValid,
        WC_STS_InvalidPUK = SimUnblockCodeNotValid,
        WC_CONNECTION_FAILED_SIM_ERROR = SimReadError,
        WC_PROBLEM_WITH_SIM = SimReadError,
        WC_SIM_NOT_INSERTED = SimNotInserted,
        WC_SIM_NOT_PRESENT = SimRemoved,
        WC_SIM_CARD_UNKNOWN = SimUnknown,
        WC_WIRELESS_SERVICE_NOT_AVAILABLE = SimRejectedByNetwork,
        WC_NOT_ACTIVATED = WanNotActivated,

        // 008's spellings
        Ok = Success,
        SUCCESS = Success,
        WAN_RETURN_SUCCESS = Success,
        ReturnOperationSuccess = Success,
        INVALID_PARAMETER = InvalidParameter,
        ERR_GENERAL = ErrorGeneral,
        UnknownError = ErrorGeneral,
        UnexpectedFailure = ErrorGeneral,
        NOT_SUPPORTED = NotSupported,
        API_TIMEOUT = ApiTimedOut,
        API_ERROR = ApiError,
        API_DLL_LOAD_FAILED = ApiDllLoadFailed,
        DEVICE_SWITCH_OFF = DeviceSwitchOff,
        E_SOFTWARE_SWITCH_OFF = DeviceSwitchOff,
        DEVICE_BUSY = DeviceBusy,
        DEVICE_NOT_FOUND = DeviceNotFound,
        E_NOT_DETECTED = DeviceNotFound,
        Err_NoWanDevice = DeviceNotFound,
        WAN_READY = WanReady,
        NOT_IN_CONTROL = WanConnectionNotInControl,
        CONNECTION_RETRYING = WanConnectionRetrying,
        CONNECTION_FAILED = WanConnectionFailed,
        CONNECTION_NEEDS_INIT = WanConnectionNeedsInitializing,
        PIN_NOT_REQUIRED = SimPinNotRequired,
        PIN_REQUIRED = SimPinRequired,
        SimNotUnblocked = SimPinRequired,      // the PIN was not given: the SIM stays locked
        SIM_BLOCKED = SimBlocked,
        GsmSimUnavailable = SimBlocked,        // the PUK was not given: the SIM stays blocked
        PIN_INVALID = SimPinNotValid,
        IncorrectPin = SimPinNotValid,
        WAN_RETURN_PIN_INCORRECT = SimPinNotValid,
        E_SIM_PIN_FAILURE = SimPinNotValid,
        PUK_INVALID = SimUnblockCodeNotValid,
        SIM_READ_ERROR = SimReadError,
        SIM_NOT_INSERTED = SimNotInserted,
        GsmSimNotFound = SimNotInserted,
        ReturnNoSIM = SimNotInserted,
        Err_SimAbsent = SimNotInserted,
        /// <summary>
        /// SIM_ABSENT maps to SimRemoved (27), while Err_SimAbsent above maps to SimNotInserted
        /// (26), so a test against one of them does not match the other.
        /// </summary>
        SIM_ABSENT = SimRemoved,
        SIM_UNKNOWN = SimUnknown,
        E_SIM_UNKNOWN_FAILURE = SimUnknown,
        SIM_REJECTED = SimRejectedByNetwork,
        DEVICE_ON = DeviceSwitchOn,
        E_HARDWARE_SWITCH_ON = DeviceSwitchOn,
        NOT_ACTIVATED = WanNotActivated,
        ACTIVATION_UNKNOWN = WanActivationUnknown,
        INIT_FAILED = WanInitializationFailed,
        MCCMNC_MISMATCH = WanMccMncMismatch,
        IncorrectSimCarrier = WanMccMncMismatch,
        ReturnEvritraUniqueSimNotFound = WanMccMncMismatch,
        PRL_UPDATE_FAILED = PrlUpdateFailed,
        // 008's own codes, which no card returns
        E_INITIALIZING = 1000,
        GsmSimPersonalized = 1001,
        Err_UnknownReturnCode = 1002,
        Err_WanServicePermissions = 1003,
        Err_RasPhoneBookFile = 1004,
    }
}

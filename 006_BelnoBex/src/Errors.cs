/*
 * Gives each failure a fixed integer code so callers can compare results by value. Codes up to 272
 * sit in a low range with gaps. Codes from 1001 up are grouped in blocks of a hundred by area:
 * general API state, device, SIM card, profiles, connection, radio, SMS and GPS. Two members are
 * aliases that share another member's value, so one value can map to two names. The enum keeps the
 * default int underlying type, so any int can be cast to it, including numbers that no member
 * names.
 */
namespace BelnoBex
{
    /// <summary>
    /// Enumeration of all error codes
    /// </summary>
    public enum Errors
    {
        /// <summary>
        /// Zero marks success. Because it is the enum's zero value, it is also what default(Errors)
        /// or an unassigned Errors field holds.
        /// </summary>
        NO_ERRORS                                             =     0,   

        /// <summary>
        /// Code 1 stands alone and 2 is left unused, so casting 2 to Errors gives a value that
        /// Enum.IsDefined reports as undefined.
        /// </summary>
        NO_CONNECTION_TO_DEVICE                               =     1,
        OPERATION_NOT_ALLOWED                                 =     3,
        /// <summary>
        /// This alias shares value 3 with OPERATION_NOT_ALLOWED, so the two compare equal. They
        /// cannot both appear as case labels in one switch, and ToString on 3 may return either
        /// name.
        /// </summary>
        COMMAND_NOT_ALLOWED                                   =     OPERATION_NOT_ALLOWED,
        OPERATION_NOT_SUPPORTED                               =     4,
        PH_SIM_PIN_REQUIRED                                   =     5, 
        PH_FSIM_PIN_REQUIRED                                  =     6,
        PH_FSIM_PUK_REQUIRED                                  =     7,
        SIM_NOT_INSERTED                                      =    10, 
        SIM_PIN_REQUIRED                                      =    11,
        SIM_PUK_REQUIRED                                      =    12,
        SIM_FAILURE                                           =    13,
        SIM_BUSY                                              =    14, 
        SIM_WRONG                                             =    15,
        INCORRECT_PASSWORD                                    =    16,
        SIM_PIN2_REQUIRED                                     =    17,
        SIM_PUK2_REQUIRED                                     =    18,
        MEMORY_OR_LIST_FULL                                   =    20,
        INVALID_INDEX_WITHIN_THE_LIST                         =    21,
        ITEM_NOT_AVAILABLE_OR_LIST_EMPTY                      =    22,
        MEMORY_FAILURE                                        =    23,
        TEXT_STRING_OR_PARAMETER_TOO_LONG                     =    24,
        INVALID_CHARACTERS_IN_TEXT_STRING                     =    25,
        DIAL_STRING_TOO_LONG                                  =    26,
        INVALID_CHARACTERS_IN_DIAL_STRING                     =    27,
        NO_NETWORK_SERVICE                                    =    30,
        NETWORK_TIME_OUT                                      =    31,
        NETWORK_NOT_ALLOWED___EMERGENCY_CALLS_ONLY            =    32,
        NETWORK_PERSONALIZATION_PIN_REQUIRED                  =    40,
        NETWORK_PERSONALIZATION_PUK_REQUIRED                  =    41,
        NETWORK_SUBSET_PERSONALIZATION_PIN_REQUIRED           =    42,
        NETWORK_SUBSET_PERSONALIZATION_PUK_REQUIRED           =    43,
        SERVICE_PROVIDER_PERSONALIZATION_PIN_REQUIRED         =    44,
        SERVICE_PROVIDER_PERSONALIZATION_PUK_REQUIRED         =    45,
        CORPORATE_PERSONALIZATION_PIN_REQUIRED                =    46,
        CORPORATE_PERSONALIZATION_PUK_REQUIRED                =    47,
        /// <summary>
        /// After 47 the numbering jumps straight to 100. The range 100 to 150 holds the codes named
        /// for GPRS, PLMN, location area and service-option failures.
        /// </summary>
        UNKNOWN                                               =   100,
        ILLEGAL_MS                                            =   103,
        ILLEGAL_ME                                            =   106,
        GPRS_SERVICE_NOT_ALLOWED                              =   107, 
        PLMN_NOT_ALLOWED                                      =   111,
        LOCATION_AREA_NOT_ALLOWED                             =   112, 
        ROAMING_NOT_ALLOWED_IN_THIS_LOCATION_AREA             =   113,
        SERVICE_OPTION_NOT_SUPPORTED                          =   132,
        REQUESTED_SERVICE_OPTION_NOT_SUBSCRIBED               =   133,
        SERVICE_OPTION_TEMPORARILY_OUT_OF_ORDER               =   134,
        UNSPECIFIED_GPRS_ERROR                                =   148,
        PDP_AUTHENTICATION_FAILURE                            =   149,
        INVALID_MOBILE_CLASS                                  =   150,
        /// <summary>
        /// Numbering restarts at 257 and runs without a gap up to 272, sixteen codes in all.
        /// </summary>
        SYNTAX_ERROR                                          =   257, 
        INVALID_PARAMETER                                     =   258, 
        LENGTH_ERROR                                          =   259, 
        SIM_AUTHENTICATION_FAILURE                            =   260, 
        SIM_FILE_ERROR                                        =   261, 
        FILE_SYSTEM_FAILURE                                   =   262, 
        SERVICE_UNAVAILABLE                                   =   263, 
        PHONEBOOK_NOT_READY                                   =   264, 
        PHONEBOOK_NOT_SUPPORTED                               =   265, 
        COMMAND_LINE_TOO_LONG                                 =   266, 
        PARAMETER_OUT_OF_RANGE                                =   267, 
        BAND_NOT_ALLOWED                                      =   268, 
        SUPPLEMENTARY_SERVICE_FAILURE                         =   269, 
        COMMAND_ABORTED                                       =   270, 
        ACTION_ALREADY_IN_PROGRESS                            =   271, 
        WAN_DISABLED_ON_HOST                                  =   272,

        /// <summary>
        /// From here on, each block of a hundred holds one area, so integer division by 100
        /// separates them. For example, 1002 / 100 gives 10 for this general API block, and 1203 /
        /// 100 gives 12 for the SIM block.
        /// </summary>
        NO_VALID_DATA                                         =  1001, 
        OPERATION_NOT_ALLOWED_IN_CURRENT_STATE                =  1002, 
        API_NOT_OPEN                                          =  1003, 
        API_ALREADY_OPEN                                      =  1004,
        /// <summary>
        /// This alias has value 1004, the same as API_ALREADY_OPEN, so it carries the same
        /// switch-label and ToString limits as COMMAND_NOT_ALLOWED.
        /// </summary>
        ALREADY_OPEN                                          =  API_ALREADY_OPEN,
        API_NOT_READY_FOR_OPERATION                           =  1005,
        TIMEOUT                                               =  1006, 
        FUNCTION_NOT_SUPPORTED                                =  1007,
        /// <summary>
        /// The GENERIC_ members reuse names from the low range: INVALID_CHARACTERS_IN_TEXT_STRING
        /// 25, OPERATION_NOT_SUPPORTED 4, INVALID_PARAMETER 258 and UNKNOWN 100. They have their
        /// own values, though, so a check against one form never matches the other.
        /// </summary>
        GENERIC_INVALID_CHARACTERS_IN_TEXT_STRING             =  1008,
        GENERIC_OPERATION_NOT_SUPPORTED                       =  1009,
        GENERIC_INVALID_PARAMETER                             =  1010,
        GENERIC_UNKNOWN                                       =  1011,
        INCOMPATIBLE_SUBSCRIPTION                             =  1012,

        /// <summary>
        /// Device block, 1100 to 1104.
        /// </summary>
        NO_DEVICE                                             =  1100, 
        NO_DEVICE_ACCESS                                      =  1101, 
        MODULE_FAILURE                                        =  1102, 
        COMPANY_NOT_ALLOWED                                   =  1103,
        ALREADY_COMMUNICATING                                 =  1104,

        /// <summary>
        /// SIM-card block from 1200 on. Its values are separate from the low-range SIM codes such
        /// as SIM_PIN_REQUIRED (11), so code that handles SIM errors has to test both ranges.
        /// </summary>
        NO_SIM_CARD_ACCESS                                    =  1200, 
        SIM_ALREADY_UNLOCKED                                  =  1201,
        NOT_VALID_PIN_CODE                                    =  1202,
        SIM_LOCKED                                            =  1203,
        SIM_LOCK_ALREADY_ENABLED                              =  1204,
        SIM_LOCK_ALREADY_DISABLED                             =  1205,
        /// <summary>
        /// 1206 and 1207 are unassigned; this stays distinct from INCORRECT_PASSWORD (16), which is
        /// the modem's own report.
        /// </summary>
        SIM_BLOCKED                                           =  1208,
        SIM_INCORRECT_PASSWORD                                =  1209,

        /// <summary>
        /// Profile block, 1300 to 1307. No member uses the 1400s, so the next block starts at 1500.
        /// </summary>
        NO_ACTIVE_PROFILE                                     =  1300,
        NO_PROFILE_MATCHING_ID                                =  1301, 
        PROFILE_NOT_SAVED                                     =  1302,
        CANNOT_DELETE_STANDARD_PROFILES                       =  1303,
        NOT_VALID_PROFILE                                     =  1304,
        PROFILE_ALREADY_EXISTS                                =  1305,
        AUTOMATIC_PROFILE_SELECTION_NOT_AVAILABLE             =  1306,
        CANNOT_MODIFY_STANDARD_PROFILES                       =  1307,
   
        /// <summary>
        /// Connection block, 1500 to 1506.
        /// </summary>
        NOT_CONNECTED                                         =  1500, 
        NOT_READY_TO_CONNECT                                  =  1501, 
        ALREADY_CONNECTED                                     =  1502, 
        LCP_FAILED                                            =  1503,
        AUTHENTICATION_FAILED                                 =  1504,
        IPCP_FAILED                                           =  1505,
        CONNECTING                                            =  1506,

        /// <summary>
        /// Radio block, 1600 to 1604.
        /// </summary>
        RADIO_OFF                                             =  1600,
        RADIO_ALREADY_ON                                      =  1601,
        RADIO_ALREADY_OFF                                     =  1602,
        RADIOMODE_ALREADY_SET                                 =  1603,
        W_DISABLE_ACTIVE                                      =  1604,

        /// <summary>
        /// The SMS block holds a single code, 1700.
        /// </summary>
        SMS_APP_ALREADY_STARTED                               =  1700,

        /// <summary>
        /// GPS block, 1800 to 1805.
        /// </summary>
        NO_GPS_RECEIVER                                       =  1800, 
        GPS_RECEIVER_ALREADY_OFF                              =  1801, 
        GPS_RECEIVER_OFF                                      =  1802, 
        GPS_MODE_ALREADY_SET                                  =  1803, 
        GPS_FIX_INTERVAL_ALREADY_SET                          =  1804, 
        /// <summary>
        /// At 1805 this is the largest value in the enum. It has no trailing comma, so a member
        /// added after it needs one inserted first.
        /// </summary>
        GPS_ALREADY_ENABLED                                   =  1805
    }
}

/*
 * Defines the keys used to look up localized text: each public static field of the nested
 * DETECT_WIN_INF_STRING_IDS struct holds a resource name, which can be passed to
 * StringResAccess.GetString to read from the wanancres resources. Most values are the same as
 * their field names, so passing the field or the literal text gives the same lookup.
 */
using System.Linq;

namespace Wananc
{
    public struct LocalizationStringIDs
    {
        public struct DETECT_WIN_INF_STRING_IDS
        {
            /// <summary>
            /// Each value here is the field's own name, so if a field is renamed its value must
            /// stay the same or lookups will use a key the resources lack.
            /// </summary>
            public static string IDS_WAN_HW_SIERRA_MC5720 = "IDS_WAN_HW_SIERRA_MC5720";
            public static string IDS_WAN_HW_SIERRA_MC5725 = "IDS_WAN_HW_SIERRA_MC5725";
            public static string IDS_WAN_HW_SIERRA_MC8755 = "IDS_WAN_HW_SIERRA_MC8755";
            public static string IDS_WAN_HW_SIERRA_MC8765 = "IDS_WAN_HW_SIERRA_MC8765";
            public static string IDS_WAN_HW_SIERRA_MC8775 = "IDS_WAN_HW_SIERRA_MC8775";
            public static string IDS_WAN_HW_QUALCOMM_QDL9202 = "IDS_WAN_HW_QUALCOMM_QDL9202";
            public static string IDS_WAN_HW_ERICSSON_F3507G = "IDS_WAN_HW_ERICSSON_F3507G";
            public static string IDS_WAN_HW_ERICSSON_F3607GW = "IDS_WAN_HW_ERICSSON_F3607GW";
            public static string IDS_WIMAX_HW_INTEL_1 = "IDS_WIMAX_HW_INTEL_1";
            public static string IDS_WAN_HW_UNKNOWN = "IDS_WAN_HW_UNKNOWN";

            // wancon api return value string. from api.
            public static string IDS_WC_SUCCESS = "IDS_WC_SUCCESS";
            /// <summary>
            /// These keys follow the same rule as the ones above: the value is the field name and
            /// is the exact key the resources must define.
            /// </summary>
            public static string IDS_WC_ERR_GENERAL = "IDS_WC_ERR_GENERAL";	
            public static string IDS_WC_ERR_NOT_SUPPORTED = "IDS_WC_ERR_NOT_SUPPORTED";	
            public static string IDS_WC_ERR_NOT_IN_CONTROL = "IDS_WC_ERR_NOT_IN_CONTROL";	
            public static string IDS_WC_ERR_API_TIMED_OUT = "IDS_WC_ERR_API_TIMED_OUT";	
            public static string IDS_WC_ERR_API_ERROR = "IDS_WC_ERR_API_ERROR";	
            public static string IDS_WC_ERR_API_UNAVAILABLE = "IDS_WC_ERR_API_UNAVAILABLE";	
            public static string IDS_WC_ERR_API_DLL_LOAD_FAILED = "IDS_WC_ERR_API_DLL_LOAD_FAILED";	
            public static string IDS_WC_ERR_DEVICE_BUSY = "IDS_WC_ERR_DEVICE_BUSY";	
            /// <summary>
            /// The tab before the equals sign is only spacing; the key text itself has no tab.
            /// </summary>
            public static string IDS_WC_WANCON_READY	 = "IDS_WC_WANCON_READY";
            public static string IDS_WC_SIM_PIN_NOT_REQUIRED	 = "IDS_WC_SIM_PIN_NOT_REQUIRED";	
            public static string IDS_WC_SIM_PIN_REQUIRED	 = "IDS_WC_SIM_PIN_REQUIRED";	
            public static string IDS_WC_SIM_BLOCKED	 = "IDS_WC_SIM_BLOCKED";	
            public static string IDS_WC_SIM_PIN_CODE_NOT_VALID	 = "IDS_WC_SIM_PIN_CODE_NOT_VALID";	
            public static string IDS_WC_SIM_UNBLOCK_CODE_NOT_VALID	 = "IDS_WC_SIM_UNBLOCK_CODE_NOT_VALID";	
            public static string IDS_WC_SIM_READ_ERROR	 = "IDS_WC_SIM_READ_ERROR";	

            // others.
            public static string IDS_RADIO_STATE_ON		= "IDS_ON";
            /// <summary>
            /// Unlike the fields above, the two radio-state values differ from their names:
            /// IDS_RADIO_STATE_ON looks up IDS_ON and this field looks up IDS_OFF, so the resources
            /// must define those shorter keys.
            /// </summary>
            public static string IDS_RADIO_STATE_OFF	= "IDS_OFF";
        };
	}
}

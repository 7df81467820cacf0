/*
 * Declares the WWAN event vocabulary: WWANEventDelegate carries a WWANEventArgs, enumWWANEvents
 * names the event kinds, and WC_Proc_Errors maps two outcomes onto WanReturnCode values.
 */
using DetectWanInterface;

namespace DetectWanIntUtils
{
    public delegate void WWANEventDelegate(object sender, WWANEventArgs e);

    public enum enumWWANEvents
    {
        /// <summary>
        /// Members are numbered consecutively from 0, so PermanentDevErrorDetected is 19; inserting
        /// a member shifts every later value.
        /// </summary>
        EVENT_WWAN_CARD_DETECTED = 0,
        EVENT_WWAN_CARD_NOT_DETECTED,
        EVENT_WWAN_SDK_INTERFACE_LOADED,
        EVENT_WWAN_SDK_INTERFACE_NOT_LOADED,
        EVENT_WWAN_INTERFACE_OPENED,
        EVENT_WWAN_INTERFACE_NOT_OPENED,
        EVENT_WWAN_RADIO_EVENT,
        EVENT_WWAN_READING_SIM,
        EVENT_WWAN_RECEIVED_SIM_INFO,
        EVENT_WWAN_CARRIER_DETECTED,
        EVENT_WWAN_READING_ACTIVATION_STATE,
        EVENT_WWAN_RECEIVED_ACTIVATION_STATE,
        EVENT_WWAN_CARD_COMMUNICATING,
        EVENT_WWAN_CARD_NOT_COMMUNICATING,
        EVENT_WWAN_SIGNAL_STRENGTH_CHANGE,
        EVENT_WWAN_CONNECTION_STATUS_CHANGE,
        EVENT_WWAN_CONNECTION_STATS_CHANGE,
        EVENT_WWAN_NETWORK_STATUS_CHANGE,
        EVENT_WWAN_UPGRADE_NDFU,
        PermanentDevErrorDetected
    };

    /// <summary>
    /// Results of the managed-path calls that have no wancom.dll counterpart; cast to WanReturnCode.
    /// </summary>
    public enum WC_Proc_Errors
    {
        WAN_OPERATION_SUCCESS = WanReturnCode.Success,
        WAN_SERVICE_UNAVAILABLE = WanReturnCode.ErrorGeneral
    }

 }

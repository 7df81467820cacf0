/*
 * Numeric hardware codes for WAN and WiMAX radio modules, in two separately numbered ranges.
 */
namespace DetectWanInterface
{
    public enum HARDWARE_ID
    {
        WAN_HW_UNKNOWN = 100,
        WAN_HW_SIERRA_MC5720,
        WAN_HW_SIERRA_MC8755,
        WAN_HW_SIERRA_MC8765,
        WAN_HW_SIERRA_MC5725,
        WAN_HW_SIERRA_MC8775,
        WAN_HW_QUALCOMM_QDL9202,
        WAN_HW_ERICSSON_F3507G,
        WAN_HW_QUALCOMM_QDL9205,
        WAN_HW_ERICSSON_F3607GW,

        /// <summary>
        /// Numbering restarts here, so WIMAX_HW_INTEL_1 is 501.
        /// </summary>
        WIMAX_HW_UNKNOWN = 500,
        WIMAX_HW_INTEL_1
    }
}

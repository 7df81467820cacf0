/*
 * Radio power states with fixed codes; a hardware switch off is distinct from plain off.
 */
namespace DetectWanInterface
{
    public enum WC_RadioStatus
    {
        WC_RADIO_OFF = 0,
        WC_RADIO_ON = 1,
        WC_RADIO_UNKNOWN = 2,
        WC_HW_SWITCH_OFF = 3
    }
}

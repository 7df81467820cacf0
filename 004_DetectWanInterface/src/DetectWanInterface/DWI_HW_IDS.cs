namespace DetectWanInterface
{
    /// <summary>
    /// Hardware IDs as plain ints, for switches over a raw id.
    /// </summary>
    public class DWI_HW_IDS
    {
        public const int QUALCOMM_QDL9202 = 0x6A;
        public const int ERICSSON_F3507G_WWAN = 0x6B;
        public const int ERICSSON_F3607GW_EV_DO = 0x6D;
        public const int ERICSSON_F3607GW_GSM_HSPA_HSUPA = 0x6E;
        public const int ERICSSON_F5521GW_LTE = 0x6F;
    }
}

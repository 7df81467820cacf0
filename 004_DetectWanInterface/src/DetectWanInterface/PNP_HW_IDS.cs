/*
 * Exposes hardware ID strings as public static fields that a static constructor fills in. The
 * runtime runs that constructor once, before any field is first read. The fields are not readonly,
 * so any code can reassign them for the rest of the process.
 */
namespace DetectWanInterface
{
    public class PNP_HW_IDS
    {
        public static string HW_PNP_ID_101;
        public static string HW_PNP_ID_1011;
        public static string HW_PNP_ID_102;
        public static string HW_PNP_ID_103;
        public static string HW_PNP_ID_104;
        public static string HW_PNP_ID_105;
        public static string HW_PNP_ID_106;
        public static string HW_PNP_ID_107;
        public static string HW_PNP_ID_1071;

        static PNP_HW_IDS()
        {
            PNP_HW_IDS.HW_PNP_ID_101 = @"VID_1199&Pid_0218";
            PNP_HW_IDS.HW_PNP_ID_1011 = "sw_netevdo01";
            PNP_HW_IDS.HW_PNP_ID_102 = @"VID_1199&Pid_6804";
            PNP_HW_IDS.HW_PNP_ID_103 = @"VID_1199&Pid_6805";
            PNP_HW_IDS.HW_PNP_ID_104 = @"VID_1199&Pid_0220";
            PNP_HW_IDS.HW_PNP_ID_105 = @"VID_1199&Pid_6813";
            PNP_HW_IDS.HW_PNP_ID_106 = @"VID_05C6&Pid_9202";
            // Holds a GUID-form string, unlike DWIConstants.HW_PNP_ID_107; that value is held here
            // as HW_PNP_ID_1071.
            PNP_HW_IDS.HW_PNP_ID_107 = @"23babc8e-70dd-4f87-bdd0-0491b2cd0bb5";
            PNP_HW_IDS.HW_PNP_ID_1071 = @"VID_0BDB&Pid_1900";
        }

        public PNP_HW_IDS()
        {
        }
    }
}

/*
 * Gives numeric identities to WAN modem hardware and to mobile carriers as two int-backed enums.
 * Most members are aliases: a name set equal to another member carries the same number, so every
 * spelling compares equal to its canonical member and Enum.Parse accepts each of them. Because
 * several names share one value, Enum.ToString may print any of them, so callers should compare
 * values, not formatted text.
 */
using System.Management;

namespace DetectWanInterface
{

    /// <summary>
    /// Values fall into bands: -1 for a failed read, 0 for no hardware, 100 for present but
    /// unrecognised, and 101 upward for specific devices.
    /// </summary>
    public enum WanHardwareId
    {
        /// <summary>
        /// This is the only negative member, which keeps a failed read distinct from a plain
        /// absence at 0; a check like "value &gt; WanHWNone" treats both as having no device.
        /// </summary>
        WanHWReadError = -1,
        WanHWNone = 0,
        WanHWUnknown = 100,
        WanHWQualcommQdl9202 = 106,
        WanHWEricssonF3507G = 107,
        WanHWQualcommQdl9205 = 108,
        WanHWEricssonF3607GW = 109,
        WanHWEricssonF3607GWVodafone = 110,
        WanHWEricssonF5521GW = 111,
        WanHWQualcommQdl9013 = 112,
        WanHWEricssonH5321GW = 113,
        WanHWQualcommMC7750 = 114,
        WanHWQualcommMC7700 = 115,
        WanHWEricssonN5321GW = 116,
        WanHWQualcommQdl901F = 117,
        WanHWIntelEM7345 = 118,

        // 002's and 006's spellings
        HW_UNKNOWN = WanHWUnknown,
        ERICSSON_F3507G_WWAN = WanHWEricssonF3507G,
        ERICSSON_F3607GW_EV_DO = WanHWEricssonF3607GW,
        ERICSSON_F3607GW_GSM_HSPA_HSUPA = WanHWEricssonF3607GWVodafone,
        ERICSSON_F5521GW_LTE = WanHWEricssonF5521GW,
        ERICSSON_F5521GW_LTE_SA = WanHWEricssonH5321GW,
        ERICSSON_F5521GW_LTE_NSA = WanHWEricssonN5321GW,
        F3607gw = WanHWEricssonF3607GW,
        F3607gwVodafone = WanHWEricssonF3607GWVodafone,
        F5521gw = WanHWEricssonF5521GW,
        H5321gw = WanHWEricssonH5321GW,
        N5321gw = WanHWEricssonN5321GW,

        // 010's spellings
        WHI_NONE = WanHWNone,
        VMAL_UNASSIGNED_HARDWARE_ID = WanHWNone,
        Unknown = WanHWUnknown,
        WHW_UNKNOWN = WanHWUnknown,
        HWID_UNKNOWN = WanHWUnknown,
        /// <summary>
        /// This fills 101, but 102 to 105 have no name, so casting such an int gives a value that
        /// Enum.IsDefined rejects and ToString prints as a bare number.
        /// </summary>
        MC5720 = 101,
        GobiE = WanHWQualcommQdl9202,
        HWID_GOBI = WanHWQualcommQdl9202,
        HWID_GOBI_CORAL = WanHWQualcommQdl9205,
        HWID_GOBI_CORAL_QRD = WanHWQualcommQdl9013,
        WHW_WP7502_QC8200 = 119,
        WHW_WP7502_QC6085 = 120,
        WHW_WP7501_QC8280 = 121,
        WHI_HL7565 = 122,
        VMAL_QUALCOMM_ULTIMATE_USB_CDMA_DIVERSITY_2_WATT_HARDWARE_ID = 123,

        // 008's spellings
        READ_ERROR = WanHWReadError,
        Error = WanHWReadError,
        Invalid = WanHWReadError,
        NONE = WanHWNone,
        NotPresent = WanHWNone,
        UNKNOWN = WanHWUnknown,
        QUALCOMM_QDL9202 = WanHWQualcommQdl9202,
        Ericsson_F3507G = WanHWEricssonF3507G,
        QUALCOMM_QDL9205 = WanHWQualcommQdl9205,
        ERICSSON_F3507GW = WanHWEricssonF3607GW,
        WIRELESS_DISABLED = WanHWEricssonF3607GWVodafone,   // 008 shows it under ERICSSON_F3507GW's name: the other F3607gw
        ERICSSON_F5521GW = WanHWEricssonF5521GW,
        QUALCOMM_QDL9013 = WanHWQualcommQdl9013,
        ERICSSON_H5321GW = WanHWEricssonH5321GW,
        Ericsson_H5321GW = WanHWEricssonH5321GW,
        QUALCOMM_MC7750 = WanHWQualcommMC7750,
        QUALCOMM_MC7700 = WanHWQualcommMC7700,
        ERICSSON_N5321GW = WanHWEricssonN5321GW,
        QUALCOMM_QDL901F = WanHWQualcommQdl901F,
        INTEL_EM7345 = WanHWIntelEM7345,
        EM7345 = WanHWIntelEM7345,
        /// <summary>
        /// Values 124 to 138 exist only under these names and have no canonical WanHW spelling.
        /// </summary>
        Gobi4KDalradex = 124,
        Gobi4KATT = 125,
        Gobi5K = 126,
        GobiEvritra4200 = 127,
        Evritra824 = 128,
        GeneralFiHsUsb = 129,
        GeneralFiUsb = 130,
        PrivateHardwareId = 131,
        PrivateHardwareFve = 132,
        PrivateHardwareFane = 133,
        PrivateHardwareFeb = 134,
        PrivateHardwareF3q = 135,
        Novatel_U620L = 136,
        Novatel_U678L = 137,
        Pantech_U830 = 138,
    }

    /// <summary>
    /// Carrier numbers are not contiguous (3, 8 to 99 and 117 to 200 have no name, for example), so
    /// a cast from a raw int should be checked with Enum.IsDefined before use.
    /// </summary>
    public enum WanCarrierId
    {
        Unknown = 0,
        Unsupported = 1,
        Sprint = 2,
        Telus = 4,
        Dalradex = 5,
        GsmUnknown = 100,
        Singular = 101,
        VodafoneAustralia = 102,
        VodafoneGermany = 103,
        VodafoneGreece = 104,
        VodafoneFrance = 105,
        VodafoneIreland = 106,
        VodafoneItaly = 107,
        VodafoneNetherland = 108,
        VodafoneNewZealand = 109,
        VodafonePortugal = 110,
        VodafoneSpain = 111,
        VodafoneSouthAfrica = 112,
        VodafoneSweden = 113,
        VodafoneUK = 114,
        SmartToneHongKong = 115,
        ElisaFinland = 116,
        Swisscom = 201,
        TelenorSweden = 202,
        TelenorNorway = 203,
        SonofonDenmark = 204,
        KpnNetherland = 205,
        EvritraMobileAccess = 208,
        TMobile = 209,
        Test = 301,

        // 008's spellings
        None = Unknown,
        DefaultCarrierId = Unknown,
        WAN_CARRIER_ID_NONE = Unknown,
        NotGsmCdma = Unsupported,              // carrier 1, the "Other" provider of the data file
        UndeterminedCarrierId = Unsupported,
        WAN_CARRIER_ID_OTHER = Unsupported,
        /// <summary>
        /// ATT, ActivateATT and Singular all equal 101, so a switch cannot give them separate case
        /// labels: the compiler rejects the duplicate constant, and one case handles all three.
        /// </summary>
        ATT = Singular,
        ActivateATT = Singular,
        ActivateSprint = Sprint,
        EvritraMobileAccessCarrierId = EvritraMobileAccess,
        /// <summary>
        /// EvdoUnlocked (6) and UsCellularCorporation (7) have no other spelling.
        /// </summary>
        EvdoUnlocked = 6,
        UsCellularCorporation = 7,
        GcfDocomo = 218,
        Koodo = 219,
    }
}

// Stand-in for the Ericsson module SDK (Ericsson.MBM), a simulated module: the enums that the
// Ericsson driver in 006 (ErGsmif2, ErGsmToWancom2) uses with the module in EricssonMbm.cs.
// ErGsmif2 and ErGsmToWancom2 spell some members differently; each such pair is one value here
// (the second spelling is an alias), so a value read under one name compares equal under the other.

namespace Ericsson.MBM
{
    /// <summary>State of the SIM as the module reports it.</summary>
    public enum LockType
    {
        Unknown = 0,
        NoSim,
        SIM = NoSim,
        Ready,
        READY = Ready,
        /// <summary>The SIM waits for its PIN.</summary>
        Pin,
        PH_FSIM = Pin,
        /// <summary>The PIN is used up; the SIM waits for its PUK.</summary>
        Puk,
        PH_NETSUB_PIN = Puk,
        Other,
        PH_NET_PIN = Other,
        /// <summary>The PUK is used up too.</summary>
        Blocked
    }

    /// <summary>Data connection state.</summary>
    public enum ConnectionState
    {
        Disconnected = 0,
        NOT_CONNECTED = Disconnected,
        Connecting,
        CONNECTING = Connecting,
        ConnectAttach,
        ConnectAuth,
        ConnectIp,
        Connect,
        Connected,
        CONNECTED = Connected,
        Suspended,
        SUSPENDED = Suspended,
        Disconnect,
        Disconnecting,
        DEACTIVATING = Disconnecting,
        DETECTING,
        OPENING
    }

    /// <summary>Network registration, numbered as the GSM registration status.</summary>
    public enum RegistrationType
    {
        NotregisteredNotsearching = 0,
        HomeNetwork = 1,
        Home = HomeNetwork,
        Notregistered_SearchingNetwork = 2,
        SearchDenied = 3,
        Unknown = 4,
        RoamingNetwork = 5,
        Roam = RoamingNetwork
    }

    /// <summary>Radio access technology of the registered network.</summary>
    public enum ServiceType
    {
        Unknown = 0,
        Gsm,
        GsmCompact,
        Wcdma,
        Edge,
        Gprs
    }
}

namespace Enums
{
    /// <summary>Notifications a caller can register for.</summary>
    public enum EventType
    {
        DeviceCommunicating,
        DeviceInserted,
        Radio,
        SignalStrength,
        SIMLockStatus,
        SIMUnlock,
        SIMUnlockRetry,
        NetworkStatus,
        ConnectionStatus,
        ConnectionStatistics,
        FacilityLock,
        PLMNIdentified,
        PLMNSelectionMode
    }

    /// <summary>How the radio is switched off.</summary>
    public enum RadioMode
    {
        MinimumFunctionality
    }

    /// <summary>SIM lock facility; the module has one PIN lock, used through either value.</summary>
    public enum SimUnlockType
    {
        Network,
        SIM
    }

    public enum SimlockFacilityState
    {
        Deactivated,
        Activated
    }

    public enum ConnectionType
    {
        PPP
    }

    public enum ModuleUpgradeNDFUType
    {
        NDFU_EXECUTED
    }
}

// Stand-in for the Ericsson module SDK (Ericsson.MBM), a simulated module: the data types, event
// arguments and callback delegates that 006 (ErGsmif2) uses with the module in EricssonMbm.cs.
using System;
using Enums;

namespace Ericsson.MBM
{
    public struct NetworkStatus
    {
        public bool hasService;
        public string OperatorName;
        public RegistrationType registration;
        public ServiceType service;
        public string networkCode;
    }

    /// <summary>A connection profile stored in the module.</summary>
    public struct Profile
    {
        public int id;
        public string profileName;
        public string apn;
        public string name;
        public string password;
        public bool askForPwd;
        public string authenticationProtocols;
    }

    /// <summary>PIN and PUK attempts left; error is 0 when the counts are valid.</summary>
    public struct UnlockResult
    {
        public int pin;
        public int puk;
        public int error;
    }

    /// <summary>Bytes moved in the current (or last) connection.</summary>
    public struct DataCount
    {
        public ulong RxBytes;
        public ulong TxBytes;
    }

    /// <summary>
    /// The stub leaves ErrorCode at 0 in every event argument except SIMUnlockEventArgs and
    /// SIMUnlockRetryEventArgs.
    /// </summary>
    public class DeviceCommunicatingEventArgs : EventArgs
    {
        public bool IsCommunicating { get; internal set; }
        public int ErrorCode { get; internal set; }
    }

    public class DeviceInsertedEventArgs : EventArgs
    {
        public bool IsInserted { get; internal set; }
        public int ErrorCode { get; internal set; }
    }

    public class RadioEventArgs : EventArgs
    {
        public bool IsOn { get; internal set; }
        /// <summary>
        /// The stub never sets IsTurningOff or IsTurningOn, so both read false; the radio goes
        /// between on and off at once.
        /// </summary>
        public bool IsTurningOff { get; internal set; }
        public bool IsTurningOn { get; internal set; }
        public ServiceType RAT { get; internal set; }
        public int ErrorCode { get; internal set; }
    }

    public class SignalStrengthEventArgs : EventArgs
    {
        public int Bars { get; internal set; }
        public int ErrorCode { get; internal set; }
    }

    public class SIMLockStatusEventArgs : EventArgs
    {
        public LockType Lock { get; internal set; }
        public int ErrorCode { get; internal set; }
    }

    public class SIMUnlockEventArgs : EventArgs
    {
        public bool Success { get; internal set; }
        public int ErrorCode { get; internal set; }
    }

    public class SIMUnlockRetryEventArgs : EventArgs
    {
        public int Pin1Attempts { get; internal set; }
        public int Pin2Attempts { get; internal set; }
        public int PUK1Attempts { get; internal set; }
        public int PUK2Attempts { get; internal set; }
        public int ErrorCode { get; internal set; }
    }

    public class NetworkStatusEventArgs : EventArgs
    {
        public bool HasService { get; internal set; }
        public string OperatorName { get; internal set; }
        public string NetworkCode { get; internal set; }
        public RegistrationType Registration { get; internal set; }
        public ServiceType Service { get; internal set; }
        public int ErrorCode { get; internal set; }
    }

    public class ConnectionStatusEventArgs : EventArgs
    {
        public ConnectionType ConnectionType { get; internal set; }
        public ConnectionState State { get; internal set; }
        public int ErrorCode { get; internal set; }
    }

    /// <summary>
    /// The stub never builds ConnectionStatisticsEventArgs, PLMNsIdentifiedEventArgs or
    /// PLMNSelectionModeEventArgs, so callbacks for those events are never called.
    /// </summary>
    public class ConnectionStatisticsEventArgs : EventArgs
    {
        public long Milliseconds { get; internal set; }
        public ulong RxBytes { get; internal set; }
        public ulong RxRate { get; internal set; }
        public ulong TxBytes { get; internal set; }
        public ulong TxRate { get; internal set; }
        public int ErrorCode { get; internal set; }
    }

    public class FacilityLockEventArgs : EventArgs
    {
    }

    public class PLMNsIdentifiedEventArgs : EventArgs
    {
        public int ErrorCode { get; internal set; }
    }

    public class PLMNSelectionModeEventArgs : EventArgs
    {
        public string SelectionMode { get; internal set; }
        public int ErrorCode { get; internal set; }
    }

    public delegate void DeviceCommunicatingEventhandler(object sender, DeviceCommunicatingEventArgs e);
    public delegate void DeviceInsertedEventhandler(object sender, DeviceInsertedEventArgs e);
    public delegate void RadioEventhandler(object sender, RadioEventArgs e);
    public delegate void SignalStrengthEventhandler(object sender, SignalStrengthEventArgs e);
    public delegate void SIMLockStatusEventhandler(object sender, SIMLockStatusEventArgs e);
    public delegate void SIMUnlockEventhandler(object sender, SIMUnlockEventArgs e);
    public delegate void SIMUnlockRetryEventhandler(object sender, SIMUnlockRetryEventArgs e);
    public delegate void NetworkStatusEventhandler(object sender, NetworkStatusEventArgs e);
    public delegate void ConnectionStatusEventhandler(object sender, ConnectionStatusEventArgs e);
    public delegate void ConnectionStatisticsEventhandler(object sender, ConnectionStatisticsEventArgs e);
    public delegate void FacilityLockEventhandler(object sender, FacilityLockEventArgs e);
    public delegate void PLMNSIdentifiedEventhandler(object sender, PLMNsIdentifiedEventArgs e);
    public delegate void PLMNSelectionModeEventhandler(object sender, PLMNSelectionModeEventArgs e);

    /// <summary>Firmware upgrade notifications. The simulated module has no upgrade to run, so
    /// these events are only subscribed to, never raised.</summary>
    public class ModuleUpgrade
    {
        public event EventHandler<UpgradeStatusChangeEventArgs> UpgradeStatusChange;
        public event EventHandler<UpgradeNDFUEventArgs> UpgradeNDFU;
        public event EventHandler<UpgradeResultEventArgs> UpgradeResult;
        public event EventHandler<UpgradeNotificationEventArgs> UpgradeNotification;
    }

    public class UpgradeStatusChangeEventArgs : EventArgs
    {
        public int FileProgress { get; internal set; }
    }

    public class UpgradeInfo
    {
        public string Type { get; internal set; }
        public string Model { get; internal set; }
        public string CurrentConfig { get; internal set; }
        public string TargetConfig { get; internal set; }
    }

    public class UpgradeNotificationEventArgs : EventArgs
    {
        public UpgradeInfo Info { get; internal set; }
    }

    public class UpgradeResultEventArgs : EventArgs
    {
    }

    public class UpgradeNDFU
    {
        public ModuleUpgradeNDFUType Type { get; internal set; }
    }

    public class UpgradeNDFUEventArgs : EventArgs
    {
        public UpgradeNDFU UpgradeNDFU { get; internal set; }
    }
}

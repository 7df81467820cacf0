// Stand-in for the Ericsson module SDK (Ericsson.MBM): Device.GetDeviceInterface() hands out one
// simulated module held in memory, with the members the Ericsson driver in 006 (ErGsmif2) calls.
// It keeps radio, SIM (PIN/PUK with retry counts), network, connection, data counters and
// profiles, and raises the registered callbacks on a thread-pool thread, in order, when they change.
// Results are the SDK's error numbers (0 = success); a "ref int" error is written only on failure.
// Starting values come from environment variables:
//   ERICSSON_MBM_PIN (1234), ERICSSON_MBM_PUK (12345678), ERICSSON_MBM_PIN_ENABLED (0; 1 = the
//   module starts with the SIM waiting for its PIN), ERICSSON_MBM_IMSI (001010123456789),
//   ERICSSON_MBM_OPERATOR (Simulated Network), ERICSSON_MBM_ROAMING (0; 1 = registered roaming).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Enums;

namespace Ericsson.MBM
{
    public interface IDevice
    {
        ModuleUpgrade ModuleUpgrade { get; }
        int Open();
        void Close();
        void RegisterCallback(EventType type, Delegate callback);
        void DeregisterCallback(EventType type, Delegate callback);
        void StartNotify(EventType type);
        void StopNotify(EventType type);
        string GetErrorMessage(int errorCode, ref int error);
        string GetFirmwareVersion(ref int error);
        string GetIMEI(ref int error);
        string GetIMSI(ref int error);
        string GetICCID(ref int error);
        string GetOperatorDisplayString(ref int error);
        bool GetRadioState(ref int error);
        int SetRadioState(bool on);
        int SetRadioState(bool on, RadioMode mode);
        int GetRssiBar(ref int error);
        NetworkStatus GetNetworkStatus(ref int error);
        DataCount GetDataCounters(ref int error);
        LockType GetSIMLockState(ref int error);
        SimlockFacilityState GetSIMLock(SimUnlockType type, ref int error);
        int SetSIMLock(SimUnlockType type, bool enable, string pin);
        int SetSIMPassword(string oldPin, string newPin);
        /// <summary>With the SIM waiting for its PIN, checks pin; waiting for its PUK, checks puk
        /// and makes pin the new PIN.</summary>
        int SIMVerify(SimUnlockType type, string pin, string puk);
        UnlockResult GetPinInformation();
        ArrayList GetProfileList(ref int error);
        int AddProfile(Profile profile, ref int error);
        int SetCurrentProfile(int id);
        int Connect(ConnectionType type);
        int Disconnect();
    }

    public static class Device
    {
        private static readonly SimulatedModule s_module = new SimulatedModule();

        public static IDevice GetDeviceInterface()
        {
            return s_module;
        }
    }

    internal class SimulatedModule : IDevice
    {
        // The SDK's result numbers used here.
        private const int NO_ERRORS = 0;
        private const int OPERATION_NOT_ALLOWED = 3;
        private const int SIM_PIN_REQUIRED = 11;
        private const int SIM_PUK_REQUIRED = 12;
        private const int INCORRECT_PASSWORD = 16;
        private const int NO_NETWORK_SERVICE = 30;
        private const int API_NOT_OPEN = 1003;
        private const int API_ALREADY_OPEN = 1004;
        private const int SIM_ALREADY_UNLOCKED = 1201;
        private const int SIM_LOCK_ALREADY_ENABLED = 1204;
        private const int SIM_LOCK_ALREADY_DISABLED = 1205;
        private const int SIM_BLOCKED = 1208;
        private const int SIM_INCORRECT_PASSWORD = 1209;
        private const int NO_ACTIVE_PROFILE = 1300;
        private const int NO_PROFILE_MATCHING_ID = 1301;
        private const int NOT_CONNECTED = 1500;
        private const int ALREADY_CONNECTED = 1502;
        private const int RADIO_OFF = 1600;

        private static readonly Dictionary<int, string> s_messages = new Dictionary<int, string>
        {
            { NO_ERRORS, "No errors" },
            { OPERATION_NOT_ALLOWED, "Operation not allowed" },
            { SIM_PIN_REQUIRED, "SIM PIN required" },
            { SIM_PUK_REQUIRED, "SIM PUK required" },
            { INCORRECT_PASSWORD, "Incorrect password" },
            { NO_NETWORK_SERVICE, "No network service" },
            { API_NOT_OPEN, "API not open" },
            { API_ALREADY_OPEN, "API already open" },
            { SIM_ALREADY_UNLOCKED, "SIM already unlocked" },
            { SIM_LOCK_ALREADY_ENABLED, "SIM lock already enabled" },
            { SIM_LOCK_ALREADY_DISABLED, "SIM lock already disabled" },
            { SIM_BLOCKED, "SIM blocked" },
            { SIM_INCORRECT_PASSWORD, "Incorrect SIM password" },
            { NO_ACTIVE_PROFILE, "No active profile" },
            { NO_PROFILE_MATCHING_ID, "No profile matching id" },
            { NOT_CONNECTED, "Not connected" },
            { ALREADY_CONNECTED, "Already connected" },
            { RADIO_OFF, "Radio off" },
        };

        private const int PIN_TRIES = 3;
        private const int PUK_TRIES = 10;
        /// <summary>
        /// Signal strength is always 4 bars with the radio on and 0 with it off, whatever the
        /// signal; nothing else changes it.
        /// </summary>
        private const int SIGNAL_BARS = 4;
        /// <summary>
        /// The firmware version, IMEI and ICCID are fixed strings here, the same on every run,
        /// where the SDK reads them from the attached module.
        /// </summary>
        private const string FIRMWARE = "R1A001 (simulated)";
        private const string IMEI = "004999010640000";
        private const string ICCID = "8900100000000000001";

        private readonly object m_lock = new object();
        private readonly Dictionary<EventType, List<Delegate>> m_callbacks = new Dictionary<EventType, List<Delegate>>();
        private readonly List<EventType> m_notify = new List<EventType>();
        private readonly Queue<Action> m_pending = new Queue<Action>();
        private bool m_delivering;
        private readonly ModuleUpgrade m_upgrade = new ModuleUpgrade();

        private bool m_open;
        private bool m_radioOn = true;
        /// <summary>
        /// PIN, PUK, PIN lock, IMSI, operator name and roaming come from environment variables read
        /// once, when the single module is built, not from a SIM or a network.
        /// </summary>
        private string m_pin = Env("ERICSSON_MBM_PIN", "1234");
        private readonly string m_puk = Env("ERICSSON_MBM_PUK", "12345678");
        private bool m_pinEnabled = Env("ERICSSON_MBM_PIN_ENABLED", "0") == "1";
        private LockType m_lockType;
        private int m_pinTries = PIN_TRIES;
        private int m_pukTries = PUK_TRIES;
        private readonly string m_imsi = Env("ERICSSON_MBM_IMSI", "001010123456789");
        private readonly string m_operator = Env("ERICSSON_MBM_OPERATOR", "Simulated Network");
        private readonly bool m_roaming = Env("ERICSSON_MBM_ROAMING", "0") == "1";

        private ConnectionState m_connState = ConnectionState.Disconnected;
        private DateTime m_connectedAt;
        private DataCount m_lastCount;
        private readonly List<Profile> m_profiles = new List<Profile>();
        private int m_nextProfileId = 1;
        private int m_currentProfile = -1;

        public SimulatedModule()
        {
            m_lockType = m_pinEnabled ? LockType.Pin : LockType.Ready;
        }

        private static string Env(string name, string defaultValue)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        public ModuleUpgrade ModuleUpgrade
        {
            get { return m_upgrade; }
        }

        #region Open, callbacks, notification

        public int Open()
        {
            lock (m_lock)
            {
                if (m_open)
                    return API_ALREADY_OPEN;
                m_open = true;
                // A SIM whose PIN is on waits for it again each time the module is opened.
                if (m_pinEnabled && m_lockType == LockType.Ready)
                    m_lockType = LockType.Pin;
                return NO_ERRORS;
            }
        }

        public void Close()
        {
            lock (m_lock)
            {
                m_open = false;
                m_notify.Clear();
                m_callbacks.Clear();
            }
        }

        public void RegisterCallback(EventType type, Delegate callback)
        {
            lock (m_lock)
            {
                List<Delegate> list;
                if (!m_callbacks.TryGetValue(type, out list))
                    m_callbacks[type] = list = new List<Delegate>();
                list.Add(callback);
            }
        }

        public void DeregisterCallback(EventType type, Delegate callback)
        {
            lock (m_lock)
            {
                List<Delegate> list;
                if (m_callbacks.TryGetValue(type, out list))
                    list.Remove(callback);
            }
        }

        /// <summary>Starts the notification and sends the current state of that kind at once.</summary>
        public void StartNotify(EventType type)
        {
            lock (m_lock)
            {
                if (!m_open || m_notify.Contains(type))
                    return;
                m_notify.Add(type);
                EventArgs current = CurrentState(type);
                if (current != null)
                    Raise(type, current);
            }
        }

        public void StopNotify(EventType type)
        {
            lock (m_lock)
            {
                m_notify.Remove(type);
            }
        }

        private EventArgs CurrentState(EventType type)
        {
            switch (type)
            {
                // The device is always reported as communicating and inserted; the stub has no
                // removal or loss of the module, so these two events are sent only by StartNotify.
                case EventType.DeviceCommunicating: return new DeviceCommunicatingEventArgs { IsCommunicating = true };
                case EventType.DeviceInserted: return new DeviceInsertedEventArgs { IsInserted = true };
                case EventType.Radio: return RadioArgs();
                case EventType.SignalStrength: return new SignalStrengthEventArgs { Bars = Bars() };
                case EventType.SIMLockStatus: return new SIMLockStatusEventArgs { Lock = m_lockType };
                case EventType.SIMUnlockRetry: return RetryArgs(NO_ERRORS);
                case EventType.NetworkStatus: return NetworkArgs();
                case EventType.ConnectionStatus: return new ConnectionStatusEventArgs { State = m_connState };
            }
            // ConnectionStatistics, PLMNIdentified and PLMNSelectionMode are never raised by the
            // stub, so their callbacks are never called; FacilityLock and SIMUnlock send nothing
            // on StartNotify but are raised later by SetSIMLock and SIMVerify.
            return null;
        }

        /// <summary>Queues a call of the callbacks registered and started for this event.</summary>
        private void Raise(EventType type, EventArgs args)
        {
            List<Delegate> list;
            if (!m_open || !m_notify.Contains(type) || !m_callbacks.TryGetValue(type, out list) || list.Count == 0)
                return;
            Delegate[] targets = list.ToArray();
            Post(delegate
            {
                foreach (Delegate target in targets)
                    target.DynamicInvoke(this, args);
            });
        }

        /// <summary>Runs the actions one after another, in the order posted, on a thread-pool thread.</summary>
        private void Post(Action action)
        {
            lock (m_lock)
            {
                m_pending.Enqueue(action);
                if (m_delivering)
                    return;
                m_delivering = true;
            }
            ThreadPool.QueueUserWorkItem(Deliver);
        }

        private void Deliver(object unused)
        {
            while (true)
            {
                Action next;
                lock (m_lock)
                {
                    if (m_pending.Count == 0)
                    {
                        m_delivering = false;
                        return;
                    }
                    next = m_pending.Dequeue();
                }
                try
                {
                    next();
                }
                catch (System.Reflection.TargetInvocationException exc)
                {
                    Console.Error.WriteLine("Ericsson.MBM stand-in: callback failed: " + exc.InnerException);
                }
            }
        }

        private bool NotOpen(ref int error)
        {
            if (m_open)
                return false;
            error = API_NOT_OPEN;
            return true;
        }

        #endregion

        #region Card information

        public string GetErrorMessage(int errorCode, ref int error)
        {
            // Only the codes in s_messages have a text; any other number gives "Error " and the
            // number, and error is never written.
            string text;
            return s_messages.TryGetValue(errorCode, out text) ? text : "Error " + errorCode;
        }

        public string GetFirmwareVersion(ref int error)
        {
            lock (m_lock)
                return NotOpen(ref error) ? null : FIRMWARE;
        }

        public string GetIMEI(ref int error)
        {
            lock (m_lock)
                return NotOpen(ref error) ? null : IMEI;
        }

        public string GetICCID(ref int error)
        {
            lock (m_lock)
                return NotOpen(ref error) ? null : ICCID;
        }

        /// <summary>Read from the SIM, so it needs the SIM unlocked.</summary>
        public string GetIMSI(ref int error)
        {
            lock (m_lock)
                return (NotOpen(ref error) || SimNotReady(ref error)) ? null : m_imsi;
        }

        public string GetOperatorDisplayString(ref int error)
        {
            lock (m_lock)
                return (NotOpen(ref error) || SimNotReady(ref error)) ? null : m_operator;
        }

        #endregion

        #region Radio and network

        public bool GetRadioState(ref int error)
        {
            lock (m_lock)
                return !NotOpen(ref error) && m_radioOn;
        }

        /// <summary>
        /// mode is ignored here: switching off with any mode does the same as SetRadioState(false).
        /// </summary>
        public int SetRadioState(bool on, RadioMode mode)
        {
            return SetRadioState(on);
        }

        public int SetRadioState(bool on)
        {
            lock (m_lock)
            {
                int error = NO_ERRORS;
                if (NotOpen(ref error))
                    return error;
                if (m_radioOn == on)
                    return NO_ERRORS;
                if (!on)
                    DropConnection();
                m_radioOn = on;
                Raise(EventType.Radio, RadioArgs());
                Raise(EventType.SignalStrength, new SignalStrengthEventArgs { Bars = Bars() });
                Raise(EventType.NetworkStatus, NetworkArgs());
                return NO_ERRORS;
            }
        }

        public int GetRssiBar(ref int error)
        {
            lock (m_lock)
                return NotOpen(ref error) ? 0 : Bars();
        }

        public NetworkStatus GetNetworkStatus(ref int error)
        {
            lock (m_lock)
                return NotOpen(ref error) ? new NetworkStatus() : CurrentNetwork();
        }

        private int Bars()
        {
            return m_radioOn ? SIGNAL_BARS : 0;
        }

        /// <summary>The module registers once the radio is on and the SIM is unlocked.</summary>
        private bool HasService()
        {
            return m_radioOn && m_lockType == LockType.Ready;
        }

        private NetworkStatus CurrentNetwork()
        {
            NetworkStatus status = new NetworkStatus();
            status.hasService = HasService();
            status.registration = !status.hasService ? RegistrationType.NotregisteredNotsearching
                : (m_roaming ? RegistrationType.RoamingNetwork : RegistrationType.HomeNetwork);
            // Registration is immediate once HasService holds: the service is always Wcdma, and
            // the network code is the first five characters of the IMSI, so the default IMSI
            // 001010123456789 gives "00101".
            status.service = status.hasService ? ServiceType.Wcdma : ServiceType.Unknown;
            status.OperatorName = status.hasService ? m_operator : "";
            status.networkCode = status.hasService ? m_imsi.Substring(0, Math.Min(5, m_imsi.Length)) : "";
            return status;
        }

        private RadioEventArgs RadioArgs()
        {
            return new RadioEventArgs { IsOn = m_radioOn, RAT = m_radioOn ? ServiceType.Wcdma : ServiceType.Unknown };
        }

        private NetworkStatusEventArgs NetworkArgs()
        {
            NetworkStatus status = CurrentNetwork();
            return new NetworkStatusEventArgs
            {
                HasService = status.hasService,
                OperatorName = status.OperatorName,
                NetworkCode = status.networkCode,
                Registration = status.registration,
                Service = status.service
            };
        }

        #endregion

        #region SIM

        public LockType GetSIMLockState(ref int error)
        {
            lock (m_lock)
                return NotOpen(ref error) ? LockType.Unknown : m_lockType;
        }

        /// <summary>The module has one lock facility, the SIM PIN; type names it either way.</summary>
        public SimlockFacilityState GetSIMLock(SimUnlockType type, ref int error)
        {
            lock (m_lock)
            {
                if (NotOpen(ref error) || SimNotReady(ref error))
                    return SimlockFacilityState.Deactivated;
                return m_pinEnabled ? SimlockFacilityState.Activated : SimlockFacilityState.Deactivated;
            }
        }

        public int SetSIMLock(SimUnlockType type, bool enable, string pin)
        {
            lock (m_lock)
            {
                int error = NO_ERRORS;
                if (NotOpen(ref error) || SimNotReady(ref error))
                    return error;
                if (pin != m_pin)
                    return WrongPin();
                m_pinTries = PIN_TRIES;
                if (m_pinEnabled == enable)
                    return enable ? SIM_LOCK_ALREADY_ENABLED : SIM_LOCK_ALREADY_DISABLED;
                m_pinEnabled = enable;
                // The FacilityLock event carries no data, so a callback learns of the change only
                // by calling GetSIMLock.
                Raise(EventType.FacilityLock, new FacilityLockEventArgs());
                return NO_ERRORS;
            }
        }

        public int SetSIMPassword(string oldPin, string newPin)
        {
            lock (m_lock)
            {
                int error = NO_ERRORS;
                if (NotOpen(ref error) || SimNotReady(ref error))
                    return error;
                if (oldPin != m_pin)
                    return WrongPin();
                m_pin = newPin;
                m_pinTries = PIN_TRIES;
                return NO_ERRORS;
            }
        }

        public int SIMVerify(SimUnlockType type, string pin, string puk)
        {
            lock (m_lock)
            {
                int error = NO_ERRORS;
                if (NotOpen(ref error))
                    return error;
                bool withPuk = !string.IsNullOrEmpty(puk);
                switch (m_lockType)
                {
                    case LockType.Ready: return SIM_ALREADY_UNLOCKED;
                    case LockType.Blocked: return SIM_BLOCKED;
                    case LockType.Pin: if (withPuk) return OPERATION_NOT_ALLOWED; break;
                    case LockType.Puk: if (!withPuk) return SIM_PUK_REQUIRED; break;
                }

                bool success;
                if (m_lockType == LockType.Pin)
                {
                    success = pin == m_pin;
                    m_pinTries = success ? PIN_TRIES : m_pinTries - 1;
                    if (m_pinTries == 0)
                        m_lockType = LockType.Puk;
                }
                else
                {
                    success = puk == m_puk;
                    if (success)
                    {
                        m_pin = pin;
                        m_pinEnabled = true;
                        m_pinTries = PIN_TRIES;
                        m_pukTries = PUK_TRIES;
                    }
                    else if (--m_pukTries == 0)
                    {
                        m_lockType = LockType.Blocked;
                    }
                }
                if (success)
                    m_lockType = LockType.Ready;

                int result = success ? NO_ERRORS : SIM_INCORRECT_PASSWORD;
                Raise(EventType.SIMUnlockRetry, RetryArgs(result));
                Raise(EventType.SIMUnlock, new SIMUnlockEventArgs { Success = success, ErrorCode = result });
                Raise(EventType.SIMLockStatus, new SIMLockStatusEventArgs { Lock = m_lockType });
                if (success)
                    Raise(EventType.NetworkStatus, NetworkArgs());
                return result;
            }
        }

        public UnlockResult GetPinInformation()
        {
            lock (m_lock)
            {
                UnlockResult result = new UnlockResult();
                if (!NotOpen(ref result.error))
                {
                    result.pin = m_pinTries;
                    result.puk = m_pukTries;
                }
                return result;
            }
        }

        /// <summary>A wrong PIN while the SIM is unlocked; the last try leaves it waiting for the PUK.</summary>
        private int WrongPin()
        {
            m_pinTries--;
            Raise(EventType.SIMUnlockRetry, RetryArgs(INCORRECT_PASSWORD));
            if (m_pinTries == 0)
            {
                DropConnection();
                m_lockType = LockType.Puk;
                Raise(EventType.SIMLockStatus, new SIMLockStatusEventArgs { Lock = m_lockType });
                Raise(EventType.NetworkStatus, NetworkArgs());
            }
            return INCORRECT_PASSWORD;
        }

        private bool SimNotReady(ref int error)
        {
            switch (m_lockType)
            {
                case LockType.Ready: return false;
                case LockType.Pin: error = SIM_PIN_REQUIRED; break;
                case LockType.Puk: error = SIM_PUK_REQUIRED; break;
                default: error = SIM_BLOCKED; break;
            }
            return true;
        }

        /// <summary>PIN2 and PUK2 are not used by the module and keep their full counts.</summary>
        private SIMUnlockRetryEventArgs RetryArgs(int errorCode)
        {
            return new SIMUnlockRetryEventArgs
            {
                Pin1Attempts = m_pinTries,
                PUK1Attempts = m_pukTries,
                Pin2Attempts = PIN_TRIES,
                PUK2Attempts = PUK_TRIES,
                ErrorCode = errorCode
            };
        }

        #endregion

        #region Profiles and connection

        public ArrayList GetProfileList(ref int error)
        {
            lock (m_lock)
                return NotOpen(ref error) ? new ArrayList() : new ArrayList(m_profiles);
        }

        /// <summary>Stores the profile under a new id and returns the id.</summary>
        public int AddProfile(Profile profile, ref int error)
        {
            lock (m_lock)
            {
                if (NotOpen(ref error))
                    return -1;
                profile.id = m_nextProfileId++;
                m_profiles.Add(profile);
                return profile.id;
            }
        }

        public int SetCurrentProfile(int id)
        {
            lock (m_lock)
            {
                int error = NO_ERRORS;
                if (NotOpen(ref error))
                    return error;
                if (!m_profiles.Exists(p => p.id == id))
                    return NO_PROFILE_MATCHING_ID;
                m_currentProfile = id;
                return NO_ERRORS;
            }
        }

        /// <summary>Starts connecting with the current profile; the link comes up right after,
        /// reported through ConnectionStatus.</summary>
        public int Connect(ConnectionType type)
        {
            lock (m_lock)
            {
                int error = NO_ERRORS;
                if (NotOpen(ref error) || SimNotReady(ref error))
                    return error;
                if (!m_radioOn)
                    return RADIO_OFF;
                if (!HasService())
                    return NO_NETWORK_SERVICE;
                if (m_connState != ConnectionState.Disconnected)
                    return ALREADY_CONNECTED;
                if (!m_profiles.Exists(p => p.id == m_currentProfile))
                    return NO_ACTIVE_PROFILE;

                m_connState = ConnectionState.Connecting;
                Raise(EventType.ConnectionStatus, new ConnectionStatusEventArgs { ConnectionType = type, State = m_connState });
                Post(delegate
                {
                    lock (m_lock)
                    {
                        if (m_connState != ConnectionState.Connecting)
                            return;
                        m_connState = ConnectionState.Connected;
                        m_connectedAt = DateTime.UtcNow;
                        m_lastCount = new DataCount();
                        Raise(EventType.ConnectionStatus, new ConnectionStatusEventArgs { ConnectionType = type, State = m_connState });
                    }
                });
                return NO_ERRORS;
            }
        }

        public int Disconnect()
        {
            lock (m_lock)
            {
                int error = NO_ERRORS;
                if (NotOpen(ref error))
                    return error;
                if (m_connState == ConnectionState.Disconnected)
                    return NOT_CONNECTED;
                DropConnection();
                return NO_ERRORS;
            }
        }

        /// <summary>Bytes of the current connection, or of the last one once it is down.</summary>
        public DataCount GetDataCounters(ref int error)
        {
            lock (m_lock)
                return NotOpen(ref error) ? new DataCount() : CurrentCount();
        }

        /// <summary>While connected the simulated link moves 2000 bytes/s down and 500 bytes/s up.</summary>
        private DataCount CurrentCount()
        {
            if (m_connState != ConnectionState.Connected)
                return m_lastCount;
            ulong ms = (ulong)(DateTime.UtcNow - m_connectedAt).TotalMilliseconds;
            DataCount count = new DataCount();
            count.RxBytes = ms * 2;
            count.TxBytes = ms / 2;
            return count;
        }

        private void DropConnection()
        {
            if (m_connState == ConnectionState.Disconnected)
                return;
            m_lastCount = CurrentCount();
            m_connState = ConnectionState.Disconnected;
            Raise(EventType.ConnectionStatus, new ConnectionStatusEventArgs { ConnectionType = ConnectionType.PPP, State = m_connState });
        }

        #endregion
    }
}

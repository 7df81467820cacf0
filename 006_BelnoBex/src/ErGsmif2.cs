/*
 * Wraps a mobile broadband card behind the IWWANDotNet interface, turning the card library's
 * results and callbacks into the integer WCRETURN_CODE values the host expects. Initialize obtains
 * the IDevice, opens it and registers every callback once. The callbacks then cache connection
 * state, network status, SIM lock type and PIN/PUK retry data under a shared lock. Most public
 * calls first pass _Initialized, then answer from those caches or query the card directly,
 * translate through ErGsmToWancom2, and catch exceptions into WC_NOT_SUPPORTED. SIM commands reset
 * a static callback monitor before issuing the command, and some then poll that monitor until the
 * retry callback lands or a timeout expires.
 */
using Ericsson.MBM;
using System;
using System.Collections;
using System.Diagnostics;
using System.Threading;
using Enums;
using DetectWanInterface;
using Microsoft.Win32;
using System.Runtime.InteropServices;
using DetectWanIntUtils;

namespace BelnoBex
{
    /// <summary>
    /// Holds one device handle plus the state its callbacks feed. Instances are not fully
    /// independent: the callback lock object and autoEvent are static, and each constructor
    /// replaces them. The expected order of calls is Initialize, optionally IsReady, then queries
    /// and SIM or connection commands, then Release. After Release the handle is null, so every
    /// call guarded by _Initialized returns WC_NOT_SUPPORTED until Initialize runs again.
    /// </summary>
    public class ErGsmif2 : IWWANDotNet
	{
        #region Registry key constants

        // Driver version for Ericson F5521GW - Vendor ID 0BDB, Product ID 1911
        private const string REGKEY_F5521GW = "SYSTEM\\CurrentControlSet\\Enum\\USB\\VID_0BDB&Pid_1911";

        // Driver version for Ericson F3607GW - Vendor ID 0BDB, Product ID 1905
        private const string REGKEY_F3607GW = "SYSTEM\\CurrentControlSet\\Enum\\USB\\VID_0BDB&Pid_1905";

        // Driver version for Ericson F3607GW Vodafone - Vendor ID 0BDB, Product ID 1907
        private const string REGKEY_F3607GW_VODAFONE = "SYSTEM\\CurrentControlSet\\Enum\\USB\\VID_0BDB&Pid_1907";

        // Driver version for Ericson H5321GW - Vendor ID 0BDB, Product ID 1926
        private const string REGKEY_H5321GW = "SYSTEM\\CurrentControlSet\\Enum\\USB\\VID_0BDB&Pid_1926";

        // Driver version for Ericson N5321GW - Vendor ID 0BDB, Product ID 193E
        private const string REGKEY_N5321GW = "SYSTEM\\CurrentControlSet\\Enum\\USB\\VID_0BDB&Pid_193E";

        // Common part of control class registry key path
        private const string REGKEY_CONTROL_CLASS = "SYSTEM\\CurrentControlSet\\Control\\Class";

        #endregion

        #region Local variables


        /// <summary>
        /// Despite its name, this is used only as the value m_SimBlockedRetryCount is set to when a
        /// PIN command reports SIM_BLOCKED. It is therefore a count of 10, not a wait time.
        /// </summary>
        const int INITIALIZE_WAIT_TIME = 10;

        /// <summary>
        /// Caps the IsReady polling passes. counter starts at 1, and the loop ends once counter
        /// exceeds 35. That gives at most 35 passes, with a 2-second sleep after each unfinished
        /// one, roughly 70 seconds in all.
        /// </summary>
        private const int CONNECT_RETRY_COUNT = 35;

        // Defines
        private const string ERICSSON_PROFILE = "MBC_ERICSSON";

        /// <summary>
        /// Pass limit for the two SIM wait loops, each pass sleeping 1000 ms. count starts at 1 and
        /// the loop gives up once it passes 120, so the wait lasts about two minutes before
        /// returning WC_SIM_INVALID.
        /// </summary>
        private const int SIM_TIME_OUT_IN_SECONDS = 120;
        private const int PIN_ID = 0;
        private const int PUK_ID = 1;

        // For the callback object
        private static object m_callbackLockObject = null;
        /// <summary>
        /// Records whether SIM lock information has been learned, either from OnSIMLockStatusEvent
        /// or by polling in _GetCurrentInitStatus. IsReady reads it to decide whether it may stop
        /// waiting when the card has no service.
        /// </summary>
        private struct ENABLE_SIM_DATA
        {
            /// <summary>
            /// Set once a lock status is known. EnableSimPin clears it before SetSIMLock, which
            /// makes IsReady wait again for a fresh lock callback or a successful poll.
            /// </summary>
            public bool bGotSetSIMLockEvent;
            /// <summary>
            /// True when a Pin or Puk lock was reported, or when polling GetSIMLockState returned
            /// NO_ERRORS. False when polling returned one of the other accepted codes.
            /// </summary>
            public bool bSimEnabled;
        }

        // Event handlers
        private DeviceCommunicatingEventhandler eDeviceCommunicatingEventhandler;
        /// <summary>
        /// Each delegate is built once in the constructor and kept in a field. That way
        /// CleanupEvents hands DeregisterCallback and the -= operators the very instances
        /// SetupEvents registered.
        /// </summary>
        private DeviceInsertedEventhandler eDeviceInsertedEventhandler;
        private RadioEventhandler eRadioEventhandler;
        private SignalStrengthEventhandler eSignalStrengthEventhandler;
        private SIMLockStatusEventhandler eSIMLockStatusEventhandler;
        private SIMUnlockEventhandler eSIMUnlockEventhandler;
        private SIMUnlockRetryEventhandler eSIMUnlockRetryEventhandler;
        private NetworkStatusEventhandler eNetworkStatusEventhandler;
        private ConnectionStatusEventhandler eConnectionStatusEventhandler;
        private ConnectionStatisticsEventhandler eConnectionStatisticsEventhandler;
        private FacilityLockEventhandler eFacilityLockEventhandler;
        private PLMNSIdentifiedEventhandler ePLMNSIdentifiedEventhandler;
        private PLMNSelectionModeEventhandler ePLMNSelectionModeEventhandler;
        private EventHandler<UpgradeNotificationEventArgs> eUpgradeNotificationEventHandler;
        private EventHandler<UpgradeResultEventArgs> eUpgradeResultEventHandler;
        private EventHandler<UpgradeNDFUEventArgs> eUpgradeNDFUEventHandler;
        private EventHandler<UpgradeStatusChangeEventArgs> eUpgradeStatusChangeEventHandler;
        /// <summary>
        /// Static, so every instance shares it. OnConnectionStatusEvent sets it on a clean
        /// CONNECTED state and on error 1515 with NOT_CONNECTED; being an AutoResetEvent, each Set
        /// releases a single waiter.
        /// </summary>
        static AutoResetEvent autoEvent;

        // Card objects
        private IDevice m_BelnoBexCard;
        /// <summary>
        /// Becomes true on the first network status callback. From then on GetActivationState uses
        /// the cached m_networkStatus instead of querying the card. No code in this class sets it
        /// back to false.
        /// </summary>
        private bool m_bGotNetworkStatusEvent;

        /// <summary>
        /// Filled by OnSIMLockStatusEvent and by _GetCurrentInitStatus, and cleared in part by
        /// EnableSimPin.
        /// </summary>
        private ENABLE_SIM_DATA m_structEnableSimData;
        /// <summary>
        /// Library-side connection state. OnConnectionStatusEvent and SetConnectState write it;
        /// Disconnect and GetConnectState read it. It starts as NOT_CONNECTED.
        /// </summary>
        private ConnectionState m_ConnectState;
        /// <summary>
        /// Scratch buffer in which the logging helpers assemble one callback's log line. The device
        /// callbacks fill it under the shared lock; the upgrade handlers write it without that
        /// lock.
        /// </summary>
        private string m_DisplayString;
        /// <summary>
        /// Last known network status. OnNetworkStatusEvent refreshes it, and so does every
        /// _GetNetworkStatus call, so whichever writes last wins.
        /// </summary>
        private NetworkStatus m_networkStatus;
        private CARRIER_ID m_GsmCarrierID;
        /// <summary>
        /// Cached numeric MCC+MNC. A value of 0 means not yet known, and makes the next _SetMccMnc
        /// call read the IMSI again.
        /// </summary>
        private int m_nMccMnc;
        private ErGsmToWancom2 m_gsmToWancom;
        private WC_CONNECTION_SETTING wcs;
        /// <summary>
        /// Activation seen around connect time. OnConnectionStatusEvent sets it, and Connect sets
        /// it to WC_OTHER_ERROR when the card refuses the request.
        /// </summary>
        private WC_ActivationState m_activationStateAtConnect;
        private int m_checkActivationStatusCount;
        /// <summary>
        /// Last known SIM lock type, meaningful only while m_bSIMLockTypeSet is true. _GetICCID
        /// retries empty reads only when this is Ready.
        /// </summary>
        private LockType m_SIMLockType;
        /// <summary>
        /// Host subscribers, added through SubscribeToBelnoBexEvent and raised by FireEvent.
        /// </summary>
        public event WWANEventDelegate WWANEventHandler;
        /// <summary>
        /// Set once any lock type other than Unknown is known, whether from a callback or from
        /// polling. IsReady requires it before reporting ready.
        /// </summary>
        private bool m_bSIMLockTypeSet;
        private bool m_bUnlockSuccess;

        /// <summary>
        /// Starts true so that calls work before any DeviceCommunicating callback arrives.
        /// OnCommunicating updates it and OnUpgradeNDFUEvent clears it. While it is false,
        /// _Initialized runs the blocking IsReady and _GetDeviceState reports
        /// WC_WANCON_NOT_IN_CONTROL.
        /// </summary>
        private bool m_bIsCommunicatingWithCard = true;

        /// <summary>
        /// Ensures callbacks are registered once per open. Initialize clears it after SetupEvents,
        /// and Release sets it back so the next Initialize registers again.
        /// </summary>
        private bool m_bRegisterForEvents = true;

        /// <summary>
        /// PIN attempts reported to callers. Each wrong password lowers it by one, down to 0.
        /// GetPinInformation refreshes it, and it is reset to 3 after a successful EnableSimPin or
        /// ChangeSimPin, and on entering the Puk branch of GetSIMStatus.
        /// </summary>
        private int m_SimLockedRetryCount = 3;
        /// <summary>
        /// Fallback PUK attempt count that GetSIMStatus reports when GetPinInformation fails in the
        /// Puk state. It is set to 10 on SIM_BLOCKED and lowered by _SimUnblockFailed.
        /// </summary>
        private int m_SimBlockedRetryCount = 10;

        /// <summary>
        /// Latest retry callback arguments. For a PIN- or PUK-locked SIM, IsReady treats a non-null
        /// value as proof that the retry callback has arrived. Once set, it stays set for the life
        /// of the instance, so later IsReady calls do not wait for a new retry callback.
        /// </summary>
        private SIMUnlockRetryEventArgs m_RetryEventsArgs;


        #endregion

        #region Constructor

        /// <summary>
        /// Logging starts first so every later step can log. The delegates are created here, but
        /// nothing is registered with a card yet; that waits for Initialize, which obtains the
        /// device. Replacing the static lock object and autoEvent here also affects any other live
        /// instance.
        /// </summary>
        public ErGsmif2()
        {
            EricssonLogger.StartLogging();
            EricssonLogger.WriteLogMessage(_GetMethodName(), "Creating Event handlers.... \n");

            eDeviceCommunicatingEventhandler = new DeviceCommunicatingEventhandler(OnCommunicating);
            eDeviceInsertedEventhandler = new DeviceInsertedEventhandler(OnDeviceInserted);
            eRadioEventhandler = new RadioEventhandler(OnCardRadioEvent);
            eSignalStrengthEventhandler = new SignalStrengthEventhandler(OnSignalStrengthEvent);
            eSIMLockStatusEventhandler = new SIMLockStatusEventhandler(OnSIMLockStatusEvent);
            eSIMUnlockEventhandler = new SIMUnlockEventhandler(OnSIMUnlockEvent);
            eSIMUnlockRetryEventhandler = new SIMUnlockRetryEventhandler(OnSIMUnlockRetryEvent);
            eNetworkStatusEventhandler = new NetworkStatusEventhandler(OnNetworkStatusEvent);
            eConnectionStatusEventhandler = new ConnectionStatusEventhandler(OnConnectionStatusEvent);
            eConnectionStatisticsEventhandler = new ConnectionStatisticsEventhandler(OnConnectionStatisticsEvent);
            eFacilityLockEventhandler = new FacilityLockEventhandler(OnFacilityLockEvent);
            ePLMNSIdentifiedEventhandler = new PLMNSIdentifiedEventhandler(OnPLMNsIdentifiedEvent);
            ePLMNSelectionModeEventhandler = new PLMNSelectionModeEventhandler(OnPLMNSelectionModeEvent);
            eUpgradeNotificationEventHandler = new EventHandler<UpgradeNotificationEventArgs>(OnUpgradeNotificationEvent);
            eUpgradeResultEventHandler = new EventHandler<UpgradeResultEventArgs>(OnUpgradeResultEvent);
            eUpgradeNDFUEventHandler = new EventHandler<UpgradeNDFUEventArgs>(OnUpgradeNDFUEvent);
            eUpgradeStatusChangeEventHandler = new EventHandler<UpgradeStatusChangeEventArgs>(OnUpgradeStatusChangeEvent);
            // Created unsignalled. Only OnConnectionStatusEvent ever sets it.
            autoEvent = new AutoResetEvent(false);

            // Carrier stays unknown, and MCC+MNC stays 0, until GetCarrierID or GetSIMInfo resolve
            // the IMSI.
            m_GsmCarrierID = CARRIER_ID.UNKNOWN;
            m_nMccMnc = 0;

            m_ConnectState = ConnectionState.NOT_CONNECTED;
            m_gsmToWancom = new ErGsmToWancom2();

            // Every device callback except the upgrade handlers locks this object. That serialises
            // their updates to the shared fields and to m_DisplayString.
            m_callbackLockObject = new Object();

            // Nothing is known about the SIM lock until a callback or the polling in
            // _GetCurrentInitStatus fills these in.
            m_structEnableSimData.bSimEnabled = false;
            m_structEnableSimData.bGotSetSIMLockEvent = false;
        }


        #endregion


        #region Utility methods

        /// <summary>
        /// Starts a new log line in m_DisplayString, discarding the previous callback's text.
        /// AppendLogText then adds parts, and WriteLogText flushes the result.
        /// </summary>
        private void StartLogText(string text)
        {
            try
            {
                m_DisplayString = text;
            }
            catch (System.Exception)
            { }
        }

        /// <summary>
        /// Adds one part after a " -- " separator. For example, "OnSignalStrengthEvent" followed by
        /// "  Bars: 3" becomes "OnSignalStrengthEvent --   Bars: 3".
        /// </summary>
        private void AppendLogText(string text)
        {
            try
            {
                m_DisplayString += " -- ";
                m_DisplayString += text;
            }
            catch (System.Exception)
            { }

        }

        /// <summary>
        /// Writes whatever is buffered under the given method name. It does not clear the buffer;
        /// the next StartLogText does that.
        /// </summary>
        private void WriteLogText(string strMethod)
        {
            EricssonLogger.WriteLogMessage(strMethod, m_DisplayString);
        }

        /// <summary>
        /// Needs m_BelnoBexCard to be set, which is why Initialize calls it only after Open is
        /// accepted. Every callback is registered first, and notifications are then started type by
        /// type. Upgrade events come through ordinary events on ModuleUpgrade and are attached with
        /// +=.
        /// </summary>
        private void SetupEvents()
        {
            EricssonLogger.WriteLogEntry(_GetMethodName());
            // Registering a callback only names the handler. Nothing is delivered for a type until
            // StartNotify is called for it further down.
            m_BelnoBexCard.RegisterCallback(EventType.DeviceCommunicating, eDeviceCommunicatingEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.DeviceInserted, eDeviceInsertedEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.Radio, eRadioEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.SignalStrength, eSignalStrengthEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.SIMLockStatus, eSIMLockStatusEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.SIMUnlock, eSIMUnlockEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.SIMUnlockRetry, eSIMUnlockRetryEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.NetworkStatus, eNetworkStatusEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.ConnectionStatus, eConnectionStatusEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.ConnectionStatistics, eConnectionStatisticsEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.FacilityLock, eFacilityLockEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.PLMNIdentified, ePLMNSIdentifiedEventhandler);
            m_BelnoBexCard.RegisterCallback(EventType.PLMNSelectionMode, ePLMNSelectionModeEventhandler);

            // StartNotify switches delivery on for each event type whose handler was registered
            // above.
            m_BelnoBexCard.StartNotify(EventType.DeviceCommunicating);
            m_BelnoBexCard.StartNotify(EventType.DeviceInserted);
            m_BelnoBexCard.StartNotify(EventType.Radio);
            m_BelnoBexCard.StartNotify(EventType.SignalStrength);
            m_BelnoBexCard.StartNotify(EventType.SIMLockStatus);
            m_BelnoBexCard.StartNotify(EventType.SIMUnlock);
            m_BelnoBexCard.StartNotify(EventType.SIMUnlockRetry);
            m_BelnoBexCard.StartNotify(EventType.NetworkStatus);
            m_BelnoBexCard.StartNotify(EventType.ConnectionStatus);
            m_BelnoBexCard.StartNotify(EventType.FacilityLock);
            m_BelnoBexCard.StartNotify(EventType.PLMNIdentified);
            m_BelnoBexCard.StartNotify(EventType.PLMNSelectionMode);

            // Upgrade notifications do not go through RegisterCallback. They are plain event
            // subscriptions on the ModuleUpgrade object.
            m_BelnoBexCard.ModuleUpgrade.UpgradeStatusChange += eUpgradeStatusChangeEventHandler;
            m_BelnoBexCard.ModuleUpgrade.UpgradeNDFU += eUpgradeNDFUEventHandler;
            m_BelnoBexCard.ModuleUpgrade.UpgradeResult += eUpgradeResultEventHandler;
            m_BelnoBexCard.ModuleUpgrade.UpgradeNotification += eUpgradeNotificationEventHandler;
            EricssonLogger.WriteLogExit(_GetMethodName());


        }

        /// <summary>
        /// Undoes SetupEvents in the opposite order. Notifications are stopped first, so no
        /// callback is delivered while its handler is being removed; then the callbacks are
        /// deregistered and the upgrade handlers detached. Needs a non-null device, which Release
        /// ensures by calling _Initialized first.
        /// </summary>
        private void CleanupEvents()
        {
            m_BelnoBexCard.StopNotify(EventType.DeviceCommunicating);
            m_BelnoBexCard.StopNotify(EventType.DeviceInserted);
            m_BelnoBexCard.StopNotify(EventType.Radio);
            m_BelnoBexCard.StopNotify(EventType.SignalStrength);
            m_BelnoBexCard.StopNotify(EventType.SIMLockStatus);
            m_BelnoBexCard.StopNotify(EventType.SIMUnlock);
            m_BelnoBexCard.StopNotify(EventType.SIMUnlockRetry);
            m_BelnoBexCard.StopNotify(EventType.NetworkStatus);
            m_BelnoBexCard.StopNotify(EventType.ConnectionStatus);
            m_BelnoBexCard.StopNotify(EventType.ConnectionStatistics);
            m_BelnoBexCard.StopNotify(EventType.FacilityLock);
            m_BelnoBexCard.StopNotify(EventType.PLMNIdentified);
            m_BelnoBexCard.StopNotify(EventType.PLMNSelectionMode);

            // Deregistration passes the same delegate instances that SetupEvents registered.
            m_BelnoBexCard.DeregisterCallback(EventType.DeviceCommunicating, eDeviceCommunicatingEventhandler);
            m_BelnoBexCard.DeregisterCallback(EventType.DeviceInserted, eDeviceInsertedEventhandler);
            m_BelnoBexCard.DeregisterCallback(EventType.Radio, eRadioEventhandler);
            m_BelnoBexCard.DeregisterCallback(EventType.SignalStrength, eSignalStrengthEventhandler);
            m_BelnoBexCard.DeregisterCallback(EventType.SIMLockStatus, eSIMLockStatusEventhandler);
            m_BelnoBexCard.DeregisterCallback(EventType.SIMUnlock, eSIMUnlockEventhandler);
            m_BelnoBexCard.DeregisterCallback(EventType.SIMUnlockRetry, eSIMUnlockRetryEventhandler);
            m_BelnoBexCard.DeregisterCallback(EventType.NetworkStatus, eNetworkStatusEventhandler);
            m_BelnoBexCard.DeregisterCallback(EventType.ConnectionStatus, eConnectionStatusEventhandler);
            m_BelnoBexCard.DeregisterCallback(EventType.FacilityLock, eFacilityLockEventhandler);
            m_BelnoBexCard.DeregisterCallback(EventType.PLMNIdentified, ePLMNSIdentifiedEventhandler);
            m_BelnoBexCard.DeregisterCallback(EventType.PLMNSelectionMode, ePLMNSelectionModeEventhandler);

            m_BelnoBexCard.ModuleUpgrade.UpgradeStatusChange -= eUpgradeStatusChangeEventHandler;
            m_BelnoBexCard.ModuleUpgrade.UpgradeNDFU -= eUpgradeNDFUEventHandler;
            m_BelnoBexCard.ModuleUpgrade.UpgradeResult -= eUpgradeResultEventHandler;
            m_BelnoBexCard.ModuleUpgrade.UpgradeNotification -= eUpgradeNotificationEventHandler;

        }


        #endregion


        #region Callback functions


        /// <summary>
        /// Only logs. An insertion or removal does not change any cached state in this class.
        /// </summary>
        private void OnDeviceInserted(object sender, DeviceInsertedEventArgs e)
        {
            lock (m_callbackLockObject)
            {
                StartLogText("OnDeviceInserted");
                AppendLogText("  IsInserted: " + e.IsInserted.ToString());
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());
            }
        }

        // These are the callbacks that we are going to be interested in.
        // When we are not communicating, we can't really do anything with the card.
        public void OnCommunicating(object sender, DeviceCommunicatingEventArgs e)
        {
            // Caches the flag that _Initialized, IsReady and _GetDeviceState consult. A false
            // value makes the next guarded public call block inside IsReady until the card
            // communicates again or the pass limit is reached.
            lock (m_callbackLockObject)
            {
                m_bIsCommunicatingWithCard = e.IsCommunicating;

                StartLogText("OnCommunicating");
                AppendLogText("  IsCommunicating: " + e.IsCommunicating.ToString());
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());
            }
        }

        /// <summary>
        /// Only logs. Callers always get the radio state fresh through _GetRadioState, never from
        /// this event.
        /// </summary>
        private void OnCardRadioEvent(object sender, RadioEventArgs e)
        {
            lock (m_callbackLockObject)
            {
                StartLogText("OnCardRadioEvent");
                AppendLogText("  IsOn: " + e.IsOn.ToString());
                AppendLogText("  IsTurningOff: " + e.IsTurningOff.ToString());
                AppendLogText("  IsTurningOn: " + e.IsTurningOn.ToString());
                AppendLogText("  RAT: " + e.RAT.ToString());
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());
            }
        }

        /// <summary>
        /// Only logs. Signal values for callers come from GetRssiBar in _GetSignalInfo.
        /// </summary>
        private void OnSignalStrengthEvent(object sender, SignalStrengthEventArgs e)
        {
            lock (m_callbackLockObject)
            {
                StartLogText("OnSignalStrengthEvent");
                AppendLogText("  Bars: " + e.Bars.ToString());
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());
            }
        }

        // This is an interesting callback.
        // The app seems to get this callback twice when at startup. 
        // The first time the card is still communicating, and the second time seems to indicate the transition into communicating.
        // After that, we get this callback whenever the SIM is locked.
        // Also, whenever we try to enable or disable the SIM, we get this callback first (to indicate that we are not communicating) followed by either SIMUnlockRetry or SIMUnlock.
        private void OnSIMLockStatusEvent(object sender, SIMLockStatusEventArgs e)
        {
            lock (m_callbackLockObject)
            {
                // Runs under the same lock as every other device callback, so IsReady-related
                // flags are never half-updated by two callbacks at once.
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Error code: " + e.ErrorCode.ToString());

                // An Unknown lock leaves the cached type and both flags untouched, so IsReady
                // keeps waiting instead of acting on it.
                if (LockType.Unknown != e.Lock)
                {
                    m_SIMLockType = e.Lock;

                    // Pin or Puk means the lock is in force. Marking the lock event as seen lets
                    // IsReady move on and wait for the retry callback.
                    if (LockType.Pin == m_SIMLockType || LockType.Puk == m_SIMLockType)
                    {
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Setting sim to enabled.");
                        m_structEnableSimData.bSimEnabled = true;
                        m_structEnableSimData.bGotSetSIMLockEvent = true;
                    }

                    // Any known type, including Ready, satisfies the m_bSIMLockTypeSet condition
                    // that IsReady checks.
                    m_bSIMLockTypeSet = true;
                }

                StartLogText("OnSIMLockStatusEvent");
                AppendLogText("  Lock: " + e.Lock.ToString());
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());
            }
        }

        private void OnSIMUnlockEvent(object sender, SIMUnlockEventArgs e)
        {
            lock (m_callbackLockObject)
            {
                m_bUnlockSuccess = e.Success;
                
                StartLogText("OnSIMUnlockEvent");
                AppendLogText("  Success: " + e.Success.ToString());
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());
            }
        }

        private void OnSIMUnlockRetryEvent(object sender, SIMUnlockRetryEventArgs e)
        {
            lock (m_callbackLockObject)
            {
                // Kept for IsReady, where a non-null value means the retry callback has arrived
                // for a PIN- or PUK-locked SIM.
                m_RetryEventsArgs = e;

                // A non-zero error code is recorded in the static monitor before the monitor is
                // told the event arrived. _WaitForValidSIMPINPUKData therefore sees the error and
                // translates it through ErGsmToWancom_WancomError, rather than treating the data
                // as valid.
                if (0 != e.ErrorCode)
                {
                    ErcSIMStateCallbackMonitor.SetError(true);
                    ErcSIMStateCallbackMonitor.SetErrorCode(e.ErrorCode);
                }
                ErcSIMStateCallbackMonitor.OnSIMUnlockRetryEventReceived();

                StartLogText("OnSIMUnlockRetryEvent");
                AppendLogText("  Pin1Attempts: " + e.Pin1Attempts.ToString());
                AppendLogText("  Pin2Attempts: " + e.Pin2Attempts.ToString());
                AppendLogText("  PUK1Attempts: " + e.PUK1Attempts.ToString());
                AppendLogText("  PUK2Attempts: " + e.PUK2Attempts.ToString());
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());
            }
        }

        private void OnNetworkStatusEvent(object sender, NetworkStatusEventArgs e)
        {
            lock (m_callbackLockObject)
            {
                // After this first event, GetActivationState stops querying the card and uses the
                // cache filled just below.
                m_bGotNetworkStatusEvent = true;

                // These five fields are everything GetServiceCoverage and GetActivationState read
                // from the cache.
                m_networkStatus.hasService = e.HasService;
                m_networkStatus.OperatorName = e.OperatorName;
                m_networkStatus.registration = e.Registration;
                m_networkStatus.service = e.Service;
                m_networkStatus.networkCode = e.NetworkCode;

                StartLogText("OnNetworkStatusEvent");
                AppendLogText("  HasService: " + e.HasService.ToString());
                AppendLogText("  OperatorName: " + e.OperatorName);
                AppendLogText("  NetworkCode: " + e.NetworkCode);
                AppendLogText("  Registration: " + e.Registration.ToString());
                AppendLogText("  Service: " + e.Service.ToString());
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());
            }
        }

        private void OnConnectionStatusEvent(object sender, ConnectionStatusEventArgs e)
        {
            lock (m_callbackLockObject)
            {
                // The cached state decides whether Disconnect calls the card, and what
                // GetConnectState returns.
                m_ConnectState = e.State;

                StartLogText("OnConnectionStatusEvent");
                AppendLogText("  ConnectionType: " + e.ConnectionType.ToString());
                AppendLogText("  State: " + e.State.ToString());
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());

                if (e.ErrorCode != 0)
                {
                    _WriteLogEricssonResult(_GetMethodName(), "Error...", e.ErrorCode);
                }

                // There are three outcomes. A clean CONNECTED marks the SIM activated and signals
                // autoEvent. Error 1515 with NOT_CONNECTED marks it not activated and also
                // signals. Any other error is only logged, leaving the activation state and
                // autoEvent alone; a zero error with a state other than CONNECTED also changes
                // nothing further.
                if (e.ErrorCode == 0 && e.State == ConnectionState.CONNECTED)
                {
                    m_activationStateAtConnect = WC_ActivationState.WC_ACTIVATED;
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "ActivationState:**ACTIVATED**");
                    autoEvent.Set();
                }
                else if (e.ErrorCode == 1515 && e.State == ConnectionState.NOT_CONNECTED)
                {
                    m_activationStateAtConnect = WC_ActivationState.WC_NOT_ACTIVATED;
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "ActivationState:**NOT_ACTIVATED**");
                    autoEvent.Set();
                }
                else if (e.ErrorCode != 0)
                {
                    // Error
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "ActivationState:**UNKNOWN_ACTIVATED**");
                }

            }
        }

        private void OnConnectionStatisticsEvent(object sender, ConnectionStatisticsEventArgs e)
        {
            lock (m_callbackLockObject)
            {
                StartLogText("OnConnectionStatisticsEvent");
                AppendLogText("  Milliseconds: " + e.Milliseconds.ToString());
                AppendLogText("  RxBytes: " + e.RxBytes.ToString());
                AppendLogText("  RxRate: " + e.RxRate.ToString());
                AppendLogText("  TxBytes: " + e.TxBytes.ToString());
                AppendLogText("  TxRate: " + e.TxRate.ToString());
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());
            }
        }

        /// <summary>
        /// Registered so the library has a target for this event, but the event is ignored.
        /// </summary>
        private void OnFacilityLockEvent(object sender, FacilityLockEventArgs e)
        {
        }

        private void OnPLMNsIdentifiedEvent(object sender, PLMNsIdentifiedEventArgs e)
        {
            lock (m_callbackLockObject)
            {
                StartLogText("OnPLMNsIdentifiedEvent");
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());
            }
        }

        private void OnPLMNSelectionModeEvent(object sender, PLMNSelectionModeEventArgs e)
        {
            lock (m_callbackLockObject)
            {
                StartLogText("OnPLMNSelectionModeEvent");
                AppendLogText("  SelectionMode: " + e.SelectionMode.ToString());
                AppendLogText("  ErrorCode: " + e.ErrorCode.ToString() + "\r\n");
                WriteLogText(_GetMethodName());
            }
        }

        /// <summary>
        /// The upgrade handlers only log and, unlike the device callbacks, run without taking the
        /// callback lock.
        /// </summary>
        public void OnUpgradeStatusChangeEvent(object sender, UpgradeStatusChangeEventArgs e)
        {
            EricssonLogger.WriteLogMessage(_GetMethodName(), "UpgradeStatusChangeEvent");

            StartLogText("OnUpgradeStatusChangeEvent");
            AppendLogText("  FileProgress: " + e.FileProgress.ToString() + "\r\n");
            WriteLogText(_GetMethodName());
        }

        public void OnUpgradeNotificationEvent(object sender, UpgradeNotificationEventArgs e)
        {
            EricssonLogger.WriteLogMessage(_GetMethodName(), "UpgradeNotificationEvent");

            StartLogText("OnUpgradeNotificationEvent");
            AppendLogText("  Type: " + e.Info.Type.ToString() + "\r\n");
            AppendLogText("  Model: " + e.Info.Model.ToString() + "\r\n");
            AppendLogText("  CurrentConfig: " + e.Info.CurrentConfig.ToString() + "\r\n");
            AppendLogText("  TargetConfig: " + e.Info.TargetConfig.ToString() + "\r\n");
            WriteLogText(_GetMethodName());

        }

        public void OnUpgradeResultEvent(object sender, UpgradeResultEventArgs e)
        {
            EricssonLogger.WriteLogMessage(_GetMethodName(), "UpgradeResultEvent");
            EricssonLogger.WriteLogMessage(_GetMethodName(), e.ToString());
        }

        public void OnUpgradeNDFUEvent(object sender, UpgradeNDFUEventArgs e)
        {
            EricssonLogger.WriteLogMessage(_GetMethodName(), "UpgradeNDFUEvent");

            // From here on the card counts as not communicating. The next guarded call therefore
            // goes through IsReady until OnCommunicating reports true again.
            m_bIsCommunicatingWithCard = false;

            // Both sides of the type comparison below go through ToString, so the enum values are
            // compared by name. Only NDFU_EXECUTED raises PermanentDevErrorDetected to the host
            // subscribers.
            EricssonLogger.WriteLogMessage(_GetMethodName(), e.ToString());

            // Don't know what the NDFU_EXECUTED event does, but we might as well shutdown correctly in response to it.
            if( e.UpgradeNDFU.Type.ToString() == ModuleUpgradeNDFUType.NDFU_EXECUTED.ToString() )
                FireEvent(DetectWanIntUtils.enumWWANEvents.PermanentDevErrorDetected);

        }


        #endregion


        #region Event processing

        /// <summary>
        /// Flattens a network status into one text line and passes it to the string overload, so
        /// the status and the translated result code are logged together.
        /// </summary>
        private void _WriteLogEricssonResult(string strMethodName, NetworkStatus netstat, int iEricssonRet)
        {
            string sz = "NetworkStatus: has service: " + netstat.hasService.ToString()
                     + " -- networkCode: " + netstat.networkCode
                     + " -- Operator name: " + netstat.OperatorName
                     + " -- registration: " + netstat.registration.ToString()
                     + " -- service : " + netstat.service.ToString()
                     + "";

            _WriteLogEricssonResult(strMethodName, sz, iEricssonRet);
        }

        /// <summary>
        /// Looks up the library's message for a result code and appends it, for example "Connect.
        /// (Result: &lt;message&gt;)". If the lookup itself reports an error, a fixed message is
        /// logged instead. Any exception, including one from a null device, is swallowed so that
        /// logging never fails the caller.
        /// </summary>
        private void _WriteLogEricssonResult(string strMethodName, string strMessage, int iEricssonRet)
        {
            int iErr = 0;
            try
            {
                string strErrMsg = m_BelnoBexCard.GetErrorMessage(iEricssonRet, ref iErr);
                if (iErr == 0)
                {
                    EricssonLogger.WriteLogMessage(strMethodName,
                             strMessage
                             + " (Result: "
                             + strErrMsg
                             + ")");
                }
                else
                {
                    EricssonLogger.WriteLogMessage(strMethodName,
                        "*** ERICSSON ERROR *** Error calling: m_BelnoBexCard.GetErrorMessage (iEricssonRet, iErr);");
                }

            }
            catch (System.Exception)
            { }
        }


        #endregion





        /// #########################################################################################################
        /// 
        /// The following are calls that the native wancom GCF testing (sleuth) uses.
        /// 
        /// #########################################################################################################
        /// 
        /// #

        #region Public API

        public void SubscribeToBelnoBexEvent(WWANEventDelegate eventHandler)
        {
            // Delegate combination is multicast: a handler added twice is invoked twice and must
            // be removed twice.
            this.WWANEventHandler += eventHandler;
        }

        public void UnsubscribeFromBelnoBexEvent(WWANEventDelegate eventHandler)
        {
            this.WWANEventHandler -= eventHandler;
        }

        /// <summary>
        /// Behaves exactly like FireEvent. Handlers run synchronously on the calling thread and
        /// receive this object as sender.
        /// </summary>
        private void FireSIMEvent(enumWWANEvents eventType)
        {
            if (WWANEventHandler != null)
            {
                WWANEventArgs eArgs = new WWANEventArgs(eventType);
                WWANEventHandler(this, eArgs);
            }
        }

        /// <summary>
        /// With no subscribers nothing is raised. Otherwise every handler runs synchronously before
        /// this returns, so on the NDFU path they run on the thread that delivered the upgrade
        /// event.
        /// </summary>
        private void FireEvent(enumWWANEvents eventType)
        {
            if (WWANEventHandler != null)
            {
                WWANEventArgs eArgs = new WWANEventArgs(eventType);
                WWANEventHandler(this, eArgs);
            }
        }

        /// <summary>
        /// Always reports GSM and success without touching the card, so it works even before
        /// Initialize.
        /// </summary>
        public int
            IsGSM(
                 out int nIsGSM
                 )
        {
            nIsGSM = (int)e_CARRIER_TYPE.GSM;
            return (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
        }

        /// <summary>
        /// Reuses an existing device handle and calls Open on every call. NO_ERRORS and
        /// COMPANY_NOT_ALLOWED both count as opened and lead to callback registration, at most once
        /// per open thanks to m_bRegisterForEvents. ALREADY_OPEN, ALREADY_COMMUNICATING and every
        /// other code return WC_NOT_SUPPORTED but keep the handle, so later guarded calls still
        /// pass _Initialized.
        /// </summary>
        public int Initialize()
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            try
            {
                EricssonLogger.WriteLogEntry(_GetMethodName());

                if (m_BelnoBexCard == null)
                {
                    m_BelnoBexCard = Device.GetDeviceInterface();
                }


                EricssonLogger.WriteLogMessage(_GetMethodName(), "Going to open the API");
                int iRet = m_BelnoBexCard.Open();
                int iInfoErr = 0;

                // Only iInfoErr is written by these two calls; their returned values are not kept.
                m_BelnoBexCard.GetFirmwareVersion(ref iInfoErr);
                m_BelnoBexCard.GetErrorMessage(iRet, ref iInfoErr);

                _WriteLogEricssonResult(_GetMethodName(), "Open[1]", iRet);
                // A COMPANY_NOT_ALLOWED open still registers callbacks and returns success.
                if (iRet == (int)Errors.NO_ERRORS || Errors.COMPANY_NOT_ALLOWED == (Errors)iRet)
                {
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Opened...");
                    if (m_bRegisterForEvents)
                    {
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Registering for events");
                        this.SetupEvents();
                        m_bRegisterForEvents = false;
                    }
                }

                else if (iRet == (int)Errors.ALREADY_OPEN ||
                         iRet == (int)Errors.ALREADY_COMMUNICATING)
                {
                    _WriteLogEricssonResult(_GetMethodName(), "Open[2]", iRet);
                    nRet = (int)DetectWanInterface.WCRETURN_CODE.WC_NOT_SUPPORTED;
                }
                else
                {
                    _WriteLogEricssonResult(_GetMethodName(), "Open[3]", iRet);
                    nRet = (int)DetectWanInterface.WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                return nRet;
            }

            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }

        /// <summary>
        /// Polls until one of three things holds: the card has service and a known SIM lock; a PIN-
        /// or PUK-locked SIM has delivered its retry data; or a non-locking state is known. While
        /// the card is not communicating, a pass only sleeps. After 35 passes it falls back to
        /// _GetIsReadyState. The host calls this directly, and _Initialized also calls it, so any
        /// guarded method can block here for about 70 seconds.
        /// </summary>
        public int
            IsReady()
        {
            int nRet = 0;
            bool bDone = false;
            WanRadioStatus wanRadio;
            NetworkStatus networkStatus;
            WCRETURN_CODE wcRet;

            try
            {
                EricssonLogger.WriteLogEntry(_GetMethodName());
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Entry...");
                nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
                bDone = false;
                int counter = 1;

                EricssonLogger.WriteLogMessage(_GetMethodName(), "Going to enter the while loop.");
                while (!bDone)
                {
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Top of loop.");
                    // Without communication nothing on the card is queried; the pass just counts
                    // toward the limit.
                    if (m_bIsCommunicatingWithCard)
                    {
                        // Make sure the radio has been initialized
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Communicating with card");

                        // This function will return off, on or off_permanent.
                        wanRadio = _GetRadioState();
                        // If the radio reads Off, it is switched on so the card can register. The
                        // state is then read again so the rest of the pass sees the new value.
                        if (wanRadio == WanRadioStatus.Off)
                        {
                            // first time  must be scan
                            m_BelnoBexCard.SetRadioState(true);
                            wanRadio = _GetRadioState();
                        }

                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Done with Radiostate");

                        // Not sure if we really need this call.
                        _GetCurrentInitStatus(out networkStatus);

                        // Network status is read again here. This replaces the value
                        // _GetCurrentInitStatus left in networkStatus and refreshes
                        // m_networkStatus for GetServiceCoverage and GetActivationState.
                        networkStatus = _GetNetworkStatus();
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "_GetNetworkStatus: " + networkStatus.ToString());
                        // Check if SIM state has changed (locked / unlocked)            
                        // Check if there is service
                        if (networkStatus.hasService && true == m_bSIMLockTypeSet)
                        {
                            EricssonLogger.WriteLogMessage(_GetMethodName(), "Has service!");
                            nRet = (int)WCRETURN_CODE.WC_WANCON_READY;
                            bDone = true;
                        }
                        else
                        {
                            // Without service, readiness needs both a known lock type and a
                            // recorded lock event. Example: callbacks report Pin, so m_SIMLockType
                            // is Pin and both flags are true. The loop still continues until
                            // OnSIMUnlockRetryEvent has stored m_RetryEventsArgs, so the host
                            // receives the locked state together with retry counts.
                            if (true == m_bSIMLockTypeSet && true == m_structEnableSimData.bGotSetSIMLockEvent)
                            {
                                if (LockType.Pin == m_SIMLockType || LockType.Puk == m_SIMLockType)
                                {
                                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Lock type set: " + m_SIMLockType.ToString());

                                    // If you get here, that means that m_SIMLockType is correct.
                                    // Three cases: 
                                    //  1-has service and m_bSIMLockTypeSet
                                    //  2-Locked pin or puk
                                    //  3-SIM is unlocked
                                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Waiting for retry argument callback.");

                                    // Pin state requires that we get all the callbacks: Lock, Retry.
                                    // This prevents the app from saying that the SIM card is unlocked.
                                    if (null != m_RetryEventsArgs)
                                    {
                                        //Retry callback was called
                                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Got retry argument callback.");
                                        nRet = (int)WCRETURN_CODE.WC_WANCON_READY;
                                        bDone = true;
                                    }
                                }
                                else
                                {
                                    // This will always be the last event... 
                                    // Otherwise if you are locked, you could get caught in here because you don't yet know what the state is.
                                    nRet = (int)WCRETURN_CODE.WC_WANCON_READY;
                                    // Any other known lock type, such as Ready or NoSim, ends the
                                    // wait even without service. For these types,
                                    // bGotSetSIMLockEvent can only have been set by the polling in
                                    // _GetCurrentInitStatus or by an earlier Pin or Puk callback.
                                    bDone = true;
                                }
                            }
                        }
                    }
                    else
                    {
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Not communicating with card.");
                    }

                    if (!bDone)
                    {
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Not done, going to sleep");
                        // The sleep comes only after an unfinished pass, so a ready result returns
                        // at once.
                        Thread.Sleep(2000);
                    }

                    counter++;

                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Retry count: " + counter.ToString() + " ---  Max retry: " + CONNECT_RETRY_COUNT.ToString());
                    // On the timeout path, the result comes from an IMEI probe rather than from
                    // the SIM and network checks above.
                    if (counter > CONNECT_RETRY_COUNT)
                    {
                        bDone = true;
                        wcRet = _GetIsReadyState();
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Done retrying, setting current state to: " + wcRet.ToString());
                        nRet = (int)wcRet;
                    }
                }
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Done with while loop.");
            }

            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                // Any exception from the card library, including a null m_BelnoBexCard when
                // Initialize was not called, ends as WC_NOT_SUPPORTED.
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
            }

            WCRETURN_CODE wcRet2 = (WCRETURN_CODE)nRet;
            EricssonLogger.WriteLogMessage(_GetMethodName(), "Returning: " + wcRet2.ToString());
            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }

        /// <summary>
        /// Polls the card to fill in SIM flags when callbacks have not. The first block takes
        /// NO_ERRORS, GENERIC_UNKNOWN and SIM_LOCKED as a definite answer and records the lock
        /// event as seen, with bSimEnabled true only for NO_ERRORS; other codes leave it for the
        /// next IsReady pass. The second block stores the lock type only on NO_ERRORS.
        /// </summary>
        private void _GetCurrentInitStatus(out NetworkStatus ns)
        {
            EricssonLogger.WriteLogMessage(_GetMethodName(), "Entry...");
            ns = _GetNetworkStatus();
            EricssonLogger.WriteLogMessage(_GetMethodName(), "_GetNetworkStatus: " + ns.ToString());
            int iErr = (int)Errors.NO_ERRORS;

            if (false == m_structEnableSimData.bGotSetSIMLockEvent)
            {
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Checking to see if SIM lock info is available yet...");

                LockType ltStateLockType = m_BelnoBexCard.GetSIMLockState(ref iErr);

                if (true == _IsOKReturnCode(iErr))
                {
                    if (iErr == (int)Errors.NO_ERRORS)
                    {
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Got lock info... Locked: " + ltStateLockType.ToString());
                        m_structEnableSimData.bSimEnabled = true;
                    }
                    else
                    {
                        _WriteLogEricssonResult(_GetMethodName(), "GetSIMLock", iErr);
                        m_structEnableSimData.bSimEnabled = false;
                    }

                    m_structEnableSimData.bGotSetSIMLockEvent = true;
                }
                else
                {
                    _WriteLogEricssonResult(_GetMethodName(), "GetSIMLock", iErr);
                }
            }

            if (false == m_bSIMLockTypeSet)
            {
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Checking to see if SIM status info is available yet...");

                // The same iErr is reused here, so this read's code replaces the first block's.
                // Only a clean result stores the type.
                LockType ltStateLockType = m_BelnoBexCard.GetSIMLockState(ref iErr);

                if (iErr == (int)Errors.NO_ERRORS)
                {
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Got status info... Status: " + ltStateLockType.ToString());
                    m_bSIMLockTypeSet = true;
                    m_SIMLockType = ltStateLockType;
                }
                else
                {
                    _WriteLogEricssonResult(_GetMethodName(), "GetSIMLockState", iErr);
                }
            }

            EricssonLogger.WriteLogMessage(_GetMethodName(), "Exit...");
        }

        /// <summary>
        /// Only NO_ERRORS, GENERIC_UNKNOWN and SIM_LOCKED return true. Any other value, including a
        /// number outside the enum, falls through the switch and returns false. GetSIMStatus calls
        /// this only for its logging.
        /// </summary>
        private bool _IsOKReturnCode( int iErr )
        {
            Errors errRet = (Errors)iErr;
            bool bRet = false;
            EricssonLogger.WriteLogMessage(_GetMethodName(), "Entry...");
            EricssonLogger.WriteLogMessage(_GetMethodName(), "Checking for error #: " + (int)errRet + " -- value: " + errRet.ToString());

            switch (errRet)
            {
                case Errors.NO_ERRORS:
                case Errors.GENERIC_UNKNOWN:
                case Errors.SIM_LOCKED:
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Setting return to true.");
                    bRet = true;
                    break;
            }

            EricssonLogger.WriteLogMessage(_GetMethodName(), "Going to return: " + bRet.ToString());
            EricssonLogger.WriteLogMessage(_GetMethodName(), "Exit...");

            return bRet;            
        }

        /// <summary>
        /// Notifications are removed before disconnecting. As a result, status changes caused by
        /// the disconnect and radio calls no longer reach the handlers, and m_ConnectState keeps
        /// its last value. The card is closed last and the handle nulled, so _Initialized fails
        /// until the next Initialize.
        /// </summary>
        public int Release(
            int iFlag
            )
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            try
            {
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                EricssonLogger.WriteLogEntry(_GetMethodName());
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Clean up events.");

                CleanupEvents();

                EricssonLogger.WriteLogMessage(_GetMethodName(), "Done Cleaning up events.");
                // Lets the next Initialize register the callbacks again, since CleanupEvents has
                // just removed them.
                m_bRegisterForEvents = true;

                EricssonLogger.WriteLogMessage(_GetMethodName(), "Calling local disconnect to disconnect, only if necessary.");
                // Disconnect runs its own _Initialized check and calls the card only when the
                // cached state shows a session.
                nRet = Disconnect();
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Done calling disconnect.");

                // The flag chooses the radio handling. RESET_SELECT_DEVICE turns the radio off and
                // ignores the result. INIT_DEVICE turns it on, and that result replaces the
                // Disconnect result. Any other flag leaves the radio alone.
                if ((int)DetectWanInterface.enumReleaseFlags.RESET_SELECT_DEVICE == iFlag)
                {
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Turn off radio.");
                    // turn the radio off.
                    this.SetRadioState(DetectWanInterface.WanRadioStatus.Off);
                }
                else if ((int)DetectWanInterface.enumReleaseFlags.INIT_DEVICE == iFlag)
                {
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Turn on radio.");
                    // turn the radio back on.
                    nRet = SetRadioState(DetectWanInterface.WanRadioStatus.On);
                }

                int iRet = 0;
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Close the API.");
                (m_BelnoBexCard).Close();
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Done closing the API.");
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Close. Return value: " + iRet.ToString());

                // With the handle cleared, the next Initialize obtains a fresh device interface.
                m_BelnoBexCard = null;
            }

            catch (Exception exc)
            {
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }

        /// <summary>
        /// Resolves the carrier from the cached numeric MCC+MNC. The value is built by _SetMccMnc
        /// so that two-digit and three-digit MNC styles compare as six digits. Any code outside the
        /// table, including 0 when no IMSI could be read, returns UNKNOWN with success.
        /// </summary>
        public int
            GetCarrierID(
                out CARRIER_ID carrierid
              )
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
            carrierid = CARRIER_ID.UNKNOWN;

            try
            {
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                EricssonLogger.WriteLogEntry(_GetMethodName());

                // The MCC+MNC is resolved first. When it is not yet cached, this can take about 10
                // seconds of IMSI retries.
                _SetMccMnc();
                m_GsmCarrierID = CARRIER_ID.GENERIC_GSM;

                // This set of MCCMNC codes is taken from Ericsson's spec.
                // Here, we are doing two things: First, we were doing something unsound earlier and switching on strings.
                // Now, we are back to numbers.
                //
                // The main thing that we are doing is appending numbers locally to make this more forgiving:
                // We take the MCC-MNC provided from SIM file 6F7E and at the same time we set up MCC-MNC pairs 
                // from the Ericsson spec that have an extra 0 added to the MNC. 
                // Then, when all we get is a shortened MNC, we can still put something that's gonna 
                // match back into m_GsmCarrierID
                switch (m_nMccMnc)
                {
                    // KPN, the Netherlands
                    case 310150:
                    case 310170:
                    case 310410:
                        // These three share MCC 310, which _SetMccMnc takes as six digits straight
                        // from the IMSI. For example, an IMSI starting 310150 gives 310150.
                        m_GsmCarrierID = CARRIER_ID.KPN;
                        break;

                    // Telstra, Australia
                    case 505003:
                        // 505003 is what _SetMccMnc builds from an IMSI starting 50503. MCC 505 is
                        // not in its six-digit list, so the two-digit MNC 03 gets a leading 0.
                        m_GsmCarrierID = CARRIER_ID.TELSTRA;
                        break;

                    // T-Mobile, Germany
                    case 262002:
                        m_GsmCarrierID = CARRIER_ID.GMN_TMOB;
                        break;


                    // Vodafone, Greece
                    case 202005:
                        m_GsmCarrierID = CARRIER_ID.GRC_VOF;
                        break;

                    // Orange, France
                    case 208010:
                        m_GsmCarrierID = CARRIER_ID.FRA_ORG;
                        break;

                    // Vodafone, Ireland
                    case 272001:
                        m_GsmCarrierID = CARRIER_ID.IRE_VODA;
                        break;

                    // TIM, Italy
                    case 222010:
                        m_GsmCarrierID = CARRIER_ID.ITA_TIM;
                        break;

                    // Vodafone, Netherlands
                    case 204004:
                        m_GsmCarrierID = CARRIER_ID.NDL_VODA;
                        break;

                    // Two Degrees New Zealand
                    case 530001:
                        m_GsmCarrierID = CARRIER_ID.TWO_NEW_ZEALAND;
                        break;

                    // TMN, Portugal
                    case 268001:
                        m_GsmCarrierID = CARRIER_ID.PRT_TMN;

                        break;

                    // Vodafone Spain
                    case 214001:
                        m_GsmCarrierID = CARRIER_ID.ESP_VOD;
                        break;

                    // MTN South Africa
                    case 655001:
                        m_GsmCarrierID = CARRIER_ID.ZAF_MOM;
                        break;

                    // TeliaSonera, Sweden
                    case 240008:
                        m_GsmCarrierID = CARRIER_ID.SWD_TLSRA;
                        break;

                    // Vodafone, United Kingdom
                    case 234015:
                        m_GsmCarrierID = CARRIER_ID.GBR_VOD;
                        break;

                    // Swisscom Switzerland
                    case 228001:
                        m_GsmCarrierID = CARRIER_ID.SWITZ_SWISSCOM;
                        break;

                    // Telstra HK
                    case 454006:
                        m_GsmCarrierID = CARRIER_ID.HK;
                        break;

                    // Codes not listed above end here, which overrides the GENERIC_GSM value set
                    // before the switch.
                    default:
                        m_GsmCarrierID = CARRIER_ID.UNKNOWN;
                        break;
                }
                // The resolved carrier is also kept in m_GsmCarrierID.
                carrierid = m_GsmCarrierID;

                EricssonLogger.WriteLogMessage(_GetMethodName(), "Carrier: " + carrierid.ToString());
            }
            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }

        /// <summary>
        /// Overwrites the cached library state with the host value translated by
        /// ErWancomToGsm_ConnectState. Nothing is sent to the card, and the next connection status
        /// callback replaces the value.
        /// </summary>
        public int
            SetConnectState(
                 WC_ConnectionState nConnectState
                 )
        {
            int nRet;
            try
            {
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }
                EricssonLogger.WriteLogEntry(_GetMethodName());
                nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
                m_ConnectState = m_gsmToWancom.ErWancomToGsm_ConnectState(nConnectState);
                EricssonLogger.WriteLogMessage(_GetMethodName(), "ConnectState set to: " + m_ConnectState.ToString());
            }
            catch (Exception)
            {
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }

        public int Disconnect()
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;  // success

            try
            {
                //Check that the API hasn't been closed yet
                if (!_Initialized())
                {
                    //GPRS API is closed
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }
                EricssonLogger.WriteLogEntry(_GetMethodName());
                // The card is called only in states where a session may be active or in progress.
                // NOT_CONNECTED, or any other state, returns success without touching the card.
                if (ConnectionState.CONNECTED == m_ConnectState ||
                    ConnectionState.CONNECTING == m_ConnectState ||
                    ConnectionState.DETECTING == m_ConnectState ||
                    ConnectionState.OPENING == m_ConnectState ||
                    ConnectionState.SUSPENDED == m_ConnectState ||
                    ConnectionState.DEACTIVATING == m_ConnectState)
                {
                    int iErr = m_BelnoBexCard.Disconnect();
                    if (iErr == (int)Errors.NO_ERRORS)
                    {
                        //Success;
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Disconnected");
                    }
                    else
                    {
                        // A NOT_CONNECTED answer from the card still counts as success; every
                        // other error returns WC_NOT_SUPPORTED. The code is logged in both cases.
                        if (iErr == (int)Errors.NOT_CONNECTED)
                        {
                            // 'nothing is happening';
                        }
                        else
                        {
                            nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                        }

                        _WriteLogEricssonResult(_GetMethodName(), "Disconnect.", iErr);
                    }
                }
            }
            catch (Exception)
            {
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED; // Failure
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }

        /// <summary>
        /// Matches only on the fixed name ERICSSON_PROFILE, not on the APN or credentials of the
        /// profile passed in, so an existing profile with that name is reused as stored. A match is
        /// also made the current profile. Returns the id, or -1 when none matches, which makes
        /// Connect add one.
        /// </summary>
        private int _FindMatchingProfileID(Profile profile)
        {
            int iErr = (int)Errors.NO_ERRORS;

            ArrayList profiles = m_BelnoBexCard.GetProfileList(ref iErr);
            _WriteLogEricssonResult(_GetMethodName(), "GetProfileList", iErr);

            // The count is logged before the search so the log shows how many stored profiles were
            // considered.
            EricssonLogger.WriteLogMessage(_GetMethodName(), "Number of profiles found: " + profiles.Count);

            bool bFound = false;
            int iID = -1;

            foreach (Profile p in profiles)
            {
                EricssonLogger.WriteLogMessage(_GetMethodName(), "    Profile: " + p.id + "(" + p.profileName + ")");

                if (p.profileName == ERICSSON_PROFILE)
                {
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Found matching profile! (" + p.profileName + ")");
                    bFound = true;
                    iID = p.id;
                    // The search stops at the first profile with that name, so if several share
                    // it, the earliest in the list wins.
                    break;
                }
            }

            if (bFound)
            {
                // A match becomes the current profile right away; Connect sets it once more
                // afterwards.
                iErr = m_BelnoBexCard.SetCurrentProfile(iID);
            }
            else
            {
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Matching profile not found.");
            }

            return iID;
        }


        /// <summary>
        /// Builds the profile Connect would add from the host's APN, user name and password. The id
        /// of 8 set here is replaced by the lookup result before returning, so the caller sees
        /// either the stored profile's id or -1.
        /// </summary>
        private Profile _GetCurrentProfile(ref WC_CONNECTION_SETTING connectSettings)
        {
            Profile profile = new Profile();
            profile.apn = connectSettings.strGsmApn;
            profile.name = connectSettings.strGsmUsername;
            profile.password = connectSettings.strGsmPassword;
            profile.profileName = ERICSSON_PROFILE;
            profile.id = 8; // STORED_USER_DEFINED_PROFILE = 8
            profile.askForPwd = false;
            profile.authenticationProtocols = "00111";

            int iID = _FindMatchingProfileID(profile);
            profile.id = iID;

            return profile;
        }

        /// <summary>
        /// Makes sure the named profile exists and is current, then requests a PPP connection. A
        /// CONNECTING result counts as success; completion arrives later through
        /// OnConnectionStatusEvent, which updates m_ConnectState. AddProfile and SetCurrentProfile
        /// results are only logged, so the return value depends solely on the Connect call.
        /// </summary>
        public int
            Connect(
                WC_CONNECTION_SETTING wcConnectSetting
            )
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;  // success

            try
            {
                int iErr = (int)Errors.NO_ERRORS;

                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                EricssonLogger.WriteLogEntry(_GetMethodName());

                Profile currProfile = _GetCurrentProfile(ref wcConnectSetting);
                if (currProfile.id == -1)
                {
                    // AddProfile's returned id becomes the one used for SetCurrentProfile below.
                    currProfile.id = m_BelnoBexCard.AddProfile(currProfile, ref iErr);
                    _WriteLogEricssonResult(_GetMethodName(), "AddProfile", iErr);
                }


                // Set again even when the lookup already did it, so a freshly added profile also
                // becomes current.
                iErr = m_BelnoBexCard.SetCurrentProfile(currProfile.id);
                _WriteLogEricssonResult(_GetMethodName(), "SetCurrentProfile", iErr);

                ConnectionType connType = ConnectionType.PPP;
                iErr = m_BelnoBexCard.Connect(connType);
                if (iErr == (int)Errors.NO_ERRORS)
                {
                    //Success;
                }
                else if (iErr == (int)Errors.CONNECTING)
                {
                    //Success;
                }
                else
                {
                    nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED; // failure
                    // A refused request records WC_OTHER_ERROR as the activation state seen at
                    // connect time.
                    m_activationStateAtConnect = WC_ActivationState.WC_OTHER_ERROR;
                }

                _WriteLogEricssonResult(_GetMethodName(), "Connect.", iErr);


                EricssonLogger.WriteLogExit(_GetMethodName());
            }

            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED; // failure
            }

            return nRet;
        }

        public int
            GetConnectState(
                out WC_ConnectionState nConnectState
                )
        {
            //
            // This is where we are going to ask the GPRS card 
            // what its connection state is.
            // Save off the value in m_ConnectState
            //

            int nRet;

            // This value is what the caller gets when the guard fails or an exception is caught.
            nConnectState = WC_ConnectionState.DISCONNECTED;

            try
            {
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                EricssonLogger.WriteLogEntry(_GetMethodName());
                nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
                // Answers from the cached m_ConnectState, translated for the host, without
                // querying the card. The result is only as fresh as the last connection callback
                // or SetConnectState call.
                nConnectState = m_gsmToWancom.ErGsmToWancom_ConnectState(m_ConnectState);

                string szConnectString = m_gsmToWancom.GetWancomConnectStateString(nConnectState);
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Ericsson ConnectState: " + m_ConnectState.ToString() + "  ----  Wancom: " + szConnectString);

            }
            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }


        /// <summary>
        /// Gathers identity and version strings into a fresh WC_CARD_INFO. nCarrierID receives the
        /// cached MCC+MNC number, which is 0 unless GetCarrierID or GetSIMInfo resolved it. Reading
        /// the ICCID can wait about 10 seconds when the SIM is Ready, and GetActivationState's
        /// return code is ignored. Finally, _VerifyNoNulls replaces every null string, including
        /// fields never set here, with an empty one.
        /// </summary>
        public int GetWanProperties(out WC_CARD_INFO wcProperty, DetectWanInterface.WanHardwareId m_HWID)
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            int iErr = (int)Errors.NO_ERRORS;

            wcProperty = new WC_CARD_INFO();

            try
            {
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                EricssonLogger.WriteLogEntry(_GetMethodName());

                wcProperty.nIsGSM = (int)e_CARRIER_TYPE.GSM;
                // This is the MCC+MNC as an integer, not the CARRIER_ID enum that GetCarrierID
                // returns.
                wcProperty.nCarrierID = m_nMccMnc;

                string strImei = _GetEmptyStringIfNull(m_BelnoBexCard.GetIMEI(ref iErr));
                _WriteLogEricssonResult(_GetMethodName(), "GetIMEI: " + strImei, iErr);

                string strImsi = _GetEmptyStringIfNull(m_BelnoBexCard.GetIMSI(ref iErr));
                _WriteLogEricssonResult(_GetMethodName(), "GetIMSI: " + strImsi, iErr);

                string strICCID = _GetICCID();
                _WriteLogEricssonResult(_GetMethodName(), "GetICCID: " + strICCID, iErr);
                string strDriverVersion = _GetDriverVersion(m_HWID);
                //
                // Tue worksheet from Ericsson also shows a "partition number", vendor name, and hardware revision.
                // we can look into adding this later.
                string strFirmware = _GetEmptyStringIfNull(m_BelnoBexCard.GetFirmwareVersion(ref iErr));

                GetActivationState(out wcProperty.nActivationState);

                wcProperty.strImei = strImei;
                wcProperty.strImsi = strImsi;
                wcProperty.strIccId = strICCID;
                wcProperty.strDriverVersion = strDriverVersion;
                wcProperty.strFirmwareVersion = strFirmware;

                _VerifyNoNulls(ref wcProperty);

            }

            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
            }

            EricssonLogger.WriteLogExit(_GetMethodName());
            return nRet;
        }

        /// <summary>
        /// When the SIM is Ready, an empty ICCID is retried: up to six reads, with a 2-second sleep
        /// after each of the first five empty ones, so about 10 seconds at most. Any non-empty
        /// string ends the loop. In other lock states a single read is made, and an empty string is
        /// returned if nothing came back.
        /// </summary>
        private string _GetICCID()
        {
            string strICCID = "";
            int iErr = 0;

            // Only get the ICCID if the SIM is fully unlocked.
            // This was dragged out of the Wancom'ized version of the Common Ericsson object.
            // The comment from there says essentially the same thing.
            if (LockType.Ready == m_SIMLockType)
            {
                // SIM is unlocked, so the ICCID must be available, however, if the system is not 'ready' the ICCID
                // is sometimes not valid.  If no ICCID comes back from the system then loop for about 10 seconds,
                // before doing the final call to Initialise - this ensures that we are in READY state before Initialise
                // starts to complete, otherwise Initialise may fail.
                bool bFound = false;
                int iTryCount = 0;
                while (!bFound)
                {
                    strICCID = _GetEmptyStringIfNull(m_BelnoBexCard.GetICCID(ref iErr));
                    _WriteLogEricssonResult(_GetMethodName(), "GetICCID", iErr);

                    // Example: the first three reads return nothing and the fourth returns a
                    // value. iTryCount reaches 3, with three sleeps (6 seconds), and the loop then
                    // ends on the non-empty string.
                    if (strICCID.Length > 0 || iTryCount > 4)
                        bFound = true;
                    else
                    {
                        ++iTryCount;
                        Thread.Sleep(2000); // wait for 2 secs
                    }
                }
            }
            else
            {
                strICCID = _GetEmptyStringIfNull(m_BelnoBexCard.GetICCID(ref iErr));
                _WriteLogEricssonResult(_GetMethodName(), "GetICCID", iErr);
            }


            return strICCID;
        }

        /// <summary>
        /// Replaces null with empty in every string field of the struct, so the host receives empty
        /// strings instead of nulls.
        /// </summary>
        private void _VerifyNoNulls(ref WC_CARD_INFO wcProperty)
        {
            wcProperty.strDriverVersion = _GetEmptyStringIfNull(wcProperty.strDriverVersion);
            wcProperty.strESN = _GetEmptyStringIfNull(wcProperty.strESN);
            wcProperty.strImei = _GetEmptyStringIfNull(wcProperty.strImei);
            wcProperty.strImsi = _GetEmptyStringIfNull(wcProperty.strImsi);
            wcProperty.strIccId = _GetEmptyStringIfNull(wcProperty.strIccId);
            wcProperty.strPhoneNumber = _GetEmptyStringIfNull(wcProperty.strPhoneNumber);
            wcProperty.strDriverVersion = _GetEmptyStringIfNull(wcProperty.strDriverVersion);
            wcProperty.strFirmwareVersion = _GetEmptyStringIfNull(wcProperty.strFirmwareVersion);
            wcProperty.szReservedBuffer = _GetEmptyStringIfNull(wcProperty.szReservedBuffer);
        }

        private string _GetEmptyStringIfNull(string strValue)
        {
            if (null == strValue)
            {
                return "";
            }
            
            return strValue;
        }

        /// <summary>
        /// Non-blocking form of the check inside _WaitForValidSIMLockData. A recorded error counts
        /// as valid and is translated into the return code; otherwise validity is whatever the
        /// static monitor reports, and success is returned.
        /// </summary>
        private int IsSIMLockDataValid(out bool bValid)
        {
            WCRETURN_CODE wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
            int nRet = (int)wcRet;

            bValid = false;

            bool bError = ErcSimLockStateCallbackMonitor.GetError();

            if (bError)
            {
                int iErr = ErcSimLockStateCallbackMonitor.GetErrorCode();

                wcRet = (m_gsmToWancom.ErGsmToWancom_WancomError(iErr));
                bValid = true;
            }
            else
            {
                bValid = ErcSimLockStateCallbackMonitor.IsValidData();
            }

            nRet = (int)wcRet;

            return nRet;
        }

        /// <summary>
        /// Same check against ErcSIMStateCallbackMonitor, the monitor that OnSIMUnlockRetryEvent
        /// feeds.
        /// </summary>
        private int IsSIMPINPUKDataValid(out bool bValid)
        {
            WCRETURN_CODE wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
            int nRet = (int)wcRet;

            bValid = false;

            bool bError = ErcSIMStateCallbackMonitor.GetError();

            if (bError)
            {
                int iErr = ErcSIMStateCallbackMonitor.GetErrorCode();

                wcRet = (m_gsmToWancom.ErGsmToWancom_WancomError(iErr));
                bValid = true;
            }
            else
            {
                bValid = ErcSIMStateCallbackMonitor.IsValidData();
            }

            nRet = (int)wcRet;

            return nRet;
        }


        /// <summary>
        /// Has no _Initialized guard, so before Initialize the null device throws, and the caller
        /// gets WC_NOT_SUPPORTED with an empty name. Otherwise the card call writes its own error
        /// code into nRet, which is returned as is.
        /// </summary>
        public int
            GetCarrierNameFromSIMcard(
                out string strCarrierName
                )
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            try
            {
                strCarrierName = m_BelnoBexCard.GetOperatorDisplayString(ref nRet);
            }
            catch (Exception exc)
            {
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                strCarrierName = string.Empty;

                EricssonLogger.WriteLogException(_GetMethodName(), exc);

            }
            return nRet;
        }

        /// <summary>
        /// Maps the card's lock state to a host SimStatus, whether a PIN is enabled, and a retry
        /// count. Defaults are ERROR, 0 and 3, so an Unknown lock returns success with those
        /// defaults. A Ready SIM is checked further for the network lock facility. Pin and Puk look
        /// up the attempts left and update the cached counts. Blocked is reported as a Puk status,
        /// and a lock value outside these cases returns WC_SIM_INVALID.
        /// </summary>
        public int GetSIMStatus( out SimStatus SIMState,  out int iEnableSimPin, out int nRetryCount)
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            int iErr = (int)Errors.NO_ERRORS;

            // Default values.

            iEnableSimPin = (int)0;  
            // Three is the PIN retry count reported whenever no branch below supplies one.
            nRetryCount = 3;     
            SIMState = SimStatus.ERROR;      

            SimlockFacilityState simState;

            UnlockResult pinMode = new UnlockResult();

            LockType lockState;

            try
            {
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                EricssonLogger.WriteLogBlankLine();
                EricssonLogger.WriteLogEntry(_GetMethodName());

                EricssonLogger.WriteLogMessage(_GetMethodName(), "1");
                lockState = m_BelnoBexCard.GetSIMLockState(ref iErr);

                // Called only for its logging. The switch runs on whatever lockState came back,
                // whatever the code.
                _IsOKReturnCode(iErr);

                switch (lockState)
                {
                    case LockType.Unknown:
                         EricssonLogger.WriteLogMessage(_GetMethodName(), "LockType.Unknown");
                        break;

                    case LockType.NoSim:
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "LockType.NoSim");
                        iEnableSimPin = 0;

                        SIMState = m_gsmToWancom.ErGsmToWancom_SIMStatus(LockType.NoSim);
                        break;

                    case LockType.Ready:
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "LockType.Ready");
                        iEnableSimPin = 0;

                        // Ready can mean that the SIM is unlocked, or the SIM is locked...
                        // Because of our privacy settings, we need to make sure that the carrier's security settings are respected.
                        // So, do another check to verify that the state is truly enabled.
                        simState = m_BelnoBexCard.GetSIMLock(SimUnlockType.Network, ref iErr);

                        // Only Deactivated and Activated set a state. An accepted code with any
                        // other facility state keeps the ERROR default. Both branches report the
                        // cached PIN count.
                        if( true == _IsOKReturnCode(iErr) )
                        {
                            // Not really secure.
                            if (SimlockFacilityState.Deactivated == simState)
                            {
                                EricssonLogger.WriteLogMessage(_GetMethodName(), "Security NOT! enabled");
                                SIMState = SimStatus.UNLOCKED_SECUREMODE;
                                nRetryCount = m_SimLockedRetryCount;
                            }
                            // Secure.
                            else if (SimlockFacilityState.Activated == simState)
                            {
                                EricssonLogger.WriteLogMessage(_GetMethodName(), "Security IS! enabled");
                                SIMState = SimStatus.LOCKED_SECUREMODE;
                                nRetryCount = m_SimLockedRetryCount;
                            }
                        }
                        else
                        {
                            // If you can't figure out if it's locked, treat it as if it is locked.
                            EricssonLogger.WriteLogMessage(_GetMethodName(), "Security IS! enabled");
                            SIMState = m_gsmToWancom.ErGsmToWancom_SIMStatus(LockType.Unknown);
                        }

                        break;

                    case LockType.Pin:
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "LockType.Pin");

                        // For Pin, the SIM counts as PIN-enabled before the attempt count is
                        // known.
                        iEnableSimPin = 1;
                        SIMState = m_gsmToWancom.ErGsmToWancom_SIMStatus(LockType.Pin);
                        
                        // Dig deeper to get the PIN/PUK count.
                        pinMode = m_BelnoBexCard.GetPinInformation();
                        // Example: GetPinInformation reports no error and pin = 2. nRetryCount
                        // becomes 2, and so does m_SimLockedRetryCount, so later failures count
                        // down from there.
                        if( 0 == pinMode.error )
                        {
                            // OK here.
                            EricssonLogger.WriteLogMessage(_GetMethodName(), "GetRetryCount OK");
                            nRetryCount = pinMode.pin;
                            m_SimLockedRetryCount = nRetryCount;
                        }
                        else
                        {
                            // Call wasn't OK.
                            EricssonLogger.WriteLogMessage(_GetMethodName(), "GetRetryCount NOT! OK");
                            _WriteLogEricssonResult(_GetMethodName(), "GetPinInformation", pinMode.error);

                            // Error 1208 switches the reported state to Puk and zeroes the cached
                            // PIN count, so nRetryCount becomes 0. Any other error returns the
                            // cached count unchanged.
                            if (1208 == pinMode.error)
                            {
                                // Means that PUK is blocked.
                                SIMState = m_gsmToWancom.ErGsmToWancom_SIMStatus(LockType.Puk);
                                m_SimLockedRetryCount = 0;
                            }
                            nRetryCount = m_SimLockedRetryCount;
                        }
                        break;
         
                    case LockType.Puk:
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "LockType.Puk");
                        iEnableSimPin = 1;
                        SIMState = m_gsmToWancom.ErGsmToWancom_SIMStatus(LockType.Puk);

                        // If it's blocked, iRetryCount to 3 only here.
                        m_SimLockedRetryCount = 3;

                        pinMode = m_BelnoBexCard.GetPinInformation();
                        // On success the PUK attempts are returned. On failure the fallback is
                        // m_SimBlockedRetryCount, which is 10 unless a SIM_BLOCKED result or
                        // _SimUnblockFailed changed it.
                        if (0 == pinMode.error)
                        {
                            // OK here.
                            EricssonLogger.WriteLogMessage(_GetMethodName(), "GetRetryCount OK");
                            nRetryCount = pinMode.puk;
                        }
                        else
                        {
                            // Call wasn't OK.
                            EricssonLogger.WriteLogMessage(_GetMethodName(), "GetRetryCount NOT! OK");
                            _WriteLogEricssonResult(_GetMethodName(), "GetPinInformation", pinMode.error);

                            nRetryCount = m_SimBlockedRetryCount;
                        }

                        break;

                    case LockType.Other:
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "LockType.Other");
                        iEnableSimPin = 1;
                        SIMState = m_gsmToWancom.ErGsmToWancom_SIMStatus(LockType.Other);
                        break;

                    case LockType.Blocked:
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "LockType.Blocked");
                        iEnableSimPin = 1;
                        // Blocked is reported through the Puk mapping, so the host sees the same
                        // status for both.
                        SIMState = m_gsmToWancom.ErGsmToWancom_SIMStatus(LockType.Puk);
                        break;

                    default:
                        // A lock value outside the cases above makes the whole call return
                        // WC_SIM_INVALID, with SIMState left at ERROR.
                        nRet = (int)WCRETURN_CODE.WC_SIM_INVALID;
                        break;
                }
            }
            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
            }

            EricssonLogger.WriteLogMessage(_GetMethodName(), "iRet = " + nRet + " SimState = " + SIMState + " retryCount = " + nRetryCount);
            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }


        /// <summary>
        /// Turns the network lock facility off with the given PIN, without waiting for callbacks.
        /// SIM_BLOCKED returns WC_SIM_CARD_BLOCKED and sets the blocked count to 10.
        /// INCORRECT_PASSWORD keeps the translated error and lowers the PIN count by one, never
        /// below 0. Unlike EnableSimPin, success does not reset the PIN count to 3.
        /// </summary>
        public int DisableSimPin(string strSimPin)
        {
            DetectWanInterface.WCRETURN_CODE wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            try
            {
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }
                EricssonLogger.WriteLogBlankLine();

                // Clears the lock monitor before the command, so a later poll cannot pick up data
                // from an earlier operation.
                ErcSimLockStateCallbackMonitor.ResetCounters();

                int iRet = m_BelnoBexCard.SetSIMLock(SimUnlockType.Network, false, strSimPin);
                EricssonLogger.WriteLogMessage(_GetMethodName(), "iErr = " + iRet);

                if (Errors.NO_ERRORS != (Errors)iRet)
                {
                    // The error is translated first so every failure has a host code. The two
                    // checks below then override it or add side effects.
                    wcRet = m_gsmToWancom.ErGsmToWancom_WancomError(iRet);

                    if (Errors.SIM_BLOCKED == (Errors)iRet)
                    {
                        wcRet = WCRETURN_CODE.WC_SIM_CARD_BLOCKED;
                        m_SimBlockedRetryCount = INITIALIZE_WAIT_TIME;
                    }
                    // Fail, decrement the retry count.
                    else if (Errors.INCORRECT_PASSWORD == (Errors)iRet)
                    {
                        _SimUnlockFailed();
                    }
                }
                else
                {
                    wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
                }
                _WriteLogEricssonResult(_GetMethodName(), "SetSIMLock (false)", iRet);
            }
            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                wcRet = WCRETURN_CODE.WC_NOT_SUPPORTED;
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return (int)wcRet;
        }


        /// <summary>
        /// Same error handling as DisableSimPin, but through SetSIMPassword with old and new PIN.
        /// Success restores the PIN count to 3, since a correct PIN resets the card's own counter.
        /// </summary>
        public int ChangeSimPin(string strSimPin, string strSimNewPin)
        {
            WCRETURN_CODE wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
            
            try
            {
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }
                ErcSimLockStateCallbackMonitor.ResetCounters();

                int iRet = m_BelnoBexCard.SetSIMPassword(strSimPin, strSimNewPin);
                _WriteLogEricssonResult(_GetMethodName(), "SetSIMPassword", iRet);
                if (Errors.NO_ERRORS != (Errors)iRet)
                {
                    wcRet = m_gsmToWancom.ErGsmToWancom_WancomError(iRet);
                    // blocked.
                    if (Errors.SIM_BLOCKED == (Errors)iRet)
                    {
                        wcRet = WCRETURN_CODE.WC_SIM_CARD_BLOCKED;
                        m_SimBlockedRetryCount = INITIALIZE_WAIT_TIME;
                    }
                    else if (Errors.INCORRECT_PASSWORD == (Errors)iRet)
                    {
                        _SimUnlockFailed();
                    }
                }
                else
                {
                    m_SimLockedRetryCount = 3;
                    wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
                }
            }

            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                wcRet = WCRETURN_CODE.WC_NOT_SUPPORTED;
            }

            EricssonLogger.WriteLogExit(_GetMethodName());

            return (int)wcRet;
        }

        /// <summary>
        /// Polls ErcSimLockStateCallbackMonitor once per second. A recorded error ends the wait
        /// with its translated code. Valid data ends it too; the lock state is then read from the
        /// card and turned into a host code by ErGsmToWancom_GeneralSIMWancomSpecificError. After
        /// 120 passes with neither, the result is WC_SIM_INVALID.
        /// </summary>
        private WCRETURN_CODE _WaitForValidSIMLockData()
        {
            WCRETURN_CODE wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            int iErr = (int)Errors.NO_ERRORS;

            int count = 1;
            bool bValid = false;

            bool bError = false;

            while (!bValid)
            {
                // Sleeping before the first check gives the callback at least a second to arrive.
                Thread.Sleep(1000);

                bError = ErcSimLockStateCallbackMonitor.GetError();
                if (bError)
                {
                    iErr = ErcSimLockStateCallbackMonitor.GetErrorCode();

                    wcRet = (m_gsmToWancom.ErGsmToWancom_WancomError(iErr));
                    bValid = true;
                }

                else
                {
                    bValid = ErcSimLockStateCallbackMonitor.IsValidData();
                }

                count++;

                // The timeout only applies while the data is still invalid, so a pass that finds
                // valid data at count 121 still succeeds.
                if (!bValid && count > SIM_TIME_OUT_IN_SECONDS)
                {
                    bValid = true;
                    wcRet = WCRETURN_CODE.WC_SIM_INVALID;
                }
            }

            // The follow-up read runs only when the wait ended on valid data, not on a timeout or
            // a monitor error.
            if (WCRETURN_CODE.WC_SIM_INVALID != wcRet && false == bError)
            {
                LockType simState;

                // A clean read turns the lock state itself into the result; a failed read turns
                // its error code into the result instead.
                simState = m_BelnoBexCard.GetSIMLockState(ref iErr);

                if (iErr != (int)Errors.NO_ERRORS)
                {
                    //
                    // Have to do this in case the proper error is gettable from the call stack,
                    // rather than the return value of m_BelnoBexCard.GetSIMLockState(out iErr);
                    wcRet = m_gsmToWancom.ErGsmToWancom_WancomError(iErr);
                }
                else
                {
                    wcRet = m_gsmToWancom.ErGsmToWancom_GeneralSIMWancomSpecificError(simState);
                }
            }

            return wcRet;
        }

        /// <summary>
        /// Same loop as above, but against ErcSIMStateCallbackMonitor, which OnSIMUnlockRetryEvent
        /// feeds. After valid data, the lock state is read only for its error code: a non-zero code
        /// is translated, otherwise the result stays WAN_CMD_RESULT_SUCCESS. Example: the retry
        /// callback arrives after about 3 seconds with ErrorCode 0; the monitor reports valid data
        /// on a following pass, and a clean read returns success.
        /// </summary>
        private WCRETURN_CODE _WaitForValidSIMPINPUKData()
        {
            EricssonLogger.WriteLogBlankLine();

            string strMethod = "_WaitForValidSIMPINPUKData";
            EricssonLogger.WriteLogMessage(strMethod, ": ENTERED");

            WCRETURN_CODE wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            int iErr = (int)Errors.NO_ERRORS;
            int count = 1;
            bool bValid = false;
            bool bError = false;

            while (!bValid)
            {
                Thread.Sleep(1000);

                bError = ErcSIMStateCallbackMonitor.GetError();
                if (bError)
                {
                    iErr = ErcSIMStateCallbackMonitor.GetErrorCode();
                    // A monitor error ends the wait at once and skips the card read below, because
                    // bError stays true.
                    wcRet = (m_gsmToWancom.ErGsmToWancom_WancomError(iErr));
                    bValid = true;
                    EricssonLogger.WriteLogMessage(strMethod, "**Error returned from ErcSIMStateCallbackMonitor.GetErrorCode: iErr = " + iErr.ToString() + "= wcRet = " + wcRet.ToString());

                }

                else
                {
                    bValid = ErcSIMStateCallbackMonitor.IsValidData();
                    EricssonLogger.WriteLogMessage(strMethod, "**ErcSIMStateCallbackMonitor.IsValidData(): bValid = " + bValid.ToString());
                }

                count++;

                if (!bValid && count > SIM_TIME_OUT_IN_SECONDS)
                {
                    bValid = true;
                    wcRet = WCRETURN_CODE.WC_SIM_INVALID;
                    EricssonLogger.WriteLogMessage(strMethod, "**Timed out");

                }
            }

            // Passes NO_ERRORS only to reuse the formatter. The line marks the loop exit; it is
            // not a device result.
            _WriteLogEricssonResult(strMethod, "**Out of while loop", (int)Errors.NO_ERRORS);

            if (WCRETURN_CODE.WC_SIM_INVALID != wcRet && false == bError)
            {
                // The returned lock type is discarded; only the error code written into iErr
                // matters here.
                m_BelnoBexCard.GetSIMLockState(ref iErr);
                EricssonLogger.WriteLogMessage(strMethod, "**m_BelnoBexCard.GetSIMLockState: iErr = " + iErr.ToString());
                if (iErr != (int)Errors.NO_ERRORS)
                {
                    //
                    // Have to do this in case the proper error is gettable from the call stack,
                    // rather than the return value of m_BelnoBexCard.GetSIMLockState(out iErr);
                    wcRet = m_gsmToWancom.ErGsmToWancom_WancomError(iErr);
                }
            }

            EricssonLogger.WriteLogMessage(_GetMethodName(), ": EXITED. Error Code  = " + wcRet.ToString());

            return wcRet;
        }

        /// <summary>
        /// Turns the network lock facility on. Clearing bGotSetSIMLockEvent first makes IsReady
        /// wait again until a new lock status or a successful poll sets it. Before Initialize, and
        /// on an exception, it returns WAN_CMD_RESULT_FAIL rather than WC_NOT_SUPPORTED.
        /// </summary>
        public int EnableSimPin(string strSimPin)
        {
            WCRETURN_CODE wcRet = WCRETURN_CODE.WC_NOT_SUPPORTED;

            try
            {
                if (!_Initialized())
                {
                    // Not opened.
                    return (int)WCRETURN_CODE.WAN_CMD_RESULT_FAIL;
                }

                EricssonLogger.WriteLogBlankLine();
                EricssonLogger.WriteLogEntry(_GetMethodName());

                // Resets the lock monitor so that later polling starts from this command.
                ErcSimLockStateCallbackMonitor.ResetCounters();
                m_structEnableSimData.bGotSetSIMLockEvent = false;
                int iRet = m_BelnoBexCard.SetSIMLock(SimUnlockType.Network, true, strSimPin);

                if (Errors.NO_ERRORS != (Errors)iRet)
                {
                    wcRet = m_gsmToWancom.ErGsmToWancom_WancomError(iRet);
                    // blocked.
                    if (Errors.SIM_BLOCKED == (Errors)iRet)
                    {
                        wcRet = WCRETURN_CODE.WC_SIM_CARD_BLOCKED;
                        m_SimBlockedRetryCount = INITIALIZE_WAIT_TIME;
                    }
                    // Fail, decrement the retry count.
                    else if (Errors.INCORRECT_PASSWORD == (Errors)iRet)
                    {
                        _SimUnlockFailed();
                    }

                }
                else
                {
                    // A correct PIN brings the cached count back to the full three attempts.
                    m_SimLockedRetryCount = 3;
                    wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
                }

                _WriteLogEricssonResult(_GetMethodName(), "SetSIMLock (true)", iRet);

            }
            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                wcRet = WCRETURN_CODE.WAN_CMD_RESULT_FAIL;
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return (int)wcRet;
        }



        /// <summary>
        /// Returns the cached MCC+MNC, reading the IMSI only while the cache is 0. With no guard
        /// and no try block here, an exception from _SetMccMnc, for example with no device,
        /// propagates to the caller.
        /// </summary>
        public int
            GetSIMInfo(out int nMccMnc)
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            // This is a call to get the MCC-MNC. We should save it off locally, rather than hammering the SIM.
            // After the SIM initializes, we can go back to it.
            EricssonLogger.WriteLogBlankLine();
            EricssonLogger.WriteLogEntry(_GetMethodName());
            _SetMccMnc();
            nMccMnc = m_nMccMnc;
            EricssonLogger.WriteLogMessage(_GetMethodName(), "Returning MccMnc: " + m_nMccMnc);
            EricssonLogger.WriteLogExit(_GetMethodName());
            
            return nRet;
        }

        /// <summary>
        /// Submits a PIN. When the card accepts it, this blocks in _WaitForValidSIMPINPUKData until
        /// the retry callback confirms the state or about two minutes pass. Card-side failures
        /// return at once, translated.
        /// </summary>
        public int
            VerifySim(string strPin)
        {
            WCRETURN_CODE wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            try
            {
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                // The monitor is reset first so that a retry callback from an earlier operation
                // cannot satisfy the wait.
                ErcSIMStateCallbackMonitor.ResetCounters();
                EricssonLogger.WriteLogBlankLine();
                EricssonLogger.WriteLogEntry(_GetMethodName());
                //
                // Third parameter holds PUK
                int iRet = m_BelnoBexCard.SIMVerify(SimUnlockType.Network, strPin, ""); 
                
                if (iRet != (int)Errors.NO_ERRORS)
                {
                    // COMMAND_NOT_ALLOWED is reported to the host as a timeout, by translating
                    // TIMEOUT in its place.
                    if (iRet == (int)Errors.COMMAND_NOT_ALLOWED )
                    {
                        iRet = (int)Errors.TIMEOUT;
                    }

                    wcRet = m_gsmToWancom.ErGsmToWancom_WancomError(iRet);

                    int iErr = 0;
                    m_BelnoBexCard.GetErrorMessage(iRet, ref iErr);
                }
                else
                {
                    // A successful call is only a request; the final result comes from the
                    // callback data this waits for.
                    wcRet = _WaitForValidSIMPINPUKData();
                }
                _WriteLogEricssonResult(_GetMethodName(), "**iErr = ", iRet);
            }
            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                wcRet = WCRETURN_CODE.WC_NOT_SUPPORTED;
            }
            EricssonLogger.WriteLogMessage(_GetMethodName(), ": Exited. Returned value = " + wcRet.ToString());

            return (int)wcRet;
        }

        /// <summary>
        /// Submits the PUK and a new PIN with SimUnlockType.SIM, then returns without waiting for
        /// callbacks. The library takes the PIN before the PUK, the reverse of this method's
        /// parameter order. INCOMPATIBLE_SUBSCRIPTION is translated as TIMEOUT; any other failure
        /// is translated directly.
        /// </summary>
        public int
            UnBlockSim(string strPUK, string strPIN)
        {
            DetectWanInterface.WCRETURN_CODE wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            try
            {
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                // Resets the PIN/PUK monitor even though this method does not wait on it, so a
                // later wait starts clean.
                ErcSIMStateCallbackMonitor.ResetCounters();

                int iRet = m_BelnoBexCard.SIMVerify(SimUnlockType.SIM, strPIN, strPUK);
                _WriteLogEricssonResult(_GetMethodName(), "SIMVerify.", iRet);

                // PUK verification will never return no errors since it always resets the device as well.
                if (iRet != (int)Errors.NO_ERRORS)
                {
                    // On Dalradex 3605, first time this returns unknown error.
                    if (iRet == (int)Errors.INCOMPATIBLE_SUBSCRIPTION)
                        iRet = (int)Errors.TIMEOUT;

                    // The translated code is what the caller gets; the message lookup that follows
                    // only fills iErr.
                    wcRet = m_gsmToWancom.ErGsmToWancom_WancomError(iRet);

                    int iErr = 0;
                    m_BelnoBexCard.GetErrorMessage(iRet, ref iErr);
                }
                else
                {
                    wcRet = WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
                }

                EricssonLogger.WriteLogBlankLine();
                EricssonLogger.WriteLogEntry(_GetMethodName());
            }
            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                wcRet = WCRETURN_CODE.WC_NOT_SUPPORTED;
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return (int)wcRet;
        }



        /// <summary>
        /// Builds a fresh snapshot. Network status and data counters come from the card; connection
        /// state comes from the cache; signal comes from GetRssiBar; device state comes from the
        /// communicating flag; coverage and roaming are translated from the status just read; and
        /// the radio state is read again. Connection time is always 0, and the byte counters are
        /// cast to int.
        /// </summary>
        public int
            GetConnectionStatus(out WC_CONNECTION_STATUS wcStatus)
        {
            //
            // This function is called a lot from core.
            // 
            //
            // This function will fill in the struct with up-to-date 
            // values directly from the GPRS card.
            // It will return
            // WCRETURN_CODE.WC_ERROR_NONE if the struct is filled in and all is well.

            //
            //  This call should include:
            // - Connect status from the status bar - available from the radio component
            // - How good is the connection for the GPRS icon in the status bar - available from the radio component
            // - Current length of connection elapsed time
            // - How many bytes uploaded so far (it can be reset with a manual reconnection) - available from the radio component
            // - How many bytes received so far (it can be reset with a manual reconnection) - available from the radio component
            // - Outage and show left
            // - Current network/roaming status from the status bar - listen to registration events from the radio component to get this value
            // - duplicate of mtu
            // - What network is connected to - available from the radio component

            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
            // Both card calls share this code, and each is logged right after its call, before the
            // next one overwrites it.
            int iIgnored = (int)Errors.NO_ERRORS;

            // All we are gonna do with this WC_CONNECTION_STATUS struct is to populate it:
            wcStatus = new WC_CONNECTION_STATUS();

            try
            {
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                EricssonLogger.WriteLogEntry(_GetMethodName());
                if (!_Initialized())
                {
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                // This first status read feeds coverage and roaming, but it does not update
                // m_networkStatus.
                NetworkStatus netStatus = m_BelnoBexCard.GetNetworkStatus(ref iIgnored);
                _WriteLogEricssonResult(_GetMethodName(), "GetNetworkStatus. + status:" + netStatus.ToString(), iIgnored);

                DataCount dataCount = m_BelnoBexCard.GetDataCounters(ref iIgnored);
                _WriteLogEricssonResult(_GetMethodName(), "GetDataCounters", iIgnored);

                //
                // wcStatus.nDeviceState
                //                    // Which is called wcStatus.nDeviceState. This indicates the state of the driver in the following ways:
                //            // - WC_WANCON_READY means the driver is initialized, ready and talking to the card
                //            // - WC_WANCON_INITIALISING means the driver is trying to talk to the card
                //            // - WC_WANCON_NOT_INITIALISED means the driver is not 

                GetConnectState(out wcStatus.nConnectionState);

                // Signal comes from the same helper GetSignalStrength uses, so the two report the
                // same values.
                _GetSignalInfo(out wcStatus.sSignalInfo);

                wcStatus.nDeviceState = _GetDeviceState();

                wcStatus.nCoverageMode = m_gsmToWancom.ErGsmToWancom_CoverageMode(netStatus.service);

                wcStatus.nRoamingMode = m_gsmToWancom.ErGsmToWancom_RegistrationMode(netStatus.registration);

                // This is the getting the radio state, not setting.
                wcStatus.nRadioState = _GetRadioState();

                wcStatus.nConnectionTime = 0;

                // The counters come from the card, not from the ConnectionStatistics callback,
                // which only logs.
                wcStatus.nBytesSent = (int)dataCount.TxBytes;

                wcStatus.nBytesReceived = (int)dataCount.RxBytes;

                //there are two ways to get the network name - from the GetNetworkStatus and  GetOperatorDisplayString)
                NetworkStatus netstatus = _GetNetworkStatus();
                // The name comes from a second network read, which also refreshes m_networkStatus.
                // It can therefore differ from the netStatus used for coverage and roaming if the
                // network changed in between.
                wcStatus.strNetworkName = netstatus.OperatorName;
            }

            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
            }

            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }

        /// <summary>
        /// Defaults to ScanningOff, which is what the caller sees when the guard fails or an
        /// exception is caught. Otherwise the card is read on every call.
        /// </summary>
        public int
            GetRadioState(
                out WanRadioStatus nRadioState
                )
        {

            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            nRadioState = WanRadioStatus.ScanningOff;

            try
            {
                if (!_Initialized())
                {
                    // Not opened.
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                EricssonLogger.WriteLogEntry(_GetMethodName());

                nRadioState = _GetRadioState();
            }

            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
            }

            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }


        /// RadioOff: 
        /// If first time after LDR dosn't off, it must be turned on first
        /// Thanks to First time From System connecting
        /// the first call to radio off, always return errorCode = 1015 --> not register network
        public int
            SetRadioState(
                WanRadioStatus nRadioState
                )
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            // Starts non-zero, so modes that never call the card (ScanningOff, On_Permanent and
            // anything else) are reported as WAN_CMD_RESULT_FAIL by the check after the switch.
            int iRet = 100; // bad value for initialization.

            try
            {
                if (!_Initialized())
                {
                    // Not opened.
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                EricssonLogger.WriteLogEntry(_GetMethodName());

                switch (nRadioState)
                {
                    case WanRadioStatus.Off:
                        // Off is sent as radio false with minimum functionality mode, not as a
                        // plain off.
                        iRet = m_BelnoBexCard.SetRadioState(false, RadioMode.MinimumFunctionality);
                        _WriteLogEricssonResult(_GetMethodName(), "SetRadioState.", iRet);
                        break;

                    case WanRadioStatus.On:
                        // 'flight' mode won't be implemented , this is an action for case WanRadioStatus.Off 
                        iRet = m_BelnoBexCard.SetRadioState(true);
                        // On is a plain radio-on request with the library's default mode.
                        _WriteLogEricssonResult(_GetMethodName(), "SetRadioState.", iRet);
                        break;

                    case WanRadioStatus.ScanningOff:
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Ericsson API does not support setting the radio state to " + WanRadioStatus.ScanningOff);
                        break;

                    case WanRadioStatus.On_Permanent:
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Ericsson API does not support setting the radio state to " + WanRadioStatus.On_Permanent);
                        break;

                    default:
                        EricssonLogger.WriteLogMessage(_GetMethodName(), "Ericsson API does not support setting the radio state to " + WanRadioStatus.ScanningOff);
                        break;

                }

                // Any non-zero card code, or the initial value left by an unsupported mode,
                // becomes WAN_CMD_RESULT_FAIL.
                if (0 != iRet)
                {
                    _WriteLogEricssonResult(_GetMethodName(), "Error SetRadioState.", iRet);
                    nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_FAIL;
                }

            }

            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED; // failure
            }

            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }


        /// <summary>
        /// Guarded wrapper over _GetSignalInfo. When the guard fails or an exception is caught, the
        /// struct stays as freshly constructed.
        /// </summary>
        public int GetSignalStrength(out WC_SIGNAL_INFO wcSignalInfo)
        {


            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            // This struct is defined in in jupiter.hpp:
            //typedef struct WC_SIGNAL_INFO	{  	
            //    int nSignalbar;					//used by GSM ,it value from 0~100
            //    int nSignalDbm;					//in DBM, it use to used by cdma 
            //    int nSignalPerc;					//in percent , i think GSM,it can used
            //} WC_SIGNAL_INFO, *WC_SIGNAL_INFO_PTR;

            // All we are gonna do with this WC_SIGNAL_INFO struct is to populate it:
            wcSignalInfo = new WC_SIGNAL_INFO();

            try
            {
                if (!_Initialized())
                {
                    // Not opened.
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                EricssonLogger.WriteLogEntry(_GetMethodName());
                _GetSignalInfo(out wcSignalInfo);
            }
            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
            }

            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }


        /// <summary>
        /// Device state, roaming and coverage come from m_networkStatus as cached before this call.
        /// Only afterwards is the network read again for the name, which also updates the cache for
        /// the next call.
        /// </summary>
        public int
            GetServiceCoverage(
             out WC_COVERAGE_STATUS sCoverageStatus
             )
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;

            // This struct is defined in in jupiter.hpp:
            // 	typedef struct _WC_COVERAGE_STATUS
            //{
            //    WCRETURN_CODE nDeviceState;               // indicate connect state, so including carrier, network wakeup,etc. to refer WC_DEVICE_STATUS
            //    WANCOM_ROAMING_MODE nRoamingMode;         // Currrently RoamingMode
            //   int nSignalbar;                           // indicate signal bar 
            //    WANCOM_COVERAGE_MODE    ncoverageMode;    //	coverage  mode, used where register network.
            //    char szNetworkName[50];
            //}

            // All we are gonna do with this WC_COVERAGE_STATUS struct is to populate it:
            sCoverageStatus = new WC_COVERAGE_STATUS();

            try
            {
                if (!_Initialized())
                {
                    // Not opened.
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }

                EricssonLogger.WriteLogEntry(_GetMethodName());

                // hasService alone decides: true gives WC_WANCON_READY, false gives
                // WC_WANCON_NOT_IN_CONTROL. Before any status has been received or read, the
                // default is false, so the result is not in control.
                if (true == m_networkStatus.hasService)
                {
                    sCoverageStatus.nDeviceState = WCRETURN_CODE.WC_WANCON_READY;
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Has service.");
                }
                else
                {
                    sCoverageStatus.nDeviceState = WCRETURN_CODE.WC_WANCON_NOT_IN_CONTROL;
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Does not have service.");
                }
                sCoverageStatus.nRoamingMode = m_gsmToWancom.ErGsmToWancom_RegistrationMode(m_networkStatus.registration);
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Wancom status: " + sCoverageStatus.nRoamingMode.ToString());

                sCoverageStatus.ncoverageMode = m_gsmToWancom.ErGsmToWancom_CoverageMode(m_networkStatus.service);
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Wancom coverage: " + sCoverageStatus.ncoverageMode.ToString());
                
                // This read refreshes m_networkStatus, so the next GetServiceCoverage call sees
                // newer values than this one used.
                NetworkStatus netstatus = _GetNetworkStatus();
                sCoverageStatus.szNetworkName = netstatus.OperatorName;
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Network name: " + sCoverageStatus.szNetworkName);
            }
            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }

        /// <summary>
        /// Maps registration to activation. Home or roaming gives WC_ACTIVATED; not searching or
        /// denied gives WC_NOT_ACTIVATED; searching gives WC_NOT_CONFIGURED; Unknown or any other
        /// value keeps WC_OTHER_ERROR. The source is the cached status once a network status
        /// callback has arrived, otherwise a direct query to the card.
        /// </summary>
        public int
            GetActivationState(
            out WC_ActivationState nActivationState
            )
        {
            int nRet = (int)WCRETURN_CODE.WAN_CMD_RESULT_SUCCESS;
            EricssonLogger.WriteLogEntry(_GetMethodName());
            // Not all values of WC_ActivationState are returned here.
            nActivationState = WC_ActivationState.WC_OTHER_ERROR;

            int iIgnored = (int)Errors.NO_ERRORS;

            try
            {
                if (!_Initialized())
                {
                    // Not opened.
                    return (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
                }


                NetworkStatus netstatus;

                if (m_bGotNetworkStatusEvent)
                {
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Message Network status rcv ");
                    netstatus = m_networkStatus;
                }
                else
                {
                    EricssonLogger.WriteLogMessage(_GetMethodName(), "Call  GetNetworkStatus");
                    // This direct query does not update m_networkStatus, so the cache stays as the
                    // callbacks left it.
                    netstatus = m_BelnoBexCard.GetNetworkStatus(ref iIgnored);
                    _WriteLogEricssonResult(_GetMethodName(), "GetNetworkStatus", iIgnored);
                }

                nActivationState = WC_ActivationState.WC_OTHER_ERROR; // out of service
                switch (netstatus.registration)
                {
                    case RegistrationType.HomeNetwork:
                    case RegistrationType.RoamingNetwork:
                        nActivationState = WC_ActivationState.WC_ACTIVATED;
                        break;

                    case RegistrationType.NotregisteredNotsearching:
                    case RegistrationType.SearchDenied:
                        nActivationState = WC_ActivationState.WC_NOT_ACTIVATED;
                        break;

                    case RegistrationType.Notregistered_SearchingNetwork:
                        nActivationState = WC_ActivationState.WC_NOT_CONFIGURED;
                        break;

                    case RegistrationType.Unknown:
                        nActivationState = WC_ActivationState.WC_OTHER_ERROR;
                        break;
                }
                EricssonLogger.WriteLogMessage(_GetMethodName(), "BelnoBex: " + netstatus.registration.ToString() + " --- Wancom: " + nActivationState.ToString() );

            }
            catch (Exception exc)
            {

                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                nRet = (int)WCRETURN_CODE.WC_NOT_SUPPORTED;
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return nRet;
        }

        /// <summary>
        /// Finds the driver version through the registry in two hops. For a known hardware id, it
        /// opens that device's USB enum key, takes the first instance subkey, and reads its
        /// "driver" value. It then opens that path under the control class key and reads
        /// DriverVersion. An unknown id, a missing key or value, or no instance subkeys all give an
        /// empty string; exceptions are logged, not thrown.
        /// </summary>
        private string _GetDriverVersion(DetectWanInterface.WanHardwareId m_HWID)
        {
            bool bKeyToUse = false;
            string szDriverVersion = "";
            string szDriverKey = "";
            RegistryKey myRegistryKey1 = null;
            RegistryKey baseRegistryKey = null;
            
            // Every key opened below is under HKEY_LOCAL_MACHINE.
            baseRegistryKey = Registry.LocalMachine;
            try
            {
                if (m_HWID == WanHardwareId.F5521gw)
                {
                    myRegistryKey1 = baseRegistryKey.OpenSubKey(REGKEY_F5521GW);
                    bKeyToUse = true;
                }

                else if (m_HWID == WanHardwareId.F3607gw)
                {
                    myRegistryKey1 = baseRegistryKey.OpenSubKey(REGKEY_F3607GW);
                    bKeyToUse = true;
                }

                else if (m_HWID == WanHardwareId.F3607gwVodafone)
                {
                    myRegistryKey1 = baseRegistryKey.OpenSubKey(REGKEY_F3607GW_VODAFONE);
                    bKeyToUse = true;
                }

                else if (m_HWID == WanHardwareId.H5321gw)
                {
                    myRegistryKey1 = baseRegistryKey.OpenSubKey(REGKEY_H5321GW);
                    bKeyToUse = true;
                }

                else if (m_HWID == WanHardwareId.N5321gw)
                {
                    myRegistryKey1 = baseRegistryKey.OpenSubKey(REGKEY_N5321GW);
                    bKeyToUse = true;
                }

                if (myRegistryKey1 != null)
                {
                    if (bKeyToUse)
                    {
                        RegistryKey registryKey2 = null;

                        // Only the first instance subkey is used, so if several instances exist,
                        // the version comes from whichever name GetSubKeyNames lists first.
                        if (myRegistryKey1.SubKeyCount >= 1) //Used to count the sub keys
                        {
                            try
                            {
                                registryKey2 = myRegistryKey1.OpenSubKey(myRegistryKey1.GetSubKeyNames()[0]);
                                szDriverKey = registryKey2.GetValue("driver").ToString();

                                // With the driver key, we can look up the driver version, which I haven't found any other way to do.
                                myRegistryKey1 = baseRegistryKey.OpenSubKey(REGKEY_CONTROL_CLASS);
                                // The "driver" value is a path relative to the control class key,
                                // so opening it there reaches the driver's own settings, which
                                // hold DriverVersion.
                                registryKey2 = myRegistryKey1.OpenSubKey(szDriverKey);
                                szDriverVersion = registryKey2.GetValue("DriverVersion").ToString();
                            }
                            catch (Exception exc)
                            {
                                EricssonLogger.WriteLogException(_GetMethodName(), exc);
                            }
                            finally
                            {
                                if (registryKey2 != null)
                                    registryKey2.Close();
                                if (myRegistryKey1 != null)
                                    myRegistryKey1.Close();
                            }
                        }

                        if (registryKey2 != null)
                            registryKey2.Close();
                        if (myRegistryKey1 != null)
                            myRegistryKey1.Close();
                    }
                }
            }

            catch (Exception exc)
            {
                EricssonLogger.WriteLogException(_GetMethodName(), exc);
            }

            finally
            {
                if (myRegistryKey1 != null)
                    myRegistryKey1.Close();
            }

            return szDriverVersion;
        }












        #endregion

        #region GetConnectionStatus helper functions



        /// <summary>
        /// Reads the radio as a bool and lets ErGsmToWancom_RadioState turn it into the host enum;
        /// the error code is only logged. A null device throws here, so public callers guard first,
        /// and IsReady relies on its own catch.
        /// </summary>
        private DetectWanInterface.WanRadioStatus _GetRadioState()
        {
            DetectWanInterface.WanRadioStatus wanRadioStatus;

            int iIgnored = 0;
            bool bRadioStatus;

            EricssonLogger.WriteLogEntry(_GetMethodName());

            /// 
            // Radiostatus will return on off off_permanent
            bRadioStatus = m_BelnoBexCard.GetRadioState(ref iIgnored);

            _WriteLogEricssonResult(_GetMethodName(), "GetRadioState: " + bRadioStatus.ToString(), iIgnored);

            wanRadioStatus = m_gsmToWancom.ErGsmToWancom_RadioState(bRadioStatus);
            
            EricssonLogger.WriteLogExit(_GetMethodName());
            return wanRadioStatus;
        }


        /// <summary>
        /// Reports only whether the card is communicating, as the last callback left it. No card
        /// call is made.
        /// </summary>
        private WCRETURN_CODE
            _GetDeviceState()
        {
            EricssonLogger.WriteLogEntry(_GetMethodName());

            WCRETURN_CODE wcRet;
            if (m_bIsCommunicatingWithCard)
            {
                EricssonLogger.WriteLogMessage(_GetMethodName(), "Communicating with WWAN card. Returning WCRETURN_CODE.WC_WANCON_READY");
                wcRet = WCRETURN_CODE.WC_WANCON_READY;
            }
            else
            {
                EricssonLogger.WriteLogMessage(_GetMethodName(), "NOT Communicating with WWAN card. Return WCRETURN_CODE.WC_WANCON_NOT_IN_CONTROL.");
                wcRet = WCRETURN_CODE.WC_WANCON_NOT_IN_CONTROL;
            }

            EricssonLogger.WriteLogExit(_GetMethodName());

            return wcRet;
        }


        /// <summary>
        /// Every call overwrites m_networkStatus, so direct reads and callbacks share a single
        /// cache in which the last writer wins.
        /// </summary>
        private NetworkStatus _GetNetworkStatus()
        {
            int iErr = (int)Errors.NO_ERRORS;

            EricssonLogger.WriteLogEntry(_GetMethodName());

            // Could have bitwise flag for network operator + status + (lac + cell id)				
            NetworkStatus netStatus;
            netStatus = m_BelnoBexCard.GetNetworkStatus(ref iErr);

            m_networkStatus = netStatus;

            _WriteLogEricssonResult(_GetMethodName(), netStatus, iErr);

            EricssonLogger.WriteLogExit(_GetMethodName());
            
            return netStatus;
        }

        /// <summary>
        /// The percentage assumes five bars. For example, 3 bars gives 3 / 5 * 100 = 60, and 0 bars
        /// gives 0; any fraction is truncated by the int cast. dBm is not available through this
        /// API and is left at 0.
        /// </summary>
        private void _GetSignalInfo(out WC_SIGNAL_INFO wcSignalInfo)
        {
            int nSignalbar;
            int nSignalPerc;

            EricssonLogger.WriteLogEntry(_GetMethodName());

            int iErr = (int)Errors.NO_ERRORS;

            nSignalbar = m_BelnoBexCard.GetRssiBar(ref iErr);
            wcSignalInfo.nSignalbar = nSignalbar;
            wcSignalInfo.nSignalDbm = 0;   // Docs don't specify this so just return 0

            // Not sure if this is the way to do that
            double temp = ((double)nSignalbar / 5) * 100;
            nSignalPerc = (int)temp;

            wcSignalInfo.nSignalPerc = nSignalPerc;

            string strDebug = "Num bars: " + wcSignalInfo.nSignalbar.ToString() + "  ---  Dbm: (Not available through API)  ---  Percent: " + wcSignalInfo.nSignalPerc.ToString();
            EricssonLogger.WriteLogMessage(_GetMethodName(), strDebug);
            
            EricssonLogger.WriteLogExit(_GetMethodName());
        }

        // This is called from IsReady, because when we try the GetIMEI call and we are not communicating with the card, 
        // we can get an error telling us if the card is there or not.
        private WCRETURN_CODE _GetIsReadyState()
        {
            // Starts out ready. Only NO_DEVICE (no card installed) and NO_DEVICE_ACCESS (not in
            // control) from the IMEI read change the result, so any other error still reports
            // WC_WANCON_READY.
            WCRETURN_CODE wcRet = WCRETURN_CODE.WC_WANCON_READY;
            int iErr = 0;
            string szIMEI = m_BelnoBexCard.GetIMEI(ref iErr);

            Errors infoRet = (Errors)iErr;

            if (infoRet != Errors.NO_ERRORS)
            {
                switch (infoRet)
                {
                    case Errors.NO_DEVICE:
                        wcRet = WCRETURN_CODE.WC_NO_CARD_INSTALLED;
                        break;

                    case Errors.NO_DEVICE_ACCESS:
                        wcRet = WCRETURN_CODE.WC_WANCON_NOT_IN_CONTROL;
                        break;
                }
            }

            return wcRet;
        }

        #endregion

        #region Helper methods


        /// <summary>
        /// Fails only when there is no device handle. When the handle exists but the card is not
        /// communicating, it runs IsReady, which can block for about 70 seconds, and still returns
        /// true whatever IsReady found, so the caller carries on.
        /// </summary>
        private bool _Initialized()
        {
            bool bRet = true;
            EricssonLogger.WriteLogEntry(_GetMethodName());

            if (null == m_BelnoBexCard)
            {
                bRet = false;
                EricssonLogger.WriteLogMessage(_GetMethodName(), "You must call ErInitailize before calling this method.");
            }
            else if( false == m_bIsCommunicatingWithCard )
            {
                IsReady();
            }
            EricssonLogger.WriteLogExit(_GetMethodName());

            return bRet;
        }

        /// <summary>
        /// Builds the numeric MCC+MNC from the IMSI once and caches it. The IMSI is read up to six
        /// times, with a 2-second sleep between empty results. MCCs in the list take six digits
        /// directly; all others take the three-digit MCC plus the two-digit MNC with a 0 in front,
        /// so both styles compare as six digits. Fewer than five characters leaves 0, and the next
        /// call tries again.
        /// </summary>
        private void _SetMccMnc()
        {
            int iErr = (int)Errors.NO_ERRORS;

            // This is the lone method where it's ok to reset our local values.
            if (0 == m_nMccMnc)
            {
                string strImsi = "";

                bool bFound = false;
                int iTryCount = 0;
                while (!bFound)
                {
                    strImsi = _GetEmptyStringIfNull(m_BelnoBexCard.GetIMSI(ref iErr));
                    _WriteLogEricssonResult(_GetMethodName(), "GetIMSI", iErr);

                    // At most six reads: after the fifth empty result iTryCount is 5, so the sixth
                    // read ends the loop whatever it returns.
                    if (strImsi.Length > 0 || iTryCount > 4)
                        bFound = true;
                    else
                    {
                        ++iTryCount;
                        Thread.Sleep(2000); // wait for 2 secs
                    }
                }
                
                if (strImsi.Length >= 5)
                {
                    string strMCMCNC = "";
                    string mnc = "";

                    // The first three digits of an IMSI are the mobile country code, which decides
                    // how many MNC digits are taken.
                    string mcc = strImsi.Substring(0, 3);
                    switch (mcc)
                    {
                        case "302":
                        case "310":
                        case "311":
                        case "316":
                        case "332":
                        case "338":
                        case "342":
                        case "344":
                        case "348":
                        case "352":
                        case "356":
                        case "358":
                        case "360":
                        case "364":
                        case "366":
                        case "372":
                        case "722":
                        case "732":
                            // For thse above, there is no extra O to add.
                            strMCMCNC = strImsi.Substring(0, 6);
                            break;
                        default:
                            // RAN files of Ericsson we need to add an extra '0'
                            mnc = strImsi.Substring(3, 2);
                            mnc = "0" + mnc;
                            strMCMCNC = mcc + mnc;
                            break;
                    }
                    // The six-digit string becomes the integer GetCarrierID switches on and
                    // GetWanProperties reports.
                    m_nMccMnc = Convert.ToInt32(strMCMCNC);
                }
                else
                {
                    // If it hasn't been set before, and we can't get it now.
                    m_nMccMnc = 0;
                }
            }
        }

        /// <summary>
        /// Frame 1 is the method that called this helper, so each method logs under its own name.
        /// When logging is off, it returns an empty string without building a stack frame.
        /// </summary>
        private string _GetMethodName()
        {
            string strGetMethodName;

            try
            {
                if( false == EricssonLogger.IsLogging() )
                {
                    return "";
                }
                
                StackFrame sf = new StackFrame(1, true);
                new StackTrace(sf);
                strGetMethodName = sf.GetMethod().Name;
            }
            catch (Exception)
            {
                strGetMethodName = "(Error getting method name)";
            }

            return strGetMethodName;
        }

        /// <summary>
        /// Lowers the cached PIN attempts by one, never below 0. For example, 1 becomes 0 and then
        /// stays 0 on further failures.
        /// </summary>
        private void _SimUnlockFailed()
        {
            
            // If it fails to unlock, then decrement retry count.
            if (m_SimLockedRetryCount > 0)
                m_SimLockedRetryCount--;

        }

        /// <summary>
        /// Same floor-at-zero decrement, applied to the PUK fallback count that GetSIMStatus
        /// reports when GetPinInformation fails in the Puk state.
        /// </summary>
        public void _SimUnblockFailed()
        {
            // If it fails to unblock, then decrement unblock retry count.
            if (m_SimBlockedRetryCount > 0)
                m_SimBlockedRetryCount--;

        }

        #endregion
    }


}

using System.Timers;
using DetectWanInterface;

namespace BelnoBex
{
	/// <summary>
	/// Converts native ERICSSON types to Wancom types
	/// </summary>
    public class ErGsmToWancom2
	{
        public ErGsmToWancom2()
        { 
        }

        public Ericsson.MBM.ConnectionState ErWancomToGsm_ConnectState(DetectWanInterface.WC_ConnectionState nConnectState)
        {
            Ericsson.MBM.ConnectionState connectState;
            connectState = Ericsson.MBM.ConnectionState.Connected;
            return connectState;
        }

        /// <summary>
        /// Converts from GSM SIM status types to Wancom SIM status types
        /// </summary>
        /// <param name="mode">GSM SIM status</param>
        /// <returns>Wancom SIM status</returns>
        public DetectWanInterface.SimStatus ErGsmToWancom_SIMStatus(Ericsson.MBM.LockType lockType)
        {
            // Every path assigns a value, because the default branch also catches integers cast
            // into LockType that have no named member.
            DetectWanInterface.SimStatus simStatus = DetectWanInterface.SimStatus.Unknown;

            // PH_NET_PIN and any unlisted lock type both give Unknown, so callers cannot tell a
            // network PIN lock apart from an unrecognized value.
            switch (lockType)
            {
                case Ericsson.MBM.LockType.SIM:             simStatus = SimStatus.SimNotInserted; break;
                case Ericsson.MBM.LockType.Unknown:         simStatus = SimStatus.Unknown; break;
                case Ericsson.MBM.LockType.PH_FSIM:         simStatus = SimStatus.PhoneToSimLocked; break;
                case Ericsson.MBM.LockType.PH_NETSUB_PIN:   simStatus = SimStatus.PukRequired; break;
                case Ericsson.MBM.LockType.READY:           simStatus = SimStatus.Ok; break;
                case Ericsson.MBM.LockType.PH_NET_PIN:      simStatus = SimStatus.Unknown; break;
                default:                                    simStatus = SimStatus.Unknown; break;
            }

            return simStatus;
        }

        /// <summary>
        /// Converts from GSM Radio status types to Wancom radio status type
        /// </summary>
        /// <param name="mode">GSM radio status</param>
        /// <returns>Wancom radio status</returns>
        public DetectWanInterface.WanRadioStatus ErGsmToWancom_RadioState(bool bRadioOn)
        {
            WanRadioStatus radioStatus;
            if (bRadioOn)
                radioStatus = DetectWanInterface.WanRadioStatus.On;
            else
                radioStatus = DetectWanInterface.WanRadioStatus.Off;

            return radioStatus;
        }

        /// <summary>
        /// Converts from GSM registration status types to Wancom Roaming status
        /// </summary>
        /// <param name="nState">GSM registration status type</param>
        /// <returns>Wancom Roaming status</returns>
        public WC_RoamingState ErGsmToWancom_RegistrationMode(Ericsson.MBM.RegistrationType registrationType)
        {
            // Any registration type other than Home or Roam keeps the start value, so every other
            // registration state is reported as HomeNetwork, never as Roaming.
            WC_RoamingState roamingState = WC_RoamingState.HomeNetwork;

            switch (registrationType)
            {
                case Ericsson.MBM.RegistrationType.Home:		roamingState = WC_RoamingState.HomeNetwork; break;
                case Ericsson.MBM.RegistrationType.Roam:		roamingState = WC_RoamingState.Roaming; break;
            }

            return roamingState;
        }

        /// <summary>
        /// Gets Wancom connection status as string
        /// </summary>
        /// <param name="nConnectState">Wancom connection status as enumeration</param>
        /// <returns>Wancom connection status as string</returns>
        public string GetWancomConnectStateString(WC_ConnectionState nConnectState)
        {
            string stringConnectState;

            // Each returned string equals the enum member name. Unlisted values, including casts
            // of unnamed integers, give "WC_STATE_UNKNOWN", the same text as the real unknown
            // state.
            switch (nConnectState)
            {
                case WC_ConnectionState.WC_NOT_CONNECTED:		    stringConnectState = "WC_NOT_CONNECTED"; break;
                case WC_ConnectionState.WC_CONNECTED:			    stringConnectState = "WC_CONNECTED"; break;
                case WC_ConnectionState.WC_STATE_UNKNOWN:		    stringConnectState = "WC_STATE_UNKNOWN"; break;
                case WC_ConnectionState.WC_CONNECTED_IDLE:			stringConnectState = "WC_CONNECTED_IDLE"; break;
                case WC_ConnectionState.WC_CONNECTING:			    stringConnectState = "WC_CONNECTING"; break;
                case WC_ConnectionState.WC_DISCONNECTING:			stringConnectState = "WC_DISCONNECTING"; break;
                case WC_ConnectionState.WC_STATE_BUSY:			    stringConnectState = "WC_STATE_BUSY"; break;
                case WC_ConnectionState.WC_READY:				    stringConnectState = "WC_READY"; break;
                case WC_ConnectionState.WC_SCANNING:				stringConnectState = "WC_SCANNING"; break;
                default:										    stringConnectState = "WC_STATE_UNKNOWN"; break;
            }

            return stringConnectState;
        }

        /// <summary>
        /// Converts GSM ServiceType to Wancom coverage mode
        /// </summary>
        /// <param name="serviceType">Network service type</param>
        /// <returns>Current coverage mode</returns>
        public DetectWanInterface.WC_CoverageMode ErGsmToWancom_CoverageMode(Ericsson.MBM.ServiceType serviceType)
        {
            DetectWanInterface.WC_CoverageMode coverageMode = DetectWanInterface.WC_CoverageMode.WC_MODE_UNKNOWN;

            // Unknown and unlisted service types both give WC_MODE_UNKNOWN. Wcdma is reported
            // under the UMTS name.
            switch (serviceType)
            {
                case Ericsson.MBM.ServiceType.Unknown:		coverageMode = DetectWanInterface.WC_CoverageMode.WC_MODE_UNKNOWN; break;
                case Ericsson.MBM.ServiceType.Gsm:			coverageMode = DetectWanInterface.WC_CoverageMode.WC_MODE_GSM; break;
                case Ericsson.MBM.ServiceType.GsmCompact:	coverageMode = DetectWanInterface.WC_CoverageMode.WC_MODE_GSM_COMPACT; break;
                case Ericsson.MBM.ServiceType.Wcdma:			coverageMode = DetectWanInterface.WC_CoverageMode.WC_MODE_UMTS; break;
                case Ericsson.MBM.ServiceType.Edge:			coverageMode = DetectWanInterface.WC_CoverageMode.WC_MODE_EDGE; break;
                case Ericsson.MBM.ServiceType.Gprs:			coverageMode = DetectWanInterface.WC_CoverageMode.WC_MODE_GPRS; break;
                default:                                    coverageMode = DetectWanInterface.WC_CoverageMode.WC_MODE_UNKNOWN; break;
            }
            return coverageMode;
        }

        /// <summary>
        /// Converts GSM SIM error to Wancom SIM status
        /// </summary>
        /// <param name="iError">General GSM error</param>
        /// <returns>Error converted from GSM to Wancom</returns>
        public DetectWanInterface.SimStatus ErGsmToWancom_GeneralSIMError(int iError)
        {
            // The cast never throws, since any int is accepted. Codes without a named Errors
            // member go to the default branch.
            Errors e_InternalError = (Errors)iError;
            SimStatus simStatus = SimStatus.Unknown;

            switch (e_InternalError)
            {
                // NO_SIM_CARD_ACCESS gives Unknown here but WC_SIM_FAILURE in
                // ErGsmToWancom_WancomError. Keep both mappings in step when changing either.
                case Errors.NO_SIM_CARD_ACCESS:       simStatus = SimStatus.Unknown; break;
                case Errors.SIM_ALREADY_UNLOCKED:     simStatus = SimStatus.Ok; break;
                // A rejected PIN is reported as a SIM that still needs a PIN.
                case Errors.NOT_VALID_PIN_CODE:       simStatus = SimStatus.PinRequired; break;
                case Errors.SIM_NOT_INSERTED:         simStatus = SimStatus.SimNotInserted; break;
                case Errors.SIM_PIN_REQUIRED:         simStatus = SimStatus.PinRequired; break;
                case Errors.SIM_PUK_REQUIRED:         simStatus = SimStatus.PukRequired; break;
                case Errors.SIM_FAILURE:              simStatus = SimStatus.SimFailure; break;
                default:                              simStatus = SimStatus.Unknown; break;
            }
            return simStatus;
        }

        /// <summary>
        /// Gets SIM lock/unlock specific Wancom error code and converts it to Wancom error code
        /// </summary>
        /// <param name="bSimLockEnabled">TRUE for SIM lock ON or FALSE for SIM lock OFF returned by API either by callback or explicit query</param>
        /// <param name="bEnabledType">Flag to know if we try to find the SIM lock status or SIM lock disabled</param>
        /// <returns>Wancom error code</returns>
        public WCRETURN_CODE ErGsmToWancom_GetSimLock(bool bSimLockEnabled, bool bEnabledType)
        {
            WCRETURN_CODE wancomError;
            // This start value is always overwritten, because the two flags cover all four
            // combinations below.
            wancomError = DetectWanInterface.WCRETURN_CODE.WC_CANNOT_GET_CURRENT_SIMLOCK_STATE;

            // The result is success only when the reported lock state matches the requested one:
            // an enable request with the lock on, or a disable request with the lock off. Any
            // mismatch is reported as a wrong PIN. For example, bEnabledType = true and
            // bSimLockEnabled = false give WC_INCORRECT_PIN_CODE.
            if (bEnabledType)
            {
                if (bSimLockEnabled)
                {
                    wancomError = DetectWanInterface.WCRETURN_CODE.WC_NO_ERROR;
                }
                else
                {
                    wancomError = DetectWanInterface.WCRETURN_CODE.WC_INCORRECT_PIN_CODE;
                }
            }
            else
            {
                if (bSimLockEnabled)
                {
                    wancomError = DetectWanInterface.WCRETURN_CODE.WC_INCORRECT_PIN_CODE;
                }
                else
                {
                    wancomError = DetectWanInterface.WCRETURN_CODE.WC_NO_ERROR;
                }
            }

            return wancomError;
        }

        /// <summary>
        /// Converts GSM SIM API specific error to Wancom error
        /// </summary>
        /// <param name="lockType">Current state known by Wancom API</param>
        /// <returns>Wancom error</returns>
        public WCRETURN_CODE ErGsmToWancom_GeneralSIMWancomSpecificError(Ericsson.MBM.LockType lockType)
        {
            WCRETURN_CODE wancomError;
            wancomError = DetectWanInterface.WCRETURN_CODE.WC_NO_ERROR;

            // PH_NET_PIN has no case here, so it ends in the default,
            // WC_CANNOT_GET_CURRENT_SIMLOCK_STATE. ErGsmToWancom_SIMStatus reports it as Unknown
            // instead.
            switch (lockType)
            {
                case Ericsson.MBM.LockType.READY:	        wancomError = DetectWanInterface.WCRETURN_CODE.WC_NO_ERROR; break; //Sim code is immediately available
                case Ericsson.MBM.LockType.SIM:				wancomError = DetectWanInterface.WCRETURN_CODE.WC_NETWORK_LOCKED; break;
                case Ericsson.MBM.LockType.Unknown:         wancomError = DetectWanInterface.WCRETURN_CODE.WC_CANNOT_GET_CURRENT_SIMLOCK_STATE; break; //The SIM wancomError is unknown or SIM locked globally
                case Ericsson.MBM.LockType.PH_FSIM:		    wancomError = DetectWanInterface.WCRETURN_CODE.WC_SIM_LOCKED; break;
                case Ericsson.MBM.LockType.PH_NETSUB_PIN:	wancomError = DetectWanInterface.WCRETURN_CODE.WC_SIM_PUK_LOCKED; break;
                default:									wancomError = DetectWanInterface.WCRETURN_CODE.WC_CANNOT_GET_CURRENT_SIMLOCK_STATE; break;
            }

            return wancomError;
        }

        /// <summary>
        /// Converts GSM SIM API specific error to Wancom error
        /// </summary>
        /// <param name="iError"></param>
        /// <returns>Error converted from GSM to Wancom</returns>
        public WCRETURN_CODE ErGsmToWancom_WancomError(int iError)
        {
            // Codes with no case map to WC_CANNOT_GET_CURRENT_SIMLOCK_STATE, even when the code
            // has nothing to do with the SIM.
            Errors e_InternalError = (Errors)iError;
            WCRETURN_CODE wancomError = DetectWanInterface.WCRETURN_CODE.WC_NO_ERROR;

            switch (e_InternalError)
            {
                // NO_ERRORS and the three "already" codes (unlocked, lock enabled, lock disabled)
                // are the only paths to success. The "already" codes count as success because the
                // SIM is already in the wanted state.
                case Errors.NO_ERRORS:							    wancomError = DetectWanInterface.WCRETURN_CODE.WC_NO_ERROR; break;
                case Errors.UNKNOWN:							    wancomError = DetectWanInterface.WCRETURN_CODE.WC_INVALID_PARAMETERS; break;
                case Errors.TIMEOUT:							    wancomError = DetectWanInterface.WCRETURN_CODE.WC_COMMAND_TIMED_OUT; break;
                case Errors.API_NOT_READY_FOR_OPERATION:	        wancomError = DetectWanInterface.WCRETURN_CODE.WC_API_NOT_READY_FOR_OPERATION; break;
                case Errors.NO_DEVICE:						        wancomError = DetectWanInterface.WCRETURN_CODE.WC_UNKNOWN_HANDLE; break;
                case Errors.NO_SIM_CARD_ACCESS:				        wancomError = DetectWanInterface.WCRETURN_CODE.WC_SIM_FAILURE; break;
                case Errors.SIM_ALREADY_UNLOCKED:			        wancomError = DetectWanInterface.WCRETURN_CODE.WC_NO_ERROR; break; //Sim code is immediately available
                case Errors.NOT_VALID_PIN_CODE:				        wancomError = DetectWanInterface.WCRETURN_CODE.WC_INCORRECT_PIN_CODE; break;
                case Errors.SIM_NOT_INSERTED:				        wancomError = DetectWanInterface.WCRETURN_CODE.WC_SIM_NOT_PRESENT; break;
                case Errors.SIM_PIN_REQUIRED:				        wancomError = DetectWanInterface.WCRETURN_CODE.WC_SIM_LOCKED; break;
                case Errors.SIM_PUK_REQUIRED:				        wancomError = DetectWanInterface.WCRETURN_CODE.WC_SIM_PUK_LOCKED; break;
                case Errors.SIM_FAILURE:					        wancomError = DetectWanInterface.WCRETURN_CODE.WC_SIM_FAILURE; break;
				case Errors.SIM_LOCKED:						        wancomError = DetectWanInterface.WCRETURN_CODE.WC_SIM_LOCKED; break;
				case Errors.SIM_LOCK_ALREADY_ENABLED:		        wancomError = DetectWanInterface.WCRETURN_CODE.WC_NO_ERROR; break; //Sim code is immediately available and sim lock already enabled
				case Errors.SIM_LOCK_ALREADY_DISABLED:		        wancomError = DetectWanInterface.WCRETURN_CODE.WC_NO_ERROR; break; //Sim code is immediately available and sim lock already disabled
                // A wrong password is reported with the same code as a wrong PIN.
                case Errors.SIM_INCORRECT_PASSWORD:                 wancomError = DetectWanInterface.WCRETURN_CODE.WC_INCORRECT_PIN_CODE; break; 
                default:                                            wancomError = DetectWanInterface.WCRETURN_CODE.WC_CANNOT_GET_CURRENT_SIMLOCK_STATE; break;
            }
            return wancomError;
        }

        /// <summary>
        /// Converts ConnectionState to Wancom WC_ConnectionState
        /// </summary>
        /// <param name="stateFlags">Connection state returned by the API</param>
        /// <returns>Converted connection state</returns>
        public DetectWanInterface.WC_ConnectionState ErGsmToWancom_ConnectState(Ericsson.MBM.ConnectionState state)
        {
            WC_ConnectionState wc_connectState = WC_ConnectionState.WC_STATE_UNKNOWN;

            // Connecting and the Attach, Auth, Ip and Connect phases all collapse into
            // WC_CONNECTING. Suspended and any unlisted value give WC_STATE_UNKNOWN.
            switch (state)
            {
                case Ericsson.MBM.ConnectionState.Disconnecting:  wc_connectState = WC_ConnectionState.WC_DISCONNECTING; break;
                case Ericsson.MBM.ConnectionState.Disconnected:   wc_connectState = WC_ConnectionState.WC_NOT_CONNECTED; break;
                case Ericsson.MBM.ConnectionState.Connected:      wc_connectState = WC_ConnectionState.WC_CONNECTED; break;
                case Ericsson.MBM.ConnectionState.ConnectAttach:  wc_connectState = WC_ConnectionState.WC_CONNECTING; break;
                case Ericsson.MBM.ConnectionState.ConnectAuth:    wc_connectState = WC_ConnectionState.WC_CONNECTING; break;
                case Ericsson.MBM.ConnectionState.ConnectIp:      wc_connectState = WC_ConnectionState.WC_CONNECTING; break;
                case Ericsson.MBM.ConnectionState.Connect:        wc_connectState = WC_ConnectionState.WC_CONNECTING; break;
                case Ericsson.MBM.ConnectionState.Suspended:      wc_connectState = WC_ConnectionState.WC_STATE_UNKNOWN; break;
                case Ericsson.MBM.ConnectionState.Connecting:     wc_connectState = WC_ConnectionState.WC_CONNECTING; break;
                case Ericsson.MBM.ConnectionState.Disconnect:     wc_connectState = WC_ConnectionState.WC_DISCONNECTING; break;
            }

            return wc_connectState;
        }

        /// <summary>
        /// Converts GSM error to Wancom error during initializartion
        /// </summary>
        /// <param name="iError">General GSM error</param>
        /// <returns>Converted GSM to Wancom error SIM error</returns>
        public int ErGsmToWancom_InitializeError(int iError)
        {
            int iWancomError = 0;

            return iWancomError;
        }
	}
}

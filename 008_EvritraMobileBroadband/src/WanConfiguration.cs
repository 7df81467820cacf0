/*
 * Keeps the application's shared WAN state in static properties that other classes read and write;
 * no instance is ever created. The CarrierId setter works out IsCarrierGsm from the carrier id and
 * from the HardwareId already stored. The capability properties, the friendly-name lookup and the
 * return-code lookup are computed from the stored values on every call. The profile methods read
 * IsCarrierGsm and CarrierContent to build a "/CreateDefaultWANProfile <id>" argument and may
 * launch an external program without waiting for it. Helper methods convert MCC-MNC strings
 * between the 5-digit and 6-digit forms, and Is64BitOS caches one directory check for the life of
 * the process.
 */
using System;
using System.Resources;
using System.IO;
using System.Windows;
using System.Diagnostics;
using Evritra.TVT.Core.Logging;
using System.IO.IsolatedStorage;
using System.Security.Policy;
using Evritra.MobileBroadband.Logging;
using Evritra.MobileBroadband.Strings;
using System.CodeDom.Compiler;
using Microsoft.Win32;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Maintains the state of the application.
    /// </summary>
    public sealed class WanConfiguration
    {
        /// <summary>
        /// Fully qualified program files path for 64-bit systems
        /// </summary>
        public const string ProgramFiles64 = "C:\\Program Files (x86)";
        /// <summary>
        /// Fully qualified program files path for 32-bit systems
        /// </summary>
        public const string ProgramFiles32 = "C:\\Program Files";
        /// <summary>
        /// Replacement token that should be replaced with the Program Files path
        /// </summary>
        public const string ProgramFilesToken = "%PROGRAM_FILES%";

        /// <summary>
        /// Minimum character length of mccmnc before removing leading zeros
        /// </summary>
        private const int MinimumMccmncLength = 4;

        /// <summary>
        /// The required profile creation command line parameter
        /// </summary>
        private const string CreateWanProfileParameter = "/CreateDefaultWANProfile";

        /// <summary>
        /// The name of the Windows 7 WAN profile creation application
        /// </summary>
        private const string Win7WanAppName = "CreateWin7WanProfile.exe";

        /// <summary>
        /// The minimum version of Access Connections we will expect to be available
        /// </summary>
        private const double MinimumAccessConnectionsVersion = 5.6;

        /// <summary>
        /// The name of the Access Connections manager
        /// </summary>
        private const string QcTrayName = "QcTray.exe";

        /// <summary>
        /// The private constructor stops the class from being instantiated. Every member is static,
        /// so all callers in the process share one set of values.
        /// </summary>
        private WanConfiguration()
        {
        }

        public static DetectWanInterface.WC_ActivationState ActivationState
        {
            get;
            set;
        }

        public static int PrlVersion
        {
            get;
            set;
        }

        public static bool IsCarrierSelected
        {
            get;
            set;
        }

        public static string CommandLineMccmnc
        {
            get;
            set;
        }

        public static DetectWanInterface.WanCarrierId CommandLineCarrier
        {
            get;
            set;
        }

        /// <summary>
        /// WanError's try-again handler calls RecheckHardwareSwitchState and RecheckInternetState
        /// through this reference. If it is still null when the button is clicked, the call throws
        /// inside the handler and the exception is only logged.
        /// </summary>
        public static Window1 MainWindow
        {
            get;
            set;
        }

        public static ProvisioningState ProvisioningState
        {
            get;
            set;
        }

        public static ProvisioningFailure ProvisioningFailureReason
        {
            get;
            set;
        }

        public static int ProvisioningErrorCode
        {
            get;
            set;
        }



        // Mccmnc from the card
        // Can also be NULL

        public static string HardwareMccmnc
        {
            get;
            set;
        }

        public static bool WanInitializationCompleted
        {
            get;
            set;
        }

        public static DetectWanInterface.SimStatus WanSimStatus
        {
            get;
            set;
        }

        public static int WanSimRetryCount
        {
            get;
            set;
        }

        /// <summary>
        /// WanError.DetermineError compares this value with INIT_FAILED, with the SIM and PIN codes
        /// and with MCCMNC_MISMATCH to choose the message it shows, so the value stored here
        /// decides which error text the user sees.
        /// </summary>
        public static DetectWanInterface.WanReturnCode LastError
        {
            get;
            set;
        }

        /// <summary>
        /// When this is false, WanError shows the switch-off message with a try-again button, and
        /// clicking the button asks MainWindow to recheck the switch before anything else.
        /// </summary>
        public static bool HardwareSwitchState
        {
            get;
            set;
        }

        /// <summary>
        /// The try-again handler reads this only while HardwareSwitchState is true. A false value
        /// makes it ask MainWindow to recheck the internet connection.
        /// </summary>
        public static bool InternetState
        {
            get;
            set;
        }

        /// <summary>
        /// The profile methods read Mccmnc and CarrierId from this object, and
        /// DoesOverTheAirTargetExist reads ActivateButtonTarget. In the profile methods a null
        /// value throws inside the try block, so they log it and return false.
        /// DoesOverTheAirTargetExist checks for null first.
        /// </summary>
        public static ServiceProviderXmlData CarrierContent
        {
            get;
            set;
        }

        /// <summary>
        /// Backing field for CarrierId. The setter is the only place in this class that writes it,
        /// so IsCarrierGsm is recomputed on every assignment.
        /// </summary>
        private static DetectWanInterface.WanCarrierId m_CarrierId;

        public static ResourceManager ImageResource
        {
            get;
            set;
        }



        // For CDMA there is a 1-to-1 relationship between
        // CarrierId and Mccmnc.

        public static DetectWanInterface.WanCarrierId CarrierId
        {
            get
            {
                return m_CarrierId;
            }

            set
            {
                // The id is stored first; the branches below only work out IsCarrierGsm. They read
                // HardwareId as it is at this moment, so HardwareId has to be set before
                // CarrierId. A later change to HardwareId does not recompute IsCarrierGsm.
                m_CarrierId = value;

                //MC7750 carrier specific update
                if (HardwareId == DetectWanInterface.WanHardwareId.QUALCOMM_MC7750)
                {
                    //set carrier type directly for this hardware
                    IsCarrierGsm = true;
                }
                //QDL901F and EM7345 carrier specific update
                else if (HardwareId == DetectWanInterface.WanHardwareId.QUALCOMM_QDL901F || HardwareId == DetectWanInterface.WanHardwareId.INTEL_EM7345)
                {
                    //set carrier type directly for these hardwares
                    IsCarrierGsm = true;
                }
                else if (value < DetectWanInterface.WanCarrierId.GsmUnknown && value != DetectWanInterface.WanCarrierId.Unknown)
                {
                    // Only ids ordered below GsmUnknown, other than Unknown, count as non-GSM. For
                    // example, on hardware other than the three chipsets above, an id in that
                    // lower range sets false, while Unknown or GsmUnknown sets true.
                    IsCarrierGsm = false;
                }
                else
                {
                    // Unknown and every id from GsmUnknown upward are GSM.
                    IsCarrierGsm = true;
                }
            }
        }

        /// <summary>
        /// The CarrierId setter writes this, but it is also publicly settable, so a direct
        /// assignment holds until the next CarrierId assignment. The profile methods use it to
        /// choose between passing the stripped Mccmnc and passing CarrierContent.CarrierId.
        /// </summary>
        public static bool IsCarrierGsm
        {
            get;
            set;
        }

        /// <summary>
        /// Read by the CarrierId setter, by both capability properties, by
        /// WanHardwareIdFriendlyName and by WanError.DetermineError. DetermineError relies on the
        /// enum order: every id at or below UNKNOWN is treated as no card.
        /// </summary>
        public static DetectWanInterface.WanHardwareId HardwareId
        {
            get;
            set;
        }



        public static string CultureId
        {
            get;
            set;
        }

        /// <summary>
        /// Get flag indicating the hardware is a GSM only chipset
        /// </summary>
        public static bool IsGsmOnlyHardware
        {
            get
            {
                // The result starts true, so any id the switch does not name counts as GSM-only,
                // including READ_ERROR, MC7700 and the Ericsson ids. The listed chipsets plus
                // EM7345, NONE and UNKNOWN give false.
                bool result = true;
                switch (HardwareId)
                {
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL9202:
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL9205:
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL9013:
                    case DetectWanInterface.WanHardwareId.QUALCOMM_MC7750:
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL901F:
                    case DetectWanInterface.WanHardwareId.INTEL_EM7345:
                    case DetectWanInterface.WanHardwareId.NONE:
                    case DetectWanInterface.WanHardwareId.UNKNOWN:
                        result = false;
                        break;
                }

                return result;
            }
        }

        /// <summary>
        /// Returns value indicating whether the hardware we have supports CDMA
        /// </summary>
        public static bool DoesHardwareSupportCdma
        {
            get
            {
                // The result starts false, so only the five listed ids report CDMA support. EM7345
                // therefore gets false from both this property and IsGsmOnlyHardware.
                bool result = false;
                switch (HardwareId)
                {
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL9202:
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL9205:
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL9013:
                    case DetectWanInterface.WanHardwareId.QUALCOMM_MC7750:
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL901F:
                        result = true;
                        break;
                }

                return result;
            }
        }

        public static ActivationChoice SelectedActivationChoice
        {
            get;
            set;
        }

        public static bool KeepRadioOnAtClose
        {
            get;
            set;
        }

        public static DetectWanInterface.WanCarrierId InitializedCarrier
        {
            get;
            set;
        }



        // Device specific items

        public static string Meid
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the friendly name of the detected hardware
        /// </summary>
        /// <returns></returns>
        public static string WanHardwareIdFriendlyName()
        {
            // Callers get this empty string when the switch does not name the id, after the
            // default branch logs the value, and when a resource lookup throws.
            string adapterName = "";

            try
            {
                switch (HardwareId)
                {
                    case DetectWanInterface.WanHardwareId.READ_ERROR:
                        {
                            adapterName = StringResAccess.GetString("IDS_READ_ERROR");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.NONE:
                        {
                            adapterName = StringResAccess.GetString("IDS_WAN_NONE");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.UNKNOWN:
                        {
                            adapterName = StringResAccess.GetString("IDS_UNKNOWN");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.Ericsson_F3507G:
                        {
                            adapterName = StringResAccess.GetString("IDS_ERICSSON_F3507G");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.ERICSSON_F3507GW:
                        {
                            adapterName = StringResAccess.GetString("IDS_ERICSSON_F3507GW");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.WIRELESS_DISABLED:
                        {
                            adapterName = StringResAccess.GetString("IDS_ERICSSON_F3507GW");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL9202:
                        {
                            adapterName = StringResAccess.GetString("IDS_QUALCOMM_QDL9202");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL9205:
                        {
                            adapterName = StringResAccess.GetString("IDS_QUALCOMM_QDL9205");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL9013:
                        {
                            adapterName = StringResAccess.GetString("IDS_QUALCOMM_QDL9013");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.ERICSSON_F5521GW:
                        {
                            adapterName = StringResAccess.GetString("IDS_ERICSSON_F5521GW");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.ERICSSON_H5321GW:
                        {
                            adapterName = StringResAccess.GetString("IDS_ERICSSON_H5321GW");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.ERICSSON_N5321GW:
                        {
                            adapterName = StringResAccess.GetString("IDS_ERICSSON_N5321GW");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.QUALCOMM_MC7750:
                        {
                            adapterName = StringResAccess.GetString("IDS_QUALCOMM_MC7750");
                            break;
                        }
                     case DetectWanInterface.WanHardwareId.QUALCOMM_MC7700:
                        {
                            adapterName = StringResAccess.GetString("IDS_QUALCOMM_MC7700");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.QUALCOMM_QDL901F:
                        {
                            adapterName = StringResAccess.GetString("IDS_QUALCOMM_QDL901F");
                            break;
                        }
                    case DetectWanInterface.WanHardwareId.INTEL_EM7345:
                        {
                            adapterName = StringResAccess.GetString("IDS_INTEL_EM7345");
                            break;
                        }
                    default:
                        CLog.writeError("Unhandled value in switch statement: " + WanConfiguration.HardwareId.ToString(), HokusaiLogInfo.MethodName());
                        break;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return adapterName;
        }

        public static string CarrierNameInSIMCard
        {
            get;
            set;
        }

        public static bool IsEvritraMobileAccessCarrierInUS
        {
            get;
            set;
        }

        public static bool IsEvritraMobileAccessCarrierInEurope
        {
            get;
            set;
        }

        public static bool IsIssueMacheenCommand
        {
            get;
            set;
        }

        //records whether current os is 32 bit.
        public static bool Is32BitSystem
        {
            get;
            set;
        }

        //gets the driver version
        public static string DriverVersion
        {
            get;
            set;
        }

        //gets the Firmware version
        public static string FirmwareVersion
        {
            get;
            set;
        }

        //the Iccid     
        public static string Iccid { get; set; }

        //the Imei  
        public static string Imei { get; set; }

        //the Imsi 
        public static string Imsi { get; set; }

        public static bool UseRecommendedCarrier
        {
            get;
            set;
        }

        public static bool ExclusiveCarrier
        {
            get;
            set;
        }

        public static bool IsSimPresent
        {
            get
            {
                // A SIM is assumed present unless the status is one of the four below. Any other
                // SimStatus value reads as present.
                bool value = true;
                if (
                    WanSimStatus == DetectWanInterface.SimStatus.SIM_ABSENT ||
                    WanSimStatus == DetectWanInterface.SimStatus.SIM_UNKNOWN ||
                    WanSimStatus == DetectWanInterface.SimStatus.SIM_INVALID ||
                    WanSimStatus == DetectWanInterface.SimStatus.SIM_INVALIDATED
                )
                {
                    value = false;
                }
                return value;
            }
        }

        /// <summary>
        /// Creates a WAN connection profile through Access Connections
        /// You can only call this after internet is available and you
        /// have set IsCarrierSelected
        /// </summary>
        /// <returns></returns>
        public static bool CreateAccessConnectionsWanProfile()
        {
            // The method returns false when QcTray.exe fails to start or when anything throws.
            // That includes a null CarrierContent or a null Mccmnc while the id is being built.
            bool result = false;

            try
            {
                // Access Connections is used only when it is installed at version 5.6 or later.
                // Otherwise the else branch returns true without launching anything, so callers
                // get success even though no profile was created here.
                if (WanRegistryAccess.IsACInstalled() && WanRegistryAccess.GetACVersion() >= MinimumAccessConnectionsVersion)
                {
                    string mccmnc = "";
                    // GSM carriers pass their MCC-MNC with one leading MNC zero dropped, for
                    // example "123045" becomes "12345". CDMA carriers pass
                    // CarrierContent.CarrierId unchanged.
                    if (IsCarrierGsm)
                    {
                        mccmnc = StripLeadingZeroFromMnc(CarrierContent.Mccmnc);
                    }
                    else
                    {
                        mccmnc = CarrierContent.CarrierId;
                    }

                    // The argument string is the switch, one space and the id, for example
                    // "/CreateDefaultWANProfile 12345". An empty id still leaves the trailing
                    // space.
                    string parameters = CreateWanProfileParameter + " " + mccmnc;
                    
                    ProcessStartInfo startInfo = new ProcessStartInfo();
                    startInfo.FileName = QcTrayName;
                    startInfo.Arguments = parameters;
                    startInfo.UseShellExecute = false;
                    startInfo.CreateNoWindow = true;

                    // True here only means QcTray.exe started. The method never waits for the
                    // process or reads its exit code, so whether the profile was created is not
                    // known.
                    Process folder = Process.Start(startInfo);
                    if (folder != null)
                    {
                        // Process started successfully
                        result = true;
                    }
                    else
                    {
                        CLog.writeError("Error launching: QcTray.exe " + parameters, HokusaiLogInfo.MethodName());
                    }
                }
                else
                {
                    // If we are using Win7 then we might see this path
                    result = true;
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return result;
        }

        /// <summary>
        /// Creates a Windows 7 WAN profile through CreateWin7WanProfile.exe
        /// You can only call this after internet is available and you
        /// have set IsCarrierSelected
        /// </summary>
        /// <returns></returns>
        public static bool CreateWin7WanProfile()
        {
            // The flow matches CreateAccessConnectionsWanProfile, but there is no installation or
            // version check: CreateWin7WanProfile.exe is launched whenever the id can be built.
            bool result = false;

            try
            {
                string mccmnc = "";
                if (IsCarrierGsm)
                {
                    mccmnc = StripLeadingZeroFromMnc(CarrierContent.Mccmnc);
                }
                else
                {
                    mccmnc = CarrierContent.CarrierId;
                }

                string parameters = CreateWanProfileParameter + " " + mccmnc;

                ProcessStartInfo startInfo = new ProcessStartInfo();
                startInfo.FileName = Win7WanAppName;
                startInfo.Arguments = parameters;
                startInfo.UseShellExecute = false;
                startInfo.CreateNoWindow = true;

                // As in the Access Connections path, true only means the process was started, not
                // that a profile exists.
                Process folder = Process.Start(startInfo);
                if (folder != null)
                {
                    // Process started successfully
                    result = true;
                }
                else
                {
                    CLog.writeError("Error launching: CreateWin7WanProfile.exe " + parameters, HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return result;
        }

        /// <summary>
        /// Strips the first zero from an MCC-MNC if it exists
        /// </summary>
        /// <param name="mccmnc"></param>
        /// <returns></returns>
        public static string StripLeadingZeroFromMnc(string mccmnc)
        {
            // Input of any length other than 6 is returned unchanged. A null input throws when
            // Length is read; the callers in this class catch and log that.
            string result = mccmnc;

            // Six characters split into a 3-digit MCC and a 3-digit MNC, and only one leading zero
            // of the MNC is dropped. For example, "123045" gives "12345", "123005" gives "12305",
            // and "123456" comes back unchanged.
            if (mccmnc.Length == 6)
            {
                string mcc = mccmnc.Substring(0, 3);
                string mnc = mccmnc.Substring(3, 3);
                if(mnc[0] == '0')
                {
                    mnc = mnc.Substring(1,2);
                }
                result = mcc + mnc;
            }

            return result;
        }

        /// <summary>
        /// Pads the last 2-digit MNC with a zero
        /// </summary>
        /// <param name="mccmnc"></param>
        /// <returns></returns>
        public static string PadMncWithZero(string mccmnc)
        {
            // The result starts empty, so null or empty input, or an exception, yields "" rather
            // than null.
            string newMccmnc = "";
            try
            {
                if (!String.IsNullOrEmpty(mccmnc))
                {
                    // Strings of four characters or fewer are returned as given. A 5-character
                    // input such as "12345" splits into MCC "123" and MNC "45", which is padded to
                    // "045", giving "123045". This makes the method the inverse of
                    // StripLeadingZeroFromMnc for 5- and 6-character values.
                    if (mccmnc.Length > MinimumMccmncLength)
                    {
                        string mcc = mccmnc.Substring(0, 3);
                        // The MNC is everything after the first three characters. A 6-character
                        // input therefore keeps its 3-digit MNC unchanged, and a 7-character input
                        // keeps a 4-digit MNC with no padding.
                        string mnc = mccmnc.Substring(3, mccmnc.Length - 3);
                        if (mnc.Length == 2)
                        {
                            mnc = "0" + mnc;
                        }
                        newMccmnc = mcc + mnc;
                    }
                    else
                    {
                        newMccmnc = mccmnc;
                    }
                }
                else
                {
                    CLog.writeError("mccmnc is null or empty", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return newMccmnc;
        }

        /// <summary>
        /// Determines if the Over-the-air executable was found
        /// </summary>
        /// <returns>true if the executable file destination exists</returns>
        public static bool DoesOverTheAirTargetExist()
        {
            // The method returns false when CarrierContent is null, when the target file does not
            // exist, or when the check throws. File.Exists itself returns false for a null or
            // empty path instead of throwing.
            bool result = false;
            try
            {
                if (CarrierContent != null)
                {
                    result = File.Exists(CarrierContent.ActivateButtonTarget);
                }
                else
                {
                    CLog.writeError("CarrierContent is null", HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return result;
        }

        /// <summary>
        /// The representation of the 64-bit OS flag
        /// </summary>
        private static bool? m_is64 = null;

        /// <summary>
        /// Determines whether the Operating System is 64 bit
        /// </summary>
        /// <returns></returns>
        public static bool Is64BitOS()
        {
            bool result = false;
            try
            {
                // The first call checks for the Program Files (x86) directory and stores the
                // answer. Later calls reuse the stored value, so a directory created or removed
                // after that is not noticed.
                if (!m_is64.HasValue)
                {
                    // Store the value in the member for future function calls
                    m_is64 = Directory.Exists(ProgramFiles64);
                    result = m_is64.Value;
                }
                else
                {
                    result = m_is64.Value;
                }
            }
            catch(Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }
            return result;
        }

        public static string ConvertReturnCodeToString(DetectWanInterface.WanReturnCode retCode)
        {
            // An empty string is returned only if the resource lookup throws. Any code not named
            // below falls to the default branch and gets the general-error text.
            string returnString = "";
            try
            {
                switch (retCode)
                {
                    case DetectWanInterface.WanReturnCode.SUCCESS:
                        returnString = StringResAccess.GetString("IDS_RETCODE_SUCCESS");
                        break;
                    case DetectWanInterface.WanReturnCode.INVALID_PARAMETER:
                        returnString = StringResAccess.GetString("IDS_RETCODE_INVALID_PARAMETER");
                        break;
                    case DetectWanInterface.WanReturnCode.ERR_GENERAL:
                        returnString = StringResAccess.GetString("IDS_RETCODE_ERR_GENERAL");
                        break;
                    case DetectWanInterface.WanReturnCode.NOT_SUPPORTED:
                        returnString = StringResAccess.GetString("IDS_RETCODE_NOT_SUPPORTED");
                        break;
                    case DetectWanInterface.WanReturnCode.API_TIMEOUT:
                        returnString = StringResAccess.GetString("IDS_RETCODE_API_TIMEOUT");
                        break;
                    case DetectWanInterface.WanReturnCode.API_ERROR:
                        returnString = StringResAccess.GetString("IDS_RETCODE_API_ERROR");
                        break;
                    case DetectWanInterface.WanReturnCode.API_DLL_LOAD_FAILED:
                        returnString = StringResAccess.GetString("IDS_RETCODE_API_DLL_LOAD_FAILED");
                        break;
                    case DetectWanInterface.WanReturnCode.DEVICE_SWITCH_OFF:
                        returnString = StringResAccess.GetString("IDS_RETCODE_DEVICE_SWITCH_OFF");
                        break;
                    case DetectWanInterface.WanReturnCode.DEVICE_BUSY:
                        returnString = StringResAccess.GetString("IDS_RETCODE_DEVICE_BUSY");
                        break;
                    case DetectWanInterface.WanReturnCode.DEVICE_NOT_FOUND:
                        returnString = StringResAccess.GetString("IDS_RETCODE_DEVICE_NOT_FOUND");
                        break;
                    case DetectWanInterface.WanReturnCode.WAN_READY:
                        returnString = StringResAccess.GetString("IDS_RETCODE_WAN_READY");
                        break;
                    case DetectWanInterface.WanReturnCode.NOT_IN_CONTROL:
                        returnString = StringResAccess.GetString("IDS_RETCODE_NOT_IN_CONTROL");
                        break;
                    case DetectWanInterface.WanReturnCode.CONNECTION_RETRYING:
                        returnString = StringResAccess.GetString("IDS_RETCODE_CONNECTION_RETRYING");
                        break;
                    case DetectWanInterface.WanReturnCode.CONNECTION_FAILED:
                        returnString = StringResAccess.GetString("IDS_RETCODE_CONNECTION_FAILED");
                        break;
                    case DetectWanInterface.WanReturnCode.CONNECTION_NEEDS_INIT:
                        returnString = StringResAccess.GetString("IDS_RETCODE_CONNECTION_NEEDS_INIT");
                        break;
                    case DetectWanInterface.WanReturnCode.PIN_NOT_REQUIRED:
                        returnString = StringResAccess.GetString("IDS_RETCODE_PIN_NOT_REQUIRED");
                        break;
                    case DetectWanInterface.WanReturnCode.PIN_REQUIRED:
                        returnString = StringResAccess.GetString("IDS_RETCODE_PIN_REQUIRED");
                        break;
                    case DetectWanInterface.WanReturnCode.SIM_BLOCKED:
                        returnString = StringResAccess.GetString("IDS_RETCODE_SIM_BLOCKED");
                        break;
                    case DetectWanInterface.WanReturnCode.PIN_INVALID:
                        returnString = StringResAccess.GetString("IDS_RETCODE_PIN_INVALID");
                        break;
                    case DetectWanInterface.WanReturnCode.PUK_INVALID:
                        returnString = StringResAccess.GetString("IDS_RETCODE_PUK_INVALID");
                        break;
                    case DetectWanInterface.WanReturnCode.SIM_READ_ERROR:
                        returnString = StringResAccess.GetString("IDS_RETCODE_SIM_READ_ERROR");
                        break;
                    case DetectWanInterface.WanReturnCode.SIM_NOT_INSERTED:
                        returnString = StringResAccess.GetString("IDS_RETCODE_SIM_NOT_INSERTED");
                        break;
                    case DetectWanInterface.WanReturnCode.SIM_ABSENT:
                        // SIM_ABSENT uses the same SIM_NOT_INSERTED resource, so both codes show
                        // identical text.
                        returnString = StringResAccess.GetString("IDS_RETCODE_SIM_NOT_INSERTED");
                        break;
                    case DetectWanInterface.WanReturnCode.SIM_UNKNOWN:
                        returnString = StringResAccess.GetString("IDS_RETCODE_SIM_UNKNOWN");
                        break;
                    case DetectWanInterface.WanReturnCode.SIM_REJECTED:
                        returnString = StringResAccess.GetString("IDS_RETCODE_SIM_REJECTED");
                        break;
                    case DetectWanInterface.WanReturnCode.DEVICE_ON:
                        returnString = StringResAccess.GetString("IDS_RETCODE_DEVICE_ON");
                        break;
                    case DetectWanInterface.WanReturnCode.NOT_ACTIVATED:
                        returnString = StringResAccess.GetString("IDS_RETCODE_NOT_ACTIVATED");
                        break;
                    case DetectWanInterface.WanReturnCode.ACTIVATION_UNKNOWN:
                        returnString = StringResAccess.GetString("IDS_RETCODE_ACTIVATION_UNKNOWN");
                        break;
                    case DetectWanInterface.WanReturnCode.INIT_FAILED:
                        returnString = StringResAccess.GetString("IDS_RETCODE_INIT_FAILED");
                        break;
                    case DetectWanInterface.WanReturnCode.MCCMNC_MISMATCH:
                        returnString = StringResAccess.GetString("IDS_MCCMNC_MISMATCH");
                        break;
                    case DetectWanInterface.WanReturnCode.PRL_UPDATE_FAILED:
                        returnString = StringResAccess.GetString("IDS_PRL_UPDATE_FAILED");
                        break;
                    default:
                        returnString = StringResAccess.GetString("IDS_RETCODE_ERR_GENERAL");
                        break;
                }
            }
            catch(Exception ex)
            {
                CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), ex);
            }

            return returnString;
        }

    }
}

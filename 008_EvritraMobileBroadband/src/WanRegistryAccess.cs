/*
 * Wraps Windows registry access for the mobile broadband program behind enum-driven static
 * methods. Each Get/Set method builds a full key name from a root name constant and a subkey
 * constant. It then maps the enum member to a value name in a switch, and members without a case
 * are logged and leave the method's initial result. Reads of the options and testing keys go
 * through Registry.GetValue, which returns the supplied default when the value is missing but null
 * when the key itself is missing, hence the null checks after most reads. The AC and help methods
 * instead open relative subkeys of HKEY_LOCAL_MACHINE and close them in finally blocks. Every
 * method catches and logs exceptions rather than passing them on.
 */
using System;
using Evritra.MobileBroadband.Logging;

namespace Evritra.MobileBroadband
{
    class WanRegistryAccess
    {
        /// <summary>
        /// Subkey paths start with a backslash so they can be appended directly to the CURRENT_USER
        /// or LOCAL_MACHINE root name, giving for example
        /// HKEY_CURRENT_USER\Software\Evritra\MobileBroadbandConnect\Options.
        /// </summary>
        const string MOBILE_BROADBAND_OPTIONS_KEY = @"\Software\Evritra\MobileBroadbandConnect\Options";
        const string MOBILE_BROADBAND_KEY = @"\Software\Evritra\MobileBroadbandConnect";
        /// <summary>
        /// Root names in the form Registry.GetValue and Registry.SetValue expect at the start of a
        /// full key name.
        /// </summary>
        const string CURRENT_USER = @"HKEY_CURRENT_USER";
        const string LOCAL_MACHINE = @"HKEY_LOCAL_MACHINE";
        const string CULTURE_INFO = @"CultureInfo";
        const string CARRIER_ID = @"CarrierID";
        const string IMSI = @"IMSI";
        const string PRL_VERSION = @"PrlVersion";
        const string BUILD_ID = @"BuildID";
        const string VERSION = @"Version";
        const string PATH = @"Path";
        /// <summary>
        /// Key holding the values read by GetSimulatedValue and written by SetSimulatedValue,
        /// always under the current user root.
        /// </summary>
        const string MOBILE_BROADBAND_TESTING_KEY = @"\Software\Evritra\MobileBroadbandConnect\Testanc";
        const string REGION_INFO = @"RegionInfo";
        const string HARDWARE_ID = @"HardwareID";
        const string HARDWARE_SWITCH_STATE = @"HardwareSwitchState";
        const string INTERNET_AVAILABLE = @"InternetAvailable";
        const string MEID = @"MEID";
        const string DRIVER_VERSION = @"DriverVersion";
        const string FIRMWARE_VERSION = @"FirmwareVersion";
        const string IMEI = @"IMEI";
        const string ICCID = @"ICCID";
        const string SIM_STATE = @"SIM";
        const string SIM_RETRIES = @"SIM_Retries";
        const string READY_STATE = @"ReadyState";
        const string MCCMNC = @"MccMnc";
        const string SIM_PIN = @"SimPin";
        const string PROVISION_STATE = @"ProvisionState";
        const string PROVISION_FAILURE = @"ProvisionFailure";
        const string PROVISION_RESULT = @"ProvisionResult";
        const string ACTIVATION = @"Activation";
        /// <summary>
        /// These two paths have no leading backslash because they are passed to
        /// Registry.LocalMachine.OpenSubKey, which takes a path relative to that hive.
        /// </summary>
        const string AC_INSTALL_KEY = @"SOFTWARE\Evritra\Access Connections\Install";
        const string HELP_INSTALL_KEY = @"SOFTWARE\Microsoft\Windows\CurrentVersion\App Paths\lenovouserguide.exe";

        /// <summary>
        /// Private constructor: the class is used through its static methods and cannot be
        /// instantiated from outside.
        /// </summary>
        private WanRegistryAccess()
        {
        }

        /// <summary>
        /// Writes a current user value to the registry
        /// </summary>
        /// <param name="value">Enum value for the value to write</param>
        /// <param name="data">Data to write. Must match the value's type.</param>
        /// <returns>true if the the value is written; otherwise, false.</returns>
        public static bool SetCurrentUserValue(CurrentUserRegistryValue value, object data)
        {
            // Stays false unless a handled case completes its write; unhandled members and
            // exceptions both return false.
            bool success = false;

            try
            {
                string key = CURRENT_USER + MOBILE_BROADBAND_OPTIONS_KEY;

                switch (value)
                {
                    case Evritra.MobileBroadband.CurrentUserRegistryValue.CarrierId:
                        // Registry.SetValue creates the key if needed. The (int) unbox throws
                        // InvalidCastException for data that is not a boxed int; the catch logs it
                        // and success stays false.
                        Microsoft.Win32.Registry.SetValue(key, CARRIER_ID, (int)data, Microsoft.Win32.RegistryValueKind.DWord);
                        success = true;
                        break;
                    default:
                        TVT.Core.Logging.CLog.writeError("Unhandled value in switch statement: " + value.ToString(), HokusaiLogInfo.MethodName());
                        break;
                }
            }
            catch (Exception e)
            {
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return success;
        }

        /// <summary>
        /// Gets the data of a current user value from the registry
        /// </summary>
        /// <param name="value">Enum value for the value to get</param>
        /// <returns>The value</returns>
        public static object GetCurrentUserValue(CurrentUserRegistryValue value)
        {
            // Remains null for unhandled enum members and when an exception is caught.
            object ret = null;
            try
            {
                string key = CURRENT_USER + MOBILE_BROADBAND_OPTIONS_KEY;

                switch (value)
                {
                    case Evritra.MobileBroadband.CurrentUserRegistryValue.CultureInfo:
                        // Registry.GetValue returns the default empty string when only the value
                        // is missing, but null when the Options key does not exist. No null
                        // fallback is applied in this method, so callers must handle null.
                        ret = Microsoft.Win32.Registry.GetValue(key, CULTURE_INFO, "");
                        break;
                    case Evritra.MobileBroadband.CurrentUserRegistryValue.CarrierId:
                        // A DWORD value comes back as a boxed int, matching the int default of 0.
                        ret = Microsoft.Win32.Registry.GetValue(key, CARRIER_ID, 0);
                        break;
                    case Evritra.MobileBroadband.CurrentUserRegistryValue.Imsi:
                        ret = Microsoft.Win32.Registry.GetValue(key, IMSI, "");
                        break;
                    default:
                        TVT.Core.Logging.CLog.writeError("Unhandled value in switch statement: " + value.ToString(), HokusaiLogInfo.MethodName());
                        break;
                }

            }
            catch (Exception e)
            {
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }
            return ret;
        }

        /// <summary>
        /// Writes a simulated value to the registry
        /// </summary>
        /// <param name="value">Enum value for the value to write</param>
        /// <param name="data">Data to write. Must match the value's type.</param>
        /// <returns>true if the the value is written; otherwise, false.</returns>
        public static bool SetSimulatedValue(WanSimulatorRegistryValue value, object data)
        {
            bool success = false;

            try
            {
                // Writes go to the testing key under the current user.
                string key = CURRENT_USER + MOBILE_BROADBAND_TESTING_KEY;

                switch (value)
                {
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.SimState:
                        Microsoft.Win32.Registry.SetValue(key, SIM_STATE, (int)data, Microsoft.Win32.RegistryValueKind.DWord);
                        success = true;
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.SimRetries:
                        Microsoft.Win32.Registry.SetValue(key, SIM_RETRIES, (int)data, Microsoft.Win32.RegistryValueKind.DWord);
                        success = true;
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.SimPin:
                        // Stored as a REG_SZ string; a non-string data argument fails the cast and
                        // is logged.
                        Microsoft.Win32.Registry.SetValue(key, SIM_PIN, (string)data, Microsoft.Win32.RegistryValueKind.String);
                        break;
                    default:
                        TVT.Core.Logging.CLog.writeError("Unhandled value in switch statement: " + value.ToString(), HokusaiLogInfo.MethodName());
                        break;
                }
            }
            catch (Exception e)
            {
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return success;
        }

        /// <summary>
        /// Gets the data of a simulated value from the registry
        /// </summary>
        /// <param name="value">Enum value for the value to get</param>
        /// <returns>The value</returns>
        public static object GetSimulatedValue(WanSimulatorRegistryValue value)
        {
            object ret = null;
            try
            {
                string key = CURRENT_USER + MOBILE_BROADBAND_TESTING_KEY;

                switch (value)
                {
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.CurrentRegion:
                        // Registry.GetValue returns null when the testing key is absent, so the
                        // null check gives the same empty-string result as a missing value.
                        ret = Microsoft.Win32.Registry.GetValue(key, REGION_INFO, "");
                        if (null == ret)
                        {
                            ret = "";
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.HardwareId:
                        // Integer values default to -1, both when the value is missing and,
                        // through the null check, when the key is absent.
                        ret = Microsoft.Win32.Registry.GetValue(key, HARDWARE_ID, -1);
                        if (null == ret)
                        {
                            ret = -1;
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.HardwareSwitchState:
                        ret = Microsoft.Win32.Registry.GetValue(key, HARDWARE_SWITCH_STATE, -1);
                        if (null == ret)
                        {
                            ret = -1;
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.InternetAvailable:
                        ret = Microsoft.Win32.Registry.GetValue(key, INTERNET_AVAILABLE, -1);
                        if (null == ret)
                        {
                            ret = -1;
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.Meid:
                        // This case has no null check, so it returns null when the testing key
                        // does not exist.
                        ret = Microsoft.Win32.Registry.GetValue(key, MEID, "");
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.DriverVersion:
                        ret = Microsoft.Win32.Registry.GetValue(key, DRIVER_VERSION, "");
                        if (null == ret)
                        {
                            ret = "";
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.FirmwareVersion:
                        ret = Microsoft.Win32.Registry.GetValue(key, FIRMWARE_VERSION, "");
                        if (null == ret)
                        {
                            ret = "";
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.Iccid:
                        ret = Microsoft.Win32.Registry.GetValue(key, ICCID, "");
                        if (null == ret)
                        {
                            ret = "";
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.Imei:
                        ret = Microsoft.Win32.Registry.GetValue(key, IMEI, "");
                        if (null == ret)
                        {
                            ret = "";
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.Imsi:
                        ret = Microsoft.Win32.Registry.GetValue(key, IMSI, "");
                        if (null == ret)
                        {
                            ret = "";
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.SimState:
                        ret = Microsoft.Win32.Registry.GetValue(key, SIM_STATE, -1);
                        if (null == ret)
                        {
                            ret = -1;
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.SimRetries:
                        ret = Microsoft.Win32.Registry.GetValue(key, SIM_RETRIES, -1);
                        if (null == ret)
                        {
                            ret = -1;
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.ReadyState:
                        ret = Microsoft.Win32.Registry.GetValue(key, READY_STATE, -1);
                        if (null == ret)
                        {
                            ret = -1;
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.Mccmnc:
                        ret = Microsoft.Win32.Registry.GetValue(key, MCCMNC, "");
                        if (null == ret)
                        {
                            ret = "";
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.SimPin:
                        ret = Microsoft.Win32.Registry.GetValue(key, SIM_PIN, "");
                        if (null == ret)
                        {
                            ret = "";
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.ProvisioningFailureReason:
                        ret = Microsoft.Win32.Registry.GetValue(key, PROVISION_FAILURE, -1);
                        if (null == ret)
                        {
                            ret = -1;
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.ProvisioningResult:
                        ret = Microsoft.Win32.Registry.GetValue(key, PROVISION_RESULT, -1);
                        if (null == ret)
                        {
                            ret = -1;
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.ProvisioningState:
                        ret = Microsoft.Win32.Registry.GetValue(key, PROVISION_STATE, -1);
                        if (null == ret)
                        {
                            ret = -1;
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.PrlVersion:
                        // Read with an integer default of -1; a stored value is returned with
                        // whatever type the registry holds, so a string here would reach callers
                        // as a string.
                        ret = Microsoft.Win32.Registry.GetValue(key, PRL_VERSION, -1);
                        if (null == ret)
                        {
                            ret = -1;
                        }
                        break;
                    case Evritra.MobileBroadband.WanSimulatorRegistryValue.ActivationState:
                        ret = Microsoft.Win32.Registry.GetValue(key, ACTIVATION, -1);
                        if (null == ret)
                        {
                            ret = -1;
                        }
                        break;
                    default:
                        TVT.Core.Logging.CLog.writeError("Unhandled value in switch statement: " + value.ToString(), HokusaiLogInfo.MethodName());
                        break;
                }

            }
            catch (Exception e)
            {
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }
            // Callers cast the result, so the stored registry type must match what they expect;
            // WanGlobalization.GetUsersRegion, for one, casts CurrentRegion to string.
            return ret;
        }

        /// <summary>
        /// Gets the local machines value for Hokusai (stored at register: HKLM)
        /// </summary>
        /// <param name="value">Enum value of the item to get</param>
        /// <returns>The data associated with the value</returns>
        public static object GetLocalMachineValue(LocalMachineRegistryValue value)
        {
            object ret = null;
            try
            {
                // Reads from HKEY_LOCAL_MACHINE under the product key itself, not its Options
                // subkey.
                string key = LOCAL_MACHINE + MOBILE_BROADBAND_KEY;

                switch (value)
                {
                    case Evritra.MobileBroadband.LocalMachineRegistryValue.BuildId:
                        ret = Microsoft.Win32.Registry.GetValue(key, BUILD_ID, "");
                        break;
                    case Evritra.MobileBroadband.LocalMachineRegistryValue.Path:
                        ret = Microsoft.Win32.Registry.GetValue(key, PATH, "");
                        break;
                    case Evritra.MobileBroadband.LocalMachineRegistryValue.Version:
                        ret = Microsoft.Win32.Registry.GetValue(key, VERSION, "");
                        break;
                    default:
                        TVT.Core.Logging.CLog.writeError("Unhandled value in switch statement: " + value.ToString(), HokusaiLogInfo.MethodName());
                        break;

                }
                // Applies after the switch, so a missing key and an unhandled enum member both
                // produce an empty string rather than null.
                if (null == ret)
                {
                    ret = "";
                }
            }
            catch (Exception e)
            {
                // An exception skips the fallback above, so ret keeps whatever was assigned before
                // the throw, usually null.
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }

            return ret;
        }

        /// <summary>
        /// is AC software installed? True if so
        /// </summary>
        /// <returns></returns>
        public static bool IsACInstalled()
        {
            bool ret = false;
            Microsoft.Win32.RegistryKey regKey = null;
            try
            {
                string pathToLaunch = "";
                // OpenSubKey returns null when the key does not exist, which counts as not
                // installed and is not logged.
                regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(AC_INSTALL_KEY);
                if (null != regKey)
                {
                    object path = regKey.GetValue(PATH, "");
                    if (null != path)
                    {
                        pathToLaunch = (string)path;
                        // Installed means only that a non-empty Path value exists; the path itself
                        // is not checked on disk.
                        if (!string.IsNullOrEmpty(pathToLaunch))
                        {
                            ret = true;
                        }
                    }
                }
            }
            catch (Exception e)
            {
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }
            finally
            {
                // Closing in finally releases the key handle on every path, including after an
                // exception.
                if (null != regKey)
                {
                    regKey.Close();
                }
            }
            return ret;
        }

        /// <summary>
        /// Return the install path of AC
        /// </summary>
        /// <returns></returns>
        public static String GetACInstallPath()
        {
            string ret = "";
            Microsoft.Win32.RegistryKey regKey = null;

            try
            {
                regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(AC_INSTALL_KEY);

                if (null != regKey)
                {
                    // A Path value of another registry type fails the string cast and is logged,
                    // and the empty string is returned.
                    object path = regKey.GetValue(PATH, "");
                    if (null != path)
                    {
                        ret = (string)path;
                    }
                }
                else
                {
                    // Unlike IsACInstalled, a missing key is logged as an error here.
                    TVT.Core.Logging.CLog.writeError("Error Opening subkey: " + AC_INSTALL_KEY, HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }
            finally
            {
                if (null != regKey)
                {
                    regKey.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// Return the version #
        /// </summary>
        /// <returns></returns>
        public static Double GetACVersion()
        {
            // 0 is returned when the key is absent, when the Version value is empty or not a
            // number, or when any step throws.
            double ret = 0;
            Microsoft.Win32.RegistryKey regKey = null;

            try
            {
                regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(AC_INSTALL_KEY);

                if (null != regKey)
                {
                    object version = regKey.GetValue(VERSION, "");
                    if (null != version)
                    {
                        string s_version = (string)version;
                        // Parses with the invariant culture, so "5.1" becomes 5.1 whatever the
                        // current thread's decimal separator is.
                        ret = System.Convert.ToDouble(s_version, System.Globalization.CultureInfo.InvariantCulture);
                    }
                }
                else
                {
                    TVT.Core.Logging.CLog.writeError("Error Opening subkey: " + AC_INSTALL_KEY, HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }
            finally
            {
                if (null != regKey)
                {
                    regKey.Close();
                }
            }

            return ret;
        }

        /// <summary>
        /// Looks up the App Paths entry for the user guide executable and returns its Path value,
        /// or an empty string if the key or value is missing or on error.
        /// </summary>
        public static String GetHelpInstallPath()
        {
            string ret = "";
            Microsoft.Win32.RegistryKey regKey = null;

            try
            {
                regKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(HELP_INSTALL_KEY);

                if (null != regKey)
                {
                    // Reads the named Path value, not the key's unnamed default value.
                    object path = regKey.GetValue(PATH, "");
                    if (null != path)
                    {
                        ret = (string)path;
                    }
                }
                else
                {
                    TVT.Core.Logging.CLog.writeError("Error Opening subkey: " + HELP_INSTALL_KEY, HokusaiLogInfo.MethodName());
                }
            }
            catch (Exception e)
            {
                TVT.Core.Logging.CLog.writeException("Unhandled exception", HokusaiLogInfo.MethodName(), e);
            }
            finally
            {
                if (null != regKey)
                {
                    regKey.Close();
                }
            }

            return ret;
        }
    }
}

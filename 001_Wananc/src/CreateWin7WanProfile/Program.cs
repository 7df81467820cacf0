/*
 * Reads a carrier MCC/MNC code from the command line, looks up that carrier's settings and asks
 * the native wancom.dll export to create a Windows mobile broadband profile. Main first checks a
 * registry DebugLog value to decide whether to start a trace log, then ProcessParameters extracts
 * the code, and PadMNCWithZero normalizes it to six digits for the carrier lookup. A known carrier
 * rebuilds SPxmlData to supply the APN and credentials and is sent as GSM. An unknown carrier is
 * sent as non-GSM with blank credentials and the raw numeric code. Exceptions on the main path are
 * logged rather than propagated.
 */
using System;
using System.Runtime.InteropServices;
using System.Data;
using Microsoft.Win32;
using Wananc;
using DetectWanInterface;


namespace CreateWin7WanProfile
{
    class Program
    {
        /// <summary>
        /// Binds to a C++ member export by its decorated entry point name, passing four strings as
        /// LPTStr and the GSM flag and code as ints; Main ignores the int it returns.
        /// </summary>
        [DllImport(WANCOM_DLL, EntryPoint = "?WcCreateWindowsWwanProfile@Cwancon@@QAEHPA_WHH000@Z")]
        private static extern int WcCreateWindowsWwanProfile([MarshalAs(UnmanagedType.LPTStr)] string sProfileName, int isGsm, int mccMnc, [MarshalAs(UnmanagedType.LPTStr)] string szGsmApn, [MarshalAs(UnmanagedType.LPTStr)] string szGsmUserName, [MarshalAs(UnmanagedType.LPTStr)] string szGsmPwd);
        
        const string REG_KEY_APPLICATION_DATA_PATH = "SOFTWARE\\Evritra\\MobileBroadbandConnect\\Options";
        const string REG_KEY_USER_SHELL_FOLDERS = "Software\\Microsoft\\Windows\\CurrentVersion\\Explorer\\Shell Folders";
        const string WANCOM_DLL = "wancom.dll";
        public const string CREATE_WAN_PROFILE = "/CreateDefaultWANProfile";

        static void Main(string[] args)
        {
            // Built with carrier 0 so that CarrierName still has a source when the lookup below
            // returns UNKNOWN and this instance is not replaced.
            Wananc.SPxmlData mySPxmlData = new Wananc.SPxmlData(0, "en");
            int isGsm = 0;
            int MccMnc = 0;
            string GsmApn = "";
            string GsmUsername = "";
            string GsmPwd = "";
            string carriername = "";            

            try
            {
                if (REG_IsDebugEnabled())
                {
                    string UserDesktopPath = GetUserDesktopPath();
                    // An empty desktop path falls back to a shared documents folder chosen by OS
                    // major version: below 6 uses the Documents and Settings path, otherwise the
                    // Users\Public path.
                    if (UserDesktopPath.Length < 1)
                    {
                        OperatingSystem os = Environment.OSVersion;
                        if (os.Version.Major < 6)
                        {
                            Wantracelog.InitTraceLog("C:\\Documents and Settings\\All Users\\Documents\\createwin7profile.log");
                        }
                        else
                        {
                            Wantracelog.InitTraceLog("c:\\Users\\Public\\Documents\\createwin7profile.log");
                        }
                    }
                    else
                    {
                        string value = UserDesktopPath + "\\createwin7profile.log";
                        Wantracelog.InitTraceLog(value);
                    }
                }

                Wantracelog.LogEntry("MAIN - logging started?");

                string mccmnc = ProcessParameters(args);                
                // The padded form is used only for the carrier lookup; the unpadded string is what
                // gets converted to MccMnc further down.
                string carrierMcc = PadMNCWithZero(mccmnc);
                Wantracelog.LogEntry("Carrier MCCMNC to process:" + mccmnc);

                DetectWanInterface.CARRIER_ID carrierId = mySPxmlData.GetCarrierIDForMccMnc(carrierMcc);
                Wantracelog.LogEntry("Carrier ID to process (UNKNOWN for CDMA):" + carrierId.ToString());
                
                if (carrierId != DetectWanInterface.CARRIER_ID.UNKNOWN)
                {                    
                    mySPxmlData = new Wananc.SPxmlData(Convert.ToInt32(carrierId), "en");
                    isGsm = 1;
                    GsmApn = mySPxmlData.GsmApn;
                    GsmUsername = mySPxmlData.GsmUsername;
                    GsmPwd = mySPxmlData.GsmPwd;
                }

                // With no valid parameters, mccmnc is empty here and Convert.ToInt32 throws
                // FormatException, so the catch logs it and no profile is created.
                MccMnc = Convert.ToInt32(mccmnc);
                carriername = mySPxmlData.CarrierName;
                Wantracelog.LogEntry("=======================================================");
                Wantracelog.LogEntry("Call to WcCreateWindowsWwanProfile:");
                Wantracelog.LogEntry("isGSM:" + isGsm.ToString());
                Wantracelog.LogEntry("MCCMNC (carrier ID for CDMA):" + MccMnc.ToString());
                Wantracelog.LogEntry("GSMApn (blank for CDMA):" + GsmApn);
                Wantracelog.LogEntry("GsmUsername (blank for CDMA):" + GsmUsername);
                // The password is never written to the log, only a mask when it is non-empty.
                Wantracelog.LogEntry("GsmPwd (blank for CDMA):" + (string.IsNullOrEmpty(GsmPwd) ? "" : "****"));
                Wantracelog.LogEntry("carriername :" + carriername);                
                WcCreateWindowsWwanProfile(carriername, isGsm, MccMnc, GsmApn, GsmUsername, GsmPwd);
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("***Exception: " + ex.Message);
            }


            Wantracelog.LogEntry("Program Exited");
        }//End Main

        /// <summary>
        /// MccMnc needs to be 6 digits.  If "01320", need to make it "013020"
        /// </summary>
        public static string PadMNCWithZero(string MccMnc)
        {
            string carrierMcc = MccMnc;
            // Codes of four characters or fewer are returned unchanged. Otherwise the first three
            // characters are the MCC and the rest the MNC, and only a two-digit MNC gets a leading
            // zero: "31026" becomes "310" + "026" = "310026", while "310260" stays as it is.
            if (MccMnc.Length > 4)
            {
                string mcc = MccMnc.Substring(0, 3);
                string mnc = MccMnc.Substring(3, MccMnc.Length - 3);
                if (mnc.Length == 2)
                {
                    mnc = "0" + mnc;
                }
                carrierMcc = mcc + mnc;
            }
            return carrierMcc;
        }//End PadMNCWithZero

        /// <summary>
        /// Returns an empty string unless there are exactly two arguments and the first matches
        /// CREATE_WAN_PROFILE exactly (case-sensitive); the second argument is returned without
        /// validation.
        /// </summary>
        public static string ProcessParameters(string[] args)
        {
            string sCarrierMccMnc = "";
            string sMethodName = "ProcessParameters";
            try
            {
                if (args.Length == 2)
                {
                    if (args[0] == CREATE_WAN_PROFILE)
                    {
                        sCarrierMccMnc = args[1];
                    }
                }
            }
            catch (Exception excep)
            {
                Wantracelog.LogEntry(sMethodName + " **Exception*** " + excep.Message);
            }
            return sCarrierMccMnc;
        }//End ProcessParameters

        /// <summary>
        /// Reads the Desktop value under the current user's Shell Folders key, returning "" when
        /// the key or value is absent or reading fails. The subkey is closed in finally on every
        /// path.
        /// </summary>
        public static string GetUserDesktopPath()
        {
            RegistryKey userKey = null;
            RegistryKey HKCUSubkey = null;
            string UserDesktopPath = "";
            try
            {
                userKey = Registry.CurrentUser;
                HKCUSubkey = userKey.OpenSubKey(REG_KEY_USER_SHELL_FOLDERS);
                if (HKCUSubkey != null)
                {
                    // A non-string registry value makes this cast throw, which the catch logs,
                    // leaving the result empty.
                    UserDesktopPath = (string)HKCUSubkey.GetValue("Desktop", "");
                }//endif
            }
            catch(Exception e)
            {
                Wantracelog.LogEntry("Exception -" + e.Message);
            }
            finally
            {
                if (HKCUSubkey != null)
                {
                    HKCUSubkey.Close();
                }
            }

            return UserDesktopPath;
        }//End GetUserDesktopPath

        /// <summary>
        /// Logging is enabled only when the DebugLog value is greater than zero. A missing key or
        /// value leaves 0, and a non-numeric value makes Int32.Parse throw, which is logged and
        /// also leaves 0.
        /// </summary>
        public static bool REG_IsDebugEnabled()
        {
            RegistryKey HKCU = null;
            RegistryKey subKeyAppData = null;            
            int DebugLog = 0;
            bool EnableLog = false;

            try
            {
                HKCU = Registry.CurrentUser;
                subKeyAppData = HKCU.OpenSubKey(REG_KEY_APPLICATION_DATA_PATH);
                if (subKeyAppData != null)
                {
                    DebugLog = Int32.Parse(subKeyAppData.GetValue("DebugLog", "0").ToString());
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("Exception -" + e.Message);
            }
            finally
            {
                if (subKeyAppData != null)
                {
                    subKeyAppData.Close();
                }
            }
            if (DebugLog > 0)
            {
                EnableLog = true;
            }
            return EnableLog;
        }//End REG_IsDebugEnabled
    }//End Class Program
}//End namespace CreateWin7WanProfile

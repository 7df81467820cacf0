/*
 * Reads installation data from HKEY_LOCAL_MACHINE: the program's folder and version, an integer
 * option, an API location, and whether AC is installed with its folder and version. The reading
 * methods open a subkey read-only, log any exception to Wantracelog instead of throwing, and close
 * the opened subkey in finally. GetAppPath and REG_IsACInstalled make a non-empty folder end in a
 * backslash. GetExeFullPath and DetectWanCommon rely on that when they append a file name.
 */
using System;
using Microsoft.Win32;
using Wananc;

namespace DetectWanInterface
    {
        public class RegistryAccess
        {
            /// <summary>
            /// Key and value names for the API-location lookup further down, which returns an empty
            /// string when either is missing.
            /// </summary>
            const string REG_KEY_ERICSSON_API_PATH = @"SOFTWARE\Ericsson\Wirelessmodem";
            const string REG_VALUE_ERICSSON_API_PATH = @"ApiBin";

            /// <summary>
            /// Key and value read as an integer by GetCustomServiceProvider through
            /// GetRegistryValue.
            /// </summary>
            const string REGKEY_WANLITE_DATA_EXT = @"SOFTWARE\Evritra\MobileBroadbandConnect\Data";
            const string REGVAL_OPTIONS_WANUNSUPPORTED_SIM = @"CustomSP";

            public static string GetAppPath()
            {
                string strPath = "";
                RegistryKey key = null;
                RegistryKey subKey = null;

                try
                {
                    key = Registry.LocalMachine;
                    subKey = key.OpenSubKey(@"SOFTWARE\Evritra\MobileBroadbandConnect");
                    if (subKey != null)
                    {
                        strPath = (string)subKey.GetValue("Path");
                    }

                    // Ensures a trailing backslash. For D:\Tools, LastIndexOf gives 2 and Length -
                    // 1 is 7, so a backslash is appended. D:\Tools\ is left unchanged because its
                    // last backslash is already at Length - 1.
                    if (strPath.Length > 0)
                    {
                        int nLen = strPath.LastIndexOf("\\");
                        if (nLen != (strPath.Length - 1))
                        {
                            strPath += "\\";
                        }
                    }

                }
                catch (System.Exception ex)
                {
                    Wantracelog.LogEntry("Exception -" + ex.Message);
                }
                finally
                {

                    if (subKey != null)
                        subKey.Close();

                    if (subKey != null)
                        subKey.Close();
                }

                return strPath;
            }

            public static string GetExeFullPath()
            {
                string strPath = RegistryAccess.GetAppPath();
                // GetAppPath supplies the trailing backslash, so plain concatenation yields the
                // folder plus the executable name. If the folder is empty, the result is the bare
                // file name.
                strPath += "Wananc.exe";
                return strPath;

            }

            /// <summary>
            /// Opens strKey below key and unboxes strValue as an int. The cast throws when the
            /// value is missing or not stored as a 32-bit integer; the catch logs it and 0 is
            /// returned. A stored 0 and a failed read therefore look the same to callers.
            /// </summary>
            public static int GetRegistryValue(RegistryKey key, string strKey, string strValue)
            {
                int nValue = 0;
                RegistryKey subKey = null;

                try
                {
                    subKey = key;
                    // Open the key.
                    subKey = subKey.OpenSubKey(strKey);
                    // if the key isn't null, show its information.
                    if (subKey != null)
                    {
                        nValue = (int)subKey.GetValue(strValue);
                  }
                }
                catch (System.Exception ex)
                {
                    Wantracelog.LogEntry("Exception -" + ex.Message);
                }
                finally
                {
                    if (subKey != null)
                        subKey.Close();
                }

              return nValue;
            }

            public static int GetCustomServiceProvider()
            {
               // Passes the fixed key and value names, so the result follows GetRegistryValue's
               // rule of returning 0 when nothing usable is stored.
               int nSpId = GetRegistryValue(Registry.LocalMachine, REGKEY_WANLITE_DATA_EXT, REGVAL_OPTIONS_WANUNSUPPORTED_SIM);
               return nSpId;
            }

            public static string REG_GetWanancVersion()
            {
                string strVersion = "";
                RegistryKey key = null;
                RegistryKey subKey = null;

                try
                {
                    key = Registry.LocalMachine;
                    subKey = key.OpenSubKey(@"SOFTWARE\Evritra\MobileBroadbandConnect");
                    if (subKey != null)
                    {
                        // The default argument makes a missing Version value read as an empty
                        // string rather than null.
                        strVersion = (string)subKey.GetValue("Version", "");
                    }

                }
                catch (System.Exception ex)
                {
                    Wantracelog.LogEntry("Exception -" + ex.Message);
                }
                finally
                {

                    if (subKey != null)
                        subKey.Close();

                }

                return strVersion;
            }

            public static string GetEricssonAPILocation()
            {
                String strPath = "";
                RegistryKey key = null;
                RegistryKey subKey = null;

                try
                {
                    key = Registry.LocalMachine;
                    subKey = key.OpenSubKey(REG_KEY_ERICSSON_API_PATH);
                    if (subKey != null)
                    {
                        strPath = (String)subKey.GetValue(REG_VALUE_ERICSSON_API_PATH, "") ;
                    }

                }
                catch (System.Exception ex)
                {
                    Wantracelog.LogEntry("Exception -" + ex.Message);
                }
                finally
                {

                    if (subKey != null)
                        subKey.Close();

                }

                return strPath;
            }

            const string REGKEY_ACINSTALL = @"SOFTWARE\Evritra\Access Connections\Install";

        /// <summary>
        /// Reports true only when the install key exists and its path value is longer than one
        /// character. The version is read whenever the key exists, so it can be non-empty even when
        /// false is returned. Both out parameters are assigned before the try block, so the
        /// exception path still returns empty strings for them.
        /// </summary>
        public static bool REG_IsACInstalled(out string acPath, out string strVersionNum)
           {
               Wantracelog.LogEntry("REG_IsACInstalled Entered");
               acPath = "";
               strVersionNum = "";
               RegistryKey key = Registry.LocalMachine;
               RegistryKey subKey = null;
               bool bAcInstalled = false;

               try
               {
                   subKey = key.OpenSubKey(REGKEY_ACINSTALL);
                   if (subKey != null)
                   {
                       acPath = (String)subKey.GetValue("path", "");
                       Wantracelog.LogEntry("REG_IsACInstalled path: " + acPath.ToString());
                       if (acPath.Length > 1)
                       {
                           // DetectWanCommon appends the program name straight onto acPath, so
                           // this keeps the folder ending in a backslash, by the same test as
                           // GetAppPath.
                           int nLen = acPath.LastIndexOf("\\");
                           if (nLen != (acPath.Length - 1))
                           {
                               acPath = acPath + "\\";
                           }
                           bAcInstalled = true;
                     }
                      strVersionNum = (String)subKey.GetValue("Version", "");
                   }
               }
               catch (System.Exception ex)
               {

                   Wantracelog.LogEntry("REG_IsACInstalled: ***Exception***" + ex.Message);
               }
               finally
               {

                   if (subKey != null)
                       subKey.Close();

               }
               Wantracelog.LogEntry("REG_IsACInstalled Exited: Installed: " + bAcInstalled.ToString());
               return bAcInstalled;
           }

       }
    }

/*
 * Static helpers that find the program's folder and start-up command line, and hand WAN monitoring
 * to or from AC. GetExecutableDir returns m_strExeDir when it is non-empty and otherwise derives
 * the folder from the running executable. GetRunkeyString builds on RegistryAccess.GetExeFullPath.
 * RequestWanCtrlFromAC and ReturnWanCtrlToAC both ask RegistryAccess.REG_IsACInstalled for AC's
 * folder and version string, and parse the version as an en-US number. Only when that number meets
 * a minimum do they launch AC's qctray program with a switch and the caller's name, then wait a
 * bounded time. Exceptions raised inside either method are caught and logged to Wantracelog, not
 * passed to the caller.
 */
using System;
using System.Management;
using DetectWanInterface;
using Wananc;

namespace DetectWanIntUtils
{
    public class DetectWanCommon
    {
        
        /// <summary>
        /// Directory cache read by GetExecutableDir; while it holds an empty string, the directory
        /// is recomputed on every call.
        /// </summary>
        static string m_strExeDir = "";

        public static string GetExecutableDir()
        {
                string strDir = "";
                if (m_strExeDir.Length > 0)
                {
                    strDir = m_strExeDir;
                }
                else
                {
                    // ExecutablePath is the full path of the running program's file, and
                    // FileInfo.DirectoryName drops the file name. So D:\Tools\App.exe gives
                    // D:\Tools, with no trailing backslash, unlike the folders built by
                    // RegistryAccess.
                    string strExePath = System.Windows.Forms.Application.ExecutablePath;
                    System.IO.FileInfo fileInfo = new System.IO.FileInfo(strExePath);
                    strDir = fileInfo.DirectoryName;
                }
                return strDir;
        }

        public static string GetRunkeyString()
        {
            // GetExeFullPath returns the installed folder joined with the executable name, so the
            // result has the form <folder>\<exe> /startup.
            string strRunkey = DetectWanInterface.RegistryAccess.GetExeFullPath();
            if (strRunkey.Length > 0)
            {
                strRunkey += " /startup";
            }
            return strRunkey;

        }

        //
        // Request the stop of WAN monitoring from AC.
        //
        public static void RequestWanCtrlFromAC(string strApplicationName)
        {
            string strACPath = "";
            string strCmdLine = "";
            string strProcess = "";
            string strAcVersion;
            try
            {
                Wantracelog.LogEntry("RequestWanCtrlFromAC Entered...");

                bool bACInstalled = RegistryAccess.REG_IsACInstalled(out strACPath, out strAcVersion);
                Wantracelog.LogEntry("RequestWanCtrlFromAC AC installed: " + bACInstalled.ToString());

                // Parsing with the en-US number format makes the dot the decimal separator
                // whatever the machine's culture. A stored 4.5 therefore reads as 4.5, not as 45
                // under a culture that uses the dot to group digits.
                System.Globalization.NumberFormatInfo provider = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                double nAcVersion=0.0;
                nAcVersion = System.Convert.ToDouble(strAcVersion, (IFormatProvider)provider);
                Wantracelog.LogEntry("RequestWanCtrlFromAC AC version: " + nAcVersion.ToString());

                // Versions are compared as numbers, not text. 4.5 passes because 4.5 >= 4.42, 4.42
                // itself passes, and 4.4 does not.
                if ((bACInstalled) && (nAcVersion >= 4.42))
                {
                    // REG_IsACInstalled guarantees strACPath ends in a backslash, so plain
                    // concatenation yields the full path of qctray inside AC's folder.
                    strProcess = strACPath + "qctray";
                    strCmdLine = "/setwanmonitormode " + strApplicationName;
                    Wantracelog.LogEntry("RequestWanCtrlFromAC - Going to execute: " + strProcess + " " + strCmdLine);

                    // Process.Start does not block. WaitForExit(20000) returns after at most 20
                    // seconds either way, so HasExited decides whether ExitCode can be read.
                    System.Diagnostics.Process process = System.Diagnostics.Process.Start(strProcess, strCmdLine);
                    process.WaitForExit(20000); //20 seconds
                    if (process.HasExited)
                    {
                        Wantracelog.LogEntry("RequestWanCtrlFromAC - Done executing. Return code is: " + process.ExitCode.ToString());

                    }
                    else
                    {
                        Wantracelog.LogEntry("RequestWanCtrlFromAC - Call to AC did not return within timeout period of 20 seconds.");
                    }
                }
                Wantracelog.LogEntry("RequestWanCtrlFromAC Exit");

            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("RequestWanCtrlFromAC **Exception** " + ex.ToString());
            }
        }
        //
        // Give up/Revert the control of monitoring WAN status to AC
        //
        public static void ReturnWanCtrlToAC(string strAppName)
        {
            string strACPath = "";
            string strCmdLine = "";
            string strProcess = "";
            string strAcVersion = "";
            try
            {
                Wantracelog.LogEntry("ReturnWanCtrlToAC Entered...");
                bool bACInstalled = RegistryAccess.REG_IsACInstalled(out strACPath, out strAcVersion);
                // Here the version is parsed only after AC is confirmed installed, so no parse is
                // attempted when the install check fails.
                if (bACInstalled)
                {
                    Wantracelog.LogEntry("ReturnWanCtrlToAC - AC installed: " + bACInstalled.ToString());
                    if (strAcVersion == null)
                    {
                        Wantracelog.LogEntry("ReturnWanCtrlToAC - It's NULL!");
                    }
                    System.Globalization.NumberFormatInfo provider = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                    double nAcVersion=0.0;
                    nAcVersion = System.Convert.ToDouble(strAcVersion, (IFormatProvider)provider);

                    
                    Wantracelog.LogEntry("ReturnWanCtrlToAC - AC Version: " + nAcVersion.ToString());
                    // Handing control back needs version 5.0 or later, a higher floor than the
                    // 4.42 used when requesting it. With AC 4.5, for example, a request is sent
                    // but no return is.
                    if ((bACInstalled) && (nAcVersion >= 5.0))
                    {
                        strProcess = strACPath + "qctray";
                        strCmdLine = "/resetwanmonitormode " + strAppName;

                        Wantracelog.LogEntry("ReturnWanCtrlToAC - Executing commandline: " + strProcess + " " + strCmdLine);

                        System.Diagnostics.Process process = System.Diagnostics.Process.Start(strProcess, strCmdLine);
                        process.WaitForExit(10000);
                        Wantracelog.LogEntry("ReturnWanCtrlToAC - Done executing. Return code is: " + process.ExitCode.ToString());

                    }
                }
                Wantracelog.LogEntry("ReturnWanCtrlToAC Exit");

            }
            catch (Exception ex)
            {

                Wantracelog.LogEntry("ReturnWanCtrlToAC **Exception** " + ex.ToString());
            }
        }

    }
}

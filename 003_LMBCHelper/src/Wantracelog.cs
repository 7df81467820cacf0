/*
 * Writes installer progress lines to a log file through one of two back ends chosen in
 * InitTraceLog. One is a TextWriterTraceListener on System.Diagnostics.Trace, which stamps each
 * line with the time; the other is a plain StreamWriter for NON_TRACE_FILE_OVERWRITE mode. The
 * mode and logEnabled are static state shared by all callers, so InitTraceLog must run before
 * LogEntry, which discards lines until then. With the mode fixed at APPEND, each run adds to the
 * existing file after a header with the current time and the product version read from the
 * local-machine registry.
 */
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;

namespace LMBCHelper
{
    public static class Wantracelog
    {
        private const string REG_KEY_OPTIONS = "SOFTWARE\\Evritra\\MobileBroadbandConnect\\Options";
        private const string REG_VALUE_DEBUG_LOG = "DebugLog";

        // These strings refer to the location we read to 
        // get the current version of the software.
        private const string REG_KEY_MAIN = "SOFTWARE\\Evritra\\MobileBroadbandConnect";
        private const string REG_VALUE_VERSION = "Version";

        /// <summary>
        /// Gates LogEntry; it stays false until InitTraceLog picks a mode other than OFF.
        /// </summary>
        private static bool logEnabled = false;
    
        /// <summary>
        /// Opened only in NON_TRACE_FILE_OVERWRITE mode; CloseTraceLog closes it but leaves any
        /// Trace listener attached.
        /// </summary>
        private static StreamWriter m_fileOutput = null;

        /// <summary>
        /// OFF disables logging and APPEND keeps the old file, while OVERWRITE, MERGE and
        /// NON_TRACE_FILE_OVERWRITE delete it first. Only NON_TRACE_FILE_OVERWRITE bypasses Trace
        /// and writes lines without timestamps.
        /// </summary>
        enum LOG_VALUES
        {
            OFF = 0x00,
            OVERWRITE = 0x01,
            APPEND = 0x02,
            MERGE = 0x03,
            NON_TRACE_FILE_OVERWRITE = 0x04
        }

        private static LOG_VALUES m_currentLogValue;

        public static bool LogEnabled()
        {
            return logEnabled;
        }

        // Close the output file for the trace log
        public static void CloseTraceLog()
        {
            if (m_fileOutput != null)
            {
                m_fileOutput.Close();
                m_fileOutput = null;
            }
        }

        // Initializes the logfile.
        public static void InitTraceLog(string logFileName)
        {         
            string strVersion;

            logEnabled = false;

            // Reset some values / variables
            int registryValue = 2;
            // registryValue is fixed at 2, so the mode is always APPEND: logging turns on, the old
            // file is kept, and the Trace branch below runs.
            m_currentLogValue = (LOG_VALUES)registryValue;

            // Only log if more than 0
            switch (registryValue)
            {
                case (int)LOG_VALUES.OFF:
                    {
                        return;
                    }

                case (int)LOG_VALUES.APPEND:
                    {
                        logEnabled = true;
                    }
                    break;

                case (int)LOG_VALUES.OVERWRITE:
                    {
                        logEnabled = true;
                        // Remove the last session's log
                        if (File.Exists(logFileName))
                        {
                            File.Delete(logFileName);
                        }
                    }
                    break;

                case (int)LOG_VALUES.MERGE:
                    {
                        logEnabled = true;
                        // Remove the last session's log
                        if (File.Exists(logFileName))
                        {
                            File.Delete(logFileName);
                        }
                    }
                    break;

                case (int)LOG_VALUES.NON_TRACE_FILE_OVERWRITE:
                    {
                        logEnabled = true;

                        // Remove the last session's log
                        if (File.Exists(logFileName))
                        {
                            File.Delete(logFileName);
                        }
                    }
                    break;
                default:
                    {
                        registryValue = 0;
                        return;
                    }
            }


            if (m_currentLogValue == LOG_VALUES.NON_TRACE_FILE_OVERWRITE)
            {
                if (m_fileOutput != null)
                {
                    m_fileOutput.Close();
                    m_fileOutput = null;
                }

                m_fileOutput = new StreamWriter(logFileName);
            }
            else
            {
                // Each call adds another listener, and every listener receives each later line.
                // AutoFlush writes each line out at once, so entries survive even if the process
                // ends without closing the listener.
                Trace.Listeners.Add(new TextWriterTraceListener(logFileName));
                Trace.AutoFlush = true;

                // Every later Trace line is shifted by one indent level.
                Trace.Indent();
                Trace.WriteLine(String.Format("\r\nLog Entries start- {0} {1}\n", DateTime.Now.ToLongTimeString(), DateTime.Now.ToLongDateString()));

                // Read while logEnabled is already true, so a failure inside the lookup is itself
                // written to the log.
                strVersion = _GetRegistryValueStrFromMach(REG_KEY_MAIN, REG_VALUE_VERSION);

                Trace.WriteLine(String.Format("Mobile Broadband - VERSION: {0}\r\n", strVersion));
            }
        }

        public static void LogEntry(string logLine)
        {
            if (logEnabled)
            {
                if (m_currentLogValue == LOG_VALUES.NON_TRACE_FILE_OVERWRITE)
                {
                    // Writes the line exactly as given, with no timestamp.
                    m_fileOutput.WriteLine(logLine);
                }
                else
                {
                    // Fields are not zero-padded, so 9:05:03.042 is written as "9:5:3:42 - text".
                    Trace.WriteLine(String.Format("{0}:{1}:{2}:{3} - {4}", DateTime.Now.Hour.ToString(), DateTime.Now.Minute.ToString(), DateTime.Now.Second.ToString(), DateTime.Now.Millisecond.ToString(), logLine));
                }
            }
        }

        /// <summary>
        /// Reads an integer from the current user's hive. A missing key makes OpenSubKey return
        /// null and the next call throw; that, or a non-int value, is logged and yields 0.
        /// </summary>
        private static int _GetRegistryValueIntFromUser(string strKey, string strValue)
        {
            int iReturnValue = 0;

            RegistryKey LocalUser = null;
            RegistryKey subkey = null;
            try
            {
                LocalUser = Registry.CurrentUser;
                subkey = LocalUser.OpenSubKey(strKey);
                iReturnValue = (int)subkey.GetValue(strValue, 0);
            }

            catch (Exception e)
            {
                LogEntry("Exception -" + e.Message);
            }

            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }

            }

            return iReturnValue;
        }

        /// <summary>
        /// Reads from the local-machine hive the same way: a missing key or a failed cast is logged
        /// and the result stays "". The subkey is closed in finally whenever it was opened.
        /// </summary>
        private static string _GetRegistryValueStrFromMach(string strKey, string strValue)
        {
            string strReturnValue = "";

            RegistryKey LocalMachine = null;
            RegistryKey subkey = null;

            try
            {
                LocalMachine = Registry.LocalMachine;
                subkey = LocalMachine.OpenSubKey(strKey);
                strReturnValue = (String)subkey.GetValue(strValue, 0);
            }

            catch (Exception e)
            {
                LogEntry("Exception -" + e.Message);
            }

            finally
            {
                if (subkey != null)
                {
                    subkey.Close();
                }
            }

            return strReturnValue;
        }
    }
}

/*
 * Configures and writes a diagnostic log whose mode comes from a per-user registry number.
 * InitTraceLog reads that number, deletes the existing file for the overwrite-style modes, and
 * then either opens a private StreamWriter or attaches a TextWriterTraceListener to the global
 * Trace output, writing a header that includes a machine-wide version string. LogEntry sends each
 * line to whichever sink InitTraceLog chose, using the shared static mode and enabled flag, so
 * InitTraceLog must run first; CloseTraceLog releases only the StreamWriter.
 */
using System;
using System.Diagnostics;
using System.IO;


namespace Wananc
{
    public static class Wantracelog
    {
        /// <summary>
        /// Stays false until InitTraceLog sees a recognized nonzero mode; while false, LogEntry
        /// writes nothing.
        /// </summary>
        private static bool logEnabled = false;
        /// <summary>
        /// Opened only in mode 4; in the other modes output goes through Trace listeners and this
        /// stays null.
        /// </summary>
        private static System.IO.StreamWriter m_fileOutput = null;

        #region registry strings for getting the mobile broadband debug values
        private const string REG_KEY_OPTIONS = @"SOFTWARE\Evritra\MobileBroadbandConnect\Options";
        private const string REG_VALUE_DEBUG_LOG = "DebugLog";
        #endregion
        

        /// <summary>
        /// The numbers match the registry value read in InitTraceLog; OVERWRITE, MERGE and
        /// NON_TRACE_FILE_OVERWRITE all delete the existing file first, while APPEND keeps it.
        /// </summary>
        private enum LOG_VALUES
        {
            OFF = 0,
            OVERWRITE = 1,
            APPEND = 2,
            MERGE = 3,
            NON_TRACE_FILE_OVERWRITE = 4
        };

        /// <summary>
        /// LogEntry reads this to pick the sink; it holds the raw cast even for unknown numbers
        /// such as 7, which leave logging disabled.
        /// </summary>
        private static LOG_VALUES m_currentLogValue;

        public static bool LogEnabled()
        {
            return logEnabled;
        }

        /*** close the current log ***/
        public static void CloseTraceLog()
        {
            if (m_fileOutput != null)
            {
                m_fileOutput.Close();
                m_fileOutput = null;
            }
        }

        /*** init the debug logging stream ***/
        public static void InitTraceLog(string logFileName)
        {
            // Cleared first so that a repeated call with mode 0 or an unknown value turns logging
            // off.
            logEnabled = false;

            // A missing or unreadable value yields 0, which selects OFF; any exception is passed
            // to LogEntry, which drops it because logEnabled was just cleared.
            int debugLogLevel = _GetRegistryValueIntFromUser(REG_KEY_OPTIONS, REG_VALUE_DEBUG_LOG);
            m_currentLogValue = (LOG_VALUES)debugLogLevel;

            String strVersion;
            switch (debugLogLevel)
            {
                case (int)LOG_VALUES.OFF:
                    break;

                case (int)LOG_VALUES.APPEND:
                    logEnabled = true;
                    break;

                case (int)LOG_VALUES.OVERWRITE:
                    logEnabled = true;
                    if (File.Exists(logFileName))
                    {
                        File.Delete(logFileName);
                    }
                    break;

                case (int)LOG_VALUES.MERGE:
                    logEnabled = true;
                    if (File.Exists(logFileName))
                    {
                        File.Delete(logFileName);
                    }
                    break;

                case (int)LOG_VALUES.NON_TRACE_FILE_OVERWRITE:
                    logEnabled = true;
                    if (File.Exists(logFileName))
                    {
                        File.Delete(logFileName);
                    }
                    break;

                default: debugLogLevel = 0;
                    break;
            }


            if (logEnabled == true)
            {
                if (m_currentLogValue == LOG_VALUES.NON_TRACE_FILE_OVERWRITE)
                {
                    // Closes a writer left from an earlier call before reopening, so the old file
                    // handle is released.
                    if (m_fileOutput != null)
                    {
                        m_fileOutput.Close();
                        m_fileOutput = null;
                    }

                    // The file was already deleted above, so this writer starts an empty file.
                    m_fileOutput = new StreamWriter(logFileName);
                }
                else
                {
                    // Each call adds one more listener, and the listener appends to the file;
                    // AutoFlush pushes every line to disk without an explicit flush.
                    Trace.Listeners.Add(new TextWriterTraceListener(logFileName));
                    Trace.AutoFlush = true;
                    Trace.Indent();
                    Trace.WriteLine(String.Format("\r\nLog Entries start- {0} {1}\n", System.DateTime.Now.ToLongTimeString(), System.DateTime.Now.ToLongDateString()));

                    // Read from LocalMachine, unlike the per-user mode value; on failure the
                    // header shows an empty version.
                    strVersion = _GetRegistryValueStrFromMach(REG_KEY_MAIN, REG_VALUE_VERSION);
                    Trace.WriteLine(String.Format("Mobile Broadband - VERSION: {0}\r\n", strVersion));

                }
            }

        }

        private const string REG_KEY_MAIN = @"SOFTWARE\Evritra\MobileBroadbandConnect";
        private const string REG_VALUE_VERSION = "Version";


        /*** write a log line ***/
        /*** the logLine should not contain a carriage return or new line ***/

        public static void LogEntry(string logLine)
        {
            if (logEnabled)
            {
                try
                {
                    if (m_currentLogValue == LOG_VALUES.NON_TRACE_FILE_OVERWRITE)
                    {
                        // This writer does not flush automatically, so lines may stay buffered
                        // until CloseTraceLog.
                        m_fileOutput.WriteLine(logLine);
                    }
                    else
                    {
                        // The parts are not zero-padded, so 09:05:03.042 is written as 9:5:3:42.
                        Trace.WriteLine(String.Format("{0}:{1}:{2}:{3} - {4}", DateTime.Now.Hour.ToString(),
                         DateTime.Now.Minute.ToString(), DateTime.Now.Second.ToString(),
                         DateTime.Now.Millisecond.ToString(), logLine));
                    }
                }
                catch
                {
                    //nothing we can do
                }
            }
        }



        #region registry utility methods



        #region private methods
        /// <summary>
        /// If the key is missing, subkey is null and the dereference throws; if the value is not a
        /// 32-bit number, the cast throws. Either way the exception is caught and 0 is returned.
        /// </summary>
        private static int _GetRegistryValueIntFromUser(string strKey, string strValue)
        {
            int iRet = 0;
            Microsoft.Win32.RegistryKey key = null, subkey = null;
            try
            {
                key = Microsoft.Win32.Registry.CurrentUser;
                subkey = key.OpenSubKey(strKey);
                iRet = (Int32)subkey.GetValue(strValue, 0);
            }
            catch(Exception ex)
            {
                LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if(subkey != null)
                    subkey.Close();
            }
            return iRet;
        }

        /// <summary>
        /// A missing value returns the boxed integer default 0, the string cast throws, and the
        /// method returns an empty string.
        /// </summary>
        private static string _GetRegistryValueStrFromMach(string strKey, string strValue)
        {
            string strRet = "";
            Microsoft.Win32.RegistryKey key = null, subkey = null;
            try
            {
                key = Microsoft.Win32.Registry.LocalMachine;
                subkey = key.OpenSubKey(strKey);
                strRet = (string)subkey.GetValue(strValue, 0);
            }
            catch (Exception ex)
            {
                LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if(subkey != null)
                    subkey.Close();
            }
            return strRet;
        }


        #endregion private methods

        #endregion registry utility methods

    }
}

/*
 * Writes debug lines to a log file, either through a System.Diagnostics Trace listener or through
 * a plain StreamWriter, depending on the mode set in InitTraceLog. InitTraceLog fills the shared
 * static state that LogEntry reads on every call: the enabled flag, the mode and the writer.
 * Nothing is written until InitTraceLog has run. The mode is fixed at APPEND, which takes the
 * Trace path, keeps any existing file, and writes a start banner with the version read from HKLM.
 */
using System.Diagnostics;
using Microsoft.Win32;
using System.Security.Principal;
using System.IO;

namespace UserShortcutCreator
{
    /// <summary>
    /// Module used to contain debug logging functions.
    /// </summary>
    public static class Wantracelog
    {    
        #region LOG_CONSTANTS
        /// <summary>
        /// OVERWRITE, MERGE and NON_TRACE_FILE_OVERWRITE delete an existing log first, while APPEND
        /// keeps it. Only NON_TRACE_FILE_OVERWRITE writes through the StreamWriter; every other
        /// enabled mode uses Trace.
        /// </summary>
        enum LOG_VALUES
        {
            OFF                          = 0,
            OVERWRITE                    = 1,
            APPEND                       = 2,
            MERGE                        = 3,
            NON_TRACE_FILE_OVERWRITE     = 4
        };

        // Constants
        private const string REG_KEY_OPTIONS = @"SOFTWARE\Evritra\MobileBroadbandConnect\Options";
        private const string REG_VALUE_DEBUG_LOG = "DebugLog";
        private const string REG_KEY_MAIN = @"SOFTWARE\Evritra\MobileBroadbandConnect";
        private const string REG_VALUE_VERSION = "Version";

        // Local storage
        private static bool logEnabled = false;
        static private LOG_VALUES m_currentLogValue;
        /// <summary>
        /// The writer is opened only in NON_TRACE_FILE_OVERWRITE mode, and LogEntry uses it only
        /// when m_currentLogValue is that mode.
        /// </summary>
        static private System.IO.StreamWriter m_fileOutput = null;
        #endregion
    
        #region PUBLIC METHODS

        // Tell the world if we are in logging mode.
        public static bool LogEnabled()
        {
            return logEnabled;
        }
        
        /// <summary>
        /// Closes only the StreamWriter. Trace listeners added by InitTraceLog stay registered.
        /// </summary>
        public static void CloseTraceLog()
        {
            if(m_fileOutput != null)
            {
                m_fileOutput.Close();
                m_fileOutput = null;
            }
        }

        public static void InitTraceLog(string logFileName)
        {
            // The flag is cleared first so that the OFF branch returns with logging disabled.
            logEnabled = false;

            LOG_VALUES regVal = LOG_VALUES.APPEND;

            m_currentLogValue = regVal;

            switch(regVal)
            {
                case LOG_VALUES.OFF:
                    return;
                case LOG_VALUES.OVERWRITE:
                case LOG_VALUES.APPEND:
                case LOG_VALUES.MERGE:
                case LOG_VALUES.NON_TRACE_FILE_OVERWRITE:
                    logEnabled = true;
                    break;
                default:
                    regVal = 0;
                    return;
            }

            // Check if we want to restart the logfile.
            if (regVal == LOG_VALUES.OVERWRITE ||
                regVal == LOG_VALUES.MERGE ||
                regVal == LOG_VALUES.NON_TRACE_FILE_OVERWRITE)
            {
                // Clear the old log.
                if (File.Exists(logFileName))
                {
                    File.Delete(logFileName);
                }
            }

            // Start logging messages 
            if (m_currentLogValue == LOG_VALUES.NON_TRACE_FILE_OVERWRITE)
            {
                // Close the existing handle
                if (m_fileOutput != null)
                {
                    m_fileOutput.Close();
                    m_fileOutput = null;
                }

                m_fileOutput = new System.IO.StreamWriter(logFileName);
            }
            else
            {
                // Each call adds another listener, so calling InitTraceLog twice writes every line
                // to the file twice. AutoFlush pushes each line to disk as soon as it is written.
                Trace.Listeners.Add(new TextWriterTraceListener(logFileName));
                Trace.AutoFlush = true;
                Trace.Indent();
                Trace.WriteLine(string.Format("\r\nLog Entries start- {0} {1}\n",
                                            System.DateTime.Now.ToLongTimeString(),
                                            System.DateTime.Now.ToLongDateString()));

                // logEnabled is already true at this point, so an exception inside this lookup is
                // itself logged to the new file.
                string verStr = _GetRegistryValueStrFromMach(REG_KEY_MAIN, REG_VALUE_VERSION);
                Trace.WriteLine(string.Format("Mobile Broadband - VERSION: {0}\r\n", verStr));
            }
        }

        public static void LogEntry(string logLine)
        {
            // We only write the message if we are enabled.
            if (logEnabled)
            {
                if (m_currentLogValue == LOG_VALUES.NON_TRACE_FILE_OVERWRITE)
                {
                    m_fileOutput.WriteLine(logLine);
                }
                else
                {
                    // The time parts are not zero-padded, so 9:05:03.042 is written as 9:5:3:42.
                    string formatStr = "{0}:{1}:{2}:{3} - {4}";

                    Trace.WriteLine(string.Format(formatStr,
                                       System.DateTime.Now.Hour.ToString(),
                                       System.DateTime.Now.Minute.ToString(),
                                       System.DateTime.Now.Second.ToString(),
                                       System.DateTime.Now.Millisecond.ToString(),
                                       logLine));
                }
            }
        }
#endregion PUBLIC METHODS

        

        #region REGISTRY METHODS
        /// <summary>
        /// Returns the named value from HKCU, or 0 when the value is absent. If the key is missing,
        /// OpenSubKey returns null and the GetValue call throws; the exception is logged and 0 is
        /// returned. A value that is not an int also ends in the catch.
        /// </summary>
        private static int _GetRegistryValueIntFromUser(string strKey, 
                                                        string strValue)
        {
            int retVal = 0;
            
            RegistryKey baseKeyUser = Registry.CurrentUser;
            RegistryKey subKeyUser = null;

            try
            {
                subKeyUser = baseKeyUser.OpenSubKey(strKey);
                retVal = (int)subKeyUser.GetValue(strValue, 0);
            }
            catch(System.Exception ex)
            {
                LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (subKeyUser != null)
                {
                    subKeyUser.Close();
                }
            }

            return retVal;
        }

        /// <summary>
        /// Reads a string value from HKLM for the version banner. On any exception the message is
        /// logged and an empty string is returned.
        /// </summary>
        private static string _GetRegistryValueStrFromMach(string strKey,
                                                        string strValue)
        {
            string retVal = "";
            
            RegistryKey baseKeyUser = Registry.LocalMachine;
            RegistryKey subKeyUser = null;

            try
            {
                subKeyUser = baseKeyUser.OpenSubKey(strKey);
                retVal = (string)subKeyUser.GetValue(strValue, 0);
            }
            catch(System.Exception ex)
            {
                LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (subKeyUser != null)
                {
                    subKeyUser.Close();
                }
            }

            return retVal;
        }
        #endregion REGISTRY

    }
}

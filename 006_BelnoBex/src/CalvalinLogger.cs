/*
 * Sends diagnostic messages to the Wantracelog trace log and, when a per-user registry option asks
 * for it, also to a debugger form window. StartLogging should run first: it reads the ShowUI
 * option into shared static state and creates the form that later writes append to. Each message
 * write first checks Wantracelog.LogEnabled. The exception and signal-info overloads format their
 * input and pass it to the string overload, which pads the method name into a fixed column.
 */
using System;
using System.Windows.Forms;
using Wananc; 

namespace BelnoBex
{
    internal class EricssonLogger
    {
        const string KEY_OPTIONS = @"Software\Evritra\MobileBroadbandConnect\Options";
        const string VALUE_SHOWUI = "ShowUI";

        /// <summary>
        /// Registry integers 0, 1 and 2 map to these values in order; only SHOW_UI_ONLY creates the
        /// debugger form.
        /// </summary>
        enum enumSHOWUI : int { DO_NOT_LOG, SHOW_UI_ONLY, LOG_ONLY };

        private static FormCalvalinDebugger m_frmDebug = null;
        private static enumSHOWUI m_enumShowUI = enumSHOWUI.DO_NOT_LOG;
        private static System.Threading.Thread m_LoggingFormThread = null;
        private static bool m_bLogging = false;

        private static enumSHOWUI _ShowUI()
        {
            Microsoft.Win32.RegistryKey key = null;
            int nShowUI;
            try
            {
                key = Microsoft.Win32.Registry.CurrentUser;
                // If the Options key is absent, OpenSubKey returns null and the next line throws;
                // the catch logs this and the previously stored mode (initially DO_NOT_LOG) is
                // returned. A value that is not an integer fails the cast the same way.
                key = key.OpenSubKey(KEY_OPTIONS);
                nShowUI = (int)key.GetValue(VALUE_SHOWUI);
                m_enumShowUI = (enumSHOWUI)nShowUI;
            }
            catch (Exception ex)
            {
                Wantracelog.LogEntry("Exception -" + ex.Message);
            }
            finally
            {
                if (key != null)
                {
                    key.Close();
                }
            }             

            return m_enumShowUI;                           
        }

        public static bool IsLogging()
        {            
            return Wantracelog.LogEnabled();
            
        }

        public static void StartLogging()
        {
            m_enumShowUI = _ShowUI();

            if (m_enumShowUI == enumSHOWUI.SHOW_UI_ONLY)
            { 
                m_frmDebug = new FormCalvalinDebugger();                 
                m_frmDebug.Show();
            }
        }

		public static void WriteLogException(string strMethodName, System.Exception e)
		{
			WriteLogMessage(strMethodName, "** Exception ** -- " + e.ToString());
        }

        public static void WriteLogMessage(string strMethod, DetectWanInterface.WC_SIGNAL_INFO signalinfo)
        {
            if (!IsLogging())
            {
                return;
            }
			// The dBm field is written as unsupported; only the bar count and percentage come from
			// the structure.
			string strSignalInfo = "Signal info. Signal bars: " + signalinfo.nSignalbar.ToString() + " -- Signal Dbm: Not supported. -- nSignalPerc: " + signalinfo.nSignalPerc.ToString();
			WriteLogMessage(strMethod, strSignalInfo);
		}

		public static void WriteLogMessage(string strMethod, string strMessage)
		{
            try
            {
                

				if (!IsLogging())
				{
					return;
				}
                object LockObj = new object();
                string strToLog;

				lock (LockObj)
				{
                    if (strMethod.Length == 0 && strMessage.Length == 0)
                    {
                        m_frmDebug.AddString("");
                        return;
                    }

					// Pads with spaces to 35 characters so messages line up: "Connect" (7
					// characters) gets 28 spaces, and longer names stay unchanged.
					string strMethodNameJustified = strMethod;
					while (strMethodNameJustified.Length < 35)
					{
						strMethodNameJustified = strMethodNameJustified + " ";
					}

					strToLog = "(Calvalin) Method: " + strMethodNameJustified + "Message: " +  strMessage;  

                    Wantracelog.LogEntry(strToLog);

					// The trace log receives every message, but the form receives a copy only in
					// SHOW_UI_ONLY mode.
					if (m_enumShowUI == enumSHOWUI.SHOW_UI_ONLY)
						m_frmDebug.AddString(strToLog);
				}
            }
            catch (Exception e)
            {
				// Any failure while writing is discarded, so logging never throws back to the
				// caller.
				e.ToString();
            }
        }

		public static void WriteLogExit(string strMethodName)                         
		{
		}

		public static void WriteLogEntry(string strMethodName)
		{
		}

        public static void WriteLogBlankLine()
        {
            if (!IsLogging())
                return;
        }
	}
}

using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace Wananc
{
    /// <summary>
    /// Process helpers for the single-instance check in Program.Main.
    /// </summary>
    public class ProcessUtils
    {
        private const int SW_RESTORE = 9;

        [DllImport("User32.dll")]
        private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

        [DllImport("User32.dll")]
        private static extern bool SetForegroundWindow(IntPtr hWnd);

        /// <summary>
        /// Brings forward the main window of another copy of this program whose title is
        /// windowTitle. Nothing happens when no such window is found.
        /// </summary>
        public static void SetFocusToPreviousInstance(string windowTitle)
        {
            Wantracelog.LogEntry("ProcessUtils.SetFocusToPreviousInstance Entered, title = " + windowTitle);
            try
            {
                Process current = Process.GetCurrentProcess();
                foreach (Process p in Process.GetProcessesByName(current.ProcessName))
                {
                    if ((p.Id != current.Id) && (p.MainWindowHandle != IntPtr.Zero) && (p.MainWindowTitle == windowTitle))
                    {
                        ShowWindow(p.MainWindowHandle, SW_RESTORE);
                        SetForegroundWindow(p.MainWindowHandle);
                        break;
                    }
                }
            }
            catch (Exception e)
            {
                Wantracelog.LogEntry("ProcessUtils.SetFocusToPreviousInstance ***Exception: " + e.Message);
            }
            Wantracelog.LogEntry("ProcessUtils.SetFocusToPreviousInstance Exited");
        }
    }
}

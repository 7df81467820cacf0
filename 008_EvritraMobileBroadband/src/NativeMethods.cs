using System;
using System.Runtime.InteropServices;

namespace Evritra.MobileBroadband
{
    /// <summary>
    /// Win32 calls used to hand a command line on to the instance already running.
    /// </summary>
    internal static class NativeMethods
    {
        [DllImport("user32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        [return: MarshalAs(UnmanagedType.Bool)]
        internal static extern bool PostMessage(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam);
    }
}

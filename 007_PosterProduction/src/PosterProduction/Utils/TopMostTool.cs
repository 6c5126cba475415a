/*
 * Exposes two user32 window functions through P/Invoke, so callers can show a window by handle and
 * bring it to the foreground.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Interop;

namespace PosterProduction.Utils
{
    public class TopMostTool
    {
        [DllImport("User32.dll", EntryPoint = "ShowWindowAsync")]
        public static extern bool ShowWindowAsync(IntPtr hWnd, int cmdShow);

        [DllImport("user32.dll", EntryPoint = "SetForegroundWindow")]
        public static extern int SetForegroundWindow(IntPtr hWnd);
     
    }


}

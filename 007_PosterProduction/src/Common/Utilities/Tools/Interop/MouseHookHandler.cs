using System;
using System.Runtime.InteropServices;

namespace Common.Utilities.Tools.Interop
{
    /// <summary>
    /// A global low-level mouse hook: while started, every mouse message anywhere on the screen
    /// raises StatusChanged on the thread that started it.
    /// </summary>
    public static class MouseHookHandler
    {
        private const int WH_MOUSE_LL = 14;

        // Kept in a field so the delegate handed to Windows is not collected.
        private static readonly InteropMethods.HookProc HookProc = HookCallback;
        private static IntPtr _hookId = IntPtr.Zero;

        public static event EventHandler<MouseHookEventArgs> StatusChanged;

        public static void Start()
        {
            if (_hookId != IntPtr.Zero) return;
            _hookId = InteropMethods.SetWindowsHookEx(WH_MOUSE_LL, HookProc, InteropMethods.GetModuleHandle(null), 0);
        }

        public static void Stop()
        {
            if (_hookId == IntPtr.Zero) return;
            InteropMethods.UnhookWindowsHookEx(_hookId);
            _hookId = IntPtr.Zero;
        }

        private static IntPtr HookCallback(int nCode, IntPtr wParam, IntPtr lParam)
        {
            if (nCode >= 0)
            {
                // MSLLHOOKSTRUCT starts with the screen point of the mouse.
                var point = Marshal.PtrToStructure<POINT>(lParam);
                StatusChanged?.Invoke(null, new MouseHookEventArgs((WindowMessage)wParam.ToInt32(), point));
            }
            return InteropMethods.CallNextHookEx(_hookId, nCode, wParam, lParam);
        }
    }

    public class MouseHookEventArgs : EventArgs
    {
        public MouseHookEventArgs(WindowMessage messageType, POINT point)
        {
            MessageType = messageType;
            Point = point;
        }

        public WindowMessage MessageType { get; }

        /// <summary>
        /// Screen position in physical pixels.
        /// </summary>
        public POINT Point { get; }
    }

    [StructLayout(LayoutKind.Sequential)]
    public struct POINT
    {
        public int X;
        public int Y;
    }
}

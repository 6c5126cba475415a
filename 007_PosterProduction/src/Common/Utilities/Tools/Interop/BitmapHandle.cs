/*
 * Wraps a GDI bitmap handle as a safe handle that frees it with DeleteObject when released, and
 * counts it under the GDI collector id through the base constructor.
 */
using System.Security;
using System.Runtime.InteropServices;
using System.Runtime.ConstrainedExecution;

namespace Common.Utilities.Tools.Interop
{
    internal sealed class BitmapHandle : WpfSafeHandle
    {
        [SecurityCritical]
        private BitmapHandle() : this(true) { }

        [SecurityCritical]
        private BitmapHandle(bool ownsHandle) : base(ownsHandle, CommonHandles.GDI) { }

        [SecurityCritical, ReliabilityContract(Consistency.WillNotCorruptState, Cer.MayFail)]
        protected override bool ReleaseHandle()
        {
            return InteropMethods.DeleteObject(handle);
        }

        [SecurityCritical]
        internal HandleRef MakeHandleRef(object obj)
        {
            // The HandleRef keeps obj reachable until the native call that receives this handle
            // returns.
            return new HandleRef(obj, handle);
        }

        [SecurityCritical]
        internal static BitmapHandle CreateFromHandle(nint hbitmap, bool ownsHandle = true)
        {
            BitmapHandle t = new BitmapHandle(ownsHandle);
            t.handle = hbitmap;
            return t;
        }
    }
}

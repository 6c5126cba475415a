using System;
using System.Runtime.InteropServices;

namespace brataLia.Word
{
    /// <summary>
    /// .NET 5 起没有 Marshal.GetActiveObject，这里按 ProgID 查 CLSID，再从运行对象表取已运行的实例。
    /// 没有 COM 的系统上，运行中的宿主把自己按 ProgID 登记在本进程的 AppDomain 数据里。
    /// </summary>
    public static class ActiveObject
    {
        [DllImport("ole32.dll")]
        static extern int CLSIDFromProgID([MarshalAs(UnmanagedType.LPWStr)] string progId, out Guid clsid);
        [DllImport("oleaut32.dll")]
        static extern int GetActiveObject(ref Guid clsid, IntPtr reserved, [MarshalAs(UnmanagedType.IUnknown)] out object obj);

        public static object Get(string progId)
        {
            if (!OperatingSystem.IsWindows())
            {
                // Off Windows the object a host registered under progId is returned as is; no
                // entry throws COMException.
                return AppDomain.CurrentDomain.GetData(progId) ?? throw new COMException("未找到运行中的 " + progId);
            }
            Marshal.ThrowExceptionForHR(CLSIDFromProgID(progId, out Guid clsid));
            // A ProgID that exists but has no running instance fails here and throws instead of
            // returning null.
            Marshal.ThrowExceptionForHR(GetActiveObject(ref clsid, IntPtr.Zero, out object obj));
            return obj;
        }
    }
}

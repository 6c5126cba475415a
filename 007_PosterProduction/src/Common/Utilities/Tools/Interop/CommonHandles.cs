/*
 * Registers four handle kinds with HandleCollector once, at type initialization, and exposes the
 * returned ids for handle wrappers to count against.
 */
namespace Common.Utilities.Tools.Interop
{
    internal static class CommonHandles
    {
        public static readonly int Icon = HandleCollector.RegisterType("Icon", 20, 500);
        public static readonly int HDC = HandleCollector.RegisterType("HDC", 100, 2);
        public static readonly int GDI = HandleCollector.RegisterType("GDI", 50, 500);
        public static readonly int Kernel = HandleCollector.RegisterType("Kernel", 0, 1000);
    }    
}

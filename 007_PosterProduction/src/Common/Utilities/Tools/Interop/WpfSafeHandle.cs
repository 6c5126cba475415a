using Microsoft.Win32.SafeHandles;
using System.Security;

namespace Common.Utilities.Tools.Interop
{
    /// <summary>
    /// Wpf specific SafeHandles
    /// </summary>
    internal abstract class WpfSafeHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private readonly int _collectorId;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="ownsHandle">True if we are responsible for freeing the handle.  Almost always true.</param>
        /// <param name="collectorId">Used to track handles.</param>
        [SecurityCritical]
        protected WpfSafeHandle(bool ownsHandle, int collectorId) : base(ownsHandle)
        {
            // Counts the handle under its type at construction, and keeps the id so that Dispose
            // decrements the same type it incremented.
            HandleCollector.Add(collectorId);
            _collectorId = collectorId;
        }

        /// <summary>
        /// Dispose pattern
        /// </summary>
        /// <param name="disposing">True if disposing</param>
        [SecurityCritical, SecuritySafeCritical]
        protected override void Dispose(bool disposing)
        {
            // Uncounts before the base releases the handle, so the tally drops even when
            // ownsHandle is false.
            HandleCollector.Remove(_collectorId);
            base.Dispose(disposing);
        }
    }
}

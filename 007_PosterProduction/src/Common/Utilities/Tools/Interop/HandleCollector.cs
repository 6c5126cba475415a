using System.Collections.Generic;

namespace Common.Utilities.Tools.Interop
{
    /// <summary>
    /// Counts native handles per registered kind and lets the runtime collect garbage once a kind
    /// passes its threshold, so handles held by unreachable wrappers get released.
    /// </summary>
    internal static class HandleCollector
    {
        private static readonly List<System.Runtime.InteropServices.HandleCollector> Collectors = new List<System.Runtime.InteropServices.HandleCollector>();

        /// <summary>
        /// Returns the id to pass to Add and Remove. The expense (a percentage) raises the
        /// ceiling above the threshold at which a collection is forced.
        /// </summary>
        internal static int RegisterType(string typeName, int expense, int initialThreshold)
        {
            lock (Collectors)
            {
                Collectors.Add(new System.Runtime.InteropServices.HandleCollector(typeName, initialThreshold, initialThreshold + initialThreshold * expense / 100));
                return Collectors.Count - 1;
            }
        }

        internal static void Add(int typeId) => Collectors[typeId].Add();

        internal static void Remove(int typeId) => Collectors[typeId].Remove();
    }
}

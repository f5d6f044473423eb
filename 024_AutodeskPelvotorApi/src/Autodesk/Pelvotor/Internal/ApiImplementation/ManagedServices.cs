using System.Diagnostics;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// Services the managed API's entry points call on their way in.
    /// </summary>
    public static class ManagedServices
    {
        /// <summary>
        /// Records that a managed API entry point was called, by the name and version it gives.
        /// </summary>
        public static void LogManagedApiEntry(string entry)
        {
            Trace.WriteLine(entry, "ManagedApiEntry");
        }
    }
}

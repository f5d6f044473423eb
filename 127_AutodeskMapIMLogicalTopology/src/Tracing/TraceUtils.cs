using System.Diagnostics;

namespace Autodesk.Map.IM.LogicalTopology.Tracing
{
    /// <summary>
    /// Checks used while tracing and initializing a topology.
    /// </summary>
    internal static class TraceUtils
    {
        /// <summary>
        /// Asserts that the condition holds; in a debug build a failed check is reported.
        /// </summary>
        [Conditional("DEBUG")]
        internal static void Assert(bool condition)
        {
            Debug.Assert(condition);
        }
    }
}

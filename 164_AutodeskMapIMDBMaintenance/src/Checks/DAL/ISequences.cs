using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL
{
    /// <summary>
    /// Dbms independent interface for the sequence checks.
    /// </summary>
    public interface ISequences
    {
        /// <summary>
        /// Determines whether the current connection is supported.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>True, if supported, False otherwise.</returns>
        bool IsSupported(TBConnection connection);

        /// <summary>
        /// Analyzes the specified sequences check.
        /// </summary>
        /// <param name="sequences">The sequences check.</param>
        /// <param name="statusDisplay">The status display.</param>
        void Analyze(Sequences sequences, IStatusDisplay statusDisplay);

        /// <summary>
        /// Fixes the specified sequences.
        /// </summary>
        /// <param name="sequences">The sequences check.</param>
        /// <param name="statusDisplay">The status display.</param>
        void Fix(Sequences sequences, IStatusDisplay statusDisplay);
    }
}

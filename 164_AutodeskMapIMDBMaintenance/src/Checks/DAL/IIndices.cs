using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL
{
    /// <summary>
    /// Dbms independent interface for the index checks.
    /// </summary>
    public interface IIndices
    {
        /// <summary>
        /// Determines whether the current connection is supported.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>True, if supported, False otherwise.</returns>
        bool IsSupported(TBConnection connection);

        /// <summary>
        /// Analyzes the specified indices.
        /// </summary>
        /// <param name="indices">The indices.</param>
        /// <param name="statusDisplay">The status display.</param>
        [NotNull]
        void Analyze(Indices indices, IStatusDisplay statusDisplay);

        /// <summary>
        /// Fixes the specified indices.
        /// </summary>
        /// <param name="indices">The indices.</param>
        /// <param name="statusDisplay">The status display.</param>
        void Fix(Indices indices, IStatusDisplay statusDisplay);
    }
}

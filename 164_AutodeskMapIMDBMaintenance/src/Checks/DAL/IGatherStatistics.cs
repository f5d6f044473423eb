using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL
{
    /// <summary>
    /// Dbms independent interface for the gather statistics checks.
    /// </summary>
    public interface IGatherStatistics
    {
        /// <summary>
        /// Determines whether the current connection is supported.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>True, if supported, False otherwise.</returns>
        bool IsSupported(TBConnection connection);

        /// <summary>
        /// Analyzes the specified gather statistics.
        /// </summary>
        /// <param name="gatherStatistics">The gather statistics.</param>
        /// <param name="statusDisplay">The status display.</param>
        void Analyze(GatherStatistics gatherStatistics, IStatusDisplay statusDisplay);

        /// <summary>
        /// Fixes the specified gatherStatistics.
        /// </summary>
        /// <param name="invalidDatabaseObjects">The gatherStatistics.</param>
        /// <param name="statusDisplay">The status display.</param>
        void Fix(GatherStatistics invalidDatabaseObjects, IStatusDisplay statusDisplay);
    }
}

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL
{
    /// <summary>
    /// Dbms independent interface for the spatial checks.
    /// </summary>
    public interface ISpatial
    {
        /// <summary>
        /// Determines whether the current connection is supported.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>True, if supported, False otherwise.</returns>
        bool IsSupported(TBConnection connection);

        /// <summary>
        /// Analyzes the specified spatial.
        /// </summary>
        /// <param name="spatial">The spatial object.</param>
        /// <param name="statusDisplay">The status display.</param>
        void Analyze(Spatial spatial, IStatusDisplay statusDisplay);

        /// <summary>
        /// Fixes the specified spatial.
        /// </summary>
        /// <param name="spatial">The spatial.</param>
        /// <param name="statusDisplay">The status display.</param>
        void Fix(Spatial spatial, IStatusDisplay statusDisplay);
    }
}

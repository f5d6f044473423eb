using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL
{
    /// <summary>
    /// Dbms independent interface for the geometry validation checks.
    /// </summary>
    public interface IGeometryValidation
    {
        /// <summary>
        /// Determines whether the current connection is supported.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>True, if supported, False otherwise.</returns>
        bool IsSupported(TBConnection connection);

        /// <summary>
        /// Fixes the specified validation results.
        /// </summary>
        /// <param name="validationResults">The validation results.</param>
        /// <param name="statusDisplay">The status display.</param>
        void Fix(GeometryValidation validationResults, IStatusDisplay statusDisplay);
    }
}

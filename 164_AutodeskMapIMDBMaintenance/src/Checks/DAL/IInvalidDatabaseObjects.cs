using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Util;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL
{
    /// <summary>
    /// Dbms independent interface for the invalid database object checks.
    /// </summary>
    public interface IInvalidDatabaseObjects
    {
        /// <summary>
        /// Determines whether the current connection is supported.
        /// </summary>
        /// <param name="connection">The connection.</param>
        /// <returns>True, if supported, False otherwise.</returns>
        bool IsSupported(TBConnection connection);

        /// <summary>
        /// Analyzes the specified invalid database objects.
        /// </summary>
        /// <param name="invalidDatabaseObjects">The invalid database object.</param>
        /// <param name="statusDisplay">The status display.</param>
        [NotNull]
        void Analyze(InvalidDatabaseObjects invalidDatabaseObjects, IStatusDisplay statusDisplay);

        /// <summary>
        /// Fixes the specified invalid database object.
        /// </summary>
        /// <param name="invalidDatabaseObjects">The invalid database objects.</param>
        /// <param name="statusDisplay">The status display.</param>
        void Fix(InvalidDatabaseObjects invalidDatabaseObjects, IStatusDisplay statusDisplay);
    }
}

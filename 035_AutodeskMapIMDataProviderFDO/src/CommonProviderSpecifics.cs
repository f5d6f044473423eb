using System.Diagnostics.CodeAnalysis;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    /// <summary>
    /// Contains the common functionality between the databases supported in the FDO provider.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is the most appropriate location for this code - much centers around the strings used in oversized SQL statements.")]
    public abstract class CommonProviderSpecifics : IFdoProviderSpecifics, IDbSpecificType
    {
        #region IFdoProviderSpecifics Members

        /// <summary>
        /// Create a DBA user in this database for FDO. This user is used for spatial indexing and constraint checking.
        /// </summary>
        /// <param name="dbaConnection">The connection to use for creating the user.</param>
        /// <param name="databaseSettings">Credentials for the database. Will be overwritten by the OverwriteDatabaseSettings dialog function, if supported.</param>
        public abstract void CreateUser([CanBeNull]CommonConnection dbaConnection, IDatabaseSettings databaseSettings);

        /// <summary>
        /// Drops the DBA user for FDO.
        /// </summary>
        /// <param name="dbaConnection">The connection to use for dropping the user.</param>
        public abstract void DropUser([CanBeNull]CommonConnection dbaConnection);

        /// <summary>
        /// Gets a string representing a table's schema in the format it is used in FDO.
        /// </summary>
        /// <returns>FDO-compatible schema name.</returns>
        /// <param name="table">Table to retrieve schema name from.</param>
        public abstract string GetFdoSchemaName(ITable table);

        /// <summary>
        /// Gets a string representing a table's schema in the format it is used in FDO.
        /// </summary>
        /// <returns>FDO-compatible schema name.</returns>
        /// <param name="table">Table to retrieve schema name from.</param>
        public virtual string GetFdoSchemaName(Table table)
        {
            // The Table overload resolves its schema entry by name and delegates to the ITable
            // overload, so derived classes only need to implement that one.
            DAL.Schema.ITable tableId;
            // The TryGetTable result is ignored; when the name is not found, tableId keeps
            // whatever the out call left (normally null) and is passed on unchanged.
            table.Connection.GetSchemaInfo().TryGetTable(table.Name, out tableId);
            return GetFdoSchemaName(tableId);
        }

        #endregion
    }
}

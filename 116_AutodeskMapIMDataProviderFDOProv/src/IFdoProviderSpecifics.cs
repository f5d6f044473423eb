/*
 * Operations that differ between FDO database providers: creating and dropping a database user,
 * and finding the FDO schema name for a table.
 */
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider.Common;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics
{
    public interface IFdoProviderSpecifics :
                     Autodesk.Map.IM.Data.IDbSpecificType
    {
        /// <summary>
        /// The DBA connection is marked as allowed to be null, so implementations must cope without
        /// one.
        /// </summary>
        void CreateUser(
            [CanBeNull] Autodesk.Map.IM.Data.Provider.Common.CommonConnection dbaConnection,
            IDatabaseSettings databaseSettings);

        void DropUser(
            [CanBeNull] Autodesk.Map.IM.Data.Provider.Common.CommonConnection dbaConnection);

        string GetFdoSchemaName(
            ITable table);

        string GetFdoSchemaName(Autodesk.Map.IM.Data.Table table);
    }
}

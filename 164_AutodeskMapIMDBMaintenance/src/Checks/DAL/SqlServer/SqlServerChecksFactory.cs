using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Data.Util;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.SqlServer
{
    /// <summary>
    ///   Specific <see cref="ChecksFactory"/> for SQL Server.
    /// </summary>
    public class SqlServerChecksFactory : CommonChecksFactory
    {
        /// <summary>
        ///   Creates new <see cref = "ISpatial" />.
        /// </summary>
        /// <returns>New ISpatial.</returns>
        public override ISpatial CreateSpatial()
        {
            return new SqlServerSpatial();
        }

        /// <summary>
        ///   Creates new <see cref = "IGatherStatistics" />.
        /// </summary>
        /// <returns>New IGatherStatistics.</returns>
        public override IGatherStatistics CreateGatherStatistics()
        {
            return new SqlServerGatherStatistics();
        }

        /// <summary>
        ///   Creates new <see cref = "IInvalidDatabaseObjects" />.
        /// </summary>
        /// <returns>New IInvalidDatabaseObjects.</returns>
        public override IInvalidDatabaseObjects CreateInvalidDatabaseObjects()
        {
            return new SqlServerInvalidDatabaseObjects();
        }
    }
}

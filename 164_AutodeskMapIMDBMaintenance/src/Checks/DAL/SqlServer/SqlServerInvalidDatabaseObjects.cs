using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.SqlServer;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL.SqlServer
{
    /// <summary>
    ///   Specific <see cref="IInvalidDatabaseObjects"/> for SQL Server.
    /// </summary>
    public class SqlServerInvalidDatabaseObjects : CommonInvalidDatabaseObjects
    {
        /// <summary>
        ///   Determines whether check is supported for given <paramref name="connection"/>.
        /// </summary>
        /// <param name="connection">Database connection. Is never <c>null</c>.</param>
        /// <returns><c>true</c> if check is supported, <c>false</c> otherwise.</returns>
        public override bool IsSupported(TBConnection connection)
        {
            return true;
        }

        /// <summary>
        ///   Performs analysis for invalid database objects.
        /// </summary>
        /// <param name="invalidDatabaseObjects">Invalid database objects check. Cannot be <c>null</c>.</param>
        /// <param name="statusDisplay">Display for status bar. Is never <c>null</c>.</param>
        public override void Analyze(InvalidDatabaseObjects invalidDatabaseObjects, IStatusDisplay statusDisplay)
        {
            var si = (SqlServerSchemaInfo) invalidDatabaseObjects.Connection.GetSchemaInfo();
            foreach (var view in si.GetAllViews())
            {
                var sb = new StringBuilder();
                sb.Append("select * from ");
                sb.Append(view.ObjectName);
                // The false filter makes the view compile and run while returning no rows, so each
                // view costs only a query plan.
                sb.Append(" where 0 = 1");
                try
                {
                    using (var command = new Command(sb.ToString(), invalidDatabaseObjects.Connection))
                    {
                        using (var dataReader = command.ExecuteReader())
                        {
                            dataReader.Read();
                        }
                    }
                }
                catch (DatabaseException)
                {
                    invalidDatabaseObjects.Results.Add(new Result(InvalidDatabaseObjects.OracleObjectType.View, view));
                }
            }
        }
    }
}

/*
 * Handles only the "SQL Server" database type: for a matching identifier it builds DbProperties
 * bound to DbSpecificSqlServer, and any other type throws NotSupportedException.
 */
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.SqlSheet.DbDependent.SqlServer
{
    internal class DbPropertiesFactorySqlServer : DbPropertiesFactory
    {
        public override string SupportedDatabaseType
        {
            get
            {
                return "SQL Server";
            }
        }

        public override DbProperties Create(ConnectionIdentifier connectionIdentifier)
        {
            if (connectionIdentifier.DatabaseType != SupportedDatabaseType)
            {
                throw new System.NotSupportedException("Invalid database type!");
            }
            return new DbProperties(connectionIdentifier, null, typeof(DbSpecificSqlServer));
        }
    }
}

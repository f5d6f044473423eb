/*
 * Supplies database-specific properties for SQLite connections: Create rejects any identifier of
 * another database type and otherwise pairs it with the SQLite login control and DbSpecificSqLite
 * types.
 */
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.SqlSheet.DbDependent.SqLite;
using Autodesk.Map.IM.SqlSheet.DbDependent.SqlServer;
using System;

namespace Autodesk.Map.IM.SqlSheet.DbDependent.SqLite
{
    class DbPropertiesFactorySqlite : DbPropertiesFactory
    {
        public override string SupportedDatabaseType
        {
            get { return "SQLite"; }
        }

        public override DbProperties Create(ConnectionIdentifier connectionIdentifier)
        {
            // Plain string inequality, so the match is ordinal and case-sensitive.
            if (connectionIdentifier.DatabaseType != SupportedDatabaseType)
            {
                throw new NotSupportedException("Invalid database type!");
            }
            return new DbProperties(connectionIdentifier, typeof(LoginControlSqLite), typeof(DbSpecificSqLite));
        }
    }
}

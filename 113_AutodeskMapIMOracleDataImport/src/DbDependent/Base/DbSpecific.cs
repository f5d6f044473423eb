/*
 * Declares the database-dependent steps the import needs: privilege granting, text-to-number SQL
 * and relation update SQL. A factory chooses the Oracle or SQLite implementation from the
 * connection's database type.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Tools;
using Autodesk.Map.IM.OracleDataImport.DbDependent.Oracle;

namespace Autodesk.Map.IM.OracleDataImport.DbDependent.Base
{
    abstract class DbSpecific
    {
        private readonly Connection _Connection;

        /// <summary>
        /// Lets callers learn whether CreateGrants can run before calling it; the SQLite version
        /// throws from CreateGrants.
        /// </summary>
        public abstract bool SupportsGrants();
        public abstract void CreateGrants(MigrationManager migrationManager, ConnectionTools srcCnTools, ConnectionTools trgCnTools, List<string> revokeList);
        public abstract string CreateToNumberConversionExpression(string columnName, bool isNullable);
        public abstract string GetRelationUpdateSql(string targetTable, string targetItemColumnName, string relTable, string targetTempColumn);

        public DbSpecific(Connection connection)
        {
            _Connection = connection;
        }

        /// <summary>
        /// The type name must match exactly, case included. Any other value, such as "oracle",
        /// throws NotSupportedException.
        /// </summary>
        public static DbSpecific CreateInstance(Connection connection)
        {
            switch (connection.Identifier.DatabaseType)
            {
                case "Oracle":                    
                    return new DbSpecificOracle(connection);
                case "SQLite":
                    return new SqLite.DbSpecificSqLite(connection);
                default:
                    throw new NotSupportedException();
            }
        }


    }
}

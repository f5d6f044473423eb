/*
 * Builds database properties for Oracle connections. It rejects any connection whose type is not
 * "Oracle", and otherwise pairs the connection with the Oracle login control and Oracle-specific
 * types.
 */
using System;

namespace Autodesk.Map.IM.SqlSheet.DbDependent.Oracle
{
    class DbPropertiesFactoryOracle : DbPropertiesFactory
    {
        public override string SupportedDatabaseType => "Oracle";

        public override DbProperties Create(IM.Data.Provider.ConnectionIdentifier connectionIdentifier)
        {
            if (connectionIdentifier.DatabaseType != SupportedDatabaseType)
                throw new NotSupportedException("Invalid database type!");

            return new DbProperties(connectionIdentifier,
                typeof(LoginControlOracle),
                typeof(DbSpecificOracle));
        }
    }
}

/*
 * Picks a database-specific DbProperties builder for a connection. A static list of factories is
 * filled lazily with the Oracle, SQLite and SQL Server factories on the first registration or
 * creation, and later registrations are appended after them. Create returns the result of the
 * first factory whose SupportedDatabaseType equals the connection's DatabaseType.
 */
using Autodesk.Map.IM.SqlSheet.DbDependent.SqLite;
using Autodesk.Map.IM.SqlSheet.DbDependent.SqlServer;
using Autodesk.Map.IM.SqlSheet.DbDependent.Oracle;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.SqlSheet.DbDependent
{
    public abstract class DbPropertiesFactory
    {
        public abstract string SupportedDatabaseType { get; }

        public abstract DbProperties Create(Autodesk.Map.IM.Data.Provider.ConnectionIdentifier connectionIdentifier);
    }

    public class DbPropertiesManager
    {
        private static List<DbPropertiesFactory> instances;

        /// <summary>
        /// Initializing before adding keeps the built-in factories ahead of registered ones, so a
        /// registered factory for a built-in type is never chosen.
        /// </summary>
        public static void RegisterDbSpecificType<T>(T instance) where T : DbPropertiesFactory
        {
            if (instances == null)
            {
                Initialize();
            }

            instances.Add(instance);
        }

        private static void Initialize()
        {
            if (instances == null)
            {
                instances = new List<DbPropertiesFactory>();
            }
            instances.Add(new SqlSheet.DbDependent.Oracle.DbPropertiesFactoryOracle());
            instances.Add(new SqlSheet.DbDependent.SqLite.DbPropertiesFactorySqlite());
            instances.Add(new SqlSheet.DbDependent.SqlServer.DbPropertiesFactorySqlServer());
        }

        internal static DbProperties Create(Autodesk.Map.IM.Data.Provider.ConnectionIdentifier connectionIdentifier)
        {
            if (instances == null)
            {
                Initialize();
            }

            // List order decides which factory is used when two claim the same type.
            DbPropertiesFactory factory = instances.FirstOrDefault(i => i.SupportedDatabaseType == connectionIdentifier.DatabaseType);
            if (factory == null)
            {
                // Thrown without a message when no factory matches the connection's type.
                throw new NotSupportedException();
            }

            return factory.Create(connectionIdentifier);
        }
    }
}

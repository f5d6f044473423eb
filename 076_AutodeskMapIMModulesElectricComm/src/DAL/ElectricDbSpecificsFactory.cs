using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;

namespace Autodesk.Map.IM.Modules.Electric.Common.DAL
{
    /// <summary>
    /// Represents factory class to construct TBDBSpecific-derived objects.
    /// </summary>
    internal class ElectricDbSpecificsFactory
    {
        /// <summary>
        /// Returns IELDBSpecific derived object and performs creation if there is no instance created yet, registers newly
        /// created object.
        /// </summary>
        /// <param name="connection">The connection instance</param>
        /// <returns>Returns IELDBSpecific derived instance</returns>
        internal static IElectricDbSpecifics GetElectricDbSpecifics(Connection connection)
        {
            // One instance is kept per connection. The first call registers the type that matches
            // the database, and later calls reuse that registration.
            IElectricDbSpecifics instance;
            if(!connection.TryGetDbSpecificInstance(out instance))
            {
                // Only an exact "SQL Server" database type, ignoring case, gets the SQL Server
                // variant. Every other type falls back to the common SQL.
                if(String.Equals(connection.Identifier.DatabaseType, "SQL Server", StringComparison.OrdinalIgnoreCase))
                    connection.RegisterDbSpecificType<IElectricDbSpecifics, SqlServerElectricDbSpecifics>(false);
                else
                    connection.RegisterDbSpecificType<IElectricDbSpecifics, CommonElectricDbSpecifics>(false);

                // Reads the instance back after registration. If registration yielded nothing,
                // instance stays null and null is returned.
                connection.TryGetDbSpecificInstance(out instance);
            }

            return instance;
        }
    }
}

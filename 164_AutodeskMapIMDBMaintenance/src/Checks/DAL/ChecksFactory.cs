using System;

using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.Common;
using Autodesk.Map.IM.DBMaintenance.Checks.DAL.SqLite;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;

namespace Autodesk.Map.IM.DBMaintenance.Checks.DAL
{
    /// <summary>
    ///   Provides abstraction layer for the checks.
    /// </summary>
    public abstract class ChecksFactory : IDbSpecificType
    {
        /// <summary>
        ///   Creates new <see cref = "IGatherStatistics" />.
        /// </summary>
        /// <returns>New IGatherStatistics.</returns>
        public abstract IGatherStatistics CreateGatherStatistics();

        /// <summary>
        ///   Creates new <see cref = "IIndices" />.
        /// </summary>
        /// <returns>New IIndices.</returns>
        public abstract IIndices CreateIndices();

        /// <summary>
        ///   Creates new <see cref = "IInvalidDatabaseObjects" />.
        /// </summary>
        /// <returns>New IInvalidDatabaseObjects.</returns>
        public abstract IInvalidDatabaseObjects CreateInvalidDatabaseObjects();

        /// <summary>
        ///   Creates new <see cref = "ISequences" />.
        /// </summary>
        /// <returns>New ISequences.</returns>
        public abstract ISequences CreateSequences();

        /// <summary>
        ///   Creates new <see cref = "ISpatial" />.
        /// </summary>
        /// <returns>New ISpatial.</returns>
        public abstract ISpatial CreateSpatial();

        /// <summary>
        ///   Creates new <see cref = "ITBUfid" />.
        /// </summary>
        /// <returns>New ITBUfid.</returns>
        public abstract ITBUfid CreateTBUfid();

        /// <summary>
        ///   Creates new <see cref = "IGeometryValidation" />.
        /// </summary>
        /// <returns>New IGeometryValidation.</returns>
        public abstract IGeometryValidation CreateGeometryValidation();

        /// <summary>
        ///   Creates instance specific for given <paramref name = "connection" />.
        /// </summary>
        /// <param name = "connection">Database connection. Cannot be <c>null</c>.</param>
        /// <returns>New instance.</returns>
        /// <exception cref="ArgumentNullException">If <paramref name="connection"/> is <c>null</c>.</exception>
        /// <exception cref="DatabaseException">If <paramref name="connection"/> database is not supported.</exception>
        [NotNull]
        [DelegationMethod]
        public static ChecksFactory Create([NotNull] TBConnection connection)
        {
            ChecksFactory instance;
            // The loop registers the type for this database and then tries again; it ends because
            // each branch registers a ChecksFactory implementation.
            while (!connection.TryGetDbSpecificInstance(out instance))
            {
                switch (connection.Identifier.DatabaseType)
                {
                    case "Oracle":
                        connection.RegisterDbSpecificType<ChecksFactory, DAL.Oracle.OracleChecksFactory>(false);
                        break;
                    case "SQLite":
                        connection.RegisterDbSpecificType<ChecksFactory, SqLiteChecksFactory>(false);
                        break;
                    case "SQL Server":
                        connection.RegisterDbSpecificType<ChecksFactory, SqlServer.SqlServerChecksFactory>(false);
                        break;
                    // Unknown database types fall back to the common implementation rather than
                    // failing.
                    default:
                        connection.RegisterDbSpecificType<ChecksFactory, CommonChecksFactory>(false);
                        break;
                }
            }

            return instance;
        }
    }
}

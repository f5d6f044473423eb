/*
 * Supplies the SQL Server implementations behind the data-access Factory. Each override wraps the
 * given Connection, TBConnection or structure object in its SqlServer counterpart. Most methods
 * are a single constructor call. The real logic sits in three places: the bulk inserter choice,
 * which maps insert methods onto two SQL Server inserters and leaves the rest to the base class;
 * the data model lookup; and the sequence lookup. Both lookups read the connection's schema info.
 * SqlServerFidGetter uses the internal sequence factory to reserve blocks of feature ids.
 */
using System;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Generic;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Jobs;
using Autodesk.Map.IM.Data.DAL.SqlServer.Query;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema;
using Autodesk.Map.IM.Data.DAL.SqlServer.Schema.Sequence;
using Autodesk.Map.IM.Data.DAL.SqlServer.Structure;
using Autodesk.Map.IM.Data.DAL.SqlServer.Sys;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.DAL.SqlServer
{
    /// <summary>
    /// The class holds no fields, so nothing is cached. The constructing overrides build a new
    /// object on every call, while CreateDbDataModel returns the model already held by the schema
    /// info.
    /// </summary>
    public class SqlServerFactory : Factory
    {
        [DelegationMethod]
        protected override FidGetter CreateFidGetter(TBConnection connection)
        {
            // The returned getter hands out feature ids from reserved blocks and calls back into
            // this factory for a sequence when a block is larger than one.
            return new SqlServerFidGetter(connection);
        }

        #region Schema

        /// <summary>
        /// A fixed name identifying the backend this factory serves.
        /// </summary>
        protected override string DatabaseType
        {
            get { return "SQL Server"; }
        }


        [DelegationMethod]
        protected override ISchemaInfo CreateSchemaInfo(Connection connection)
        {
            return new SqlServerSchemaInfo(connection);
        }

        #endregion

        #region Interfaces

        #region Database interfaces

        [DelegationMethod]
        public override ISqlBuilder CreateSqlBuilder(Connection connection)
        {
            return new SqlServerSqlBuilder(connection);
        }

        [DelegationMethod]
        public override IStructureSupport CreateStructureSupport(Connection connection)
        {
            return new SqlServerStructureSupport(connection);
        }

        [DelegationMethod]
        protected override ISysConnection CreateSysConnection(Connection connection)
        {
            return new SqlServerSysConnection(connection);
        }

        [DelegationMethod]
        protected override ITBConnection CreateTBConnection(TBConnection connection)
        {
            return new SqlServerTBConnection(connection);
        }

        #endregion Database interfaces

        #region Structure interfaces

        protected override IFeatureClass CreateFeatureClass(TBConnection connection, FeatureClass featureClass)
        {
            return new SqlServerFeatureClass(connection, featureClass);
        }

        protected override ITopic CreateTopic(TBConnection connection, Topic topic)
        {
            return new SqlServerTopic(connection, topic);
        }

        [DelegationMethod]
        protected override IDataCheck CreateDataCheck(TBConnection connection, DataCheck dataCheck)
        {
            return new SqlServerDataCheck(connection, dataCheck);
        }

        #endregion Structure interfaces

        #region System interfaces

        [DelegationMethod]
        protected override IDocument CreateDocument(Autodesk.Map.IM.Data.Sys.Document document)
        {
            return new SqlServerDocument(document);
        }

        #endregion System interfaces

        #region Query interfaces

        [DelegationMethod]
        protected override IQueryTranslator CreateQueryTranslator(Connection connection)
        {
            return new SqlServerQueryTranslator(connection);
        }

        #endregion Query interfaces

        #region UFID Speed-Up Support

        [DelegationMethod]
        protected override IUFID CreateUFID(TBConnection tbConnection)
        {
            return new SqlServerUFID(tbConnection);
        }

        #endregion

        #region DatabaseInfo Speed-Up Support

        [DelegationMethod]
        [NotNull]
        public override IDatabaseInfo CreateDatabaseInfo(Connection connection)
        {
            return new SqlServerDatabaseInfo(connection);
        }

        #endregion DatabaseInfo Speed-Up Support

        #region Jobs Support

        [DelegationMethod]
        protected override IJobSupport CreateJobSupport()
        {
            return new SqlServerJobSupport();
        }

        #endregion Jobs Support

        #region Document Settings

        public override IDocumentSettings CreateDocumentSettings(Connection connection)
        {
            return new SqlServerDocumentSettings(connection);
        }

        #endregion Document Settings

        #region Database Settings

        public override IDatabaseSettings CreateDatabaseSettings(Connection connection)
        {
            return new SqlServerDatabaseSettings(connection);
        }

        #endregion Database Settings

        #region SpatialSettings

        /// <summary>
        /// This override takes no connection, so the settings object it builds does not depend on
        /// any particular database.
        /// </summary>
        [NotNull]
        public override ISpatialSettings CreateSpatialSettings()
        {
            return new SqlServerSpatialSettings();
        }

        #endregion SpatialSettings





        #endregion Interfaces

        /// <summary>
        /// Direct gets BulkFeatureInserter, and both legacy methods share DirectFeatureInserter.
        /// Any other method falls through to the base implementation, which is the only path that
        /// receives tempDirectory.
        /// </summary>
        [DelegationMethod]
        protected override BulkInserter CreateBulkInserter(TBConnection connection, BulkInserter.InsertMethod method, DirectoryInfo tempDirectory)
        {
            switch (method)
            {
                case BulkInserter.InsertMethod.Direct:
                    return new BulkFeatureInserter(connection);
                case BulkInserter.InsertMethod.LegacyInsert:
                case BulkInserter.InsertMethod.LegacyInsertPartialCommitable:
                    return new DirectFeatureInserter(connection);
                default:
                    return base.CreateBulkInserter(connection, method, tempDirectory);
            }
        }

        protected override IAttributeValidator CreateAttributeValidator([NotNull] Connection connection)
        {
            // Null is rejected before the validator is constructed.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            return new SqlServerAttributeValidator(connection);
        }

        protected override IDomain CreateDomain(TBConnection connection, Domain domain)
        {
            return new SqlServerDomain(connection, domain);
        }

        protected override IRelation CreateRelation(TBConnection connection, Relation relation)
        {
            return new SqlServerRelation(connection, relation);
        }

        /// <summary>
        /// The data model is not built here but taken from the connection's schema info.
        /// </summary>
        public override IDbDataModel CreateDbDataModel(Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            // The cast throws InvalidCastException if the connection's schema info is not a
            // SqlServerSchemaInfo.
            var defaultSchemaInfo = (SqlServerSchemaInfo)connection.GetSchemaInfo();
            return defaultSchemaInfo.DbDataModel;
        }

        protected override IDatabaseSession CreateDatabaseSession(Connection sysConnection, [NotNull] TBConnection tbConnection)
        {
            return null;
        }

        #region Internal

        /// <summary>
        /// Chooses the sequence implementation from the data model's VersionToUse, reached through
        /// the same schema-info cast as CreateDbDataModel. It throws ArgumentNullException for a
        /// null connection.
        /// </summary>
        internal ISqlServerSequence CreateSqlServerSequence([NotNull] Connection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            var defaultSchemaInfo = (SqlServerSchemaInfo)connection.GetSchemaInfo();
            var dataModel = defaultSchemaInfo.DbDataModel;

            // For example, a model whose VersionToUse is SQLServer2012 yields a
            // SqlServer2012Sequence bound to this connection. Any version other than the two
            // listed throws NotSupportedException, with MinVersionReason as its message.
            switch (dataModel.VersionToUse)
            {
                case SqlServerDbDataModel.Version.SQLServer2008:
                    return new SqlServer2008Sequence(connection);
                case SqlServerDbDataModel.Version.SQLServer2012:
                    return new SqlServer2012Sequence(connection);
                default:
                    throw new NotSupportedException(dataModel.MinVersionReason);
            }
        }

        #endregion
    }
}

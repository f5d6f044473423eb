using System;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Doc.PointNumbering;
using Autodesk.Map.IM.Data.DAL.Doc;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.DAL.Oracle.Doc.PointNumbering;
using Autodesk.Map.IM.Data.DAL.Oracle.Jobs;
using Autodesk.Map.IM.Data.DAL.Oracle.Query;
using Autodesk.Map.IM.Data.DAL.Oracle.Schema;
using Autodesk.Map.IM.Data.DAL.Oracle.Structure;
using Autodesk.Map.IM.Data.DAL.Oracle.Sys;
using Autodesk.Map.IM.Data.DAL.Oracle.DataChecker;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.DataChecker;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Data.Doc.PointNumbering;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.DAL.Oracle
{
    /// <summary>
    ///     An <see cref="Autodesk.Map.IM.Data.DAL.Factory" /> suitable for connecting to Oracle databases.
    /// </summary>
    public class OracleFactory : Autodesk.Map.IM.Data.DAL.Factory
    {


        /// <summary>
        /// Creates an instance of a Bulk Inserter.
        /// </summary>
        /// <param name="connection">Connection to a modeling database.</param>
        /// <param name="method">Insert method</param>
        /// <param name="tempDirectory">Directory for temporary work.</param>
        /// <returns>A new bulk inserter.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection" /> is <see langword="null" />.</exception>
#pragma warning disable CS0672 // Member overrides obsolete member
        [DelegationMethod]
        protected override BulkInserter CreateBulkInserter(TBConnection connection,
            BulkInserter.InsertMethod method, DirectoryInfo tempDirectory)
        {
            // This check runs before the insert method is examined, so a null connection fails
            // here whichever method is requested, including the ones passed on to the base
            // factory.
            if (connection == null)
                throw new ArgumentNullException("connection");

            // Only ThreadedSqlLoader gets the Oracle-specific inserter, which is built with
            // tempDirectory. Every other InsertMethod is passed unchanged to the base factory.
            if (method == BulkInserter.InsertMethod.Direct)
                return new ThreadedSqlLoaderInserter(connection, tempDirectory);
            else
                return base.CreateBulkInserter(connection, method, tempDirectory);
          
        }
#pragma warning restore CS0672 // Member overrides obsolete member

        /// <summary>
        /// Creates an instance of a <see cref="FidGetter" />.
        /// </summary>
        /// <param name="connection">Connection to a modeling database.</param>
        /// <returns>A new instance of a <see cref="FidGetter" />.</returns>
        [DelegationMethod]
        protected override FidGetter CreateFidGetter(TBConnection connection)
        {
            // Every call builds a separate getter with its own queue, current block and counters.
            // Fids reserved through one getter are never handed out by another, so a caller must
            // keep using the same instance to consume what it reserved.
            return new OracleFidGetter(connection);
        }

        /// <summary>
        /// Creates an instance of <see cref="ISchemaInfo" />.
        /// </summary>
        /// <param name="connection">Connection to a modeling database</param>
        /// <returns>A new instance that implements <see cref="ISchemaInfo" />.</returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="connection" /> is <see langword="null" />.
        /// </exception>
        [DelegationMethod]
        protected override ISchemaInfo CreateSchemaInfo(Provider.Connection connection)
        {
            return new OracleSchemaInfo(connection);
        }

        /// <summary>
        ///     Creates a new instance of an sql builder.
        /// </summary>
        /// <param name="connection">Connection to a Modeling database.</param>
        /// <returns>
        /// A new instance of a class that implements <see cref="ISqlBuilder" />,
        /// compatible with <paramref name="connection" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="connection" /> is <see langword="null" />.
        /// </exception>
        [DelegationMethod]
        public override ISqlBuilder CreateSqlBuilder(Provider.Connection connection)
        {
            return new OracleSqlBuilder( connection);
        }

        /// <summary>
        ///     Creates an instance of <see cref="IFeatureClass" />.
        /// </summary>
        /// <param name="connection">Connection to a Modeling database.</param>
        /// <param name="featureClass">Related Feature Class object.</param>
        /// <returns>A new instance that implements <see cref="IFeatureClass" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection" /> is <c>null</c>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="featureClass" /> is <c>null</c>.</exception>
        [DelegationMethod]
        protected override IFeatureClass CreateFeatureClass(TBConnection connection,
            FeatureClass featureClass)
        {
            // featureClass is checked before construction, so a null featureClass raises
            // ArgumentNullException naming "featureClass" from this method.
            if (featureClass == null)
                throw new ArgumentNullException("featureClass");

            return new OracleFeatureClass(connection, featureClass);
            
        }

        /// <summary>
        /// Creates a new instance of <see cref="IStructureSupport" />.
        /// </summary>
        /// <param name="connection">Connection to a Modeling database.</param>
        /// <returns>
        /// A new, initialized instance of <see cref="OracleStructureSupport" />.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="connection" /> is <c>null</c>.
        /// </exception>
        /// <exception cref="TBException"><paramref name="connection" /> is not a modelling connection.</exception>
        [DelegationMethod]
        public override IStructureSupport CreateStructureSupport(Provider.Connection connection)
        {
            return new OracleStructureSupport(connection);
        }

        /// <summary>
        /// Creates a new instance of an ISysConnnection.
        /// </summary>
        /// <param name="connection">Connection to a sys database.</param>
        /// <returns>A new instance of a OracleSysConnection, downcast to an ISysConnection.</returns>
        [DelegationMethod]
        protected override ISysConnection CreateSysConnection(Provider.Connection connection)
        {
            return new OracleSysConnection(connection);
        }

        /// <summary>
        ///     Creates an instance of <see cref="ITBConnection" />.
        /// </summary>
        /// <param name="connection">Tb connection</param>
        /// <returns>A new instance of a <see cref="ITBConnection" />.</returns>
        [DelegationMethod]
        protected override ITBConnection CreateTBConnection(TBConnection connection)
        {
            // The Oracle-specific connection object wraps the given TBConnection and is created
            // anew per call. The factory holds no connection of its own.
            return new OracleTBConnection(connection);
        }

        /// <summary>
        /// Creates an instance of <see cref="IDocumentSettings" />.
        /// </summary>
        /// <param name="connection">Connection to a sys database.</param>
        /// <returns>A new instance of <see cref="IDocumentSettings" />.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="connection" /> is <see langword="null" />.
        /// </exception>
        [DelegationMethod]
        public override IDocumentSettings CreateDocumentSettings(Provider.Connection connection)
        {
            return new OracleDocumentSettings(connection);
        }

        /// <summary>
        /// Creates an instance of <see cref="IDatabaseSettings" />.
        /// </summary>
        /// <param name="connection">Connection to a sys database.</param>
        /// <returns>A new instance of <see cref="IDatabaseSettings" />.</returns>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="connection" /> is <see langword="null" />.
        /// </exception>
        [DelegationMethod]
        public override IDatabaseSettings CreateDatabaseSettings(Provider.Connection connection)
        {
            return new OracleDatabaseSettings(connection);
        }

        /// <summary>
        /// Creates an instance of <see cref="ISpatialSettings" />.
        /// </summary>
        /// <returns>
        /// A new implementation of the <see cref="ISpatialSettings" /> interface.
        /// </returns>
        [JetBrains.Annotations.NotNull]
        public override ISpatialSettings CreateSpatialSettings()
        {
            // No connection is involved, so the settings object is created without any database
            // state. Each call returns a fresh instance, and nothing is cached by the factory.
            return new OracleSpatialSettings();
        }

        /// <summary>
        /// Creates an instance of <see cref="ITopic" />.
        /// </summary>
        /// <param name="connection">Tb connection</param>
        /// <param name="topic">Original Topic</param>
        /// <returns>A new instance of a <see cref="ITopic" />.</returns>
        [DelegationMethod]
        protected override ITopic CreateTopic(TBConnection connection, Topic topic)
        {
            return new OracleTopic(connection, topic);
        }

        /// <summary>
        /// Creates an instance of <see cref="IDomain" />.
        /// </summary>
        /// <param name="connection">Tb connection</param>
        /// <param name="domain">Original Domain</param>
        /// <returns>A new instance of a <see cref="IDomain" />.</returns>
        [DelegationMethod]
        protected override IDomain CreateDomain(TBConnection connection, Domain domain)
        {
            return new OracleDomain(connection, domain);
        }

        /// <summary>
        /// Creates an instance of <see cref="ILabelDef" />.
        /// </summary>
        /// <param name="connection">Tb connection</param>
        /// <param name="labelDef">Original LabelDef</param>
        /// <returns>A new instance of a <see cref="ILabelDef" />.</returns>
        [DelegationMethod]
        protected override ILabelDef CreateLabelDef(TBConnection connection, LabelDef labelDef)
        {
            return new OracleLabelDef(connection, labelDef);
        }

        /// <summary>
        /// Creates an instance of <see cref="IQueryTranslator" />.
        /// </summary>
        /// <param name="connection">Connection to a sys database.</param>
        /// <returns>A new instance of <see cref="IQueryTranslator" />.</returns>
        [DelegationMethod]
        protected override IQueryTranslator CreateQueryTranslator(Connection connection)
        {
            return new OracleQueryTranslator(connection);
        }

        /// <summary>
        /// Creates an instance of <see cref="IUFID" />.
        /// </summary>
        /// <param name="tbConnection">Connection to a Modeling Database.</param>
        /// <returns>A new instance of <see cref="IUFID" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="tbConnection" /> is <c>null</c>.</exception>
        /// <exception cref="InvalidOperationException">Sys database connection not set.</exception>
        [DelegationMethod]
        protected override IUFID CreateUFID(TBConnection tbConnection)
        {
            return new OracleUFID(tbConnection);
        }

        /// <summary>
        /// Creates an instance of <see cref="IDataCheck" />.
        /// </summary>
        /// <param name="connection">Connection to a Modeling Database.</param>
        /// <param name="dataCheck">Related data check object.</param>
        /// <returns>A new instance of <see cref="IDataCheck" />.</returns>
        [DelegationMethod]
        protected override IDataCheck CreateDataCheck(TBConnection connection, DataCheck dataCheck)
        {
            return new OracleDataCheck(connection, dataCheck);
        }

        /// <summary>
        /// Creates an instance of <see cref="IDocument" />.
        /// </summary>
        /// <param name="document">Related Document object.</param>
        /// <returns>A new instance of <see cref="IDocument" />.</returns>
        [DelegationMethod]
        protected override IDocument CreateDocument(Document document)
        {
            return new OracleDocument(document);
        }

        /// <summary>
        /// Creates an instance of <see cref="IDatabaseInfo" />
        /// </summary>
        /// <param name="connection">Connection to a Modeling database.</param>
        /// <returns>A new instance of <see cref="IDatabaseInfo" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection" />is <c>null</c>.</exception>
        [JetBrains.Annotations.NotNull]
        [DelegationMethod]
        public override IDatabaseInfo  CreateDatabaseInfo([JetBrains.Annotations.NotNull] Provider.Connection connection)
        {
            // Both NotNull attributes here are design-time hints for analysis tools. No null check
            // is performed in this method itself, and the connection is passed straight to the
            // constructor.
            return new OracleDatabaseInfo(connection);
        }

        /// <summary>
        /// Creates an instance of <see cref="IJobSupport" />.
        /// </summary>
        /// <returns>A new instance of <see cref="IJobSupport" />.</returns>
        [DelegationMethod]
        protected override IJobSupport CreateJobSupport()
        {
            // Job support is built without any connection, unlike the jobs object below, which
            // needs the modeling connection.
            return new OracleJobSupport();
        }

        /// <summary>
        /// Creates an instance of <see cref="IJobs" />.
        /// </summary>
        /// <param name="tbConnection">Connection to a Modeling database.</param>
        /// <returns>A new instance of <see cref="IJobs" />.</returns>
        [DelegationMethod]
        protected override IJobs CreateJobs(TBConnection tbConnection)
        {
            return new OracleJobs(tbConnection);
        }


        /// <summary>
        /// Creates an instance of <see cref="IIntersection" />.
        /// </summary>
        /// <param name="intersection">The original intersection behind the created one.</param>
        /// <returns>A new instance of <see cref="IIntersection" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="intersection" />is <c>null</c>.</exception>
        public override IIntersection CreateIntersection(Intersection intersection)
        {
            // The Oracle intersection wraps the given intersection object. A new wrapper is
            // created on every call, so two calls with the same intersection yield two distinct
            // objects.
            return new OracleIntersection(intersection);
        }

        /// <summary>
        /// Creates an instance of <see cref="IScheduledTaskManager" />.
        /// </summary>
        /// <param name="connection">Connection to a Modeling database.</param>
        /// <returns>A new instance of <see cref="IScheduledTaskManager" />.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="connection" />is <c>null</c>.</exception>
        public override IScheduledTaskManager CreateScheduledTaskManager(TBConnection connection)
        {
            return new OracleScheduledTaskManager(connection);
        }

        /// <summary>
        /// Creates an instance of <see cref="IPointNumberGroup" />.
        /// </summary>
        /// <param name="pointNumberGroup">The original pointnumber group behind the created one.</param>
        /// <returns>A new instance of <see cref="IPointNumberGroup" />.</returns>
        public override IPointNumberGroup CreatePointNumberGroup(PointNumberGroup pointNumberGroup)
        {
            // Like the other creators in this factory, this returns a new wrapper on each call and
            // keeps no reference to it, so the factory itself stays stateless between calls.
            return new OraclePointNumberGroup (pointNumberGroup);
        }

        /// <summary>
        /// Creates an instance of <see cref="IAttributeValidator" />.
        /// </summary>
        /// <param name="connection">Connection to modeling database.</param>
        /// <returns>A new instance of <see cref="IAttributeValidator" />.</returns>
        protected override IAttributeValidator CreateAttributeValidator([JetBrains.Annotations.NotNull] Provider.Connection connection)
        {
            // The NotNull annotation on the parameter is only a hint for static analysis and
            // enforces nothing at run time. This explicit check is what makes a null connection
            // raise ArgumentNullException naming "connection" before the validator is constructed.
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            return new OracleAttributeValidator(connection);
        }

        /// <summary>
        /// Creates a DatabaseSession for the DataBase Type.
        /// </summary>
        /// <param name="sysConnection">The sys connection to the sys schema</param>
        /// <param name="tbConnection">The connection to the TB database.</param>

        protected override IDatabaseSession CreateDatabaseSession([JetBrains.Annotations.NotNull] Provider.Connection sysConnection,
            [JetBrains.Annotations.NotNull] TBConnection tbConnection)
        {
            // sysConnection is checked first, so when both arguments are null the exception names
            // sysConnection rather than tbConnection.
            if (sysConnection == null) throw new ArgumentNullException("sysConnection");
            if (tbConnection == null) throw new ArgumentNullException("tbConnection");

            // The two connections go to the session in this order, sys connection first and
            // modeling connection second, matching the parameter order of this override.
            return new OracleDatabaseSession(sysConnection, tbConnection);
        }

      
        /// <summary>
        /// Gets the name of the database type supported by this factory.
        /// </summary>
       
        protected override string DatabaseType
        {
            // This is the name of the database type this factory serves, handed to the base
            // factory through this override. It is a fixed literal, so every instance of the
            // factory reports the same value regardless of the connection in use.
            get { return "Oracle"; }
        }
    }
}

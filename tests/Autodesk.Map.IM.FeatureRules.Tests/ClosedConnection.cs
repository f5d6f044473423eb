// Test scaffolding: a database type whose connections are only created, never opened. It lets a
// TBConnection exist in memory, which is all that registering a handler on a connection needs.
using System;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Data.Sys;

namespace Autodesk.Map.IM.FeatureRules.Tests
{
    /// <summary>
    /// A SQLite identifier whose Factory is ClosedDbFactory, so any connection made from it is a
    /// ClosedDbConnection. It has no FDO properties and loads none.
    /// </summary>
    public class ClosedIdentifier : ConnectionIdentifier.SQLite
    {
        public override CommonDbFactory Factory => ClosedDbFactory.Instance;
        public override string LocalizedConnectionType => "Closed";
        public override string FdoProviderName => "None";
        public override string FdoSchemaName => "None";
        public override KeyValuePair<string, string>[] BuildFdoConnectionProperties() => new KeyValuePair<string, string>[0];
        public override void LoadFdoConnectionProperties(IEnumerable<KeyValuePair<string, string>> namesAndValues) { }
        /// <summary>
        /// Clone copies only FileName into a new ClosedIdentifier.
        /// </summary>
        public override ConnectionIdentifier Clone() => new ClosedIdentifier { FileName = FileName };
        /// <summary>
        /// Clear resets FileName to an empty string.
        /// </summary>
        public override void Clear() => FileName = string.Empty;
    }

    /// <summary>Registered for the SQLite database type through a tbp file the test writes.</summary>
    public class ClosedFactory : Factory
    {
        /// <summary>
        /// Reports the SQLite type so it matches the database type the tbp registration names.
        /// </summary>
        protected override string DatabaseType => ConnectionIdentifier.SQLite.Type;
        /// <summary>
        /// The TB and sys connection hooks return null. Every factory method below throws
        /// NotSupportedException, so any use beyond an in-memory connection fails at once.
        /// </summary>
        protected override ITBConnection CreateTBConnection(TBConnection connection) => null;
        protected override ISysConnection CreateSysConnection(Connection connection) => null;
        protected override FidGetter CreateFidGetter(TBConnection connection) => throw new NotSupportedException();
        protected override ISchemaInfo CreateSchemaInfo(Connection connection) => throw new NotSupportedException();
        public override ISqlBuilder CreateSqlBuilder(Connection connection) => throw new NotSupportedException();
        protected override IFeatureClass CreateFeatureClass(TBConnection connection, FeatureClass featureClass) => throw new NotSupportedException();
        public override IStructureSupport CreateStructureSupport(Connection connection) => throw new NotSupportedException();
        protected override IAttributeValidator CreateAttributeValidator(Connection connection) => throw new NotSupportedException();
        protected override IJobSupport CreateJobSupport() => throw new NotSupportedException();
        public override IDatabaseInfo CreateDatabaseInfo(Connection connection) => throw new NotSupportedException();
        protected override IDatabaseSession CreateDatabaseSession(Connection sysConnection, TBConnection tbConnection) => throw new NotSupportedException();
        protected override IQueryTranslator CreateQueryTranslator(Connection connection) => throw new NotSupportedException();
        protected override IUFID CreateUFID(TBConnection tbConnection) => throw new NotSupportedException();
        protected override IDataCheck CreateDataCheck(TBConnection connection, DataCheck dataCheck) => throw new NotSupportedException();
        protected override IDocument CreateDocument(Document document) => throw new NotSupportedException();
    }

    /// <summary>
    /// One shared instance, handed out by ClosedIdentifier.Factory.
    /// </summary>
    internal class ClosedDbFactory : CommonDbFactory
    {
        internal static readonly ClosedDbFactory Instance = new ClosedDbFactory();

        /// <summary>
        /// Returns null, so no exception is mapped to a database-specific one.
        /// </summary>
        protected override System.Exception GetSpecificException(System.Exception ex, ExceptionData data, params object[] exArgs) => null;
        /// <summary>
        /// The only working factory member: it builds a ClosedDbConnection for the identifier, and
        /// pooling is ignored.
        /// </summary>
        protected override CommonConnection CreateConnection(ConnectionIdentifier identifier, bool pooling) => new ClosedDbConnection(identifier);
        protected override CommonCommand CreateCommand(string commandText, CommonConnection connection) => throw new NotSupportedException();
        protected override CommonDataParameter CreateDataParameter() => throw new NotSupportedException();
        protected override CommonDataParameter CreateDataParameter(DataParameter.ParameterValues values) => throw new NotSupportedException();
        protected override CommonDataParameterCollection CreateDataParameterCollection(CommonCommand command) => throw new NotSupportedException();
        protected override CommonDataAdapter CreateDataAdapter(string selectCommand, CommonConnection connection) => throw new NotSupportedException();
        protected override CommonDataAdapter CreateDataAdapter(CommonCommand selectCommand) => throw new NotSupportedException();
        protected override CommonCommandBuilder CreateCommandBuilder(CommonDataAdapter dataAdapter) => throw new NotSupportedException();
        protected override IUpdateCommand CreateUpdateCommand(CommonConnection connection) => throw new NotSupportedException();
        protected override IInsertCommand CreateInsertCommand(CommonConnection connection) => throw new NotSupportedException();
        protected override IDeleteCommand CreateDeleteCommand(CommonConnection connection) => throw new NotSupportedException();
    }

    /// <summary>
    /// A connection that can be created and disposed but never opened. Commands, transactions and
    /// the underlying IDbConnection are not supported.
    /// </summary>
    internal class ClosedDbConnection : CommonConnection
    {
        /// <summary>
        /// Set by Dispose whatever the disposing flag is, and reported through IsDisposed.
        /// </summary>
        private bool disposed;

        public ClosedDbConnection(ConnectionIdentifier identifier) : base(identifier) { }
        protected override void Dispose(bool disposing) { disposed = true; }
        public override bool IsDisposed => disposed;
        public override IDbConnection IDbConnection => throw new NotSupportedException();
        /// <summary>
        /// There is never an active transaction, and starting one throws.
        /// </summary>
        public override CommonTransaction Transaction => null;
        public override bool Pooling { get; set; }
        public override string ServerVersion => string.Empty;
        public override int MaxUserNameLength => 0;
        public override void CreateUser(CommonConnection dbaConnection, IDatabaseSettings databaseSettings) => throw new NotSupportedException();
        public override void DropUser(CommonConnection dbaConnection) => throw new NotSupportedException();
        /// <summary>
        /// No user ever exists on this connection.
        /// </summary>
        public override bool ExistsUser(string userName) => false;
        public override CommonTransaction BeginTransaction(IsolationLevel il) => throw new NotSupportedException();
        public override CommonTransaction BeginTransaction() => throw new NotSupportedException();
        public override CommonCommand CreateCommand() => throw new NotSupportedException();
        public override string FeatureSource => null;
        /// <summary>
        /// Open always throws, so the connection stays closed.
        /// </summary>
        public override void Open() => throw new NotSupportedException();
    }
}

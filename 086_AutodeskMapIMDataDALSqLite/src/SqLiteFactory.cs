/*
 * Plugs SQLite implementations into the data access layer by overriding the Factory creation
 * hooks. Each hook wraps the given connection, document or schema object in its SQLite counterpart
 * and returns a new instance on every call. The base class decides when each hook is called.
 * Exceptions to the one-to-one mapping are the bulk inserter, which is chosen by insert method
 * with a base fallback, and the database session, which is null.
 */
using System;
using System.IO;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.Generic;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Jobs;
using Autodesk.Map.IM.Data.DAL.SqLite.Query;
using Autodesk.Map.IM.Data.DAL.SqLite.Schema;
using Autodesk.Map.IM.Data.DAL.SqLite.Structure;
using Autodesk.Map.IM.Data.DAL.SqLite.Sys;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Document = Autodesk.Map.IM.Data.Sys.Document;

namespace Autodesk.Map.IM.Data.DAL.SqLite
{
  public class SqLiteFactory : Factory
  {
    #region Protected Methods

    [DelegationMethod]
    protected override FidGetter CreateFidGetter(TBConnection connection)
    {
      // The returned getter hands out fids from reserved batches. It takes a single fid from the
      // connection's NextFID, or a block of fids from the tb_ufid_s sequence when more than one is
      // requested.
      return new SqLiteFidGetter(connection);
    }

    /// <summary>
    /// Gets the DatabaseType for this Dal.
    /// </summary>
    /// <remarks>
    /// The value returned should match the constant in the interface
    /// <see cref="IConnection"/>.</remarks>
    protected override string DatabaseType
    {
      get
      {
        // SqLiteProviderSettings compares a connection's Identifier.DatabaseType with this same
        // literal and rejects any connection that does not match.
        return "SQLite";
      }
    }

    [DelegationMethod]
    protected override ISchemaInfo CreateSchemaInfo(Connection connection)
    {
      return new SqLiteSchemaInfo(connection);
    }

    /// <summary>
    /// Create an instance of <see cref="ISqlBuilder" /> that is compliant with this <see cref="Factory" />.
    /// </summary>
    /// <param name="connection">The connection</param>
    /// <returns>Returns a newly created instance of <see cref="ISqlBuilder" />.</returns>
    [DelegationMethod]
    public override ISqlBuilder CreateSqlBuilder(Connection connection)
    {
      return new SqLiteSqlBuilder(connection);
    }

    /// <summary>
    /// Create an instance of <see cref="Autodesk.Map.IM.Data.DAL.Structure.IStructureSupport" /> that is compliant with this <see cref="Factory" />.
    /// </summary>
    /// <param name="connection">The connection</param>
    /// <returns>Returns a newly created instance of <see cref="Autodesk.Map.IM.Data.DAL.Structure.IStructureSupport" />.</returns>
    [DelegationMethod]
    public override IStructureSupport CreateStructureSupport(Connection connection)
    {
      return new SqLiteStructureSupport(connection);
    }

    [DelegationMethod]
    protected override ISysConnection CreateSysConnection(Connection connection)
    {
      return new SqLiteSysConnection(connection);
    }

    [DelegationMethod]
    protected override ITBConnection CreateTBConnection(TBConnection connection)
    {
      return new SqLiteTBConnection(connection);
    }

    protected override IFeatureClass CreateFeatureClass(TBConnection connection,
                                                            FeatureClass featureClass)
    {
      return new SqLiteFeatureClass(connection, featureClass);
    }

    protected override ITopic CreateTopic(TBConnection connection, Topic topic)
    {
      return new SqLiteTopic(connection, topic);
    }

    [DelegationMethod]
    protected override IDataCheck CreateDataCheck(TBConnection connection, DataCheck dataCheck)
    {
      return new SqLiteDataCheck(connection, dataCheck);
    }

    [DelegationMethod]
    protected override IDocument CreateDocument(Document document)
    {
      return new SqLiteDocument(document);
    }

    [DelegationMethod]
    protected override IQueryTranslator CreateQueryTranslator(Connection connection)
    {
      return new SqLiteQueryTranslator(connection); 
    }

    [DelegationMethod]
    protected override IUFID CreateUFID(TBConnection tbConnection)
    {
      return new SqLiteUFID(tbConnection);
    }

    [NotNull]
    [DelegationMethod]
    public override IDatabaseInfo CreateDatabaseInfo(Connection connection)
    {
      // Each call returns a new SqLiteDatabaseInfo, so its cached list of valid coordinate systems
      // is built again for every instance that reads it.
      return new SqLiteDatabaseInfo(connection);
    }

    [DelegationMethod]
    protected override IJobSupport CreateJobSupport()
    {
      return new SqLiteJobSupport();
    }

    public override IDocumentSettings CreateDocumentSettings(Connection connection)
    {
      // Returns fresh settings that are neither filled from TB_INFO nor attached to the
      // connection; ReadDocumentSettings is the path that loads and caches them.
      return new SqLiteDocumentSettings(connection);
    }

    public override IDatabaseSettings CreateDatabaseSettings(Connection connection)
    {
      return new SqLiteDatabaseSettings(connection);
    }

    [NotNull]
    public override ISpatialSettings CreateSpatialSettings()
    {
      return new SqLiteSpatialSettings();
    }

    [DelegationMethod]
    protected override BulkInserter CreateBulkInserter(TBConnection connection, BulkInserter.InsertMethod method, DirectoryInfo tempDirectory)
    {
      // Direct maps to BulkFeatureInserter, and both Temp and TempSkipData map to
      // DirectFeatureInserter. Any other method value falls through to the base implementation
      // with the temp directory.
      switch (method)
      {
        case Autodesk.Map.IM.Data.DAL.BulkInserter.InsertMethod.Direct:
          return new BulkFeatureInserter(connection);
        case Autodesk.Map.IM.Data.DAL.BulkInserter.InsertMethod.Temp:
        case Autodesk.Map.IM.Data.DAL.BulkInserter.InsertMethod.TempSkipData:
          return new DirectFeatureInserter(connection);
      }
      return base.CreateBulkInserter(connection, method, tempDirectory);
    }

    protected override IAttributeValidator CreateAttributeValidator([NotNull] Connection connection)
    {
      // Checked here so that a null connection fails immediately with the parameter name, rather
      // than later inside the validator.
      if (connection == null) throw new ArgumentNullException("connection");
      return new SqlLiteAttributeValidator(connection);
    }
    #endregion

    protected override IDatabaseSession CreateDatabaseSession([CanBeNull] Connection sysConnection, [NotNull] TBConnection tbConnection)
    {
      // Always null, whatever connections are passed, so callers receive no database session
      // object for SQLite.
      return null;
    }
    
    #region IDalFactory Members

    protected override IDomain CreateDomain(TBConnection connection, Domain domain)
    {
      // Wraps the metadata domain for this connection; the relation hook below follows the same
      // pattern.
      return new SqLiteDomain(connection, domain);
    }

    protected override IRelation CreateRelation(TBConnection connection, Relation relation)
    {
      return new SqLiteRelation(connection, relation);
    }

    #endregion
  }
}

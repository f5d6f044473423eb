using System;
using System.IO;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Doc.PointNumbering;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Sys;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.Doc.PointNumbering;
using Autodesk.Map.IM.Data.DAL.Doc.PointNumbering.Common;
using Autodesk.Map.IM.Data.DAL.Generic;
using Autodesk.Map.IM.Data.DAL.Jobs;
using Autodesk.Map.IM.Data.DAL.Jobs.Common;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.DAL.Structure;
using Autodesk.Map.IM.Data.DAL.Structure.Common;
using Autodesk.Map.IM.Data.DAL.Sys;
using Autodesk.Map.IM.Data.DAL.Sys.Common;
using Autodesk.Map.IM.Data.DAL.DataChecker;
using Autodesk.Map.IM.Data.DAL.DataChecker.Common;


namespace Autodesk.Map.IM.Data.DAL
{
  /// <summary>
  /// Factory creational methods, it provides a database specific object creation,
  /// the most of the objects created here depends on used database type.
  /// </summary>
  public abstract class Factory : IDbSpecificType
  {
    /// <summary>
    /// Database specific objects derived from this class must be registered.
    /// </summary>
    private static BTree<string, Factory> registeredFactories;

    /// <summary>
    /// Defines a type of a database for factory, CreateDatabaseType() methods must return an objects
    /// supporting this database
    /// </summary>
    protected internal abstract string DatabaseType { get; }

    /// <summary>
    /// Creates a non-default FidGetter object for a specified connection
    /// </summary>
    /// <param name="connection">A connection to database for which a FID getter should be created.</param>
    /// <returns>Returns a new instance of an object derived from the <see cref="FidGetter"/> class</returns>
    protected internal abstract FidGetter CreateFidGetter(TBConnection connection);

    /// <summary>
    /// Creates a nondefault BulkInserter object for database defined by the TBConnection object.
    /// The method is esoteric, it mostly does not have to be overridden.
    /// </summary>
    /// <param name="connection"></param>
    /// <param name="method"></param>
    /// <param name="tempDirectory">Optional temporary directory for the insert's operation</param>
    [Autodesk.Map.IM.Exception.DelegationMethod]
    protected internal virtual BulkInserter CreateBulkInserter([NotNull] TBConnection connection, 
      BulkInserter.InsertMethod method, DirectoryInfo tempDirectory)
    {
      // Null is rejected before the switch so that no inserter is ever built around a missing
      // connection; overrides that still call this base method get the same check.
      if (connection == null)
      {
        throw new ArgumentNullException("connection");
      }
      // Each insert method maps to exactly one inserter type. SQL and Direct share one
      // implementation, so both produce the same threaded insert-query behaviour.
      switch (method)
      {
        case BulkInserter.InsertMethod.NoOptimizations:
          return new NaiveFeatureInserter(connection);

        case BulkInserter.InsertMethod.API:
          return new ThreadedBulkFeatureInserter(connection);

        case BulkInserter.InsertMethod.SQL:
        case BulkInserter.InsertMethod.Direct:
          // uses insert queries, uses multiple threads for parallel execution
          return new ThreadedDirectFeatureInserter(connection);
        // An enum value with no case here, including a cast integer or a member added to
        // InsertMethod later, fails at once instead of falling back to some other inserter.
        default:
          throw new ArgumentOutOfRangeException("method");
      }      
    }

    /// <summary>
    /// Creates an object implementing the <see cref="ISchemaInfo"/> interface. The method MUST be overridden
    /// by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <param name="connection">A connection to database for which a schema information is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="ISchemaInfo"/> interface. Never returns null.</returns>
    protected internal abstract ISchemaInfo CreateSchemaInfo(Provider.Connection connection);

    /// <summary>
    /// Creates an object implementing the <see cref="ISqlBuilder"/> interface. The method MUST be overridden
    /// by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <param name="connection">A connection to database for which a sql builder is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="ISqlBuilder"/> interface. Never returns null.</returns>
    public abstract ISqlBuilder CreateSqlBuilder(Provider.Connection connection);

    /// <summary>
    /// Creates an object that provides core operations for feature classes.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <param name="connection">A connection to database for which a feature class object is created.</param>
    /// <param name="featureClass"></param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IFeatureClass"/> interface. Never returns null.</returns>
    protected internal abstract IFeatureClass CreateFeatureClass(TBConnection connection, FeatureClass featureClass);

    /// <summary>
    /// Creates an object that provides operations for structure elements.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <param name="connection">A connection to database for which a structure support object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IStructureSupport"/> interface. Never returns null.</returns>
    public abstract IStructureSupport CreateStructureSupport(Provider.Connection connection);

    /// <summary>
    /// Creates an object that provides an operation for validation of attribute value.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <param name="connection">A connection to database for which an attribute validator object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IAttributeValidator"/> interface. Never returns null.</returns>
    protected internal abstract IAttributeValidator CreateAttributeValidator([NotNull]
                                                                                   Provider.Connection connection);

    /// <summary>
    /// Creates an object that provides operations for jobs.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/> unless the
    /// <see cref="CreateJobs"/> method is overridden.
    /// </summary>
    /// <returns>Returns a new instance of an object that implements the <see cref="IJobSupport"/> interface. Never returns null.</returns>
    protected internal abstract IJobSupport CreateJobSupport();

    /// <summary>
    /// Creates an object that provides access to jobs.
    /// The method mostly does not have to be overridden.
    /// </summary>
    /// <param name="tbConnection">A connection to database for which a jobs object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IJobs"/> interface. Never returns null.</returns>
    [NotNull]
    protected internal virtual IJobs CreateJobs([NotNull] TBConnection tbConnection)
    {
      // This default works for every database type because CommonJobs receives only the
      // connection; derived factories override it only when jobs need database-specific handling.
      return new CommonJobs(tbConnection);
    }

    /// <summary>
    /// Creates an object that provides operations for sys connection.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <param name="connection">A connection to database for which a sys connection object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="ISysConnection"/> interface. Never returns null.</returns>
    protected internal abstract ISysConnection CreateSysConnection(Provider.Connection connection);

    /// <summary>
    /// Creates an object that provides information about database.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <param name="connection">A connection to database for which a document settings object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IDatabaseInfo"/> interface.</returns>
    public abstract IDatabaseInfo CreateDatabaseInfo([CanBeNull] Provider.Connection connection);

    /// <summary>
    /// Creates an object that represents an open connection to the database.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/>.
    /// Calling of this method defines a new session in the TeleBasePlus database. If the connection
    /// was created as attachable (it does not call the Open method on it), the TeleBasePlus connection is lazily
    /// initialized, and then it does create a new database session rather than reuses an already created session.
    /// </summary>
    /// <param name="connection">An existing TeleBasePlus connection object.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="ITBConnection"/> interface. Never returns null.</returns>
    protected internal abstract ITBConnection CreateTBConnection(TBConnection connection);

    /// <summary>
    /// Creates an object that provides support for upgrading of a database session information to a current version.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <returns>Returns a new instance of an object that implements the <see cref="IDatabaseSession"/> interface. Never returns null.</returns>
    protected internal abstract IDatabaseSession CreateDatabaseSession([CanBeNull] Provider.Connection sysConnection,
                                                                       [NotNull] TBConnection tbConnection);

    /// <summary>
    /// Creates an object that provides operations for query translation into SQL.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <param name="connection">A connection to database for which a query translator object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IQueryTranslator"/> interface. Never returns null.</returns>
    [Autodesk.Map.IM.Exception.DelegationMethod]
    protected internal abstract IQueryTranslator CreateQueryTranslator(Provider.Connection connection);

    /// <summary>
    /// Creates an object that provides methods for management of last serials in the TeleBasePlus.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <returns>Returns a new instance of an object that implements the <see cref="IUFID"/> interface. Never returns null.</returns>
    protected internal abstract IUFID CreateUFID(TBConnection tbConnection);

    /// <summary>
    /// Creates an object that provides operations on a data check.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <param name="connection">A connection to database for which a data check object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IDataCheck"/> interface. Never returns null.</returns>
    protected internal abstract IDataCheck CreateDataCheck(TBConnection connection, DataCheck dataCheck);

    /// <summary>
    /// Creates an object that provides operations on a document.
    /// The method MUST be overridden by each class derived from the <see cref="Factory"/>.
    /// </summary>
    /// <param name="document"></param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IDocument"/> interface. Never returns null.</returns>
    protected internal abstract IDocument CreateDocument(Document document);

    /// <summary>
    /// Creates an object that provides operations for document settings.
    /// The method mostly does not have to be overridden.
    /// </summary>
    /// <param name="connection">A connection to database for which a document settings object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IDocumentSettings"/> interface. Never returns null.</returns>
    [NotNull]
    public virtual IDocumentSettings CreateDocumentSettings([CanBeNull] Provider.Connection connection)
    {
      // The connection may be null here, matching the CanBeNull contract, so the settings object
      // has to cope with having no connection.
      return new CommonDocumentSettings(connection);
    }

    /// <summary>
    /// Creates an object that provides database settings required for displaying the database settings user interface.
    /// The method mostly does not have to be overridden.
    /// </summary>
    /// <param name="connection">A connection to database for which a database settings object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IDatabaseSettings"/> interface. Never returns null.</returns>
    [NotNull]
    public virtual IDatabaseSettings CreateDatabaseSettings([CanBeNull] Provider.Connection connection)
    {
      // The connection may be null, as when a settings form is shown before any connection exists;
      // CommonDatabaseSettings receives it unchanged.
      return new CommonDatabaseSettings(connection);
    }

    /// <summary>
    /// Creates an object that provides an access to a spatial settings object used 
    /// by an avm database.
    /// The method mostly does not have to be overridden.
    /// </summary>
    /// <returns>Returns a new instance of an object that implements the <see cref="ISpatialSettings"/> interface. Never returns null.</returns>
    [NotNull]
    public virtual ISpatialSettings CreateSpatialSettings()
    {      
      // This takes no connection, so the spatial settings it returns do not depend on any database
      // session.
      return new CommonSpatialSettings();
    }

    /// <summary>
    /// Creates an object that provides operations on a topic.
    /// The method mostly does not have to be overridden.
    /// </summary>
    /// <param name="connection">A connection to database for which a topic object is created.</param>
    /// <param name="topic"></param>
    /// <returns>Returns a new instance of an object that implements the <see cref="ITopic"/> interface. Never returns null.</returns>
    [NotNull]
    protected internal virtual ITopic CreateTopic(TBConnection connection, Topic topic)
    {
      // The connection and topic are passed through unchecked; validating them is left to
      // CommonTopic.
      return new CommonTopic(connection, topic);
    }

    /// <summary>
    /// Creates an object that provides operations on a domain.
    /// The method mostly does not have to be overridden.
    /// </summary>
    /// <param name="connection">A connection to database for which a domain object is created.</param>
    /// <param name="domain"></param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IDomain"/> interface. Never returns null.</returns>
    [NotNull]
    protected internal virtual IDomain CreateDomain(TBConnection connection, Domain domain)
    {
      // The connection and domain are passed through unchecked; validating them is left to
      // CommonDomain.
      return new CommonDomain(connection, domain);
    }

    /// <summary>
    /// Creates an object that provides operations on a relation.
    /// The method mostly does not have to be overridden.
    /// </summary>
    /// <param name="connection">A connection to database for which a relation object is created.</param>
    /// <param name="relation"></param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IRelation"/> interface. Never returns null.</returns>
    [NotNull]
    protected internal virtual IRelation CreateRelation(TBConnection connection, Relation relation)
    {
      // The connection and relation are passed through unchecked; validating them is left to
      // CommonRelation.
      return new CommonRelation(connection, relation);
    }

    /// <summary>
    /// Creates an object that provides operations on a label definition.
    /// The method mostly does not have to be overridden.
    /// </summary>
    /// <param name="connection">A connection to database for which a label definition object is created.</param>
    /// <param name="labelDef"></param>
    /// <returns>Returns a new instance of an object that implements the <see cref="ILabelDef"/> interface. Never returns null.</returns>
    [NotNull]
    protected internal virtual ILabelDef CreateLabelDef(TBConnection connection, LabelDef labelDef)
    {
      // The connection and label definition are passed through unchecked; validating them is left
      // to CommonLabelDef.
      return new CommonLabelDef(connection, labelDef);
    }

    /// <summary>
    /// Creates an object that provides operations on a scheduled task.
    /// The method mostly does not have to be overridden.
    /// </summary>
    /// <param name="connection">A connection to database for which a scheduled task object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IScheduledTaskManager"/> interface. Never returns null.</returns>
    [NotNull]
    public virtual IScheduledTaskManager CreateScheduledTaskManager([NotNull] TBConnection connection)
    {
      // This is checked here so that a null connection fails with an argument error at the factory
      // rather than later inside the task manager.
      if (connection == null) throw new ArgumentNullException("connection");

      return new CommonScheduledTaskManager(connection);
    }

    /// <summary>
    /// Creates an object that provides operations on an intersection.
    /// The method mostly does not have to be overridden.
    /// </summary>
    /// <param name="intersection">The intersection for which an intersection object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IIntersection"/> interface. Never returns null.</returns>
    public virtual IIntersection CreateIntersection([NotNull] Intersection intersection)
    {
      // A null intersection is rejected before the wrapper is built.
      if (intersection == null) throw new ArgumentNullException("intersection");

      return new CommonIntersection(intersection);
    }

    /// <summary>
    /// Creates an object that provides operations on a point number group.
    /// The method mostly does not have to be overridden.
    /// </summary>
    /// <param name="pointNumberGroup">The point number group for which a point number group object is created.</param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IPointNumberGroup"/> interface. Never returns null.</returns>
    public virtual IPointNumberGroup CreatePointNumberGroup([NotNull] PointNumberGroup pointNumberGroup)
    {
      // A null point number group is rejected before the wrapper is built.
      if (pointNumberGroup == null) throw new ArgumentNullException("pointNumberGroup");

      return new CommonPointNumberGroup(pointNumberGroup);
    }


    /// <summary>
    /// Creates an object that provides operations on a dbdatamodel.
    /// The method is not strictly needed, it mostly does not have to be overridden.
    /// </summary>
    /// <param name="connection">A connection to database </param>
    /// <returns>Returns a new instance of an object that implements the <see cref="IDbDataModel"/> interface. Never returns null.</returns>
    public virtual IDbDataModel CreateDbDataModel([NotNull] Provider.Connection connection)
    {
      // The connection is required by contract even though the default model does not use it, so
      // overrides that do need it can rely on the same precondition.
      if (connection == null)
        throw new ArgumentNullException("connection");

      return new CommonDbDataModel();
    }

    /// <summary>
    /// Each database plug-in registers its factory under its DatabaseType. The registry is
    /// copy-on-write: readers in TryGet use whatever tree is currently published and never see one
    /// halfway through an update.
    /// </summary>
    [PlugInInit]
    protected virtual void Register(PlugInDefinition definition)
    {
      // This loop retries until this factory's entry is published, or until Put declines the
      // entry.
      for(; ; )
      {
        // Take a snapshot of the current tree. Every change is made on a copy, so concurrent
        // readers are not affected.
        var original = registeredFactories;
        // The first registration creates the tree with ordinal comparison, so database type keys
        // must match exactly, including case.
        var clone = original == null
          ? new BTree<string, Factory>(StringComparer.Ordinal)
          : original.Clone();

        // When Put reports false, the copy is thrown away and the published tree stays as it was.
        if (!clone.Put(DatabaseType, this))
        {
          break;
        }
        // The copy is published only if no other registration has replaced the tree since the
        // snapshot. If one has, the loop starts again from the newer tree so that its entry is not
        // lost.
        if (original == Interlocked.CompareExchange(ref registeredFactories, clone, original))
        {
          break;
        }
      }
    }

    /// <summary>
    /// Resolves the factory for a connection and caches it on that connection, so later calls skip
    /// the registry lookup.
    /// </summary>
    public static Factory GetInstance([NotNull] Provider.Connection connection)
    {
      if (connection == null)
        throw new ArgumentNullException("connection");

      Factory result;
      // After the first successful call, the cached instance is returned without touching the
      // registry.
      if (!connection.TryGetDbSpecificInstance(out result))
      {
        // Throws ArgumentOutOfRangeException when no plug-in has registered this database type.
        result = Get(connection.Identifier.DatabaseType);
        // If registration on the connection fails, for example because another thread cached a
        // factory first, the cached instance is read back so that all callers of this connection
        // share the same factory.
        if (!connection.RegisterDbSpecificInstance<Factory>(result, false))
        {
          connection.TryGetDbSpecificInstance(out result);
        }
      }

      return result;
    }

    /// <summary>
    /// Unlike the connection overload, this one caches nothing and goes to the registry on every
    /// call.
    /// </summary>
    public static Factory GetInstance([NotNull] ConnectionIdentifier connectionIdentifier)
    {
      if (connectionIdentifier == null)
        throw new ArgumentNullException("connectionIdentifier");

      return Get(connectionIdentifier.DatabaseType);
    }

    /// <summary>
    /// Finds out a proper factory object for the given database type
    /// </summary>
    /// <param name="databaseType">defines the database type</param>
    /// <returns>a factory object</returns>
    [CanBeNull]
    [Autodesk.Map.IM.Exception.DelegationMethod]
    private static Factory Get([NotNull] string databaseType)
    {
      // Converts a failed lookup into an exception, so callers of Get always receive a factory or
      // an exception.
      Factory factory;
      if (TryGet(databaseType, out factory))
      {
        return factory;
      }

      // This is reached for an unknown database type, and also when no factory has been registered
      // at all.
      throw new ArgumentOutOfRangeException("databaseType");
    }

    private static bool TryGet([NotNull] string databaseType, 
      [CanBeNull] out Factory factory)
    {
      // Plug-ins must be loaded first, because their Register calls are what fill
      // registeredFactories; without this the first lookup could find an empty registry.
      PlugInSupport.EnsurePlugInsLoaded(PlugInType.Type_Database);

      // The field stays null until the first registration. Both the null check and the lookup read
      // the field again, so a concurrent publish between them can only swap in a tree that is a
      // superset.
      if (registeredFactories != null
        && registeredFactories.TryGetValue(databaseType, out factory))
      {
        return true;
      }

      // The out value is cleared on failure so callers never see a stale factory.
      factory = null;
      return false;
    }
  }

  /// <summary>
  /// Base class for objects providing an FID management for a specific database.
  /// </summary>
  public abstract class FidGetter : IDisposable
  {
    /// <summary>
    /// Gets the number of FIDs to be reserved when ReserveFids should be triggered.
    /// </summary>
    public abstract int AutoReserveAmount { get; set; }

    /// <summary>
    /// Gets next FID.
    /// </summary>
    public abstract long NextFid { get; }

    /// <summary>
    /// Reserves FIDs in a database.
    /// </summary>
    /// <param name="amount">Amount of FIDs to reserve.</param>
    public abstract void ReserveFids(int amount);

    /// <summary>
    /// Checks if there are some FIDs left.
    /// </summary>
    public abstract bool FidsInMemory { get; }

    /// <summary>
    /// Implementation of the <see cref="IDisposable.Dispose"/> method.
    /// </summary>
    public void Dispose()
    {
      // Public disposal always goes through the virtual overload with disposing set to true;
      // derived getters release their resources by overriding Dispose(bool).
      Dispose(true);
    }

    /// <summary>
    /// Implementation of the <see cref="IDisposable.Dispose()"/> method.
    /// </summary>
    /// <param name="disposing"></param>
    protected virtual void Dispose(bool disposing)
    {}

    /// <summary>
    /// Static initializer.
    /// </summary>
    /// <param name="connection"></param>
    /// <returns>Returns an instance of the fid getter object.</returns>
    [Autodesk.Map.IM.Exception.DelegationMethod]
    public static FidGetter Create(TBConnection connection)
    {
      // Uses the factory cached on the connection, so repeated calls for the same connection do
      // not repeat the registry lookup.
      Factory factory = Factory.GetInstance(connection);
      return factory.CreateFidGetter(connection);
    }
  }
}

using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.DataModel
{
    /// <summary>
    /// A specific DataModelFactory creates data model handler instances for a specific database type.
    /// </summary>
    /// <seealso cref="IDbSpecificType"/>
    public abstract class DataModelFactory : IDbSpecificType
    {
        #region Instantiating DataModelFactory instances

        /// <summary>
        /// Replaced as a whole and never changed in place, so readers can use the current tree
        /// without locking.
        /// </summary>
        private static BTree<string, DataModelFactory> registeredFactories;

        static DataModelFactory()
        {
            // The static constructor registers the data model service once, before any factory of
            // this type is used.
            ServiceRegistry.GlobalServices.RegisterService(new DataModelService(), autoDispose: false, enforce: false);
        }

        /// <summary>
        /// A callback method to register this factory for its database type.
        /// </summary>
        /// <param name="definition">Information about the deploying database plug-in.</param>
        [PlugInInit]
        [UsedImplicitly]
        protected virtual void Register([NotNull] PlugInDefinition definition)
        {
            // A lock-free copy-on-write retry loop: clone the current tree, add this factory and
            // publish the clone only if no other thread swapped the tree in the meantime;
            // otherwise retry with the new tree.
            for (;;)
            {
                BTree<string, DataModelFactory> candidate = registeredFactories;
                BTree<string, DataModelFactory> update = candidate == null ? new BTree<string, DataModelFactory>(StringComparer.Ordinal) : candidate.Clone();
                // When Put reports no change, the type is taken to be registered already and the
                // loop stops without publishing.
                if (!update.Put(DatabaseType, this))
                {
                    break;
                }
                if (ReferenceEquals(candidate, System.Threading.Interlocked.CompareExchange(ref registeredFactories, update, candidate)))
                {
                    break;
                }
            }
        }

        /// <param name="connection">The connection whose database type selects the factory.</param>
        /// <exception cref="ArgumentNullException">Thrown when the specified connection information argument is null.</exception>
        [NotNull]
        [DelegationMethod]
        public static DataModelFactory GetInstance([NotNull] Connection connection)
        {
            if (connection == null) throw new ArgumentNullException("connection");

            return GetInstance(connection.Identifier);
        }

        [NotNull]
        [DelegationMethod]
        public static DataModelFactory GetInstance([NotNull] ConnectionIdentifier identifier)
        {
            if (identifier == null) throw new ArgumentNullException("identifier");
            return GetInstance(identifier.DatabaseType);
        }

        /// <exception cref="ArgumentException">Thrown when the specified database type is empty.</exception>
        [NotNull]
        public static DataModelFactory GetInstance([NotNull] string databaseType)
        {
            // Null and empty both raise ArgumentNullException, not the ArgumentException named in
            // the docs.
            if (String.IsNullOrEmpty(databaseType)) throw new ArgumentNullException("databaseType");

            DataModelFactory factory;
            if (TryGet(databaseType, out factory))
            {
                return factory;
            }

            // Requires that an assembly that defines a data model factory for the requested database be loaded.
            throw new ArgumentOutOfRangeException("databaseType");
        }

        /// <param name="dataModelFactory">Contains the factory to create data model handlers, if this method returns true.</param>
        /// <param name="databaseType">
        /// A non null or empty database type definition name.
        /// </param>
        private static bool TryGet([NotNull] string databaseType, out DataModelFactory dataModelFactory)
        {
            // Loading the database plug-ins runs their registration callbacks, so the tree is
            // filled before the lookup.
            Autodesk.Map.IM.TbpReader.PlugInSupport.EnsurePlugInsLoaded(PlugInType.Type_Database);

            // Lookups compare type names ordinally, so case must match exactly the value a factory
            // registered.
            if (registeredFactories == null || !registeredFactories.TryGetValue(databaseType, out dataModelFactory))
            {
                dataModelFactory = null;
                return false;
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Creates a new data model handler instance that is able to create and update instances of the same type as the database data model instances that this data model factory creates.
        /// </summary>
        [NotNull]
        public abstract IDataModelHandler CreateDataModelHandler();

        /// <summary>
        /// Retrieves a new <see cref="IDatabaseInformation"/> instance to retrieve information about databases for the database type this data model type supports.
        /// </summary>
        [NotNull]
        public abstract IDatabaseInformation CreateDatabaseInformation();

        /// <summary>
        /// Retrieves the <see cref="Provider.ConnectionIdentifier.DatabaseType"/> that this <see cref="IDataModelHandler"/> instance creates support for by overriding this method in deriving instances.
        /// </summary>
        /// <returns>
        /// This method must return the database type that this <see cref="IDataModelHandler"/> instance supports and must <b>NEVER</b> return <c>null</c>.
        /// This method is called only ONCE per on instance (it should be initialized inside a static constructor), it is also recommended to make the string instance an intern string, by using <c>string.Intern(string)</c>.
        /// </returns>
        [NotNull]
        protected internal abstract string DatabaseType { get; }
    } // DataModelFactory
}

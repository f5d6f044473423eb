/*
 * Maps database type names to constructors of provider-specific helpers, and hands out one helper
 * per connection. Subclasses add their constructor in Register, which the plug-in system calls
 * through the PlugInInit attribute. GetInstance first looks for a helper already attached to the
 * connection. If there is none, it loads the coordinator plug-ins, builds a helper from the
 * registered constructor for the connection's database type and attaches it to the connection.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.TbpReader;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Provider.FDO.ProviderSpecifics
{
    public abstract class FdoProviderSpecificsFactory :
		               IDbSpecificType
    {
        protected FdoProviderSpecificsFactory()
        {
        }

        /// <summary>
        /// Stays null until the first registration. It is replaced as a whole by a copy and never
        /// changed in place, so readers without a lock see a complete tree.
        /// </summary>
        private static BTree<string, Func<CommonConnection, IFdoProviderSpecifics>> registeredFactories;

        protected internal abstract string DatabaseType { get; }

        protected abstract Func<CommonConnection, IFdoProviderSpecifics> GetProviderSpecificsConstructor();

		[PlugInInit]
        protected virtual void Register(
            PlugInDefinition definition)
		{
			BTree<string, Func<CommonConnection, IFdoProviderSpecifics>> oldTree;
			BTree<string, Func<CommonConnection, IFdoProviderSpecifics>> newTree;

			// Copy-on-write: clone the current tree, add this entry, then publish it only if no
			// other thread swapped the field meanwhile; otherwise retry with the newer tree.
			do
			{
				oldTree = registeredFactories;
				newTree = oldTree == null ? new BTree<string, Func<CommonConnection, IFdoProviderSpecifics>>(StringComparer.Ordinal) : oldTree.Clone();
				// When Put returns false, nothing is published, so the first constructor
				// registered for a type stays in effect.
				if (!newTree.Put(DatabaseType, GetProviderSpecificsConstructor()))
				{
					// It is a legitimate outcome if the factory is already registered.
					return;
				}
			}
			while (!ReferenceEquals(oldTree, System.Threading.Interlocked.CompareExchange(ref registeredFactories, newTree, oldTree)));
		}

		public static IFdoProviderSpecifics GetInstance(
            [NotNull] Connection connection)
        {
            return GetInstance(connection.CommonConnection);
        }

        public static IFdoProviderSpecifics GetInstance(
            [NotNull] CommonConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            IFdoProviderSpecifics specifics;
            if (!connection.TryGetDbSpecificInstance(out specifics))
            {
                specifics = Get(connection.Identifier.DatabaseType, connection);
                // If this attach fails, the helper just built is dropped and the one already
                // stored on the connection is read back, so callers end up sharing one helper.
                if (!connection.RegisterDbSpecificInstance<IFdoProviderSpecifics>(specifics, false))
				{
                    // The leading connection imposes the value of its own IFdoProviderSpecifics.
                    connection.TryGetDbSpecificInstance(out specifics);
				}
			}

            return specifics;
        }

        [CanBeNull]
        [DelegationMethod]
        private static IFdoProviderSpecifics Get(
            [NotNull] string databaseType,
            CommonConnection connection)
        {
            IFdoProviderSpecifics factory;
			if (TryGet(databaseType, connection, out factory))
			{
				return factory;
			}
			
            // Thrown when no constructor is registered for the type, including when nothing has
            // been registered at all.
            throw new ArgumentOutOfRangeException("databaseType");
        }

        private static bool TryGet(
            [NotNull] string databaseType,
            CommonConnection connection,
            [CanBeNull] out IFdoProviderSpecifics factory)
        {
            // Plug-ins are loaded first so that constructors added by their Register methods can
            // be in the tree before the lookup.
            PlugInSupport.EnsurePlugInsLoaded(PlugInType.RdbmsCoordinator);

            Func<CommonConnection, IFdoProviderSpecifics> constructor;
			if (registeredFactories == null || !registeredFactories.TryGetValue(databaseType, out constructor))
			{
				factory = null;
				return false;
			}
			
            // Each call builds a new instance; reuse per connection happens only in GetInstance.
            factory = constructor(connection);
            return true;
        }
    }
}

using System;
using System.Threading;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.MetaData;

using Autodesk.Map.IM.Collections;
using Autodesk.Map.IM.Collections.Generic;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;

namespace Autodesk.Map.IM.Utilities
{
    /// <summary>
    /// Static entry points that map features and feature classes to their UtilityFeatureClass, with
    /// one lookup cache per connection.
    /// </summary>
    public class UtilityFeatureClassFactory
    {
        /// <summary>
        /// Return the <b>UtilityFeatureClass</b> that is associated with the
        /// given <paramref name="aFeature"/>. This method works regardless if the given
        /// feature is either a geometric or an attribute feature.
        /// </summary>
        /// <param name="aFeature">A feature.</param>
        /// <returns>
        /// The <b>UtilityFeatureClass</b> associated with the given feature. If the
        /// given feature is not part of an utility network, <b>null</b> is returned.
        /// Depending on the supplied feature, this method may have to make queries to 
        /// the db in order to retrieve the utility feature class.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="aFeature"/> is null.
        /// </exception>
        [CanBeNull]
        public static UtilityFeatureClass GetInstance([NotNull] Feature aFeature)
        {
            if (aFeature == null)
                throw new ArgumentNullException("aFeature");

            // The supplied feature may be either a geometric feature or an attribute feature
            if (aFeature.FeatureClass.Type != FeatureClassType.Attribute)
                return GetInstance(aFeature.FeatureClass.Connection, aFeature.FeatureClass.ID);
            else
            {
                // We know it is an attribute feature, so use that as the starting point

                // If this is a feature in an UtilityFeatureClass, then it will have this
                // attribute with a proper value
                Autodesk.Map.IM.Data.Attribute attribute = aFeature.Attributes["F_CLASS_ID_ATTR"];
                // A missing or null class-id attribute means the feature is not in a utility
                // network, so null is returned without a cache lookup.
                if (attribute == null || attribute.IsDBNull)
                    return null;

                // The attribute holds a class id, and the cache is keyed by any class id in the
                // network, so this resolves through the shared cache.
                UtilityFeatureClass ufc = GetInstance(aFeature.FeatureClass.Connection, attribute.ValueLong);

                // Another test...
                return ufc != null && ufc.AttrFeatureClass.ID != aFeature.FeatureClass.ID
                       ? null
                       : ufc;
            }
        }

        /// <summary>
        /// Get the <b>UtilityFeatureClass</b> that is associated with the given
        /// <paramref name="attrFeatureClass"/>.
        /// </summary>
        /// <param name="attrFeatureClass">An attribute feature class.</param>
        /// <returns>
        /// The <b>UtilityFeatureClass</b> associated with the given attribute feature
        /// class. If the feature class is not part of an utility network, <b>null</b>
        /// is returned. This method may have to make queries to the db in order to
        /// retrieve the utility feature class.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="attrFeatureClass"/> is null.
        /// </exception>
        public static UtilityFeatureClass GetInstance([NotNull] FeatureClass attrFeatureClass)
        {
            if (attrFeatureClass == null)
                throw new ArgumentNullException("attrFeatureClass");

            // The id may name either the geometric or the attribute class; both resolve through
            // the same cache key space.
            return GetInstance(attrFeatureClass.Connection, attrFeatureClass.ID);
        }

        /// <summary>
        /// Internal method for returning instances of <b>UtilityFeatureClass</b>. The
        /// given utility featureclass ID can be either that of an attribute class or
        /// a geometric feature class that is part of the utility network corresponding
        /// to the given connection. This method may have to make a query to the DB if no
        /// cached value is available.
        /// </summary>
        /// <param name="connection">
        /// The connection that defines the context.
        /// </param>
        /// <param name="attrFeatureClassID">
        /// The ID of a feature class that belongs to the given connection as either
        /// a geometric or attribute feature class.
        /// </param>
        /// <returns>
        /// The utility feature class associated with the given class. If the feature
        /// class is not part of an utility network, <b>null</b> is returned.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If the connection is null.
        /// </exception>
        public static UtilityFeatureClass GetInstance([NotNull] TBConnection connection, long attrFeatureClassID)
        {
            if (connection == null)
                throw new ArgumentNullException("connection");

            // Get connection specific cache
            UtilityFeatureClassCache cache = UtilityFeatureClassCache.GetInstance(connection);

            // Get cached value, or create a new UtilityFeatureClass
            return cache[attrFeatureClassID];
        }

        /// <summary>
        /// Get all <b>UtilityFeatureClass</b> instances that are associated with the
        /// given <paramref name="geomFeatureClass"/>. An array of size 0 is returned if
        /// the given geometric feature class is not part of an utility network.
        /// </summary>
        /// <param name="geomFeatureClass">
        /// The geometric feature class for which to look up utility feature classes.
        /// </param>
        /// <returns>
        /// Zero or more instances of <b>UtilityFeatureClass</b>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// If the given geometric feature class is null.
        /// </exception>
        [NotNull]
        public static UtilityFeatureClass[] GetInstances([NotNull] FeatureClass geomFeatureClass)
        {
            if (geomFeatureClass == null)
                throw new ArgumentNullException("geomFeatureClass");

            // Get the associated Utility
            TBConnection connection = geomFeatureClass.Connection;
            // A null Utility means the class belongs to no network, and the result is then an
            // empty array, never null.
            Utility u = connection.Utilities.GetUtility(geomFeatureClass);

            if (u == null)
                return new UtilityFeatureClass[0];
            else
            {
                // Get all UtilityEntities
                System.Collections.IList attrIds = new System.Collections.ArrayList();

                // One geometric class can back several attribute classes, so every entity whose
                // geometric class matches is collected.
                foreach (UtilityEntity ue in u.Dictionary)
                    if (ue.GeomFeatureClass == geomFeatureClass)
                        attrIds.Add(ue.AttrFeatureClass.ID);

                int n = attrIds.Count;
                UtilityFeatureClass[] result = new UtilityFeatureClass[n];

                if (n > 0)
                {
                    // The cache is fetched only when there is something to look up, which avoids
                    // attaching a cache to the connection for nothing.
                    UtilityFeatureClassCache cache = UtilityFeatureClassCache.GetInstance(connection);
                    for (int i = 0; i < n; ++i)
                    {
                        // The ArrayList stores boxed longs, so the cast back to long is needed for
                        // the indexer.
                        result[i] = cache[(long)attrIds[i]];
                    }
                }
                
                return result;
            }
        }

        /// <summary>
        /// A connection specific collection of UtilityFeatureClass instances.
        /// </summary>
        private class UtilityFeatureClassCache
        {
            /// <summary>
            /// A per-connection map from class id to UtilityFeatureClass, rebuilt lazily after
            /// metadata is reloaded.
            /// </summary>
            [NotNull]
            private readonly TBConnection connection;

            // A map of attribute feature class ids to utility feature classes
            private HashMap<long, UtilityFeatureClass> cache;

            /// <summary>
            /// A private constructor that creates a cache for the given utility connection.
            /// </summary>
            /// <param name="connection">A utility connection.</param>
            private UtilityFeatureClassCache([NotNull] TBConnection connection)
            {
                if (connection == null)
                    throw new ArgumentNullException("connection");

                this.connection = connection;

                // The handler keeps this cache reachable from the connection; Unregister must undo
                // it for an instance that is not kept.
                connection.MetaTablesCleared += new EventHandler(connection_MetaTablesCleared);
            }

            void connection_MetaTablesCleared(object sender, EventArgs e)
            {
                // Dropping the whole map makes the next lookup start from an empty map, so nothing
                // built from old metadata is returned.
                cache = null;
            }

            void Unregister()
            {
                connection.MetaTablesCleared -= new EventHandler(connection_MetaTablesCleared);
            }

            /// <summary>
            /// Retrieve a utility feature class from the cache, or add one if no cached value was found.
            /// </summary>
            /// <param name="attrFeatureClassId">The attribute feature class ID.</param>
            /// <returns>A UtilityFeatureClass.</returns>
            public UtilityFeatureClass this[long attrFeatureClassId]
            {
                // Copy-on-write: readers never lock, and writers publish a cloned map with one
                // compare-exchange.
                get
                {
                    UtilityFeatureClass createdValue = null;

                    // Retries until our map is the one published. If a racing thread already
                    // stored the id, that thread's value is returned instead of ours.
                    while(true)
                    {
                        HashMap<long, UtilityFeatureClass> current = cache;
                        HashMap<long, UtilityFeatureClass> next;
                        UtilityFeatureClass res;

                        // A null map, at first use or after metadata is cleared, is replaced by a
                        // fresh empty one rather than a clone.
                        if (current == null)
                            next = new HashMap<long, UtilityFeatureClass>(EqualityComparers.Int64EqualityComparer.Instance);
                        else
                        {
                            // Null results are stored too, so ids outside any network are
                            // remembered and not queried again.
                            if (current.TryGetValue(attrFeatureClassId, out res))
                                return res;
                            else
                                next = current.Clone();
                        }

                        // The value is built at most once per call even if the swap has to be
                        // retried, because building it may query the database.
                        createdValue = createdValue != null
                                     ? createdValue
                                     : CreateValue(attrFeatureClassId);

                        next.Add(attrFeatureClassId, createdValue);

                        // Try swapping; if another thread has already changed the value,
                        // the loop repeats; otherwise, we're done
                        if (current == Interlocked.CompareExchange(ref cache, next, current))
                            break;
                    }

                    return createdValue;
                }
            }

            private UtilityFeatureClass CreateValue(long attrFeatureClassId)
            {
                // Any of the null returns below is cached as null for this id until metadata is
                // next cleared.
                FeatureClass fc = connection.FeatureClasses[attrFeatureClassId];
                if (fc == null)
                    return null;

                UtilityEntity ue = fc.Connection.Utilities[fc];
                if (ue == null)
                    return null;

                return new UtilityFeatureClass(ue);
            }

            [NotNull]
            private static readonly object key = new object();

            /// <summary>
            /// Returns the single cache attached to the connection, creating and attaching it on
            /// first use.
            /// </summary>
            public static UtilityFeatureClassCache GetInstance([NotNull] TBConnection connection)
            {
                if (connection == null)
                    throw new ArgumentNullException("connection");

                object cache;
                if (connection.TryGetAttachedData(key, out cache))
                    return (UtilityFeatureClassCache)cache;

                var c = new UtilityFeatureClassCache(connection);

                // Note: If attach fails we already have the utility caches, and
                //       there's where we want our EventHandler registered, so
                //       pass "false" for "replaceExisting" and clean up in such
                //       case.
                if (connection.AttachData(key, c, false))
                    return c;
                else
                {
                    // Another thread attached its cache first, so ours is discarded and its event
                    // subscription removed, leaving only one handler on the connection.
                    c.Unregister();

                    // The attach failed only because data is already stored under this key, so
                    // this lookup returns the winner's cache.
                    connection.TryGetAttachedData(key, out cache);
                    return (UtilityFeatureClassCache)cache;
                }
            }
        }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using JetBrains.Annotations;

using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Doc.Internal;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data
{
    /// <summary>
    /// Represents a collection of the feature classes within a TBConnection.
    /// </summary>
#pragma warning disable CA1710 // Identifiers should have correct suffix
    public class FeatureClasses : IList<FeatureClass>
#pragma warning restore CA1710 // Identifiers should have correct suffix
    {
        /// <summary>
        /// Lookups go through two structures. entries holds the dictionary rows and supplies order,
        /// names and Count. featureClasses is built lazily from entries and maps each id to its
        /// FeatureClass object; it is null until the first load or after a reset while the
        /// connection is closed.
        /// </summary>
        [NotNull]
        private readonly TBConnection connection;

        [NotNull]
        private readonly TbDictionaryList entries;

        [CanBeNull]
        private HashMap<long, FeatureClass> featureClasses;

        /// <summary>
        /// Creates a new instance of the <see cref="FeatureClasses"/> class.
        /// </summary>	
        /// <param name="connection">The connection to which the created instance belongs.</param>
        /// <exception cref="ArgumentNullException">
        /// <paramref name="connection"/> is <see langword="null"/>.
        /// </exception>
        internal FeatureClasses([NotNull] TBConnection connection)
        {
            if (connection == null) throw new System.ArgumentNullException(nameof(connection));

            this.connection = connection;
            entries = new TbDictionaryList(connection);
            // After entries reset, cached feature class data is cleared, and the id map is dropped
            // if the connection is closed.
            entries.AfterReset += entries_AfterReset;
        }

        #region IList<FeatureClass> Members

        /// <summary>
        /// Searches for the specified object and returns the zero-based index of its first occurrence in the list.
        /// </summary>
        /// <param name="item">The object to retrieve the index of.</param>
        /// <returns>
        /// The zero-based index of the first occurrence of an object <paramref name="item"/> in the list.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> is <see langword="null"/>.</exception>
        public int IndexOf([NotNull] FeatureClass item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            // entries doubles as the lock object for loading and resetting the id map. The
            // null-conditional check below never triggers, because the field is readonly and set
            // in the constructor.
            lock (entries)
            {
                AutoLoad();

                TbDictionary entry = item.Entry;
                // The position comes from entries, so it matches this[int] and RemoveAt, not the
                // order of the enumerator.
                return entries?.IndexOf(entry) ?? -1;
            }
        }

        [Obsolete("Use Add() methods instead", true)]
#pragma warning disable CA1801 // Review unused parameters
        public void Insert(int index, [CanBeNull] FeatureClass item)
#pragma warning restore CA1801 // Review unused parameters
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Removes the <cref>FeatureClass</cref> at the specified position in the list.
        /// </summary>
        /// <param name="index">The position of the <cref>FeatureClass</cref> to remove.</param>
        /// <exception cref="ArgumentOutOfRangeException">
        /// <paramref name="index"/> is out of bounds (greater than or equal to <see cref="Count"/>
        /// or less than 0).
        /// </exception>
        public void RemoveAt(int index)
        {
            FeatureClass featureClass;
            lock (entries)
            {
                // The index is checked explicitly here, unlike the indexer, so that both the entry
                // read and the class lookup happen under the lock.
                if (index < 0 || index >= entries.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index));
                }

                long id = entries[index].ID;
                featureClass = this[id];
            }

            // Drop is called outside the lock because it may raise Removing events and trigger
            // resets. If no class is loaded for the id, nothing is dropped.
            featureClass?.Drop();
        }

        /// <summary>
        /// Gets a <see cref="FeatureClass"/> by index.
        /// </summary>
        /// <param name="index">The zero-based index of the feature class to select.</param>
        /// <value></value>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is out of range.</exception>
        /// <exception cref="NotSupportedException">
        /// <para>Thrown when setting, using the setter.</para>
        /// </exception>
        [CanBeNull]
        [BlameCallerForException(typeof(ArgumentOutOfRangeException))]
        public FeatureClass this[int index]
        {
            get
            {
                // An out-of-range index fails inside entries. BlameCallerForException marks that
                // exception as the caller's fault.
                TbDictionary entry = entries[index];
                return this[entry.ID];
            }
            set
            {
                throw new NotSupportedException("Setter is not supported");
            }
        }

        #endregion

        #region IList<FeatureClass> Members

        /// <summary>
        /// Adds the specified feature class to the end of the <be>FeatureClasses</cref>.
        /// </summary>
        /// <param name="item">
        /// The <cref>FeatureClass</cref> to be added to the end of the <cref>FeatureClasses</cref>.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> is <see langword="null"/>.</exception>
        public void Add([NotNull] FeatureClass item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            ITable table;
            // Tells Create whether a table with this name is already in the schema, so an existing
            // table can be adopted instead of created. The collection itself is not changed here.
            var exists = connection.GetSchemaInfo().TryGetTable(item.Name, out table);
            item.Create(exists);
        }

        /// <summary>
        /// Removes all elements from the <cref>FeatureClasses</cref>.
        /// </summary>
        /// <exception cref="NotSupportedException">Always thrown; the collection cannot be cleared.</exception>
        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Determines whether an element is in the <cref>FeatureClasses</cref>.
        /// </summary>
        /// <param name="item">
        /// The object to locate in the <cref>FeatureClasses</cref>.
        /// </param>
        /// <returns>
        /// <para>The value <see langword="true"/> if <paramref name="item"/> is found
        /// in <the <cref>FeatureClasses</cref>;</para>
        /// <para>otherwise, <see langword="false"/>.</para>
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="item"/> is <see langword="null"/>.
        /// </exception>
        public bool Contains([NotNull] FeatureClass item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            AutoLoad();

            long id = item.ID;
            // Matches by id only, not by reference, so a different FeatureClass object with the
            // same id also counts as contained.
            return featureClasses.ContainsKey(id);
        }

        /// <summary>
        /// Copies the entire <cref>FeatureClasses</cref> to a compatible one-dimensional
        /// array, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">
        /// The one-dimensional <c>Array</c> that is the destination of the elements copied from the
        /// <cref>FeatureClasses</cref>. The <c>Array</c> must have zero-based indexing.
        /// </param>
        /// <param name="arrayIndex">The zero-based index in <paramref name="array"/> at which copying begins.</param>
        /// <exception cref="ArgumentNullException">
        /// Thrown when <paramref name="array"/> is <see langword="null"/>.
        /// </exception>
        public void CopyTo([NotNull] FeatureClass[] array, int arrayIndex)
        {
            AutoLoad();
            // Copies in map order, which may differ from the index order of IndexOf and this[int].
            featureClasses.Values.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of elements contained in the <cref>FeatureClasses</cref>.
        /// </summary>
        /// <value>The number of elements contained in the <cref>FeatureClasses</cref>.</value>
        public int Count => entries.Count;

        /// <summary>
        /// Gets a value indicating whether the <cref>FeatureClasses</cref> is read-only.
        /// </summary>
        /// <value>
        /// <para><see langword="true"/> if the <cref>FeatureClasses</cref> is read-only;
        /// otherwise, <see langword="false"/>.</para>
        /// </value>
        public bool IsReadOnly => true;

        /// <summary>
        /// Removes the first occurrence of a feature class from the <cref>FeatureClasses</cref>.
        /// </summary>
        /// <param name="item">
        /// The <cref>FeatureClasses</cref> to remove from the <cref>FeatureClasses</cref>.
        /// </param>
        /// <returns>
        /// <para><see langword="true"/> if item and <paramref name="item"/> is successfully removed.</para>
        /// <para>otherwise <see langword="false"/>.</para>
        /// <para>This method also returns <see langword="false"/> if <paramref name="item"/>
        /// was not found in the <cref>FeatureClasses</cref>.</para>
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> is <see langword="null"/>.</exception>
        /// <exception cref="InvalidOperationException">The feature class is the last editable feature class.</exception>
        public bool Remove([NotNull] FeatureClass item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));

            string name = item.Name;
            item.Drop();
            // Success is judged by the name no longer resolving after Drop. If the drop was
            // canceled or did not happen, the class is still found and this returns false.
            return this[name] == null;
        }

        #endregion

        #region IEnumerable<FeatureClass> Members

        /// <summary>
        /// Returns an enumerator that iterates through the <cref>FeatureClasses</cref>.
        /// </summary>
        /// <returns>
        /// An <c>IEnumerator</c> that can be used to iterate through the
        /// <cref>FeatureClasses</cref>.
        /// </returns>
        [NotNull]
        public IEnumerator<FeatureClass> GetEnumerator()
        {
            AutoLoad();
            // The enumerator runs over the live map. A later Load swaps in a new map rather than
            // changing this one.
            return featureClasses.Values.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Returns an enumerator that iterates through the <cref>FeatureClasses</cref>
        /// collection.
        /// </summary>
        /// <returns>
        /// An <c>IEnumerator</c> that can be used to iterate through the
        /// <cref>FeatureClasses</cref>.
        /// </returns>
        [NotNull]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        /// <summary>
        /// Gets a reference to the connection to which the FeatureClasses collection instance belongs.
        /// </summary>
        /// <value>A reference to the connection to which the FeatureClasses collection instance belongs.</value>
        [NotNull]
        public TBConnection Connection => connection;

        /// <summary>
        /// Gets the FeatureClass from the FeatureClasses collection with the specified id.
        /// </summary>
        /// <param name="id">The id of the FeatureClass to get.</param>
        /// <returns>
        /// The FeatureClass with the specified id or <see langword="null"/> if a FeatureClass
        /// with the specified id does not exist.
        /// </returns>
        [CanBeNull]
        public FeatureClass this[long id]
        {
            get
            {
                AutoLoad();
                FeatureClass featureClass;
                if (featureClasses.TryGetValue(id, out featureClass))
                {
                    return featureClass;
                }

                return null;
            }
        }

        /// <summary>
        /// Gets the FeatureClass from the FeatureClasses collection with the specified id.
        /// </summary>
        /// <param name="id">The id of the FeatureClass to get.</param>
        /// <returns>The FeatureClass with the specified id.</returns>
        /// <exception cref="FeatureClassNotFoundException">A FeatureClass with the specified id is not found in the collection.</exception>
        [NotNull]
        public FeatureClass Get(long id)
        {
            FeatureClass featureClass = this[id];
            if (featureClass != null)
            {
                return featureClass;
            }

            throw new FeatureClassNotFoundException(id);
        }

        /// <summary>
        /// Gets the FeatureClass with the id specified </summary> 
        /// <param name="id">the id of the FeatureClass to get</param>
        /// <param name="featureClass">the FeatureClass with the specified id</param>
        /// <returns>returns 'true' if a FeatureClass with the specified id exists in the FeatureClass collection else, returns 'false'</returns>
        public bool TryGet(long id, out FeatureClass featureClass)
        {
            featureClass = this[id];
            return featureClass != null;
        }

        /// <summary>
        /// Gets the FeatureClass from the FeatureClasses collection with the specifed name.
        /// </summary>
        /// <param name="name">The name of the FeatureClass to get.</param>
        /// <returns>
        /// The FeatureClass with the specified name or <see langword="null"/> if a FeatureClass
        /// with the specified name does not exist.
        /// </returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/>.</exception>
        [CanBeNull]
        public FeatureClass this[[NotNull] string name]
        {
            get
            {
                if (name == null)
                {
                    throw new ArgumentNullException(nameof(name));
                }
                
                AutoLoad();
                // The name resolves through entries first. A name with no matching loaded object
                // returns null instead of throwing.
                TbDictionary entry = entries[name];
                if (entry == null)
                {
                    return null;
                }

                FeatureClass featureClass;
                if (featureClasses.TryGetValue(entry.ID, out featureClass))
                {
                    return featureClass;
                }

                return null;
            }
        }

        /// <summary>
        /// Tries to get the FeatureClass with the specified name from the FeatureClasses collection.
        /// </summary>
        /// <param name="name">The name of the FeatureClass to get</param>
        /// <param name="featureClass">The FeatureClass out parameter</param>
        /// <returns>True if a FeatureClass with the specified name exists else, returns False.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <see langword="null"/></exception>
        public bool TryGet([NotNull] string name, out FeatureClass featureClass)
        {
            if (name == null) throw new ArgumentNullException(nameof(name));

            featureClass = this[name];
            return featureClass != null;
        }

        /// <summary>
        /// Gets the FeatureClass from the FeatureClasses with the specified name.
        /// </summary>
        /// <param name="name">The name of the feature class to get.</param>
        /// <returns>The FeatureClass with the specified name.</returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="name"/> is <see langword="null"/>.</exception>
        /// <exception cref="FeatureClassNotFoundException">The featureclass was not found in the collection.</exception>
        [NotNull]
        public FeatureClass Get([NotNull] string name)
        {
            FeatureClass featureClass = this[name];
            if (featureClass != null)
            {
                return featureClass;
            }

            throw new FeatureClassNotFoundException(name);
        }

        /// <summary>
        /// Gets a <see cref="IList{FeatureClass}"/> of <see cref="FeatureClass"/> groups by
        /// <see cref="Topic"/>.
        /// </summary>
        /// <param name="topic">The <see cref="Topic"/> to get groups of <see cref="FeatureClass"/> for.</param>
        /// <returns>An <see cref="IList{FeatureClass}"/> of <see cref="Topic"/> groups.</returns>
        [NotNull]
        public IList<FeatureClass> this[Topic topic]
        {
            get
            {
                var featureClasses = new List<FeatureClass>();
                foreach (TbDictionary child in entries.FindChildEntries(topic))
                {
                    // When an entry has no loaded object, null is added to the list, so callers
                    // must expect null items.
                    featureClasses.Add(this[child.ID]);
                }

                return featureClasses;
            }
        }

        /// <summary>
        /// Determines whether a <see cref="FeatureClass"/> with the specified name exists.
        /// </summary>
        /// <param name="name">The name of the feature class.</param>
        /// <returns>
        /// <see langword="true"/> if the <see cref="FeatureClass"/> exists; <see langword="false"/> otherwise.
        /// </returns>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="name"/> is <see langword="null"/>.</exception>
        public bool Contains([NotNull] string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException(nameof(name));
            }

            // Checks only entries and does not load the id map, so it can return true while
            // this[name] returns null.
            return entries[name] != null;
        }

        /// <summary>
        /// Gets the child <see cref="FeatureClass"/>s of <paramref name="parentFeatureClass"/>.
        /// </summary>
        /// <param name="parentFeatureClass">The parent.</param>
        /// <returns>The child <see cref="FeatureClass"/>s of <paramref name="parentFeatureClass"/>.</returns>
        [NotNull]
        public IList<FeatureClass> GetChildFeatureClasses([CanBeNull] FeatureClass parentFeatureClass)
        {
            var childFeatureClasses = new List<FeatureClass>();
            // A null parent is passed to FindChildEntries as a null entry.
            foreach (TbDictionary child in entries.FindChildEntries(parentFeatureClass?.Entry))
            {
                childFeatureClasses.Add(this[child.ID]);
            }

            return childFeatureClasses;
        }

        /// <summary>
        /// Gets the <see cref="FeatureClass"/> a feature with the given <paramref name="fid"/> is in.
        /// </summary>
        /// <param name="fid">The feature identifier.</param>
        /// <returns>
        /// The <see cref="FeatureClass"/> of the feature with the given <paramref name="fid"/>.
        /// </returns>
        /// <exception cref="InvalidFIDException">The feature with the given <paramref name="fid"/>
        /// does not exist in this connection.</exception>
        [NotNull]
        public FeatureClass GetFeatureClassWithFID(long fid)
        {
            object featureClassResult;
            // TB_UFID maps each feature id to the id of its class; only the first value of the
            // first row is read.
            using (var command
                = new Command("select F_CLASS_ID from TB_UFID where FID = :fid", Connection))
            {
                command.Parameters.Add(new DataParameter("fid", DbDataType.Int64, fid, System.Data.ParameterDirection.Input));
                featureClassResult = command.ExecuteScalar();
            }

            // A missing row and an unknown class id both raise InvalidFIDException. A database
            // NULL comes back as DBNull rather than null, so it fails inside Convert.ToInt64
            // instead.
            if (featureClassResult == null)
                throw new InvalidFIDException(fid);

            var featureClassId = Convert.ToInt64(featureClassResult);

            // Find FeatureClass with the FeatureClassId
            var featureClass = this[featureClassId];
            if (featureClass == null)
                throw new InvalidFIDException(fid);

            return featureClass;
        }

        /// <summary>
        /// Gets the <see cref="FeatureClass"/>s of <see cref="Feature"/>s with the given
        /// <paramref name="fids"/>.
        /// </summary>
        /// <param name="fids">The collection of the feature identifiers</param>
        /// <returns>
        /// The dictionary with <see cref="FeatureClass"/>s as keys and collections of corresponding feature
        /// identifiers as values.
        /// </returns>
        [NotNull]
        public IDictionary<FeatureClass, ICollection<long>> GetFeatureClassesWithFIDs([NotNull] IEnumerable<long> fids)
        {
            // Each class keeps a set of fids, so a fid returned twice for the same class is stored
            // once.
            var classToFids
                = new MultiHashMap<FeatureClass, long, Autodesk.Map.IM.Collections.Generic.HashSet<long>>(
                    DefaultEqualityComparer<FeatureClass>.Instance, HashSetManipulator<long>.Instance,
                    Int64EqualityComparer.Instance);
            foreach (var pair in connection.BuildMultipleInConditionsEnumerable(DbDataType.Int64, fids, "TB_UFID", "FID"))
            {
                using (var command
                    = new Command($"select FID, F_CLASS_ID from TB_UFID where {pair.Key}", Connection))
                {
                    command.Parameters.AddRange(pair.Value);
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            long fid = reader.GetInt64(0);
                            long featureClassId = reader.GetInt64(1);
                            FeatureClass featureClass = this[featureClassId];

                            // Rows whose class id is not in the collection are dropped silently,
                            // so the result can hold fewer fids than were requested.
                            if (featureClass != null)
                            {
                                classToFids.PutValue(featureClass, fid);
                            }
                            
                        }
                    }
                }
            }

            return classToFids;
        }

        /// <summary>
        /// Allows enumeration over a collection of features.
        /// </summary>
        /// <param name="fids">The identifiers of the features to enumerate, or <see langword="null"/>
        /// to enumerate no features.</param>
        /// <param name="withGeometry">Whether or not to eager-load the geometry for the enumerated features.</param>
        /// <returns>An enumerator that returns the features.</returns>
        /// <remarks>
        /// If some <see cref="Feature"/> is in multiple <see cref="FeatureClass"/>, it is enumerated multiple times.
        /// </remarks>
        public IEnumerable<Feature> GetFeatures([CanBeNull] IEnumerable<long> fids, bool withGeometry = false)
        {
            if (fids == null)
            {
                yield break;
            }

            // Duplicates are removed first, so each requested id is queried only once.
            fids = fids.Distinct();
            IDictionary<FeatureClass, ICollection<long>> fcToFIDs = GetFeatureClassesWithFIDs(fids);

            foreach (var fcToFIDsPair in fcToFIDs)
            {
                FeatureClass fc = fcToFIDsPair.Key;

                // Features are produced class by class in dictionary order, not in the order of
                // the input ids.
                foreach (Feature feature in fc.GetFeatures(withGeometry, fcToFIDsPair.Value))
                {
                    yield return feature;
                }
            }
        }

        #region Reset

        /// <summary>
        /// Resets the caches.
        /// </summary>
        public void Reset()
        {
            entries.Reset();
        }

        #endregion

        /// <summary>
        /// Adds the given feature class and ensures a reset operation. This operation is performed with the collection lock held.
        /// </summary>
        /// <param name="fc">The feature class to add.</param>
        internal void AddAndReset([NotNull] FeatureClass fc)
        {
            lock (entries)
            {
                if (featureClasses == null)
                {
                    featureClasses = new HashMap<long, FeatureClass>(Int64EqualityComparer.Instance);
                }

                // Keys count up from long.MinValue until Put succeeds on a free slot. This keeps
                // the temporary entry away from real ids, which are assumed not to be negative
                // that far. Put is taken to return false when the key is already used.
                long key = long.MinValue;
                while (!featureClasses.Put(key++, fc))
                {

                }
                // The reset runs while the lock is still held. If the connection is closed, the
                // handler sets the map to null, which throws away the placeholder just added.
                Reset();
            }
        }

        /// <summary>
        /// Double-checked loading: the unlocked null check is the fast path, and the check is
        /// repeated under the lock so only one thread runs Load.
        /// </summary>
        void AutoLoad()
        {
            if (featureClasses != null)
            {
                return;
            }

            lock (entries)
            {
                if (featureClasses == null)
                {
                    Load();
                }
            }
        }

        internal void Load()
        {
            // Existing objects are matched to new entries by upper-cased name. This keeps the same
            // FeatureClass instance across reloads, so references held elsewhere stay valid.
            var existing = new HashMap<string, FeatureClass>(StringEqualityComparer.Instance);

            if (featureClasses != null)
            {
                foreach (FeatureClass fc in featureClasses.Values)
                {
                    // Add fails if two loaded classes share a name that differs only in case.
                    existing.Add(fc.Name.ToUpperInvariant(), fc);
                }
            }

            var newOne = new HashMap<long, FeatureClass>(Int64EqualityComparer.Instance);
            FeatureClass current = null;
            foreach (TbDictionary entry in entries)
            {
                if (existing.GetAndRemove(entry.Name.ToUpperInvariant(), out current))
                {
                    // A reused object gets the new entry, and its deleted flag is cleared in case
                    // an earlier load had set it.
                    current.Entry = entry;
                    current.IsDeleted = false;
                }
                else
                {
                    current = new FeatureClass(connection, entry);
                }

                // Keyed by the id of the current entry. Add fails if two entries give the same id.
                newOne.Add(current.ID, current);
            }

            foreach (FeatureClass fc in existing.Values)
            {
                // Objects left over had no matching entry, so they are marked deleted. Holders of
                // those references can detect this.
                fc.IsDeleted = true;
            }

            // The finished map is swapped in as one assignment, so readers never see a map that is
            // only half built.
            featureClasses = newOne;
        }

        void entries_AfterReset([CanBeNull] object sender, [CanBeNull] System.EventArgs e)
        {
            lock (entries)
            {
                // With the connection open, the existing objects are kept, their caches are
                // cleared and the map is rebuilt from the entries. With it closed, the map is
                // discarded and rebuilt on the next access.
                if (Connection.IsOpen)
                {
                    if (featureClasses != null)
                    {
                        foreach (FeatureClass fc in featureClasses.Values)
                        {
                            fc.ResetCachedData();
                        }

                        Load();
                    }
                }
                else
                {
                    featureClasses = null;
                }
            }
        }

        /// <summary>
        /// Occurs when a new feature class is about to be added to the collection.
        /// </summary>
        /// <remarks>Use the <see cref="AddingCanceled"/> event to be notified when
        /// the <see cref="Add(FeatureClass)"/> operation is canceled.</remarks>
        /// <seealso cref="Adding"/>
        public event FeatureClassCancelEventHandler Adding;

        /// <summary>
        /// Occurs when a FeatureClass was canceled to be added to the collection
        /// </summary>
        /// <remarks>Use the <see cref="Adding"/> event to be notified before
        /// the <see cref="Add(FeatureClass)"/> operation is canceled.</remarks>
        /// <seealso cref="Adding"/>
        public event FeatureClassEventHandler AddingCanceled;

        /// <summary>
        /// Occurs when a new feature class was added to the collection.
        /// </summary>
        /// <remarks>Use the <see cref="Added"/> event to be notified after
        /// the <see cref="Add(FeatureClass)"/> operation has been performed.</remarks>
        /// <seealso cref="AddingCanceled"/>
        public event FeatureClassEventHandler Added;

        /// <summary>
        /// Occurs when a <see cref="FeatureClass"/> is about to be updated.
        /// </summary>
        /// <remarks>Use the <see cref="UpdatingCanceled"/> event to be notified after
        /// the <see cref="FeatureClass.SaveChanges()"/> operation has been canceled.</remarks>
        /// <seealso cref="FeatureClass.SaveChanges()"/>
        public event FeatureClassCancelEventHandler Updating;

        /// <summary>
        /// Occurs when the modification of a feature class has been canceled.
        /// </summary>
        /// <remarks>Use the <see cref="Updating"/> event to be notified before
        /// the <see cref="FeatureClass.SaveChanges()"/> operation has been canceled.</remarks>
        /// <seealso cref="FeatureClass.SaveChanges()"/>
        public event FeatureClassEventHandler UpdatingCanceled;

        /// <summary>
        /// Occurs when a <see cref="FeatureClass"/> was updated.
        /// </summary>
        /// <remarks>Use the <see cref="Updated"/> event to be notified after
        /// the <see cref="FeatureClass.SaveChanges()"/> operation has been performed.</remarks>
        /// <seealso cref="FeatureClass.SaveChanges()"/>
        public event FeatureClassEventHandler Updated;

        /// <summary>
        /// Occurs when job enabled state of feature class is changing. 
        /// </summary>
        public event System.EventHandler<FeatureClassJobEnableStateChangeEventArgs> JobEnableStateChanging;


        /// <summary>
        /// Occurs when job enabled state of feature class is changed. 
        /// </summary>
        public event System.EventHandler<FeatureClassJobEnableStateChangeEventArgs> JobEnableStateChanged;

        /// <summary>
        /// Occurs when job enabled state of feature class change has been cancelled. 
        /// </summary>
        public event System.EventHandler<FeatureClassJobEnableStateChangeEventArgs> JobEnableStateChangeCanceled;

        /// <summary>
        /// Occurs when before searching for a polygon feature class when trying to get Job Perimeter features.
        /// </summary>
        public event System.EventHandler<CheckingPerimterFcAllowedEventArgs> CheckingPerimeterFcAllowed;


        /// <summary>
        /// Occurs when a FeatureClass is about to be removed from the collection.
        /// </summary>
        /// <remarks>Use the <see cref="RemovingCanceled"/> event to be notified when
        /// the <see cref="FeatureClass.Drop"/> operation is canceled.</remarks>
        /// <seealso cref="FeatureClass.Drop()"/>
        public event FeatureClassCancelEventHandler Removing;

        /// <summary>
        /// Occurs when the removal of a feature class has been canceled.
        /// </summary>
        /// <remarks>Use the <see cref="Removing"/> event to be notified before
        /// the <see cref="FeatureClass.Drop"/> operation is canceled.</remarks>
        /// <seealso cref="FeatureClass.Drop()"/>
        public event FeatureClassEventHandler RemovingCanceled;

        /// <summary>
        /// Occurs when a <see cref="FeatureClass"/> was removed from the collection.
        /// </summary>
        /// <remarks>Use the <see cref="Removed"/> event to be notified after
        /// the <see cref="FeatureClass.Drop"/> operation has been performed.</remarks>
        /// <seealso cref="FeatureClass.Drop()"/>
        public event FeatureClassEventHandler Removed;

        /// <summary>
        /// Occurs when the content of a <see cref="FeatureClass"/> is about to be removed.
        /// </summary>
        /// <seealso cref="Emptied"/>
        public event FeatureClassCancelEventHandler Emptying;

        /// <summary>
        /// Occurs when the content of a <see cref="FeatureClass"/> has been removed.
        /// </summary>
        /// <seealso cref="Emptying"/>
        public event FeatureClassEventHandler Emptied;

        /// <summary>
        /// Raises the <see cref="Adding"/> event.
        /// </summary>
        /// <param name="e">Additional information about the feature class that is about to be added.</param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <see langword="null"/>.</exception>
        internal virtual void OnAdding([NotNull] FeatureClassCancelEventArgs e)
        {
            Adding?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="Added"/> event.
        /// </summary>
        /// <param name="e">Additional information about the feature class that was added.</param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <see langword="null"/>.</exception>
        internal virtual void OnAdded([NotNull] FeatureClassEventArgs e)
        {
            Added?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="AddingCanceled"/> event.
        /// </summary>
        /// <param name="e">Additional information about the feature class that was canceled to be added.</param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <see langword="null"/>.</exception>
        internal virtual void OnAddingCanceled([NotNull] FeatureClassEventArgs e)
        {
            AddingCanceled?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="Updating"/> event.
        /// </summary>
        /// <param name="e">Additional information about the feature class that is about to be updated.</param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <see langword="null"/>.</exception>
        internal virtual void OnUpdating([NotNull] FeatureClassCancelEventArgs e)
        {
            Updating?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="Updated"/> event.
        /// </summary>
        /// <param name="e">Additional information about the feature class that was updated.</param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <see langword="null"/>.</exception>
        internal virtual void OnUpdated([NotNull] FeatureClassEventArgs e)
        {
            Updated?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="UpdatingCanceled"/> event.
        /// </summary>
        /// <param name="e">Additional information about the feature class that had its Update canceled.</param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <see langword="null"/>.</exception>
        internal virtual void OnUpdatingCanceled([NotNull] FeatureClassEventArgs e)
        {
            UpdatingCanceled?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="JobEnableStateChanging"/> event.
        /// </summary>
        internal virtual void OnJobEnableStateChanging([NotNull] FeatureClassJobEnableStateChangeEventArgs e)
        {
            JobEnableStateChanging?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="JobEnableStateChanged"/> event.
        /// </summary>
        internal virtual void OnJobEnableStateChanged([NotNull] FeatureClassJobEnableStateChangeEventArgs e)
        {
            JobEnableStateChanged?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="JobEnableStateChangeCanceled"/> event.
        /// </summary>
        internal virtual void OnJobEnableStateChangeCancel([NotNull] FeatureClassJobEnableStateChangeEventArgs e)
        {
            JobEnableStateChangeCanceled?.Invoke(this, e);
        }

        /// <summary>
        /// Raises CheckingPerimeterFcAllowed.
        /// </summary>
        internal virtual void OnCheckingPerimeterFeatureClassAllowed([NotNull] CheckingPerimterFcAllowedEventArgs e)
        {
            CheckingPerimeterFcAllowed?.Invoke(this, e);
        }


        /// <summary>
        /// Raises the <see cref="Removing"/> event.
        /// </summary>
        /// <param name="e">
        /// Additional information about the feature class that is about to be removed.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <see langword="null"/>.</exception>
        internal virtual void OnRemoving([NotNull] FeatureClassCancelEventArgs e)
        {
            Removing?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="Removed"/> event.
        /// </summary>
        /// <param name="e">
        /// Additional information about the feature class that was removed.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <see langword="null"/>.</exception>
        internal virtual void OnRemoved([NotNull] FeatureClassEventArgs e)
        {
            Removed?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="Emptying"/> event.
        /// </summary>
        /// <param name="e">
        /// Additional information about the feature class that is about to be emptied.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <see langword="null"/>.</exception>
        internal virtual void OnEmptying([NotNull] FeatureClassCancelEventArgs e)
        {
            Emptying?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="Emptied"/> event.
        /// </summary>
        /// <param name="e">
        /// Additional information about the feature class that was emptied.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <see langword="null"/>.</exception>
        internal virtual void OnEmptied([NotNull] FeatureClassEventArgs e)
        {
            Emptied?.Invoke(this, e);
        }

        /// <summary>
        /// Raises the <see cref="RemovingCanceled"/> event.
        /// </summary>
        /// <param name="e">
        /// Additional information about the featureClass that had its remove canceled.
        /// </param>
        /// <exception cref="ArgumentNullException"><paramref name="e"/> is <see langword="null"/>.</exception>
        internal virtual void OnRemovingCanceled([NotNull] FeatureClassEventArgs e)
        {
            RemovingCanceled?.Invoke(this, e);
        }
    }
}

/*
 * Keeps an in-memory list of entries that mirrors one table or feature class, loading it on first
 * access and writing inserts, updates and deletes through to the table. Reads such as Count or the
 * enumerator call AutoLoad, whose queries from BuildQueries yield records that the
 * CreateEntryFromDb delegate turns into entries; LoadEntries then stores them and builds the
 * per-field indexes. Lazy fields are fetched later in batches matched by primary key. List and
 * index state is guarded by dataLock, and most failed changes call Reset, dropping the cache so
 * the next access reloads. When WorkDisconnected is true, database writes are skipped and AutoLoad
 * queries nothing.
 */
using ContainerManipulators = Autodesk.Map.IM.Collections.Generic.ContainerManipulators;
using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.DAL.Schema;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Exception.DbException;



namespace Autodesk.Map.IM.Data.MetaData
{
    [PublicAPI]
    [System.Diagnostics.DebuggerDisplay("Count = {Count}")]
    public abstract class MetaDataList<T> : IList<T>, IMetaDataCollection
        where T : MetaDataEntry
    {
        /// <summary>
        /// Loaded entries in list order; null until the first load and again after a connected
        /// Reset. TryGetWithIndex treats null as the signal that a load is needed.
        /// </summary>
        private List<T> data;
        /// <summary>
        /// True once a non-incremental load has brought in all rows. Members that see false call
        /// AutoLoad(null, null) before touching data; incremental loads leave it false.
        /// </summary>
        protected bool everythingLoaded;
        /// <summary>
        /// One lookup table per indexed field, keyed by field name and built from the fields marked
        /// HasIndex. It is null when no field is indexed or nothing has been loaded.
        /// </summary>
        private HashMap<string, IndexData> indexes;
        /// <summary>
        /// Created on first use by the Info property. TryRegisterAdditionalAttribute replaces it
        /// with a clone that holds the extra attribute.
        /// </summary>
        private MetaDataInformation info;
        /// <summary>
        /// Turns one record's converted values into an entry; Load calls it once per record.
        /// </summary>
        private readonly CreateEntryFromDb createEntryFromDb;

        /// <summary>
        /// Holds one field's index: a HashMap when the field is unique, a MultiHashMap when it is
        /// not, plus the keys whose matching rows are known to be fully fetched. Because this is a
        /// struct, a copy taken from the indexes map must be stored back after SetCompletelyLoaded
        /// creates the set, as AutoLoad does.
        /// </summary>
        private struct IndexData
        {
            public IndexData(int capacity, bool isUniqueIndex)
            {
                // Non-unique indexes compare keys by default equality but entries by reference, so
                // RemoveValue takes out exactly the instance passed, even when another entry is
                // equal to it.
                this.index = !isUniqueIndex ?
                        (object)(new MultiHashMap<object, T, object>(
                                    capacity,
                                    EqualityComparers.DefaultEqualityComparer<object>.Instance,
                                    ContainerManipulators.DynamicManipulator<T>.Instance,
                                    EqualityComparers.ReferenceEqualityComparer<T>.Instance)) :
                        (object)(new HashMap<object, T>(capacity));
                this.completelyLoaded = null;
            }

            private object index;
            private Autodesk.Map.IM.Collections.Generic.HashSet<object> completelyLoaded;

            public bool IsUnique
            {
                get
                {
                    return (this.UniqueIndex is not null);
                }
            }

            public HashMap<object, T> UniqueIndex
            {
                get
                {
                    return (this.index as HashMap<object, T>);
                }
            }

            public MultiHashMap<object, T, object> NonUniqueIndex
            {
                get
                {
                    return (this.index as MultiHashMap<object, T, object>);
                }
            }

            /// <summary>
            /// Tells whether an incremental load has already fetched every row for this key of a
            /// non-unique index. When it has, TryGetWithIndex answers from the index without a
            /// query.
            /// </summary>
            public bool IsCompletelyLoaded(object key)
            {
                Autodesk.Map.IM.Collections.Generic.HashSet<object> completelyLoaded = this.completelyLoaded;
                return (completelyLoaded is not null && completelyLoaded.Contains(key));
            }

            /// <summary>
            /// Marks a key as fully fetched. The set is created lazily inside this struct copy, so
            /// the caller must write the copy back into the indexes map or the mark is lost.
            /// </summary>
            public void SetCompletelyLoaded(object key)
            {
                Autodesk.Map.IM.Collections.Generic.HashSet<object> completelyLoaded = this.completelyLoaded;
                if (completelyLoaded is null)
                {
                    completelyLoaded = new Autodesk.Map.IM.Collections.Generic.HashSet<object>();
                    this.completelyLoaded = completelyLoaded;
                }

                completelyLoaded.Put(key);
            }

            public void ClearCompletelyLoaded()
            {
                this.completelyLoaded = null;
            }
        }

        /// <summary>
        /// Raised after a connected Reset has dropped the cache. A disconnected Reset only rebuilds
        /// the indexes and does not raise it.
        /// </summary>
        public event EventHandler AfterReset;

        /// <summary>
        /// Raised by Insert(int, T) and Add. BeforeAdd runs before anything is changed and outside
        /// the try block, so an exception from a handler cancels the add without a Reset.
        /// </summary>
        public event EventHandler<MetaTableEventArgs> BeforeAdd;
        public event EventHandler<MetaTableEventArgs> AfterAdd;

        /// <summary>
        /// Raised by Update around the database write. When BeforeUpdate had a handler, the same
        /// args instance is passed to AfterUpdate.
        /// </summary>
        public event EventHandler<MetaTableEventArgs> BeforeUpdate;
        public event EventHandler<MetaTableEventArgs> AfterUpdate;

        /// <summary>
        /// Raised by RemoveAt and Clear. Clear raises BeforeRemove for every entry before any row
        /// is deleted, and AfterRemove for each one after the cache is reset.
        /// </summary>
        public event EventHandler<MetaTableEventArgs> BeforeRemove;
        public event EventHandler<MetaTableEventArgs> AfterRemove;

        /// <summary>
        /// Raised once for each entry that LoadEntries actually added, after its own lock block
        /// ends; callers that already hold dataLock, such as Count, still hold it while handlers
        /// run.
        /// </summary>
        public event EventHandler<MetaTableEventArgs> AfterLoad;



        /// <summary>
        /// The table or feature class the list mirrors. Insert, update, delete and Clear handle
        /// only DBTable and FeatureClass, and throw NotImplementedException for any other kind.
        /// </summary>
        [NotNull]
        protected abstract Table Table
        {
            get;
        }






        /// <summary>
        /// Builds the row loader from a parameterless factory. The new entry receives the list's
        /// metadata through MakeNotLoaded(info), then each value is stored at its metadata
        /// position. Example: for row {7, "A"} with indexes {0, 3}, the value 7 goes to field 0 and
        /// "A" to field 3.
        /// </summary>
        protected MetaDataList(Func<T> createEmptyInstance)
            : this((MetaDataInformation info, object[] row, int[] indexes) => {
                T entry = createEmptyInstance();
                entry.MakeNotLoaded(info);
                for (int i = 0; i < row.Length; i++)
                {
                    entry.LoadNonLazyValue(indexes[i], row[i]);
                }
                return entry;
            })
        {
        }

        /// <summary>
        /// Same loader, except that the factory receives the metadata itself, so MakeNotLoaded is
        /// called without it.
        /// </summary>
        protected MetaDataList(Func<MetaDataInformation, T> createEmptyInstance)
            : this((MetaDataInformation info, object[] row, int[] indexes) => {
                T entry = createEmptyInstance(info);
                entry.MakeNotLoaded();
                for (int i = 0; i < row.Length; i++)
                {
                    entry.LoadNonLazyValue(indexes[i], row[i]);
                }
                return entry;
            })
        {
        }



        /// <summary>
        /// Guards data, indexes and everythingLoaded. C# lock is reentrant, so members that hold it
        /// may call one another, as Remove calls IndexOf and RemoveAt and Count calls AutoLoad.
        /// </summary>
        private readonly object dataLock = new object();



        /// <summary>
        /// Both other constructors end here. A null loader is rejected at once instead of failing
        /// when the first record is read.
        /// </summary>
        protected MetaDataList(CreateEntryFromDb createEntryFromDb)
        {
            if (createEntryFromDb is null)
            {
                throw new ArgumentNullException("createEntryFromDb");
            }
            this.createEntryFromDb = createEntryFromDb;
        }



        /// <summary>
        /// Writes the entry to the database only. Unlike Insert(int, T) and Add, it does not attach
        /// the entry or put it into the list or the indexes.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        public virtual void Insert([NotNull] T entry)
        {
            this.InsertInDatabase(entry);
        }

        /// <summary>
        /// Checks that the table exists and has a primary key, lets the entry prepare, then writes
        /// it as a row or a feature. If the entry holds no key value, GetPrimaryKeyValue may supply
        /// one; if that is also null, the row or feature is created without a key. Values set by
        /// the insert are read back with LoadValuesFromRow, and the entry stays locked while its
        /// values are copied.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        protected virtual void InsertInDatabase([NotNull] T entry)
        {
            // Disconnected lists keep changes in memory only, so nothing is written and
            // OnInserting and OnInserted are not called.
            if (this.WorkDisconnected)
            {
                return;
            }

            Table table = this.Table;
            if (!table.Exists())
            {
                throw new TableNotFoundException(table.Name);
            }

            if (table.Attributes.PrimaryKey is null)
            {
                throw new NoPrimaryKeyFoundException(table.Name);
            }

            // Called before the key is read, so any value the entry sets here, its key included,
            // is part of what gets copied.
            entry.OnInserting();

            object primaryKeyValue = entry[table.Attributes.PrimaryKey.Name];
            if (primaryKeyValue is null)
            {
                primaryKeyValue = this.GetPrimaryKeyValue(entry);
            }

            DBTable dbTable = table as DBTable;
            if (dbTable is not null)
            {
                Row row = (primaryKeyValue is null) ?
                            new Row(dbTable, (object)null, false) :
                            new Row(dbTable, primaryKeyValue, false);
                try
                {
                    entry.LockInstance();

                    // The key is passed to the Row constructor, so it is removed from the modified
                    // set before CopyModifiedValuesToRow runs.
                    entry.ClearModifiedFlag(entry.Info.IndexOf(table.Attributes.PrimaryKey.Name));
                    entry.CopyModifiedValuesToRow(row);
                    // The row is passed by ref and may be replaced, which is why the values are
                    // read back from row afterward.
                    dbTable.InsertRow(ref row, true, true);
                    entry.LoadValuesFromRow(row);
                }
                finally
                {
                    entry.UnlockInstance();
                }

                entry.OnInserted();
                return;
            }

            FeatureClass fc = table as FeatureClass;
            if (fc is not null)
            {
                // Feature ids are long, so the key goes through Convert.ToInt64; a key that cannot
                // be converted throws here, before any feature is written.
                Feature row = (primaryKeyValue is null) ?
                                fc.CreateFeature() :
                                fc.CreateFeature(Convert.ToInt64(primaryKeyValue));
                try
                {
                    entry.LockInstance();

                    entry.ClearModifiedFlag(entry.Info.IndexOf(table.Attributes.PrimaryKey.Name));
                    entry.CopyModifiedValuesToRow(row);
                    fc.InsertFeature(ref row, true, true);
                    entry.LoadValuesFromRow(row);
                }
                finally
                {
                    entry.UnlockInstance();
                }

                entry.OnInserted();
                return;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Raises BeforeUpdate, writes through UpdateInDatabase and raises AfterUpdate. Unlike the
        /// members that change the list, it takes no dataLock and does not call Reset, so an
        /// exception leaves the cached entries as they were.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        public virtual void Update([NotNull] T entry)
        {
            EventHandler<MetaTableEventArgs> beforeUpdate = this.BeforeUpdate;
            MetaTableEventArgs eventArgs = null;
            if (beforeUpdate is not null)
            {
                eventArgs = new MetaTableEventArgs(entry);
                beforeUpdate(this, eventArgs);
            }

            this.UpdateInDatabase(entry);

            // The local is reused for AfterUpdate; the args object is created only once, whichever
            // handler needs it first.
            beforeUpdate = this.AfterUpdate;
            if (beforeUpdate is not null)
            {
                eventArgs = eventArgs ?? new MetaTableEventArgs(entry);
                beforeUpdate(this, eventArgs);
            }
        }

        /// <summary>
        /// Interface entry point; the cast throws InvalidCastException when the entry is not a T.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        void IMetaDataCollection.Update([NotNull] MetaDataEntry entry)
        {
            this.Update((T)entry);
        }

        /// <summary>
        /// Unlike insert, requires the entry to hold a non-null key. An entry with no modified
        /// values skips the write but still gets OnUpdating and OnUpdated.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        protected virtual void UpdateInDatabase([NotNull] T entry)
        {
            if (this.WorkDisconnected)
            {
                return;
            }

            Table table = this.Table;
            if (!table.Exists())
            {
                throw new TableNotFoundException(table.Name);
            }

            if (table.Attributes.PrimaryKey is null)
            {
                throw new NoPrimaryKeyFoundException(table.Name);
            }

            entry.OnUpdating();

            object primaryKeyValue = entry[table.Attributes.PrimaryKey.Name];
            if (primaryKeyValue is null)
            {
                throw new FieldMustNotBeNullException(table.Attributes.PrimaryKey.Name, table.Name);
            }

            DBTable dbTable = table as DBTable;
            if (dbTable is not null)
            {
                try
                {
                    entry.LockInstance();

                    // A row built from the key and only the changed values is sent, so unchanged
                    // fields are not copied into it.
                    if (entry.IsModified)
                    {
                        Row row = new Row(dbTable, primaryKeyValue, false);
                        entry.CopyModifiedValuesToRow(row);
                        dbTable.UpdateRow(ref row, true, true, true);
                        entry.LoadValuesFromRow(row);
                    }
                }
                finally
                {
                    entry.UnlockInstance();
                }

                entry.OnUpdated();
                return;
            }

            FeatureClass fc = table as FeatureClass;
            if (fc is not null)
            {
                try
                {
                    entry.LockInstance();

                    if (entry.IsModified)
                    {
                        Feature row = fc.CreateFeature(Convert.ToInt64(primaryKeyValue));
                        entry.CopyModifiedValuesToRow(row);
                        fc.UpdateFeature(ref row, true, true, true);
                        entry.LoadValuesFromRow(row);
                    }
                }
                finally
                {
                    entry.UnlockInstance();
                }

                entry.OnUpdated();
                return;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Deletes from the database only; the entry stays in the list and the indexes. The
        /// interface Delete below goes through Remove instead, which also takes the entry out of
        /// memory.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        public virtual void Delete([NotNull] T entry)
        {
            this.DeleteFromDatabase(entry);
        }

        /// <summary>
        /// Goes through Remove, so the entry leaves the list and indexes as well as the table. An
        /// entry that is not in this list gives ArgumentOutOfRangeException.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        void IMetaDataCollection.Delete([NotNull] MetaDataEntry entry)
        {
            if (!this.Remove((T)entry))
            {
                throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Same checks as the update path: the table must exist, have a primary key, and the entry
        /// must hold a non-null key value.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        protected virtual void DeleteFromDatabase([NotNull] T entry)
        {
            if (this.WorkDisconnected)
            {
                return;
            }

            Table table = this.Table;
            if (!table.Exists())
            {
                throw new TableNotFoundException(table.Name);
            }

            if (table.Attributes.PrimaryKey is null)
            {
                throw new NoPrimaryKeyFoundException(table.Name);
            }

            entry.OnDeleting();

            object primaryKeyValue = entry[table.Attributes.PrimaryKey.Name];
            if (primaryKeyValue is null)
            {
                throw new FieldMustNotBeNullException(table.Attributes.PrimaryKey.Name, table.Name);
            }

            DBTable dbTable = table as DBTable;
            if (dbTable is not null)
            {
                dbTable.DeleteRow(primaryKeyValue);
                entry.OnDeleted();
                return;
            }

            FeatureClass fc = table as FeatureClass;
            if (fc is not null)
            {
                // The key is unboxed with a direct (long) cast here, so it must already be a boxed
                // long; any other numeric type throws InvalidCastException, unlike the
                // Convert.ToInt64 used by insert and update.
                fc.DeleteFeature((long)primaryKeyValue);
                entry.OnDeleted();
                return;
            }

            throw new NotImplementedException();
        }

        /// <summary>
        /// Default key source for inserts; it returns null, so inserts create the row without a key
        /// value.
        /// </summary>
        [Obsolete("Use GetPrimaryKeyValue(T entry) instead.", false)] [CanBeNull]
        protected virtual object GetPrimaryKeyValue()
        {
            return null;
        }

        /// <summary>
        /// Asked for a key when the entry holds none. It falls back to the parameterless overload,
        /// so a subclass that overrides either one takes effect.
        /// </summary>
        [CanBeNull]
        protected virtual object GetPrimaryKeyValue([NotNull] T entry)
        {
            return this.GetPrimaryKeyValue();
        }



        /// <summary>
        /// Built by CreateMetaDataInfo on first use and cached. TryRegisterAdditionalAttribute
        /// swaps in a new object, so a reference kept by a caller may be an earlier one.
        /// </summary>
        protected MetaDataInformation Info
        {
            get
            {
                MetaDataInformation info = this.info;
                if (info is null)
                {
                    info = this.CreateMetaDataInfo();
                    this.info = info;
                }
                return info;
            }
        }

        /// <summary>
        /// Clones the metadata found by reflection on T, so each list works on its own copy.
        /// </summary>
        protected virtual MetaDataInformation CreateMetaDataInfo()
        {
            return MetaDataEntry.GetInfoUsingReflection(typeof(T)).Clone();
        }







        /// <summary>
        /// Reports whether a full load has happened, without starting one.
        /// </summary>
        public bool AreEntriesLoaded
        {
            get
            {
                lock (this.dataLock)
                {
                    return this.everythingLoaded;
                }
            }
        }



        /// <summary>
        /// When true, lookups by an indexed field load only matching rows instead of the whole
        /// table, and Add can work without a full load. Load then requires the primary key to carry
        /// an index.
        /// </summary>
        protected virtual bool LoadIncrementally
        {
            get
            {
                return false;
            }
        }



        /// <summary>
        /// When true, Load passes each batch to LoadEntriesForMultipleInstances, which spreads the
        /// rows over several lists instead of storing them all here.
        /// </summary>
        protected virtual bool LoadMultipleListsAtOnce
        {
            get
            {
                return false;
            }
        }



        /// <summary>
        /// Must be overridden when LoadMultipleListsAtOnce is true. It returns the lists to fill,
        /// each paired with the value of the field named keyName that selects its rows.
        /// </summary>
        [NotNull]
        protected virtual ICollection<KeyValuePair<object, MetaDataList<T>>> GetMultipleInstances([NotNull] out string keyName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Groups loaded entries by their value in the keyName field and loads each group into its
        /// list. Entries whose value matches no list are dropped. Example: with lists for keys 1
        /// and 2, entries with keys 1, 2, 2 and 3 give one entry to the first list and two to the
        /// second, and the entry with key 3 is discarded.
        /// </summary>
        protected virtual void LoadEntriesForMultipleInstances(List<T> entries, MetaDataInformation info, int primaryKeyIndex, bool incremental)
        {
            string keyName;
            ICollection<KeyValuePair<object, MetaDataList<T>>> instances = this.GetMultipleInstances(out keyName);
            int keyIndex = info.IndexOf(keyName);
            if (keyIndex < 0)
            {
                throw new ArgumentOutOfRangeException("keyName");
            }

            // Every list gets an empty group up front, so LoadEntries runs on each list even when
            // no row matched it; after a full load this still marks that list as loaded.
            HashMap<object, KeyValuePair<MetaDataList<T>, List<T>>> loadListsForKeyValues =
                new HashMap<object, KeyValuePair<MetaDataList<T>, List<T>>>(instances.Count, EqualityComparers.DefaultEqualityComparer<object>.Instance);
            foreach (KeyValuePair<object, MetaDataList<T>> instance in instances)
            {
                loadListsForKeyValues.Add(instance.Key, new KeyValuePair<MetaDataList<T>, List<T>>(instance.Value, new List<T>()));
            }

            foreach (T entry in entries)
            {
                object key = entry[keyIndex];
                KeyValuePair<MetaDataList<T>, List<T>> loadListForKey;
                if (loadListsForKeyValues.TryGetValue(key, out loadListForKey))
                {
                    loadListForKey.Value.Add(entry);
                }
            }

            foreach (KeyValuePair<MetaDataList<T>, List<T>> loadList in loadListsForKeyValues.Values)
            {
                loadList.Key.LoadEntries(loadList.Value, info, primaryKeyIndex, incremental);
            }
        }



        /// <summary>
        /// When true, database writes return without effect, AutoLoad queries nothing, Reset keeps
        /// the in-memory data, and lazy values load as null.
        /// </summary>
        public virtual bool WorkDisconnected
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Connected: drops data and indexes and clears everythingLoaded under the lock, then calls
        /// OnReset on the dropped entries and raises AfterReset after the lock block. Disconnected:
        /// the in-memory data is the only copy, so it is kept, only the indexes are rebuilt, and no
        /// event is raised.
        /// </summary>
        public virtual void Reset()
        {
            List<T> dataCopy = null;
            lock (this.dataLock)
            {
                dataCopy = this.data;

                if (this.WorkDisconnected)
                {
                    if (dataCopy is null)
                    {
                        this.indexes = null;
                    }
                    else
                    {
                        this.indexes = this.BuildIndexes(this.Info, dataCopy);
                    }

                    return;
                }
                else
                {
                    this.data = null;
                    this.indexes = null;
                    this.everythingLoaded = false;
                }
            }

            // Uses the snapshot taken under the lock, so the dropped entries are notified even
            // though data is now null.
            if (dataCopy is not null)
            {
                int countCopy = dataCopy.Count;
                for (int i = 0; i < countCopy; i++)
                {
                    dataCopy[i].OnReset();
                }
            }

            if (this.AfterReset is not null)
            {
                this.AfterReset(this, EventArgs.Empty);
            }
        }



        /// <summary>
        /// Loads rows into the list. With an attribute and LoadIncrementally, only rows whose
        /// attribute equals value are fetched and the list stays partially loaded; otherwise all
        /// rows are fetched and the list becomes fully loaded. Lazy fields are never selected here.
        /// </summary>
        protected void AutoLoad(string attribute, object value)
        {
            // With no rows to fetch, an empty load creates the data list if needed and the list is
            // marked fully loaded.
            if (this.WorkDisconnected)
            {
                this.LoadEmpty();
                this.everythingLoaded = true;

                if (this.indexes is not null)
                {
                    foreach (KeyValuePair<string, IndexData> index in this.indexes)
                    {
                        index.Value.ClearCompletelyLoaded();
                    }
                }

                return;
            }

            Table table = this.Table;
            if (!table.Exists())
            {
                throw new TableNotFoundException(table.Name);
            }

            MetaDataInformation info = this.Info;

            // Only non-lazy fields are selected; LoadLazyValues fills the lazy ones later.
            List<FieldAttribute> fields = new List<FieldAttribute>();
            for (int i = 0; i < info.Count; i++)
            {
                FieldAttribute field = info[i];
                if (!field.IsLazy)
                {
                    fields.Add(field);
                }
            }

            if (attribute is not null && this.LoadIncrementally)
            {
                FieldAttribute conditionField = info[attribute];

                // The single value is wrapped in an array because BuildQueries takes a set of
                // values for an IN condition.
                IEnumerable<Query> queries = this.BuildQueries(table, fields, conditionField, new object[] { value });
                this.Load(table, queries, fields, info, true);

                // For a non-unique index, the value is marked as fully fetched so the next
                // TryGetWithIndex for it answers from the index. The struct copy is written back
                // so a newly created set is kept.
                IndexData indexData;
                if (this.indexes.TryGetValue(attribute, out indexData) &&
                    !indexData.IsUnique)
                {
                    indexData.SetCompletelyLoaded(value);
                    this.indexes[attribute] = indexData;
                }
            }
            else
            {
                IEnumerable<Query> queries = this.BuildQueries(table, fields, null, null);
                this.Load(table, queries, fields, info, false);
            }
        }

        /// <summary>
        /// Passes an empty, incremental batch. When data is null this creates an empty list and
        /// empty indexes without marking everything loaded; otherwise nothing changes.
        /// </summary>
        protected void LoadEmpty()
        {
            List<T> emptyData = new List<T>();
            this.LoadEntries(emptyData, this.Info, -1, true);
        }

        /// <summary>
        /// First load: takes all entries as given and builds the indexes from them. Later loads:
        /// adds only entries whose normalized primary key is not yet in the key's unique index, so
        /// a row loaded twice keeps the instance already in memory. Example: data holds keys 1 and
        /// 2 and a batch brings 2 and 3; only 3 is added and AfterLoad is raised once.
        /// </summary>
        protected virtual void LoadEntries(List<T> entries, MetaDataInformation info, int primaryKeyIndex, bool incremental)
        {
            List<T> addedEntries;
            EventHandler<MetaTableEventArgs> afterLoad;

            lock (this.dataLock)
            {
                try
                {
                    if (this.data is null)
                    {
                        this.data = new List<T>(entries.Count);
                        foreach (T entry in entries)
                        {
                            entry.Collection = this;
                            this.data.Add(entry);
                        }

                        addedEntries = entries;
                        this.indexes = this.BuildIndexes(info, this.data);
                    }
                    else
                    {
                        addedEntries = new List<T>();
                        if (entries.Count > 0)
                        {
                            // The range is checked only when there is something to merge, which
                            // lets LoadEmpty pass -1.
                            if (primaryKeyIndex < 0 || primaryKeyIndex >= info.Count)
                            {
                                throw new ArgumentOutOfRangeException("primaryKeyIndex");
                            }

                            IndexData primaryKeyIndexData;
                            // Merging needs a unique index on the primary key to detect
                            // duplicates; without one the metadata is reported as inconsistent.
                            if (this.indexes is null ||
                                !this.indexes.TryGetValue(info[primaryKeyIndex].Name, out primaryKeyIndexData))
                            {
                                throw new MetaDataInfoInconsistentException(typeof(T));
                            }

                            HashMap<object, T> primaryKeyIndex2 = primaryKeyIndexData.UniqueIndex;
                            if (primaryKeyIndex2 is null)
                            {
                                throw new MetaDataInfoInconsistentException(typeof(T));
                            }

                            foreach (T entry in entries)
                            {
                                object primaryKeyValue = entry.GetNonLazyValue(primaryKeyIndex);
                                primaryKeyValue = info[primaryKeyIndex].Normalize(primaryKeyValue);
                                if (!primaryKeyIndex2.ContainsKey(primaryKeyValue))
                                {
                                    entry.Collection = this;
                                    this.data.Add(entry);
                                    this.AddToIndexes(entry);
                                    addedEntries.Add(entry);
                                }
                            }
                        }
                    }

                    // Only a non-incremental load marks the list complete.
                    if (!incremental)
                    {
                        this.everythingLoaded = true;
                    }
                }
                catch (System.Exception)
                {
                    // Any failure drops the whole cache, so a half-merged list is not kept; the
                    // exception still reaches the caller.
                    this.Reset();
                    throw;
                }
            }

            afterLoad = this.AfterLoad;
            if (afterLoad is not null)
            {
                foreach (T entry in addedEntries)
                {
                    MetaTableEventArgs metaTableEventArgs = new MetaTableEventArgs(entry);
                    afterLoad(this, metaTableEventArgs);
                }
            }
        }

        /// <summary>
        /// Checks that the metadata matches the table, maps each selected field to its metadata
        /// position and converter, runs the queries and builds one entry per record, then hands the
        /// batch to LoadEntries or LoadEntriesForMultipleInstances. Record columns are read by
        /// position, so fields must be in the order of the queries' select list.
        /// </summary>
        protected void Load(Table table, IEnumerable<Query> queries, List<FieldAttribute> fields, MetaDataInformation info, bool incremental)
        {
            if (this.WorkDisconnected)
            {
                throw new InvalidOperationException();
            }

            if (table.ITable is null)
            {
                throw new TableNotFoundException(table);
            }
            if (table.Attributes.PrimaryKey is null)
            {
                throw new NoPrimaryKeyFoundException(table.Name);
            }
            string primaryKeyName = table.Attributes.PrimaryKey.Name;

            int primaryKeyInfoIndex = info.IndexOf(primaryKeyName);
            // The primary key must be present in the metadata, loaded eagerly and read-only. When
            // the table's key is the row-id pseudo attribute, the table is reported as having no
            // primary key instead.
            if (primaryKeyInfoIndex < 0 ||
                info[primaryKeyInfoIndex].IsLazy ||
                !info[primaryKeyInfoIndex].IsReadOnly)
            {
                IAttribute rowIdPseudoAttribute = table.ITable.GetRowIdPseudoAttribute();
                if (rowIdPseudoAttribute is not null && string.Equals(primaryKeyName, rowIdPseudoAttribute.Name, StringComparison.Ordinal))
                {
                    throw new NoPrimaryKeyFoundException(table.Name);
                }
                else
                {
                    throw new MetaDataInfoInconsistentException(typeof(T));
                }
            }

            // An index on the key must be unique so LoadEntries can detect duplicates; incremental
            // loading cannot do without that index.
            if (info[primaryKeyInfoIndex].HasIndex)
            {
                if (!info[primaryKeyInfoIndex].IndexIsUnique)
                {
                    throw new MetaDataInfoInconsistentException(typeof(T));
                }
            }
            else
            {
                if (this.LoadIncrementally)
                {
                    throw new MetaDataInfoInconsistentException(typeof(T));
                }
            }

            // primaryKeyIndex is the key's position within fields, primaryKeyInfoIndex its
            // position within info. Example: fields {Name, Id} with info {Id, Name} give indexes
            // {1, 0} and primaryKeyIndex 1.
            int primaryKeyIndex = -1;
            int[] indexes = new int[fields.Count];
            Converter<object, object>[] converter = new Converter<object, object>[fields.Count];
            for (int i = 0; i < fields.Count; i++)
            {
                int fieldInfoIndex = info.IndexOf(fields[i].Name);
                if (fieldInfoIndex < 0)
                {
                    throw new ArgumentException("Field not found in info.", "fields");
                }
                if (fieldInfoIndex == primaryKeyInfoIndex)
                {
                    primaryKeyIndex = i;
                }

                indexes[i] = fieldInfoIndex;
                converter[i] = info[fieldInfoIndex].Converter;
            }
            if (primaryKeyIndex == -1)
            {
                throw new ArgumentException("Primary key not found in fields.", "fields");
            }

            // One normalizer per load, so equal values read from different records share one
            // instance.
            Autodesk.Map.IM.Collections.Generic.HashSet<object> normalizer = new Autodesk.Map.IM.Collections.Generic.HashSet<object>();
            List<T> addedEntries = new List<T>();

            foreach (Query query in queries)
            {
                foreach (Record record in query.Execute(table.Connection))
                {
                    object[] entries = new object[indexes.Length];
                    for (int i = 0; i < indexes.Length; i++)
                    {
                        object value = record.GetValue(i);
                        // Values are converted first, so shared instances are chosen among
                        // converted values.
                        value = converter[i](value);
                        if (value is null)
                        {
                            entries[i] = null;
                        }
                        else
                        {
                            entries[i] = this.GetNormalized(normalizer, value);
                        }
                    }

                    // A null entry from the loader is treated as unsupported.
                    T emptyEntry = this.createEntryFromDb(info, entries, indexes);
                    if (emptyEntry is null)
                    {
                        throw new NotImplementedException();
                    }

                    addedEntries.Add(emptyEntry);
                }
            }

            if (this.LoadMultipleListsAtOnce)
            {
                this.LoadEntriesForMultipleInstances(addedEntries, info, primaryKeyInfoIndex, incremental);
            }
            else
            {
                this.LoadEntries(addedEntries, info, primaryKeyInfoIndex, incremental);
            }
        }

        /// <summary>
        /// Returns one shared instance for equal values. Strings already in the runtime intern pool
        /// come from there; other strings and all value types go through normalizer, where a failed
        /// Put means an equal item is already stored and that item is returned. Other reference
        /// types are returned unchanged.
        /// </summary>
        protected object GetNormalized(Autodesk.Map.IM.Collections.Generic.HashSet<object> normalizer, object value)
        {
            if (value is ValueType)
            {
                object normalized;
                if (!normalizer.Put(value) && normalizer.TryGetItem(value, out normalized))
                {
                    return normalized;
                }
            }
            else if (value is string)
            {
                string interned = string.IsInterned((string)value);
                if (interned is not null)
                {
                    return interned;
                }

                object normalized;
                if (!normalizer.Put(value) && normalizer.TryGetItem(value, out normalized))
                {
                    return normalized;
                }
            }

            return value;
        }

        /// <summary>
        /// Builds SELECT queries over the main table plus any tables from GetJoinTables, combining
        /// the join condition and GetFilterCondition with AND. Without conditionField one query
        /// reads every row; with it, an IN condition on that field is split by the connection, and
        /// each part becomes its own query, so a long value list may give several queries.
        /// </summary>
        protected virtual IEnumerable<Query> BuildQueries(Table table, IList<FieldAttribute> fields, FieldAttribute conditionField, System.Collections.IEnumerable conditionValues)
        {
            QTable qTable = new QTable(table);
            Condition condition;
            // GetJoinTables may replace qTable through ref, so the main table is taken from it
            // after the call.
            QTable[] joins = this.GetJoinTables(fields, ref qTable, out condition);
            QTable[] allTables;
            if (joins is null || joins.Length == 0)
            {
                allTables = new QTable[] { qTable };
            }
            else
            {
                allTables = new QTable[joins.Length + 1];
                allTables[0] = qTable;
                joins.CopyTo(allTables, 1);
            }

            AbstractExpression[] expressions = new AbstractExpression[fields.Count];
            for (int i = 0; i < fields.Count; i++)
            {
                // Expressions follow the order of fields, which is the order in which Load and the
                // lazy loaders read record columns by position.
                expressions[i] = this.GetExpressionFor(fields[i], allTables[0], joins);
            }

            Condition filter = this.GetFilterCondition(allTables[0], joins);
            if (filter is not null)
            {
                condition = (condition is null) ? filter : (condition & filter);
            }

            List<Query> queries = new List<Query>();

            if (conditionField is null)
            {
                Query query = new Query();
                SelectFromQuery selectFromQuery = query
                                .Select(expressions)
                                .From(allTables);
                if (condition is not null)
                {
                    selectFromQuery.Where(condition);
                }
                queries.Add(query);
            }
            else
            {
                Attribute conditionAttribute = table.Attributes[conditionField.Name];
                IEnumerable<Condition> inSplitted = new QField(conditionAttribute).In(conditionValues).Split(table.Connection);
                foreach (Condition inCondition in inSplitted)
                {
                    Condition combinedCondition = (condition is null) ? inCondition : (condition & inCondition);
                    Query query = new Query();
                    query
                        .Select(expressions)
                        .From(allTables)
                        .Where(combinedCondition);
                    queries.Add(query);
                }
            }

            return queries;
        }

        /// <summary>
        /// Default: no join tables and no join condition.
        /// </summary>
        [CanBeNull]
        protected virtual QTable[] GetJoinTables([NotNull] IList<FieldAttribute> fields, [NotNull] ref QTable table, [CanBeNull] out Condition joinCondition)
        {
            joinCondition = null;
            return null;
        }

        /// <summary>
        /// Default: each field is read from the column of the same name in the main table.
        /// </summary>
        protected virtual AbstractExpression GetExpressionFor(FieldAttribute field, QTable table, QTable[] joinTables)
        {
            return new QField(table, field.Name);
        }
        /// <summary>
        /// Default: no extra filter, so every row of the table belongs to the list.
        /// </summary>
        [CanBeNull]
        protected virtual Condition GetFilterCondition([NotNull] QTable table, [CanBeNull] QTable[] joinTables)
        {
            return null;
        }



        /// <summary>
        /// Loads the lazy fields of every entry; enumerating the list first triggers a full load.
        /// </summary>
        public void LoadLazyValues()
        {
            this.LoadLazyValues(this);
        }

        /// <summary>
        /// Loads lazy fields in batches. Entries are grouped by metadata; for each group one query
        /// set selects the key plus all lazy fields for the group's keys, and each record is
        /// matched to its entry by normalized key. Entries without a matching row get null for
        /// every lazy field. All collected entries stay locked until the end and are unlocked in
        /// reverse order, even on failure.
        /// </summary>
        public void LoadLazyValues(IEnumerable<T> entries)
        {
            List<T> lockedEntries = new List<T>();
            try
            {
                MultiHashMap<MetaDataInformation, T, List<T>> lazyEntries =
                    new MultiHashMap<MetaDataInformation, T, List<T>>(EqualityComparers.EquatableEqualityComparer<MetaDataInformation>.Instance, ContainerManipulators.CollectingListManipulator<T>.Instance);
                foreach (T entry in entries)
                {
                    // IsLazy is checked again once the entry is locked; only entries still lazy
                    // are kept locked, others are unlocked at once.
                    if (entry is not null && entry.IsLazy)
                    {
                        entry.LockInstance();
                        try
                        {
                            if (entry.IsLazy)
                            {
                                lockedEntries.Add(entry);
                                lazyEntries.AddValue(entry.Info, entry);
                            }
                            else
                            {
                                entry.UnlockInstance();
                            }
                        }
                        catch (System.Exception)
                        {
                            entry.UnlockInstance();
                            throw;
                        }
                    }
                }

                if (lockedEntries.Count == 0)
                {
                    return;
                }

                Autodesk.Map.IM.Collections.Generic.HashSet<object> normalizer = new Autodesk.Map.IM.Collections.Generic.HashSet<object>();
                foreach (KeyValuePair<MetaDataInformation, ICollection<T>> lazyEntry in lazyEntries)
                {
                    MetaDataInformation info = lazyEntry.Key;
                    List<FieldAttribute> lazyFields = new List<FieldAttribute>();
                    for (int i = 0; i < info.Count; i++)
                    {
                        FieldAttribute field = info[i];
                        if (field.IsLazy)
                        {
                            lazyFields.Add(field);
                        }
                    }
                    // A lazy entry whose metadata has no lazy fields contradicts itself, so it is
                    // rejected.
                    if (lazyFields.Count == 0)
                    {
                        throw new MetaDataInfoInconsistentException(typeof(T));
                    }

                    // With no table to read, every lazy field is set to null.
                    if (this.WorkDisconnected)
                    {
                        int[] indexes = new int[lazyFields.Count];
                        int j = 0;
                        foreach (FieldAttribute field in lazyFields)
                        {
                            indexes[j++] = info.IndexOf(field.Name);
                        }
                        foreach (T entry in lockedEntries)
                        {
                            foreach (int index in indexes)
                            {
                                entry.LoadLazyValue(index, null);
                            }
                        }
                        continue;
                    }

                    Table table = this.Table;
                    if (!table.Exists())
                    {
                        throw new TableNotFoundException(table.Name);
                    }
                    if (table.Attributes.PrimaryKey is null)
                    {
                        throw new NoPrimaryKeyFoundException(table.Name);
                    }
                    Attribute primaryKey = table.Attributes.PrimaryKey;

                    // The key is placed first, so column 0 of each record is the key and the
                    // following columns are the lazy fields in order.
                    List<FieldAttribute> fields = new List<FieldAttribute>(lazyFields.Count + 1);
                    FieldAttribute primaryKeyField = info[primaryKey.Name];
                    fields.Add(primaryKeyField);
                    fields.AddRange(lazyFields);

                    int[] indexes2 = new int[fields.Count];
                    Converter<object, object>[] converter = new Converter<object, object>[fields.Count];
                    for (int i = 0; i < indexes2.Length; i++)
                    {
                        int index = info.IndexOf(fields[i].Name);
                        indexes2[i] = index;
                        converter[i] = info[index].Converter;
                    }

                    HashMap<object, T> entryByPrimaryKey = new HashMap<object, T>();
                    foreach (T entry in lazyEntry.Value)
                    {
                        object primaryKeyValue = entry.GetNonLazyValue(indexes2[0]);
                        primaryKeyValue = this.GetNormalized(normalizer, primaryKeyValue);
                        entryByPrimaryKey.Put(primaryKeyValue, entry);
                    }

                    IEnumerable<Query> queries = this.BuildQueries(table, fields, primaryKeyField, entryByPrimaryKey.Keys.ToList());
                    foreach (Query query in queries)
                    {
                        foreach (Record record in query.Execute(table.Connection))
                        {
                            object primaryKeyValue = record.GetValue(0);
                            primaryKeyValue = converter[0](primaryKeyValue);
                            primaryKeyValue = this.GetNormalized(normalizer, primaryKeyValue);

                            T entry = default(T);
                            // GetAndRemove fills each entry once and leaves in the map only the
                            // entries whose row was not returned.
                            if (entryByPrimaryKey.GetAndRemove(primaryKeyValue, out entry))
                            {
                                for (int i = 1; i < indexes2.Length; i++)
                                {
                                    object value = record.GetValue(i);
                                    value = converter[i](value);
                                    value = this.GetNormalized(normalizer, value);
                                    entry.LoadLazyValue(indexes2[i], value);
                                }
                            }
                        }
                    }

                    // Entries whose row was not returned get null for every lazy field, so each
                    // lazy field has been given a value.
                    foreach (T entry in entryByPrimaryKey.Values)
                    {
                        for (int i = 1; i < indexes2.Length; i++)
                        {
                            entry.LoadLazyValue(indexes2[i], null);
                        }
                    }
                }
            }
            finally
            {
                // Unlocks in reverse order of locking.
                for (int i = lockedEntries.Count - 1;  i >= 0;  i--)
                {
                    lockedEntries[i].UnlockInstance();
                }
            }
        }

        /// <summary>
        /// Single-entry forms wrap the entry in an array and use the batch path.
        /// </summary>
        public void LoadLazyValues(T entry)
        {
            this.LoadLazyValues(new T[] { entry });
        }

        void IMetaDataCollection.LoadLazyValues(MetaDataEntry entry)
        {
            T t = (T)entry;
            this.LoadLazyValues(t);
        }



        /// <summary>
        /// Re-reads the non-lazy fields of entries that belong to a collection and then calls
        /// MakeLazy on each. Each entry is taken out of the indexes before its values change and
        /// put back afterward, so index keys follow the new values. Entries whose row was not
        /// returned are only made lazy and keep their previous values. Entries are locked for the
        /// whole call and unlocked in reverse order.
        /// </summary>
        public void ReloadValues([NotNull] IEnumerable<T> entries)
        {
            if (entries is null)
            {
                throw new ArgumentNullException("entries");
            }

            List<T> lockedEntries = new List<T>();
            try
            {
                MultiHashMap<MetaDataInformation, T, List<T>> lazyEntries =
                    new MultiHashMap<MetaDataInformation, T, List<T>>(EqualityComparers.EquatableEqualityComparer<MetaDataInformation>.Instance, ContainerManipulators.CollectingListManipulator<T>.Instance);
                foreach (T entry in entries)
                {
                    // Entries attached to no collection are skipped; the check is repeated after
                    // locking, and an entry found detached then is unlocked and skipped.
                    if (entry is not null && entry.Collection is not null)
                    {
                        entry.LockInstance();
                        try
                        {
                            if (entry.Collection is not null)
                            {
                                lockedEntries.Add(entry);
                                lazyEntries.AddValue(entry.Info, entry);
                            }
                            else
                            {
                                entry.UnlockInstance();
                            }
                        }
                        catch (System.Exception)
                        {
                            entry.UnlockInstance();
                            throw;
                        }
                    }
                }

                if (lockedEntries.Count == 0)
                {
                    return;
                }

                Autodesk.Map.IM.Collections.Generic.HashSet<object> normalizer = new Autodesk.Map.IM.Collections.Generic.HashSet<object>();
                foreach (KeyValuePair<MetaDataInformation, ICollection<T>> lazyEntry in lazyEntries)
                {
                    MetaDataInformation info = lazyEntry.Key;

                    if (this.WorkDisconnected)
                    {
                        foreach (T entry in lockedEntries)
                        {
                            entry.MakeLazy();
                        }
                        continue;
                    }

                    Table table = this.Table;
                    if (table.ITable is null)
                    {
                        throw new TableNotFoundException(table);
                    }
                    if (table.Attributes.PrimaryKey is null)
                    {
                        throw new NoPrimaryKeyFoundException(table.Name);
                    }
                    string primaryKeyName = table.Attributes.PrimaryKey.Name;

                    int primaryKeyInfoIndex = info.IndexOf(primaryKeyName);
                    // Same key checks as Load: present, eager and read-only, with the row-id
                    // pseudo attribute reported as no primary key.
                    if (primaryKeyInfoIndex < 0 ||
                        info[primaryKeyInfoIndex].IsLazy ||
                        !info[primaryKeyInfoIndex].IsReadOnly)
                    {
                        IAttribute rowIdPseudoAttribute = table.ITable.GetRowIdPseudoAttribute();
                        if (rowIdPseudoAttribute is not null && string.Equals(primaryKeyName, rowIdPseudoAttribute.Name, StringComparison.Ordinal))
                        {
                            throw new NoPrimaryKeyFoundException(table.Name);
                        }
                        else
                        {
                            throw new MetaDataInfoInconsistentException(typeof(T));
                        }
                    }

                    FieldAttribute primaryKeyField = info[primaryKeyInfoIndex];

                    // Key first, then every other non-lazy field; lazy fields are left for the
                    // next lazy load.
                    List<FieldAttribute> fields = new List<FieldAttribute>();
                    fields.Add(primaryKeyField);
                    for (int j = 0; j < info.Count; j++)
                    {
                        if (j != primaryKeyInfoIndex)
                        {
                            FieldAttribute field = info[j];
                            if (!field.IsLazy)
                            {
                                fields.Add(field);
                            }
                        }
                    }

                    int[] indexes = new int[fields.Count];
                    Converter<object, object>[] converter = new Converter<object, object>[fields.Count];
                    for (int i = 0; i < indexes.Length; i++)
                    {
                        int index = info.IndexOf(fields[i].Name);
                        indexes[i] = index;
                        converter[i] = info[index].Converter;
                    }

                    HashMap<object, T> entryByPrimaryKey = new HashMap<object, T>();
                    foreach (T entry in lazyEntry.Value)
                    {
                        object primaryKeyValue = entry.GetNonLazyValue(indexes[0]);
                        primaryKeyValue = this.GetNormalized(normalizer, primaryKeyValue);
                        entryByPrimaryKey.Put(primaryKeyValue, entry);
                    }

                    IEnumerable<Query> queries = this.BuildQueries(table, fields, primaryKeyField, entryByPrimaryKey.Keys.ToList());
                    foreach (Query query in queries)
                    {
                        foreach (Record record in query.Execute(table.Connection))
                        {
                            object primaryKeyValue = record.GetValue(0);
                            primaryKeyValue = converter[0](primaryKeyValue);
                            primaryKeyValue = this.GetNormalized(normalizer, primaryKeyValue);

                            T entry = default(T);
                            if (entryByPrimaryKey.GetAndRemove(primaryKeyValue, out entry))
                            {
                                // Removed before the new values are stored, so removal uses the
                                // old indexed values; AddToIndexes below files the entry under the
                                // new ones.
                                this.RemoveFromIndexes(entry);
                                for (int i = 1; i < indexes.Length; i++)
                                {
                                    object value = record.GetValue(i);
                                    value = converter[i](value);
                                    value = this.GetNormalized(normalizer, value);
                                    entry.LoadNonLazyValue(indexes[i], value);
                                }
                                entry.MakeLazy();
                                this.AddToIndexes(entry);
                            }
                        }
                    }

                    // Entries whose row was not returned are still made lazy and keep their
                    // earlier values and index keys.
                    foreach (T entry in entryByPrimaryKey.Values)
                    {
                        entry.MakeLazy();
                    }
                }
            }
            finally
            {
                for (int i = lockedEntries.Count - 1;  i >= 0;  i--)
                {
                    lockedEntries[i].UnlockInstance();
                }
            }
        }

        public void ReloadValues([NotNull] T entry)
        {
            if (entry is null)
            {
                throw new ArgumentNullException("entry");
            }

            this.ReloadValues(new T[] { entry });
        }








        /// <summary>
        /// Loads everything if needed, then scans linearly with Equals; returns -1 when no entry
        /// matches.
        /// </summary>
        public virtual int IndexOf(T item)
        {
            lock (this.dataLock)
            {
                List<T> dataCopy = this.data;
                if (!this.everythingLoaded)
                {
                    this.AutoLoad(null, null);
                    dataCopy = this.data;
                }

                int count = dataCopy.Count;
                for (int i = 0; i < count; i++)
                {
                    if (dataCopy[i].Equals(item))
                    {
                        return i;
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Checks the arguments, loads the full list, rejects entries already attached or already
        /// contained, raises BeforeAdd, then attaches the entry, adds it to the indexes, writes it
        /// to the database and inserts it at the position. Indexes are updated before the write, so
        /// a unique-value clash throws FieldMustBeUniqueException before anything reaches the
        /// table. Any later failure detaches the entry and resets the cache.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        public virtual void Insert(int index, T item)
        {
            if (item is null)
            {
                throw new ArgumentNullException("item");
            }
            else if (this.IsReadOnly)
            {
                throw new NotSupportedException();
            }
            else if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            lock (this.dataLock)
            {
                // An entry can belong to only one collection at a time.
                if (item.Collection is not null)
                {
                    throw new InvalidOperationException();
                }

                List<T> dataCopy = this.data;
                if (!this.everythingLoaded)
                {
                    this.AutoLoad(null, null);
                    dataCopy = this.data;
                }

                // index may equal Count, which appends.
                if (index > dataCopy.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                if (this.Contains(item))
                {
                    throw new ArgumentOutOfRangeException("item");
                }

                EventHandler<MetaTableEventArgs> beforeAdd = this.BeforeAdd;
                MetaTableEventArgs eventArgs = null;
                if (beforeAdd is not null)
                {
                    eventArgs = new MetaTableEventArgs(item);
                    beforeAdd(this, eventArgs);
                }

                try
                {
                    // The entry takes this list's metadata, which may include attributes added by
                    // TryRegisterAdditionalAttribute.
                    item.ReplaceInfo(this.Info);

                    item.LockInstance();

                    item.Collection = this;
                    this.AddToIndexes(item);

                    this.InsertInDatabase(item);

                    // The list changes only after the database write succeeded; if anything fails,
                    // Reset in the catch also discards the index changes.
                    dataCopy.Insert(index, item);

                    EventHandler<MetaTableEventArgs> afterAdd = this.AfterAdd;
                    if (afterAdd is not null)
                    {
                        eventArgs = eventArgs ?? new MetaTableEventArgs(item);
                        afterAdd(this, eventArgs);
                    }
                }
                catch (System.Exception)
                {
                    item.Collection = null;
                    this.Reset();
                    throw;
                }
                finally
                {
                    item.UnlockInstance();
                }
            }
        }

        /// <summary>
        /// Deletes from the database first and only then removes the entry from the list and the
        /// indexes and detaches it. Any failure resets the cache, so the next access reloads from
        /// the table.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        public virtual void RemoveAt(int index)
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException();
            }

            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            lock (this.dataLock)
            {
                List<T> dataCopy = this.data;
                if (!this.everythingLoaded)
                {
                    this.AutoLoad(null, null);
                    dataCopy = this.data;
                }

                if (index >= dataCopy.Count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                T entry = dataCopy[index];
                EventHandler<MetaTableEventArgs> beforeRemove = this.BeforeRemove;
                MetaTableEventArgs eventArgs = null;
                if (beforeRemove is not null)
                {
                    eventArgs = new MetaTableEventArgs(entry);
                    beforeRemove(this, eventArgs);
                }

                try
                {
                    // The list and the indexes change only after this delete returns.
                    this.DeleteFromDatabase(entry);

                    dataCopy.RemoveAt(index);
                    this.RemoveFromIndexes(entry);
                    entry.Collection = null;

                    EventHandler<MetaTableEventArgs> afterRemove = this.AfterRemove;
                    if (afterRemove is not null)
                    {
                        eventArgs = eventArgs ?? new MetaTableEventArgs(entry);
                        afterRemove(this, eventArgs);
                    }
                }
                catch (System.Exception)
                {
                    this.Reset();
                    throw;
                }
            }
        }

        /// <summary>
        /// Reads go through GetItemByIndex, which loads the list if needed; setting an item throws
        /// NotSupportedException.
        /// </summary>
        T IList<T>.this[int index]
        {
            [DelegationMethod]
            get
            {
                return this.GetItemByIndex(index);
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Appends through Insert when the list is fully loaded, disconnected or not incremental.
        /// Otherwise it adds without loading the whole table: each unique-indexed field is checked
        /// with TryGetWithIndex, which fetches matching rows, and the entry is then attached,
        /// indexed, written and appended in the same order Insert uses.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        public virtual void Add(T item)
        {
            lock (this.dataLock)
            {
                if (this.everythingLoaded || this.WorkDisconnected || !this.LoadIncrementally)
                {
                    this.Insert(this.Count, item);
                }
                else
                {
                    if (item is null)
                    {
                        throw new ArgumentNullException("item");
                    }

                    MetaDataInformation info = item.Info;
                    for (int i = 0; i < info.Count; i++)
                    {
                        FieldAttribute field = info[i];
                        if (field.HasIndex)
                        {
                            string fieldName = field.Name;
                            if (!field.IndexIsUnique)
                            {
                                ICollection<T> entries;
                                // Called for its loading effect: fetching the rows with this value
                                // marks the value as fully fetched, so the new entry joins a
                                // complete set in that index.
                                this.TryGetWithIndex(fieldName, item[fieldName], out entries);
                            }
                            else
                            {
                                T entry;
                                object value = item[fieldName];
                                // Null values are exempt from uniqueness; a found entry means the
                                // value is already taken.
                                if (value is not null && this.TryGetWithIndex(fieldName, item[fieldName], out entry))
                                {
                                    throw new FieldMustBeUniqueException(fieldName, this.Table.Name);
                                }
                            }
                        }
                    }

                    EventHandler<MetaTableEventArgs> beforeAdd = this.BeforeAdd;
                    MetaTableEventArgs eventArgs = null;
                    if (beforeAdd is not null)
                    {
                        eventArgs = new MetaTableEventArgs(item);
                        beforeAdd(this, eventArgs);
                    }

                    try
                    {
                        item.ReplaceInfo(this.Info);

                        item.LockInstance();

                        if (item.Collection is not null)
                        {
                            throw new InvalidOperationException();
                        }

                        // Nothing loaded yet: LoadEmpty creates the list and empty indexes without
                        // marking it fully loaded, so later lookups can still fetch rows.
                        List<T> dataCopy = this.data;
                        if (dataCopy is null)
                        {
                            this.LoadEmpty();
                            dataCopy = this.data;
                        }

                        try
                        {
                            item.Collection = this;
                            this.AddToIndexes(item);

                            this.InsertInDatabase(item);

                            dataCopy.Add(item);

                            EventHandler<MetaTableEventArgs> afterAdd = this.AfterAdd;
                            if (afterAdd is not null)
                            {
                                eventArgs = eventArgs ?? new MetaTableEventArgs(item);
                                afterAdd(this, eventArgs);
                            }
                        }
                        catch (System.Exception)
                        {
                            item.Collection = null;
                            this.Reset();
                            throw;
                        }
                    }
                    finally
                    {
                        item.UnlockInstance();
                    }
                }
            }
        }

        /// <summary>
        /// Loads the full list, raises BeforeRemove for each entry, converts every key to long and
        /// deletes them all with one DeleteRows or DeleteFeatures call. Then each entry gets
        /// OnDeleted and is detached, the cache is reset so the next access reloads from the table,
        /// and AfterRemove is raised with the same args given to BeforeRemove when those exist.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        public virtual void Clear()
        {
            lock (this.dataLock)
            {
                List<T> dataCopy = this.data;
                if (!this.everythingLoaded)
                {
                    this.AutoLoad(null, null);
                    dataCopy = this.data;
                }

                int dataCopyCount = dataCopy.Count;
                // An empty list returns at once, so no table check runs and no event is raised.
                if (dataCopyCount == 0)
                {
                    return;
                }

                Table table = this.Table;

                if (!table.Exists())
                {
                    throw new TableNotFoundException(table.Name);
                }

                if (table.Attributes.PrimaryKey is null)
                {
                    throw new NoPrimaryKeyFoundException(table.Name);
                }

                string primaryKeyName = table.Attributes.PrimaryKey.Name;

                List<T> deletedEntries = new List<T>(dataCopyCount);
                List<long> primaryKeyValues = new List<long>(dataCopyCount);
                EventHandler<MetaTableEventArgs> beforeRemove = this.BeforeRemove;
                List<MetaTableEventArgs> eventArgs = null;
                foreach (T entry in dataCopy)
                {
                    if (beforeRemove is not null)
                    {
                        MetaTableEventArgs eventArg = new MetaTableEventArgs(entry);
                        beforeRemove(this, eventArg);
                        eventArgs = eventArgs ?? new List<MetaTableEventArgs>();
                        eventArgs.Add(eventArg);
                    }

                    deletedEntries.Add(entry);
                    // Keys are converted to long before anything is deleted, so a key that cannot
                    // be converted stops the clear with no rows removed.
                    long primaryKeyValue = Convert.ToInt64(entry[primaryKeyName]);
                    primaryKeyValues.Add(primaryKeyValue);
                }

                try
                {
                    for (int i = 0; i < deletedEntries.Count; i++)
                    {
                        MetaDataEntry entry = deletedEntries[i];
                        entry.OnDeleting();
                    }

                    DBTable dbTable = table as DBTable;
                    FeatureClass fc = table as FeatureClass;
                    if (dbTable is not null)
                    {
                        try
                        {
                            dbTable.DeleteRows(primaryKeyValues);
                        }
                        catch (System.Exception)
                        {
                            this.Reset();
                            throw;
                        }
                    }
                    else if (fc is not null)
                    {
                        fc.DeleteFeatures(primaryKeyValues);
                    }
                    else
                    {
                        throw new NotImplementedException();
                    }

                    for (int i = 0; i < deletedEntries.Count; i++)
                    {
                        MetaDataEntry entry = dataCopy[i];
                        entry.OnDeleted();
                        entry.Collection = null;
                    }

                    // Reset runs before the AfterRemove events, so handlers see an unloaded list
                    // that reloads on access.
                    this.Reset();

                    beforeRemove = this.AfterRemove;
                    if (beforeRemove is not null)
                    {
                        if (eventArgs is not null)
                        {
                            foreach (MetaTableEventArgs eventArg in eventArgs)
                            {
                                beforeRemove(this, eventArg);
                            }
                        }
                        else
                        {
                            for (int i = 0; i < deletedEntries.Count; i++)
                            {
                                T entry = deletedEntries[i];
                                MetaTableEventArgs eventArg = new MetaTableEventArgs(entry);
                                beforeRemove(this, eventArg);
                            }
                        }
                    }
                }
                catch (System.Exception)
                {
                    this.Reset();
                    throw;
                }
            }
        }

        /// <summary>
        /// Goes through IndexOf, so it loads the full list and compares with Equals.
        /// </summary>
        public virtual bool Contains(T item)
        {
            return this.IndexOf(item) >= 0;
        }

        public virtual void CopyTo(T[] array, int arrayIndex)
        {
            lock (this.dataLock)
            {
                List<T> dataCopy = this.data;
                if (!this.everythingLoaded)
                {
                    this.AutoLoad(null, null);
                    dataCopy = this.data;
                }

                dataCopy.CopyTo(array, arrayIndex);
            }
        }

        /// <summary>
        /// Reading Count triggers a full load when the list is not fully loaded.
        /// </summary>
        public virtual int Count
        {
            get
            {
                lock (this.dataLock)
                {
                    List<T> dataCopy = this.data;
                    if (!this.everythingLoaded)
                    {
                        this.AutoLoad(null, null);
                        dataCopy = this.data;
                    }

                    return dataCopy.Count;
                }
            }
        }

        /// <summary>
        /// Insert and RemoveAt check this and throw NotSupportedException when it is true.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// IndexOf and RemoveAt run under one lock, so the position found cannot shift before the
        /// removal.
        /// </summary>
        [BlameCallerForException(typeof(InsufficientDbPrivilegesException))]
        public virtual bool Remove(T item)
        {
            lock (this.dataLock)
            {
                int index = this.IndexOf(item);
                if (index < 0)
                {
                    return false;
                }

                this.RemoveAt(index);
            }

            return true;
        }

        /// <summary>
        /// Returns the inner list's enumerator after a full load. The lock is released on return,
        /// so adding or removing entries during enumeration makes the enumerator throw
        /// InvalidOperationException, as List&lt;T&gt; does.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            lock (this.dataLock)
            {
                List<T> dataCopy = this.data;
                if (!this.everythingLoaded)
                {
                    this.AutoLoad(null, null);
                    dataCopy = this.data;
                }

                return dataCopy.GetEnumerator();
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }



        /// <summary>
        /// Moves an entry from the old value's key to the new one in that field's index; fields
        /// without an index are ignored. For a unique index, a null placeholder left by
        /// TryGetWithIndex is overwritten, while a clash with a real entry restores the old key and
        /// throws FieldMustBeUniqueException to the caller that reported the change.
        /// </summary>
        void IMetaDataCollection.AttributeModifying(MetaDataEntry entry, string name, int index, object oldValue, object newValue)
        {
            lock (this.dataLock)
            {
                HashMap<string, IndexData> indexesCopy = this.indexes;
                IndexData indexData;
                if (indexesCopy is not null && indexesCopy.TryGetValue(name, out indexData))
                {
                    oldValue = entry.Info[index].Normalize(oldValue);
                    newValue = entry.Info[index].Normalize(newValue);
                    T tEntry = (T)entry;

                    HashMap<object, T> uniqueIndex = indexData.UniqueIndex;
                    if (uniqueIndex is not null)
                    {
                        // Example: changing a unique field from 5 to 6 when 6 belongs to another
                        // entry removes key 5, fails to put 6, restores 5 and throws.
                        bool removed = uniqueIndex.Remove(oldValue);
                        if (newValue is not null &&
                            !uniqueIndex.Put(newValue, tEntry))
                        {
                            if (uniqueIndex[newValue] is null)
                            {
                                uniqueIndex[newValue] = tEntry;
                            }
                            else
                            {
                                if (removed)
                                {
                                    uniqueIndex.Add(oldValue, tEntry);
                                }
                                throw new FieldMustBeUniqueException(name, this.Table.Name);
                            }
                        }
                    }
                    else
                    {
                        MultiHashMap<object, T, object> nonUniqueIndex = indexData.NonUniqueIndex;
                        // The entry is re-filed only if it was filed under the old value.
                        if (nonUniqueIndex.RemoveValue(oldValue, tEntry))
                        {
                            nonUniqueIndex.PutValue(newValue, tEntry);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Looks up an entry by a unique-indexed field. On a partially loaded list, a miss loads
        /// the matching rows once with AutoLoad and retries; a value still missing then gets a null
        /// placeholder, so later lookups return false without a query. A placeholder found counts
        /// as not found. Throws ArgumentOutOfRangeException when the field has no unique index.
        /// </summary>
        public bool TryGetWithIndex(string name, [NotNull] object value, out T entry)
        {
            if (value is null)
            {
                throw new ArgumentNullException("value");
            }

            HashMap<string, IndexData> indexesCopy;
            List<T> dataCopy;
            bool loadAllow;
            lock (this.dataLock)
            {
                // loadAllow permits at most one load per call; it is cleared after AutoLoad so the
                // loop ends on the next pass.
                loadAllow = !this.everythingLoaded;

                indexesCopy = this.indexes;
                dataCopy = this.data;
            }

            IndexData indexData;
            // The whole retry loop runs under dataLock; setting dataCopy to null is the signal to
            // load and go round again.
            lock (this.dataLock)
            while (true)
            {
                if (dataCopy is null)
                {
                    this.AutoLoad(name, value);
                    indexesCopy = this.indexes;
                    dataCopy = this.data;
                    loadAllow = false;
                }
                if (indexesCopy is null)
                {
                    throw new ArgumentOutOfRangeException("name");
                }
                if (!indexesCopy.TryGetValue(name, out indexData))
                {
                    throw new ArgumentOutOfRangeException("name");
                }

                HashMap<object, T> index = indexData.UniqueIndex;
                if (index is null)
                {
                    throw new ArgumentOutOfRangeException("name");
                }

                // Normalized by the field's rules so the key matches how entries were indexed.
                value = this.Info[name].Normalize(value);
                if (index.TryGetValue(value, out entry))
                {
                    return (entry is not null);
                }
                else if (!loadAllow)
                {
                    if (!this.everythingLoaded)
                    {
                        // The null placeholder records that the value has no row; AddToIndexes and
                        // AttributeModifying replace it once a real entry takes that value.
                        index.Add(value, default(T));
                    }
                    return false;
                }
                else
                {
                    dataCopy = null;
                }
            }
        }

        /// <summary>
        /// Non-unique form: answers from the index only when the list is fully loaded or the value
        /// is marked fully fetched; otherwise it loads matching rows once and retries. Matches are
        /// returned as a new array copy; no match gives false and null. Throws
        /// ArgumentOutOfRangeException when the field has no non-unique index.
        /// </summary>
        public bool TryGetWithIndex(string name, object value, out ICollection<T> entries)
        {
            ICollection<T> valueEntries = default;

            HashMap<string, IndexData> indexesCopy;
            List<T> dataCopy;
            bool loadAllow;
            lock (this.dataLock)
            {
                loadAllow = !this.everythingLoaded;

                indexesCopy = this.indexes;
                dataCopy = this.data;
            }

            IndexData indexData;
            lock (this.dataLock)
            while (true)
            {
                if (dataCopy is null)
                {
                    this.AutoLoad(name, value);
                    indexesCopy = this.indexes;
                    dataCopy = this.data;
                    loadAllow = false;
                }

                if (indexesCopy is null)
                {
                    throw new ArgumentOutOfRangeException("name");
                }
                if (!indexesCopy.TryGetValue(name, out indexData))
                {
                    throw new ArgumentOutOfRangeException("name");
                }

                MultiHashMap<object, T, object> index = indexData.NonUniqueIndex;
                if (index is null)
                {
                    throw new ArgumentOutOfRangeException("name");
                }

                value = this.Info[name].Normalize(value);

                // Example: on an incremental list, the first call for value 4 finds it unmarked,
                // loads the rows with 4, which marks it, and then answers from the index; a second
                // call answers at once.
                if (this.everythingLoaded || indexData.IsCompletelyLoaded(value))
                {
                    if (index.TryGetValue(value, out valueEntries) && valueEntries.Count > 0)
                    {
                        T[] entriesArray = new T[valueEntries.Count];
                        valueEntries.CopyTo(entriesArray, 0);
                        entries = entriesArray;
                        return true;
                    }
                    else
                    {
                        entries = null;
                        return false;
                    }
                }
                else if (!loadAllow)
                {
                    entries = null;
                    return false;
                }
                else
                {
                    dataCopy = null;
                }
            }
        }

        /// <summary>
        /// Creates one index per field marked HasIndex and fills it from entries; returns null when
        /// no field is indexed. Unique indexes skip null values and throw
        /// FieldMustBeUniqueException on a duplicate, while non-unique indexes take every value,
        /// null included.
        /// </summary>
        private HashMap<string, IndexData> BuildIndexes(MetaDataInformation info, ICollection<T> entries)
        {
            List<string> uniqueIndexes = new List<string>();
            List<string> nonUniqueIndexes = new List<string>();
            for (int i = 0; i < info.Count; i++)
            {
                FieldAttribute field = info[i];
                if (field.HasIndex)
                {
                    if (field.IndexIsUnique)
                    {
                        uniqueIndexes.Add(field.Name);
                    }
                    else
                    {
                        nonUniqueIndexes.Add(field.Name);
                    }
                }
            }
            if (uniqueIndexes.Count == 0 && nonUniqueIndexes.Count == 0)
            {
                return null;
            }

            HashMap<string, IndexData> indexes = new HashMap<string, IndexData>(uniqueIndexes.Count + nonUniqueIndexes.Count, EqualityComparers.StringEqualityComparer.Instance);
            foreach (string uniqueIndex in uniqueIndexes)
            {
                int index2 = info.IndexOf(uniqueIndex);
                IndexData indexData = new IndexData(entries.Count, true);
                HashMap<object, T> index = indexData.UniqueIndex;
                foreach (T entry in entries)
                {
                    object value = entry.GetNonLazyValue(index2);
                    value = entry.Info[index2].Normalize(value);
                    if (value is not null &&
                        !index.Put(value, entry))
                    {
                        throw new FieldMustBeUniqueException(uniqueIndex, this.Table.Name);
                    }
                }
                indexes.Add(uniqueIndex, indexData);
            }
            foreach (string nonUniqueIndex in nonUniqueIndexes)
            {
                int index2 = info.IndexOf(nonUniqueIndex);
                IndexData indexData = new IndexData(10, false);
                MultiHashMap<object, T, object> index = indexData.NonUniqueIndex;
                foreach (T entry in entries)
                {
                    object value = entry.GetNonLazyValue(index2);
                    value = entry.Info[index2].Normalize(value);
                    index.PutValue(value, entry);
                }
                indexes.Add(nonUniqueIndex, indexData);
            }

            return indexes;
        }

        /// <summary>
        /// Files the entry under its current value in every index. A unique clash with a null
        /// placeholder replaces it; a clash with a real entry takes this entry out of all indexes
        /// again and throws FieldMustBeUniqueException.
        /// </summary>
        private void AddToIndexes(T entry)
        {
            lock (this.dataLock)
            {
                HashMap<string, IndexData> indexesCopy = this.indexes;
                if (indexesCopy is not null)
                {
                    foreach (KeyValuePair<string, IndexData> index in indexesCopy)
                    {
                        int fieldIndex = entry.Info.IndexOf(index.Key);
                        object value = entry.GetNonLazyValue(fieldIndex);
                        value = entry.Info[fieldIndex].Normalize(value);

                        HashMap<object, T> uniqueIndex = index.Value.UniqueIndex;
                        if (uniqueIndex is not null)
                        {
                            if (value is not null &&
                                !uniqueIndex.Put(value, entry))
                            {
                                if (uniqueIndex[value] is null)
                                {
                                    uniqueIndex[value] = entry;
                                }
                                else
                                {
                                    this.RemoveFromIndexes(entry);
                                    throw new FieldMustBeUniqueException(index.Key, this.Table.Name);
                                }
                            }
                        }
                        else
                        {
                            MultiHashMap<object, T, object> nonUniqueIndex = index.Value.NonUniqueIndex;
                            nonUniqueIndex.PutValue(value, entry);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the entry's current values from every index; for a unique index the key is
        /// removed whichever entry it maps to.
        /// </summary>
        private void RemoveFromIndexes(T entry)
        {
            lock (this.dataLock)
            {
                HashMap<string, IndexData> indexesCopy = this.indexes;
                if (indexesCopy is not null)
                {
                    foreach (KeyValuePair<string, IndexData> index in indexesCopy)
                    {
                        int fieldIndex = entry.Info.IndexOf(index.Key);
                        object value = entry.GetNonLazyValue(fieldIndex);
                        value = entry.Info[fieldIndex].Normalize(value);

                        HashMap<object, T> uniqueIndex = index.Value.UniqueIndex;
                        if (uniqueIndex is not null)
                        {
                            uniqueIndex.Remove(value);
                        }
                        else
                        {
                            MultiHashMap<object, T, object> nonUniqueIndex = index.Value.NonUniqueIndex;
                            nonUniqueIndex.RemoveValue(value, entry);
                        }
                    }
                }
            }
        }



        /// <summary>
        /// Returns a copy of whatever is loaded without triggering a load; empty when nothing is
        /// loaded.
        /// </summary>
        public List<T> GetLoadedEntries()
        {
            lock (this.dataLock)
            {
                List<T> entriesCopy = new List<T>();
                if (this.data is not null)
                {
                    entriesCopy.AddRange(this.data);
                }
                return entriesCopy;
            }
        }

        /// <summary>
        /// Adds an extended attribute to this list's metadata and returns false if a field of that
        /// name already exists. When entries are loaded, the affected ones take the new metadata
        /// and receive the attribute's value: the converted default when disconnected, otherwise
        /// one query set keyed by primary key, with the default for keys not returned. Indexes are
        /// then rebuilt, and any failure resets the cache.
        /// </summary>
        public bool TryRegisterAdditionalAttribute(FieldAttribute attribute)
        {
            if (attribute is null)
            {
                throw new ArgumentNullException("attribute");
            }

            if (!attribute.IsExtendedAttribute)
            {
                throw new ArgumentOutOfRangeException("attribute");
            }

            lock (this.dataLock)
            {
                if (this.Info.IndexOf(attribute.Name) >= 0)
                {
                    return false;
                }

                MetaDataInformation info = this.Info.Clone();
                info.AddAttribute(attribute);
                this.info = info;

                if (this.data is null)
                {
                    return true;
                }

                // fullLoad is true when some other field is lazy. For a lazy new attribute,
                // entries that are not lazy then get the value loaded now, while the rest only
                // take the new metadata; a non-lazy attribute is loaded for every entry.
                bool fullLoad = false;
                foreach (FieldAttribute field in this.Info)
                {
                    if (!object.ReferenceEquals(attribute, field) && field.IsLazy)
                    {
                        fullLoad = true;
                        break;
                    }
                }

                try
                {
                    List<T> lockedEntries = new List<T>();
                    for (int i = 0; i < this.data.Count; i++)
                    {
                        T entry = this.data[i];

                        if (attribute.IsLazy)
                        {
                            if (fullLoad && !entry.IsLazy)
                            {
                                lockedEntries.Add(entry);
                            }
                            else
                            {
                                entry.ReplaceInfo(this.Info);
                            }
                        }
                        else
                        {
                            lockedEntries.Add(entry);
                        }
                    }

                    if (lockedEntries.Count > 0)
                    {
                        try
                        {
                            foreach (T entry in lockedEntries)
                            {
                                entry.ReplaceInfo(this.Info);
                                entry.LockInstance();
                            }

                            // With no table to read, each entry gets the attribute's converted
                            // default.
                            if (this.WorkDisconnected)
                            {
                                object defaultValue = attribute.Converter(attribute.DefaultValue);
                                int fieldIndex = this.Info.IndexOf(attribute.Name);
                                foreach (T entry in lockedEntries)
                                {
                                    if (attribute.IsLazy)
                                    {
                                        entry.LoadLazyValue(fieldIndex, defaultValue);
                                    }
                                    else
                                    {
                                        entry.LoadNonLazyValue(fieldIndex, defaultValue);
                                    }
                                }
                            }
                            else
                            {
                                Autodesk.Map.IM.Collections.Generic.HashSet<object> normalizer = new Autodesk.Map.IM.Collections.Generic.HashSet<object>();

                                Table table = this.Table;
                                if (!table.Exists())
                                {
                                    throw new TableNotFoundException(table.Name);
                                }
                                if (table.Attributes.PrimaryKey is null)
                                {
                                    throw new NoPrimaryKeyFoundException(table.Name);
                                }
                                Attribute primaryKey = table.Attributes.PrimaryKey;

                                // The key is column 0 and the new attribute column 1, matching the
                                // record reads below.
                                List<FieldAttribute> fields = new List<FieldAttribute>(2);
                                int primaryKeyIndex = this.Info.IndexOf(primaryKey.Name);
                                FieldAttribute primaryKeyField = this.Info[primaryKeyIndex];
                                fields.Add(primaryKeyField);
                                fields.Add(attribute);

                                int valueIndex = this.Info.IndexOf(attribute.Name);
                                Converter<object, object> primaryKeyConverter = primaryKeyField.Converter;
                                Converter<object, object> valueConverter = this.Info[valueIndex].Converter;

                                HashMap<object, T> entryByPrimaryKey = new HashMap<object, T>();
                                foreach (T entry in lockedEntries)
                                {
                                    object primaryKeyValue = entry.GetNonLazyValue(primaryKeyIndex);
                                    primaryKeyValue = this.GetNormalized(normalizer, primaryKeyValue);
                                    entryByPrimaryKey.Put(primaryKeyValue, entry);
                                }

                                IEnumerable<Query> queries = this.BuildQueries(table, fields, primaryKeyField, entryByPrimaryKey.Keys.ToList());
                                foreach (Query query in queries)
                                {
                                    foreach (Record record in query.Execute(table.Connection))
                                    {
                                        object primaryKeyValue = record.GetValue(0);
                                        primaryKeyValue = primaryKeyConverter(primaryKeyValue);
                                        primaryKeyValue = this.GetNormalized(normalizer, primaryKeyValue);

                                        T entry = default(T);
                                        if (entryByPrimaryKey.GetAndRemove(primaryKeyValue, out entry))
                                        {
                                            object value = record.GetValue(1);
                                            value = valueConverter(value);
                                            value = this.GetNormalized(normalizer, value);
                                            if (attribute.IsLazy)
                                            {
                                                entry.LoadLazyValue(valueIndex, value);
                                            }
                                            else
                                            {
                                                entry.LoadNonLazyValue(valueIndex, value);
                                            }
                                        }
                                    }
                                }

                                // Entries whose row was not returned get the converted default
                                // instead of null.
                                object defaultValue2 = attribute.Converter(attribute.DefaultValue);
                                foreach (T entry in entryByPrimaryKey.Values)
                                {
                                    if (attribute.IsLazy)
                                    {
                                        entry.LoadLazyValue(valueIndex, defaultValue2);
                                    }
                                    else
                                    {
                                        entry.LoadNonLazyValue(valueIndex, defaultValue2);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            for (int i = lockedEntries.Count - 1;  i >= 0;  i--)
                            {
                                lockedEntries[i].UnlockInstance();
                            }
                        }
                    }

                    // Rebuilt because the metadata changed and the new attribute may itself be
                    // indexed.
                    this.indexes = this.BuildIndexes(this.Info, this.data);

                    return true;
                }
                catch (System.Exception)
                {
                    this.Reset();
                    throw;
                }
            }
        }

        MetaDataInformation IMetaDataCollection.GetMetaDataInfo()
        {
            return this.Info;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException wherever TryGetItemByIndex would return false.
        /// </summary>
        [NotNull]
        protected T GetItemByIndex(int index)
        {
            T entry;
            if (!this.TryGetItemByIndex(index, out entry)) {
                throw new ArgumentOutOfRangeException("index");
            }
            return entry;
        }

        /// <summary>
        /// A negative index fails without loading; any other index triggers a full load before the
        /// range check.
        /// </summary>
        [NotNull]
        protected bool TryGetItemByIndex(int index, out T entry)
        {
            if (index < 0)
            {
                entry = default(T);
                return false;
            }
            lock (this.dataLock)
            {
                List<T> dataCopy = this.data;
                if (!this.everythingLoaded)
                {
                    this.AutoLoad(null, null);
                    dataCopy = this.data;
                }

                if (index >= dataCopy.Count)
                {
                    entry = default(T);
                    return false;
                }
                entry = dataCopy[index];
            }
            return true;
        }

        /// <summary>
        /// Sorts the loaded list in place after a full load, which changes the positions seen by
        /// IndexOf, RemoveAt and Insert. Indexes map values to entries, not positions, so they stay
        /// valid.
        /// </summary>
        protected void SortEntries([NotNull] Comparison<T> comparison)
        {
            if (comparison is null)
            {
                throw new ArgumentNullException("comparison");
            }

            lock (this.dataLock)
            {
                List<T> dataCopy = this.data;
                if (!this.everythingLoaded)
                {
                    this.AutoLoad(null, null);
                    dataCopy = this.data;
                }

                dataCopy.Sort(comparison);
            }
        }

        /// <summary>
        /// Reads this table's privileges from the connection's per-table privilege map on each
        /// access.
        /// </summary>
        public ICollection<PrivilegeType> Privileges
        {
            get {
                return this.Table.Connection.Privileges[this.Table.Name];
            }
        }

        public virtual bool IsDatabaseOperationAllowed(PrivilegeType operation, [CanBeNull] out string message)
        {
            return this.IsDatabaseOperationAllowed(new PrivilegeType[] { operation }, out message);
        }

        /// <summary>
        /// Checks that the current privileges cover every requested operation. On failure it sets a
        /// formatted message naming the table and the reason InsufficientPrivileges; a null or
        /// empty array throws ArgumentNullException.
        /// </summary>
        public virtual bool IsDatabaseOperationAllowed(
            [NotNull] PrivilegeType[] operations, [CanBeNull] out string message,
            out DatabaseOperationNotAllowedReason reason)
        {
            if (operations is null || operations.Length == 0)
            {
                throw new ArgumentNullException("operations");
            }

            message = null;
            reason = DatabaseOperationNotAllowedReason.None;

            if (!Provider.Privileges.HasPrivileges(this.Privileges, operations))
            {
                message = string.Format(Resources.Msg_TableInsufficientPrivileges, this.Table.Name);
                reason = DatabaseOperationNotAllowedReason.InsufficientPrivileges;
                return false;
            }
            return true;
        }

        /// <summary>
        /// These overloads discard the message or the reason and all end in the three-argument
        /// form.
        /// </summary>
        public bool IsDatabaseOperationAllowed([NotNull] PrivilegeType[] operations,
                                               [CanBeNull] out string message)
        {
            DatabaseOperationNotAllowedReason reason;
            return this.IsDatabaseOperationAllowed(operations, out message, out reason);
        }

        public bool IsDatabaseOperationAllowed([NotNull] PrivilegeType[] operations,
                                               out DatabaseOperationNotAllowedReason reason)
        {
            string message;
            return this.IsDatabaseOperationAllowed(operations, out message, out reason);
        }

        public bool IsDatabaseOperationAllowed([NotNull] params PrivilegeType[] operations)
        {
            string message;
            return this.IsDatabaseOperationAllowed(operations, out message);
        }

        /// <summary>
        /// Carries the entry that an add, update, remove or load event is about.
        /// </summary>
        public class MetaTableEventArgs : EventArgs
        {
            private T entry;

            public MetaTableEventArgs(T entry)
            {
                this.entry = entry;
            }

            public T Entry
            {
                get
                {
                    return this.entry;
                }
            }
        }

        /// <summary>
        /// Receives the metadata, one record's converted values and, for each value, its field
        /// position in the metadata.
        /// </summary>
        [NotNull]
        protected delegate T CreateEntryFromDb(
            [NotNull] MetaDataInformation info, [NotNull] object[] row, [NotNull] int[] indexes);
    }
}

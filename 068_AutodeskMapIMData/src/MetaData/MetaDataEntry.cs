using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.MetaData
{
    public abstract class MetaDataEntry : ICollection<KeyValuePair<string, object>>
    {
        /// <summary>
        /// A cache of metadata information for known types
        /// </summary>
        [NotNull]
        private static volatile HashMap<Type, MetaDataInformation> infoMap = new HashMap<Type, MetaDataInformation>();

        /// <summary>
        /// Special structure for holding metadata value with flags about its current state
        /// </summary>
        private struct FieldValue
        {
            #region State and flags

            private object value;
            private Status flags;

            [Flags]
            private enum Status : byte
            {
                Regular = 0x00,
                Lazy = 0x01,
                Modified = 0x02
            }

            #endregion

            #region Internal attributes

            /// <summary>
            /// Gets or sets value holded in this container.
            /// <remarks>
            /// It is more efficient to have ref property here rather than Get &amp; Set methods.
            /// </remarks> 
            /// </summary>
            internal object Value
            {
                get { return this.value; }
                set
                {
                    this.value = value;
                    // Assigning replaces all flags with Modified, so a value that was lazy stops
                    // being lazy once it is set.
                    flags = Status.Modified;
                }
            }

            /// <summary>
            /// Gets or sets modification flag for this value.
            /// </summary>
            internal bool IsModified
            {
                get { return (flags & Status.Modified) != 0; }
                set 
                { 
                    // Only the Modified bit is touched; the Lazy bit is preserved.
                    if (value)
                        flags |= Status.Modified;
                    else
                        flags &= ~Status.Modified;
                }
            }

            /// <summary>
            /// Get value loaded from the database.
            /// </summary>
            /// <param name="value"></param>
            internal void LoadValue(object value)
            {
                // Loading from the database clears both Lazy and Modified.
                this.value = value;
                flags = Status.Regular;
            }

            /// <summary>
            /// Mark value as being not loaded
            /// </summary>
            internal void SetLazy()
            {
                // The value is dropped together with any pending modification; the slot waits for
                // the database.
                value = null;                   
                flags = Status.Lazy;
            }
            
            /// <summary>
            /// Gets lazy flag
            /// </summary>
            internal bool IsLazy
            {
                get { return (flags & Status.Lazy) != 0; }
            }
            #endregion
        }

        /// <summary>
        /// Get meta-data information using reflection.
        /// </summary>
        /// <param name="type">the meta-data type</param>
        /// <returns>
        /// the <see cref="MetaDataInformation"/> instance for the meta-data type 
        /// retrieved from the cache if possible, otherwise freshly generated
        /// </returns>
        [NotNull]
        internal static MetaDataInformation GetInfoUsingReflection( Type type )
        {
            //using lock-free algorithm since we may request this info during schema validation,
            //which involves registration of classes in the repository.
            HashMap<Type, MetaDataInformation> oldMap, newMap;
            MetaDataInformation info;
            do
            {
                // A reader may see a map that another thread has already replaced. That stays
                // correct because a published map is never mutated; additions always go into a
                // clone.
                oldMap = infoMap;
                if (oldMap.TryGetValue(type, out info))
                    return info;
                // The description is built before the map is published, so two threads racing on
                // the same type may each build one. Only the one whose compare-exchange succeeds
                // is kept, and the loser retries and then returns the cached instance.
                info = new MetaDataInformation(type);
                newMap = oldMap.Clone();
                newMap.Add(type, info);
            }
            while (oldMap != System.Threading.Interlocked.CompareExchange(ref infoMap, newMap, oldMap));
            return info;
        }

        #region Instance -- attributes

        /// <summary>
        /// Internal collection of metadata values stored in the instance
        /// </summary>
        [NotNull]
        private FieldValue[] data;

        /// <summary>
        /// Gets or sets the collection this metadata entry belongs to.
        /// </summary>
        [CanBeNull]
        public IMetaDataCollection Collection
        {
            get { return collection; }
            internal set { collection = value; }
        }
        [CanBeNull]
        private IMetaDataCollection collection;

        /// <summary>
        /// Gets meta-data information for this instance.
        /// </summary>
        [NotNull]
        public MetaDataInformation Info
        {
            get { return info; }
        }
        [NotNull]
        private MetaDataInformation info;
        #endregion

        #region Constructors

        /// <summary>
        /// Protected constructor -- to avoid instantiation of this abstract class.
        /// </summary>
        /// <param name="info">the meta-data information</param>
        protected MetaDataEntry( [NotNull]MetaDataInformation info )
        {
            if ( info == null )
                throw new ArgumentNullException( "info" );
            this.info = info;
            int attributeCount = this.info.Count;
            data = new FieldValue[attributeCount];
            for ( int i = 0; i < attributeCount; i++ )
            {
                object defaultValue = this.info[i].DefaultValue;
                if ( defaultValue != null )
                {
                    defaultValue = this.info[i].Converter(defaultValue);
                    // Going through Value marks each default as modified. The defaults of a new
                    // instance are therefore among the values CopyModifiedValuesToRow writes.
                    data[i].Value = defaultValue;
                }
            }
        }

        /// <summary>
        /// Gets meta-data information by reflection
        /// </summary>
        protected MetaDataEntry()
        {
            info = GetInfoUsingReflection(GetType());
            int attributeCount = info.Count;
            data = new FieldValue[attributeCount];
            for (int i = 0; i < attributeCount; i++)
            {
                object defaultValue = info[i].DefaultValue;
                if (defaultValue != null)
                {
                    defaultValue = info[i].Converter(defaultValue);
                    // Same rule as the other constructor: converted defaults count as modified.
                    // Attributes whose default is null stay in the zeroed state, with a null value
                    // and no flags.
                    data[i].Value = defaultValue;
                }
            }
        }
        #endregion

        #region Instance status

        /// <summary>
        /// Gets flag indicating that not all attributes were fetched from the database.
        /// </summary>
        public bool IsLazy
        {
            get
            {
                // True if at least one attribute still waits for the database. An entry with no
                // attributes is never lazy.
                for (int index = 0; index < data.Length; index++)
                {
                    if (data[index].IsLazy)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets flag indicating that some attributes were modified
        /// </summary>
        /// <remarks>
        /// Flag makes only sense if the instance belongs to some collection, provided by server
        /// so that values are updated and attributes are reloaded after this collection is closed.
        /// </remarks>
        public bool IsModified
        {
            get
            {
                // True if at least one attribute is flagged. This includes defaults set at
                // construction, which go through the Value setter.
                for (int index = 0; index < data.Length; index++)
                {
                    if (data[index].IsModified)
                        return true;
                }
                return false;
            }
        }



        #endregion

        #region Metadata retrieval by extended attribute names

        /// <summary>
        /// Get extended attribute value with default value of type T is was not set
        /// </summary>
        [DelegationMethod]
        public T GetExtendedValue<T>(string name)
        {
            return GetExtendedValue<T>(name, default(T));
        }
        
        /// <summary>
        /// Get extended attribute value
        /// </summary>
        /// <typeparam name="T">Extended attribute type</typeparam>
        /// <param name="name">Name of attriute</param>
        /// <param name="defaultValue">value to return if attribute wasn't set</param>
        /// <returns></returns>
        public T GetExtendedValue<T>(string name, T defaultValue)
        {
            // An unknown name and a regular (non-extended) attribute are both rejected as out of
            // range.
            int index = info.IndexOf(name);
            if (index < 0)
                throw new ArgumentOutOfRangeException("name");
            FieldAttribute fieldInfo = info[index];
            if (!fieldInfo.IsExtendedAttribute)
                throw new ArgumentOutOfRangeException("name");
            // The raw value is converted to T before the null test. A value the converter maps to
            // null yields defaultValue.
            System.Converter<object, object> converter = ConverterFactory.GetConverter(typeof(T));
            object converted = converter(this[index]);
            if (converted == null)
                return defaultValue;
            return (T)converted;
        }

        /// <summary>
        /// Set extended attribute value
        /// </summary>
        /// <param name="name">Name of attriute</param>
        /// <param name="value">Value to set</param>
        [BlameCallerForException(typeof(InvalidOperationException))]
        public void SetExtendedValue(string name, object value)
        {
            int index = info.IndexOf(name);
            if (index < 0)
                throw new ArgumentOutOfRangeException("name");
            FieldAttribute fieldInfo = info[index];
            if (!fieldInfo.IsExtendedAttribute)
                throw new ArgumentOutOfRangeException("name");
            // Goes through the indexer, so read-only checks, change notification and the modified
            // flag all apply.
            this[index] = value;
        }

        #endregion
        
        #region Instance replacement

        /// <summary>
        /// Replace metadata information instance for this instance by new one.
        /// </summary>
        /// <param name="info">the new meta-data information to be used by this instance</param>
        /// <remarks>
        /// This function is called by the meta-data engine when meta-data is registered
        /// in the database and if new information is not compatible with information stored 
        /// in the existing instances.<em><b>This function is not intended to be called by 
        /// application directly </b></em>
        /// </remarks>
        protected internal void ReplaceInfo([NotNull]MetaDataInformation info)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            FieldValue[] oldData = null;
            try 
            {
                // The lock is taken on the array that data refers to when the call starts, and
                // data is replaced further down. The finally block therefore releases oldData, the
                // object actually locked, and not the new array.
                FieldValue[] lockedData = data;
                Monitor.Enter(lockedData);
                oldData = lockedData;
                
                // With an equal description, only the reference is swapped and the existing values
                // are kept as they are.
                if (info.Equals(this.info))
                {
                    // common case
                    this.info = info;
                    return;
                }

                // find unique names both in new & old info
                int nattrs = 0;
                // Counts the regular (non-extended) attributes of the current description. Each
                // match found in the new description decrements the count, so a nonzero result
                // means the old description has a regular attribute that the new one lacks.
                for (int i = 0; i < this.info.Count; i++)
                {
                    if (!this.info[i].IsExtendedAttribute)
                    {
                        nattrs++; // all names should be present in new info
                    }
                }
                for (int i = 0; i < info.Count; i++)
                {
                    if (!info[i].IsExtendedAttribute)
                    {
                        int index = this.info.IndexOf(info[i].Name);
                        if (index < 0)
                            throw new ArgumentOutOfRangeException("info"); // every new name should be present in old info
                        FieldAttribute fieldInfo = this.info[index];
                        // A regular attribute present in both descriptions must be described
                        // identically. Only extended attributes may be added, dropped or changed.
                        if (!fieldInfo.Equals(info[i]))
                            throw new ArgumentOutOfRangeException("info"); // every inherited name should have the same description
                        nattrs--;
                    }
                }
                    
                if (nattrs != 0)
                    throw new ArgumentOutOfRangeException("info"); // regular attributes must be unchanged
                    
				//create a new data structure appropriate to the new metadata type
				int newSize = info.Count;
                FieldValue[] newData = new FieldValue[newSize];
                for (int i = 0; i < newSize; i++)
                {
                    // Values are matched by name rather than position, because the attribute order
                    // can differ between the two descriptions.
                    int index = this.info.IndexOf(info[i].Name);
                    if (index < 0)
                    {
                        // An attribute new to this instance either waits for the database (lazy)
                        // or takes its converted default. A null default leaves it as null and
                        // unmodified.
                        if (info[i].IsLazy)
                            newData[i].SetLazy(); // this value will be retrieved from the database
                        else 
                        {
                            object defaultValue = info[i].DefaultValue;
                            if (defaultValue != null)
                            {
                                newData[i].Value = info[i].Converter(defaultValue);
                                // this value will be set only for new instances
                            }
                        }
                    }
                    else if (data[index].IsLazy)
                    {
                        newData[i].SetLazy();
                    }
                    else
                    {
						//transfer field from existing attribute to the appropriate structure location in NEW info
                        object value = data[index].Value;
                        // The new description's converter is applied to carried-over values. For
                        // example, an attribute whose type changes between descriptions gets its
                        // old value converted to the new type.
                        value = info[i].Converter(value); // this could change type of the value
                        newData[i].Value = value;
                        // The Value setter always sets Modified, so the original flag is restored
                        // here. Otherwise every carried-over value would be written back on the
                        // next update.
                        newData[i].IsModified = data[index].IsModified;
                    }
                }
				//filled new data structure
				
				//now replace the info (entry object reflects new info)
                this.info = info;
				//replace the old data structure with the new one
                data = newData;
				//old data structure will now be garbage collected
            } 
            finally 
            {             
                // release the lock taken on the original data structure
                if (oldData != null)
                    Monitor.Exit(oldData);
            }
        }

        /// <summary>
        /// Replace the metadata info in this entry with the metadata info from another entry.
        /// </summary>
        /// <param name="metaDataList">Collection with info to share</param>
        [DelegationMethod]
        public void UseMetaDataInfoOf( IMetaDataCollection metaDataList )
        {
            if ( metaDataList == null )
                throw new ArgumentNullException( "metaDataList" );
            
            ReplaceInfo( metaDataList.GetMetaDataInfo() );
        }

        #endregion

        #region Detailed attribute manipulation/retrieval

        /// <summary>
        /// Make all attributes lazy.
        /// </summary>
        /// <remarks>
        /// This method is generally called by the meta-data engine when new collection
        /// is opened -- to enforce the caller to load real values from the database.
        /// <em><b>This function is not intended to be called by application </b></em>
        /// </remarks>
        protected internal void MakeLazy()
        {
            // Only attributes the description marks as lazy are affected. Values of the others
            // stay loaded, along with their modified flags.
            for (int i = 0; i < info.Count; i++)
            {
                if (info[i].IsLazy)
                    data[i].SetLazy();
            }
        }

        /// <summary>
        /// Reset all values to typed default.
        /// </summary>
        /// <remarks>
        /// This method is generally called by the meta-data engine when 
        /// new instance is created -- to clear any reference to existing instance in the database.
        /// <em><b>This function is not intended to be called by application</b></em>
        /// </remarks>
        protected internal void MakeNotLoaded()
        {
            for ( int index = info.Count, i = 0; i < index; i++ )
            {
                // Lazy attributes are marked to be fetched again. All others return to the zeroed
                // struct: a null value with no flags, so they are neither lazy nor modified.
                if (info[i].IsLazy)
                    data[i].SetLazy(); // means take value from the database
                else
                    data[i] = default(FieldValue); // typed default
            }
        }

        /// <summary>
        /// Clear all and change meta-data information to given one.
        /// </summary>
        /// <param name="info">the new meta-data information</param>
        /// <remarks>
        /// This method is generally called by the meta-data engine when 
        /// new instance is created -- to clear any reference to existing instance in the database.
        /// <em><b>This function is not intended to be called by application</b></em>
        /// </remarks>
        protected internal void MakeNotLoaded([NotNull]MetaDataInformation info)
        {
            if (info == null)
                throw new ArgumentNullException("info");
            // The array is reallocated only when the attribute count changes. With the same count
            // the old array is reused, and MakeNotLoaded then resets every slot.
            if (!info.Equals(this.info))
            {
                if (info.Count != this.info.Count)
                    data = new FieldValue[info.Count];
                this.info = info;
            }
            MakeNotLoaded();
        }        

        /// <summary>
        /// Lock the instance preventing values update during it's state retrieval
        /// (see <see cref="Collection"/>.GetInstanceStateFrom).
        /// </summary>
        internal void LockInstance()
        {
            // Locks the same object as the indexer's lazy load, Update and Remove. Every
            // LockInstance must be paired with UnlockInstance on that same array, before any
            // ReplaceInfo swaps it.
            Monitor.Enter(data);
        }

        /// <summary>
        /// Gets non lazy value by attribute index.
        /// </summary>
        /// <param name="index">attribute index</param>
        /// <returns>the attribute value</returns>
        /// <exception cref="InvalidOperationException">
        /// if the value referred by index is lazy (use indexer to retrieve such values)
        /// </exception>
        internal object GetNonLazyValue(int index)
        {
            // fv is a copy, so the check and the read see one consistent snapshot of the slot.
            FieldValue fv = data[index];
            if (fv.IsLazy)
                throw new InvalidOperationException();
            return fv.Value;
        }

        /// <summary>
        /// Load value.
        /// </summary>
        /// <param name="index">attribute index</param>
        /// <param name="value">new value</param>
        /// <remarks>
        /// This function is called by the meta-data engine to load non-lazy attribute values.
        /// <em><b>This function is not intended to be called by application </b></em>
        /// </remarks>
        protected internal void LoadNonLazyValue(int index, object value)
        {
            // Non-lazy and lazy values are loaded through separate methods. Each method refuses
            // the other kind, so a load cannot silently clear the lazy state of the wrong
            // attribute.
            if (data[index].IsLazy)
                throw new InvalidOperationException();
            data[index].LoadValue(value);
        }

        /// <summary>
        /// This function is called by the metadata engine to load lazy attribute values.
        /// </summary>
        /// <remarks>
        /// This function is called by the meta-data engine.
        /// <em><b>This function is not intended to be called by application </b></em>
        /// </remarks>
        /// <param name="index">attribute index</param>
        /// <param name="value">new value</param>
        internal void LoadLazyValue(int index, object value)
        {
            if (!data[index].IsLazy)
                throw new InvalidOperationException();
            data[index].LoadValue(value);
        }

        /// <summary>
        /// Copy all values from the row.
        /// </summary>
        /// <remarks>
        /// This function is called by the meta-data engine.
        /// <em><b>This function is not intended to be called by application </b></em>
        /// </remarks>
        /// <param name="row">attributes' source.</param>
        internal void LoadValuesFromRow(Row row)
        {
            for ( int attributeIndex = 0; attributeIndex < data.Length; attributeIndex++ )
            {
                FieldAttribute attr = info[attributeIndex];
                // Virtual attributes have no column in the row and keep whatever value they
                // already hold.
                if ( !attr.IsVirtualAttribute )
                {
                    string attributeName = attr.Name;
                    object value = attr.Converter( row.Attributes.Get( attributeName ).Value );
                    // Lazy attributes have no meaningful current value, so loading one never
                    // produces a modification notice.
                    if ( !data[attributeIndex].IsLazy )
                    {
                        object currentValue = data[attributeIndex].Value;
                        // A reloaded value equal to the current one keeps the existing object
                        // instance and raises no modification notice. Only a real difference is
                        // reported to the collection.
                        bool equal = ( value == null ) ? ( currentValue == null ) : ( value.Equals( currentValue ) );
                        if ( equal )
                        {
                            value = currentValue;
                        }
                        else
                        {
                            if ( this.collection != null )
                                this.collection.AttributeModifying( this, attributeName, attributeIndex, currentValue, value );
                        }
                    }
                    // LoadValue clears both Lazy and Modified, so after a row load the instance
                    // counts as unmodified for every non-virtual attribute.
                    data[attributeIndex].LoadValue( value );
                }
            }
        }
        
        /// <summary>
        /// Clear modification flag for the attribute with given index.
        /// </summary>
        /// <param name="index">attribute index</param>
        internal void ClearModifiedFlag(int index)
        {
            data[index].IsModified = false;
        }

        /// <summary>
        /// Unlock the instance
        /// </summary>
        internal void UnlockInstance()
        {
            Monitor.Exit(data);
        }


        
        /// <summary>
        /// Indexer for getting/setting value at the given index.
        /// </summary>
        /// <remarks>
        /// Derived classes shadow this indexer by the indexer with the different index type.
        /// </remarks>
        protected internal object this[int index]
        {
            get
            {
                if (index < 0 || index >= data.Length)
                    throw new ArgumentOutOfRangeException("index");

                FieldValue fv = data[index];
                if (fv.IsLazy)
                {
                    // Double-checked load: the lazy flag is tested again under the lock, so
                    // concurrent readers trigger LoadLazyValues only once. The entry is then
                    // reread from the array, because fv is a copy of the struct.
                    lock (data)
                    {
                        fv = data[index];
                        if (fv.IsLazy)
                        {
                            // A lazy value can only be fetched through the owning collection, so
                            // reading one on a detached entry throws.
                            if (null == collection)
                                throw new InvalidOperationException();
                            collection.LoadLazyValues(this);
                            // The array is reread through this.data, not through fv, because
                            // LoadLazyValues writes into the array.
                            fv = this.data[index];
                        }
                    }
                }

                return fv.Value;
            }
            set
            {
                if (index < 0 || index >= data.Length)
                    throw new ArgumentOutOfRangeException("index");
                // Read-only attributes cannot be changed through the indexer; SetReadOnlyValue
                // bypasses this check.
                if (info[index].IsReadOnly)
                    throw new InvalidOperationException(); // This value can't be changed

                // Reading through the indexer can trigger a lazy load, so the comparison is made
                // against the real stored value.
                object oldValue = this[index];
                // Assigning an equal value (by Equals, or null to null) is a no-op. It neither
                // notifies the collection nor sets the modified flag.
                if (oldValue == null ? value != null : !oldValue.Equals(value))
                {
                    // The collection is notified before the value is stored, so the notification
                    // still sees the old value in the entry.
                    if (collection != null)
                        collection.AttributeModifying(this, info.NameOf(index), index, oldValue, value);
                    data[index].Value = value;
                }
            }
        }
        
        /// <summary>
        /// Indexer for getting/setting value by attribute name.
        /// </summary>
        protected internal object this[string name]
        {
            get
            {
                int index = info.IndexOf(name);
                if (index < 0)
                    throw new ArgumentOutOfRangeException("name");
                return this[index];
            }
            set
            {
                int index = info.IndexOf(name);
                if (index < 0)
                    throw new ArgumentOutOfRangeException("name");
                this[index] = value;
            }
        }        

        /// <summary>
        /// Get value of type T for given attribute name.
        /// </summary>
        /// <param name="name">Name of the attribute</param>
        /// <typeparam name="T">attribute type</typeparam>
        /// <returns>attribute value</returns>
        protected T GetObject<T>(string name) where T: class
        {
            return (T)this[name];
        }

        /// <summary>
        /// Get value of type T for given attribute name with default value if it is null.
        /// </summary>
        /// <remarks>
        /// This version is useful for attributes that may be set to object.NULL.
        /// </remarks>
        /// <param name="name">Name of the attribute</param>
        /// <param name="defaultValue">value to return if attribute is null</param>
        /// <typeparam name="T">attribute type</typeparam>
        /// <returns>attribute value</returns>
        protected T GetObject<T>(string name, T defaultValue) where T: class
        {
            T value = (T)this[name];
            if (value == null)
                return defaultValue;
            return value;
        }

        /// <summary>
        /// Get value of type T? for given attribute name.
        /// </summary>
        /// <param name="name">Name of the attribute</param>
        /// <typeparam name="T">attribute type</typeparam>
        /// <returns>attribute value</returns>
        protected T? GetNullable<T>(string name) where T: struct
        {
            object value = this[name];
            if (value == null)
                return null;
            // Unboxing requires the stored value to be exactly T; any conversion happens earlier,
            // when values are loaded.
            return (T)value;
        }

        /// <summary>
        /// Set value of type T? for for given attribute name.
        /// </summary>
        /// <param name="name">Name of the attribute</param>
        /// <param name="value">attribute value to set</param>
        /// <typeparam name="T">attribute type</typeparam>
        protected void SetNullable<T>(string name, T? value) where T: struct
        {
            if (value.HasValue)
            {
                this[name] = value.Value;
            }
            else
            {
                this[name] = null;
            }
        }

        /// <summary>
        /// Get value of type T? for given attribute name or default value if the atribute is set to null.
        /// </summary>
        /// <param name="name">Name of the attribute</param>
        /// <param name="defaultValue">value to return if attribute is null</param>
        /// <typeparam name="T">attribute type</typeparam>
        /// <returns>attribute value</returns>
        protected T GetValueType<T>(string name, T defaultValue) where T: struct
        {
            object value = this[name];
            // A null attribute yields defaultValue; otherwise the stored value must unbox to T.
            return value == null ? defaultValue : (T)value;
        }

        /// <summary>
        /// Same change logic as the indexer setter, but without the read-only check. It is meant
        /// for a derived class to set attributes that the public indexer rejects.
        /// </summary>
        protected void SetReadOnlyValue( string name, object value )
        {
            int index = info.IndexOf(name);
            if (index < 0)
                throw new ArgumentOutOfRangeException("name");

            object oldValue = this[index];
            if (oldValue == null ? value != null : !oldValue.Equals(value))
            {
                if (collection != null)
                    collection.AttributeModifying(this, name, index, oldValue, value);
                data[index].Value = value;
            }
        }

        #endregion

        #region Synchronization with server


        /// <summary>
        /// Update this instance on the server
        /// </summary>
        [BlameCallerForException(typeof(Exception.DbException.InsufficientDbPrivilegesException))]
        public void Update()
        {
            // Holds the instance lock during the save, so a concurrent lazy load through the
            // indexer cannot run at the same time.
            lock ( this.data )
            {
                if ( this.collection == null )
                    throw new InvalidOperationException();
                this.collection.Update( this );
            }
        }

        /// <summary>
        /// Delete this instance from the server
        /// </summary>
        [BlameCallerForException(typeof(Exception.DbException.InsufficientDbPrivilegesException))]
        public void Remove()
        {
            // Same locking as Update; a detached entry cannot be deleted.
            lock ( this.data )
            {
                if ( this.collection == null )
                    throw new InvalidOperationException();
                this.collection.Delete( this );
            }
        }


        #endregion
        
        /// <summary>
        /// Copy only modified values to the row.
        /// </summary>
        /// <remarks>
        /// This function is called by the meta-data engine.
        /// <em><b>This function is not intended to be called by application </b></em>
        /// </remarks>
        /// <param name="row">destination row</param>        
        internal void CopyModifiedValuesToRow(Row row)
        {
            for ( int attributeIndex = 0; attributeIndex < data.Length; attributeIndex++ )
            {
                FieldValue fv = data[attributeIndex];
                // Only flagged, non-virtual values are copied. Untouched attributes keep whatever
                // the row already holds.
                if ( fv.IsModified && !( info[attributeIndex].IsVirtualAttribute ) )
                {
                    string attributeName = info.NameOf( attributeIndex );
                    row.Attributes.Get( attributeName ).Value = fv.Value;                    
                }
            }
        }

        #region ICollection<KeyValuePair<string,object>> implementation

        /// <summary>
        /// Throw not supported exception!
        /// </summary>
        public void Add(KeyValuePair<string,object> item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Throw not supported exception!
        /// </summary>
        public void Clear()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Check that attribute value is in the list and is equal to value paired with name in item.
        /// </summary>
        public bool Contains(KeyValuePair<string,object> item)
        {
            int index = info.IndexOf(item.Key);
            if (index < 0)
                return false;
            // Comparison uses the loaded value, so lazy attributes are fetched. A name that is not
            // present yields false instead of throwing.
            object that = this[index];
            if (that == null)
                return item.Value == null;
            return that.Equals(item.Value);
        }
        
        /// <summary>
        /// Copy attribute values into the array as name/value pairs.
        /// </summary>
        public void CopyTo(KeyValuePair<string,object>[] array, int arrayIndex)
        {
            for (int i = 0; i < info.Count; i++)
            {
                // Reads through the indexer, so lazy attributes are loaded first. The array needs
                // Count free slots from arrayIndex.
                array[arrayIndex++] = new KeyValuePair<string, object>(info[i].Name, this[i]);
            }
        }

        /// <summary>
        /// Returns count of attributes of this instance.
        /// </summary>
        public int Count
        {
            get { return data.Length; } 
        }

        /// <summary>
        /// Returns allways true because we do not support changes in 
        /// number of attributes.
        /// </summary>
        public bool IsReadOnly
        {
            // Attributes are fixed by the description, so Add, Clear and Remove always throw.
            get { return true; }
        }

        /// <summary>
        /// Throw not supported exception!
        /// </summary>
        public bool Remove(KeyValuePair<string,object> item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Enumerates attributes as a name/value pairs.
        /// </summary>
        
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            for ( int i = 0; i < data.Length; i++ )
            {
                string attributeName = info.NameOf( i );
                // The indexer may trigger a lazy load for each attribute during enumeration.
                object attributeValue = this[i];
                yield return new KeyValuePair<string,object>( attributeName, attributeValue );
            }
        }

        /// <summary>
        /// Wrapper around GetEnumerator()
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #endregion

        #region Event hooks

        /// <summary>
        /// Overload this method to hook the instance before inserting into the database.
        /// </summary>
        protected internal virtual void OnInserting() {}

        /// <summary>
        /// Overload this method to hook the instance after insertion into the database.
        /// </summary>
        protected internal virtual void OnInserted() {}

        /// <summary>
        /// Overload this method to hook the instance before updating in the database.
        /// </summary>
        protected internal virtual void OnUpdating() {}

        /// <summary>
        /// Overload this method to hook the instance after updating in the database.
        /// </summary>
        protected internal virtual void OnUpdated() {}

        /// <summary>
        /// Overload this method to hook the instance before deleting from the database.
        /// </summary>
        protected internal virtual void OnDeleting() {}

        /// <summary>
        /// Overload this method to hook the instance after deleting from the database.
        /// </summary>
        protected internal virtual void OnDeleted() {}

        /// <summary>
        /// Overload this method to hook the instance when it is reset.
        /// </summary>
        protected internal virtual void OnReset() {}
        #endregion
    }
}

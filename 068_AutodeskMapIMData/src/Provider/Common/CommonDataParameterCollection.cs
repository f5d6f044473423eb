using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Autodesk.Map.IM.Data.Properties;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Data.Provider.Common
{
    using Exception = System.Exception;
    /// <summary>
    /// Wraps a provider parameter collection and keeps a parallel list of CommonDataParameter
    /// wrappers. Position i in the list must hold the wrapper of the provider parameter at position
    /// i, because reads by index and by name use the cached list.
    /// </summary>
    public abstract class CommonDataParameterCollection : IDataParameterCollection, ICollection, IEnumerable, IList
    {
        /// <summary>
        /// The owning command. Error translation reaches the factory through its connection.
        /// </summary>
        private readonly CommonCommand command;
        /// <summary>
        /// This is the wrapper side of the parallel list. Every change to the provider collection
        /// must make the same change here, at the same index.
        /// </summary>
        private readonly List<CommonDataParameter> cachedDataParameterList;
        /// <summary>
        /// This is an internal back-reference, set from outside and null until then.
        /// </summary>
        private DataParameterCollection wrapper;

        /// <summary>
        /// This is the provider collection that holds the real parameters, and the source of Count
        /// and of every lookup by name.
        /// </summary>
        protected abstract IDataParameterCollection IDbDataParameterCollection { get; }

        protected CommonDataParameterCollection(CommonCommand command)
        {
            if (command == null)
            {
                // The command cannot be null, because every catch block reaches its connection's
                // factory.
                throw new ArgumentNullException("command");
            }

            this.command = command;
            // The cache starts empty, so the provider collection must start empty as well, or the
            // two lists will not line up.
            this.cachedDataParameterList = new List<CommonDataParameter>();
        }

        internal DataParameterCollection Wrapper
        {
            get
            {
                return wrapper;
            }

            set
            {
                wrapper = value;
            }
        }

        public CommonCommand Command
        {
            get
            {
                return this.command;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether a <see cref="CommonDataParameter"/> with the specified name exists in the collection.
        /// </summary>
        /// <param name="parameterName">The name of the <see cref="CommonDataParameter"/> to look for in the collection.</param>
        /// <returns><b>true</b> if the value exists in the collection; otherwise, <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException">When <i>parameterName</i> is null or empty.</exception>
        public virtual bool Contains(string parameterName)
        {
            // Null and empty names are both rejected, with ArgumentNullException in both cases,
            // before the provider is asked.
            if (string.IsNullOrEmpty(parameterName))
            {
                throw new ArgumentNullException("parameterName");
            }

            try
            {
                // The lookup by name is done by the provider, so its rules for name matching
                // apply.
                return this.IDbDataParameterCollection.Contains(parameterName);
            }
            catch (Exception exception)
            {
                Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                throw;
            }
        }

        /// <summary>
        /// Gets the location of the <see cref="CommonDataParameter"/> with a specific name in the collection.
        /// </summary>
        /// <param name="parameterName">The name of the <see cref="CommonDataParameter"/> to find.</param>
        /// <returns>The zero-based location of the <see cref="CommonDataParameter"/> in the collection.</returns>
        /// <exception cref="ArgumentNullException">When <i>parameterName</i> is null or empty.</exception>
        public virtual int IndexOf(string parameterName)
        {
            if (string.IsNullOrEmpty(parameterName))
            {
                throw new ArgumentNullException("parameterName");
            }

            try
            {
                // Returns the provider's index, which is also the cache index because the two
                // lists are kept aligned. A missing name gives the provider's "not found" result.
                return this.IDbDataParameterCollection.IndexOf(parameterName);
            }
            catch (Exception exception)
            {
                Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                throw;
            }
        }

        /// <summary>
        /// Removes the <see cref="CommonDataParameter"/> with the specified name from the collection.
        /// </summary>
        /// <param name="parameterName">The name of the <see cref="CommonDataParameter"/> to remove from the collection.</param>
        /// <exception cref="ArgumentNullException">When <i>parameterName</i> is null or empty.</exception>
        /// <remarks>
        /// When a value is not in the list, the method just return without any operation.
        /// </remarks>
        public virtual void RemoveAt(string parameterName)
        {
            if (string.IsNullOrEmpty(parameterName))
            {
                throw new ArgumentNullException("parameterName");
            }

            try
            {
                // The name is resolved by the provider, and then the same index is removed from
                // both lists.
                int index = this.IDbDataParameterCollection.IndexOf(parameterName);
                // A name that is not present leaves both lists unchanged, and no exception is
                // thrown.
                if (index >= 0)
                {
                    ((IList)this.IDbDataParameterCollection).RemoveAt(index);
                    // The provider entry is removed first. If that throws, the cache is left
                    // untouched and the two lists stay the same length.
                    this.cachedDataParameterList.RemoveAt(index);
                }
            }
            catch (Exception exception)
            {
                Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                throw;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="CommonDataParameter"/> with the specified name.
        /// </summary>
        /// <value>
        /// The <see cref="CommonDataParameter"/> with the specified name.
        /// </value>
        public virtual CommonDataParameter this[string parameterName]
        {
            get
            {
                // The position found by the provider is used to return the cached wrapper rather
                // than the provider parameter.
                int index = this.IDbDataParameterCollection.IndexOf(parameterName);
                if (index >= 0)
                {
                    return this.cachedDataParameterList[index];
                }

                // An unknown name returns null; only the setter treats a missing name as an error.
                return null;
            }

            set
            {
                // The setter only replaces an existing entry and never adds one.
                int index = this.IDbDataParameterCollection.IndexOf(parameterName);
                if (index >= 0)
                {
                    ((IList)this.IDbDataParameterCollection)[index] = value.IDbDataParameter;
                    // The wrapper is stored at the same index as its provider parameter, which
                    // keeps the two lists aligned.
                    this.cachedDataParameterList[index] = value;
                }
                else
                {
                    // An unknown name is an error here, unlike the getter, which returns null.
                    throw new ArgumentException(Resources.ExceptionTextParameterNameNotFound, "parameterName");
                }
            }
        }

        /// <summary>
        /// Adds the specified <see cref="CommonDataParameter"/> object to the <see cref="CommonDataParameterCollection"/>.
        /// </summary>
        /// <param name="value">The <see cref="CommonDataParameter"/> to add to the collection.</param>
        /// <returns>The index of the new <see cref="CommonDataParameter"/> object.</returns>
        /// <exception cref="ArgumentNullException">When <i>value</i> is null.</exception>
        public virtual int Add(CommonDataParameter value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            try
            {
                // The provider chooses the position and returns its index. The wrapper is inserted
                // at that same index, so the lists stay aligned even if the provider does not
                // append at the end.
                int index = this.IDbDataParameterCollection.Add(value.IDbDataParameter);
                // If the provider Add throws, this line is never reached and the cache stays in
                // step.
                this.cachedDataParameterList.Insert(index, value);
                return index;
            }
            catch (Exception exception)
            {
                Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                throw;
            }
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        public virtual void Clear()
        {
            try
            {
                // The provider collection is cleared first. If it throws, the cache still holds
                // the same entries as the provider.
                this.IDbDataParameterCollection.Clear();
                this.cachedDataParameterList.Clear();
            }
            catch (Exception exception)
            {
                Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                throw;
            }
        }

        /// <summary>
        /// Gets a value that indicates whether the specified <see cref="CommonDataParameter"/> exists in the collection.
        /// </summary>
        /// <param name="value">The <see cref="CommonDataParameter"/> to look for in the collection.</param>
        /// <returns><b>true</b> if the value exists in the collection; otherwise, <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException">When <i>value</i> is null.</exception>
        public virtual bool Contains(CommonDataParameter value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Looks only in the cache, so it matches wrapper objects through List equality rather
            // than parameter names.
            return this.cachedDataParameterList.Contains(value);
        }

        /// <summary>
        /// Gets the location of the <see cref="CommonDataParameter" /> in the collection.
        /// </summary>
        /// <param name="value">The <see cref="CommonDataParameter" /> to find.</param>
        /// <returns>The zero-based location of the <see cref="CommonDataParameter" /> in the collection.</returns>
        /// <exception cref="ArgumentNullException">When <i>value</i> is null.</exception>
        public virtual int IndexOf(CommonDataParameter value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            // Searches the cache for the wrapper object. A parameter with the same name but a
            // different wrapper is not found.
            return this.cachedDataParameterList.IndexOf(value);
        }

        /// <summary>
        /// Inserts a <see cref="CommonDataParameter"/> object into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <i>value</i> should be inserted.</param>
        /// <param name="value">The <see cref="CommonDataParameter" /> to insert into the collection.</param>
        /// <exception cref="ArgumentNullException">When <i>value</i> is null.</exception>
        public virtual void Insert(int index, CommonDataParameter value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            try
            {
                // The provider checks the index range first. If it throws, the cache insert does
                // not happen.
                this.IDbDataParameterCollection.Insert(index, value.IDbDataParameter);
                // Inserting at the same index in the cache keeps each wrapper at its provider
                // parameter's position.
                this.cachedDataParameterList.Insert(index, value);
            }
            catch (Exception exception)
            {
                Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                throw;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection has a fixed size.
        /// </summary>
        /// <value>
        /// <b>true</b> if the collection has a fixed size; otherwise, <b>false</b>.
        /// </value>
        public virtual bool IsFixedSize
        {
            get
            {
                try
                {
                    return this.IDbDataParameterCollection.IsFixedSize;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is in read-only mode.
        /// </summary>
        /// <value>
        /// <b>true</b> if the collection is read-only; otherwise, <b>false</b>.
        /// </value>
        public virtual bool IsReadOnly
        {
            get
            {
                try
                {
                    return this.IDbDataParameterCollection.IsReadOnly;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Removes the specified <see cref="CommonDataParameter" /> object from the collection.
        /// </summary>
        /// <param name="value">The <see cref="CommonDataParameter" /> to remove from the <see cref="CommonDataParameterCollection" />.</param>
        /// <exception cref="ArgumentNullException">When <i>value</i> is null.</exception>
        /// <remarks>
        /// When a value is not in the list, the method just return without any operation.
        /// </remarks>
        public virtual void Remove(CommonDataParameter value)
        {
            if (value == null)
            {
                throw new ArgumentNullException("value");
            }

            try
            {
                // The parameter is located by its name, so this removes whichever entry has that
                // name, even if it is a different wrapper object.
                int index = this.IDbDataParameterCollection.IndexOf(value.ParameterName);
                if (index >= 0)
                {
                    ((IList)this.IDbDataParameterCollection).RemoveAt(index);
                    // The cache entry is removed at the index the provider reported, matching the
                    // provider removal just above.
                    this.cachedDataParameterList.RemoveAt(index);
                }
            }
            catch (Exception exception)
            {
                Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                throw;
            }
        }

        /// <summary>
        /// Removes the <see cref="CommonDataParameter" /> at the specified index from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the parameter to remove.</param>
        public virtual void RemoveAt(int index)
        {
            try
            {
                ((IList)this.IDbDataParameterCollection).RemoveAt(index);
                this.cachedDataParameterList.RemoveAt(index);
            }
            catch (Exception exception)
            {
                Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                if (handledException != null)
                {
                    throw handledException;
                }

                throw;
            }
        }

        /// <summary>
        /// Gets or sets the <see cref="CommonDataParameter" /> at the specified index.
        /// </summary>
        /// <value>
        /// The <see cref="CommonDataParameter" /> at the specified index.
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException"><i>index</i> not in the range [0, Count).</exception>
        public virtual CommonDataParameter this[int index]
        {
            get
            {
                // Reads from the cache, so an out-of-range index raises
                // ArgumentOutOfRangeException from List rather than a translated provider error.
                return this.cachedDataParameterList[index];
            }

            set
            {
                // The index is checked against Count, which comes from the provider, before either
                // list is written. For example, with 3 parameters only indexes 0 to 2 are
                // accepted.
                if (index < 0 || index >= this.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(index), index, Resources.ExceptionTextIndexNotValidForList);
                }

                ((IList)this.IDbDataParameterCollection)[index] = value.IDbDataParameter;
                // This replaces an entry in place; the number of parameters does not change.
                this.cachedDataParameterList[index] = value;
            }
        }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional <see cref="Array" /> object, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="Array" /> object that is the destination of the elements copied from <see cref="CommonDataParameterCollection" />. The <see cref="Array" /> must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <i>array</i> at which copying begins.</param>
        /// <exception cref="ArgumentOutOfRangeException">When <i>index</i> is out of range.</exception>
        [DelegationMethod]
        public virtual void CopyTo(Array array, int index)
        {
            ((ICollection)this.cachedDataParameterList).CopyTo(array, index);
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        /// <value>
        /// The number of items in the collection.
        /// </value>
        public virtual int Count
        {
            get
            {
                // The count comes from the provider collection, which matches the cache size as
                // long as the two lists stay aligned.
                return this.IDbDataParameterCollection.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is syncronized.
        /// </summary>
        /// <value>
        /// <b>true</b> if the collection is syncronized; otherwise, <b>false</b>.
        /// </value>
        public virtual bool IsSynchronized
        {
            get
            {
                try
                {
                    return this.IDbDataParameterCollection.IsSynchronized;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Gets an object that can be used to syncronize access to the collection.
        /// </summary>
        /// <value>
        /// An object that can be used to syncronize access to the collection.
        /// </value>
        public virtual object SyncRoot
        {
            get
            {
                try
                {
                    return this.IDbDataParameterCollection.SyncRoot;
                }
                catch (Exception exception)
                {
                    Exception handledException = this.command.Connection.Identifier.Factory.GetSpecificException(exception, this);
                    if (handledException != null)
                    {
                        throw handledException;
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator" /> that iterate through the collection.</returns>
        public virtual IEnumerator GetEnumerator()
        {
            // Enumerates the cached wrappers. Changing the collection during enumeration
            // invalidates this List enumerator.
            return this.cachedDataParameterList.GetEnumerator();
        }

        /// <summary>
        /// Gets a value that indicates whether a <see cref="CommonDataParameter" /> with the specified name exists in the collection.
        /// </summary>
        /// <param name="parameterName">The name of the <see cref="CommonDataParameter" /> to look for in the collection.</param>
        /// <returns><b>true</b> if the value exists in the collection; otherwise, <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException">When <i>parameterName</i> is null or empty.</exception>
        bool IDataParameterCollection.Contains(string parameterName)
        {
            // Forwards to the virtual method, so the null and empty name check applies to
            // interface callers too.
            return this.Contains(parameterName);
        }

        /// <summary>
        /// Gets the location of the <see cref="CommonDataParameter" /> with a specific name in the collection.
        /// </summary>
        /// <param name="parameterName">The name of the <see cref="CommonDataParameter" /> to find.</param>
        /// <returns>The zero-based location of the <see cref="CommonDataParameter" /> in the collection.</returns>
        /// <exception cref="ArgumentNullException">When <i>parameterName</i> is null or empty.</exception>
        int IDataParameterCollection.IndexOf(string parameterName)
        {
            return this.IndexOf(parameterName);
        }

        /// <summary>
        /// Removes the <see cref="CommonDataParameter" /> with the specified name from the collection.
        /// </summary>
        /// <param name="parameterName">The name of the <see cref="CommonDataParameter" /> to remove from the collection.</param>
        /// <exception cref="ArgumentNullException">When <i>parameterName</i> is null or empty.</exception>
        void IDataParameterCollection.RemoveAt(string parameterName)
        {
            this.RemoveAt(parameterName);
        }
        
        /// <summary>
        /// Gets or sets the <see cref="CommonDataParameter" /> with the specified name.
        /// </summary>
        /// <value>
        /// The <see cref="CommonDataParameter" /> with the specified name.
        /// </value>
        /// <exception cref="ArgumentException">When <i>value</i> is not a <see cref="CommonDataParameter" />.</exception>
        object IDataParameterCollection.this[string parameterName]
        {
            get
            {
                return this[parameterName];
            }

            set
            {
                // A null value is passed through to the typed setter rather than being rejected by
                // the type check below.
                if (value == null)
                {
                    this[parameterName] = null;
                }
                else
                {
                    // Any non-null object that is not a CommonDataParameter is rejected, so raw
                    // provider parameters can never get into the lists.
                    if (!(value is CommonDataParameter parameter))
                    {
                        throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, nameof(value));
                    }

                    this[parameterName] = parameter;
                }
            }
        }

        /// <summary>
        /// Adds the specified <see cref="CommonDataParameter" /> object to the <see cref="CommonDataParameterCollection" />.
        /// </summary>
        /// <param name="value">The <see cref="CommonDataParameter" /> to add to the collection.</param>
        /// <returns>The index of the new <see cref="CommonDataParameter" /> object.</returns>
        /// <exception cref="ArgumentException">When <i>value</i> is not a <see cref="CommonDataParameter" />.</exception>
        int IList.Add(object value)
        {
            // This pattern also fails on null, so null reaches the caller as ArgumentException
            // rather than ArgumentNullException.
            if (!(value is CommonDataParameter parameter))
            {
                throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, nameof(value));
            }

            return this.Add(parameter);
        }

        /// <summary>
        /// Removes all items from the collection.
        /// </summary>
        void IList.Clear()
        {
            this.Clear();
        }

        /// <summary>
        /// Gets a value that indicates whether the specified <see cref="CommonDataParameter" /> exists in the collection.
        /// </summary>
        /// <param name="value">The <see cref="CommonDataParameter" /> to look for in the collection.</param>
        /// <returns><b>true</b> if the value exists in the collection; otherwise, <b>false</b>.</returns>
        /// <exception cref="ArgumentException">When <i>value</i> is not a <see cref="CommonDataParameter" />.</exception>
        bool IList.Contains(object value)
        {
            // Non-wrapper objects, including null, are rejected before the search runs.
            if (!(value is CommonDataParameter parameter))
            {
                throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, nameof(value));
            }

            return this.Contains(parameter);
        }

        /// <summary>
        /// Gets the location of the <see cref="CommonDataParameter" /> in the collection.
        /// </summary>
        /// <param name="value">The <see cref="CommonDataParameter" /> to find.</param>
        /// <returns>The zero-based location of the <see cref="CommonDataParameter" /> in the collection.</returns>
        /// <exception cref="ArgumentException">When <i>value</i> is not a <see cref="CommonDataParameter" />.</exception>
        int IList.IndexOf(object value)
        {
            // The lookup is by wrapper identity through the cache, after this type check.
            if (!(value is CommonDataParameter parameter))
            {
                throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, nameof(value));
            }

            return this.IndexOf(parameter);
        }

        /// <summary>
        /// Inserts a <see cref="CommonDataParameter" /> object into the collection at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index at which <i>value</i> should be inserted.</param>
        /// <param name="value">The <see cref="CommonDataParameter" /> to insert into the collection.</param>
        /// <exception cref="ArgumentException">When <i>value</i> is not a <see cref="CommonDataParameter" />.</exception>
        void IList.Insert(int index, object value)
        {
            // Only wrappers can be inserted, because their provider parameter is needed for the
            // provider collection.
            if (!(value is CommonDataParameter parameter))
            {
                throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, nameof(value));
            }

            this.Insert(index, parameter);
        }

        /// <summary>
        /// Gets a value indicating whether the collection has a fixed size.
        /// </summary>
        /// <value>
        /// <b>true</b> if the collection has a fixed size; otherwise, <b>false</b>.
        /// </value>
        bool IList.IsFixedSize
        {
            get
            {
                return this.IsFixedSize;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is in read-only mode.
        /// </summary>
        /// <value>
        /// <b>true</b> if the collection is read-only; otherwise, <b>false</b>.
        /// </value>
        bool IList.IsReadOnly
        {
            get
            {
                return this.IsReadOnly;
            }
        }

        /// <summary>
        /// Removes the specified <see cref="CommonDataParameter" /> object from the collection.
        /// </summary>
        /// <param name="value">The <see cref="CommonDataParameter" /> to remove from the <see cref="CommonDataParameterCollection" />.</param>
        /// <exception cref="ArgumentException">When <i>value</i> is not a <see cref="CommonDataParameter" />.</exception>
        void IList.Remove(object value)
        {
            // After this type check, removal follows the typed Remove, which matches by parameter
            // name.
            if (!(value is CommonDataParameter parameter))
            {
                throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, nameof(value));
            }

            this.Remove(parameter);
        }

        /// <summary>
        /// Removes the <see cref="CommonDataParameter" /> at the specified index from the collection.
        /// </summary>
        /// <param name="index">The zero-based index of the parameter to remove.</param>
        /// <exception cref="ArgumentOutOfRangeException"><i>index</i> not in the range [0, Count).</exception>
        void IList.RemoveAt(int index)
        {
            // Forwarding keeps the rule that the provider removal happens first.
            this.RemoveAt(index);
        }

        /// <summary>
        /// Gets or sets the <see cref="CommonDataParameter" /> at the specified index.
        /// </summary>
        /// <value>
        /// The <see cref="CommonDataParameter" /> at the specified index.
        /// </value>
        /// <exception cref="ArgumentOutOfRangeException"><i>index</i> not in the range [0, Count).</exception>
        /// <exception cref="ArgumentException">When <i>value</i> is not a <see cref="CommonDataParameter" />.</exception>
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }

            set
            {
                // Null and foreign types are rejected before the typed setter, so that setter
                // always receives a CommonDataParameter.
                if (!(value is CommonDataParameter parameter))
                {
                    throw new ArgumentException(Resources.ExceptionTextInvalidDataParameterType, nameof(value));
                }

                this[index] = parameter;
            }
        }

        /// <summary>
        /// Copies the entire collection to a compatible one-dimensional <see cref="Array" /> object, starting at the specified index of the target array.
        /// </summary>
        /// <param name="array">The one-dimensional <see cref="Array" /> object that is the destination of the elements copied from <see cref="CommonDataParameterCollection" />. The <see cref="Array" /> must have zero-based indexing.</param>
        /// <param name="index">The zero-based index in <i>array</i> at which copying begins.</param>
        /// <exception cref="ArgumentOutOfRangeException">When <i>index</i> is out of range.</exception>
        void ICollection.CopyTo(Array array, int index)
        {
            // This also copies from the cache, so interface callers receive wrappers as well.
            this.CopyTo(array, index);
        }

        /// <summary>
        /// Gets the number of items in the collection.
        /// </summary>
        /// <value>
        /// The number of items in the collection.
        /// </value>
        int ICollection.Count
        {
            get
            {
                // This is the provider count, the same value the typed Count returns.
                return this.Count;
            }
        }

        /// <summary>
        /// Gets a value indicating whether the collection is syncronized.
        /// </summary>
        /// <value>
        /// <b>true</b> if the collection is syncronized; otherwise, <b>false</b>.
        /// </value>
        bool ICollection.IsSynchronized
        {
            get
            {
                return this.IsSynchronized;
            }
        }

        /// <summary>
        /// Gets an object that can be used to syncronize access to the collection.
        /// </summary>
        /// <value>
        /// An object that can be used to syncronize access to the collection.
        /// </value>
        object ICollection.SyncRoot
        {
            get
            {
                return this.SyncRoot;
            }
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>An <see cref="IEnumerator" /> that iterate through the collection.</returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            // Enumerating through the interface also yields the cached wrappers.
            return this.GetEnumerator();
        }
    }
}

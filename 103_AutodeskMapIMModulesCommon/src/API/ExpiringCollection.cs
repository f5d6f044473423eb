using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.Common.API
{
    /// <summary>
    /// This class supports the re-implementation of methods in a inherited class.
    /// </summary>
    [DebuggerDisplay("Count = {Count}, {WatchExpiration ? \"IsExpired = \" + IsExpired : \"\",nq}")]
    public class ExpiringCollection<T> : ICollection<T>, ICollection
    {
        #region Private variables

        /// <summary>
        /// The list of any type defined by the inherit class.
        /// </summary>
        protected readonly List<T> internalList;

        /// <summary>
        /// Expiry watching is one-way: once the setter turns it on, nothing in this class turns it
        /// off again.
        /// </summary>
        private bool                       watchExpiration;
        /// <summary>
        /// Sticky flag: once true it is never reset, so a stale collection stays stale for its
        /// whole lifetime.
        /// </summary>
        private bool                       isExpired;
        private readonly                   object                    lockObject = new object();
        /// <summary>
        /// Doubles as the "handlers attached" marker: non-null exactly while the four command
        /// events and MetaTablesLoading are subscribed, and null again after detaching.
        /// </summary>
        private                   CommandExecuteEventHandler commandExecuteHandler;

        /// <summary>
        /// The connection for accessing any underlying tables in derived classes.
        /// </summary>
        protected readonly TBConnection    Connection;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes an instance of the <see cref="ExpiringCollection{T}"/> class that is empty and has the default initial capacity.
        /// </summary>
        /// <param name="connection">The connection to the database.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is a <b>null</b> reference.</exception>
        public ExpiringCollection([NotNull] TBConnection connection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            Connection   = connection;
            internalList = new List<T>();
        }

        /// <summary>
        /// Initializes an instance of the <see cref="ExpiringCollection{T}"/> class that is empty and has the specified initial capacity.
        /// </summary>
        /// <param name="connection">The connection to the database.</param>
        /// <param name="capacity">The number of items that the new list can initially store.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> is a <b>null</b> reference.</exception>
        public ExpiringCollection([NotNull] TBConnection connection, int capacity)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }

            Connection   = connection;
            internalList = new List<T>(capacity);
        }

        /// <summary>
        /// Initializes an instance of the <see cref="ExpiringCollection{T}"/> class that contains elements copied from the specified collection and has sufficient capacity to accommodate the number of elements copied.
        /// </summary>
        /// <param name="connection">The connection to the database.</param>
        /// <param name="collection">The collection whose elements are copied to the new collection.</param>
        /// <exception cref="ArgumentNullException"><paramref name="connection"/> or <paramref name="collection"/> is a <b>null</b> reference.</exception>
        public ExpiringCollection([NotNull] TBConnection connection, [NotNull] IEnumerable<T> collection)
        {
            if (connection == null)
            {
                throw new ArgumentNullException("connection");
            }
            if (collection == null)
            {
                throw new ArgumentNullException("collection");
            }

            Connection   = connection;
            internalList = new List<T>(collection);
            if (internalList.Count > 0)
            {
                // Only a non-empty copy tries to attach, but nothing attaches yet because
                // WatchExpiration is still false here; the WatchExpiration setter attaches later.
                AttachContentObservingEventHandlers();
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Value indicating the contents management has expired.
        /// </summary>
        /// <exception cref="InvalidOperationException"><see cref="WatchExpiration"/> is <b>false</b>.</exception>
        public virtual bool IsExpired
        {
            get
            {
                if (!WatchExpiration)
                {
                    // Reading expiry without watching is an error, because the flag would carry no
                    // meaning.
                    throw new InvalidOperationException(Properties.Resources.ExceptionTextWatchExpirationIsNotEnabled);
                }
                return isExpired;
            }
            protected set
            {
                // A false value is ignored, so derived classes can mark the collection expired but
                // can never clear it.
                if (value)
                {
                    isExpired = true;
                }
            }
        }

        /// <summary>
        /// Value indicating whether to monitor changes of the contents.
        /// </summary>
        public virtual bool WatchExpiration
        {
            get
            {
                return watchExpiration;
            }
            set
            {
                // #1 One-way setting.
                if (!value)
                {
                    // Assigning false is a no-op, so watching cannot be switched off once enabled.
                    return;
                }

                watchExpiration = true;
                // If items are already present, monitoring starts right away; on an empty
                // collection it is deferred until the first Add.
                AttachContentObservingEventHandlers();
            }
        }

        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">The zero-based index of the element to get.</param>
        /// <returns>The element at the specified index.</returns>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index" /> is less than zero.
        /// <para>-or-</para>
        /// <paramref name="index" /> is equal to or greater than the size of the collection.</exception>
        public T this[int index]
        {
            get
            {
                return internalList[index];
            }
        }

        #endregion

        #region Private methods

        #region Events handler

        protected virtual void MetaTablesLoading([CanBeNull] object sender, [CanBeNull] EventArgs e)
        {
            // A reload of the table metadata may change any contents, so it always counts as an
            // expiry.
            OnContentExpired();
        }

        protected virtual void CommandExecuting([NotNull] object sender, [NotNull] CommandExecuteEventArgs e)
        {
            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            
            // Leading whitespace is trimmed so that, for example, "  update t ..." is still
            // recognised.
            var commandText = e.CommandText.TrimStart();

            // The prefix test uses the untrimmed text, so a "call" preceded by whitespace is not
            // stripped. For "call INSERT_X(...)", the word after "call" is checked, and it matches
            // INSERT here.
            if (e.CommandText.StartsWith("call", StringComparison.OrdinalIgnoreCase))
            {
                commandText = e.CommandText.Substring("call".Length).TrimStart();
            }

            // Only data-changing statements expire the contents; SELECT and other commands leave
            // them valid. The match is by prefix, so a text such as "UPDATED..." also matches.
            if (commandText.StartsWith("INSERT", StringComparison.OrdinalIgnoreCase) ||
                commandText.StartsWith("UPDATE", StringComparison.OrdinalIgnoreCase) ||
                commandText.StartsWith("DELETE", StringComparison.OrdinalIgnoreCase))
            {
                OnContentExpired();
            }
        }

        protected virtual void OnContentExpired()
        {
            // Expires at most once: the IsExpired check makes repeated commands cheap after the
            // first one. WatchExpiration is checked first because the IsExpired getter throws when
            // watching is off.
            if (!WatchExpiration || IsExpired)
            {
                return;
            }

            // Setting the flag must come before detaching, because detaching refuses while the
            // list is non-empty and not expired.
            isExpired = true;
            DetachContentObservingEventHandlers();
        }

        #endregion

        #region Monitoring

        /// <summary>
        /// Attactch event handlers for monitoring the data content of the Connection.
        /// </summary>
        protected virtual void AttachContentObservingEventHandlers()
        {
            // #1 One-time activation.
            if (!WatchExpiration || Count == 0 || commandExecuteHandler != null || isExpired)
            {
                return;
            }

            // The stored delegate is reused in DetachContentObservingEventHandlers, so the same
            // instance is removed from each event.
            commandExecuteHandler                                  =  CommandExecuting;
            Connection.MetaTablesLoading                           += MetaTablesLoading;

            ((Connection)Connection).ExecutingArray    += commandExecuteHandler;
            ((Connection)Connection).ExecutingNonQuery += commandExecuteHandler;
            ((Connection)Connection).ExecutingReader   += commandExecuteHandler;
            ((Connection)Connection).ExecutingScalar   += commandExecuteHandler;
        }

        /// <summary>
        /// Detach event handlers for monitoring the data content of the Connection.
        /// </summary>
        protected virtual void DetachContentObservingEventHandlers()
        {
            // #1 Is this item detached.
            if (commandExecuteHandler == null)
            {
                return;
            }

            // #2 Is the list still has items and not yet expired.
            if (Count > 0 && !IsExpired)
            {
                return;
            }

            Connection.MetaTablesLoading                           -= MetaTablesLoading;

            ((Connection)Connection).ExecutingArray    -= commandExecuteHandler;
            ((Connection)Connection).ExecutingNonQuery -= commandExecuteHandler;
            ((Connection)Connection).ExecutingReader   -= commandExecuteHandler;
            ((Connection)Connection).ExecutingScalar   -= commandExecuteHandler;

            // Resetting this lets a later Add reattach, but only while the collection is not
            // expired.
            commandExecuteHandler = null;
        }

        #endregion

        #endregion

        #region Public methods

        /// <summary>
        /// Adds an object to the end of the List.
        /// </summary>
        /// <param name="item">The object to be added to the end of the List.</param>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> is a <b>null</b> reference.</exception>
        public virtual void Add(T item)
        {
            // #1 Validate
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // Only Add takes the lock; Remove, Clear and the reads do not, so this does not make
            // the collection thread-safe as a whole.
            lock (lockObject)
            {
                // #1 Add item to internal list
                internalList.Add(item);

                // #2 Observe the content for expiration
                AttachContentObservingEventHandlers();
            }
        }

        /// <summary>
        /// Removes all elements from the List.
        /// </summary>
        public virtual void Clear()
        {
            internalList.Clear();
            // Emptying the list stops monitoring without marking it expired, so a later Add
            // attaches the handlers again.
            DetachContentObservingEventHandlers();
        }

        /// <summary>
        /// Determines whether an element is in the List.
        /// </summary>
        /// <param name="item">The object to locate in the List.</param>
        /// <returns><b>true</b> if item is found in the List; otherwise, <b>false</b>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> is a <b>null</b> reference.</exception>
        public bool Contains(T item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            // Uses the default equality comparer of T.
            return internalList.Contains(item);
        }

        /// <summary>
        /// Copies the elements of the List to an array.
        /// </summary>
        /// <param name="array">The array into which the elements of the List are copied. </param>
        /// <param name="arrayIndex">The zero-based index in array at which copying begins.</param>
        /// <exception cref="ArgumentNullException"><paramref name="array"/> is a <b>null</b> reference.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="arrayIndex"/> is less than 0.</exception>
        /// <exception cref="ArgumentException">The number of elements in the source List is greater than the available space from
        /// arrayIndex to the end of the destination array.</exception>
        public void CopyTo([NotNull] T[] array, int arrayIndex)
        {
            internalList.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Gets the number of elements contained in the List. Retrieving the value of this property is an O(1) operation.
        /// </summary>
        /// <returns>The number of elements contained in the List.</returns>
        public int Count
        {
            get { return internalList.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether the List is read-only.
        /// </summary>
        /// <returns>This property always returns False.</returns>
        public bool IsReadOnly
        {
            get { return false;}
        }

        /// <summary>
        /// Removes the first occurrence of a specific object from the List.
        /// </summary>
        /// <param name="item">The object to remove from the List.</param>
        /// <returns>true if item is successfully removed; otherwise, false. This method also returns false if item was not found in the List.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="item"/> is a <b>null</b> reference.</exception>
        public virtual bool Remove(T item)
        {
            // #1 Validate
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }

            // #2 Remove
            if (internalList.Remove(item))
            {
                // Detaching happens only if this removal emptied the list, or if the list had
                // already expired.
                DetachContentObservingEventHandlers();
                return true;
            }
            return false;            
        }
        #endregion

        #region ICollection Member
        /// <summary>
        /// Returns an enumerator that iterates through the List.
        /// </summary>
        /// <returns>A <see cref="T:IEnumerator{T}" /> that can be used to iterate through the collection.</returns>
        [NotNull]
        public IEnumerator<T> GetEnumerator()
        {
            return internalList.GetEnumerator();
        }

        /// <summary>
        /// Returns an enumerator that iterates through the List.
        /// </summary>
        /// <returns>A <see cref="T:IEnumerator" /> that can be used to iterate through the collection.</returns>
        [NotNull]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Copies the elements of the List to an array.
        /// </summary>
        /// <param name="array">The array into which the elements of the List are copied. </param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        /// <exception cref="ArgumentNullException"><paramref name="array"/> is a <b>null</b> reference.</exception>
        /// <exception cref="ArgumentOutOfRangeException"><paramref name="index"/> is less than 0.</exception>
        /// <exception cref="ArgumentException">The number of elements in the source List is greater than the available space from
        /// index to the end of the destination array or array is not a single dimension array.</exception>
        public void CopyTo([NotNull] Array array, int index)
        {
            ((ICollection)internalList).CopyTo(array, index);
        }

        /// <summary>
        /// Gets a value indicating whether the List is synchronized.
        /// </summary>
        /// <returns>This method always returns false.</returns>
        public bool IsSynchronized
        {
            // The value comes from List<T>, which reports false; the lock used in Add is a
            // different object from this SyncRoot.
            get { return ((ICollection) internalList).IsSynchronized; }
        }

        /// <summary>
        /// Gets the object used to synchronize access to the List.
        /// </summary>
        /// <returns>An object that can be used to synchronize access to the List.</returns>
        public object SyncRoot
        {
            get { return ((ICollection) internalList).SyncRoot; }
        }
        #endregion
    }
}

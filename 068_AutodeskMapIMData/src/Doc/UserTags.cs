using EqualityComparers = Autodesk.Map.IM.Collections.Generic.EqualityComparers;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data.Doc
{
    /// <summary>
    /// The user tags class contains information that can be used to save program-specific information inside the data objects.
    /// </summary>
    public class UserTags
    {
        /// <summary>
        /// The <see cref="Dictionary"/> of this <see cref="UserTags"/> instance.
        /// </summary>
        private readonly Dictionary<UserTagKey, UserTagObject> dictionary;

        /// <summary>
        /// Creates a new instance of <see cref="UserTags"/>.
        /// </summary>
        internal UserTags()
        {
            // Keys are matched through UserTagKey equality, so an entry is found only when both
            // the type handle and the optional string key agree.
            this.dictionary = new Dictionary<UserTagKey, UserTagObject>(
                EqualityComparers.EquatableEqualityComparer<UserTagKey>.Instance);
        }

        /// <summary>
        /// Adds an object to this <see cref="UserTags"/> instance.
        /// </summary>
        /// <param name="key">The <see cref="UserTagKey"/> to use to identify the item.</param>
        /// <param name="value">The object to be stored.</param>
        /// <exception cref="ArgumentException">
        /// If another item with the same key already exists in this <see cref="UserTags"/> instance.
        /// </exception>
        public void Add(UserTagKey key, object value)
        {
            // Plain entries are never meta, so ClearMeta leaves them in place; they stay until
            // Remove is called.
            this.Add(key, value, false);
        }

        /// <summary>
        /// Adds an object to this <see cref="UserTags"/> instance.
        /// </summary>
        /// <typeparam name="T">The generic type.</typeparam>
        /// <param name="key">The <see cref="UserTagKey"/> to use to identify the item.</param>
        /// <param name="value">The object to be stored.</param>
        /// <exception cref="ArgumentException">
        /// If another item with the same key already exists in this <see cref="UserTags"/> instance.
        /// </exception>
        public void Add<T>(UserTagKey key, T value)
        {
            // The generic overload only fixes the compile-time type. T is still stored as object,
            // so a value-type T is boxed and must be read back with the same T.
            this.Add(key, value, false);
        }
        
        /// <summary>
        /// Adds an object to this <see cref="UserTags"/> instance.
        /// </summary>
        /// <param name="key">The <see cref="UserTagKey"/> to use to identify the item.</param>
        /// <param name="value">The object to be stored.</param>
        /// <param name="isMeta">
        /// If this item should be considered as meta data.
        /// </param>
        /// <remarks>
        /// Meta-items are removed from the <see cref="UserTags"/> dictionary when using <see cref="DataObject.Invalidate"/>.
        /// These items are NOT disposed when calling <see cref="DataObject.Dispose"/> (an <see cref="ObjectDisposedException"/> would be thrown in this case),
        /// so they have to be disposed elsewhere.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// If another item with the same key already exists in this <see cref="UserTags"/> instance.
        /// </exception>
        public void Add(UserTagKey key, object value, bool isMeta)
        {
            // Dictionary.Add never overwrites, so a duplicate key throws ArgumentException and
            // keeps the old entry. A null value is accepted because the wrapper struct itself is
            // never null.
            this.dictionary.Add(key, new UserTagObject(value, isMeta));
        }

        /// <summary>
        /// Adds an object to this <see cref="UserTags"/> instance.
        /// </summary>
        /// <typeparam name="T">The generic type.</typeparam>
        /// <param name="key">The <see cref="UserTagKey"/> to use to identify the item.</param>
        /// <param name="value">The object to be stored.</param>
        /// <param name="isMeta">
        /// If this item should be considered as meta data.
        /// </param>
        /// <remarks>
        /// Meta-items are removed from the <see cref="UserTags"/> dictionary when using <see cref="DataObject.Invalidate"/>.
        /// These items are NOT disposed when calling <see cref="DataObject.Dispose"/> (an <see cref="ObjectDisposedException"/> would be thrown in this case),
        /// so they have to be disposed elsewhere.
        /// </remarks>
        /// <exception cref="ArgumentException">
        /// If another item with the same key already exists in this <see cref="UserTags"/> instance.
        /// </exception>
        public void Add<T>(UserTagKey key, T value, bool isMeta)
        {
            // Same rules as the non-generic overload: a duplicate key throws and a null value is
            // stored as an entry.
            this.dictionary.Add(key, new UserTagObject(value, isMeta));
        }

        /// <summary>
        /// Tries to find the specified item and extract the value.
        /// </summary>
        /// <param name="key">The identification key.</param>
        /// <param name="value">The extracted value or <c>null</c>.</param>
        /// <returns>True if the value could be found, false if not.</returns>
        public bool TryGetValue(UserTagKey key, [CanBeNull] out object value)
        {
            UserTagObject tagObject;
            // A stored null still yields true with value null, so true does not mean the value is
            // non-null.
            if (this.dictionary.TryGetValue(key, out tagObject))
            {
                value = tagObject.UserObject;
                return true;
            }
            
            value = null;
            return false;
        }

        /// <summary>
        /// Tries to find the specified item and extract the value.
        /// </summary>
        /// <typeparam name="T">The generic type.</typeparam>
        /// <param name="key">The identification key.</param>
        /// <param name="value">The extracted value or <c>null</c>.</param>
        /// <returns>True if the value could be found, false if not.</returns>
        public bool TryGetValue<T>(UserTagKey key, [CanBeNull] out T value)
        {
            object storedObject;
            if (this.TryGetValue(key, out storedObject))
            {
                // The cast throws InvalidCastException when the stored object is not a T. If a
                // null was stored and T is a non-nullable value type, unboxing throws
                // NullReferenceException.
                value = (T)storedObject;
                return true;
            }

            // On a miss the result is default(T), for example 0 for int, which can match a real
            // stored value; check the return value instead.
            value = default(T);
            return false;
        }

        /// <summary>
        /// Determines whether the specified key is contained.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>True if the specified key is contained, false if not.</returns>
        public bool ContainsKey(UserTagKey key)
        {
            return this.dictionary.ContainsKey(key);
        }

        /// <summary>
        /// Removes the specified item from this <see cref="UserTags"/> instance.
        /// </summary>
        /// <param name="key">The identification key.</param>
        /// <returns>True if the item could be removed, false if not.</returns>
        public bool Remove(UserTagKey key)
        {
            return this.dictionary.Remove(key);
        }

        /// <summary>
        /// Clears all "meta"-items from this <see cref="UserTags"/> instance.
        /// </summary>
        /// <remarks>
        /// Meta-items are removed from the <see cref="UserTags"/> dictionary when using <see cref="DataObject.Invalidate"/>.
        /// These items are NOT disposed when calling <see cref="DataObject.Dispose"/> (an <see cref="ObjectDisposedException"/> would be thrown in this case),
        /// so they have to be disposed elsewhere.
        /// </remarks>
        internal void ClearMeta()
        {
            // Matching entries are collected first, so the dictionary is not changed while it is
            // being enumerated.
            List<KeyValuePair<UserTagKey, UserTagObject>> removeItems = new List<KeyValuePair<UserTagKey,UserTagObject>>();
            foreach (KeyValuePair<UserTagKey, UserTagObject> keyValuePair in this.dictionary)
            {
                if (keyValuePair.Value.IsMeta)
                    removeItems.Add(keyValuePair);
            }

            foreach (KeyValuePair<UserTagKey,UserTagObject> removeItem in removeItems)
            {
                // Each entry leaves the dictionary before it is disposed. If a Dispose call
                // throws, the meta entries that follow it stay in the dictionary.
                Remove(removeItem.Key);
                // Null entries and objects that are not IDisposable are only removed. Only meta
                // entries are disposed here; plain entries are never touched.
                if (removeItem.Value.UserObject != null)
                {
                    if (removeItem.Value.UserObject is IDisposable)
                    {
                        IDisposable disposable = (IDisposable) removeItem.Value.UserObject;
                        disposable.Dispose();
                    }
                }
            }
        }

        /// <summary>
        /// Gets the object with the specified key.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <value>The object.</value>
        /// <exception cref="KeyNotFoundException">
        /// If an item with the specified key is not contained.
        /// </exception>
        public object this[UserTagKey key]
        {
            get
            {
                // A missing key throws KeyNotFoundException. A present key holding null returns
                // null, so null does not mean the key is absent.
                return this.dictionary[key].UserObject;
            }
        }

        // Need this so <c>null</c> objects are still included in the internal Dictionary.
        private struct UserTagObject
        {
            private readonly object userObject;
            /// <summary>
            /// The meta flag is fixed when the entry is added; changing it needs Remove followed by
            /// Add.
            /// </summary>
            private readonly bool isMeta;

            internal UserTagObject(object userObject, bool isMeta)
            {
                this.userObject = userObject;
                this.isMeta = isMeta;
            }

            /// <summary>
            /// Gets the user object.
            /// </summary>
            /// <value>The user object.</value>
            internal object UserObject
            {
                get { return this.userObject; }
            }

            /// <summary>
            /// Gets a value indiciating whether this entry is meta and thus can be deleted.
            /// </summary>
            /// <value>Whether this entry is meta.</value>
            internal bool IsMeta
            {
                get { return this.isMeta; }
            }
        }
    }

    /// <summary>
    /// The <see cref="UserTagKey"/> class is used to identify user tag items.
    /// It ensures that tag keys do not overlap as keys are internally limited by type.
    /// So two add-ins cannot have the same key if they specify different types.
    /// </summary>
    /// <seealso cref="UserTags"/>
    [DebuggerDisplay("Key: {Key}, Type: {Type}")]
    public struct UserTagKey : IEquatable<UserTagKey>
    {
        #region Members

        /// <summary>
        /// The type handle of this <see cref="UserTagKey"/> instance.
        /// </summary>
        private readonly RuntimeTypeHandle typeHandle;

        /// <summary>
        /// The key of this <see cref="UserTagKey"/> instance.
        /// </summary>
        [CanBeNull]
        private readonly string key;
        #endregion

        #region Constructor

        /// <summary>
        /// Creates a new instance of <see cref="UserTagKey"/>.
        /// </summary>
        /// <param name="type">The <see cref="Type"/> of data to associate.</param>
        public UserTagKey(Type type)
            : this(type, null)
        {
        }

        /// <summary>
        /// Creates a new instance of <see cref="UserTagKey"/>.
        /// </summary>
        /// <param name="type">The <see cref="Type"/> of data to associate.</param>
        /// <param name="key">The (optional) string key of the data.</param>
        /// <exception cref="ArgumentNullException">
        /// If <paramref name="type"/> is <c>null</c>.
        /// </exception> 
        public UserTagKey(Type type, string key)
        {
            // The type is required, but the string key may be null and forms a separate key space;
            // see Equals.
            if (null == type) throw new ArgumentNullException("type");
            // Only the handle is kept. Type resolves it back to a Type on every access.
            this.typeHandle = type.TypeHandle;
            this.key = key;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the type.
        /// </summary>
        /// <value>The type.</value>
        public Type Type
        {
            get { return Type.GetTypeFromHandle(this.typeHandle); }
        }

        /// <summary>
        /// Gets the (optional) key.
        /// </summary>
        /// <value>The key.</value>
        public String Key
        {
            get { return key; }
        }

        #endregion
        
        #region Overrides of ValueType

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. </returns>
        public override int GetHashCode()
        {
            // This must agree with Equals: keys that compare equal produce the same hash. String
            // hashes are randomized per process in .NET, so these hash codes must not be
            // persisted.
            if (this.Key == null)
                return this.typeHandle.GetHashCode();
            else
                return this.typeHandle.GetHashCode() ^ this.Key.GetHashCode();
        }

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <returns>
        /// true if <paramref name="obj"/> and this instance are the same type and represent the same value; otherwise, false.
        /// </returns>
        /// <param name="obj">Another object to compare to. </param><filterpriority>2</filterpriority>
        public override bool Equals(object obj)
        {
            // Only a boxed UserTagKey can be equal; null and any other object give false.
            if (obj is UserTagKey)
            {
                return this.Equals((UserTagKey) obj);
            }

            return false;
        }

        /// <summary>
        /// The method indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other"/> parameter; otherwise, false.
        /// </returns>
        /// <param name="other">An object to compare with this object.</param>
        public bool Equals(UserTagKey other)
        {
            // A null key never matches a non-null key, even for the same type. For example,
            // (typeof(Foo), null) and (typeof(Foo), "a") are two separate entries.
            if (this.Key == null)
            {
                // Check only type handle
                if (other.Key == null)
                    return this.typeHandle.Equals(other.typeHandle);
                else
                    return false;
            }
            else
            {
                // Check key value and type handle
                if (other.Key == null)
                    return false;
                // string.Equals compares ordinally and is case-sensitive. So (typeof(Foo), "a")
                // differs from (typeof(Foo), "A") and from (typeof(Bar), "a").
                if (this.typeHandle.Equals(other.typeHandle) && this.Key.Equals(other.Key))
                    return true;
            }
            return false;
        }
        #endregion
    }
}

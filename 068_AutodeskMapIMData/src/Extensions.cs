using System;
using System.Reflection;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Provider.Common;
using Autodesk.Map.IM.Exception;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Data
{
    #region Attach external data to connections

    /// <content>
    /// Contains extensions methods that supports attaching external data to connections.
    /// </content>
    public static partial class Extensions
    {
        /// <summary>
        /// Registers an <see cref="IDbSpecificType"/> on a particular <see cref="Connection"/>.
        /// </summary>
        /// <typeparam name="T">The <see cref="Type"/> of the type to register (typically an interface).</typeparam>
        /// <typeparam name="U">The implementation <see cref="Type"/> to register for <see cref="T"/>.</typeparam>
        /// <param name="connection">The <see cref="CommonConnection"/> on which to register the type.</param>
        /// <param name="replaceExisting">If an existing type for <see cref="T"/> is already registered for <paramref name="connection"/>,
        /// specify whether to replace it.</param>
        /// <returns>
        /// True if the type was registered on the <paramref name="connection"/> otherwise false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="connection"/> is <c>null</c>.
        /// </exception>
        public static bool RegisterDbSpecificType<T, U>([NotNull] this CommonConnection connection, bool replaceExisting)
            where T : IDbSpecificType
            where U : T, new()
        {
            // The connection is checked before anything is built, so a null receiver fails with an
            // argument error rather than a null reference inside AttachData.
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            // The key wraps only the registered type T, so T alone identifies the slot on the
            // connection; registering a second implementation for the same T competes with the
            // first, and replaceExisting decides which one wins.
            DbSpecifiyTypeKey key = new DbSpecifiyTypeKey(typeof(T));
            // Only the implementation type is stored here, not an instance; U is constructed
            // through its parameterless constructor the first time the value is read, and the
            // new() constraint guarantees that constructor exists.
            DbSpecifiyTypeValue value = new DbSpecifiyTypeValue(typeof(U)); // avoid uninitialized instantiation during first access
            // The return value reports whether AttachData accepted the entry, which depends on
            // replaceExisting when T is already registered.
            return connection.AttachData(key, value, replaceExisting);
        }

        /// <summary>
        /// Registers an <see cref="IDbSpecificType"/> instance on a particular <see cref="Connection"/>.
        /// </summary>
        /// <typeparam name="T">The <see cref="Type"/> of the type to register (typically an interface).</typeparam>
        /// <param name="connection">The connection on which to register the type instance.</param>
        /// <param name="instance">The implementation instance to register.</param>
        /// <param name="replaceExisting">If an existing type for <see cref="T"/> is already registered for <paramref name="connection"/>,
        /// specify whether to replace it.</param>
        /// <returns>
        /// True if the type was registered on the <paramref name="connection"/> otherwise false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="connection"/> is <c>null</c> or if <paramref name="instance"/> is <c>null</c>.
        /// </exception>
        public static bool RegisterDbSpecificInstance<T>([NotNull] this CommonConnection connection,
            [NotNull] IDbSpecificType instance, bool replaceExisting)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));
            // An instance registration is checked for null here because the stored value later
            // gets cast to T; a null would only come back out as a null instance.
            if (instance == null)
                throw new ArgumentNullException(nameof(instance));

            // The key uses T, not the runtime type of the instance, so lookups must ask for
            // exactly the same T that was used to register.
            DbSpecifiyTypeKey key = new DbSpecifiyTypeKey(typeof(T));
            DbSpecifiyTypeValue value = new DbSpecifiyTypeValue(instance);
            return connection.AttachData(key, value, replaceExisting);
        }

        /// <summary>
        /// Attempts to retrieve the implementation instance registered on a particular <see cref="CommonConnection"/>
        /// for the specified <see cref="Type"/>.
        /// </summary>
        /// <typeparam name="T">The <see cref="Type"/> for which to retrieve the implementation instance.</typeparam>
        /// <param name="connection">The <see cref="Connection"/> from which to retrieve the implementation instance.</param>
        /// <param name="instance">Receives the instance that was retrieved, or the default(<typeparamref name="T"/>)
        /// if an instance is not found.</param>
        /// <returns>
        /// True if a <typeparamref name="T"/> implementation instance is registered on the <see cref="CommonConnection"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="connection"/> is <c>null</c>.
        /// </exception>
        public static bool TryGetDbSpecificInstance<T>([NotNull] this CommonConnection connection, out T instance)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            // Lookup builds an equal key from typeof(T); because DbSpecifiyTypeKey compares by
            // type, this finds an entry registered with the same T even though it is a different
            // struct value.
            DbSpecifiyTypeKey key = new DbSpecifiyTypeKey(typeof(T));
            object value;
            if (!connection.TryGetAttachedData(key, out value))
            {
                // When nothing is registered, instance is set to default(T), which is null for
                // interfaces, and false is returned so callers can tell "absent" from a real
                // value.
                instance = default(T);
                return false;
            }
            // Reading Value may construct the implementation on first access; the cast to T throws
            // InvalidCastException if an instance registered under T does not actually implement
            // T.
            instance = (T)((DbSpecifiyTypeValue)value).Value;
            return true;
        }

        /// <summary>
        /// Registers an <see cref="IDbSpecificType"/> on a particular <see cref="Connection"/>.
        /// </summary>
        /// <typeparam name="T">The <see cref="Type"/> of the type to register (typically an interface).</typeparam>
        /// <typeparam name="U">The implementation <see cref="Type"/> to register for <see cref="T"/>.</typeparam>
        /// <param name="connection">The connection on which to register the type.</param>
        /// <param name="replaceExisting">If an existing type for <see cref="T"/> is already registered for <paramref name="connection"/>,
        /// specify whether to replace it.</param>
        /// <returns>
        /// True if the type was registered on the <paramref name="connection"/> otherwise false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="connection"/> is <c>null</c>.
        /// </exception>
        public static bool RegisterDbSpecificType<T, U>([NotNull] this Connection connection, bool replaceExisting)
            where T : IDbSpecificType
            where U : T, new()
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            // Same key scheme as the CommonConnection overload, so both connection kinds share one
            // registration rule per type T.
            DbSpecifiyTypeKey key = new DbSpecifiyTypeKey(typeof(T));
            DbSpecifiyTypeValue value = new DbSpecifiyTypeValue(typeof(U)); // avoid uninitialized instantiation during first access
            return connection.AttachData(key, value, replaceExisting);
        }

        /// <summary>
        /// Registers an <see cref="IDbSpecificType"/> instance on a particular <see cref="Connection"/>.
        /// </summary>
        /// <typeparam name="T">The <see cref="Type"/> of the type to register (typically an interface).</typeparam>
        /// <param name="connection">The connection on which to register the type instance.</param>
        /// <param name="instance">The implementation instance to register.</param>
        /// <param name="replaceExisting">If an existing type for <see cref="T"/> is already registered for <paramref name="connection"/>,
        /// specify whether to replace it.</param>
        /// <returns>
        /// True if the type was registered on the <paramref name="connection"/> otherwise false.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="connection"/> is <c>null</c> or if <paramref name="instance"/> is <c>null</c>.
        /// </exception>
        public static bool RegisterDbSpecificInstance<T>([NotNull] this Connection connection, [NotNull] IDbSpecificType instance, bool replaceExisting)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));
            if (instance == null)
                throw new ArgumentNullException(nameof(instance));

            DbSpecifiyTypeKey key = new DbSpecifiyTypeKey(typeof(T));
            DbSpecifiyTypeValue value = new DbSpecifiyTypeValue(instance);
            return connection.AttachData(key, value, replaceExisting);
        }

        /// <summary>
        /// Attempts to retrieve the implementation instance registered on a particular <see cref="Connection"/>
        /// for the specified <see cref="Type"/>.
        /// </summary>
        /// <typeparam name="T">The <see cref="Type"/> for which to retrieve the implementation instance.</typeparam>
        /// <param name="connection">The connection from which to retrieve the implementation instance.</param>
        /// <param name="instance">Receives the instance that was retrieved, or the default(<typeparamref name="T"/>)
        /// if an instance is not found.</param>
        /// <returns>
        /// True if a <typeparamref name="T"/> implementation instance is registered on the <see cref="Connection"/>.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="connection"/> is <c>null</c>.
        /// </exception>
        public static bool TryGetDbSpecificInstance<T>([NotNull] this Connection connection, out T instance)
        {
            if (connection == null)
                throw new ArgumentNullException(nameof(connection));

            DbSpecifiyTypeKey key = new DbSpecifiyTypeKey(typeof(T));
            object value;
            if (!connection.TryGetAttachedData(key, out value))
            {
                instance = default(T);
                return false;
            }
            // Same first-access construction and cast rule as the CommonConnection overload.
            instance = (T)((DbSpecifiyTypeValue)value).Value;
            return true;
        }

        #region Inner Types

        /// <summary>
        /// Key used to attach data to a connection; equality and hash code depend only on the
        /// wrapped Type, so two keys built from the same type are interchangeable.
        /// </summary>
        private struct DbSpecifiyTypeKey
        {
            private readonly Type type;

            public DbSpecifiyTypeKey(Type type)
            {
                this.type = type;
            }

            public Type Type
            {
                get
                {
                    return type;
                }
            }

            public override bool Equals(object obj)
            {
                if (!(obj is DbSpecifiyTypeKey))
                    return false;
                DbSpecifiyTypeKey other = (DbSpecifiyTypeKey)obj;
                // A key holding a null type equals only another key holding a null type; that case
                // also hashes to 0, which keeps Equals and GetHashCode consistent.
                if (Type == null)
                    return other.Type == null;
                if (other.Type == null)
                    return false;
                return Type.Equals(other.Type);
            }

            public override int GetHashCode()
            {
                if (Type != null)
                    return Type.GetHashCode();
                return 0;
            }
        }

        // The value is both the way that the user specifies the type to register (i.e. the instance for
        // a pre-instantiated object or the Type for the CommonConnection will construct on demand) and the way that
        // the value is cached on the CommonConnection (we need to store it back in some form to make distinguishing that
        // we should be caching if for cached data).
        private class DbSpecifiyTypeValue
        {
            /// <summary>
            /// Holds either a Type still waiting to be constructed or the IDbSpecificType instance
            /// itself; after the first read of Value it holds an instance.
            /// </summary>
            private object value;

            public DbSpecifiyTypeValue(Type type)
            {
                this.value = type;
            }

            public DbSpecifiyTypeValue(IDbSpecificType value)
            {
                this.value = value;
            }

            public IDbSpecificType Value
            {
                get
                {
                    Type type = value as Type;
                    if (type != null)
                    {
                        // The Type is constructed with its public parameterless constructor; if
                        // two threads read at the same time, each may build its own instance here.
                        IDbSpecificType instance = (IDbSpecificType)type.GetConstructor(Type.EmptyTypes).Invoke(null);
                        // Only the first thread swaps its instance in, and only while the field
                        // still holds the original Type; a thread that loses discards its own
                        // instance and returns the stored one, so every caller sees one shared
                        // instance.
                        System.Threading.Interlocked.CompareExchange(ref value, instance, type);
                    }
                    // The field now holds an instance, either from registration, from this call or
                    // from a concurrent call, so the cast always receives an IDbSpecificType.
                    return (IDbSpecificType)value;
                }
            }
        }

        #endregion
    }

    #endregion
}

using System;
using System.ComponentModel;

namespace Autodesk.DataManagement.Client.Framework.Services
{
    /// <summary>
    /// Interface to service shared cache
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never),
     Browsable(false)]
    public interface ICacheService
    {
        /// <summary>
        /// Determines whether the <see cref="ICacheService" /> contains
        /// an <see cref="Object" /> with the given key value.
        /// </summary>
        /// <param name="key">The key value</param>
        /// <returns><c>true</c> if an <see cref="Object" />  with the given key
        /// <param name="key">exists</param> in the cache; otherwise <c>false</c>.</returns>
        bool Contains(string key);

        /// <summary>ss
        /// Gets the associated <see cref="Object" /> with the given key value.
        /// </summary>
        /// <param name="key">The key value</param>
        /// <returns>The associated <see cref="Object" /> if it exists; otherwise <c>null</c></returns>
        object Get(string key);

        /// <summary>
        /// Removes the associated <see cref="Object" /> with the given key value.
        /// </summary>
        /// <param name="key">The key value</param>
        void Remove(string key);

        /// <summary>
        /// Add a <see cref="Object" />
        /// </summary>
        /// <param name="key">The lookup key</param>
        /// <param name="current">The <see cref="Object" /> to be cached</param>
        /// <param name="dependencyKeys">Dependencies on other cached items. Can be <c>null</c>.</param>
        /// <param name="absoluteExpiration">Absolute expiration date/time. Can be <c>null</c>.</param>
        /// <param name="slidingExpiration">Sliding expiration time interval. Can be <c>null</c>.</param>
        void Insert(string key,
            object current,
            string[] dependencyKeys = null,
            DateTime? absoluteExpiration = null,
            TimeSpan? slidingExpiration = null);
    }
}

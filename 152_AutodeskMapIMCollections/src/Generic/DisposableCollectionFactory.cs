using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// Use the factory methods to create <see cref="IDisposableCollection{T}"/> collections.
    /// </summary>
    public static class DisposableCollectionFactory<T> where T : IDisposable
    {
        /// <summary>
        /// Creates an <see cref="IDisposableCollection{T}"/> based on a default <see cref="ICollection{T}"/>.
        /// </summary>
        [NotNull]
        public static IDisposableCollection<T> Create<U>([NotNull] U defaultCollection, bool forceDisposeAll) where U : ICollection<T>
        {
            if (defaultCollection == null) throw new ArgumentNullException("defaultCollection");

            return new DisposableCollectionWrapper<T>(defaultCollection, forceDisposeAll);
        }

        /// <summary>
        /// Creates an <see cref="IDisposableCollection{T}"/> with the items of the <see cref="ICollection"/> <paramref name="disposablesCollection"/> and sets it as the wrapped
        /// collection.
        /// </summary>
        /// <param name="toBeWrappedEmpty">A collection of type <see cref="ICollection{T}"/> which will be wrapped as the underlying collection.</param>
        /// <param name="forceDisposeAll">If <c>true</c>, even the items which are not yet in the internal collection will be disposed so they don't have to be added first.</param>
        [NotNull]
        public static IDisposableCollection<T> Create([NotNull] ICollection disposablesCollection,
                                                      [NotNull] ICollection<T> toBeWrappedEmpty,
                                                      bool forceDisposeAll)
        {
            if (disposablesCollection == null) throw new ArgumentNullException("disposablesCollection");
            if (toBeWrappedEmpty == null) throw new ArgumentNullException("toBeWrappedEmpty");

            // Items are added in the order disposablesCollection enumerates them.
            foreach (object disposable in disposablesCollection)
            {
                // A null item is let through and added like any T, so the wrapped collection may
                // end up holding nulls.
                if (disposable == null || disposable is T)
                {
                    toBeWrappedEmpty.Add((T) disposable);
                }
                else
                {
                    // Items added before a mismatching item stay in toBeWrappedEmpty when this
                    // throws, so the caller's collection is left partly filled.
                    throw new ArgumentException(String.Format("The list passed in contains at least one item of type '{0}' - expected it to be of type '{1}', however",
                                                              disposable.GetType().Name, typeof (T).Name),
                                                "disposablesCollection");
                }
            }

            // forceDisposeAll is passed on unchanged; the wrapper, not this factory, acts on it.
            return new DisposableCollectionWrapper<T>(toBeWrappedEmpty, forceDisposeAll);
        }
    }
}

using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Tools.Extensions
{
    /// <summary>
    /// Possibility to repeat first element if needed (preserve current) but raise new enumeration when
    /// <see cref="IEnumerable.GetEnumerator"/> or <see cref="IEnumerable{T}.GetEnumerator"/> is called.
    /// </summary>
    /// <typeparam name="TSource">The type of the source.</typeparam>
    public class RepeatCurrentEnumerable<TSource> : IEnumerable<TSource>
    {
        /// <summary>
        /// The enumerator
        /// </summary>
        RepeatCurrentEnumerator<TSource> enumerator;

        /// <summary>
        /// Gets the source enumerable.
        /// </summary>
        /// <value>The source.</value>
        public IEnumerable<TSource> Source { get; private set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="RepeatCurrentEnumerable{TSource}"/> class.
        /// </summary>
        /// <param name="sources">The sources.</param>
        internal RepeatCurrentEnumerable(IEnumerable<TSource> sources)
        {
            Source = sources;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection. When current enumerable has not been enumerated yet,
        /// the same enumerator is returned allowing to call <see cref="IEnumerator.MoveNext"/> as first call. When enumeration
        /// already started, the source enumerable is called.
        /// </summary>
        /// <returns>
        /// An enumerator that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<TSource> GetEnumerator()
        {
            // The first call opens the source and keeps its enumerator so that the first item can
            // be returned again.
            if (enumerator == null)
            {
                var sourceEnumerator = Source.GetEnumerator();
                enumerator = new RepeatCurrentEnumerator<TSource>(sourceEnumerator);
            }
            else if (enumerator.SourceEnumerator != null)
            {
                // The second call wraps the same, already moved source enumerator so that its
                // first MoveNext hands back the current item without advancing.
                enumerator = new RepeatCurrentEnumerator<TSource>(enumerator.SourceEnumerator, true);
            }
            else
            {
                // Once that enumerator has been disposed, further calls start fresh on the source.
                return Source.GetEnumerator();
            }

            return enumerator;
        }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An enumerator that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}

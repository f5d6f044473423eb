using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Tools.Extensions
{
    /// <summary>
    /// This is a lazy sequence of chunks; all chunks share one source enumerator.
    /// </summary>
    internal class SplitEnumerable<T> : IEnumerable<IEnumerable<T>>
    {
        /// <summary>
        /// The condition
        /// </summary>
        readonly Func<T, T, int, bool> condition;

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitEnumerable{T}"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="condition">The condition.</param>
        internal SplitEnumerable(IEnumerable<T> source, Func<T, T, int, bool> condition)
        {
            Source = source;
            this.condition = condition;
        }

        /// <summary>
        /// Gets the source.
        /// </summary>
        /// <value>The source.</value>
        public IEnumerable<T> Source { get; private set; }

        /// <summary>
        /// Gets the condition.
        /// </summary>
        /// <value>The condition.</value>
        public Func<T, T, int, bool> Condition { get { return condition; } }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>
        /// An enumerator that can be used to iterate through the collection.
        /// </returns>
        public IEnumerator<IEnumerable<T>> GetEnumerator()
        {
            // Each enumeration opens a new source enumerator.
            return new SplitSourceEnumerator<T>(Source.GetEnumerator(), condition);
        }

        /// <summary>
        /// Returns an enumerator that iterates through a collection.
        /// </summary>
        /// <returns>
        /// An <see cref="T:System.Collections.IEnumerator" /> object that can be used to iterate through the collection.
        /// </returns>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// This returns the same child enumerable object for every chunk; it must be read before the
    /// next MoveNext.
    /// </summary>
    internal class SplitSourceEnumerator<T> : IEnumerator<IEnumerable<T>>
    {
        /// <summary>
        /// The split enumerator
        /// </summary>
        SplitItemEnumerator<T> splitEnumerator;

        /// <summary>
        /// Initializes a new instance of the <see cref="SplitSourceEnumerator{T}"/> class.
        /// </summary>
        /// <param name="enumerator">The enumerator.</param>
        /// <param name="condition">The condition.</param>
        internal SplitSourceEnumerator(IEnumerator<T> enumerator, Func<T, T, int, bool> condition)
        {
            splitEnumerator = new SplitItemEnumerator<T>(enumerator, condition);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value><c>true</c> if disposed; otherwise, <c>false</c>.</value>
        public bool Disposed { get; private set; }

        /// <summary>
        /// Releases all unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            if (Disposed)
            {
                return;
            }

            if (splitEnumerator != null)
            {
                splitEnumerator.Dispose(true);
            }

            Disposed = true;
        }

        /// <summary>
        /// 
        /// Advances the enumerator to the next element of the collection.
        /// </summary>
        /// <returns>
        /// <see langword="true" /> if the enumerator was successfully advanced to the next element; <see langword="false" /> if the enumerator has passed the end of the collection.
        /// </returns>
        public bool MoveNext()
        {
            if (Disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // Disposing the child with true releases the shared source, and the chunks cannot be
            // used after that.
            if (splitEnumerator.disposed)
            {
                throw new ObjectDisposedException(GetType().Name, "Child enumerator was disposed with parameter true SplitItemEnumerator.Dispose(true)");
            }

            if (splitEnumerator.EnumeratorEnd)
            {
                return false;
            }

            // An index of -1 means nothing has been read yet, so the first chunk starts with the
            // first source move.
            if (splitEnumerator.CurrentIndex == -1)
            {
                return splitEnumerator.MoveNext();
            }

            // The last chunk stopped on an item that meets the condition, and that item begins the
            // new chunk.
            if (splitEnumerator.ConditionEnd)
            {
                splitEnumerator.ResetState();
                return true;
            }

            // Any part of the current chunk the caller did not read is skipped here, so chunks
            // stay aligned with the source.
            splitEnumerator.MoveToEnd();
            splitEnumerator.ResetState();
            return !splitEnumerator.EnumeratorEnd;
        }

        /// <summary>
        /// Sets the enumerator to its initial position, which is before the first element in the collection.
        /// </summary>
        public void Reset()
        {
            if (Disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            // The source enumerator is reused after Reset, so a source that does not support Reset
            // throws here.
            splitEnumerator.enumerator.Reset();
            splitEnumerator = new SplitItemEnumerator<T>(splitEnumerator.enumerator, splitEnumerator.Condition);
        }

        /// <summary>
        /// Gets the element in the collection at the current position of the enumerator.
        /// </summary>
        /// <value>The current.</value>
        public IEnumerable<T> Current { get { return splitEnumerator; } }

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        object IEnumerator.Current { get { return Current; } }
    }
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Tools.Extensions
{
    /// <summary>
    /// Enumerates one run of a shared source enumerator and is its own enumerable. Each
    /// GetEnumerator call moves on to the next run, so the runs must be consumed in order and from
    /// one thread of control at a time.
    /// </summary>
    internal class SplitItemEnumerator<T> : IEnumerator<T>, IEnumerable<T>
    {
        readonly object enumeratorLock = new object();

        /// <summary>
        /// Shared with the outer splitting code. Disposing this object normally leaves it open, and
        /// only Dispose(true) disposes it.
        /// </summary>
        internal readonly IEnumerator<T> enumerator;
        /// <summary>
        /// Item read just before the current one. It is passed to Condition as the second argument,
        /// and it is default(T) at the start of each run.
        /// </summary>
        private T previous;

        /// <summary>
        /// Set when a new run starts on the item that ended the previous run. That item is already
        /// current on the source, so the next MoveNext must return it without advancing.
        /// </summary>
        private bool skipFirst;

        internal bool disposed;
        private bool currentDisposed;

        public SplitItemEnumerator(IEnumerator<T> enumerator, Func<T, T, int, bool> condition)
        {
            Condition = condition;
            // Starts at -1 so that the first ResetState, which adds CurrentIndex (-1), leaves it
            // at -2 before any item is read. Later runs add the length of the previous run.
            StartIndex = -1;
            this.enumerator = enumerator;
            CurrentIndex = -1;

            disposed = false;
            CurrentDisposed = false;
        }

        public Func<T, T, int, bool> Condition { get; private set; }

        /// <summary>
        /// Index of the start of the last iteration.
        /// </summary>
        public int StartIndex { get; private set; }

        /// <summary>
        /// True if the condition has been evaluated as true at the current position causing the end of the enumerator.
        /// </summary>
        public bool ConditionEnd { get; private set; }

        /// <summary>
        /// True if the end position of the enumerator was reached.
        /// </summary>
        public bool EnumeratorEnd { get; private set; }

        public int CurrentIndex { get; private set; }

        /// <summary>
        /// Returns true if disposed or currentDisposed is true.
        /// </summary>
        public bool Disposed
        {
            get
            {
                return this.disposed || this.currentDisposed;
            }
        }

        internal bool CurrentDisposed
        {
            get
            {
                return this.currentDisposed;
            }

            private set
            {
                this.currentDisposed = value;
            }
        }

        /// <summary>
        /// Disposes only the actual enumeration and not the complete enumerator that splits the items. 
        /// </summary>
        public void Dispose()
        {
            // Ends only the current run, so a foreach over one run does not close the shared
            // source enumerator.
            this.Dispose(false);
        }

        internal void Dispose(bool disposing)
        {
            if (this.disposed)
            {
                return;
            }

            // Marked first so that even a partial dispose makes further MoveNext calls on this run
            // throw.
            this.CurrentDisposed = true;
            if (disposing)
            {
                // The source is disposed under the lock so this cannot interleave with a MoveNext
                // that is running on it.
                lock (this.enumeratorLock)
                {
                    this.enumerator.Dispose();
                    this.disposed = true;
                }
            }
        }

        /// <summary>
        /// Moves the enumerator to the next position. Has to be called before the access to the "Current" item.
        /// Returns true if the next item is not the end of the enumerator and the end condition is not fulfilled; otherwise returns false.
        /// </summary>
        public bool MoveNext()
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException(typeof(SplitSourceEnumerator<T>).Name);
            }

            if (this.CurrentDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            lock (this.enumeratorLock)
            {
                // Replays the source from its start, because IEnumerator.Reset on a split run
                // cannot rewind only the run. This costs StartIndex + 1 MoveNext calls.
                if (this.IsReset)
                {

                    log4net.LogManager.GetLogger(this.GetType()).Warn("SplitItemEnumerator has been reseted. All items has to be iterated again until the current position!!");

                    this.enumerator.Reset();
                    bool enumeratorMove = true;
                    // Advances up to and including the item at StartIndex. If the source is
                    // shorter, the run is reported as empty.
                    for (int i = 0; i <= this.StartIndex && enumeratorMove; i++)
                    {
                        enumeratorMove = this.enumerator.MoveNext();
                    }

                    if (!enumeratorMove)
                    {
                        return false;
                    }

                    this.CurrentIndex = -1;
                    this.previous = default(T);
                    this.ConditionEnd = false;
                    this.IsReset = false;
                }

                // This applies only on the first MoveNext of a run that follows another run.
                // CurrentIndex is 0 there because ResetState set it, and the boundary item is
                // returned as the first item of the run.
                var wasSkipFirst = this.skipFirst && this.CurrentIndex == 0;
                if (wasSkipFirst)
                {
                    this.skipFirst = false;
                    this.previous = this.Current;
                    return true;
                }

                // Stored so that MoveToEnd and the outer splitter can tell the end of the source
                // apart from the end of a run caused by the condition.
                this.EnumeratorEnd = !this.enumerator.MoveNext();

                this.CurrentIndex++;

                if (this.EnumeratorEnd)
                {
                    return false;
                }

                // The condition is never tested on the first item of a run. With no preceding item
                // there is nothing to compare it with.
                if (this.CurrentIndex != 0)
                {
                    // The argument order is (current, previous, index). When this returns true,
                    // the current item is left on the source to start the next run.
                    this.ConditionEnd = this.Condition(this.Current, this.previous, this.CurrentIndex);
                }

                this.previous = this.Current;
                return !this.ConditionEnd;
            }
        }

        /// <summary>
        /// Drains the rest of the current run so that the source is positioned at the next
        /// boundary. The disposed flag is lifted for the drain and then restored, even if MoveNext
        /// throws.
        /// </summary>
        internal void MoveToEnd()
        {
            lock (this.enumeratorLock)
            {
                bool isCurrentDisposed = this.CurrentDisposed;
                try
                {
                    this.CurrentDisposed = false;
                    while (!this.ConditionEnd && !this.EnumeratorEnd)
                    {
                        this.MoveNext();
                    }
                }
                finally
                {
                    this.CurrentDisposed = isCurrentDisposed;
                }
            }
        }

        /// <summary>
        /// Prepares the next run. For example, if the previous run ended when CurrentIndex was 3,
        /// StartIndex grows by 3 and the boundary item is replayed as index 0.
        /// </summary>
        internal void ResetState()
        {
            if (this.disposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            this.StartIndex += this.CurrentIndex;
            this.CurrentDisposed = false;
            this.ConditionEnd = false;
            // This is false only before the first run, when nothing has been read yet. Later runs
            // must start on the item that is already current.
            this.skipFirst = this.CurrentIndex != -1;
            this.CurrentIndex = 0;
            this.previous = default(T);
            this.IsReset = false;
        }

        public bool IsReset { get; private set; }

        /// <summary>
        /// Resets the enumeration. Means, all items have to be iterated from the first item.
        /// </summary>
        public void Reset()
        {
            // Only flags the reset. The expensive replay is deferred to the next MoveNext.
            if (this.disposed || this.currentDisposed)
            {
                throw new ObjectDisposedException(this.GetType().Name);
            }

            this.IsReset = true;
        }

        public T Current
        {
            get
            {
                return this.enumerator.Current;
            }
        }

        object IEnumerator.Current
        {
            get { return this.Current; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            // Each call starts a new run, so enumerating this object twice does not repeat the
            // same items.
            this.ResetState();
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}

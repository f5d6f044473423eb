/*
 * Walks a TakeoffVariableCollection by position, reading its cell count on each step and fetching
 * each item by index. Reset puts the cursor before the first item, so MoveNext must be called
 * before Current is read.
 */
using System;
using System.Collections;

namespace Autodesk.Pelvotor.Api.Takeoff
{
    internal partial class TakeoffVariableCollectionEnumerator : IEnumerator, IDisposable
    {
        internal TakeoffVariableCollectionEnumerator(TakeoffVariableCollection collection)
        {
            this.m_collection = collection;
            this.Reset();
        }

        private void dec()
        {
        }

        public virtual bool MoveNext()
        {
            this.m_index++;
            // The count is read again on every step, so a collection that shrinks during the walk
            // ends it early.
            return this.m_index < this.m_collection.GetNumCells();
        }

        public virtual void Reset()
        {
            this.m_index = -1;
        }

        object IEnumerator.Current
        {
            get
            {
                // Example: with 3 cells, indices 0 to 2 return items, while -1 (before MoveNext)
                // or 3 (past the end) throws InvalidOperationException.
                if (this.m_index >= 0)
                {
                    int index = this.m_index;
                    if (index < this.m_collection.GetNumCells())
                    {
                        return this.m_collection.GetItem(index);
                    }
                }
                throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// Typed form of the item the non-generic Current returns, with the same bounds checks.
        /// </summary>
        public virtual TakeoffVariable Current
        {
            get
            {
                if (this.m_index >= 0)
                {
                    int index = this.m_index;
                    if (index < this.m_collection.GetNumCells())
                    {
                        return this.m_collection.GetItem(index);
                    }
                }
                throw new InvalidOperationException();
            }
        }

        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            this.Dispose(true);
            // Runs the virtual cleanup hook first, then keeps the runtime from finalizing this
            // object.
            GC.SuppressFinalize(this);
        }
    }
}

/*
 * Walks a TakeoffVariableCollection by position, reading the cell count with GetNumCells and each
 * item with GetItem. The constructor calls Reset, so the position starts at -1 and MoveNext must
 * succeed before Current is read. Both Current getters throw InvalidOperationException outside the
 * valid range. Dispose only suppresses finalization.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
namespace Autodesk.Pelvotor.Api.Takeoff
{
    partial class TakeoffVariableCollectionEnumerator : IEnumerator<TakeoffVariable>
    {
        private void dus()
        {

        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool MoveNext()
        {
            // Increments first and then compares with the current count, so from -1 the first call
            // checks position 0; with three cells, calls return true three times and then false at
            // position 3.
            m_index++;
            bool result = m_index < m_collection.GetNumCells();
            // Keeps this enumerator reachable until after the count has been read.
            GC.KeepAlive(this);
            return result;
        }

        public virtual void Reset()
        {
            m_index = -1;
        }

        object IEnumerator.Current
        {
            get
            {
                // Fails before the first MoveNext at -1 and once the position reaches the count.
                if (m_index >= 0)
                {
                    int index = m_index;
                    if (index < m_collection.GetNumCells())
                    {
                        TakeoffVariable result = m_collection.GetItem(index);
                        GC.KeepAlive(this);
                        return result;
                    }
                }
                throw new InvalidOperationException();
            }
        }

        public virtual TakeoffVariable Current
        {
            get
            {
                if (m_index >= 0)
                {
                    int index = m_index;
                    if (index < m_collection.GetNumCells())
                    {
                        TakeoffVariable result = m_collection.GetItem(index);
                        GC.KeepAlive(this);
                        return result;
                    }
                }
                throw new InvalidOperationException();
            }
        }

        internal TakeoffVariableCollectionEnumerator(TakeoffVariableCollection collection)
        {
            m_collection = collection;
            Reset();
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

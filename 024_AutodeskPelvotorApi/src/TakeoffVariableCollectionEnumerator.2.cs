/*
 * Walks a TakeoffVariableCollection by index, asking the collection for its cell count on every
 * step and fetching an item only when Current is read. The cursor starts before the first item, so
 * MoveNext must be called before Current returns anything.
 */
using System;
using System.Collections.Generic;
using Autodesk.Pelvotor.Api.Takeoff;

internal partial class TakeoffVariableCollectionEnumerator : IEnumerator<TakeoffVariable>
{
    public virtual bool MoveNext()
    {
        // Advancing before the bounds check makes the first call move from -1 to 0; with zero
        // cells it returns false at once.
        m_index = m_index + 1;
        bool i = m_index < m_collection.GetNumCells();
        // Keeps this enumerator reachable until the count has been read.
        GC.KeepAlive(this);
        return i;
    }

    public virtual void Reset()
    {
        m_index = -1;
    }

    object System.Collections.IEnumerator.Current
    {
        get
        {
            if (m_index >= 0)
            {
                int i = m_index;
                if (i < m_collection.GetNumCells())
                {
                    TakeoffVariable n = m_collection.GetItem(i);
                    GC.KeepAlive(this);
                    return n;
                }
            }

            throw new InvalidOperationException();
        }
    }

    public virtual TakeoffVariable Current
    {
        get
        {
            // Index -1 (before MoveNext or after Reset) or an index at or past the count throws.
            if (m_index >= 0)
            {
                int i = m_index;
                if (i < m_collection.GetNumCells())
                {
                    TakeoffVariable n = m_collection.GetItem(i);
                    GC.KeepAlive(this);
                    return n;
                }
            }

            throw new InvalidOperationException();
        }
    }

    internal TakeoffVariableCollectionEnumerator(TakeoffVariableCollection collection)
    {
        m_collection = collection;
        // Puts the cursor at -1, before the first item.
        Reset();
    }

    protected virtual void Dispose(bool disposing)
    {
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

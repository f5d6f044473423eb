/*
 * Walks a TakeoffVariableCollection by position as an enumerator. Reset puts m_index at -1,
 * MoveNext advances it and reports whether it is still below GetNumCells, and both Current getters
 * fetch the item at that index. Current throws InvalidOperationException when read before the
 * first MoveNext or after the end.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Api.Takeoff;

internal partial class TakeoffVariableCollectionEnumerator
{
    private void dut()
    {
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool MoveNext()
    {
        m_index++;
        // The count is read again on every call. For example, with 3 cells, the index moves to 0,
        // 1 and 2 and returns true, then moves to 3 and returns false.
        bool flag = m_index < m_collection.GetNumCells();
        // Keeps this enumerator reachable until the count check has finished.
        GC.KeepAlive(this);
        return (byte)(flag ? 1 : 0) != 0;
    }

    public virtual void Reset()
    {
        // -1 means "before the first item", so the first MoveNext lands on index 0.
        m_index = -1;
    }

    object System.Collections.IEnumerator.Current
    {
        get
        {
            if (m_index >= 0)
            {
                int num = m_index;
                if (num < m_collection.GetNumCells())
                {
                    TakeoffVariable result = m_collection.GetItem(num);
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
                int num = m_index;
                if (num < m_collection.GetNumCells())
                {
                    TakeoffVariable result = m_collection.GetItem(num);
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
        // Sets the start position, so Current throws until MoveNext is called.
        Reset();
    }

    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
    {
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
        GC.KeepAlive(this);
    }
}

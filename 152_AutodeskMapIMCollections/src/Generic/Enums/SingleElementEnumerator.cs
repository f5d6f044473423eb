/*
 * Enumerates exactly one given item through a small byte state machine: MoveNext goes from not
 * started to on the item and returns true, then to finished and returns false. Current is valid
 * only while on the item. Reset returns to not started from any state except disposed. Dispose
 * drops the item and makes later MoveNext, Current and Reset throw.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;


namespace Autodesk.Map.IM.Collections.Generic.Enums;


public sealed class SingleElementEnumerator<T> : IEnumerator<T>
{

    /// <summary>
    /// The item may be null or default; it is still yielded as the single element rather than
    /// treated as an empty sequence.
    /// </summary>
    public SingleElementEnumerator(T item)
    {
        this.item = item;
    }

    
    private const byte NOT_STARTED = 0;
    private const byte ON_ITEM = 1;
    private const byte FINISHED = 2;
    private const byte DISPOSED = 3;
    private byte state;
    private T item;


    [CanBeNull]
    public T Current
    {
        get 
        {
            if (this.state == ON_ITEM)
                return this.item;
            else if (this.state == NOT_STARTED)
                throw new InvalidOperationException("Need to call MoveNext() before Current.");
            else if (this.state == FINISHED)
                throw new InvalidOperationException("May not call Current after MoveNext() returned false.");
            else
                throw new ObjectDisposedException(nameof(SingleElementEnumerator<T>));
        }
    }


    object IEnumerator.Current => Current;


    public bool MoveNext()
    {
        if (this.state == NOT_STARTED)
        {
            this.state = ON_ITEM;
            return true;
        }
        else if (this.state == ON_ITEM)
        {
            // A second MoveNext leaves the item, and further calls keep returning false until
            // Reset.
            this.state = FINISHED;
            return false;
        }
        else if (this.state == FINISHED)
            return false;
        else
            throw new ObjectDisposedException(nameof(SingleElementEnumerator<T>));
    }

    
    public void Reset()
    {
        if (this.state == DISPOSED)
            throw new ObjectDisposedException(nameof(SingleElementEnumerator<T>));
        else
            this.state = NOT_STARTED;
    }


    public void Dispose()
    {
        this.state = DISPOSED;
        // Clearing the item releases the reference held since construction.
        this.item = default;
    }
}

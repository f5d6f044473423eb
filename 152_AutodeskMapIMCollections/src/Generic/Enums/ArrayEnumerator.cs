/*
 * Enumerates an array's elements in order, keeping all state in one index field. Non-negative
 * values are the current position, and three negative sentinels mark not started, finished and
 * disposed. MoveNext advances the index, and Current reads the array at it or throws according to
 * the sentinel. Reset returns to the start unless disposed, and Dispose drops the array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;


namespace Autodesk.Map.IM.Collections.Generic.Enums;


public sealed class ArrayEnumerator<T> : IEnumerator<T>
{

    public ArrayEnumerator([NotNull] T[] array)
    {
        if (array == null)
            throw new ArgumentNullException(nameof(array));
        this.array = array;
        // An array's length cannot change, so caching it once is enough for the end test.
        length = array.Length;
        index = NOT_STARTED;
    }

    private const int NOT_STARTED = -1;
    private const int FINISHED = -2;
    private const int DISPOSED = int.MinValue;

    private T[] array;
    private readonly int length;
    private int index;


    public T Current
    {
        get 
        {
            if (index < 0)
                if (index == NOT_STARTED)
                    throw new InvalidOperationException("Need to call MoveNext() before Current.");
                else if (index == FINISHED)
                    throw new InvalidOperationException("May not call Current after MoveNext() returned false.");
                else
                    throw new ObjectDisposedException(nameof(ArrayEnumerator<T>));
            else
                return array[index];
        }
    }


    object IEnumerator.Current => Current;


    public bool MoveNext()
    {
        // Below NOT_STARTED means finished, which keeps returning false, or disposed, which
        // throws.
        if (index < NOT_STARTED)
            if (index == FINISHED)
                return false;
            else
                throw new ObjectDisposedException(nameof(ArrayEnumerator<T>));
        else if (++index == length)
        {
            // Stepping past the last element lands on FINISHED: for length 2, index goes -1 to 0,
            // then 1, then 2 equals length and false is returned; for an empty array the first
            // call already hits 0 == 0.
            index = FINISHED;
            return false;
        }
        else
            return true;
    }

    
    public void Reset()
    {
        if (index == DISPOSED)
            throw new ObjectDisposedException(nameof(ArrayEnumerator<T>));
        else
            index = NOT_STARTED;
    }


    public void Dispose()
    {
        // The DISPOSED index makes Current, MoveNext and Reset throw ObjectDisposedException from
        // now on.
        array = null;
        index = DISPOSED;
    }
}

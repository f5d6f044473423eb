/*
 * Enumerator with no elements, shared through one static instance: MoveNext always returns false
 * and Current always throws.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;


namespace Autodesk.Map.IM.Collections.Generic.Enums;


public sealed class EmptyEnumerator<T> : IEnumerator<T>
{

    [NotNull]
    public readonly static EmptyEnumerator<T> Instance = new EmptyEnumerator<T>();


    private EmptyEnumerator()
    { }


    public T Current => throw new InvalidOperationException("No current element available.");


    object IEnumerator.Current => Current;


    public bool MoveNext() => false;


    /// <summary>
    /// Reset and Dispose do nothing, so the shared instance stays usable after any caller disposes
    /// it.
    /// </summary>
    public void Reset()
    { }


    public void Dispose()
    { }
}

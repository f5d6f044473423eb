using System.Diagnostics;

using Autodesk.Map.IM.Collections.Properties;

namespace Autodesk.Map.IM.Collections.Generic;

/// <summary>
///   A stateless, read-only wrapper class for an underlying collection.
/// </summary>
/// <typeparam name="T">
///   The type that the collection holds.
/// </typeparam>
/// <typeparam name="U">
///   The underlying collection type.
/// </typeparam>
[DebuggerDisplay("Count: {Count}")]
[DebuggerTypeProxy(typeof(ReadOnlyCollectionDebuggerView<,>))]
public sealed class ReadOnlyCollection<T, U> : ICollection<T>, System.Collections.ICollection where U : ICollection<T>
{
    /// <summary>
    /// A thin wrapper for an underlying collection, which disables
    /// all methods from actually changing the collection.
    /// </summary>
    /// <param name="inner">
    /// The collection to wrap.
    /// </param>
    public ReadOnlyCollection(U inner)
    {
        // The wrapper holds a reference, not a copy. Changes made through other references to the
        // inner collection show through.
        _inner = inner;
    }

    private readonly U _inner;

    #region ICollection<T> Members

    /// <summary>
    /// Adds an item to the collection. In this special version, the operation
    /// throws a System.NotSupportedException.
    /// </summary>
    /// <param name="item">
    /// The object to add to the underlying collection.
    /// </param>
    /// <exception cref="System.NotSupportedException">
    /// Thrown always in this implementation.
    /// </exception>
    public void Add(T item)
    {
        throw new NotSupportedException();
    }


    /// <summary>
    /// Clears an underlying collection.  In this special version, the operation
    /// throws a System.NotSupportedException.
    /// </summary>
    /// <exception cref="System.NotSupportedException">
    /// Thrown always in this implementation.
    /// </exception>
    public void Clear()
    {
        throw new NotSupportedException();
    }


    /// <summary>
    /// Determines whether the underlying collection contains a specific value.
    /// </summary>
    /// <param name="item">
    /// The object to locate in the underlying collection.
    /// </param>
    /// <returns>
    /// true if item is found in the underlying collection; otherwise, false.
    /// </returns>
    public bool Contains(T item)
    {
        // Reads are passed straight through, so null handling follows the inner collection.
        return _inner.Contains(item);
    }


    /// <summary>
    /// Copies the elements of the underlying collection to an Array,
    /// starting at a particular Array index.
    /// </summary>
    /// <param name="array">
    /// The one-dimensional Array that is the destination of the elements
    /// copied from the underlying collection. The Array must have zero-based
    /// indexing.
    /// </param>
    /// <param name="arrayIndex">
    /// The zero-based index in array at which copying begins.
    /// </param>
    public void CopyTo(T[] array, int arrayIndex)
    {
        _inner.CopyTo(array, arrayIndex);
    }


    /// <summary>
    /// Gets the number of elements contained in the underlying collection.
    /// </summary>
    public int Count => _inner.Count;


    /// <summary>
    /// Gets a value indicating whether the collection is read-only.
    /// This wrapper is always read-only, so the value is always true.
    /// </summary>
    public bool IsReadOnly => true;


    /// <summary>
    /// Removes the first occurrence of a specific object from the
    /// underlying collection. In this special version, the operation
    /// throws a System.NotSupportedException.
    /// </summary>
    /// <param name="item">
    /// The object to remove from the underlying collection.
    /// </param>
    /// <returns>
    /// Never returns, since the operation is not supported.
    /// </returns>
    /// <exception cref="System.NotSupportedException">
    /// Thrown always in this implementation.
    /// </exception>
    public bool Remove(T item)
    {
        throw new NotSupportedException();
    }

    #endregion

    #region IEnumerable<T> Members

    /// <summary>
    /// Returns an enumerator that iterates through the underlying collection.
    /// </summary>
    /// <returns>
    /// A System.Collections.Generic.IEnumerator&lt;T&gt; that can be used to iterate
    /// through the underlying collection.
    /// </returns>
    public IEnumerator<T> GetEnumerator()
    {
        return _inner.GetEnumerator();
    }

    #endregion

    #region IEnumerable Members

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion

    #region ICollection Members

    void System.Collections.ICollection.CopyTo(Array array, int index)
    {
        // check argument
        if (array is null)
        {
            throw new ArgumentNullException(nameof(array));
        }
        if (index < 0)
        {
            // Array bounds and element types are checked only by SetValue. A short or mismatched
            // array fails part way through, after some items have already been written.
            throw new ArgumentOutOfRangeException(nameof(index), index, Resources.ExceptionTextIndexOutOfRange);
        }
        foreach (T item in _inner)
        {
            array.SetValue(item, index++);
        }
    }

    int System.Collections.ICollection.Count => _inner.Count;

    bool System.Collections.ICollection.IsSynchronized => false;

    /// <summary>
    /// This hands out the inner collection, so callers lock on the same object as other users of
    /// that collection.
    /// </summary>
    object System.Collections.ICollection.SyncRoot => _inner; // because the operations are directly on the wrapped object

    #endregion
}

/*
 * Wraps a sequence so it is read from its source only once: items are cached in a list as
 * enumerators first reach them, and later or slower enumerators replay the cache. All enumerators
 * of one instance share the list and a single source enumerator. Whichever enumerator reaches the
 * cache's end advances that source enumerator, and it is disposed and cleared once the source runs
 * out. Disposing the wrapper clears the source, the cache and the source enumerator, after which
 * its enumerators throw ObjectDisposedException. Each Enumerator tracks only its own position,
 * using negative sentinels for not started and finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;


namespace Autodesk.Map.IM.Collections.Generic.Enums;


public class MemoizedEnumerable<T> : IEnumerable<T>, IDisposable
{

    public MemoizedEnumerable([NotNull] IEnumerable<T> enumerable)
    {
        if (enumerable == null)
            throw new ArgumentNullException(nameof(enumerable));
        this.enumerable = enumerable;
    }


    public Enumerator GetEnumerator()
    {
        var data = this.enumerable;
        // A null source field marks the wrapper as disposed.
        if (data == null)
            throw new ObjectDisposedException(nameof(MemoizedEnumerable<T>));
        return new Enumerator(this);
    }


    [DelegationMethod]
    IEnumerator<T> IEnumerable<T>.GetEnumerator() =>
        this.GetEnumerator();


    [DelegationMethod]
    IEnumerator IEnumerable.GetEnumerator() =>
        this.GetEnumerator();


    [DelegationMethod]
    public void Dispose() =>
        this.Dispose(disposing:  true);


    protected virtual void Dispose(bool disposing)
    {
        // The fields are cleared before the source enumerator is disposed, so the wrapper already
        // counts as disposed even if that Dispose throws.
        this.enumerable = null;
        this.data = null;
        var x = this.enumerator;
        this.enumerator = null;
        x?.Dispose();
    }


    private IEnumerable<T> enumerable;

    /// <summary>
    /// Cache of the items read so far; it is created by the first MoveNext and is null before that
    /// and after Dispose.
    /// </summary>
    private List<T> data;
    /// <summary>
    /// Shared source enumerator; it is null until the cache is created and again once the source is
    /// exhausted, which tells enumerators the cache is complete.
    /// </summary>
    private IEnumerator<T> enumerator;


    public sealed class Enumerator : IEnumerator<T>
    {

        internal Enumerator(MemoizedEnumerable<T> outer)
        {
            this.outer = outer;
            this.index = -1;
        }


        private const int NOT_STARTED = -1;
        private const int FINISHED = -2;

        private MemoizedEnumerable<T> outer;
        private int index;
        private T current;


        public T Current
        {
            get 
            {
                // A negative index means no item is held; disposal of this enumerator or of the
                // wrapper is reported before the not-started or finished state.
                if (this.index < 0)
                {
                    var outer = this.outer;
                    if (outer == null)
                        throw new ObjectDisposedException(nameof(Enumerator));
                    if (outer.enumerable == null)
                        throw new ObjectDisposedException(nameof(MemoizedEnumerable<T>));
                    if (this.index == NOT_STARTED)
                        throw new InvalidOperationException("Enumerator not started.");
                    else
                        throw new InvalidOperationException("Enumerator already finished.");
                }
                else
                    return this.current;
            }
        }


        [DelegationMethod]
        object IEnumerator.Current => this.Current;


        public bool MoveNext()
        {
            var outer = this.outer;
            if (outer == null)
                throw new ObjectDisposedException(nameof(Enumerator));
            List<T> data;
            if (this.index == NOT_STARTED)
            {
                // The first enumerator to start creates the cache and opens the source; later ones
                // reuse whatever is already cached.
                data = outer.data;
                if (data == null)
                {
                    var enumerable = outer.enumerable;
                    if (enumerable == null)
                        throw new ObjectDisposedException(nameof(MemoizedEnumerable<T>));
                    outer.enumerator = enumerable.GetEnumerator();
                    data = new List<T>();
                    outer.data = data;
                }
            }
            else
            {
                data = outer.data;
                if (data == null)
                    throw new ObjectDisposedException(nameof(MemoizedEnumerable<T>));
                // A finished enumerator keeps returning false until Reset.
                if (this.index == FINISHED)
                    return false;
            }
            var i = this.index + 1;
            // Reaching the cache's end means pulling from the shared source. With source a, b, the
            // first enumerator pulls a and b into the cache, and on its third call the source ends
            // and is disposed. A second enumerator then reads a and b from the cache, and at index
            // 2 finds no source enumerator and finishes without touching the source.
            if (i == data.Count)
            {
                var enumerator = outer.enumerator;
                if (enumerator == null)
                {
                    this.index = FINISHED;
                    this.current = default;
                    return false;
                }
                else if (enumerator.MoveNext())
                {
                    this.index = i;
                    this.current = enumerator.Current;
                    data.Add(this.current);
                    return true;
                }
                else
                {
                    // Clearing the shared field before disposing tells every other enumerator that
                    // the cache is complete.
                    this.outer.enumerator = null;
                    enumerator.Dispose();
                    this.index = FINISHED;
                    this.current = default;
                    return false;
                }
            }
            this.index = i;
            this.current = data[i];
            return true;
        }


        public void Reset()
        {
            var outer = this.outer;
            if (outer == null)
                throw new ObjectDisposedException(nameof(Enumerator));
            if (outer.enumerable == null)
                throw new ObjectDisposedException(nameof(MemoizedEnumerable<T>));
            // Reset replays from the start of the cache; it does not reopen the source.
            this.index = -1;
            this.current = default;
        }


        public void Dispose()
        {
            this.outer = null;
            // The null outer is what later calls check, so MoveNext, Reset and Current throw
            // ObjectDisposedException.
            this.index = int.MinValue;
            this.current = default;
        }
    }
}

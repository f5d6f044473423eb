/*
 * Splits a sequence into consecutive chunks of at most collectionSize items, each a newly built
 * TCollection read lazily as the caller advances. The Enumerator copies the source and size from
 * its outer object and opens the source on the first MoveNext. Once the source is exhausted, it
 * disposes the source enumerator and negates the size. The sign of collectionSize, together with
 * whether current is null, therefore records whether enumeration has not started, is under way or
 * has finished. Reset restores the positive size, so the next MoveNext opens the source again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exception;


namespace Autodesk.Map.IM.Collections.Generic.Enums;


public class PartitiatedEnumerable<TCollection, TItem> : IEnumerable<TCollection>
    where TCollection : ICollection<TItem>, new()
{

    private readonly IEnumerable<TItem> enumerable;
    private readonly int collectionSize;


    public PartitiatedEnumerable
    (
        [NotNull] IEnumerable<TItem> enumerable, 
        int collectionSize
    )
    {
        if (enumerable == null)
            throw new ArgumentNullException(nameof(enumerable));
        // A size of at least 1 keeps the negated size strictly negative, so the sign is an
        // unambiguous finished flag.
        if (collectionSize <= 0)
            throw new ArgumentOutOfRangeException(nameof(collectionSize), "Must be 1 or more.");
        this.enumerable = enumerable;
        this.collectionSize = collectionSize;
    }


    public Enumerator GetEnumerator() =>
        new Enumerator(this);


    [DelegationMethod]
    IEnumerator<TCollection> IEnumerable<TCollection>.GetEnumerator() =>
        this.GetEnumerator();


    [DelegationMethod]
    IEnumerator IEnumerable.GetEnumerator() =>
        this.GetEnumerator();


    public sealed class Enumerator : IEnumerator<TCollection>
    {

        internal Enumerator(PartitiatedEnumerable<TCollection, TItem> outer)
        {
            this.enumerable = outer.enumerable;
            this.collectionSize = outer.collectionSize;
        }


        private IEnumerable<TItem> enumerable;
        private IEnumerator<TItem> enumerator;
        
        private int collectionSize;
        private TCollection current;


        public TCollection Current
        {
            get 
            {
                // A null current means no chunk is held: a null source means disposed, a positive
                // size means not started, and a negative size means the source has run out.
                if (this.current == null)
                {
                    if (this.enumerable == null)
                        throw new ObjectDisposedException(nameof(Enumerator));
                    else if (this.collectionSize > 0)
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
            // A null enumerator with a positive size starts the source; with a negative size the
            // source was already exhausted, so false is returned.
            if (this.enumerator == null)
                if (this.collectionSize > 0)
                    this.enumerator = this.enumerable.GetEnumerator();
                else
                {
                    this.current = default;
                    return false;
                }
            if (this.enumerator.MoveNext())
            {
                // Each chunk is a new collection, so chunks handed out earlier are not changed by
                // later calls.
                var current = new TCollection();
                current.Add(this.enumerator.Current);
                for (var i = 1; i < this.collectionSize; ++i)
                    if (this.enumerator.MoveNext())
                        current.Add(this.enumerator.Current);
                    else
                    {
                        // The source ran out mid-chunk: the short chunk is still returned with
                        // true, and the next call finds the enumerator null and the size negative
                        // and returns false. Five items with size 2 yield {1, 2}, {3, 4}, {5},
                        // then false.
                        this.enumerator.Dispose();
                        this.enumerator = null;
                        this.collectionSize = -this.collectionSize;
                        this.current = current;
                        return true;
                    }
                this.current = current;
                return true;
            }
            else
            {
                // The source ended exactly at a chunk boundary: four items with size 2 yield two
                // chunks, and this third call finishes.
                this.enumerator.Dispose();
                this.enumerator = null;
                this.collectionSize = -this.collectionSize;
                this.current = default;
                return false;
            }
        }


        public void Reset()
        {
            if (this.enumerable == null)
                throw new ObjectDisposedException(nameof(Enumerator));
            this.enumerator?.Dispose();
            this.enumerator = null;
            // Math.Abs undoes the negation from finishing and leaves a positive size as it was.
            this.collectionSize = Math.Abs(this.collectionSize);
            this.current = default;
        }


        public void Dispose()
        {
            // Clearing the source makes Current and Reset throw ObjectDisposedException.
            this.enumerable = null;
            this.enumerator?.Dispose();
            this.enumerator = null;
            this.current = default;
        }
    }
}

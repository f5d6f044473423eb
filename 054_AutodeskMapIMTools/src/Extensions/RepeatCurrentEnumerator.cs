using System;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Tools.Extensions
{
    /// <summary>
    /// Enumerator which can will allow to repeat same sequence again.
    /// </summary>
    /// <typeparam name="TSource">The type of the elements of source.</typeparam>
    internal class RepeatCurrentEnumerator<TSource> : IEnumerator<TSource>
    {
        /// <summary>
        /// The initial state
        /// </summary>
        private const int initialState = -1;

        /// <summary>
        /// The normal behavior
        /// </summary>
        private const int normalMoveBehavior = 1;

        /// <summary>
        /// The current state
        /// </summary>
        private int moveNextCounter = initialState;

        /// <summary>
        /// Initializes a new instance of the <see cref="RepeatCurrentEnumerator{T}"/> class.
        /// </summary>
        /// <param name="sourceEnumerator">The source enumerator.</param>
        /// <param name="alreadyMoved">Signalize that enumerator has moved, It is useful when repeating enumerable is enumerated for first item
        /// and the enumerator is used for enumeration (returned). This constructor prevents situation when enumerator will miss first element.</param>
        public RepeatCurrentEnumerator(IEnumerator<TSource> sourceEnumerator, bool alreadyMoved = false)
        {
            // This enumerator owns the source enumerator and disposes it, unless the current item
            // is still being held.
            SourceEnumerator = sourceEnumerator;

            if (alreadyMoved)
            {
                // A counter of 0 means the source already sits on an item, so the next MoveNext
                // returns it without advancing.
                moveNextCounter = 0;
            }
        }

        /// <summary>
        /// Gets the source enumerator.
        /// </summary>
        /// <value>The source enumerator.</value>
        public IEnumerator<TSource> SourceEnumerator { get; private set; }

        /// <summary>
        /// Releases all unmanaged and - optionally - managed resources.
        /// </summary>
        public void Dispose()
        {
            /*
             *      When this executes even if nothing is in queue - we are again returning back
             *      and at this point we don't want dispose source enumerator.
             */

            if (moveNextCounter == 0)
            {
                // Holding at 0 keeps the source open after the first-item probe, so the next
                // enumerator can take over.
                return;
            }

            SourceEnumerator.Dispose();
            SourceEnumerator = null;
            Disposed = true;
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value><c>true</c> if disposed; otherwise, <c>false</c>.</value>
        public bool Disposed { get; private set; }

        /// <summary>
        /// 
        /// Advances the enumerator to the next element of the collection. Takes  <see cref="moveNextCounter" /> field
        /// under consideration - at first, it returns first item without moving anywhere.
        /// </summary>
        /// <returns>
        /// <see langword="true" /> if the enumerator was successfully advanced to the next element; <see langword="false" /> if the enumerator has passed the end of the collection.
        /// </returns>
        public bool MoveNext()
        {
            if (Disposed)
            {
                throw new ObjectDisposedException(GetType().Name);
            }

            /*  
            * If we didn't moved or performed move matching our behavior - just move normally
            */
            switch (moveNextCounter)
            {
                case initialState:
                    /*
                    * First move, advance the source enumerator.
                    */
                    moveNextCounter++;
                    // The counter is already 0 here, so if the consumer disposes now, the source
                    // stays open.
                    var couldMove = SourceEnumerator.MoveNext();

                    if (!couldMove)
                    {
                        /*
                        *   We didn't move - reset counter, so if we are re-using this enumerator, if will behave normally.
                        */
                        moveNextCounter++;
                        // The counter becomes 1, so later calls use plain source moves and Dispose
                        // will release the source.
                        return false;
                    }

                    return true;
                // Hand back the item the source already holds, then behave normally from then on.
                case 0:
                    /*
                    * The move was performed sooner, return current element without moving.
                    */
                    moveNextCounter++;
                    return true;
                default:
                    return SourceEnumerator.MoveNext();
            }            
        }

        /// <summary>
        /// Sets the enumerator to its initial position, which is before the first element in the collection.
        /// </summary>
        public void Reset()
        {
            if (moveNextCounter == initialState)
            {
                return;
            }

            /*
             *  Next MoveNext will move as usual - without any return.
             */
            moveNextCounter = normalMoveBehavior;
            // The counter is set to 1 first, so that after the reset MoveNext advances normally
            // instead of repeating.
            SourceEnumerator.Reset();
        }

        /// <summary>
        /// Gets the element in the collection at the current position of the enumerator.
        /// </summary>
        /// <value>The current.</value>
        public TSource Current { get { return SourceEnumerator.Current; } }

        /// <summary>
        /// Gets the current element in the collection.
        /// </summary>
        object IEnumerator.Current { get { return Current; } }
    }
}

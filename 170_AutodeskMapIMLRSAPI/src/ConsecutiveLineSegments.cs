/*
 * Keeps a chain of line segments in a linked list, where each segment's end meets the next one's
 * start under the supplied point comparer. The chain grows by joining a single segment or another
 * chain at either end, and the incoming geometry is reversed when only its opposite endpoint
 * matches. Start and End are read from the first and last elements, and the list holds one element
 * from construction on, so they are defined until Dispose clears it. Many members lock
 * lineSegmentsLock and go through LineSegments, which throws ObjectDisposedException after
 * disposal. TrySplit cuts the chain around one element into new chains that use the same comparer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using IM = Autodesk.Map.IM;
using Graphic = Autodesk.Map.IM.Graphic;
using JetBrains.Annotations;
using System.Linq;

namespace Autodesk.Map.IM.LRS.API
{
    [DebuggerDisplay("Start: {Start.X}/{Start.Y}/{Start.Z}, End: {End.X}/{End.Y}/{End.Z}, Count: {Count}")]
    public class ConsecutiveLineSegments<T> : IEnumerable<T>, IDisposable where T : ILineSegment
    {
        /// <summary>
        /// This lock guards the list. Reverse also swaps the lineSegments reference while holding
        /// it.
        /// </summary>
        private readonly object lineSegmentsLock = new();
        private LinkedList<T> lineSegments = new LinkedList<T>();

        /// <summary>
        /// firsItem becomes the only element, so First, Last, Start and End work straight away. The
        /// item itself is not null-checked.
        /// </summary>
        public ConsecutiveLineSegments([NotNull]IEqualityComparer<Graphic.Point> comparer, T firsItem)
        {
            if (comparer == null) { throw new ArgumentNullException("comparer"); }

            Comparer = comparer;
            lineSegments.AddFirst(firsItem);
        }

        [NotNull]
        public IEqualityComparer<Graphic.Point> Comparer { get; private set; }

        /// <summary>
        /// Reads First and then its Start point, so after Dispose this throws
        /// ObjectDisposedException through LineSegments.
        /// </summary>
        public Graphic.Point Start
        {
            get { return First.Start; }
        }

        public Graphic.Point End
        {
            get { return Last.End; }
        }

        public T First
        {
            get
            {
                lock (lineSegmentsLock)
                {
                    return LineSegments.First.Value;
                }
            }
        }

        public T Last
        {
            get
            {
                lock (lineSegmentsLock)
                {
                    return LineSegments.Last.Value;
                }
            }
        }

        public LinkedListNode<T> FirstNode
        {
            get
            {
                lock (lineSegmentsLock)
                {
                    return LineSegments.First;
                }
            }
        }

        public LinkedListNode<T> LastNode
        {
            get
            {
                lock (lineSegmentsLock)
                {
                    return LineSegments.Last;
                }
            }
        }

        /// <summary>
        /// The lock covers only getting the enumerator, and iteration runs outside it. A LinkedList
        /// enumerator throws InvalidOperationException if the list changes while it is in use.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            lock (lineSegmentsLock)
            {
                return LineSegments.GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public bool Contains(T item)
        {
            lock (lineSegmentsLock)
            {
                return LineSegments.Contains(item);
            }
        }

        public int Count
        {
            get
            {
                lock (lineSegmentsLock)
                {
                    return LineSegments.Count;
                }
            }
        }

        /// <summary>
        /// Every access through this property checks Disposed first. Code that reads the
        /// lineSegments field directly skips that check.
        /// </summary>
        private LinkedList<T> LineSegments
        {
            get
            {
                if (Disposed)
                    throw new ObjectDisposedException("This instance is disposed");

                return lineSegments;
            }

        }

        public bool Disposed { get; private set; }

        /// <summary>
        /// Tries four joins in this order: my end to their start (append), my end to their end
        /// (reverse them, append), my start to their end (prepend), my start to their start
        /// (reverse them, prepend). It returns false for null or when nothing matches. With
        /// reverseItems false, only the first and third cases are tried. The passed chain is
        /// reversed in place, and its segments end up in both chains. This method takes no lock.
        /// </summary>
        public bool TryAdd([CanBeNull]ConsecutiveLineSegments<T> items, bool reverseItems = true)
        {
            if (items == null)
            {
                return false;
            }

            var myStart = Start;
            var myEnd = End;
            var segmentsStart = items.Start;
            var segmentsEnd = items.End;

            if (Comparer.Equals(myEnd, segmentsStart))
            {
                // {My Segments} + {Item Segments} = {My Segments->Item Segments}
                foreach (var item in items)
                {
                    LineSegments.AddLast(item);
                }
                return true;
            }

            // Example: my chain A→B and items C→B. My end B equals their end, so items becomes B→C
            // and its segments are appended, giving A→B→C.
            if (reverseItems && Comparer.Equals(myEnd, segmentsEnd))
            {
                // {My Segments} + (-{Item Segments}) = {My Segments->Item Segments}
                items.Reverse();
                foreach (var item in items)
                {
                    LineSegments.AddLast(item);
                }
                return true;
            }

            // Prepending in reverse order with AddFirst keeps the incoming order. For items X, Y,
            // first Y and then X is added in front, giving X, Y, then my segments.
            if (Comparer.Equals(myStart, segmentsEnd))
            {
                // ({Item Segments} + {My Segments}) = {Item Segments->My Segments}
                foreach (var item in Enumerable.Reverse(items))
                {
                    LineSegments.AddFirst(item);
                }
                return true;
            }

            // items is reversed in place first, and then the same reverse-order prepend keeps its
            // new order in front of mine.
            if (reverseItems && Comparer.Equals(myStart, segmentsStart))
            {
                // (-{Item Segments} + {My Segments}) = {Item Segments->My Segments}
                items.Reverse();
                foreach (var item in Enumerable.Reverse(items))
                {
                    LineSegments.AddFirst(item);
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// The single-segment join runs under the lock and tries the same four cases in the same
        /// order. The item is cast to T, so an ILineSegment that is not a T throws
        /// InvalidCastException. When the item is reversed, its geometry is changed in place and
        /// the matching endpoint is checked again.
        /// </summary>
        public bool TryAdd([CanBeNull]ILineSegment item, bool reverseItem = true)
        {
            if (item == null)
            {
                return false;
            }

            lock (lineSegmentsLock)
            {
                var start = item.Start;
                var end = item.End;
                var compareTo = End;

                if (Comparer.Equals(compareTo, start))
                {
                    // {My Segments} + {item} = {My Segments->item}
                    AddLast((T)item);
                    return true;
                }

                if (reverseItem && Comparer.Equals(compareTo, end))
                {
                    // {My Segments} + {-item} = {My Segments->item}
                    item.ReverseGeometry();
                    // After ReverseGeometry, the item's new Start must equal my End. Otherwise the
                    // join would leave a gap, so this throws instead.
                    if (Comparer.Equals(compareTo, item.Start) == false)
                    {
                        throw new InvalidOperationException("Reversing the line segment failed");
                    }
                    AddLast((T)item);
                    return true;
                }

                // The end checks have failed, so the item is now tested against the chain's start
                // for a prepend.
                compareTo = Start;
                if (Comparer.Equals(compareTo, end))
                {
                    // ({item} + {My Segments}) = {item->My Segments}
                    AddFirst(item);
                    return true;
                }

                if (reverseItem && Comparer.Equals(compareTo, start))
                {
                    // (-{item} + {My Segments}) = {item->My Segments}
                    item.ReverseGeometry();
                    // For a prepend, the reversed item's End must now meet my Start.
                    if (Comparer.Equals(compareTo, item.End) == false)
                    {
                        throw new InvalidOperationException("Reversing the line segment failed");
                    }
                    AddFirst((ILineSegment)item);
                    return true;
                }

                return false;
            }
        }
         
        /// <summary>
        /// Both helpers go through LineSegments, so they throw after disposal. AddFirst takes
        /// ILineSegment and casts it to T.
        /// </summary>
        [NotNull]
        private LinkedListNode<T> AddLast(T item)
        {
            return LineSegments.AddLast(item);
        }

        [NotNull]
        private LinkedListNode<T> AddFirst(ILineSegment item)
        {
            return LineSegments.AddFirst((T)item);
        }

        /// <summary>
        /// Reverses the segment order and each segment's geometry. Example: A(p→q), B(q→r) becomes
        /// B(r→q), A(q→p). Select is lazy, so the reversal and the swap check run while the new
        /// LinkedList is built from result, still inside the lock.
        /// </summary>
        public void Reverse()
        {
            lock (lineSegmentsLock)
            {
                var result = LineSegments.Reverse().Select((segment) =>
                                                           {
                                                               var segmentStart = segment.Start;
                                                               var segmentEnd = segment.End;

                                                               segment.ReverseGeometry();

                                                               // Each segment's start and end must have swapped
                                                               // exactly under the comparer. Otherwise
                                                               // InvalidOperationException is thrown and
                                                               // lineSegments is not replaced.
                                                               if ((Comparer.Equals(segment.Start, segmentEnd) 
                                                                   && Comparer.Equals(segment.End, segmentStart)) 
                                                                   == false)
                                                               {
                                                                   throw new InvalidOperationException("Failed to reverse the segment");
                                                               }

                                                               return segment;
                                                           });
                lineSegments = new LinkedList<T>(result);
            }
        }

        /// <summary>
        /// Returns false with both outputs null if Contains does not find splitItem. Otherwise the
        /// elements before splitItem go to beforeSegments and the elements after it go to
        /// afterSegments, each null when empty, and splitItem is in neither. The walk matches by
        /// reference, while the membership test uses Contains. Example: A, B, C, D split at C gives
        /// before A, B and after D. Splitting at A gives before null and after B, C, D. This chain
        /// is left unchanged.
        /// </summary>
        public bool TrySplit([NotNull]T splitItem, [CanBeNull]out ConsecutiveLineSegments<T> beforeSegments, [CanBeNull]out ConsecutiveLineSegments<T> afterSegments)
        {
            if (Contains(splitItem) == false)
            {
                afterSegments = null;
                beforeSegments = null;
                return false;
            }

            beforeSegments = null;
            afterSegments = null;

            var node = FirstNode;

            if (!ReferenceEquals(node.Value, splitItem))
            {
                beforeSegments = new ConsecutiveLineSegments<T>(Comparer, node.Value);
                node = node.Next;
                while (node != null && !ReferenceEquals(node.Value, splitItem))
                {
                    // Adds through the new instance's private LineSegments, which is reachable
                    // because it is the same class.
                    beforeSegments.LineSegments.AddLast(node.Value);
                    node = node.Next;
                }
            }

            // Unless the walk ran off the end, node is now the split element itself.
            if (node != null)
            {
                node = node.Next; // jump over the split element
                if (node != null)
                {
                    // Node could be null now because splith element was the last element.
                    afterSegments = new ConsecutiveLineSegments<T>(Comparer, node.Value);
                    node = node.Next;
                    while (node != null)
                    {
                        afterSegments.LineSegments.AddLast(node.Value);
                        node = node.Next;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Looks up the start segment by its ID and delegates to the ID overload.
        /// </summary>
        public IEnumerable<T> GetAllSegments([NotNull]T startItem, bool forward = true)
        {
            return GetAllSegments(startItem.ID, forward);
        }

        
        /// <summary>
        /// Finds the first node whose Value.Equals(startItemID) is true, comparing the segment
        /// object with a long, and yields from there along Next (forward) or Previous. If no node
        /// matches, nothing is yielded. Being an iterator, it takes the lock on the first MoveNext
        /// and holds it until enumeration ends or the enumerator is disposed.
        /// </summary>
        public IEnumerable<T> GetAllSegments([NotNull]long startItemID, bool forward = true)
        {
            lock (lineSegmentsLock)
            {
                var node = LineSegments.First;
                while (node != null && node.Value.Equals(startItemID) == false)
                {
                    node = node.Next;
                }

                var returnNode = node;
                while (returnNode != null)
                {
                    yield return returnNode.Value;

                    returnNode = forward ? returnNode.Next : returnNode.Previous;
                }
            }
        }

        /// <summary>
        /// A second call returns early. The first call clears the list and sets Disposed, so any
        /// later access through LineSegments throws ObjectDisposedException.
        /// </summary>
        public void Dispose()
        {
            lock (lineSegmentsLock)
            {
                if (Disposed)
                    return;

                LineSegments.Clear();
                Disposed = true;
                GC.SuppressFinalize(this);
            }
        }
    }
}

/*
 * Keeps line segments grouped into runs of connected segments (ConsecutiveLineSegments) and merges
 * those runs wherever they join end to end. Add and AddRange place each segment into the first run
 * that accepts it, or start a new run, and then call ReSortItems to merge runs. Init builds runs
 * by tracing a graph. Every stored segment gets a GeometryUpdated handler that splits its run at
 * that segment and joins the pieces back where they still connect. The shared suspendHandlers flag
 * mutes that handler while runs are being joined, and Add, AddRange and ReSortItems all take one
 * lock.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API.Tracing;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tracing;
using Autodesk.Map.IM.Tracing.Algorithms;
using Autodesk.Map.IM.Tracing.Data;

namespace Autodesk.Map.IM.LRS.API
{
    /// <summary>
    /// Runs are kept in a list; GetAllSegments walks them in list order, and Sort and ReSortItems
    /// change that order.
    /// </summary>
    public class SortedLineSegmentCollection<T> : IEnumerable<ConsecutiveLineSegments<T>> where T : ILineSegment
    {
        private readonly List<ConsecutiveLineSegments<T>> lineSegmentCollection = new List<ConsecutiveLineSegments<T>>();

        public IEnumerator<ConsecutiveLineSegments<T>> GetEnumerator()
        {
            return lineSegmentCollection.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Raised under the lock before any segment is stored; AddRange then adds the segments held
        /// by these same event args.
        /// </summary>
        public event EventHandler<LineSegmentsEventArgs<T>?>? Adding;

        /// <summary>
        /// Each On* method copies the delegate to a local before the null check, so a handler
        /// removed between check and call cannot cause a null dereference.
        /// </summary>
        private void OnAdding(LineSegmentsEventArgs<T> e)
        {
            EventHandler<LineSegmentsEventArgs<T>?>? handler = Adding;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Raised under the lock after the segments are placed and ReSortItems has run.
        /// </summary>
        public event EventHandler<LineSegmentsEventArgs<T>?>? Added;

        private void OnAdded(LineSegmentsEventArgs<T> e)
        {
            EventHandler<LineSegmentsEventArgs<T>?>? handler = Added;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Raised when the set of runs changes: a new run is created, runs are merged, a run is
        /// split, or Clear runs.
        /// </summary>
        public event EventHandler<EventArgs>? ConsecutiveLinesChanged;

        private void OnConsecutiveLinesChanged(EventArgs e)
        {
            EventHandler<EventArgs>? handler = ConsecutiveLinesChanged;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Raised before handlers are detached and runs disposed, so subscribers can still read the
        /// runs.
        /// </summary>
        public event EventHandler<EventArgs>? BeforeClear;

        private void OnBeforeClear(EventArgs e)
        {
            EventHandler<EventArgs>? handler = BeforeClear;
            handler?.Invoke(this, e);
        }

        /// <summary>
        /// Static, so one lock is shared by every instance with the same T, not held per
        /// collection.
        /// </summary>
        private static readonly object segmentCollectionLock = new object();

        public void Add(IEnumerable<T> items, Func<T, bool> reverseItems)
        {
            AddRange(items, reverseItems);
        }

        public void AddRange(IEnumerable<T> segments, Func<T, bool> reverseItems)
        {
            lock (segmentCollectionLock)
            {
                LineSegmentsEventArgs<T> eventArgs = new LineSegmentsEventArgs<T>(segments);
                OnAdding(eventArgs);
                // Starts true and is ANDed with each predicate result, so it stays true only when
                // every segment may be reversed; an empty sequence leaves it true, and
                // ReSortItems(true) still runs.
                bool reversedItem = true;
                foreach (T item in eventArgs.LineSegments)
                {
                    bool reverseItem = reverseItems(item);
                    reversedItem &= reverseItem;
                    // The per-item flag lets the run reverse this segment to fit; merging runs
                    // afterwards may reverse only when every item allowed it.
                    AddSimple(item, true, reverseItem);
                }

                ReSortItems(reversedItem);
                OnAdded(eventArgs);
            }
        }

        public void Add(T item, bool reverseItems)
        {
            lock (segmentCollectionLock)
            {
                LineSegmentsEventArgs<T> eventArgs = new LineSegmentsEventArgs<T>(new[] { item });
                OnAdding(eventArgs);
                AddSimple(item, true, reverseItems);
                // A single added segment never lets runs be reversed while they are merged.
                ReSortItems(false);
                OnAdded(eventArgs);
            }
        }

        /// <summary>
        /// Returns the index of the run that took the item, or -1 for null. The first run in list
        /// order whose TryAdd accepts wins; otherwise a new run is appended, and only that case
        /// raises ConsecutiveLinesChanged here.
        /// </summary>
        private int AddSimple(T item, bool attachHandler, bool reverseItems)
        {
            if (item == null)
                return -1;

            for (var j = 0; j < lineSegmentCollection.Count; j++)
            {
                // Set for each attempt, so GeometryUpdatedHandler ignores any geometry update
                // raised while a run takes the item.
                using (suspendHandlers.GetController(true))
                {
                    ConsecutiveLineSegments<T> cls = lineSegmentCollection[j];
                    if (!cls.TryAdd(item, reverseItems))
                    {
                        continue;
                    }

                    if (attachHandler)
                        AttachHandlers(item);

                    return j;
                }
            }

            // The new run compares points in 2D or 3D using the item's own tolerance.
            Point2DComparer comparer = GetComparer(item);

            var newLSC = new ConsecutiveLineSegments<T>(comparer, item);
            if (attachHandler)
                AttachHandlers(item);
            lineSegmentCollection.Add(newLSC);

            OnConsecutiveLinesChanged(EventArgs.Empty);

            return lineSegmentCollection.Count - 1;
        }

        private void AttachHandlers(T item)
        {
            item.GeometryUpdated += GeometryUpdatedHandler;
        }

        private void DetachHandlers(T item)
        {
            item.GeometryUpdated -= GeometryUpdatedHandler;
        }

        /// <summary>
        /// Two dimensions give a Point2DComparer and three give a Point3DComparer; any other count
        /// throws NotImplementedException before the item is stored or hooked.
        /// </summary>
        private Point2DComparer GetComparer(T item)
        {
            Point2DComparer comparer;
            switch (item.Dimensions)
            {
                case 2:
                    comparer = new Point2DComparer(item.Tolerance);
                    break;
                case 3:
                    comparer = new Point3DComparer(item.Tolerance);
                    break;
                default:
                    throw new NotImplementedException(string.Format("Dimensions {0} not supported", item.Dimensions));
            }

            return comparer;
        }

        /// <summary>
        /// Runs when a stored segment's geometry changes. The first run with more than one segment
        /// that splits at that segment is replaced by its pieces, after the pieces are joined back
        /// wherever they still connect.
        /// </summary>
        private void GeometryUpdatedHandler(object? sender, GeometryUpdagtedEventArgs geometryUpdagtedEventArgs)
        {
            if (suspendHandlers)
                return;

            T? updatedItem = (T?)sender;

            // If no run splits, a resort still happens whenever there are at least two runs.
            bool reSortItems = lineSegmentCollection.Count > 1;

            // Kept so the run count can be compared after the update to decide on the event below.
            int count = lineSegmentCollection.Count;
            for (int i = 0; i < lineSegmentCollection.Count; i++)
            {
                ConsecutiveLineSegments<T> cls = lineSegmentCollection[i];

                if (cls.Count > 1 && cls.TrySplit(updatedItem, out ConsecutiveLineSegments<T>? afterSplit, out ConsecutiveLineSegments<T>? beforeSplit))
                {
                    List<ConsecutiveLineSegments<T>> lines = new List<ConsecutiveLineSegments<T>>(3);
                    if (afterSplit != null)
                        lines.Add(afterSplit);

                    // Check if lines can be reappended
                    var addAction = new ConsecutiveLineSegments<T>(cls.Comparer, updatedItem);

                    // The pieces are listed as afterSplit, then the updated segment on its own,
                    // then beforeSplit, and they are inserted in this order.
                    lines.Add(addAction);
                    if (beforeSplit != null)
                        lines.Add(beforeSplit);

                    // Walks from the last piece back, letting each piece absorb the one after it
                    // without reversing; with three pieces, if the updated segment still joins
                    // beforeSplit they merge and two pieces remain.
                    for (int currentIndex = lines.Count - 1; currentIndex > 0; currentIndex--)
                    {
                        if (!lines[currentIndex - 1].TryAdd(lines[currentIndex], false))
                            continue;
                        lines.RemoveAt(currentIndex);
                    }

                    // With a single piece left, the run at i is not replaced.
                    if (lines.Count > 1)
                    {
                        lineSegmentCollection.RemoveAt(i);
                        foreach (ConsecutiveLineSegments<T> newLSC in lines)
                        {
                            // i advances with each insert; the break below ends the outer loop
                            // right after.
                            lineSegmentCollection.Insert(i++, newLSC);
                        } 
                    }

                    // A resort is needed only when the updated segment sat at an end of its run,
                    // leaving one side empty.
                    reSortItems = afterSplit == null || beforeSplit == null;
                    break;
                }
            }

            if (reSortItems)
                ReSortItems(false);

            if (count != lineSegmentCollection.Count)
                OnConsecutiveLinesChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Does not take the lock. Every segment's handler is detached and every run disposed
        /// before the list is emptied.
        /// </summary>
        public void Clear()
        {
            OnBeforeClear(EventArgs.Empty);
            foreach (ConsecutiveLineSegments<T> lineSegment in lineSegmentCollection)
            {
                foreach (T item in lineSegment)
                {
                    DetachHandlers(item);
                }

                lineSegment.Dispose();
            }

            lineSegmentCollection.Clear();
            OnConsecutiveLinesChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Linear scan that asks each run in turn.
        /// </summary>
        public bool Contains(T item)
        {
            foreach (ConsecutiveLineSegments<T> cls in lineSegmentCollection)
            {
                if (cls.Contains(item))
                    return true;
            }

            return false;
        }

        public int Count => lineSegmentCollection.Count;

        public bool IsReadOnly => true;

        public ConsecutiveLineSegments<T> this[int index] => lineSegmentCollection[index];

        /// <summary>
        /// Builds runs from a graph: traces branch-free stretches, turns each into a run, and sends
        /// segments that would not join in order through Add.
        /// </summary>
        internal void Init(Graph<T> segmentsGraph, Func<T, bool> reverseItem)
        {
            // End nodes (one edge) come first and the rest follow by descending edge count, so
            // tracing starts at line ends where there are any.
            List<Node<T>> nodes = segmentsGraph.Nodes.Where(n => n.Edges.Count == 1).Concat(segmentsGraph.Nodes.Where(n => n.Edges.Count != 1).OrderByDescending(n => n.Edges.Count)).ToList();

            Reachability alg = new Reachability();
            List<IList<T>> allLines = new List<IList<T>>();

            // Segment IDs already placed in a stretch; start nodes and queued results already
            // covered are skipped.
            HashSet<long> hashDone = new HashSet<long>();

            TracingResult tracingResult = default;

            foreach (var node in nodes)
            {
                if (hashDone.Contains(node.Segment.ID))
                    continue;
                // Traces in both directions from the node; the result tree is then cut into
                // stretches breadth-first.
                alg.Trace(new[] { node }, null, Direction.Both, false, out tracingResult);
                Queue<TracingResult> queue = new Queue<TracingResult>(new[] { tracingResult });

                while (queue.Count > 0)
                {
                    TracingResult item = queue.Dequeue();
                    // A result is skipped when Put returns false for its segment ID.
                    if (!hashDone.Put(((Node<T>)item.Item).Segment.ID))
                        continue;

                    IList<TracingResult> children;
                    // SimplifyTrace returns the stretch up to the next branch and the results
                    // beyond it, which are queued as the starts of further stretches.
                    var currentLine = item.SimplifyTrace(out children).Select(t => t.Item).Cast<Node<T>>().Select(n => n.Segment).ToList();
                    allLines.Add(currentLine);

                    currentLine.ForEach(s => hashDone.Put(s.ID));
                    children.ForEach(queue.Enqueue);
                }
            }

            foreach (IList<T> line in allLines)
            {
                IEqualityComparer<Point> comparerComparerer;
                // Each traced stretch must hold at least one segment; the first one seeds the run
                // and sets its comparer.
                T first = line[0];
                switch (first.Dimensions)
                {
                    case 2:
                        comparerComparerer = new Point2DComparer(first.Tolerance);
                        break;
                    case 3:
                        comparerComparerer = new Point3DComparer(first.Tolerance);
                        break;
                    default:
                        // Throws InvalidOperationException and names the segment, unlike
                        // GetComparer.
                        throw new InvalidOperationException(string.Format("Dimensions {0} not supported (Segment {1})", first.Dimensions, first.ID));
                }

                AttachHandlers(first);
                List<T> reSortItemList = new List<T>();

                var currentStructure = new ConsecutiveLineSegments<T>(comparerComparerer, first);
                for (int i = 1; i < line.Count; i++)
                {
                    T current = line[i];
                    bool reverseElement = reverseItem(current);
                    // If TryAdd refuses a segment that could be reversed, Init throws; a refused
                    // segment that may not be reversed is set aside for Add, and an accepted one
                    // gets its handler.
                    bool resortNeeded = currentStructure.TryAdd(current, reverseElement);
                    if (!resortNeeded && reverseElement)
                        throw new InvalidOperationException(string.Format("Failed to add segment {0}", current.ID));
                    if (!resortNeeded)
                        reSortItemList.Add(current);
                    else
                        AttachHandlers(current);
                }

                // Stored directly, so no ReSortItems pass or ConsecutiveLinesChanged event happens
                // for this run.
                lineSegmentCollection.Add(currentStructure);

                // Called even with an empty list, so Adding, Added and a ReSortItems(true) pass
                // happen for every stretch.
                Add(reSortItemList, reverseItem);
            }
        }

        /// <summary>
        /// Sorts runs in place, which sets the order GetAllSegments walks.
        /// </summary>
        public void Sort(Comparison<ConsecutiveLineSegments<T>> comparer)
        {
            lineSegmentCollection.Sort(comparer);
        }

        /// <summary>
        /// Read as a bool by GeometryUpdatedHandler; the code turns it on for a block through
        /// using(GetController(true)).
        /// </summary>
        private BoolFlag suspendHandlers = new BoolFlag(false);

        /// <summary>
        /// Merges runs until none can absorb a later one. For each run i, later runs are tried from
        /// the end; after a merge the later run is removed and the scan restarts from the new end,
        /// since run i's ends changed and a run refused earlier may now fit.
        /// </summary>
        public void ReSortItems(bool reverseItems)
        {
            lock (segmentCollectionLock)
            {
                bool consecutiveLinesChanged = false;
                // using accepts a null resource, so handlers are muted only when reversing is
                // allowed.
                using (reverseItems ? suspendHandlers.GetController(true) : null)
                {
                    for (int i = 0; i < lineSegmentCollection.Count; i++)
                    {
                        ConsecutiveLineSegments<T> scls = lineSegmentCollection[i];

                        for (int j = lineSegmentCollection.Count - 1; j > i; j--)
                        {
                            ConsecutiveLineSegments<T> comparerer = lineSegmentCollection[j];
                            if (!scls.TryAdd(comparerer, reverseItems))
                                continue;
                            lineSegmentCollection.RemoveAt(j);
                            consecutiveLinesChanged = true;
                            // Becomes Count - 1 after the loop's decrement, restarting the inner
                            // scan.
                            j = lineSegmentCollection.Count;
                        }
                    }
                }

                // One event per call, however many merges happened.
                if (consecutiveLinesChanged)
                    OnConsecutiveLinesChanged(EventArgs.Empty);
            }
        }

        public IEnumerable<T> GetAllSegments([NotNull] T startItem, bool forward = true)
        {
            return GetAllSegments(startItem.ID, forward);
        }

        /// <summary>
        /// Lazy iterator: nothing runs, and no lock is held, until it is enumerated. Going forward,
        /// it finds the first run that yields segments for the ID, yields them, then yields every
        /// later run from its First. Going backward, it does the same from the last run, walking
        /// each earlier run from its Last. If no run yields anything, the sequence is empty.
        /// </summary>
        public IEnumerable<T> GetAllSegments(long startItemID, bool forward = true)
        {
            if (forward)
            {
                for (int i = 0; i < lineSegmentCollection.Count; i++)
                {
                    ConsecutiveLineSegments<T> scls = lineSegmentCollection[i];
                    var enumerable = scls.GetAllSegments(startItemID, true);

                    using (var boxingEnumerator = enumerable.GetEnumerator())
                    {
                        // Set once the run yields anything, which marks it as the run holding the
                        // start ID.
                        bool match = false;
                        while (boxingEnumerator.MoveNext())
                        {
                            match = true;
                            yield return boxingEnumerator.Current;
                        }

                        if (match)
                        {
                            for (int j = i + 1; j < lineSegmentCollection.Count; j++)
                            {
                                ConsecutiveLineSegments<T> cls = lineSegmentCollection[j];
                                foreach (T item in cls.GetAllSegments(cls.First, true))
                                {
                                    yield return item;
                                }
                            }

                            // Only the first matching run is used as the start.
                            break;
                        }
                    }
                }
            }
            else
            {
                for (int i = lineSegmentCollection.Count - 1; i >= 0; i--)
                {
                    ConsecutiveLineSegments<T> scls = lineSegmentCollection[i];
                    var segments = scls.GetAllSegments(startItemID, false);

                    using (var boxingEnumerator = segments.GetEnumerator())
                    {
                        var match = false;
                        while (boxingEnumerator.MoveNext())
                        {
                            match = true;
                            yield return boxingEnumerator.Current;
                        }

                        if (match)
                        {
                            // Earlier runs, each walked backward from its Last.
                            for (int j = i - 1; j >= 0; j--)
                            {
                                ConsecutiveLineSegments<T> cls = lineSegmentCollection[j];
                                foreach (T item in cls.GetAllSegments(cls.Last, false))
                                {
                                    yield return item;
                                }
                            }

                            break;
                        }
                    }
                }
            }
        }

    }
}

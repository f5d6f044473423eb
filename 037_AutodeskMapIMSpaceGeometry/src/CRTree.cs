/*
 * Stores 3D bounding boxes of type T in a height-balanced tree of fixed-capacity nodes and answers
 * containment, overlap, exact-equality and k-nearest-neighbor queries against them. Each node
 * keeps its entries, a box around them and the mean of their centers. An insert descends toward
 * the child whose mean scores closest, and a full leaf is split into two groups by k-means, with
 * splits rising toward the root as parents fill. A delete removes nodes left empty and collapses a
 * root holding a single child node. Insert, Remove and Clear bump a version counter that the
 * leaf-walking enumerators check, so the tree must not change while one is in use.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.PlaneGeometry.Tools;
using Autodesk.Map.IM.SpaceGeometry.Properties;

namespace Autodesk.Map.IM.SpaceGeometry
{
    // note: R-tree is height balanced (not count balanced as usual tree or btree)
    public class CRTree<T> : ICollection<T>, IBoundingBoxable
        where T : IBoundingBox
    {
        /// <summary>
        /// Node capacity used by the parameterless constructor; every node's entries array is
        /// created with the capacity given to the tree.
        /// </summary>
        public const int DEFAULT_NODE_SIZE = 15;

        /// <summary>
        /// Only Clear replaces this object; inserts and deletes restructure below it in place, so
        /// the tree grows or shrinks in height by rewriting the root's own entries.
        /// </summary>
        private Node root;
        /// <summary>
        /// Item count, kept here because nodes don't track subtree sizes; Insert, Remove and Clear
        /// are its only writers.
        /// </summary>
        private int count;
        /// <summary>
        /// Change stamp bumped by Insert, Remove and Clear; LeafEnumerator copies it on Reset and
        /// throws once the two differ.
        /// </summary>
        private int version = int.MinValue;
        /// <summary>
        /// Kept so Clear can build a fresh root with the same capacity.
        /// </summary>
        private readonly int nodeSize;

        public CRTree() : this(DEFAULT_NODE_SIZE) { }

        public CRTree(int nodeSize)
        {
            if (nodeSize < 3)
                throw new ArgumentOutOfRangeException("nodeSize");

            // The root starts as an empty leaf whose slots the first inserts fill directly.
            this.root = new Node(nodeSize);
            this.nodeSize = nodeSize;
        }

        /// <exception cref="System.ArgumentException" />
        [DelegationMethod]
        public void Insert(T box)
        {
            // Node.Insert throws on an invalid box before changing anything, so count and version
            // only advance after a successful insert. Duplicates are accepted here; Add is the
            // path that rejects them.
            root.Insert(box);
            ++count;
            ++version;
        }

        [DelegationMethod]
        public void Delete(T boundingBox)
        {
            // Same search and removal as Remove, but a missing item becomes
            // ArgumentOutOfRangeException instead of a false result.
            bool found = Remove(boundingBox);
            if (!found)
                throw new ArgumentOutOfRangeException("boundingBox");
        }

        /// <summary>
        /// Collects items whose boxes include the whole query box.
        /// </summary>
        public List<T> Including(IBoundingBox boundingBox)
        {
            var results = new List<T>();
            this.Including(boundingBox, results);
            return results;
        }

        public void Including(IBoundingBox boundingBox, ICollection<T> results)
        {
            // The walk is skipped when the root's box can't contain the query, since no item
            // inside it could then include the query either. Each query below starts with the same
            // root-level test: Includes for the containment and equality queries,
            // OverlapsOrTouches for the rest.
            if (root.BoundingBox.Includes(boundingBox))
                root.Including(boundingBox, results);
        }

        /// <summary>
        /// Point form: items whose boxes include the point.
        /// </summary>
        public List<T> Including(Point3D point)
        {
            var results = new List<T>();
            this.Including(point, results);
            return results;
        }

        public void Including(Point3D point, ICollection<T> results)
        {
            if (root.BoundingBox.Includes(point))
                root.Including(point, results);
        }

        /// <summary>
        /// Collects items whose boxes lie inside the query box.
        /// </summary>
        public List<T> IncludedIn(IBoundingBox boundingBox)
        {
            var results = new List<T>();
            this.IncludedIn(boundingBox, results);
            return results;
        }

        public void IncludedIn(IBoundingBox boundingBox, ICollection<T> results)
        {
            // Overlap rather than containment at the root, because an item lying inside the query
            // only needs its enclosing nodes to meet the query, not to lie within it.
            if (root.BoundingBox.OverlapsOrTouches(boundingBox))
                root.IncludedIn(boundingBox, results);
        }

        /// <summary>
        /// Collects items whose boxes overlap or touch the query box.
        /// </summary>
        public List<T> OverlappingOrTouching(IBoundingBox boundingBox)
        {
            var results = new List<T>();
            this.OverlappingOrTouching(boundingBox, results);
            return results;
        }

        public void OverlappingOrTouching(IBoundingBox boundingBox, ICollection<T> results)
        {
            if (root.BoundingBox.OverlapsOrTouches(boundingBox))
                root.OverlappingOrTouching(boundingBox, results);
        }

        /// <summary>
        /// Collects items whose six bounds equal the query's exactly; no tolerance is applied.
        /// </summary>
        public List<T> EqualTo(IBoundingBox boundingBox)
        {
            var results = new List<T>();
            this.EqualTo(boundingBox, results);
            return results;
        }

        public void EqualTo(IBoundingBox boundingBox, ICollection<T> results)
        {
            // An item equal to the query is included by every ancestor box, so containment is the
            // pruning test.
            if (root.BoundingBox.Includes(boundingBox))
                root.EqualTo(boundingBox, results);
        }

        /// <summary>
        /// Point form: items whose boxes collapse to exactly this point, with min equal to max on
        /// every axis.
        /// </summary>
        public List<T> EqualTo(Point3D point)
        {
            var results = new List<T>();
            this.EqualTo(point, results);
            return results;
        }

        public void EqualTo(Point3D point, ICollection<T> results)
        {
            if (root.BoundingBox.Includes(point))
                root.EqualTo(point, results);
        }

        /// <summary>
        /// Yields one element per leaf, pairing the leaf's box with a new list of that leaf's
        /// items, in leaf order.
        /// </summary>
        public IEnumerator<BoundingBox3D<List<T>>> GetClusterEnumerator()
        {
            return new ClusterEnumerator(this);
        }

        [DelegationMethod]
        public List<KeyValuePair<double, T>> KNearestNeighbors(T queryItem, SquaredDistance metric, int k)
        {
            // NaN means no distance cap; the main overload turns it into positive infinity.
            return this.KNearestNeighbors(queryItem, metric, k, double.NaN);
        }

        /// <summary>
        /// Returns up to k items with their metric values, in the order the priority queue hands
        /// them out. The plain metric is wrapped into the opaque-returning form so both overloads
        /// share Node.KNearestNeighbors. Pruning compares metric values with the squared box gaps
        /// from MinDistSqr, so the metric has to be on that squared scale and never fall below the
        /// squared gap between the two boxes, or true neighbors can be skipped.
        /// </summary>
        public List<KeyValuePair<double, T>> KNearestNeighbors(T queryItem, SquaredDistance metric, int k,
            double upperBound)
        {
            if (queryItem == null)
                throw new ArgumentNullException("queryItem");
            if (metric == null)
                throw new ArgumentNullException("metric");
            if (k <= 0)
                throw new ArgumentOutOfRangeException("k", "Value must be larger than zero.");
            // The search rejects values >= upperBound. Moving a finite bound up to the next
            // representable double lets an item at exactly the given bound still qualify. Example:
            // a bound of 4 becomes the next double above 4, so a distance of 4 is kept.
            if (double.IsNaN(upperBound))
                upperBound = double.PositiveInfinity;
            else
                upperBound = DoubleManipulator.NextHighest(upperBound);

            // The queue holds at most k pairs keyed by distance. Once it is full, each accepted
            // item evicts the queue's head, and the head's priority becomes the shrinking search
            // bound.
            var result = new PriorityQueue<double, KeyValuePair<T, byte>>(DoubleComparer.Instance);
            // The wrapper writes a dummy byte, which is discarded below.
            var wrapper = new SquaredDistanceWrapper(metric);
            root.KNearestNeighbors(result, queryItem, wrapper.SquaredDistanceByte, k, ref upperBound);

            // Drains the queue head by head, so the list follows the queue's order and the queue
            // ends empty.
            var answer = new List<KeyValuePair<double, T>>(result.Count);
            while (!result.IsEmpty)
            {
                var pair = result.NextPair;
                answer.Add(new KeyValuePair<double, T>(pair.Key, pair.Value.Key));
                result.RemoveBest();
            }
            return answer;
        }

        [DelegationMethod]
        public List<KeyValuePair<double, T>> KNearestNeighbors<TOpaque>(T queryItem, SquaredDistance<TOpaque> metric, int k,
            out List<TOpaque> opaque)
        {
            return this.KNearestNeighbors(queryItem, metric, k, double.NaN, out opaque);
        }

        /// <summary>
        /// Same search as the plain overload, but the metric's out value for each kept item is
        /// returned in opaque, aligned index by index with the result list. Out values of
        /// candidates that were later evicted from the queue are dropped.
        /// </summary>
        public List<KeyValuePair<double, T>> KNearestNeighbors<TOpaque>(T queryItem, SquaredDistance<TOpaque> metric, int k,
            double upperBound, out List<TOpaque> opaque)
        {
            if (queryItem == null)
                throw new ArgumentNullException("queryItem");
            if (metric == null)
                throw new ArgumentNullException("metric");
            if (k <= 0)
                throw new ArgumentOutOfRangeException("k", "Value must be larger than zero.");
            if (double.IsNaN(upperBound))
                upperBound = double.PositiveInfinity;
            else
                upperBound = DoubleManipulator.NextHighest(upperBound);

            var result = new PriorityQueue<double, KeyValuePair<T, TOpaque>>(DoubleComparer.Instance);
            root.KNearestNeighbors(result, queryItem, metric, k, ref upperBound);

            var answer = new List<KeyValuePair<double, T>>(result.Count);
            opaque = new List<TOpaque>(result.Count);
            while (!result.IsEmpty)
            {
                var pair = result.NextPair;
                answer.Add(new KeyValuePair<double, T>(pair.Key, pair.Value.Key));
                opaque.Add(pair.Value.Value);
                result.RemoveBest();
            }
            return answer;
        }

        /// <summary>
        /// Called with a stored item first and the query second; values are compared against
        /// squared box gaps during pruning.
        /// </summary>
        public delegate double SquaredDistance(T first, T second);
        /// <summary>
        /// Variant that also emits a per-pair value, which travels with each kept neighbor.
        /// </summary>
        public delegate double SquaredDistance<TOpaque>(T first, T second, out TOpaque opaque);

        #region ICollection<T> implementation

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsSynchronized
        {
            get { return false; }
        }

        /// <exception cref="System.ArgumentException" />
        [DelegationMethod]
        public void Add(T item)
        {
            // Contains matches on equal bounds and an equal BoundedObject, so Add rejects such a
            // duplicate with ArgumentOutOfRangeException even though Insert would accept it.
            if (this.Contains(item))
                throw new ArgumentOutOfRangeException("item");
            else
                this.Insert(item);
        }

        public void Clear()
        {
            // Replacing the root drops every node at once; bumping version makes any live
            // enumerator throw on its next MoveNext.
            this.root = new Node(this.nodeSize);
            this.count = 0;
            ++this.version;
        }

        public bool Contains(T item)
        {
            // Matches on the six bounds and on BoundedObject equality, descending only into nodes
            // whose box includes the item.
            return root.Contains(item);
        }

        public int Count
        {
            get { return count; }
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // Writes items in the enumerator's leaf-by-leaf order, starting at arrayIndex.
            var enumerator = this.GetEnumerator();
            while (enumerator.MoveNext())
            {
                array[arrayIndex++] = enumerator.Current;
            }
        }

        [DelegationMethod]
        public bool Remove(T boundingBox)
        {
            // Node.Delete removes only the first matching entry; further duplicates stay. count
            // and version change only when something was removed.
            bool found = root.Delete(boundingBox);
            if (found == false) return false;

            --count;
            ++version;
            return true;
        }

        public object SyncRoot
        {
            // The tree itself serves as the lock object.
            get { return this; }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public MutableBoundingBox3D<CRTree<T>> CalculateBoundingBox()
        {
            // Reports the root's current bounds, with this tree as the bounded object.
            return new MutableBoundingBox3D<CRTree<T>>(root.BoundingBox, this);
        }

        IBoundingBox IBoundingBoxable.CalculateBoundingBox()
        {
            return this.CalculateBoundingBox();
        }

        #endregion

        internal bool TestInvariant()
        {
            // Recursively checks parent links, boxes, means and empty slots from the root down;
            // the root must have no parent.
            return root.TestInvariant(null);
        }

        /// <summary>
        /// Adapts a plain metric to the opaque-returning signature, so Node.KNearestNeighbors has
        /// one implementation for both public overloads.
        /// </summary>
        private class SquaredDistanceWrapper
        {
            private readonly SquaredDistance dist;

            internal SquaredDistanceWrapper(SquaredDistance dist)
            {
                this.dist = dist;
            }

            public double SquaredDistanceByte(T first, T second, out byte opaque)
            {
                // A placeholder; the caller reads only the item from each pair.
                opaque = 0;
                return this.dist(first, second);
            }
        }

        #region ClusterEnumerator

        /// <summary>
        /// Walks leaves through a LeafEnumerator and turns each leaf into a box-and-list pair, so
        /// it throws on the same tree changes the leaf walk does.
        /// </summary>
        private sealed class ClusterEnumerator : IEnumerator<BoundingBox3D<List<T>>>
        {
            private CRTree<T> tree;
            private LeafEnumerator leafEnum;
            private BoundingBox3D<List<T>> current;

            internal ClusterEnumerator(CRTree<T> tree)
            {
                this.tree = tree;
                this.Reset();
            }

            public void Reset()
            {
                // A fresh leaf walk re-reads the tree's version, so a reset enumerator works again
                // after the tree has changed.
                this.leafEnum = new LeafEnumerator(this.tree);
                this.current = null;
            }

            public BoundingBox3D<List<T>> Current
            {
                get
                {
                    // null marks both the state before the first MoveNext and the state after the
                    // end.
                    if (this.current == null) throw new InvalidOperationException();
                    return current;
                }
            }

            object IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                var enumer = this.leafEnum;
                // leafEnum is null once the walk has ended or after Dispose, so later calls keep
                // returning false.
                if (enumer == null) return false;
                if (enumer.MoveNext() == false)
                {
                    this.leafEnum = null;
                    this.current = null;
                    return false;
                }

                var node = enumer.Current;
                // A new list per leaf, so callers may keep or change it without touching the tree.
                int count = node.Count;
                var list = new List<T>(count);
                for (int i = 0; i < count; i++)
                {
                    // The leaf walk yields only leaves, whose entries are all T, so the cast
                    // holds.
                    list.Add((T)node[i]);
                }
                this.current = new MutableBoundingBox3D<List<T>>(node.BoundingBox, list);
                return true;
            }

            public void Dispose()
            {
                this.tree = null;
                this.leafEnum = null;
                this.current = null;
            }
        }

        #endregion

        #region Enumerator

        /// <summary>
        /// Flattens the leaf walk into single items: index is the next slot to read in the current
        /// leaf, and -1 means no leaf has been entered yet.
        /// </summary>
        private sealed class Enumerator : IEnumerator<T>
        {
            private CRTree<T> tree;
            private LeafEnumerator leafEnum;
            private int index;
            private T current;

            internal Enumerator(CRTree<T> tree)
            {
                this.tree = tree;
                this.Reset();
            }

            public void Reset()
            {
                this.leafEnum = new LeafEnumerator(this.tree);
                this.index = -1;
                this.current = default(T);
            }

            public T Current
            {
                get
                {
                    // index is -1 before the first MoveNext, so reading Current then throws.
                    if (this.index == -1) throw new InvalidOperationException();
                    return current;
                }
            }

            object IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                var enumer = this.leafEnum;
                if (enumer == null) return false;

                // Moves to the next leaf both before the first read and whenever the current leaf
                // has been read through, repeating until a leaf with an unread slot turns up or
                // the walk ends.
                while (this.index == -1 || this.index == enumer.Current.Count)
                {
                    if (enumer.MoveNext() == false)
                    {
                        this.leafEnum = null;
                        return false;
                    }
                    this.index = 0;
                }

                // The post-increment reads the current slot and leaves index on the next one; the
                // cast holds because leaf entries are T.
                this.current = (T)enumer.Current[this.index++];
                return true;
            }

            public void Dispose()
            {
                this.tree = null;
                this.leafEnum = null;
                this.index = -1;
                this.current = default(T);
            }
        }

        #endregion

        #region LeafEnumerator

        /// <summary>
        /// Depth-first walk over leaves from left to right. trace holds the child index taken at
        /// each level on the way down, so the next leaf is found by climbing Parent links and
        /// popping indexes rather than by recursion.
        /// </summary>
        private sealed class LeafEnumerator : IEnumerator<Node>
        {
            private CRTree<T> tree;
            private int version;

            /// <summary>
            /// Number of internal levels above the leaves; every leaf sits this many steps below
            /// the root because the tree is height balanced.
            /// </summary>
            private int height;
            /// <summary>
            /// Child indexes along the path from the root to current, deepest on top; when current
            /// is a leaf it holds height indexes.
            /// </summary>
            private Stack<int> trace;
            /// <summary>
            /// Current leaf; null before the first MoveNext.
            /// </summary>
            private Node current;

            internal LeafEnumerator(CRTree<T> tree)
            {
                this.tree = tree;
                this.Reset();
            }

            public void Reset()
            {
                // Snapshot of the tree's version, compared on every MoveNext to detect changes.
                this.version = tree.version;

                this.height = 0;
                var node = tree.root;
                // Measures height by following first children, where a slot holding a node box
                // means another level. For a leaf root, or an empty root whose slot 0 is null,
                // height stays 0.
                var box = node[0] as MutableBoundingBox3D<Node>;
                while (box != null)
                {
                    ++this.height;
                    node = box.BoundedObject;
                    box = node[0] as MutableBoundingBox3D<Node>;
                }

                this.trace = new Stack<int>(this.height);
                this.current = null;
            }

            public Node Current
            {
                get
                {
                    if (this.current == null) throw new InvalidOperationException();
                    return this.current;
                }
            }

            object IEnumerator.Current
            {
                get { return this.Current; }
            }

            public bool MoveNext()
            {
                // Any Insert, Remove or Clear since Reset invalidates the walk, because node
                // arrays and parent links may have been rewritten.
                if (version != tree.version)
                    throw new InvalidOperationException();

                // The first call starts at the root; an empty root yields nothing.
                if (this.current == null)
                {
                    if (this.trace == null) return false;
                    this.current = tree.root;
                    if (this.current.Count == 0) return false;
                }
                else
                {
                    // Climbs until an ancestor has a child to the right of the one last taken.
                    // Example: the deepest popped index is 0 and its parent has one child, so 1
                    // equals Count and the climb continues; the next pop is 2, and if that
                    // ancestor has four children, child 3 is taken.
                    int nextIndex;
                    do
                    { // Until index of next child is found.
                        this.current = this.current.Parent;
                        // Climbing past the root means every leaf has been returned.
                        if (this.current == null) return false;

                        nextIndex = this.trace.Pop() + 1;
                    } while (nextIndex == this.current.Count);
                    // The chosen child replaces the popped index on the path.
                    this.current = ((MutableBoundingBox3D<Node>)this.current[nextIndex]).BoundedObject;
                    this.trace.Push(nextIndex);
                }
                // Descends along first children until the path length reaches the leaf depth, so
                // current ends on the leftmost leaf below the chosen child; for a leaf root, with
                // height 0, nothing happens here.
                while (this.trace.Count < this.height)
                {
                    this.current = ((MutableBoundingBox3D<Node>)this.current[0]).BoundedObject;
                    this.trace.Push(0);
                }

                return true;
            }

            public void Dispose()
            {
                this.tree = null;
                this.trace = null;
                this.current = null;
            }
        }

        #endregion

        #region Node

        /// <summary>
        /// A tree node. Methods decide whether it is a leaf from slot 0 alone, relying on the rule
        /// stated on entries that all slots of one node hold the same kind.
        /// </summary>
        private sealed class Node
        {
            /// <summary>
            /// Box around all entries. Its BoundedObject is this node, and this same object is the
            /// node's slot in the parent's entries, so a parent finds a child's slot by comparing
            /// references with it.
            /// </summary>
            private MutableBoundingBox3D<Node> boundingBox;
            /// <summary>
            /// Arithmetic means with respect to the squared euclidean metric.
            /// </summary>
            private Point3D mean;
            /// <summary>
            /// When this node is a leaf, then every IBoundingBox is of type T.
            /// Otherwise, every IBoundingBox refers to another Node instance.
            /// </summary>
            private IBoundingBox[] entries;
            /// <summary>
            /// Occupied slots, kept at the front of entries; removals swap the last entry into the
            /// hole, and slots from count onward are null.
            /// </summary>
            private int count;
            /// <summary>
            /// null only for the root; Split, RedistributeEntries, OverflowTreatment and Delete
            /// rewrite it when children move.
            /// </summary>
            private Node parent;

            /// <summary>
            /// mLarge becomes the fixed slot count, and the new box is bound to this node.
            /// </summary>
            public Node(int mLarge)
            {
                this.boundingBox = new MutableBoundingBox3D<Node>(this);
                this.entries = new IBoundingBox[mLarge];
            }

            /// <summary>
            /// Used by Split to adopt a prepared box, entry array, count and mean; the box is
            /// rebound so its BoundedObject is the new node. parent stays null for the caller to
            /// set.
            /// </summary>
            private Node(MutableBoundingBox3D<Node> boundingBox, IBoundingBox[] entries, int count, Point3D mean)
            {
                boundingBox.SetBoundedObject(this);
                this.boundingBox = boundingBox;
                this.entries = entries;
                this.count = count;
                this.mean = mean;
            }

            public Node Parent
            {
                get { return this.parent; }
            }

            public MutableBoundingBox3D<Node> BoundingBox
            {
                get { return this.boundingBox; }
            }

            public int Count
            {
                get { return this.count; }
            }

            /// <summary>
            /// Raw slot access with no check against count; slots at or past count are null.
            /// </summary>
            public IBoundingBox this[int index]
            {
                get { return this.entries[index]; }
            }

            public Point3D Mean
            {
                get { return mean; }
            }

            /// <summary>
            /// Internal nodes recurse into each child whose box includes the query box, and leaves
            /// add the items whose own boxes include it. Since all entries share one kind, the
            /// choice is made once from slot 0 and each branch runs a typed loop up to count.
            /// </summary>
            public void Including(IBoundingBox boundingBox, ICollection<T> results)
            {
                if (this.count == 0) return;

                int index = 0;
                var entry = this.entries[0];

                MutableBoundingBox3D<Node> nodeBox;

                // loop variant
                if ((nodeBox = entry as MutableBoundingBox3D<Node>) != null)
                {
                    do
                    {
                        if (nodeBox.Includes(boundingBox))
                            nodeBox.BoundedObject.Including(boundingBox, results);
                    } while (++index != this.count
                        && (nodeBox = (MutableBoundingBox3D<Node>)this.entries[index]) != null);
                }
                else
                {
                    var element = (T)entry;
                    do
                    {
                        // Leaf test: the item's box must contain the whole query box.
                        if (element.Includes(boundingBox))
                            results.Add(element);
                    } while (++index != this.count
                        && (element = (T)this.entries[index]) != null);
                }
            }

            /// <summary>
            /// Same traversal as the box form, with point containment at both levels.
            /// </summary>
            public void Including(Point3D point, ICollection<T> results)
            {
                if (this.count == 0) return;

                int index = 0;
                var entry = this.entries[0];

                MutableBoundingBox3D<Node> nodeBox;

                // loop variant
                if ((nodeBox = entry as MutableBoundingBox3D<Node>) != null)
                {
                    do
                    {
                        if (nodeBox.Includes(point))
                            nodeBox.BoundedObject.Including(point, results);
                    } while (++index != this.count
                        && (nodeBox = (MutableBoundingBox3D<Node>)this.entries[index]) != null);
                }
                else
                {
                    var element = (T)entry;
                    do
                    {
                        if (element.Includes(point))
                            results.Add(element);
                    } while (++index != this.count
                        && (element = (T)this.entries[index]) != null);
                }
            }

            /// <summary>
            /// Internal levels prune by overlap, since a child can hold items inside the query
            /// while only partly meeting it; at the leaves the containment test runs the other way
            /// round from Including.
            /// </summary>
            public void IncludedIn(IBoundingBox boundingBox, ICollection<T> results)
            {
                if (this.count == 0) return;

                int index = 0;
                var entry = this.entries[0];

                MutableBoundingBox3D<Node> nodeBox;

                // loop variant
                if ((nodeBox = entry as MutableBoundingBox3D<Node>) != null)
                {
                    do
                    {
                        if (nodeBox.OverlapsOrTouches(boundingBox))
                            nodeBox.BoundedObject.IncludedIn(boundingBox, results);
                    } while (++index != this.count
                        && (nodeBox = (MutableBoundingBox3D<Node>)this.entries[index]) != null);
                }
                else
                {
                    var element = (T)entry;
                    do
                    {
                        // The receiver is reversed here: the query has to include the item.
                        if (boundingBox.Includes(element))
                            results.Add(element);
                    } while (++index != this.count
                        && (element = (T)this.entries[index]) != null);
                }
            }

            /// <summary>
            /// Both levels test with OverlapsOrTouches, so a match at the leaves implies every
            /// enclosing node box was entered.
            /// </summary>
            public void OverlappingOrTouching(IBoundingBox boundingBox, ICollection<T> results)
            {
                if (this.count == 0) return;

                int index = 0;
                var entry = this.entries[0];

                MutableBoundingBox3D<Node> nodeBox;

                // loop variant
                if ((nodeBox = entry as MutableBoundingBox3D<Node>) != null)
                {
                    do
                    {
                        if (nodeBox.OverlapsOrTouches(boundingBox))
                            nodeBox.BoundedObject.OverlappingOrTouching(boundingBox, results);
                    } while (++index != this.count
                        && (nodeBox = (MutableBoundingBox3D<Node>)this.entries[index]) != null);
                }
                else
                {
                    var element = (T)entry;
                    do
                    {
                        if (element.OverlapsOrTouches(boundingBox))
                            results.Add(element);
                    } while (++index != this.count
                        && (element = (T)this.entries[index]) != null);
                }
            }

            /// <summary>
            /// Descends like Including, then compares all six bounds with exact floating-point
            /// equality.
            /// </summary>
            public void EqualTo(IBoundingBox boundingBox, ICollection<T> results)
            {
                if (this.count == 0) return;

                int index = 0;
                var entry = this.entries[0];

                MutableBoundingBox3D<Node> nodeBox;

                // loop variant
                if ((nodeBox = entry as MutableBoundingBox3D<Node>) != null)
                {
                    do
                    {
                        if (nodeBox.Includes(boundingBox))
                            nodeBox.BoundedObject.EqualTo(boundingBox, results);
                    } while (++index != this.count
                        && (nodeBox = (MutableBoundingBox3D<Node>)this.entries[index]) != null);
                }
                else
                {
                    // The query bounds are read into locals once, rather than through the
                    // interface on every comparison.
                    double minX = boundingBox.MinX;
                    double minY = boundingBox.MinY;
                    double minZ = boundingBox.MinZ;
                    double maxX = boundingBox.MaxX;
                    double maxY = boundingBox.MaxY;
                    double maxZ = boundingBox.MaxZ;

                    var element = (T)entry;
                    do
                    {
                        if (minX == element.MinX && minY == element.MinY && minZ == element.MinZ
                            && maxX == element.MaxX && maxY == element.MaxY && maxZ == element.MaxZ)
                            results.Add(element);
                    } while (++index != this.count
                        && (element = (T)this.entries[index]) != null);
                }
            }

            /// <summary>
            /// A point matches only items whose box collapses onto it: min and max equal the
            /// coordinate on all three axes.
            /// </summary>
            public void EqualTo(Point3D point, ICollection<T> results)
            {
                if (this.count == 0) return;

                int index = 0;
                var entry = this.entries[0];

                MutableBoundingBox3D<Node> nodeBox;

                // loop variant
                if ((nodeBox = entry as MutableBoundingBox3D<Node>) != null)
                {
                    do
                    {
                        if (nodeBox.Includes(point))
                            nodeBox.BoundedObject.EqualTo(point, results);
                    } while (++index != this.count
                        && (nodeBox = (MutableBoundingBox3D<Node>)this.entries[index]) != null);
                }
                else
                {
                    double x = point.X;
                    double y = point.Y;
                    double z = point.Z;

                    var element = (T)entry;
                    do
                    {
                        if (x == element.MinX && x == element.MaxX && y == element.MinY && y == element.MaxY
                            && z == element.MinZ && z == element.MaxZ)
                            results.Add(element);
                    } while (++index != this.count
                        && (element = (T)this.entries[index]) != null);
                }
            }

            /// <summary>
            /// Delegates to FindLeaf and discards the leaf and index it finds.
            /// </summary>
            public bool Contains(T boundingBox)
            {
                Node leaf = null;
                int index = 0;
                return this.FindLeaf(boundingBox, ref leaf, ref index);
            }

            /// <summary>
            /// <paramref name="result"/> contains at most <paramref name="k"/> nearest neighbors of <paramref name="queryItem"/>
            /// on return.
            /// </summary>
            public void KNearestNeighbors<TOpaque>(PriorityQueue<double, KeyValuePair<T, TOpaque>> result, T queryItem,
                SquaredDistance<TOpaque> metric, int k, ref double upperBound)
            {
                // An empty node contributes nothing.
                if (this.count == 0) return;

                // The local copies are sorted instead of the node's own entries, so the node's
                // slot order stays untouched while children are visited nearest box first.
                var minDists = new double[this.count];
                var entries = new IBoundingBox[this.count];
                double localMinDist = double.PositiveInfinity; // The closest direct MinDist of all entries.

                // Loop to collect minDists and entries.
                for (int i = 0; i < this.count; i++)
                {
                    var entry = this.entries[i];
                    double dist = MinDistSqr(entry, queryItem);
                    localMinDist = Math.Min(localMinDist, dist);
                    minDists[i] = dist;
                    entries[i] = entry;
                }
                // If even the closest entry box is at or beyond the bound, nothing under this node
                // can qualify.
                if (localMinDist >= upperBound) return; // The whole node is out of search region.
                // Sorts entries by their squared box gap to the query, and the break below relies
                // on this order. Example: gaps [9, 0, 4] are visited as 0, 4, 9, and if the bound
                // drops to 5 after the first two, the entry at 9 is cut off.
                Array.Sort(minDists, entries, DoubleComparer.Instance);

                // Loop to find KNN.
                for (int i = 0; i < entries.Length; i++)
                {
                    // upperBound is passed by ref and may have shrunk during earlier iterations or
                    // recursive calls, so this test tightens as the search goes on.
                    if (minDists[i] >= upperBound) break; // The rest entries are out of search region.
                    var entry = entries[i];

                    var leaf = entry as MutableBoundingBox3D<Node>;
                    if (leaf != null)
                    {
                        // Child node: recurse with the shared queue and bound.
                        leaf.BoundedObject.KNearestNeighbors(result, queryItem, metric, k, ref upperBound);
                        continue;
                    }

                    TOpaque opaque;
                    // Leaf item: the exact metric replaces the box-gap estimate.
                    double distance = metric((T)entry, queryItem, out opaque);
                    if (distance >= upperBound) continue;
                    // When the queue is full its head is dropped to make room; the new value is
                    // already below the head's priority, because that priority is the current
                    // bound.
                    if (result.Count == k) result.RemoveBest();
                    result.Add(distance, new KeyValuePair<T, TOpaque>((T)entry, opaque));
                    // Once k values are held, the head's priority becomes the bound and the search
                    // region shrinks.
                    if (result.Count == k) upperBound = result.NextPriority;
                }
            }

            /// <summary>
            /// Returns the squared minimum distance from any point in <paramref name="first"/> to any point in <paramref name="second"/>.
            /// </summary>
            private static double MinDistSqr(IBoundingBox first, IBoundingBox second)
            {
                // Per axis the gap between the two intervals is taken, zero when they overlap or
                // touch, and the squared gaps are summed. Example: X intervals [0,1] and [3,4]
                // give a gap of 2, adding 4 on X.
                double xSqDist;
                if (second.MaxX < first.MinX)
                {
                    xSqDist = first.MinX - second.MaxX;
                    xSqDist *= xSqDist;
                }
                else if (second.MinX > first.MaxX)
                {
                    xSqDist = second.MinX - first.MaxX;
                    xSqDist *= xSqDist;
                }
                else
                {
                    xSqDist = 0;
                }

                double ySqDist;
                if (second.MaxY < first.MinY)
                {
                    ySqDist = first.MinY - second.MaxY;
                    ySqDist *= ySqDist;
                }
                else if (second.MinY > first.MaxY)
                {
                    ySqDist = second.MinY - first.MaxY;
                    ySqDist *= ySqDist;
                }
                else
                {
                    ySqDist = 0;
                }

                double zSqDist;
                if (second.MaxZ < first.MinZ)
                {
                    zSqDist = first.MinZ - second.MaxZ;
                    zSqDist *= zSqDist;
                }
                else if (second.MinZ > first.MaxZ)
                {
                    zSqDist = second.MinZ - first.MaxZ;
                    zSqDist *= zSqDist;
                }
                else
                {
                    zSqDist = 0;
                }

                return xSqDist + ySqDist + zSqDist;
            }

            /// <summary>
            /// Root-only entry point; an invalid box is rejected before anything changes.
            /// </summary>
            public void Insert(T box)
            {
                if (this.parent != null)
                    throw new InvalidOperationException();
                if (! box.IsValid)
                    throw new ArgumentException(Resources.BoundingBoxIsInvalid);

                // Descends to a leaf by picking, at each level, the child whose mean scores
                // closest to the box; see FindBestBox.
                Node leaf = ChooseSubtree(box);

                // Room left: append the box and update the leaf mean incrementally. Example: a
                // mean X of 2 over 2 entries plus a center X of 5 gives (2*2+5)/3 = 3.
                if (leaf.count < this.entries.Length)
                {
                    int oldCount = leaf.count;
                    leaf.entries[leaf.count++] = box;
                    var center = box.Center;
                    double divCount = 1.0 / leaf.count;
                    leaf.mean.X = (leaf.mean.X * oldCount + center.X) * divCount;
                    leaf.mean.Y = (leaf.mean.Y * oldCount + center.Y) * divCount;
                    leaf.mean.Z = (leaf.mean.Z * oldCount + center.Z) * divCount;
                    // Enlarges boxes up the path and may regroup entries with overlapping siblings
                    // on the way.
                    UpdateBoxesAndRedistributeAfterInsert(leaf, box);
                }
                else
                {
                    // Full leaf: split it together with the new box and push the splits upward.
                    // leaf comes back as the last node whose entries changed, and the boxes and
                    // ancestor means are recomputed from there.
                    OverflowTreatment(ref leaf, box);
                    UpdateBoxesAfterChange(leaf);
                }
            }

            /// <summary>
            /// Walks up while ExpandToInclude reports a change. At each parent it looks for the
            /// sibling that overlaps the grown node most, and if one exists, the entries of the two
            /// are regrouped by k-means. The parent's mean then shifts by the summed center
            /// movement of the changed children divided by the parent's count, which keeps it the
            /// average of child centers. The walk stops at the root or at the first box that didn't
            /// change.
            /// </summary>
            private static void UpdateBoxesAndRedistributeAfterInsert(Node node, IBoundingBox box)
            {
                var prevCenter = node.boundingBox.Center;
                while (node.boundingBox.ExpandToInclude(box))
                {
                    var parent = node.parent;
                    if (parent == null) break;

                    Vector3D difference;
                    var sibling = parent.FindNodeWithLargestOverlap(node);
                    if (sibling == null)
                    {
                        difference = new Vector3D(prevCenter, node.boundingBox.Center);
                    }
                    else
                    {
                        var prevSibCenter = sibling.boundingBox.Center;
                        RedistributeEntries(node, sibling);
                        difference = new Vector3D(prevCenter, node.boundingBox.Center);
                        var difference2 = new Vector3D(prevSibCenter, sibling.boundingBox.Center);
                        difference.X = difference.X + difference2.X;
                        difference.Y = difference.Y + difference2.Y;
                        difference.Z = difference.Z + difference2.Z;
                    }
                    // Example: a parent with 4 children and a summed center shift of (2, 0, 0)
                    // moves its mean by (0.5, 0, 0).
                    difference.Multiply(1.0 / parent.count);

                    node = parent;
                    node.mean = new Point3D(node.mean, difference);
                    // Captured before the parent's box is expanded by the next loop test.
                    prevCenter = node.boundingBox.Center;
                }
            }

            /// <summary>
            /// Same upward walk as the insert-and-redistribute version, but without regrouping;
            /// TryReinsertIntoTree uses it after placing a box.
            /// </summary>
            private static void UpdateBoxesAfterInsert(Node node, IBoundingBox box)
            {
                var prevCenter = node.boundingBox.Center;
                while (node.boundingBox.ExpandToInclude(box))
                {
                    var parent = node.parent;
                    if (parent == null) break;
                    var difference = new Vector3D(prevCenter, node.boundingBox.Center);
                    difference.Multiply(1.0 / parent.count);

                    node = parent;
                    node.mean = new Point3D(node.mean, difference);
                    prevCenter = node.boundingBox.Center;
                }
            }

            /// <summary>
            /// Rebuilds the node's box from its entries, then moves to the parent only if the
            /// bounds changed, shifting the parent's mean by the center movement divided by the
            /// parent's count. It handles shrinking as well as growing boxes, which is why deletes
            /// and splits use it. The node needs at least one entry, since slot 0 seeds the bounds.
            /// </summary>
            private static void UpdateBoxesAfterChange(Node node)
            {
                while (true)
                {
                    var box = node.boundingBox;
                    var prevCenter = box.Center;

                    double minX = box.MinX;
                    double minY = box.MinY;
                    double minZ = box.MinZ;
                    double maxX = box.MaxX;
                    double maxY = box.MaxY;
                    double maxZ = box.MaxZ;

                    box.SetBoundsTo(node.entries[0]);
                    for (int i = 1; i < node.count; i++)
                    {
                        node.boundingBox.ExpandToInclude(node.entries[i]);
                    }
                    // Stopping at unchanged bounds is enough, because a parent depends on this
                    // child only through its box.
                    if (node.Parent == null || (box.MinX == minX && box.MinY == minY && box.MinZ == minZ
                        && box.MaxX == maxX && box.MaxY == maxY && box.MaxZ == maxZ)) break;

                    var difference = new Vector3D(prevCenter, box.Center);
                    node = node.Parent;
                    difference.Multiply(1.0 / node.count);
                    node.mean = new Point3D(node.mean, difference);
                }
            }

            /// <summary>
            /// Among this node's other children, returns the one whose box overlaps node's box by
            /// the largest positive amount, or null when none has a positive overlap.
            /// </summary>
            private Node FindNodeWithLargestOverlap(Node node)
            {
                double largestOverlap = 0;
                Node result = null;

                for (int i = 0; i < this.count; i++)
                {
                    var entry = (MutableBoundingBox3D<Node>)entries[i];
                    if (entry.BoundedObject == node) continue;

                    double overlap = node.boundingBox.CalculateOverlap(entry);
                    if (overlap > largestOverlap)
                    {
                        largestOverlap = overlap;
                        result = entry.BoundedObject;
                    }
                }

                return result;
            }

            /// <summary>
            /// Pools the entries of both nodes and clusters them into two groups by k-means. Only
            /// if the grouping differs from the current one are both nodes rewritten with the new
            /// groups, boxes, parent links and means.
            /// </summary>
            private static void RedistributeEntries(Node first, Node second)
            {
                var entries = new IBoundingBox[first.count + second.count];
                int index = first.count;
                for (int i = 0; i < index; i++)
                {
                    entries[i] = first.entries[i];
                }
                for (int i = 0; i < second.count; i++)
                {
                    entries[index++] = second.entries[i];
                }

                Point3D[] initClusters;
                int[] initClusterCounts;
                // The capacity cap is the slot count, so neither group can exceed a node.
                // initClusters holds the final cluster means on return, because KMeans updates
                // that array in place.
                var result = KMeans(entries, 2, first.entries.Length, out initClusters, out initClusterCounts);
                bool change = false;
                // The partition is unchanged when all of first's entries share one label and all
                // of second's carry the other, whichever label first got. Example: counts 2 and 2
                // with result [1,1,0,0] means no change.
                if (result[0] == 0)
                {
                    for (int i = 1; i < first.count; i++)
                    {
                        if (result[i] != 0)
                        {
                            change = true;
                            break;
                        }
                    }
                    if (change == false)
                    {
                        for (int i = first.count; i < result.Length; i++)
                        {
                            if (result[i] != 1)
                            {
                                change = true;
                                break;
                            }
                        }
                    }
                }
                else // i.e. if (result[0] == 1) 
                {
                    for (int i = 1; i < first.count; i++)
                    {
                        if (result[i] != 1)
                        {
                            change = true;
                            break;
                        }
                    }
                    if (change == false)
                    {
                        for (int i = first.count; i < result.Length; i++)
                        {
                            if (result[i] != 0)
                            {
                                change = true;
                                break;
                            }
                        }
                    }
                }
                if (change == false) return;

                // The pooled entries all share one kind, so slot 0 decides whether children need
                // new parent links.
                bool internalNode = entries[0] is MutableBoundingBox3D<Node>;

                // Bounds are inverted so that the first ExpandToInclude takes on the entry's own
                // bounds.
                first.boundingBox.SetMinX(double.MaxValue);
                first.boundingBox.SetMinY(double.MaxValue);
                first.boundingBox.SetMinZ(double.MaxValue);
                first.boundingBox.SetMaxX(double.MinValue);
                first.boundingBox.SetMaxY(double.MinValue);
                first.boundingBox.SetMaxZ(double.MinValue);
                int firstCount = 0;

                second.boundingBox.SetMinX(double.MaxValue);
                second.boundingBox.SetMinY(double.MaxValue);
                second.boundingBox.SetMinZ(double.MaxValue);
                second.boundingBox.SetMaxX(double.MinValue);
                second.boundingBox.SetMaxY(double.MinValue);
                second.boundingBox.SetMaxZ(double.MinValue);
                int secondCount = 0;

                for (int i = 0; i < entries.Length; i++)
                {
                    var entry = entries[i];
                    if (result[i] == 0)
                    {
                        first.entries[firstCount++] = entry;
                        first.boundingBox.ExpandToInclude(entry);
                        if (internalNode) ((MutableBoundingBox3D<Node>)entry).BoundedObject.parent = first;
                    }
                    else
                    {
                        second.entries[secondCount++] = entry;
                        second.boundingBox.ExpandToInclude(entry);
                        if (internalNode) ((MutableBoundingBox3D<Node>)entry).BoundedObject.parent = second;
                    }
                }
                // Slots freed by a shrinking group are nulled so that slots past count stay null.
                for (int i = firstCount; i < first.count; i++)
                {
                    first.entries[i] = null;
                }
                first.count = firstCount;
                for (int i = secondCount; i < second.count; i++)
                {
                    second.entries[i] = null;
                }
                second.count = secondCount;

                // The means come from the k-means centroids, which average entry centers just as
                // mean does elsewhere.
                first.mean = initClusters[0];
                second.mean = initClusters[1];
            }

            /// <summary>
            /// Returns this node when it is a leaf, an empty root included; otherwise it descends
            /// by FindBestBox until it reaches a node whose entries are items.
            /// </summary>
            private Node ChooseSubtree(T box)
            {
                if (this.count == 0 || !(this.entries[0] is MutableBoundingBox3D<Node>))
                    return this; // 'this' is a leaf.

                var node = this;
                do
                {
                    var entry = node.FindBestBox(box);
                    node = entry.BoundedObject;
                } while (node.entries[0] is MutableBoundingBox3D<Node>);

                return node;
            }

            /// <summary>
            /// Picks the child whose mean scores lowest under the box-to-point SquaredDistance; on
            /// a tie the earlier child wins.
            /// </summary>
            private MutableBoundingBox3D<Node> FindBestBox(IBoundingBox box)
            {
                var bestEntry = (MutableBoundingBox3D<Node>)this.entries[0];
                double minSqrDist = SquaredDistance(box, bestEntry.BoundedObject.mean);
                for (int i = 1; i < this.count; i++)
                {
                    var entry = (MutableBoundingBox3D<Node>)this.entries[i];
                    double sqrDist = SquaredDistance(box, entry.BoundedObject.mean);
                    if (sqrDist < minSqrDist)
                    {
                        minSqrDist = sqrDist;
                        bestEntry = entry;
                    }
                }
                return bestEntry;
            }

            /// <summary>
            /// Splits the full node together with the new box into two nodes, then replaces the
            /// node's slot in its parent with the two split boxes. If the parent lacks room, its
            /// remaining entries and the split boxes are split in turn, and the same step repeats
            /// one level higher. At the root the split boxes become the root's entries, so the root
            /// object stays and the tree grows by one level. node is left on the last rewritten
            /// node for the caller's box update.
            /// </summary>
            private static void OverflowTreatment(ref Node node, IBoundingBox box)
            {
                var parent = node.parent;
                var boxes = new IBoundingBox[] { box };
                // Read from the array length, which equals the tree's capacity for every node.
                int nodeSize = node.entries.Length;
                // The new box joins the full node's entries in the split; the full node object is
                // then dropped unless it is the root.
                var splits = node.Split(boxes, nodeSize);

                while (true)
                {
                    List<IBoundingBox> dissolvedBoxes = null;

                    // Root reached: the root keeps its identity and adopts the split nodes as its
                    // children.
                    if (parent == null) // i.e. node = root
                    {
                        for (int i = 0; i < splits.Length; i++)
                        {
                            splits[i].parent = node;
                            node.entries[i] = splits[i].boundingBox;
                        }
                        for (int i = splits.Length; i < nodeSize; i++)
                        {
                            node.entries[i] = null;
                        }
                        node.count = splits.Length;
                        // The root mean is rebuilt from the centers of the new child boxes.
                        node.RecalculateClusterMean();
                        return;
                    }

                    // Compute the MINUS entries of parent in O(parent.Count) time.
                    for (int i = 0; i < parent.count; i++)
                    {
                        if (node.boundingBox != parent.entries[i]) continue;

                        // Swap-removes node's slot, then takes the removed child's center out of
                        // the mean. Example: a mean X of 4 over 3 children with a removed center X
                        // of 6 gives (4*3-6)/2 = 3.
                        parent.entries[i] = parent.entries[--parent.count];
                        parent.entries[parent.count] = null;
                        if (parent.count > 0)
                        {
                            var center = node.boundingBox.Center;
                            double divCount = 1.0 / parent.count;
                            parent.mean.X = (parent.mean.X * (parent.count + 1) - center.X) * divCount;
                            parent.mean.Y = (parent.mean.Y * (parent.count + 1) - center.Y) * divCount;
                            parent.mean.Z = (parent.mean.Z * (parent.count + 1) - center.Z) * divCount;
                        }
                        else
                        {
                            // With no children left, the mean is reset instead of dividing by
                            // zero.
                            parent.mean = new Point3D();
                        }
                        break;
                    }

                    if (dissolvedBoxes == null || dissolvedBoxes.Count == 0)
                    {
                        // The parent has room for both split boxes: they are appended, the split
                        // nodes are relinked to the parent, and the mean is rebuilt from a running
                        // sum of centers.
                        if (parent.count + splits.Length <= nodeSize)
                        {

                            // Reinsert the frame boxes.
                            var meanX = parent.mean.X * parent.count;
                            var meanY = parent.mean.Y * parent.count;
                            var meanZ = parent.mean.Z * parent.count;
                            for (int i = 0; i < splits.Length; i++)
                            {
                                splits[i].parent = parent;
                                parent.entries[parent.count++] = splits[i].boundingBox;
                                var center = splits[i].boundingBox.Center;
                                meanX += center.X;
                                meanY += center.Y;
                                meanZ += center.Z;
                            }
                            double divCount = 1.0 / parent.count;
                            meanX *= divCount;
                            meanY *= divCount;
                            meanZ *= divCount;
                            parent.mean = new Point3D(meanX, meanY, meanZ);

                            // The caller's box update starts at this parent.
                            node = parent;
                            break;
                        }
                    }

                    // The split boxes join the parent's remaining entries so the parent can be
                    // split.
                    if (dissolvedBoxes == null)
                        dissolvedBoxes = new List<IBoundingBox>(splits.Length);
                    for (int i = 0; i < splits.Length; i++)
                    {
                        dissolvedBoxes.Add(splits[i].boundingBox);
                    }

                    boxes = dissolvedBoxes.ToArray();
                    // Split builds two new nodes from the parent's remaining entries plus the
                    // split boxes, and the loop below relinks their children to them.
                    splits = parent.Split(boxes, nodeSize);
                    for (int i = 0; i < splits.Length; i++)
                    {
                        node = splits[i];
                        for (int j = 0; j < node.count; j++)
                        {
                            ((MutableBoundingBox3D<Node>)node.entries[j]).BoundedObject.parent = node;
                        }
                    }
                    // In the next round the old parent object gives way to its splits: its slot in
                    // the grandparent is removed, or, if it is the root, its entries are
                    // overwritten.
                    node = parent;
                    parent = node.parent;
                }
            }

            /// <summary>
            /// Takes out the count entries whose boxes score farthest from this node's mean and
            /// returns them, then recomputes the mean and carries the box change upward.
            /// </summary>
            private IBoundingBox[] RemoveBoxesWithLargestDistance(int count)
            {
                // Compute the distances and sort them.
                var distances = new double[this.count];
                var removalIndexes = new int[this.count];
                for (int i = 0; i < this.count; i++)
                {
                    distances[i] = SquaredDistance(entries[i], this.mean);
                    removalIndexes[i] = i;
                }
                // The descending sort of distances carries the original slot numbers along.
                Array.Sort(distances, removalIndexes, DoubleReverseComparer.Instance);

                // Copy the indexes of the 'MINUS'-entries and sort them.
                var entryIndexes = new int[count];
                for (int i = 0; i < count; i++)
                {
                    entryIndexes[i] = removalIndexes[i];
                }
                // Removing from the highest slot down keeps the swap-from-end removal from moving
                // any entry still due for removal, because the last slot always sits at or above
                // the slot being filled.
                Array.Sort(entryIndexes, Int32ReverseComparer.Instance);

                // Remove the 'MINUS'-entries.
                var result = new IBoundingBox[count];
                for (int i = 0; i < count; i++)
                {
                    result[i] = entries[entryIndexes[i]];
                    entries[entryIndexes[i]] = entries[--this.count];
                    entries[this.count] = null;
                }

                RecalculateClusterMean();
                UpdateBoxesAfterChange(this);
                return result;
            }

            /// <summary>
            /// Recomputes the mean from scratch as the average of entry centers, leaving the
            /// default point when the node is empty.
            /// </summary>
            private void RecalculateClusterMean()
            {
                this.mean = new Point3D();
                if (this.count > 0)
                {
                    for (int i = 0; i < this.count; i++)
                    {
                        var center = entries[i].Center;
                        this.mean.X += center.X;
                        this.mean.Y += center.Y;
                        this.mean.Z += center.Z;
                    }
                    double divCount = 1.0 / this.count;
                    this.mean.X *= divCount;
                    this.mean.Y *= divCount;
                    this.mean.Z *= divCount;
                }
            }

            /// <summary>
            /// Places each box at this node's level elsewhere in the tree: it finds the root and
            /// this node's depth, then descends that many levels by FindBestBox. Boxes that land
            /// back on this node or on a full node are returned. The others are appended with an
            /// incremental mean update and an upward box update, and node boxes get their parent
            /// relinked.
            /// </summary>
            private List<IBoundingBox> TryReinsertIntoTree(IBoundingBox[] boxes)
            {
                bool internalNode = boxes[0] is MutableBoundingBox3D<Node>;
                int rootDistance = 0;
                var rootTracer = this;
                while (rootTracer.parent != null)
                {
                    rootTracer = rootTracer.parent;
                    ++rootDistance;
                }

                var dissolvedEntries = new List<IBoundingBox>();
                Node node;

                for (int b = 0; b < boxes.Length; b++)
                {
                    var box = boxes[b];
                    node = rootTracer;
                    for (int i = 0; i < rootDistance; i++)
                    {
                        node = node.FindBestBox(box).BoundedObject;
                    }
                    if (node == this || node.count == node.entries.Length)
                    {
                        dissolvedEntries.Add(box);
                    }
                    else
                    {
                        int oldCount = node.count;
                        node.entries[node.count++] = box;
                        if (internalNode) ((MutableBoundingBox3D<Node>)box).BoundedObject.parent = node;
                        var center = box.Center;
                        double divCount = 1.0 / node.count;
                        node.mean.X = (node.mean.X * oldCount + center.X) * divCount;
                        node.mean.Y = (node.mean.Y * oldCount + center.Y) * divCount;
                        node.mean.Z = (node.mean.Z * oldCount + center.Z) * divCount;
                        UpdateBoxesAfterInsert(node, box);
                    }
                }

                return dissolvedEntries;
            }

            /// <summary>
            /// Splits this tree node's entries and the additional boxes into two split groups.
            /// </summary>
            /// <remarks>Uses the K-Means algorithm to perform a smart split.</remarks>
            private Node[] Split(IBoundingBox[] boxes, int nodeSize)
            {
                // Pools the current entries with the extra boxes; this node itself is left
                // unchanged.
                var entries = new IBoundingBox[this.count + boxes.Length];
                int index = 0;
                for (int i = 0; i < this.count; i++)
                {
                    entries[index++] = this.entries[i];
                }
                for (int i = 0; i < boxes.Length; i++)
                {
                    entries[index++] = boxes[i];
                }

                Point3D[] clusters;
                int[] clusterCounts;
                // k is 2, so exactly two nodes come back, and KMeans caps each group at nodeSize
                // entries.
                var result = KMeans(entries, 2, nodeSize, out clusters, out clusterCounts);

                int splitCount = clusterCounts.Length;
                var boundingBoxes = new MutableBoundingBox3D<Node>[splitCount];
                for (int i = 0; i < boundingBoxes.Length; i++)
                {
                    // The boxes start unbound; the private Node constructor binds each one to its
                    // new node.
                    boundingBoxes[i] = new MutableBoundingBox3D<Node>((Node)null);
                }
                var splitEntries = new IBoundingBox[splitCount][];
                for (int i = 0; i < splitEntries.Length; i++)
                {
                    // Each group gets a full-capacity array so the new node can take later
                    // inserts.
                    splitEntries[i] = new IBoundingBox[nodeSize];
                }
                int[] splitCounters = new int[splitCount];
                for (int i = 0; i < entries.Length; i++)
                {
                    var entry = entries[i];
                    int index2 = result[i];
                    splitEntries[index2][splitCounters[index2]++] = entry;
                    boundingBoxes[index2].ExpandToInclude(entry);
                }

                var answer = new Node[splitCount];
                for (int i = 0; i < answer.Length; ++i)
                {
                    answer[i] = new Node(boundingBoxes[i], splitEntries[i], splitCounters[i], clusters[i]);
                }
                return answer;
            }

            /// <summary>
            /// k-means over entry centers: farthest-point seeding, one assignment pass, then
            /// refinement until no assignment changes or the summed distance stops falling, then
            /// repairs for empty and over-capacity clusters. Distances use the box-to-point
            /// SquaredDistance, while cluster points are centroids of entry centers. Returns each
            /// box's cluster index; clusters and clusterCounts are outputs of length k.
            /// </summary>
            private static int[] KMeans(IBoundingBox[] boxes, int k, int nodeSize, out Point3D[] clusters, out int[] clusterCounts)
            {
                var centers = new Point3D[boxes.Length];
                int i;
                for (i = 0; i < boxes.Length; i++)
                {
                    centers[i] = boxes[i].Center;
                }

                clusters = CreateInitialClusters(boxes, centers, k);
                int[] clusterIndexes = new int[boxes.Length];
                clusterCounts = new int[clusters.Length];

                // Perform the ASSIGN step.
                for (i = 0; i < boxes.Length; i++)
                {
                    var box = boxes[i];
                    int minCluster = 0;
                    // On a tie the lower cluster index wins.
                    double minDist = SquaredDistance(box, clusters[0]);
                    for (int j = 1; j < clusters.Length; j++)
                    {
                        double dist = SquaredDistance(box, clusters[j]);
                        if (dist < minDist)
                        {
                            minCluster = j;
                            minDist = dist;
                        }
                    }
                    ++clusterCounts[minCluster];
                    clusterIndexes[i] = minCluster;
                }
                // Cluster points become the centroids of their members' centers.
                UpdateClusters(clusters, centers, clusterIndexes, clusterCounts);

                // Perform the REFINEMENT step.
                double lowestSum = double.PositiveInfinity;
                // Each pass reassigns every box to its nearest cluster point and sums those
                // distances. The loop ends when no assignment changes or when the sum fails to
                // drop below the best earlier sum.
                while (true)
                {
                    bool changed = false;
                    double sum = 0;
                    for (i = 0; i < boxes.Length; i++)
                    {
                        var box = boxes[i];
                        int minCluster = 0;
                        double minDist = SquaredDistance(box, clusters[0]);
                        for (int j = 1; j < clusters.Length; j++)
                        {
                            double dist = SquaredDistance(box, clusters[j]);
                            if (dist < minDist)
                            {
                                minCluster = j;
                                minDist = dist;
                            }
                        }
                        if (minCluster != clusterIndexes[i])
                        {
                            --clusterCounts[clusterIndexes[i]];
                            clusterIndexes[i] = minCluster;
                            ++clusterCounts[minCluster];
                            changed = true;
                        }
                        sum += minDist;
                    }
                    if (changed == false) break;

                    UpdateClusters(clusters, centers, clusterIndexes, clusterCounts);
                    if (sum >= lowestSum)
                        break; // No further improvement.
                    lowestSum = sum;
                }

                // Fill empty clusters.
                int j2, emptyIndex;
                double maxDist;
                // An empty cluster takes the box lying farthest from its own cluster point, chosen
                // only from clusters with at least two members.
                for (j2 = 0; j2 < clusterCounts.Length; j2++)
                {
                    if (clusterCounts[j2] != 0) continue;
                    emptyIndex = -1;
                    maxDist = double.NegativeInfinity;
                    for (i = 0; i < boxes.Length; i++)
                    {
                        int clusterIndex = clusterIndexes[i];
                        if (clusterCounts[clusterIndex] <= 1) continue; // Do not lose the cluster's last member.
                        double newDist = SquaredDistance(boxes[i], clusters[clusterIndex]);
                        if (newDist > maxDist)
                        {
                            maxDist = newDist;
                            emptyIndex = i;
                        }
                    }
                    --clusterCounts[clusterIndexes[emptyIndex]];
                    clusterIndexes[emptyIndex] = j2;
                    clusterCounts[j2] = 1;
                    UpdateClusters(clusters, centers, clusterIndexes, clusterCounts);
                }

                // Compute overflowing clusters.
                for (int j = 0; j < clusterCounts.Length; )
                {
                    if (clusterCounts[j] <= nodeSize)
                    {
                        ++j;
                        continue;
                    }

                    int overflowIndex = -1;
                    maxDist = double.NegativeInfinity;
                    for (i = 0; i < boxes.Length; i++)
                    {
                        int clusterIndex = clusterIndexes[i];
                        if (clusterIndex != j) continue;
                        double newDist = SquaredDistance(boxes[i], clusters[clusterIndex]);
                        if (newDist > maxDist)
                        {
                            maxDist = newDist;
                            overflowIndex = i;
                        }
                    }
                    int minIndex = -1;
                    maxDist = double.PositiveInfinity;
                    for (int j3 = 0; j3 < clusters.Length; j3++)
                    {
                        if (clusterCounts[j3] >= nodeSize) continue;
                        double newDist = SquaredDistance(boxes[overflowIndex], clusters[j3]);
                        // <= lets a later cluster win a tie.
                        if (newDist <= maxDist)
                        {
                            maxDist = newDist;
                            minIndex = j3;
                        }
                    }
                    --clusterCounts[clusterIndexes[overflowIndex]];
                    clusterIndexes[overflowIndex] = minIndex;
                    ++clusterCounts[minIndex];
                    UpdateClusters(clusters, centers, clusterIndexes, clusterCounts);
                }

                return clusterIndexes;
            }

            /// <summary>
            /// Farthest-point seeding: the first seed is the entry center farthest from the mean of
            /// all centers, and each further seed is the center whose distance to its nearest
            /// chosen seed is largest. For k of 2, the second seed is just the center farthest from
            /// the first.
            /// </summary>
            private static Point3D[] CreateInitialClusters(IBoundingBox[] boxes, Point3D[] centers, int k)
            {
                var initV = new Point3D[k];
                var center = new Point3D();
                int i;
                for (i = 0; i < centers.Length; i++)
                {
                    var item = centers[i];
                    center.X += item.X;
                    center.Y += item.Y;
                    center.Z += item.Z;
                }
                double divCount = 1.0 / centers.Length;
                center.X *= divCount;
                center.Y *= divCount;
                center.Z *= divCount;
                int maxIndex = 0;
                double maxDist = centers[0].SquaredDistanceTo(center);
                for (i = 1; i < boxes.Length; i++)
                {
                    double dist = centers[i].SquaredDistanceTo(center);
                    if (dist > maxDist)
                    {
                        maxDist = dist;
                        maxIndex = i;
                    }
                }
                initV[0] = centers[maxIndex];

                for (i = 1; i < initV.Length; i++)
                {
                    maxDist = double.NegativeInfinity;
                    for (int j = 0; j < boxes.Length; j++)
                    {
                        Point3D borderVertex = centers[j];
                        double borderDist = borderVertex.SquaredDistanceTo(initV[0]);
                        for (int k2 = 1; k2 < i; k2++)
                        {
                            double hullDist = borderVertex.SquaredDistanceTo(initV[k2]);
                            if (hullDist < borderDist)
                                borderDist = hullDist;
                        }
                        if (borderDist > maxDist)
                        {
                            maxDist = borderDist;
                            maxIndex = j;
                        }
                    }
                    initV[i] = centers[maxIndex];
                }

                return initV;
            }

            /// <summary>
            /// Recomputes each cluster point as the average of its members' centers, dividing by
            /// the counts the caller keeps, which must match the membership in clusterIndexes.
            /// </summary>
            private static void UpdateClusters(Point3D[] clusters, Point3D[] centers, int[] clusterIndexes, int[] clusterCounts)
            {
                for (int i = 0; i < clusters.Length; i++)
                {
                    clusters[i] = Point3D.Origin;
                }
                for (int i = 0; i < centers.Length; i++)
                {
                    var center = centers[i];
                    int index = clusterIndexes[i];
                    clusters[index].X += center.X;
                    clusters[index].Y += center.Y;
                    clusters[index].Z += center.Z;
                }
                for (int i = 0; i < clusters.Length; i++)
                {
                    double divCount = 1.0 / clusterCounts[i];
                    clusters[i].X *= divCount;
                    clusters[i].Y *= divCount;
                    clusters[i].Z *= divCount;
                }
            }

            /// <summary>
            /// Box-to-point score used for choosing subtrees and for clustering. Per axis it takes
            /// the distance from the point to the box's far side when the point lies outside the
            /// span, and the full span width when the point lies within it, then sums the squares.
            /// Example: an X span of [0,2] scores 5 for point X 5, 3 for point X -1 and 2 for point
            /// X 1.
            /// </summary>
            private static double SquaredDistance(IBoundingBox box, Point3D point)
            {
                double lowerX = box.MinX;
                double pointX = point.X;

                double x;
                if (pointX <= lowerX)
                {
                    x = box.MaxX - pointX;
                }
                else
                {
                    double upperX = box.MaxX;
                    if (pointX <= upperX)
                        x = upperX - lowerX;
                    else
                        x = pointX - lowerX;
                }

                double lowerY = box.MinY;
                double pointY = point.Y;

                double y;
                if (pointY <= lowerY)
                {
                    y = box.MaxY - pointY;
                }
                else
                {
                    double upperY = box.MaxY;
                    if (pointY <= upperY)
                        y = upperY - lowerY;
                    else
                        y = pointY - lowerY;
                }

                double lowerZ = box.MinZ;
                double pointZ = point.Z;

                double z;
                if (pointZ <= lowerZ)
                {
                    z = box.MaxZ - pointZ;
                }
                else
                {
                    double upperZ = box.MaxZ;
                    if (pointZ <= upperZ)
                        z = upperZ - lowerZ;
                    else
                        z = pointZ - lowerZ;
                }

                return x * x + y * y + z * z;
            }

            /// <summary>
            /// For each box, compares the distance to its own cluster point (a) with the distance
            /// to the nearest other cluster point (b), both square-rooted, and averages (b - a) /
            /// max(b, a) over all boxes. Results near 1 mean boxes sit much closer to their own
            /// cluster point than to any other.
            /// </summary>
            private static double NotAverageSilhouetteWidth(IBoundingBox[] boxes, Point3D[] clusters, int[] clusterIndexes, int[] clusterCounts)
            {
                int boxCount = boxes.Length;
                int clusterCount = clusterCounts.Length;
                double nasw = 0;

                for (int i = 0; i < boxCount; i++)
                {
                    var box = boxes[i];
                    int clusterIndex = clusterIndexes[i];

                    double av = Math.Sqrt(SquaredDistance(box, clusters[clusterIndex]));
                    double bv = double.PositiveInfinity;
                    for (int j = 0; j < clusterCount; j++)
                    {
                        if (j == clusterIndex) continue;
                        double newBv = SquaredDistance(box, clusters[j]);
                        if (newBv < bv)
                            bv = newBv;
                    }
                    bv = Math.Sqrt(bv);

                    nasw += (bv - av) / Math.Max(bv, av);
                }

                nasw /= boxCount;
                return nasw;
            }

            /// <summary>
            /// Root-only removal. It swap-removes the first matching item from its leaf, then
            /// unlinks every node left empty from its parent, moving upward. The nearest non-empty
            /// ancestor has its mean corrected and the boxes recomputed from there up. Last, a root
            /// left with a single child node absorbs that child's entries, lowering the tree by one
            /// level.
            /// </summary>
            public bool Delete(T boundingBox)
            {
                if (parent != null)
                    throw new InvalidOperationException();
                if (!boundingBox.IsValid)
                    throw new ArgumentException(Resources.BoundingBoxIsInvalid);

                Node leaf = null;
                int index = -1;
                if (!this.FindLeaf(boundingBox, ref leaf, ref index))
                    return false;

                IBoundingBox entryToRemove = boundingBox;
                // Swap-removal: the last entry fills the freed slot.
                leaf.entries[index] = leaf.entries[--leaf.count];
                leaf.entries[leaf.count] = null;

                while (leaf.count == 0)
                {
                    var parent = leaf.parent;

                    if (parent == null) // i.e. leaf = root
                    {
                        // If the root empties, the tree is empty. The root mean and box need
                        // resetting.
                        this.mean = Point3D.Origin;
                        this.boundingBox = new MutableBoundingBox3D<Node>(this);
                        return true;
                    }

                    // Finds the empty node's slot in its parent by reference to its box and
                    // swap-removes it.
                    for (int i = 0; i < parent.count; i++)
                    {
                        if (leaf.boundingBox != parent.entries[i]) continue;

                        parent.entries[i] = parent.entries[--parent.count];
                        parent.entries[parent.count] = null;
                        break;
                    }

                    // The empty child's box was not recomputed after it emptied, so its center
                    // still equals the value counted in the parent's mean.
                    entryToRemove = leaf.boundingBox;
                    leaf = parent;
                }

                // Takes one center out of a mean over count+1 entries. Example: a mean X of 5 over
                // 4 entries with a removed center X of 8 gives (5*4-8)/3 = 4.
                var center = entryToRemove.Center;
                double divCount = 1.0 / leaf.count;
                leaf.mean.X = (leaf.mean.X * (leaf.count + 1) - center.X) * divCount;
                leaf.mean.Y = (leaf.mean.Y * (leaf.count + 1) - center.Y) * divCount;
                leaf.mean.Z = (leaf.mean.Z * (leaf.count + 1) - center.Z) * divCount;
                // Shrinks boxes and shifts ancestor means from the changed node upward.
                UpdateBoxesAfterChange(leaf);

                // Rotating decreasing second root.
                if (this.count == 1)
                {
                    // Only one level collapses per call; the root object and its box object stay,
                    // and take over the child's mean, entries array and count.
                    var innerIBox = this.entries[0] as MutableBoundingBox3D<Node>;
                    if (innerIBox != null)
                    {
                        this.mean = innerIBox.BoundedObject.mean;
                        this.entries = innerIBox.BoundedObject.entries;
                        this.count = innerIBox.BoundedObject.count;
                        innerIBox = this.entries[0] as MutableBoundingBox3D<Node>;
                        // When the adopted entries are child nodes they are relinked to the root;
                        // item entries need no link.
                        if (innerIBox != null)
                        {
                            innerIBox.BoundedObject.parent = this;
                            for (int i = 1; i < this.count; i ++)
                            {
                                ((MutableBoundingBox3D<Node>)this.entries[i]).BoundedObject.parent = this;
                            }
                        }
                    }
                }

                return true;
            }

            /// <summary>
            /// Depth-first search for the first entry with equal bounds and an equal BoundedObject,
            /// entering only children whose box includes the target. On success, leaf and
            /// elementIndex point at the match.
            /// </summary>
            private bool FindLeaf(T boundingBox, ref Node leaf, ref int elementIndex)
            {
                if (this.count == 0) return false;

                int index = 0;
                var entry = this.entries[0];

                MutableBoundingBox3D<Node> nodeBox;
                if ((nodeBox = entry as MutableBoundingBox3D<Node>) != null)
                {// loop variant
                    do
                    {
                        if (nodeBox.Includes(boundingBox)
                            && nodeBox.BoundedObject.FindLeaf(boundingBox, ref leaf, ref elementIndex))
                            return true;
                    } while (++index != this.count
                        && (nodeBox = (MutableBoundingBox3D<Node>)this.entries[index]) != null);
                }
                else
                {
                    double minX = boundingBox.MinX;
                    double minY = boundingBox.MinY;
                    double minZ = boundingBox.MinZ;
                    double maxX = boundingBox.MaxX;
                    double maxY = boundingBox.MaxY;
                    double maxZ = boundingBox.MaxZ;
                    // BoundedObject is compared with Equals, and two nulls count as equal.
                    var boundedObject = boundingBox.BoundedObject;

                    var element = (T)entry;
                    do
                    {
                        if (minX == element.MinX && minY == element.MinY && minZ == element.MinZ
                            && maxX == element.MaxX && maxY == element.MaxY && maxZ == element.MaxZ
                            && (boundedObject == null ? element.BoundedObject == null
                               : boundedObject.Equals(element.BoundedObject)))
                        {
                            leaf = this;
                            elementIndex = index;
                            return true;
                        }
                    } while (++index != this.count
                        && (element = (T)this.entries[index]) != null);
                }

                return false;
            }


            /// <summary>
            /// Checks this node and its subtree: the parent link matches, only the root may be
            /// empty, no slot below count is null and every slot above it is, the stored bounds
            /// equal the box rebuilt from the entries exactly, and the stored mean equals the
            /// recomputed average within a 1e-12 tolerance.
            /// </summary>
            public bool TestInvariant(Node parent)
            {
                var tol = Tolerance.Create(1e-12);

                if (this.parent != parent)
                    return false;

                bool leaf;

                if (this.count == 0)
                {
                    if (this.parent != null)
                        return false;

                    leaf = true;
                }
                else
                {
                    leaf = !(this.entries[0] is MutableBoundingBox3D<Node>);
                }

                var calculatedBox = new MutableBoundingBox3D<object>(null);
                var calculatedMean = new Point3D();
                for (int i = 0; i < count; i++)
                {
                    if (this.entries[i] == null) return false;
                    var nodeBox = this.entries[0] as MutableBoundingBox3D<Node>;
                    if (leaf == (nodeBox != null)) return false;
                    calculatedBox.ExpandToInclude(this.entries[i]);
                    var center = this.entries[i].Center;
                    calculatedMean.X += center.X;
                    calculatedMean.Y += center.Y;
                    calculatedMean.Z += center.Z;
                }
                if (this.count > 0)
                {
                    calculatedMean.X /= this.count;
                    calculatedMean.Y /= this.count;
                    calculatedMean.Z /= this.count;
                }

                if (!calculatedBox.MinPoint.Equals(this.boundingBox.MinPoint) ||
                    !calculatedBox.MaxPoint.Equals(this.boundingBox.MaxPoint))
                    return false;

                if (!calculatedMean.Equals(this.mean, tol))
                    return false;

                for (int i = this.count; i < this.entries.Length; i++)
                {
                    if (this.entries[i] != null) return false;
                }

                // Internal nodes recurse, passing themselves as the expected parent.
                if (!leaf)
                {
                    int i = 0;
                    do
                    {
                        if (! ((MutableBoundingBox3D<Node>)this.entries[i]).BoundedObject.TestInvariant(this))
                            return false;
                    } while (++i != this.count);
                }

                return true;
            }
        }

        #endregion
    }
}

/*
 * Keeps a balanced spatial index of boxes: leaves hold the inserted items, inner nodes hold one
 * MutableBoundingBox per child, whose bounded object is that child, and every node tracks its box
 * and the mean of its entries' centers. Inserts descend by nearest child mean, append, and push
 * box and mean changes upward; a full node is split by a capped 2-means clustering, cascading up
 * to the root, which then gains a level. Deletes remove an exact match, drop emptied nodes and
 * collapse a root with one child node. Queries prune by child boxes; enumerators walk leaves in
 * order and fail after any change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic.Comparers;
using Autodesk.Map.IM.PlaneGeometry.Properties;
using Autodesk.Map.IM.PlaneGeometry.Tools;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.PlaneGeometry
{
	/// <summary>
	/// Leaves store the inserted T values themselves, so queries and enumerators hand back those
	/// values; node boxes and means are computed from an item's bounds when it is placed, so an
	/// item's bounds must not change while it is stored.
	/// </summary>
	public class CRTree<T> : ICollection<T>, IBoundingBoxable
		where T : IBoundingBox
	{
		/// <summary>
		/// Metric for the nearest-neighbour search. Entries are skipped when their box gap from
		/// MinDistSqr is not below the current bound, so the metric must return a squared distance
		/// no smaller than that gap for true neighbours to be kept.
		/// </summary>
		public delegate double SquaredDistance(T first, T second);
		/// <summary>
		/// Same metric with an extra per-pair value returned through opaque; the search stores it
		/// beside each kept item and hands it back in the same order as the results.
		/// </summary>
		public delegate double SquaredDistance<TOpaque>(T first, T second, out TOpaque opaque);

		#region fields

		/// <summary>
		/// The root node; it has a null parent, and the node-level Insert and Delete throw on any
		/// other node. After construction only Clear replaces it: overflow and delete reshape the
		/// root object in place.
		/// </summary>
		Node _root;
		/// <summary>
		/// Item count kept here rather than counted in the nodes; Insert raises it even for
		/// duplicates, Remove lowers it only when a match was actually removed.
		/// </summary>
		int _count;
		/// <summary>
		/// Length of every node's entry array, and so the most entries any node holds.
		/// </summary>
		readonly int _nodeSize;
		public const int DEFAULT_NODE_SIZE = 15;
		#endregion

		#region constructors

		public CRTree()
			: this(DEFAULT_NODE_SIZE)
		{
		}

		/// <summary>
		/// Mutation counter compared against the snapshot each LeafEnumerator takes; Insert, Remove
		/// and Clear bump it. Only equality with the snapshot is tested, so its starting value does
		/// not matter.
		/// </summary>
		private int _version = int.MinValue;

		public CRTree(int nodeSize)
		{
			// Fewer than three slots per node are rejected.
			if (nodeSize < 3)
				throw new ArgumentOutOfRangeException("nodeSize");

			_root = new Node(nodeSize);
			_nodeSize = nodeSize;
		}
		#endregion

		#region inserting boxes/deleting boxes

		[DelegationMethod]
		public void Insert(T box)
		{
			// No duplicate check here; Add is the entry point that refuses an item FindLeaf
			// already matches.
			_root.Insert(box);
			_count++;
			_version++;
		}

		[DelegationMethod]
		public void Delete(T boundingBox)
		{
			// Unlike Remove, a missing item is reported as an error.
			bool found = this.Remove(boundingBox);
			if (!found)
				throw new ArgumentOutOfRangeException("boundingBox");
		}
		#endregion

		#region inclusion/intersection tests

		public List<T> Including(IBoundingBox boundingBox)
		{
			List<T> results = new List<T>();
			Including(boundingBox, results);
			return results;
		}

		public void Including(IBoundingBox boundingBox, ICollection<T> results)
		{
			// An item that includes the query box lies inside every ancestor's box, so a root box
			// that does not include the query rules out any result.
			if (_root.BoundingBox.Includes(boundingBox))
				_root.Including(boundingBox, results);
		}

		public List<T> Including(Point2D point)
		{
			List<T> results = new List<T>();
			Including(point, results);
			return results;
		}

		public void Including(Point2D point, ICollection<T> results)
		{
			if (_root.BoundingBox.Includes(point))
				_root.Including(point, results);
		}

		public List<T> IncludedIn(IBoundingBox boundingBox)
		{
			List<T> results = new List<T>();
			IncludedIn(boundingBox, results);
			return results;
		}

		public void IncludedIn(IBoundingBox boundingBox, ICollection<T> results)
		{
			// Containment of an item in the query only requires that ancestor boxes touch the
			// query, so overlap is the pruning test here, not inclusion.
			if (_root.BoundingBox.OverlapsOrTouches(boundingBox))
				_root.IncludedIn(boundingBox, results);
		}

		public List<T> OverlappingOrTouching(IBoundingBox boundingBox)
		{
			List<T> results = new List<T>();
			OverlappingOrTouching(boundingBox, results);
			return results;
		}

		public void OverlappingOrTouching(IBoundingBox boundingBox, ICollection<T> results)
		{
			if (_root.BoundingBox.OverlapsOrTouches(boundingBox))
				_root.OverlappingOrTouching(boundingBox, results);
		}

		public List<T> EqualTo(IBoundingBox boundingBox)
		{
			List<T> results = new List<T>();
			EqualTo(boundingBox, results);
			return results;
		}

		public void EqualTo(IBoundingBox boundingBox, ICollection<T> results)
		{
			// A box equal to the query lies inside every ancestor box, so inclusion is the pruning
			// test.
			if (_root.BoundingBox.Includes(boundingBox))
				_root.EqualTo(boundingBox, results);
		}

		public List<T> EqualTo(Point2D point)
		{
			List<T> results = new List<T>();
			EqualTo(point, results);
			return results;
		}

		public void EqualTo(Point2D point, ICollection<T> results)
		{
			// Point equality matches items of zero width and height sitting exactly on the point;
			// the root must include the point for any such item to exist.
			if (_root.BoundingBox.Includes(point))
				_root.EqualTo(point, results);
		}
		#endregion

		#region clustering

		public IEnumerator<BoundingBox<List<T>>> GetClusterEnumerator()
		{
			// Yields one box per leaf, carrying the leaf's bounds and a list of its items, in the
			// same leaf order as GetEnumerator.
			return new ClusterEnumerator(this);
		}
		#endregion

		#region nearest neighbor

		/// <summary>
		/// Adapts a metric without an opaque result to the opaque form, so both KNearestNeighbors
		/// overloads share Node.KNearestNeighbors; the byte slot is set to zero and dropped when
		/// results are copied out.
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
				opaque = 0;
				return dist(first, second);
			}
		}

		[Autodesk.Map.IM.Exception.DelegationMethod]
		public List<KeyValuePair<double, T>> KNearestNeighbors(T queryItem, SquaredDistance metric, int k)
		{
			// NaN stands for no upper bound.
			return KNearestNeighbors(queryItem, metric, k, double.NaN);
		}

		public List<KeyValuePair<double, T>> KNearestNeighbors(
			T queryItem, SquaredDistance metric,
			int k, double upperBound)
		{
			if (queryItem == null)
				throw new ArgumentNullException("queryItem");
			if (metric == null)
				throw new ArgumentNullException("metric");
			if (k <= 0)
				throw new ArgumentOutOfRangeException("k", "Value must be larger than zero.");

			// Candidates are kept only when strictly below upperBound; NaN becomes infinity, and a
			// given bound goes through NextHighest before the search starts.
			if (double.IsNaN(upperBound))
				upperBound = double.PositiveInfinity;
			else
				upperBound = upperBound.NextHighest();

			// The queue holds at most k pairs keyed by squared distance. When it is full, the leaf
			// step evicts its head and then uses the head's priority as the new bound, so the head
			// is the farthest kept item.
			PriorityQueue<double, KeyValuePair<T, byte>> result = new PriorityQueue<double, KeyValuePair<T, byte>>(DoubleComparer.Instance);
			SquaredDistanceWrapper indirect = new SquaredDistanceWrapper(metric);
			// upperBound is passed by ref and shrinks during the descent as the queue fills,
			// letting later subtrees be skipped.
			_root.KNearestNeighbors<byte>(result, queryItem, indirect.SquaredDistanceByte, k, ref upperBound);

			List<KeyValuePair<double, T>> copy = new List<KeyValuePair<double, T>>(result.Count);
			// Drains the queue head first into a plain list; the queue is consumed in the process.
			while (!result.IsEmpty)
			{
				KeyValuePair<double, KeyValuePair<T, byte>> next = result.NextPair;
				copy.Add(new KeyValuePair<double, T>(next.Key, next.Value.Key));
				result.RemoveBest();
			}
			return copy;
		}

		[Autodesk.Map.IM.Exception.DelegationMethod]
		public List<KeyValuePair<double, T>> KNearestNeighbors<TOpaque>(
			T queryItem, SquaredDistance<TOpaque> metric,
			int k, out List<TOpaque> opaque)
		{
			return KNearestNeighbors(queryItem, metric, k, double.NaN, out opaque);
		}

		public List<KeyValuePair<double, T>> KNearestNeighbors<TOpaque>(
			T queryItem, SquaredDistance<TOpaque> metric,
			int k, double upperBound, out List<TOpaque> opaque)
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
				upperBound = upperBound.NextHighest();

			PriorityQueue<double, KeyValuePair<T, TOpaque>> result =
				new PriorityQueue<double, KeyValuePair<T, TOpaque>>(DoubleComparer.Instance);

			_root.KNearestNeighbors<TOpaque>(result, queryItem, metric, k, ref upperBound);

			List<KeyValuePair<double, T>> copy = new List<KeyValuePair<double, T>>(result.Count);
			// opaque[i] pairs with copy[i], since both are filled from the same dequeued pair.
			opaque = new List<TOpaque>(result.Count);
			while (!result.IsEmpty)
			{
				KeyValuePair<double, KeyValuePair<T, TOpaque>> next = result.NextPair;
				copy.Add(new KeyValuePair<double, T>(next.Key, next.Value.Key));
				opaque.Add(next.Value.Value);
				result.RemoveBest();
			}
			return copy;
		}

		#endregion

		#region ICollection<T> Members

		public bool IsReadOnly
		{
			get { return false; }
		}

		public bool IsSynchronized
		{
			get { return false; }
		}

		[Autodesk.Map.IM.Exception.DelegationMethod]
		public void Add(T item)
		{
			// Duplicates are found by FindLeaf, which needs equal bounds and an equal bounded
			// object, not the same reference.
			if (Contains(item))
				throw new ArgumentOutOfRangeException("item");

			Insert(item);
		}

		public void Clear()
		{
			// Dropping the root discards all nodes; open enumerators throw on their next MoveNext
			// because the version changes.
			_root = new Node(_nodeSize);
			_count = 0;
			_version++;
		}
		
		public bool Contains(T item)
		{
			return _root.Contains(item);
		}

		public int Count
		{
			get { return _count; }
		}

		public void CopyTo(T[] array, int arrayIndex)
		{
			// Copies items in the same leaf order as GetEnumerator, starting at arrayIndex.
			IEnumerator<T> iter = this.GetEnumerator();
			while (iter.MoveNext())
				array[arrayIndex++] = iter.Current;
		}

		[Autodesk.Map.IM.Exception.DelegationMethod]
		public bool Remove(T boundingBox)
		{
			// When several equal items are stored, Node.Delete removes the first one FindLeaf
			// reaches.
			bool result = _root.Delete(boundingBox);
			if (!result)
				return false;

			_count--;
			_version++;
			return true;
		}
		#endregion

		#region ISynchronizable members

		public object SyncRoot
		{
			// The tree object itself serves as the lock object.
			get { return this; }
		}
		#endregion

		#region IEnumerable<T> Members

		public IEnumerator<T> GetEnumerator()
		{
			// Items come leaf by leaf in LeafEnumerator order; any Insert, Remove or Clear during
			// the walk makes the next MoveNext throw.
			return new Enumerator(this);
		}

		#region ClusterEnumerator

		sealed class ClusterEnumerator :
			IEnumerator<BoundingBox<List<T>>>
		{
			CRTree<T> _tree;
			LeafEnumerator _leafEnum;
			BoundingBox<List<T>> _current;

			internal ClusterEnumerator(CRTree<T> tree)
			{
				_tree = tree;
				Reset();
			}

			public void Reset()
			{
				_leafEnum = new LeafEnumerator(_tree);
				_current = null;
			}

			#region IEnumerator<BoundingBox<List<T>>> Members

			public BoundingBox<List<T>> Current
			{
				get
				{
					if (_current == null)
						throw new InvalidOperationException();

					return _current;
				}
			}

			#endregion

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get { return Current; }
			}

			public bool MoveNext()
			{
				// Once the leaf walk has returned false, the leaf enumerator is dropped, so a
				// finished walk is not started over.
				if (_leafEnum == null)
					return false;

				if (!_leafEnum.MoveNext())
				{
					_leafEnum = null;
					_current = null;
					return false;
				}

				// Leaves hold items, so the casts to T hold; the list is a snapshot of this leaf's
				// entries at this step.
				Node node = _leafEnum.Current;
				int count = node.Count;

				List<T> entries = new List<T>(count);
				for (int i = 0; i < count; i++)
					entries.Add((T)node[i]);

				MutableBoundingBox<List<T>> box = new MutableBoundingBox<List<T>>(node.BoundingBox, entries);
				_current = box;
				return true;
			}
			#endregion

			#region IDisposable Members

			public void Dispose()
			{
				_tree = null;
				_leafEnum = null;
				_current = null;
			}
			#endregion
		}
		#endregion

		#region Enumerator

		private sealed class Enumerator :
			IEnumerator<T>
		{
			CRTree<T> _tree;
			LeafEnumerator _leafEnum;
			int _index;
			T _current;

			internal Enumerator(CRTree<T> tree)
			{
				_tree = tree;
				Reset();
			}

			public void Reset()
			{
				_leafEnum = new LeafEnumerator(_tree);
				_index = -1;
				_current = default(T);
			}

			#region IEnumerator<T> Members

			public T Current
			{
				get
				{
					if (_index == -1)
						throw new InvalidOperationException();
					return _current;
				}
			}
			#endregion

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get { return Current; }
			}

			public bool MoveNext()
			{
				if (_leafEnum == null)
					return false;

				// _index of -1 means no leaf fetched yet, and _index equal to the leaf's count
				// means that leaf is used up; either way the next leaf is fetched. Leaves are
				// non-empty apart from an empty root, for which the leaf walk returns false at
				// once.
				while (_index == -1 || _index == _leafEnum.Current.Count)
				{
					if (!_leafEnum.MoveNext())
					{
						_leafEnum = null;
						return false;
					}

					_index = 0;
				}

				_current = (T)(_leafEnum.Current[_index++]);
				return true;
			}

			#endregion

			#region IDisposable Members

			public void Dispose()
			{
				_tree = null;
				_leafEnum = null;
				_index = -1;
				_current = default(T);
			}
			#endregion
		}
		#endregion

		#region LeafEnumerator

		/// <summary>
		/// Visits leaves depth first, left to right. _trace holds the entry index taken at each
		/// level below the root, so climbing back up knows which sibling comes next.
		/// </summary>
		private sealed class LeafEnumerator :
			IEnumerator<Node>
		{
			CRTree<T> _tree;
			int _version;
			int _height;
			Stack<int> _trace;
			Node _current;

			internal LeafEnumerator(CRTree<T> tree)
			{
				_tree = tree;
				Reset();
			}

			public void Reset()
			{
				_version = _tree._version;

				// determine height of tree
				_height = 0;
				// Height counts inner levels by following entry 0 downwards; the walk relies on
				// every leaf lying at this same depth. An empty root has a null entry 0, giving
				// height 0.
				Node node = _tree._root;
				MutableBoundingBox<Node> box = node[0] as MutableBoundingBox<Node>;
				while (box != null)
				{
					_height++;
					node = box.BoundedObject;
					box = node[0] as MutableBoundingBox<Node>;
				}

				_trace = new Stack<int>(_height);
				_current = null;
			}

			#region IEnumerator<Node> Members

			public Node Current
			{
				get
				{
					if (_current == null)
						throw new InvalidOperationException();
					return _current;
				}
			}
			#endregion

			#region IEnumerator Members

			object IEnumerator.Current
			{
				get { return Current; }
			}
			#endregion

			public bool MoveNext()
			{
				// Any Insert, Remove or Clear since Reset invalidates the walk.
				if (_version != _tree._version)
					throw new InvalidOperationException();

				if (_current == null)
				{
					if (_trace == null)
						return false;

					// first time in
					_current = _tree._root;
					// tree is empty?
					if (_current.Count == 0)
						return false;
				}
				else
				{
					// Move up the tree until we find a node that has an unexplored branch
					int position;
					// Climbs until a node has an entry after the one taken; the root's null parent
					// ends the walk. Example: trace 0,2 under a parent of three children pops 2,
					// gives 3, equal to the count, so the climb goes on, pops 0 and steps to entry
					// 1 one level up.
					while (true)
					{
						_current = _current.Parent;
						if (_current == null)
							return false;

						position = _trace.Pop() + 1;

						// don't redo this node
						if (position != _current.Count)
							break;
					}

					_current = ((MutableBoundingBox<Node>)(_current[position])).BoundedObject;
					_trace.Push(position);
				}

				// Move down the tree until we reach that unexplored branch
				while (_trace.Count < _height)
				{
					// Descends by first entries until the trace depth equals the height, which
					// lands on a leaf.
					_current = ((MutableBoundingBox<Node>)(_current[0])).BoundedObject;
					_trace.Push(0);
				}

				return true;
			}
			
			#region IDisposable Members

			public void Dispose()
			{
				_tree = null;
				_trace = null;
				_current = null;
			}
			#endregion
		}
		#endregion

		#endregion

		#region IEnumerable Members

		IEnumerator IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}
		#endregion

		#region IBoundingBoxable Members

		public MutableBoundingBox<CRTree<T>> CalculateBoundingBox()
		{
			// Reports the root's box; once the last item has been deleted, that box is inverted
			// with infinite bounds.
			return new MutableBoundingBox<CRTree<T>>(_root.BoundingBox, this);
		}

		IBoundingBox IBoundingBoxable.CalculateBoundingBox()
		{
			return CalculateBoundingBox();
		}
		#endregion

		internal bool TestInvariant()
		{
			// Structural check of the whole tree, starting at the root with a null expected
			// parent.
			return _root.TestInvariant(null);
		}

		#region Node

		/// <summary>
		/// Entries of one node are of one kind, child boxes in inner nodes and T items in leaves,
		/// so each method tests the first entry's type to pick its loop. _mean is the average of
		/// the entries' centers, not the center of _boundingBox, and is kept up to date
		/// incrementally.
		/// </summary>
		private sealed class Node
		{
			/// <summary>
			/// This same box object is the entry the parent holds for this node, so a parent finds
			/// a child by reference comparison against it.
			/// </summary>
			MutableBoundingBox<Node> _boundingBox;
			Point2D _mean;

			/// <summary>
			/// Used slots are 0 to _count - 1; slots from _count up are kept null.
			/// </summary>
			IBoundingBox[] _entries;
			int _count;
			Node _parent;

			public Node(int mLarge)
			{
				_boundingBox = new MutableBoundingBox<Node>(this);
				_entries = new IBoundingBox[mLarge];
			}

			/// <summary>
			/// Used by Split: takes an already filled box and entry array and points the box back
			/// at the new node; the caller sets the parent.
			/// </summary>
			private Node(MutableBoundingBox<Node> boundingBox, IBoundingBox[] entries, int count, Point2D mean)
			{
				boundingBox.SetBoundedObject(this);
				this._boundingBox = boundingBox;
				this._entries = entries;
				this._count = count;
				this._mean = mean;
			}

			public Node Parent
			{
				get { return _parent; }
			}

			public MutableBoundingBox<Node> BoundingBox
			{
				get { return _boundingBox; }
			}

			public int Count
			{
				get { return _count; }
			}

			public IBoundingBox this[int index]
			{
				get { return _entries[index]; }
			}

			public Point2D Mean
			{
				get { return _mean; }
			}

			#region inclusion/intersection tests

			public void Including(IBoundingBox boundingBox, ICollection<T> results)
			{
				if (_count == 0)
					return;

				// The loop starts with entry 0 already fetched and stops when ++i reaches _count,
				// which is why the empty case must return first.
				int i = 0;
				IBoundingBox other = _entries[0];
				MutableBoundingBox<Node> tn = other as MutableBoundingBox<Node>;
				if (tn != null)
				{
					while (true)
					{
						if (tn.Includes(boundingBox))
							tn.BoundedObject.Including(boundingBox, results);
						if (++i == _count)
							break;
						tn = (MutableBoundingBox<Node>)_entries[i];
					}
				}
				else
				{
					T t = (T)other;
					while (true)
					{
						if (t.Includes(boundingBox))
							results.Add(t);
						if (++i == _count)
							break;
						t = (T)_entries[i];
					}
				}
			}

			public void Including(Point2D point, ICollection<T> results)
			{
				if (_count == 0)
					return;

				int i = 0;
				IBoundingBox other = _entries[0];
				MutableBoundingBox<Node> tn = other as MutableBoundingBox<Node>;
				if (tn != null)
				{
					while (true)
					{
						if (tn.Includes(point))
							tn.BoundedObject.Including(point, results);
						if (++i == _count)
							break;
						tn = (MutableBoundingBox<Node>)_entries[i];
					}
				}
				else
				{
					T t = (T)other;
					while (true)
					{
						if (t.Includes(point))
							results.Add(t);
						if (++i == _count)
							break;
						t = (T)_entries[i];
					}
				}	
			}

			/// <summary>
			/// Inner nodes descend into children touching the query; leaves keep items the query
			/// box includes.
			/// </summary>
			public void IncludedIn(IBoundingBox boundingBox, ICollection<T> results)
			{
				if (_count == 0)
					return;

				int i = 0;
				IBoundingBox other = _entries[0];
				MutableBoundingBox<Node> tn = other as MutableBoundingBox<Node>;
				if (tn != null)
				{
					while (true)
					{
						if (tn.OverlapsOrTouches(boundingBox))
							tn.BoundedObject.IncludedIn(boundingBox, results);
						if (++i == _count)
							break;
						tn = (MutableBoundingBox<Node>)_entries[i];
					}
				}
				else
				{
					T child = (T)other;
					while (true)
					{
						if (boundingBox.Includes(child))
							results.Add(child);
						if (++i == _count)
							break;
						child = (T)_entries[i];
					}
				}
			}

			public void OverlappingOrTouching(IBoundingBox boundingBox, ICollection<T> results)
			{
				if (_count == 0)
					return;

				int i = 0;
				IBoundingBox other = _entries[0];
				MutableBoundingBox<Node> tn = other as MutableBoundingBox<Node>;
				if (tn != null)
				{
					while (true)
					{
						if (tn.OverlapsOrTouches(boundingBox))
							tn.BoundedObject.OverlappingOrTouching(boundingBox, results);
						if (++i == _count)
							break;
						tn = (MutableBoundingBox<Node>)_entries[i];
					}
				}
				else
				{
					T t = (T)other;
					while (true)
					{
						if (t.OverlapsOrTouches(boundingBox))
							results.Add(t);
						if (++i == _count)
							break;
						t = (T)_entries[i];
					}
				}
			}

			public void EqualTo(IBoundingBox boundingBox, ICollection<T> results)
			{
				if (_count == 0)
					return;

				int i = 0;
				IBoundingBox other = _entries[0];
				MutableBoundingBox<Node> tn = other as MutableBoundingBox<Node>;
				if (tn != null)
				{
					while (true)
					{
						if (tn.Includes(boundingBox))
							tn.BoundedObject.EqualTo(boundingBox, results);
						if (++i == _count)
							break;
						tn = (MutableBoundingBox<Node>)_entries[i];
					}
				}
				else
				{
					// A leaf match needs all four bounds exactly equal, with no tolerance.
					double left = boundingBox.MinX;
					double top = boundingBox.MinY;
					double right = boundingBox.MaxX;
					double bottom = boundingBox.MaxY;
					T t = (T)other;
					while (true)
					{
						if (left == t.MinX && top == t.MinY && right == t.MaxX && bottom == t.MaxY)
							results.Add(t);
						if (++i == _count)
							break;
						t = (T)_entries[i];
					}
				}
			}

			public void EqualTo(Point2D point, ICollection<T> results)
			{
				if (_count == 0)
					return;

				int i = 0;
				IBoundingBox other = _entries[0];
				MutableBoundingBox<Node> tn = other as MutableBoundingBox<Node>;
				if (tn != null)
				{
					while (true)
					{
						if (tn.Includes(point))
							tn.BoundedObject.EqualTo(point, results);
						if (++i == _count)
							break;
						tn = (MutableBoundingBox<Node>)_entries[i];
					}
				}
				else
				{
					double left = point.X;
					double top = point.Y;
					T t = (T)other;
					while (true)
					{
						if (left == t.MinX && left == t.MaxX && top == t.MinY && top == t.MaxY)
							results.Add(t);
						if (++i == _count)
							break;
						t = (T)_entries[i];
					}
				}
			}
			#endregion

			#region finding boxes/deleting boxes

			public bool Contains(T boundingBox)
			{
				Node node = null;
				int elementIndex = 0;
				// A match needs equal bounds and an equal bounded object; see FindLeaf.
				return FindLeaf(boundingBox, ref node, ref elementIndex);
			}
			#endregion

			#region nearest neighbor

			/// <summary>
			/// Visits entries nearest first: their box gaps to the query are computed, sorted
			/// ascending, and walked until the next gap is not below upperBound, which the leaf
			/// step lowers as the queue fills. When even the smallest gap fails, the whole node is
			/// skipped.
			/// </summary>
			public void KNearestNeighbors<TOpaque>(
				PriorityQueue<double, KeyValuePair<T, TOpaque>> result,
				T queryItem, SquaredDistance<TOpaque> metric,
				int k, ref double upperBound)
			{
				if (_count == 0)
					return;

				double[] mindist = new double[_count];
				// Parallel arrays sorted together, so boxes[j] stays paired with mindist[j].
				IBoundingBox[] boxes = new IBoundingBox[_count];

				double minMindist = double.PositiveInfinity;
				for (int i = 0; i < _count; i++)
				{
					IBoundingBox entry = _entries[i];
					double md = MinDistSqr(entry, queryItem);
					minMindist = Math.Min(minMindist, md);
					mindist[i] = md;
					boxes[i] = entry;
				}
				if (!(minMindist < upperBound))
					return;

				Array.Sort(mindist, boxes, DoubleComparer.Instance);

				int j = 0;
				IBoundingBox other = boxes[0];
				{
					MutableBoundingBox<Node> tn = other as MutableBoundingBox<Node>;
					if (tn != null)
					{
						while (true)
						{
							tn.BoundedObject.KNearestNeighbors<TOpaque>(
								result, queryItem, metric,
								k, ref upperBound);
							if (++j == mindist.Length || !(mindist[j] < upperBound))
								break;
							tn = (MutableBoundingBox<Node>)boxes[j];
						}
					}
					else
					{
						T t = (T)other;
						while (true)
						{
							TOpaque opaque;
							double distance = metric(t, queryItem, out opaque);
							if (distance < upperBound)
							{
								// When the queue already holds k items, upperBound equals the
								// head's priority, so a candidate that passed the test replaces a
								// strictly farther head.
								if (result.Count == k)
									// eliminate the largest element
									result.RemoveBest();

								result.Add(distance, new KeyValuePair<T, TOpaque>(t, opaque));

								if (result.Count == k)
									// reset upper bound
									upperBound = result.NextPriority;
							}
							// The bound is re-read on each step, since the leaf step or a child
							// search may have lowered it.
							if (++j == mindist.Length || !(mindist[j] < upperBound))
								break;
							t = (T)boxes[j];
						}
					}
				}
			}

			/// <summary>
			/// Squared gap between two boxes, with a zero term on any axis where their ranges
			/// overlap. Example: [0,1]x[0,1] and [3,4]x[2,5] give x gap 3-1 = 2 and y gap 2-1 = 1,
			/// so 4+1 = 5.
			/// </summary>
			static double MinDistSqr(IBoundingBox first, IBoundingBox second)
			{
				double x;
				if (second.MaxX < first.MinX)
				{
					x = first.MinX - second.MaxX;
					x *= x;
				}
				else if (second.MinX > first.MaxX)
				{
					x = second.MinX - first.MaxX;
					x *= x;
				}
				else
				{
					x = 0;
				}
				double y;
				if (second.MaxY < first.MinY)
				{
					y = first.MinY - second.MaxY;
					y *= y;
				}
				else if (second.MinY > first.MaxY)
				{
					y = second.MinY - first.MaxY;
					y *= y;
				}
				else
				{
					y = 0;
				}
				return x + y;
			}

			#endregion

			#region inserting boxes/deleting boxes

			public void Insert(T box)
			{
				if (_parent != null)
					throw new InvalidOperationException();

				// Invalid boxes are rejected before anything changes.
				if (!box.IsValid)
					throw new ArgumentException(Resources.BoundingBoxIsInvalid);

				Node node = ChooseSubtree(box);
				// With room in the leaf, the item is appended and the running mean updated.
				// Example: two entries with mean (1,1) and a new center (4,4) give ((1*2+4)/3,
				// (1*2+4)/3) = (2,2).
				if (node._count < _entries.Length)
				{
					int oldCount = node._count;
					node._entries[node._count++] = box;

					Point2D center = box.Center;
					double countScale = 1 / ((double)node._count);
					node._mean.X = (node._mean.X * oldCount + center.X) * countScale;
					node._mean.Y = (node._mean.Y * oldCount + center.Y) * countScale;
					Node.UpdateBoxesAndRedistributeAfterInsert(node, box);
				}
				else
				{
					// With a full leaf, OverflowTreatment splits and may cascade upward, leaving
					// node at the last node that received new entries; that box and the boxes
					// above it are then recomputed.
					Node.OverflowTreatment(ref node, box);
					Node.UpdateBoxesAfterChange(node);
				}
			}

			/// <summary>
			/// Walks up while ExpandToInclude reports that the node's box grew. At each level a
			/// sibling with positive overlap, if any, has its entries pooled with this node's and
			/// re-clustered. The parent's mean then moves by the summed center shifts over its
			/// child count, since it averages child box centers. The walk stops at the root or once
			/// a box does not grow.
			/// </summary>
			private static void UpdateBoxesAndRedistributeAfterInsert(Node node, IBoundingBox box)
			{
				Point2D oldCenter = node._boundingBox.Center;
				while (node._boundingBox.ExpandToInclude(box))
				{
					Node parent = node._parent;
					if (parent == null)
						break;

					Vector2D adjust;
					Node overlapper = parent.FindNodeWithLargestOverlap(node);
					if (overlapper == null)
						adjust = new Vector2D(oldCenter, node._boundingBox.Center);
					else
					{
						Point2D overlapperOldCenter = overlapper._boundingBox.Center;
						RedistributeEntries(node, overlapper);
						adjust = new Vector2D(oldCenter, node._boundingBox.Center);
						Vector2D adjustOverlap = new Vector2D(overlapperOldCenter, overlapper._boundingBox.Center);
						adjust.X += adjustOverlap.X;
						adjust.Y += adjustOverlap.Y;
					}
					// Example: in a parent with 4 children, one child center moving by (2,0)
					// shifts the parent mean by (0.5,0).
					adjust.Multiply(1d / parent._count);

					node = parent;
					node._mean = new Point2D(node._mean, adjust);
					oldCenter = node._boundingBox.Center;
				}
			}

			private static void UpdateBoxesAfterInsert(Node node, IBoundingBox box)
			{
				Point2D oldCenter = node._boundingBox.Center;
				while (node._boundingBox.ExpandToInclude(box))
				{
					Node parent = node._parent;
					if (parent == null)
						break;

					Vector2D adjust = new Vector2D(oldCenter, node._boundingBox.Center);
					adjust.Multiply(1d / parent._count);

					node = parent;
					node._mean = new Point2D(node._mean, adjust);
					oldCenter = node._boundingBox.Center;
				}
			}

			private static void UpdateBoxesAfterChange(Node node)
			{
				// Rebuilds the box from the entries, so the node must be non-empty. While the
				// bounds changed and a parent exists, the parent's mean moves by the center shift
				// over its child count and the parent is rebuilt in turn.
				while (true)
				{
					MutableBoundingBox<Node> box = node._boundingBox;

					Point2D oldCenter = box.Center;
					double oldMinX = box.MinX;
					double oldMinY = box.MinY;
					double oldMaxX = box.MaxX;
					double oldMaxY = box.MaxY;

					box.SetBoundsTo(node._entries[0]);
					for (int i = 1; i < node._count; i++)
						box.ExpandToInclude(node._entries[i]);
					if (node._parent == null || 
						(box.MinX == oldMinX && box.MinY == oldMinY &&
						box.MaxX == oldMaxX && box.MaxY == oldMaxY))
						break;

					Vector2D adjust = new Vector2D(oldCenter, box.Center);
					node = node._parent;
					adjust.Multiply(1d / node._count);
					node._mean = new Point2D(node._mean, adjust);
				}
			}

			/// <summary>
			/// Returns the sibling with the largest strictly positive overlap with node, or null
			/// when none overlaps by more than zero.
			/// </summary>
			private Node FindNodeWithLargestOverlap(Node node)
			{
				double minOverlap = 0;
				Node overlapper = null;
				for (int i = 0; i < this._count; i++)
				{
					MutableBoundingBox<Node> otherBox = (MutableBoundingBox<Node>)this._entries[i];
					if (otherBox.BoundedObject != node)
					{
						double overlap = node._boundingBox.CalculateOverlap(otherBox);
						if (overlap > minOverlap)
						{
							minOverlap = overlap;
							overlapper = otherBox.BoundedObject;
						}
					}
				}
				return overlapper;
			}

			private static void RedistributeEntries(Node first, Node second)
			{
				// Pools both siblings' entries, first's then second's, and clusters them into two
				// groups capped at the node capacity.
				IBoundingBox[] boxes = new IBoundingBox[first._count + second._count];
				int j = first._count;
				for (int i = 0; i < j; i++)
					boxes[i] = first._entries[i];
				for (int i = 0; i < second._count; i++)
					boxes[j++] = second._entries[i];

				Point2D[] centers;
				int[] counts;
				int[] clusterIndexes = KMeans(boxes, 2, first._entries.Length, out centers, out counts);

				bool areClustersDifferent = false;
				// Labels of all 0 then all 1, or the swapped labelling, reproduce the current
				// split; in that case both nodes are left untouched.
				if (clusterIndexes[0] == 0)
				{
					for (int i = 1; i < first._count; i++)
					{
						if (clusterIndexes[i] != 0)
						{
							areClustersDifferent = true;
							break;
						}
					}
					if (!areClustersDifferent)
					{
						for (int i = first._count; i < clusterIndexes.Length; i++)
						{
							if (clusterIndexes[i] != 1)
							{
								areClustersDifferent = true;
								break;
							}
						}
					}
				}
				else
				{
					for (int i = 1; i < first._count; i++)
					{
						if (clusterIndexes[i] != 1)
						{
							areClustersDifferent = true;
							break;
						}
					}
					if (!areClustersDifferent)
					{
						for (int i = first._count; i < clusterIndexes.Length; i++)
						{
							if (clusterIndexes[i] != 0)
							{
								areClustersDifferent = true;
								break;
							}
						}
					}
				}
				if (!areClustersDifferent)
					return;

				bool areChildrenNodes = boxes[0] is MutableBoundingBox<Node>;

				// Boxes are reset to an inverted range so the first ExpandToInclude takes the
				// first entry's bounds.
				first._boundingBox.SetMinX(double.MaxValue);
				first._boundingBox.SetMinY(double.MaxValue);
				first._boundingBox.SetMaxX(double.MinValue);
				first._boundingBox.SetMaxY(double.MinValue);
				int firstCount = 0;

				second._boundingBox.SetMinX(double.MaxValue);
				second._boundingBox.SetMinY(double.MaxValue);
				second._boundingBox.SetMaxX(double.MinValue);
				second._boundingBox.SetMaxY(double.MinValue);
				int secondCount = 0;

				for (int i = 0; i < boxes.Length; i++)
				{
					IBoundingBox box = boxes[i];

					if (clusterIndexes[i] == 0)
					{
						first._entries[firstCount++] = box;
						first._boundingBox.ExpandToInclude(box);
						// Moved child nodes get their parent repointed, since the two siblings may
						// trade children.
						if (areChildrenNodes)
							((MutableBoundingBox<Node>)box).BoundedObject._parent = first;
					}
					else
					{
						second._entries[secondCount++] = box;
						second._boundingBox.ExpandToInclude(box);
						if (areChildrenNodes)
							((MutableBoundingBox<Node>)box).BoundedObject._parent = second;
					}
				}

				// Slots past the new counts are cleared to keep unused slots null.
				for (int i = firstCount; i < first._count; i++)
					first._entries[i] = null;
				first._count = firstCount;

				for (int i = secondCount; i < second._count; i++)
					second._entries[i] = null;
				second._count = secondCount;

				// The cluster points are the averages of the assigned entries' centers, which is
				// exactly what each node's mean must be.
				first._mean = centers[0];
				second._mean = centers[1];
			}

			private Node ChooseSubtree(T box)
			{
				// An empty root or a root holding items is itself the leaf; otherwise the walk
				// takes FindBestBox's child at each inner node until it reaches a node of items.
				if (_count == 0 || !(_entries[0] is MutableBoundingBox<Node>))
					return this;
				else
				{
					Node n = this;
					while (true)
					{
						n = n.FindBestBox(box).BoundedObject;
						if (!(n._entries[0] is MutableBoundingBox<Node>))
							break;
					}
					return n;
				}
			}

			/// <summary>
			/// Picks the child whose mean gives the smallest SquaredDistance to the box; on ties
			/// the earlier child wins.
			/// </summary>
			private MutableBoundingBox<Node> FindBestBox(IBoundingBox box)
			{
				MutableBoundingBox<Node> bestBox = (MutableBoundingBox<Node>)_entries[0];
				double bestDist = SquaredDistance(box, bestBox.BoundedObject._mean);
				for (int i = 1; i < _count; i++)
				{
					MutableBoundingBox<Node> candidate = (MutableBoundingBox<Node>)_entries[i];
					double dist = SquaredDistance(box, candidate.BoundedObject._mean);
					if (dist < bestDist)
					{
						bestDist = dist;
						bestBox = candidate;
					}
				}
				return bestBox;
			}

			/// <summary>
			/// Splits the full node and the new box into two nodes and hands them to the parent. If
			/// the parent has room once the old node is dropped, they are appended; otherwise the
			/// parent's remaining entries and the two new boxes are split again and the step
			/// repeats a level up. At the root, its own entry array is refilled with the new nodes,
			/// so the tree grows a level while the root object stays the same.
			/// </summary>
			private static void OverflowTreatment(ref Node node, IBoundingBox box)
			{
				Node parent = node._parent;
				IBoundingBox[] boxes = new IBoundingBox[] { box };
				int nodeSize = node._entries.Length;

				Node[] siblings = node.Split(boxes, nodeSize);

				while (true)
				{
					if (parent == null)
					{
						// node is the root of the tree
						for (int i = 0; i < siblings.Length; i++)
						{
							siblings[i]._parent = node;
							node._entries[i] = siblings[i]._boundingBox;
						}

						for (int i = siblings.Length; i < nodeSize; i++)
							node._entries[i] = null;
						node._count = siblings.Length;

						node.RecalculateClusterMean();
						break;
					}

					// remove node from its parents entries (as long these will be replaced by the new siblings)
					for (int i = 0; i < parent._count; i++)
					{
						if (node._boundingBox == parent._entries[i])
						{
							// Swap-removes the old node, then takes its center out of the parent
							// mean. Example: three children with mean (2,0), removing center
							// (3,0): (2*3-3)/2 = 1.5.
							parent._entries[i] = parent._entries[--parent._count];
							parent._entries[parent._count] = null;

							if (parent._count > 0)
							{
								Point2D oldCenter = node._boundingBox.Center;
								double countScale = 1 / ((double)(parent._count));
								parent._mean.X = (parent._mean.X * (parent._count + 1) - oldCenter.X) * countScale;
								parent._mean.Y = (parent._mean.Y * (parent._count + 1) - oldCenter.Y) * countScale;
							}
							else
								parent._mean = default(Point2D);
							break;
						}
					}

					IBoundingBox[] strays = null;
					if (strays == null || strays.Length == 0)
					{
						// we are done (no strays to redistribute)
						if (parent._count + siblings.Length <= nodeSize)
						{
							// done, no overflow
							Point2D mean = parent._mean;
							// The mean is turned back into a sum, the new node centers are added,
							// and the total is divided by the new count.
							mean.X *= parent._count;
							mean.Y *= parent._count;

							for (int i = 0; i < siblings.Length; i++)
							{
								siblings[i]._parent = parent;
								parent._entries[parent._count++] = siblings[i]._boundingBox;

								Point2D center = siblings[i]._boundingBox.Center;
								mean.X += center.X;
								mean.Y += center.Y;
							}
							double scale = 1 / ((double)parent._count);
							mean.X *= scale;
							mean.Y *= scale;
							parent._mean = mean;

							node = parent;
							break;
						}
					}

					// treat strays

					if (strays == null)
						strays = new IBoundingBox[siblings.Length];

					// The parent cannot take both new nodes, so their boxes are split together
					// with the parent's remaining entries, and the children of the resulting nodes
					// are repointed to them.
					for (int i = 0; i < siblings.Length; i++)
						strays[i] = siblings[i]._boundingBox;

					// determine new siblings
					boxes = strays;
					siblings = parent.Split(boxes, nodeSize);
					for (int i = 0; i < siblings.Length; i++)
					{
						node = siblings[i];
						for (int j = 0; j < node._count; j++)
							((MutableBoundingBox<Node>)(node._entries[j])).BoundedObject._parent = node;
					}

					// The old parent is now the node to be replaced within its own parent on the
					// next pass.
					node = parent;
					parent = node._parent;
				}
			}

			#region support methods

			private IBoundingBox[] RemoveBoxesWithLargestDistance(int count)
			{
				double[] distances = new double[this._count];
				int[] indexes = new int[this._count];
				for (int i = 0; i < this._count; i++)
				{
					distances[i] = SquaredDistance(_entries[i], _mean);
					indexes[i] = i;
				}
				Array.Sort(distances, indexes, DoubleReverseComparer.Instance);

				int[] maxIndexes = new int[count];
				for (int i = 0; i < count; i++)
					maxIndexes[i] = indexes[i];

				Array.Sort(maxIndexes, Int32ReverseComparer.Instance);
				IBoundingBox[] boxes = new IBoundingBox[count];
				for (int i = 0; i < count; i++)
				{
					boxes[i] = _entries[maxIndexes[i]];
					_entries[maxIndexes[i]] = _entries[--_count];
					_entries[_count] = null;
				}
				RecalculateClusterMean();
				Node.UpdateBoxesAfterChange(this);
				return boxes;
			}

			private void RecalculateClusterMean()
			{
				// Rebuilds _mean from scratch as the average entry center; an empty node gets the
				// default point.
				this._mean = default(Point2D);
				if (this._count > 0)
				{
					for (int i = 0; i < this._count; i++)
					{
						Point2D center = this._entries[i].Center;
						this._mean.X += center.X;
						this._mean.Y += center.Y;
					}
					double scale = 1 / ((double)this._count);
					this._mean.X *= scale;
					this._mean.Y *= scale;
				}
			}

			private List<IBoundingBox> TryReinsertIntoTree(IBoundingBox[] boxes)
			{
				bool areChildrenNodes = boxes[0] is MutableBoundingBox<Node>;

				int h = 0;
				Node top = this;
				while (top._parent != null)
				{
					top = top._parent;
					h++;
				}

				List<IBoundingBox> strays = new List<IBoundingBox>();
				for (int i = 0; i < boxes.Length; i++)
				{
					IBoundingBox box = boxes[i];
					Node n = top;
					for (int j = 0; j < h; j++)
						n = n.FindBestBox(box).BoundedObject;

					if (n == this || n._count == n._entries.Length)
					{
						strays.Add(box);
						continue;
					}

					int oldCount = n._count;
					n._entries[n._count++] = box;
					if (areChildrenNodes)
						((MutableBoundingBox<Node>)box).BoundedObject._parent = n;

					Point2D center = box.Center;
					double countScale = 1 / ((double)n._count);
					n._mean.X = (n._mean.X * oldCount + center.X) * countScale;
					n._mean.Y = (n._mean.Y * oldCount + center.Y) * countScale;
					Node.UpdateBoxesAfterInsert(n, box);
				}
				return strays;
			}

			private Node[] Split(IBoundingBox[] boxes, int nodeSize)
			{
				// Clusters this node's entries plus the extra boxes into two groups of at most
				// nodeSize and builds a fresh node for each; this node itself is not changed, and
				// parent links are left to the caller.
				IBoundingBox[] entries = new IBoundingBox[_count + boxes.Length];
				int x = 0;
				for (int i = 0; i < _count; i++)
					entries[x++] = _entries[i];
				for (int i = 0; i < boxes.Length; i++)
					entries[x++] = boxes[i];

				Point2D[] centers;
				int[] counts;
				int[] clusterIndexes = KMeans(entries, 2, nodeSize, out centers, out counts);

				int nodeCount = counts.Length;

				MutableBoundingBox<Node>[] boxN = new MutableBoundingBox<Node>[nodeCount];
				for (int i = 0; i < boxN.Length; i++)
					boxN[i] = new MutableBoundingBox<Node>((Node)null);

				IBoundingBox[][] entryN = new IBoundingBox[nodeCount][];
				for (int i = 0; i < entryN.Length; i++)
					entryN[i] = new IBoundingBox[nodeSize];
				int[] countN = new int[nodeCount];

				for (int i = 0; i < entries.Length; i++)
				{
					IBoundingBox box = entries[i];
					int clusterIndex = clusterIndexes[i];

					// Each new entry array has nodeSize slots, which KMeans's size cap makes
					// enough.
					entryN[clusterIndex][countN[clusterIndex]++] = box;
					boxN[clusterIndex].ExpandToInclude(box);
				}

				Node[] nodes = new Node[nodeCount];
				for (int i = 0; i < nodes.Length; i++)
					nodes[i] = new Node(boxN[i], entryN[i], countN[i], centers[i]);
				return nodes;
			}

			private static int[] KMeans(IBoundingBox[] /*readonly*/ boxes,
				int /*readonly*/ k, int nodeSize,
				out Point2D[] clusters, out int[] clusterCounts)
			{
				// Groups boxes into k clusters and returns each box's cluster index, with cluster
				// sizes in clusterCounts and cluster points in clusters. Assignment uses
				// SquaredDistance, the squared diagonal of the box enlarged to take in the point,
				// so larger boxes cost more; cluster points are the means of assigned centers.
				Point2D[] centers = new Point2D[boxes.Length];
				for (int i = 0; i < boxes.Length; i++)
					centers[i] = boxes[i].Center;

				clusters = CreateInitialClusters(boxes, centers, k);

				int[] clusterIndexes = new int[boxes.Length];
				clusterCounts = new int[clusters.Length];
				for (int i = 0; i < boxes.Length; i++)
				{
					IBoundingBox box = boxes[i];

					int index = 0;
					double minDist = SquaredDistance(box, clusters[0]);
					for (int j = 1; j < clusters.Length; j++)
					{
						double dist = SquaredDistance(box, clusters[j]);
						if (dist < minDist)
						{
							index = j;
							minDist = dist;
						}
					}
					clusterCounts[index]++;
					clusterIndexes[i] = index;
				}
				UpdateClusters(clusters, centers, clusterIndexes, clusterCounts);

				// find improved clusters
				double minWcss = double.PositiveInfinity;
				// Reassigns until no box moves or the summed assignment cost stops falling.
				while (true)
				{
					bool improve = false;
					double wcss = 0;

					for (int i = 0; i < boxes.Length; i++)
					{
						IBoundingBox box = boxes[i];

						int index = 0;
						double minDist = SquaredDistance(box, clusters[0]);
						for (int j = 1; j < clusters.Length; j++)
						{
							double dist = SquaredDistance(box, clusters[j]);
							if (dist < minDist)
							{
								index = j;
								minDist = dist;
							}
						}

						if (index != clusterIndexes[i])
						{
							clusterCounts[clusterIndexes[i]]--;
							clusterIndexes[i] = index;
							clusterCounts[index]++;
							improve = true;
						}
						wcss += minDist;
					}
					if (!improve)
						break;

					UpdateClusters(clusters, centers, clusterIndexes, clusterCounts);

					if (wcss >= minWcss)
						break;
					minWcss = wcss;
				}

				// make sure each cluster is non-empty
				for (int i = 0; i < clusterCounts.Length; i++)
				{
					// An empty cluster takes the box farthest from its own cluster point among
					// clusters with more than one member, so filling it cannot empty another.
					if (clusterCounts[i] == 0)
					{
						int index = -1;
						double maxDist = double.NegativeInfinity;
						for (int j = 0; j < boxes.Length; j++)
						{
							int clusterIndex = clusterIndexes[j];
							if (clusterCounts[clusterIndex] > 1)
							{
								double dist = SquaredDistance(boxes[j], clusters[clusterIndex]);
								if (dist > maxDist)
								{
									maxDist = dist;
									index = j;
								}
							}
						}
						clusterCounts[clusterIndexes[index]]--;
						clusterIndexes[index] = i;
						clusterCounts[i] = 1;

						UpdateClusters(clusters, centers, clusterIndexes, clusterCounts);
					}
				}

				// ensure maximum node size conditions
				for (int i = 0; i < clusterCounts.Length; i++)
				{
					// An oversized cluster gives its farthest box to the nearest cluster below the
					// cap, ties going to the later cluster, until it fits. Callers pass at most
					// twice nodeSize boxes with k of 2, so a cluster with room exists.
					while (clusterCounts[i] > nodeSize)
					{
						int index = -1;
						double maxDist = double.NegativeInfinity;
						for (int j = 0; j < boxes.Length; j++)
						{
							int clusterIndex = clusterIndexes[j];
							if (clusterIndex == i)
							{
								double dist = SquaredDistance(boxes[j], clusters[clusterIndex]);
								if (dist > maxDist)
								{
									maxDist = dist;
									index = j;
								}
							}
						}

						int altIndex = -1;
						double minDist = double.PositiveInfinity;
						for (int j = 0; j < clusters.Length; j++)
						{
							if (clusterCounts[j] < nodeSize)
							{
								double dist = SquaredDistance(boxes[index], clusters[j]);
								if (dist <= minDist)
								{
									minDist = dist;
									altIndex = j;
								}
							}
						}

						clusterCounts[clusterIndexes[index]]--;
						clusterIndexes[index] = altIndex;
						clusterCounts[altIndex]++;
						UpdateClusters(clusters, centers, clusterIndexes, clusterCounts);
					}
				}

				return clusterIndexes;
			}

			/// <summary>
			/// Farthest-point seeding: seed 0 is the center farthest from the mean of all centers,
			/// each later seed the center whose nearest seed is farthest. Example: centers (0,0),
			/// (1,0), (10,0) have mean (11/3,0); (10,0) is farthest and becomes seed 0, then (0,0),
			/// at squared distance 100, becomes seed 1.
			/// </summary>
			private static Point2D[] CreateInitialClusters(IBoundingBox[] boxes, Point2D[] centers, int k)
			{
				Point2D[] clusters = new Point2D[k];

				// pick first cluster

				// determine mean
				Point2D mean = new Point2D();
				for (int i = 0; i < centers.Length; i++)
				{
					Point2D center = centers[i];
					mean.X += center.X;
					mean.Y += center.Y;
				}
				double scale = 1 / (double)centers.Length;
				mean.X *= scale;
				mean.Y *= scale;

				// find point furthest away from mean => first cluster
				int index = 0;
				double dist = centers[0].SquaredDistanceTo(mean);
				for (int i = 1; i < boxes.Length; i++)
				{
					double temp = centers[i].SquaredDistanceTo(mean);
					if (temp > dist)
					{
						dist = temp;
						index = i;
					}
				}
				clusters[0] = centers[index];

				// pick remaining clusters

				for (int i = 1; i < clusters.Length; i++)
				{
					dist = double.NegativeInfinity;
					for (int j = 0; j < boxes.Length; j++)
					{
						Point2D source = centers[j];

						// find closest among existing clusters
						double minDist = source.SquaredDistanceTo(clusters[0]);
						for (int l = 1; l < i; l++)
						{
							double currentDist = source.SquaredDistanceTo(clusters[l]);
							if (currentDist < minDist)
								minDist = currentDist;
						}

						// keep point with largest distance to existing clusters
						if (minDist > dist)
						{
							dist = minDist;
							index = j;
						}
					}
					clusters[i] = centers[index];
				}

				return clusters;
			}

			private static void UpdateClusters(Point2D[] /*readwrite*/ clusters, Point2D[] /*readonly*/ centers,
				int[] /*readonly*/ clusterIndexes, int[] /*readonly*/ clusterCounts)
			{
				// Resets each cluster point to the mean of the centers assigned to it;
				// clusterCounts must match clusterIndexes.
				for (int i = 0; i < clusters.Length; i++)
					clusters[i] = Point2D.Origin;

				for (int i = 0; i < centers.Length; i++)
				{
					Point2D box = centers[i];
					int index = clusterIndexes[i];

					clusters[index].X += box.X;
					clusters[index].Y += box.Y;
				}

				for (int i = 0; i < clusters.Length; i++)
				{
					int count = clusterCounts[i];
					clusters[i].X /= count;
					clusters[i].Y /= count;
				}
			}

			/// <summary>
			/// Squared diagonal of the smallest box covering both the box and the point, so a point
			/// inside gives the box's own squared diagonal. Example: box [0,2]x[0,1] and point
			/// (3,1) give x extent 3-0 = 3 and y extent 1-0 = 1, so 10.
			/// </summary>
			private static double SquaredDistance(IBoundingBox /*readonly*/ box,
			  Point2D /*readonly*/ point)
			{
				double d, boxMin = box.MinX;
				if (point.X <= boxMin)
					d = box.MaxX - point.X;
				else
				{
					double boxMax = box.MaxX;
					if (point.X <= boxMax)
						d = boxMax - boxMin;
					else
						d = point.X - boxMin;
				}
				d *= d;

				double e;
				boxMin = box.MinY;
				if (point.Y <= boxMin)
					e = box.MaxY - point.Y;
				else
				{
					double boxMax = box.MaxY;
					if (point.Y <= boxMax)
						e = boxMax - boxMin;
					else
						e = point.Y - boxMin;
				}
				e *= e;

				return d + e;
			}

			// Average silhouette width. For each observation this computes the difference of distance between the nearest
			// cluster center to the average distance of all centers in the identified cluster to the identified cluster center
			// For each observation thereby a value in in range [-1,+1] is calculated. Optimal clustering should have high values.
			// The average of these values is the "silhouette width".
			// (implementation not complete above)

			private static double NotAverageSilhouetteWidth(IBoundingBox/*readonly*/[] boxes,
				Point2D/*readonly*/[] clusters, int/*readonly*/[] clusterIndexes, int/*readonly*/[] clusterCounts)
			{
				int n = boxes.Length;
				int k = clusterCounts.Length;

				double notSum = 0;

				for (int i = 0; i < n; i++)
				{
					IBoundingBox box = boxes[i];
					int ci = clusterIndexes[i];
					double uik = Math.Sqrt(SquaredDistance(box, clusters[ci]));

					double mikSquared = double.PositiveInfinity;
					for (int j = 0; j < k; j++)
						if (j != ci)
						{
							double candidate = SquaredDistance(box, clusters[j]);
							if (candidate < mikSquared)
								mikSquared = candidate;
						}
					double mik = Math.Sqrt(mikSquared);

					notSum += (mik - uik) / Math.Max(mik, uik);
				}

				notSum /= n;
				return notSum;
			}
			#endregion

			#endregion deleting boxes

			public bool Delete(T boundingBox)
			{
				if (_parent != null)
					throw new InvalidOperationException();

				// Invalid boxes are rejected before the search.
				if (!boundingBox.IsValid)
					throw new ArgumentException(Resources.BoundingBoxIsInvalid);

				Node node = null;
				int index = -1;
				// ensure box is part of tree
				if (!FindLeaf(boundingBox, ref node, ref index))
					return false;

				IBoundingBox strayedBox = boundingBox;
				// Swap-removes the match. A node left empty is removed from its parent, and the
				// climb repeats while parents become empty; an emptied root gets an inverted
				// infinite box and an origin mean.
				node._entries[index] = node._entries[--node._count];
				node._entries[node._count] = null;

				Node parent;
				for (; node._count == 0; node = parent)
				{
					parent = node._parent;
					if (parent == null)
					{
						_boundingBox.SetMinX(double.PositiveInfinity);
						_boundingBox.SetMinY(double.PositiveInfinity);
						_boundingBox.SetMaxX(double.NegativeInfinity);
						_boundingBox.SetMaxY(double.NegativeInfinity);
						_mean = Point2D.Origin;
						return true;
					}

					// remove node from its parents entries (as we will be replacing node by reinsertions)
					for (int i = 0; i < parent._count; i++)
					{
						if (node._boundingBox == parent._entries[i])
						{
							parent._entries[i] = parent._entries[--parent._count];
							parent._entries[parent._count] = null;
							break;
						}
					}

					// The emptied node's box still carries the center the parent's mean was built
					// with, so it is what the mean update below subtracts.
					strayedBox = node._boundingBox;
				}

				// Takes the stray's center out of the running mean. Example: mean (2,2) over three
				// entries, now two after removing center (4,4): (2*3-4)/2 = 1 on each axis.
				Point2D oldCenter = strayedBox.Center;
				double countScale = 1 / ((double)(node._count));
				node._mean.X = (node._mean.X * (node._count + 1) - oldCenter.X) * countScale;
				node._mean.Y = (node._mean.Y * (node._count + 1) - oldCenter.Y) * countScale;
				Node.UpdateBoxesAfterChange(node);

				// examine root node
				if (_count == 1)
				{
					// make the lone child the new root
					MutableBoundingBox<Node> box = _entries[0] as MutableBoundingBox<Node>;
					// The root takes over its only child's mean and entry array, dropping one
					// level; when those entries are nodes, their parent links are moved to the
					// root.
					if (box != null)
					{
						this._mean = box.BoundedObject._mean;
						this._entries = box.BoundedObject._entries;
						this._count = box.BoundedObject._count;

						box = this._entries[0] as MutableBoundingBox<Node>;
						if (box != null)
						{
							box.BoundedObject._parent = this;
							for (int i = 1; i < this._count; i++) // start at 1
								((MutableBoundingBox<Node>)(this._entries[i])).BoundedObject._parent = this;
						}
					}
				}

				return true;
			}

			#region support methods

			/// <summary>
			/// Depth-first search for an item with equal bounds and an equal bounded object, two
			/// nulls counting as equal. Only children whose box includes the item are searched, and
			/// the first hit sets leaf and elementIndex.
			/// </summary>
			private bool FindLeaf(T boundingBox, ref Node leaf, ref int elementIndex)
			{
				if (_count == 0)
					return false;

				int i = 0;
				IBoundingBox other = _entries[0];
				MutableBoundingBox<Node> tn = other as MutableBoundingBox<Node>;
				if (tn != null)
				{
					while (true)
					{
						if (tn.Includes(boundingBox))
							if (tn.BoundedObject.FindLeaf(boundingBox, ref leaf, ref elementIndex))
								return true;

						if (++i == _count)
							break;

						tn = (MutableBoundingBox<Node>)_entries[i];
					}
				}
				else
				{
					double left = boundingBox.MinX;
					double top = boundingBox.MinY;
					double right = boundingBox.MaxX;
					double bottom = boundingBox.MaxY;
					object value = boundingBox.BoundedObject;
					T t = (T)other;
					while (true)
					{
						if (left == t.MinX && top == t.MinY && right == t.MaxX && bottom == t.MaxY)
							if (value == null ? t.BoundedObject == null : value.Equals(t.BoundedObject))
							{
								leaf = this;
								elementIndex = i;
								return true;
							}
						if (++i == _count)
							break;
						t = (T)_entries[i];
					}
				}
				return false;
			}
			#endregion

			#region *** INVARIANT ***
			/// <summary>
			/// Returns false on a wrong parent link, an empty non-root node, a null used slot, a
			/// box differing from the union of the entries, a mean off the average entry center
			/// beyond the tolerance, or a non-null unused slot, and recurses into child nodes.
			/// </summary>
			public bool TestInvariant(Node parent)
			{
				Tolerance tol = Tolerance.Create(1.0e-12);

				if (this._parent != parent)
					return false;

				bool areEntriesNodes;
				if (_count == 0)
				{
					if (_parent != null)
						return false;
					areEntriesNodes = true;
				}
				else
					areEntriesNodes = !(_entries[0] is MutableBoundingBox<Node>);

				MutableBoundingBox<object> box = new MutableBoundingBox<object>((object)null);
				Point2D mean = new Point2D();
				for (int i = 0; i < _count; i++)
				{
					if (_entries[i] == null)
						return false;

					if (areEntriesNodes)
					{
						if (_entries[0] is MutableBoundingBox<Node>)
							return false;
					}
					else
					{
						if (!(_entries[0] is MutableBoundingBox<Node>))
							return false;
					}
					box.ExpandToInclude(_entries[i]);

					Point2D center = _entries[i].Center;
					mean.X += center.X;
					mean.Y += center.Y;
				}
				if (_count > 0)
				{
					mean.X /= _count;
					mean.Y /= _count;
				}

				if (!box.BottomLeft.Equals(_boundingBox.BottomLeft) || !box.TopRight.Equals(_boundingBox.TopRight))
					return false;

				if (!mean.Equals(_mean, tol))
					return false;

				for (int i = _count; i < _entries.Length; i++)
					if (_entries[i] != null)
						return false;

				if (!areEntriesNodes)
					for (int i = 0; i < _count; i++)
						if (!((MutableBoundingBox<Node>)(_entries[i])).BoundedObject.TestInvariant(this))
							return false;
				return true;
			}
			#endregion
		}
		#endregion
	}
}

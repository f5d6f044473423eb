using System.Collections.Generic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.PlaneGeometry;
using System;
using System.Collections;

/// <summary>
/// Provides an R*-tree.
/// </summary>
/// <typeparam name="T">
/// Implements <see cref="IBoundingBox"/>.
/// </typeparam>
/// <remarks>
/// R*-tree provides efficient for both searching for regions containing given 
/// points and searching for regions overlapping / contained in a given bounding 
/// box. R*-trees are good indexing structures for GIS applications: they work 
/// incrementally and well balanced (very useful when the data set is unbounded 
/// or the bounding box of the whole data set can't be determined in advance), 
/// provide good worst case performance and excellent average/real-life 
/// performance.
/// <para />
/// <see cref="Node"/>s store arrays of bounding boxes. In leaf nodes these are 
/// the entries inserted with <see cref="Insert"/>. In internal nodes they are 
/// <see cref="MutableBoundingBox{T}"/> objects bounding the entries in the node 
/// below the internal node.
/// </remarks>
public class RStarTree<T> : ICollection<T>, IBoundingBoxable where T : IBoundingBox {
    /// <summary>
    /// Gets the default value of the mLarge used in <see cref="RStarTree{T}(int, 
    /// int)"/> constructor.
    /// </summary>
    /// <remarks>
    /// The default value is 9.
    /// </remarks>
    public const int DEFAULT_MLARGE = 9;

    /// <summary>
    /// Gets the default value of the mSmall used in <see cref="RStarTree{T}(int, 
    /// int)"/> constructor.
    /// </summary>
    /// <remarks>
    /// The default value is 3.
    /// </remarks>
    public const int DEFAULT_MSMALL = 3;

    Node _root;
    int _count;
    readonly int _mLarge;
    readonly int _mSmall;

    /// <summary>
    /// Initializes a new instance of the <see cref="RStarTree{T}"/> class with 
    /// the mLarge value being <see cref="DEFAULT_MLARGE"/> and mSmall value being 
    /// <see cref="DEFAULT_MSMALL"/>.
    /// </summary>
    public RStarTree() : this(DEFAULT_MLARGE, DEFAULT_MSMALL) { }

    int _version = int.MinValue;

    /// <summary>
    /// Initializes a new instance of the <see cref="RStarTree{T}"/> class.
    /// </summary>
    /// <param name="mLarge">
    /// The maximum number of entries in a node.
    /// </param>
    /// <param name="mSmall">
    /// The minimum number of entries in a node (except the root).
    /// </param>
    /// <exception cref="ArgumentException">
    /// <para><paramref name="mLarge"/> is less than 2.</para>
    /// <para>--or--</para>
    /// <para><paramref name="mSmall"/> is less than 1.</para>
    /// <para>--or--</para>
    /// <para><paramref name="mSmall"/> is greater than half of <paramref name="mLarge"/>.
    /// </para>
    /// </exception>
    public RStarTree(int mLarge, int mSmall) {
        // mSmall may be at most half of mLarge, so a split of mLarge + 1 entries can always give
        // both halves at least mSmall entries.
        if (mLarge < 2 || mSmall < 1 || mSmall > (mLarge >> 1)) {
            throw new ArgumentException();
        }

        _root = new Node(mLarge);
        _mLarge = mLarge;
        _mSmall = mSmall;
    }

    /// <summary>
    /// Inserts to the tree an element with the specified bounding box.
    /// </summary>
    /// <param name="box">
    /// The specified bounding box.
    /// </param>
    [BlameCallerForException(typeof(ArgumentException), MatchInheriting = false)]
    public void Insert(T box) {
        // A split can create a new root above the old one, so Parent links are followed up to the
        // new top.
        _root.Insert(box, _mLarge, _mSmall);
        var root = _root.Parent;
        while (root != null) {
            _root = root;
            root = _root.Parent;
        }

        ++_count;
        ++_version;
    }

    /// <summary>
    /// Deletes from the tree an element with the exact bounding box specified, 
    /// finding it using <see cref="IBoundingBox.BoundedObject"/>'s <see cref="
    /// object.Equals(object)"/> method on the specified bounding box's <see 
    /// cref="IBoundingBox.BoundedObject"/>s.
    /// </summary>
    /// <remarks>
    /// <para />Note that it is not important if the bounding box is an 
    /// <see cref="IBoundingBox.IsImmutable"/> or a mutable instance.
    /// </remarks>
    /// <param name="boundingBox">
    /// An element will be removed from the tree that is exactly like this bounding 
    /// box (and shares the same <see cref="IBoundingBox.BoundedObject"/> reference 
    /// so that their <see cref="object.Equals(object)"/> methods will evaluate to 
    /// <see langword="true"/>).
    /// </param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="boundingBox"/> is not found in the tree.
    /// </exception>
    [DelegationMethod]
    public void Delete(T boundingBox) {
        bool removed = Remove(boundingBox);
        if (!removed) {
            throw new ArgumentOutOfRangeException(nameof(boundingBox));
        }
    }

    /// <summary>
    /// Returns a <see cref="List{T}"/> of the spacial index entries that include 
    /// the entirety provided bounding box.
    /// </summary>
    /// <param name="boundingBox">
    /// The bounding box to search for.
    /// </param>
    /// <returns>
    /// A <see cref="List{T}"/> of the spacial index entries that include the 
    /// entirety of the provided <paramref name="boundingBox"/>.
    /// </returns>
    public List<T> Including(IBoundingBox boundingBox) {
        var results = new List<T>();
        Including(boundingBox, results);
        return results;
    }

    /// <summary>
    /// Gathers to the specified collection all of the spacial index entries that 
    /// include the provided bounding box.
    /// </summary>
    /// <param name="boundingBox">
    /// The bounding box to search for.
    /// </param>
    /// <param name="results">
    /// The collection the entries should be added to. It is the user's 
    /// responsibility to ensure that adding the items to the collection is a 
    /// thread-safe operation.
    /// </param>
    public void Including(IBoundingBox boundingBox, ICollection<T> results) {
        if (_root.BoundingBox.Includes(boundingBox)) {
            _root.Including(boundingBox, results);
        }
    }

    /// <summary>
    /// Returns a <see cref="List{T}"/> of the spacial index entries that include 
    /// the provided point.
    /// </summary>
    /// <param name="point">
    /// The point to search for.
    /// </param>
    /// <returns>
    /// A <see cref="List{T}"/> of the spacial index entries that include the 
    /// provided <paramref name="point"/> in the entry's 2D space.
    /// </returns>
    public List<T> Including(Point2D point) {
        var results = new List<T>();
        Including(point, results);
        return results;
    }

    /// <summary>
    /// Gathers to the specified collection all of the spacial index entries that 
    /// include the provided point in the index entry's 2D space.
    /// </summary>
    /// <param name="point">
    /// The point to search for.
    /// </param>
    /// <param name="results">
    /// The collection the entries should be added to. It is the user's 
    /// responsibility to ensure that adding the items to the collection is a 
    /// thread-safe operation.
    /// </param>
    public void Including(Point2D point, ICollection<T> results) {
        if (_root.BoundingBox.Includes(point)) {
            _root.Including(point, results);
        }
    }

    /// <summary>
    /// Returns a <see cref="List{T}"/> of the spacial index entries that are 
    /// included in the provided bounding box.
    /// </summary>
    /// <param name="boundingBox">
    /// A bounding box.
    /// </param>
    /// <returns>
    /// A <see cref="List{T}"/> of the spacial index entries that are included in 
    /// the provided <paramref name="boundingBox" />.
    /// </returns>
    public List<T> IncludedIn(IBoundingBox boundingBox) {
        var results = new List<T>();
        IncludedIn(boundingBox, results);
        return results;
    }

    /// <summary>
    /// Gathers to the specified collection all of the spacial index entries that 
    /// are included in the provided bounding box.
    /// </summary>
    /// <param name="boundingBox">
    /// A bounding box.
    /// </param>
    /// <param name="results">
    /// The collection the entries should be added to. It is the user's 
    /// responsibility to ensure that adding the items to the collection is a 
    /// thread-safe operation.
    /// </param>
    public void IncludedIn(IBoundingBox boundingBox, ICollection<T> results) {
        // Pruning uses overlap rather than inclusion. A node that only partly overlaps the query
        // box can still hold entries that lie fully inside it.
        if (_root.BoundingBox.OverlapsOrTouches(boundingBox)) {
            _root.IncludedIn(boundingBox, results);
        }
    }

    /// <summary>
    /// Returns a <see cref="List{T}"/> of the spacial index entries that are 
    /// overlapping or touching the provided bounding box.
    /// </summary>
    /// <param name="boundingBox">
    /// A bounding box.
    /// </param>
    /// <returns>
    /// A <see cref="List{T}"/> of the spacial index entries that are overlapping 
    /// or touching the provided <paramref name="boundingBox" />.
    /// </returns>
    public List<T> OverlappingOrTouching(IBoundingBox boundingBox) {
        var results = new List<T>();
        OverlappingOrTouching(boundingBox, results);
        return results;
    }

    /// <summary>
    /// Gathers to the specified collection all of the spacial index entries that 
    /// are overlapping or touching the provided bounding box.
    /// </summary>
    /// <param name="boundingBox">
    /// A bounding box.
    /// </param>
    /// <param name="results">
    /// The collection the entries should be added to. It is the user's 
    /// responsibility to ensure that adding the items to the collection is a 
    /// thread-safe operation.
    /// </param>
    public void OverlappingOrTouching(IBoundingBox boundingBox, ICollection<T> results) {
        if (_root.BoundingBox.OverlapsOrTouches(boundingBox)) {
            _root.OverlappingOrTouching(boundingBox, results);
        }
    }

    /// <summary>
    /// Returns a <see cref="List{T}"/> of the spacial index entries that have the 
    /// exact same coordinates as the provided bounding box.
    /// </summary>
    /// <remarks>
    /// This doesn't refer to the <see cref="IBoundingBox.BoundedObject"/>.
    /// </remarks>
    /// <param name="boundingBox">
    /// A bounding box.
    /// </param>
    /// <returns>
    /// A <see cref="List{T}"/> of the spacial index entries that have the exact 
    /// same coordinates as the provided <paramref name="boundingBox" />.
    /// </returns>
    public List<T> EqualTo(IBoundingBox boundingBox) {
        var results = new List<T>();
        EqualTo(boundingBox, results);
        return results;
    }

    /// <summary>
    /// Gathers to the specified collection all of the spacial index entries that 
    /// have the exact same coordinates as the provided bounding box.
    /// </summary>
    /// <remarks>
    /// This doesn't refer to the <see cref="IBoundingBox.BoundedObject"/>.
    /// </remarks>
    /// <param name="boundingBox">
    /// A bounding box.
    /// </param>
    /// <param name="results">
    /// The collection the entries should be added to. It is the user's 
    /// responsibility to ensure that adding the items to the collection is a 
    /// thread-safe operation.
    /// </param> 
    public void EqualTo(IBoundingBox boundingBox, ICollection<T> results) {
        // An exact match must lie inside every enclosing node box, so inclusion is enough for
        // pruning.
        if (_root.BoundingBox.Includes(boundingBox)) {
            _root.EqualTo(boundingBox, results);
        }
    }

    /// <summary>
    /// Returns a <see cref="List{T}"/> of the spacial index entries whose 
    /// coordinates are equal to the provided point. 
    /// </summary>
    /// <param name="point">
    /// The point to search for.
    /// </param>
    /// <returns>
    /// A <see cref="List{T}"/> of the spacial index entries that have the same 
    /// coordinates as the provided <paramref name="point" />.
    /// </returns>
    public List<T> EqualTo(Point2D point) {
        var results = new List<T>();
        EqualTo(point, results);
        return results;
    }

    /// <summary>
    /// Gathers to the specified collection all of the spacial index entries whose 
    /// coordinates are equal to the provided point.
    /// </summary>
    /// <param name="point">
    /// The point to search for.
    /// </param>
    /// <param name="results">
    /// The collection the entries should be added to. It is the user's 
    /// responsibility to ensure that adding the items to the collection is a 
    /// thread-safe operation.
    /// </param> 
    public void EqualTo(Point2D point, ICollection<T> results) {
        if (_root.BoundingBox.Includes(point)) {
            _root.EqualTo(point, results);
        }
    }

    /// <summary>
    /// Returns an <see cref="IEnumerator{T}"/> which yields, for each leaf node, 
    /// the list of its spacial index entries together with the bounding box of 
    /// the leaf node.
    /// </summary>
    /// <returns>
    /// A <see cref="IEnumerator{T}"/>, which yields a new list of the spacial 
    /// index entries of a leaf node, combined with the bounding box of that leaf 
    /// node, in each iteration.
    /// </returns>
    public IEnumerator<BoundingBox<List<T>>> GetClusterEnumerator() {
        return new ClusterEnumerator(this);
    }

    #region ICollection<T> Members

    /// <summary>
    /// Gets a value indicating whether the <see cref="RStarTree{T}"/> is 
    /// read-only, which is always <see langword="false"/>.
    /// </summary>
    /// <returns>
    /// <see langword="false"/>.
    /// </returns>
    public bool IsReadOnly {
        get { return false; }
    }

    /// <summary>
    /// Gets a value indicating whether access to the spacial index collection is 
    /// synchronized (thread safe), which is always <see langword="false"/>.
    /// </summary>
    /// <returns>
    /// <see langword="false"/>.
    /// </returns>
    public bool IsSynchronized {
        get { return false; }
    }

    /// <summary>
    /// Adds an item to the spacial index.
    /// </summary>
    /// <param name="item">
    /// The element to add. If the <see cref="IBoundingBox.BoundedObject"/> 
    /// property on the item's bounding box is not <see langword="null"/>, that 
    /// object will be stored in the bounding box of the leaf entry in the 
    /// spacial index and can be retrieved using <see
    /// cref="object.Equals(object)"/> checks.
    /// </param>
    /// <exception cref="ArgumentOutOfRangeException">
    /// <paramref name="item"/> is already in the tree.
    /// </exception>
    /// <exception cref="ArgumentException">
    /// <paramref name="item"/> is in an invalid state: its 
    /// <see cref="IBoundingBox.IsValid"/> is <see langword="false"/>.
    /// </exception>
    [DelegationMethod]
    public void Add(T item) {
        // Contains matches coordinates and an equal BoundedObject, so an exact duplicate is
        // rejected. Insert accepts duplicates.
        if (Contains(item)) {
            throw new ArgumentOutOfRangeException(nameof(item));
        }

        Insert(item);
    }

    /// <summary>
    /// Clears this <see cref="RStarTree{T}"/>.
    /// </summary>
    public void Clear() {
        _root = new Node(_mLarge);
        _count = 0;
        ++_version;
    }

    /// <summary>
    /// Determines whether a bounding box that is exactly like the specified 
    /// bounding box is in the tree. Note that once-inserted bounding boxes and 
    /// the provided may be mutable. The check is done using <see 
    /// cref="IBoundingBox.BoundedObject"/>'s <see cref="object.Equals(object)"/> 
    /// method.
    /// </summary>
    /// <param name="item">
    /// The element to locate in the tree, which must have an identical bounding 
    /// box and an equal <see cref="IBoundingBox.BoundedObject"/> as 
    /// the one in the tree.
    /// </param>
    /// <returns>
    /// <see langword="true"/> if item is found in the tree; otherwise, <see 
    /// langword="false"/>.
    /// </returns>
    public bool Contains(T item) {
        return _root.Contains(item);
    }

    /// <summary>
    /// Gets the number of spacial index elements stored in this <see 
    /// cref="RStarTree{T}"/>.
    /// </summary>
    /// <returns>
    /// The number of spacial index elements stored in this <see 
    /// cref="RStarTree{T}"/>.
    /// </returns>
    public int Count {
        get { return _count; }
    }

    /// <summary>
    /// Copies the spacial index entries to a compatible one-dimensional <see 
    /// cref="Array"/>, starting at the specified index of the target array.
    /// </summary>
    /// <param name="array">
    /// The one-dimensional array that is the destination of the spacial index 
    /// entries copied from tree. The array must have zero-based indexing.
    /// </param>
    /// <param name="arrayIndex">
    /// The zero-based index in <paramref name="array" /> at which copying 
    /// begins.
    /// </param>
    public void CopyTo(T[] array, int arrayIndex) {
        // No bounds check is made here. The array indexer throws if the array is too short.
        IEnumerator<T> enumerator = GetEnumerator();
        while (enumerator.MoveNext()) {
            array[arrayIndex++] = enumerator.Current;
        }
    }

    /// <summary>
    /// Removes the first occurrence of a specific object from the <see 
    /// cref="RStarTree{T}"/>.
    /// </summary>
    /// <remarks>
    /// <para />Note that it is not important if the bounding box is an 
    /// <see cref="IBoundingBox.IsImmutable"/> or a mutable instance.
    /// </remarks>
    /// <param name="boundingBox">
    /// An element will be removed from the tree that is exactly like this bounding 
    /// box (and shares the same <see cref="IBoundingBox.BoundedObject"/> reference 
    /// so that their <see cref="object.Equals(object)"/> methods will evaluate to 
    /// <see langword="true"/>).
    /// </param>
    /// <returns>
    /// <see langword="true" /> if <paramref name="boundingBox" /> was 
    /// successfully removed from the tree; otherwise, <see langword="false" />. 
    /// This method also returns <see langword="false" /> if <paramref 
    /// name="boundingBox" /> is not found in the original tree.
    /// </returns>
    /// <exception cref="ArgumentException">
    /// The <paramref name="boundingBox"/> is not valid.
    /// </exception> 
    [BlameCallerForException(typeof(ArgumentException), MatchInheriting = false)]
    public bool Remove(T boundingBox) {
        if (!_root.Delete(boundingBox, _mLarge, _mSmall)) {
            return false;
        }

        // Reinsertion during condensing can split the root, so Parent links are followed up to
        // the new top.
        var root = _root.Parent;
        while (root != null) {
            _root = root;
            root = _root.Parent;
        }

        // A root left with one child node is replaced by that child, which keeps the tree no
        // taller than needed. A leaf root holding one item stays as it is.
        if (_root.Count == 1) {
            var rootLeaf = _root[0].BoundedObject as Node;
            if (rootLeaf != null) {
                _root = rootLeaf;
            }
        }

        --_count;
        ++_version;
        return true;
    }
    #endregion

    /// <summary>
    /// Gets an object that can be used to synchronize access to this 
    /// <see cref="RStarTree{T}"/>.
    /// </summary>
    /// <returns>
    /// An object that can be used to synchronize access to this <see 
    /// cref="RStarTree{T}"/>.
    /// </returns>
    public object SyncRoot {
        get { return this; }
    }

    #region IEnumerable<T> Members

    /// <summary>
    /// Returns an <see cref="IEnumerator{T}"/> for the spacial index elements.
    /// </summary>
    /// <returns>
    /// A <see cref="IEnumerator{T}"/> for the spacial index elements.
    /// </returns>
    public IEnumerator<T> GetEnumerator() {
        return new Enumerator(this);
    }
    #endregion

    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator() {
        return GetEnumerator();
    }
    #endregion

    /// <summary>
    /// Calculates the <see cref="MutableBoundingBox{T}"/> for the <see
    /// cref="RStarTree{T}"/>.
    /// </summary>
    /// <returns>
    /// The bounding box.
    /// </returns>
    public MutableBoundingBox<RStarTree<T>> CalculateBoundingBox() {
        return new MutableBoundingBox<RStarTree<T>>(_root.BoundingBox, this);
    }

    IBoundingBox IBoundingBoxable.CalculateBoundingBox() {
        return CalculateBoundingBox();
    }

    #region Nested classes

    #region ClusterEnumerator class

    sealed class ClusterEnumerator : IEnumerator<BoundingBox<List<T>>>, IDisposable {
        RStarTree<T> _tree;
        LeafEnumerator _leafEnum;
        BoundingBox<List<T>> _current;

        internal ClusterEnumerator(RStarTree<T> tree) {
            _tree = tree;
            Reset();
        }

        public void Reset() {
            _leafEnum = new LeafEnumerator(_tree);
            _current = null;
        }

        public BoundingBox<List<T>> Current {
            get {
                if (_current == null) {
                    throw new InvalidOperationException();
                }
                return _current;
            }
        }

        object IEnumerator.Current {
            get { return Current; }
        }

        public bool MoveNext() {
            if (_leafEnum == null) {
                return false;
            }

            if (!_leafEnum.MoveNext()) {
                _leafEnum = null;
                _current = null;
                return false;
            }

            Node leaf = _leafEnum.Current;
            int count = leaf.Count;
            var ts = new List<T>(count);
            for (int i = 0; i < count; ++i) {
                ts.Add((T) leaf[i]);
            }
            _current = new MutableBoundingBox<List<T>>(leaf.BoundingBox, ts);
            return true;
        }

        public void Dispose() {
            _tree = null;
            _leafEnum = null;
            _current = null;
        }
    }
    #endregion // ClusterEnumerator class

    #region Enumerator class

    sealed class Enumerator : IEnumerator<T> {
        RStarTree<T> _tree;
        LeafEnumerator _leafEnum;
        int _index;
        T _current;

        internal Enumerator(RStarTree<T> tree) {
            _tree = tree;
            Reset();
        }

        public void Reset() {
            _leafEnum = new LeafEnumerator(_tree);
            _index = -1;
            _current = default;
        }

        public T Current {
            get {
                if (_index == -1) {
                    throw new InvalidOperationException();
                }
                return _current;
            }
        }

        object IEnumerator.Current {
            get { return Current; }
        }

        public bool MoveNext() {
            if (_leafEnum == null) {
                return false;
            }

            // Moves to the next leaf when the walk has not started or the current leaf is used up.
            // The loop runs again if a leaf has no entries.
            while (_index == -1 || _index == _leafEnum.Current.Count) {
                if (!_leafEnum.MoveNext()) {
                    _leafEnum = null;
                    return false;
                }
                _index = 0;
            }
            _current = (T)_leafEnum.Current[_index++];
            return true;
        }

        public void Dispose() {
            _tree = null;
            _leafEnum = null;
            _index = -1;
            _current = default;
        }
    }
    #endregion // Enumerator class

    #region LeafEnumerator class

    sealed class LeafEnumerator : IEnumerator<Node> {
        RStarTree<T> _tree;
        int _version;
        int _height;
        Stack<int> _trace;
        Node _current;

        internal LeafEnumerator(RStarTree<T> tree) {
            _tree = tree;
            Reset();
        }

        public void Reset() {
            _version = _tree._version;
            _height = 0;
            var n = _tree._root;
            // The height is found by following first children down to the leaves. A cleared or
            // emptied root has a null first entry, which gives a height of 0.
            var mbb = n[0] as MutableBoundingBox<Node>;
            while (mbb != null) {
                ++_height;
                n = mbb.BoundedObject;
                mbb = n[0] as MutableBoundingBox<Node>;
            }
            _trace = new Stack<int>(_height);
            _current = null;
        }

        public Node Current {
            get {
                if (_current == null) {
                    throw new InvalidOperationException();
                }
                return _current;
            }
        }

        object IEnumerator.Current {
            get { return Current; }
        }

        public bool MoveNext() {
            // Any Insert, Remove or Clear bumps the tree's version, so an enumerator made before
            // the change fails on its next MoveNext.
            if (_version != _tree._version) {
                throw new InvalidOperationException();
            }

            if (_current == null) {
                if (_trace == null) {
                    return false;
                }
                _current = _tree._root;
                if (_current.Count == 0) {
                    return false;
                }
            }
            else {
                // Climbs until an ancestor has an unvisited next child. _trace holds the child
                // index taken at each level. Returning past the root ends the enumeration.
                int index;
                do {
                    _current = _current.Parent;
                    if (_current == null) {
                        return false;
                    }
                    index = _trace.Pop() + 1;
                }
                while (index == _current.Count);
                _current = ((MutableBoundingBox<Node>) _current[index]).BoundedObject;
                _trace.Push(index);
            }

            // Descends through first children until leaf depth is reached, recording index 0 at
            // each level.
            while (_trace.Count < _height) {
                _current = ((MutableBoundingBox<Node>) _current[0]).BoundedObject;
                _trace.Push(0);
            }

            return true;
        }

        public void Dispose() {
            _tree = null;
            _trace = null;
            _current = null;
        }
    }
    #endregion // LeafEnumerator class

    #region Node class

    sealed class Node {
        MutableBoundingBox<Node> _boundingBox;
        IBoundingBox[] _entries;
        int _count;
        Node _parent;

        internal Node(int mLarge) {
            _boundingBox = new MutableBoundingBox<Node>(this);
            _entries = new IBoundingBox[mLarge];
        }

        internal Node Parent {
            get { return _parent; }
        }

        internal MutableBoundingBox<Node> BoundingBox {
            get { return _boundingBox; }
        }

        internal int Count {
            get { return _count; }
        }

        internal IBoundingBox this[int index] {
            get { return _entries[index]; }
        }

        internal void Including(IBoundingBox boundingBox, ICollection<T> results) {
            if (_count == 0) {
                return;
            }

            int i = 0;
            var bbox = _entries[0];
            var mbb = bbox as MutableBoundingBox<Node>;
            if (mbb != null) {
                while (true) {
                    if (mbb.Includes(boundingBox)) {
                        mbb.BoundedObject.Including(boundingBox, results);
                    }
                    if (++i == _count) {
                        return;
                    }
                    mbb = (MutableBoundingBox<Node>) _entries[i];
                }
            }
            else {
                var leaf = (T) bbox;
                while (true) {
                    if (leaf.Includes(boundingBox)) {
                        results.Add(leaf);
                    }
                    if (++i == _count) {
                        return;
                    }
                    leaf = (T) _entries[i];
                }
            }
        }

        internal void Including(Point2D point, ICollection<T> results) {
            if (_count == 0) {
                return;
            }

            int i = 0;
            var bbox = _entries[0];
            var mbb = bbox as MutableBoundingBox<Node>;
            if (mbb != null) {
                while (true) {
                    if (mbb.Includes(point)) {
                        mbb.BoundedObject.Including(point, results);
                    }
                    if (++i == _count) {
                        return;
                    }
                    mbb = (MutableBoundingBox<Node>) _entries[i];
                }
            }
            else {
                var leaf = (T) bbox;
                while (true) {
                    if (leaf.Includes(point)) {
                        results.Add(leaf);
                    }
                    if (++i == _count) {
                        return;
                    }
                    leaf = (T) _entries[i];
                }
            }
        }

        internal void IncludedIn(IBoundingBox boundingBox, ICollection<T> results) {
            if (_count == 0) {
                return;
            }

            int i = 0;
            var bbox = _entries[0];
            var mbb = bbox as MutableBoundingBox<Node>;
            if (mbb != null) {
                while (true) {
                    if (mbb.OverlapsOrTouches(boundingBox)) {
                        mbb.BoundedObject.IncludedIn(boundingBox, results);
                    }
                    if (++i == _count) {
                        return;
                    }
                    mbb = (MutableBoundingBox<Node>) _entries[i];
                }
            }
            else {
                var leaf = (T) bbox;
                while (true) {
                    if (boundingBox.Includes(leaf)) {
                        results.Add(leaf);
                    }
                    if (++i == _count) {
                        return;
                    }
                    leaf = (T) _entries[i];
                }
            }
        }

        internal void OverlappingOrTouching(IBoundingBox boundingBox, ICollection<T> results) {
            if (_count == 0) {
                return;
            }

            int i = 0;
            var bbox = _entries[0];
            var mbb = bbox as MutableBoundingBox<Node>;
            if (mbb != null) {
                while (true) {
                    if (mbb.OverlapsOrTouches(boundingBox)) {
                        mbb.BoundedObject.OverlappingOrTouching(boundingBox, results);
                    }
                    if (++i == _count) {
                        return;
                    }
                    mbb = (MutableBoundingBox<Node>) _entries[i];
                }
            }
            else {
                var leaf = (T) bbox;
                while (true) {
                    if (leaf.OverlapsOrTouches(boundingBox)) {
                        results.Add(leaf);
                    }
                    if (++i == _count) {
                        return;
                    }
                    leaf = (T) _entries[i];
                }
            }
        }

        internal void EqualTo(IBoundingBox boundingBox, ICollection<T> results) {
            if (_count == 0) {
                return;
            }

            int i = 0;
            var bbox = _entries[0];
            var mbb = bbox as MutableBoundingBox<Node>;
            if (mbb != null) {
                while (true) {
                    if (mbb.Includes(boundingBox)) {
                        mbb.BoundedObject.EqualTo(boundingBox, results);
                    }
                    if (++i == _count) {
                        return;
                    }
                    mbb = (MutableBoundingBox<Node>) _entries[i];
                }
            }
            else {
                // These are the leaf entries. Only an exact equality of all four coordinates
                // counts as a match.
                double minX = boundingBox.MinX, minY = boundingBox.MinY,
                    maxX = boundingBox.MaxX, maxY = boundingBox.MaxY;
                var leaf = (T) bbox;
                while (true) {
                    if (minX == leaf.MinX && minY == leaf.MinY
                        && maxX == leaf.MaxX && maxY == leaf.MaxY) {
                        results.Add(leaf);
                    }
                    if (++i == _count) {
                        return;
                    }
                    leaf = (T) _entries[i];
                }
            }
        }

        internal void EqualTo(Point2D point, ICollection<T> results) {
            if (_count == 0) {
                return;
            }

            int i = 0;
            var bbox = _entries[0];
            var mbb = bbox as MutableBoundingBox<Node>;
            if (mbb != null) {
                while (true) {
                    if (mbb.Includes(point)) {
                        mbb.BoundedObject.EqualTo(point, results);
                    }
                    if (++i == _count) {
                        return;
                    }
                    mbb = (MutableBoundingBox<Node>) _entries[i];
                }
            }
            else {
                double minX = point.X, minY = point.Y;
                var leaf = (T) bbox;
                while (true) {
                    // A point matches only a degenerate entry whose min and max are both the
                    // point.
                    if (minX == leaf.MinX && minX == leaf.MaxX
                        && minY == leaf.MinY && minY == leaf.MaxY) {
                        results.Add(leaf);
                    }
                    if (++i == _count) {
                        return;
                    }
                    leaf = (T) _entries[i];
                }
            }
        }

        internal bool Contains(T boundingBox) {
            Node leaf = null;
            int elementIndex = 0;
            return FindLeaf(boundingBox, ref leaf, ref elementIndex);
        }

        internal void Insert(T box, int mLarge, int mSmall) {
            // Insert and Delete must be called on the root only. ChooseSubtree and the level
            // numbers count down from this node.
            if (_parent != null) {
                throw new InvalidOperationException();
            }

            if (!box.IsValid) {
                throw new ArgumentException(Properties.Resources.BoundingBoxIsInvalid);
            }

            Node leaf = ChooseSubtree(box);
            // There is room, so the box is appended and only the ancestors whose boxes actually
            // grow are widened.
            if (leaf._count < mLarge) {
                // The leaf has room, so the box takes the next free slot and the count grows by
                // one.
                leaf._entries[leaf._count++] = box; // insert the new box
                leaf.IncreaseCoveringRectangles(box);
            }
            else {
                int level = 0;
                var node = leaf._parent;
                while (node != null) {
                    ++level;
                    node = node._parent;
                }

                // level is the leaf's depth counted from the root, which is 0. The set records
                // which levels have already had a reinsert during this insertion.
                OverflowTreatment(level, new Autodesk.Map.IM.Collections.Generic.HashSet<int>(level), leaf, box, mLarge, mSmall);
            }
        }

        #region ChooseSubtree

        Node ChooseSubtree(T box) {
            // An empty node, or one whose entries are not node boxes, is a leaf, so the box goes
            // straight into this node. A tree always starts with a single leaf root.
            if (_count == 0 || _entries[0] is not MutableBoundingBox<Node>) {
                return this;
            }

            var node = this;
            do {
                node = node.FindBestBoxByAreaCost(box).BoundedObject;
            }
            while (node._entries[0] is MutableBoundingBox<Node>);

            return node;
        }

        Node ChooseSubtree(int level, IBoundingBox box) {
            var node = this;
            for (int i = 0; i < level; ++i) {
                node = node.FindBestBoxByAreaCost(box).BoundedObject;
            }
            return node;
        }

        /// <summary>
        /// Chooses the child whose box grows least when it takes in the given box. Ties are broken
        /// by the smaller area, then by the child with fewer entries. The method expects at least
        /// one entry; with none it returns null.
        /// </summary>
        MutableBoundingBox<Node> FindBestBoxByAreaCost(IBoundingBox box) {
            MutableBoundingBox<Node> bestBox = null;
            double minCost = double.PositiveInfinity;
            for (int i = 0; i < _count; ++i) {
                var subBox = (MutableBoundingBox<Node>) _entries[i];
                double cost = subBox.CalculateAreaIncrement(box);
                if (cost < minCost) {
                    // this is clearly a better entry
                    minCost = cost;
                    bestBox = subBox;
                }
                // when the cost is the same, R*-trees use the smallest 
                // space, and in case of a tie, the entry with fewer elements
                else if (cost == minCost) {
                    double bestBoxArea = bestBox.Area;
                    double subBoxArea = subBox.Area;
                    if (bestBoxArea > subBoxArea || 
                        (bestBoxArea == subBoxArea 
                        && subBox.BoundedObject._count < bestBox.BoundedObject._count)) {
                        minCost = cost;
                        bestBox = subBox;
                    }
                }
            }
            return bestBox;
        }
        #endregion // ChooseSubtree

        /// <summary>
        /// Walks upward and stops at the first ancestor whose box did not grow, because nothing
        /// above it can change. Each parent is widened by the child's whole box, not by the
        /// inserted box.
        /// </summary>
        void IncreaseCoveringRectangles(IBoundingBox box) {
            var node = this;
            bool expanded;
            do {
                expanded = node._boundingBox.ExpandToInclude(box);
                box = node._boundingBox;
                node = node._parent;
            }
            while (expanded && node != null);
        }

        /// <summary>
        /// Rebuilds each box from its entries and walks upward only while a box actually changed,
        /// so a shrink spreads no further than needed. It reads _entries[0], so the node must not
        /// be empty.
        /// </summary>
        void RecalculateCoveringRectangles() {
            var node = this;
            MutableBoundingBox<Node> nodeBox;
            double minX, minY, maxX, maxY;
            do {
                nodeBox = node._boundingBox;
                minX = nodeBox.MinX;
                minY = nodeBox.MinY;
                maxX = nodeBox.MaxX;
                maxY = nodeBox.MaxY;
                nodeBox.SetBoundsTo(node._entries[0]);
                for (int i = 1; i < node._count; ++i) {
                    nodeBox.ExpandToInclude(node._entries[i]);
                }

                node = node._parent;
            }
            while (node != null && (nodeBox.MinX != minX || nodeBox.MinY != minY
                || nodeBox.MaxX != maxX || nodeBox.MaxY != maxY));
        }

        void OverflowTreatment(int level, Autodesk.Map.IM.Collections.Generic.HashSet<int> levelTracking, Node node,
            IBoundingBox box, int mLarge, int mSmall) {

            while (true) {
                // Put returns true only the first time a level is added, so each level gets at
                // most one forced reinsert per insertion. The root level, 0, always splits, since
                // reinserting into the root would choose the same node again.
                if (level != 0 && levelTracking.Put(level)) { // OT1: [Overflow Treatment]
                    ReInsert(level, levelTracking, node, box, mLarge, mSmall);
                    return;
                }

                // level = 0 or already did re-inserts at this level
                var newNode = Node.Split(node, box, mLarge, mSmall); // OT2
                var parent = node._parent;
                if (parent == null) {
                    // grow the tree taller
                    parent = new Node(mLarge);
                    // The old root and its new sibling become the two entries of a fresh root. The
                    // tree's Insert walks Parent links afterwards to find this node.
                    parent._entries[0] = node._boundingBox;
                    node._parent = parent;
                    parent._entries[1] = newNode._boundingBox;
                    newNode._parent = parent;
                    parent._count = 2;
                    parent.RecalculateCoveringRectangles();
                    return; // OT3, special case. can return
                }
                else if (parent._count < mLarge) {
                    parent._entries[parent._count++] = newNode._boundingBox;
                    newNode._parent = parent;
                    parent.IncreaseCoveringRectangles(box); // OT3, can return
                    return;
                }
                else {
                    // The parent is full as well. Its box is refreshed from its current entries,
                    // and the new sibling's box becomes the overflowing entry one level up. The
                    // loop then handles the parent the same way, and the tree may grow a new root.
                    parent.RecalculateCoveringRectangles();
                    --level;
                    node = parent;
                    box = newNode._boundingBox;
                }
            }
        }

        void ReInsert(int level, Autodesk.Map.IM.Collections.Generic.HashSet<int> levelTracking, Node node,
            IBoundingBox box, int mLarge, int mSmall) {
            // The extra box may be a child node's box coming up from a lower split. Its parent
            // link is set before it is placed, and it is moved again if it ends up elsewhere.
            var bBox = box as MutableBoundingBox<Node>;
            if (bBox != null) {
                bBox.BoundedObject._parent = node;
            }

            var boxes = new IBoundingBox[mLarge + 1];
            for (int i = 0; i < mLarge; ++i) {
                boxes[i] = node._entries[i];
            }
            boxes[mLarge] = box;

            var center = node._boundingBox.Center;
            var distances = new double[mLarge + 1]; // RI1
            for (int i = 0; i <= mLarge; ++i) {
                distances[i] = boxes[i].Center.SquaredDistanceTo(center);
            }
            Array.Sort(distances, boxes);

            // Entries are sorted by squared distance from the node centre, nearest first; the
            // first mLarge - mSmall + 1 stay and the farthest mSmall leave. With mLarge 9 and
            // mSmall 3, slots 7 to 9 of the 10 sorted boxes are reinserted and 7 stay. Only slots
            // from mLarge - mSmall + 1 up to the old count are cleared, because the lower slots
            // are overwritten by the loop below.
            for (int i = mLarge - mSmall + 1; i < node._count; ++i) {
                node._entries[i] = null; // RI2
            }
            for (int i = mLarge - mSmall; i >= 0; --i) {
                node._entries[i] = boxes[i];
            }
            node._count = mLarge - mSmall + 1;
            node.RecalculateCoveringRectangles(); // RI2

            for (int i = mLarge - mSmall + 1; i <= mLarge; ++i) {
                var subBox = boxes[i];
                // Removed entries go back in at the same level, starting from this node as root.
                // Because levelTracking already holds this level, a second overflow there splits
                // instead of reinserting again, which stops the recursion.
                var node2 = ChooseSubtree(level, subBox); // RI4
                if (node2._count < mLarge) {
                    node2._entries[node2._count++] = subBox;
                    bBox = subBox as MutableBoundingBox<Node>;
                    if (bBox != null) {
                        bBox.BoundedObject._parent = node2;
                    }
                    node2.IncreaseCoveringRectangles(subBox);
                }
                else {
                    OverflowTreatment(level, levelTracking, node2, subBox, mLarge, mSmall); // RI4
                }
            }
        }

        #region Split
        
        /// <summary>
        /// Splits the mLarge existing entries plus one extra into two groups. The first splitIndex
        /// entries stay in this node and the rest go to a new node. Child parent links are updated
        /// to match. Both groups hold at least mSmall entries.
        /// </summary>
        static Node Split(Node node, IBoundingBox box, int mLarge, int mSmall) {
            var bBox = box as MutableBoundingBox<Node>;
            if (bBox != null) {
                bBox.BoundedObject._parent = node;
            }

            var boxes = new IBoundingBox[mLarge + 1];
            for (int i = 0; i < mLarge; ++i) {
                boxes[i] = node._entries[i];
            }
            boxes[mLarge] = box;

            // This reorders boxes by the chosen axis and edge. ChooseSplitIndex relies on that
            // order, so the two calls must stay in this sequence.
            boxes = ChooseSplitAxis(boxes, mLarge, mSmall);
            int splitIndex = ChooseSplitIndex(boxes, mLarge, mSmall);

            box = boxes[0];
            node._entries[0] = box;
            node._boundingBox.SetBoundsTo(box);
            for (int i = 1; i < splitIndex; ++i) {
                box = boxes[i];
                node._entries[i] = box;
                node._boundingBox.ExpandToInclude(box);
            }
            for (int i = splitIndex; i < mLarge; ++i) {
                node._entries[i] = null;
            }
            node._count = splitIndex;

            var newNode = new Node(mLarge);
            box = boxes[splitIndex];
            newNode._entries[0] = box;
            newNode._boundingBox.SetBoundsTo(box);
            bBox = box as MutableBoundingBox<Node>;
            if (bBox != null) {
                bBox.BoundedObject._parent = newNode;
            }
            int j = 1;
            for (int i = splitIndex + 1; i <= mLarge; ++i) {
                box = boxes[i];
                newNode._entries[j++] = box;
                newNode._boundingBox.ExpandToInclude(box);
                bBox = box as MutableBoundingBox<Node>;
                if (bBox != null) {
                    bBox.BoundedObject._parent = newNode;
                }
            }
            newNode._count = mLarge + 1 - splitIndex;

            return newNode;
        }

        // S1
        static IBoundingBox[] ChooseSplitAxis(IBoundingBox[] boxes, int mLarge, int mSmall) {
            var tempBoxes = new double[mLarge + 1];
            var fromLeft = new MutableBoundingBox<object>(0, 0, 0, 0, null);
            var fromRight = new MutableBoundingBox<object>(0, 0, 0, 0, null);

            for (int i = 0; i <= mLarge; ++i) {
                tempBoxes[i] = boxes[i].MinX;
            }
            Array.Sort(tempBoxes, boxes);
            var margins = CalculateMarginValues(boxes, fromLeft, fromRight, mLarge, mSmall);
            // This is cloned because the next sort reorders the same array in place.
            var bestBoxes = (IBoundingBox[]) boxes.Clone();

            for (int i = 0; i <= mLarge; ++i) {
                tempBoxes[i] = boxes[i].MaxX;
            }
            Array.Sort(tempBoxes, boxes);
            var margin = CalculateMarginValues(boxes, fromLeft, fromRight, mLarge, mSmall);
            if (margin < margins) {
                margins = margin;
                bestBoxes = (IBoundingBox[]) boxes.Clone();
            }

            for (int i = 0; i <= mLarge; ++i) {
                tempBoxes[i] = boxes[i].MinY;
            }
            Array.Sort(tempBoxes, boxes);
            margin = CalculateMarginValues(boxes, fromLeft, fromRight, mLarge, mSmall);
            if (margin < margins) {
                margins = margin;
                bestBoxes = (IBoundingBox[]) boxes.Clone();
            }

            for (int i = 0; i <= mLarge; ++i) {
                tempBoxes[i] = boxes[i].MaxY;
            }
            Array.Sort(tempBoxes, boxes);
            margin = CalculateMarginValues(boxes, fromLeft, fromRight, mLarge, mSmall);
            if (margin < margins) {
                // This is the last ordering, so the array can be returned without a copy.
                return boxes;
            }

            return bestBoxes;
        }

        /// <summary>
        /// Adds up the margins of the left group (boxes[0..k-1]) and the right group
        /// (boxes[k..mLarge]) for every k from mSmall to mLarge + 1 - mSmall. Both groups grow
        /// together one box per step. With mLarge 9 and mSmall 3 there are 10 boxes and k runs
        /// 3..7, giving 5 pairs.
        /// </summary>
        static double CalculateMarginValues(IBoundingBox[] boxes, 
            MutableBoundingBox<object> fromLeft, MutableBoundingBox<object> fromRight, 
            int mLarge, int mSmall) {
            fromLeft.SetBoundsTo(boxes[0]);
            fromRight.SetBoundsTo(boxes[mLarge]);

            int left = 1, right = mLarge - 1;
            while (left < mSmall) {
                fromLeft.ExpandToInclude(boxes[left++]);
                fromRight.ExpandToInclude(boxes[right--]);
            }

            double margin = 0;
            while (true) {
                margin += fromLeft.Margin;
                margin += fromRight.Margin;
                if (right < mSmall) {
                    return margin;
                }
                else {
                    fromLeft.ExpandToInclude(boxes[left++]);
                    fromRight.ExpandToInclude(boxes[right--]);
                }
            }
        }

        // S2
        static int ChooseSplitIndex(IBoundingBox[] boxes, int mLarge, int mSmall) {
            var box = new MutableBoundingBox<object>(boxes[0], null);
            int left = 1;
            while (left < mSmall) {
                box.ExpandToInclude(boxes[left++]);
            }
            // Stores the left group's bounds after each step, 4 doubles per candidate split. There
            // are mLarge - 2*mSmall + 2 candidates, 5 when mLarge is 9 and mSmall is 3, so 20
            // doubles. The loop below reads them back in reverse while the right group grows.
            var disentangler = new double[(mLarge - mSmall - mSmall + 2) << 2];
            int i = 0;
            while (true) {
                disentangler[i++] = box.MinX;
                disentangler[i++] = box.MinY;
                disentangler[i++] = box.MaxX;
                disentangler[i++] = box.MaxY;
                if (left > mLarge - mSmall) {
                    break;
                }
                else {
                    box.ExpandToInclude(boxes[left++]);
                }
            }

            int splitIndex = -1;
            double optOverlap = double.PositiveInfinity, 
                optArea = double.PositiveInfinity;
            var newBox = new MutableBoundingBox<object>(boxes[mLarge], null);
            int j = mLarge - 1;
            while (j > mLarge - mSmall) {
                newBox.ExpandToInclude(boxes[j--]);
            }
            while (true) {
                // These are popped in reverse push order (MaxY, MaxX, MinY, MinX), which restores
                // the left box that pairs with the current right group.
                box.SetMaxY(disentangler[--i]);
                box.SetMaxX(disentangler[--i]);
                box.SetMinY(disentangler[--i]);
                box.SetMinX(disentangler[--i]);

                double overlap = box.CalculateOverlap(newBox);
                if (overlap <= optOverlap) {
                    double newArea = box.Area + newBox.Area;
                    // A candidate wins when its overlap is smaller, or when the overlap ties and
                    // the area is smaller or the split sits nearer mLarge / 2. On the first pass,
                    // the infinite starting values make any finite candidate win.
                    if (overlap < optOverlap || newArea < optArea
                        || Math.Abs(j + 1 - mLarge / 2) < Math.Abs(splitIndex - mLarge / 2)) {
                        // smaller overlap, smaller area or, failing both, the 
                        // split that is closer to the middle
                        optOverlap = overlap;
                        optArea = newArea;
                        splitIndex = j + 1;
                    }
                }
                if (j < mSmall) {
                    break;
                }
                else {
                    newBox.ExpandToInclude(boxes[j--]);
                }
            }

            return splitIndex;
        }
        #endregion // Split

        #region Delete

        /// <summary>
        /// Removes one matching entry from its leaf. CondenseTree then drops underfull nodes and
        /// reinserts their entries. Returns false without changing anything when no match is found.
        /// </summary>
        internal bool Delete(T boundingBox, int mLarge, int mSmall) {
            if (_parent != null) {
                throw new InvalidOperationException();
            }

            if (!boundingBox.IsValid) {
                throw new ArgumentException(Properties.Resources.BoundingBoxIsInvalid);
            }

            Node leaf = null;
            int elementIndex = -1;
            if (!FindLeaf(boundingBox, ref leaf, ref elementIndex)) {
                return false;
            }

            // Remove it as the jth entry in its containing leaf and resize the 
            // bounding box
            for (int i = elementIndex + 1; i < leaf._count; ++i) {
                leaf._entries[i - 1] = leaf._entries[i];
            }
            leaf._entries[--leaf._count] = null;

            CondenseTree(leaf, mLarge, mSmall);
            // When the root is left with one child node, that child's parent link is cleared here.
            // The tree's Remove then makes the child the new root.
            if (_count == 1 && _parent == null) {
                var root = _entries[0] as MutableBoundingBox<Node>;
                if (root != null) {
                    root.BoundedObject._parent = null;
                }
            }

            return true;
        }

        /// <summary>
        /// Descends into every child whose box includes the target, since siblings may overlap. A
        /// match needs identical coordinates and an equal BoundedObject, where null matches only
        /// null.
        /// </summary>
        bool FindLeaf(T boundingBox, ref Node leaf, ref int elementIndex) {
            if (_count == 0) {
                return false;
            }

            int i = 0;
            var bbox = _entries[0];
            var mbb = bbox as MutableBoundingBox<Node>;
            if (mbb != null) {
                while (true) {
                    if (mbb.Includes(boundingBox)
                        && mbb.BoundedObject.FindLeaf(boundingBox, ref leaf, ref elementIndex)) {
                        return true;
                    }
                    if (++i == _count) {
                        return false;
                    }
                    mbb = (MutableBoundingBox<Node>) _entries[i];
                }
            }
            else {
                double minX = boundingBox.MinX, minY = boundingBox.MinY,
                    maxX = boundingBox.MaxX, maxY = boundingBox.MaxY;
                object boundedObject = boundingBox.BoundedObject;
                var entry = (T) bbox;
                while (true) {
                    if (minX == entry.MinX && minY == entry.MinY
                        && maxX == entry.MaxX && maxY == entry.MaxY
                        && (boundedObject == null ? entry.BoundedObject == null 
                        : boundedObject.Equals(entry.BoundedObject))) {
                        leaf = this;
                        elementIndex = i;
                        return true;
                    }
                    if (++i == _count) {
                        return false;
                    }
                    entry = (T) _entries[i];
                }
            }
        }

        /// <summary>
        /// Walks from the leaf to the root. Each node with fewer than mSmall entries is unlinked
        /// from its parent and kept for reinsertion; the others get their parent-side box rebuilt.
        /// toEliminate records each node's height above the leaf level.
        /// </summary>
        void CondenseTree(Node node, int mLarge, int mSmall) {
            var toEliminate = new List<int>();
            var eliminatedLeaves = new List<Node>();

            int level = 0;
            var parent = node._parent;
            while (parent != null) {
                var pBox = node._boundingBox;
                if (node._count < mSmall) {
                    int i = 0;
                    // A node's box object is the very entry stored in its parent, so the node's
                    // position is found by reference.
                    while (pBox != parent._entries[i]) {
                        ++i;
                    }
                    ++i;
                    while (i < parent._count) {
                        parent._entries[i - 1] = parent._entries[i++];
                    }
                    parent._entries[--parent._count] = null;
                    toEliminate.Add(level);
                    eliminatedLeaves.Add(node);
                }
                else {
                    pBox.SetBoundsTo(node._entries[0]);
                    for (int i = 1; i < node._count; ++i) {
                        pBox.ExpandToInclude(node._entries[i]);
                    }
                }

                node = parent;
                parent = node._parent;
                ++level;
            }

            var rootBox = node._boundingBox;
            if (node._count > 0) {
                rootBox.SetBoundsTo(node._entries[0]);
                for (int i = 1; i < node._count; ++i) {
                    rootBox.ExpandToInclude(node._entries[i]);
                }
            }
            else {
                // An empty root gets an inverted box, from +infinity to -infinity. Later
                // ExpandToInclude calls then start cleanly, and root-level queries find nothing.
                rootBox.SetMinX(double.PositiveInfinity);
                rootBox.SetMinY(double.PositiveInfinity);
                rootBox.SetMaxX(double.NegativeInfinity);
                rootBox.SetMaxY(double.NegativeInfinity);
            }

            // re-insert the elimated leaves
            var reinsertionTracker = new Autodesk.Map.IM.Collections.Generic.HashSet<int>(level);
            for (int e = 0; e < toEliminate.Count; ++e) {
                // The height is turned into a depth from the root, measured after condensing.
                // Entries of an eliminated internal node therefore land at the same height they
                // came from.
                int l = level - toEliminate[e];
                node = eliminatedLeaves[e];
                for (int i = 0; i < node._count; ++i) {
                    // Every reinserted entry starts with an empty set, so each one may trigger its
                    // own forced reinsert.
                    reinsertionTracker.Clear();
                    var bBox = node._entries[i];
                    var node2 = ChooseSubtree(l, bBox);
                    if (node2._count < mLarge) {
                        node2._entries[node2._count++] = bBox;
                        var mbb = bBox as MutableBoundingBox<Node>;
                        if (mbb != null) {
                            mbb.BoundedObject._parent = node2;
                        }
                        node2.IncreaseCoveringRectangles(bBox);
                    }
                    else {
                        // Child node boxes handed to OverflowTreatment get their parent link set
                        // inside Split or ReInsert.
                        OverflowTreatment(l, reinsertionTracker, node2, bBox, mLarge, mSmall);
                    }
                }
            }
        }
        #endregion // Delete
    }
    #endregion // Node class

    #endregion // Nested classes
}

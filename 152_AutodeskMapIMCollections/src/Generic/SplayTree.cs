/*
 * Implements an ordered dictionary as a top-down splay tree whose order and key equality come from
 * an IComparer. Every keyed lookup, insertion and removal goes through Splay. Splay walks down
 * from the root and parks the nodes it passes in a left tree of smaller keys and a right tree of
 * larger keys. ReassembleTree then rebuilds the tree with the found or last-visited node as the
 * new root. Because reads on a non-empty tree also restructure it, they bump _version, which the
 * in-order Enumerator checks on every MoveNext. The Keys and Values views and their enumerators
 * are thin wrappers that delegate to the tree and to that Enumerator.
 */
using Autodesk.Map.IM.Exception;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// An implementation of splay trees as described by 
    /// http://www.enseignement.polytechnique.fr/informatique/INF551/INF551new/sleator-tarjan-splay.pdf
    /// and the Wikipedia entry for splay trees.
    /// </summary>
    [DebuggerTypeProxy(typeof(KeyValuePairEnumarableDebugView<,>))]
    [DebuggerDisplay("Count: {Count}")]
    public sealed class SplayTree<TKey, TValue> : ITbDictionary<TKey, TValue>, IDictionary<TKey, TValue>, ICloneable
    {
        /// <summary>
        /// Tree node with a parent link as well as child links; the parent links are what let
        /// Enumerator walk in key order without keeping a stack. Key is fixed once the node exists,
        /// while Value can be overwritten by the indexer setter.
        /// </summary>
        private sealed class Node
        {
            public Node Parent;
            public Node LeftChild;
            public Node RightChild;

            public readonly TKey Key;
            public TValue Value;

            /// <summary>
            /// Used by Splay when it inserts. Value stays default(TValue) until Put or the indexer
            /// fills it in after Splay returns the node.
            /// </summary>
            public Node(Node parent, TKey key)
            {
                Parent = parent;
                Key = key;
            }

            /// <summary>
            /// Used by CloneSubtree to copy the key and value together.
            /// </summary>
            public Node(Node parent, TKey key, TValue value)
            {
                Parent = parent;
                Key = key;
                Value = value;
            }
        }

        /// <summary>
        /// _count is kept by hand in Splay and in the removal methods rather than derived from the
        /// nodes, so every path that attaches or detaches a node must adjust it.
        /// </summary>
        private Node _root;
        private int _count;
        private readonly IComparer<TKey> _comparer;
        /// <summary>
        /// Starts at int.MinValue and moves on every structural change, including the rotations
        /// done by plain lookups. An enumerator records it and throws once the two differ.
        /// </summary>
        private int _version = int.MinValue;

        /// <summary>
        /// Created lazily by Keys and Values and then reused, so a tree hands out at most one
        /// instance of each view.
        /// </summary>
        private KeysCollection _keys;
        private ValuesCollection _values;

        /// <summary>
        /// The comparer decides both the enumeration order and key identity: two keys that compare
        /// as 0 are the same entry.
        /// </summary>
        public SplayTree(IComparer<TKey> comparer)
        {
            _comparer = comparer;
        }

        /// <summary>
        /// Copies the comparer and count and deep-copies the node structure, so later splays on
        /// either tree don't disturb the other. Keys and values are assigned, not cloned. _version,
        /// _keys and _values start fresh.
        /// </summary>
        public SplayTree(SplayTree<TKey, TValue> treeToClone)
        {
            _comparer = treeToClone._comparer;
            _count = treeToClone._count;
            if (treeToClone._root != null)
                _root = CloneSubtree(null, treeToClone._root);
        }

        /// <summary>
        /// Rebuilds the subtree recursively, with parent links pointing at the new nodes. Recursion
        /// depth equals the subtree height, which in a splay tree can reach Count: inserting 1, 2,
        /// 3 in order leaves each old root as the left child of the new one, giving the chain 3, 2,
        /// 1.
        /// </summary>
        private static Node CloneSubtree(Node parent, Node nodeToClone)
        {
            Node newNode = new Node(parent, nodeToClone.Key, nodeToClone.Value);
            if (nodeToClone.LeftChild != null)
                newNode.LeftChild = CloneSubtree(newNode, nodeToClone.LeftChild);
            if (nodeToClone.RightChild != null)
                newNode.RightChild = CloneSubtree(newNode, nodeToClone.RightChild);
            return newNode;
        }

        public IComparer<TKey> Comparer
        {
            get { return _comparer; }
        }

        /// <summary>
        /// The essence of the splay tree; the magic happens here
        /// </summary>
        private Node Splay(TKey key, bool addNodeIfNeeded, out bool addedNode) //@BlameCaller
        {
            // Returns the node holding key, now at the root, or null when the key is absent and
            // addNodeIfNeeded is false; then the last node visited becomes the root. With
            // addNodeIfNeeded a missing key gets a new node, addedNode reports it, and the result
            // is never null. Example: root 50, left child 30, whose left child is 10. Splaying 10
            // puts 30 in the right tree with 50 rotated onto its right, and 10 becomes root with
            // right child 30, whose right child is 50.
            addedNode = false;

            // Handle an empty tree
            if (_root == null)
            {
                if (addNodeIfNeeded)
                {
                    // Create a root node
                    _root = new Node(null, key);
                    addedNode = true;
                    _count = 1;
                    // An empty tree gets its first node here; every other insertion goes through
                    // the loop below.
                    _version++;
                }
                return _root;
            }

            // Start at the root
            Node n = _root;

            // Here's where the nodes that don't fit in the neat splay pattern go
            Node left = null, maxOfLeft = null;
            // left holds nodes known to be smaller than key, chained through RightChild, with
            // maxOfLeft as its rightmost node. right holds larger nodes chained through LeftChild,
            // with minOfRight as its leftmost node. Each pass descends two levels and moves the
            // nodes it passed into one of these trees.
            Node right = null, minOfRight = null;

            // Do the comparison
            int comp = _comparer.Compare(key, n.Key);

            // Each pass starts with comp holding the comparison of key against n. The comparison
            // against the next node down is made once and carried into the following pass.
            for (;;)
            {
                if (comp < 0)
                {
                    // The key sorts to the left of the node
                    Node c = n.LeftChild;
                    if (c == null)
                    {
                        // No more subtree
                        if (addNodeIfNeeded)
                        {
                            c = new Node(n, key);
                            n.LeftChild = c;
                            addedNode = true;
                            _count++;
                            // Setting comp to 0 makes the new node look like a match, so the code
                            // below takes the branch that makes c the root.
                            comp = 0;
                        }
                        else
                        {
                            // This guy obviously isn't in there
                            ReassembleTree(n, left, maxOfLeft, right, minOfRight);
                            // A miss has still reshaped the tree, so the version moves and any
                            // open enumerator becomes invalid.
                            _version++;
                            return null;
                        }
                    }
                    else
                        comp = _comparer.Compare(key, c.Key);

                    // Zig-zig: the key is left of c as well. The pair is rotated right so c sits
                    // above n, c with n on its right goes to the right tree, and the search
                    // continues in c's old left subtree.
                    if (comp < 0)
                    {
                        // We're going to go to a lower level still
                        if (c.LeftChild == null)
                        {
                            // No more subtree
                            if (addNodeIfNeeded)
                            {
                                c.LeftChild = new Node(c, key);
                                addedNode = true;
                                _count++;
                                // The new grandchild is treated as found. After the rotation below
                                // it becomes n, and the next pass sees comp 0 and makes it the
                                // root.
                                comp = 0;
                            }
                            else
                            {
                                // This one isn't there either
                                AddToRightTree(n, ref right, ref minOfRight);
                                // n still points at c, which is about to become root. Cutting the
                                // link keeps c from appearing both as root and inside the right
                                // tree.
                                n.LeftChild = null;
                                ReassembleTree(c, left, maxOfLeft, right, minOfRight);
                                _version++;
                                return null;
                            }
                        }
                        else
                            comp = _comparer.Compare(key, c.LeftChild.Key);
                        // c joins the right tree before the rotation. Since only references move,
                        // it ends up there carrying n and n's right subtree as its right child.
                        AddToRightTree(c, ref right, ref minOfRight);

                        // Right rotation: c's right subtree, whose keys lie between c and n,
                        // becomes n's left subtree, and n becomes c's right child.
                        n.LeftChild = c.RightChild;
                        if (c.RightChild != null)
                            c.RightChild.Parent = n;
                        c.RightChild = n;
                        n.Parent = c;
                        n = c.LeftChild;
                        // c is now the minimum of the right tree. Clearing its LeftChild leaves
                        // the slot that the next AddToRightTree or ReassembleTree fills.
                        c.LeftChild = null;
                    }
                    else if (comp > 0)
                    {
                        // We're zigging left and zagging right
                        if (c.RightChild == null)
                        {
                            // No more subtree
                            if (addNodeIfNeeded)
                            {
                                c.RightChild = new Node(c, key);
                                addedNode = true;
                                _count++;
                                comp = 0;
                            }
                            else
                            {
                                // Not in there
                                AddToRightTree(n, ref right, ref minOfRight);
                                n.LeftChild = null;
                                ReassembleTree(c, left, maxOfLeft, right, minOfRight);
                                _version++;
                                return null;
                            }
                        }
                        else
                            comp = _comparer.Compare(key, c.RightChild.Key);
                        // Zig-zag: the key lies between c and n. c with its left subtree goes to
                        // the left tree, n with its right subtree goes to the right tree, and the
                        // search continues at c's right child.
                        AddToLeftTree(c, ref left, ref maxOfLeft);
                        AddToRightTree(n, ref right, ref minOfRight);
                        // n is in the right tree now and must not keep a link to c, which lives in
                        // the left tree.
                        n.LeftChild = null;

                        n = c.RightChild;
                        // Leaves the left tree's new maximum with an empty right slot for the next
                        // attach.
                        c.RightChild = null;
                    }
                    else
                    {
                        // c is the new tree root
                        AddToRightTree(n, ref right, ref minOfRight);
                        // n joins the right tree, so its link to c, the coming root, is cut.
                        n.LeftChild = null;
                        ReassembleTree(c, left, maxOfLeft, right, minOfRight);
                        _version++;
                        return c;
                    }
                    // comp now holds key against the new n, ready for the next pass.
                    continue;
                }
                
                // Mirror image of the branch above, with left and right, the rotation direction
                // and the two side trees swapped.
                if (comp > 0)
                {
                    // The key sorts to the right of the node
                    Node c = n.RightChild;
                    if (c == null)
                    {
                        // No more subtree
                        if (addNodeIfNeeded)
                        {
                            c = new Node(n, key);
                            n.RightChild = c;
                            addedNode = true;
                            _count++;
                            comp = 0;
                        }
                        else
                        {
                            // Sorry, can't find this one
                            ReassembleTree(n, left, maxOfLeft, right, minOfRight);
                            _version++;
                            return null;
                        }
                    }
                    else
                        comp = _comparer.Compare(key, c.Key);

                    // Zag-zag: rotate left so c sits above n, then c with n on its left joins the
                    // left tree, and the search continues in c's old right subtree.
                    if (comp > 0)
                    {
                        // We're going to go lower still
                        if (c.RightChild == null)
                        {
                            // No more subtree
                            if (addNodeIfNeeded)
                            {
                                c.RightChild = new Node(c, key);
                                addedNode = true;
                                _count++;
                                // As in the left branch, the new node is treated as found and
                                // becomes the root on the next pass.
                                comp = 0;
                            }
                            else
                            {
                                // Sorry, this one isn't there
                                AddToLeftTree(n, ref left, ref maxOfLeft);
                                n.RightChild = null;
                                ReassembleTree(c, left, maxOfLeft, right, minOfRight);
                                _version++;
                                return null;
                            }
                        }
                        else
                            comp = _comparer.Compare(key, c.RightChild.Key);
                        AddToLeftTree(c, ref left, ref maxOfLeft);

                        // Left rotation: c's left subtree, whose keys lie between n and c, moves
                        // under n's right side.
                        n.RightChild = c.LeftChild;
                        if (c.LeftChild != null)
                            c.LeftChild.Parent = n;
                        c.LeftChild = n;
                        n.Parent = c;
                        n = c.RightChild;
                        c.RightChild = null;
                    }
                    else if (comp < 0)
                    {
                        // We're zagging right and zigging left
                        if (c.LeftChild == null)
                        {
                            // No more subtree
                            if (addNodeIfNeeded)
                            {
                                c.LeftChild = new Node(c, key);
                                addedNode = true;
                                _count++;
                                comp = 0;
                            }
                            else
                            {
                                // Dang can't find that one either
                                AddToLeftTree(n, ref left, ref maxOfLeft);
                                n.RightChild = null;
                                ReassembleTree(c, left, maxOfLeft, right, minOfRight);
                                _version++;
                                return null;
                            }
                        }
                        else
                            comp = _comparer.Compare(key, c.LeftChild.Key);
                        // Zag-zig: c with its right subtree goes to the right tree, n with its
                        // left subtree goes to the left tree, and the search continues at c's left
                        // child.
                        AddToRightTree(c, ref right, ref minOfRight);

                        AddToLeftTree(n, ref left, ref maxOfLeft);
                        n.RightChild = null;
                        n = c.LeftChild;
                        c.LeftChild = null;
                    }
                    else
                    {
                        // c is the new tree root
                        AddToLeftTree(n, ref left, ref maxOfLeft);
                        // n goes to the left tree, so its link to c, the coming root, is cut.
                        n.RightChild = null;
                        ReassembleTree(c, left, maxOfLeft, right, minOfRight);
                        _version++;
                        return c;
                    }
                }
                else
                {
                    // We found it, it's the root
                    ReassembleTree(n, left, maxOfLeft, right, minOfRight);
                    // Reached when comp is 0: either a real match, or a node inserted on the
                    // previous pass.
                    _version++;
                    return n;
                }
            }
        }

        /// <summary>
        /// When doing a splay, some nodes get moved off to the side.  This method
        /// adds a node to the left side tree and makes it the new maximum of that tree.
        /// </summary>
        private static void AddToLeftTree(Node node, ref Node leftTree, ref Node maxNodeOfLeftTree)
        {
            // Each node added to the left tree has a larger key than everything already there,
            // because the search only adds to this tree after moving right. Hanging it off the
            // current maximum's RightChild keeps the left tree ordered.
            if (leftTree != null)
            {
                maxNodeOfLeftTree.RightChild = node;
                if (node != null)
                    node.Parent = maxNodeOfLeftTree;
            }
            else
            {
                // node is the root of the left tree
                leftTree = node;
            }
            // node becomes the new maximum. Its RightChild is the slot the next addition or
            // ReassembleTree fills, which is why callers clear it.
            maxNodeOfLeftTree = node;
        }

        /// <summary>
        /// When doing a splay, some nodes get moved off to the side.  This method
        /// adds a node to the right side tree and makes it the new minimum of that tree.
        /// </summary>
        private static void AddToRightTree(Node node, ref Node rightTree, ref Node minNodeOfRightTree)
        {
            // Mirror of AddToLeftTree: each new node is smaller than everything in the right tree,
            // so it hangs off the current minimum's LeftChild.
            if (rightTree != null)
            {
                minNodeOfRightTree.LeftChild = node;
                if (node != null)
                    node.Parent = minNodeOfRightTree;
            }
            else
                // node is the root of the right tree
                rightTree = node;
            // node becomes the new minimum, whose LeftChild is the next slot to fill.
            minNodeOfRightTree = node;
        }

        /// <summary>
        /// Final step of a splay. root's left subtree holds keys between the left tree's maximum
        /// and root, so it hangs under maxNodeOfLeftTree and the left tree takes its place. The
        /// right side does the same with minNodeOfRightTree. With both side trees empty, root keeps
        /// its children and only becomes _root.
        /// </summary>
        private void ReassembleTree(Node root, Node leftTree, Node maxNodeOfLeftTree, Node rightTree, Node minNodeOfRightTree)
        {
            if (leftTree != null)
            {
                Node n = root.LeftChild;
                maxNodeOfLeftTree.RightChild = n;
                if (n != null)
                    n.Parent = maxNodeOfLeftTree;
                root.LeftChild = leftTree;
                leftTree.Parent = root;
            }
            if (rightTree != null)
            {
                Node n = root.RightChild;
                minNodeOfRightTree.LeftChild = n;
                if (n != null)
                    n.Parent = minNodeOfRightTree;
                root.RightChild = rightTree;
                rightTree.Parent = root;
            }
            // Clears the parent link left over from where root sat in the old tree.
            root.Parent = null;
            _root = root;
        }

        /// <summary>
        /// Inserts only. If the key exists, Splay returns it with addedNode false, the stored value
        /// stays unchanged and false is returned. Either way the key ends up at the root.
        /// </summary>
        public bool Put(TKey key, TValue value)
        {
            bool addedNode;
            Node n = Splay(key, true, out addedNode);
            if (addedNode)
                n.Value = value;
            return addedNode;
        }

        /// <summary>
        /// Unlike Remove, a missing key raises ArgumentException here.
        /// </summary>
        public void Delete(TKey key)
        {
            TValue ignore;
            if (!GetAndRemove(key, out ignore))
                throw new ArgumentException();
        }

        /// <summary>
        /// After the splay the target is the root, so removing it means joining its two subtrees.
        /// </summary>
        public bool GetAndRemove(TKey key, out TValue value)
        {
            bool addedNode;
            Node n = Splay(key, false, out addedNode);
            if (n == null)
            {
                value = default(TValue);
                return false;
            }

            value = n.Value;
            // With no left subtree, the right subtree alone is the remaining tree.
            if (n.LeftChild == null)
            {
                _root = n.RightChild;
                if (_root != null)
                    _root.Parent = null;
            }
            else
            {
                // The left subtree becomes the tree and its largest key is splayed to its root.
                // That node has no right child, and every key in n's right subtree is larger, so
                // the subtree goes there. Example: removing 20 with left keys 5 and 10 splays 10
                // up and hangs 20's right subtree under 10.
                _root = n.LeftChild;
                _root.Parent = null;
                Node maxLeft = _root;
                while (maxLeft.RightChild != null)
                    maxLeft = maxLeft.RightChild;

                // Splay starts at _root, which here is only the left subtree, so the walk stays
                // inside it. This call also moves _version.
                Splay(maxLeft.Key, false, out addedNode);
                _root.RightChild = n.RightChild;
            }
            _count--;
            _version++;
            return true;
        }

        /// <summary>
        /// Throws ArgumentException when the key already exists, because Put then returns false.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            if (!Put(key, value))
                throw new ArgumentException();
        }

        /// <summary>
        /// Found or not, the lookup splays a non-empty tree and moves _version, so calling it
        /// during enumeration makes the next MoveNext throw.
        /// </summary>
        public bool ContainsKey(TKey key)
        {
            bool addedNode;
            return Splay(key, false, out addedNode) != null;
        }

        public bool Remove(TKey key)
        {
            TValue ignore;
            return GetAndRemove(key, out ignore);
        }

        /// <summary>
        /// Like ContainsKey, this leaves the key, or the last node visited, at the root.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            bool addedNode;
            Node n = Splay(key, false, out addedNode);
            if (n != null)
            {
                value = n.Value;
                return true;
            }
            value = default(TValue);
            return false;
        }

        /// <summary>
        /// Returns the same live view on every call once created.
        /// </summary>
        public KeysCollection Keys
        {
            get
            {
                if (_keys == null)
                    _keys = new KeysCollection(this);
                return _keys;
            }
        }

        ICollection<TKey> IDictionary<TKey, TValue>.Keys
        {
            get { return Keys; }
        }

        public TValue this[TKey key]
        {
            // The getter throws KeyNotFoundException for a missing key and never inserts.
            [BlameCallerForException(typeof(KeyNotFoundException))]
            get
            {
                bool addedNode;
                Node n = Splay(key, false, out addedNode);
                if (n == null)
                    throw new KeyNotFoundException();
                return n.Value;
            }
            // Inserts or overwrites: Splay creates the node if needed, and Value is then replaced
            // even for an existing key, which Put does not do.
            set
            {
                bool addedNode;
                Node n = Splay(key, true, out addedNode);
                n.Value = value;
                // Splay has already moved the version. This extra step makes plain value
                // assignments invalidate open enumerators too.
                _version++;
            }
        }

        public ValuesCollection Values
        {
            get
            {
                if (_values == null)
                    _values = new ValuesCollection(this);
                return _values;
            }
        }

        ICollection<TValue> IDictionary<TKey, TValue>.Values
        {
            get { return Values; }
        }

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Dropping the root makes every node unreachable at once, with no per-node work. The Keys
        /// and Values views stay attached and then report 0.
        /// </summary>
        public void Clear()
        {
            _root = null;
            _count = 0;
            _version++;
        }

        /// <summary>
        /// The key is matched through the comparer and the value through Equals, with null matching
        /// only null. Even a failed check splays and moves the version.
        /// </summary>
        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            bool addedNode;
            Node n = Splay(item.Key, false, out addedNode);
            if (n != null)
                return item.Value == null ? n.Value == null : item.Value.Equals(n.Value);
            return false; // can't contain what you can't find
        }

        /// <summary>
        /// Writes the entries in ascending key order starting at index. The array's own bounds
        /// checks are the only limit.
        /// </summary>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int index)
        {
            IEnumerator<KeyValuePair<TKey, TValue>> it = GetEnumerator();
            while (it.MoveNext())
                array[index++] = it.Current;
        }

        /// <summary>
        /// Uses the same joining steps as GetAndRemove, but only when the stored value also
        /// matches. When the value differs, the key has still been splayed to the root and the
        /// version has moved.
        /// </summary>
        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            bool addedNode;
            Node n = Splay(item.Key, false, out addedNode);
            if ((n == null) || ((item.Value == null) ? (n.Value != null) : !item.Value.Equals(n.Value)))
                return false; // can't remove what isn't there

            if (n.LeftChild == null)
            {
                _root = n.RightChild;
                if (_root != null)
                    _root.Parent = null;
            }
            else
            {
                _root = n.LeftChild;
                _root.Parent = null;
                Node maxLeft = _root;
                while (maxLeft.RightChild != null)
                    maxLeft = maxLeft.RightChild;

                Splay(maxLeft.Key, false, out addedNode);
                _root.RightChild = n.RightChild;
            }
            _count--;
            _version++;
            return true;
        }

        public int Count
        {
            get { return _count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns the concrete Enumerator so callers can read Key and Value directly, as the Keys
        /// and Values views do.
        /// </summary>
        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Clone is a deep copy of the structure, built by the copy constructor.
        /// </summary>
        public SplayTree<TKey, TValue> Clone()
        {
            return new SplayTree<TKey, TValue>(this);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// Live view of the tree's keys: changes made through it go straight to the tree, and
        /// changes to the tree show up here.
        /// </summary>
        public sealed class KeysCollection : ICollection<TKey>
        {
            private readonly SplayTree<TKey, TValue> _outer;

            internal KeysCollection(SplayTree<TKey, TValue> outer)
            {
                _outer = outer;
            }

            public void Add(TKey item)
            {
                // The key is stored with default(TValue). An existing key raises ArgumentException
                // through the tree's Add.
                _outer.Add(item, default(TValue));
            }

            public void Clear()
            {
                _outer.Clear();
            }

            public bool Contains(TKey item)
            {
                return _outer.ContainsKey(item);
            }

            /// <summary>
            /// Copies the keys in ascending order, walking the tree's enumerator and reading its
            /// Key.
            /// </summary>
            public void CopyTo(TKey[] array, int arrayIndex)
            {
                SplayTree<TKey, TValue>.Enumerator it = _outer.GetEnumerator();
                while (it.MoveNext())
                    array[arrayIndex++] = it.Key;
            }

            public bool Remove(TKey item)
            {
                return _outer.Remove(item);
            }

            public int Count
            {
                // Reads the tree's counter directly, so the view never goes out of step.
                get { return _outer._count; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            #region IEnumerable<TKey> Members

            public IEnumerator<TKey> GetEnumerator()
            {
                return new Enumerator(this);
            }

            #endregion

            #region IEnumerable Members

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #endregion

            /// <summary>
            /// Adapts the pair enumerator to yield keys only, sharing its version check and end
            /// handling.
            /// </summary>
            private sealed class Enumerator : IEnumerator<TKey>
            {
                private readonly SplayTree<TKey, TValue>.Enumerator _enum;

                public Enumerator(KeysCollection outer)
                {
                    _enum = outer._outer.GetEnumerator();
                }

                public TKey Current
                {
                    get { return _enum.Key; }
                }

                public void Dispose()
                {
                    _enum.Dispose();
                }

                public bool MoveNext()
                {
                    return _enum.MoveNext();
                }

                public void Reset()
                {
                    _enum.Reset();
                }

                object IEnumerator.Current
                {
                    get { return _enum.Key; }
                }
            }
        }

        /// <summary>
        /// Read-only view of the values in ascending key order. Mutators throw
        /// NotSupportedException.
        /// </summary>
        public sealed class ValuesCollection : ICollection<TValue>
        {
            private readonly SplayTree<TKey, TValue> _outer;

            internal ValuesCollection(SplayTree<TKey, TValue> outer)
            {
                _outer = outer;
            }

            public void Add(TValue item)
            {
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            public bool Contains(TValue item)
            {
                // Linear scan in key order. Enumeration doesn't splay, so unlike key lookups it
                // leaves the tree shape and _version alone.
                SplayTree<TKey, TValue>.Enumerator it = _outer.GetEnumerator();
                while (it.MoveNext())
                {
                    if (item == null ? it.Value == null : item.Equals(it.Value))
                        return true;
                }
                return false;
            }

            public void CopyTo(TValue[] array, int arrayIndex)
            {
                SplayTree<TKey, TValue>.Enumerator it = _outer.GetEnumerator();
                // Values land in the array in ascending order of their keys.
                while (it.MoveNext())
                    array[arrayIndex++] = it.Value;
            }

            public bool Remove(TValue item)
            {
                throw new NotSupportedException();
            }

            public int Count
            {
                get { return _outer._count; }
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            #region IEnumerable<TValue> Members

            public IEnumerator<TValue> GetEnumerator()
            {
                return new Enumerator(this);
            }

            #endregion

            #region IEnumerable Members

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #endregion

            /// <summary>
            /// Adapts the pair enumerator to yield values only.
            /// </summary>
            private sealed class Enumerator : IEnumerator<TValue>
            {
                private readonly SplayTree<TKey, TValue>.Enumerator _enum;

                public Enumerator(ValuesCollection outer)
                {
                    _enum = outer._outer.GetEnumerator();
                }

                public TValue Current
                {
                    get { return _enum.Value; }
                }

                public void Dispose()
                {
                    _enum.Dispose();
                }

                public bool MoveNext()
                {
                    return _enum.MoveNext();
                }

                public void Reset()
                {
                    _enum.Reset();
                }

                object IEnumerator.Current
                {
                    get { return _enum.Value; }
                }
            }
        }

        /// <summary>
        /// Provides an in-order Key-Value pair enumerator for the splay-tree
        /// dictionary collection
        /// </summary>
        public sealed class Enumerator : IEnumerator<KeyValuePair<TKey, TValue>>
        {
            /// <summary>
            /// Set to null by Dispose.
            /// </summary>
            private SplayTree<TKey, TValue> _outer;
            /// <summary>
            /// Snapshot of the tree's version, taken by Reset.
            /// </summary>
            private int _version;
            private Node _current;
            /// <summary>
            /// Tells "not started" apart from "finished", since _current is null in both.
            /// </summary>
            private bool _done;

            /// <summary>
            /// Initializes the <see cref="Enumerator"/>.
            /// </summary>
            public Enumerator(SplayTree<TKey, TValue> outer)
            {
                _outer = outer;
                // Takes the version snapshot, so the enumerator is bound to the tree as it is at
                // construction time.
                Reset();
            }

            /// <summary>
            /// Gets the current enumerator position's key
            /// </summary>
            public TKey Key
            {
                get
                {
                    // Throws before the first MoveNext and after MoveNext has returned false.
                    if (_current == null)
                        throw new InvalidOperationException();
                    return _current.Key;
                }
            }

            /// <summary>
            /// Gets the enumerator position's value
            /// </summary>
            public TValue Value
            {
                get
                {
                    if (_current == null)
                        throw new InvalidOperationException();
                    return _current.Value;
                }
            }

            /// <summary>
            /// Gets the current <see cref="KeyValuePair{TKey,TValue}"/> in the <see cref="SplayTree{TKey,TValue}"/>.
            /// </summary>
            public KeyValuePair<TKey, TValue> Current
            {
                get
                {
                    if (_current == null)
                        throw new InvalidOperationException();
                    // Builds a fresh pair on each read, so later changes to Value aren't reflected
                    // in pairs already handed out.
                    return new KeyValuePair<TKey, TValue>(_current.Key, _current.Value);
                }
            }

            /// <summary>
            /// Releases the references held by this enumerator.
            /// </summary>
            public void Dispose()
            {
                _current = null;
                _outer = null;
            }

            public void Reset()
            {
                // Re-reading the version lets an enumerator reset after a change run again over
                // the new tree.
                _version = _outer._version;
                _current = null;
                _done = false;
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            /// <summary>
            /// Advances to the next value in the current enumeration.
            /// </summary>
            public bool MoveNext()
            {
                // Any splay since the snapshot, including one from a plain lookup such as
                // ContainsKey, fails this check.
                if (_version != _outer._version)
                    throw new InvalidOperationException();

                if (_current == null)
                {
                    if (_done)
                        return false;

                    // First call: the leftmost node under the root holds the smallest key. An
                    // empty tree ends the enumeration at once.
                    _current = _outer._root; // start at the root of the search tree
                    if (_current == null)
                    {
                        _done = true;
                        return false;
                    }
                    while (_current.LeftChild != null)
                        _current = _current.LeftChild;
                    return true;
                }

                // The next larger key is the leftmost node of the right subtree, when there is
                // one.
                if (_current.RightChild != null)
                {
                    _current = _current.RightChild;

                    while (_current.LeftChild != null)
                        _current = _current.LeftChild;
                    
                    return true;
                }

                // Go back up the tree until we were on the left side of the parent node
                for (;;)
                {
                    // With no right subtree, climb until arriving from a left child; that parent
                    // holds the next larger key. Running past the root means every node was
                    // visited. Example: root 10 with left child 5, whose right child is 7. After 7
                    // the climb goes to 5 (arrived from its right), then to 10 (arrived from its
                    // left), so 10 comes next.
                    Node lastCurrent = _current;
                    _current = _current.Parent;
                    if (_current == null)
                    {
                        _done = true;
                        return false;
                    }
                    if (_current.RightChild != lastCurrent)
                        break;
                }
                return true;
            }
        }
    }
}

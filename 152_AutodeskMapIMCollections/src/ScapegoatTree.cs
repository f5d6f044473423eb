/*
 * Implements an ordered, non-generic dictionary as a scapegoat tree: a binary search tree ordered
 * by an IComparer, whose nodes hold parent links and per-subtree counts of live and lazily deleted
 * entries. Insertion walks down from the root and updates counts. When the new node lands too deep
 * for the tree's size, it climbs to the first ancestor whose subtree is too small for that depth
 * and rebuilds that subtree: it flattens it into a sorted right-linked vine, then folds the vine
 * into a balanced tree. Removal only marks a node; once marked nodes equal or outnumber live ones,
 * the whole tree is rebuilt without them. Enumeration, index lookup, the key and value views and
 * cloning walk the tree in key order through parent links and skip marked nodes.
 */
using Autodesk.Map.IM.Collections.Comparers;

using System;
using System.Collections;

namespace Autodesk.Map.IM.Collections
{
    /// <summary>
    /// This is an implementation of scapegoat tree from paper
    /// Open Data Structures - Chapter 8 - Scapegoat Trees
    /// http://opendatastructures.org/versions/edition-0.1e/ods-java/8_Scapegoat_Trees.html
    /// Using this paper: http://people.csail.mit.edu/rivest/pubs/GR93.pdf
    /// </summary>
    public class ScapegoatTree : IDictionary, ICloneable
    {
        /// <summary>
        /// Tree node. Count holds the live entries in its subtree, itself included when not marked,
        /// and Deleted holds the marked ones, so Count + Deleted is the number of physical nodes,
        /// which is the size used by the balance test.
        /// </summary>
        private class Node
        {
            public Node LeftChild;
            public Node RightChild;
            public object Key;
            public object Value;
            /// <summary>
            /// Parent links let successor search, rank computation and count fix-ups climb without
            /// a stack; the root has a null parent.
            /// </summary>
            public Node Parent;
            /// <summary>
            /// Marked nodes in this subtree, this node included if marked; removal raises it and
            /// reviving a key lowers it on every node up to the root.
            /// </summary>
            public int Deleted;
            public int Count = 1; // number of nodes in subtree with root

            /// <summary>
            /// Used for nodes created by insertion; Value starts null and the caller stores the
            /// value afterwards.
            /// </summary>
            public Node(Node parent, object key)
            {
                Parent = parent;
                Key = key;
            }
            public Node(Node parent, object key, object value)
            {
                Parent = parent;
                Key = key;
                Value = value;
            }


            /// <summary>
            /// Deletion is lazy: the node keeps its key and place so searches still pass through
            /// it, but its value is overwritten by the sentinel, so the stored value is lost once
            /// marked.
            /// </summary>
            public void MarkAsRemoved()
            {
                Value = MARKED_AS_DELETED;
            }

            /// <summary>
            /// Compares by reference, so only the sentinel object itself counts as a mark.
            /// </summary>
            public bool IsMarkedAsRemoved()
            {
                return Value == MARKED_AS_DELETED;
            }

            /// <summary>
            /// Clears the mark by setting the value to null; a revived key then gets its new value
            /// from the caller.
            /// </summary>
            public void Unmark()
            {
                Value = null;
            }

            /// <summary>
            /// A distinct private object whose reference identity serves as the deletion mark.
            /// </summary>
            private static readonly object MARKED_AS_DELETED = new Node(null, null, null);
        }

        /// <summary>
        /// Walks the tree in key order with FindNextNode from the node last returned, so it keeps
        /// no stack; a null _current means before the first entry and DONE means past the last.
        /// </summary>
        private class Enumerator : IDictionaryEnumerator
        {
            private static readonly Node DONE = new Node(null, null, null);
            private ScapegoatTree _outer;
            private Node _current;
            public Enumerator(ScapegoatTree outer)
            {
                _outer = outer;
                Reset();
            }


            public void Reset()
            {
                _current = null;
            }

            public DictionaryEntry Entry
            {
                get
                {
                    // Reading before the first MoveNext, or after MoveNext has returned false,
                    // throws.
                    if (_current == null || _current == DONE)
                        throw new InvalidOperationException();
                    return new DictionaryEntry(_current.Key, _current.Value);
                }
            }

            public object Key
            {
                get
                {
                    if (_current == null || _current == DONE)
                        throw new InvalidOperationException();
                    return _current.Key;
                }
            }

            public object Value
            {
                get
                {
                    if (_current == null || _current == DONE)
                        throw new InvalidOperationException();
                    return _current.Value;
                }
            }

            public object Current
            {
                get
                {
                    return Entry;
                }
            }

            /// <summary>
            /// The first call starts at the leftmost node and later calls step to the in-order
            /// successor. Once DONE is reached, further calls stay there and return false, because
            /// DONE has no children and no parent, so FindNextNode on it returns null.
            /// </summary>
            public bool MoveNext()
            {
                if (_current == null)
                    _current = _outer.FindLeftmostNode();
                else
                    _current = FindNextNode(_current);
                if (_current == null)
                {
                    _current = DONE;
                    return false;
                }
                // Marked nodes stay in the tree, so successors are skipped until a live node or
                // the end is found.
                while (_current.IsMarkedAsRemoved())
                {
                    _current = FindNextNode(_current);
                    if (_current == null)
                    {
                        _current = DONE;
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// View of the tree's values that stores only the tree reference, so Count, CopyTo and
        /// enumeration reflect the tree at the moment they are used.
        /// </summary>
        private class ValuesCollection : ICollection
        {
            private ScapegoatTree _outer;

            public ValuesCollection(ScapegoatTree outer)
            {
                _outer = outer;
            }

            public bool IsSynchronized
            {
                get
                {
                    return false;
                }
            }

            public int Count
            {
                get
                {
                    return _outer.Count;
                }
            }

            /// <summary>
            /// Writes live values in key order into consecutive slots starting at index.
            /// </summary>
            public void CopyTo(Array array, int index)
            {
                for (Node node = _outer.FindLeftmostNode(); node != null; node = FindNextNode(node))
                {
                    if (!node.IsMarkedAsRemoved())
                        array.SetValue(node.Value, index++);
                }
            }

            public object SyncRoot
            {
                get
                {
                    return _outer.SyncRoot;
                }
            }

            public IEnumerator GetEnumerator()
            {
                return new Enumerator(this);
            }

            /// <summary>
            /// Adapts the dictionary enumerator and yields only the Value of each entry.
            /// </summary>
            private class Enumerator : IEnumerator
            {
                private IDictionaryEnumerator _enum;

                public Enumerator(ValuesCollection outer)
                {
                    _enum = outer._outer.GetEnumerator();
                }


                public void Reset()
                {
                    _enum.Reset();
                }

                public object Current
                {
                    get
                    {
                        return _enum.Value;
                    }
                }

                public bool MoveNext()
                {
                    return _enum.MoveNext();
                }
            }
        }


        /// <summary>
        /// Key counterpart of ValuesCollection, yielding keys in comparer order.
        /// </summary>
        private class KeysCollection : ICollection
        {
            private ScapegoatTree _outer;


            public KeysCollection(ScapegoatTree outer)
            {
                _outer = outer;
            }

            public bool IsSynchronized
            {
                get
                {
                    return false;
                }
            }


            public int Count
            {
                get
                {
                    return _outer.Count;
                }
            }

            public void CopyTo(Array array, int index)
            {
                for (Node node = _outer.FindLeftmostNode(); node != null; node = FindNextNode(node))
                {
                    if (!node.IsMarkedAsRemoved())
                        array.SetValue(node.Key, index++);
                }
            }

            public object SyncRoot
            {
                get
                {
                    return _outer.SyncRoot;
                }
            }

            public IEnumerator GetEnumerator()
            {
                return new Enumerator(this);
            }

            /// <summary>
            /// Yields the Key of each entry produced by the tree's dictionary enumerator.
            /// </summary>
            private class Enumerator : IEnumerator
            {
                private IDictionaryEnumerator _enum;


                public Enumerator(KeysCollection outer)
                {
                    _enum = outer._outer.GetEnumerator();
                }


                public void Reset()
                {
                    _enum.Reset();
                }

                public object Current
                {
                    get
                    {
                        return _enum.Key;
                    }
                }

                public bool MoveNext()
                {
                    return _enum.MoveNext();
                }
            }
        }

        /// <summary>
        /// The tree can be imbalanced by at most a factor of 1/C
        /// </summary>
        private const double C = 2.0;
        /// <summary>
        /// Entry h is floor(2^((h-1)/C)): the fewest physical nodes a subtree may hold when a path
        /// of h nodes runs from its top down to a node. A smaller subtree means that path is too
        /// deep. With C = 2, entry 3 is 2, entry 5 is 4 and entry 7 is 8.
        /// </summary>
        private static readonly int[] HEIGHT_TO_MIN_COUNT;

        static ScapegoatTree()
        {
            // ceil(2 * log2(int.MaxValue)) is 62, so the table gets 64 entries.
            int maxHeight = (int)Math.Ceiling(C * Math.Log(int.MaxValue, 2));
            HEIGHT_TO_MIN_COUNT = new int[maxHeight + 2];
            for (int h = 0; h <= maxHeight; h++)
                HEIGHT_TO_MIN_COUNT[h] = (int)Math.Pow(2, (h - 1) / C);
            // int.MaxValue makes a path of 63 nodes fail the test for any subtree smaller than
            // int.MaxValue nodes.
            HEIGHT_TO_MIN_COUNT[maxHeight + 1] = int.MaxValue;
        }



        /// <summary>
        /// Null means the dictionary is empty; otherwise its Count is the dictionary's Count.
        /// </summary>
        private Node _root;
        /// <summary>
        /// Decides both order and key identity: a compare result of 0 means the same key, and
        /// Equals is not used on keys.
        /// </summary>
        private IComparer _comparer;

        /// <summary>
        /// Created on first use by Keys and Values and reused afterwards.
        /// </summary>
        private KeysCollection _keys;
        private ValuesCollection _values;


        public ScapegoatTree()
            : this(ComparableComparer.Instance)
        {
        }

        public ScapegoatTree(IDictionary d)
            : this(d, ComparableComparer.Instance)
        {
        }

        public ScapegoatTree(IComparer comparer)
        {
            _comparer = comparer;
        }

        /// <summary>
        /// A fancy constructor, useful for serialization
        ///
        /// Builds a balanced binary search tree from the sorted entries in O(n) time.
        /// </summary>
        public ScapegoatTree(IDictionary d, IComparer comparer)
        {
            // An empty source leaves _root null.
            _comparer = comparer;
            int count = d.Count;
            if (count == 0)
                return;
            // Parallel arrays let Array.Sort reorder keys and values together by the tree's
            // comparer.
            object[] keys = new object[count];
            object[] values = new object[count];
            count = 0;
            foreach (DictionaryEntry entry in d)
            {
                keys[count] = entry.Key;
                values[count++] = entry.Value;
            }
            Array.Sort(keys, values, _comparer);
            // Dummy head so the loop can append without special-casing the first node; it is
            // dropped afterwards.
            Node nullNode = new Node(null, null, null);
            // make a vine by tilting to left
            Node parent = nullNode;
            for (int n = 0; n < count; n++)
            {
                Node node = new Node(parent, keys[n], values[n]);
                parent.RightChild = node;
                // On a right-only vine a node's subtree is itself plus every later node, so the
                // n-th of count nodes gets count - n; for 3 entries the counts are 3, 2, 1.
                node.Count = count - n;
                parent = node;
            }
            // Detach the dummy head so the first real node becomes a parentless root.
            nullNode.RightChild.Parent = null;
            _root = BuildTreeFromIncreasingVine(nullNode.RightChild);
        }


        /// <summary>
        /// Rebalances the subtree under root. It remembers where the subtree hangs, flattens it
        /// with BuildIncreasingVine, folds the vine with BuildTreeFromIncreasingVine, and links the
        /// result in place of the old root, or into _root when root had no parent. Live counts of
        /// ancestors do not change. When removeDeleted drops marked nodes, their number is
        /// subtracted from every ancestor's Deleted.
        /// </summary>
        private Node RebuildSubtree(Node root, bool removeDeleted)
        {
            if (root == null)
                return null;
            Node parent = root.Parent;
            // Parent and side are read before flattening, because building the vine rewrites the
            // old root's links.
            bool isLeftChild = parent != null && parent.LeftChild == root;
            // Marked nodes before the rebuild; compared with the new root's Deleted to find how
            // many were dropped.
            int deletedCount = root.Deleted;
            root = BuildIncreasingVine(root, removeDeleted);
            if (root != null)
                root = BuildTreeFromIncreasingVine(root);
            if (parent != null)
            {
                if (isLeftChild)
                    parent.LeftChild = root;
                else
                    parent.RightChild = root;
                root.Parent = parent;
                // With removeDeleted every vine node gets Deleted = 0, so the difference is the
                // number of dropped nodes, and each ancestor loses that many.
                if (removeDeleted && (deletedCount -= (root == null ? 0 : root.Deleted)) > 0)
                {
                    do
                    {
                        parent.Deleted -= deletedCount;
                        parent = parent.Parent;
                    } while (parent != null);
                }
            }
            else
                _root = root;
            return root;
        }

        /// <summary>
        /// Flattens a subtree into a right-linked vine in key order by repeated right rotations,
        /// resets each node's counts for its vine position, and returns the parentless head. With
        /// removeDeleted, marked nodes are left out, and a left subtree whose Count is 0 has no
        /// live node, so it is dropped whole without a visit. If no live node exists at all, the
        /// result is null.
        /// </summary>
        private static Node BuildIncreasingVine(Node root, bool removeDeleted)
        {
            Node nullNode = new Node(null, null, null);
            Node parent = nullNode;
            Node node = root;
            // count and deleted start at the subtree totals and shrink as nodes join the vine, so
            // each node gets the totals of itself and everything after it.
            int count = root.Count;
            if (!removeDeleted)
            {
                int deleted = root.Deleted;
                // vine building loop
                while (node != null)
                {
                    if (node.LeftChild != null)
                    {
                        // rotation
                        Node tmp = node.LeftChild;
                        // Right rotation lifts the left child above node; repeating it until no
                        // left child remains brings the smallest remaining key to the top.
                        node.LeftChild = tmp.RightChild;
                        node.Parent = tmp;
                        tmp.RightChild = node;
                        node = tmp;
                    }
                    else
                    {
                        // if we're keeping deleted nodes, we need fix the counts that changed
                        if (node.IsMarkedAsRemoved())
                        {
                            // A marked node counts in Deleted but not in Count. For live A, marked
                            // B, live C with totals 2 live and 1 marked, A gets 2/1, B gets 1/1
                            // and C gets 1/0.
                            node.Count = count;
                            node.Deleted = deleted--;
                        }
                        else
                        {
                            node.Count = count--;
                            node.Deleted = deleted;
                        }
                        // add to vine
                        node.Parent = parent;
                        parent.RightChild = node;
                        parent = node;

                        // advance to right child
                        node = node.RightChild;
                    }
                }
            }
            else
            {
                if (count == 0)
                    return null;
                // vine building loop
                while (node != null)
                {
                    if (node.LeftChild != null)
                    {
                        // The left child checked here is always a subtree that no rotation has
                        // rewritten, so its Count is still accurate.
                        if (node.LeftChild.Count > 0)
                        {   // if left child subtree has elements, accumulate
                            Node tmp = node.LeftChild;
                            node.LeftChild = tmp.RightChild;
                            node.Parent = tmp;
                            tmp.RightChild = node;
                            node = tmp;
                        }
                        else // left child is empty or has only deleted nodes (discard them)
                            // continue to next right child
                            node.LeftChild = null;
                    }
                    else
                    {
                        // add to vine if not deleted
                        if (!node.IsMarkedAsRemoved())
                        {
                            node.Count = count--;
                            node.Deleted = 0;
                            node.Parent = parent;
                            parent.RightChild = node;
                            parent = node;
                        }

                        // continue to next right child
                        node = node.RightChild;
                    }
                }
            }
            // prune tree
            parent.RightChild = null;
            // Detach the dummy head.
            nullNode.RightChild.Parent = null;
            return nullNode.RightChild;
        }

        /// <summary>
        /// Folds a vine into a balanced tree with passes of left rotations. Each pass lifts every
        /// other spine node over its predecessor, roughly halving the spine. Passes repeat until
        /// size drops to 2 or less. Each rotation swaps subtree totals between the two nodes it
        /// moves, so Count and Deleted stay correct without a recount.
        /// </summary>
        private static Node BuildTreeFromIncreasingVine(Node root)
        {
            // build tree from list
            int size = root.Count + root.Deleted;
            while (size > 2)
            {
                Node parent = root;
                Node node = root.RightChild;

                // The first rotation lifts the second spine node over the first, so that node is
                // the root after this pass.
                root = node;
                // iterate and accumulate path
                do
                {

                    Node temp = node.LeftChild;
                    int tempCount = temp == null ? 0 : temp.Count;
                    int tempDeleted = temp == null ? 0 : temp.Deleted;
                    // fix path info
                    parent.Count += -node.Count + tempCount;
                    parent.Deleted += -node.Deleted + tempDeleted;
                    node.Count += -tempCount + parent.Count;
                    node.Deleted += -tempDeleted + parent.Deleted;
                    // rotation
                    node.LeftChild = parent;
                    // parent hung from its own parent's right link on the spine, so node takes
                    // that link.
                    node.Parent = parent.Parent;
                    if (node.Parent != null)
                        node.Parent.RightChild = node;
                    parent.RightChild = temp;
                    parent.Parent = node;
                    if (temp != null)
                        temp.Parent = parent;
                    // The next rotation pairs the two nodes after the one just lifted, skipping
                    // one spine node.
                    parent = node.RightChild;
                    node = parent.RightChild;

                } while (node != null && node.RightChild != null);
                // size is the full length of the vine, live plus deleted nodes kept in it, so
                // every node is folded by the passes.
                size = size >> 1; // divide by two
            }
            return root;
        }

        /// <summary>
        /// Returns the node with the smallest key, marked or not; callers skip marked ones.
        /// </summary>
        private Node FindLeftmostNode()
        {
            if (_root == null)
                return null;
            Node current = _root;
            while (current.LeftChild != null)
            {
                current = current.LeftChild;
            }
            return current;
        }

        /// <summary>
        /// In-order successor through parent links: the leftmost node of the right subtree, or else
        /// the first ancestor reached from a left child; null after the last node.
        /// </summary>
        private static Node FindNextNode(Node current)
        {
            if (current.RightChild == null)
            {
                while (true)
                {
                    if (current.Parent == null)
                        return null;

                    if (current.Parent.LeftChild == current)
                    {
                        current = current.Parent;
                        return current;
                    }

                    current = current.Parent;
                }
            }
            current = current.RightChild;
            while (current.LeftChild != null)
            {
                current = current.LeftChild;
            }
            return current;
        }

        /// <summary>
        /// Looks up key, or with createNodeIfNeeded inserts or revives it. Without creation, a
        /// marked match counts as absent. A revived node is live with a null value, and a live
        /// match is returned unchanged. After a fresh insertion, Count is raised along the path and
        /// the depth check runs.
        /// </summary>
        private Node FindNode(object key, bool createNodeIfNeeded)
        {
            if (_root == null)
            {
                if (createNodeIfNeeded)
                    _root = new Node(null, key);
                return _root;
            }

            Node node = _root;

            while (true)
            {
                int res = _comparer.Compare(key, node.Key);
                if (res < 0)
                {
                    if (node.LeftChild == null)
                    {
                        if (createNodeIfNeeded)
                        {
                            node.LeftChild = new Node(node, key);
                            node = node.LeftChild;
                            break;
                        }
                        else
                            return null;
                    }
                    else
                        node = node.LeftChild;
                }
                else if (res > 0)
                {
                    if (node.RightChild == null)
                    {
                        if (createNodeIfNeeded)
                        {
                            node.RightChild = new Node(node, key);
                            node = node.RightChild;
                            break;
                        }
                        else
                            return null;
                    }
                    else
                        node = node.RightChild;
                }
                else
                {
                    // found node
                    if (node.IsMarkedAsRemoved())
                    {
                        if (!createNodeIfNeeded)
                            return null;
                        // Reviving moves one from Deleted to Count on the node and every ancestor.
                        // The shape is unchanged, so no balance check follows.
                        node.Unmark();
                        // fix all up the chain
                        Node temp = node;
                        do
                        {
                            temp.Count++;
                            temp.Deleted--;
                            temp = temp.Parent;
                        } while (temp != null);
                    }
                    return node;
                }
            }

            // height ends as the depth of the new node, the root being depth 1.
            Node parent = node.Parent;
            int height = 1;

            while (parent != null)
            {
                parent.Count++;
                height++;
                parent = parent.Parent;
            }

            // A whole-tree test comes first; only if the new node is too deep for the total size,
            // marked nodes included, is a scapegoat searched. Inserting 1 to 7 in ascending order
            // builds a right chain; the 7th key lands at depth 7, and entry 8 exceeds size 7.
            if (HEIGHT_TO_MIN_COUNT[height] > _root.Count + _root.Deleted)
            {
                // From the parent upward, height is the number of nodes on the path from the
                // ancestor to the new node. The first ancestor smaller than its table entry is
                // rebuilt. In the ascending chain, sizes 2 to 6 pass, and the root, size 7 against
                // 8, fails, so the whole chain is rebuilt.
                height = 2;
                parent = node.Parent;
                while (parent != null)
                {
                    if (HEIGHT_TO_MIN_COUNT[height] > parent.Count + parent.Deleted)
                    {// depth violation
                        // Marked nodes are kept, so the counts of ancestors stay valid without
                        // updates.
                        RebuildSubtree(parent, false);
                        break;
                    }
                    parent = parent.Parent;
                    height++;
                }
            }

            return node;
        }

        /// <summary>
        /// Insert used by Add. It works like FindNode with creation, but a live duplicate throws
        /// ArgumentException, and Count is raised on each node while descending rather than
        /// afterwards.
        /// </summary>
        private Node AddNode(object key)
        {
            if (_root == null)
            {
                _root = new Node(null, key);
                return _root;
            }
            Node node = _root;
            int height = 2;

            while (true)
            {
                int res = _comparer.Compare(key, node.Key);
                if (res < 0)
                {
                    // Raised before knowing whether the key is new, so the duplicate path below
                    // must undo it.
                    node.Count++;
                    if (node.LeftChild == null)
                    {
                        node.LeftChild = new Node(node, key);
                        node = node.LeftChild;
                        break;
                    }
                    else
                        node = node.LeftChild;
                }
                else if (res > 0)
                {
                    node.Count++;
                    if (node.RightChild == null)
                    {
                        node.RightChild = new Node(node, key);
                        node = node.RightChild;
                        break;
                    }
                    else
                        node = node.RightChild;
                }
                else
                {
                    if (!node.IsMarkedAsRemoved())
                    {
                        // Undo the descent's increments on every ancestor; the matched node itself
                        // was not incremented.
                        while (node.Parent != null)
                        {
                            node = node.Parent;
                            node.Count--;
                        }
                        throw new ArgumentException();
                    }
                    // delete was marked
                    node.Count++;
                    node.Unmark();
                    // fix all up the chain
                    Node temp = node;
                    do
                    {
                        temp.Deleted--;
                        temp = temp.Parent;
                    } while (temp != null);
                    return node;
                }
                // height is the depth of the child examined next, the root being depth 1.
                height++;
            }

            // Same depth check and scapegoat search as in FindNode.
            if (HEIGHT_TO_MIN_COUNT[height] > _root.Count + _root.Deleted)
            {
                height = 2;
                Node parent = node.Parent;
                while (parent != null)
                {
                    if (HEIGHT_TO_MIN_COUNT[height] > parent.Count + parent.Deleted)
                    {// depth violation
                        RebuildSubtree(parent, false);
                        break;
                    }
                    parent = parent.Parent;
                    height++;
                }
            }

            return node;
        }

        /// <summary>
        /// Marks the node, which overwrites its value, and moves one from Count to Deleted on it
        /// and every ancestor. When marked nodes reach the live count, the tree is rebuilt without
        /// them, or emptied if nothing live remains; removing one of two entries gives 1 live and 1
        /// marked, which triggers the rebuild.
        /// </summary>
        private void RemoveNode(Node node)
        {
            node.MarkAsRemoved();
            while (true)
            {
                node.Count--;
                node.Deleted++;
                if (node.Parent == null)
                    break;
                node = node.Parent;
            }
            if (_root.Deleted >= _root.Count)
            {
                if (_root.Count == 0)
                    _root = null;
                else
                    RebuildSubtree(_root, true);
            }
        }

        /// <summary>
        /// Linear scan in key order returning the first live node whose value matches: null matches
        /// a null value, and otherwise value.Equals decides.
        /// </summary>
        private Node FindNodeByValue(object value)
        {
            Node node = FindLeftmostNode();
            if (value == null)
            {
                while (node != null)
                {
                    if (node.Value == null && !node.IsMarkedAsRemoved())
                        return node;
                    node = FindNextNode(node);
                }
                return null;
            }

            while (node != null)
            {
                if (!node.IsMarkedAsRemoved() && value.Equals(node.Value))
                    return node;
                node = FindNextNode(node);
            }
            return null;
        }


        /// <summary>
        /// Finds the live node of 0-based rank index by descending with the live counts of left
        /// subtrees; returns null when index is outside 0 to Count - 1.
        /// </summary>
        private Node FindNodeByIndex(int index)
        {
            if (index < 0 || index >= Count)
                return null;
            Node node = _root;
            while (true)
            {
                // r is the number of live keys in node's left subtree.
                int r = node.LeftChild == null ? 0 : node.LeftChild.Count;
                int i = index - r;
                if (i < 0)
                    node = node.LeftChild;
                else if (i > 0)
                {
                    // Going right skips the left subtree and the node, but a marked node has no
                    // rank. With 2 live nodes on the left and a live node, index 3 becomes 3 - 3 =
                    // 0 in the right subtree.
                    if (node.IsMarkedAsRemoved())
                        index -= r;
                    else
                        index -= r + 1;
                    node = node.RightChild;
                }
                else
                {
                    // A marked node in the target position is not the answer; the wanted node is
                    // the first live one to its right.
                    if (!node.IsMarkedAsRemoved())
                        return node;
                    index -= r;
                    node = node.RightChild;
                }
            }
        }

        /// <summary>
        /// Rank of a live node: its left subtree's live count, plus, for each ancestor reached from
        /// a right child, that ancestor's Count minus the child's, which covers the ancestor's left
        /// subtree and the ancestor itself if live. A right child with Count 2 under a parent with
        /// Count 5 adds 3.
        /// </summary>
        private static int IndexOfNode(Node node)
        {
            int index = node.LeftChild == null ? 0 : node.LeftChild.Count;
            Node parent = node.Parent;
            while (parent != null)
            {
                if (parent.RightChild == node)
                    index += parent.Count - node.Count;
                node = parent;
                parent = node.Parent;
            }
            return index;
        }

        public bool ContainsKey(object key)
        {
            return Contains(key);
        }

        public bool ContainsValue(object value)
        {
            return FindNodeByValue(value) != null;
        }

        /// <summary>
        /// Throws ArgumentOutOfRangeException when index is not a live rank.
        /// </summary>
        public object GetByIndex(int index)
        {
            Node node = FindNodeByIndex(index);
            if (node == null)
                throw new ArgumentOutOfRangeException();
            return node.Value;
        }

        public object GetKey(int index)
        {
            Node node = FindNodeByIndex(index);
            if (node == null)
                throw new ArgumentOutOfRangeException();
            return node.Key;
        }

        /// <summary>
        /// Gets a key list.
        /// </summary>
        /// <returns>
        ///  An System.Collections.IList to the keys collection.
        /// </returns>
        public IList GetKeyList()
        {
            // A snapshot in key order; later changes to the tree do not reach the list.
            IList list = new System.Collections.ArrayList(Count);
            Node node = FindLeftmostNode();
            while (node != null)
            {
                if (!node.IsMarkedAsRemoved())
                    list.Add(node.Key);
                node = FindNextNode(node);
            }
            return list;
        }

        /// <summary>
        /// Gets a value list.
        /// </summary>
        /// <returns>
        ///  An System.Collections.IList to the values collection.
        /// </returns>
        public IList GetValueList()
        {
            // A snapshot of values in key order, like GetKeyList.
            IList list = new System.Collections.ArrayList(Count);
            Node node = FindLeftmostNode();
            while (node != null)
            {
                if (!node.IsMarkedAsRemoved())
                    list.Add(node.Value);
                node = FindNextNode(node);
            }
            return list;
        }

        /// <summary>
        /// Returns -1 when the key is missing or only marked.
        /// </summary>
        public int IndexOfKey(object key)
        {
            Node node = FindNode(key, false);
            if (node == null)
                return -1;
            return IndexOfNode(node);
        }

        /// <summary>
        /// Rank of the first matching value in key order, or -1.
        /// </summary>
        public int IndexOfValue(object value)
        {
            Node node = FindNodeByValue(value);
            if (node == null)
                return -1;
            return IndexOfNode(node);
        }

        public void RemoveAt(int index)
        {
            Node node = FindNodeByIndex(index);
            if (node == null)
                throw new ArgumentOutOfRangeException();
            RemoveNode(node);
        }

        /// <summary>
        /// Replaces only the value; the key and rank stay the same.
        /// </summary>
        public void SetByIndex(int index, object value)
        {
            Node node = FindNodeByIndex(index);
            if (node == null)
                throw new ArgumentOutOfRangeException();
            node.Value = value;
        }

        /// <summary>
        /// Rebuilds the tree so that missing nodes get clear and deleted nodes get cleared.
        /// Useful when many operations have been done and the tree needs rebalance/cleanup
        /// </summary>
        public void RebuildTree()
        {
            // Does nothing on an empty tree; otherwise compacts and balances the whole tree.
            RebuildSubtree(_root, true);
        }

        /// <summary>
        /// Returns true if it created a new node
        /// </summary>
        public bool Put(object key, object value)
        {
            int countBeforeInsert = Count;
            Node node = FindNode(key, true);
            if (countBeforeInsert == _root.Count)
                return false;
            node.Value = value;
            return true;
        }

        /// <summary>
        /// Also returns found true/false
        /// </summary>
        public object Get(object key, out bool found)
        {
            Node node = FindNode(key, false);
            if (node == null)
            {
                found = false;
                return null;
            }
            found = true;
            return node.Value;
        }

        /// <summary>
        /// Returns true if successful, false if element not found
        /// </summary>
        public bool Delete(object key)
        {
            Node node = FindNode(key, false);
            if (node == null)
                return false;
            RemoveNode(node);
            return true;
        }

        /// <summary>
        /// Returns found element (if it exists) and sets found to true
        /// </summary>
        /// <param name="key">key to remove</param>
        /// <param name="found">true if there was a element to remove, false otherwise</param>
        /// <returns>the removed element or null if its not found</returns>
        public object GetAndDelete(object key, out bool found)
        {
            // A marked key counts as missing here.
            Node node = FindNode(key, false);
            if (node == null)
            {
                found = false;
                return null;
            }
            found = true;
            // Read before RemoveNode, because marking replaces the value with the sentinel.
            object value = node.Value;
            RemoveNode(node);
            return value;
        }

        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        public IDictionaryEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        public object this[object key]
        {
            get
            {
                // Returns null both for a missing key and for a stored null value.
                Node node = FindNode(key, false);
                if (node == null)
                    return null;
                return node.Value;
            }

            set
            {
                // Inserts, revives or overwrites; Put, by contrast, never overwrites a live entry.
                Node node = FindNode(key, true);
                node.Value = value;
            }
        }

        public void Remove(object key)
        {
            Node node = FindNode(key, false);
            // A missing key throws, unlike Delete, which returns false.
            if (node == null)
                throw new ArgumentException();
            RemoveNode(node);
        }

        public bool Contains(object key)
        {
            return FindNode(key, false) != null;
        }

        public void Clear()
        {
            // The cached key and value views stay bound to this tree and show it empty.
            _root = null;
        }

        public ICollection Values
        {
            get
            {
                if (_values == null)
                    _values = new ValuesCollection(this);
                return _values;
            }
        }

        public void Add(object key, object value)
        {
            // A key that is already live throws ArgumentException; a marked key is revived.
            Node node = AddNode(key);
            node.Value = value;
        }

        public ICollection Keys
        {
            get
            {
                if (_keys == null)
                    _keys = new KeysCollection(this);
                return _keys;
            }
        }

        public bool IsFixedSize
        {
            get
            {
                return false;
            }
        }

        public bool IsSynchronized
        {
            get
            {
                return false;
            }
        }

        public int Count
        {
            get
            {
                // Counts live entries only; marked nodes are excluded.
                if (_root != null)
                    return _root.Count;
                return 0;
            }
        }

        /// <summary>
        /// Writes DictionaryEntry items in key order into consecutive slots starting at index.
        /// </summary>
        public void CopyTo(Array array, int index)
        {
            Node node = FindLeftmostNode();
            while (node != null)
            {
                if (!node.IsMarkedAsRemoved())
                    array.SetValue(new DictionaryEntry(node.Key, node.Value), index++);
                node = FindNextNode(node);
            }
        }

        public object SyncRoot
        {
            get
            {
                // The key and value views return this same object.
                return this;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Builds the copy directly from a vine of live entries, so it is balanced and has no
        /// marked nodes; it shares the comparer, and its nodes refer to the same key and value
        /// objects.
        /// </summary>
        public object Clone()
        {
            ScapegoatTree clone = new ScapegoatTree(_comparer);
            int count = Count;
            if (count == 0)
                return clone;
            Node nullNode = new Node(null, null, null);
            Node parent = nullNode;
            Node node = FindLeftmostNode();
            while (node != null)
            {
                if (!node.IsMarkedAsRemoved())
                {
                    Node child = new Node(parent, node.Key, node.Value);
                    parent.RightChild = child;
                    // count starts at the live total and drops by one per copied entry, following
                    // the same count - n rule as the dictionary constructor.
                    child.Count = count--;
                    parent = child;
                }
                node = FindNextNode(node);
            }
            nullNode.RightChild.Parent = null;
            clone._root = BuildTreeFromIncreasingVine(nullNode.RightChild);
            return clone;
        }

    }
}

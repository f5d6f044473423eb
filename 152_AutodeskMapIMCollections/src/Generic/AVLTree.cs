using System.Diagnostics;

namespace Autodesk.Map.IM.Collections.Generic;

/// <summary>
/// A self-balancing binary search tree data structure.
/// </summary>
/// <typeparam name="TKey">Type of the keys in the tree.</typeparam>
/// <typeparam name="TValue">Type of the values in the tree.</typeparam>
[DebuggerDisplay("Count: {Count}")]
[DebuggerTypeProxy(typeof(KeyValuePairEnumarableDebugView<,>))]
public sealed class AVLTree<TKey, TValue> : ITbDictionary<TKey, TValue>, ICloneable
{
    private int count;
    private Node root;
    private readonly IComparer<TKey> comparer;
    private KeysCollection keys;
    private ValuesCollection values;
    /// <summary>
    /// Enumerators only test this for equality with their snapshot, so it just has to change on
    /// every modification. In the default unchecked context it wraps around rather than throwing.
    /// </summary>
    private int version = int.MinValue;

    /// <summary>
    /// Initializes an instance of the <see cref="AVLTree{TKey,TValue}" /> class that is empty and uses the specified
    /// comparer.
    /// </summary>
    /// <param name="comparer">The comparer.</param>
    public AVLTree(IComparer<TKey> comparer)
    {
        this.comparer = comparer;
        // The key and value views are created once and read the tree live.
        keys = new KeysCollection(this);
        values = new ValuesCollection(this);
    }

    /// <summary>
    /// Balance is right subtree height minus left subtree height, kept within -1..+1 between
    /// operations. A new node starts at 0.
    /// </summary>
    private class Node
    {
        public Node LeftChild;
        public Node RightChild;
        public Node Parent;
        public TKey Key;
        public TValue Value;
        public int Balance;

        public Node(Node parent, TKey key)
        {
            Parent = parent;
            Key = key;
        }

        public Node(Node parent, TKey key, TValue value)
        {
            Parent = parent;
            Key = key;
            Value = value;
        }
    }

    /// <summary>
    /// Places a new node for key and returns true, or returns the existing node and false without
    /// changing anything. The new node's value is left default and callers assign it. count and
    /// version change only when a node is added.
    /// </summary>
    private bool TryInsertNode(TKey key, out Node node)
    {
        if (root == null)
        {
            node = new Node(null, key);
            root = node;
            ++count;
            ++version;
            return true;
        }

        Node next = root, current;
        int c, direction;
        do
        {
            int cmp = comparer.Compare(key, next.Key);
            if (cmp <= 0)
            {
                // Keys are unique: an equal key ends the search and the tree is left as is.
                if (cmp == 0)
                {
                    node = next;
                    return false;
                }

                current = next;
                direction = -1;
                next = next.LeftChild;
            }
            else
            {
                current = next;
                direction = 1;
                next = next.RightChild;
            }
        } while (next != null);

        node = new Node(current, key);
        if (direction < 0)
        {
            current.LeftChild = node;
        }
        else
        {
            current.RightChild = node;
        }

        ++count;
        ++version;

        // Rebalance the tree if necessary
        c = direction;
        // Walk up from the new leaf's parent. direction is the side of current that grew. c is the
        // side of next (the child just left) that grew, and it decides between a single and a
        // double rotation. On the first pass current is the leaf's parent, whose balance can only
        // become -1, 0 or +1, so the null next is never read.
        for (;;)
        {
            current.Balance += direction;
            Node parent = current.Parent;

            // 0 means the new node filled the shorter side, so the subtree height is unchanged.
            if (current.Balance == 0)
            {
                break;
            }

            // After a rotation on insert the subtree is back to its pre-insert height, so every
            // rotation branch ends the loop.
            if (current.Balance == -2)
            {
                // Left imbalance
                if (c == -1)
                {
                    // Left-left imbalance - rotate right
                    current.LeftChild = next.RightChild;
                    if (next.RightChild != null)
                    {
                        next.RightChild.Parent = current;
                    }
                    next.RightChild = current;
                    // next leaned the same way as current, so after the rotation both are
                    // balanced; next is zeroed below.
                    current.Balance = 0;
                }
                else
                {
                    // Left-right imbalance - double rotate
                    Node nextRight = next.RightChild;

                    current.LeftChild = nextRight.RightChild;
                    if (nextRight.RightChild != null)
                    {
                        nextRight.RightChild.Parent = current;
                    }
                    next.RightChild = nextRight.LeftChild;
                    if (nextRight.LeftChild != null)
                    {
                        nextRight.LeftChild.Parent = next;
                    }
                    next.Parent = nextRight;
                    nextRight.RightChild = current;
                    nextRight.LeftChild = next;

                    // Results follow nextRight's balance b. b = +1 gives next -1 and current 0. b
                    // = -1 gives next 0 and current +1. b = 0 (nextRight is the new leaf) gives
                    // both 0. nextRight becomes the top and is zeroed below.
                    next.Balance = Math.Min(0, -nextRight.Balance);
                    current.Balance = Math.Max(0, -nextRight.Balance);

                    // "next" is no longer the top of the subtree, "nextRight" is.
                    next = nextRight;
                }

                // parent was read before the rotation. The new top takes current's place under it;
                // in the single-rotation case this is where next's Parent link is set.
                current.Parent = next;
                next.Balance = 0;
                next.Parent = parent;

                if (parent != null)
                {
                    // current is still the old subtree top here, which identifies the link of
                    // parent to repoint.
                    if (parent.LeftChild == current)
                    {
                        parent.LeftChild = next;
                    }
                    else
                    {
                        parent.RightChild = next;
                    }
                }
                else
                {
                    root = next;
                }

                break;
            }

            if (current.Balance == 2)
            {
                // Right imbalance
                if (c == 1)
                {
                    // Right-right imbalance - rotate left
                    current.RightChild = next.LeftChild;
                    if (next.LeftChild != null)
                    {
                        next.LeftChild.Parent = current;
                    }
                    next.LeftChild = current;
                    current.Balance = 0;
                }
                else
                {
                    // Right-left imbalance - double rotate
                    Node nextLeft = next.LeftChild;

                    current.RightChild = nextLeft.LeftChild;
                    if (nextLeft.LeftChild != null)
                    {
                        nextLeft.LeftChild.Parent = current;
                    }
                    next.LeftChild = nextLeft.RightChild;
                    if (nextLeft.RightChild != null)
                    {
                        nextLeft.RightChild.Parent = next;
                    }
                    next.Parent = nextLeft;
                    nextLeft.LeftChild = current;
                    nextLeft.RightChild = next;

                    // Mirror of the left case. b = -1 gives next +1 and current 0. b = +1 gives
                    // next 0 and current -1. b = 0 gives both 0.
                    next.Balance = Math.Max(0, -nextLeft.Balance);
                    current.Balance = Math.Min(0, -nextLeft.Balance);

                    // "next" is no longer the top of the subtree, "nextLeft" is.
                    next = nextLeft;
                }

                current.Parent = next;
                next.Balance = 0;
                next.Parent = parent;

                if (parent != null)
                {
                    if (parent.LeftChild == current)
                    {
                        parent.LeftChild = next;
                    }
                    else
                    {
                        parent.RightChild = next;
                    }
                }
                else
                {
                    root = next;
                }

                break;
            }

            if (parent == null)
            {
                break;
            }

            // Step up one level. The old current becomes the child just left, and its grown side
            // becomes c.
            next = current;
            current = parent;
            c = direction;

            direction = (next == current.LeftChild ? -1 : 1);
        }

        return true;
    }

    private bool TryRemoveNode(TKey key, out KeyValuePair<TKey, TValue> pair)
    {
        if (root == null)
        {
            pair = default(KeyValuePair<TKey, TValue>);
            return false;
        }

        Node node = root, removed = null;
        // The search does not stop at a match. It records the matching node and keeps going left,
        // then right to the bottom. So node ends at the in-order predecessor of the match (the
        // largest smaller key), or at the match itself when it has no left child. Either way node
        // has at most one child.
        for (;;)
        {
            int cmp = comparer.Compare(key, node.Key);
            if (cmp <= 0)
            {
                if (cmp == 0)
                {
                    removed = node;
                }
                if (node.LeftChild != null)
                {
                    node = node.LeftChild;
                    continue;
                }
            }
            else
            {
                if (node.RightChild != null)
                {
                    node = node.RightChild;
                    continue;
                }
            }
            break;
        }

        if (removed == null)
        {
            pair = default(KeyValuePair<TKey, TValue>);
            return false;
        }

        // The pair is captured before the predecessor's key and value are copied over the matched
        // node, so the caller gets the removed entry rather than the one moved into its place.
        pair = new KeyValuePair<TKey, TValue>(removed.Key, removed.Value);
        --count;
        ++version;

        Node current, next;
        int direction;
        if (removed != node)
        {
            // If we've removed the item at which we stopped the search, then we've just
            // got a few more AVL manipulations to do and then we'll be done.  However, if
            // we've removed NOT the item we stopped at, we must replace the removed item
            // with the item we stopped at, and remove THAT item (simple) instead.
            removed.Key = node.Key;
            removed.Value = node.Value;
        }
        else if (node.Parent == null)
        {
            // We've arrived back at the root of the tree, so shuffle the tree accordingly
            root = node.RightChild;
            // The removed root had no left child, so by the AVL rule its right subtree holds at
            // most one node and needs no rebalancing. That node's Parent is cleared to mark it as
            // root.
            if (node.RightChild != null)
            {
                node.RightChild.Parent = null;
            }
            return true;
        }

        // Standard AVL binary search tree element removal - promote right subtree at bottom
        next = node.LeftChild ?? node.RightChild;
        if (node.Parent.LeftChild == node)
        {
            direction = -1;
            current = node.Parent;
            current.LeftChild = next;
        }
        else
        {
            direction = 1;
            current = node.Parent;
            current.RightChild = next;
        }

        if (next != null)
        {
            next.Parent = current;
        }

        // Rebalance
        for (;;)
        {
            Node parent = current.Parent;
            current.Balance -= direction;

            // A balance of 0 here means the taller side lost a level, so this whole subtree is one
            // shorter and the parent must be adjusted too.
            if (current.Balance == 0)
            {
                if (parent == null)
                {
                    break;
                }

                direction = parent.LeftChild == current ? -1 : 1;
                current = parent;

                continue;
            }

            // A balance of +1 or -1 means the subtree kept its height, so nothing above changes.
            if (current.Balance == -1 || current.Balance == 1)
            {
                break;
            }

            if (current.Balance == -2)
            {
                next = current.LeftChild;
                // Only a right-heavy left child needs the double rotation. A balance of 0 or -1 is
                // handled by the single rotation.
                if (next.Balance == 1)
                {
                    // Left-right imbalance - double rotate
                    Node nextRight = next.RightChild;

                    current.LeftChild = nextRight.RightChild;
                    if (nextRight.RightChild != null)
                    {
                        nextRight.RightChild.Parent = current;
                    }
                    next.RightChild = nextRight.LeftChild;
                    if (nextRight.LeftChild != null)
                    {
                        nextRight.LeftChild.Parent = next;
                    }
                    next.Parent = nextRight;
                    nextRight.RightChild = current;
                    nextRight.LeftChild = next;

                    next.Balance = Math.Min(0, -nextRight.Balance);
                    current.Balance = Math.Max(0, -nextRight.Balance);
                    // A double rotation always leaves the subtree one level shorter, so the new
                    // top is 0 and the loop goes on upward.
                    nextRight.Balance = 0;

                    // "next" is no longer the top of the subtree, "nextRight" is.
                    next = nextRight;
                }
                else
                {
                    // Left-left imbalance - rotate right
                    current.LeftChild = next.RightChild;
                    if (next.RightChild != null)
                    {
                        next.RightChild.Parent = current;
                    }
                    next.RightChild = current;
                    // If next was -1, both end at 0 and the subtree got shorter. If next was 0,
                    // current ends at -1 and next at +1, the height is unchanged, and the loop
                    // stops below.
                    current.Balance = -1 - next.Balance;
                    ++next.Balance;
                }
            }
            else if (current.Balance == 2)
            {
                next = current.RightChild;
                // Only a left-heavy right child needs the double rotation. A balance of 0 or +1 is
                // handled by the single rotation.
                if (next.Balance == -1)
                {
                    // Right-left imbalance - double rotate
                    Node nextLeft = next.LeftChild;

                    current.RightChild = nextLeft.LeftChild;
                    if (nextLeft.LeftChild != null)
                    {
                        nextLeft.LeftChild.Parent = current;
                    }
                    next.LeftChild = nextLeft.RightChild;
                    if (nextLeft.RightChild != null)
                    {
                        nextLeft.RightChild.Parent = next;
                    }
                    next.Parent = nextLeft;
                    nextLeft.LeftChild = current;
                    nextLeft.RightChild = next;

                    next.Balance = Math.Max(0, -nextLeft.Balance);
                    current.Balance = Math.Min(0, -nextLeft.Balance);
                    nextLeft.Balance = 0;

                    // "next" is no longer the top of the subtree, "nextLeft" is.
                    next = nextLeft;
                }
                else
                {
                    // Right-right imbalance - rotate left
                    current.RightChild = next.LeftChild;
                    if (next.LeftChild != null)
                    {
                        next.LeftChild.Parent = current;
                    }
                    next.LeftChild = current;
                    // If next was +1, both end at 0. If next was 0, current ends at +1 and next at
                    // -1, and the height is unchanged.
                    current.Balance = 1 - next.Balance;
                    --next.Balance;
                }
            }

            next.Parent = parent;
            current.Parent = next;
            if (parent == null)
            {
                root = next;
                break;
            }

            // This compares against current before the parent's link is repointed to next. It also
            // sets direction for the next pass, seen from the parent.
            if (parent.LeftChild == current)
            {
                direction = -1;
                parent.LeftChild = next;
            }
            else
            {
                direction = 1;
                parent.RightChild = next;
            }

            // A nonzero top balance remains only when a single rotation was done on a balanced
            // child. The subtree height is then unchanged, so rebalancing stops.
            if (next.Balance != 0)
            {
                break;
            }

            current = parent;
        }

        return true;
    }

    /// <summary>
    /// Returns the node whose key compares equal, or null. The cost follows the tree height.
    /// </summary>
    private Node BinarySearch(TKey key)
    {
        Node node = root;
        while (node != null)
        {
            int cmp = comparer.Compare(key, node.Key);
            if (cmp <= 0)
            {
                if (cmp == 0)
                {
                    return node;
                }

                node = node.LeftChild;
            }
            else
            {
                node = node.RightChild;
            }
        }

        return null;
    }

    /// <summary>
    /// In-order walk that uses Parent links instead of a stack. version is snapshotted at Reset,
    /// and any later change to the tree makes MoveNext throw. After the end, MoveNext throws until
    /// Reset instead of returning false again.
    /// </summary>
    private sealed class NodeEnumerator : IEnumerator<Node>
    {
        private AVLTree<TKey, TValue> tree;
        private Node node;
        private bool done;
        private int version;

        internal NodeEnumerator(AVLTree<TKey, TValue> tree)
        {
            if (tree == null)
            {
                throw new ArgumentNullException("tree");
            }

            this.tree = tree;
            Reset();
        }

        public Node Current
        {
            get
            {
                // node is null both before the first MoveNext and after the end.
                if (node == null)
                {
                    throw new InvalidOperationException();
                }

                return node;
            }
        }

        public void Dispose()
        {
            tree = null;
            node = null;
            done = true;
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                return Current;
            }
        }

        public bool MoveNext()
        {
            if (version != tree.version)
            {
                // the collection was modified during enumeration
                throw new InvalidOperationException();
            }

            Node next;
            Node current = node;
            if (current == null)
            {
                // enumeration is finished, or hasn't been started yet
                if (done)
                {
                    throw new InvalidOperationException();
                }

                // start the enumeration
                current = tree.root;
                if (current == null)
                {
                    // tree is empty
                    done = true;
                    return false;
                }

                // Descend to the leftmost node two levels per pass. Whichever of next or current
                // has no left child is the first node.
                do
                {
                    next = current.LeftChild;
                    if (next == null)
                    {
                        node = current;
                        return true;
                    }

                    current = next.LeftChild;
                }
                while (current != null);

                node = next;
                return true;
            }

            // With a right subtree, the successor is that subtree's leftmost node, found two
            // levels per pass.
            next = current.RightChild;
            if (next != null)
            {
                do
                {
                    current = next.LeftChild;
                    if (current == null)
                    {
                        node = next;
                        return true;
                    }

                    next = current.LeftChild;
                }
                while (next != null);

                node = current;
                return true;
            }

            // Without one, climb while arriving from a right child. The first ancestor reached
            // from its left side is the successor. Reaching the root from the right means current
            // was the last node.
            for (;;)
            {
                next = current.Parent;
                if (next == null)
                {
                    node = null;
                    done = true;
                    return false;
                }

                if (next.RightChild != current)
                {
                    node = next;
                    return true;
                }

                current = next.Parent;
                if (current == null)
                {
                    node = null;
                    done = true;
                    return false;
                }

                if (current.RightChild != next)
                {
                    node = current;
                    return true;
                }
            }
        }

        public void Reset()
        {
            node = null;
            done = false;
            // Reset takes a fresh version, so an enumerator can restart after the tree has
            // changed.
            version = tree.version;
        }
    }

    /// <summary>
    /// Gets the comparer that is used to order the keys in the tree.
    /// </summary>
    public IComparer<TKey> Comparer
    {
        get { return comparer; }
    }

    /// <summary>
    /// Inserts a value with the specified key into the tree if a value with the specified key does not
    /// already exist in the tree; otherwise leaves the existing value unchanged.
    /// </summary>
    /// <param name="key">The key at which to place the specified value.</param>
    /// <param name="value">The value to place in the tree.</param>
    /// <returns>True when the tree did not contain the specified key; false otherwise.</returns>
    public bool Put(TKey key, TValue value)
    {
        // Unlike the indexer, an existing key leaves both the value and version unchanged.
        Node node;
        if (TryInsertNode(key, out node))
        {
            node.Value = value;
            return true;
        }

        return false;
    }

    /// <summary>
    /// Removes the value with the specifed key on the tree.
    /// </summary>
    /// <param name="key">The key of the value to remove.</param>
    /// <exception cref="System.ArgumentException">Thrown when the key is not found in the tree.</exception>
    public void Delete(TKey key)
    {
        KeyValuePair<TKey, TValue> pair;
        if (!TryRemoveNode(key, out pair))
        {
            throw new ArgumentException();
        }
    }

    /// <summary>
    /// Removes a value at the specified key if one exists; returns the removed value, if any.
    /// </summary>
    /// <param name="key">The key of the value to remove if it exists in the tree.</param>
    /// <param name="value">The value at the specified key, or default(TValue) if not found.</param>
    /// <returns>True when the specified key was found in the tree; false otherwise.</returns>
    public bool GetAndRemove(TKey key, out TValue value)
    {
        KeyValuePair<TKey, TValue> pair;
        if (TryRemoveNode(key, out pair))
        {
            value = pair.Value;
            return true;
        }

        value = default(TValue);
        return false;
    }

    #region IDictionary<TKey,TValue> Members

    /// <summary>
    /// Inserts a value with the specified key into the tree.
    /// </summary>
    /// <param name="key">The key at which to place the specified value.</param>
    /// <param name="value">The value to place in the tree.</param>
    /// <exception cref="System.ArgumentException">Thrown when the tree already contains the specified key.</exception>
    public void Add(TKey key, TValue value)
    {
        Node node;
        if (TryInsertNode(key, out node))
        {
            node.Value = value;
        }
        else
        {
            throw new ArgumentException();
        }
    }

    /// <summary>
    /// Determines whether a value with the specified key exists in the tree.
    /// </summary>
    /// <param name="key">The key to check for in the tree.</param>
    /// <returns>True when the key exists in the tree; false otherwise.</returns>
    public bool ContainsKey(TKey key)
    {
        return BinarySearch(key) != null;
    }

    /// <summary>
    /// Gets a collection containing the tree's keys.
    /// </summary>
    public KeysCollection Keys
    {
        get { return keys; }
    }

    ICollection<TKey> IDictionary<TKey, TValue>.Keys
    {
        get { return keys; }
    }

    /// <summary>
    /// Removes the value with the specifed key on the tree.
    /// </summary>
    /// <param name="key">The key of the value to remove.</param>
    /// <returns>True when the specified key was found in the tree; false otherwise.</returns>
    public bool Remove(TKey key)
    {
        KeyValuePair<TKey, TValue> pair;
        return TryRemoveNode(key, out pair);
    }

    /// <summary>
    /// Gets the value with the specifed key in the tree.
    /// </summary>
    /// <param name="key">The key of the value to find.</param>
    /// <param name="value">The value at the specified key, or default(TValue) if not found.</param>
    /// <returns>True when the specified key was found in the tree; false otherwise.</returns>
    public bool TryGetValue(TKey key, out TValue value)
    {
        Node node = BinarySearch(key);
        if (node != null)
        {
            value = node.Value;
            return true;
        }

        value = default(TValue);
        return false;
    }

    /// <summary>
    /// Gets a collection containing the tree's values.
    /// </summary>
    public ValuesCollection Values
    {
        get { return values; }
    }

    ICollection<TValue> IDictionary<TKey, TValue>.Values
    {
        get { return values; }
    }

    /// <summary>
    /// Gets or sets the value at the specified key in the tree.
    /// </summary>
    /// <param name="key">The key of the value to get or set.</param>
    /// <returns>The value at the given key; throws an exception when getting a value at a key not in the tree.</returns>
    public TValue this[TKey key]
    {
        [Exception.BlameCallerForException(typeof(KeyNotFoundException))]
        get
        {
            Node node = BinarySearch(key);
            if (node == null)
            {
                throw new KeyNotFoundException();
            }

            return node.Value;
        }
        set
         {
            Node node;
            // Replacing the value of an existing key bumps version here. A new key was already
            // counted by TryInsertNode, so every set invalidates open enumerators.
            if (!TryInsertNode(key, out node))
            {
                ++version;
            }

            node.Value = value;
        }
    }

    #endregion

    #region ICollection<KeyValuePair<TKey,TValue>> Members

    /// <summary>
    /// Adds an item to the tree.
    /// </summary>
    /// <param name="item">The item to add to the tree.</param>
    /// <exception cref="System.ArgumentException">Thrown when the tree already contains the specified key.</exception>
    public void Add(KeyValuePair<TKey, TValue> item)
    {
        Add(item.Key, item.Value);
    }

    /// <summary>
    /// Removes all items from the tree.
    /// </summary>
    public void Clear()
    {
        // All nodes are dropped at once. The version bump stops open enumerators.
        root = null;
        count = 0;
        ++version;
    }

    /// <summary>
    /// Gets a value indicating whether the specified value is in the tree.
    /// </summary>
    /// <param name="item">The item to look for in the tree.</param>
    /// <returns>True when the key+value exist in the tree; false otherwise.</returns>
    public bool Contains(KeyValuePair<TKey, TValue> item)
    {
        Node node = BinarySearch(item.Key);
        if (node != null)
        {
            // For a non-nullable value type TValue this test is always false, and Equals decides
            // after boxing node.Value.
            if (item.Value == null)
            {
                return node.Value == null;
            }

            return item.Value.Equals(node.Value);
        }

        return false;
    }

    /// <summary>
    /// Copies the elements of the tree to an array, starting at a particular array index.
    /// </summary>
    /// <param name="array">The one-dimensional array that is the destination of the elements copied from the tree.
    /// The array must have zero-based indexing.</param>
    /// <param name="arrayIndex">The zero-based index in the array at which copying begins.</param>
    public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
    {
        NodeEnumerator enumerator = new NodeEnumerator(this);
        while (enumerator.MoveNext())
        {
            Node node = enumerator.Current;
            array[arrayIndex++] = new KeyValuePair<TKey,TValue>(node.Key, node.Value);
        }
    }

    /// <summary>
    /// Gets the number of elements contained in the tree.
    /// </summary>
    public int Count
    {
        get { return count; }
    }

    /// <summary>
    /// Gets a value indicating whether the tree is read-only.
    /// </summary>
    public bool IsReadOnly
    {
        get { return false; }
    }

    /// <summary>
    /// Removes the first occurrence of the specified key+value from the tree.
    /// </summary>
    /// <param name="item">The key+value to remove from the tree.</param>
    /// <returns>True if the key+value was successfully removed from the tree; false if the tree does not
    /// contain the specified key+value.</returns>
    public bool Remove(KeyValuePair<TKey, TValue> item)
    {
        // Contains has matched both key and value, so Delete finds the key and does not throw.
        if (Contains(item))
        {
            Delete(item.Key);
            return true;
        }

        return false;
    }

    #endregion

    #region IEnumerable<KeyValuePair<TKey,TValue>> Members

    /// <summary>
    /// Gets an enumerator that enumerates over each of the keys and values in the tree.
    /// </summary>
    /// <returns>An enumerator that enumerates over each of the keys and values in the tree.</returns>
    public Enumerator GetEnumerator()
    {
        return new Enumerator(this);
    }

    IEnumerator<KeyValuePair<TKey,TValue>> IEnumerable<KeyValuePair<TKey,TValue>>.GetEnumerator()
    {
        return GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion

    /// <summary>
    /// Create a clone of this tree.  This is a shallow copy; key and value objects will be copied by reference,
    /// not by using Clone or MemberwiseClone.
    /// </summary>
    /// <returns>Returns an AVLTree(TKey, TValue) which comprises new Node objects, but the keys and values
    /// of the original tree will be referenced in the new tree and not by new objects.</returns>
    public AVLTree<TKey, TValue> Clone()
    {
        // The clone gets its own key and value views and a fresh version. Balance values are
        // copied, so the clone is a valid AVL tree without rebalancing.
        AVLTree<TKey, TValue> clone = new AVLTree<TKey,TValue>(comparer);
        if (root != null)
        {
            clone.root = CloneSubtree(null, root);
        }

        clone.count = count;
        return clone;
    }

    /// <summary>
    /// Recursion depth equals the tree height, which the AVL rule keeps near 1.44 × log2(n); a
    /// million entries give at most 28 levels.
    /// </summary>
    private static Node CloneSubtree(Node parent, Node root)
    {
        Node clone = new Node(parent, root.Key, root.Value);
        clone.Balance = root.Balance;
        if (root.LeftChild != null)
        {
            clone.LeftChild = CloneSubtree(clone, root.LeftChild);
        }
        if (root.RightChild != null)
        {
            clone.RightChild = CloneSubtree(clone, root.RightChild);
        }
        return clone;
    }

    object System.ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Checks that the constraints of a binary sort tree are fulfilled; for debug use.
    /// </summary>
    /// <returns>True when the constraints are fulfilled; false when they are not.</returns>
    public bool CheckConstraints()
    {
        int heightUnusedHere;
        // Reference equality makes any node reached twice count as a cycle.
        HashSet<Node> nodes = new HashSet<Node>(EqualityComparers.ReferenceEqualityComparer<Node>.Instance);
        return CheckConstraints(null, root, nodes, out heightUnusedHere);
    }

    /// <summary>
    /// Fails on a revisited node, a wrong Parent link, a stored Balance that differs from right
    /// height minus left height, or a difference beyond 1. Heights count nodes: null is 0 and a
    /// single node is 1.
    /// </summary>
    private static bool CheckConstraints(Node parent, Node node, HashSet<Node> nodes, out int subtreeHeight)
    {
        subtreeHeight = 0;

        if (node == null)
        {
            // leaf, height is 0 (set above)
            return true;
        }

        // check for cycles
        if (!nodes.Put(node))
        {
            return false;
        }

        // check the "parent" pointer
        if (parent != node.Parent)
        {
            return false;
        }

        int leftHeight;
        if (!CheckConstraints(node, node.LeftChild, nodes, out leftHeight))
        {
            return false;
        }

        int rightHeight;
        if (!CheckConstraints(node, node.RightChild, nodes, out rightHeight))
        {
            return false;
        }

        subtreeHeight = Math.Max(leftHeight, rightHeight) + 1;
        int balance = rightHeight - leftHeight;
        if (node.Balance != balance)
        {
            return false;
        }

        // check the "AVL" constraint
        if (Math.Abs(balance) > 1)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Allows enumeration over the keys of the tree.
    /// </summary>
    public sealed class KeysCollection : ICollection<TKey>
    {
        private readonly AVLTree<TKey, TValue> tree;

        internal KeysCollection(AVLTree<TKey, TValue> tree)
        {
            this.tree = tree;
        }

        #region ICollection<TKey> Members

        public void Add(TKey item)
        {
            // A key added through the key view gets default(TValue).
            tree.Add(item, default(TValue));
        }

        public void Clear()
        {
            tree.Clear();
        }

        public bool Contains(TKey item)
        {
            return tree.ContainsKey(item);
        }

        public void CopyTo(TKey[] array, int arrayIndex)
        {
            NodeEnumerator enumerator = new NodeEnumerator(tree);
            while (enumerator.MoveNext())
            {
                array[arrayIndex++] = enumerator.Current.Key;
            }
        }

        public int Count
        {
            get { return tree.Count; }
        }

        public bool IsReadOnly
        {
            get { return tree.IsReadOnly; }
        }

        public bool Remove(TKey item)
        {
            return tree.Remove(item);
        }

        #endregion

        /// <summary>
        /// Gets an enumeration of the keys in the tree.
        /// </summary>
        /// <returns>An enumeration of the keys in the tree.</returns>
        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator<TKey> IEnumerable<TKey>.GetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The enumeration over the keys in the tree.
        /// </summary>
        public sealed class Enumerator : IEnumerator<TKey>
        {
            private readonly NodeEnumerator nodeEnum;

            internal Enumerator(KeysCollection collection)
            {
                nodeEnum = new NodeEnumerator(collection.tree);
            }

            /// <summary>
            /// Gets the current item in the enumeration of keys.
            /// </summary>
            public TKey Current
            {
                get { return nodeEnum.Current.Key; }
            }

            /// <summary>
            /// Disposes of the enumeration.
            /// </summary>
            public void Dispose()
            {
                nodeEnum.Dispose();
            }

            object System.Collections.IEnumerator.Current
            {
                get { return nodeEnum.Current.Key; }
            }

            /// <summary>
            /// Moves to the next key in the enumeration.
            /// </summary>
            /// <returns>True if there is another item in the enumeration; false otherwise.</returns>
            public bool MoveNext()
            {
                return nodeEnum.MoveNext();
            }

            /// <summary>
            /// Resets the enumeration back to the beginning.
            /// </summary>
            public void Reset()
            {
                nodeEnum.Reset();
            }
        }
    }

    /// <summary>
    /// Allows enumeration over the values of the tree.
    /// </summary>
    public sealed class ValuesCollection : ICollection<TValue>
    {
        private readonly AVLTree<TKey, TValue> tree;

        internal ValuesCollection(AVLTree<TKey, TValue> tree)
        {
            this.tree = tree;
        }

        #region ICollection<TValue> Members

        /// <summary>
        /// The values view is read-only; changes go through the tree.
        /// </summary>
        public void Add(TValue item)
        {
            throw new NotSupportedException();
        }

        public void Clear()
        {
            throw new NotSupportedException();
        }

        public void CopyTo(TValue[] array, int arrayIndex)
        {
            NodeEnumerator enumerator = new NodeEnumerator(tree);
            while (enumerator.MoveNext())
            {
                array[arrayIndex++] = enumerator.Current.Value;
            }
        }

        public int Count
        {
            get { return tree.Count; }
        }

        public bool IsReadOnly
        {
            get { return true; }
        }

        public bool Remove(TValue item)
        {
            throw new NotSupportedException();
        }

        public bool Contains(TValue item)
        {
            NodeEnumerator enumerator = new NodeEnumerator(tree);
            while (enumerator.MoveNext())
            {
                // A null item matches only null values.
                if (item == null ? enumerator.Current.Value == null : item.Equals(enumerator.Current.Value))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        /// <summary>
        /// Gets an enumeration of the values in the tree.
        /// </summary>
        /// <returns>An enumeration of the values in the tree.</returns>
        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// The enumeration over the values in the tree.
        /// </summary>
        public sealed class Enumerator : IEnumerator<TValue>
        {
            private readonly NodeEnumerator nodeEnum;

            internal Enumerator(ValuesCollection collection)
            {
                nodeEnum = new NodeEnumerator(collection.tree);
            }

            /// <summary>
            /// Gets the current item in the enumeration of values.
            /// </summary>
            public TValue Current
            {
                get { return nodeEnum.Current.Value; }
            }

            /// <summary>
            /// Disposes of the enumeration.
            /// </summary>
            public void Dispose()
            {
                nodeEnum.Dispose();
            }

            object System.Collections.IEnumerator.Current
            {
                get { return nodeEnum.Current.Value; }
            }

            /// <summary>
            /// Moves to the next value in the enumeration.
            /// </summary>
            /// <returns>True if there is another item in the enumeration; false otherwise.</returns>
            public bool MoveNext()
            {
                return nodeEnum.MoveNext();
            }

            /// <summary>
            /// Resets the enumeration back to the beginning.
            /// </summary>
            public void Reset()
            {
                nodeEnum.Reset();
            }
        }
    }

    /// <summary>
    /// Allows enumeration over the nodes of the tree.
    /// </summary>
    public sealed class Enumerator : IEnumerator<KeyValuePair<TKey,TValue>>
    {
        private readonly NodeEnumerator nodeEnum;

        internal Enumerator(AVLTree<TKey, TValue> tree)
        {
            nodeEnum = new NodeEnumerator(tree);
        }

        /// <summary>
        /// Gets the current item in the enumeration of elements in the tree.
        /// </summary>
        public KeyValuePair<TKey, TValue> Current
        {
            // A new pair is built from the current node on each access.
            get {
                Node node = nodeEnum.Current;
                return new KeyValuePair<TKey, TValue>(node.Key, node.Value);
            }
        }

        /// <summary>
        /// Disposes of the enumeration.
        /// </summary>
        public void Dispose()
        {
            nodeEnum.Dispose();
        }

        object System.Collections.IEnumerator.Current
        {
            get {
                Node node = nodeEnum.Current;
                return new KeyValuePair<TKey, TValue>(node.Key, node.Value);
            }
        }

        /// <summary>
        /// Moves to the next item in the enumeration.
        /// </summary>
        /// <returns>True if there is another item in the enumeration; false otherwise.</returns>
        public bool MoveNext()
        {
            return nodeEnum.MoveNext();
        }

        /// <summary>
        /// Resets the enumeration back to the beginning.
        /// </summary>
        public void Reset()
        {
            nodeEnum.Reset();
        }
    }
}

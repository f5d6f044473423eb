using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// An IDictionary based on a Red-Black Tree implementation.
    /// Performance-wise, look-up, insertion, and removal of a node is guaranteed
    /// to be O(log(n)), where n is the total number of nodes in the tree.
    ///
    /// It accepts an IComparer object for ordering the nodes in the tree.
    ///
    /// It supports cloning.
    /// </summary>
    /// <typeparam name="TKey">Type of the dictionary's key</typeparam>
    /// <typeparam name="TValue">Type of the dictionary's value</typeparam>
    [DebuggerDisplay("Count: {Count}")]
    [DebuggerTypeProxy(typeof(KeyValuePairEnumarableDebugView<,>))]
    public sealed class RedBlackTree<TKey, TValue> : ITbDictionary<TKey, TValue>, IDictionary<TKey, TValue>, ICloneable
    {
        #region Node Class

        /// <summary>
        /// Each node holds a Parent link as well as its children. FindNextNode uses it to walk in
        /// order without a stack, and rotations use it to reattach a subtree.
        /// </summary>
        private class Node
        {
            public Node LeftChild;
            public Node RightChild;
            public Node Parent;

            public TKey Key;
            public TValue Value;

            /// <summary>
            /// Neither constructor sets Color, so every new node starts as Red, the first enum
            /// member with value 0. The insert paths rely on this, because RebalanceAfterInsert
            /// assumes the new node is red.
            /// </summary>
            public NodeColor Color;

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

        #endregion Node Class

        #region Private Enums

        private enum NodeColor : byte
        {
            Red,
            Black,
        }

        #endregion Private Enums

        #region Private Fields

        /// <summary>
        /// Null exactly when the tree is empty. After any insert or remove completes, the root is
        /// black.
        /// </summary>
        private Node _root;
        private int _count;
        private readonly IComparer<TKey> _comparer;

        private KeysCollection _keys;
        private ValuesCollection _values;

        /// <summary>
        /// When the tree is modified, the version increases.
        /// This is used within the Enumerator.
        /// </summary>
        private int _version = int.MinValue;

        #endregion Private Fields

        #region Public Constructors

        /// <summary>
        /// Create a new RedBlackTree using the supplied IComparer for ordering.
        /// </summary>
        /// <param name="comparer">The IComparer used for ordering.</param>
        public RedBlackTree(IComparer<TKey> comparer)
        {
            // Every lookup and insert uses this comparer, and a result of 0 means the same key.
            // Two keys it calls equal can never both be stored.
            _comparer = comparer;
        }

        /// <summary>
        /// Create a new RedBlackTree that is a clone of an existing tree.
        /// </summary>
        /// <param name="treeToClone">The tree to clone.</param>
        public RedBlackTree(RedBlackTree<TKey, TValue> treeToClone)
        {
            // The version is not copied, so the clone starts its own count, and enumerators over
            // the source are unaffected by changes to the clone.
            _comparer = treeToClone._comparer;
            _count = treeToClone._count;

            if (treeToClone._root != null)
            {
                // The recursion depth equals the tree height, which for n entries is at most
                // 2*log2(n+1). For 1,000,000 entries that is about 40.
                _root = CloneSubtree(null, treeToClone._root);
            }
        }

        /// <summary>
        /// Helper method for cloning a RedBlackTree.
        /// </summary>
        /// <param name="parent">The parent of the tree to clone currently.</param>
        /// <param name="nodeToClone">The node to clone currently.</param>
        private static Node CloneSubtree(Node parent, Node nodeToClone)
        {
            Node clone = new Node(parent, nodeToClone.Key, nodeToClone.Value);
            // Copying colors along with the shape leaves the clone a valid red-black tree without
            // rebalancing. Keys and values are assigned, so reference-type keys and values are
            // shared with the source.
            clone.Color = nodeToClone.Color;

            if (nodeToClone.LeftChild != null)
            {
                clone.LeftChild = CloneSubtree(clone, nodeToClone.LeftChild);
            }

            if (nodeToClone.RightChild != null)
            {
                clone.RightChild = CloneSubtree(clone, nodeToClone.RightChild);
            }

            return clone;
        }

        #endregion Public Constructors

        #region Public Properties

        /// <summary>
        /// The IComparer used for ordering nodes in the tree.
        /// </summary>
        public IComparer<TKey> Comparer
        {
            get { return _comparer; }
        }

        /// <summary>
        /// The minimum key in the tree.
        /// </summary>
        public KeyValuePair<TKey, TValue> MinEntry
        {
            get
            {
                // An empty tree has no minimum, so the getter throws InvalidOperationException.
                // MaxEntry does the same.
                Node node = FindLeftmostNode();
                if (node == null)
                {
                    throw new InvalidOperationException();
                }
                return new KeyValuePair<TKey, TValue>(node.Key, node.Value);
            }
        }

        /// <summary>
        /// The maximum key in the tree.
        /// </summary>
        public KeyValuePair<TKey, TValue> MaxEntry
        {
            get
            {
                Node node = FindRightmostNode();
                if (node == null)
                {
                    throw new InvalidOperationException();
                }
                return new KeyValuePair<TKey, TValue>(node.Key, node.Value);
            }
        }

        #endregion

        #region Tree Operations

        /// <summary>
        /// Helper method to restore validity of the tree as a Red-Black Tree
        /// in the case that a node is inserted into the tree.
        /// </summary>
        /// <param name="node">The node most recently inserted.</param>
        private void RebalanceAfterInsert(Node node)
        {
            /*
             * The node is the root, so color it black and we're done.
             */
            if (node.Parent == null)
            {
                // A new root, or a grandparent recolored red that turns out to be the root, is
                // painted black. This is the only place the tree's black height grows.
                node.Color = NodeColor.Black;
            }
            /*
             * This node's parent is black, so the tree is still valid.
             */
            else if (node.Parent.Color == NodeColor.Black)
            {
                // A red node under a black parent breaks no rule.
                return;
            }
            /*
             * This node's parent is red, which means the grandparent must exist.
             */
            else if (node.Parent.Parent.LeftChild == node.Parent)
            {
                /*
                 * The parent is a left child.
                 */
                Node grandParent = node.Parent.Parent;  // We know the grandparent is black since the parent is red
                // A missing uncle counts as black. The parent is red, so the root cannot be the
                // parent, and the grandparent always exists.
                Node uncle = grandParent.RightChild;
                /*
                 * The uncle is red, so it and the parent can be flipped to black,
                 * and the grandparent can be flipped to red and rebalanced in turn.
                 */
                if (uncle != null && uncle.Color == NodeColor.Red)
                {
                    node.Parent.Color = NodeColor.Black;
                    uncle.Color = NodeColor.Black;
                    grandParent.Color = NodeColor.Red;
                    // The grandparent may now be red under a red parent, so repeat two levels up.
                    // The recursion depth is bounded by the tree height.
                    RebalanceAfterInsert(grandParent);
                }
                /*
                 * The uncle is black, so some rotations are required to make it valid.
                 */
                else
                {
                    Node parent = node.Parent;
                    Node temp;

                    /*
                     * First check if this node is a right child.
                     * If it is, then rotate it to the parent's left child.
                     */
                    if (parent.RightChild == node)
                    {
                        // Inner case: the node is the right child of a left parent. Rotate left at
                        // the parent so the two reds line up on the outer side.
                        temp = node.LeftChild;
                        parent.RightChild = temp;

                        if (temp != null)
                        {
                            temp.Parent = parent;
                        }

                        node.LeftChild = parent;
                        parent.Parent = node;

                        grandParent.LeftChild = node;
                        node.Parent = grandParent;

                        // After that rotation the old node sits where the parent was, so it plays
                        // the parent role in the outer rotation below.
                        parent = node;
                    }

                    /*
                     * The node is now a left child.
                     * Rotate the grandparent to the parent's right child.
                     */
                    temp = parent.RightChild;
                    // Outer case: rotate right at the grandparent. The parent's right subtree
                    // moves over to become the grandparent's left subtree.
                    grandParent.LeftChild = temp;

                    if (temp != null)
                    {
                        temp.Parent = grandParent;
                    }

                    // Remember the grandparent's old parent, or note that it was the root, so the
                    // rotated subtree can be reattached at the same place.
                    temp = grandParent.Parent;
                    parent.RightChild = grandParent;
                    grandParent.Parent = parent;

                    parent.Parent = temp;
                    if (temp != null)
                    {
                        if (temp.LeftChild == grandParent)
                        {
                            temp.LeftChild = parent;
                        }
                        else
                        {
                            temp.RightChild = parent;
                        }
                    }
                    else
                    {
                        _root = parent;
                    }

                    /*
                     * Make the parent black, and the grandparent red, since the parent is now the root of the subtree.
                     */
                    parent.Color = NodeColor.Black;
                    // The subtree root is now black with two red children, so black heights are as
                    // before and no further rebalancing is needed.
                    grandParent.Color = NodeColor.Red;
                }
            }
            /*
             * This node's parent is red, which means the grandparent must exist.
             */
            else
            {
                /*
                 * The parent is a right child.
                 */
                Node grandParent = node.Parent.Parent;  // We know the grandparent is black since the parent is red
                // Mirror of the branch above with left and right swapped.
                Node uncle = grandParent.LeftChild;
                /*
                 * The uncle is red, so it and the parent can be flipped to black,
                 * and the grandparent can be flipped to red and rebalanced in turn.
                 */
                if (uncle != null && uncle.Color == NodeColor.Red)
                {
                    node.Parent.Color = NodeColor.Black;
                    uncle.Color = NodeColor.Black;
                    grandParent.Color = NodeColor.Red;
                    RebalanceAfterInsert(grandParent);
                }
                /*
                 * The uncle is black, so some rotations are required to make it valid.
                 */
                else
                {
                    Node parent = node.Parent;
                    Node temp;

                    /*
                     * First check if this node is a left child.
                     * If it is, then rotate it to the parent's right child.
                     */
                    if (parent.LeftChild == node)
                    {
                        // Inner case: the node is the left child of a right parent. Rotate right
                        // at the parent.
                        temp = node.RightChild;
                        parent.LeftChild = temp;

                        if (temp != null)
                        {
                            temp.Parent = parent;
                        }

                        node.RightChild = parent;
                        parent.Parent = node;

                        grandParent.RightChild = node;
                        node.Parent = grandParent;

                        parent = node;
                    }

                    /*
                     * The node is now a right child.
                     * Rotate the grandparent to the parent's left child.
                     */
                    temp = parent.LeftChild;
                    // Outer case: rotate left at the grandparent.
                    grandParent.RightChild = temp;

                    if (temp != null)
                    {
                        temp.Parent = grandParent;
                    }

                    temp = grandParent.Parent;
                    parent.LeftChild = grandParent;
                    grandParent.Parent = parent;

                    parent.Parent = temp;
                    if (temp != null)
                    {
                        if (temp.LeftChild == grandParent)
                        {
                            temp.LeftChild = parent;
                        }
                        else
                        {
                            temp.RightChild = parent;
                        }
                    }
                    else
                    {
                        _root = parent;
                    }

                    /*
                     * Make the parent black, and the grandparent red, since the parent is now the root of the subtree.
                     */
                    parent.Color = NodeColor.Black;
                    grandParent.Color = NodeColor.Red;
                }
            }
        }

        /// <summary>
        /// Removes a node that has at most one child and restores validity
        /// of the tree as a Red-Black Tree.
        /// </summary>
        /// <param name="node">The node to be removed.</param>
        private void RemoveNodeWithOneOrZeroChildren(Node node)
        {
            // The caller guarantees at most one child, so the replacement is that child or null.
            Node replacement = node.LeftChild ?? node.RightChild;

            // Count and version change before any relinking. Every path out of this method has
            // already unlinked the node.
            _count--;
            _version++;

            // Keep the parent in its own variable, because the replacement may be null and so
            // cannot be asked for its Parent. The loop below tracks the short position as a parent
            // plus a child that may be null.
            Node parent = node.Parent;
            if (replacement != null)
            {
                replacement.Parent = parent;
            }

            if (parent != null)
            {
                if (parent.LeftChild == node)
                {
                    parent.LeftChild = replacement;
                }
                else
                {
                    parent.RightChild = replacement;
                }
            }
            else
            {
                _root = replacement;
            }

            // Removing a red node leaves every path's black count unchanged.
            if (node.Color == NodeColor.Red)
            {
                return;
            }

            /*
             * This node was black, but its replacement is red.
             * Simply coloring the replacement black is enough to keep
             * the tree valid.
             */
            else if (replacement != null && replacement.Color == NodeColor.Red)
            {
                // A black node with a red child can only have that single child. Painting it black
                // restores the lost black on that path.
                replacement.Color = NodeColor.Black;
                return;
            }

            // From here the subtree at the replacement position, which may be empty, has one black
            // node fewer than its sibling's subtree. Each pass either fixes that locally and
            // returns, or pushes the shortage one level up to the parent.
            while (true)
            {
                /*
                 * We've reached a node without a parent, and the node in question
                 * is black, so the tree is valid.
                 */
                if (parent == null)
                {
                    return;
                }

                /*
                 * The node in question is a left child.
                 */
                else if (parent.LeftChild == replacement)
                {
                    // The removed node was black, so the sibling's side has black height of at
                    // least one and the sibling is never null here.
                    Node sibling = parent.RightChild;
                    /*
                     * The sibling is red, so rotate the parent to the left.
                     */
                    if (sibling.Color == NodeColor.Red)
                    {
                        Node temp = parent.Parent;
                        sibling.Parent = temp;
                        if (temp != null)
                        {
                            if (temp.LeftChild == parent)
                            {
                                temp.LeftChild = sibling;
                            }
                            else
                            {
                                temp.RightChild = sibling;
                            }
                        }
                        else
                        {
                            _root = sibling;
                        }

                        temp = sibling.LeftChild;
                        sibling.LeftChild = parent;
                        parent.Parent = sibling;

                        parent.RightChild = temp;
                        // A red sibling sits on a path whose black height is at least one below
                        // it, so its near child is a non-null black node and temp.Parent cannot
                        // fail.
                        temp.Parent = parent;

                        parent.Color = NodeColor.Red;
                        sibling.Color = NodeColor.Black;

                        // After this rotation the parent is red and the new sibling is black. The
                        // following else-if, which needs a black parent, is skipped, and one of
                        // the remaining cases ends the loop.
                        sibling = temp;
                    }
                    /*
                     * Sibling is black, along with its two children, so it
                     * can be flipped to red and we can loop up another level.
                     */
                    else if (parent.Color == NodeColor.Black
                             && (sibling.LeftChild == null || sibling.LeftChild.Color == NodeColor.Black)
                             && (sibling.RightChild == null || sibling.RightChild.Color == NodeColor.Black))
                    {
                        // Parent and sibling side are now all black and one short together, so
                        // recolor the sibling and move the shortage up to the parent.
                        sibling.Color = NodeColor.Red;
                        replacement = parent;
                        parent = replacement.Parent;
                        continue;
                    }

                    /*
                     * The sibling and its children are black, and the parent is red.
                     * Swapping the colors of the sibling and the parent makes the tree
                     * valid now.
                     */
                    if ((sibling.LeftChild == null || sibling.LeftChild.Color == NodeColor.Black)
                        && (sibling.RightChild == null || sibling.RightChild.Color == NodeColor.Black))
                    {
                        // With a red parent, swapping colors adds the missing black on the short
                        // side without changing the sibling side.
                        sibling.Color = NodeColor.Red;
                        parent.Color = NodeColor.Black;
                        return;
                    }

                    /*
                     * The sibling is black, and one of its children is red.
                     * Rotate the sibling to get a black sibling, and then the
                     * correct situation to fall into the next if statement.
                     */
                    if (sibling.LeftChild != null && sibling.LeftChild.Color == NodeColor.Red
                        && (sibling.RightChild == null || sibling.RightChild.Color == NodeColor.Black))
                    {

                        // Only the near child is red. Rotate right at the sibling so the red node
                        // becomes the far child, which the final case needs.
                        Node temp = sibling.LeftChild;
                        Node child = temp.RightChild;

                        sibling.LeftChild = child;
                        if (child != null)
                        {
                            child.Parent = sibling;
                        }

                        temp.RightChild = sibling;
                        sibling.Parent = temp;

                        parent.RightChild = temp;
                        temp.Parent = parent;

                        sibling.Color = NodeColor.Red;
                        temp.Color = NodeColor.Black;

                        sibling = temp;
                    }

                    /*
                     * We know the sibling is black.
                     * The parent's color doesn't really matter.
                     * The sibling's right child is red.
                     *
                     * Now, rotate the parent to the sibling's left.
                     */
                    Node child2 = sibling.LeftChild;

                    parent.RightChild = child2;
                    if (child2 != null)
                    {
                        child2.Parent = parent;
                    }

                    Node temp2 = parent.Parent;
                    sibling.Parent = temp2;
                    if (temp2 != null)
                    {
                        if (temp2.LeftChild == parent)
                        {
                            temp2.LeftChild = sibling;
                        }
                        else
                        {
                            temp2.RightChild = sibling;
                        }
                    }
                    else
                    {
                        _root = sibling;
                    }

                    sibling.LeftChild = parent;
                    parent.Parent = sibling;

                    // The sibling becomes the subtree's root and takes the parent's old color, so
                    // nothing above this subtree sees a change. Blackening the parent and the far
                    // child then restores one black on each side.
                    sibling.Color = parent.Color;
                    parent.Color = NodeColor.Black;

                    // Here the far child is red, either from the start or as the old sibling after
                    // the inner rotation, so it is never null.
                    sibling.RightChild.Color = NodeColor.Black;
                    return;
                }

                /*
                 * The node in question is a right child.
                 */
                else
                {
                    // Mirror image of the left-child case, with every left and right swapped.
                    Node sibling = parent.LeftChild;
                    /*
                     * The sibling is red, so rotate the parent to the right.
                     */
                    if (sibling.Color == NodeColor.Red)
                    {
                        Node temp = parent.Parent;
                        sibling.Parent = temp;
                        if (temp != null)
                        {
                            if (temp.LeftChild == parent)
                            {
                                temp.LeftChild = sibling;
                            }
                            else
                            {
                                temp.RightChild = sibling;
                            }
                        }
                        else
                        {
                            _root = sibling;
                        }

                        temp = sibling.RightChild;
                        sibling.RightChild = parent;
                        parent.Parent = sibling;

                        parent.LeftChild = temp;
                        // Same invariant as the left case: a red sibling's near child is non-null.
                        temp.Parent = parent;

                        parent.Color = NodeColor.Red;
                        sibling.Color = NodeColor.Black;

                        sibling = temp;
                    }
                    /*
                     * Sibling is black, along with its two children, so it
                     * can be flipped to red and we can loop up another level.
                     */
                    else if (parent.Color == NodeColor.Black
                             && (sibling.LeftChild == null || sibling.LeftChild.Color == NodeColor.Black)
                             && (sibling.RightChild == null || sibling.RightChild.Color == NodeColor.Black))
                    {
                        sibling.Color = NodeColor.Red;
                        replacement = parent;
                        parent = replacement.Parent;
                        continue;
                    }

                    /*
                     * The sibling and its children are black, and the parent is red.
                     * Swapping the colors of the sibling and the parent makes the tree
                     * valid now.
                     */
                    if ((sibling.LeftChild == null || sibling.LeftChild.Color == NodeColor.Black)
                        && (sibling.RightChild == null || sibling.RightChild.Color == NodeColor.Black))
                    {
                        sibling.Color = NodeColor.Red;
                        parent.Color = NodeColor.Black;
                        return;
                    }

                    /*
                     * The sibling is black, and one of its children is red.
                     * Rotate the sibling to get a black sibling, and then the
                     * correct situation to fall into the next if statement.
                     */
                    if (sibling.RightChild != null && sibling.RightChild.Color == NodeColor.Red
                        && (sibling.LeftChild == null || sibling.LeftChild.Color == NodeColor.Black))
                    {

                        Node temp = sibling.RightChild;
                        Node child = temp.LeftChild;

                        sibling.RightChild = child;
                        if (child != null)
                        {
                            child.Parent = sibling;
                        }

                        temp.LeftChild = sibling;
                        sibling.Parent = temp;

                        parent.LeftChild = temp;
                        temp.Parent = parent;

                        sibling.Color = NodeColor.Red;
                        temp.Color = NodeColor.Black;

                        sibling = temp;
                    }

                    /*
                     * We know the sibling is black.
                     * The parent's color doesn't really matter.
                     * The sibling's left child is red.
                     *
                     * Now, rotate the parent to the sibling's right.
                     */
                    Node child2 = sibling.RightChild;

                    parent.LeftChild = child2;
                    if (child2 != null)
                    {
                        child2.Parent = parent;
                    }

                    Node temp2 = parent.Parent;
                    sibling.Parent = temp2;
                    if (temp2 != null)
                    {
                        if (temp2.LeftChild == parent)
                        {
                            temp2.LeftChild = sibling;
                        }
                        else
                        {
                            temp2.RightChild = sibling;
                        }
                    }
                    else
                    {
                        _root = sibling;
                    }

                    sibling.RightChild = parent;
                    parent.Parent = sibling;

                    sibling.Color = parent.Color;
                    parent.Color = NodeColor.Black;

                    // The near child is red at this point, so it is non-null.
                    sibling.LeftChild.Color = NodeColor.Black;
                    return;
                }
            }
        }

        /// <summary>
        /// Returns null on an empty tree. The walk costs O(height).
        /// </summary>
        private Node FindLeftmostNode()
        {
            if (_root == null)
            {
                return null;
            }

            Node node = _root;
            while (node.LeftChild != null)
            {
                node = node.LeftChild;
            }

            return node;
        }

        private Node FindRightmostNode()
        {
            if (_root == null)
            {
                return null;
            }

            Node node = _root;
            while (node.RightChild != null)
            {
                node = node.RightChild;
            }

            return node;
        }

        /// <summary>
        /// Returns the in-order successor, or null after the largest key. Without a right child, it
        /// climbs until it arrives from a left child, and that parent is the next larger key.
        /// </summary>
        private static Node FindNextNode(Node current)
        {
            Node node = current;
            if (node.RightChild == null)
            {
                while (true)
                {
                    if (node.Parent == null)
                    {
                        // Reached the root only through right-child links, so current was the
                        // largest key.
                        return null;
                    }

                    // Arriving from a left child means the parent is the next larger key.
                    if (node.Parent.LeftChild == node)
                    {
                        node = node.Parent;
                        break;
                    }

                    node = node.Parent;
                }
            }
            else
            {
                node = node.RightChild;
                while (node.LeftChild != null)
                {
                    node = node.LeftChild;
                }

                return node;
            }

            return node;
        }

        /// <summary>
        /// Finds the Node with the specified key in the Tree.
        /// </summary>
        private Node FindNode(TKey key)
        {
            // Returns null when no stored key compares equal to the given key.
            Node node = _root;
            while (node != null)
            {
                int comparison = _comparer.Compare(key, node.Key);
                if (comparison < 0)
                {
                    node = node.LeftChild;
                }
                else if (comparison > 0)
                {
                    node = node.RightChild;
                }
                else
                {
                    break;
                }
            }

            return node;
        }

        /// <summary>
        /// Tries to add a new node with the specified key that has the default
        /// value of TValue.  If this key already exists, that node is returned.
        /// </summary>
        /// <param name="key">The key for the node to find or add.</param>
        /// <returns>The existing or created node.</returns>
        private Node FindOrAddNode(TKey key)
        {
            Node node;

            /*
             * First, deal with the simple case...no tree currently exists.
             */
            if (_root == null)
            {
                // For the first node, rebalancing just paints the new root black.
                _root = new Node(null, key);
                _count = 1;
                RebalanceAfterInsert(_root);
                _version++;
                return _root;
            }

            /*
             * Normal case...
             */
            node = _root;
            while (true)
            {
                int comparison = _comparer.Compare(key, node.Key);
                if (comparison < 0)
                {
                    if (node.LeftChild == null)
                    {
                        // The new node is linked into its parent before rebalancing, because
                        // RebalanceAfterInsert reads the node's Parent and the parent's child
                        // links.
                        node = new Node(node, key);
                        node.Parent.LeftChild = node;
                        _count++;
                        RebalanceAfterInsert(node);
                        _version++;
                        return node;
                    }

                    node = node.LeftChild;
                }
                else if (comparison > 0)
                {
                    if (node.RightChild == null)
                    {
                        node = new Node(node, key);
                        node.Parent.RightChild = node;
                        _count++;
                        RebalanceAfterInsert(node);
                        _version++;
                        return node;
                    }

                    node = node.RightChild;
                }
                else
                {
                    // The key already exists. The node is returned with its value untouched and
                    // the version unchanged.
                    break;
                }
            }

            return node;
        }

        /// <summary>
        /// Adds a new node in the map based on the specified key.
        /// </summary>
        /// <param name="key">The key of the entry to create.</param>
        /// <returns>The created node.  Null if the node already exists.</returns>
        private Node AddNode(TKey key)
        {
            // Same walk as FindOrAddNode, except an existing key returns null instead of the node.
            Node node;

            /*
             * First, deal with the simple case...no tree currently exists.
             */
            if (_root == null)
            {
                _root = new Node(null, key);
                _count = 1;
                RebalanceAfterInsert(_root);
                _version++;
                return _root;
            }

            /*
             * Normal case...
             */
            node = _root;
            while (true)
            {
                int comparison = _comparer.Compare(key, node.Key);
                if (comparison < 0)
                {
                    if (node.LeftChild == null)
                    {
                        node = new Node(node, key);
                        node.Parent.LeftChild = node;
                        _count++;
                        RebalanceAfterInsert(node);
                        _version++;
                        return node;
                    }

                    node = node.LeftChild;
                }
                else if (comparison > 0)
                {
                    if (node.RightChild == null)
                    {
                        node = new Node(node, key);
                        node.Parent.RightChild = node;
                        _count++;
                        RebalanceAfterInsert(node);
                        _version++;
                        return node;
                    }

                    node = node.RightChild;
                }
                else
                {
                    break;
                }
            }

            return null;
        }

        /// <summary>
        /// Removes the specified Node from the tree.
        /// </summary>
        /// <param name="node">The node to remove from the tree.</param>
        private void RemoveNode(Node node)
        {
            // A node with at most one child can be unlinked directly. A node with two children
            // needs its successor first.
            if (node.LeftChild != null && node.RightChild != null)
            {
                Node swapTarget = node;
                node = node.RightChild;
                while (node.LeftChild != null)
                {
                    node = node.LeftChild;
                }

                // A node with two children keeps its place in the tree and takes its in-order
                // successor's key and value. The successor is the leftmost node of the right
                // subtree, so it has no left child, and that is the node actually unlinked.
                swapTarget.Key = node.Key;
                swapTarget.Value = node.Value;
            }

            // Either the original node or the successor. Both have at most one child.
            RemoveNodeWithOneOrZeroChildren(node);
        }

        #endregion Tree Operations

        #region ITbDictionary<TKey, TValue> apis

        /// <summary>
        /// Inserts a value for the specified key if the key does not exist yet.
        /// </summary>
        /// <param name="key">The key for the map entry to create.</param>
        /// <param name="value">The value to put for the specified key.</param>
        /// <returns>False if the key already exists, otherwise true.</returns>
        public bool Put(TKey key, TValue value)
        {
            Node node = AddNode(key);
            if (node == null)
            {
                return false;
            }

            // The value is set after insertion. The version was already bumped when the node was
            // added.
            node.Value = value;
            return true;
        }

        /// <summary>
        /// Deletes the entry with the specified key.
        /// </summary>
        /// <param name="key">The key for the entry to remove.</param>
        /// <throws>If the key does not exist, an exception is thrown.</throws>
        public void Delete(TKey key)
        {
            if (!Remove(key))
            {
                // A missing key is reported as ArgumentException, unlike Remove, which returns
                // false.
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Gets the value whose key match the specified key or null if not found and remove it from dictionary
        /// </summary>
        /// <param name="key">The key of the value to be retrieved.</param>
        /// <param name="value">value whose key match the specified key if found, null otherwise.</param>
        /// <returns>true if a matching key found, false otherwise.</returns>
        public bool GetAndRemove(TKey key, out TValue value)
        {
            Node node = FindNode(key);
            if (node == null)
            {
                value = default(TValue);
                return false;
            }
            // Read the value before RemoveNode, because when the node has two children RemoveNode
            // overwrites its Key and Value with the successor's.
            value = node.Value;
            RemoveNode(node);
            return true;
        }

        #endregion

        #region IDictionary<TKey, TValue> APIs

        /// <summary>
        /// Adds the specified key and value to the Dictionary.
        /// </summary>
        /// <param name="key">The key of the element to add.</param>
        /// <param name="value">The value of the element to add.</param>
        /// <throws>Thrown if the key already exists in the Dictionary.</throws>
        public void Add(TKey key, TValue value)
        {
            if (!Put(key, value))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Determines whether the Dictionary contains the specified key.
        /// </summary>
        /// <param name="key">The key to search for.</param>
        /// <returns>True if the key already exists.</returns>
        public bool ContainsKey(TKey key)
        {
            return FindNode(key) != null;
        }

        /// <summary>
        /// Removes the value with the specified key from the Dictionary.
        /// </summary>
        /// <param name="key">The key of the element to remove.</param>
        /// <returns>False if the element didn't exist, otherwise true.</returns>
        public bool Remove(TKey key)
        {
            Node target = FindNode(key);
            if (target == null)
            {
                return false;
            }

            RemoveNode(target);
            return true;
        }

        /// <summary>
        /// Gets the value associated with the specified key.
        /// </summary>
        /// <param name="key">The key to lookup.</param>
        /// <param name="value">The value whose key matches the provided key.</param>
        /// <returns>True if the item already exists, false otherwise.</returns>
        public bool TryGetValue(TKey key, out TValue value)
        {
            Node node = FindNode(key);
            if (node == null)
            {
                value = default(TValue);
                return false;
            }
            value = node.Value;
            return true;
        }

        /// <summary>
        /// Gets a collection containing all of the keys of the tree.
        /// </summary>
        public KeysCollection Keys
        {
            get
            {
                // Created on first use and cached. It is a live view over this tree, not a
                // snapshot.
                if (_keys == null)
                {
                    _keys = new KeysCollection(this);
                }
                return _keys;
            }
        }

        System.Collections.Generic.ICollection<TKey> IDictionary<TKey, TValue>.Keys
        {
            get { return Keys; }
        }

        /// <summary>
        /// Gets or sets the TValue at a specified key.
        /// </summary>
        /// <param name="key">The key of the value to retrieve.</param>
        /// <returns>The value if the key exists, otherwise an exception is thrown.</returns>
        /// <exception cref="System.Collections.Generic.KeyNotFoundException"/>
        /// <value>Setting does not throw an exception if key does not exist.</value>
        public TValue this[TKey key]
        {
            [BlameCallerForException(typeof(System.Collections.Generic.KeyNotFoundException))]
            get
            {
                Node node = FindNode(key);
                if (node == null)
                {
                    throw new System.Collections.Generic.KeyNotFoundException();
                }

                return node.Value;
            }
            set
            {
                // The setter inserts if the key is missing and overwrites otherwise. It bumps the
                // version even when only a value changes, so a running enumerator throws on its
                // next MoveNext after any assignment through the indexer.
                Node node = FindOrAddNode(key);
                node.Value = value;
                _version++;
            }
        }

        /// <summary>
        /// Gets a collection containing all of the values of the tree.
        /// </summary>
        public ValuesCollection Values
        {
            get { if (_values == null) _values = new ValuesCollection(this); return _values; }
        }

        System.Collections.Generic.ICollection<TValue> IDictionary<TKey, TValue>.Values
        {
            get { return Values; }
        }

        #endregion IDictionary APIs

        #region KeysCollection class

        /// <summary>
        /// The collection of keys for the dictionary.
        /// </summary>
        public sealed class KeysCollection : System.Collections.Generic.ICollection<TKey>
        {
            private readonly RedBlackTree<TKey, TValue> _outer;

            /// <summary>
            /// Create a new KeysCollection with the specified RedBlackTree parent.
            /// </summary>
            /// <param name="outer">The RedBlackTree parent.</param>
            internal KeysCollection(RedBlackTree<TKey, TValue> outer)
            {
                _outer = outer;
            }

            public void Add(TKey item)
            {
                // Adding a key stores default(TValue) for it. A duplicate key throws
                // ArgumentException through Add.
                _outer.Add(item, default(TValue));
            }

            public void Clear()
            {
                // Clearing the key view empties the whole dictionary.
                _outer.Clear();
            }

            public bool Contains(TKey item)
            {
                return _outer.ContainsKey(item);
            }

            /// <summary>
            /// The array needs Count free slots from arrayIndex. Writing past its end throws
            /// IndexOutOfRangeException after some keys are already copied. The keys are written in
            /// ascending comparer order.
            /// </summary>
            public void CopyTo(TKey[] array, int arrayIndex)
            {
                Node node = _outer.FindLeftmostNode();
                while (node != null)
                {
                    array[arrayIndex++] = node.Key;
                    node = FindNextNode(node);
                }
            }

            public int Count
            {
                get { return _outer.Count; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            public bool Remove(TKey item)
            {
                return _outer.Remove(item);
            }

            public System.Collections.Generic.IEnumerator<TKey> GetEnumerator()
            {
                return new KeysCollection.Enumerator(this);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            private sealed class Enumerator : IEnumerator<TKey>
            {
                private RedBlackTree<TKey, TValue> _tree;
                private int _version;
                private Node _currentNode;
                private bool _done;

                /// <summary>
                /// Create a new enumerator for the specified keys collection.
                /// </summary>
                /// <param name="keys">The keys to enumerate.</param>
                public Enumerator(KeysCollection keys)
                {
                    _tree = keys._outer;
                    Reset();
                }

                /// <summary>
                /// Gets the current key in the enumeration.
                /// </summary>
                /// <exception cref="InvalidOperationException">
                /// If the enumeration has not yet started, or is finished.
                /// </exception>
                public TKey Current
                {
                    get
                    {
                        // _currentNode is null both before the first MoveNext and after the end,
                        // so Current throws in both states.
                        if (_currentNode == null)
                        {
                            throw new InvalidOperationException();
                        }

                        return _currentNode.Key;
                    }
                }

                public void Dispose()
                {
                    _tree = null;
                    _currentNode = null;
                }

                object IEnumerator.Current
                {
                    get { return Current; }
                }

                /// <summary>
                /// Moves to the next key in the enumeration, or returns false
                /// if the enumeration is finished.
                /// </summary>
                /// <exception cref="InvalidOperationException">
                /// If the dictionary is modified after the enumeration starts.
                /// </exception>
                /// <returns>True if there is another key in the enumeration.</returns>
                public bool MoveNext()
                {
                    // Once the end is reached, MoveNext keeps returning false until Reset is
                    // called. Without this flag, a null _currentNode would look like a fresh start
                    // and enumeration would begin again.
                    if (_done)
                    {
                        return false;
                    }

                    if (_currentNode == null)
                    {
                        // The version is captured on the first MoveNext, not at construction.
                        // Changes made between creating the enumerator and the first MoveNext do
                        // not make it throw.
                        _version = _tree._version;
                        _currentNode = _tree.FindLeftmostNode();
                    }
                    else
                    {
                        // Modification is detected only when advancing. Current keeps returning
                        // the last node's data even after a change.
                        if (_version != _tree._version)
                        {
                            throw new InvalidOperationException();
                        }

                        _currentNode = FindNextNode(_currentNode);
                    }

                    if (_currentNode == null)
                    {
                        _done = true;
                        return false;
                    }

                    return true;
                }

                /// <summary>
                /// Resets the enumerator.
                /// </summary>
                public void Reset()
                {
                    _currentNode = null;
                    _done = false;
                }
            }
        }

        #endregion KeysCollection Class

        #region ValuesCollection Class

        /// <summary>
        /// The collection of values for the dictionary.
        /// </summary>
        public sealed class ValuesCollection : System.Collections.Generic.ICollection<TValue>
        {
            private readonly RedBlackTree<TKey, TValue> _outer;

            /// <summary>
            /// Internal constructor to create this collection of values
            /// for the specified dictionary.
            /// </summary>
            /// <param name="outer">The outer dictionary.</param>
            internal ValuesCollection(RedBlackTree<TKey, TValue> outer)
            {
                _outer = outer;
            }

            public void Add(TValue item)
            {
                // The value view is read-only (IsReadOnly is true), so Add, Clear and Remove all
                // throw NotSupportedException.
                throw new NotSupportedException();
            }

            public void Clear()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// A linear in-order scan, O(n), which compares values with Equals rather than the key
            /// comparer.
            /// </summary>
            public bool Contains(TValue item)
            {
                Node node = _outer.FindLeftmostNode();
                while (node != null)
                {
                    // A null item matches only null values, which avoids calling Equals on null.
                    if (item == null ? node.Value == null : item.Equals(node.Value))
                    {
                        return true;
                    }

                    node = FindNextNode(node);
                }

                return false;
            }

            public void CopyTo(TValue[] array, int arrayIndex)
            {
                Node node = _outer.FindLeftmostNode();
                while (node != null)
                {
                    array[arrayIndex++] = node.Value;
                    node = FindNextNode(node);
                }
            }

            public int Count
            {
                get { return _outer.Count; }
            }

            public bool IsReadOnly
            {
                get { return true; }
            }

            public bool Remove(TValue item)
            {
                throw new NotSupportedException();
            }

            public System.Collections.Generic.IEnumerator<TValue> GetEnumerator()
            {
                return new ValuesCollection.Enumerator(this);
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            private sealed class Enumerator : IEnumerator<TValue>
            {
                private RedBlackTree<TKey, TValue> _tree;
                private int _version;
                private Node _currentNode;
                private bool _done;

                /// <summary>
                /// Same logic as the key enumerator, yielding values instead of keys.
                /// </summary>
                public Enumerator(ValuesCollection keys)
                {
                    _tree = keys._outer;
                    Reset();
                }

                public TValue Current
                {
                    get
                    {
                        if (_currentNode == null)
                        {
                            throw new InvalidOperationException();
                        }

                        return _currentNode.Value;
                    }
                }

                public void Dispose()
                {
                    _tree = null;
                    _currentNode = null;
                }

                object IEnumerator.Current
                {
                    get { return Current; }
                }

                public bool MoveNext()
                {
                    if (_done)
                    {
                        return false;
                    }

                    if (_currentNode == null)
                    {
                        _version = _tree._version;
                        _currentNode = _tree.FindLeftmostNode();
                    }
                    else
                    {
                        if (_version != _tree._version)
                        {
                            throw new InvalidOperationException();
                        }

                        _currentNode = FindNextNode(_currentNode);
                    }

                    if (_currentNode == null)
                    {
                        _done = true;
                        return false;
                    }

                    return true;
                }

                public void Reset()
                {
                    _currentNode = null;
                    _done = false;
                }
            }
        }

        #endregion

        #region ICollection<T> and IEnumerable<T> Members

        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        public void Clear()
        {
            // Dropping the root releases every node at once. The version bump makes running
            // enumerators throw on their next MoveNext.
            _root = null;
            _count = 0;
            _version++;
        }

        public bool Contains(KeyValuePair<TKey, TValue> item)
        {
            Node node = FindNode(item.Key);
            if (node != null)
            {
                // The key is matched with the comparer, but the value is matched with Equals. A
                // null value matches only a null value.
                return item.Value == null ? node.Value == null : item.Value.Equals(node.Value);
            }

            return false;
        }

        /// <summary>
        /// Entries are written in ascending key order. The array needs Count free slots from
        /// arrayIndex.
        /// </summary>
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            Node node = FindLeftmostNode();
            while (node != null)
            {
                array[arrayIndex++] = new KeyValuePair<TKey, TValue>(node.Key, node.Value);
                node = FindNextNode(node);
            }
        }

        public bool Remove(KeyValuePair<TKey, TValue> item)
        {
            Node node = FindNode(item.Key);
            if (node == null)
            {
                return false;
            }

            // The entry is removed only if the stored value also equals the given one. A matching
            // key with a different value returns false and leaves the entry in place.
            if (item.Value == null ? node.Value == null : item.Value.Equals(node.Value))
            {
                RemoveNode(node);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gets the number of entries in this tree.
        /// </summary>
        public int Count
        {
            get { return _count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Returns an Enumerator for enumerating over this tree.
        /// </summary>
        /// <returns>The Enumerator for the tree.</returns>
        public Enumerator GetEnumerator()
        {
            // Returning the concrete Enumerator type lets foreach over this tree bind to it
            // directly instead of to the interface.
            return new Enumerator(this);
        }

        System.Collections.Generic.IEnumerator<KeyValuePair<TKey, TValue>> System.Collections.Generic.IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public sealed class Enumerator : System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TKey, TValue>>
        {
            private RedBlackTree<TKey, TValue> _tree;
            private int _version;
            private Node _currentNode;
            private bool _done;

            internal Enumerator(RedBlackTree<TKey, TValue> tree)
            {
                _tree = tree;
                Reset();
            }

            public System.Collections.Generic.KeyValuePair<TKey, TValue> Current
            {
                get
                {
                    if (_currentNode == null)
                    {
                        throw new InvalidOperationException();
                    }

                    return new System.Collections.Generic.KeyValuePair<TKey, TValue>(_currentNode.Key, _currentNode.Value);
                }
            }

            public void Dispose()
            {
                _tree = null;
                _currentNode = null;
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }

            public bool MoveNext()
            {
                if (_done)
                {
                    return false;
                }

                if (_currentNode == null)
                {
                    // As in the key enumerator, the version is captured on the first MoveNext.
                    _version = _tree._version;
                    _currentNode = _tree.FindLeftmostNode();
                }
                else
                {
                    if (_version != _tree._version)
                    {
                        throw new InvalidOperationException();
                    }

                    _currentNode = FindNextNode(_currentNode);
                }

                if (_currentNode == null)
                {
                    _done = true;
                    return false;
                }

                return true;
            }

            public void Reset()
            {
                _currentNode = null;
                _done = false;
            }
        }

        #endregion ICollection<T> and IEnumerable<T> Members

        #region Cloning

        /// <summary>
        /// Builds a new tree with its own nodes in the same shape and colors. Keys and values
        /// themselves are assigned, not copied.
        /// </summary>
        public RedBlackTree<TKey, TValue> Clone()
        {
            return new RedBlackTree<TKey, TValue>(this);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }

        #endregion Cloning
    }
}

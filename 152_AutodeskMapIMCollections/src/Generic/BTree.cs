using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;

using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// Implementation of the generic collections based on
    /// <a href="http://en.wikipedia.org/wiki/B-tree">B-tree</a> data structure.
    /// </summary>
    /// <remarks>
    /// B-tree for efficient memory use. Node will have minimum
    /// 'order / 2', maximum 'order' children and 'order / 2 - 1', 'order - 1'
    /// items, respectively. Node items and children will be allocated when the
    /// node is created. That will achieve better memory locality and will
    /// introduce fewer number of new operators.
    /// </remarks>
    [DebuggerDisplay("Count: {Count}")]
    [DebuggerTypeProxy(typeof(KeyValuePairEnumarableDebugView<,>))]
    public sealed class BTree<TKey, TValue> : ITbDictionary<TKey, TValue>,
        ICloneable
    {
        #region Constants

        /// <summary>
        /// Default value for the B-Tree order is used when order is not
        /// specified in constructor.
        /// </summary>
        private const int DEFAULT_ORDER = 32;

        #endregion

        #region Private variables
        /// <summary>
        /// B-Tree maximum number of items.
        /// </summary>
        private readonly int maxNumOfItems;

        /// <summary>
        /// B-Tree minimum number of items.
        /// </summary>
        private readonly int minNumOfItems;

        /// <summary>
        /// Comparer interface used for comparing and sorting keys.
        /// </summary>
        private readonly IComparer<TKey> comparer;

        /// <summary>
        /// Number of key-value pairs in the B-Tree.
        /// </summary>
        private int count;

        /// <summary>
        /// Root node of the B-Tree.
        /// </summary>
        private Node root;

        /// <summary>
        /// Keys collection for the B-Tree if requested.
        /// </summary>
        private KeysCollection keys;

        /// <summary>
        /// Values collection for the B-Tree if requested.
        /// </summary>
        private ValuesCollection values;

        /// <summary>
        /// Changes version used to detecte changes in enumeration methods.
        /// </summary>
        private int version = Int32.MinValue;
        #endregion

        #region Overriden and private constructors
        /// <summary>
        /// Creates new instance of the B-Tree class.
        /// </summary>
        /// <param name="comparer">
        /// Comparer interface used for comparing keys.
        /// </param>
        [DelegationMethod]
        public BTree(IComparer<TKey> comparer)
            : this(comparer, DEFAULT_ORDER)
        {
        }

        /// <summary>
        /// Creates new instance of the B-Tree class.
        /// </summary>
        /// <param name="comparer">
        /// Comparer interface used for comparing keys.
        /// </param>
        /// <param name="order">
        /// B-Tree order.
        /// </param>
        public BTree(IComparer<TKey> comparer, int order)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }
            //
            // Order must be in the range from 3 to Int32.MaxValue / 2.
            //
            if (order < 3 || order > Int32.MaxValue >> 1)
            {
                throw new ArgumentOutOfRangeException("order");
            }
            //
            // Maximum number of items is one less than tree order.
            // Minimum number of items in nodes other than root node is half the
            // order minus one. Root node can have the minimum number of items
            // equal to zero. Because of the constraints of the B-Tree the
            // following holds. For B-Tree order 3, there can be only two
            // items per B-Tree node. For B-Tree order 4, minimum number of
            // items is also 1, while for order 5, minimum number of items
            // becomes 2.
            //
            this.maxNumOfItems = order - 1;
            // Example: order 32 gives 31 and 15, order 4 gives 3 and 1, and order 5 gives 4 and 2.
            // The lower bound of 3 keeps this at least 1, and 2 * min never exceeds max, which the
            // merge in RemoveEntry relies on.
            this.minNumOfItems = this.maxNumOfItems >> 1;
            // The root is never null. An empty tree is an empty leaf root, which FindEntry and the
            // enumerator detect through ItemCount.
            this.root = new Node(this.maxNumOfItems);
            this.comparer = comparer;
        }

        /// <summary>
        /// Cloning contructor of the B-Tree class.
        /// </summary>
        /// <param name="tree">The instance to clone.</param>
        private BTree(BTree<TKey, TValue> tree)
        {
            maxNumOfItems = tree.maxNumOfItems;
            minNumOfItems = tree.minNumOfItems;
            comparer = tree.comparer;
            count = tree.count;
            // The clone gets its own nodes. It starts without key and value views and with its own
            // version counter.
            root = CloneSubtree(tree.root, null);
        }
        #endregion

        #region Finding nodes or indices of specified keys in B-Tree
        /// <summary>
        /// Finds specified key in the B-Tree.
        /// </summary>
        /// <param name="key">
        /// Key to search.
        /// </param>
        /// <param name="node">
        /// Node containing or being closest parent to searched key.
        /// </param>
        /// <param name="index">
        /// Index of the item inside node items buffer containing or being
        /// closest parent to searched key.
        /// </param>
        /// <returns>
        /// Indicator if the key is found or not.
        /// </returns>
        /// <remarks>
        /// FindEntry method performs binary search on the node items.
        /// </remarks>
        private bool FindEntry(TKey key, out Node node, out int index)
        {
            //
            // Search starts at the top of three with root node.
            //
            node = root;
            //
            // Is the B-Tree empty? Trivial case.
            //
            if (node.ItemCount == 0)
            {
                index = 0;
                return false;
            }
            //
            // Binary search, level by level.
            //
            for ( ; ; )
            {
                //
                // lower (c) and upper (d) indices into node item buffer.
                //
                int c = 0;
                // Non-root nodes hold at least minNumOfItems items, which is at least 1 for any
                // allowed order, and an empty root was handled above, so d is never negative.
                int d = node.ItemCount - 1;
                //
                // Calculate initial index.
                //
                index = d >> 1;
                // Binary search within one node. When the key is absent, index ends at the number
                // of items smaller than the key, which is both the insertion slot and the child
                // slot to descend into. Example with items [10,20,30]: 25 ends at index 2 and 35
                // at index 3.
                for ( ; ; )
                {
                    int x = comparer.Compare(key, node.Items[index].Key);
                    if (x > 0)
                    {
                        c = index + 1;
                    }
                    else if (x < 0)
                    {
                        d = index - 1;
                    }
                    else
                    {
                        // The match may be in an internal node; index then names the item itself.
                        return true;
                    }
                    if (c > d)
                    {
                        // The last probe was smaller than the key, so the slot is one to the right
                        // of it.
                        if (x > 0)
                        {
                            index++;
                        }
                        break;
                    }
                    else
                    {
                        index = (c + d) >> 1;
                    }
                }
                // A leaf without a match: node and index give where the key would be inserted.
                if (node.Children == null)
                {
                    return false;
                }
                //
                // Go to the next lower level.
                //
                node = node.Children[index];
            }
        }

        /// <summary>
        /// Finds specified key in the B-Tree.
        /// </summary>
        /// <param name="key">
        /// Key to search.
        /// </param>
        /// <param name="node">
        /// Node containing or being closest parent to searched key.
        /// </param>
        /// <param name="index">
        /// Index of the item inside node items buffer containing or being
        /// closest parent to searched key.
        /// </param>
        /// <param name="indexInParentNode">
        /// Index inside parent node or how the closest parent node was reached
        /// when finding searched for key.
        /// </param>
        /// <returns>
        /// Indicator if the key is found or not.
        /// </returns>
        /// <remarks>
        /// Differs from the prvious method by knowing the index inside the
        /// parent node when key is not found.
        /// </remarks>
        private bool FindEntry(TKey key, out Node node, out int index,
            out int indexInParentNode)
        {
            //
            // Search starts at the top of three with root node.
            //
            node = root;
            // Int32.MinValue stays when the key is found in, or would go into, the root, which has
            // no parent slot.
            indexInParentNode = Int32.MinValue;
            //
            // Is the B-Tree empty? Trivial case.
            //
            if (node.ItemCount == 0)
            {
                index = 0;
                return false;
            }
            //
            // Binary search, level by level.
            //
            for ( ; ; )
            {
                //
                // lower (c) and upper (d) indices into node item buffer.
                //
                int c = 0;
                int d = node.ItemCount - 1;
                //
                // Calculate initial index.
                //
                index = d >> 1;
                for ( ; ; )
                {
                    int x = comparer.Compare(key, node.Items[index].Key);
                    if (x > 0)
                    {
                        c = index + 1;
                    }
                    else if (x < 0)
                    {
                        d = index - 1;
                    }
                    else
                    {
                        return true;
                    }
                    if (c > d)
                    {
                        if (x > 0)
                        {
                            index++;
                        }
                        break;
                    }
                    else
                    {
                        index = (c + d) >> 1;
                    }
                }
                if (node.Children == null)
                {
                    return false;
                }
                node = node.Children[index];
                // Slot of the child just entered. It is valid only for the final node; callers
                // that move further up rescan the parent.
                indexInParentNode = index;
            }
        }
        #endregion

        #region Inserting and creating new items in B-Tree
        /// <summary>
        /// Tries to insert new item into the B-Tree.
        /// </summary>
        /// <param name="key">
        /// Key of the item to insert.
        /// </param>
        /// <param name="value">
        /// Value of the item to insert.
        /// </param>
        /// <param name="node">
        /// Node containing or being closest parent to searched key.
        /// </param>
        /// <param name="index">
        /// Index of the item inside node items buffer containing or being
        /// closest parent to searched key.
        /// </param>
        /// <returns>
        /// Indicator if the item is inserted into the B-Tree or not.
        /// </returns>
        /// <remarks>
        /// New item is inserted into the leaf node. When the node is full,
        /// items are shifted into a sibling node having free space; otherwise
        /// the node is split and the split continues towards the root.
        /// </remarks>
        private bool TryCreateEntry(TKey key, TValue value, out Node node,
            out int index)
        {
            // Inserts into the leaf found by FindEntry, then walks up while nodes are full. At
            // each level it first tries a rotation through the parent into a left or right sibling
            // with room, which avoids creating a node. Only when both neighbours are full or
            // absent does it split. The out parameters end up naming the slot that holds the new
            // key, wherever the cascade left it.
            int indexInParentNode;

            // On a duplicate key nothing changes, and node and index point at the existing entry;
            // the indexer setter uses them to overwrite the value in place.
            if (FindEntry(key, out node, out index, out indexInParentNode))
            {
                return false;
            }
            // createItem and createChild are the pending item and the child to its right, which
            // must go into currentNode at currentIndex. On the first pass the child is null. After
            // a split they become the separator and the new right-hand node.
            Node.KeyValue createItem = new Node.KeyValue(key, value);
            Node createChild = null;
            Node currentNode = node;
            int currentIndex = index;
            // Stays true while the pending item is still the caller's key. Once SplitNode places
            // that key, node and index are final and later levels must not overwrite them.
            bool newItemIsOriginalItem = true;
            // True only on the first pass, where currentNode is the leaf from FindEntry. Every
            // later pass works on an internal node and must move children together with items.
            bool originalItemIsInLeafNode = true;
            for ( ; ; )
            {
                //
                // Check if there is a room for new item in the B-Tree node.
                // Second check is for the root B-Tree node.
                //
                if (currentNode.ItemCount < maxNumOfItems)
                {
                    InsertIntoNode(
                        currentNode,
                        originalItemIsInLeafNode,
                        currentIndex,
                        createItem,
                        createChild
                        );
                    // At the leaf, node and index from FindEntry already name the inserted slot.
                    // On higher levels they are updated only if the pending item is the caller's
                    // own key, which rose unchanged.
                    if (!originalItemIsInLeafNode && newItemIsOriginalItem)
                    {
                        node = currentNode;
                        index = currentIndex;
                    }
                    count++;
                    // Every successful change bumps version, so an enumerator that has already
                    // returned an item throws on its next MoveNext.
                    version++;
                    return true;
                }
                Node parentNode = currentNode.Parent;
                // Only a full root splits this way. It is the only place the tree gains a level,
                // so all leaves stay at the same depth.
                if (parentNode == null)
                {
                    //
                    // We are about to split root node of the B-Tree. New B-Tree
                    // root will have two children (and one item) at the
                    // end of operation.
                    //
                    root = new Node(maxNumOfItems);
                    // The root keeps half its items: with order 32 a full root holds 31, so 15
                    // stay.
                    SplitNode(
                        currentNode,
                        originalItemIsInLeafNode,
                        currentNode.ItemCount >> 1,
                        currentIndex,
                        createItem,
                        createChild,
                        ref newItemIsOriginalItem,
                        ref node,
                        ref index,
                        out createItem,
                        out createChild
                        );
                    // The separator returned by the split is the single item of the new root, with
                    // the old root left of it and the new node right of it.
                    root.Items[0] = createItem;
                    if (newItemIsOriginalItem)
                    {
                        node = root;
                        index = 0;
                    }
                    // Sized to the order (maxNumOfItems + 1), the same size every internal node
                    // uses.
                    root.Children = new Node[maxNumOfItems + 1];
                    root.Children[0] = currentNode;
                    currentNode.Parent = root;
                    root.Children[1] = createChild;
                    createChild.Parent = root;
                    root.ItemCount = 1;
                    count++;
                    version++;
                    return true;
                }
                Node[] siblings = parentNode.Children;
                // On the first pass indexInParentNode comes from FindEntry. On higher levels,
                // currentNode's slot is found by scanning the parent's ItemCount + 1 children by
                // reference.
                if (!originalItemIsInLeafNode)
                {
                    //
                    // Not a leaf node so its index into parent node buffer
                    // has to be searched.
                    //
                    int i = 0;
                    int c = parentNode.ItemCount + 1;
                    while (i < c)
                    {
                        if (Object.ReferenceEquals(currentNode, siblings[i]))
                        {
                            indexInParentNode = i;
                            break;
                        }
                        i++;
                    }
                }
                //
                // Find closest left sibling node having space for new item.
                //
                Node leftSibling = null;
                // Slot 0 has no left neighbour inside this parent; rotations never cross to a
                // different parent.
                if (indexInParentNode != 0)
                {
                    leftSibling = siblings[indexInParentNode - 1];
                    // Left rotation: the parent separator moves to the end of the left sibling,
                    // and the smallest item of currentNode rises to replace it. The new item takes
                    // the freed place, so currentNode keeps its count. For an internal node, the
                    // old leftmost child of currentNode travels with the separator.
                    if (leftSibling.ItemCount < maxNumOfItems)
                    {
                        //
                        // There is a room in the left sibling node for new
                        // item. Insert new item into current node by pushing
                        // the smallest item in the current node into left
                        // sibling.
                        //
                        InsertIntoNode(
                            leftSibling,
                            originalItemIsInLeafNode,
                            leftSibling.ItemCount,
                            parentNode.Items[indexInParentNode - 1],
                            (originalItemIsInLeafNode ?
                            null :
                            currentNode.Children[0])
                            );
                        // Inserting at slot 0 means the new item is smaller than everything in
                        // currentNode but larger than the separator that just moved left. It
                        // therefore becomes the separator itself, and its right child becomes
                        // currentNode's leftmost child.
                        if (currentIndex == 0)
                        {
                            parentNode.Items[indexInParentNode - 1] = createItem;
                            if (!originalItemIsInLeafNode)
                            {
                                currentNode.Children[0] = createChild;
                                createChild.Parent = currentNode;
                            }
                            if (newItemIsOriginalItem)
                            {
                                node = parentNode;
                                index = indexInParentNode - 1;
                            }
                        }
                        else
                        {
                            // Example: currentNode [40,50,60] and 55 at currentIndex 2. 40 becomes
                            // the separator, 50 shifts to slot 0 and 55 goes to slot 1, giving
                            // [50,55,60].
                            parentNode.Items[indexInParentNode - 1] =
                                currentNode.Items[0];
                            if (originalItemIsInLeafNode)
                            {
                                int j = 0;
                                while (j < currentIndex - 1)
                                {
                                    currentNode.Items[j] = currentNode.Items[j + 1];
                                    j++;
                                }
                                currentNode.Items[currentIndex - 1] = createItem;
                            }
                            else
                            {
                                int j = 0;
                                while (j < currentIndex - 1)
                                {
                                    currentNode.Items[j] = currentNode.Items[j + 1];
                                    currentNode.Children[j] = currentNode.Children[j + 1];
                                    j++;
                                }
                                // Children shift with the items. Child 0 already went to the left
                                // sibling, so the pending child lands right of the new item at
                                // currentIndex.
                                currentNode.Children[currentIndex - 1] =
                                    currentNode.Children[currentIndex];
                                currentNode.Items[currentIndex - 1] = createItem;
                                currentNode.Children[currentIndex] = createChild;
                                createChild.Parent = currentNode;
                            }
                            if (newItemIsOriginalItem)
                            {
                                node = currentNode;
                                index = currentIndex - 1;
                            }
                        }
                        count++;
                        version++;
                        return true;
                    }
                }
                Node rightSibling = null;
                if (indexInParentNode != parentNode.ItemCount)
                {
                    rightSibling = siblings[indexInParentNode + 1];
                    // Right rotation: the parent separator moves to the front of the right
                    // sibling. The largest item of currentNode, or the new item itself, rises to
                    // replace it.
                    if (rightSibling.ItemCount < maxNumOfItems)
                    {
                        // Appending after the last item means the new item is the largest. It
                        // becomes the separator, and its child becomes the right sibling's
                        // leftmost child.
                        if (currentIndex == currentNode.ItemCount)
                        {
                            // Called as for a leaf so that only items shift. Children are shifted
                            // by hand below because the incoming child must go to slot 0, which
                            // InsertIntoNode does not place.
                            InsertIntoNode(
                                rightSibling,
                                true,
                                0,
                                parentNode.Items[indexInParentNode],
                                null
                                );
                            if (!originalItemIsInLeafNode)
                            {
                                int j = rightSibling.ItemCount;
                                while (j > 0)
                                {
                                    rightSibling.Children[j] =
                                        rightSibling.Children[j - 1];
                                    j--;
                                }
                                rightSibling.Children[0] = createChild;
                                createChild.Parent = rightSibling;
                            }
                            parentNode.Items[indexInParentNode] = createItem;
                            if (newItemIsOriginalItem)
                            {
                                node = parentNode;
                                index = indexInParentNode;
                            }
                        }
                        else
                        {
                            // Same item-only insert as above; the child moved here is
                            // currentNode's last child.
                            InsertIntoNode(
                                rightSibling,
                                true,
                                0,
                                parentNode.Items[indexInParentNode],
                                null
                                );
                            if (!originalItemIsInLeafNode)
                            {
                                int i = rightSibling.ItemCount;
                                while (i > 0)
                                {
                                    rightSibling.Children[i] =
                                        rightSibling.Children[i - 1];
                                    i--;
                                }
                                // currentNode's last child sits right of the item moving up, so it
                                // becomes the right sibling's leftmost child.
                                Node child = currentNode.Children[currentNode.ItemCount];
                                rightSibling.Children[0] = child;
                                child.Parent = rightSibling;
                            }
                            parentNode.Items[indexInParentNode] =
                                currentNode.Items[currentNode.ItemCount - 1];
                            if (originalItemIsInLeafNode)
                            {
                                // Example: currentNode [40,50,60] and 45 at currentIndex 1. 60
                                // rises to the parent, 50 shifts to slot 2 and 45 fills slot 1,
                                // giving [40,45,50].
                                int i = currentNode.ItemCount - 1;
                                while (i > currentIndex)
                                {
                                    currentNode.Items[i] = currentNode.Items[i - 1];
                                    i--;
                                }
                                currentNode.Items[currentIndex] = createItem;
                            }
                            else
                            {
                                int i = currentNode.ItemCount - 1;
                                while (i > currentIndex)
                                {
                                    currentNode.Items[i] = currentNode.Items[i - 1];
                                    currentNode.Children[i + 1] = currentNode.Children[i];
                                    i--;
                                }
                                currentNode.Items[currentIndex] = createItem;
                                currentNode.Children[currentIndex + 1] = createChild;
                                createChild.Parent = currentNode;
                            }
                            if (newItemIsOriginalItem)
                            {
                                node = currentNode;
                                index = currentIndex;
                            }
                        }
                        count++;
                        version++;
                        return true;
                    }
                }
                //
                // Split node is needed.
                //
                int itemsToKeep = currentNode.ItemCount >> 1;
                // At either end of the parent only one neighbour exists, so a plain two-way split
                // is done.
                if (leftSibling == null || rightSibling == null)
                {
                    //
                    // Two children instead of three. Encountered when
                    // optimization is not possible due node boundaries (B-Tree
                    // optimization works within parent node only).
                    //
                    SplitNode(
                        currentNode,
                        originalItemIsInLeafNode,
                        itemsToKeep,
                        currentIndex,
                        createItem,
                        createChild,
                        ref newItemIsOriginalItem,
                        ref node,
                        ref index,
                        out createItem,
                        out createChild
                        );
                }
                else
                {
                    //
                    // Three children: current node and its sibling (possibly
                    // both) are full, left sibling and right sibling.
                    //
                    // Adjust new item count to be less than in a regular case.
                    //
                    int itemsToKeepEx = (currentNode.ItemCount + 1) / 3;
                    int i;
                    if (index <= itemsToKeep)
                    {
                        //
                        // Items should be cascaded left direction (current ->
                        // leftSibling -> parent -> createItem).
                        //
                        SplitNode(
                            currentNode,
                            originalItemIsInLeafNode,
                            itemsToKeepEx,
                            currentIndex,
                            createItem,
                            createChild,
                            ref newItemIsOriginalItem,
                            ref node,
                            ref index,
                            out createItem,
                            out createChild
                            );
                        // Items are moved up by itemsToKeepEx slots to make room at the front; i
                        // starts one past the last filled slot after the move.
                        i = currentNode.ItemCount + itemsToKeepEx;
                        if (originalItemIsInLeafNode)
                        {
                            while (--i >= itemsToKeepEx)
                            {
                                currentNode.Items[i] = currentNode.Items[i - itemsToKeepEx];
                            }
                            // The old separator fills the slot just below the moved items, and the
                            // left sibling's last itemsToKeepEx - 1 items fill the rest. Counting
                            // the new separator taken below, the left sibling loses itemsToKeepEx
                            // items.
                            currentNode.Items[i] = parentNode.Items[indexInParentNode - 1];
                            while (--i >= 0)
                            {
                                // Vacated slots in the left sibling are reset so that slots past
                                // ItemCount stay default.
                                currentNode.Items[i] = leftSibling.Items[--leftSibling.ItemCount];
                                leftSibling.Items[leftSibling.ItemCount] =
                                    default(Node.KeyValue);
                            }
                            currentNode.ItemCount += itemsToKeepEx;
                            parentNode.Items[indexInParentNode - 1] = leftSibling.Items[--leftSibling.ItemCount];
                            leftSibling.Items[leftSibling.ItemCount] = default(Node.KeyValue);
                        }
                        else
                        {
                            // For internal nodes the last child moves too. The child right of the
                            // old separator is the left sibling's last child.
                            currentNode.Children[i] = currentNode.Children[currentNode.ItemCount];
                            while (--i >= itemsToKeepEx)
                            {
                                currentNode.Items[i] = currentNode.Items[i - itemsToKeepEx];
                                currentNode.Children[i] = currentNode.Children[i - itemsToKeepEx];
                            }
                            currentNode.Items[i] = parentNode.Items[indexInParentNode - 1];
                            Node child = leftSibling.Children[leftSibling.ItemCount];
                            currentNode.Children[i] = child;
                            child.Parent = currentNode;
                            leftSibling.Children[leftSibling.ItemCount] = null;
                            while (--i >= 0)
                            {
                                currentNode.Items[i] = leftSibling.Items[--leftSibling.ItemCount];
                                leftSibling.Items[leftSibling.ItemCount] =
                                    default(Node.KeyValue);
                                child = leftSibling.Children[leftSibling.ItemCount];
                                currentNode.Children[i] = child;
                                child.Parent = currentNode;
                                leftSibling.Children[leftSibling.ItemCount] = null;
                            }
                            currentNode.ItemCount += itemsToKeepEx;
                            parentNode.Items[indexInParentNode - 1] = leftSibling.Items[--leftSibling.ItemCount];
                            leftSibling.Items[leftSibling.ItemCount] = default(Node.KeyValue);
                        }
                    }
                    else
                    {
                        //
                        // Items should cascade into right direction (parent
                        // -> new node, rightSibling -> parent).
                        //
                        SplitNode(
                            currentNode,
                            originalItemIsInLeafNode,
                            currentNode.ItemCount - itemsToKeepEx,
                            currentIndex,
                            createItem,
                            createChild,
                            ref newItemIsOriginalItem,
                            ref node,
                            ref index,
                            out createItem,
                            out createChild
                            );
                        // Right-hand cascade: the split leaves ItemCount - itemsToKeepEx items in
                        // currentNode. The new node then takes the parent separator and the first
                        // itemsToKeepEx - 1 items of the right sibling, and the next item becomes
                        // the separator. With order 32 this gives 21, 20 and 21 items.
                        Node oldRightSibling = rightSibling;
                        if (originalItemIsInLeafNode)
                        {
                            createChild.Items[createChild.ItemCount++] =
                                parentNode.Items[indexInParentNode];
                            i = 0;
                            while (i + 1 < itemsToKeepEx)
                            {
                                createChild.Items[createChild.ItemCount++] =
                                    oldRightSibling.Items[i++];
                            }
                            parentNode.Items[indexInParentNode] =
                                oldRightSibling.Items[i++];
                            while (i < oldRightSibling.ItemCount)
                            {
                                // The target index is evaluated before i++, so each remaining item
                                // moves itemsToKeepEx slots down.
                                oldRightSibling.Items[i - itemsToKeepEx] =
                                    oldRightSibling.Items[i++];
                            }
                            for (i = 0; i < itemsToKeepEx; i++)
                            {
                                oldRightSibling.Items[--oldRightSibling.ItemCount] = default(Node.KeyValue);
                            }
                        }
                        else
                        {
                            createChild.Items[createChild.ItemCount++] =
                                parentNode.Items[indexInParentNode];
                            // The right sibling's first child belongs right of the old separator,
                            // which is now the last item in the new node.
                            Node child = oldRightSibling.Children[0];
                            createChild.Children[createChild.ItemCount] = child;
                            child.Parent = createChild;
                            i = 0;
                            while (i + 1 < itemsToKeepEx)
                            {
                                createChild.Items[createChild.ItemCount++] =
                                    oldRightSibling.Items[i++];
                                child = oldRightSibling.Children[i];
                                createChild.Children[createChild.ItemCount] = child;
                                child.Parent = createChild;
                            }
                            parentNode.Items[indexInParentNode] =
                                oldRightSibling.Items[i++];
                            while (i < oldRightSibling.ItemCount)
                            {
                                oldRightSibling.Children[i - itemsToKeepEx] =
                                    oldRightSibling.Children[i];
                                oldRightSibling.Items[i - itemsToKeepEx] =
                                    oldRightSibling.Items[i++];
                            }
                            // The loop only moves the child left of each item, so the right
                            // sibling's last child is moved here.
                            oldRightSibling.Children[i - itemsToKeepEx] =
                                oldRightSibling.Children[i];
                            for (i = 0; i < itemsToKeepEx; i++)
                            {
                                // Clears the tail child and item slots; ItemCount drops by
                                // itemsToKeepEx.
                                oldRightSibling.Children[oldRightSibling.ItemCount] = null;
                                oldRightSibling.Items[--oldRightSibling.ItemCount] = default(Node.KeyValue);
                            }
                        }
                    }
                }
                // The separator and new node from the split still have to go into the parent at
                // currentNode's slot. The loop ends at the latest when the root splits.
                currentNode = parentNode;
                originalItemIsInLeafNode = false;
                currentIndex = indexInParentNode;
            }
        }

        /// <summary>
        /// Inserts new item into the B-Tree node.
        /// </summary>
        /// <param name="node">
        /// Node where new item will be inserted.
        /// </param>
        /// <param name="nodeIsLeaf">
        /// Supplemental parameter for faster insert operations on B-Tree nodes.
        /// </param>
        /// <param name="index">
        /// Index inside node items buffer where item will be inserted.
        /// </param>
        /// <param name="item">
        /// Key-value pair to be inserted.
        /// </param>
        /// <param name="child">
        /// Child node to be inserted if any.
        /// </param>
        /// <remarks>
        /// Node insertion doesn't require node rebalancing.
        /// </remarks>
        private static void InsertIntoNode(Node node, bool nodeIsLeaf, int index,
            Node.KeyValue item, Node child)
        {
            // Requires a free slot (ItemCount < maxNumOfItems). Items from index upward move one
            // slot right. For internal nodes, child is placed right of item at index + 1 and
            // children 0 to index stay where they are. A caller that needs a new leftmost child
            // must set Children[0] itself.
            int i = node.ItemCount;
            // Passing true for an internal node shifts items only and leaves children untouched.
            // The sibling rotations in TryCreateEntry use this and place the child by hand.
            if (nodeIsLeaf)
            {
                while (i > index)
                {
                    // The target slot i is evaluated before --i, so each pass copies slot i - 1
                    // into slot i.
                    node.Items[i] = node.Items[--i];
                }
                node.Items[index] = item;
            }
            else
            {
                while (i > index)
                {
                    node.Items[i] = node.Items[i - 1];
                    // Same evaluation order: Children[i + 1] receives Children[i] before i is
                    // decremented.
                    node.Children[i + 1] = node.Children[i--];
                }
                node.Items[index] = item;
                node.Children[index + 1] = child;
                child.Parent = node;
            }
            node.ItemCount++;
        }

        /// <summary>
        /// Splits B-Tree node into new node.
        /// </summary>
        /// <param name="node">
        /// Node being split.
        /// </param>
        /// <param name="nodeIsLeaf">
        /// Supplemental parameter for handling items in B-Tree more effectively.
        /// </param>
        /// <param name="itemsToKeep">
        /// Number of items kept in the original node.
        /// </param>
        /// <param name="index">
        /// Index where new item will be inserted.
        /// </param>
        /// <param name="item">
        /// Key-value pair inserted in case of node overflow.
        /// </param>
        /// <param name="child">
        /// B-Tree child node to insert.
        /// </param>
        /// <param name="newItemIsOriginalItem">
        /// Indicates that original item value has been returned during the
        /// cascading node splits onto the parent node or a new root node for
        /// the B-Tree.
        /// </param>
        /// <param name="originalItemNode">
        /// Node containing original item in the recursive node splits.
        /// </param>
        /// <param name="originalItemIndex">
        /// Index inside node items buffer where original item will reside.
        /// </param>
        /// <param name="newItem">
        /// New item created to split node in two groups.
        /// </param>
        /// <param name="newNode">
        /// New node containing upper items in node items buffer.
        /// </param>
        /// <remarks>
        /// When node is split during the item insertion in the B-Tree, new node
        /// is created containing upper items in the node items buffer. When
        /// 'index' attribute is greater than 'itemsToKeep' attribute, then item
        /// is surely inserted into the new node. Otherwise if index is less or
        /// equal to 'itemsToKeep' attribute, new item is inserted into old node
        /// and the last item from the old node goes into the new node.
        /// </remarks>
        private void SplitNode(Node node, bool nodeIsLeaf, int itemsToKeep,
            int index, Node.KeyValue item, Node child, ref bool newItemIsOriginalItem,
            ref Node originalItemNode, ref int originalItemIndex,
            out Node.KeyValue newItem, out Node newNode)
        {
            // Splits a full node while placing item at index, keeping itemsToKeep items in the old
            // node. The item left between the two halves comes back in newItem for the caller to
            // insert into the parent, and newNode must go directly right of it. Example with order
            // 5 (4 items per node) and itemsToKeep 2 on [10,20,30,40]: inserting 35 at index 3
            // gives [10,20], 30 up, [35,40]; inserting 15 at index 1 gives [10,15], 20 up,
            // [30,40]; inserting 25 at index 2 gives [10,20], 25 up, [30,40].
            newNode = new Node(maxNumOfItems);
            // The new item lands in newNode. The old node gives up everything past slot
            // itemsToKeep, and its own item at itemsToKeep becomes the separator.
            if (index > itemsToKeep)
            {
                //
                // Newly inserted node goes into the upper part. Last item
                // from the original node will go into parent node.
                //
                if (nodeIsLeaf)
                {
                    int i = 0;
                    int j = itemsToKeep + 1;
                    while (j < index)
                    {
                        newNode.Items[i++] = node.Items[j];
                        // Vacated slots are reset to default so that slots at or past ItemCount
                        // never hold stale entries; CheckConstraints relies on this.
                        node.Items[j++] = default(Node.KeyValue);
                    }
                    // The first time the caller's own item is placed into a node, its position is
                    // final. The flag is cleared so that later levels leave originalItemNode and
                    // originalItemIndex alone.
                    if (newItemIsOriginalItem)
                    {
                        newItemIsOriginalItem = false;
                        originalItemNode = newNode;
                        originalItemIndex = i;
                    }
                    newNode.Items[i++] = item;
                    while (j < node.ItemCount)
                    {
                        newNode.Items[i++] = node.Items[j];
                        node.Items[j++] = default(Node.KeyValue);
                    }
                    newNode.ItemCount = i;
                }
                else
                {
                    newNode.Children = new Node[maxNumOfItems + 1];
                    // Child itemsToKeep + 1 sits right of the separator that goes up, so it
                    // becomes the leftmost child of newNode.
                    Node child2 = node.Children[itemsToKeep + 1];
                    node.Children[itemsToKeep + 1] = null;
                    newNode.Children[0] = child2;
                    child2.Parent = newNode;
                    int i = 0;
                    int j = itemsToKeep + 1;
                    while (j < index)
                    {
                        newNode.Items[i++] = node.Items[j];
                        node.Items[j++] = default(Node.KeyValue);
                        child2 = node.Children[j];
                        newNode.Children[i] = child2;
                        child2.Parent = newNode;
                        node.Children[j - 1] = null;
                    }
                    if (newItemIsOriginalItem)
                    {
                        newItemIsOriginalItem = false;
                        originalItemNode = newNode;
                        originalItemIndex = i;
                    }
                    newNode.Items[i++] = item;
                    // The inserted child holds keys just above item, so it goes directly right of
                    // item in newNode.
                    newNode.Children[i] = child;
                    child.Parent = newNode;
                    while (j < node.ItemCount)
                    {
                        newNode.Items[i++] = node.Items[j];
                        node.Items[j++] = default(Node.KeyValue);
                        child2 = node.Children[j];
                        newNode.Children[i] = child2;
                        child2.Parent = newNode;
                        node.Children[j - 1] = null;
                    }
                    newNode.ItemCount = i;
                }
                // ItemCount can be set before slot itemsToKeep is read because that slot still
                // holds the separator; the slot is cleared right after.
                node.ItemCount = itemsToKeep;
                //
                // Note that we take the last item in the old node and we
                // move it up.
                //
                newItem = node.Items[itemsToKeep];
                node.Items[itemsToKeep] = default(Node.KeyValue);
            }
            else if (index < itemsToKeep)
            {
                //
                // New item goes into old node and the last item from the
                // old node goes into the new node.
                //
                if (nodeIsLeaf)
                {
                    int i = 0;
                    int j = itemsToKeep;
                    while (j < node.ItemCount)
                    {
                        newNode.Items[i++] = node.Items[j];
                        node.Items[j++] = default(Node.KeyValue);
                    }
                    newNode.ItemCount = i;
                }
                else
                {
                    newNode.Children = new Node[maxNumOfItems + 1];
                    int i = 0;
                    int j = itemsToKeep;
                    while (j < node.ItemCount)
                    {
                        newNode.Items[i] = node.Items[j];
                        node.Items[j] = default(Node.KeyValue);
                        Node child2 = node.Children[j];
                        newNode.Children[i++] = child2;
                        child2.Parent = newNode;
                        node.Children[j++] = null;
                    }
                    // The last child moves along with the upper items, so the old node keeps
                    // children 0 to itemsToKeep - 1. The insert below then adds one more.
                    Node child3 = node.Children[j];
                    newNode.Children[i] = child3;
                    child3.Parent = newNode;
                    node.Children[j] = null;
                    newNode.ItemCount = i;
                }
                // ItemCount drops to itemsToKeep - 1 so that the InsertIntoNode call below brings
                // it back to itemsToKeep.
                node.ItemCount = itemsToKeep - 1;
                //
                // Note that we take the last item in the old node and we
                // move it up.
                //
                newItem = node.Items[itemsToKeep - 1];
                // Must run after newItem is read, because shifting right from index overwrites
                // slot itemsToKeep - 1.
                InsertIntoNode(node, nodeIsLeaf, index, item, child);
                if (newItemIsOriginalItem)
                {
                    newItemIsOriginalItem = false;
                    originalItemNode = node;
                    originalItemIndex = index;
                }
            }
            else
            {
                //
                // Old node is the same after splitting containing itemsToKeep
                // items. Upper items form new node.
                //
                if (nodeIsLeaf)
                {
                    // Here index equals itemsToKeep, so the new item itself is the separator. No
                    // item of the old node moves up, and the old node keeps exactly itemsToKeep
                    // items.
                    int i = 0;
                    int j = itemsToKeep;
                    while (j < node.ItemCount)
                    {
                        newNode.Items[i++] = node.Items[j];
                        node.Items[j++] = default(Node.KeyValue);
                    }
                    newNode.ItemCount = i;
                }
                else
                {
                    newNode.Children = new Node[maxNumOfItems + 1];
                    int i = 0;
                    // The inserted child holds keys between item and the first item moved to
                    // newNode, so it becomes newNode's leftmost child.
                    newNode.Children[0] = child;
                    child.Parent = newNode;
                    int j = itemsToKeep;
                    while (j < node.ItemCount)
                    {
                        newNode.Items[i] = node.Items[j];
                        node.Items[j] = default(Node.KeyValue);
                        Node child2 = node.Children[j + 1];
                        newNode.Children[++i] = child2;
                        child2.Parent = newNode;
                        node.Children[j++ + 1] = null;
                    }
                    node.Children[j] = null;
                    newNode.ItemCount = i;
                }
                node.ItemCount = itemsToKeep;
                newItem = item;
            }
        }
        #endregion
        #region Removing items from B-Tree
        /// <summary>
        /// Tries to remove item from the B-Tree.
        /// </summary>
        /// <param name="key">
        /// Key to search in the B-Tree.
        /// </param>
        /// <param name="item">
        /// Object representing key and value pair which is returned if the item
        /// is removed from the B-Tree.
        /// </param>
        /// <returns>
        /// Value indicating item's successful removal from the B-Tree.
        /// </returns>
        /// <remarks>
        /// When deleting item, three situations may occur:
        /// (1) If the item to delete is in a leaf node, it is simply removed
        /// from the leaf node. Perhaps this may result in underflow of the node
        /// causing its merging with the sibling.
        /// (2) Otherwise we swap the element (Key, Value) in the node with the
        /// neighbouring key that is always located in a leaf node.
        /// Subsequently we delete the element from the leaf node from which we
        /// took the item.
        /// (3) The last possible case is that a combination of (1) and (2)
        /// situations make the tree unbalanced, so we need to rebalance the
        /// tree.
        /// </remarks>
        private bool TryRemoveEntry(TKey key, out Node.KeyValue item)
        {
            Node node;
            int index;
            int indexInParentNode;

            if (!FindEntry(key, out node, out index, out indexInParentNode))
            {
                item = default(Node.KeyValue);
                return false;
            }
            // The entry is copied before RemoveEntry, which overwrites its slot.
            item = node.Items[index];
            RemoveEntry(node, index, indexInParentNode);
            return true;
        }

        /// <summary>
        /// Removes item from the B-Tree for the known leaf node and index inside
        /// leaf node.
        /// </summary>
        /// <param name="node">
        /// Node containing removed item.
        /// </param>
        /// <param name="index">
        /// Index inside node items buffer where item is contained.
        /// </param>
        /// <param name="indexInParentNode">
        /// Supplemental parameter in the B-Tree with parent node containing
        /// index where the current node is located. When the B-Tree is
        /// unbalanced, indexInParentNode parameter helps us find current node
        /// (it is somewhere in the children collection of its parent node).
        /// </param>
        private void RemoveEntry(Node node, int index, int indexInParentNode)
        {
            // An item in an internal node is replaced by a neighbouring key taken from a leaf. The
            // physical removal therefore always happens in a leaf, and the rebalancing loop below
            // starts at the bottom level.
            if (node.Children != null)//the node is not a leaf node
            {
                Node child = node.Children[index];
                // The choice depends only on the immediate left child. When it is at the minimum,
                // the successor (leftmost key of the right subtree) is used; otherwise the
                // predecessor (rightmost key of the left subtree). indexInParentNode is tracked on
                // the way down so the leaf's slot in its parent is known.
                if (child.ItemCount == minNumOfItems)
                {
                    //
                    // Items should be copied from the right subtree
                    // because child node is at the minimum level.
                    //
                    // Find the leftmost node in the right subtree.
                    // Leaf node will have zero index when finding
                    // leftmost node.
                    //
                    Node openNode = node.Children[index + 1];
                    Node leafNode = openNode;
                    // If the right child is itself a leaf its slot is index + 1; any deeper
                    // descent always takes slot 0.
                    indexInParentNode = index + 1;
                    while (leafNode.Children != null)
                    {
                        leafNode = leafNode.Children[0];
                        indexInParentNode = 0;
                    }
                    // The successor keeps the order: it is larger than every key left of this slot
                    // and smaller than the rest of the right subtree.
                    node.Items[index] = leafNode.Items[0];
                    node = leafNode;
                    index = 0;
                }
                else//child node is above the minimum level
                {
                    //
                    // Items from the left subtree should be
                    // copied up into upper node leaving minimum
                    // level for child nodes in left subtree intact.
                    //
                    // Find the rightmost node in the left subtree.
                    // Leaf node's ItemCount will be index when
                    // finding the rightmost node.
                    //
                    Node leafNode = child;
                    // For the predecessor, the slot is index if the left child is a leaf,
                    // otherwise the last child slot at each level.
                    indexInParentNode = index;
                    while (leafNode.Children != null)
                    {
                        indexInParentNode = leafNode.ItemCount;
                        leafNode = leafNode.Children[indexInParentNode];
                    }
                    node.Items[index] = leafNode.Items[leafNode.ItemCount - 1];
                    node = leafNode;
                    index = leafNode.ItemCount - 1;
                }
            }
            //
            // At this point we are sure that we are removing
            // items from the bottom level of the B-Tree.
            //
            RemoveFromNode(node, true, index);
            count--;
            version++;
            bool nodeIsLeaf = true;
            // Runs while the node underflows. The root may hold fewer than minNumOfItems items, so
            // reaching it ends the loop.
            while (node.ItemCount < minNumOfItems)
            {
                Node parentNode = node.Parent;
                if (parentNode == null)
                {
                    //
                    // Surface reached.
                    //
                    if (node.ItemCount == 0 && !nodeIsLeaf)
                    {
                        //
                        // Root node is empty, its only child becomes the
                        // new root.
                        //
                        root = node.Children[0];
                        root.Parent = null;
                    }
                    return;
                }
                Node[] siblings = parentNode.Children;
                // For a leaf, indexInParentNode is known from the search. After a merge moves up,
                // the slot is found by scanning the parent's children by reference.
                if (!nodeIsLeaf)
                {
                    //
                    // Not a leaf node. We need to find node in the children
                    // collection of its parent node.
                    //
                    int i = 0;
                    int c = parentNode.ItemCount + 1;
                    while (i < c)
                    {
                        if (Object.ReferenceEquals(node, siblings[i]))
                        {
                            indexInParentNode = i;
                            break;
                        }
                        i++;
                    }
                }
                //
                // Find closest left sibling node having more than minimum
                // number of items. Operation is linked with rebalancing the
                // B-Tree (according to the algorithm).
                //
                Node leftSibling;
                if (indexInParentNode == 0)
                {
                    //
                    // There are not left siblings.
                    //
                    leftSibling = null;
                }
                else
                {
                    leftSibling = parentNode.Children[indexInParentNode - 1];
                    // The left sibling can spare an item. The separator moves down to the front of
                    // node and the left sibling's last item moves up, so neither drops below the
                    // minimum and the parent keeps its count.
                    if (leftSibling.ItemCount > minNumOfItems)
                    {
                        if (nodeIsLeaf)
                        {
                            //
                            // Rebalance B-Tree by rotating clockwise. Left
                            // sibling is not under the minimum level.
                            //
                            InsertIntoNode(
                                node,
                                true,
                                0,
                                parentNode.Items[indexInParentNode - 1],
                                null
                                );
                        }
                        else
                        {
                            //
                            // Non-leaf node. We need to move up to three
                            // elements (item and two children).
                            //
                            InsertIntoNode(
                                node,
                                false,
                                0,
                                parentNode.Items[indexInParentNode - 1],
                                node.Children[0]
                                );
                            // InsertIntoNode placed the old leftmost child right of the separator;
                            // the left sibling's last child now becomes the leftmost child.
                            Node child = leftSibling.Children[leftSibling.ItemCount];
                            node.Children[0] = child;
                            child.Parent = node;
                        }
                        // The last item must be read before RemoveFromNode clears its slot.
                        parentNode.Items[indexInParentNode - 1] =
                            leftSibling.Items[leftSibling.ItemCount - 1];
                        RemoveFromNode(leftSibling, nodeIsLeaf, leftSibling.ItemCount - 1);
                        return;
                    }
                }
                //
                // Find right sibling
                //
                Node rightSibling;
                if (indexInParentNode == parentNode.ItemCount)
                {
                    //
                    // There are not right siblings.
                    //
                    rightSibling = null;
                }
                else
                {
                    rightSibling = parentNode.Children[indexInParentNode + 1];
                    // The right sibling can spare an item. This is the mirror image: the separator
                    // is appended to node and the right sibling's first item moves up.
                    if (rightSibling.ItemCount > minNumOfItems)
                    {
                        //
                        // Rebalance B-Tree by rotating counter-clockwise. Right
                        // sibling is not under the minimum level.
                        //
                        InsertIntoNode(
                            node,
                            nodeIsLeaf,
                            node.ItemCount,
                            parentNode.Items[indexInParentNode],
                            (nodeIsLeaf ? null : rightSibling.Children[0])
                            );
                        parentNode.Items[indexInParentNode] = rightSibling.Items[0];
                        if (nodeIsLeaf)
                        {
                            RemoveFromNode(rightSibling, nodeIsLeaf, 0);
                        }
                        else
                        {
                            // Removing slot 0 of an internal node shifts children from slot 2 down
                            // and keeps child 0. Child 1 is saved first and written into slot 0
                            // afterwards; the old child 0 has already moved to node.
                            Node child = rightSibling.Children[1];
                            RemoveFromNode(rightSibling, nodeIsLeaf, 0);
                            rightSibling.Children[0] = child;
                        }
                        return;
                    }
                }
                //
                // Merge child node into one of its siblings, preferrably left
                // sibling.
                //
                if (leftSibling != null)
                {
                    InsertIntoNode(
                        leftSibling,
                        nodeIsLeaf,
                        leftSibling.ItemCount,
                        parentNode.Items[indexInParentNode - 1],
                        (nodeIsLeaf ? null : node.Children[0])
                        );
                    // Each item carries its right child; node's leftmost child went with the
                    // separator.
                    for (int i = 0; i < node.ItemCount; i++)
                    {
                        InsertIntoNode(
                            leftSibling,
                            nodeIsLeaf,
                            leftSibling.ItemCount,
                            node.Items[i],
                            (nodeIsLeaf ? null : node.Children[i + 1])
                            );
                    }
                    // Removing separator indexInParentNode - 1 from an internal node drops child
                    // indexInParentNode, which is node itself.
                    RemoveFromNode(parentNode, false, indexInParentNode - 1);
                    node = parentNode;
                }
                else
                {
                    InsertIntoNode(
                        node,
                        nodeIsLeaf,
                        node.ItemCount,
                        parentNode.Items[indexInParentNode],
                        (nodeIsLeaf ? null : rightSibling.Children[0])
                        );
                    for (int i = 0; i < rightSibling.ItemCount; i++)
                    {
                        InsertIntoNode(
                            node,
                            nodeIsLeaf,
                            node.ItemCount,
                            rightSibling.Items[i],
                            (nodeIsLeaf ? null : rightSibling.Children[i + 1])
                            );
                    }
                    // Removing separator indexInParentNode drops child indexInParentNode + 1,
                    // which is the right sibling.
                    RemoveFromNode(parentNode, false, indexInParentNode);
                    node = parentNode;
                }
                // The parent lost one item and is checked next; from here on, children move with
                // items.
                nodeIsLeaf = false;
            }
        }

        /// <summary>
        /// Removes item from the B-Tree node.
        /// </summary>
        /// <param name="node">
        /// Node from which the item will be removed.
        /// </param>
        /// <param name="nodeIsLeaf">
        /// Supplemenral parameter for faster removing of the item from B-Tree
        /// nodes.
        /// </param>
        /// <param name="index">
        /// Index inside node items buffer for removed item.
        /// </param>
        private static void RemoveFromNode(Node node, bool nodeIsLeaf, int index)
        {
            // Removes the item at index and shifts later items left. For internal nodes it drops
            // child index + 1 and keeps child index. A caller that needs to drop child index must
            // restore that slot itself. Freed slots are reset so no stale entries stay referenced.
            node.ItemCount--;
            int i = index;
            if (nodeIsLeaf)
            {
                while (i < node.ItemCount)
                {
                    // The target slot is evaluated before ++i, so each pass copies slot i + 1 into
                    // slot i.
                    node.Items[i] = node.Items[++i];
                }
                node.Items[i] = default(Node.KeyValue);
            }
            else
            {
                while (i < node.ItemCount)
                {
                    node.Items[i] = node.Items[++i];
                    node.Children[i] = node.Children[i + 1];
                }
                node.Items[i++] = default(Node.KeyValue);
                node.Children[i] = null;
            }
        }
        #endregion

        #region Cloning B-Tree nodes
        /// <summary>
        /// Clones the B-Tree starting from the specified node in the B-Tree.
        /// </summary>
        /// <param name="node">
        /// Node from which cloning is started.
        /// </param>
        /// <param name="clonedParent">
        /// Reference to cloned parent node since cloned node needs to save
        /// parent into reference attribute for working correct.
        /// </param>
        /// <returns>
        /// Cloned node of the B-Tree.
        /// </returns>
        private Node CloneSubtree(Node node, Node clonedParent)
        {
            // Recursion depth equals the tree height. Items are copied as structs, so keys and
            // values of reference types are shared with the source tree while every node is new.
            // Leaves keep Children null.
            Node clone = new Node(maxNumOfItems);
            if (node.Children == null)
            {
                //
                // Curren node is leaf node.
                //
                int j = 0;
                while (j < node.ItemCount)
                {
                    clone.Items[j] = node.Items[j];
                    j++;
                }
            }
            else
            {
                clone.Children = new Node[maxNumOfItems + 1];
                int j = 0;
                while (j < node.ItemCount)
                {
                    clone.Items[j] = node.Items[j];
                    clone.Children[j] = CloneSubtree(node.Children[j], clone);
                    j++;
                }
                clone.Children[node.ItemCount] = CloneSubtree(node.Children[node.ItemCount], clone);
            }
            clone.ItemCount = node.ItemCount;
            // Parent points into the clone, never into the source tree.
            clone.Parent = clonedParent;
            return clone;
        }
        #endregion

        /// <summary>
        /// B-Tree node structure. Any node in the B-Tree is capable to hold up
        /// to the maximum number of items given at its construction.
        /// Additionally, it is not necesary to have to a children collection,
        /// since if the children collection is null, then the node is supposed
        /// to be a leaf node.
        /// </summary>
        /// <remarks>
        /// Node fields are not surrounded by properties for better performance.
        /// Node items and children are returned as raw arrays so no debugging
        /// code should be introduced to ensure memory (buffers) constraints and
        /// performances.
        /// </remarks>
        private class Node
        {
            #region Attributes
            /// <summary>
            /// Pointer to parent node in the B-Tree.
            /// </summary>
            public Node Parent;
            /// <summary>
            /// Array of node items. Allocated during node construction.
            /// </summary>
            public KeyValue[] Items;
            /// <summary>
            /// Array of node children. Allocated as needed.
            /// </summary>
            public Node[] Children;
            /// <summary>
            /// Number of items in the node.
            /// </summary>
            public Int32 ItemCount;
            #endregion

            /// <summary>
            /// Creates new instance of the Node class.
            /// </summary>
            /// <param name="maxNumberOfItems">
            /// Maximum number of items which can be hold in the node.
            /// </param>
            public Node(int maxNumberOfItems)
            {
                // Only Items is allocated here. Children stays null for leaves, and a node is a
                // leaf exactly when Children is null. Internal nodes get Children with
                // maxNumOfItems + 1 slots. Slots at or past ItemCount hold default values.
                Items = new KeyValue[maxNumberOfItems];
            }

            /// <summary>
            /// Key value pair as child class of the Node class.
            /// </summary>
            internal struct KeyValue
            {
                #region Attributes
                /// <summary>
                /// Key value.
                /// </summary>
                public readonly TKey Key;
                /// <summary>
                /// Item value.
                /// </summary>
                public TValue Value;
                #endregion

                /// <summary>
                /// Constructor for KeyValue structure.
                /// </summary>
                /// <param name="key">Key value.</param>
                /// <param name="value">Item value.</param>
                public KeyValue(TKey key, TValue value)
                {
                    // Key is readonly but Value is not, so the indexer setter can overwrite a
                    // value in place through the array element without moving the entry.
                    Key = key;
                    Value = value;
                }

                /// <summary>
                /// Converts the KeyValue struct instance into KeyValuePair
                /// struct.
                /// </summary>
                public KeyValuePair<TKey, TValue> ToKeyValuePair()
                {
                    return new KeyValuePair<TKey, TValue>(Key, Value);
                }
            }
        }

        /// <summary>
        /// Collection of keys from the B-Tree. Adding, clearing and removing
        /// items are delegated to the B-Tree itself.
        /// </summary>
        public class KeysCollection : ICollection<TKey>
        {
            #region Attributes
            /// <summary>
            /// Reference to the B-Tree.
            /// </summary>
            private readonly BTree<TKey, TValue> tree;
            #endregion

            /// <summary>
            /// Constructor of the KeysCollection class.
            /// </summary>
            /// <param name="tree">
            /// Reference to the B-Tree.
            /// </param>
            internal KeysCollection(BTree<TKey, TValue> tree)
            {
                this.tree = tree;
            }

            #region Implementation of ICollection
            /// <summary>
            /// Adds the key with default value into the B-Tree.
            /// </summary>
            /// <param name="item">Item.</param>
            [DelegationMethod]
            public void Add(TKey item)
            {
                // Adds the key with default(TValue). A key already present throws, as tree.Add
                // does.
                tree.Add(item, default(TValue));
            }

            /// <summary>
            /// Removes all items from the B-Tree.
            /// </summary>
            [DelegationMethod]
            public void Clear()
            {
                tree.Clear();
            }

            /// <summary>
            /// Checks if the collection contains the specified item.
            /// </summary>
            /// <param name="item">
            /// Item to check.
            /// </param>
            [DelegationMethod]
            public bool Contains(TKey item)
            {
                return tree.ContainsKey(item);
            }

            /// <summary>
            /// Copy collection items into the specified array starting from
            /// the spcified array index.
            /// </summary>
            /// <param name="array">
            /// Target array.
            /// </param>
            /// <param name="arrayIndex">
            /// Index from which copy is commenced.
            /// </param>
            [BlameCallerForException(typeof(IndexOutOfRangeException))]
            public void CopyTo(TKey[] array, int arrayIndex)
            {
                //
                // IndexOutOfRangeException will be thrown in case of too small array 
                //
                foreach (KeyValuePair<TKey, TValue> item in tree)
                {
                    // When the array is too small, elements before the failing index are already
                    // written.
                    array[arrayIndex++] = item.Key;
                }
            }

            /// <summary>
            /// Collection's count.
            /// </summary>
            [DelegationMethod]
            public Int32 Count
            {
                get
                {
                    return tree.Count;
                }
            }

            /// <summary>
            /// Collection's read-only indicator.
            /// </summary>
            [DelegationMethod]
            public Boolean IsReadOnly
            {
                get
                {
                    return tree.IsReadOnly;
                }
            }

            /// <summary>
            /// Removes the specified item from this collection (calls
            /// tree.Remove method).
            /// </summary>
            /// <param name="item">
            /// Item to remove.
            /// </param>
            [DelegationMethod]
            public bool Remove(TKey item)
            {
                return tree.Remove(item);
            }
            #endregion

            #region Implementation of IEnumerable
            /// <summary>
            /// Gets enumerator for the keys collection.
            /// </summary>
            public Enumerator GetEnumerator()
            {
                return new Enumerator(tree);
            }

            /// <summary>
            /// Gets enumerator for the keys collection.
            /// </summary>
            [DelegationMethod]
            IEnumerator<TKey> IEnumerable<TKey>.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Gets enumerator for the keys collection.
            /// </summary>
            [DelegationMethod]
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
            #endregion

            /// <summary>
            /// Specific enumerator for keys collection so no boxing occurs
            /// while enumerating items in the keys collection.
            /// </summary>
            public class Enumerator : IEnumerator<TKey>
            {
                #region Attributes
                /// <summary>
                /// Specific enumerator for keys collection does its job by
                /// delegating calls to the original enumerator.
                /// </summary>
                private readonly BTree<TKey, TValue>.Enumerator enumerator;
                #endregion

                #region Implementation of IEnumerator
                /// <summary>
                /// Constructor of the Enumerator class.
                /// </summary>
                /// <param name="tree">
                /// Reference to the B-Tree.
                /// </param>
                [DelegationMethod]
                internal Enumerator(BTree<TKey, TValue> tree)
                {
                    // Wraps the tree enumerator, so the same version checks and end-of-enumeration
                    // rules apply.
                    enumerator = tree.GetEnumerator();
                }

                /// <summary>
                /// Gets the current key value.
                /// </summary>
                [DelegationMethod]
                public TKey Current
                {
                    get
                    {
                        return enumerator.Current.Key;
                    }
                }

                /// <summary>
                /// Performes cleanup activity.
                /// </summary>
                [DelegationMethod]
                public void Dispose()
                {
                    enumerator.Dispose();
                }

                /// <summary>
                /// Gets the current key value.
                /// </summary>
                [DelegationMethod]
                Object IEnumerator.Current
                {
                    get
                    {
                        return Current;
                    }
                }

                /// <summary>
                /// Moves enumerator to next item.
                /// </summary>
                [DelegationMethod]
                public Boolean MoveNext()
                {
                    return enumerator.MoveNext();
                }

                /// <summary>
                /// Resets the enumerator to initial position.
                /// </summary>
                [DelegationMethod]
                public void Reset()
                {
                    enumerator.Reset();
                }
                #endregion
            }
        }

        /// <summary>
        /// Collection of values from the B-Tree. Collection is read-only so it
        /// doesn't have to allow adding, updating or removing items in the
        /// collection, except the B-Tree itself.
        /// </summary>
        public class ValuesCollection : ICollection<TValue>
        {
            #region Attributes
            /// <summary>
            /// Reference to the B-Tree.
            /// </summary>
            private readonly BTree<TKey, TValue> tree;
            #endregion

            /// <summary>
            /// Constructor of the ValuesCollection class.
            /// </summary>
            /// <param name="tree">
            /// Reference to the B-Tree.
            /// </param>
            internal ValuesCollection(BTree<TKey, TValue> tree)
            {
                this.tree = tree;
            }

            #region Implementation of ICollection
            /// <summary>
            /// Unsupported operation.
            /// </summary>
            /// <param name="item">Item.</param>
            public void Add(TValue item)
            {
                // Values change only through the tree, so the mutating calls throw.
                throw new NotSupportedException();
            }

            /// <summary>
            /// Unsupported operation.
            /// </summary>
            public void Clear()
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Checks if the collection contains the specified value.
            /// </summary>
            /// <param name="item">
            /// Value to check.
            /// </param>
            public bool Contains(TValue item)
            {
                // Linear scan in key order. For value types, item == null is always false, so the
                // Equals branch is taken.
                if (item == null)
                {
                    foreach (KeyValuePair<TKey, TValue> iter in tree)
                    {
                        if (iter.Value == null)
                        {
                            return true;
                        }
                    }
                    return false;
                }
                else
                {
                    foreach (KeyValuePair<TKey, TValue> iter in tree)
                    {
                        if (item.Equals(iter.Value))
                        {
                            return true;
                        }
                    }
                }
                return false;
            }

            /// <summary>
            /// Copy collection items into the specified array starting from
            /// the spcified array index.
            /// </summary>
            /// <param name="array">
            /// Target array.
            /// </param>
            /// <param name="arrayIndex">
            /// Index from which copy is commenced.
            /// </param>
            [BlameCallerForException(typeof(IndexOutOfRangeException))]
            public void CopyTo(TValue[] array, int arrayIndex)
            {
                //
                // IndexOutOfRangeException will be thrown in case of too small array 
                //
                foreach (KeyValuePair<TKey, TValue> item in tree)
                {
                    array[arrayIndex++] = item.Value;
                }
            }

            /// <summary>
            /// Collection's count.
            /// </summary>
            [DelegationMethod]
            public Int32 Count
            {
                get
                {
                    return tree.Count;
                }
            }

            /// <summary>
            /// Collection's read-only indicator.
            /// </summary>
            public Boolean IsReadOnly
            {
                get
                {
                    return true;
                }
            }

            /// <summary>
            /// Unsupported operation.
            /// </summary>
            public bool Remove(TValue item)
            {
                throw new NotSupportedException();
            }
            #endregion

            #region Implementation of IEnumerable
            /// <summary>
            /// Gets enumerator for the values collection.
            /// </summary>
            public Enumerator GetEnumerator()
            {
                return new Enumerator(tree);
            }

            /// <summary>
            /// Gets enumerator for the values collection.
            /// </summary>
            [DelegationMethod]
            IEnumerator<TValue> IEnumerable<TValue>.GetEnumerator()
            {
                return GetEnumerator();
            }

            /// <summary>
            /// Gets enumerator for the values collection.
            /// </summary>
            [DelegationMethod]
            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }
            #endregion

            /// <summary>
            /// Specific enumerator for values collection so no boxing occurs
            /// while enumerating items in the values collection.
            /// </summary>
            public class Enumerator : IEnumerator<TValue>
            {
                #region Attributes
                /// <summary>
                /// Specific enumerator for values collection does its job by
                /// delegating calls to the original enumerator.
                /// </summary>
                private readonly BTree<TKey, TValue>.Enumerator enumerator;
                #endregion

                #region Implementation of IEnumerator
                /// <summary>
                /// Constructor of the Enumerator class.
                /// </summary>
                /// <param name="tree">
                /// Reference to the B-Tree.
                /// </param>
                internal Enumerator(BTree<TKey, TValue> tree)
                {
                    enumerator = tree.GetEnumerator();
                }

                /// <summary>
                /// Gets the current value value.
                /// </summary>
                [DelegationMethod]
                public TValue Current
                {
                    get
                    {
                        return enumerator.Current.Value;
                    }
                }

                /// <summary>
                /// Performes cleanup activity.
                /// </summary>
                [DelegationMethod]
                public void Dispose()
                {
                    enumerator.Dispose();
                }

                /// <summary>
                /// Gets the current value value.
                /// </summary>
                [DelegationMethod]
                Object IEnumerator.Current
                {
                    get
                    {
                        return Current;
                    }
                }

                /// <summary>
                /// Moves enumerator to next item.
                /// </summary>
                [DelegationMethod]
                public Boolean MoveNext()
                {
                    return enumerator.MoveNext();
                }

                /// <summary>
                /// Resets the enumerator to initial position.
                /// </summary>
                [DelegationMethod]
                public void Reset()
                {
                    enumerator.Reset();
                }
                #endregion
            }
        }

        /// <summary>
        /// Enumerator of the B-Tree. Enumerator works internally with index
        /// B-Tree nodes.
        /// </summary>
        /// <remarks>
        /// Enumerator implements finite state machine. There are three states
        /// for the enumerator: initial (no explicit enumerator call yet),
        /// intermediate (enumerating over items in the b-tree) and final (move
        /// next goes past the last item in the b-tree). Find algorithm always
        /// starts at the root B-Tree node. But when enumerator is initialized
        /// the first time we descent through the index to the leaf-node
        /// containing first item in enumeration. After that function move next
        /// is just using 'currentNode', 'currentIndex' and 'indexInParentNode'
        /// members to move into upper or lower level of the B-Tree.
        /// </remarks>
        public sealed class Enumerator : IEnumerator<KeyValuePair<TKey, TValue>>
        {
            #region Attributes
            /// <summary>
            /// Reference to the B-Tree being enumerated.
            /// </summary>
            private BTree<TKey, TValue> tree;
            /// <summary>
            /// Stack for keeping track where we came in from the next upper
            /// level of the B-Tree.
            /// </summary>
            private Stack<int> indexInParentNode;
            /// <summary>
            /// Suplemenental member for detecting the 'initial' state of
            /// the enumeration.
            /// </summary>
            private Node currentNode;
            /// <summary>
            /// Current index into node items buffer.
            /// </summary>
            private int currentIndex;
            /// <summary>
            /// Item returned by the MoveNext method.
            /// </summary>
            private KeyValuePair<TKey, TValue> item;
            /// <summary>
            /// Version of the enumerator based on the number of modifications
            /// of the enumerated B-Tree. Supplemental member needed if
            /// enumeration is invalidated after MoveNext is called and
            /// enumerator is in intermediate state.
            /// </summary>
            private int version;
            #endregion

            #region Overriden constructor and implemenation of IEnumerator
            /// <summary>
            /// Constructor of the Enumerator class.
            /// </summary>
            /// <param name="tree">
            /// B-Tree to be enumerated.
            /// </param>
            internal Enumerator(BTree<TKey, TValue> tree)
            {
                // States: currentNode null with currentIndex 0 before the first MoveNext or after
                // Reset; currentNode null with currentIndex -1 after the end; tree null after
                // Dispose. The stack holds the child slot entered at each level above currentNode.
                this.tree = tree;
                indexInParentNode = new Stack<Int32>();
            }

            /// <summary>
            /// Gets the current item based on state of the enumerator.
            /// </summary>
            public KeyValuePair<TKey, TValue> Current {
                get {
                    if (currentNode == null)
                    {
                        if (tree == null)
                        {
                            throw new ObjectDisposedException(GetType().FullName);//if after dispose is called
                        }
                        else
                        {
                            //
                            // Called before the first MoveNext or after the
                            // enumeration has ended.
                            //
                            throw new InvalidOperationException();
                        }
                    }
                    return item;
                }
            }

            /// <summary>
            /// Performes cleanup activities.
            /// </summary>
            public void Dispose()
            {
                // After this, Current and MoveNext throw ObjectDisposedException.
                tree = null;
                indexInParentNode = null;
                currentNode = null;
            }

            /// <summary>
            /// Gets the current item based on state of the enumerator.
            /// </summary>
            [DelegationMethod]
            Object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            /// <summary>
            /// Moves the enumarator over the B-Tree. Three states:
            /// (1) First call into enumerator, i.e. initial state of
            ///     enumeration
            /// (2) Additonal calls into enumerator, i.e. intermediate state
            ///     of enumeration
            /// (3) And the last call into enumerator returns false since
            ///     we reached after the last item in the enumeration.
            /// </summary>
            public Boolean MoveNext()
            {
                // version is captured by the first MoveNext that returns an item. Changes before
                // that are not detected; changes after it make the next MoveNext throw.
                if (currentNode == null)
                {
                    //
                    // Initial or final state of the enumerator.
                    //
                    if (tree == null)
                    {
                        throw new ObjectDisposedException(GetType().FullName);//if after dispose is called
                    }
                    else if (currentIndex < 0)
                    {
                        //
                        // Final state of the enumerator.
                        //
                        throw new InvalidOperationException();
                    }
                    //
                    // Initial state of the enumerator (first step)
                    //
                    currentNode = tree.root;
                    // An empty tree goes straight into the final state, so a further MoveNext
                    // throws instead of returning false again.
                    if (currentNode.ItemCount == 0)
                    {
                        //
                        // B-Tree is empty. Go into final state of the enumerator.
                        //
                        currentNode = null;
                        currentIndex = -1;
                        item = default(KeyValuePair<TKey, TValue>);
                        return false;
                    }
                    //
                    // Initial state of the enumerator (second and last step)
                    //
                    while (currentNode.Children != null)
                    {
                        indexInParentNode.Push(0);
                        currentNode = currentNode.Children[0];
                    }
                    // currentIndex is 0 here, left from construction or Reset.
                    item = currentNode.Items[currentIndex].ToKeyValuePair();
                    version = tree.version;
                    return true;
                }
                //
                // Intermediate state of the enumerator.
                //
                if (version != tree.version)
                {
                    // Thrown after any change that bumps version, including the indexer setter
                    // replacing a value.
                    throw new InvalidOperationException();//EnumFailedVersion
                }
                if (currentNode.Children == null)
                {
                    //
                    // Current node is leaf node so enumerator is already on the
                    // bottom layer of the B-Tree.
                    //
                    if (++currentIndex < currentNode.ItemCount)
                    {
                        //
                        // Still enumerating over items in the same leaf node.
                        //
                        item = currentNode.Items[currentIndex].ToKeyValuePair();
                        return true;
                    }
                    else
                    {
                        //
                        // Keep ascending tree to come to next upper level.
                        // Loop is needed in case there are no more items in
                        // the upper node either.
                        //
                        do
                        {
                            // When a leaf is exhausted, the next key is the parent separator right
                            // of the child just left, and the popped slot names it. When the slot
                            // equals the parent's ItemCount, that child was the last one and the
                            // climb continues.
                            if (currentNode.Parent == null)
                            {
                                //
                                // Root reached, enumeration is finished.
                                //
                                currentNode = null;
                                currentIndex = -1;
                                item = default(KeyValuePair<TKey, TValue>);
                                return false;//we are done
                            }
                            currentNode = currentNode.Parent;
                            currentIndex = indexInParentNode.Pop();
                        }
                        while (currentIndex >= currentNode.ItemCount);
                        item = currentNode.Items[currentIndex].ToKeyValuePair();
                        return true;
                    }
                }
                else
                {
                    //
                    // Descent down in the tree.
                    //
                    currentNode = currentNode.Children[++currentIndex];
                    indexInParentNode.Push(currentIndex);
                    currentIndex = 0;
                    while (currentNode.Children != null)
                    {
                        indexInParentNode.Push(0);
                        currentNode = currentNode.Children[0];
                    }
                    item = currentNode.Items[currentIndex].ToKeyValuePair();
                    return true;
                }
            }

            /// <summary>
            /// Resets the enumerator into initial state.
            /// </summary>
            public void Reset()
            {
                // Returns to the initial state; version is captured again on the next MoveNext.
                indexInParentNode.Clear();
                currentNode = null;
                currentIndex = 0;
                item = default(KeyValuePair<TKey, TValue>);
            }
            #endregion
        }

        #region Implementation of the ITbDictionary<TKey, TValue> interface
        /// <summary>
        /// Gets the comparer for keys.
        /// </summary>
        public IComparer<TKey> Comparer
        {
            get
            {
                return comparer;
            }
        }

        /// <summary>
        /// Gets the B-Tree's order.
        /// </summary>
        public Int32 Order
        {
            get
            {
                return maxNumOfItems + 1;
            }
        }

        /// <summary>
        /// Puts the new item into the B-Tree if the key is not already in the
        /// B-Tree.
        /// </summary>
        /// <param name="key">
        /// Key object.
        /// </param>
        /// <param name="value">
        /// Value object which should be put into the B-Tree.
        /// </param>
        public Boolean Put(TKey key, TValue value)
        {
            Node node;
            int index;
            // Returns false on a duplicate key and leaves the stored value untouched, unlike the
            // indexer setter.
            return TryCreateEntry(key, value, out node, out index);
        }

        /// <summary>
        /// Deletes an item from the B-Tree and possibly rebalances the B-Tree.
        /// </summary>
        /// <param name="key">
        /// Key of the item to be deleted.
        /// </param>
        public void Delete(TKey key)
        {
            Node.KeyValue item;
            if (!TryRemoveEntry(key, out item))
            {
                // A missing key throws here, while Remove returns false instead.
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Gets value of the item specified by a key and deletes the
        /// item from the B-Tree.
        /// </summary>
        /// <param name="key">
        /// An object identifying the B-Tree item to be deleted.
        /// </param>
        /// <param name="value">
        /// Value of the deleted item.
        /// </param>
        /// <returns>
        /// True if retreive and delete operaion are successful, false otherwise.
        /// </returns>
        /// <remarks>
        /// Type of the deleted item is BTree's value parameter.
        /// </remarks>
        public Boolean GetAndRemove(TKey key, out TValue value)
        {
            Node.KeyValue item;
            bool result = TryRemoveEntry(key, out item);
            // On a miss, item is default, so value is default(TValue).
            value = item.Value;
            return result;
        }
        #endregion

        #region Implementation of the IDictionary<TKey, TValue> interface
        /// <summary>
        /// Adds a key-value pair to this collection.
        /// </summary>
        /// <param name="key">
        /// Item key.
        /// </param>
        /// <param name="value">
        /// Item value.
        /// </param>
        /// <remarks>
        /// Duplicate keys are not allowed in this function. In that case
        /// ArgumentOutOfRangeException is thrown.
        /// </remarks>
        public void Add(TKey key, TValue value)
        {
            Node node;
            int index;
            if (!TryCreateEntry(key, value, out node, out index))
            {
                throw new ArgumentOutOfRangeException("key");
            }
        }

        /// <summary>
        /// Gets whether the specified key is contained in the collection.
        /// </summary>
        /// <param name="key">
        /// The key to locate in the B-Tree.
        /// </param>
        public Boolean ContainsKey(TKey key)
        {
            Node node;
            int index;
            return FindEntry(key, out node, out index);
        }

        /// <summary>
        /// Gets an System.Collections.Generic.ICollection(T) containing
        /// the keys of the System.Collections.Generic.IDictionary(TKey,
        /// TValue).
        /// </summary>
        public KeysCollection Keys
        {
            get
            {
                if (keys == null)
                {
                    KeysCollection item = new KeysCollection(this);
                    // Concurrent first calls may each build a view, but only the first one stored
                    // is returned to everyone; the other instances are dropped.
                    if (Interlocked.CompareExchange(ref keys, item, null) == null)
                    {
                        return item;
                    }
                }
                return keys;
            }
        }

        /// <summary>
        /// Gets an System.Collections.Generic.ICollection(T) containing
        /// the keys of the System.Collections.Generic.IDictionary(TKey,
        /// TValue).
        /// </summary>
        [DelegationMethod]
        ICollection<TKey> IDictionary<TKey, TValue>.Keys
        {
            get
            {
                return Keys;
            }
        }

        /// <summary>
        /// Removes the item with the specified key from the collection.
        /// </summary>
        /// <param name="key">
        /// Item key.
        /// </param>
        /// <remarks>
        /// Collection is rebalanced after removal of an item.
        /// </remarks>
        public Boolean Remove(TKey key)
        {
            Node.KeyValue item;
            return TryRemoveEntry(key, out item);
        }

        /// <summary>
        /// Tries to get the value associated with the specified key.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <param name="value">Item value.</param>
        public Boolean TryGetValue(TKey key, out TValue value)
        {
            Node node;
            int index;
            if (FindEntry(key, out node, out index))
            {
                value = node.Items[index].Value;
                return true;
            }
            value = default(TValue);
            return false;
        }

        /// <summary>
        /// Gets an System.Collections.Generic.ICollection(T) containing
        /// the values in the System.Collections.Generic.IDictionary(TKey,
        /// TValue).
        /// </summary>
        public ValuesCollection Values
        {
            get
            {
                if (values == null)
                {
                    ValuesCollection item = new ValuesCollection(this);
                    if (Interlocked.CompareExchange(ref values, item, null) == null)
                    {
                        return item;
                    }
                }
                return values;
            }
        }

        /// <summary>
        /// Gets an System.Collections.Generic.ICollection(T) containing
        /// the values in the System.Collections.Generic.IDictionary(TKey,
        /// TValue).
        /// </summary>
        [DelegationMethod]
        ICollection<TValue> IDictionary<TKey, TValue>.Values
        {
            get
            {
                return Values;
            }
        }

        /// <summary>
        /// Gets or sets the value associated with the specified key.
        /// </summary>
        /// <param name="key">Item key.</param>
        /// <remarks>
        /// If key doesn't exist, it will be added.
        /// </remarks>
        public TValue this[TKey key] {
            [BlameCallerForException(typeof(KeyNotFoundException))]
            get {
                Node node;
                int index;
                if (FindEntry(key, out node, out index))
                {
                    return node.Items[index].Value;
                }
                else
                {
                    // A missing key throws; TryGetValue is the non-throwing form.
                    throw new KeyNotFoundException("value");
                }
            }
            set {
                Node node;
                int index;
                // A missing key is inserted, and TryCreateEntry counts it and bumps version. An
                // existing key has its value replaced in place, which also bumps version.
                if (!TryCreateEntry(key, value, out node, out index))
                {
                    node.Items[index].Value = value;
                    version++;
                }
            }
        }
        #endregion

        #region Implementation of the ICollection<KeyValuePair<TKey, TValue>> interface
        /// <summary>
        /// Adds a key-value pair to the dictionary.
        /// </summary>
        /// <param name="item">
        /// Key-value pair to add.
        /// </param>
        [DelegationMethod]
        public void Add(KeyValuePair<TKey, TValue> item)
        {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Removes all items from this collection.
        /// </summary>
        public void Clear()
        {
            // The old nodes are dropped rather than emptied. The key and value views stay valid
            // because they refer to the tree, not the root.
            root = new Node(maxNumOfItems);
            count = 0;
            version++;
        }

        /// <summary>
        /// Determines whether collection contains the specified item.
        /// </summary>
        /// <param name="item">
        /// Key-value pair to locate.
        /// </param>
        public Boolean Contains(KeyValuePair<TKey, TValue> item)
        {
            Node node;
            int index;
            if (!FindEntry(item.Key, out node, out index))
            {
                return false;
            }
            else
            {
                // A null value matches only a null stored value; otherwise Equals of the given
                // value decides.
                if (item.Value != null)
                {
                    return item.Value.Equals(node.Items[index].Value);
                }
                else
                {
                    return node.Items[index].Value == null;
                }
            }
        }

        /// <summary>
        /// Copy collection items into the specified array starting from
        /// the spcified array index.
        /// </summary>
        /// <param name="array">
        /// Target array.
        /// </param>
        /// <param name="arrayIndex">
        /// Index from which copy is commenced.
        /// </param>
        [BlameCallerForException(typeof(IndexOutOfRangeException))]
        public void CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
            //
            // IndexOutOfRangeException will be thrown in case of too small array 
            //
            foreach (KeyValuePair<TKey, TValue> item in this)
            {
                // Items arrive in ascending key order. When the array is too small, elements
                // before the failing index are already written.
                array[arrayIndex++] = item;
            }
        }

        /// <summary>
        /// Gets the number of key-value pairs contained in the collection.
        /// </summary>
        public int Count
        {
            get
            {
                return count;
            }
        }

        /// <summary>
        /// Read-only flag is always false here.
        /// </summary>
        public Boolean IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removes key-value pair from the collection.
        /// </summary>
        /// <param name="item">
        /// Key-value pair to remove.
        /// </param>
        /// <remarks>
        /// Collection is rebalanced after removal of an item.
        /// </remarks>
        public Boolean Remove(KeyValuePair<TKey, TValue> item)
        {
            Node node;
            int index;
            int indexInParentNode;
            if (FindEntry(item.Key, out node, out index, out indexInParentNode))
            {
                // If the key is present with a different value, the method returns false and the
                // tree is unchanged.
                if (item.Value == null ?
                    node.Items[index].Value == null :
                    item.Value.Equals(node.Items[index].Value))
                {
                    // A root node keeps Int32.MinValue from FindEntry. RemoveEntry never reads the
                    // slot for the root, because its underflow loop ends there.
                    if (node.Parent != null)
                    {
                        //
                        // Find index into children collection of the parent
                        // node. We need the info for rebalancing the B-Tree.
                        //
                        indexInParentNode = Int32.MinValue;
                        int i = 0;
                        int c = node.Parent.ItemCount + 1;
                        Node[] siblings = node.Parent.Children;
                        while (i < c)
                        {
                            if (Object.ReferenceEquals(node, siblings[i]))
                            {
                                indexInParentNode = i;
                                break;
                            }
                            i++;
                        }
                    }
                    RemoveEntry(node, index, indexInParentNode);
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region Implementation of the generic IEnumerable<KeyValuePair<TKey, TValue>> interface
        /// <summary>
        /// Gets enumerator for the B-Tree.
        /// </summary>
        /// <remarks>
        /// Enumerator is used instead of the iterator to speed up enumerating
        /// function and to simplify debugging.
        /// </remarks>
        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        /// <summary>
        /// Gets enumerator for the B-Tree.
        /// </summary>
        [DelegationMethod]
        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets enumerator for the B-Tree.
        /// </summary>
        [DelegationMethod]
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region Implementation of the ICloneable with additonal functions for checking constraints in the B-Tree
        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <remarks>
        /// All B-Tree items are cloned.
        /// </remarks>
        [DelegationMethod]
        public BTree<TKey, TValue> Clone()
        {
            return new BTree<TKey, TValue>(this);
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <remarks>
        /// All B-Tree items are cloned.
        /// </remarks>
        [DelegationMethod]
        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion
        #region B-Tree constraints
        /// <summary>
        /// Checks B-Tree constraints after each modification of the B-Tree.
        /// This function is used for the debug purposes.
        /// </summary>
        /// <returns>
        /// True if B-Tree satisfies all constraints.
        /// </returns>
        public bool CheckConstraints()
        {
            int subtreeHeight;
            // keySet collects every key once, and its size must equal count.
            HashSet<TKey> keySet = new HashSet<TKey>();
            if (!CheckConstraints(null, root, keySet, out subtreeHeight))
            {
                return false;
            }
            if (keySet.Count != count)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks B-Tree constraints related to the specified node. Method is
        /// called recursively to check B-Tree node down the B-Tree subtree. For
        /// all nodes except root, number of keys in the node must be greater
        /// than one half the number of entries which node holds. Root node
        /// can have all entries empty or all entries filled. In the B-Tree, all
        /// leaf nodes are at the same level. Also, all nodes, except possibly
        /// leaf nodes, with m children will have m-1 entries. All keys within a
        /// node must be ordered ascendantly with respect to keys specified
        /// values.
        /// </summary>
        /// <param name="parent">Reference to the B-Tree parent node.</param>
        /// <param name="node">
        /// Node to perform constraints checking.
        /// </param>
        /// <param name="keySet">
        /// Supplemental collection to check if all keys in the B-Tree are
        /// unique.
        /// </param>
        /// <param name="subtreeHeight">
        /// Height of the particular subtree as calculated during the recursive
        /// process of checking constraints.
        /// </param>
        private bool CheckConstraints(Node parent, Node node, HashSet<TKey> keySet,
            out int subtreeHeight)
        {
            // Int32.MinValue is left on every failure path.
            subtreeHeight = Int32.MinValue;
            // Each node's Parent must be the node that lists it as a child; the root's must be
            // null.
            if (!Object.ReferenceEquals(parent, node.Parent))
            {
                return false;//check parent reference to be valid
            }
            if (node.Items == null || node.Items.Length != maxNumOfItems)
            {
                return false;//check items in the node for validity
            }
            // Only the root may hold fewer than minNumOfItems items, and only while it has at
            // least one item or is an empty leaf.
            if (node.ItemCount < minNumOfItems)
            {
                if (!Object.ReferenceEquals(node, root) ||
                    !(node.ItemCount > 0 ||
                    (node.ItemCount == 0 && node.Children == null)))
                {
                    return false;//not the root node and minimum number of items not reached.
                }
            }
            if (node.ItemCount > maxNumOfItems)
            {
                return false;//check maximum number of items in a node
            }
            int i;
            for (i = 0; i < node.ItemCount - 1; i++)
            {
                // Keys must be unique across the tree and strictly ascending within the node.
                if (!keySet.Put(node.Items[i].Key))
                {
                    return false;//duplicate key value or new key not put into key set
                }
                //
                // Check order of items.
                //
                if (comparer.Compare(node.Items[i].Key, node.Items[i + 1].Key) >= 0)
                {
                    return false;//key values are not ordered correctly in b-tree.
                }
            }
            if (node.ItemCount != 0 && !keySet.Put(node.Items[node.ItemCount - 1].Key))
            {
                return false;//duplicate key value or new key not put into key set
            }
            // Unused slots must hold default keys, so the comparer must accept default(TKey) as an
            // argument.
            for (i = node.ItemCount; i < maxNumOfItems; i++)
            {
                if (comparer.Compare(default(TKey), node.Items[i].Key) != 0)
                {
                    return false;//check key default values in the last key values in the node.
                }
            }
            if (node.Children == null)
            {
                subtreeHeight = 1;
                return true;//check if the current node is leaf node.
            }
            //
            // It is not a leaf node. Verify that the number of children is a
            // valid number.
            //
            if (node.Children.Length != maxNumOfItems + 1)
            {
                return false;//the number of child nodes is invalid.
            }
            // An internal node must have exactly ItemCount + 1 non-null children.
            for (i = 0; i < node.ItemCount + 1; i++)
            {
                Node child = node.Children[i];
                if (child == null)
                {
                    return false;//each interior node should have corresponding child node
                }
                // Once the recursive check passes, the child is a non-root node holding at least
                // minNumOfItems items, which is at least 1, so its slots 0 and ItemCount - 1 are
                // valid. Its last key must lie below separator i.
                int childSubtreeHeight;
                if (!CheckConstraints(node, child, keySet, out childSubtreeHeight))
                {
                    return false;//child node could be invalid
                }
                //
                // Verify keys in the the children nodes in correct order (not
                // including the left most and the right most child for the
                // current node).
                //
                if (i != node.ItemCount && comparer.Compare(child.Items[child.ItemCount - 1].Key, node.Items[i].Key) >= 0)
                {
                    return false;//key value in the child node is not less then key value in the parent node.
                }
                if (i == 0)
                {
                    //
                    // Left most node item of the parent node.
                    //
                    subtreeHeight = childSubtreeHeight;
                }
                else
                {
                    //
                    // Other children were checked in the previous execution of
                    // the for loop.
                    //
                    if (subtreeHeight != childSubtreeHeight)
                    {
                        return false;//all leaf nodes must be at the same level.
                    }
                    // The child's first key must lie above separator i - 1.
                    if (comparer.Compare(child.Items[0].Key, node.Items[i - 1].Key) <= 0)
                    {
                        return false;//key value in the child node is not greatrer then key value in the parent node.
                    }
                }
            }
            return true;
        }
        #endregion
    }
}

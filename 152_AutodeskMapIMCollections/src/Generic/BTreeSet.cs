using System;
using System.Collections;
using System.Collections.Generic;
using Autodesk.Map.IM.Exception;


namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// A deterministic and efficient sorted set backed by a B-tree.
    /// </summary>
    /// <typeparam name="T">The set item type.</typeparam>
    [System.Diagnostics.DebuggerDisplay("Count: {Count}")]
    [System.Diagnostics.DebuggerTypeProxy(typeof(EnumeratorDebuggerView<>))]
    public sealed class BTreeSet<T>
    : ITbSet<T>, ICollection<T>, IEnumerable<T>, IEnumerable, ICloneable
    {
        /// <summary>
        /// The default order assigned to the tree.
        /// </summary>
        private const int DEFAULT_ORDER = 32;
        /// <summary>
        /// The maximum number of items that may reside in each node.
        /// </summary>
        private readonly int maxNumOfItems;
        /// <summary>
        /// The minimum number of items that must reside in each node except the root.
        /// </summary>
        private readonly int minNumOfItems;
        /// <summary>
        /// The comparer responsible for sorting the set's items.
        /// </summary>
        private readonly IComparer<T> comparer;
        /// <summary>
        /// The number of items in the set.
        /// </summary>
        private int count;
        /// <summary>
        /// The root node.
        /// </summary>
        private Node root;

        // #region Constructors
        /// <summary>
        /// Initializes a new instance of the <see cref="BTreeSet{T}"/> class that is empty and uses a default order and the specified comparer.
        /// </summary>
        /// <exception cref="ArgumentNullException">Thrown when the comparer is null.</exception>
		[DelegationMethod]
		public BTreeSet(IComparer<T> comparer)
            : this(comparer, DEFAULT_ORDER)
        {
        }

        /// <summary>
        /// The version used for tracking changes in this instance and detecting if an enumerator's collection has been modified.
        /// </summary>
        private int version = int.MinValue;
        /// <summary>
        /// Initializes a new instance of the <see cref="BTreeSet{T}"/> class that is empty and uses the specified order and comparer.
        /// </summary>
        /// <param name="comparer">The comparer responsible for sorting the set's items.</param>
        /// <param name="order">The order to assign to the tree.</param>
        /// <exception cref="ArgumentNullException">Thrown when the comparer is null.</exception>
        /// <exception cref="ArgumentOutOfRangeException">Thrown when the order is less than 3 or greater than <c>int.MaxValue &gt;&gt; 1</c>, inclusive.</exception>
        public BTreeSet(IComparer<T> comparer, int order)
        {
            if (comparer == null)
            {
                throw new ArgumentNullException("comparer");
            }
            // The order must be at least 3 so that nodes hold at least two items and non-root
            // nodes at least one. The upper bound keeps order - 1 and the children array size
            // (order) within int range.
            if (order < 3 || order > (int.MaxValue >> 1))
            {
                throw new ArgumentOutOfRangeException("order");
            }
            this.maxNumOfItems = order - 1;
            // The minimum fill is half the maximum, rounded down. For example order 32 gives a
            // maximum of 31 items and a minimum of 15.
            this.minNumOfItems = maxNumOfItems >> 1;
            // The root starts as an empty leaf with no children array. Children == null is what
            // marks a leaf throughout this class.
            this.root = new Node(maxNumOfItems);
            this.comparer = comparer;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="BTreeSet{T}"/> class that contains deep member-wise copies of all data in the specified tree.
        /// </summary>
        /// <param name="tree">The <see cref="BTreeSet{T}"/> instance to copy.</param>
        private BTreeSet(BTreeSet<T> tree)
        {
            // the maximum and minimum items per node and the comparer need not be deep-copied
            maxNumOfItems = tree.maxNumOfItems;
            minNumOfItems = tree.minNumOfItems;
            comparer = tree.comparer;
            // deep-copy the item count
            count = tree.count;
            // set the root for the copy as the deep copy of a source recursion on the source root; no parent node exists for the recursion
            root = CloneSubtree(tree.root, null);
        }
        // #endregion

        // #region Node finding
        /// <summary>
        /// Determines the node and index containing the given key.
        /// </summary>
        /// <param name="key">The key for which to search.</param>
        /// <param name="node">The node that contains the specified key or the first node with data of a key greater than the specified key if the key does not exist.</param>
        /// <param name="index">The index of the given key in the node or the index of the first key greater than the specified key if the key does not exist.</param>
        /// <returns>True if the given key is found; false otherwise.</returns>
        private bool FindEntry(T key, out Node node, out int index)
        {
            node = this.root;
            // An empty root has no items to search, so the binary search below would read an
            // invalid index.
            if (node.ItemCount == 0)
            {
                index = 0;
                return false;
            }
            while (true)
            {
                /* binary search */
                int lo = 0;
                int hi = node.ItemCount - 1;
                // The search starts at the middle of the occupied items, and lo and hi narrow the
                // range from there.
                index = hi >> 1;
                int compareResult;
                while (true)
                {
                    compareResult = comparer.Compare(key, node.Items[index]);
                    if (compareResult > 0)
                    {
                        lo = index + 1;
                    }
                    else if (compareResult < 0)
                    {
                        hi = index - 1;
                    }
                    else
                    {
                        return true;
                    }
                    if (lo > hi)
                    {
                        /* The key was not found.  However, we will set index to the appropriate child index that
                         * can be used to traverse into the tree by finding the first relative entry that is greater
                         * than the specified key
                         * 
                         * If the comparison result is greater than 0, the key is greater than the entry found at index,
                         * and thus, the correct child index for continuing downward is index + 1, which is what
                         * lo represents.  If the comparison result is not greater than 0, then the index is not
                         * incremented and is adequate for searching the children.
                         */
                        if (compareResult > 0)
                        {
                            // When not found, index becomes the first item greater than the key.
                            // That is both the child to descend into and the leaf insertion point.
                            index = index + 1;
                        }
                        break;
                    }
                    else
                    {
                        index = (lo + hi) >> 1;
                    }
                }
                // A null children array marks a leaf, so the search can go no deeper.
                if (node.Children == null)
                {
                    /* key is not in the tree, and either index or index + 1 is the correct index */
                    return false;
                }
                /* traverse into the subtree that would contain the entry if it did exist */
                node = node.Children[index];
            }
        }

        /// <summary>
        /// Determines the node and index containing the given key.
        /// </summary>
        /// <param name="key">The key for which to search.</param>
        /// <param name="node">The node that contains the specified key or the first node with data of a key greater than the specified key if the key does not exist.</param>
        /// <param name="index">The index of the given key in the node or the index of the first key greater than the specified key if the key does not exist.</param>
        /// <param name="indexInParentNode">The index in <paramref name="node"/>'s parent node used to traverse into <paramref name="node"/>.</param>
        /// <returns>True if the given key is found; false otherwise.</returns>
        private bool FindEntry(T key, out Node node, out int index, out int indexInParentNode)
        {
            node = this.root;
            // This stays int.MinValue when the key is found in the root or the root is a leaf.
            // That is below 0, which callers treat as "no parent".
            indexInParentNode = int.MinValue;
            if (node.ItemCount == 0)
            {
                index = 0;
                return false;
            }
            while (true)
            {
                /* binary search */
                int lo = 0;
                int hi = node.ItemCount - 1;
                index = hi >> 1;
                int compareResult;
                while (true)
                {
                    compareResult = comparer.Compare(key, node.Items[index]);
                    if (compareResult > 0)
                    {
                        lo = index + 1;
                    }
                    else if (compareResult < 0)
                    {
                        hi = index - 1;
                    }
                    else
                    {
                        return true;
                    }
                    if (lo > hi)
                    {
                        /* The key was not found.  However, we will set index to the appropriate child index that
                         * can be used to traverse into the tree by finding the first relative entry that is greater
                         * than the specified key
                         * 
                         * If the comparison result is greater than 0, the key is greater than the entry found at index,
                         * and thus, the correct child index for continuing downward is index + 1, which is what
                         * lo represents.  If the comparison result is not greater than 0, then the index is not
                         * incremented and is adequate for searching the children.
                         */
                        if (compareResult > 0)
                        {
                            index = index + 1;
                        }
                        break;
                    }
                    else
                    {
                        index = (lo + hi) >> 1;
                    }
                }
                if (node.Children == null)
                {
                    /* key is not in the tree, and either index or index + 1 is the correct index */
                    return false;
                }
                /* traverse into the subtree that would contain the entry if it did exist */
                node = node.Children[index];
                // This is recorded only after descending, so it always describes the node now held
                // in node.
                indexInParentNode = index;
            }
        }
        // #endregion

        // #region Tree modification
        /// <summary>
        /// Attempts to add a new entry to the tree.
        /// </summary>
        /// <param name="key">The key of the new entry.</param>
        /// <param name="node">The node containing the existing key, or if not found, the node with no children where data of the new entry should be inserted.</param>
        /// <param name="index">The index of the new or existing entry.</param>
        /// <returns>True if the entry was created; false if an entry with a matching key was already present.</returns>
        private bool TryCreateEntry(T key, out Node node, out int index)
        {
            int indexInParentNode;
            // This finds the leaf where the key would go and also returns the leaf's index in its
            // parent, which is needed for rotating items into a sibling.
            if (FindEntry(key, out node, out index, out indexInParentNode))
            {
                /* nothing is created if an entry with a matching key exists */
                return false;
            }

            /* propagate the item up the tree until all nodes are split */
            T itemToInsert = key;
            Node newNode = null;
            Node currentNode = node;
            int currentIndex = index;
            // This stays true while the item travelling up the tree is still the caller's key.
            // Once a split places the key into a node, the out parameters are fixed and later
            // levels must not overwrite them.
            bool newItemIsOriginalItem = true;
            bool nodeIsLeaf = true;
            while (true)
            {
                if (currentNode.ItemCount < maxNumOfItems)
                {
                    /* there is room so insert directly into the node */
                    InsertIntoNode(currentNode, nodeIsLeaf, currentIndex, itemToInsert, newNode);
                    // For a leaf, node and index already point at the inserted slot from
                    // FindEntry. At a branch level they are only updated if the original key is
                    // the item being inserted here, rather than a separator carried up from below.
                    if (!nodeIsLeaf && newItemIsOriginalItem)
                    {
                        node = currentNode;
                        index = currentIndex;
                    }
                    /* update the item count and version stamp */
                    ++count;
                    ++version;
                    return true;
                }
                Node parentNode = currentNode.Parent;
                // Only the root has no parent. Splitting it is the only way the tree grows taller,
                // and it always creates a new root holding one separator with two children.
                if (parentNode == null)
                {
                    /* split the root if it has no parent node, which means there is no space for propagation */
                    this.root = new Node(maxNumOfItems);
                    SplitNode(currentNode, nodeIsLeaf, currentNode.ItemCount >> 1, currentIndex, itemToInsert, newNode, ref newItemIsOriginalItem, ref node, ref index, out itemToInsert, out newNode);
                    this.root.Items[0] = itemToInsert;
                    // SplitNode may have already placed the original key in one of the halves. If
                    // the flag is still set, the key itself was promoted and now sits at root
                    // index 0.
                    if (newItemIsOriginalItem)
                    {
                        node = this.root;
                        index = 0;
                    }
                    this.root.Children = new Node[maxNumOfItems + 1];
                    this.root.Children[0] = currentNode;
                    currentNode.Parent = this.root;
                    this.root.Children[1] = newNode;
                    newNode.Parent = this.root;
                    this.root.ItemCount = 1;
                    /* update the item count and version stamp */
                    ++count;
                    ++version;
                    return true;
                }
                /* NOTE:
                 *  if we're at this point of the code, then a split is necessary
                 *  to avoid performing a split, we may utilize one of two sibling
                 *  nodes in order to "rotate" data through those nodes
                 *  the "rotation" must progress right to left or left to right
                 *  depending on which sibling we could use for the rotation
                 *  
                 *  if neither left sibling node nor right sibling node have space,
                 *  a split must be performed still
                 */
                Node[] parentChildren = parentNode.Children;
                // The index from FindEntry is only valid for the leaf it reached. After moving up
                // a level the node's position in its parent has to be found again by reference.
                if (!nodeIsLeaf)
                {
                    /* find currentNode in parentChildren and update its index */
                    for (int i = 0, parentChildrenItemCount = parentNode.ItemCount + 1; i < parentChildrenItemCount; i++)
                    {
                        if (currentNode == parentChildren[i])
                        {
                            indexInParentNode = i;
                            break;
                        }
                    }
                }
                Node leftSibling = null;
                // Index 0 has no left sibling. Rotating into a left sibling that has room avoids a
                // split: the parent separator moves down into the sibling, and this node's
                // smallest item (or the incoming item) moves up.
                if (indexInParentNode != 0)
                {
                    /* check to see if the left sibling has space */
                    leftSibling = parentChildren[indexInParentNode - 1];
                    if (leftSibling.ItemCount < maxNumOfItems)
                    {
                        /* the left sibling has space, so we're going to "steal" some relative data from it */
                        InsertIntoNode(leftSibling, nodeIsLeaf, leftSibling.ItemCount, parentNode.Items[indexInParentNode - 1], nodeIsLeaf ? null : currentNode.Children[0]);
                        // If the new item belongs before every item of this node, it sorts between
                        // the left sibling and this node. It therefore becomes the parent
                        // separator directly, and this node's contents are left in place.
                        if (currentIndex == 0)
                        {
                            /* in this specific case, we can't simply replace the overflow using item position 0        *
                             * since we need the overflow item as the separator, so replace it separately in the parent *
                             * and insert it at the end of the left sibling node                                           *
                             * the overflow index will need to be updated, but it's guaranteed not to be the new index   *
                             * since the original relative index is 0                                                    */
                            parentNode.Items[indexInParentNode - 1] = itemToInsert;
                            if (!nodeIsLeaf)
                            {
                                // When a new item goes up as the separator, the child produced by
                                // the split below belongs to its right, which is this node's slot
                                // 0. The old slot-0 child was already appended to the left
                                // sibling.
                                currentNode.Children[0] = newNode;
                                newNode.Parent = currentNode;
                            }
                            if (newItemIsOriginalItem)
                            {
                                node = parentNode;
                                index = indexInParentNode - 1;
                            }
                        }
                        else
                        {
                            /* in this case, we'll grab the first item which is relative to parent */
                            parentNode.Items[indexInParentNode - 1] = currentNode.Items[0];
                            if (nodeIsLeaf)
                            {
                                for (int i = 0; i < currentIndex - 1; i++)
                                {
                                    currentNode.Items[i] = currentNode.Items[i + 1];
                                }
                                /* replace the preceding index with the overflow */
                                currentNode.Items[currentIndex - 1] = itemToInsert;
                            }
                            else
                            {
                                /* the approach for branch nodes is similar to leaf nodes but now including the node between the items we replace */
                                for (int i = 0; i < currentIndex - 1; i++)
                                {
                                    currentNode.Items[i] = currentNode.Items[i + 1];
                                    currentNode.Children[i] = currentNode.Children[i + 1];
                                }
                                currentNode.Children[currentIndex - 1] = currentNode.Children[currentIndex];
                                /* replace the preceding index with the overflow */
                                currentNode.Items[currentIndex - 1] = itemToInsert;
                                currentNode.Children[currentIndex] = newNode;
                                newNode.Parent = currentNode;
                            }
                            if (newItemIsOriginalItem)
                            {
                                node = currentNode;
                                index = currentIndex - 1;
                            }
                        }
                        /* update the version stamp and item count, then return to the caller */
                        ++count;
                        ++version;
                        return true;
                    }
                }
                Node rightSibling = null;
                // The last child has no right sibling. Otherwise the parent separator moves into
                // the front of the right sibling, and either the new item or this node's last item
                // moves up to replace it.
                if (indexInParentNode != parentNode.ItemCount)
                {
                    /* check to see if the right sibling has space */
                    rightSibling = parentChildren[indexInParentNode + 1];
                    if (rightSibling.ItemCount < maxNumOfItems)
                    {
                        /* the right sibling has space to take some of our incoming data */
                        if (currentIndex == currentNode.ItemCount)
                        {
                            // The leaf form of InsertIntoNode is used even for branch nodes
                            // because the children are shifted by hand below. This lets the new
                            // leftmost child be placed at slot 0, which InsertIntoNode cannot do.
                            InsertIntoNode(rightSibling, true, 0, parentNode.Items[indexInParentNode], null);
                            if (!nodeIsLeaf)
                            {
                                for (int i = rightSibling.ItemCount; i > 0; i--)
                                {
                                    rightSibling.Children[i] = rightSibling.Children[i - 1];
                                }
                                rightSibling.Children[0] = newNode;
                                newNode.Parent = rightSibling;
                            }
                            /* insert the overflow separator as relative data of the parent node */
                            parentNode.Items[indexInParentNode] = itemToInsert;
                            if (newItemIsOriginalItem)
                            {
                                node = parentNode;
                                index = indexInParentNode;
                            }
                        }
                        else
                        {
                            InsertIntoNode(rightSibling, true, 0, parentNode.Items[indexInParentNode], null);
                            if (!nodeIsLeaf)
                            {
                                for (int i = rightSibling.ItemCount; i > 0; i--)
                                {
                                    rightSibling.Children[i] = rightSibling.Children[i - 1];
                                }
                                // This node's last child follows the item being promoted, so it
                                // moves across as the right sibling's first child.
                                Node lastChildInCurrentNode = currentNode.Children[currentNode.ItemCount];
                                rightSibling.Children[0] = lastChildInCurrentNode;
                                lastChildInCurrentNode.Parent = rightSibling;
                            }
                            parentNode.Items[indexInParentNode] = currentNode.Items[currentNode.ItemCount - 1];
                            if (nodeIsLeaf)
                            {
                                // Items between the insert position and the promoted last item
                                // shift right by one. The promoted item's slot absorbs the shift,
                                // so the count is unchanged.
                                for (int i = currentNode.ItemCount - 1; i > currentIndex; i--)
                                {
                                    currentNode.Items[i] = currentNode.Items[i - 1];
                                }
                                currentNode.Items[currentIndex] = itemToInsert;
                            }
                            else
                            {
                                for (int i = currentNode.ItemCount - 1; i > currentIndex; i--)
                                {
                                    currentNode.Items[i] = currentNode.Items[i - 1];
                                    currentNode.Children[i + 1] = currentNode.Children[i];
                                }
                                currentNode.Items[currentIndex] = itemToInsert;
                                currentNode.Children[currentIndex + 1] = newNode;
                                newNode.Parent = currentNode;
                            }
                            if (newItemIsOriginalItem)
                            {
                                node = currentNode;
                                index = currentIndex;
                            }
                        }
                        /* update the version stamp and item count, then return to the caller */
                        ++count;
                        ++version;
                        return true;
                    }
                }
                /* no space, so either left or right sibling exists and is full, and we must perform a split using 3 nodes
                 * the new key goes into the node where the insertion position was in (current node),
                 * the key separator in the parent can go into the left sibling or the right sibling
                 */
                int itemsPerNode = currentNode.ItemCount >> 1;
                // A sibling missing on either side means only one neighbour exists and it is full.
                // A plain two-way split at the midpoint is used, for example 31 items keeping 15.
                if (leftSibling == null || rightSibling == null)
                {
                    /* perform a simple split if at least one of the siblings does not actually exist */
                    SplitNode(currentNode, nodeIsLeaf, itemsPerNode, currentIndex, itemToInsert, newNode, ref newItemIsOriginalItem, ref node, ref index, out itemToInsert, out newNode);
                }
                else
                {
                    // Items per node when three full nodes (two siblings plus this one) and the
                    // incoming item are spread over four nodes. With order 32, maxNumOfItems is
                    // 31, so this is (31 + 1) / 3 = 10.
                    int itemsPerNodeWith2Siblings = (currentNode.ItemCount + 1) / 3;
                    // With both siblings full, the current node gives up roughly a third of its
                    // items to a new node and takes the rest back from one sibling, so three full
                    // nodes become four. This branch applies when the split position is in the
                    // lower half, and it borrows from the left sibling.
                    if (index <= itemsPerNode)
                    {
                        /* redestribute items such that the index with the new item is inserted as the separator in its node */
                        SplitNode(currentNode, nodeIsLeaf, itemsPerNodeWith2Siblings, currentIndex, itemToInsert, newNode, ref newItemIsOriginalItem, ref node, ref index, out itemToInsert, out newNode);
                        /* move the separator in the parent and some of the items from the end of leftSibling to the beginning of currentNode,
                         *  * entries are removed from leftSibling
                         *  * the next last item in leftSibling goes in the parent
                         */
                        int j = currentNode.ItemCount + itemsPerNodeWith2Siblings;
                        if (nodeIsLeaf)
                        {
                            /* shift items to the right */
                            while ((--j) >= itemsPerNodeWith2Siblings)
                            {
                                currentNode.Items[j] = currentNode.Items[j - itemsPerNodeWith2Siblings];
                            }
                            // The old parent separator takes the highest freed slot. It sorts
                            // after everything left in the left sibling and before the original
                            // first item of this node.
                            currentNode.Items[j] = parentNode.Items[indexInParentNode - 1];
                            while ((--j) >= 0)
                            {
                                // Items are taken from the end of the left sibling, highest first,
                                // and each vacated slot is reset to default. The verification step
                                // requires every unused slot to compare equal to default.
                                currentNode.Items[j] = leftSibling.Items[--leftSibling.ItemCount];
                                leftSibling.Items[leftSibling.ItemCount] = default;
                            }
                            currentNode.ItemCount += itemsPerNodeWith2Siblings;
                            // After the transfer, the left sibling's new last item becomes the
                            // separator between it and the current node.
                            parentNode.Items[indexInParentNode - 1] = leftSibling.Items[--leftSibling.ItemCount];
                            leftSibling.Items[leftSibling.ItemCount] = default;
                        }
                        else
                        {
                            // In a branch node the children array has one more slot than items.
                            // The rightmost child moves first so the loop below only has to shift
                            // the pairs of each item and the child to its left.
                            currentNode.Children[j] = currentNode.Children[currentNode.ItemCount];
                            /* shift items and children to the right */
                            while ((--j) >= itemsPerNodeWith2Siblings)
                            {
                                currentNode.Items[j] = currentNode.Items[j - itemsPerNodeWith2Siblings];
                                currentNode.Children[j] = currentNode.Children[j - itemsPerNodeWith2Siblings];
                            }
                            currentNode.Items[j] = parentNode.Items[indexInParentNode - 1];
                            // The left sibling's last child is the subtree between its last item
                            // and the old separator. It becomes the child just left of the
                            // separator that now sits in this node.
                            Node lastChildInLeftSibling = leftSibling.Children[leftSibling.ItemCount];
                            currentNode.Children[j] = lastChildInLeftSibling;
                            lastChildInLeftSibling.Parent = currentNode;
                            leftSibling.Children[leftSibling.ItemCount] = null;
                            while ((--j) >= 0)
                            {
                                currentNode.Items[j] = leftSibling.Items[--leftSibling.ItemCount];
                                leftSibling.Items[leftSibling.ItemCount] = default;
                                lastChildInLeftSibling = leftSibling.Children[leftSibling.ItemCount];
                                currentNode.Children[j] = lastChildInLeftSibling;
                                lastChildInLeftSibling.Parent = currentNode;
                                leftSibling.Children[leftSibling.ItemCount] = null;
                            }
                            currentNode.ItemCount += itemsPerNodeWith2Siblings;
                            parentNode.Items[indexInParentNode - 1] = leftSibling.Items[--leftSibling.ItemCount];
                            leftSibling.Items[leftSibling.ItemCount] = default;
                        }
                    }
                    else
                    {
                        /* redestribute the entries such that the relative item in the parent node will serve as the separator */
                        SplitNode(currentNode, nodeIsLeaf, currentNode.ItemCount - itemsPerNodeWith2Siblings, currentIndex, itemToInsert, newNode, ref newItemIsOriginalItem, ref node, ref index, out itemToInsert, out newNode);
                        /* move the separator in the parent and some of the items from the beginning of rightSibling to the end of newNode,
                         *  * entries are removed from rightSibling
                         *  * the next first item in rightSibling goes in the parent
                         */
                        if (nodeIsLeaf)
                        {
                            // The parent's separator for the right sibling comes down as the next
                            // item of the new node, because it sorts between the new node's items
                            // and the right sibling's first item.
                            newNode.Items[newNode.ItemCount++] = parentNode.Items[indexInParentNode];
                            int i = 0;
                            // Loop for itemsPerNodeWith2Siblings minus one items. The separator
                            // already took one of the slots, and the next right-sibling item is
                            // moved up to the parent instead.
                            while (i + 1 < itemsPerNodeWith2Siblings)
                            {
                                newNode.Items[newNode.ItemCount++] = rightSibling.Items[i++];
                            }
                            parentNode.Items[indexInParentNode] = rightSibling.Items[i++];
                            // This compacts the right sibling left by itemsPerNodeWith2Siblings.
                            // The source index is read and advanced in the same expression, so the
                            // destination offset is computed before the increment.
                            while (i < rightSibling.ItemCount)
                            {
                                rightSibling.Items[i - itemsPerNodeWith2Siblings] = rightSibling.Items[i++];
                            }
                            // This clears the itemsPerNodeWith2Siblings tail slots left behind by
                            // the shift and lowers the count by that amount.
                            for (i = 0; i < itemsPerNodeWith2Siblings; i++)
                            {
                                rightSibling.Items[--rightSibling.ItemCount] = default;
                            }
                        }
                        else
                        {
                            newNode.Items[newNode.ItemCount++] = parentNode.Items[indexInParentNode];
                            // The right sibling's first child holds the keys between the old
                            // separator and its first item. It now follows the separator inside
                            // the new node.
                            Node childInRightSibling = rightSibling.Children[0];
                            newNode.Children[newNode.ItemCount] = childInRightSibling;
                            childInRightSibling.Parent = newNode;
                            int i = 0;
                            while (i + 1 < itemsPerNodeWith2Siblings)
                            {
                                newNode.Items[newNode.ItemCount++] = rightSibling.Items[i++];
                                childInRightSibling = rightSibling.Children[i];
                                newNode.Children[newNode.ItemCount] = childInRightSibling;
                                childInRightSibling.Parent = newNode;
                            }
                            parentNode.Items[indexInParentNode] = rightSibling.Items[i++];
                            while (i < rightSibling.ItemCount)
                            {
                                rightSibling.Children[i - itemsPerNodeWith2Siblings] = rightSibling.Children[i];
                                rightSibling.Items[i - itemsPerNodeWith2Siblings] = rightSibling.Items[i++];
                            }
                            // The right sibling's last child has no item of its own in the loop
                            // above, so it is moved separately.
                            rightSibling.Children[i - itemsPerNodeWith2Siblings] = rightSibling.Children[i];
                            for (i = 0; i < itemsPerNodeWith2Siblings; i++)
                            {
                                // The trailing child slots are cleared before the item count
                                // drops, so each pass clears the child just past the last
                                // surviving item.
                                rightSibling.Children[rightSibling.ItemCount] = null;
                                rightSibling.Items[--rightSibling.ItemCount] = default;
                            }
                        }
                    }
                }

                /* proceed to the next level up in the tree to continue any necessary node splitting */
                currentNode = parentNode;
                nodeIsLeaf = false;
                // The parent's child index of the node just handled is also where the separator
                // and the new right-hand child must go in the parent.
                currentIndex = indexInParentNode;
            }
        }

        /// <summary>
        /// Inserts the specified item into the node at the given index with the optionally qualified "child" node.
        /// </summary>
        /// <param name="node">The node in which to insert the item.</param>
        /// <param name="nodeIsLeaf"><c>true</c> if <paramref name="node"/> is a leaf node; otherwise, <c>false</c>.</param>
        /// <param name="index">The index in which to insert the item.</param>
        /// <param name="item">The item to insert.</param>
        /// <param name="child">The child node associated with the inserted item.</param>
        private static void InsertIntoNode(Node node, bool nodeIsLeaf, int index, T item, Node child)
        {
            int j = node.ItemCount;
            if (nodeIsLeaf)
            {
                while (j > index)
                {
                    node.Items[j] = node.Items[--j];
                }
                node.Items[index] = item;
            }
            else
            {
                while (j > index)
                {
                    node.Items[j] = node.Items[j - 1];
                    node.Children[j + 1] = node.Children[j--];
                }
                node.Items[index] = item;
                node.Children[index + 1] = child;
                child.Parent = node;
            }
            node.ItemCount++;
        }

        /// <summary>
        /// Splits a node by creating a new node to contain all items and children after and including the specified index and updating the original node to contain all items before the specified index.
        /// </summary>
        /// <param name="node">The node to split.</param>
        /// <param name="nodeIsLeaf"><c>true</c> if <paramref name="node"/> is a leaf node; otherwise, <c>false</c>.</param>
        /// <param name="itemsToKeep">The number of items to keep in the original node (the lower node).</param>
        /// <param name="index">The index of the item contained by the original node at which to perform the split.</param>
        /// <param name="item">The item to insert into one of the two split nodes.</param>
        /// <param name="child">The child node to insert into one of the two split nodes.</param>
        /// <param name="newItemIsOriginalItem">True if the original item has not yet been split from the original node; false otherwise.</param>
        /// <param name="originalItemNode">Reference to the original node that will contain the original item's data.</param>
        /// <param name="originalItemIndex">Reference to the index in the original node where the original item's data will be after the split operation.</param>
        /// <param name="newItem">The item to insert into the parent node after the split operation.</param>
        /// <param name="newNode">The node containing the items and children from <paramref name="index"/> forward.</param>
        private void SplitNode(Node node, bool nodeIsLeaf, int itemsToKeep, int index, T item, Node child, ref bool newItemIsOriginalItem, ref Node originalItemNode, ref int originalItemIndex, out T newItem, out Node newNode)
        {
            newNode = new Node(maxNumOfItems);
            // Three cases depend on where the incoming item falls relative to the split point.
            // Above it, the new item goes into the new node. Below it, it goes into the old node.
            // Exactly at it, the incoming item is itself the separator that moves up.
            if (index > itemsToKeep)
            {
                /* insert directly into the new node; the item to keep is our new item */
                if (nodeIsLeaf)
                {
                    int j = 0;
                    // The item at itemsToKeep is reserved as the separator returned to the caller,
                    // so copying into the new node starts one position past it.
                    for (int i = itemsToKeep + 1; i < index; i++)
                    {
                        newNode.Items[j++] = node.Items[i];
                        node.Items[i] = default;
                    }
                    if (newItemIsOriginalItem)
                    {
                        newItemIsOriginalItem = false;
                        originalItemNode = newNode;
                        originalItemIndex = j;
                    }
                    newNode.Items[j++] = item;
                    for (int i = index; i < node.ItemCount; i++)
                    {
                        newNode.Items[j++] = node.Items[i];
                        node.Items[i] = default;
                    }
                    newNode.ItemCount = j;
                }
                else
                {
                    newNode.Children = new Node[maxNumOfItems + 1];
                    // The child right of the reserved separator becomes the new node's first
                    // child. The separator moves up, so that subtree now belongs to the upper
                    // half.
                    Node nodeToTransfer = node.Children[itemsToKeep + 1];
                    node.Children[itemsToKeep + 1] = null;
                    newNode.Children[0] = nodeToTransfer;
                    nodeToTransfer.Parent = newNode;
                    int j = 0;
                    for (int i = itemsToKeep + 1; i < index; i++, j++)
                    {
                        newNode.Items[j] = node.Items[i];
                        node.Items[i] = default;
                        nodeToTransfer = node.Children[i + 1];
                        newNode.Children[j + 1] = nodeToTransfer;
                        nodeToTransfer.Parent = newNode;
                        // This clears slot i, not i + 1. The slot that moved at i + 1 is cleared
                        // on the next pass or when the count shrinks. After the loops, slot
                        // itemsToKeep + 1 and above hold no stale references in the old node.
                        node.Children[i] = null;
                    }
                    if (newItemIsOriginalItem)
                    {
                        newItemIsOriginalItem = false;
                        originalItemNode = newNode;
                        originalItemIndex = j;
                    }
                    newNode.Items[j] = item;
                    ++j;
                    newNode.Children[j] = child;
                    child.Parent = newNode;
                    for (int i = index; i < node.ItemCount; j++, i++)
                    {
                        newNode.Items[j] = node.Items[i];
                        node.Items[i] = default;
                        nodeToTransfer = node.Children[i + 1];
                        newNode.Children[j + 1] = nodeToTransfer;
                        nodeToTransfer.Parent = newNode;
                        node.Children[i] = null;
                    }
                    newNode.ItemCount = j;
                }
                // Keeping itemsToKeep items here and promoting Items[itemsToKeep] means the two
                // halves plus the separator account for all original items plus the new one.
                node.ItemCount = itemsToKeep;
                newItem = node.Items[itemsToKeep];
                node.Items[itemsToKeep] = default;
            }
            else if (index < itemsToKeep)
            {
                /* redistribute the nodes */
                if (nodeIsLeaf)
                {
                    int j = 0;
                    for (int i = itemsToKeep; i < node.ItemCount; i++)
                    {
                        newNode.Items[j++] = node.Items[i];
                        node.Items[i] = default;
                    }
                    newNode.ItemCount = j;
                }
                else
                {
                    newNode.Children = new Node[maxNumOfItems + 1];
                    int j = 0;
                    for (int i = itemsToKeep; i < node.ItemCount; j++, i++)
                    {
                        newNode.Items[j] = node.Items[i];
                        node.Items[i] = default;
                        Node subtree = node.Children[i];
                        newNode.Children[j] = subtree;
                        subtree.Parent = newNode;
                        node.Children[i] = null;
                    }
                    Node subtreeToTransfer = node.Children[node.ItemCount];
                    newNode.Children[j] = subtreeToTransfer;
                    subtreeToTransfer.Parent = newNode;
                    node.Children[node.ItemCount] = null;
                    newNode.ItemCount = j;
                }
                // The new item belongs in the lower half, so the old node ends up with one item
                // fewer than itemsToKeep before the insert. Its last remaining item becomes the
                // separator, and the insert then brings the count back to itemsToKeep.
                node.ItemCount = itemsToKeep - 1;
                // The separator slot is not reset to default here because InsertIntoNode shifts
                // the items right and overwrites it.
                newItem = node.Items[itemsToKeep - 1];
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
                /* all that needs to happen is a redestribution of the items from itemsToKeep forward */
                if (nodeIsLeaf)
                {
                    int j = 0;
                    for (int i = itemsToKeep; i < node.ItemCount; i++)
                    {
                        newNode.Items[j++] = node.Items[i];
                        node.Items[i] = default;
                    }
                    newNode.ItemCount = j;
                }
                else
                {
                    newNode.Children = new Node[maxNumOfItems + 1];
                    int j = 0;
                    // At the split point the incoming child sorts right after the promoted
                    // incoming item, so it becomes the new node's first child.
                    newNode.Children[0] = child;
                    child.Parent = newNode;
                    for (int i = itemsToKeep; i < node.ItemCount; j++, i++)
                    {
                        newNode.Items[j] = node.Items[i];
                        node.Items[i] = default;
                        Node subtree = node.Children[i + 1];
                        newNode.Children[j + 1] = subtree;
                        subtree.Parent = newNode;
                        node.Children[i + 1] = null;
                    }
                    node.Children[node.ItemCount] = null;
                    newNode.ItemCount = j;
                }
                node.ItemCount = itemsToKeep;
                // The incoming item becomes the separator that moves up, so neither half stores
                // it.
                newItem = item;
            }
        }
        // #endregion

        // #region Entry removal
        /// <summary>
        /// Attempts to remove an entry with a key matching the specified key.
        /// </summary>
        /// <param name="key">The key searched for during removal.</param>
        /// <param name="item">The key of the entry removed.</param>
        /// <returns>True if a matching key was found and an entry was successfully removed.</returns>
        private bool TryRemoveEntry(T key, out T item)
        {
            Node node;
            int index;
            int indexInParentNode;
            if (!FindEntry(key, out node, out index, out indexInParentNode))
            {
                item = default;
                return false;
            }
            item = node.Items[index];
            RemoveEntry(node, index, indexInParentNode);
            return true;
        }

        /// <summary>
        /// Removes the item from the specified node having the given index and optionally adjusts the tree to maintain compliance with B-tree structure.
        /// </summary>
        /// <param name="node">The node that contains the item to remove.</param>
        /// <param name="index">The index of the item to remove.</param>
        /// <param name="indexInParentNode">The index of <paramref name="node"/> in its parent, or a value of &lt; 0 if it is the root.</param>
        private void RemoveEntry(Node node, int index, int indexInParentNode)
        {
            /* if the node is a branch node, we must find the largest entry
             * in the left child or the smallest entry in the right child
             * in order to replace the entry being removed (this is
             * always possible due to B-tree structure)
            */
            if (node.Children != null)
            {
                Node toCheck = node.Children[index];
                // The predecessor is only taken from a left subtree that has more than the
                // minimum. A subtree at exactly the minimum gives way to the successor from the
                // right subtree. This is only a preference: rebalancing still runs afterwards if
                // the leaf falls short.
                if (toCheck.ItemCount == minNumOfItems)
                {
                    /* the left subtree has minimal entries, so we'll grab the smallest from within the right subtree
                     * and replace the entry we want to remove in its original position
                     */
                    Node subtree = node.Children[index + 1];
                    Node candidate = subtree;
                    // The successor's leaf is reached by leftmost descent. Its index in its parent
                    // is index + 1 at the first step and 0 below that, which is what rebalancing
                    // needs for a leaf.
                    indexInParentNode = index + 1;
                    while (candidate.Children != null)
                    {
                        candidate = candidate.Children[0];
                        indexInParentNode = 0;
                    }
                    node.Items[index] = candidate.Items[0];
                    /* we should remove from the candidate node rather than the original node */
                    node = candidate;
                    index = 0;
                }
                else
                {
                    /* there are more than the minimum entries in the left subtree,
                     * so we'll grab the largest item beneath that subtree to
                     * replace the entry we want to remove
                     */
                    Node candidate = toCheck;
                    indexInParentNode = index;
                    while (candidate.Children != null)
                    {
                        // During rightmost descent the child index equals the parent's item count,
                        // because the last child sits at ItemCount.
                        indexInParentNode = candidate.ItemCount;
                        candidate = candidate.Children[indexInParentNode];
                    }
                    node.Items[index] = candidate.Items[candidate.ItemCount - 1];
                    /* we should remove from the candidate node rather than the original node */
                    node = candidate;
                    index = candidate.ItemCount - 1;
                }
            }
            /* remove the entry from the node */
            RemoveFromNode(node, true, index);
            /* update the item count and version stamp */
            --count;
            ++version;
            bool nodeIsLeaf = true;
            // Each pass either borrows (and returns) or merges (and moves up), because a merge
            // removes an item from the parent and may leave it short too.
            while (node.ItemCount < minNumOfItems)
            {
                /* the number of entries has dropped below the threshold, so
                 * we have to check the node's immediate siblings to see if we can borrow
                 * an entry from either neighbor; otherwise, we will merge a node into
                 * a neighbor and remove the node
                 * 
                 * if the node's parent is null, we must be at the root and can't proceed
                 */
                Node parentNode = node.Parent;
                if (parentNode == null)
                {
                    // A root may hold fewer than the minimum. An emptied branch root with one
                    // child is dropped so that the child becomes the root, and the tree loses a
                    // level.
                    if (node.ItemCount == 0 && !nodeIsLeaf)
                    {
                        this.root = node.Children[0];
                        this.root.Parent = null;
                    }
                    return;
                }
                Node[] parentChildren = parentNode.Children;
                if (!nodeIsLeaf)
                {
                    /* find indexInParentNode and set its value to the index of node in the parent node's children */
                    for (int i = 0, parentChildrenItemCount = parentNode.ItemCount + 1; i < parentChildrenItemCount; i++)
                    {
                        if (node == parentChildren[i])
                        {
                            indexInParentNode = i;
                            break;
                        }
                    }
                }
                Node leftSibling;
                if (indexInParentNode == 0)
                {
                    /* no left sibling exists */
                    leftSibling = null;
                }
                else
                {
                    leftSibling = parentNode.Children[indexInParentNode - 1];
                    // Borrowing only happens from a sibling above the minimum, so the sibling
                    // stays valid after giving up one item.
                    if (leftSibling.ItemCount > minNumOfItems)
                    {
                        /* borrow an item from the left sibling */
                        if (nodeIsLeaf)
                        {
                            InsertIntoNode(node, true, 0, parentNode.Items[indexInParentNode - 1], null);
                        }
                        else
                        {
                            // The parent separator comes down to the front of this node. The
                            // current first child is passed so InsertIntoNode shifts it into slot
                            // 1, and the left sibling's last child is then placed in slot 0.
                            InsertIntoNode(node, false, 0, parentNode.Items[indexInParentNode - 1], node.Children[0]);
                            Node entryToShift = leftSibling.Children[leftSibling.ItemCount];
                            node.Children[0] = entryToShift;
                            entryToShift.Parent = node;
                        }
                        /* replace the parent's item with the item moved from the sibling */
                        parentNode.Items[indexInParentNode - 1] = leftSibling.Items[leftSibling.ItemCount - 1];
                        /* remove the item from the left sibling to be proper */
                        RemoveFromNode(leftSibling, nodeIsLeaf, leftSibling.ItemCount - 1);
                        /* we've taken care of the restructure, so return out */
                        return;
                    }
                }
                Node rightSibling;
                if (indexInParentNode == parentNode.ItemCount)
                {
                    /* no right sibling exists */
                    rightSibling = null;
                }
                else
                {
                    rightSibling = parentNode.Children[indexInParentNode + 1];
                    if (rightSibling.ItemCount > minNumOfItems)
                    {
                        /* borrow an item from the right sibling */
                        InsertIntoNode(node, nodeIsLeaf, node.ItemCount, parentNode.Items[indexInParentNode], nodeIsLeaf ? null : rightSibling.Children[0]);
                        parentNode.Items[indexInParentNode] = rightSibling.Items[0];
                        /* remove it from the right sibling to be proper */
                        if (nodeIsLeaf)
                        {
                            RemoveFromNode(rightSibling, nodeIsLeaf, 0);
                        }
                        else
                        {
                            // The right sibling's first child has already moved over. Its second
                            // child is saved because RemoveFromNode at index 0 shifts children
                            // from slot 1 upward and leaves slot 0 unchanged.
                            Node child = rightSibling.Children[1];
                            /* the first child of the right sibling now resides in the node that borrowed from its sibling, so keep the next child as the first one */
                            RemoveFromNode(rightSibling, nodeIsLeaf, 0);
                            rightSibling.Children[0] = child;
                        }
                        return;
                    }
                }

                /*
                 * otherwise, must merge a sibling with this node and retest the parent node
                 * we'll try for the left node first since that requires less logic */
                if (leftSibling != null)
                {
                    // Merging moves the parent separator and all of this node's items into the
                    // left sibling. The two minimum-size nodes plus the separator fit, for example
                    // 15 + 14 + 1 = 30 items out of 31 at order 32.
                    InsertIntoNode(leftSibling, nodeIsLeaf, leftSibling.ItemCount, parentNode.Items[indexInParentNode - 1], nodeIsLeaf ? null : node.Children[0]);
                    for (int i = 0; i < node.ItemCount; i++)
                    {
                        InsertIntoNode(leftSibling, nodeIsLeaf, leftSibling.ItemCount, node.Items[i], nodeIsLeaf ? null : node.Children[i + 1]);
                    }
                    /* remove the item and subtree from the parent for the node being removed */
                    RemoveFromNode(parentNode, false, indexInParentNode - 1);
                    /* use the parent node in the next cycle to check the parent node's attributes */
                    node = parentNode;
                }
                else
                {
                    InsertIntoNode(node, nodeIsLeaf, node.ItemCount, parentNode.Items[indexInParentNode], nodeIsLeaf ? null : rightSibling.Children[0]);
                    for (int i = 0; i < rightSibling.ItemCount; i++)
                    {
                        InsertIntoNode(node, nodeIsLeaf, node.ItemCount, rightSibling.Items[i], nodeIsLeaf ? null : rightSibling.Children[i + 1]);
                    }
                    /* remove the item and subtree from the parent for the node being removed */
                    RemoveFromNode(parentNode, false, indexInParentNode);
                    /* use the parent node in the next cycle to check the parent node's attributes */
                    node = parentNode;
                }
                /* branching behavior must only happen if the node isn't a leaf node */
                nodeIsLeaf = false;
            }
        }

        /// <summary>
        /// Removes the specifed item from the given node and optionally its associated child node.
        /// </summary>
        /// <param name="node">The node from which to remove data.</param>
        /// <param name="nodeIsLeaf">True if the <paramref name="node"/> is a leaf; otherwise, false.</param>
        /// <param name="index">The index in which to remove the item.</param>
        private static void RemoveFromNode(Node node, bool nodeIsLeaf, int index)
        {
            // The count is lowered first so that it serves as the loop bound for shifting the
            // remaining items left.
            node.ItemCount--;
            int j = index;
            if (nodeIsLeaf)
            {
                for (; j < node.ItemCount; j++)
                {
                    node.Items[j] = node.Items[j + 1];
                }
                node.Items[j] = default;
            }
            else
            {
                for (; j < node.ItemCount; j++)
                {
                    node.Items[j] = node.Items[j + 1];
                    // A branch removal drops the child to the right of the removed item, and the
                    // left child stays. The callers rely on this when merging.
                    node.Children[j + 1] = node.Children[j + 2];
                }
                node.Items[j] = default;
                // The slot past the new last child is cleared, which for a branch is ItemCount +
                // 1.
                node.Children[++j] = null;
            }
        }
        // #endregion

        // #region Cloning
        /// <summary>
        /// Creates a deep copy of the members of the given tree node.
        /// </summary>
        /// <param name="node">The root node of the tree to deep-copy.</param>
        /// <param name="clonedParent">The cloned node that was a parent to the copied subtree's root.</param>
        /// <returns>The node that has deep-copied contents from the subtree associated with <paramref name="node"/>.</returns>
        private Node CloneSubtree(Node node, Node clonedParent)
        {
            Node destination = new Node(maxNumOfItems);
            if (node.Children == null)
            {
                /* perform item copy only; with a leaf node, we can simply ignore child pointers */
                for (int i = 0; i < node.ItemCount; i++)
                {
                    destination.Items[i] = node.Items[i];
                }
            }
            else
            {
                /* perform a member-wise deep copy of the source node containing items and child nodes */
                destination.Children = new Node[maxNumOfItems + 1];
                for (int i = 0; i < node.ItemCount; i++)
                {
                    destination.Items[i] = node.Items[i];
                    // Each cloned child is given the cloned node as its parent, so Parent links
                    // never point back into the source tree.
                    destination.Children[i] = CloneSubtree(node.Children[i], destination);
                }
                destination.Children[node.ItemCount] = CloneSubtree(node.Children[node.ItemCount], destination);
            }
            destination.ItemCount = node.ItemCount;
            destination.Parent = clonedParent;
            return destination;
        }
        // #endregion

        // #region Verification
        /// <summary>
        /// Determines whether the data structure follows the rules set forth by B-trees and that its data is valid (debugging only).
        /// </summary>
        /// <returns>True if the tree is valid; false otherwise.</returns>
        public bool CheckConstraints()
        {
            int subtreeHeight;
            var keySet = new HashSet<T>();
            if (!CheckConstraints(null, this.root, keySet, out subtreeHeight))
            {
                return false;
            }
            // The number of distinct keys seen must match the stored count, which ties count to
            // the actual contents.
            if (keySet.Count != count)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Determines whether the specified subtree follows the rules set forth by B-trees and that its data is valid.
        /// </summary>
        /// <param name="parent">The parent node to the subtree being checked.</param>
        /// <param name="node">The root node of the node being tested.</param>
        /// <param name="keySet">The hash set used for test uniqueness.</param>
        /// <param name="subtreeHeight">The maximum height of the subtree.</param>
        /// <returns>True if the subtree is valid; false otherwise.</returns>
        private bool CheckConstraints(Node parent, Node node, HashSet<T> keySet, out int subtreeHeight)
        {
            // This is set before the early returns because out parameters must be assigned on
            // every path.
            subtreeHeight = int.MinValue;
            /* Check the parent */
            if (parent != node.Parent)
            {
                return false;
            }
            /* Check node member constraints */
            if (node.Items == null || node.Items.Length != maxNumOfItems)
            {
                return false;
            }
            /* Check node item count constraints */
            if (node.ItemCount < minNumOfItems)
            {
                // Only the root may be below the minimum, and then only when it holds at least one
                // item or is an empty leaf. An empty root with children fails.
                if (node != this.root || (node.ItemCount <= 0 && (node.ItemCount != 0 || node.Children != null)))
                {
                    return false;
                }
            }
            if (node.ItemCount > maxNumOfItems)
            {
                return false;
            }
            /* Check each item in the node */
            for (int i = 0; i < node.ItemCount - 1; i++)
            {
                if (!keySet.Put(node.Items[i]))
                {
                    return false;
                }
                // Items within a node must be strictly increasing, and the key set catches any
                // duplicate across the whole tree.
                if (comparer.Compare(node.Items[i], node.Items[i + 1]) >= 0)
                {
                    return false;
                }
            }
            if (node.ItemCount != 0 && !keySet.Put(node.Items[node.ItemCount - 1]))
            {
                return false;
            }
            // Unused item slots must compare equal to default. This is why removals and shifts
            // reset vacated slots to default.
            for (int i = node.ItemCount; i < maxNumOfItems; i++)
            {
                if (comparer.Compare(default, node.Items[i]) != 0)
                {
                    return false;
                }
            }
            /* Check child node constraints */
            if (node.Children == null)
            {
                subtreeHeight = 1;
                return true;
            }
            else if (node.Children.Length != maxNumOfItems + 1)
            {
                return false;
            }
            for (int i = 0; i <= node.ItemCount; i++)
            {
                Node child = node.Children[i];
                if (child == null)
                {
                    return false;
                }
                int childHeight;
                if (!CheckConstraints(node, child, keySet, out childHeight))
                {
                    return false;
                }
                // Every key in a child subtree must lie strictly between the parent items on
                // either side of it. Only the edge items of the child are checked, relying on the
                // recursive check for order within the child.
                if (i != node.ItemCount && comparer.Compare(child.Items[child.ItemCount - 1], node.Items[i]) >= 0)
                {
                    return false;
                }
                if (i == 0)
                {
                    subtreeHeight = childHeight;
                }
                else
                {
                    // All leaves must be at the same depth, so every child of a node must report
                    // the same height.
                    if (subtreeHeight != childHeight)
                    {
                        return false;
                    }
                    if (comparer.Compare(child.Items[0], node.Items[i - 1]) <= 0)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        // #endregion

        // #region Public members
        /// <summary>
        /// The object used for comparing items in the set.
        /// </summary>
        public IComparer<T> Comparer
        {
            get
            {
                return comparer;
            }
        }
        /// <summary>
        /// The maximum number of subnodes for each non-leaf node in the tree.
        /// </summary>
        public int Order
        {
            get
            {
                return maxNumOfItems + 1;
            }
        }
        // #endregion

        // #region ITbSet<T> members
        /// <summary>
        /// Inserts the specified item into the set, if the set does not already contain the item.
        /// </summary>
        /// <param name="item">The item to insert into the set.</param>
        /// <returns><see langword="true"/> if the item was inserted into the set; <see langword="false"/> if the set already contained the item.</returns>
        public bool Put(T item)
        {
            Node node;
            int index;
            return TryCreateEntry(item, out node, out index);
        }

        /// <summary>
        /// Deletes the specified item from the set.
        /// </summary>
        /// <param name="item">The item to delete from the set.</param>
        /// <exception cref="ArgumentException"><paramref name="item"/> was not in the set.</exception>
        public void Delete(T item)
        {
            T removedItem;
            if (!TryRemoveEntry(item, out removedItem))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Attempts to gets the item in the tree that is equivalent to the object specified.
        /// </summary>
        /// <param name="item">The item to get from the tree.</param>
        /// <param name="itemInSet">The item retrieved from the tree; or the default value of <typeparamref name="T"/> if it was not found.</param>
        /// <returns><see langword="true"/> if the item was found in the set; otherwise, <see langword="false"/>.</returns>
        public bool TryGetItem(T item, out T itemInSet)
        {
            Node node;
            int index;
            if (FindEntry(item, out node, out index))
            {
                itemInSet = node.Items[index];
                return true;
            }
            itemInSet = default;
            return false;
        }
        // #endregion

        // #region ICollection<T> members
        /// <summary>
        /// Adds the specified item to the set.
        /// </summary>
        /// <param name="item">The item to add to the set.</param>
        /// <exception cref="ArgumentException"><paramref name="item"/> was already in the set.</exception>
        [DelegationMethod]
		public void Add(T item)
        {
            if (!Put(item))
            {
                throw new ArgumentException();
            }
        }

        /// <summary>
        /// Removes all items from the set.
        /// </summary>
        public void Clear()
        {
            this.root = new Node(maxNumOfItems);
            this.count = 0;
            // The version is bumped so that any active enumerator throws on its next MoveNext.
            ++version;
        }

        /// <summary>
        /// Determines whether the set contains the specified item.
        /// </summary>
        /// <param name="item">Item to locate in the set. It can be any type that can be compared against items in the set.</param>
        /// <returns><see langword="true"/> if the set contains the item; otherwise, <see langword="false"/>.</returns>
        public bool Contains(T item)
        {
            Node node;
            int index;
            return FindEntry(item, out node, out index);
        }

        /// <summary>
        /// Copies the items in the set to the given array.
        /// </summary>
        /// <param name="array">The destination array.</param>
        /// <param name="arrayIndex">The index in <paramref name="array"/> at which to start copying items.</param>
        [BlameCallerForException(typeof(IndexOutOfRangeException))]
        public void CopyTo(T[] array, int arrayIndex)
        {
            // Copying goes through the enumerator, so items come out in comparer order. An array
            // that is too short fails partway, after some items have already been written.
            foreach (T item in this)
            {
                array[arrayIndex++] = item;
            }
        }

        /// <summary>
        /// The count of items in the set.
        /// </summary>
        public int Count
        {
            get
            {
                return count;
            }
        }

        /// <summary>
        /// Determines whether the set is read-only; which means that items cannot be added or removed with the <see cref="ICollection{T}.Add"/> or <see cref="ICollection{T}.Remove"/> methods.
        /// </summary>
        public bool IsReadOnly
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the specified item from the set.
        /// </summary>
        /// <param name="item">The item to delete from the set.</param>
        /// <returns><see langword="true"/> if the item was deleted from the set; <see langword="false"/> otherwise.</returns>
        public bool Remove(T item)
        {
            T itemInSet;
            return TryRemoveEntry(item, out itemInSet);
        }
        // #endregion

        // #region IEnumerable<T> members
        /// <summary>
        /// Returns an enumerator object responsible for enumerating all items in the set.
        /// </summary>
        public Enumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

		[DelegationMethod]
		IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

		[DelegationMethod]
		IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        // #endregion
        // #region ICloneable members
        /// <summary>
        /// Creates a deep copy of the set instance.
        /// </summary>
        /// <returns>Deep copy of the set instance.</returns>
		[DelegationMethod]
		public BTreeSet<T> Clone()
        {
            // The private copy constructor shares the comparer and duplicates every node, so
            // changes to either tree do not affect the other. The items themselves are copied as T
            // values, not duplicated.
            return new BTreeSet<T>(this);
        }

		[DelegationMethod]
		object ICloneable.Clone()
        {
            return Clone();
        }
        // #endregion

        // #region Set merge/comparison operator extensions
        /// <summary>
        /// Returns a new set containing the items in the specified enumerable (which does not necessarily contain unique items).
        /// </summary>
        /// <param name="comparer">The comparer used to compare items in the set.</param>
        /// <param name="enumerable">The enumerable containing items to add in the new set.</param>
        /// <returns>A new set containing the items in <paramref name="enumerable"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="comparer"/> is <see langword="null"/>, or <paramref name="enumerable"/> is <see langword="null"/>.</exception>
        public static BTreeSet<T> Items(IComparer<T> comparer, IEnumerable<T> enumerable)
        {
            BTreeSet<T> newSet = new BTreeSet<T>(comparer);
            // Put ignores duplicates, so the enumerable may repeat items.
            foreach (T item in enumerable)
            {
                newSet.Put(item);
            }
            return newSet;
        }

        /// <summary>
        /// Returns a new set containing the unique items in both enumerables.
        /// </summary>
        /// <param name="comparer">The comparer used to compare items in the set.</param>
        /// <param name="first">One set of the two set operands in the union operation.</param>
        /// <param name="second">The other set of the two set operands in the union operation.</param>
        /// <returns>A new set containing the union of <paramref name="first"/> and <paramref name="second"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="comparer"/> is <see langword="null"/>, <paramref name="first"/> is <see langword="null"/>, or <paramref name="second"/> is <see langword="null"/>.</exception>
        public static BTreeSet<T> Union(IComparer<T> comparer, IEnumerable<T> first, IEnumerable<T> second)
        {
            BTreeSet<T> newSet = Items(comparer, first);
            foreach (T item in second)
            {
                newSet.Put(item);
            }
            return newSet;
        }
        /// <summary>
        /// Returns an intersection of the two specified enumerables using the given comparer.
        /// </summary>
        /// <param name="comparer">The comparer used to compare items in the set.</param>
        /// <param name="first">One enumerable operand in the intersect operation.</param>
        /// <param name="second">One enumerable operand in the intersect operation.</param>
        /// <returns>A new set containing the intersection of the two specified sets.</returns>
        public static BTreeSet<T> Intersection(IComparer<T> comparer, IEnumerable<T> first, IEnumerable<T> second)
        {
            BTreeSet<T> intersection = Items(comparer, first);
            // The intermediate set gives lookups for the items of second, and only items found in
            // both are put into the result.
            return Intersection(comparer, (ITbSet<T>)intersection, second);
        }

        /// <summary>
        /// Returns an intersction of <paramref name="first"/> and <paramref name="second"/> using the given comparer, looking up each item of <paramref name="second"/> in <paramref name="first"/>.
        /// </summary>
        /// <param name="comparer">The comparer used to compare items in the set.</param>
        /// <param name="first">One item collection operand in the intersect operation.</param>
        /// <param name="second">One item collection operand in the intersect operation.</param>
        /// <returns>A new set containing the intersection of <paramref name="first"/> and <paramref name="second"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="first"/> or <paramref name="second"/> is <see langword="null"/>.</exception>
        public static BTreeSet<T> Intersection(IComparer<T> comparer, ITbSet<T> first, IEnumerable<T> second)
        {
            BTreeSet<T> newSet = new BTreeSet<T>(comparer);
            foreach (T item in second)
            {
                if (first.Contains(item))
                {
                    newSet.Put(item);
                }
            }
            return newSet;
        }

        /// <summary>
        /// Returns an intersction of <paramref name="first"/> and <paramref name="second"/> using the given comparer, looking up each item of <paramref name="first"/> in <paramref name="second"/>.
        /// </summary>
        /// <param name="comparer">The comparer used to compare items in the set.</param>
        /// <param name="first">One item collection operand in the intersect operation.</param>
        /// <param name="second">One item collection operand in the intersect operation.</param>
        /// <returns>A new set containing the intersection of <paramref name="first"/> and <paramref name="second"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="first"/> or <paramref name="second"/> is <see langword="null"/>.</exception>
        public static BTreeSet<T> Intersection(IComparer<T> comparer, IEnumerable<T> first, BTreeSet<T> second)
        {
            return Intersection(comparer, (ITbSet<T>)second, first);
        }

        /// <summary>
        /// Returns an intersction of <paramref name="first"/> and <paramref name="second"/> using the given comparer, performing a lookup on the larger of the two sets using the smaller one.
        /// </summary>
        /// <param name="comparer">The comparer used to compare items in the set.</param>
        /// <param name="first">One item collection operand in the intersect operation.</param>
        /// <param name="second">One item collection operand in the intersect operation.</param>
        /// <returns>A new set containing the intersection of <paramref name="first"/> and <paramref name="second"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="first"/> or <paramref name="second"/> is <see langword="null"/>.</exception>
        public static BTreeSet<T> Intersection(IComparer<T> comparer, ITbSet<T> first, ITbSet<T> second)
        {
            BTreeSet<T> newSet = new BTreeSet<T>(comparer);
            // Each item of the smaller set is looked up in the larger one, which keeps the number
            // of lookups at the smaller count.
            if (first.Count >= second.Count)
            {
                foreach (T item in second)
                {
                    if (first.Contains(item))
                    {
                        newSet.Put(item);
                    }
                }
            }
            else
            {
                foreach (T item in first)
                {
                    if (second.Contains(item))
                    {
                        newSet.Put(item);
                    }
                }
            }
            return newSet;
        }

        /// <summary>
        /// Returns an difference of the two specified enumerables using the given comparer.
        /// </summary>
        /// <param name="comparer">The comparer used to compare items in the set.</param>
        /// <param name="first">One enumerable operand in the difference operation.</param>
        /// <param name="second">One enumerable operand in the difference operation.</param>
        /// <returns>A new set containing the unique items in <paramref name="first"/> that are not also contained in <paramref name="second"/>.</returns>
        public static BTreeSet<T> Difference(IComparer<T> comparer, IEnumerable<T> first, IEnumerable<T> second)
        {
            BTreeSet<T> difference = Items(comparer, first);
            foreach (T item in second)
            {
                // Remove returns false for items that are absent, so items of second not in first
                // are simply skipped.
                difference.Remove(item);
            }
            return difference;
        }

        /// <summary>
        /// Returns a set containing all unique elements in <paramref name="first"/> that are not also contained in <paramref name="second"/> using the given comparer.
        /// </summary>
        /// <param name="comparer">The comparer used to compare items in the set.</param>
        /// <param name="first">One enumerable operand in the difference operation.</param>
        /// <param name="second">One set operand in the difference operation.</param>
        /// <returns>A new set containing all unique elements in <paramref name="first"/> that are not also contained in <paramref name="second"/>.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="first"/> or <paramref name="second"/> is <see langword="null"/>.</exception>
        public static BTreeSet<T> Difference(IComparer<T> comparer, IEnumerable<T> first, ITbSet<T> second)
        {
            BTreeSet<T> newSet = new BTreeSet<T>(comparer);
            foreach (T item in first)
            {
                if (!second.Contains(item))
                {
                    newSet.Put(item);
                }
            }
            return newSet;
        }
        // #endregion

        // #region Internal node structure
        /// <summary>
        /// Represents an internal node in the B-tree.
        /// </summary>
        private class Node
        {
            /// <summary>
            /// The parent of this node.
            /// </summary>
            public Node Parent;
            /// <summary>
            /// The item data of this node.
            /// </summary>
            public T[] Items;
            /// <summary>
            /// The children of this node.
            /// </summary>
            public Node[] Children;
            /// <summary>
            /// Tracks the number of items in the node.
            /// </summary>
            public int ItemCount;

            /// <summary>
            /// Initializes the node with the specified data size per node (the order of the tree).
            /// </summary>
            /// <param name="maxNumberOfItems">The maximum number of items contained per node.</param>
            public Node(int maxNumberOfItems)
            {
                // Items is sized once to the maximum. Children stays null until the node becomes a
                // branch, and it is then sized one larger.
                Items = new T[maxNumberOfItems];
            }
        }
        // #endregion

        // #region Enumerator implementation
        /// <summary>
        /// Represents an enumerator for the specified <see cref="BTreeSet{T}"/>.
        /// </summary>
        public sealed class Enumerator : IEnumerator<T>
        {
            /// <summary>
            /// The tree associated with this enumerator.
            /// </summary>
            private BTreeSet<T> tree;
            /// <summary>
            /// The index stack containing indices corresponding to what index to look at in the nodes on the stack.
            /// </summary>
            private Stack<int> indexInParentNode;
            /// <summary>
            /// The current node being enumerated.
            /// </summary>
            private Node currentNode;
            /// <summary>
            /// The current index in the current node being enumerated.
            /// </summary>
            private int currentIndex;
            /// <summary>
            /// The current item.
            /// </summary>
            private T item;
            /// <summary>
            /// The enumerator's representation of the enumerator's version.
            /// </summary>
            private int version;

            /// <summary>
            /// Initializes the enumerator with the specified tree reference.
            /// </summary>
            /// <param name="tree">The tree this enumerator is implemented from.</param>
            internal Enumerator(BTreeSet<T> tree)
            {
                this.tree = tree;
                this.indexInParentNode = new Stack<int>();
            }

            /// <summary>
            /// The current item being enumerated.
            /// </summary>
            public T Current
            {
                get
                {
                    // Before the first MoveNext and after the end, currentNode is null, so Current
                    // throws rather than returning a stale item.
                    if (currentNode == null)
                    {
                        if (tree == null)
                        {
                            throw new ObjectDisposedException(GetType().FullName);
                        }
                        else
                        {
                            throw new InvalidOperationException();
                        }
                    }
                    return item;
                }
            }

            /// <summary>
            /// Performs the necessary cleanup for when the enumerator is done executing.
            /// </summary>
            public void Dispose()
            {
                // Clearing tree marks the enumerator as disposed, and Current and MoveNext then
                // throw ObjectDisposedException.
                this.tree = null;
                this.indexInParentNode = null;
                this.currentNode = null;
            }

            object IEnumerator.Current
            {
                get
                {
                    return Current;
                }
            }

            /// <summary>
            /// Advances the enumerator to the next element in the collection.
            /// </summary>
            /// <returns><see langword="true"/> if the enumerator was successfully advanced to the next element; <see langword="false"/> if the enumerator has passed the end of the collection.</returns>
            /// <exception cref="ObjectDisposedException">The enumerator has been disposed.</exception>
            /// <exception cref="InvalidOperationException">The collection was modified after this enumerator was created.</exception>
            public bool MoveNext()
            {
                if (currentNode == null)
                {
                    /* the first item in the list must be the current item, so let's return that */
                    if (tree == null)
                    {
                        throw new ObjectDisposedException(GetType().FullName);
                    }
                    // After enumeration ends, currentIndex is -1, so calling MoveNext again throws
                    // until Reset sets it back to 0.
                    if (currentIndex < 0)
                    {
                        throw new InvalidOperationException();
                    }
                    currentNode = tree.root;
                    if (currentNode.ItemCount == 0)
                    {
                        currentNode = null;
                        currentIndex = -1;
                        item = default;
                        return false;
                    }
                    // The first item is the leftmost leaf's first item. A 0 is pushed for each
                    // level descended, so that climbing back up resumes at that parent's item 0.
                    while (currentNode.Children != null)
                    {
                        indexInParentNode.Push(0);
                        currentNode = currentNode.Children[0];
                    }
                    item = currentNode.Items[currentIndex];
                    // The tree's version is captured only at the first successful step. A change
                    // made before that is not detected.
                    version = tree.version;
                    return true;
                }

                /* check the version */
                if (version != tree.version)
                {
                    throw new InvalidOperationException();
                }

                /* our current node is non-null, so we want to go from here */
                if (currentNode.Children == null)
                {
                    if (++currentIndex < currentNode.ItemCount)
                    {
                        item = currentNode.Items[currentIndex];
                        return true;
                    }
                    else
                    {
                        while (true)
                        {
                            if (currentNode.Parent == null)
                            {
                                currentNode = null;
                                currentIndex = -1;
                                item = default;
                                return false;
                            }
                            currentNode = currentNode.Parent;
                            // Popping gives the child index this branch came from, and that is
                            // also the index of the next item in the parent. When it equals the
                            // item count, the subtree has been fully visited and the climb
                            // continues.
                            currentIndex = indexInParentNode.Pop();
                            if (currentIndex < currentNode.ItemCount)
                            {
                                break;
                            }
                        }
                        item = currentNode.Items[currentIndex];
                        return true;
                    }
                }
                else
                {
                    // After a branch item has been returned, the next item is the leftmost item of
                    // the child to its right. That child's index is pushed so the climb back up
                    // resumes after it.
                    currentNode = currentNode.Children[++currentIndex];
                    indexInParentNode.Push(currentIndex);
                    currentIndex = 0;
                    while (currentNode.Children != null)
                    {
                        indexInParentNode.Push(0);
                        currentNode = currentNode.Children[0];
                    }
                    item = currentNode.Items[currentIndex];
                    return true;
                }
            }

            /// <summary>
            /// Resets the enumerator to the beginning of the collection and its state to uninitialized.
            /// </summary>
            public void Reset()
            {
                indexInParentNode.Clear();
                currentNode = null;
                // Resetting to 0 also allows MoveNext to start again after the end was reached.
                currentIndex = 0;
                item = default;
            }
        }
        // #endregion
    }

}

using System.Collections;

using Autodesk.Map.IM.Collections.Properties;
using Autodesk.Map.IM.Exception;
using Autodesk.Map.IM.Genuine;

namespace Autodesk.Map.IM.Collections.Generic;

/// <summary>
///   A collection whose items have individual, changeable priorities.
/// </summary>
/// <typeparam name="T">
///   The type of item in the collection. The item must implement the
///   <see cref="IPrioritizedItem">IPrioritizedItem</see> interface.
/// </typeparam>
/// <remarks>
///   <para>
///     Items in the collection are stored in their priority order.
///     Items can be removed from the collection using the <c>Remove</c>
///     method.
///   </para>
///   <para>
///     The priorities of the items can be incremented or decremented
///     using the <c>MoveUp</c> and <c>MoveDown</c> methods. This moves
///     the item within the collection and changes the priority values
///     of the involved items accordingly.
///   </para>
///   <para>
///     Item priorities are integer values of the type <c>long</c>.
///     The priority values themselves have no meaning, only the order.
///     The lowest priority value allowed in the collection is given by
///     the <c>MinPriority</c> property, the highest by <c>MaxPriority</c>.
///   </para>
///   <para>
///     Newly added items without priorities are put at the end of
///     the existing priority list.
///   </para>
/// </remarks>
public sealed class PrioritizedCollection<T> : ICollection<T> where T : IPrioritizedItem
{
    // the minimum priority in this collection
    private readonly long minPriority;

    // the maximum priority in this collection
    private readonly long maxPriority;

    // the items in this collection in their priority order
    private readonly System.Collections.Generic.LinkedList<T> itemList = new();

    // a mapping of items to their associated nodes in the itemList
    private readonly HashMap<T, LinkedListNode<T>> itemToNode;


    /// <summary>
    ///   Initializes a new instance of the <see cref="PrioritizedCollection&lt;T&gt;">PrioritizedCollection&lt;T&gt;</see> class.
    /// </summary>
    public PrioritizedCollection() :
        this(null) { }


    /// <summary>
    ///   Initializes a new instance of the <see cref="PrioritizedCollection&lt;T&gt;">PrioritizedCollection&lt;T&gt;</see> class
    ///   with the specified key comparer, but with the entire range
    ///   of the type <c>long</c> as priority value range.
    /// </summary>
    /// <param name="comparer">
    ///   The equality comparer used to compare items in this collection.
    /// </param>
    public PrioritizedCollection(IEqualityComparer<T> comparer) :
        this(long.MinValue, long.MaxValue, comparer) { }


    /// <summary>
    ///   Initializes a new instance of the <see cref="PrioritizedCollection&lt;T&gt;">PrioritizedCollection&lt;T&gt;</see> class.
    /// </summary>
    /// <param name="minPriority">
    ///   The minimum priority value of items in this collection.
    ///   No item is allowed to have a priority lower than this value.
    /// </param>
    /// <param name="maxPriority">
    ///   The maximum priority value of items in this collection.
    ///   No item is allowed to have a priority higher than this value.
    /// </param>
    /// <exception cref="System.ArgumentException">
    ///   Thrown if <paramref name="minPriority"/> is greater than or
    ///   equal to <paramref name="maxPriority"/>.
    /// </exception>
    public PrioritizedCollection(long minPriority, long maxPriority) :
        this(minPriority, maxPriority, null) { }


    /// <summary>
    ///   Initializes a new instance of the <see cref="PrioritizedCollection&lt;T&gt;">PrioritizedCollection&lt;T&gt;</see> class
    ///   with the specified key comparer.
    /// </summary>
    /// <param name="minPriority">
    ///   The minimum priority value of items in this collection.
    ///   No item is allowed to have a priority lower than this value.
    /// </param>
    /// <param name="maxPriority">
    ///   The maximum priority value of items in this collection.
    ///   No item is allowed to have a priority higher than this value.
    /// </param>
    /// <param name="comparer">
    ///   The equality comparer used to compare items in this collection.
    /// </param>
    /// <exception cref="System.ArgumentException">
    ///   Thrown if <paramref name="minPriority"/> is greater than or
    ///   equal to <paramref name="maxPriority"/>.
    /// </exception>
    public PrioritizedCollection
    (
        long minPriority,
        long maxPriority,
        IEqualityComparer<T> comparer
    )
    {
        // Equal bounds are rejected as well, because the range has to hold at least two distinct
        // priorities. With a single item, the check in ShiftPrioritiesToValidRange reduces to
        // minPriority <= maxPriority.
        if (minPriority >= maxPriority)
        {
            throw new ArgumentException(
                Resources.ExceptionTextPriorityOutOfRange,
                nameof(minPriority)
            );
        }

        this.minPriority = minPriority;
        this.maxPriority = maxPriority;

        // A null comparer is passed straight to the map. Item identity, and so duplicate detection
        // in Add, depends on this comparer rather than on the items' own priorities.
        itemToNode = new HashMap<T, LinkedListNode<T>>(comparer);
    }


    /// <summary>
    ///   Increases the priority of the specified item in the collection.
    /// </summary>
    /// <param name="item">
    ///   The item whose priority is to be changed. This item must already
    ///   be a part of the collection.
    /// </param>
    /// <returns>
    ///   <c>true</c> if the priority was changed, otherwise <c>false</c>.
    ///   The method returns <c>false</c> if <paramref name="item"/> already
    ///   is the first item in the collection, or it is a standalone item
    ///   without a priority, or they are all standalone items. Otherwise
    ///   <c>true</c> is returned.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    ///   Thrown when <paramref name="item"/> is <c>null</c>.
    /// </exception>
    /// <exception cref="ArgumentException">
    ///   Thrown if <paramref name="item"/> is not found in the collection.
    /// </exception>
    public bool MoveUp(T item)
    {
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        // The lookup goes through the hash map rather than the linked list, so it uses the
        // collection's comparer. An equal but distinct instance therefore finds the stored item's
        // node.
        LinkedListNode<T> itemNode = GetNode(item);

        if (itemNode is null)
        {
            throw new ArgumentException(
                Resources.ExceptionTextItemNotFoundInCollection,
                nameof(item)
            );
        }

        // if this item is the only item it cannot be moved
        if (itemList.Count < 2)
        {
            return false;
        }

        long? newPriority;

        // Searching up from an item without a priority still produces a priority, MinPriority when
        // no earlier item has one. That is why only a null newPriority means "unchanged" here,
        // while a null node means "move to the front".
        LinkedListNode<T> otherItemNode =
            FindNextNodeWithDifferentPriority(itemNode, true, out newPriority);

        // if we were not able to find a new priority then everything is unchanged
        if (newPriority is null)
        {
            return false;
        }

        // change the priority
        itemNode.Value.Priority = newPriority;

        if (otherItemNode is not null)
        {
            // if we found another node then move this item up in the item list
            itemList.Remove(itemNode);
            itemList.AddBefore(otherItemNode, itemNode);
        }
        else
        {
            // otherwise move it to the front of the item list
            itemList.Remove(itemNode);
            // itemList.First cannot be null here, because Count was at least 2 before the Remove.
            // The item goes to the front even though the found priority came from MinPriority.
            itemList.AddBefore(itemList.First, itemNode);
        }

        // fix overflow/underflow problem
        ShiftPrioritiesToValidRange();

        return true;
    }


    /// <summary>
    ///   Decreases the priority of the specified item in the collection.
    /// </summary>
    /// <param name="item">
    ///   The item whose priority is to be changed. This item must already
    ///   be a part of the collection.
    /// </param>
    /// <returns>
    ///   <c>true</c> if the priority was changed, otherwise <c>false</c>.
    ///   The method returns <c>false</c> if <paramref name="item"/> already
    ///   is the last item in the collection, or it is a standalone item
    ///   without a priority, or they are all standalone items. Otherwise
    ///   <c>true</c> is returned.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    ///   Thrown when <paramref name="item"/> is <c>null</c>.
    /// </exception>
    /// <exception cref="ArgumentException">
    ///   Thrown if <paramref name="item"/> is not found in the collection.
    /// </exception>
    public bool MoveDown(T item)
    {
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        LinkedListNode<T> itemNode = GetNode(item);

        if (itemNode is null)
        {
            throw new ArgumentException(
                Resources.ExceptionTextItemNotFoundInCollection,
                nameof(item)
            );
        }

        // if this item is the only item it cannot be moved
        if (itemList.Count < 2)
        {
            return false;
        }

        long? newPriority;

        // When searching down, an item without a priority gets its plain successor back with no
        // new priority. It is still moved, and it stays without a priority.
        LinkedListNode<T> otherItemNode =
            FindNextNodeWithDifferentPriority(itemNode, false, out newPriority);

        // cannot move if there is no next item
        if (otherItemNode is null)
        {
            return false;
        }

        // set the new priority value (is allowed to be null)
        if (newPriority.HasValue)
        {
            // A null result keeps the old priority instead of clearing it. This covers an item
            // without a priority swapping with the next item, and a prioritized item followed by
            // one without a priority.
            itemNode.Value.Priority = newPriority;
        }

        // move the node after the found one
        itemList.Remove(itemNode);
        // The node is only reordered after the priority is set. ShiftPrioritiesToValidRange then
        // pushes the following items up if needed.
        itemList.AddAfter(otherItemNode, itemNode);

        // fix overflow/underflow problem
        ShiftPrioritiesToValidRange();

        return true;
    }


    /// <summary>
    ///   Changes the priority and position of the specified item so that it
    ///   is one value higher than the given item and thus comes after it
    ///   in the priority list.
    /// </summary>
    /// <param name="item">
    ///   The item after which the priorty of <paramref name="itemToMove"/>
    ///   should be changed.
    /// </param>
    /// <param name="itemToMove">
    ///   The item whose priority is to be changed. This is the item that will
    ///   come after the specified <paramref name="item"/>. If may be a
    ///   standalone item ie it may not actually have a <c>Priority</c>.
    /// </param>
    /// <exception cref="ArgumentNullException">
    ///   Thrown if <paramref name="item"/> or <paramref name="itemToMove"/> is
    ///   <c>null</c>.
    /// </exception>
    /// <exception cref="ArgumentException">
    ///   Thrown if <paramref name="item"/> or <paramref name="itemToMove"/> is
    ///   not found in the collection.
    /// </exception>
    public void MoveAfter(T item, T itemToMove)
    {
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        if (itemToMove is null)
        {
            throw new ArgumentNullException(nameof(itemToMove));
        }

        LinkedListNode<T> itemNode = GetNode(item);

        if (itemNode is null)
        {
            throw new ArgumentException(
                Resources.ExceptionTextItemNotFoundInCollection,
                nameof(item)
            );
        }

        LinkedListNode<T> itemToMoveNode = GetNode(itemToMove);

        if (itemToMoveNode is null)
        {
            throw new ArgumentException(
                Resources.ExceptionTextItemNotFoundInCollection,
                nameof(itemToMove)
            );
        }

        // move the node after the found one
        itemList.Remove(itemToMoveNode);
        // Reordering happens before the priorities are assigned. This means the new neighbours are
        // in place when the rescan runs.
        itemList.AddAfter(itemNode, itemToMoveNode);

        // set priorities
        if (itemNode.Value.Priority is not null)
        {
            // Priority + 1 must not be computed when the anchor is already at MaxPriority, since
            // with MaxPriority = long.MaxValue that addition would wrap around. The item is
            // clamped instead and fixed up by the rescan.
            if (maxPriority > itemNode.Value.Priority)
            {
                itemToMoveNode.Value.Priority = itemNode.Value.Priority + 1;
            }
            else
            {
                itemToMoveNode.Value.Priority = maxPriority;
            }
        }
        else if (itemToMoveNode.Value.Priority is not null)
        {
            // When it follows an item without a priority, the moved item loses its priority too.
            // Without that, it would sit among items without priorities while still carrying a
            // value.
            itemToMoveNode.Value.Priority = null;
        }

        // fix overflow/underflow problem
        ShiftPrioritiesToValidRange();
    }


    /// <summary>
    ///   Changes the priority and position of the specified item so that it
    ///   is one value lower than the given item and thus comes before it
    ///   in the priority list.
    /// </summary>
    /// <param name="item">
    ///   The item before which the priorty of <paramref name="itemToMove"/>
    ///   is to be changed.
    /// </param>
    /// <param name="itemToMove">
    ///   The item whose priority is to be changed. This is the item that will
    ///   come before the specified <paramref name="item"/>. If may be a
    ///   standalone item ie it may not actually have a <c>Priority</c>.
    /// </param>
    /// <returns>
    ///   <c>true</c> if the priority was changed, otherwise <c>false</c>.
    /// </returns>
    /// <exception cref="ArgumentNullException">
    ///   Thrown if <paramref name="item"/> or <paramref name="itemToMove"/> is
    ///   <c>null</c>.
    /// </exception>
    /// <exception cref="ArgumentException">
    ///   Thrown if <paramref name="item"/> or <paramref name="itemToMove"/> is
    ///   not found in the collection.
    /// </exception>
    public bool MoveBefore(T item, T itemToMove)
    {
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        if (itemToMove is null)
        {
            throw new ArgumentNullException(nameof(itemToMove));
        }

        LinkedListNode<T> itemNode = GetNode(item);

        if (itemNode is null)
        {
            throw new ArgumentException(
                Resources.ExceptionTextItemNotFoundInCollection,
                nameof(item)
            );
        }

        LinkedListNode<T> itemToMoveNode = GetNode(itemToMove);

        if (itemToMoveNode is null)
        {
            throw new ArgumentException(
                Resources.ExceptionTextItemNotFoundInCollection,
                nameof(itemToMove)
            );
        }

        // move the node before the found one
        itemList.Remove(itemToMoveNode);
        itemList.AddBefore(itemNode, itemToMoveNode);

        // set priorities
        if (itemNode.Value.Priority is not null)
        {
            // This mirrors MoveAfter. Priority - 1 at MinPriority would underflow when MinPriority
            // = long.MinValue, so the value is clamped and left to the rescan.
            if (minPriority < itemNode.Value.Priority)
            {
                itemToMoveNode.Value.Priority = itemNode.Value.Priority - 1;
            }
            else
            {
                itemToMoveNode.Value.Priority = minPriority;
            }
        }
        else if (itemToMoveNode.Value.Priority is not null)
        {
            itemToMoveNode.Value.Priority = null;
        }

        // fix overflow/underflow problem
        ShiftPrioritiesToValidRange();

        // The method always returns true once both items are found, even when the order did not
        // actually change.
        return true;
    }


    /// <summary>
    ///   Changes the priority of all items in the collection that have
    ///   the same priority value as some other item to a unique priority
    ///   value while maintaining all their relative precendeces.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     Cases where items have have priority values equal to
    ///     existing items can happen in case a user calls the methods
    ///     <c>MoveUp</c>, <c>MoveDown</c>, <c>MoveAfter</c> or
    ///     <c>MoveBefore</c> multiple times consequtively. Since
    ///     priority change is not made persistent until someone calls
    ///     <c>MakePriorityChangesPersistent</c> this behaviour can be
    ///     observed since the priority for the item is not updated.
    ///   </para>
    /// </remarks>
    public void MakePrioritiesUnique()
    {
        // if we have no items then there is nothing to do
        if (itemList.Count == 0)
        {
            return;
        }

        // shift all priorites to a valid range
        ShiftPrioritiesToValidRange();
    }


    /// <summary>
    ///   Instruct all the persistent items in the collection to make their
    ///   priority changes persistent.
    /// </summary>
    /// <remarks>
    ///   <para>
    ///     Every item whose priority has been modified is asked to make
    ///     its priority change persistent. Whether and how the change is
    ///     stored is decided by the item itself.
    ///   </para>
    /// </remarks>
    public void MakePriorityChangesPersistent()
    {
        // if we have no items then there is nothing to do
        if (itemList.Count == 0)
        {
            return;
        }

        // go through all the prioritized items and ask them
        // to make their priorities persistent if they need to
        // the persistent items checks should be made at item level
        foreach (T item in itemList)
        {
            // Only items flagged as modified are asked to persist. The item decides whether it
            // really stores anything.
            if (item.PriorityModified)
            {
                item.MakePriorityChangePersistent();
            }
        }
    }


    /// <summary>
    ///   Gets the minimum priority value allowed in the collection.
    /// </summary>
    /// <value>
    ///   A <see cref="System.Int64"/> value.
    /// </value>
    /// <remarks>
    ///   <para>
    ///     This indicates the lowest priority an item may have in the collection.
    ///     Having a priority equal to the minumum priority value means that the
    ///     item is the first item in the priority list.
    ///   </para>
    /// </remarks>
    public long MinPriority => minPriority;


    /// <summary>
    ///   Gets the maximum priority value allowed in the collection.
    /// </summary>
    /// <value>
    ///   A <see cref="System.Int64"/> value.
    /// </value>
    /// <remarks>
    ///   <para>
    ///     This indicates the highest priority an item may have in the collection.
    ///     Having a priority equal to the maximum priority value means that the
    ///     item is the last item in the priority list.
    ///   </para>
    /// </remarks>
    public long MaxPriority => maxPriority;


    /// <summary>
    ///   Gets the comparer for items in this collection.
    /// </summary>
    /// <value>
    ///   An <see cref="System.Collections.Generic.IEqualityComparer&lt;T&gt;"/> value.
    /// </value>
    public IEqualityComparer<T> Comparer => itemToNode.Comparer;


    /// <summary>
    ///   Gets the first item in the collection, regardless of
    ///   wether it has a priority or not.
    /// </summary>
    public T? First
    {
        get
        {
            LinkedListNode<T> firstItemNode = itemList.First;
            if (firstItemNode is null)
            {
                return default;
            }
            return firstItemNode.Value;
        }
    }


    /// <summary>
    ///   Gets the last item in the collection, regardless of
    ///   wether it has a priority or not.
    /// </summary>
    public T Last
    {
        get
        {
            LinkedListNode<T> lastItemNode = itemList.Last;
            if (lastItemNode is null)
            {
                // When the collection is empty this returns default for T, even though the
                // property type is non-nullable.
                return default;
            }
            return lastItemNode.Value;
        }
    }


    /// <summary>
    ///   Gets the last item with a priority value in the collection.
    /// </summary>
    public T? LastWithPriority
    {
        get
        {
            for
            (
                LinkedListNode<T> itemNode = itemList.Last;
                itemNode is not null;
                itemNode = itemNode.Previous
            )
            {
                if (itemNode.Value.Priority is not null)
                {
                    return itemNode.Value;
                }
            }

            return default;
        }
    }


    // returns the node in the underlying collection that corresponds
    // to the given item
    private LinkedListNode<T> GetNode(T item)
    {
        // A missing item yields null rather than an exception. Callers turn that null into an
        // ArgumentException.
        return itemToNode.TryGetValue(item, out var node) ? node : null;
    }


    // This mehod finds another item -- and the associated node -- with a
    // different priority relative to a given node. The given node and the
    // new node are ALWAYS with priorities, even though all other nodes may
    // be without priorities. The input parameter determines in which
    // priority-wise direction the "other" node is searched for. The return
    // value (and out-parameter) describes the priority value of the item
    // associated with the given node. The following rules apply for
    // calculating and determining a priority value:
    //  CONDITION    RESULT
    //  node has priority, different from priority of adjacent node
    //                                        NO PRIORITY VALUE CALCULATED
    //  node has priority, same as priority of adjacent node
    //                                        PRIORITY VALUE CALCULATED
    //  node has no priority, not all nodes have priorities
    //                                        PRIORITY VALUE CALCULATED
    //  node has no priority, all nodes have no priorities
    //                                        NO PRIORITY VALUE CALCULATED
    //  there is no adjacent node            NO PRIORITY VALUE CALCULATED
    //
    // return value is null if we are at the end of the item list
    // out-parameter value is always null if there was no next node with a priority
    private LinkedListNode<T> FindNextNodeWithDifferentPriority
    (
        LinkedListNode<T> node,
        bool searchUp,
        out long? newPriority
    )
    {
        newPriority = null;

        // if node is null, do nothing
        if (node is null)
        {
            return null;
        }

        // if this node has no priority whatsoever a special rule applies
        if (node.Value.Priority is null)
        {
            // search upwards for a node with priority
            if (searchUp)
            {
                for
                (
                    LinkedListNode<T> otherNode = node.Previous;
                    otherNode is not null;
                    otherNode = otherNode.Previous
                )
                {
                    if (otherNode.Value.Priority is not null)
                    {
                        // this has a different priority
                        newPriority = otherNode.Value.Priority.Value > minPriority
                                    ? otherNode.Value.Priority.Value - 1
                                    : minPriority;
                        return otherNode;
                    }
                }

                // minimum priority is also fine
                newPriority = minPriority;
                return null;
            }

            // otherwise just return the next node
            return node.Next;
        }

        // try and find a node with different priority
        if (searchUp)
        {
            if (node.Previous is not null)
            {
                // this one has a different priority
                newPriority = node.Previous.Value.Priority!.Value > minPriority
                            ? node.Previous.Value.Priority!.Value - 1
                            : minPriority;
                return node.Previous;
            }
        }
        else
        {
            LinkedListNode<T> otherNode = node.Next;
            if (otherNode is not null)
            {
                if (otherNode.Value.Priority is not null)
                {
                    // this one has a different priority
                    newPriority = otherNode.Value.Priority.Value + 1;
                    return otherNode;
                }
            }
        }

        // we haven't found a node
        return null;
    }


    // This method checks all priorities in the item list and verifies that they
    // are all inside the valid range, as defined by MinPriority and MaxPriority.
    // It does this by first starting at the beginning and check that each item's
    // assigned priority value is within the minimum bound. When an item with a
    // too low priority is found an attempt is made to assign a valid priority
    // value (minimum bound if not too many items preceeds it on the list, and
    // usually MinPriority+1). After all valid priorities have been set on all
    // preceeding items the process is started over from the end of the list,
    // and then checking against the maximum bound.
    private void ShiftPrioritiesToValidRange()
    {
        // verify that we actually have any items first
        if (itemList.Count == 0)
        {
            return;
        }

        // verify that the range is not too small for the number of items
        if (checked(minPriority + itemList.Count - 1) > maxPriority)
        {
            throw new PriorityRangeTooSmallException
            (
                minPriority,
                maxPriority,
                itemList.Count
            );
        }

        // maintain a delegate to the search method (up or down)
        NextNodeAndPriorityDelegate NextNodeAndPriority = SearchDown;

        // maintain whether or not we are moving up or down the list
        bool searchDown = false;

        // the current node's priority and the next node to move to
        long? nextPriority = minPriority;

        // loop from beginning to end and adjust all out of bounds priorities
        LinkedListNode<T> currentNode = itemList.First;
        do
        {
            // get the priority of the current node
            long? priority = currentNode.Value.Priority;

            if (priority is null)
            {
                // no priority, move on to the next node
                currentNode = NextNodeAndPriority(currentNode, ref nextPriority);
                continue;
            }

            // if we are moving down then check against min boundary
            // or if we are moving up then check against max boundary
            if
            (
                searchDown && priority > nextPriority ||
                searchDown is false && priority < nextPriority
            )
            {
                // this item has a too low priority or a too high priority
                currentNode.Value.Priority = nextPriority;
            }

            // are we at the end?
            if
            (
                searchDown && currentNode.Previous is null ||
                searchDown is false && currentNode.Next is null
            )
            {
                return;
            }

            // get next node and the next priority value
            currentNode = NextNodeAndPriority(currentNode, ref nextPriority)!;

            // Overflowing MaxPriority switches to a backward pass from the last item that lowers
            // values. The earlier range check ensures there is room for this to terminate within
            // bounds.
            if (nextPriority > maxPriority)
            {
                // this item has a too high priority, start over from scratch
                currentNode.Value.Priority = maxPriority;
                searchDown = true;
                currentNode = itemList.Last;
                nextPriority = maxPriority;
                NextNodeAndPriority = SearchUp;

                continue;
            }

            // this item has a too low priority
            if (nextPriority < minPriority)
            {
                // we have run out of priority values (because of self-updating
                // items which do not make sure nodes are removed properly from
                // the item list).
                return;
            }
        } while (currentNode is not null);
    }


    // This methods returns the next node upwards in the item list with the
    // following rules (in order of priority):
    //   (1) nextPriority is the current node's priority MINUS ONE (if any),
    //       otherwise the previous node's priority
    //   (2) if neither the current nor the previous node has a priority
    //       then nextPriority is null and the previous node is returned
    //   (3) if this is the first node on the list then return null.
    private LinkedListNode<T> SearchUp
    (
        LinkedListNode<T> node,
        ref long? nextPriority
    )
    {
        // get the next node
        LinkedListNode<T> nextNode = node.Previous;

        if (nextNode is null)
        {
            // we have reached the end of the list
            nextPriority = null;
            return null;
        }

        if (node.Value.Priority is null && nextNode.Value.Priority is null)
        {
            // we have run out of priority values
            nextPriority = null;
            return nextNode;
        }

        // set the nextPriority value
        nextPriority = node.Value.Priority is not null
                     ? node.Value.Priority - 1
                     : nextNode.Value.Priority;

        // The clamp is against maxPriority even though values decrease here. This catches the
        // first step down from a value above the range.
        if (nextPriority > maxPriority)
        {
            // we have run out of priority values
            nextPriority = maxPriority;
        }

        return nextNode;
    }


    // This methods returns the next node down in the item list with the
    // following rules (in order of priority):
    //   (1) nextPriority is the current node's priority plus one (if any),
    //       otherwise the next node's priority
    //   (2) if neither the current nor the next node has a priority
    //       then nextPriority is null and the next node is returned
    //   (3) if this is the last node on the list then return null.
    private LinkedListNode<T> SearchDown
    (
        LinkedListNode<T> node,
        ref long? nextPriority
    )
    {
        // get the next node
        LinkedListNode<T> nextNode = node.Next;

        if (nextNode is null)
        {
            // we have reached the end of the list
            nextPriority = null;
            return null;
        }

        if (node.Value.Priority is null && nextNode.Value.Priority is null)
        {
            // we have run out of priority values
            nextPriority = null;
            return nextNode;
        }

        // set the nextPriority value
        nextPriority = node.Value.Priority is not null
                     ? node.Value.Priority + 1
                     : nextNode.Value.Priority;

        // A value below the range is lifted to MinPriority here.
        if (nextPriority < minPriority)
        {
            // we have run out of priority values
            nextPriority = minPriority;
        }

        return nextNode;
    }


    /// <summary>
    ///   Adds a new item to the collection. This method checks that the
    ///   current item count in the collection is not so high that the
    ///   minimum and maximum priority values cannot be uniquely assigned
    ///   to the items in the collection.
    /// </summary>
    /// <param name="item">
    ///   The item to add to the collection.
    /// </param>
    /// <remarks>
    ///   <para>
    ///     It is not required that the item added to the collection has a
    ///     priority assigned to it. If it has no priority it is a so 
    ///     called "standalone" item and will be positioned after all items
    ///     that have a priority.
    ///   </para>
    /// </remarks>
    public void Add(T item)
    {
        // check argument
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        // nothing to do if this item is already a part of the collection
        if (itemToNode.ContainsKey(item))
        {
            return;
        }

        // check that adding the item does not force the item count above
        // the allowed value for the priority range specified
        if (checked(minPriority + itemList.Count) > maxPriority)
        {
            throw new PriorityRangeTooSmallException
            (
                minPriority,
                maxPriority,
                itemList.Count
            );
        }

        // create a linked list node
        LinkedListNode<T> node = new(item);

        // add the item to the hash map
        itemToNode.Put(item, node);

        // if this is the first item then just add it
        if (itemList.Count == 0)
        {
            itemList.AddFirst(node);
            return;
        }

        // if this item is a standalone item (ie without priority)
        // then simply add it to the end of the list
        if (node.Value.Priority is null)
        {
            // An item without a priority always goes last, after earlier items without priorities
            // too.
            itemList.AddLast(node);
            return;
        }

        // find where in the item list to add this item
        long itemPriority = (long)node.Value.Priority;
        LinkedListNode<T> itemNode = itemList.First;
        do
        {
            long? priority = itemNode.Value.Priority;

            // if this item doesn't have a priority then we are at the end
            if (priority is null)
            {
                itemList.AddBefore(itemNode, node);
                return;
            }

            // if this item has a lower priority than the current item then insert it
            if (itemPriority < priority)
            {
                itemList.AddBefore(itemNode, node);
                return;
            }

            // move to the next item on the list
            itemNode = itemNode.Next;
        } while (itemNode is not null);

        // we are at the end of the item list
        itemList.AddLast(node);
    }


    /// <summary>
    ///   Clears all the items from the collection.
    /// </summary>
    public void Clear()
    {
        // Both structures are cleared so that the map and the list stay in step.
        itemToNode.Clear();
        itemList.Clear();
    }


    /// <summary>
    ///   Determines whether the specified item is a part of the collection.
    /// </summary>
    /// <param name="item">
    ///   The item to locate in the collection.
    /// </param>
    /// <returns>
    ///   <c>true</c> if <paramref name="item"/> is found in this collection,
    ///   otherwise <c>false</c>.
    /// </returns>
    public bool Contains(T item)
    {
        // check argument
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        return itemToNode.ContainsKey(item);
    }


    /// <summary>
    ///   Copies the elements of this collection to an <see cref="System.Array"/>,
    ///   starting at a particular <see cref="System.Array"/> index.
    /// </summary>
    /// <param name="array">
    ///   The one-dimensional <see cref="System.Array"/> that is the destination of
    ///   the elements copied from this collection. The <see cref="System.Array"/>
    ///   must have zero-based indexing.
    /// </param>
    /// <param name="arrayIndex">
    ///   The zero-based index in <paramref name="array"/> at which copying
    ///   starts.
    /// </param>
    /// <remarks>
    ///   <para>
    ///     The items are copied to the array in their priority order.
    ///   </para>
    /// </remarks>
    public void CopyTo
    (
        T[] array,
        int arrayIndex
    )
    {
        // Enumeration follows the list, so the array comes out in priority order, then the items
        // without priorities.
        itemList.CopyTo(array, arrayIndex);
    }


    /// <summary>
    ///   Gets the number of elements contained in this collection.
    /// </summary>
    public int Count => itemToNode.Count;


    /// <summary>
    ///   Tells wether the collection is read-only.
    /// </summary>
    /// <value>
    ///   Always <c>false</c>.
    /// </value>
    public bool IsReadOnly => false;


    /// <summary>
    ///   Removes the specified item from the collection.
    /// </summary>
    /// <param name="item">
    ///   The item to remove from the collection.
    /// </param>
    /// <returns>
    ///   <c>true</c> if the item was found and removed from the collection,
    ///   otherwise <c>false</c>.
    /// </returns>
    public bool Remove(T item)
    {
        // check argument
        if (item is null)
        {
            throw new ArgumentNullException(nameof(item));
        }

        // get the node for the item
        LinkedListNode<T> node = GetNode(item);

        // check if it doesn't exist
        if (node is null)
        {
            return false;
        }

        // remove the item from the hash map
        itemToNode.Remove(item);

        // and remove the node with this item
        itemList.Remove(node);

        return true;
    }


    /// <summary>
    ///   Returns an enumerator that iterates through the collection
    ///   in increasing priority order.
    /// </summary>
    /// <returns>
    ///   An <see cref="System.Collections.Generic.IEnumerator&lt;T&gt;">IEnumerator&lt;T&gt;</see> that can be used
    ///   to iterate through the collection.
    /// </returns>
    public IEnumerator<T> GetEnumerator()
    {
        // Modifying the collection while enumerating invalidates this LinkedList enumerator.
        return itemList.GetEnumerator();
    }


    #region IEnumerable Members

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    #endregion


    /// <summary>
    ///   The delegate for the next node and priority method.
    /// </summary>
    /// <param name="node">
    ///   The node to shift the priority value for.
    /// </param>
    /// <param name="nextPriority">
    ///   The new priority value after the shift. Will be <c>null</c>
    ///   in some cases when running out of priority values.
    /// </param>
    private delegate LinkedListNode<T> NextNodeAndPriorityDelegate
    (
        LinkedListNode<T> node,
        ref long? nextPriority
    );
}

using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Collections.Generic;

/// <summary>
/// Simple Linked list back up datastructure that implement <see cref="IList{T}"/>, <see cref="IEnumerable{T}"/> with writable <see cref="LinkedList{T}.Node">Node</see> collection for fast bulk operations.
///
/// <para>NOTE: Most calls are O(n), standard in <see cref="IList{T}"/> is O(n) per call so this linked list structure is not really suitable for random access.</para>
/// </summary>
/// <typeparam name="T"></typeparam>
[System.Diagnostics.DebuggerDisplay("Count: {Count}")]
[System.Diagnostics.DebuggerTypeProxy(typeof(EnumeratorDebuggerView<>))]
public sealed class LinkedList<T> : IList<T>, ICloneable
{
    #region LinkedList

    /// <summary>
    /// Invariant: _head and _tail are both null exactly when _count is 0, and every linked node's
    /// List points back to this list.
    /// </summary>
    private Node _head;
    private Node _tail;
    private int _count;
    /// <summary>
    /// Created lazily by Nodes, on first access.
    /// </summary>
    private NodesCollection _nodes;

    public LinkedList()
    {
    }

    /// <summary>
    /// Creates a linked list from an enumeration.
    /// </summary>
    /// <exception cref="ArgumentNullException"/>
    public LinkedList(IEnumerable<T> elements)
    {
        // Appends each item, so the list keeps the enumeration order. A null elements argument
        // throws as soon as foreach starts.
        foreach (T t in elements)
        {
            Node node = new Node(t);
            node.InsertAsTail(this);
        }
    }

    public LinkedList(LinkedList<T> listToClone)
    {
        // Creates new Node objects holding the same items. The items themselves are shared, not
        // copied.
        for (Node node = listToClone.Head; node != null; node = node.Next)
        {
            Node clone = new Node(node.Item);
            clone.InsertAsTail(this);
        }
    }

    public Node Head
    {
        get { return _head; }
    }

    public Node Tail
    {
        get { return _tail; }
    }

    /// <summary>
    /// Collection of <see cref="Node">nodes</see> in the list.
    /// <para>This allow to :
    ///     <list type="bullet">
    ///         <item>iterate over items</item>
    ///         <item>add new items at the end of the list</item>
    ///         <item>remove any item</item>
    ///     </list>
    /// </para>
    /// </summary>
    public NodesCollection Nodes
    {
        get
        {
            if (_nodes == null)
            {
                _nodes = new NodesCollection(this);
            }
            return _nodes;
        }
    }

    /// <summary>
    /// Linear search the <see cref="Node"/> at this index : throw if the index is out of range.
    /// </summary>
    public Node FindNodeByIndex(int index)
    {
        if (index < 0 || index >= _count)
        {
            throw new ArgumentOutOfRangeException(nameof(index));
        }

        Node node = _head;
        // Walks from the head, so the cost grows with the index. The range check above guarantees
        // that Next is never null inside this loop.
        for (int i = 0; i < index; i++)
        {
            node = node.Next;
        }
        return node;
    }

    /// <summary>
    /// Linear search a <see cref="Node"/> that references this object and return null if it is not in the <see cref="LinkedList{T}"/>.
    /// </summary>
    public Node FindNode(T item)
    {
        // Special case for null everything
        Node node = _head;
        // Handled separately because item.Equals cannot be called on null. Only nodes whose item
        // is null match.
        if (item == null)
        {
            while (node != null)
            {
                if (node.Item == null)
                {
                    return node;
                }

                node = node.Next;
            }
        }
        else
        {
            while (node != null)
            {
                // if we can use IEquatable<T> use it
                if (item.Equals(node.Item))
                {
                    return node;
                }

                node = node.Next;
            }
        }
        return null;
    }

    public int IndexOf(T item)
    {
        int i = 0;
        Node node = _head;
        // Special case for null everything
        if (item == null)
        {
            while (node != null)
            {
                if (node.Item == null)
                {
                    return i;
                }

                node = node.Next;
                i++;
            }
        }
        else
        {
            while (node != null)
            {
                if (item.Equals(node.Item))
                {
                    return i;
                }
                node = node.Next;
                i++;
            }
        }
        return -1;
    }

    public void Insert(int index, T item)
    {
        // An index of 0 goes through InsertAsHead, because there is no previous node to insert
        // after.
        if (index <= 0)
        {
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            // insertion at head
            Node headNode = new Node(item); // link to nothing yet
            headNode.InsertAsHead(this);
            return;
        }

        // if this is not a first node insertion
        if (index >= _count)
        {
            if (index > _count)
            {
                throw new ArgumentOutOfRangeException(nameof(index));
            }

            // insertion at tail
            Node tailNode = new Node(item); // link to nothing yet
            tailNode.InsertAsTail(this);
            return;
        }


        Node node = new Node(item);
        // At this point 0 < index < Count, so the lookup finds an existing node.
        Node previous = FindNodeByIndex(index - 1);
        node.InsertAfter(previous);
    }

    public void RemoveAt(int index)
    {
        // inlining not required since FindNodeByIndex will throw with the correct error if not found
        this.FindNodeByIndex(index).Remove();
    }

    public T this[int index]
    {
        get { return this.FindNodeByIndex(index).Item; }
        set { this.FindNodeByIndex(index).Item = value; }
    }

    public void Add(T item)
    {
        Node node = new Node(item);
        node.InsertAsTail(this);
    }

    public void Clear()
    {
        Node node = _head;
        while (node != null)
        {
            // Each node is detached so it can be inserted into a list again. Only _list is cleared
            // while Next is still intact, and that is why the loop can keep following Next.
            node.ListCleared();
            node = node.Next;
        }
        _head = null;
        _tail = null;
        _count = 0;
    }

    public bool Contains(T item)
    {
        return (this.FindNode(item) != null);
    }

    public void CopyTo(T[] array, int arrayIndex)
    {
        for (Node node = _head; node != null; node = node.Next)
        {
            array[arrayIndex++] = node.Item;
        }
    }

    /// <summary>
    /// Remove ONLY the first item instance : no structural hash
    /// </summary>
    public bool Remove(T item)
    {
        Node node = FindNode(item);
        if (node == null)
        {
            return false;
        }
        node.Remove();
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

    public IEnumerator<T> GetEnumerator()
    {
        return new Enumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
        return GetEnumerator();
    }

    public LinkedList<T> Clone()
    {
        return new LinkedList<T>(this);
    }

    object ICloneable.Clone()
    {
        return Clone();
    }

    /// <summary>
    /// Structure containing item and doubly chained links between elements in a list.
    /// <para>
    /// You can insert a node <see cref="InsertBefore">before</see> or <see cref="InsertAfter">after</see> another node.
    /// </para>
    /// </summary>
    public sealed class Node
    {
        private T _item;
        private Node _previous;
        private Node _next;
        private LinkedList<T> _list;

        public Node(T item)
        {
            _item = item;
        }

        public T Item
        {
            get { return _item; }
            set { _item = value; }
        }

        public Node Previous
        {
            get { return _previous; }
        }

        public Node Next
        {
            get { return _next; }
        }

        public LinkedList<T> List
        {
            get { return _list; }
        }

        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="InvalidOperationException"/>
        public void InsertAsHead(LinkedList<T> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            // A node belongs to at most one list at a time. Call Remove first to move it
            // elsewhere.
            if (_list != null)
            {
                throw new InvalidOperationException(); // already linked to a list
            }

            _list = list;

            _previous = null;
            _next = _list._head;

            // When the list was empty, this node becomes both the head and the tail.
            if (_next == null)
            {
                _list._tail = this;
            }
            else
            {
                _next._previous = this;
            }

            _list._head = this;

            _list._count++;
        }

        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="InvalidOperationException">Already attached to a linked list</exception>
        public void InsertAsTail(LinkedList<T> list)
        {
            if (list == null)
            {
                throw new ArgumentNullException(nameof(list));
            }

            if (_list != null)
            {
                throw new InvalidOperationException(); // already linked to a list
            }
            _list = list;

            _previous = _list._tail;
            _next = null;

            _list._tail = this;

            if (_previous == null)
            {
                _list._head = this;
            }
            else
            {
                _previous._next = this;
            }

            _list._count++;
        }

        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="InvalidOperationException">Node is not linked in a linked list</exception>
        /// <exception cref="InvalidOperationException">Node is already linked in a linked list</exception>
        public void InsertBefore(Node node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // Requires an anchor that is still linked. The new node joins the anchor's list.
            if (node._list == null)
            {
                throw new InvalidOperationException(); // cannot insert new node relative to a detached node
            }

            if (_list != null)
            {
                throw new InvalidOperationException(); // this new node is already inserted
            }
            _list = node._list;

            _previous = node._previous;
            _next = node;

            if (_previous == null)
            {
                _list._head = this;
            }
            else
            {
                _previous._next = this;
            }

            _next._previous = this;

            _list._count++;
        }

        /// <exception cref="ArgumentNullException"/>
        /// <exception cref="InvalidOperationException">Node is not linked in a linked list</exception>
        /// <exception cref="InvalidOperationException">Node is already linked in a linked list</exception>
        public void InsertAfter(Node node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            if (node._list == null)
            {
                throw new InvalidOperationException(); // cannot insert new node relative to a detached node
            }

            if (_list != null)
            {
                throw new InvalidOperationException(); // this new node is already inserted
            }
            _list = node._list;

            _previous = node;
            _next = node._next;

            _previous._next = this;

            if (_next == null)
            {
                _list._tail = this;
            }
            else
            {
                _next._previous = this;
            }

            _list._count++;
        }

        /// <exception cref="InvalidOperationException">Node is not linked in a linked list</exception>
        public void Remove()
        {
            if (_list == null)
            {
                throw new InvalidOperationException(); // cannot detach a node twice
            }
            // Only the neighbors are relinked. This node keeps its own _previous and _next, which
            // SwapWithPrevious and SwapWithNext read right after they call Remove.
            _list._count--;

            // Detach from head
            if (_previous == null)
            {
                _list._head = _next;
            }
            else
            {
                _previous._next = _next;
            }

            // Detach from tail
            if (_next == null)
            {
                _list._tail = _previous;
            }
            else
            {
                _next._previous = _previous;
            }

            // Clearing _list is what allows the node to be inserted again.
            _list = null;
        }

        /// <exception cref="InvalidOperationException"/>
        public bool SwapWithPrevious()
        {
            if (_list == null)
            {
                throw new InvalidOperationException();
            }
            if (_previous == null)
            {
                return false;
            }

            // After Remove, _previous still points at the old neighbor, which stays linked.
            // Inserting before it swaps the two nodes.
            this.Remove();
            this.InsertBefore(_previous);
            return true;
        }

        /// <exception cref="InvalidOperationException"/>
        public bool SwapWithNext()
        {
            if (_list == null)
            {
                throw new InvalidOperationException();
            }
            if (_next == null)
            {
                return false;
            }

            // After Remove, _next still points at the old neighbor, which stays linked. Inserting
            // after it swaps the two nodes.
            this.Remove();
            this.InsertAfter(_next);
            return true;
        }

        /// <exception cref="InvalidOperationException"/>
        public bool MoveToHead()
        {
            if (_list == null)
            {
                throw new InvalidOperationException();
            }
            if (_previous == null)
            {
                return false;
            }

            // The list reference is saved before Remove, because Remove clears _list.
            LinkedList<T> list = _list;
            this.Remove();
            this.InsertAsHead(list);
            return true;
        }

        /// <exception cref="InvalidOperationException"/>
        public bool MoveToTail()
        {
            if (_list == null)
            {
                throw new InvalidOperationException();
            }
            if (_next == null)
            {
                return false;
            }

            LinkedList<T> list = _list;
            this.Remove();
            this.InsertAsTail(list);
            return true;
        }

        /// <summary>
        /// DON'T USE : USE NODE FOR USER CODE
        /// Detaches this node from its list when the list is cleared
        /// </summary>
        internal void ListCleared()
        {
            _list = null;
        }
    }

    /// <summary>
    /// Read/Write <see cref="ICollection{T}"/> of <see cref="LinkedList{T}.Node">nodes</see> in a list
    /// </summary>
    public sealed class NodesCollection : ICollection<Node>
    {
        private readonly LinkedList<T> _list;

        internal NodesCollection(LinkedList<T> list)
        {
            _list = list;
        }

        /// <exception cref="ArgumentNullException"/>
        public void Add(Node item)
        {
            if (item == null)
            {
                throw new ArgumentNullException();
            }

            item.InsertAsTail(_list);
        }

        public void Clear()
        {
            _list.Clear();
        }

        /// <exception cref="ArgumentNullException"/>
        public bool Contains(Node item)
        {
            if (item == null)
            {
                throw new ArgumentNullException();
            }

            // Nodes use the default Equals, so this test is a match by reference.
            for (Node node = _list._head; node != null; node = node.Next)
            {
                // NodeS ARE NOT COMPARABLE
                if (node.Equals(item))
                {
                    return true;
                }
            }
            return false;
        }

        public void CopyTo(Node[] array, int arrayIndex)
        {
            for (Node node = _list._head; node != null; node = node.Next)
            {
                array[arrayIndex++] = node;
            }
        }

        /// <exception cref="ArgumentNullException"/>
        public bool Remove(Node item)
        {
            if (item == null)
            {
                throw new ArgumentNullException();
            }
            // Refuses nodes that belong to another list or are detached, so that they are not
            // unlinked from the wrong list.
            if (!ReferenceEquals(item.List, _list))
            {
                return false;
            }

            item.Remove();
            return true;
        }

        public int Count
        {
            get { return _list.Count; }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public System.Collections.Generic.IEnumerator<Node> GetEnumerator()
        {
            return new Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Enumerate any node
        /// </summary>
        private sealed class Enumerator : System.Collections.Generic.IEnumerator<Node>
        {
            private LinkedList<T> _list;
            private Node _node;
            private bool _done; // at the end of a process I'm done so I don't need to check _node.next (which could be garbage collected

            public Enumerator(NodesCollection nodes)
            {
                _list = nodes._list;
                Reset();
            }

            public Node Current
            {
                get
                {
                    if (_node == null)
                    {
                        throw new InvalidOperationException();
                    }

                    return _node;
                }
            }

            public void Dispose()
            {
                _node = null;
                _list = null;
            }

            public bool MoveNext()
            {
                // Once the end has been reached, calls keep returning false and do not restart
                // from the head.
                if (_done)
                {
                    return false;
                }

                // we just started to enumerate -> start at head
                if (_node == null)
                {
                    _node = _list._head;
                }
                // start at next
                else
                {
                    // Follows the link of the current node. If that node is removed during
                    // enumeration, its stale Next is still followed.
                    _node = _node.Next;
                }

                // check if there is a next node and return if not
                if (_node == null)
                {
                    _done = true;
                    return false;
                }

                // we have the next node
                return true;
            }

            public void Reset()
            {
                _node = null;
                _done = false;
            }

            object IEnumerator.Current
            {
                get { return this.Current; }
            }
        }
    }

    #endregion

    #region enumerator

    /// <summary>
    /// Enumerator for linked list data structures.
    /// </summary>
    private sealed class Enumerator : System.Collections.Generic.IEnumerator<T>
    {
        private LinkedList<T> _list;
        private Node _node;
        /// <summary>
        /// After the end is reached, a null _node would look like the start state, so this flag
        /// tells the two apart.
        /// </summary>
        private bool _done; // at the end of a process I'm done so I don't need to check _node.next (which could be garbage collected

        public Enumerator(LinkedList<T> list)
        {
            _list = list;
            Reset();
        }

        public T Current
        {
            get
            {
                if (_node == null)
                {
                    throw new InvalidOperationException();
                }

                return _node.Item;
            }
        }

        public void Dispose()
        {
            _node = null;
            _list = null;
        }

        public bool MoveNext()
        {
            if (_done)
            {
                return false;
            }

            // we just started to enumerate -> start at head
            if (_node == null)
            {
                // The head is read on the first MoveNext rather than in the constructor, so items
                // added before that call are included.
                _node = _list._head;
            }
            // start at next
            else
            {
                _node = _node.Next;
            }

            // check if there is a next node and return if not
            if (_node == null)
            {
                _done = true;
                return false;
            }

            // we have the next node
            return true;
        }

        public void Reset()
        {
            _node = null;
            _done = false;
        }

        object IEnumerator.Current
        {
            get { return this.Current; }
        }
    }

    #endregion
}

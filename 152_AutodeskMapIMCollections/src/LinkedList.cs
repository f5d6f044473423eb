using System;
using System.Collections;

namespace Autodesk.Map.IM.Collections
{
    /// <summary>
    /// Summary description for LinkList.
    /// </summary>
    public sealed class LinkedList : IList, ICloneable
    {
        #region fields
        /// <summary>
        /// _head and _tail are both null exactly when the list is empty. _count is kept by the Node
        /// insert and remove methods, not by the list itself.
        /// </summary>
        private Node _head;
        private Node _tail;
        private int _count;
        /// <summary>
        /// Created on first use by Nodes and reused afterwards.
        /// </summary>
        private NodesCollection _nodes;
        #endregion

        #region constructors
        /// <summary>
        /// Constructor for LinkList
        /// </summary>
        /// <param name="elements">A series of elements.</param>
        public LinkedList(IEnumerable elements)
        {
            // Each item gets a new node appended at the tail, so the list keeps the enumeration
            // order. A null sequence throws NullReferenceException from foreach.
            foreach (object item in elements)
            {
                Node node = new Node(item);
                node.InsertAsTail(this);
            }
        }

        /// <summary>
        /// Constructor for LinkList
        /// </summary>
        /// <param name="listToClone">Indicate the list that user wants to clone.</param>
        public LinkedList(LinkedList listToClone)
        {
            // Only the nodes are new; the items are shared with the source list.
            for (Node node = listToClone.Head; node != null; node = node.Next)
            {
                Node newNode = new Node(node.Item);
                newNode.InsertAsTail(this);
            }
        }

        /// <summary>
        /// Constructor for LinkList
        /// </summary>
        public LinkedList()
        {
        }
        #endregion

        #region properties
        /// <summary>
        /// Gets the head of the list.
        /// </summary>
        /// <value>Head of the list.</value>
        public Node Head
        {
            get { return _head; }
        }

        /// <summary>
        /// Gets the tail of the list.
        /// </summary>
        /// <value>Tail of the list.</value>
        public Node Tail
        {
            get { return _tail; }
        }

        /// <summary>
        /// Gets the nodes contained in the link list.
        /// </summary>
        /// <value>Nodes contained in the link list.</value>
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
        #endregion
        #region methods
        /// <summary>
        /// Gets the node specified by position.
        /// </summary>
        /// <param name="index">The index of the node to find.</param>
        /// <returns>The node to find.</returns>
        public Node FindNodeByIndex(int index)
        {
            // Valid indexes are 0 to Count - 1, so an empty list throws for every index.
            if (index < 0 || index >= _count)
            {
                throw new ArgumentOutOfRangeException("index");
            }
            Node node = _head;
            // The walk always starts at the head, so the cost grows with the index.
            for (int i = 0; i < index; i++)
            {
                node = node.Next;
            }
            return node; }

        /// <summary>
        /// Returns specified node in the list.
        /// </summary>
        /// <param name="item">Item contained in the node that we search.</param>
        /// <returns>Found node or null when not found.</returns>
        public Node FindNode(object item)
        {
            Node current = _head;
            if (item == null) // Special implementation for null (faster than with Equals).
            {
                while (current != null)
                {
                    if (current.Item == null) // If current node has null item, then return it...
                    {
                        return current;
                    }
                    current = current.Next;
                }
            }
            else
            {
                while (current != null)
                {
                    // The searched item's Equals decides the match, not the stored item's.
                    if (item.Equals(current.Item)) // If current node has the item we're looking for, then return it...
                    {
                        return current;
                    }
                    current = current.Next;
                }
            }
            return null; // Not found.
        }

        /// <summary>
        /// Gets the zero-based index of the first occurence of the element.
        /// </summary>
        /// <param name="item">The specified element.</param>
        /// <returns>The zero-based index of the first occurence of the element.</returns>
        public int IndexOf(object item)
        {
            int index = 0;
            Node current = _head;
            if (item == null) // Special implementation for null (faster than with Equals).
            {
                while (current != null)
                {
                    if (current.Item == null) // If current node has null item, then return it...
                    {
                        return index;
                    }
                    current = current.Next;
                    index++;
                }
            }
            else
            {
                while (current != null)
                {
                    if (item.Equals(current.Item)) // If current node has the item we're looking for, then return it...
                    {
                        return index;
                    }
                    current = current.Next;
                    index++;
                }
            }
            return -1; // Not found.
        }

        /// <summary>
        /// Inserts the new node with specified item to the linked list at specified index.
        /// </summary>
        /// <param name="index">Index where to insert the item.</param>
        /// <param name="item">Item to insert.</param>
        public void Insert(int index, object item)
        {
            Node newNode;
            // Valid insert positions are 0 to Count inclusive; Count appends at the tail.
            if (index <= 0)
            {
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                // if index == 0, we can just add it at the head
                newNode = new Node(item);
                newNode.InsertAsHead(this);
                return;
            }
            else if (index >= _count)
            {
                if (index > _count)
                {
                    throw new ArgumentOutOfRangeException("index");
                }
                // if index == _count, we can just add it at the tail
                newNode = new Node(item);
                newNode.InsertAsTail(this);
                return;
            }
            // Otherwise, find the node we want to insert after
            // and insert it (we have already done the validation of the 
            // index when we try to find the node)
            newNode = new Node(item);
            // Example: in a list of three, Insert(1, x) finds the head at index 0 and links x
            // after it, so x ends up at index 1.
            Node node = FindNodeByIndex(index - 1);
            newNode.InsertAfter(node);
        }
        
        /// <summary>
        /// Removes the node with specified index from the linked list.
        /// </summary>
        /// <param name="index">Index of the item to remove.</param>
        public void RemoveAt(int index)
        {
            // Throws ArgumentOutOfRangeException when index is outside 0 to Count - 1.
            FindNodeByIndex(index).Remove();
        }
        #endregion
        #region inner class: Node
        /// <summary>
        /// Represents one node in link list. It is basic structural component for link list.
        /// </summary>
        public sealed class Node
        {
            #region fields
            private object _item;
            private Node _previous;
            private Node _next;
            /// <summary>
            /// _list is null while the node belongs to no list. The insert methods require that,
            /// and Remove and ListCleared restore it, so a node is in at most one list at a time.
            /// </summary>
            private LinkedList _list;
            #endregion
            #region constructors
            /// <summary>
            /// Constructor for the node.
            /// </summary>
            /// <param name="item">Item to store in the list.</param>
            public Node(object item)
            {
                _item = item;
            }
            #endregion
                #region properties
            /// <summary>
            /// Gets or sets the item stored in the node.
            /// </summary>
            /// <value>Item stored in the node.</value>
            public object Item
            {
                get { return _item; }
                // Setting the item changes only this node; the list's order and count are
                // untouched.
                set { _item = value; }
            }

            /// <summary>
            /// Gets the previous node.
            /// </summary>
            /// <value>Previous node.</value>
            public Node Previous
            {
                get { return _previous; }
            }

            /// <summary>
            /// Gets the next node.
            /// </summary>
            /// <value>Next node.</value>
            public Node Next
            {
                get { return _next; }
            }

            /// <summary>
            /// Returns the list of the node.
            /// </summary>
            /// <value>List that contains this node.</value>
            public LinkedList List
            {
                get { return _list; }
            }
            #endregion
            #region methods
            /// <summary>
            /// Inserts the node as head to the list.
            /// </summary>
            /// <param name="list">List where to throw the node in as head.</param>
            public void InsertAsHead(LinkedList list)
            {
                if (list == null)
                {
                    throw new ArgumentNullException("list");
                }
                // A node still attached to any list, this one included, must be removed first.
                // Otherwise its old neighbours would keep pointing at it.
                if (_list != null)
                {
                    throw new InvalidOperationException();
                }

                _list = list;
                _previous = null;
                // Assign next node.
                _next = _list._head;
                // If there already exists head, assign the head's previous node to this node.
                if (_next == null)
                {
                    // An empty list gets this node as both head and tail.
                    _list._tail = this;
                }
                else
                {
                    _next._previous = this;
                }
                // Mark the head.
                _list._head = this;
                _list._count++;
            }

            /// <summary>
            /// Inserts the node as tail to the list.
            /// </summary>
            /// <param name="list">List where to throw the node in as tail.</param>
            public void InsertAsTail(LinkedList list)
            {
                if (list == null)
                {
                    throw new ArgumentNullException("list");
                }
                if (_list != null)
                {
                    throw new InvalidOperationException();
                }

                _list = list;
                _previous = _list._tail;
                _next = null;
                // Mark the item as tail.
                _list._tail = this;
                // If there already exists tail, assign the tail's next node to this node.
                if (_previous == null)
                {
                    // Appending to an empty list makes this node the head as well.
                    _list._head = this;
                }
                else
                {
                    _previous._next = this;
                }
                _list._count++;
            }

            /// <summary>
            /// Inserts the node before another node.
            /// </summary>
            /// <param name="node">The node where we insert before.</param>
            public void InsertBefore(Node node)
            {
                if (node == null)
                {
                    throw new ArgumentNullException("node");
                }
                // Items can be inserted before only to items that are in some list.
                if (node._list == null)
                {
                    throw new InvalidOperationException();
                }
                // Items can be inserted only if they don't belong to any list.
                if (_list != null)
                {
                    throw new InvalidOperationException();
                }
                _list = node._list;
                // node._previous is read before node's previous link is overwritten further down,
                // so the old neighbour is kept.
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

            /// <summary>
            /// Inserts the node after another node.
            /// </summary>
            /// <param name="node">The node where we insert after.</param>
            public void InsertAfter(Node node)
            {
                if (node == null)
                {
                    throw new ArgumentNullException("node");
                }
                // Items can be inserted after only to items that are in some list.
                if (node._list == null)
                {
                    throw new InvalidOperationException();
                }
                // Items can be inserted only if they don't belong to any list.
                if (_list != null)
                {
                    throw new InvalidOperationException();
                }
                _list = node._list;
                _previous = node;
                // node._next must be read before node's next link is overwritten on the following
                // line.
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

            /// <summary>
            /// Removes node from the list.
            /// </summary>
            public void Remove()
            {
                if (_list == null)
                {
                    throw new InvalidOperationException();
                }
                // Only the neighbours and the list ends are relinked; this node keeps its own
                // _previous and _next. SwapWithPrevious and SwapWithNext rely on that to find
                // where to reinsert.
                _list._count--;
                if (_previous == null)
                {
                    _list._head = _next;
                }
                else
                {
                    _previous._next = _next;
                }
                if (_next == null)
                {
                    _list._tail = _previous;
                }
                else
                {
                    _next._previous = _previous;
                }
                // Detaching makes the node insertable again, into this list or another.
                _list = null;
            }

            /// <summary>
            /// Swaps the node with its previous neighbour.
            /// </summary>
            /// <returns>Whether it was possible to swap.</returns>
            public bool SwapWithPrevious()
            {
                if (_list == null)
                {
                    throw new InvalidOperationException();
                }
                if (_previous == null)
                {
                    return false; // Node has no previous => it cannot be swapped
                }
                // Example: in A, B, C, calling B.SwapWithPrevious removes B, then reinserts it
                // before A using the _previous link Remove left in place, giving B, A, C.
                Remove();
                InsertBefore(_previous);
                return true;
            }

            /// <summary>
            /// Swaps the node with its next neighbour.
            /// </summary>
            /// <returns>Whether it was possible to swap.</returns>
            public bool SwapWithNext()
            {
                if (_list == null)
                {
                    throw new InvalidOperationException();
                }
                if (_next == null)
                {
                    return false; // Node has no next => it cannot be swapped
                }
                // Example: in A, B, C, calling B.SwapWithNext removes B and reinserts it after C,
                // giving A, C, B.
                Remove();
                InsertAfter(_next);
                return true;
            }

            /// <summary>
            /// Moves node to the head of the list.
            /// </summary>
            /// <returns>Whether it was possible to move.</returns>
            public bool MoveToHead()
            {
                if (_list == null)
                {
                    throw new InvalidOperationException();
                }
                if (_previous == null)
                {
                    return false; // Node has no previous => so it is already head.
                }
                // Remove clears _list, so the list is saved first to reinsert the node into it.
                LinkedList list = _list;
                Remove();
                InsertAsHead(list);
                return true;
            }

            /// <summary>
            /// Moves node to the tail of the list.
            /// </summary>
            /// <returns>Whether it was possible to move.</returns>
            public bool MoveToTail()
            {
                if (_list == null)
                {
                    throw new InvalidOperationException();
                }
                if (_next == null)
                {
                    return false; // Node has no next => so it is already tail.
                }
                LinkedList list = _list;
                Remove();
                InsertAsTail(list);
                return true;
            }

            /// <summary>
            /// This method is called when list is cleared.
            /// </summary>
            internal void ListCleared()
            {
                // Only the list reference is cleared. _next is kept so Clear can keep walking
                // after detaching each node.
                _list = null;
            }
            #endregion
        }
        #endregion
        #region inner class: NodeCollection
        /// <summary>
        /// Represents collection of nodes stored in a list.
        /// This serves for basic insert/delete operations on the nodes.
        /// It helps to functionality of individual nodes.
        /// Collection of nodes does not belong to the basic Collections API. (Queue, Stack, List are such collections).
        /// </summary>
        public sealed class NodesCollection : ICollection
        {
            #region fields
            /// <summary>
            /// Link list represented by this collection.
            /// </summary>
            private LinkedList _list;
            #endregion
            #region constructors
            /// <summary>
            /// Constructor for the node.collection.
            /// </summary>
            /// <param name="list">List that is represented by the collection.</param>
            internal NodesCollection(LinkedList list)
            {
                _list = list;
            }
            #endregion
            #region methods
            /// <summary> Adds node to the tail of the list represented by this collection.
            /// </summary>
            /// <param name="item">Node to add.</param>
            public void Add(Node item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException();
                }
                // Throws InvalidOperationException if the node is already in any list, this one
                // included.
                item.InsertAsTail(_list);
            }

            /// <summary> Clears the collection.
            /// </summary>
            public void Clear()
            {
                _list.Clear();
            }

            /// <summary> Returns whether the collection contains specific node.
            /// </summary>
            /// <param name="item">Node to check.</param>
            public bool Contains(Node item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException();
                }
                for (Node node = _list._head; node != null; node = node.Next)
                {
                    // Node does not override Equals, so this matches the same node object, not a
                    // node holding an equal item.
                    if (node.Equals(item))
                    {
                        return true;
                    }
                }
                return false;
            }

            /// <summary> 
            /// Copies the contents of this collection to array of node.
            /// </summary>
            /// <param name="array">Array where to copy the contents of this collection to.</param>
            /// <param name="arrayIndex">Index of the array where to start copying the collection content to.</param>
            public void CopyTo(Node[] array, int arrayIndex)
            {
                for (Node node = _list._head; node != null; node = node.Next)
                {
                    // An array too short throws IndexOutOfRangeException partway through, after
                    // earlier nodes were written.
                    array[arrayIndex++] = node;
                }
            }
            /// <summary>
            /// Like the Node[] overload, this copies the nodes themselves, not the items they
            /// hold.
            /// </summary>
            public void CopyTo(Array array, int arrayIndex)
            {
                for (Node node = _list._head; node != null; node = node.Next)
                {
                    array.SetValue(node, arrayIndex++);
                }
            }

            /// <summary> Removes node from the collection (and from the list represented by this collection).
            /// </summary>
            /// <param name="item">Node to remove.</param>
            public bool Remove(Node item)
            {
                if (item == null)
                {
                    throw new ArgumentNullException();
                }
                // Make sure that node belongs to list represented by this collection
                if (item.List != _list) return false;
                item.Remove();
                return true;
            }

            /// <summary> Counts the nodes stored in the collection.
            /// </summary>
            /// <value>Count of the nodes.</value>
            public int Count
            {
                get { return _list.Count; }
            }

            /// <summary> 
            /// States whether the collection is read-only.
            /// </summary>
            /// <returns>False as this collection is always read-write.</returns>
            public bool IsReadOnly
            {
                get { return false; }
            }

            /// <summary>
            /// Gets the object that can be used to synchronize access to the collection.
            /// </summary>
            /// <value>The list represented by this collection.</value>
            public object SyncRoot
            {
                get { return _list; }
            }

            /// <summary>
            /// States whether the collection is synchronized.
            /// </summary>
            /// <returns>False as this collection is not synchronized.</returns>
            public bool IsSynchronized
            {
                get { return false; }
            }

            /// <summary>
            /// Gets the gets the enumerator capable of iterating over the collection.
            /// </summary>
            /// <returns>Enumerator.</returns>
            public IEnumerator GetEnumerator()
            {
                return new Enumerator(this);
            }
            #endregion

            IEnumerator IEnumerable.GetEnumerator()
            {
                return GetEnumerator();
            }

            #region inner class
            /// <summary> 
            /// Enumerator for the nodes collection.
            /// </summary>
            private sealed class Enumerator : IEnumerator
            {
                #region fields
                /// <summary> 
                /// List represented by the nodes collection.
                /// </summary>
                private LinkedList _list;
                /// <summary> 
                /// Current node.
                /// </summary>
                private Node _node;
                /// <summary> 
                /// Whether we iterated to the end.
                /// </summary>
                private bool _done;
                #endregion
                #region constructors
                /// <summary> 
                /// Constructor for the enumerator.
                /// </summary>
                /// <param name="nodes">Nodes collection to enumerate.</param>
                public Enumerator(NodesCollection nodes)
                {
                    _list = nodes._list;
                    Reset();
                }
                #endregion
                #region properties
                /// <summary> 
                /// Gets the current node in the enumerator.
                /// </summary>
                /// <value>Current node.</value>
                public Node Current
                {
                    get
                    {
                        // There is no current node before the first MoveNext or after the end.
                        if (_node == null)
                            throw new InvalidOperationException();
                        return _node;
                    }
                }
                #endregion
                #region methods
                /// <summary> 
                /// Disposes the enumerator.
                /// </summary>
                public void Dispose()
                {
                    _node = null;
                    _list = null;
                }

                /// <summary> 
                /// Advances enumerator to the next node.
                /// </summary>
                /// <returns>Whether there are any more nodes to iterate over.</returns>
                public bool MoveNext()
                {
                    // _done stops a finished enumerator from starting over. With _node back to
                    // null, the next call would otherwise begin again at the head.
                    if (_done) return false;
                    if (_node == null)
                    {
                        _node = _list._head;
                    }
                    else
                    {
                        // No modification check is made. The walk follows whatever Next link the
                        // current node holds when MoveNext runs.
                        _node = _node.Next;
                    }
                    if (_node == null)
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
                    _node = null;
                    _done = false;
                }

                object IEnumerator.Current
                {
                    get { return Current; }
                }
                #endregion
            }
            #endregion
        }
        #endregion

        #region inner class: Enumerator
        /// <summary> 
        /// Enumerator for the list. Enumerates through the list.
        /// </summary>
        private sealed class Enumerator : IEnumerator
        {
            #region fields
            /// <summary> 
            /// List represented by the enumerator.
            /// </summary>
            private LinkedList _list;
            /// <summary> 
            /// Current node.
            /// </summary>
            private Node _node;
            /// <summary> 
            /// Whether we iterated to the end.
            /// </summary>
            private bool _done;
            #endregion
            #region constructors
            /// <summary> 
            /// Constructor for the enumerator.
            /// </summary>
            /// <param name="list">List.</param>
            public Enumerator(LinkedList list)
            {
                _list = list;
                Reset();
            }
            #endregion
            #region properties
            /// <summary>
            /// Gets the item of the current node. i.e. node on which is the enumerator positioned.
            /// </summary>
            /// <value>Item of the current node.</value>
            public object Current
            {
                get
                {
                    if (_node == null)
                        throw new InvalidOperationException();

                    // This enumerator yields items, while the nodes enumerator yields the nodes
                    // themselves.
                    return _node.Item;
                }
            }
            #endregion
            #region methods
            /// <summary> 
            /// Disposes enumerator.
            /// </summary>
            public void Dispose()
            {
                _node = null;
                _list = null;
            }

            /// <summary> 
            /// Advances enumerator to the next node. 
            /// </summary>
            /// <returns>Whether it was possible to move to the next node.</returns>
            public bool MoveNext()
            {
                // The same end-of-walk rule applies as in the nodes enumerator: once finished, it
                // stays finished until Reset.
                if (_done) return false;
                if (_node == null)
                {
                    _node = _list._head;
                }
                else
                {
                    _node = _node.Next;
                }
                if (_node == null)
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
                _node = null;
                _done = false;
            }

            object IEnumerator.Current
            {
                get { return Current; }
            }
            #endregion
        }
        #endregion

        #region IList's properties
        /// <summary>
        /// Gets the value indicating whether this collection is read only.
        /// </summary>
        /// <value>Whether this collection is read only (always false).</value>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the value indicating whether this instance of the collection has fixed size or 
        /// whether it can be resized.
        /// It can always be resized (and is).
        /// </summary>
        /// <value>Whether this instance has fixed size.</value>
        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Gets or sets specified item at specified index.
        /// </summary>
        /// <param name="index">Index of the item to get or set.</param>
        /// <exception cref="ArgumentOutOfRangeException">Occurs when index is out of range (less than 0 or greater than Count - 1).</exception>
        public object this[int index]
        {
            get
            {
                return FindNodeByIndex(index).Item;
            }
            set
            {
                FindNodeByIndex(index).Item = value;
            }
        }
        #endregion
        #region IList's method

        /// <summary>
        /// Adds specified item to the list.
        /// </summary>
        /// <param name="item">Item to add to the list.</param>
        /// <returns>Index of the added item.</returns>
        public int Add(object item)
        {
            Node node = new Node(item);
            node.InsertAsTail(this);
            // The new node is the tail, so its index is Count - 1.
            return _count - 1;
        }

        /// <summary>
        /// Clears the list.
        /// </summary>
        public void Clear()
        {
            Node node = _head;
            while (node != null)
            {
                // Every node is detached so it can be inserted into a list again. Its old links
                // stay in place until the next insert overwrites them.
                node.ListCleared();
                node = node.Next;
            }
            _head = null;
            _tail = null;
            _count = 0;
        }

        /// <summary>
        /// Checks whether the list contains specified item.
        /// </summary>
        /// <param name="item">Item we want to check.</param>
        /// <returns>Whether the item exists in the list.</returns>
        public bool Contains(object item)
        {
            return FindNode(item) != null;
        }

        /// <summary>
        /// Copies the contents of the collection to the array.
        /// </summary>
        /// <param name="array">Destination array.</param>
        /// <param name="arrayIndex">Index in array where to start copying the elements.</param>
        public void CopyTo(object[] array, int arrayIndex)
        {
            for (Node node = _head; node != null; node = node.Next)
            {
                array[arrayIndex++] = node.Item;
            }
        }

        /// <summary>
        /// Copies the contents of this collection to array.
        /// </summary>
        /// <param name="array">Array where to copy the contents of this collection to.</param>
        /// <param name="arrayIndex">Index of the array where to start copying the collection content to.</param>
        public void CopyTo(Array array, int arrayIndex)
        {
            for (Node node = _head; node != null; node = node.Next)
            {
                array.SetValue(node.Item, arrayIndex++);
            }
        }

        /// <summary>
        /// Removes item from the list.
        /// </summary>
        /// <param name="item">Item to remove.</param>
        public void Remove(object item)
        {
            // Only the first matching node is removed; an absent item is ignored.
            Node node = FindNode(item);
            if (node != null)
            {
                node.Remove();
            }
        }
        #endregion
        #region ICollection's properties
        /// <summary>
        /// Gets the count of items in the collection.
        /// </summary>
        /// <value>Count of items in the collection.</value>
        public int Count
        {
            get { return _count; }
        }

        /// <summary>
        /// Gets the object that can be used to synchronize access to the collection.
        /// </summary>
        /// <value>Object that can be used to synchronize access to the collection.</value>
        public object SyncRoot
        {
            get { return this; }
        }

        /// <summary>
        /// Gets the value indicating whether this instance is synchronized or not.
        /// </summary>
        /// <value>Whether this instance is synchronized or not.</value>
        public bool IsSynchronized
        {
            get { return false; }
        }
        #endregion

        /// <summary>
        /// Gets the enumerator capable of iterating the collection.
        /// </summary>
        /// <returns>Enumerator.</returns>
        public IEnumerator GetEnumerator()
        {
            return new Enumerator(this);
        }

        System.Collections.IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        #region ICloneable's methods
        /// <summary>
        /// Clones the list.
        /// </summary>
        /// <returns>Cloned list.</returns>
        public LinkedList Clone()
        {
            // The clone has new nodes but shares the stored items.
            return new LinkedList(this);
        }

        object ICloneable.Clone()
        {
            return Clone();
        }
        #endregion

    }
}

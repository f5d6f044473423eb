using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// A Deque represents a double-ended queue. In other words, you can Enqueue and Dequeue
    /// at both ends of the data structure. Additionally, a Deque can act as a LIFO stack (if
    /// you EnqueueBack() and DequeueBack()) or a regular FIFO queue (if you EnqueueBack() and
    /// Dequeue()).
    /// </summary>
    /// <typeparam name="T">The type of element stored in the deque.</typeparam>
#if !SILVERLIGHT && !CF
    [DebuggerDisplay("Count: {Count}")]
    [DebuggerTypeProxy(typeof (EnumeratorDebuggerView<>))]
#endif // !SILVERLIGHT
    public class Deque<T> : IList<T>, ICloneable
    {
        /// <summary>
        /// The internal circular buffer holding the elements.
        /// </summary>
        private T[] buffer;

        /// <summary>
        /// The index of the first element.
        /// </summary>
        private int start;

        /// <summary>
        /// The index of the first empty slot after the last element.
        /// </summary>
        private int firstEmpty;

        /// <summary>
        /// The modification version, used to detect changes during enumeration.
        /// </summary>
        private int version;

        /// <summary>
        /// In order to avoid expanding the internal buffer capacity more than necessary at a later time
        /// due to a small array space past the firstEmpty item (always triggering the internal buffer
        /// capacity increase), MIN_CAPACITY determines the minimum size to be used when instantiating a
        /// collection. Notably, the number is one less than a power of two as the Deque can only hold
        /// capacity - 1 at any time. (the class uses capacity + 1 for the internal array size).
        /// </summary>
        public const int MIN_CAPACITY = 3;

        /// <summary>
        /// Creates an instance of the Deque. The initial capacity is three.
        /// </summary>
        public Deque() : this(MIN_CAPACITY)
        {
        }

        /// <summary>
        /// Creates an instance of the Deque with the specified capacity.
        /// </summary>
        /// <param name="capacity">The capacity of the Deque as expressed as a non-negative integer.</param>
        public Deque(int capacity)
        {
            if (capacity < 0)
            {
                throw new ArgumentOutOfRangeException("capacity");
            }

            int tempCapacity = Math.Max(capacity, MIN_CAPACITY) + 1;
            buffer = new T[tempCapacity];
            start = tempCapacity >> 1;
            firstEmpty = start;
            version = Int32.MinValue;
        }

        /// <summary>
        /// Creates an instance of the Deque which contains a copy of the
        /// elements contained in the specified collection.
        /// The capacity will be set to the collection count + 25% to account for
        /// some growing space.
        /// </summary>
        /// <param name="collection">The collection containing the items to copy into this Deque instance.</param>
        public Deque(ICollection<T> collection) : this(collection.Count + (collection.Count >> 2), collection)
        {
        }

        /// <summary>
        /// Creates an instance of the Deque with the specified capacity and filled with the
        /// specified collection.
        /// </summary>
        /// <param name="capacity">The capacity of the Deque as expressed as a non-negative integer.</param>
        /// <param name="collection">The collection containing the elements to fill the Deque with.</param>
        public Deque(int capacity, ICollection<T> collection)
        {
            if (collection == null)
            {
                throw new ArgumentOutOfRangeException("collection");
            }
            if (capacity < collection.Count)
            {
                throw new ArgumentOutOfRangeException("capacity");
            }

            int tempCapacity = Math.Max(capacity, MIN_CAPACITY) + 1;
            buffer = new T[tempCapacity];
            start = (tempCapacity - collection.Count) >> 1;
            int i = start;
            foreach (T element in collection)
            {
                buffer[i++] = element;
            }
            firstEmpty = i;
            version = Int32.MinValue;
        }

        /// <summary>
        /// Private constructor which creates a clone from the specified Deque to clone.
        /// </summary>
        /// <param name="dequeToClone">The Deque to make a copy/clone from.</param>
        private Deque(Deque<T> dequeToClone)
        {
            int c = dequeToClone.buffer.Length;
            buffer = new T[c];

            for (int i = 0; i < c; i++)
            {
                buffer[i] = dequeToClone.buffer[i];
            }

            start = dequeToClone.start;
            firstEmpty = dequeToClone.firstEmpty;

            version = Int32.MinValue;
        }

        /// <summary>
        /// Gets the maximum elements this Deque can contain before it needs to grow internally.
        /// </summary>
        public int Capacity
        {
            get { return buffer.Length - 1; }
        }

        /// <summary>
        /// Gets whether this Deque is empty or not.
        /// </summary>
        public bool IsEmpty
        {
            get { return start == firstEmpty; }
        }

        /// <summary>
        /// Resizes the internal array to the specified capacity.
        /// </summary>
        /// <remarks>
        /// We expect a carefully conceived use of this method. Specifying smaller
        /// capacity than the current count will throw an exception.
        /// </remarks>
        /// <param name="capacity">The capacity to resize the internal buffer to.</param>
        public void Resize(int capacity)
        {
            T[] newBuffer;

            int c = Math.Max(capacity, MIN_CAPACITY) + 1;
            int newStart, i;

            int count = firstEmpty - start;
            if (count >= 0)
            {
                if (capacity < count)
                {
                    throw new ArgumentOutOfRangeException("capacity");
                }

                newBuffer = new T[c];
                newStart = (c - count) >> 1;
                i = newStart;

                for (int ci = start; ci < firstEmpty; ci++)
                {
                    newBuffer[i++] = buffer[ci];
                }
            }
            else
            {
                count += buffer.Length;
                if (capacity < count)
                {
                    throw new ArgumentOutOfRangeException("capacity");
                }
                newBuffer = new T[c];
                newStart = (c - count) >> 1;
                i = newStart;
                for (int ci = start; ci < buffer.Length; ci++)
                {
                    newBuffer[i++] = buffer[ci];
                }
                for (int ci = 0; ci < firstEmpty; ci++)
                {
                    newBuffer[i++] = buffer[ci];
                }
            }
            buffer = newBuffer;
            start = newStart;
            firstEmpty = i;
            version++;
        }

        /// <summary>
        /// Adds an element at the front of the queue.
        /// </summary>
        /// <param name="item">The object to add at the front of the queue.</param>
        public void PushFront(T item)
        {
            // Check whether the buffer is full, and whether we need to resize
            int next = (start == 0 ? buffer.Length - 1 : start - 1);

            if (next == firstEmpty)
            {
                int newLength = (buffer.Length << 1) - 1; // one less than double the current length
                Resize(newLength);
                next = start - 1;
            }

            // Add the element
            buffer[next] = item;
            start = next;

            version++;
        }

        /// <summary>
        /// Removes an element from the front of the queue.
        /// </summary>
        public T PopFront()
        {
            if (start == firstEmpty)
            {
                // Empty
                throw new InvalidOperationException();
            }

            int next = start + 1;
            if (next == buffer.Length)
            {
                next = 0;
            }
            T first = buffer[start];
            buffer[start] = default(T);
            start = next;

            version++;

            return first;
        }

        /// <summary>
        /// Returns the front element without removing it.
        /// </summary>
        /// <returns>The element at the front of the Deque.</returns>
        public T PeekFront()
        {
            if (start == firstEmpty)
            {
                throw new InvalidOperationException();
            }

            return buffer[start];
        }

        /// <summary>
        /// Adds an element to the back of the queue.
        /// </summary>
        /// <param name="item">The element to add at the end of the queue.</param>
        public void PushBack(T item)
        {
            // Check whether the buffer is full, and whether we need to resize
            int next = firstEmpty + 1;
            if (next == buffer.Length)
            {
                next = 0;
            }

            if (start == next)
            {
                int newLength = (buffer.Length << 1) - 1; // one less than double the current length
                Resize(newLength);
                next = firstEmpty + 1;
            }

            // Add the element
            buffer[firstEmpty] = item;
            firstEmpty = next;

            version++;
        }

        /// <summary>
        /// Removes an element from the back of the queue.
        /// </summary>
        public T PopBack()
        {
            if (start == firstEmpty)
            {
                // Empty
                throw new InvalidOperationException();
            }

            int last = (firstEmpty == 0 ? buffer.Length - 1 : firstEmpty - 1);
            T item = buffer[last];
            buffer[last] = default(T);
            firstEmpty = last;

            version++;

            return item;
        }

        /// <summary>
        /// Returns the back element without removing it.
        /// </summary>
        /// <returns>The element at the back of the Deque.</returns>
        public T PeekBack()
        {
            if (start == firstEmpty)
            {
                throw new InvalidOperationException();
            }

            return buffer[firstEmpty == 0 ? buffer.Length - 1 : firstEmpty - 1];
        }

        /// <summary>
        /// Determines the index of a specific element.
        /// </summary>
        /// <param name="item">The item to get the index from.</param>
        /// <returns>The element index.</returns>
        public int IndexOf(T item)
        {
            if (start <= firstEmpty)
            {
                for (int i = start; i < firstEmpty; i++)
                {
                    if (item == null)
                    {
                        if (buffer[i] == null)
                        {
                            return (i - start);
                        }
                    }
                    else
                    {
                        if (item.Equals(buffer[i]))
                        {
                            return (i - start);
                        }
                    }
                }
            }
            else
            {
                for (int i = start, c = buffer.Length; i < c; i++)
                {
                    if (item == null)
                    {
                        if (buffer[i] == null)
                        {
                            return (i - start);
                        }
                    }
                    else
                    {
                        if (item.Equals(buffer[i]))
                        {
                            return (i - start);
                        }
                    }
                }
                for (int i = 0; i < firstEmpty; i++)
                {
                    if (item == null)
                    {
                        if (buffer[i] == null)
                        {
                            return (i + buffer.Length - start);
                        }
                    }
                    else
                    {
                        if (item.Equals(buffer[i]))
                        {
                            return (i + buffer.Length - start);
                        }
                    }
                }
            }

            return -1;
        }

        /// <summary>
        /// Inserts an element at the specified index.
        /// </summary>
        /// <remarks>
        /// Inserting at index takes O(N) time (or almost, if index == 0 or the index is the last element).
        /// </remarks>
        /// <param name="index">The index to insert at.</param>
        /// <param name="item">The element to insert at the specified index.</param>
        public void Insert(int index, T item)
        {
            if (index <= 0)
            {
                if (index == 0)
                {
                    PushFront(item);
                    return;
                }

                throw new ArgumentOutOfRangeException("index");
            }

            int count = firstEmpty - start;
            if (count < 0)
            {
                count += buffer.Length;
            }
            if (index >= count)
            {
                if (index == count)
                {
                    PushBack(item);
                    return;
                }

                throw new ArgumentOutOfRangeException("index");
            }

            if (count == buffer.Length - 1)
            {
                int newLength = (buffer.Length << 1) - 1;
                Resize(newLength);
            }

            bool leftInsert = (index < (count << 1));
            int j = start + index;
            if (j >= buffer.Length)
            {
                j -= buffer.Length;
            }
            if (leftInsert)
            {
                T b = item;
                for (int x = index; x >= 0; x--)
                {
                    j--;
                    if (j == -1)
                    {
                        j = buffer.Length - 1;
                    }
                    T t = buffer[j];
                    buffer[j] = b;
                    b = t;
                }
                start = j;
            }
            else
            {
                T b = item;
                for (int x = count - index; x > 0; x--)
                {
                    T t = buffer[j];
                    buffer[j] = b;
                    b = t;
                    j++;
                    if (j == buffer.Length)
                    {
                        j = 0;
                    }
                }
                buffer[j] = b;
                firstEmpty = j;
            }

            version++;
        }

        /// <summary>
        /// Removes an element at the specified index.
        /// </summary>
        /// <remarks>
        /// It takes O(N) time to remove an item in the middle of the Deque or
        /// close to index == 0.
        /// </remarks>
        /// <param name="index">The index to remove the item from.</param>
        public void RemoveAt(int index)
        {
            if (index <= 0)
            {
                if (index == 0 && start != firstEmpty)
                {
                    PopFront();
                    return;
                }

                throw new ArgumentOutOfRangeException("index");
            }

            int count = firstEmpty - start;
            if (count < 0)
            {
                count += buffer.Length;
            }

            if (index >= count - 1)
            {
                if (index < count)
                {
                    PopBack();
                    return;
                }

                throw new ArgumentOutOfRangeException("index");
            }

            bool fromLeft = (index < (count << 1));

            if (fromLeft)
            {
                T b = buffer[start];
                buffer[start] = default(T);
                int i = start + 1;
                if (i == buffer.Length)
                {
                    i = 0;
                }
                start = i;
                int x = index;
                while (true)
                {
                    T t = buffer[i];
                    buffer[i] = b;
                    if (--x == 0)
                    {
                        break;
                    }
                    b = t;
                    i++;
                    if (i == buffer.Length)
                    {
                        i = 0;
                    }
                }
            }
            else
            {
                int i = firstEmpty - 1;
                if (i == -1)
                {
                    i = buffer.Length - 1;
                }

                T b = buffer[i];
                buffer[i] = default(T);
                firstEmpty = i;
                int x = count - index - 1;
                while (true)
                {
                    i--;
                    if (i == -1)
                    {
                        i = buffer.Length - 1;
                    }
                    T t = buffer[i];
                    buffer[i] = b;
                    if (--x == 0)
                    {
                        break;
                    }
                    b = t;
                }
            }

            version++;
        }

        /// <summary>
        /// Gets or sets an element at the specified index.
        /// </summary>
        /// <param name="index">The element index.</param>
        public T this[int index]
        {
            get
            {
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException("index");
                }

                int actualIndex = start + index;
                int count = firstEmpty - start;
                if (count >= 0)
                {
                    if (actualIndex >= firstEmpty)
                    {
                        throw new ArgumentOutOfRangeException("index");
                    }
                }
                else
                {
                    count += buffer.Length;
                    if (index >= count)
                    {
                        throw new ArgumentOutOfRangeException("index");
                    }
                    if (actualIndex >= buffer.Length)
                    {
                        actualIndex -= buffer.Length;
                    }
                }
                return buffer[actualIndex];
            }
            set
            {
                if (index < 0)
                {
                    if (index == -1)
                    {
                        PushFront(value);
                        return;
                    }

                    throw new ArgumentOutOfRangeException("index");
                }

                int actualIndex = start + index;
                int count = firstEmpty - start;
                if (count >= 0)
                {
                    if (actualIndex >= firstEmpty)
                    {
                        if (actualIndex == firstEmpty)
                        {
                            PushBack(value);
                            return;
                        }

                        throw new ArgumentOutOfRangeException("index");
                    }
                }
                else
                {
                    count += buffer.Length;
                    if (index >= count)
                    {
                        if (index == count)
                        {
                            PushBack(value);
                            return;
                        }

                        throw new ArgumentOutOfRangeException("index");
                    }
                    if (actualIndex >= buffer.Length)
                    {
                        actualIndex -= buffer.Length;
                    }
                }
                buffer[actualIndex] = value;

                version++;
            }
        }

        /// <summary>
        /// Adds an item to the Deque. 
        /// </summary>
        /// <remarks>
        /// Synonymous with calling PushBack(item).
        /// This method is an implementation of the ICollection[T].Add method. 
        /// </remarks>
        /// <param name="item">The item to add.</param>
        public void Add(T item)
        {
            PushBack(item);
        }

        /// <summary>
        /// Clears the Deque.
        /// </summary>
        public void Clear()
        {
            // Something special can be done to take advantage of the List[T]'s internal array and
            // null each index so it would be garbage collected. This does not take advantage of that, but
            // simply recreates the array and let it go to free it.
            buffer = new T[4];
            start = 2;
            firstEmpty = start;

            version++;
        }

        /// <summary>
        /// Determines whether the Deque contains a specific value.
        /// </summary>
        /// <param name="item">The item to check for.</param>
        /// <returns>
        /// True if the Deque contains the item; 
        /// False if the item is not contained within the Deque.
        /// </returns>
        public bool Contains(T item)
        {
            return IndexOf(item) != -1;
        }

        /// <summary>
        /// Copies data from the deque to a specified array.
        /// </summary>
        /// <param name="array">The array to copy the contents to.</param>
        /// <param name="arrayIndex">The array index to start the copy from.</param>
        public void CopyTo(T[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }
            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            int f = start;
            int e = firstEmpty;
            if (f <= e)
            {
                for (int i = f; i < e; i++)
                {
                    array[arrayIndex++] = buffer[i];
                }
            }
            else
            {
                for (int i = f, c = buffer.Length; i < c; i++)
                {
                    array[arrayIndex++] = buffer[i];
                }
                for (int i = 0; i < e; i++)
                {
                    array[arrayIndex++] = buffer[i];
                }
            }
        }

        /// <summary>
        /// Gets the number of elements contained in this deque.
        /// </summary>
        public int Count
        {
            get
            {
                int count = firstEmpty - start;
                if (count < 0)
                {
                    count += buffer.Length;
                }
                return count;
            }
        }

        /// <summary>
        /// Gets whether this deque is read only or not.
        /// </summary>
        public bool IsReadOnly
        {
            get { return false; }
        }

        /// <summary>
        /// Removes the specified item and returns a bool indicating success or failure.
        /// </summary>
        /// <param name="item">The item to remove.</param>
        /// <returns>
        /// True if the element was succesfully removed; 
        /// false if the element didn't exist in the collection.
        /// </returns>
        public bool Remove(T item)
        {
            int i = IndexOf(item);
            if (i == -1)
            {
                return false;
            }

            RemoveAt(i);
            return true;
        }

        /// <summary>
        /// Returns the enumerator object for the deque.
        /// </summary>
        /// <returns>The enumerator for the deque.</returns>
        public DequeEnumerator GetEnumerator()
        {
            return new DequeEnumerator(this);
        }

        /// <summary>
        /// Gets the enumerator object for the deque. 
        /// </summary>
        /// <remarks>
        /// This is an explicit implementation of the IEnumerator[T] interface.
        /// </remarks>
        /// <returns>The enumerator for the deque.</returns>
        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Gets the enumerator object for the deque. 
        /// </summary>
        /// <remarks>
        /// This is an explicit implementation of the IEnumerator interface.
        /// </remarks>
        /// <returns>The enumerator for the deque.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Returns a cloned instance of the deque.
        /// </summary>
        /// <returns>The cloned deque.</returns>
        /// <remarks>
        /// The cloning operation is a shallow copy because it only counts with T 
        /// value types or references.
        /// </remarks>
        public Deque<T> Clone()
        {
            return new Deque<T>(this);
        }

        /// <summary>
        /// Implements ICloning[Deque[T]].Clone() which returns a object not a Deque[T].
        /// </summary>
        /// <returns>The cloned deque.</returns>
        object ICloneable.Clone()
        {
            return Clone();
        }

        /// <summary>
        /// DequeEnumerator enumerator object for the Deque class.
        /// </summary>
        public sealed class DequeEnumerator : IEnumerator<T>
        {
            /// <summary>
            /// The outer deque object.
            /// </summary>
            private Deque<T> outer;

            /// <summary>
            /// The containing deque's version.
            /// </summary>
            private int version;

            /// <summary>
            /// The current element's index.
            /// </summary>
            private int index;

            /// <summary>
            /// The current element in the deque.
            /// </summary>
            private T current;

            /// <summary>
            /// Constructor to create a enumerator object for the given deque.
            /// </summary>
            /// <param name="deque">The deque in which we will create the enumerator.</param>
            internal DequeEnumerator(Deque<T> deque)
            {
                outer = deque;
                index = -1;
            }

            /// <summary>
            /// Gets the current instance of the iterator.
            /// </summary>
            public T Current
            {
                get
                {
                    if (index < 0)
                    {
                        throw new InvalidOperationException();
                    }

                    return current;
                }
            }

            /// <summary>
            /// Disposes the enumerator object.
            /// </summary>
            public void Dispose()
            {
                outer = null;
                current = default(T);
            }

            /// <summary>
            /// Gets the current object isntance of the iterator.
            /// </summary>
            object System.Collections.IEnumerator.Current
            {
                get { return current; }
            }

            /// <summary>
            /// Moves to the next element in the deque contained within this instance.
            /// </summary>
            /// <returns>True if success; false otherwise.</returns>
            public bool MoveNext()
            {
                // Initial state
                if (index < 0)
                {
                    // End reached
                    if (index == Int32.MinValue)
                    {
                        return false;
                    }

                    index = outer.start;
                    version = outer.version;
                }
                else
                {
                    // Check for modifications
                    if (version != outer.version)
                    {
                        // Object modified
                        throw new InvalidOperationException();
                    }

                    index++;
                    if (index >= outer.buffer.Length)
                    {
                        index = 0;
                    }
                }

                // Reached the end
                if (index == outer.firstEmpty)
                {
                    index = Int32.MinValue;
                    current = default(T);
                    return false;
                }

                current = outer.buffer[index];
                return true;
            }

            /// <summary>
            /// Resets the iterator to start back at the top.
            /// </summary>
            public void Reset()
            {
                index = -1;
                current = default(T);
            }
        }
    }
}

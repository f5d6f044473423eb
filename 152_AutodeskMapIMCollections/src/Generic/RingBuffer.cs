using System;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// Represents a finite first-in, first-out (FIFO) collection that is backed by a
    /// multiple-reader-single-writer ring buffer
    /// </summary>
    /// <remarks>
    /// While this class is intended to be used with multiple threads, it offers no internal
    /// synchronization; the synchronization piece is up to the client.
    /// </remarks>
    public class RingBuffer<T>
    {
        /// <summary>
        /// The array always keeps one slot unused so that full and empty differ: empty is _start ==
        /// _firstEmpty, and full is _firstEmpty one step behind _start, counting the wrap at the
        /// array end.
        /// </summary>
        private T[] _buffer;
        private int _start; // Index of first element
        private int _firstEmpty; // Index where next element should be added;
                                 // _firstEmpty == _start means buffer is empty

        /// <summary>
        /// Creates a queue ring-buffer with a specific capacity.  The element array itself
        /// is one larger than this value, so that the queue can hold exactly
        /// <paramref name="capacity"/> elements.
        /// </summary>
        public RingBuffer(int capacity)
        {
            if (capacity <= 0)
                throw new ArgumentOutOfRangeException("capacity"); //@DependOnCallerToThrow

            // One spare slot, so a capacity of 3 gives an array of 4 that holds at most 3 items.
            _buffer = new T[capacity + 1];
        }

        /// <summary>
        /// Returns the number of elements that may be stored in the queue.
        /// </summary>
        /// <remarks>
        /// Note that this value is always one less than the capacity of the element array
        /// managed by the queue.
        /// </remarks>
        public int Capacity
        {
            get { return _buffer.Length - 1; }
        }

        /// <summary>
        /// Returns the number of elements actually stored in the queue
        /// </summary>
        public int Count
        {
            get
            {
                // The indices wrap, so a negative difference means the items run past the array
                // end. Example: with length 4, _start 3 and _firstEmpty 2, the count is -1 + 4 =
                // 3.
                int count = _firstEmpty - _start;
                if (count < 0)
                    count += _buffer.Length;
                return count;
            }
        }

        public bool IsEmpty
        {
            get { return _start == _firstEmpty; }
        }

        public bool IsFull
        {
            get
            {
                if (_start == 0)  // Wrapping happens at the end of the buffer so if
                    // _start is 0...
                    return _firstEmpty == _buffer.Length - 1; // ... then _firstEmpty is 1
                // before the end of the buffer
                else    // Otherwise the buffer is full when _firstEmpty is
                    // 1 before _start
                    return _firstEmpty == _start - 1;
            }
        }

        public void Add(T item)
        {
            if (!Put(item))
                throw new InvalidOperationException(); // It's not always appropriate to throw an exception when
                                                       // the buffer is full. 
                                                       // The client code can throw an exception, if appropriate, when the failure to 
                                                       // place an element in the queue is encountered, and that exception can be as
                                                       // descriptive as the application requires
        }

        /// <summary>
        /// This method was added to do the same thing as Add() but without throwing an exception to
        /// avoid performance hits associated with throwing exceptions.
        /// </summary>
        public bool Put(T item)
        {
            // This is the last slot. Writing here wraps _firstEmpty to 0, which is only allowed
            // while _start is not 0; otherwise a full buffer would look empty.
            if (_firstEmpty == _buffer.Length - 1)
            { // _firstEmpty wraps around so...
                if (_start == 0)
                    return false;
                _buffer[_firstEmpty] = item;
                _firstEmpty = 0;
            }
            else
            {
                // Advancing onto _start would make a full buffer look the same as an empty one.
                if (_firstEmpty == _start - 1)
                    return false;
                _buffer[_firstEmpty++] = item;
            }
            return true;
        }

        public T Get()
        {
            T item;
            if (!Fetch(out item))
                throw new InvalidOperationException(); // @DependOnCallerToThrowI
            return item;
        }

        /// <summary>
        /// Returns the first element in the queue and removes it from the queue
        /// </summary>
        public bool Fetch(out T item)
        {
            if (_start == _firstEmpty)
            {
                item = default(T);
                return false;
            }
            item = _buffer[_start];
            // The slot is reset to default so the buffer does not keep a fetched item reachable.
            _buffer[_start++] = default(T);
            if (_start == _buffer.Length)
                _start = 0;
            return true;
        }

        /// <summary>
        /// Returns the first element in the queue without removing it.
        /// </summary>
        public T Peek()
        {
            if (_start == _firstEmpty)
                throw new InvalidOperationException(); // @DependOnCallerToThrowI
            return _buffer[_start];
        }

        public void Clear()
        {
            // The stored items wrap past the array end, so two ranges are cleared: [0,
            // _firstEmpty) and [_start, end).
            if (_start > _firstEmpty)
            {
                for (int i = 0; i < _firstEmpty; i++)
                    _buffer[i] = default(T);
                for (int i = _start; i < _buffer.Length; i++)
                    _buffer[i] = default(T);
            }
            else
            {
                for (int i = _start; i < _firstEmpty; i++)
                    _buffer[i] = default(T);
            }
            // The indices are not reset to 0; the buffer simply becomes empty at its current
            // position.
            _firstEmpty = _start;
        }
    }
}

using System;

namespace Autodesk.Map.IM.Collections
{
    // A cyclic buffer implementation. Provides methods for adding and
    // retrieving values in a FIFO fashion, reusing a single fixed-size array.
    public class RingBuffer
    {
        // Members _start and _firstEmpty are always zero or greater and are
        // positions in the buffer array; they wrap around to zero at the end.
        // The buffer is empty when the bottom- and top-positions are equal.
        // The buffer is full when the bottom-position is one position higher than the top-position.
        private object[] _buffer;
        private int _start;
        private int _firstEmpty;

        public RingBuffer(int capacity)
        {
            if(capacity <= 0)
            {
                // One slot is always kept free, so a capacity of zero or less cannot be held.
                throw new ArgumentOutOfRangeException("Capacity is zero or less.");
            }

            // Add one extra element to allow difference between full and empty.
            _buffer = new Object[capacity + 1];
        }

        public int Capacity
        {
            get { return _buffer.Length - 1; }
        }

        public int Count
        {
            get
            {
                int count = _firstEmpty - _start;
                if(count < 0)
                {
                    // Negative when the items wrap past the end; e.g. length 5, _start 3,
                    // _firstEmpty 1 gives -2 + 5 = 3 items.
                    count = count + _buffer.Length;
                }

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
                // With _start at zero the free slot sits at the end of the array, so _start - 1
                // cannot be used.
                if(_start == 0)
                {
                    return _firstEmpty == _buffer.Length - 1;
                }
                else
                {
                    return _firstEmpty == _start - 1;
                }
            }
        }

        public void Add(object obj)
        {
            if(!Put(obj))
            {
                throw new InvalidOperationException("Buffer full.");
            }
        }

        public bool Put(object obj)
        {
            // The last array slot is special: filling it wraps _firstEmpty to zero, which is
            // refused while _start is zero because that would look empty.
            if(_firstEmpty == _buffer.Length - 1)
            {
                if(_start == 0)
                {
                    return false;
                }

                _buffer[_firstEmpty] = obj;
                _firstEmpty = 0;
            }
            else
            {
                // Not at the last slot, so a full buffer has the free slot directly before _start;
                // writing there would make the positions equal and read as empty.
                if(_firstEmpty == _start - 1)
                {
                    return false;
                }

                _buffer[_firstEmpty++] = obj;
            }

            return true;
        }

        public object Get()
        {
            object obj;
            if(!Fetch(out obj))
            {
                throw new InvalidOperationException("Buffer empty.");
            }

            return obj;
        }

        public bool Fetch(out object obj)
        {
            if(_start == _firstEmpty)
            {
                obj = null;
                return false;
            }

            obj = _buffer[_start];
            // The slot is cleared so the buffer holds no reference to a fetched object after it
            // leaves.
            _buffer[_start++] = null;

            if(_start == _buffer.Length)
            {
                _start = 0;
            }

            return true;
        }

        public void Clear()
        {
            // Wrapped contents occupy two runs, from _start to the end and from zero to
            // _firstEmpty.
            if(_start > _firstEmpty)
            {
                for(int index = 0; index < _firstEmpty; index++)
                {
                    _buffer[index] = null;
                }

                for(int index = _start; index < _buffer.Length; index++)
                {
                    _buffer[index] = null;
                }
            }
            else
            {
                for(int index = _start; index < _firstEmpty; index++)
                {
                    _buffer[index] = null;
                }
            }

            // Clearing keeps _start where it is; only the fill position moves back to it.
            _firstEmpty = _start;
        }
    }
}

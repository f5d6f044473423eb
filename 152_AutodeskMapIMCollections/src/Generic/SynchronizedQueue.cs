using System;

namespace Autodesk.Map.IM.Collections.Generic
{
    /// <summary>
    /// A synchronized queue for passing data from one producer thread to one consumer thread.
    /// It is backed by two fixed-size arrays that are swapped between producer and consumer;
    /// the producer blocks while both arrays are full.  This
    /// queue is safe -for- use in multi-threaded code, though in that case you may wish to
    /// call Enqueue within a lock.
    /// </summary>
    public sealed class SynchronizedQueue<T> : IDisposable
    {
        /// <summary>
        /// The producer fills inputArray under inputLock, and the consumer drains outputArray under
        /// outputLock. The arrays are swapped when one side runs out of room or items. Locks are
        /// always taken inputLock before outputLock. Both sides wait on inputLock, so every wake-up
        /// uses PulseAll.
        /// </summary>
        private T[] inputArray;
        private int inputIndex;
        private Object inputLock = new Object();

        private T[] outputArray;
        private int outputIndex;
        private int outputLength;
        private Object outputLock = new Object();

        /// <summary>
        /// Counts the threads in Monitor.Wait on inputLock, so pulses can be skipped at 0. It
        /// changes only while inputLock is held.
        /// </summary>
        private int waitCount = 0;

        private bool returnDefaultIfEmpty = false;

        /// <summary>
        /// Construct SynchronizedQueue with default size.
        /// </summary>
        public SynchronizedQueue() : this(2044) { }

        public SynchronizedQueue(int capacity)
        {
            // Each array holds half the capacity, rounded up. 2044 gives two arrays of 1022, while
            // 5 gives two arrays of 3, so Capacity then reports 6.
            int arraySize = (((capacity + 1) >> 1));
            inputArray = new T[arraySize];
            outputArray = new T[arraySize];
        }

        /// <summary>
        /// Gets the number of elements that the <see cref="SynchronizedQueue{T}"/> can contain.
        /// </summary>
        public int Capacity
        {
            get {
                try {
                    System.Threading.Thread.MemoryBarrier();
                    // After Dispose inputArray is null, and the read surfaces as
                    // ObjectDisposedException.
                    return (int)(inputArray.Length << 1);
                } catch(NullReferenceException) {
                    throw new ObjectDisposedException(GetType().Name);
                }
            }
        }

        /// <summary>
        /// Gets the number of items in the queue.
        /// </summary>
        public int Count
        {
            get
            {
                try {
                    lock (inputLock) {
                        lock (outputLock) {
                            // Counts the unread items in both arrays. Both locks are held, so a
                            // swap cannot happen mid-sum.
                            return inputIndex + (outputLength - outputIndex);
                        }
                    }
                } catch(ArgumentNullException) {
                    // Locking on a null lock object, as after Dispose, throws
                    // ArgumentNullException.
                    throw new ObjectDisposedException(GetType().Name);
                }
            }
        }

        /// <summary>
        /// Gets/sets whether or not the consuming code will return the default value of T (null, for reference
        /// types, 0 for value types) in the event that the queue is empty.  This will prevent indefinite blocking
        /// of the consuming thread.  Set this property to true to allow a return and a loop in your code; leave it 
        /// false to have your code block indefinitely on attempting to dequeue from an empty queue.
        /// </summary>
        public bool ReturnDefaultIfEmpty {
            get {
                System.Threading.Thread.MemoryBarrier();
                if(inputLock == null) {
                    throw new ObjectDisposedException(GetType().Name);
                }
                return returnDefaultIfEmpty;
            }
            set {
                try {
                    lock (inputLock)
                    {
                        returnDefaultIfEmpty = value;
                        // Wakes a blocked consumer so it sees the flag and returns default instead
                        // of waiting again.
                        if (value && waitCount > 0)
                            System.Threading.Monitor.PulseAll(inputLock);
                    }
                } catch(ArgumentNullException) {
                    throw new ObjectDisposedException(GetType().Name);
                } 
            }
        }

        /// <summary>
        /// Gets whether or not the queue has been disposed and will no longer function.
        /// </summary>
        public bool IsDisposed
        {
            get {
                System.Threading.Thread.MemoryBarrier();
                return (outputLock == null);
            }
        }

        public void Enqueue(T item)
        {
            try {
                lock (inputLock)
                {
                    for (; ; )
                    {
                        if (inputIndex < inputArray.Length)
                        {
                            inputArray[inputIndex++] = item;
                            if (waitCount > 0)
                            {
                                System.Threading.Monitor.PulseAll(inputLock);
                            }
                            return;
                        }
                        else
                        {
                            lock (outputLock)
                            {
                                // The producer may swap only once the consumer has read all of
                                // outputArray. Otherwise unread items would be overwritten and the
                                // order lost.
                                if (outputIndex == outputLength)
                                {
                                    T[] tmpArray = inputArray;
                                    inputArray = outputArray;
                                    // The item that did not fit goes into slot 0 of the array the
                                    // consumer has just emptied.
                                    inputArray[0] = item;
                                    inputIndex = 1;
                                    outputArray = tmpArray;
                                    outputIndex = 0;
                                    outputLength = tmpArray.Length;
                                    if (waitCount > 0)
                                        System.Threading.Monitor.PulseAll(inputLock);
                                    return;
                                }
                            }
                            // outputLock is already released here, so the consumer can drain while
                            // the producer waits; Wait also releases inputLock.
                            try {
                                waitCount++;
                                System.Threading.Monitor.Wait(inputLock);
                            } finally {
                                waitCount--;
                            }
                        }
                    }
                }
            } catch(ArgumentNullException) {
                throw new ObjectDisposedException(GetType().Name);
            } catch(NullReferenceException) {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        public T Dequeue()
        {
            try
            {
                // The fast path takes only outputLock, so reading does not contend with the
                // producer while outputArray has items.
                lock (outputLock)
                {
                    if (outputIndex < outputLength)
                    {
                        T result = outputArray[outputIndex];
                        // The slot is reset so the queue does not keep handed-out items reachable.
                        outputArray[outputIndex++] = default(T);
                        return result;
                    }
                }
                lock (inputLock)
                {
                    for (; ; )
                    {
                        lock (outputLock)
                        {
                            // Checked again under both locks, because the producer may have
                            // swapped the arrays between the fast path and acquiring inputLock.
                            if (outputIndex < outputLength)
                            {
                                T result = outputArray[outputIndex];
                                outputArray[outputIndex++] = default(T);
                                return result;
                            }
                            // Output is empty but input has items, so the input array becomes the
                            // output. outputLength is how far the producer had filled it.
                            if (inputIndex > 0)
                            {
                                T[] tmpQueue = outputArray;
                                outputArray = inputArray;
                                T result = outputArray[0];
                                outputArray[0] = default(T);
                                outputIndex = 1;
                                outputLength = inputIndex;
                                inputArray = tmpQueue;
                                inputIndex = 0;
                                // A producer blocked on a full input array can continue, now that
                                // it has an empty one.
                                if (waitCount > 0)
                                    System.Threading.Monitor.PulseAll(inputLock);
                                return result;
                            }
                        }
                        if (returnDefaultIfEmpty)
                            return default(T);
                        try {
                            waitCount++;
                            System.Threading.Monitor.Wait(inputLock);
                        } finally {
                            waitCount--;
                        }
                    }
                }
            }catch(ArgumentNullException) {
                throw new ObjectDisposedException(GetType().Name);
            } catch(NullReferenceException) {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        public void Clear()
        {
            try {
                lock (inputLock)
                {
                    lock (outputLock)
                    {
                        for (int i = 0; i < inputIndex; i++)
                            inputArray[i] = default(T);
                        inputIndex = 0;
                        for (int i = outputIndex; i < outputLength; i++)
                            outputArray[i] = default(T);
                        outputIndex = 0;
                        outputLength = 0;
                        // Wakes a producer that was blocked on full arrays.
                        if (waitCount > 0)
                            System.Threading.Monitor.PulseAll(inputLock);
                    }
                }
            } catch (ArgumentNullException) {
                throw new ObjectDisposedException(GetType().Name);
            }
        }

        /// <summary>
        /// Waits for another thread to dispose of this collection.  Will return immediately if the collection has
        /// already been disposed, so this is an excellent way of waiting for a thread using this collection to complete.
        /// </summary>
        public void WaitForDisposal()
        {
            object localLock = outputLock; //Local copy of the lock to avoid a NullReferenceException race
            if (localLock != null)
            {
                lock (localLock)
                {
                    if (outputLock != null)
                    {//This will avoid the same race if Dispose is called immediately after the Lock is taken
                        System.Threading.Monitor.Wait(localLock);
                    }
                }
            }
        }

        public void Dispose()
        {
            object inputLocalLock = inputLock;
            if (inputLocalLock != null)
            {
                lock (inputLocalLock)
                {
                    object outputLocalLock = outputLock;
                    if (outputLocalLock != null)
                    {
                        lock (outputLocalLock)
                        {
                            // Nulling the locks and arrays makes later calls fail on lock(null) or
                            // on array access, which the catch blocks turn into
                            // ObjectDisposedException. Threads woken here fail the same way when
                            // they loop. The enclosing lock statements still release the original
                            // objects, because lock evaluates its target once.
                            inputLock = null;
                            inputArray = null;
                            outputLock = null;
                            outputArray = null;
                            if (waitCount > 0)
                                System.Threading.Monitor.PulseAll(inputLocalLock);
                            // Releases any thread blocked in WaitForDisposal.
                            System.Threading.Monitor.PulseAll(outputLocalLock);
                        }
                    }
                }
            }
        }
    }
}

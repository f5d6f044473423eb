/*
 * Consumer side of a shared queue in which a null item marks the end of the stream. Consume skips
 * nulls until it gets an item or finds the queue empty with no producers, then re-enqueues the
 * null and reports the end. A disposed queue is rethrown as the background error when one exists.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Tools.Threading
{
    public abstract class ConsumerCallback<T>
        : BackgroundExceptionCallback, IDisposable
        where T : class
    {
        protected SynchronizedQueue<T> queue;

        protected abstract int GetProducerCount();
        protected abstract void Dispose(bool disposing);

        protected ConsumerCallback(SynchronizedQueue<T> queue)
        {
            if (queue == null)
                throw new ArgumentNullException("queue");

            this.queue = queue;
        }

        public int GetQueueCount()
        {
            lock (queue)
            {
                if (!queue.IsDisposed)
                {
                    int rows = queue.Count;
                    int wc = GetProducerCount();
                    // With no producers left, one queued entry is taken to be the null end marker:
                    // Count 3 reports 2.
                    if (wc == 0 && rows > 0)
                        return rows - 1;
                    else
                        return rows;
                }
                else
                    return 0;
            }
        }

        public bool Consume(out T item)
        {
            try
            {
                while (true)
                {
                    item = queue.Dequeue();
                    if (item != null)
                        break;
                    // Checking count and producers under the queue lock, then putting the null
                    // back, lets every other consumer also reach the end marker.
                    lock (queue)
                    {
                        if (queue.Count == 0 && GetProducerCount() == 0)
                        {
                            queue.Enqueue(null);
                            return false;
                        }
                    }
                }
                return true;
            }
            catch (ObjectDisposedException)
            {
                // Wraps the background thread's recorded error; without one, the original
                // ObjectDisposedException is rethrown unchanged.
                System.Exception e = GetBackgroundException();
                if (e != null)
                    throw new BackgroundThreadException(e);
                else
                    throw;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}

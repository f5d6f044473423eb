/*
 * Producer side of the shared queue: Produced adds non-null items and turns a failure from an
 * already disposed queue into the error recorded on the background thread.
 */
using System;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Tools.Threading
{
    public abstract class ProducerCallback<T>
        : BackgroundExceptionCallback, IDisposable
        where T : class
    {
        protected SynchronizedQueue<T> queue;

        protected abstract void Dispose(bool disposing);

        protected ProducerCallback(SynchronizedQueue<T> queue)
        {
            if (queue == null)
                throw new ArgumentNullException("queue");

            this.queue = queue;
        }

        public void Produced(T item)
        {
            // Null is refused because consumers read a null item as the end of the stream.
            if (item == null)
                throw new ArgumentNullException("item");
            try
            {
                queue.Enqueue(item);
            }
            catch (ObjectDisposedException)
            {
                // With no recorded error, the ObjectDisposedException propagates as is.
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

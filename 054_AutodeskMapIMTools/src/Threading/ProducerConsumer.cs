/*
 * Runs producer and consumer work over one shared bounded SynchronizedQueue, either on background
 * threads or through callbacks the caller drives. Each producer and consumer is counted under a
 * lock on the queue, from the moment it starts or its callback is created until its callback is
 * disposed. The Wait methods block on the same monitor until the relevant counts reach zero. The
 * first exception thrown by a background producer or consumer is stored, the queue is disposed and
 * every live callback is told through OnBackgroundException. Later waits then rethrow that
 * exception wrapped in BackgroundThreadException.
 */
using System;
using System.Threading;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Exception;

namespace Autodesk.Map.IM.Tools.Threading
{
    public class ProducerConsumer<T>
        : IDisposable
        where T : class
    {
        /// <summary>
        /// Capacity passed to SynchronizedQueue by the parameterless constructor.
        /// </summary>
        public const int DEFAULT_QUEUE_SIZE = 8176;

        /// <summary>
        /// Serves both as the item channel and as the lock and monitor guarding the counts, the
        /// stored exception and the callback list. Every Wait and every count change synchronizes
        /// on it.
        /// </summary>
        private readonly SynchronizedQueue<T> queue = default!;
        /// <summary>
        /// Number of active producers. It drops only when a producer callback is disposed, and
        /// reaching zero wakes all waiters.
        /// </summary>
        private int producerCount = 0;
        private int consumerCount = 0;
        /// <summary>
        /// Holds only the first failure. It is written under the lock and read with a memory
        /// barrier where no lock is taken.
        /// </summary>
        private System.Exception? backgroundException = null;
        /// <summary>
        /// Nodes for every undisposed producer and consumer callback, added in their constructors
        /// and removed in their Dispose.
        /// </summary>
        private LinkedList<BackgroundExceptionCallback> backgroundExceptionCallbacks = default!;

        #region Producer/Consumer

        public ProducerConsumer() : this(DEFAULT_QUEUE_SIZE)
        {
            // Intentionally left empty
        }

        public ProducerConsumer(int queueSize)
        {
            queue = new SynchronizedQueue<T>(queueSize);
            backgroundExceptionCallbacks = new LinkedList<BackgroundExceptionCallback>();
        }

        public bool HasBackgroundException
        {
            get
            {
                // The barrier keeps this unlocked read from using a stale value of a field that
                // another thread writes under the lock.
                Thread.MemoryBarrier();
                return (backgroundException != null);
            }
        }

        public System.Exception? BackgroundException
        {
            get
            {
                Thread.MemoryBarrier();
                return backgroundException;
            }
        }

        public void RunProducerInBackgroundThread(ProducerDelegate<T> producer, object? state)
        {
            if (producer == null)
            {
                throw new ArgumentNullException(nameof(producer));
            }
            // Counting before the thread starts means a WaitForProducers call made right after
            // this returns already sees the producer, even if the thread has not run yet.
            lock (queue)
            {
                this.producerCount++;
            }
            RunProducerArguments args = new RunProducerArguments(producer, state, true);
            Thread thread = new Thread(new ParameterizedThreadStart(RunProducer));
            // Background threads do not keep the process alive once the foreground threads end.
            thread.IsBackground = true;
            thread.Start(args);
        }

        public void RunConsumerInBackgroundThread(ConsumerDelegate<T> consumer, object? state)
        {
            if (consumer == null)
            {
                throw new ArgumentNullException(nameof(consumer));
            }
            lock (queue)
            {
                this.consumerCount++;
            }
            RunConsumerArguments args = new RunConsumerArguments(consumer, state, true);
            Thread thread = new Thread(new ParameterizedThreadStart(RunConsumer));
            thread.IsBackground = true;
            thread.Start(args);
        }

        /// <summary>
        /// Counts a new producer that the caller drives on its own thread. The callback must be
        /// disposed, or the count never reaches zero and WaitForProducers and WaitForAll block
        /// until they time out.
        /// </summary>
        public ProducerCallback<T> CreateProducerCallback()
        {
            return CreateProducerCallback(true);
        }

        public ConsumerCallback<T> CreateConsumerCallback()
        {
            return CreateConsumerCallback(true);
        }

        public void WaitForProducers()
        {
            lock (queue)
            {
                System.Exception? localException = backgroundException;
                if (localException != null)
                {
                    throw new BackgroundThreadException(localException);
                }
                // Monitor.Wait releases the lock while blocked. The loop rechecks after each
                // wake-up because the same PulseAll serves both producers and consumers reaching
                // zero, so a waiter may wake while its own count is still positive.
                while (producerCount > 0)
                {
                    Monitor.Wait(queue);
                    localException = backgroundException;
                    if (localException != null)
                    {
                        throw new BackgroundThreadException(localException);
                    }
                }
            }
        }

		/// <summary>
		/// Returns true once no producers remain and false if the time runs out first. If a
		/// background exception has been stored, it is thrown as BackgroundThreadException instead
		/// of returning.
		/// </summary>
		public bool WaitForProducers(TimeSpan timeout)
		{
            // An infinite span goes to the untimed overload, which loops on the count alone
            // without any remaining-time arithmetic.
            if (timeout.Equals(Timeout.InfiniteTimeSpan))
            {
                WaitForProducers();
                return true;
            }
            lock (queue)
			{
				System.Exception? localException = backgroundException;
				if (localException != null)
				{
					throw new BackgroundThreadException(localException);
				}
				if (producerCount == 0)
				{
					return true;
				}
				do
				{
					DateTime startTime = DateTime.Now;
					Monitor.Wait(queue, timeout);
					localException = backgroundException;
					if (localException != null)
					{
						throw new BackgroundThreadException(localException);
					}
					if (producerCount == 0)
					{
						return true;
					}
					// The remaining budget shrinks by the time spent in this wait. With 5 s left
					// and a wake-up after 2 s, 3 s remain. If the wait used up the budget, it
					// becomes zero and the loop ends with false.
					TimeSpan waitTime = DateTime.Now.Subtract(startTime);
					timeout = (timeout.CompareTo(waitTime) > 0) ? timeout.Subtract(waitTime) : TimeSpan.Zero;
				}
				while (timeout.CompareTo(TimeSpan.Zero) > 0);
				return false;
			}
		}

		/// <summary>
		/// Same loop as WaitForProducers, ending when every consumer callback has been disposed.
		/// </summary>
		public void WaitForConsumers()
        {
            lock (queue)
            {
                System.Exception? localException = backgroundException;
                if (localException != null)
                {
                    throw new BackgroundThreadException(localException);
                }
                while (consumerCount > 0)
                {
                    Monitor.Wait(queue);
                    localException = backgroundException;
                    if (localException != null)
                    {
                        throw new BackgroundThreadException(localException);
                    }
                }
            }
        }

		/// <summary>
		/// Timed variant for consumers, with the same remaining-time accounting as
		/// WaitForProducers(TimeSpan).
		/// </summary>
		public bool WaitForConsumers(TimeSpan timeout)
		{
            if (timeout.Equals(Timeout.InfiniteTimeSpan))
            {
                WaitForConsumers();
                return true;
            }
            lock (queue)
			{
				System.Exception? localException = backgroundException;
				if (localException != null)
				{
					throw new BackgroundThreadException(localException);
				}
				if (consumerCount == 0)
				{
					return true;
				}
				do
				{
					DateTime startTime = DateTime.Now;
					Monitor.Wait(queue, timeout);
					localException = backgroundException;
					if (localException != null)
					{
						throw new BackgroundThreadException(localException);
					}
					if (consumerCount == 0)
					{
						return true;
					}
					TimeSpan waitTime = DateTime.Now.Subtract(startTime);
					timeout = (timeout.CompareTo(waitTime) > 0) ? timeout.Subtract(waitTime) : TimeSpan.Zero;
				}
				while (timeout.CompareTo(TimeSpan.Zero) > 0);
				return false;
			}
		}

		/// <summary>
		/// Waits until both counts are zero; a pulse for either kind wakes it to recheck both.
		/// </summary>
		public void WaitForAll()
        {
            lock (queue)
            {
                System.Exception? localException = backgroundException;
                if (localException != null)
                {
                    throw new BackgroundThreadException(localException);
                }
                while ((producerCount > 0) || (consumerCount > 0))
                {
                    Monitor.Wait(queue);
                    localException = backgroundException;
                    if (localException != null)
                    {
                        throw new BackgroundThreadException(localException);
                    }
                }
            }
        }

		/// <summary>
		/// Timed form of WaitForAll; true means both counts reached zero within the budget.
		/// </summary>
		public bool WaitForAll(TimeSpan timeout)
		{
            if (timeout.Equals(Timeout.InfiniteTimeSpan))
            {
                WaitForAll();
                return true;
            }
            lock (queue)
			{
				System.Exception? localException = backgroundException;
				if (localException != null)
				{
					throw new BackgroundThreadException(localException);
				}
				if ((producerCount == 0) && (consumerCount == 0))
				{
					return true;
				}
				do
				{
					DateTime startTime = DateTime.Now;
					Monitor.Wait(queue, timeout);
					localException = backgroundException;
					if (localException != null)
					{
						throw new BackgroundThreadException(localException);
					}
					if ((producerCount == 0) && (consumerCount == 0))
					{
						return true;
					}
					TimeSpan waitTime = DateTime.Now.Subtract(startTime);
					timeout = (timeout.CompareTo(waitTime) > 0) ? timeout.Subtract(waitTime) : TimeSpan.Zero;
				}
				while (timeout.CompareTo(TimeSpan.Zero) > 0);
				return false;
			}
		}

		private System.Exception? GetBackgroundException()
        {
            Thread.MemoryBarrier();
            return this.backgroundException;
        }

        private int GetProducerCount()
        {
            return this.producerCount;
        }

        /// <summary>
        /// Taking the lock here also covers the callback's constructor, which appends its node to
        /// the shared callback list.
        /// </summary>
        private ProducerCallback<T> CreateProducerCallback(bool incrementProducerCount)
        {
            lock (queue)
            {
                if (incrementProducerCount)
                {
                    this.producerCount++;
                }
                return new PCProducerCallback(this);
            }
        }

        /// <summary>
        /// Thread body for RunProducerInBackgroundThread. The producer was already counted there,
        /// so the callback is created without another increment. Disposing the callback at the end
        /// of the using block removes that count whether the delegate returns or throws.
        /// </summary>
        private void RunProducer(object? producerArgs)
        {
            RunProducerArguments args = (RunProducerArguments)producerArgs!;
            using (ProducerCallback<T> producerCallback = CreateProducerCallback(false))
            {
                try
                {
                    args.Producer(producerCallback, args.State);
                }
                catch (System.Exception ex)
                {
                    // Both background starters pass true, so the exception is recorded here rather
                    // than rethrown on the thread.
                    if (!args.IsBackgroundThread)
                    {
                        throw;
                    }
                    BackgroundExceptionCallback[]? backgroundExceptionCallbacksCopy;
                    lock (queue)
                    {
                        // Only the first failure is kept. An ObjectDisposedException raised after
                        // the queue is already disposed is not recorded, since the queue was
                        // already shut down by an earlier failure or by Dispose. The same
                        // exception type while the queue is still live is recorded.
                        if ((backgroundException == null) && ((!this.queue.IsDisposed) || (!(ex is ObjectDisposedException))))
                        {
                            this.backgroundException = ex;
                            if (!this.queue.IsDisposed)
                            {
                                this.queue.Dispose();
                            }
                            // The handlers are copied under the lock and invoked after it is
                            // released, so they run without holding the monitor and the list can
                            // change while they run.
                            backgroundExceptionCallbacksCopy = new BackgroundExceptionCallback[this.backgroundExceptionCallbacks.Count];
                            this.backgroundExceptionCallbacks.CopyTo(backgroundExceptionCallbacksCopy, 0);
                        }
                        else
                        {
                            backgroundExceptionCallbacksCopy = null;
                        }
                    }
                    if (backgroundExceptionCallbacksCopy != null)
                    {
                        for (int i = 0; i < backgroundExceptionCallbacksCopy.Length; i++)
                        {
                            backgroundExceptionCallbacksCopy[i].OnBackgroundException();
                        }
                    }
                }
            }
        }

        private ConsumerCallback<T> CreateConsumerCallback(bool incrementConsumerCount)
        {
            lock (queue)
            {
                if (incrementConsumerCount)
                {
                    this.consumerCount++;
                }
                return new PCConsumerCallback(this);
            }
        }

        /// <summary>
        /// Consumer counterpart of RunProducer, with the same first-failure recording and
        /// notification.
        /// </summary>
        private void RunConsumer(object? consumerArgs)
        {
            RunConsumerArguments args = (RunConsumerArguments)consumerArgs!;
            using (ConsumerCallback<T> consumerCallback = CreateConsumerCallback(false))
            {
                try
                {
                    args.Consumer(consumerCallback, args.State);
                }
                catch (System.Exception ex)
                {
                    if (!args.IsBackgroundThread)
                    {
                        throw;
                    }
                    BackgroundExceptionCallback[]? backgroundExceptionCallbacksCopy;
                    lock (queue)
                    {
                        if ((backgroundException == null) && ((!this.queue.IsDisposed) || (!(ex is ObjectDisposedException))))
                        {
                            this.backgroundException = ex;
                            if (!this.queue.IsDisposed)
                            {
                                this.queue.Dispose();
                            }
                            backgroundExceptionCallbacksCopy = new BackgroundExceptionCallback[this.backgroundExceptionCallbacks.Count];
                            this.backgroundExceptionCallbacks.CopyTo(backgroundExceptionCallbacksCopy, 0);
                        }
                        else
                        {
                            backgroundExceptionCallbacksCopy = null;
                        }
                    }
                    if (backgroundExceptionCallbacksCopy != null)
                    {
                        for (int i = 0; i < backgroundExceptionCallbacksCopy.Length; i++)
                        {
                            backgroundExceptionCallbacksCopy[i].OnBackgroundException();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Carries the delegate, the caller's state and the background flag into the
        /// ParameterizedThreadStart thread body.
        /// </summary>
        private sealed class RunProducerArguments
        {
            internal ProducerDelegate<T> Producer;
            internal object? State;
            internal bool IsBackgroundThread;

            internal RunProducerArguments(ProducerDelegate<T> producer, object? state, bool isBackgroundThread)
            {
                this.Producer = producer;
                this.State = state;
                this.IsBackgroundThread = isBackgroundThread;
            }
        }

        /// <summary>
        /// Producer-side callback bound to the shared queue. Its constructor registers it for
        /// background-exception notification, and disposing it is what ends one producer's count.
        /// </summary>
        private class PCProducerCallback
            : ProducerCallback<T>
        {
            private readonly ProducerConsumer<T> outer = default!;
            private readonly LinkedList<BackgroundExceptionCallback>.Node node = default!;

            internal PCProducerCallback(ProducerConsumer<T> outer)
                : base(outer.queue)
            {
                this.outer = outer;
                this.node = new LinkedList<BackgroundExceptionCallback>.Node(this);
                this.node.InsertAsTail(this.outer.backgroundExceptionCallbacks);
            }

            public override System.Exception? GetBackgroundException()
            {
                return this.outer.GetBackgroundException();
            }

            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    int? newProducerCount;
                    newProducerCount = null;
                    lock (outer.queue)
                    {
                        // The base queue field is cleared on the first dispose, so repeated
                        // Dispose calls remove the node and decrement the count only once.
                        if (this.queue != null)
                        {
                            this.queue = null;
                            this.node.Remove();
                            newProducerCount = --this.outer.producerCount;
                            if (newProducerCount == 0)
                            {
                                if (!this.outer.queue.IsDisposed)
                                {
                                    try
                                    {
                                        // When the last producer leaves, the queue is switched to
                                        // ReturnDefaultIfEmpty. If the queue is disposed between
                                        // the check and the set, the resulting
                                        // ObjectDisposedException is ignored.
                                        this.outer.queue.ReturnDefaultIfEmpty = true;
                                    }
                                    catch (ObjectDisposedException)
                                    {
                                        // Intentionally left empty
                                    }
                                }
                                // Wakes every thread blocked in a Wait method so that it rechecks
                                // the counts.
                                Monitor.PulseAll(this.outer.queue);
                            }
                        }
                    }
                }
            }
        }

        private sealed class RunConsumerArguments
        {
            internal ConsumerDelegate<T> Consumer;
            internal object? State;
            internal bool IsBackgroundThread;

            internal RunConsumerArguments(ConsumerDelegate<T> consumer, object? state, bool isBackgroundThread)
            {
                this.Consumer = consumer;
                this.State = state;
                this.IsBackgroundThread = isBackgroundThread;
            }
        }

        private class PCConsumerCallback
            : ConsumerCallback<T>
        {
            private readonly ProducerConsumer<T> outer = default!;
            private readonly LinkedList<BackgroundExceptionCallback>.Node node = default!;

            internal PCConsumerCallback(ProducerConsumer<T> outer)
                : base(outer.queue)
            {
                this.outer = outer;
                this.node = new LinkedList<BackgroundExceptionCallback>.Node(this);
                this.node.InsertAsTail(this.outer.backgroundExceptionCallbacks);
            }

            public override System.Exception? GetBackgroundException()
            {
                return this.outer.GetBackgroundException();
            }

            /// <summary>
            /// Lets the consumer callback read the owner's live producer count.
            /// </summary>
            protected override int GetProducerCount()
            {
                return this.outer.GetProducerCount();
            }

            /// <summary>
            /// Same single-dispose guard as the producer side. Reaching zero consumers only pulses
            /// the waiters and leaves the queue unchanged.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    lock (outer.queue)
                    {
                        if (this.queue != null)
                        {
                            this.queue = null;
                            this.node.Remove();
                            int newConsumerCount;
                            newConsumerCount = --this.outer.consumerCount;
                            if (newConsumerCount == 0)
                            {
                                Monitor.PulseAll(this.outer.queue);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region IDisposable Members

        public void Dispose()
		{
			this.Dispose(true);
		}

		/// <summary>
		/// Disposes the queue only once; callbacks and threads still using it are not waited for.
		/// </summary>
		protected virtual void Dispose(bool disposing)
        {
            if (disposing && !this.queue.IsDisposed)
            {
                this.queue.Dispose();
            }
        }

        #endregion
    }
}

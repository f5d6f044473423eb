using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    /// <summary>
    /// A synchronization context that runs all work posted or sent to it on the one thread
    /// that calls <see cref="RunOnCurrentThread"/>, until <see cref="Complete"/> is called.
    /// </summary>
    internal sealed class SingleThreadSynchronizationContext : SynchronizationContext
    {
        private readonly BlockingCollection<KeyValuePair<SendOrPostCallback, object>> m_queue =
            new BlockingCollection<KeyValuePair<SendOrPostCallback, object>>();
        private readonly bool m_completeOnEmpty;
        private int m_runningThreadId;
        private volatile bool m_completed;

        /// <param name="completeOnEmpty">When true, the pump ends as soon as its queue runs empty.</param>
        public SingleThreadSynchronizationContext(bool completeOnEmpty)
        {
            m_completeOnEmpty = completeOnEmpty;
        }

        public override void Post(SendOrPostCallback d, object state)
        {
            if (d == null)
            { throw new ArgumentNullException("d"); }

            m_queue.Add(new KeyValuePair<SendOrPostCallback, object>(d, state));
        }

        public override void Send(SendOrPostCallback d, object state)
        {
            if (TrySend(d, state) == false)
            { throw new InvalidOperationException("The synchronization context is no longer pumping."); }
        }

        /// <summary>
        /// Runs d on the pumping thread and waits for it. Returns false when the pump has already
        /// completed, so the caller can take another way.
        /// </summary>
        public bool TrySend(SendOrPostCallback d, object state)
        {
            if (d == null)
            { throw new ArgumentNullException("d"); }

            if (m_completed)
            { return false; }

            if (Thread.CurrentThread.ManagedThreadId == m_runningThreadId)
            {
                d(state);
                return true;
            }

            Exception error = null;
            using (var done = new ManualResetEventSlim(false))
            {
                SendOrPostCallback run = s =>
                {
                    try { d(s); }
                    catch (Exception ex) { error = ex; }
                    finally { done.Set(); }
                };
                try
                {
                    m_queue.Add(new KeyValuePair<SendOrPostCallback, object>(run, state));
                }
                catch (InvalidOperationException)
                {
                    // The queue was closed meanwhile.
                    return false;
                }
                done.Wait();
            }

            if (error != null)
            { throw new TargetInvocationException(error); }

            return true;
        }

        /// <summary>
        /// Runs the queued work on the calling thread until <see cref="Complete"/> is called.
        /// </summary>
        public void RunOnCurrentThread()
        {
            SynchronizationContext previous = SynchronizationContext.Current;
            m_runningThreadId = Thread.CurrentThread.ManagedThreadId;
            SynchronizationContext.SetSynchronizationContext(this);
            try
            {
                KeyValuePair<SendOrPostCallback, object> workItem;
                while (true)
                {
                    if (m_completeOnEmpty && m_queue.Count == 0)
                    { break; }

                    if (m_queue.TryTake(out workItem, Timeout.Infinite) == false)
                    { break; }

                    workItem.Key(workItem.Value);
                }
            }
            finally
            {
                m_completed = true;
                m_runningThreadId = 0;
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        /// <summary>
        /// Ends the pump once the work queued so far has run.
        /// </summary>
        public void Complete()
        {
            m_queue.CompleteAdding();
        }
    }
}

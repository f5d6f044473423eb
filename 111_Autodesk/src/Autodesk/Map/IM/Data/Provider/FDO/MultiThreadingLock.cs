/*
 * Provides a disposable scope for one of three locks: the process-wide monitor, a connection's
 * monitor, or a connection's reader-writer lock. That reader-writer lock is taken for writing by
 * connection-wide work and for reading by each command. Acquisition happens in the private
 * constructors, and Dispose releases whichever lock was taken.
 */
using System;
using System.Threading;

namespace Autodesk.Map.IM.Data.Provider.FDO
{
    /// <summary>
    /// Holds a lock until disposed: the global lock shared by every connection, a connection's own
    /// lock, or a connection's reader-writer lock (written by connection-wide work, read by each
    /// command).
    /// </summary>
    internal sealed class MultiThreadingLock : IDisposable
    {
        /// <summary>
        /// One monitor for the whole process, so LockGlobal serialises callers across all
        /// connections.
        /// </summary>
        private static readonly object globalLock = new object();

        private readonly object monitor;
        private readonly ReaderWriterLockSlim readerWriterLock;
        private readonly bool read;
        /// <summary>
        /// Makes a second Dispose do nothing, so the lock is never released twice.
        /// </summary>
        private bool released;

        private MultiThreadingLock(object monitor)
        {
            this.monitor = monitor;
            Monitor.Enter(monitor);
        }

        private MultiThreadingLock(ReaderWriterLockSlim readerWriterLock, bool read)
        {
            this.readerWriterLock = readerWriterLock;
            this.read = read;
            if (read)
                readerWriterLock.EnterReadLock();
            else
                readerWriterLock.EnterWriteLock();
        }

        public static MultiThreadingLock LockGlobal() => new MultiThreadingLock(globalLock);

        public static MultiThreadingLock LockConnection(object connectionLock) => new MultiThreadingLock(connectionLock);

        public static MultiThreadingLock LockConnection(ReaderWriterLockSlim connectionLock) => new MultiThreadingLock(connectionLock, false);

        /// <summary>
        /// Takes the read side, so any number of commands on one connection can run together, while
        /// a LockConnection call on the same lock waits for them to finish. Both Monitor and
        /// ReaderWriterLockSlim must be released on the thread that took them, so Dispose belongs
        /// on the acquiring thread.
        /// </summary>
        public static MultiThreadingLock LockCommand(ReaderWriterLockSlim connectionLock, object command) => new MultiThreadingLock(connectionLock, true);

        public void Dispose()
        {
            if (released)
                return;
            released = true;
            if (monitor != null)
                Monitor.Exit(monitor);
            else if (read)
                readerWriterLock.ExitReadLock();
            else
                readerWriterLock.ExitWriteLock();
        }
    }
}

using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// A stack/queue of IPlotOperations.  Provides a thread-safe access to this instance of the operation stack.  
    /// Restricted to one operation per Application Domain (singleton).
    /// </summary>
    public sealed class PltOperationStack
    {
        /// <summary>
        /// Created eagerly by the static initializer, so Instance is never null and needs no lock.
        /// </summary>
        private static PltOperationStack singletonInstance = new PltOperationStack();
        private object lockObject = new object();

        private Stack<IPltOperation> runningOperations = new Stack<IPltOperation>();


        private PltOperationStack()
        {
        }


        /// <summary>
        /// Static property accessor for the singleton instance, which becomes
        /// available on class initialization.
        /// </summary>
        public static PltOperationStack Instance
        {
            get { return singletonInstance; }
        }


        /// <summary>
        /// Pushes an operation onto the queue.  Only the last operation pushed is the one that is running.
        /// </summary>
        /// <param name="operation">The operation that is about to be initiated.</param>
        /// <param name="requireEmpty">If true, require the stack to be empty before allowing a push.  
        /// If false, the stack must only be non-empty if the operation running is nested in another push.</param>
        /// <exception cref="PlotOperationAlreadyRunningException">Thrown when Stack must not contain other operations and one already exists.</exception>
        public void PushRunningOperation(IPltOperation operation, bool requireEmpty)
        {
            if(operation == null)
                throw new ArgumentNullException(nameof(operation));

            // The check and the push share one lock, so two threads can't both see an empty stack
            // and both push.
            lock (lockObject)
            {
                if (!requireEmpty || this.runningOperations.Count == 0)
                {
                    this.runningOperations.Push(operation);
                }
                else
                {
                    // CurrentRunningOperation takes the same lock again. Monitor locks are
                    // reentrant on the same thread, so this does not deadlock.
                    throw new PlotOperationAlreadyRunningException(this.CurrentRunningOperation);
                }
            }
        }


        /// <summary>
        /// Removes the last running operation from the stack and returns a handle to that object.
        /// This method can return null if the stack is empty.
        /// </summary>
        public IPltOperation PopRunningOperation()
        {
            lock (lockObject)
            {
                // On an empty stack this returns null instead of throwing, so an unmatched pop
                // does not fail.
                if (runningOperations.Count > 0)
                {
                    return runningOperations.Pop();
                }
                else
                {
                    return null;
                }
            }
        }


        /// <summary>
        /// Clears the stack of all running operations.  This method can be useful after an exception occurs and it is 
        /// necessary to ensure all running operations are finished.
        /// </summary>
        public void ClearRunningOperations()
        {
            lock (lockObject)
            {
                // Also removes operations that live registrators pushed. Their later Dispose calls
                // then pop entries pushed after the clear, or nothing.
                runningOperations.Clear();
            }
        }


        /// <summary>
        /// Gets the current running operation, if any exists.  Will return null when the stack is empty.
        /// </summary>
        public IPltOperation CurrentRunningOperation
        {
            get
            {
                lock (lockObject)
                {
                    if (runningOperations.Count > 0)
                    {
                        return runningOperations.Peek();
                    }
                    else
                    {
                        return null;
                    }
                }
            }
        }


        /// <summary>
        /// RunningOperations in order from the top to the bottom.
        /// </summary>
        public Stack<IPltOperation> RunningOperations
        {
            get
            {
                lock (lockObject)
                {
                    // Returns a copy, so callers can enumerate it without holding the lock or
                    // seeing later pushes and pops.
                    IPltOperation[] operations = runningOperations.ToArray();
                    Array.Reverse(operations);
                    return new Stack<IPltOperation>(operations);
                }
            }
        }


        /// <summary>
        /// The number of running operations on the stack.
        /// </summary>
        public int RunningOperationsCount
        {
            get
            {
                lock (lockObject)
                {
                    return runningOperations.Count;
                }
            }
        }


        /// <value>This can be used to prevent thread race conditions.</value>
        public object SynchLock
        {
            // The same lock the stack uses internally. Callers can hold it across several calls,
            // e.g. to read RunningOperationsCount and CurrentRunningOperation as one consistent
            // pair.
            get { return lockObject; }
        }
    }
}

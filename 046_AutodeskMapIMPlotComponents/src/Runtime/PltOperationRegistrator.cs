using System;

namespace Autodesk.Map.IM.Plot.Components.Runtime
{
    /// <summary>
    /// Pushes the specified operation onto the account-wide operation stack, and pops the operation off again
    /// when the object is disposed, ensuring that the stack is restored to its original state.
    /// </summary>
    /// <remarks>
    /// The operation stack may already be non-empty when an operation starts, if it is executing within
    /// another operation's scope. 
    /// </remarks>
    /// <seealso cref="IPltOperation"/>
    /// <seealso cref="PltOperationImpl"/>
    /// <seealso cref="PltOperationStack"/>
    /// <seealso cref="PlotOperationAlreadyRunningException"/>
    public class PltOperationRegistrator : IDisposable
    {
        /// <summary>
        /// Usually wrapped in a using block so the pop happens even when the command throws.
        /// </summary>
        private readonly IPltOperation runningOperation;
        private bool operationRegistered;
        private bool disposed;
        private bool allowStacked;
        private bool showErrorMessageOnRunning = true;

        /// <summary>
        /// Registers the specified operation to the operation stack.
        /// </summary>
        /// <param name="operation">The operation to register.</param>
        /// <param name="autoInitiate">If true, automatically initiates the operation.  If false, <see cref="InitiateOperation"/>
        /// must be called manually.</param>
        public PltOperationRegistrator(IPltOperation operation, bool autoInitiate)
        {
            if (operation == null) throw new ArgumentNullException(nameof(operation));
            runningOperation = operation;
            if (autoInitiate)
            {
                // Auto-initiated registrations always stack, so this constructor never throws
                // PlotOperationAlreadyRunningException. The manual path defaults to AllowStacked
                // false, which requires an empty stack.
                AllowStacked = true;
                InitiateOperationInternal();
            }
        }


        /// <summary>
        /// Constructor - this constructor prepares the object for execution, but does not register the operation
        /// until <see cref="InitiateOperation"/> is called.
        /// </summary>
        /// <param name="operation">The operation to register.</param>
        public PltOperationRegistrator(IPltOperation operation)
            : this(operation, false)
        {
        }


        /// <summary>
        /// Initiate the operation.  This method can only be called once.
        /// </summary>
        /// <returns>Returns true if the authorization was successful, or false if not.</returns>
        /// <returns>Returns false if another operation is running and <see cref="AllowStacked"/> is false.</returns>
        public bool InitiateOperation()
        {
            // Dispose pops at most once, so a second push would leave an unmatched entry on the
            // stack.
            if (operationRegistered)
            {
                throw new InvalidOperationException("The operation has already been registered - cannot register it a second time");
            }

            try
            {
                InitiateOperationInternal();
                return true;
            }
            catch (PlotOperationAlreadyRunningException ex)
            {
                // Only the already-running case becomes a false return. Other exceptions, such as
                // the one thrown after Dispose, still propagate.
                if (showErrorMessageOnRunning) PltTools.ShowError(ex.Message);

                return false;
            }
        }


        /// <summary>
        /// If set to false, when another operation is running,
        /// blocks the current operation from executing.  
        /// </summary>
        /// <remarks>False is the default setting.</remarks>
        /// <value>Returns <c>true</c> if this operation should be nested in another running operation; otherwise, <c>false</c>.</value>
        public bool AllowStacked
        {
            get { return allowStacked; }
            set { allowStacked = value; }
        }


        /// <summary>
        /// Displays a message if an operation is running and this operation cannot start.
        /// </summary>
        public bool ShowErrorMessage
        {
            get { return showErrorMessageOnRunning; }
            set { showErrorMessageOnRunning = value; }
        }


        public IPltOperation Operation
        {
            get { return runningOperation; }
        }


        private void VerifyNotDisposed()
        {
            if (disposed) throw new InvalidOperationException("This PltOperationRegistrator has already been disposed");
        }


        private void InitiateOperationInternal()
        {
            VerifyNotDisposed();
            // allowStacked is read at push time, so AllowStacked must be set before
            // InitiateOperation is called.
            PltOperationStack.Instance.PushRunningOperation(runningOperation, !allowStacked);
            // Set only after a successful push, so a rejected push leaves nothing for Dispose to
            // pop.
            operationRegistered = true;
        }


        /// <summary>
        /// Disposes an OperationRegistrator
        /// This basically pops an operation off the stack.
        /// </summary>
        /// <remarks>
        /// This is a finalizer method - Dispose must be idempotent and must call GC.SuppressFinalize.
        /// </remarks>
        ~PltOperationRegistrator()
        {
            Dispose(false);
        }


        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (!disposed)
                {
                    // Pops whatever is on top, not necessarily this operation. Registrators must
                    // be disposed in reverse order of initiation to keep the stack paired.
                    if (operationRegistered)
                    {
                        // This returns which operation we popped off the stack - it might be 
                        // useful at some point (also might not) - but ignore it for now.
                        PltOperationStack.Instance.PopRunningOperation();
                    }
                    // Makes later Dispose calls no-ops and makes InitiateOperation throw
                    // afterwards.
                    disposed = true;
                }
            }
        }
        #endregion
    }
}

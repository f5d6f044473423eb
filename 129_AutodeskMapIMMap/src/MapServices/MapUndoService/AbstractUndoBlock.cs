using System;
using System.Threading;
using Autodesk.Map.IM.Data.Services;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Map.MapServices.MapUndoService
{
    /// <summary>
    /// Base undo block that closes itself and deregisters from its parent service when disposed.
    /// Until then, the parent refuses to open another block.
    /// </summary>
    public abstract class AbstractUndoBlock : IUndoBlock
    {
        #region Dispose methods
        private bool isDisposed;
        private AbstractMapUndoService parentUndoService;

        /// <summary>
        /// Constructor 
        /// </summary>
        /// <param name="parentUndoService">Reference to parent, must not be null.</param>
        protected AbstractUndoBlock([NotNull] AbstractMapUndoService parentUndoService)
        {
            // The parent is required because Dispose must report back to it through
            // RemoveUndoBlock.
            if (parentUndoService == null)
                throw new ArgumentNullException("parentUndoService");

            owningThread = Thread.CurrentThread;
            this.parentUndoService = parentUndoService;
        }

        /// <summary>
        /// Releases resources utilized by this instance.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> if managed objects should be disposed; otherwise, <see langword="false"/> if only unmanaged resources should be disposed.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The finalizer passes false. An undisposed block is then never removed from its
            // parent, and the parent's SetUndoBlock keeps throwing.
            if (!disposing)
                return;

            // A null parent means cleanup already ran, so a second pass returns here.
            if (this.parentUndoService == null)
                return;

            // The block is closed before it is deregistered. If CloseBlock throws, the parent
            // still holds this block as active.
            CloseBlock();
            // Throws ArgumentException if this block is not the parent's active one.
            this.parentUndoService.RemoveUndoBlock(this);
            // Cleared only after deregistration succeeds, which makes a later Dispose(true) a
            // no-op.
            this.parentUndoService = null;

            owningThread = null;
        }

        protected abstract void CloseBlock();

        /// <summary>
        /// Releases resources utilized by this instance.
        /// </summary>
        public void Dispose()
        {
            // Runs after the isDisposed check, so repeat calls are a no-op.
            if (this.isDisposed)
                return;
            VerifyIsOwningThread();

            Dispose(true);
            this.isDisposed = true;
            GC.SuppressFinalize(this);
        }

        ~AbstractUndoBlock()
        {
            // Dispose(false) returns at once and does no cleanup.
            Dispose(false);
        }
        #endregion

        private Thread owningThread;
        /// <summary>
        /// Verifies the is owning thread.
        /// </summary>
        /// <param name="throwIfItIsNot">if set to <c>true</c> [throw if it is not].</param>
        /// <returns><c>true</c> if called from the owning thread; otherwise, <c>false</c>.</returns>
        protected bool VerifyIsOwningThread(bool throwIfItIsNot = true)
        {
            if (owningThread == Thread.CurrentThread)
                return true;

            // When throwIfItIsNot is false, the result is returned instead of thrown.
            if (throwIfItIsNot)
                throw new InvalidOperationException("Method must only be called from the thread owning this IUndoBlock");

            return false;
        }
    }
}

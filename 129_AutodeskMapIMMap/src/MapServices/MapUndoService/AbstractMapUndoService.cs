using System;
using System.Threading;
using Autodesk.Map.IM.Data.Services;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Tools;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Map.MapServices.MapUndoService
{
    /// <summary>
    /// Base undo service that allows at most one open undo block at a time, guarded by lockObject.
    /// Subclasses supply the block through CreateUndoBlock and implement the host-specific members.
    /// </summary>
    public abstract class AbstractMapUndoService : IUndoService
    {
        /// <summary>
        /// Constructor 
        /// </summary>
        protected AbstractMapUndoService()
        {
            // Make sure the service is created on the main thread, 
            // otherwise the lock won't work
            this.owningThread = Thread.CurrentThread;
        }

        [ThreadStatic]
        private Thread owningThread;

        #region LockObject

        /// <summary>
        /// This is the object we use to do the lock whenever we need to lock the service.
        /// </summary>
        private object lockObject = new object();

        /// <summary>
        /// Gets the <see cref="T:System.Object"/> that is used to do the lock whenever we need to lock the service.
        /// </summary>
        [NotNull]
        protected object LockObject
        {
            get { return this.lockObject; }
        }

        #endregion

        #region IUndoService Members

        /// <summary>
        /// Creates an undo marker that can be rolled back to.
        /// </summary>
        /// <returns>
        /// <see langword="true"/> if the undo marker was successfully created; otherwise <see langword="false"/>.
        /// </returns>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        public abstract bool CreateUndoMarker();

        /// <summary>
        /// Blocks all access from other AutoCAD commands, use with caution.
        /// </summary>
        /// <returns>Item to dispose to release the lock.</returns>
        public abstract IDisposable AcquireLock();

        /// <summary>
        /// Acquires the lock. Locked scope must end before <see cref="M:ResumeUndoRecording"/> or <see cref="M:SuspendUndoRecording"/> is called.
        /// </summary>
        /// <param name="globalCommandName">Name of the global command.</param>
        /// <param name="localCommandName">Name of the command as used in interactive use.</param>
        /// <returns>Item to dispose</returns>
        public abstract IDisposable AcquireLock(string globalCommandName, string localCommandName);

        /// <summary>
        /// Gets a value indicating whether changes are being recorded for undo.
        /// </summary>
        /// <value>
        ///   <c>true</c> if changes are being recorded for undo; otherwise, <c>false</c>.
        /// </value>
        public abstract bool RecordingForUndo { get; }

        /// <summary>
        /// Temporarily disables undo recording.
        /// </summary>
        /// <returns>An IDisposable that will re-enable undo recording.</returns>
        public abstract IDisposable TemporarilyDisableUndoRecording();

        /// <summary>
        /// Gets a value indicating whether this instance is temporarily disabling the undo recording is in effect.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is temporary disabling the undo recording is in effect; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsUndoRecordingTemporarilyDisabled { get; }

        /// <summary>
        /// Gets a value indicating whether an undo is in progress.
        /// </summary>
        /// <value>
        ///   <c>true</c> if an undo is in progress; otherwise, <c>false</c>.
        /// </value>
        public abstract bool IsUndoing { get; }

        /// <summary>
        /// Gets a flag that can be used to enable undo recording 
        /// or request if undo recording is enabled
        /// </summary>
        /// <value>The undo recording enabled.</value>
        public abstract BoolFlag UndoRecordingEnabled { get; }

        /// <summary>
        /// Gets a value indicating whether if new undo blocks can be recorded.
        /// </summary>
        /// <value>
        ///   <c>true</c> if new undo blocks can be recorded; otherwise, <c>false</c>.
        /// </value>
        public abstract bool CanRecordUndo { get; }

        #endregion

        #region IRecordUndoService Members

        /// <summary>
        /// Set by SetUndoBlock and cleared by RemoveUndoBlock; read and written only under
        /// lockObject.
        /// </summary>
        private IUndoBlock activeUndoBlock;

        /// <summary>
        /// Returns the last started undo block.
        /// If there's no active undo block, returns null.
        /// </summary>
        [CanBeNull]
        public IUndoBlock ActiveUndoBlock
        {
            get
            {
                // Monitor locks are reentrant, so SetUndoBlock and RemoveUndoBlock can read this
                // property while already holding the same lock.
                lock (this.lockObject)
                {
                    return this.activeUndoBlock;
                }
            }
        }

        /// <summary>
        /// Creates and returns a new IUndoBlock instance
        /// </summary>
        /// <param name="boundaryName">Name of the undo block.</param>
        /// <returns>A IUndoBlock for an undo block. Must not be null</returns>
        [NotNull]
        public IUndoBlock SetUndoBlock([NotNull] string boundaryName)
        {
            // Null is rejected first, so it raises ArgumentNullException rather than the
            // empty-string ArgumentException below.
            if (boundaryName == null)
                throw new ArgumentNullException("boundaryName");
            if (string.IsNullOrEmpty(boundaryName))
                throw new ArgumentException("Parameter must not be an empty string", "boundaryName");

            // Checking for an open block and storing the new one under one lock stops two callers
            // from both opening a block.
            lock (this.lockObject)
            {
                // Only one block may be open. The caller must dispose the current block before
                // opening another.
                if (ActiveUndoBlock != null)
                    throw new InvalidOperationException("SetUndoBlock must not be called, if there's already an undo block open. [ActiveUndoMarker] has to be disposed first.");
                // Checked after the open-block test, so an already open block is reported first.
                if (!CanRecordUndo)
                    throw new InvalidOperationException("SetUndoBlock must not be called, if [CanRecordUndo] is [false]");

                // The field is assigned only after CreateUndoBlock returns. If it throws, no block
                // is recorded as open.
                this.activeUndoBlock = CreateUndoBlock(boundaryName);
                return this.activeUndoBlock;
            }
        }

        /// <summary>
        /// Creates an undo block.
        /// </summary>
        /// <param name="boundaryName"> Name of the undo block.</param>
        [NotNull]
        protected abstract IUndoBlock CreateUndoBlock([NotNull] string boundaryName);


        /// <summary>
        /// Gets or sets the custom undo context.
        /// </summary>
        /// <value>
        /// The custom undo context.
        /// </value>
        public string UndoContext { get; set; }
        
        #endregion
        #region IService Members

        /// <summary>
        /// Determines whether the given service is compatible with this one. Always true.
        /// </summary>
        /// <param name="service">The service to check.</param>
        /// <returns>Always <c>true</c>.</returns>
        public bool IsCompatible(IService service)
        {
            // Any other service is accepted as compatible.
            return true;
        }

        /// <summary>
        /// Registers the services this service depends on. There are none.
        /// </summary>
        public void RegisterRequiredServices()
        {
        }

        #endregion

        #region IDisposable Members

        private bool disposed;

        /// <summary>
        /// Releases resources utilized by this instance.
        /// </summary>
        public void Dispose()
        {
            // A repeated Dispose call does nothing.
            if (this.disposed)
                return;

            // The flag is set only after Dispose(true) returns. If Dispose(true) throws, a later
            // call runs it again.
            Dispose(true);
            this.disposed = true;
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Releases resources utilized by this instance.
        /// </summary>
        /// <param name="disposing">
        /// <see langword="true"/> if managed objects should be disposed; otherwise, <see langword="false"/> if only unmanaged resources should be disposed.
        /// </param>
        protected virtual void Dispose(bool disposing)
        {
            // The finalizer path passes false and returns here, so it does no cleanup.
            if (!disposing)
                return;

            this.owningThread = null;
        }

        /// <summary>
        /// Cleans up unmanaged resources held by this instance.
        /// </summary>
        ~AbstractMapUndoService()
        {
            // Dispose(false) returns at once, so finalizing an undisposed service leaves its state
            // untouched.
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// Removes the undo block.
        /// </summary>
        /// <param name="abstractUndoBlock">The IUndoBlock to remove; must be the active one and not null</param>
        protected internal virtual void RemoveUndoBlock([NotNull] IUndoBlock abstractUndoBlock)
        {
            // The null check comes before taking the lock.
            if (abstractUndoBlock == null)
                throw new ArgumentNullException("abstractUndoBlock");

            lock (this.lockObject)
            {
                // Compared by reference: only the exact instance returned by SetUndoBlock can
                // close the open block.
                if (ActiveUndoBlock != abstractUndoBlock)
                    throw new ArgumentException("The IUndoBlock instance passed is not the current active one.", "abstractUndoBlock");
                // Clearing this lets the next SetUndoBlock call succeed.
                this.activeUndoBlock = null;
            }
        }
    }
}

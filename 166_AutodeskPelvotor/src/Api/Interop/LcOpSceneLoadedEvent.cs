#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Managed wrapper for the native event raised when a scene has loaded. It has no members of
    /// its own beyond the common ones.
    /// </summary>
    public partial class LcOpSceneLoadedEvent : LcOpStateEvent
    {
        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Act of creating the managed counterpart to a native object.
        /// </summary>
        /// <param name = "init">Data required to create the required managed object.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpSceneLoadedEvent(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Obtain an instance of the appropriate managed type corresponding with the supplied object.
        /// </summary>
        /// <param name = "reserved">Reserved for future use.</param>
        /// <remarks>Guaranteed to return the same ManagedObject instance for the same native object.</remarks>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // Instantiates this subclass, because the inherited factory is hidden by "new".
            var ret = new LcOpSceneLoadedEvent(ref reserved);
            // Ownership is established before the wrapper leaves the factory.
            NativeHandleImpl.GetOwnership(ret);
            return ret;
        }

        /// <summary>
        /// Flag to indicate whether this object provides read-only access to the state it exposes.
        /// Always returns false.
        /// </summary>
        /// <value>false. This object provides full read/write access.</value>
        public override bool IsReadOnly
        {
            // A one-byte return matches a native bool rather than the four-byte default.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Provides access to underlying object's native pointer.
        /// </summary>
        internal unsafe global::LcOpSceneLoadedEvent* GetNativePtr()
        {
            var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            // Guards against collection of the wrapper during the handle read only. The returned
            // pointer is not kept alive by this call.
            GC.KeepAlive(this);
            // The cast to the matching native type is unchecked.
            return (global::LcOpSceneLoadedEvent*) ptr;
        }
    }

}

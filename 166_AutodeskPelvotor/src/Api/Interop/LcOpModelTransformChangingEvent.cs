#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Managed wrapper for the native event raised while a model transform is changing. It carries
    /// no extra state of its own.
    /// </summary>
    public partial class LcOpModelTransformChangingEvent : LcOpStateEvent
    {
        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Act of creating the managed counterpart to a native object.
        /// </summary>
        /// <param name = "init">Data required to create the required managed object.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpModelTransformChangingEvent(ref NativeHandleInit init) : base(ref init)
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
            // Builds this subclass, hiding the base factory for this event type.
            var ret = new LcOpModelTransformChangingEvent(ref reserved);
            // Ownership follows construction directly, before the wrapper is returned.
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
            // One-byte marshalling for the bool result, to match a native bool.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Provides access to underlying object's native pointer.
        /// </summary>
        internal unsafe global::LcOpModelTransformChangingEvent* GetNativePtr()
        {
            var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            // Keeps the wrapper alive past the handle read. The pointer returned after this is
            // valid only while the native object lives.
            GC.KeepAlive(this);
            // The cast to the matching native type is assumed to be correct and is not checked.
            return (global::LcOpModelTransformChangingEvent*) ptr;
        }
    }
}

#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Managed wrapper for the native update-files state event. It adds no members beyond the
    /// factory, the read-only flag and pointer access.
    /// </summary>
    public partial class LcOpUpdateFilesEvent : LcOpStateEvent
    {
        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Act of creating the managed counterpart to a native object.
        /// </summary>
        /// <param name = "init">Data required to create the required managed object.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpUpdateFilesEvent(ref NativeHandleInit init) : base(ref init)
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
            // Constructs this subclass so that the hidden base factory is bypassed for this event
            // type.
            var ret = new LcOpUpdateFilesEvent(ref reserved);
            // Ownership is taken only after construction has succeeded, and before the instance
            // leaves the factory.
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
            // A one-byte return matches a native bool. Without this attribute, bool would be
            // marshalled with the four-byte default.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Provides access to underlying object's native pointer.
        /// </summary>
        internal unsafe global::LcOpUpdateFilesEvent* GetNativePtr()
        {
            var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            // Prevents collection of the wrapper before the handle read completes. The pointer
            // returned afterwards is not protected by this call.
            GC.KeepAlive(this);
            // The pointer is assumed to address the same-named native type, and the cast is never
            // checked.
            return (global::LcOpUpdateFilesEvent*) ptr;
        }
    }

}

#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Managed wrapper for the native event raised when an edit ends. It pairs by name with the
    /// begin-edit wrapper and adds no members.
    /// </summary>
    public class LcOpEndEditEvent : LcOpStateEvent
    {
        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Act of creating the managed counterpart to a native object.
        /// </summary>
        /// <param name = "init">Data required to create the required managed object.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpEndEditEvent(ref NativeHandleInit init) : base(ref init)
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
            // Constructs this exact subclass. The base factory is hidden, so this factory must be
            // the one invoked to get this type.
            var ret = new LcOpEndEditEvent(ref reserved);
            // Ownership is set right after construction, before the instance is returned.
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
            // One-byte bool marshalling, to match the native bool width.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Provides access to underlying object's native pointer.
        /// </summary>
        internal unsafe global::LcOpEndEditEvent* GetNativePtr()
        {
            var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            // The wrapper must not be collected while its handle is read. This call guarantees
            // that only up to this point.
            GC.KeepAlive(this);
            // The cast trusts the handle to be the same-named native type.
            return (global::LcOpEndEditEvent*) ptr;
        }
    }

}

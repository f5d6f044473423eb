#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Represents the event for changing the active sheet view.
    /// </summary>
    public partial class LcOpActiveSheetEvent : LcOpStateEvent
    {
        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpActiveSheetEvent(ref NativeHandleInit init) : base(ref init)
        {
        }

        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Factory that produces an instance of this class based on NativeHandleInit.
        /// </summary>
        /// <param name = "reserved">A NativeHandleInit structure.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // The factory creates this concrete subclass, because the base factory is hidden with
            // "new".
            var ret = new LcOpActiveSheetEvent(ref reserved);
            // Takes ownership after construction and before return, so the caller receives an
            // instance that already has its ownership set.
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
            // Marshals the bool as one byte, to suit a native bool.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Provides access to underlying object's native pointer.
        /// </summary>
        internal unsafe global::LcOpActiveSheetEvent* GetNativePtr()
        {
            // Gets the handle backing this wrapper as a raw pointer.
            var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            // Without this call the wrapper could be collected during the handle read. The call
            // gives no protection once the method returns.
            GC.KeepAlive(this);
            // The cast assumes that the handle addresses the same-named native type.
            return (global::LcOpActiveSheetEvent*) ptr;
        }
    }

}

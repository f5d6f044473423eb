#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
        /// <summary>
        /// Called when an Application Close event occurs
        /// </summary>
        public class LcOpApplicationCloseEvent : LcOpStateEvent
        {
                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Act of creating the managed counterpart to a native object.
                /// </summary>
                /// <param name="init">Data required to create the required managed object.</param>
                [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
                [EditorBrowsable(EditorBrowsableState.Never)]
                protected LcOpApplicationCloseEvent(ref NativeHandleInit init) : base(ref init)
                {
                }
        
                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Obtain an instance of the appropriate managed type corresponding with the supplied object.
                /// </summary>
                /// <param name="reserved">Reserved for future use.</param>
                /// <remarks>Guaranteed to return the same ManagedObject instance for the same native object.</remarks>
                [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
                [EditorBrowsable(EditorBrowsableState.Never)]
                public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
                {
                        // Creates the concrete close-event wrapper. "new" hides the base factory,
                        // so the factory that is called decides the resulting type.
                        var ret = new LcOpApplicationCloseEvent(ref reserved);
                        // Ownership is taken after construction succeeds and before the wrapper is
                        // returned.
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
                        // The bool is returned as one byte, to match a native bool instead of the
                        // four-byte default.
                        [return: MarshalAs(UnmanagedType.U1)]
                        get { return false; }
                }

                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Provides access to underlying object's native pointer.
                /// </summary>
                internal unsafe global::LcOpApplicationCloseEvent* GetNativePtr()
                {
                        // Turns the handle stored for this wrapper into a raw pointer.
                        var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
                        // Keeps this instance reachable through the handle read. The pointer
                        // returned afterwards stays valid only while the native object does.
                        GC.KeepAlive(this);
                        // An unchecked reinterpretation as the native type of the same name.
                        return (global::LcOpApplicationCloseEvent*) ptr;
                }
        }
}

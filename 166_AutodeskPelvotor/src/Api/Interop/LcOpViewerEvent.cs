#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
        /// <summary>
        /// Managed wrapper for the native viewer state event. It exposes only the members shared by
        /// all state-event wrappers.
        /// </summary>
        public class LcOpViewerEvent : LcOpStateEvent
        {
                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Act of creating the managed counterpart to a native object.
                /// </summary>
                /// <param name="init">Data required to create the required managed object.</param>
                [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
                [EditorBrowsable(EditorBrowsableState.Never)]
                protected LcOpViewerEvent(ref NativeHandleInit init) : base(ref init)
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
                        // Builds this exact subclass. The base factory is hidden, so the type
                        // depends on which factory is invoked.
                        var ret = new LcOpViewerEvent(ref reserved);
                        // Claims ownership of the wrapper before returning it, in the order
                        // construct, own, return.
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
                        // Forces single-byte marshalling of the bool, to match the native bool
                        // width.
                        [return: MarshalAs(UnmanagedType.U1)]
                        get { return false; }
                }

                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Provides access to underlying object's native pointer.
                /// </summary>
                internal unsafe global::LcOpViewerEvent* GetNativePtr()
                {
                        // Gets the native handle as an untyped pointer.
                        var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
                        // The wrapper stays reachable until the handle has been read. It may be
                        // collected afterwards even while the pointer is still in use.
                        GC.KeepAlive(this);
                        // The cast trusts the handle to be the same-named native type, and no
                        // check is made.
                        return (global::LcOpViewerEvent*) ptr;
                }
        }
}

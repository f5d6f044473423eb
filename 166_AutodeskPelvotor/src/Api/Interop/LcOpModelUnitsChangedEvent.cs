#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
        /// <summary>
        /// Managed wrapper for the native event raised when model units change. All of its
        /// behaviour comes from the base state event.
        /// </summary>
        public class LcOpModelUnitsChangedEvent : LcOpStateEvent
        {
                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Act of creating the managed counterpart to a native object.
                /// </summary>
                /// <param name="init">Data required to create the required managed object.</param>
                [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
                [EditorBrowsable(EditorBrowsableState.Never)]
                protected LcOpModelUnitsChangedEvent(ref NativeHandleInit init) : base(ref init)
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
                        // Makes an instance of this exact class. The base factory is hidden by
                        // "new", so the type is decided by which factory is invoked.
                        var ret = new LcOpModelUnitsChangedEvent(ref reserved);
                        // Takes ownership of the freshly made wrapper before it is handed back to
                        // the caller.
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
                        // Forces a one-byte bool on return, matching the native bool width rather
                        // than the four-byte default.
                        [return: MarshalAs(UnmanagedType.U1)]
                        get { return false; }
                }

                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Provides access to underlying object's native pointer.
                /// </summary>
                internal unsafe global::LcOpModelUnitsChangedEvent* GetNativePtr()
                {
                        // Obtains the native handle for this wrapper as an untyped pointer.
                        var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
                        // Stops the wrapper from being collected until the handle read finishes.
                        // Callers that keep the pointer must keep the wrapper alive themselves.
                        GC.KeepAlive(this);
                        // Reinterprets the pointer as the same-named native type, with no check.
                        return (global::LcOpModelUnitsChangedEvent*) ptr;
                }
        }
}

#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
        /// <summary>
        /// Managed wrapper for the native event raised when the current file name changes. It
        /// exposes only the common state-event members.
        /// </summary>
        public class LcOpCurrentFilenameChangedEvent : LcOpStateEvent
        {
                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Act of creating the managed counterpart to a native object.
                /// </summary>
                /// <param name="init">Data required to create the required managed object.</param>
                [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
                [EditorBrowsable(EditorBrowsableState.Never)]
                protected LcOpCurrentFilenameChangedEvent(ref NativeHandleInit init) : base(ref init)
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
                        // Creates the concrete subclass. Because the factory is declared "new",
                        // callers must reach this type's factory to get this type.
                        var ret = new LcOpCurrentFilenameChangedEvent(ref reserved);
                        // Ownership is set on the new wrapper before it is returned, keeping the
                        // order construct, own, return.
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
                        // The getter returns bool as one byte, to match a native bool instead of
                        // the four-byte default.
                        [return: MarshalAs(UnmanagedType.U1)]
                        get { return false; }
                }

                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Provides access to underlying object's native pointer.
                /// </summary>
                internal unsafe global::LcOpCurrentFilenameChangedEvent* GetNativePtr()
                {
                        // Converts the stored handle into a raw pointer.
                        var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
                        // The wrapper must stay reachable until the handle has been read. After
                        // this line it may be collected even if the caller still holds the
                        // pointer.
                        GC.KeepAlive(this);
                        // The cast trusts that the handle points at the native type of the same
                        // name; it is not verified.
                        return (global::LcOpCurrentFilenameChangedEvent*) ptr;
                }
        }
}

#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
        /// <summary>
        /// Managed wrapper for the native event raised after a database element of a file has
        /// loaded. It adds nothing to the base state event.
        /// </summary>
        public class LcOpFileDatabaseElementLoaded : LcOpStateEvent
        {
                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Act of creating the managed counterpart to a native object.
                /// </summary>
                /// <param name="init">Data required to create the required managed object.</param>
                [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
                [EditorBrowsable(EditorBrowsableState.Never)]
                protected LcOpFileDatabaseElementLoaded(ref NativeHandleInit init) : base(ref init)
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
                        // Creates this concrete subclass. The inherited factory is hidden by
                        // "new", so only this factory yields this type.
                        var ret = new LcOpFileDatabaseElementLoaded(ref reserved);
                        // Ownership is claimed right after construction and before the instance is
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
                        // Marshals the bool as a single byte, matching a native bool instead of
                        // the four-byte default.
                        [return: MarshalAs(UnmanagedType.U1)]
                        get { return false; }
                }

                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Provides access to underlying object's native pointer.
                /// </summary>
                internal unsafe global::LcOpFileDatabaseElementLoaded* GetNativePtr()
                {
                        // Reads the native handle of this wrapper as an untyped pointer.
                        var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
                        // Keeps this instance reachable through the handle read. The returned
                        // pointer is not protected once the method exits.
                        GC.KeepAlive(this);
                        // The cast trusts the handle to be the native type of the same name, and
                        // it is not checked.
                        return (global::LcOpFileDatabaseElementLoaded*) ptr;
                }
        }
}

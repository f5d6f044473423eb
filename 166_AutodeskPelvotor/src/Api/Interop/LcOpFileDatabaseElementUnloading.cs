#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
        /// <summary>
        /// Managed wrapper for the native event raised while a database element of a file is
        /// unloading. It pairs by name with the loaded-element wrapper.
        /// </summary>
        public class LcOpFileDatabaseElementUnloading : LcOpStateEvent
        {
                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Act of creating the managed counterpart to a native object.
                /// </summary>
                /// <param name="init">Data required to create the required managed object.</param>
                [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
                [EditorBrowsable(EditorBrowsableState.Never)]
                protected LcOpFileDatabaseElementUnloading(ref NativeHandleInit init) : base(ref init)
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
                        // Constructs this specific subclass. "new" hides the base factory, so this
                        // factory must be called to get this type.
                        var ret = new LcOpFileDatabaseElementUnloading(ref reserved);
                        // Ownership is taken on the finished wrapper before it is returned to the
                        // caller.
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
                        // Returns the bool as one byte, to match the width of a native bool.
                        [return: MarshalAs(UnmanagedType.U1)]
                        get { return false; }
                }

                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Provides access to underlying object's native pointer.
                /// </summary>
                internal unsafe global::LcOpFileDatabaseElementUnloading* GetNativePtr()
                {
                        // Converts the handle held for this wrapper into a raw pointer.
                        var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
                        // Keeps the wrapper from being collected until after the handle is read.
                        // Callers that keep the pointer must keep the wrapper alive as well.
                        GC.KeepAlive(this);
                        // Assumes without checking that the handle refers to the same-named native
                        // type.
                        return (global::LcOpFileDatabaseElementUnloading*) ptr;
                }
        }
}

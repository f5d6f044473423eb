#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
        /// <summary>
        /// Represents an IdleEvent in Navisworks, which is triggered when the Navisworks
        /// application is idle.
        /// </summary>
        public class LcOpIdleEvent : Autodesk.Pelvotor.Api.Interop.LcOpStateEvent
        {
                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Act of creating the managed counterpart to a native object.
                /// </summary>
                /// <param name="init">Data required to create the required managed object.</param>
                [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
                [EditorBrowsable(EditorBrowsableState.Never)]
                protected LcOpIdleEvent(ref NativeHandleInit init) : base(ref init) { }
        
                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Obtain an instance of the appropriate managed type corresponding with
                /// the supplied object.
                /// </summary>
                /// <param name="reserved">Reserved for future use.</param>
                /// <remarks>
                /// Guaranteed to return the same ManagedObject instance for the same
                /// native object.
                /// </remarks>
                [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
                [EditorBrowsable(EditorBrowsableState.Never)]
                public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
                {
                        // Builds the wrapper for this exact type. The method is declared "new", so
                        // it hides the base factory, and a caller that picks this factory gets
                        // this subclass rather than a plain LcOpStateEvent.
                        var ret = new LcOpIdleEvent(ref reserved);
                        // Ownership is claimed on the finished wrapper before it is returned, so
                        // no caller ever sees an instance whose ownership has not been set.
                        NativeHandleImpl.GetOwnership(ret);
                        return ret;
                }

                /// <summary>
                /// Flag to indicate whether this object provides read-only access to the
                /// state it exposes. Always returns false.
                /// </summary>
                /// <value>
                /// false. This object provides full read/write access.
                /// </value>
                public override bool IsReadOnly
                {
                        // Marshals the result as a single byte, which matches a one-byte native
                        // bool rather than the four-byte default used for bool.
                        [return: MarshalAs(UnmanagedType.U1)]
                        get { return false; }
                }

                /// <summary>
                /// CERTIFIED FOR INTERNAL USE ONLY.
                /// Provides access to the underlying object's native pointer.
                /// </summary>
                internal unsafe global::LcOpIdleEvent* GetNativePtr()
                {
                        // Reads the raw handle held for this wrapper and turns it into an untyped
                        // pointer.
                        var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
                        // Keeps this wrapper reachable until the handle has been read, so the
                        // collector cannot reclaim it in the middle of the call. Holding the
                        // returned pointer afterwards does not keep the wrapper alive.
                        GC.KeepAlive(this);
                        // The cast assumes the handle always refers to the native type of the same
                        // name, and nothing here checks that.
                        return (global::LcOpIdleEvent*) ptr;
                }
        }
}

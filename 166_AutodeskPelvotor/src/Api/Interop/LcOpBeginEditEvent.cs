#define CODE_ANALYSIS

using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    /// <summary>
    /// Called when a BeginEdit transaction operation occurs
    /// </summary>
    public class LcOpBeginEditEvent : LcOpStateEvent
    {
        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Act of creating the managed counterpart to a native object.
        /// </summary>
        /// <param name = "init">Data required to create the required managed object.</param>
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOpBeginEditEvent(ref NativeHandleInit init) : base(ref init)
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
            // Creates an instance of this class specifically. "new" hides the inherited factory.
            var ret = new LcOpBeginEditEvent(ref reserved);
            // Ownership is claimed on the completed wrapper before anything else can see it.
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
            // Returns bool as a single byte, the width of a native bool, instead of the four-byte
            // default.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        /// <summary>
        /// CERTIFIED FOR INTERNAL USE ONLY.
        /// Provides access to underlying object's native pointer.
        /// </summary>
        internal unsafe global::LcOpBeginEditEvent* GetNativePtr()
        {
            // Turns the stored handle into a pointer.
            var ptr = ((IntPtr)NativeHandleImpl.GetHandle(this)).ToPointer();
            // Keeps this wrapper reachable until after the handle read. Using the pointer later
            // requires the caller to keep the wrapper alive.
            GC.KeepAlive(this);
            // This is an unchecked cast to the native type with the same name.
            return (global::LcOpBeginEditEvent*) ptr;
        }
    }

}

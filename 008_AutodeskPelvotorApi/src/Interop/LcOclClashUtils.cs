/*
 * Bare handle wrapper for a native clash utility object with no operations of its own: it can be
 * created from a pointer, registered for ownership and converted back to a typed pointer. Unlike
 * LcClClashUtils it imports no NativeFunctions, and it reports itself as never read-only.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Interop
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;
    using Autodesk.Pelvotor.Internal.ApiImplementation;

    public partial class LcOclClashUtils : NativeHandle
    {
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected LcOclClashUtils(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcOclClashUtils utils = new LcOclClashUtils(ref reserved);
            NativeHandleImpl.GetOwnership(utils);
            return utils;
        }

        public override unsafe bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOclClashUtils InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcOclClashUtils* utilsPtr = (global::LcOclClashUtils*) handleIn.ToPointer();
            // Reinterprets the IntPtr as the native type; a zero value returns null before any
            // wrapper exists.
            if (utilsPtr == null)
            {
                return null;
            }
            // Bundles pointer, ownership mode and parent so the protected constructor can receive
            // them by reference.
            NativeHandleInit reserved = new NativeHandleInit((void*) utilsPtr, ownership, parent);
            return (LcOclClashUtils) InternalFactory(ref reserved);
        }

        internal unsafe global::LcOclClashUtils* GetNativePtr()
        {
            global::LcOclClashUtils* handle = (global::LcOclClashUtils*)((IntPtr)NativeHandleImpl.GetHandle(this));
            // Holds the wrapper reachable until its handle has been read.
            GC.KeepAlive(this);
            return handle;
        }
    }
}

/*
 * Wraps a native clash test folder pointer as a FolderItem handle. InternalFactory builds the
 * wrapper and hands it to NativeHandleImpl.GetOwnership. IsReadOnly depends on the handle's
 * ownership, and GetNativePtr turns the stored handle back into a typed native pointer for interop
 * calls.
 */
#define CODE_ANALYSIS

namespace Autodesk.Pelvotor.Api.Clash
{
    using Autodesk.Pelvotor.Api;
    using Autodesk.Pelvotor.Internal.ApiImplementation;
    using System;
    using System.ComponentModel;
    using System.Diagnostics.CodeAnalysis;
    using System.Runtime.InteropServices;

    public partial class ClashTestFolder : FolderItem
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected ClashTestFolder(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            ClashTestFolder handle = new ClashTestFolder(ref reserved);
            NativeHandleImpl.GetOwnership(handle);
            return handle;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The interop wrappers in the other files return false unconditionally, but here
                // the answer depends on how the handle is owned.
                return this.InternalIsReadOnlyByOwnership();
            }
        }

        internal unsafe global::LcClTestFolder* GetNativePtr()
        {
            global::LcClTestFolder* handle = (global::LcClTestFolder*) ((IntPtr) NativeHandleImpl.GetHandle(this));
            // Keeps the wrapper reachable until the handle has been read, so garbage collection
            // cannot reclaim it partway through the call.
            GC.KeepAlive(this);
            return handle;
        }
    }
}

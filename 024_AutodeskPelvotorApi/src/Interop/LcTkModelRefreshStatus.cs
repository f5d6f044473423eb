/*
 * Wraps a native model refresh status object in a managed handle that offers only the construction
 * path and pointer access, with no readable members. InternalCreator turns a raw pointer into a
 * wrapper through InternalFactory, and GetNativePtr turns the wrapper back into the typed pointer.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTkModelRefreshStatus : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
        protected unsafe LcTkModelRefreshStatus(ref NativeHandleInit init) : base(ref init)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var __ret = new LcTkModelRefreshStatus(ref reserved);
            NativeHandleImpl.GetOwnership(__ret);
            return __ret;
        }
        public override bool IsReadOnly => false;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTkModelRefreshStatus InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            var handle = (global::LcTkModelRefreshStatus*)handleIn.ToPointer();
            // Returning null for a null pointer means no wrapper exists without a native object
            // behind it.
            if (handle == null) { return null; }
            var init = new NativeHandleInit(handle, ownership, parent);
            return (LcTkModelRefreshStatus)InternalFactory(ref init);
        }
        internal unsafe global::LcTkModelRefreshStatus* GetNativePtr()
        {
            // GC.KeepAlive keeps the wrapper reachable while its handle is read, so finalization
            // cannot run in between.
            var __ret = (global::LcTkModelRefreshStatus*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return __ret;
        }
    }
}

/*
 * Wraps a native table enumeration in a managed handle, providing only the factory path from a raw
 * pointer and the typed pointer accessor, with IsReadOnly fixed at false.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTkTableEnumeration : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
        protected unsafe LcTkTableEnumeration(ref NativeHandleInit init) : base(ref init)
        {
        }
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var __ret = new LcTkTableEnumeration(ref reserved);
            NativeHandleImpl.GetOwnership(__ret);
            return __ret;
        }
        public override bool IsReadOnly => false;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTkTableEnumeration InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // InternalCreator reinterprets the IntPtr as the native type and returns null when it
            // is null. Otherwise it packs the pointer, ownership and parent into a
            // NativeHandleInit for InternalFactory.
            var handle = (global::LcTkTableEnumeration*)handleIn.ToPointer();
            if (handle == null) { return null; }
            var init = new NativeHandleInit(handle, ownership, parent);
            return (LcTkTableEnumeration)InternalFactory(ref init);
        }
        internal unsafe global::LcTkTableEnumeration* GetNativePtr()
        {
            // KeepAlive after reading the handle keeps the wrapper from being collected before the
            // pointer is returned.
            var __ret = (global::LcTkTableEnumeration*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return __ret;
        }
    }
}

/*
 * Wraps a native mapped-property dictionary in a managed handle whose only exposed data is
 * NumItem, read from the native object on each access. Instances come from InternalCreator, which
 * returns null for a null pointer. LcTkPropertyMapManager.GetInputVariables takes this type as its
 * mapped_properties argument.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTkMappedPropertyDic : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
        protected unsafe LcTkMappedPropertyDic(ref NativeHandleInit init) : base(ref init)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            var __ret = new LcTkMappedPropertyDic(ref reserved);
            NativeHandleImpl.GetOwnership(__ret);
            return __ret;
        }
        public override bool IsReadOnly => false;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTkMappedPropertyDic InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            var handle = (global::LcTkMappedPropertyDic*)handleIn.ToPointer();
            if (handle == null) { return null; }
            var init = new NativeHandleInit(handle, ownership, parent);
            return (LcTkMappedPropertyDic)InternalFactory(ref init);
        }
        internal unsafe global::LcTkMappedPropertyDic* GetNativePtr()
        {
            // Converts the base object's stored handle to the typed native pointer that GetNumItem
            // uses. KeepAlive stops the wrapper from being collected before the conversion
            // finishes.
            var __ret = (global::LcTkMappedPropertyDic*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return __ret;
        }
        private unsafe int GetNumItem()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // The count comes straight from the native call and nothing is cached, so NumItem
            // reflects the native object at the moment of each read.
            var __ret = global::Module1.cgl(GetNativePtr());
            GC.KeepAlive(this);
            return __ret;
        }
        public int NumItem => GetNumItem();
    }
}

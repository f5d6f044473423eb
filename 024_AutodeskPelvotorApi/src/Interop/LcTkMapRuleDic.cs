/*
 * Wraps a native rule dictionary in a managed handle and exposes its item count. For each index it
 * also exposes a search condition, a numeric id and a variable name. Each of these reads makes one
 * native call with the pointer from GetNativePtr, and the index is passed through unchanged.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTkMapRuleDic : NativeHandle
    {
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected unsafe LcTkMapRuleDic(ref NativeHandleInit init) : base(ref init)
        {
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage(category: "Microsoft.Design", checkId: "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // InternalFactory builds the wrapper from the prepared init record and hands it to
            // NativeHandleImpl.GetOwnership before returning it as the base type. InternalCreator
            // then casts the result back to this type.
            var __ret = new LcTkMapRuleDic(ref reserved);
            NativeHandleImpl.GetOwnership(__ret);
            return __ret;
        }
        public override bool IsReadOnly => false;
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTkMapRuleDic InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A null native pointer yields a null wrapper rather than an object with nothing
            // behind it, so callers of InternalCreator must handle null.
            var handle = (global::LcTkMapRuleDic*)handleIn.ToPointer();
            if (handle == null) { return null; }
            var init = new NativeHandleInit(handle, ownership, parent);
            return (LcTkMapRuleDic)InternalFactory(ref init);
        }
        internal unsafe global::LcTkMapRuleDic* GetNativePtr()
        {
            // Reads the raw handle stored in the base object. The KeepAlive keeps this wrapper
            // reachable until the read is done, so it cannot be finalized mid-call.
            var __ret = (global::LcTkMapRuleDic*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
            GC.KeepAlive(this);
            return __ret;
        }
        private unsafe int GetNumItem()
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            // Each NumItem access repeats this native query, since the count is not cached.
            var __ret = global::Module1.cgs(GetNativePtr());
            GC.KeepAlive(this);
            return __ret;
        }
        public int NumItem => GetNumItem();
        public unsafe SearchCondition GetItem(int index)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var __ret = global::Module1.cgr(GetNativePtr(), index);
            GC.KeepAlive(index);
            // The condition, a copy, is wrapped as owned by its wrapper with this dictionary as parent, linking its
            // lifetime to the dictionary.
            return SearchCondition.InternalCreator(new IntPtr(__ret), NativeHandleOwnership.eWRAPPER, this);
        }
        public unsafe long GetId(int index)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var __ret = global::Module1.cgq(GetNativePtr(), index);
            GC.KeepAlive(index);
            GC.KeepAlive(this);
            return __ret;
        }
        public unsafe string GetVariableName(int index)
        {
            NativeHandleImpl.RuntimeChecks(this, true);
            var __ptr = global::Module1.cgp(GetNativePtr(), index);
            GC.KeepAlive(index);
            var __ret = new string(__ptr);
            GC.KeepAlive(this);
            return __ret;
        }
    }
}

/*
 * Exposes the details of a native select-row event as a subclass of LcOpStateEvent: a row id, a
 * row type and an index. Each getter checks the wrapper with RuntimeChecks, reads one value
 * through NativeMethods using the native pointer, and keeps the wrapper alive until the read ends.
 * Unlike the other wrappers here, this class defines no InternalCreator of its own.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTkSelectRowEvent : LcOpStateEvent
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTkSelectRowEvent(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcTkSelectRowEvent selectRowEvent = new LcTkSelectRowEvent(ref reserved);
            NativeHandleImpl.GetOwnership(selectRowEvent);
            return selectRowEvent;
        }

        public override bool IsReadOnly => false;

        internal unsafe global::LcTkSelectRowEvent* GetNativePtr()
        {
            void* handle = NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return (global::LcTkSelectRowEvent*)handle;
        }

        public long GetRowId()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                // The id is a 64-bit long, so keep it as long; narrowing it to int can drop the
                // high bits.
                long rowId = global::NativeMethods.SelectRowEventGetRowId(GetNativePtr());
                GC.KeepAlive(this);
                return rowId;
            }
        }

        public LcTkConfigTableEnum GetRowType()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                global::LcTkUtility.ConfigTableName rowType = global::NativeMethods.SelectRowEventGetRowType(GetNativePtr());
                GC.KeepAlive(this);
                // The native table-name value is cast to LcTkConfigTableEnum by its underlying
                // number, with no check that the result is a defined member.
                return (LcTkConfigTableEnum)rowType;
            }
        }

        public int GetIndex()
        {
            unsafe
            {
                NativeHandleImpl.RuntimeChecks(this, true);
                int index = global::NativeMethods.SelectRowEventGetIndex(GetNativePtr());
                GC.KeepAlive(this);
                return index;
            }
        }
    }
}

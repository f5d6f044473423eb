/*
 * Wraps a native markup-type object pointer in a managed NativeHandle subclass, and offers nothing
 * beyond creating the wrapper and accessing its pointer. InternalCreator turns a raw IntPtr into a
 * wrapper through InternalFactory. GetNativePtr hands the stored pointer back for interop calls.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcTk2DMarkupType : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcTk2DMarkupType(ref NativeHandleInit init) : base(ref init)
        {
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            LcTk2DMarkupType markupType = new LcTk2DMarkupType(ref reserved);
            NativeHandleImpl.GetOwnership(markupType);
            return markupType;
        }

        public override bool IsReadOnly => false;

        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcTk2DMarkupType InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            global::LcTk2DMarkupType* native = (global::LcTk2DMarkupType*)handleIn.ToPointer();
            // A zero handle such as IntPtr.Zero becomes a null pointer here, so the method returns
            // null instead of a wrapper around nothing.
            if (native == null)
            {
                return null;
            }

            NativeHandleInit init = new NativeHandleInit(native, ownership, parent);
            return (LcTk2DMarkupType)InternalFactory(ref init);
        }

        internal unsafe global::LcTk2DMarkupType* GetNativePtr()
        {
            void* handle = NativeHandleImpl.GetHandle(this).ToPointer();
            // Keeps the wrapper reachable only up to this point; a caller that uses the returned
            // pointer must keep the wrapper alive itself until its own native call ends.
            GC.KeepAlive(this);
            return (global::LcTk2DMarkupType*)handle;
        }
    }
}

/*
 * Wraps a native LcOpPathDictElement handle as a managed LcOpDeltaElement subclass.
 * InternalFactory builds the wrapper from a NativeHandleInit and passes it to
 * NativeHandleImpl.GetOwnership, GetNativePtr casts the stored handle to the typed native pointer,
 * and IsReadOnly always reports false.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;
using Autodesk.Pelvotor.Api;
namespace Autodesk.Pelvotor.Api.Interop
{
    public class LcOpPathDictElement : LcOpDeltaElement
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        protected LcOpPathDictElement(ref NativeHandleInit init) : base(ref init)
        {
        }

        [SuppressMessage("Microsoft.Design", ("CA1045:DoNotPassTypesByReference"))]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            NativeHandle handleToReturn = null;
            handleToReturn = new LcOpPathDictElement(ref reserved);
            NativeHandleImpl.GetOwnership(handleToReturn);
            return handleToReturn;
        }

        public override bool IsReadOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        /// <summary>
        /// The cast only reinterprets the handle and converts nothing. GC.KeepAlive keeps this
        /// wrapper reachable until its handle has been read, but the caller still receives a raw
        /// pointer.
        /// </summary>
        internal unsafe global::LcOpPathDictElement* GetNativePtr()
        {
            global::LcOpPathDictElement* result = default(global::LcOpPathDictElement*);
            result = ((global::LcOpPathDictElement*)(((System.IntPtr)(NativeHandleImpl.GetHandle(this)))));
            GC.KeepAlive(this);
            return result;
        }

    }
}

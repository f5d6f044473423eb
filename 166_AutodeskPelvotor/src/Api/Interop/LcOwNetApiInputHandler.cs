/*
 * Wraps a native input handler object in a managed handle whose only operations are creation and
 * pointer access. Native code reaches InternalFactory with a ready NativeHandleInit. Callers
 * holding a raw pointer use InternalCreator, which fills the record from pointer, ownership and
 * parent. Both paths end in the protected constructor, which passes the record to NativeHandle.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Markup;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
    ///<summary>
    ///<para>(LcOwNetApiInputHandler)</para>
    ///</summary>
    
    public partial class LcOwNetApiInputHandler : NativeHandle
    {
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcOwNetApiInputHandler(ref NativeHandleInit init) : base(ref init) {}
        
        // Create a managed instance of the correct type, given the unmanaged pointer.
        // This is a hook used by the implementation of the NativeObjectFactory.
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
        {
            // The record is used as given; ownership comes from whoever filled it.
            var native = new LcOwNetApiInputHandler(ref reserved);
            NativeHandleImpl.GetOwnership(native); 
            return native;
        }

        public override bool IsReadOnly
        { 
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false;}
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static unsafe LcOwNetApiInputHandler InternalCreator(System.IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
        {
            // A null pointer gives a null wrapper instead of one with an empty handle.
            var in__ = (global::LcOwNetApiInputHandler*)handleIn.ToPointer();
            if (null == in__)
            {
                return null;
            }
            NativeHandleInit init;
            init.NativePtr = (void*)(in__);
            init.Ownership = ownership;
            init.Source = parent;
            var ret = new LcOwNetApiInputHandler(ref init);
            NativeHandleImpl.GetOwnership(ret); 
            return ret;
        }

        internal unsafe global::LcOwNetApiInputHandler* GetNativePtr()
        {
            global::LcOwNetApiInputHandler* ret = (global::LcOwNetApiInputHandler*)(NativeHandleImpl.GetHandle(this));
            // KeepAlive follows the handle read, so the wrapper stays reachable until the pointer
            // has been taken.
            GC.KeepAlive(this);
            return ret;
        }
    }
}

/*
 * Wraps a native LcUMessageCenterHandler pointer in a managed NativeHandle. It can be built only
 * through InternalFactory from a prepared NativeHandleInit, and it adds no cleanup override or
 * creator from a raw pointer of its own. Release therefore follows whatever the NativeHandle base
 * does.
 */
using System;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Security.Permissions;
using System.Windows.Markup;
using System.Windows.Media.Animation;
using System.Diagnostics.Contracts;
using System.Dynamic;

namespace Autodesk.Pelvotor.Api.Interop
{
    public partial class LcUMessageCenterHandler : NativeHandle
    {
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        protected LcUMessageCenterHandler(ref Internal.ApiImplementation.NativeHandleInit init)
                    : base(ref init)
        {
        }
        
        [EditorBrowsable(EditorBrowsableState.Never)]
        [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
        public static NativeHandle InternalFactory(ref Internal.ApiImplementation.NativeHandleInit reserved)
        {
            // The init record is used as given; no null test on its pointer is made here.
            LcUMessageCenterHandler res = new LcUMessageCenterHandler(ref reserved);
            Internal.ApiImplementation.NativeHandleOwnership ownership = Internal.ApiImplementation.NativeHandleImpl.GetOwnership(res);
            return res;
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
        /// Returns the raw pointer currently stored in the base handle, keeping the wrapper
        /// reachable until it has been read.
        /// </summary>
        internal unsafe global::LcUMessageCenterHandler* GetNativePtr()
        {
            global::LcUMessageCenterHandler* res = (global::LcUMessageCenterHandler*)Internal.ApiImplementation.NativeHandleImpl.GetHandle(this).ToPointer();
            GC.KeepAlive(this);
            return res;
        }
    }
}

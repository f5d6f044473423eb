/*
 * Declares a COM-imported dual interface over a native saved view, reached through the runtime's
 * interop marshaller by vtable slot or by DispId. After the leading members shared with the other
 * interfaces in this document, it exposes a read-write name, a read-only type and the view's
 * comments collection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    /// <summary>
    /// Here the Guid and the dual and dispatchable flags share one attribute list, and their order
    /// does not matter to the runtime.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("9DDD7B99-ABDB-11D4-A05E-00B0D011BBC8")]
    public interface InwOpSavedView : InwBase
    {
        /// <summary>
        /// The runtime builds the vtable from declaration order, so this leading block must keep
        /// its exact order even though its members repeat those of the other interfaces.
        /// </summary>
        [DispId(1610743808)]
        bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743808)] get; }

        [DispId(1610743809)]
        bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743809)] get; }

        [DispId(1610743810)]
        int nwHandle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743810), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

        [DispId(1610743811)]
        int nwID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743811)] get; }

        /// <summary>
        /// Xtension takes and returns VARIANTs, so the object passed in is converted according to
        /// its runtime type.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
        [DispId(1610743813)]
        int nwProcess { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743813), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

        [DispId(1610743814)]
        int nwThread { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743814), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(991)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(992)]
        void nwInvalidate();
        [DispId(1610743817)]
        int nwLock { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743817)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743817)] [param: In] set; }

        [DispId(1610743819)]
        bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743819)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743819)] [param: In] set; }

        [DispId(1610743821)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743821)]
        [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Copy returns a VARIANT, so callers get a plain object and must cast it themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();
        /// <summary>
        /// Setting name converts the managed string to a BSTR for the call and frees it afterwards.
        /// Reading it copies the returned BSTR into a new managed string.
        /// </summary>
        [DispId(1610809344)]
        string name { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809344)]
        [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809344)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Type has only a getter, so the value can be read but not changed through this interface.
        /// It crosses as the enum's underlying integer.
        /// </summary>
        [DispId(1610809346)]
        nwESavedViewType Type { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809346)] get; }

        /// <summary>
        /// Comments is a method rather than a property. It returns an interface pointer that the
        /// runtime wraps in a runtime-callable wrapper typed as InwCommentsColl.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809347)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwCommentsColl Comments();
    }
}

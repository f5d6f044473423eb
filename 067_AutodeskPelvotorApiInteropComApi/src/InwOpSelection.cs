/*
 * Declares a COM-imported dual interface over a native selection, reached through the runtime's
 * interop marshaller by vtable slot or by DispId. After the leading members shared with the other
 * interfaces in this document, it returns the selected paths as a collection. It also offers three
 * argument-free operations on the whole selection.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    /// <summary>
    /// The runtime uses this Guid to query the native object, so it must match the interface the
    /// native side implements.
    /// </summary>
    [ComImport, Guid("7CA0D668-EAFF-11D4-A066-00B0D011BBC8")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwOpSelection : InwBase
    {
        /// <summary>
        /// Keep this declaration order, because the vtable slot of every later member, including
        /// Paths and the selection calls, depends on it.
        /// </summary>
        [DispId(1610743808)]
        bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743808)] get; }

        [DispId(1610743809)]
        bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743809)] get; }

        [DispId(1610743810)]
        int nwHandle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743810), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

        [DispId(1610743811)]
        int nwID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743811)] get; }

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

        /// <summary>
        /// nwOwn has a visible getter but an FHidden setter. Type-library browsers therefore show
        /// it as read-only, while managed code can still assign it.
        /// </summary>
        [DispId(1610743819)]
        bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743819)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743819)] [param: In] set; }

        [DispId(1610743821)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743821)]
        [return: MarshalAs(UnmanagedType.BStr)] get; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();
        /// <summary>
        /// Paths is a method, so each call crosses into native code and returns an
        /// InwSelectionPathsColl wrapper around whatever pointer comes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809344)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwSelectionPathsColl Paths();
        /// <summary>
        /// SelectAll, SelectNone and Invert return void, so their only failure signal is the
        /// exception the runtime raises for a failing HRESULT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809345)]
        void SelectAll();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809346)]
        void SelectNone();
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809347)]
        void Invert();
    }
}

/*
 * Declares the COM site interface given to a selection-tree plugin, extending InwPlugin_Site. It
 * carries read-only and invalidated flags, hidden handle, process, thread and lock values, and
 * init and invalidate calls. It also has an ownership flag, a name, copy and VARIANT-based calls,
 * and a way to reach the host application object. Every call is forwarded to the native object.
 * The member order here sets the dual interface's vtable slots, so it must stay fixed.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("A5E0BDCA-21A6-457E-9784-55B325DFFD24")]
    public interface InwSelectionTreePlugin_Site : InwPlugin_Site
    {
        #region Properties + methods
        [DispId(0x60020000)] bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020000)] get; }

        [DispId(0x60020001)] bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020001)] get; }

        [DispId(0x60020002)] int nwHandle { [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0x60020002)] get; }

        [DispId(0x60020003)] int nwID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020003)] get; }

        /// <summary>
        /// The argument and the result are both VARIANTs, so the native object decides what it
        /// accepts and what it returns.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020004)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([In][MarshalAs(UnmanagedType.Struct)] object vIn);

        [DispId(0x60020005)] int nwProcess { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020005)][TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

        [DispId(0x60020006)] int nwThread { [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0x60020006)] get; }

        /// <summary>
        /// These two hidden members, with DispIds 0x3df and 0x3e0, fall outside the numbering used
        /// by their neighbours. They still occupy the vtable slots at this position in the
        /// declaration order.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3df)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3e0)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInvalidate();

        /// <summary>
        /// The lock has a getter and a setter, and both are hidden from browsing tools. The
        /// ownership flag below is also writable.
        /// </summary>
        [DispId(0x60020009)] int nwLock { [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0x60020009)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020009)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] [param: In] set; }

        [DispId(0x6002000b)] bool nwOwn {[MethodImpl(MethodImplOptions.InternalCall)][DispId(0x6002000b)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x6002000b)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] [param: In] set; }

        [DispId(0x6002000d)] string ObjectName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x6002000d)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Copy hands back a VARIANT, so the caller must cast it before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002000e)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();

        /// <summary>
        /// The application is marshaled as IDispatch, so callers get a late-bound object and must
        /// cast it or call it through dynamic dispatch.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60030000)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetApplication();
        #endregion
    }
}

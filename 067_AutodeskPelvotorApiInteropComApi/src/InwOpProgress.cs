/*
 * Declares a COM-imported dual interface on a native object that receives progress reports as a
 * fraction. Managed callers reach the native code through the runtime's interop marshaller, either
 * by vtable slot or by DispId. It repeats the leading members shared with the other interfaces in
 * this document and then adds a single Progress call.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    /// <summary>
    /// When a COM object is cast to this interface, the runtime queries it for this exact Guid. A
    /// mismatch makes the cast fail with an InvalidCastException.
    /// </summary>
    [ComImport, Guid("1477C24F-1C78-11D5-A067-00B0D011BBC8")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwOpProgress : InwBase
    {
        /// <summary>
        /// Members must stay in this order, because each one's position sets its vtable slot for
        /// early-bound calls.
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

        /// <summary>
        /// Unlike the rest of the block, nwInit and nwInvalidate use small DispIds of their own, so
        /// late-bound callers must use these exact values.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(991)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(992)]
        void nwInvalidate();
        /// <summary>
        /// Reading or writing nwLock throws a COMException if the native side returns a failing
        /// HRESULT, as every member here does without PreserveSig.
        /// </summary>
        [DispId(1610743817)]
        int nwLock { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743817)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743817)] [param: In] set; }

        [DispId(1610743819)]
        bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743819)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743819)] [param: In] set; }

        [DispId(1610743821)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743821)]
        [return: MarshalAs(UnmanagedType.BStr)] get; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();
        /// <summary>
        /// fraction_done crosses by value as a double. The bool result is marshalled as a
        /// VARIANT_BOOL and is the only value returned to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809344)]
        bool Progress([In] double fraction_done);
    }
}

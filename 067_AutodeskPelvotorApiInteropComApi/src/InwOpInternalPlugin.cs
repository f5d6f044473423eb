/*
 * Declares a COM-imported dual interface for calling an existing native object from managed code.
 * No member has a managed body: each is an InternalCall that the runtime routes through the COM
 * interop marshaller. Calls bind either by vtable slot, in declaration order, or through IDispatch
 * by DispId. After a leading block repeated with the same DispIds in the other interfaces in this
 * document, it adds indexed parameter access and two name strings.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    /// <summary>
    /// The Guid is the interface identifier the runtime asks the native object for, so it must
    /// match the native side exactly.
    /// </summary>
    [ComImport, Guid("E8DC21F2-1AA6-48B6-A2DC-2B7C3EC57EEB")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwOpInternalPlugin : InwBase
    {
        /// <summary>
        /// Declaration order fixes each member's vtable slot. Inserting, removing or reordering
        /// members here shifts every later slot, and calls then land on the wrong native function.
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
        /// The argument and the result are both marshalled as VARIANTs, so the result arrives as a
        /// boxed managed object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
        [DispId(1610743813)]
        int nwProcess { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743813), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

        [DispId(1610743814)]
        int nwThread { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743814), TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

        /// <summary>
        /// FHidden only hides the member from type-library browsers, and it stays callable. Both
        /// arguments cross by value as 32-bit ints.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(991)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(992)]
        void nwInvalidate();
        /// <summary>
        /// The getter and setter share one DispId, as IDispatch properties do, yet each takes its
        /// own vtable slot.
        /// </summary>
        [DispId(1610743817)]
        int nwLock { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743817)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743817), TypeLibFunc(TypeLibFuncFlags.FHidden)] [param: In] set; }

        [DispId(1610743819)]
        bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743819)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(1610743819)] [param: In] set; }

        [DispId(1610743821)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743821)]
        [return: MarshalAs(UnmanagedType.BStr)] get; }

        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();
        [DispId(1610809344)]
        int NumParameters { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809344)] get; }

        /// <summary>
        /// The name, id and data accessors all take the same int ndx by value. PreserveSig is not
        /// set, so a failing HRESULT from any of them is raised as an exception instead of being
        /// returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809345)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetParameterName([In] int ndx);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809346)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string GetParameterId([In] int ndx);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809347)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetParameterData([In] int ndx);
        /// <summary>
        /// Unlike the getters, this setter returns a bool, which COM interop marshals as a
        /// VARIANT_BOOL by default.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809348)]
        bool SetParameterData([In] int ndx, [In, MarshalAs(UnmanagedType.Struct)] object data);
        /// <summary>
        /// Both name strings come back as BSTRs, which the marshaller copies into managed strings
        /// and then frees.
        /// </summary>
        [DispId(1610809349)]
        string InternalObjectName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809349)]
        [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(1610809350)]
        string InternalDisplayName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime), DispId(1610809350)]
        [return: MarshalAs(UnmanagedType.BStr)] get; }

    }
}

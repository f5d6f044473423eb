/*
 * Declares the managed view of a native transform. It carries the same bookkeeping members as the
 * rotation interfaces and exposes its data only through a read-only Matrix property. Matrix comes
 * back as a VARIANT, so the caller receives a plain object, must cast it, and gets whatever
 * element layout the native side chooses. As with the other ComImport interfaces, member order
 * fixes the vtable slots, and the DispIds let late-bound clients reach the same members through
 * IDispatch.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("96E07BA0-5FDF-11D5-A06E-00B0D011BBC8")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface InwLTransform3f : InwBase
    {
        /// <summary>
        /// nwReadOnly and nwInvalidated are getter-only, so assigning either from .NET does not
        /// compile.
        /// </summary>
        [DispId(1610743808)]
        bool nwReadOnly
        {
            [DispId(1610743808)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(1610743809)]
        bool nwInvalidated
        {
            [DispId(1610743809)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(1610743810)]
        int nwHandle
        {
            [DispId(1610743810)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(1610743811)]
        int nwID
        {
            [DispId(1610743811)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Xtension takes and returns a VARIANT, so arguments of any type pass through to the
        /// native object and the caller must cast the result.
        /// </summary>
        [DispId(1610743812)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
        
        [DispId(1610743813)]
        int nwProcess
        {
            [DispId(1610743813)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        [DispId(1610743814)]
        int nwThread
        {
            [DispId(1610743814)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// nwInit and nwInvalidate are hidden and carry the small fixed DispIds 991 and 992,
        /// outside the run used by the other shared members. Keep these values, since late-bound
        /// callers resolve members by DispId.
        /// </summary>
        [DispId(991)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(992)]
        void nwInvalidate();
        
        /// <summary>
        /// nwLock declares a hidden getter and a hidden setter under one DispId, so the same
        /// property is read and written. The value is passed in by value as an int.
        /// </summary>
        [DispId(1610743817)]
        int nwLock
        {
            [DispId(1610743817)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispId(1610743817)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        /// <summary>
        /// nwOwn has a visible getter but a hidden setter. Both keep one DispId, so late-bound
        /// reads and writes stay on the same property.
        /// </summary>
        [DispId(1610743819)]
        bool nwOwn
        {
            [DispId(1610743819)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
            [DispId(1610743819)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            [param: In]
            set;
        }

        [DispId(1610743821)]
        string ObjectName
        {
            [DispId(1610743821)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// Copy returns a VARIANT rather than a typed interface, so callers must cast the copy
        /// themselves.
        /// </summary>
        [DispId(1610743822)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();
        
        /// <summary>
        /// Matrix is the only member this interface adds, and it has no setter, so .NET code cannot
        /// assign the matrix through this property. Its DispId begins a new run after the shared
        /// members.
        /// </summary>
        [DispId(1610809344)]
        object Matrix
        {
            [DispId(1610809344)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }
    }
}

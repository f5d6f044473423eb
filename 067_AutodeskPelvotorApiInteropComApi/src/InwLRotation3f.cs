/*
 * Declares the managed view of a native rotation held as an axis and an angle, alongside the
 * bookkeeping members shared with its base interface. SetValue writes both parts in one call. The
 * angle property reads the angle back, and GetAxis returns the axis as another COM interface. The
 * runtime builds the vtable of a ComImport interface only from the members declared in it, so
 * their order must match the native slots. Moving or dropping one member shifts every later call
 * onto the wrong native method.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("8C0A7558-BB1B-11D4-A060-00B0D011BBC8")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface InwLRotation3f : InwBase
    {
        /// <summary>
        /// nwReadOnly and nwInvalidated have no setter, so assigning them from .NET does not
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

        /// <summary>
        /// The hidden flag on this handle and on nwProcess, nwThread, nwInit, nwInvalidate and the
        /// nwLock accessors only keeps them out of type-library browsers. They stay callable from
        /// .NET.
        /// </summary>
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
        /// Xtension takes and returns a VARIANT, so any argument type passes to the native object
        /// unchanged and the caller must cast the result.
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
        /// nwInit and nwInvalidate use the fixed DispIds 991 and 992, outside the run used by their
        /// neighbours. Late-bound callers look members up by these exact values, so keep them when
        /// editing.
        /// </summary>
        [DispId(991)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(992)]
        void nwInvalidate();
        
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
        /// The getter is visible and the setter is hidden, but both share one DispId, so late-bound
        /// reads and writes reach the same property.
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
        /// Copy returns a VARIANT rather than a typed interface, so the caller must cast the
        /// result.
        /// </summary>
        [DispId(1610743822)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();
        
        /// <summary>
        /// SetValue starts a separate run of DispIds from the shared members above. The axis is
        /// marshalled as an interface pointer and the angle as a double.
        /// </summary>
        [DispId(1610809344)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void SetValue([In, MarshalAs(UnmanagedType.Interface)] InwLUnitVec3f axis, [In] double angle);
        
        [DispId(1610809345)]
        double angle
        {
            [DispId(1610809345)]
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
            get;
        }

        /// <summary>
        /// GetAxis returns a new interface reference typed as InwLUnitVec3f, the same type SetValue
        /// accepts, so an axis can be read from one rotation and passed to another.
        /// </summary>
        [DispId(1610809346)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwLUnitVec3f GetAxis();
    }
}

/*
 * Declares the COM interface of a presenter plugin site, deriving from InwPlugin_Site. It repeats
 * the common object members in the same order and with the same dispatch ids as
 * InwOwTransparencyShader, then adds GetApplication. Imported interfaces take their vtable layout
 * from declaration order, so the repeated members have to sit ahead of GetApplication for that
 * call to reach its slot.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [TypeLibType(4160)]
    [Guid("EAA53342-B749-4EF0-9221-7E133ECC0D25")]
    [ComImport]
    public interface InwPresenterPlugin_Site : InwPlugin_Site
    {
        [DispId(1610743808)]
        bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743808)] get; }

        [DispId(1610743809)]
        bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743809)] get; }

        [DispId(1610743810)]
        int nwHandle
        {
            [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743810)] [TypeLibFunc((short)64)] get;
        }

        [DispId(1610743811)]
        int nwID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743811)] get; }

        /// <summary>
        /// Round-trips VARIANTs; under default marshaling a null argument is sent as an empty
        /// VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

        [DispId(1610743813)]
        int nwProcess
        {
            [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc((short)64)] [DispId(1610743813)] get;
        }

        [DispId(1610743814)]
        int nwThread
        {
            [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743814)] [TypeLibFunc((short)64)] get;
        }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc((short)64)]
        [DispId(991)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc((short)64)]
        [DispId(992)]
        void nwInvalidate();

        /// <summary>
        /// nwLock and nwOwn are the only members on this interface whose values can also be set.
        /// </summary>
        [DispId(1610743817)]
        int nwLock
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc((short)64)]
            [DispId(1610743817)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743817)] [TypeLibFunc((short)64)] [param: In] set;
        }

        [DispId(1610743819)]
        bool nwOwn
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743819)] [TypeLibFunc((short)64)] [param: In] set;
        }

        [DispId(1610743821)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(1610743821)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();

        /// <summary>
        /// Marshaled as IDispatch and typed object, so the result has no compile-time members.
        /// Callers cast it to a known interface or use late binding, and a failed cast throws
        /// InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809344)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object GetApplication();
    }
}

/*
 * Extends the rotation interface with Mult, which takes another InwLRotation3f and returns an
 * InwLRotation3f. Every inherited member is declared again in the same order and with the same
 * DispIds. This is needed because the runtime lays out a ComImport interface's vtable only from
 * its own declarations, so skipping or reordering a member would send calls to the wrong native
 * slot. Calls go through runtime COM stubs, so a failing HRESULT surfaces as an exception rather
 * than a return code.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("A78BAD18-2A83-48E2-9C74-7F9FBAB6B513")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface InwLRotation3f2 : InwLRotation3f
    {
        /// <summary>
        /// In C# these redeclarations hide the matching members of InwLRotation3f, so a call
        /// through an InwLRotation3f2 reference uses this interface's slots. The DispIds are
        /// identical, so late binding reaches the same native member either way.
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
        /// Xtension passes its VARIANT argument through unchanged and returns a VARIANT, so the
        /// caller casts the result to whatever the native object supplies.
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
        /// nwInit and nwInvalidate keep the fixed DispIds 991 and 992 from the base interface.
        /// Changing them here would make late-bound calls through this interface miss the native
        /// members.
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
        /// nwOwn pairs a visible getter with a hidden setter under one DispId, matching the base
        /// declaration slot for slot.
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
        /// Copy returns a VARIANT, so even through this extended interface the caller must cast the
        /// copy before using it as a rotation.
        /// </summary>
        [DispId(1610743822)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();
        
        /// <summary>
        /// SetValue, angle and GetAxis reuse the order and DispIds of InwLRotation3f. They
        /// therefore keep matching slots whether the object is reached through this interface or
        /// its base.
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

        [DispId(1610809346)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwLUnitVec3f GetAxis();
        
        /// <summary>
        /// Mult is the only member this interface adds. It sits last so that all earlier slots line
        /// up with the base layout, and its DispId starts a third run after the shared and rotation
        /// members. Its argument and result are both marshalled as interface pointers.
        /// </summary>
        [DispId(1610874880)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwLRotation3f Mult([In, MarshalAs(UnmanagedType.Interface)] InwLRotation3f Rotation);
    }
}

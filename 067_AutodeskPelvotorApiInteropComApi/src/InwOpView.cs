/*
 * Declares the dual COM view interface as managed code sees it, with each call sent by the runtime
 * to the native object. Its members come in three blocks with rising dispatch identifiers: the
 * general members ending at Copy, the group of name, Type and Comments, and the view-specific
 * anonview and two apply flags. Although it derives from InwOpSavedView, it restates the earlier
 * blocks because the runtime lays out the vtable only from this declaration order. Dropping,
 * reordering or inserting members before the last one shifts slots and sends calls to the wrong
 * native method.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    /// <summary>
    /// Casting a wrapper to this interface succeeds only when the native object answers a query for
    /// this GUID.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("9DDD7B8E-ABDB-11D4-A05E-00B0D011BBC8")]
    public interface InwOpView : InwOpSavedView
    {
        /// <summary>
        /// Uses the same dispatch identifier as the matching flag on InwOpUserSelectionTreeSpec, so
        /// late-bound code reads either object's flag with one number.
        /// </summary>
        [DispId(1610743808)]
        bool nwReadOnly
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            get;
        }

        [DispId(1610743809)]
        bool nwInvalidated
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }

        [DispId(1610743810)]
        int nwHandle
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }

        [DispId(1610743811)]
        int nwID
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            get;
        }

        /// <summary>
        /// Any value a VARIANT can hold passes in and out; a managed null is sent as an empty
        /// VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([MarshalAs(UnmanagedType.Struct)] [In] object vIn);

        [DispId(1610743813)]
        int nwProcess
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743813)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }

        [DispId(1610743814)]
        int nwThread
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743814)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }

        /// <summary>
        /// These two use small, explicitly assigned dispatch identifiers outside the surrounding
        /// numbering; late-bound callers must use them as given.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(991)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(992)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInvalidate();

        [DispId(1610743817)]
        int nwLock
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743817)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743817)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }

        /// <summary>
        /// Only the setter is hidden, so tools listing members show a read-only flag even though
        /// assignment still works.
        /// </summary>
        [DispId(1610743819)]
        bool nwOwn
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            set;
        }

        [DispId(1610743821)]
        string ObjectName
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743821)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// The VARIANT result is returned as object and must be cast by the caller before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();

        /// <summary>
        /// The getter hands back a BSTR that the marshaler copies into a managed string and frees;
        /// a null assigned from managed code crosses as a null BSTR.
        /// </summary>
        [DispId(1610809344)]
        string name
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Only a getter is declared, so managed code cannot change the view's type through this
        /// interface.
        /// </summary>
        [DispId(1610809346)]
        nwESavedViewType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            get;
        }

        /// <summary>
        /// The collection is returned as an interface pointer wrapped for managed use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809347)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwCommentsColl Comments();

        /// <summary>
        /// Assigning passes the native side a reference to the wrapped object; reading returns a
        /// wrapper around whatever reference the native side holds.
        /// </summary>
        [DispId(1610874880)]
        InwOpAnonView anonview
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874880)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874880)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// In COM interfaces a bool crosses as VARIANT_BOOL by default.
        /// </summary>
        [DispId(1610874882)]
        bool ApplyHideAttribs
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874882)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874882)]
            [param: In]
            set;
        }

        [DispId(1610874884)]
        bool ApplyMaterialAttribs
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874884)]
            get;
            // By-value parameters default to in-only, so this setter passes its bool the same way
            // as the setter above.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874884)]
            set;
        }
    }
}

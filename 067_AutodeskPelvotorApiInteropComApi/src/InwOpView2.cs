/*
 * Extends the view interface by a single method that maps an integer comment identifier to an
 * integer tag identifier. Every member of InwOpView is restated here in the same order and with
 * the same dispatch identifiers, because the runtime builds this interface's vtable only from its
 * own declarations. The new method sits last in a fresh dispatch block, so the slots before it
 * line up with the view interface and code written against either one reaches the same native
 * entries.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using System.Security.Permissions;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    /// <summary>
    /// Code holding an InwOpView can test for this newer interface with the as operator, which
    /// yields null when the native object does not answer a query for this GUID.
    /// </summary>
    [ComImport]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("F1A9B3A5-25FD-4516-979B-060DD0722218")]
    public interface InwOpView2 : InwOpView
    {
        /// <summary>
        /// Restated members keep the base interface's dispatch identifiers so late-bound calls find
        /// the same entries on either interface.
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
        /// Argument and result both cross as VARIANT; a managed null goes as an empty VARIANT.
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
        /// Both integers are passed by value and in-only, so nothing comes back through them.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(991)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(992)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInvalidate();

        /// <summary>
        /// Get and put share this dispatch identifier, the usual IDispatch pairing for a property.
        /// </summary>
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
        /// The getter is visible while the setter is hidden, yet both stay callable from managed
        /// code.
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

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();

        /// <summary>
        /// Strings cross as BSTR in both directions; the marshaler allocates and frees the native
        /// copies.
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

        [DispId(1610809346)]
        nwESavedViewType Type
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            get;
        }

        /// <summary>
        /// The returned collection pointer is held through a runtime-callable wrapper until it is
        /// released or collected.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809347)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwCommentsColl Comments();

        /// <summary>
        /// Assigning hands the native view a reference to the wrapped anonymous view; reading
        /// returns a wrapper around its current one.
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

        /// <summary>
        /// Unlike the flag above, the setter carries no explicit In attribute, which by-value bools
        /// already default to.
        /// </summary>
        [DispId(1610874884)]
        bool ApplyMaterialAttribs
        {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874884)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874884)]
            set;
        }

        /// <summary>
        /// As the last slot in a new dispatch block, this method adds to the layout without
        /// shifting any restated member. The comment identifier goes in by value, and a failing
        /// native result is raised as an exception instead of being returned.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610940416)]
        int FindTagIDFromCommentID([In] int comment_id);
    }
}

/*
 * Declares the COM interface with this Guid for interop. It derives from InwOpSavedView and is the
 * base of InwOpFolderView. After the shared leading run, name, Type and Comments sit in one DispId
 * run, and SavedViews begins a later one. InwOpFolderView repeats this whole list, so an edit to
 * the order or DispIds in either file leaves the two describing different layouts of the same
 * leading slots.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// Dual dispatch means that the vtable order below and the DispIds on each member are both part of
/// how callers bind.
/// </summary>
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[Guid("D8D36577-D294-11D4-A061-00B0D011BBC8")]
[ComImport]
public interface InwOpGroupView : InwOpSavedView
{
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

    /// <summary>
    /// FHidden keeps nwHandle out of type-library browsing only, and the getter can still be called
    /// from managed code.
    /// </summary>
    [DispId(1610743810)]
    int nwHandle
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743810)]
        get;
    }

    [DispId(1610743811)]
    int nwID
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743811)]
        get;
    }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(1610743812)]
    object Xtension([In] [MarshalAs(UnmanagedType.Struct)] object vIn);

    [DispId(1610743813)]
    int nwProcess
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743813)]
        get;
    }

    [DispId(1610743814)]
    int nwThread
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743814)]
        get;
    }

    /// <summary>
    /// Both parameters are marked In and cross as 32-bit integers, so nothing is written back to
    /// the caller.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [TypeLibFunc(TypeLibFuncFlags.FHidden)]
    [DispId(991)]
    void nwInit([In] int nw_ptr, [In] int nw_lock);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [TypeLibFunc(TypeLibFuncFlags.FHidden)]
    [DispId(992)]
    void nwInvalidate();

    /// <summary>
    /// The get and set accessors of nwLock both use DispId 1610743817, and the next member, nwOwn,
    /// takes 1610743819.
    /// </summary>
    [DispId(1610743817)]
    int nwLock
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743817)]
        get;
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743817)]
        [param: In]
        set;
    }

    [DispId(1610743819)]
    bool nwOwn
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743819)]
        get;
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743819)]
        [param: In]
        set;
    }

    [DispId(1610743821)]
    string ObjectName
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610743821)]
        get;
    }

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Struct)]
    [DispId(1610743822)]
    object Copy();

    /// <summary>
    /// The setter marshals the assigned managed string as a BSTR for the COM side.
    /// </summary>
    [DispId(1610809344)]
    string name
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610809344)]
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

    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(1610809347)]
    InwCommentsColl Comments();

    /// <summary>
    /// The result comes back as an interface pointer wrapped as InwSavedViewsColl, and this member
    /// is the only one here whose DispId falls in the 16108748xx run.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(1610874880)]
    InwSavedViewsColl SavedViews();
}

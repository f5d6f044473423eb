/*
 * Gives .NET access to the COM interface with this Guid, which extends InwOpGroupView. Its
 * members, their order and their DispIds match InwOpGroupView's one for one, so it adds no call of
 * its own. A runtime object can be reached through it only when a cast runs QueryInterface for
 * this Guid and the COM object accepts it. The full slot list is repeated because the runtime
 * builds the vtable of a ComImport interface only from the members that interface declares itself.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// The Guid, not the member list, is what tells this interface apart from InwOpGroupView when
/// casting.
/// </summary>
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[Guid("9DDD7B96-ABDB-11D4-A05E-00B0D011BBC8")]
[ComImport]
public interface InwOpFolderView : InwOpGroupView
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

    [MethodImpl(MethodImplOptions.InternalCall)]
    [TypeLibFunc(TypeLibFuncFlags.FHidden)]
    [DispId(991)]
    void nwInit([In] int nw_ptr, [In] int nw_lock);

    [MethodImpl(MethodImplOptions.InternalCall)]
    [TypeLibFunc(TypeLibFuncFlags.FHidden)]
    [DispId(992)]
    void nwInvalidate();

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
    /// Both accessors marshal the string as a BSTR, and they share one DispId, as read-write COM
    /// properties do.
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

    /// <summary>
    /// The getter is the only accessor, so assigning Type does not compile, and the
    /// nwESavedViewType value crosses as an enum.
    /// </summary>
    [DispId(1610809346)]
    nwESavedViewType Type
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        get;
    }

    /// <summary>
    /// The result comes back as an interface pointer wrapped as InwCommentsColl.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(1610809347)]
    InwCommentsColl Comments();

    /// <summary>
    /// This DispId begins a later run than name, Type and Comments, and it is the last slot, so a
    /// new member can only be appended after it without moving existing slots.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(1610874880)]
    InwSavedViewsColl SavedViews();
}

/*
 * Declares a COM interface, identified by its Guid, so that .NET code can call a native object
 * through the runtime's COM interop, either through the vtable or late-bound through IDispatch. A
 * ComImport interface does not bring its base's slots into its own vtable, so every slot is
 * declared again here, in the order the COM object lays them out. The same leading run of members,
 * with the same DispIds, opens each of the three interfaces in these files. Reordering, adding or
 * removing a member moves every later slot, and calls then reach the wrong native method.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi;

using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

/// <summary>
/// FDual together with FDispatchable lets callers bind early through vtable slots or late through
/// DispIds, so the declaration order and the DispId values both have to stay as they are.
/// </summary>
[TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
[Guid("8816E4C5-A43F-427A-92BF-8868C9AB1304")]
[ComImport]
public interface InwOpFindSpec : InwBase
{
    [DispId(1610743808)]
    bool nwReadOnly
    {
        // An accessor marked InternalCall on a ComImport interface has no managed body, and the
        // runtime passes the call on to the COM object.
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

    /// <summary>
    /// Marshalling as Struct sends and returns VARIANTs, so any value the COM side accepts can
    /// travel through object, and callers must cast what comes back.
    /// </summary>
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
    /// nwInit and nwInvalidate take fixed DispIds 991 and 992 instead of continuing the
    /// neighbouring sequence, and FHidden hides them from type-library browsers without stopping
    /// calls to them.
    /// </summary>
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
    /// The result comes back as a COM interface pointer that is wrapped as InwOpFindConditionsColl,
    /// and it is not boxed in a VARIANT as Copy's result is.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall)]
    [return: MarshalAs(UnmanagedType.Interface)]
    [DispId(1610809344)]
    InwOpFindConditionsColl Conditions();

    [DispId(1610809345)]
    InwOpSelection selection
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(1610809345)]
        get;
        // The setter shares its DispId with the getter, as COM property pairs do, and marshals the
        // assigned InwOpSelection as an interface pointer.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809345)]
        [param: In]
        [param: MarshalAs(UnmanagedType.Interface)]
        set;
    }

    /// <summary>
    /// Each read-write property here is followed by a gap of one number in the DispIds: selection
    /// has 1610809345, then ResultDisjoint 1610809347, then SearchMode 1610809349.
    /// </summary>
    [DispId(1610809347)]
    bool ResultDisjoint
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809347)]
        get;
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809347)]
        [param: In]
        set;
    }

    [DispId(1610809349)]
    nwESearchMode SearchMode
    {
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809349)]
        get;
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809349)]
        [param: In]
        set;
    }
}

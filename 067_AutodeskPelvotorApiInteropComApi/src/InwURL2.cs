/*
 * Extends the URL interface with category names and attachment points. Every inherited member is
 * restated first, because a COM-imported interface takes its vtable only from its own
 * declarations. The restated members keep the same DispIds as in InwURL, so callers reach the same
 * native entries through either interface. The two category properties are get-only, so a category
 * is changed only through SetCategory, which takes both names together. AttachmentPoints returns a
 * separate COM collection object.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    /// <summary>
    /// This GUID differs from InwURL's, so casting an object that lacks this IID to this interface
    /// fails with InvalidCastException when QueryInterface is refused.
    /// </summary>
    [ComImport()]
    [Guid("A3C07E02-A479-49F7-8FC7-F06F789EE122")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwURL2: InwURL
    {
        /// <summary>
        /// Inherited members repeat InwURL's order and DispIds. They must stay ahead of
        /// CategoryUserName so the new members occupy the slots after URL.
        /// </summary>
        [DispId(1610743808)]
        new bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743808)] get; }
        [DispId(1610743809)]
        new bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743809)] get; }
        [DispId(1610743810)]
        int nwHandle { [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743810)] get; }
        [DispId(1610743811)]
        int nwID { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743811)] get; }
        /// <summary>
        /// This is the same VARIANT-in, VARIANT-out signature as the InwURL declaration, so if
        /// either signature changes the other must change with it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        new object Xtension([In][MarshalAs(UnmanagedType.Struct)] object vIn);
        [DispId(1610743813)]
        int nwProcess { [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743813)] get; }
        [DispId(1610743814)]
        int nwThread { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743814)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        get; }
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(991)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        [DispId(992)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void nwInvalidate();
        [DispId(1610743817)]
        new int nwLock { [DispId(1610743817)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
        [param: In]
        [DispId(1610743817)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        set; }
        [DispId(1610743819)]
        new bool nwOwn { [DispId(1610743819)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
        [param: In]
        [DispId(1610743819)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        set; }
        [DispId(1610743821)]
        new string ObjectName { [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610743821)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get; }
        [DispId(1610743822)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        new object Copy();
        [DispId(1610809344)]
        new string name { [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610809344)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
        [param: In]
        [param: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610809344)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        set; }
        [DispId(1610809346)]
        string URL { [DispId(1610809346)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
        [param: In]
        [param: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610809346)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        set; }
        /// <summary>
        /// The added members start a new DispId run after URL's accessors, and both category names
        /// are read-only through this interface.
        /// </summary>
        [DispId(1610874880)]
        string CategoryUserName { [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610874880)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get; }
        [DispId(1610874881)]
        string CategoryInternalName { [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610874881)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get; }
        /// <summary>
        /// Both names are marshaled as input-only BSTRs. A null managed string reaches the native
        /// side as a null BSTR, not as an empty one.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610874882)]
        void SetCategory([In][MarshalAs(UnmanagedType.BStr)] string user_name, [In][MarshalAs(UnmanagedType.BStr)] string internal_name);
        /// <summary>
        /// The result comes back as a COM interface pointer wrapped in a runtime callable wrapper,
        /// so the caller receives a COM object rather than a managed array.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610874883)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwLPos3fColl AttachmentPoints();
    }
}

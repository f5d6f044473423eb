/*
 * Declares a COM dual interface for a category entry that carries UserName and InternalName, a
 * Visible flag and a DisplayType. The members from InwBase are restated first, in slot order and
 * with their DispIds, so UserName and the later additions sit in the vtable slots the native
 * object expects. Both names are read-only here, while Visible and DisplayType can be read and
 * written.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    /// <summary>
    /// The interface has no managed implementation; the runtime forwards every call to the COM
    /// object bound by this IID.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("5641D27F-FA48-4383-8538-C8FAC2F7D9E6")]
    public interface InwURLCategory: InwBase
    {
        [DispId(1610743808)]
        new bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743808)] get; }
        [DispId(1610743809)]
        new bool nwInvalidated { [DispId(1610743809)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get; }
        [DispId(1610743810)]
        int nwHandle { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743810)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        get; }
        [DispId(1610743811)]
        int nwID { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743811)]
        get; }
        /// <summary>
        /// A null managed argument crosses as an empty VARIANT, and the result is unwrapped from a
        /// VARIANT into an object.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743812)]
        new object Xtension([In][MarshalAs(UnmanagedType.Struct)] object vIn);
        [DispId(1610743813)]
        int nwProcess { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743813)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        get; }
        [DispId(1610743814)]
        int nwThread { [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743814)]
        get; }
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(991)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(992)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void nwInvalidate();
        [DispId(1610743817)]
        new int nwLock { [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743817)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
        [param: In]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743817)]
        set; }
        /// <summary>
        /// Only the setter carries the hidden flag; both accessors remain callable from managed
        /// code.
        /// </summary>
        [DispId(1610743819)]
        new bool nwOwn { [DispId(1610743819)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get;
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743819)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [param: In]
        set; }
        [DispId(1610743821)]
        new string ObjectName { [DispId(1610743821)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get; }
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        new object Copy();
        /// <summary>
        /// UserName and InternalName have getters only, so a managed caller cannot rename a
        /// category through this interface.
        /// </summary>
        [DispId(1610809344)]
        string UserName { [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [DispId(1610809344)]
        get; }
        [DispId(1610809345)]
        string InternalName { [DispId(1610809345)]
        [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        get; }
        /// <summary>
        /// The setter reuses the getter's DispId but takes its own vtable slot, which is why
        /// DisplayType's DispId is two higher.
        /// </summary>
        [DispId(1610809346)]
        bool Visible { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        get;
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        [param: In]
        set; }
        /// <summary>
        /// The enum is marshaled as its underlying integer, so values outside its declared members
        /// pass through without any managed check.
        /// </summary>
        [DispId(1610809348)]
        nwEURLDisplayType DisplayType { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809348)]
        get;
        [MethodImpl(MethodImplOptions.InternalCall)]
        [param: In]
        [DispId(1610809348)]
        set; }
    }
}

/*
 * Declares a COM dual interface that lets managed code reach a native object with name and URL
 * string properties through the runtime's COM interop. The members are listed in the same order as
 * the native vtable, and each one carries the dispatch ID that late-bound callers use. Strings
 * cross as BSTRs and object values as VARIANTs. The interface holds no managed state: every call
 * goes to the COM object behind the runtime callable wrapper.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    /// <summary>
    /// ComImport with this GUID binds the declaration to the native interface of that IID. With no
    /// InterfaceType attribute the runtime treats the interface as dual, so calls go through the
    /// vtable and the declaration order below fixes each slot.
    /// </summary>
    [ComImport()]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("1477C252-1C78-11D5-A067-00B0D011BBC8")]
    public interface InwURL: InwBase
    {
        /// <summary>
        /// Slot order comes only from these declarations. Inserting, removing or reordering a
        /// member shifts every later slot, and calls then land on the wrong native method. That is
        /// why the members ahead of name are restated here.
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
        /// Argument and result both cross as VARIANTs, so any value a VARIANT can hold may be
        /// passed. The [In] attribute stops the argument from being copied back after the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(1610743812)]
        new object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
        [DispId(1610743813)]
        int nwProcess { [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743813)] get; }
        [DispId(1610743814)]
        int nwThread { [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743814)] get; }
        /// <summary>
        /// The hidden flag only keeps this member out of type-library browsers; managed code can
        /// still call it through this interface.
        /// </summary>
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(991)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(992)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void nwInvalidate();
        /// <summary>
        /// The getter and setter share one DispId, as a COM property get and put do, but each takes
        /// its own vtable slot. That is why the next DispId, on nwOwn, is two higher.
        /// </summary>
        [DispId(1610743817)]
        new int nwLock { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743817)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        get;
        [param: In]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743817)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        set; }
        [DispId(1610743819)]
        new bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743819)]
        get;
        [param: In]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [DispId(1610743819)]
        set; }
        [DispId(1610743821)]
        new string ObjectName { [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743821)]
        get; }
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610743822)]
        new object Copy();
        /// <summary>
        /// name and URL are read-write BSTR properties. On set, a managed string is copied into a
        /// new BSTR, and on get the returned BSTR is copied back into a managed string.
        /// </summary>
        [DispId(1610809344)]
        new string name { [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809344)]
        get;
        [param: In]
        [param: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809344)]
        set; }
        [DispId(1610809346)]
        string URL { [return: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        get;
        [param: In]
        [param: MarshalAs(UnmanagedType.BStr)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1610809346)]
        set; }
    }
}

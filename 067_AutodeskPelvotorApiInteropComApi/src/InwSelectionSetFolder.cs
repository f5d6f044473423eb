/*
 * Declares the COM interface for a folder of selection sets. It exposes the folder's writable name
 * and a call that returns the sets it holds as an InwSelectionSetExColl. The remaining members
 * give its read-only and invalidated flags, identity numbers, a lock value, an ownership flag, a
 * copy operation and a VARIANT-in, VARIANT-out call. Several of these are marked hidden, which
 * keeps them out of type-library browsers but still lets them be called. Because the interface is
 * dual, its slots follow declaration order, so members must not be moved.
 */
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    [ComImport, TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable), Guid("665D362D-B848-4EBA-BC46-0E6AE4919B68")]
    public interface InwSelectionSetFolder : InwBase
    {
        #region Properties + methods
        [DispId(0x60020000)] bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020000)] get; }

        [DispId(0x60020001)] bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020001)] get; }

        [DispId(0x60020002)] int nwHandle { [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0x60020002)] get; }

        [DispId(0x60020003)] int nwID { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020003)] get; }

        /// <summary>
        /// Both the argument and the result are VARIANTs, so their actual types are decided by the
        /// native object and not by this declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x60020004)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Xtension([In][MarshalAs(UnmanagedType.Struct)] object vIn);

        [DispId(0x60020005)] int nwProcess { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020005)][TypeLibFunc(TypeLibFuncFlags.FHidden)] get; }

        [DispId(0x60020006)] int nwThread { [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0x60020006)] get; }

        /// <summary>
        /// Both arguments are passed by value as 32-bit integers. FHidden only hides the method
        /// from browsing tools; callers can still invoke it.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3df)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x3e0)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInvalidate();

        /// <summary>
        /// The lock value can be both read and written, and the setter is hidden like the getter.
        /// </summary>
        [DispId(0x60020009)] int nwLock { [MethodImpl(MethodImplOptions.InternalCall)] [TypeLibFunc(TypeLibFuncFlags.FHidden), DispId(0x60020009)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60020009)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] [param: In] set; }

        [DispId(0x6002000b)] bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x6002000b)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x6002000b)] [TypeLibFunc(TypeLibFuncFlags.FHidden)] [param: In] set; }

        [DispId(0x6002000d)] string ObjectName { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x6002000d)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// Copy returns a VARIANT, so the caller must cast the copy to the interface it expects.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(0x6002000e)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Copy();

        /// <summary>
        /// BStr marshaling converts between a .NET string and a COM BSTR in each direction, for
        /// both reading and renaming.
        /// </summary>
        [DispId(0x60030000)] string name { [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60030000)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall)] [DispId(0x60030000)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// This result is marshaled as a typed interface pointer, so unlike Copy it arrives ready
        /// to use with no cast.
        /// </summary>
        [DispId(0x60030002)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        InwSelectionSetExColl SelectionSets();
        #endregion
    }
}

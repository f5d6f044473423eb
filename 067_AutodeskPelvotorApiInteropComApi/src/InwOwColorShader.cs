/*
 * Exposes a native COM object to managed code as a typed interface whose calls go straight to the
 * object's vtable or, when bound late, through IDispatch using the DispIds shown. Obtaining it
 * from a COM wrapper calls QueryInterface with the GUID, and an unsupported interface surfaces as
 * InvalidCastException. All members are runtime-implemented, and the runtime converts each
 * argument and result between managed and COM types.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Flags 0x1040 mark the interface as both dispatchable and dual.
    /// </summary>
    [Guid("5D3FB4D9-D05D-4225-B557-B8375B0D0B99"), TypeLibType((short) 0x1040), ComImport]
    public interface InwOwColorShader : InwOwShader
    {
        [DispId(0x60030000)]
        bool nwReadOnly { [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60030001)]
        bool nwInvalidated { [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// TypeLibFunc 0x40 marks the accessor hidden in the type library; visibility to browsing
        /// tools changes, calling does not.
        /// </summary>
        [DispId(0x60030002)]
        int nwHandle { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002), TypeLibFunc((short) 0x40)] get; }
        [DispId(0x60030003)]
        int nwID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030003)] get; }
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall)]
        object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
        [DispId(0x60030005)]
        int nwProcess { [DispId(0x60030005), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short) 0x40)] get; }
        [DispId(0x60030006)]
        int nwThread { [DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short) 0x40)] get; }
        [DispId(0x3df), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        [DispId(0x3e0), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short) 0x40)]
        void nwInvalidate();
        [DispId(0x60030009)]
        int nwLock { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short) 0x40), DispId(0x60030009)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030009), TypeLibFunc((short) 0x40)] [param: In] set; }
        /// <summary>
        /// The getter carries no flag but the setter carries the hidden flag 0x40, so only the
        /// setter is hidden from browsing tools while both remain callable.
        /// </summary>
        [DispId(0x6003000b)]
        bool nwOwn { [DispId(0x6003000b), MethodImpl(MethodImplOptions.InternalCall)] get; [param: In] [TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b)] set; }
        [DispId(0x6003000d)]
        string ObjectName { [DispId(0x6003000d), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000e)]
        object Copy();
        [DispId(0x60035000)]
        string TypeName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60035000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The returned collection is itself a COM object; its wrapper keeps the native reference
        /// until it is garbage collected or passed to Marshal.ReleaseComObject.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60035001)]
        InwOwShaderArgumentsColl Arguments();
    }
}

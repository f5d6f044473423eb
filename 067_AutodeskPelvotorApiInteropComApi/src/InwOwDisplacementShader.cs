/*
 * Declares a dual COM interface, keyed by its GUID, through which managed code reads flags and
 * identifiers of a native object, passes VARIANTs through Xtension, copies the object and fetches
 * its argument collection. The runtime supplies every member body and routes calls by vtable slot,
 * so the declaration order here must match the native layout exactly. Strings cross as BSTR,
 * objects as VARIANT and the collection as an interface pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("66C43293-7536-47AA-A591-D9BBFF95FCE9"), ComImport, TypeLibType((short) 0x1040)]
    public interface InwOwDisplacementShader : InwOwShader
    {
        /// <summary>
        /// With no MarshalAs, a bool in a COM interface crosses as VARIANT_BOOL, where 0 reads as
        /// false and any nonzero value as true.
        /// </summary>
        [DispId(0x60030000)]
        bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030000)] get; }
        [DispId(0x60030001)]
        bool nwInvalidated { [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60030002)]
        int nwHandle { [TypeLibFunc((short) 0x40), DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60030003)]
        int nwID { [DispId(0x60030003), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// Both the argument and the result travel as VARIANTs; a managed null goes in as an empty
        /// VARIANT.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall)]
        object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
        [DispId(0x60030005)]
        int nwProcess { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030005), TypeLibFunc((short) 0x40)] get; }
        [DispId(0x60030006)]
        int nwThread { [TypeLibFunc((short) 0x40), DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// nwInit and nwInvalidate are hidden through flag 0x40 and carry DispIds outside the
        /// sequence used around them, which late-bound calls must use as given.
        /// </summary>
        [DispId(0x3df), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        [TypeLibFunc((short) 0x40), DispId(0x3e0), MethodImpl(MethodImplOptions.InternalCall)]
        void nwInvalidate();
        [DispId(0x60030009)]
        int nwLock { [TypeLibFunc((short) 0x40), DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030009), TypeLibFunc((short) 0x40)] [param: In] set; }
        [DispId(0x6003000b)]
        bool nwOwn { [DispId(0x6003000b), MethodImpl(MethodImplOptions.InternalCall)] get; [TypeLibFunc((short) 0x40), DispId(0x6003000b), MethodImpl(MethodImplOptions.InternalCall)] [param: In] set; }
        [DispId(0x6003000d)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000d)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x6003000e), MethodImpl(MethodImplOptions.InternalCall)]
        object Copy();
        [DispId(0x60035000)]
        string TypeName { [DispId(0x60035000), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [return: MarshalAs(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60035001)]
        InwOwShaderArgumentsColl Arguments();
    }
}

/*
 * Gives managed code typed access to a native COM object: state flags and identifiers, an
 * extension call, copying and the argument collection. The runtime reaches each member by vtable
 * slot when called through this interface and by DispId when called late, converting strings from
 * BSTR and objects from VARIANT. A cast to this type succeeds only when the native object answers
 * QueryInterface for the GUID declared on it.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("A02D64CC-8AE5-4383-8711-988B10CC3430"), ComImport, TypeLibType((short) 0x1040)]
    public interface InwOw3DTextureSpaceShader : InwOwShader
    {
        [DispId(0x60030000)]
        bool nwReadOnly { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030000)] get; }
        [DispId(0x60030001)]
        bool nwInvalidated { [DispId(0x60030001), MethodImpl(MethodImplOptions.InternalCall)] get; }
        /// <summary>
        /// TypeLibFunc 0x40 is the FHidden flag; it hides the accessor from type library browsing
        /// tools and does not change how it is called.
        /// </summary>
        [DispId(0x60030002)]
        int nwHandle { [DispId(0x60030002), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short) 0x40)] get; }
        [DispId(0x60030003)]
        int nwID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030003)] get; }
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030004)]
        object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
        [DispId(0x60030005)]
        int nwProcess { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030005), TypeLibFunc((short) 0x40)] get; }
        [DispId(0x60030006)]
        int nwThread { [TypeLibFunc((short) 0x40), DispId(0x60030006), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x3df), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        [TypeLibFunc((short) 0x40), DispId(0x3e0), MethodImpl(MethodImplOptions.InternalCall)]
        void nwInvalidate();
        [DispId(0x60030009)]
        int nwLock { [DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc((short) 0x40)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030009), TypeLibFunc((short) 0x40)] [param: In] set; }
        [DispId(0x6003000b)]
        bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b)] get; [param: In] [TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b)] set; }
        [DispId(0x6003000d)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000d)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x6003000e), MethodImpl(MethodImplOptions.InternalCall)]
        object Copy();
        [DispId(0x60035000)]
        string TypeName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60035000)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60035001), MethodImpl(MethodImplOptions.InternalCall)]
        InwOwShaderArgumentsColl Arguments();
    }
}

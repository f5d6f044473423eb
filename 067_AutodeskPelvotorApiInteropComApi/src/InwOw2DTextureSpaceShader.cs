/*
 * Declares the managed binding for a COM interface on a native object, so managed code can read
 * its state, invoke its methods and reach its argument collection. Casting a COM wrapper to this
 * type makes the runtime query the object for the GUID below, and an InvalidCastException is
 * thrown if the object does not support it. No member has a managed body; the runtime forwards
 * each call to the matching native vtable slot and marshals values in both directions.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// TypeLibType 0x1040 combines FDispatchable and FDual, so callers may bind early through the
    /// vtable or late through the DispIds.
    /// </summary>
    [ComImport, Guid("C86D2F7F-A1CD-46FD-A5E5-18A57E39AF07"), TypeLibType((short) 0x1040)]
    public interface InwOw2DTextureSpaceShader : InwOwShader
    {
        /// <summary>
        /// Slots follow declaration order after the IDispatch methods, so reordering, inserting or
        /// removing a member sends every later call to the wrong native function.
        /// </summary>
        [DispId(0x60030000)]
        bool nwReadOnly { [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60030001)]
        bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030001)] get; }
        [DispId(0x60030002)]
        int nwHandle { [TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030002)] get; }
        [DispId(0x60030003)]
        int nwID { [DispId(0x60030003), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall)]
        object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
        [DispId(0x60030005)]
        int nwProcess { [DispId(0x60030005), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60030006)]
        int nwThread { [TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030006)] get; }
        [DispId(0x3df), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        [TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall), DispId(0x3e0)]
        void nwInvalidate();
        [DispId(0x60030009)]
        int nwLock { [TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030009)] get; [param: In] [TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030009)] set; }
        [DispId(0x6003000b)]
        bool nwOwn { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b), TypeLibFunc((short) 0x40)] [param: In] set; }
        [DispId(0x6003000d)]
        string ObjectName { [DispId(0x6003000d), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x6003000e), MethodImpl(MethodImplOptions.InternalCall)]
        object Copy();
        [DispId(0x60035000)]
        string TypeName { [DispId(0x60035000), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60035001), MethodImpl(MethodImplOptions.InternalCall)]
        InwOwShaderArgumentsColl Arguments();
    }
}

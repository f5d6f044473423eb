/*
 * Declares how managed code talks to a native COM object through a dual interface identified by
 * its GUID. Each property and method is implemented by the runtime, which dispatches to the
 * matching slot in the object's vtable and marshals the result: booleans and ints directly,
 * strings as BSTR, objects as VARIANT and the argument collection as another COM interface.
 * Members must stay in their declared order, because that order is the vtable layout the native
 * object expects.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("BCDB68B2-35F5-4CFA-A2E5-56CB3B63E37B"), ComImport, TypeLibType((short) 0x1040)]
    public interface InwOwBackgroundShader : InwOwShader
    {
        [DispId(0x60030000)]
        bool nwReadOnly { [DispId(0x60030000), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60030001)]
        bool nwInvalidated { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030001)] get; }
        [DispId(0x60030002)]
        int nwHandle { [DispId(0x60030002), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60030003)]
        int nwID { [DispId(0x60030003), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x60030004), MethodImpl(MethodImplOptions.InternalCall)]
        object Xtension([In, MarshalAs(UnmanagedType.Struct)] object vIn);
        [DispId(0x60030005)]
        int nwProcess { [DispId(0x60030005), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [DispId(0x60030006)]
        int nwThread { [DispId(0x60030006), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall)] get; }
        [TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall), DispId(0x3df)]
        void nwInit([In] int nw_ptr, [In] int nw_lock);
        [TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall), DispId(0x3e0)]
        void nwInvalidate();
        /// <summary>
        /// One DispId covers both accessors; late binding picks property-get or property-put, while
        /// early binding uses two separate vtable slots.
        /// </summary>
        [DispId(0x60030009)]
        int nwLock { [TypeLibFunc((short) 0x40), DispId(0x60030009), MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x60030009), TypeLibFunc((short) 0x40)] [param: In] set; }
        [DispId(0x6003000b)]
        bool nwOwn { [DispId(0x6003000b), MethodImpl(MethodImplOptions.InternalCall)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x6003000b), TypeLibFunc((short) 0x40)] [param: In] set; }
        [DispId(0x6003000d)]
        string ObjectName { [DispId(0x6003000d), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The result is a VARIANT converted to object, so its runtime type is known only after the
        /// call and callers must test or cast it.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Struct)]
        [DispId(0x6003000e), MethodImpl(MethodImplOptions.InternalCall)]
        object Copy();
        [DispId(0x60035000)]
        string TypeName { [DispId(0x60035000), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Interface marshalling wraps the returned pointer in a runtime callable wrapper; a null
        /// native pointer comes back as null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(0x60035001), MethodImpl(MethodImplOptions.InternalCall)]
        InwOwShaderArgumentsColl Arguments();
    }
}

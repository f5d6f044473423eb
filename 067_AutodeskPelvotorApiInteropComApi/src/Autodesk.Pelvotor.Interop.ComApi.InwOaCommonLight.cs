/*
 * Declares the managed binding of a dual COM interface for a light source. The shared leading
 * members come first, followed by three read-write colour properties and a read-write flag. Each
 * colour is exchanged as an InwLVec3f interface pointer and the flag as a VARIANT_BOOL. Each
 * accessor is an InternalCall stub whose native call runs through the runtime's COM wrapper and
 * throws on a failing HRESULT. Because the vtable follows the declaration order below, the three
 * colour properties keep their slots only while everything before them stays in place.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop.ComApi {
    
    
    /// <summary>
    /// Используется для получения информации об источниках света.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("1F904A0D-5F37-11D5-A06E-00B0D011BBC8")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))]
    public interface InwOaCommonLight : Autodesk.Pelvotor.Api.Interop.ComApi.InwBase {

        /// <summary>
        /// Getter-only VARIANT_BOOL property: a native -1 maps to true and 0 to false.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60020000)]
        bool nwReadOnly {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020000)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(0x60020001)]
        bool nwInvalidated {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020001)]
            get;
        }

        /// <summary>
        /// Hidden getters such as this one keep their vtable slots. They count toward the position
        /// of every later member even though type-library browsers do not list them.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60020002)]
        int nwHandle {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020002)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(0x60020003)]
        int nwID {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020003)]
            get;
        }

        /// <summary>
        /// A managed double passed as vIn becomes a VT_R8 VARIANT. A returned VT_DISPATCH or
        /// VT_UNKNOWN value arrives as a runtime callable wrapper that needs a cast before its
        /// members can be used.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x60020004)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object Xtension([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object vIn);

        [System.Runtime.InteropServices.DispIdAttribute(0x60020005)]
        int nwProcess {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020005)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(0x60020006)]
        int nwThread {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020006)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
            get;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x3df)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        void nwInit([System.Runtime.InteropServices.InAttribute()] int nw_ptr, [System.Runtime.InteropServices.InAttribute()] int nw_lock);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x3e0)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        void nwInvalidate();

        /// <summary>
        /// Both the getter and the setter of this int are hidden; assigning it invokes the native
        /// put slot that follows the get slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60020009)]
        int nwLock {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020009)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020009)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(0x6002000b)]
        bool nwOwn {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x6002000b)]
            get;
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x6002000b)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(0x6002000d)]
        string ObjectName {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x6002000d)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// As in the other interfaces, the result is a VARIANT surfaced as object and must be cast
        /// before use.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x6002000e)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object Copy();

        /// <summary>
        /// Окружающий свет.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
        Autodesk.Pelvotor.Api.Interop.ComApi.InwLVec3f AmbientColor {
            // Returns the ambient colour as an InwLVec3f wrapper, and its components are read
            // through that interface rather than through this property.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            // Assigning passes the InwLVec3f interface pointer In only, and assigning null sends a
            // null interface pointer.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// Рассеянный свет.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60030002)]
        Autodesk.Pelvotor.Api.Interop.ComApi.InwLVec3f DiffuseColor {
            // Same marshaling as AmbientColor under DispId 0x60030002; its get and put slots come
            // directly after AmbientColor's in the vtable.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030002)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            // The setter takes any InwLVec3f wrapper, so a colour read from AmbientColor or
            // SpecularColor also compiles here.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030002)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// Отраженный свет.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60030004)]
        Autodesk.Pelvotor.Api.Interop.ComApi.InwLVec3f SpecularColor {
            // Third colour property, under DispId 0x60030004; its vtable slots follow
            // DiffuseColor's, so reordering these properties swaps which native colour each name
            // reaches.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030004)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            // Interface-pointer setter marked In; the assigned wrapper's pointer is what crosses
            // to the native object.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030004)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// Используется ли этот свет как свет, идущий от камеры.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60030006)]
        bool IsEye {
            // VARIANT_BOOL getter: any nonzero native value reads as true.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030006)]
            get;
            // Assigning true sends -1 and false sends 0; this put slot is the last one in the
            // interface's vtable.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030006)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }
}

#pragma warning restore 1591

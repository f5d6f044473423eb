/*
 * Declares the managed binding of a dual COM interface for a clip plane. After the same leading
 * members as the binary-attribute interface, it exposes four read-write properties: an alignment
 * enum, an enabled flag, a plane given as an interface pointer, and a double distance. Each
 * accessor is an InternalCall stub that runs through the runtime's COM wrapper. Each getter and
 * setter pair shares one DispId in the 0x6003 group. The interface itself holds no managed state,
 * so every read or assignment goes straight to the wrapped native object.
 */
#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop.ComApi {
    
    
    /// <summary>
    /// Используется для получения информации о плоскости отсечения, а также для ее перемещения и  изменения.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("9DDD7BA6-ABDB-11D4-A05E-00B0D011BBC8")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))]
    public interface InwOaClipPlane : Autodesk.Pelvotor.Api.Interop.ComApi.InwBase {

        /// <summary>
        /// Because the vtable follows declaration order, this run of members up to Copy fixes the
        /// slot index of every clip-plane property after it. Changing the run moves Alignment,
        /// Enabled, Plane and BaseDistance onto other native functions.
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

        /// <summary>
        /// nwInit and nwInvalidate use the same two explicit DispIds as in the binary-attribute
        /// interface, so late-bound code reaches them by one pair of numbers across these types.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x3df)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        void nwInit([System.Runtime.InteropServices.InAttribute()] int nw_ptr, [System.Runtime.InteropServices.InAttribute()] int nw_lock);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x3e0)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        void nwInvalidate();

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
        /// Copy returns object, so cast the result back to an interface before use; a cast the
        /// native object does not support throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x6002000e)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object Copy();

        /// <summary>
        /// Значения могут быть взяты из списка nwEClipPlaneAlignment.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
        nwEClipPlaneAlignment Alignment {
            // The enum crosses as its underlying integer and the marshaler does not check it
            // against the declared names, so a native value with no named member still arrives,
            // and Enum.IsDefined reports false for it.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
            get;
            // An integer cast to nwEClipPlaneAlignment compiles and is passed through unchanged,
            // so C# does not limit the assigned value to the named members.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// Активно ли данное сечение.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60030002)]
        bool Enabled {
            // VARIANT_BOOL getter: a native -1, or any other nonzero value, reads as true and 0
            // reads as false.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030002)]
            get;
            // Assigning true sends -1 and assigning false sends 0.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030002)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }

        /// <summary>
        /// The plane is exchanged as a COM interface pointer, and the getter hands back a runtime
        /// callable wrapper typed as InwLPlane3f, whose values are read through that interface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60030004)]
        Autodesk.Pelvotor.Api.Interop.ComApi.InwLPlane3f Plane {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030004)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            get;
            // The parameter is typed InwLPlane3f, so a wrapper taken from this getter or from
            // another clip plane compiles as an argument, and its interface pointer is what
            // crosses.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030004)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// Исходное расстояние.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60030006)]
        double BaseDistance {
            // The double crosses as an 8-byte IEEE value with no conversion in either direction.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030006)]
            get;
            // The setter is In only and uses the same DispId as the getter, so late-bound code
            // selects it by the property-put flag.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030006)]
            [param: System.Runtime.InteropServices.InAttribute()]
            set;
        }
    }
}

#pragma warning restore 1591

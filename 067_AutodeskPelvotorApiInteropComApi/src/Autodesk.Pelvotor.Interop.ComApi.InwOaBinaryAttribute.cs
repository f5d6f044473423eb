#pragma warning disable 1591

namespace Autodesk.Pelvotor.Api.Interop.ComApi {
    
    
    /// <summary>
    /// ComImport means no managed class implements this interface. Casting a COM object to it runs
    /// QueryInterface with the GUID below, and the cast throws InvalidCastException if the native
    /// object lacks that interface. FDual with FDispatchable marks it as callable both through
    /// vtable slots and through IDispatch.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.GuidAttribute("1D1B3550-40E3-46FA-BFFF-24C57D39261E")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute((System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable))]
    public interface InwOaBinaryAttribute : Autodesk.Pelvotor.Api.Interop.ComApi.InwOaAttribute {

        /// <summary>
        /// For a ComImport interface the runtime builds the vtable only from the members declared
        /// here, in this order, and inherited interface members add no slots. Moving, inserting or
        /// removing any member shifts every later slot and calls the wrong native function. By
        /// default the bool crosses as a VARIANT_BOOL, where true is -1 and false is 0.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60020000)]
        bool nwReadOnly {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020000)]
            get;
        }

        /// <summary>
        /// Only a getter is declared, so assigning this property does not compile; any nonzero
        /// native value reads as true.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60020001)]
        bool nwInvalidated {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020001)]
            get;
        }

        /// <summary>
        /// FHidden only keeps this accessor out of type-library browsers; it is still callable and
        /// still occupies its vtable slot.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60020002)]
        int nwHandle {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020002)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(0x60020003)]
        int nwID {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020003)]
            get;
        }

        /// <summary>
        /// Both the argument and the result are VARIANTs. A managed int passed as vIn goes over as
        /// VT_I4, a string as VT_BSTR and null as VT_EMPTY. The returned VARIANT comes back as the
        /// matching boxed value, or as a COM wrapper when it holds an interface pointer.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x60020004)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object Xtension([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)] object vIn);

        [System.Runtime.InteropServices.DispIdAttribute(0x60020005)]
        int nwProcess {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60020005)]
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
        /// This method carries a small explicit DispId outside the 0x6002 sequence of its
        /// neighbours, so late-bound callers must use this exact value; both arguments are 32-bit
        /// integers passed by value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x3df)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        void nwInit([System.Runtime.InteropServices.InAttribute()] int nw_ptr, [System.Runtime.InteropServices.InAttribute()] int nw_lock);

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x3e0)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FHidden)]
        void nwInvalidate();

        /// <summary>
        /// The getter and setter share one DispId, and IDispatch tells them apart by the
        /// property-get or property-put invoke flag. In the vtable the put slot sits directly after
        /// the get slot.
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

        /// <summary>
        /// Unlike nwLock, only the setter of this property is hidden; the getter stays listed in
        /// the type library.
        /// </summary>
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

        /// <summary>
        /// The marshaler builds a managed string from the returned BSTR and frees the BSTR, so the
        /// caller has nothing to release.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x6002000d)]
        string ObjectName {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x6002000d)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// The result is a VARIANT typed as object, so a caller casts it to the interface it
        /// expects; the declared type does not say which one that is.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x6002000e)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        object Copy();

        [System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
        string UserName {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
            // The In-only setter converts the managed string into a BSTR that the marshaler
            // allocates for the call and frees afterwards.
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030000)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }

        [System.Runtime.InteropServices.DispIdAttribute(0x60030002)]
        string ClassUserName {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030002)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(0x60030003)]
        string ClassName {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60030003)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// The two BSTR arguments are class_name and then class_username; swapping them still
        /// compiles because both are strings.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(0x60030004)]
        void Rename([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string class_name, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)] string class_username);

        /// <summary>
        /// The last four getters form their own 0x6005 DispId group after the 0x6002 and 0x6003
        /// groups above, and none of them has a setter.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60050000)]
        int NumBytes {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60050000)]
            get;
        }

        /// <summary>
        /// The BSTR is read by its length prefix, so embedded zero characters survive in the
        /// managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60050001)]
        string StringByteData {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60050001)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// If the native side returns a SAFEARRAY in this VARIANT, the caller receives a
        /// System.Array whose element type follows the array's VARTYPE; for example, a VT_UI1 array
        /// becomes byte[].
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0x60050002)]
        object ArrayData {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60050002)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
        }

        [System.Runtime.InteropServices.DispIdAttribute(0x60050003)]
        int RawData {
            [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [System.Runtime.InteropServices.DispIdAttribute(0x60050003)]
            get;
        }
    }
}

#pragma warning restore 1591

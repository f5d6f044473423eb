/*
 * Declares, for .NET callers, the COM dual interface of a partition object so the runtime can wrap
 * a native object and forward calls to it. Each member is marked InternalCall, so the runtime
 * calls it either through the vtable slot set by declaration order or, for late-bound callers,
 * through IDispatch using its DispId. The full member list is declared here rather than left to
 * InwOaPartition2. A ComImport interface's vtable is built only from its own declarations, so this
 * order must match the native layout. Strings cross as BSTRs, object values as VARIANTs, and
 * collection and geometry results as interface pointers.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;


    /// <summary>
    /// FDual together with FDispatchable lets the same object be called early-bound through the
    /// vtable or late-bound through IDispatch. The Guid is the IID the runtime asks for in
    /// QueryInterface when a COM object is cast to this interface; if the native object does not
    /// answer to it, the cast throws InvalidCastException.
    /// </summary>
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("D914423A-A572-4858-BD06-149A21684B0D")]
    [ComImport()]
    public interface InwOaPartition3 : InwOaPartition2 {
        
        /// <summary>
        /// This property has no setter, so assigning it does not compile. Booleans in these COM
        /// signatures marshal as VARIANT_BOOL by default, not as a 4-byte BOOL.
        /// </summary>
        [DispId(1610743808)]
        bool nwReadOnly {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743808)]
            get;
        }
        
        [DispId(1610743809)]
        bool nwInvalidated {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743809)]
            get;
        }
        
        /// <summary>
        /// The handle, process and thread values come back as 32-bit ints. FHidden only hides them
        /// from type-library browsers; they can still be called from C#.
        /// </summary>
        [DispId(1610743810)]
        int nwHandle {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743810)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        
        [DispId(1610743811)]
        int nwID {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743811)]
            get;
        }
        
        /// <summary>
        /// Takes and returns a VARIANT, so a boxed value, a COM object or null (sent as VT_EMPTY)
        /// can be passed. The result is typed object and the caller must cast it.
        /// </summary>
        [DispId(1610743812)]
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        object Xtension([In()] [MarshalAsAttribute(UnmanagedType.Struct)] object vIn);
        
        [DispId(1610743813)]
        int nwProcess {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743813)]
            get;
        }
        
        [DispId(1610743814)]
        int nwThread {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743814)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
        }
        
        /// <summary>
        /// nwInit and nwInvalidate carry small fixed DispIds, unlike the rest of the interface.
        /// Late-bound callers that dispatch by id depend on these exact values.
        /// </summary>
        [DispId(991)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInit([In()] int nw_ptr, [In()] int nw_lock);
        
        [DispId(992)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInvalidate();
        
        /// <summary>
        /// The getter and setter share one DispId. IDispatch tells them apart by the property-get
        /// versus property-put flag, while the vtable gives them two consecutive slots in
        /// declaration order.
        /// </summary>
        [DispId(1610743817)]
        int nwLock {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743817)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743817)]
            [param: In()]
            set;
        }
        
        /// <summary>
        /// Only the setter is hidden from browsers; both accessors remain callable.
        /// </summary>
        [DispId(1610743819)]
        bool nwOwn {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743819)]
            [param: In()]
            set;
        }
        
        [DispId(1610743821)]
        string ObjectName {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743821)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Returns a VARIANT typed as object, so callers cast the copy to the interface they
        /// expect. A failed QueryInterface surfaces as InvalidCastException.
        /// </summary>
        [DispId(1610743822)]
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        object Copy();
        
        [DispId(1610809344)]
        string UserName {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809344)]
            [param: In()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }
        
        [DispId(1610809346)]
        string ClassUserName {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
        }
        
        [DispId(1610809347)]
        string ClassName {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809347)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// Both names are marshalled as BSTRs. A null C# string becomes a null BSTR rather than an
        /// empty one.
        /// </summary>
        [DispId(1610809348)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Rename([In()] [MarshalAsAttribute(UnmanagedType.BStr)] string class_name, [In()] [MarshalAsAttribute(UnmanagedType.BStr)] string class_username);
        
        /// <summary>
        /// IsGeometry through IsLayer are separate getters, so testing a node's kind costs one COM
        /// call per flag checked.
        /// </summary>
        [DispId(1610874880)]
        bool IsGeometry {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874880)]
            get;
        }
        
        [DispId(1610874881)]
        bool IsGroup {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874881)]
            get;
        }
        
        [DispId(1610874882)]
        bool IsPartition {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874882)]
            get;
        }
        
        [DispId(1610874883)]
        bool IsInsert {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874883)]
            get;
        }
        
        [DispId(1610874884)]
        bool IsLayer {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874884)]
            get;
        }
        
        /// <summary>
        /// The collection is returned as a COM interface pointer wrapped in a runtime callable
        /// wrapper. That wrapper holds a reference on the native object until it is released or
        /// collected.
        /// </summary>
        [DispId(1610874885)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        InwNodeAttributesColl Attributes();
        
        [DispId(1610874886)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        InwNodeFragsColl Fragments();
        
        /// <summary>
        /// Both flags cross as VARIANT_BOOL. The box comes back as an interface pointer, not a
        /// managed value type.
        /// </summary>
        [DispId(1610874887)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        InwLBox3f GetBoundingBox([In()] bool ignore_hidden, [In()] bool apply_xform);
        
        [DispId(1610874888)]
        bool IsOverrideHide {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874888)]
            get;
        }
        
        [DispId(1610874889)]
        bool IsOverrideShow {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874889)]
            get;
        }
        
        [DispId(1610874890)]
        bool IsOverrideTwoSided {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874890)]
            get;
        }
        
        [DispId(1610874891)]
        bool IsOverrideMaterial {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610874891)]
            get;
        }
        
        [DispId(1610940416)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        InwNodeNodesColl Children();
        
        [DispId(1611005952)]
        string filename {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1611005952)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
        }
        
        /// <summary>
        /// The unit enums cross as 32-bit integers. A native value with no matching enum name still
        /// comes through unchanged as that number.
        /// </summary>
        [DispId(1611071488)]
        nwEAngularUnits AngularUnits {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1611071488)]
            get;
        }
        
        [DispId(1611071489)]
        nwELinearUnits LinearUnits {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1611071489)]
            get;
        }
        
        /// <summary>
        /// The north and up vectors are fetched by separate calls, each returning its own
        /// unit-vector interface pointer.
        /// </summary>
        [DispId(1611137024)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        InwLUnitVec3f GetNorthVector();
        
        [DispId(1611137025)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        InwLUnitVec3f GetUpVector();
        
        [DispId(1611137026)]
        string SourceFilename {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1611137026)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
        }
    }
}

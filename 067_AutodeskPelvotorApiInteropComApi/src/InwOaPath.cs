/*
 * Declares the COM dual interface of a path object, which derives directly from InwBase. It
 * repeats the same common members (read-only, handle, lock, ownership, copy) in the same vtable
 * order as the partition interface, followed by its own path members. ArrayData moves a VARIANT
 * and Serialise a BSTR in both directions. Nodes and Fragments return collection interfaces.
 */
namespace Autodesk.Pelvotor.Api.Interop.ComApi {
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    
    
    /// <summary>
    /// The Guid is the IID used in QueryInterface when a COM object is cast to this interface.
    /// </summary>
    [ComImport()]
    [Guid("7CA0D669-EAFF-11D4-A066-00B0D011BBC8")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    public interface InwOaPath : InwBase {
        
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
        
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        [DispId(1610743812)]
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
        /// These two small fixed DispIds match the partition interface, so late-bound code
        /// dispatching by id works on either object.
        /// </summary>
        [DispId(991)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void nwInit([In()] int nw_ptr, [In()] int nw_lock);
        
        [DispId(992)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void nwInvalidate();
        
        [DispId(1610743817)]
        int nwLock {
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743817)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [DispId(1610743817)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            set;
        }
        
        [DispId(1610743819)]
        bool nwOwn {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610743819)]
            get;
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [MethodImpl(MethodImplOptions.InternalCall)]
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
        
        [DispId(1610743822)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAsAttribute(UnmanagedType.Struct)]
        object Copy();
        
        /// <summary>
        /// Both accessors share one DispId and marshal the value as a VARIANT. Assigning a managed
        /// array sends it as a SAFEARRAY inside the VARIANT. The getter returns object, which the
        /// caller must cast.
        /// </summary>
        [DispId(1610809344)]
        object ArrayData {
            [DispId(1610809344)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAsAttribute(UnmanagedType.Struct)]
            get;
            [DispId(1610809344)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In()]
            [param: MarshalAsAttribute(UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Read and written as a BSTR in both directions. A null string is sent as a null BSTR.
        /// </summary>
        [DispId(1610809346)]
        string Serialise {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            [return: MarshalAsAttribute(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1610809346)]
            [param: In()]
            [param: MarshalAsAttribute(UnmanagedType.BStr)]
            set;
        }
        
        /// <summary>
        /// The returned collection is wrapped in a runtime callable wrapper that keeps the native
        /// object alive until it is released or collected.
        /// </summary>
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        [DispId(1610809348)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        InwPathNodesColl Nodes();
        
        /// <summary>
        /// Returns the same fragment collection interface as the partition's Fragments, so code
        /// written against InwNodeFragsColl handles both.
        /// </summary>
        [DispId(1610809349)]
        [return: MarshalAsAttribute(UnmanagedType.Interface)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        InwNodeFragsColl Fragments();
    }
}

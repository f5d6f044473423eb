/*
 * Declares a COM interface that managed code uses to call into an AutoCAD view object. No member
 * has a managed body, so the runtime sends every call through the runtime-callable wrapper to the
 * COM object behind it. The members form two groups: object-level ones (handle, names, extended
 * data, owner and database links, deletion), with dispatch IDs of 1024 and above, and view
 * settings (center, size, target, direction, name), with IDs 1 to 6. Strings cross as BSTRs and
 * untyped values as VARIANTs. The declaration order fixes the vtable slot that each early-bound
 * call uses.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
    /// <summary>
    /// Because of ComImport, casting a COM object to IAcadView2 asks the object for the interface
    /// ID in the Guid below. An object that does not support it makes the cast throw
    /// InvalidCastException. The numeric flags are passed to the type library as they are, so keep
    /// the Guid and the member order exactly in step with the object, or calls will reach the wrong
    /// slot.
    /// </summary>
    [global::System.Runtime.InteropServices.ComImport()]
    [global::System.Runtime.InteropServices.TypeLibTypeAttribute(4160)]
    [global::System.Runtime.InteropServices.GuidAttribute("7D8ECA12-D2DC-4F4C-B8BD-F1709363597D")]
    public interface IAcadView2 : global::Autodesk.AutoCAD.Interop.Common.IAcadView
    {
        
        /// <summary>
        /// Read-only: only a getter is declared, so assigning Handle will not compile. Late-bound
        /// callers find this property by dispatch ID 1024, so that number must match the object's
        /// own ID.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1024)]
        string Handle
        {
            // InternalCall marks an accessor with no managed implementation. PreserveSig is not
            // set, so a failing HRESULT from the object is thrown as an exception instead of being
            // returned.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1024)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            get;
        }
        
        /// <summary>
        /// Another read-only BSTR property, at dispatch ID 1025, next in sequence after Handle.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1025)]
        string ObjectName
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1025)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            get;
        }
        
        /// <summary>
        /// The application name goes in as a BSTR. The data types and the data values come back as
        /// two separate VARIANT out parameters, so a caller must read the two results together as
        /// one pair.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1026)]
        void GetXData([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)] string AppName, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object XDataType, [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] out object XDataValue);
        
        /// <summary>
        /// Takes types and values in the same two-VARIANT shape that GetXData returns. Both are
        /// marked In, so nothing is marshalled back to the caller.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1027)]
        void SetXData([global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object XDataType, [global::System.Runtime.InteropServices.InAttribute()] [global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)] object XDataValue);
        
        /// <summary>
        /// Parameterless, like Erase below, but under dispatch ID 1028 instead of 1141. A
        /// late-bound caller picks a method by its ID, so the two are not interchangeable at the
        /// dispatch level.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1028)]
        void Delete();
        
        /// <summary>
        /// Returned as a 32-bit int with no MarshalAs, so it crosses as a plain integer.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1029)]
        int ObjectID
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1029)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            get;
        }
        
        /// <summary>
        /// Marshalled as an IDispatch pointer and exposed only as object. Callers must cast it to a
        /// known interface or use late binding to reach its members.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1030)]
        object Application
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1030)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            get;
        }
        
        /// <summary>
        /// Unlike Application and Document, this is marshalled as a typed interface pointer and
        /// comes back as an AcadDatabase wrapper. It also carries different function flags from its
        /// neighbours.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1031)]
        global::Autodesk.AutoCAD.Interop.Common.AcadDatabase Database
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1031)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1088)))]
            get;
        }
        
        /// <summary>
        /// A plain bool read from the object. It sits next to GetExtensionDictionary, which returns
        /// the dictionary itself.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1032)]
        bool HasExtensionDictionary
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1032)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            get;
        }
        
        /// <summary>
        /// Returns the dictionary as a typed interface pointer wrapped as AcadDictionary. Any
        /// failure reported by the object arrives as an exception.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1033)]
        [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Interface)]
        global::Autodesk.AutoCAD.Interop.Common.AcadDictionary GetExtensionDictionary();
        
        /// <summary>
        /// Returned as a 32-bit int, in the same form as ObjectID.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1034)]
        int OwnerID
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1034)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            get;
        }
        
        /// <summary>
        /// Like Application, this comes back as an untyped IDispatch object that the caller must
        /// cast or call late-bound.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1035)]
        object Document
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1035)]
            [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            get;
        }
        
        /// <summary>
        /// Dispatch ID 1141 breaks the 1024–1035 run. It must keep this exact value, because
        /// late-bound calls find Erase by that number.
        /// </summary>
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [global::System.Runtime.InteropServices.DispIdAttribute(1141)]
        [global::System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(64)))]
        void Erase();
        
        /// <summary>
        /// The view properties start here, with dispatch IDs 1 to 6. Center travels as a VARIANT
        /// both ways, so the object decides its runtime shape. The getter is declared before the
        /// setter, and that order fixes their relative vtable slots.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(1)]
        object Center
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            // The setter marshals the incoming object as an In VARIANT, so the caller's value is
            // not updated on return.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(1)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// A double passed with no MarshalAs. Get and set both use dispatch ID 2, which lets
        /// late-bound callers tell them apart only by the kind of invoke.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(2)]
        double Height
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(2)]
            get;
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(2)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Same shape as Height under dispatch ID 3. Keep Width after Height so both keep their
        /// vtable positions.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(3)]
        double Width
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(3)]
            get;
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(3)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            set;
        }
        
        /// <summary>
        /// Another VARIANT property with a getter and a setter, like Center. Values go through
        /// unchecked, so any rejection comes from the object as an exception.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(4)]
        object Target
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(4)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(4)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// Same VARIANT get/set shape as Target and Center, under dispatch ID 5.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(5)]
        object Direction
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(5)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
            get;
            
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(5)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.Struct)]
            set;
        }
        
        /// <summary>
        /// The only string property here with a setter. It uses BSTR marshalling in both
        /// directions.
        /// </summary>
        [global::System.Runtime.InteropServices.DispIdAttribute(6)]
        string Name
        {
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [return: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            [global::System.Runtime.InteropServices.DispIdAttribute(6)]
            get;
            
            // The new name is sent as an In BSTR, and any HRESULT failure from the object is
            // thrown to the caller.
            [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            [global::System.Runtime.InteropServices.DispIdAttribute(6)]
            [param: global::System.Runtime.InteropServices.InAttribute()]
            [param: global::System.Runtime.InteropServices.MarshalAs(global::System.Runtime.InteropServices.UnmanagedType.BStr)]
            set;
        }
    }
}

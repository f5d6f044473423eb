/*
 * Declares a COM import interface through which managed code reaches an object in an unmanaged COM
 * server; no member has a managed body, so every call, property read and property write is
 * forwarded by the runtime to the COM object behind the reference. Callers get an instance by
 * casting a COM object to this type, which makes the runtime query that object for the GUID below.
 * Because the interface is both dual and dispatchable, declaration order fixes the vtable slot
 * each early-bound call uses, while the DispId on each member serves late-bound IDispatch callers.
 * All members share the one underlying COM pointer and keep no managed state.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
    /// <summary>
    /// ComImport marks the type as a view of an existing COM interface, so the runtime builds call
    /// stubs from these declarations instead of expecting any managed class to implement them.
    /// </summary>
    [System.Runtime.InteropServices.ComImport]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(0x1040)]
    [System.Runtime.InteropServices.GuidAttribute("65D764C6-C6E2-412C-BAE1-28E93215A3D1")]
    public interface IAcadSubDMesh2 : Autodesk.AutoCAD.Interop.Common.IAcadSubDMesh
    {
        
        /// <summary>
        /// A ComImport interface does not inherit vtable slots from its base in managed metadata,
        /// so inherited members are declared again here, in slot order; moving, removing or
        /// inserting a member shifts every slot after it and sends early-bound calls to the wrong
        /// native function.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1024)]
        string Handle
        {
            // The accessor repeats the property's DispId so late-bound and early-bound metadata
            // agree; TypeLibFunc 1024 is TypeLibFuncFlags.FNonBrowsable, which only hides the
            // member from object browsers and does not change the call.
            [System.Runtime.InteropServices.DispIdAttribute(1024)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Read-only, like Handle; the value arrives as a BSTR and the marshaler turns it into a
        /// managed string.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1025)]
        string ObjectName
        {
            [System.Runtime.InteropServices.DispIdAttribute(1025)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Both outputs are VARIANTs (UnmanagedType.Struct), so callers receive plain objects whose
        /// runtime types, typically arrays, must be checked before casting; AppName goes in as a
        /// BSTR.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1026)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetXData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string AppName, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object XDataType, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object XDataValue);
        
        /// <summary>
        /// Takes the same pair of VARIANT values that GetXData hands out, so type and value
        /// arguments must be passed as matching objects; their shape is not checked in managed code
        /// and a mismatch surfaces only as a failure HRESULT from the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1027)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void SetXData([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object XDataType, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object XDataValue);
        
        /// <summary>
        /// Without PreserveSig, each void method here still returns an HRESULT natively, and any
        /// failure code is turned into a managed exception such as COMException, so callers should
        /// wrap these calls rather than test a return value.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1028)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Delete();
        
        /// <summary>
        /// ComAliasName only records the type library's LONG_PTR alias; it has no marshaling
        /// effect, and the value travels as a 64-bit signed integer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1029)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
        long ObjectID
        {
            // The retval alias on the getter mirrors the property-level alias and likewise only
            // documents the native type.
            [System.Runtime.InteropServices.DispIdAttribute(1029)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Typed as object because it comes back as a raw IDispatch pointer; the caller casts it to
        /// whichever interface it needs, which triggers a fresh QueryInterface.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1030)]
        object Application
        {
            // MarshalAs IDispatch on the return asks the marshaler to expect an IDispatch pointer
            // rather than a VARIANT.
            [System.Runtime.InteropServices.DispIdAttribute(1030)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Unlike Application and Document, this property is strongly typed, so the marshaler wraps
        /// the returned interface pointer directly as an AcadDatabase.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1031)]
        Autodesk.AutoCAD.Interop.Common.AcadDatabase Database
        {
            // TypeLibFunc 1088 is 1024 plus 64, FNonBrowsable combined with FHidden, so the member
            // is both hidden and non-browsable in type-library tools while remaining callable.
            [System.Runtime.InteropServices.DispIdAttribute(1031)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1088)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// A managed bool in a COM interop signature is marshaled as VARIANT_BOOL by default, so
        /// the native true value of -1 reads as true here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1032)]
        bool HasExtensionDictionary
        {
            // Only a getter is declared, so assignment does not compile and any change must happen
            // through other members.
            [System.Runtime.InteropServices.DispIdAttribute(1032)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Returns an interface pointer that the marshaler wraps as AcadDictionary; because
        /// PreserveSig is absent, a failure HRESULT throws instead of yielding null.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1033)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
        Autodesk.AutoCAD.Interop.Common.AcadDictionary GetExtensionDictionary();
        
        /// <summary>
        /// Same 64-bit LONG_PTR shape as ObjectID; keep the two consistent when comparing
        /// identifiers.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1034)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
        long OwnerID
        {
            // Alias attributes on this getter are documentation only, as with ObjectID.
            [System.Runtime.InteropServices.DispIdAttribute(1034)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Returned as untyped IDispatch like Application, so callers cast to the interface they
        /// expect.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1035)]
        object Document
        {
            // The getter's IDispatch return marshaling matches Application, so both come back as
            // plain COM objects.
            [System.Runtime.InteropServices.DispIdAttribute(1035)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// The DispId jumps from 1035 to 1141 here; DispIds need not be sequential, and the slot
        /// comes from position in the declaration, not from the DispId, so do not reorder members
        /// by DispId. TypeLibFunc 0x40 is FHidden.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1141)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(0x0040)))]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Erase();
        
        /// <summary>
        /// A 32-bit int view alongside the 64-bit ObjectID; they are separate native members with
        /// separate DispIds, and nothing in the managed side ties their values together.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1142)]
        int ObjectID32
        {
            // Getter only, hidden from browsers by flag 1024 like the other identifier getters.
            [System.Runtime.InteropServices.DispIdAttribute(1142)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// The 32-bit counterpart to OwnerID, declared as its own slot with DispId 1143.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1143)]
        int OwnerID32
        {
            // Read-only and non-browsable, following the same pattern as ObjectID32.
            [System.Runtime.InteropServices.DispIdAttribute(1143)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// DispId 1302 is declared before 1281 even though the number is larger; this ordering
        /// reflects vtable position and must be kept as is.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1302)]
        Autodesk.AutoCAD.Interop.Common.AcadAcCmColor TrueColor
        {
            // The getter returns an interface pointer wrapped as AcadAcCmColor; changes made on
            // that wrapper go to whatever COM object the server handed back.
            [System.Runtime.InteropServices.DispIdAttribute(1302)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter passes an interface pointer in, so assigning a color object sends its COM
            // reference to the server rather than copying managed fields.
            [System.Runtime.InteropServices.DispIdAttribute(1302)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Strings in both directions are marshaled as BSTR, so a managed null goes across as a
        /// null BSTR and the server decides how to handle it.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1281)]
        string Layer
        {
            // The BSTR returned by the server is converted into a new managed string and the
            // native string is released by the marshaler.
            [System.Runtime.InteropServices.DispIdAttribute(1281)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // In-only BSTR parameter: the server receives a temporary BSTR that the marshaler
            // frees after the call.
            [System.Runtime.InteropServices.DispIdAttribute(1281)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Another BSTR-valued read/write property, marshaled the same way as Layer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1282)]
        string Linetype
        {
            // The getter converts the returned BSTR into a managed string, as in Layer.
            [System.Runtime.InteropServices.DispIdAttribute(1282)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter sends a temporary in-only BSTR, matching Layer's setter.
            [System.Runtime.InteropServices.DispIdAttribute(1282)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// ACAD_NOUNITS is only an alias recorded from the type library; the value is an ordinary
        /// double with no unit conversion done by the marshaler.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1283)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double LinetypeScale
        {
            // The return alias on this getter repeats the property alias for tooling and has no
            // runtime effect.
            [System.Runtime.InteropServices.DispIdAttribute(1283)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter passes a plain double by value; the alias attribute does not constrain
            // the range, so any limits are enforced, if at all, by the server.
            [System.Runtime.InteropServices.DispIdAttribute(1283)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Both accessors carry flag 1024 but remain callable; bool is marshaled as VARIANT_BOOL.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1284)]
        bool Visible
        {
            // The getter reads a VARIANT_BOOL from the server and yields true for any nonzero
            // value.
            [System.Runtime.InteropServices.DispIdAttribute(1284)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter sends true as VARIANT_BOOL -1 and false as 0.
            [System.Runtime.InteropServices.DispIdAttribute(1284)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// The count and angle go in as plain int and double, the center point as a VARIANT, so a
        /// managed double array can be passed there; the result is a VARIANT whose runtime type the
        /// caller must inspect.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1285)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object ArrayPolar([System.Runtime.InteropServices.InAttribute()] int NumberOfObjects, [System.Runtime.InteropServices.InAttribute()] double AngleToFill, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object CenterPoint);
        
        /// <summary>
        /// All six arguments are value types passed by value; only the return is a VARIANT, so, for
        /// example, passing 2, 3 and 1 with three distances marshals as six simple scalars and
        /// nothing array-shaped.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1286)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object ArrayRectangular([System.Runtime.InteropServices.InAttribute()] int NumberOfRows, [System.Runtime.InteropServices.InAttribute()] int NumberOfColumns, [System.Runtime.InteropServices.InAttribute()] int NumberOfLevels, [System.Runtime.InteropServices.InAttribute()] double DistBetweenRows, [System.Runtime.InteropServices.InAttribute()] double DistBetweenCols, [System.Runtime.InteropServices.InAttribute()] double DistBetweenLevels);
        
        /// <summary>
        /// A single VARIANT_BOOL argument; as with the other void methods, a failure HRESULT
        /// becomes an exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1287)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Highlight([System.Runtime.InteropServices.InAttribute()] bool HighlightFlag);
        
        /// <summary>
        /// Returns a new COM reference as IDispatch, typed as object, so callers cast it to the
        /// interface they need.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1288)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object Copy();
        
        /// <summary>
        /// Both points travel as VARIANTs, which lets callers pass managed arrays; their length and
        /// element type are not checked before the call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1289)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Move([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object FromPoint, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object ToPoint);
        
        /// <summary>
        /// The base point goes in as a VARIANT and the angle as a double passed by value; units of
        /// the angle are not fixed by this declaration.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1290)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Rotate([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object BasePoint, [System.Runtime.InteropServices.InAttribute()] double RotationAngle);
        
        /// <summary>
        /// Two VARIANT points and a double angle, in that order; swapping the points changes the
        /// arguments the server receives because position, not name, decides binding for vtable
        /// calls.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1291)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Rotate3D([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point2, [System.Runtime.InteropServices.InAttribute()] double RotationAngle);
        
        /// <summary>
        /// Returns an IDispatch reference typed as object, like Copy.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1292)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object Mirror([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point2);
        
        /// <summary>
        /// Three VARIANT points in, IDispatch out; the lowercase name of the third parameter
        /// matters only to named-argument callers and not to the vtable call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1293)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IDispatch)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object Mirror3D([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point1, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Point2, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object point3);
        
        /// <summary>
        /// A VARIANT base point and a double factor; no range check happens on the managed side, so
        /// a zero or negative factor reaches the server unchanged.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1294)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void ScaleEntity([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object BasePoint, [System.Runtime.InteropServices.InAttribute()] double ScaleFactor);
        
        /// <summary>
        /// The matrix travels as one VARIANT, so a managed two-dimensional double array can be
        /// passed; its dimensions are not validated before the call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1295)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void TransformBy([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object TransformationMatrix);
        
        /// <summary>
        /// Takes no arguments; only the HRESULT comes back, and a failure is thrown as an
        /// exception.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1296)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void Update();
        
        /// <summary>
        /// Two VARIANT out parameters; each comes back as an object that must be cast, typically to
        /// an array, before use.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1297)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        void GetBoundingBox([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object MinPoint, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] out object MaxPoint);
        
        /// <summary>
        /// The other object goes in as IDispatch, so any COM object exposing IDispatch is accepted
        /// by the marshaler; the enum option passes as an int-sized value, and the result is a
        /// VARIANT to be type-checked.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1298)]
        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        object IntersectWith([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.IDispatch)] object IntersectObject, [System.Runtime.InteropServices.InAttribute()] Autodesk.AutoCAD.Interop.Common.AcExtendOption option);
        
        /// <summary>
        /// Read/write BSTR property marshaled the same way as Layer and Linetype.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1299)]
        string PlotStyleName
        {
            // The getter converts the returned BSTR into a managed string, as in Layer.
            [System.Runtime.InteropServices.DispIdAttribute(1299)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter sends an in-only BSTR that the marshaler frees after the call.
            [System.Runtime.InteropServices.DispIdAttribute(1299)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// The value is an enum type and also carries its type-library alias; it crosses the
        /// boundary as the enum's underlying integer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1300)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
        Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT Lineweight
        {
            // The getter's return alias repeats the property alias and has no marshaling effect.
            [System.Runtime.InteropServices.DispIdAttribute(1300)]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter sends the enum's underlying integer; values outside the declared members
            // are not rejected by the managed side.
            [System.Runtime.InteropServices.DispIdAttribute(1300)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Read-only; the returned interface pointer is wrapped as AcadHyperlinks.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1301)]
        Autodesk.AutoCAD.Interop.Common.AcadHyperlinks Hyperlinks
        {
            // Marshaled as a plain interface pointer rather than IDispatch, so the wrapper is
            // strongly typed.
            [System.Runtime.InteropServices.DispIdAttribute(1301)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Interface)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// DispId 1399 sits before 1397 and 1398 in declaration order; keep this order because it
        /// fixes the vtable slots.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1399)]
        string Material
        {
            // The getter returns a BSTR converted into a managed string.
            [System.Runtime.InteropServices.DispIdAttribute(1399)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter sends an in-only BSTR freed after the call.
            [System.Runtime.InteropServices.DispIdAttribute(1399)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Read-only and marked 1088, hidden and non-browsable, yet still callable from managed
        /// code.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1397)]
        string EntityName
        {
            // The hidden, non-browsable flags on this getter do not restrict calls from managed
            // code.
            [System.Runtime.InteropServices.DispIdAttribute(1397)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1088)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.BStr)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// An int read-only value with the same hidden flags as EntityName; the meaning of specific
        /// values is not defined here.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1398)]
        int EntityType
        {
            // The getter returns a plain 32-bit int with no alias or marshaling attribute.
            [System.Runtime.InteropServices.DispIdAttribute(1398)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1088)))]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// The lowercase name and DispId 1280 come after higher DispIds; the enum alias only
        /// documents the native type, and the value crosses as the enum's underlying integer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1280)]
        [System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
        Autodesk.AutoCAD.Interop.Common.ACAD_COLOR color
        {
            // Flag 0x40 is FHidden, so this getter is hidden from browsers but still callable.
            [System.Runtime.InteropServices.DispIdAttribute(1280)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(0x0040)))]
            [return: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter shares the hidden flag; values are passed as the enum's underlying
            // integer without range checks on the managed side.
            [System.Runtime.InteropServices.DispIdAttribute(1280)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(0x0040)))]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.ComAliasNameAttribute("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// DispIds restart at 1 here for the members this interface adds on top of the redeclared
        /// base members; the value is a plain int in both directions.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        int Smoothness
        {
            // The getter returns a plain int with no marshaling attributes.
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The int goes in by value, and any range check happens only in the server.
            [System.Runtime.InteropServices.DispIdAttribute(1)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// The whole coordinate set moves as one VARIANT, so reading yields an object (typically an
        /// array) to cast, and writing sends whatever managed object is assigned, with no length or
        /// shape check before the call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        object Coordinates
        {
            // The getter returns a VARIANT, so callers must cast the result before use.
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter passes the assigned object as an in-only VARIANT.
            [System.Runtime.InteropServices.DispIdAttribute(3)]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// IndexerName makes the metadata name of this indexer Coordinate instead of the default
        /// Item; C# callers write mesh[i], and the zero-based or one-based meaning of Index is
        /// decided by the server.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [System.Runtime.CompilerServices.IndexerName("Coordinate")]
        object this[[System.Runtime.InteropServices.InAttribute()] int Index] {
            // The getter returns one VARIANT per index and carries the non-browsable flag; an
            // out-of-range index comes back as a failure HRESULT and is thrown as an exception.
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
            // The setter takes the value as an in-only VARIANT alongside the index, so each
            // assignment is a separate call across the COM boundary.
            [System.Runtime.InteropServices.DispIdAttribute(4)]
            [System.Runtime.InteropServices.TypeLibFuncAttribute(((short)(1024)))]
            [param: System.Runtime.InteropServices.InAttribute()]
            [param: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            set;
        }
        
        /// <summary>
        /// Read-only int with no setter; it is fetched from the server on each access and not
        /// cached, so reading it inside a loop repeats the native call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        int VertexCount
        {
            // The getter returns a plain 32-bit int with no marshaling attributes.
            [System.Runtime.InteropServices.DispIdAttribute(5)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
        
        /// <summary>
        /// Also read-only and fetched on every access, like VertexCount; it is the last slot, so
        /// new members must be appended after it to keep earlier slots stable.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        int FaceCount
        {
            // The getter returns a plain 32-bit int; any failure HRESULT is thrown as an
            // exception.
            [System.Runtime.InteropServices.DispIdAttribute(6)]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
            get;
        }
    }
}

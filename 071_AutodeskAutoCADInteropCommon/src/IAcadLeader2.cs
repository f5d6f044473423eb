/*
 * Declares a COM interface through which managed code reads and changes one drawing object held by
 * a COM server. It covers general object members (handle, extended data, owner and database
 * links), entity edits such as copy, move, rotate, mirror and array, and settings specific to this
 * type such as vertex coordinates, arrowhead and annotation. No member has a managed body. The
 * runtime forwards each call to the COM object, through the vtable for early-bound callers or
 * through IDispatch by DispId for late-bound ones. Strings cross as BSTRs, and parameters
 * marshaled as Struct travel as VARIANTs, so points and arrays arrive in C# as object.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// ComImport with this Guid means no managed class implements the interface; a cast of a COM
    /// object to it runs QueryInterface for this GUID, so changing the GUID makes that cast fail.
    /// TypeLibType 0x1040 combines the dispatchable (0x1000) and dual (0x40) flags, so members are
    /// reachable both by vtable slot and by DispId.
    /// </summary>
    [ComImport]
    [Guid("CDB03FE1-B5CB-41A5-9D4B-B1D25989AF6B")]
    [TypeLibType((short) 0x1040)]
    public interface IAcadLeader2 : IAcadLeader
    {
        /// <summary>
        /// The getter returns a BSTR that the marshaler turns into a .NET string. TypeLibFunc 0x400
        /// is the nonbrowsable flag, which hides the member from object browsers but not from
        /// callers.
        /// </summary>
        [DispId(0x400)]
        string Handle { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x400), TypeLibFunc((short) 0x400)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x401)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x401), TypeLibFunc((short) 0x400)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        /// <summary>
        /// AppName goes in as a BSTR. Both outputs come back as VARIANTs, so the caller receives
        /// object values and must cast them to whatever the server stored; the interface itself
        /// says nothing about their shape.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x402)]
        void GetXData([In, MarshalAs(UnmanagedType.BStr)] string AppName, [MarshalAs(UnmanagedType.Struct)] out object XDataType, [MarshalAs(UnmanagedType.Struct)] out object XDataValue);
        /// <summary>
        /// Both arguments are passed as VARIANTs. If the server rejects their contents it returns a
        /// failing HRESULT, which the runtime raises as a COMException rather than returning a
        /// status.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x403)]
        void SetXData([In, MarshalAs(UnmanagedType.Struct)] object XDataType, [In, MarshalAs(UnmanagedType.Struct)] object XDataValue);
        [DispId(0x404)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Delete();

        /// <summary>
        /// ComAliasName only records the type library's typedef name; on the managed side the value
        /// is a plain 64-bit long. ObjectID32 further down returns the same kind of identifier as a
        /// 32-bit int.
        /// </summary>
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
        [DispId(0x405)]
        long ObjectID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 0x400), DispId(0x405)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")] get; }

        /// <summary>
        /// Marshaled as IDispatch, so the result is an untyped object that must be used late-bound
        /// (for example through dynamic) or cast to a known interface.
        /// </summary>
        [DispId(0x406)]
        object Application { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x406), TypeLibFunc((short) 0x400)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>
        /// Unlike Application, this getter is typed as AcadDatabase and marshaled as an interface
        /// pointer. TypeLibFunc 0x440 adds the hidden flag (0x40) to nonbrowsable (0x400).
        /// </summary>
        [DispId(0x407)]
        AcadDatabase Database { [return: MarshalAs(UnmanagedType.Interface)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x407), TypeLibFunc((short) 0x440)] get; }

        [DispId(0x408)]
        bool HasExtensionDictionary { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 0x400), DispId(0x408)] get; }

        /// <summary>
        /// Returns a typed AcadDictionary interface pointer; HasExtensionDictionary above is a
        /// separate read-only flag, and this interface ties the two together only by name.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x409)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AcadDictionary GetExtensionDictionary();

        [DispId(0x40a), ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
        long OwnerID { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 0x400), DispId(0x40a)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")] get; }

        [DispId(0x40b)]
        object Document { [DispId(0x40b), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 0x400)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }

        /// <summary>
        /// TypeLibFunc 0x40 marks this method hidden in the type library. It is still callable from
        /// C#.
        /// </summary>
        [DispId(0x475)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [TypeLibFunc((short) 0x40)]
        void Erase();

        /// <summary>
        /// A 32-bit counterpart to ObjectID. Its DispId is 0x476, so a late-bound caller that asks
        /// for it by name reaches a different entry than ObjectID (0x405).
        /// </summary>
        [DispId(0x476)]
        int ObjectID32 { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x476), TypeLibFunc((short) 0x400)] get; }

        [DispId(0x477)]
        int OwnerID32 { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 0x400), DispId(0x477)] get; }

        /// <summary>
        /// Read and write both pass an AcadAcCmColor interface pointer rather than a number, unlike
        /// the enum-typed color property further down.
        /// </summary>
        [DispId(0x516)]
        AcadAcCmColor TrueColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x516)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x516)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }

        [DispId(0x501)]
        string Layer { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x501)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x501)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        [DispId(0x502)]
        string Linetype { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x502)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x502)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// ACAD_NOUNITS only records the type library alias; in C# the scale is an ordinary double
        /// in both directions.
        /// </summary>
        [DispId(0x503), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double LinetypeScale { [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x503)] get; [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x503)] set; }

        /// <summary>
        /// Getter and setter carry their own DispId attributes, and both must keep 0x504 so that
        /// late-bound reads and writes reach the same property.
        /// </summary>
        [DispId(0x504)]
        bool Visible { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x504), TypeLibFunc((short) 0x400)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 0x400), DispId(0x504)] [param: In] set; }

        /// <summary>
        /// CenterPoint is passed as a VARIANT, so the caller supplies a boxed value such as a
        /// double array. The result also comes back as a VARIANT and must be cast by the caller.
        /// </summary>
        [DispId(0x505)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ArrayPolar([In] int NumberOfObjects, [In] double AngleToFill, [In, MarshalAs(UnmanagedType.Struct)] object CenterPoint);
        /// <summary>
        /// All counts and distances are plain ints and doubles passed by value. As with ArrayPolar,
        /// the result is a VARIANT the caller must unbox.
        /// </summary>
        [DispId(0x506)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ArrayRectangular([In] int NumberOfRows, [In] int NumberOfColumns, [In] int NumberOfLevels, [In] double DistBetweenRows, [In] double DistBetweenCols, [In] double DistBetweenLevels);
        [DispId(0x507)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Highlight([In] bool HighlightFlag);
        /// <summary>
        /// The copy comes back through IDispatch as an untyped object. Casting it to a typed
        /// interface triggers another QueryInterface on the returned COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x508)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Copy();
        /// <summary>
        /// Both points are VARIANT-marshaled objects, so a wrongly shaped value fails only at call
        /// time on the COM side, not at compile time.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x509)]
        void Move([In, MarshalAs(UnmanagedType.Struct)] object FromPoint, [In, MarshalAs(UnmanagedType.Struct)] object ToPoint);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x50a)]
        void Rotate([In, MarshalAs(UnmanagedType.Struct)] object BasePoint, [In] double RotationAngle);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x50b)]
        void Rotate3D([In, MarshalAs(UnmanagedType.Struct)] object Point1, [In, MarshalAs(UnmanagedType.Struct)] object Point2, [In] double RotationAngle);
        /// <summary>
        /// Returns an IDispatch object like Copy. Mirror3D below takes a third point and returns
        /// its result the same way.
        /// </summary>
        [DispId(0x50c)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        object Mirror([In, MarshalAs(UnmanagedType.Struct)] object Point1, [In, MarshalAs(UnmanagedType.Struct)] object Point2);
        [DispId(0x50d)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Mirror3D([In, MarshalAs(UnmanagedType.Struct)] object Point1, [In, MarshalAs(UnmanagedType.Struct)] object Point2, [In, MarshalAs(UnmanagedType.Struct)] object point3);
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x50e)]
        void ScaleEntity([In, MarshalAs(UnmanagedType.Struct)] object BasePoint, [In] double ScaleFactor);
        /// <summary>
        /// The matrix goes over as one VARIANT. Its dimensions are not expressed in the signature,
        /// so the shape is checked only by the server.
        /// </summary>
        [DispId(0x50f)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void TransformBy([In, MarshalAs(UnmanagedType.Struct)] object TransformationMatrix);
        [DispId(0x510)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Update();
        /// <summary>
        /// Both corners come back through out VARIANTs. The caller must cast each one before
        /// reading coordinates.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        [DispId(0x511)]
        void GetBoundingBox([MarshalAs(UnmanagedType.Struct)] out object MinPoint, [MarshalAs(UnmanagedType.Struct)] out object MaxPoint);
        /// <summary>
        /// The other object is passed as IDispatch, so any COM object exposing IDispatch compiles
        /// here. The AcExtendOption value is sent as its underlying enum value, and the result is
        /// an unboxed VARIANT the caller must cast.
        /// </summary>
        [DispId(0x512)]
        [return: MarshalAs(UnmanagedType.Struct)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        object IntersectWith([In, MarshalAs(UnmanagedType.IDispatch)] object IntersectObject, [In] AcExtendOption option);

        [DispId(0x513)]
        string PlotStyleName { [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x513)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x513)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// The ACAD_LWEIGHT alias sits on the property, the getter return and the setter parameter,
        /// so the enum type stays the same on read and write.
        /// </summary>
        [DispId(0x514), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
        ACAD_LWEIGHT Lineweight { [DispId(0x514), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x514)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")] set; }

        [DispId(0x515)]
        AcadHyperlinks Hyperlinks { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x515)] [return: MarshalAs(UnmanagedType.Interface)] get; }

        [DispId(0x577)]
        string Material { [DispId(0x577)] [return: MarshalAs(UnmanagedType.BStr)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x577)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Read-only. TypeLibFunc 0x440 hides it and makes it nonbrowsable, the same as EntityType
        /// below.
        /// </summary>
        [DispId(0x575)]
        string EntityName { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x575), TypeLibFunc((short) 0x440)] [return: MarshalAs(UnmanagedType.BStr)] get; }

        [DispId(0x576)]
        int EntityType { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x576), TypeLibFunc((short) 0x440)] get; }

        /// <summary>
        /// The lowercase name is what C# callers must use. Both accessors carry the hidden flag
        /// (0x40), and the value is an ACAD_COLOR enum rather than the AcadAcCmColor interface used
        /// by TrueColor.
        /// </summary>
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
        [DispId(0x500)]
        ACAD_COLOR color { [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")] [DispId(0x500), TypeLibFunc((short) 0x40), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 0x40), DispId(0x500)] set; }

        /// <summary>
        /// The whole coordinate set is read and written as one VARIANT. The indexer further down
        /// reads or writes a single entry by position instead.
        /// </summary>
        [DispId(0x40)]
        object Coordinates { [return: MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x40)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x40)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }

        /// <summary>
        /// A read-only, nonbrowsable VARIANT. No setter is declared, so assigning it does not
        /// compile.
        /// </summary>
        [DispId(0x601)]
        object Normal { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x601), TypeLibFunc((short) 0x400)] [return: MarshalAs(UnmanagedType.Struct)] get; }

        [DispId(0x606)]
        string StyleName { [return: MarshalAs(UnmanagedType.BStr)] [DispId(0x606), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x606)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }

        /// <summary>
        /// Get and set pass the AcLeaderType enum by value. The getter has no MarshalAs, so the
        /// default enum marshaling applies.
        /// </summary>
        [DispId(0x41)]
        AcLeaderType Type { [DispId(0x41), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x41), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }

        /// <summary>
        /// Takes no arguments and returns nothing. Any failure shows up only as a COMException from
        /// a failing HRESULT.
        /// </summary>
        [DispId(0x42)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
        void Evaluate();
        /// <summary>
        /// IndexerName makes the indexer appear to COM and reflection as Coordinate, while C# code
        /// uses this[index]. Each element is a VARIANT, so reads return object and writes take a
        /// boxed value.
        /// </summary>
        [DispId(0x43), IndexerName("Coordinate")]
        object this[[In] int Index] { [return: MarshalAs(UnmanagedType.Struct)] [DispId(0x43), TypeLibFunc((short) 0x400), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [param: In, MarshalAs(UnmanagedType.Struct)] [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 0x400), DispId(0x43)] set; }

        /// <summary>
        /// Both accessors pass an AcadEntity interface pointer. The setter takes any object
        /// implementing that interface; what the server accepts is decided on its side.
        /// </summary>
        [DispId(0x44)]
        AcadEntity Annotation { [return: MarshalAs(UnmanagedType.Interface)] [DispId(0x44), TypeLibFunc((short) 0x400), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), TypeLibFunc((short) 0x400), DispId(0x44)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }

        /// <summary>
        /// A plain double in both directions, with no unit alias, unlike ScaleFactor and
        /// LinetypeScale.
        /// </summary>
        [DispId(0x607)]
        double ArrowheadSize { [DispId(0x607), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(0x607)] [param: In] set; }

        [DispId(0x45)]
        AcDimArrowheadType ArrowheadType { [DispId(0x45), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [param: In] [DispId(0x45), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }

        /// <summary>
        /// This DispId is written in decimal while its neighbours use hex. Only the numeric value
        /// matters for dispatch, so it must stay 13.
        /// </summary>
        [DispId(13)]
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
        ACAD_COLOR DimensionLineColor { [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(13)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")] get; [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")] [DispId(13), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }

        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT"), DispId(0x60e)]
        ACAD_LWEIGHT DimensionLineWeight { [DispId(0x60e), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")] get; [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")] [DispId(0x60e), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }

        /// <summary>
        /// Another ACAD_NOUNITS double. Its DispId (0x611) differs from ScaleEntity's (0x50e), so
        /// late binding keeps the property and the method apart.
        /// </summary>
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS"), DispId(0x611)]
        double ScaleFactor { [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] [DispId(0x611), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] [DispId(0x611), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }

        /// <summary>
        /// The AcDimVerticalJustification enum is passed by value on both get and set.
        /// </summary>
        [DispId(0x612)]
        AcDimVerticalJustification VerticalTextPosition { [DispId(0x612), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [DispId(0x612), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [param: In] set; }

        [DispId(0x60d)]
        double TextGap { [DispId(0x60d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] get; [param: In] [DispId(0x60d), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] set; }

        /// <summary>
        /// A BSTR property whose get and set are both nonbrowsable. Its DispId is written in
        /// decimal like DimensionLineColor and must keep that value for late-bound access.
        /// </summary>
        [DispId(70)]
        string ArrowheadBlock { [DispId(70), TypeLibFunc((short) 0x400), MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime), DispId(70), TypeLibFunc((short) 0x400)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}

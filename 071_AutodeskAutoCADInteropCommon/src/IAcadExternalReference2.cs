/*
 * Declares a dual COM interface through which .NET code calls an external-reference object that
 * lives outside the runtime, so no logic runs here. Every accessor and method is an InternalCall
 * stub that the runtime forwards to the COM object. Early-bound calls go through the vtable slot
 * given by declaration order, and late-bound calls go through IDispatch by the member's DispId.
 * Strings cross as BSTR, object-typed values as VARIANT or IDispatch pointers, and
 * LONG_PTR-aliased values as 64-bit longs. A caller gets an instance by casting a COM object that
 * answers QueryInterface for the Guid below.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
    using System;
    using System.CodeDom.Compiler;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid is the interface identifier the runtime asks for when a COM object is cast to this
    /// type. FDual lets calls go through either the vtable or IDispatch, and FOleAutomation limits
    /// signatures to types Automation can marshal. ComImport interfaces map members to vtable slots
    /// in the order they are declared. Inserting, removing or reordering any member here shifts
    /// every later slot and sends early-bound calls to the wrong native function.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FOleAutomation | TypeLibTypeFlags.FDual), Guid("5C4C4AE9-C55A-4270-A5BE-1B1A6AC12123")]
    public interface IAcadExternalReference2 : IAcadExternalReference
    {
        /// <summary>
        /// TypeLibFunc 0x400 is TypeLibFuncFlags.FNonBrowsable. It hides the getter from
        /// type-library browsers without changing how it is called or marshalled.
        /// </summary>
        [DispId(0x400)]
        string Handle { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x400), TypeLibFunc(0x400)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x401)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x401), TypeLibFunc(0x400)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Both out parameters are VARIANTs that become managed objects only after the call
        /// returns, so the caller unpacks type and value as a pair. SetXData below takes the same
        /// VARIANT pair in the opposite direction.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x402)]
        void GetXData([In, MarshalAs(UnmanagedType.BStr)] string AppName, [MarshalAs(UnmanagedType.Struct)] out object XDataType, [MarshalAs(UnmanagedType.Struct)] out object XDataValue);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x403)]
        void SetXData([In, MarshalAs(UnmanagedType.Struct)] object XDataType, [In, MarshalAs(UnmanagedType.Struct)] object XDataValue);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x404)]
        void Delete();
        /// <summary>
        /// The LONG_PTR alias is carried as a 64-bit long so the value fits on either process
        /// bitness. The separate ObjectID32 and OwnerID32 getters further down return a 32-bit int
        /// instead.
        /// </summary>
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR"), DispId(0x405)]
        long ObjectID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x405), TypeLibFunc(0x400)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")] get; }
        /// <summary>
        /// Application and Document arrive as bare IDispatch pointers typed as object, so callers
        /// must late-bind or cast them to a typed interface themselves. Database, by contrast, is
        /// marshalled as a typed interface pointer.
        /// </summary>
        [DispId(0x406)]
        object Application { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x400), DispId(0x406)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        /// <summary>
        /// TypeLibFunc 0x440 combines FHidden (0x40) with FNonBrowsable (0x400).
        /// </summary>
        [DispId(0x407)]
        AcadDatabase Database { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x407), TypeLibFunc(0x440)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x408)]
        bool HasExtensionDictionary { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x400), DispId(0x408)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x409)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AcadDictionary GetExtensionDictionary();
        [DispId(0x40a), ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
        long OwnerID { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x400), DispId(0x40a)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")] get; }
        [DispId(0x40b)]
        object Document { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40b), TypeLibFunc(0x400)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        /// <summary>
        /// Erase carries FHidden (0x40) only. Its DispId 0x475 jumps past the contiguous
        /// 0x400–0x40b block above, which matters only to late-bound callers; early-bound callers
        /// depend on the slot position alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x475)]
        void Erase();
        [DispId(0x476)]
        int ObjectID32 { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x400), DispId(0x476)] get; }
        [DispId(0x477)]
        int OwnerID32 { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x400), DispId(0x477)] get; }
        /// <summary>
        /// Read-write properties give get and set the same DispId. Through IDispatch the two are
        /// told apart by the property-get and property-put invoke kinds, not by the id.
        /// </summary>
        [DispId(0x516)]
        AcadAcCmColor TrueColor { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x516)] [return: MarshalAs(UnmanagedType.Interface)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x516)] [param: In, MarshalAs(UnmanagedType.Interface)] set; }
        [DispId(0x501)]
        string Layer { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x501)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x501)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x502)]
        string Linetype { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x502)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x502)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS"), DispId(0x503)]
        double LinetypeScale { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x503)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x503)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] set; }
        [DispId(0x504)]
        bool Visible { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x400), DispId(0x504)] get; [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x400), DispId(0x504)] [param: In] set; }
        /// <summary>
        /// MarshalAs Struct on a return means the result comes back as a VARIANT surfaced as
        /// object. Callers must check its runtime type before casting. The same applies to every
        /// other Struct-marshalled return in this interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x505)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ArrayPolar([In] int NumberOfObjects, [In] double AngleToFill, [In, MarshalAs(UnmanagedType.Struct)] object CenterPoint);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x506)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ArrayRectangular([In] int NumberOfRows, [In] int NumberOfColumns, [In] int NumberOfLevels, [In] double DistBetweenRows, [In] double DistBetweenCols, [In] double DistBetweenLevels);
        /// <summary>
        /// The bool parameter uses the default marshalling for COM interface methods, a
        /// VARIANT_BOOL in which true crosses as -1 and false as 0.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x507)]
        void Highlight([In] bool HighlightFlag);
        /// <summary>
        /// Copy, Mirror and Mirror3D return an IDispatch pointer typed as object rather than a
        /// typed interface, so the caller decides what to cast it to.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x508)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Copy();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x509)]
        void Move([In, MarshalAs(UnmanagedType.Struct)] object FromPoint, [In, MarshalAs(UnmanagedType.Struct)] object ToPoint);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x50a)]
        void Rotate([In, MarshalAs(UnmanagedType.Struct)] object BasePoint, [In] double RotationAngle);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x50b)]
        void Rotate3D([In, MarshalAs(UnmanagedType.Struct)] object Point1, [In, MarshalAs(UnmanagedType.Struct)] object Point2, [In] double RotationAngle);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x50c)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Mirror([In, MarshalAs(UnmanagedType.Struct)] object Point1, [In, MarshalAs(UnmanagedType.Struct)] object Point2);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x50d)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Mirror3D([In, MarshalAs(UnmanagedType.Struct)] object Point1, [In, MarshalAs(UnmanagedType.Struct)] object Point2, [In, MarshalAs(UnmanagedType.Struct)] object point3);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x50e)]
        void ScaleEntity([In, MarshalAs(UnmanagedType.Struct)] object BasePoint, [In] double ScaleFactor);
        /// <summary>
        /// TransformationMatrix is marshalled as a VARIANT. Any managed value passed here must be
        /// convertible to a VARIANT or the runtime raises an error before the call reaches the COM
        /// object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x50f)]
        void TransformBy([In, MarshalAs(UnmanagedType.Struct)] object TransformationMatrix);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x510)]
        void Update();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x511)]
        void GetBoundingBox([MarshalAs(UnmanagedType.Struct)] out object MinPoint, [MarshalAs(UnmanagedType.Struct)] out object MaxPoint);
        /// <summary>
        /// IntersectObject is marshalled as IDispatch, so the supplied object must expose
        /// IDispatch. The AcExtendOption enum crosses as its underlying integer.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x512)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object IntersectWith([In, MarshalAs(UnmanagedType.IDispatch)] object IntersectObject, [In] AcExtendOption option);
        [DispId(0x513)]
        string PlotStyleName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x513)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x513)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        /// <summary>
        /// Lineweight uses the ACAD_LWEIGHT enum on both get and set, so the setter accepts any
        /// value of that enum's underlying type, named or not.
        /// </summary>
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT"), DispId(0x514)]
        ACAD_LWEIGHT Lineweight { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x514)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x514)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")] set; }
        [DispId(0x515)]
        AcadHyperlinks Hyperlinks { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x515)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x577)]
        string Material { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x577)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x577)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(0x575)]
        string EntityName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x575), TypeLibFunc(0x440)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x576)]
        int EntityType { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x440), DispId(0x576)] get; }
        /// <summary>
        /// The lower-case name color is kept as declared, and both its accessors carry FHidden
        /// (0x40). A TrueColor property with DispId 0x516 appears earlier in this interface.
        /// </summary>
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR"), DispId(0x500)]
        ACAD_COLOR color { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x500)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")] get; [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x500)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")] set; }
        /// <summary>
        /// DispIds restart at small numbers here. Ids 1 through 11, 0x100, the 0x200 range, 0x400
        /// range and 0x500 range do not overlap, and each id must stay unique across the whole
        /// interface for late binding to reach the intended member.
        /// </summary>
        [DispId(1)]
        object InsertionPoint { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [DispId(2)]
        string Name { [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(2)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
        [DispId(3)]
        object Normal { [MethodImpl(MethodImplOptions.InternalCall), DispId(3), TypeLibFunc(0x400)] [return: MarshalAs(UnmanagedType.Struct)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(3), TypeLibFunc(0x400)] [param: In, MarshalAs(UnmanagedType.Struct)] set; }
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE"), DispId(4)]
        double Rotation { [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(4)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")] set; }
        [DispId(5), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double XScaleFactor { [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(5)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] set; }
        [DispId(6), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double YScaleFactor { [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(6)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] set; }
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS"), DispId(7)]
        double ZScaleFactor { [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(7)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] set; }
        /// <summary>
        /// Explode, GetAttributes and GetConstantAttributes each return a single VARIANT. Whatever
        /// collection or empty value the COM side produces arrives as one object that the caller
        /// must inspect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(8)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Explode();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAttributes();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetConstantAttributes();
        /// <summary>
        /// HasAttributes is read-only and flagged FNonBrowsable. Like the other bool getters here,
        /// it returns a VARIANT_BOOL converted to a managed bool.
        /// </summary>
        [DispId(11)]
        bool HasAttributes { [MethodImpl(MethodImplOptions.InternalCall), DispId(11), TypeLibFunc(0x400)] get; }
        [DispId(0x200)]
        string EffectiveName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x200)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x201)]
        bool IsDynamicBlock { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x400), DispId(0x201)] get; }
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x202)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetDynamicBlockProperties();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x203)]
        void ResetBlock();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x204)]
        void ConvertToAnonymousBlock();
        /// <summary>
        /// newBlockName is passed as a BSTR built from the managed string. A null managed string
        /// crosses as a null BSTR.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x205)]
        void ConvertToStaticBlock([In, MarshalAs(UnmanagedType.BStr)] string newBlockName);
        /// <summary>
        /// The effective scale factors are read-write and use the same ACAD_NOUNITS alias as
        /// XScaleFactor, YScaleFactor and ZScaleFactor, but they have their own DispIds 0x206,
        /// 0x207 and 520.
        /// </summary>
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS"), DispId(0x206)]
        double XEffectiveScaleFactor { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x206)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x206)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] set; }
        [DispId(0x207), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double YEffectiveScaleFactor { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x207)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x207)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] set; }
        /// <summary>
        /// DispId 520 is written in decimal and equals 0x208. It follows the 0x206 and 0x207 ids of
        /// the X and Y effective scale factors.
        /// </summary>
        [DispId(520), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double ZEffectiveScaleFactor { [MethodImpl(MethodImplOptions.InternalCall), DispId(520)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(520)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] set; }
        /// <summary>
        /// InsUnits is a read-only BSTR. The read-only double InsUnitsFactor below carries no unit
        /// alias, unlike the ACAD_NOUNITS-aliased scale factors.
        /// </summary>
        [DispId(0x209)]
        string InsUnits { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x209)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x210)]
        double InsUnitsFactor { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x210)] get; }
        /// <summary>
        /// Path has DispId 0x100, apart from every other range in this interface. Its getter and
        /// setter share that id and both marshal the value as BSTR.
        /// </summary>
        [DispId(0x100)]
        string Path { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x100)] [return: MarshalAs(UnmanagedType.BStr)] get; [MethodImpl(MethodImplOptions.InternalCall), DispId(0x100)] [param: In, MarshalAs(UnmanagedType.BStr)] set; }
    }
}

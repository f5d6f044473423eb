/*
 * Declares a COM-imported dual interface for a native plane-surface object. Every member is an
 * InternalCall stub with no managed body, so the runtime forwards each call through COM. The order
 * of declarations fixes the vtable slots, and each DispId gives the number used for late-bound
 * calls; both must match the native type library. Strings cross as BSTRs, object parameters marked
 * Struct cross as VARIANTs, and object or interface returns come back as COM references.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    /// <summary>
    /// The Guid must equal the native interface identifier, or casting a COM object to this type
    /// fails. TypeLibType 4160 combines the dual and dispatchable flags, so callers can bind
    /// through the vtable or through IDispatch.
    /// </summary>
    [Guid("3AEEDFC4-D020-4968-9C53-EA10E61B1665"), TypeLibType((short) 4160), ComImport]
    public interface IAcadPlaneSurface2 : IAcadPlaneSurface
    {
        /// <summary>
        /// Inherited members are declared again here because a ComImport interface builds its own
        /// vtable from its declared members in order. Inserting, removing or reordering any member
        /// shifts every later slot. TypeLibFunc 0x400 marks the accessor as non-browsable.
        /// </summary>
        [DispId(0x400)]
        string Handle { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x400), TypeLibFunc(0x400)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x401)]
        string ObjectName { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x401), TypeLibFunc(0x400)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// The native side fills both out parameters as VARIANTs, so callers must cast or unpack
        /// the returned objects themselves.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x402)]
        void GetXData([In, MarshalAs(UnmanagedType.BStr)] string AppName, [MarshalAs(UnmanagedType.Struct)] out object XDataType, [MarshalAs(UnmanagedType.Struct)] out object XDataValue);
        /// <summary>
        /// Type and value go in as two separate VARIANTs, and nothing on the managed side checks
        /// that they match before the call crosses into native code.
        /// </summary>
        [DispId(0x403), MethodImpl(MethodImplOptions.InternalCall)]
        void SetXData([In, MarshalAs(UnmanagedType.Struct)] object XDataType, [In, MarshalAs(UnmanagedType.Struct)] object XDataValue);
        [DispId(0x404), MethodImpl(MethodImplOptions.InternalCall)]
        void Delete();
        /// <summary>
        /// ComAliasName keeps the type library alias LONG_PTR, while the managed type is a 64-bit
        /// long. ObjectID32 and OwnerID32 further down are declared as int instead.
        /// </summary>
        [DispId(0x405), ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
        long ObjectID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x405), TypeLibFunc(0x400)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")] get; }
        /// <summary>
        /// The reference comes back as IDispatch typed as object, so callers either bind its
        /// members late or cast it to a known interface.
        /// </summary>
        [DispId(0x406)]
        object Application { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x406), TypeLibFunc(0x400)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        /// <summary>
        /// TypeLibFunc 0x440 adds the hidden flag to the non-browsable flag.
        /// </summary>
        [DispId(0x407)]
        AcadDatabase Database { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x407), TypeLibFunc(0x440)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x408)]
        bool HasExtensionDictionary { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x408), TypeLibFunc(0x400)] get; }
        [DispId(0x409), MethodImpl(MethodImplOptions.InternalCall)] [return: MarshalAs(UnmanagedType.Interface)]
        AcadDictionary GetExtensionDictionary();
        [DispId(0x40a), ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
        long OwnerID { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40a), TypeLibFunc(0x400)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")] get; }
        [DispId(0x40b)]
        object Document { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x40b), TypeLibFunc(0x400)] [return: MarshalAs(UnmanagedType.IDispatch)] get; }
        /// <summary>
        /// TypeLibFunc 0x40 hides this member. Its DispId 0x475 breaks the 0x400 run. Late-bound
        /// callers use the DispId value, while vtable callers use the member's position.
        /// </summary>
        [DispId(0x475), TypeLibFunc(0x40), MethodImpl(MethodImplOptions.InternalCall)]
        void Erase();
        [DispId(0x476)]
        int ObjectID32 { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x400), DispId(0x476)] get; }
        [DispId(0x477)]
        int OwnerID32 { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x400), DispId(0x477)] get; }
        /// <summary>
        /// From here the DispIds move into the 0x500 range and are not ascending: 0x516 comes
        /// before 0x501. The declaration order must still match the native vtable, so sorting these
        /// members would break vtable calls.
        /// </summary>
        [DispId(0x516)]
        AcadAcCmColor TrueColor
        {
            // Getter and setter share DispId 0x516, and COM tells them apart by property-get
            // versus property-put invocation.
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x516)] [return: MarshalAs(UnmanagedType.Interface)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x516)] [param: In, MarshalAs(UnmanagedType.Interface)] set;
        }
        [DispId(0x501)]
        string Layer
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x501)] [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x501)] [param: In, MarshalAs(UnmanagedType.BStr)] set;
        }
        [DispId(0x502)]
        string Linetype
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x502)] [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x502)] [param: In, MarshalAs(UnmanagedType.BStr)] set;
        }
        /// <summary>
        /// The ACAD_NOUNITS alias only labels the double in the type library and does not change
        /// how it is marshaled.
        /// </summary>
        [DispId(0x503), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double LinetypeScale
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x503)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x503)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")] set;
        }
        [DispId(0x504)]
        bool Visible
        {
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x400), DispId(0x504)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x504), TypeLibFunc(0x400)] [param: In] set;
        }
        /// <summary>
        /// The result is a VARIANT whose contents are decided by native code, so callers inspect
        /// the returned object at run time.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x505)] [return: MarshalAs(UnmanagedType.Struct)]
        object ArrayPolar([In] int NumberOfObjects, [In] double AngleToFill, [MarshalAs(UnmanagedType.Struct), In] object CenterPoint);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x506)] [return: MarshalAs(UnmanagedType.Struct)]
        object ArrayRectangular([In] int NumberOfRows, [In] int NumberOfColumns, [In] int NumberOfLevels, [In] double DistBetweenRows, [In] double DistBetweenCols, [In] double DistBetweenLevels);
        [DispId(0x507), MethodImpl(MethodImplOptions.InternalCall)]
        void Highlight([In] bool HighlightFlag);
        /// <summary>
        /// The new object comes back as a bare IDispatch reference rather than as a typed
        /// interface.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x508)] [return: MarshalAs(UnmanagedType.IDispatch)]
        object Copy();
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x509)]
        void Move([In, MarshalAs(UnmanagedType.Struct)] object FromPoint, [In, MarshalAs(UnmanagedType.Struct)] object ToPoint);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x50a)]
        void Rotate([In, MarshalAs(UnmanagedType.Struct)] object BasePoint, [In] double RotationAngle);
        [DispId(0x50b), MethodImpl(MethodImplOptions.InternalCall)]
        void Rotate3D([In, MarshalAs(UnmanagedType.Struct)] object Point1, [MarshalAs(UnmanagedType.Struct), In] object Point2, [In] double RotationAngle);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x50c)] [return: MarshalAs(UnmanagedType.IDispatch)]
        object Mirror([MarshalAs(UnmanagedType.Struct), In] object Point1, [MarshalAs(UnmanagedType.Struct), In] object Point2);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x50d)] [return: MarshalAs(UnmanagedType.IDispatch)]
        object Mirror3D([In, MarshalAs(UnmanagedType.Struct)] object Point1, [MarshalAs(UnmanagedType.Struct), In] object Point2, [MarshalAs(UnmanagedType.Struct), In] object point3);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x50e)]
        void ScaleEntity([In, MarshalAs(UnmanagedType.Struct)] object BasePoint, [In] double ScaleFactor);
        [DispId(0x50f), MethodImpl(MethodImplOptions.InternalCall)]
        void TransformBy([In, MarshalAs(UnmanagedType.Struct)] object TransformationMatrix);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x510)]
        void Update();
        /// <summary>
        /// Both corners return as VARIANT out parameters, and the caller unpacks them.
        /// </summary>
        [DispId(0x511), MethodImpl(MethodImplOptions.InternalCall)]
        void GetBoundingBox([MarshalAs(UnmanagedType.Struct)] out object MinPoint, [MarshalAs(UnmanagedType.Struct)] out object MaxPoint);
        /// <summary>
        /// IntersectObject is marshaled as IDispatch, so the argument must be a COM object that
        /// exposes IDispatch. The option enum is passed by value.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(0x512)] [return: MarshalAs(UnmanagedType.Struct)]
        object IntersectWith([In, MarshalAs(UnmanagedType.IDispatch)] object IntersectObject, [In] AcExtendOption option);
        [DispId(0x513)]
        string PlotStyleName
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x513)] [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x513)] [param: In, MarshalAs(UnmanagedType.BStr)] set;
        }
        [DispId(0x514), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
        ACAD_LWEIGHT Lineweight
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x514)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x514)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")] set;
        }
        [DispId(0x515)]
        AcadHyperlinks Hyperlinks { [MethodImpl(MethodImplOptions.InternalCall), DispId(0x515)] [return: MarshalAs(UnmanagedType.Interface)] get; }
        [DispId(0x577)]
        string Material
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x577)] [return: MarshalAs(UnmanagedType.BStr)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x577)] [param: In, MarshalAs(UnmanagedType.BStr)] set;
        }
        [DispId(0x575)]
        string EntityName { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x440), DispId(0x575)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        [DispId(0x576)]
        int EntityType { [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x440), DispId(0x576)] get; }
        /// <summary>
        /// color has the lowest entity DispId, 0x500, yet it sits last in this group and is hidden
        /// through TypeLibFunc 0x40. It has to stay in this slot to keep the vtable aligned.
        /// </summary>
        [DispId(0x500), ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
        ACAD_COLOR color
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(0x500), TypeLibFunc(0x40)] [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")] get;
            [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(0x40), DispId(0x500)] [param: In, ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")] set;
        }
        /// <summary>
        /// The surface members use the small DispIds 1, 10 and 11 and follow all inherited members
        /// in the vtable.
        /// </summary>
        [DispId(1)]
        string SurfaceType { [MethodImpl(MethodImplOptions.InternalCall), DispId(1)] [return: MarshalAs(UnmanagedType.BStr)] get; }
        /// <summary>
        /// Getter and setter pass a plain int by value. There is no managed range check, so values
        /// reach the native implementation exactly as given.
        /// </summary>
        [DispId(10)]
        int UIsolineDensity
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(10)] [param: In] set;
        }
        [DispId(11)]
        int VIsolineDensity
        {
            [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] get;
            [MethodImpl(MethodImplOptions.InternalCall), DispId(11)] [param: In] set;
        }
    }
}

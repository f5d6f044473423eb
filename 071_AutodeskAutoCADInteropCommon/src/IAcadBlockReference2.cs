/*
 * Declares a COM-imported dual interface through which managed code drives a block reference
 * object held by an unmanaged COM server. It has no managed implementation: calls through a
 * runtime callable wrapper go either to the vtable slot matching a member's position or, for
 * late-bound callers, through IDispatch using its DispId. Members of IAcadBlockReference are
 * declared again here because the vtable layout of a ComImport interface comes only from its own
 * declaration order. Arguments and results cross the boundary as BSTRs, VARIANTs, interface
 * pointers or plain numbers, as each MarshalAs or default rule gives.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Autodesk.AutoCAD.Interop.Common {
    /// <summary>
    /// The Guid is the IID the runtime passes to QueryInterface when a wrapper is cast to this
    /// interface, so a different value makes that cast throw InvalidCastException. FDual with
    /// FDispatchable lets the same members be reached by vtable or by IDispatch. Because
    /// PreserveSig is not used anywhere here, a failing HRESULT from the server surfaces as an
    /// exception instead of a return value.
    /// </summary>
    [Guid("E5F55E8B-65E0-446F-B779-65FF8CAE916A")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [ComImport]
    public interface IAcadBlockReference2 : IAcadBlockReference {
        /// <summary>
        /// The property and its getter carry the same DispId, which IDispatch pairs with the invoke
        /// kind to pick the get. FNonBrowsable only hides the member from type-library browsers and
        /// does not change how it is called.
        /// </summary>
        [DispId(1024)]
        string Handle {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1024)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            get;
        }

        [DispId(1025)]
        string ObjectName {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1025)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Both results come back as VARIANT out parameters boxed into object, so callers must
        /// check the runtime type of each before casting.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1026)]
        void GetXData([In][MarshalAs(UnmanagedType.BStr)] string AppName, [MarshalAs(UnmanagedType.Struct)] out object XDataType, [MarshalAs(UnmanagedType.Struct)] out object XDataValue);

        /// <summary>
        /// The two VARIANT arguments are marked In, so any change the server makes to them is not
        /// copied back to the caller.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1027)]
        void SetXData([In][MarshalAs(UnmanagedType.Struct)] object XDataType, [MarshalAs(UnmanagedType.Struct)][In] object XDataValue);

        /// <summary>
        /// DispIds need not be contiguous or follow slot order, since IDispatch looks members up by
        /// id alone, while the vtable uses declaration order alone.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1028)]
        void Delete();

        /// <summary>
        /// LONG_PTR is recorded only as a type-library alias; the value is marshalled as a plain
        /// 64-bit integer, with ObjectID32 below giving a 32-bit form.
        /// </summary>
        [DispId(1029)]
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
        long ObjectID {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1029)]
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            get;
        }

        /// <summary>
        /// Returned as a raw IDispatch pointer wrapped in object, so using it needs late binding or
        /// a cast to a known interface.
        /// </summary>
        [DispId(1030)]
        object Application {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1030)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            get;
        }

        /// <summary>
        /// Unlike Application and Document, this getter returns a typed interface pointer, so no
        /// late binding is needed. FHidden also keeps it out of browsers.
        /// </summary>
        [DispId(1031)]
        AcadDatabase Database {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1031)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        /// <summary>
        /// Reading this first lets callers avoid calling GetExtensionDictionary when they only need
        /// to know whether one exists.
        /// </summary>
        [DispId(1032)]
        bool HasExtensionDictionary {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1032)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            get;
        }

        /// <summary>
        /// The result is marshalled as a typed interface pointer and wrapped in a new or cached
        /// runtime callable wrapper.
        /// </summary>
        [DispId(1033)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Interface)]
        AcadDictionary GetExtensionDictionary();

        [DispId(1034)]
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
        long OwnerID {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1034)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.LONG_PTR")]
            get;
        }

        [DispId(1035)]
        object Document {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1035)]
            [return: MarshalAs(UnmanagedType.IDispatch)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            get;
        }

        /// <summary>
        /// Its DispId jumps from 1035 to 1141, but its vtable slot still follows Document purely
        /// because of where it is declared here.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1141)]
        [TypeLibFunc(TypeLibFuncFlags.FHidden)]
        void Erase();

        /// <summary>
        /// Offers the object id as a 32-bit int alongside the 64-bit ObjectID above, with a
        /// separate slot and DispId.
        /// </summary>
        [DispId(1142)]
        int ObjectID32 {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1142)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            get;
        }

        [DispId(1143)]
        int OwnerID32 {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1143)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            get;
        }

        /// <summary>
        /// A read-write property takes two vtable slots, getter then setter, in the order written.
        /// Moving a set above its get would shift every later slot.
        /// </summary>
        [DispId(1302)]
        AcadAcCmColor TrueColor {
            [DispId(1302)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1302)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Interface)]
            set;
        }

        /// <summary>
        /// Strings go in and out as BSTRs, and the marshaller converts between them and managed
        /// strings on each call.
        /// </summary>
        [DispId(1281)]
        string Layer {
            [DispId(1281)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1281)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        [DispId(1282)]
        string Linetype {
            [DispId(1282)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1282)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// ACAD_NOUNITS is only a type-library alias, so the value travels as a plain double.
        /// </summary>
        [DispId(1283)]
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double LinetypeScale {
            [DispId(1283)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            get;
            [DispId(1283)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            set;
        }

        /// <summary>
        /// Without a MarshalAs attribute, a bool on a COM interop interface is marshalled as
        /// VARIANT_BOOL, not as a 4-byte Win32 BOOL.
        /// </summary>
        [DispId(1284)]
        bool Visible {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1284)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1284)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            [param: In]
            set;
        }

        /// <summary>
        /// CenterPoint goes in as a VARIANT and the result comes back as a VARIANT boxed into
        /// object, whose contents the caller must inspect.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1285)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ArrayPolar([In] int NumberOfObjects, [In] double AngleToFill, [MarshalAs(UnmanagedType.Struct)][In] object CenterPoint);

        /// <summary>
        /// All six arguments are plain value types passed In, with no marshalling beyond copying;
        /// the result is again a boxed VARIANT.
        /// </summary>
        [DispId(1286)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object ArrayRectangular([In] int NumberOfRows, [In] int NumberOfColumns, [In] int NumberOfLevels, [In] double DistBetweenRows, [In] double DistBetweenCols, [In] double DistBetweenLevels);

        /// <summary>
        /// HighlightFlag crosses as a VARIANT_BOOL under the default bool rule.
        /// </summary>
        [DispId(1287)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Highlight([In] bool HighlightFlag);

        /// <summary>
        /// The new object comes back as an IDispatch pointer, so the caller sees only object and
        /// needs late binding or a cast.
        /// </summary>
        [DispId(1288)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Copy();

        /// <summary>
        /// Both points are passed as In VARIANTs, so any value the COM server accepts as a point
        /// must be boxed into object before the call.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1289)]
        void Move([MarshalAs(UnmanagedType.Struct)][In] object FromPoint, [MarshalAs(UnmanagedType.Struct)][In] object ToPoint);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1290)]
        void Rotate([In][MarshalAs(UnmanagedType.Struct)] object BasePoint, [In] double RotationAngle);

        /// <summary>
        /// Point1 and Point2 are VARIANTs like the other point arguments, and the angle is a plain
        /// double.
        /// </summary>
        [DispId(1291)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Rotate3D([MarshalAs(UnmanagedType.Struct)][In] object Point1, [MarshalAs(UnmanagedType.Struct)][In] object Point2, [In] double RotationAngle);

        [DispId(1292)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Mirror([MarshalAs(UnmanagedType.Struct)][In] object Point1, [MarshalAs(UnmanagedType.Struct)][In] object Point2);

        /// <summary>
        /// The lower-case point3 parameter name does not matter to vtable calls; only position and
        /// type do.
        /// </summary>
        [DispId(1293)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.IDispatch)]
        object Mirror3D([MarshalAs(UnmanagedType.Struct)][In] object Point1, [MarshalAs(UnmanagedType.Struct)][In] object Point2, [MarshalAs(UnmanagedType.Struct)][In] object point3);

        [DispId(1294)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ScaleEntity([MarshalAs(UnmanagedType.Struct)][In] object BasePoint, [In] double ScaleFactor);

        /// <summary>
        /// The matrix is passed as a single In VARIANT, so its element layout is whatever the
        /// server expects inside that VARIANT.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1295)]
        void TransformBy([MarshalAs(UnmanagedType.Struct)][In] object TransformationMatrix);

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(1296)]
        void Update();

        /// <summary>
        /// Both corners come back as VARIANT out parameters; the caller receives boxed objects and
        /// must check their types.
        /// </summary>
        [DispId(1297)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GetBoundingBox([MarshalAs(UnmanagedType.Struct)] out object MinPoint, [MarshalAs(UnmanagedType.Struct)] out object MaxPoint);

        /// <summary>
        /// The other object is passed as an IDispatch pointer, so any COM object exposing IDispatch
        /// can be marshalled here. The enum travels as its integer value.
        /// </summary>
        [DispId(1298)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object IntersectWith([In][MarshalAs(UnmanagedType.IDispatch)] object IntersectObject, [In] AcExtendOption option);

        [DispId(1299)]
        string PlotStyleName {
            [DispId(1299)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1299)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// ACAD_LWEIGHT is both the managed enum type and the recorded alias, so values cross as
        /// that enum's underlying integer.
        /// </summary>
        [DispId(1300)]
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
        ACAD_LWEIGHT Lineweight {
            [DispId(1300)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1300)]
            [param: In]
            [param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_LWEIGHT")]
            set;
        }

        /// <summary>
        /// Get-only, so this property takes one vtable slot and there is no setter to reach through
        /// IDispatch either.
        /// </summary>
        [DispId(1301)]
        AcadHyperlinks Hyperlinks {
            [DispId(1301)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [DispId(1399)]
        string Material {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(1399)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(1399)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            set;
        }

        /// <summary>
        /// Hidden and non-browsable, but still callable by vtable or by DispId like any other
        /// member.
        /// </summary>
        [DispId(1397)]
        string EntityName {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1397)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(1398)]
        int EntityType {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1398)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden | TypeLibFuncFlags.FNonBrowsable)]
            get;
        }

        /// <summary>
        /// The managed name has no effect on vtable calls, and late-bound callers reach it by
        /// DispId 1280. It is hidden from browsers alongside TrueColor.
        /// </summary>
        [DispId(1280)]
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
        ACAD_COLOR color {
            [DispId(1280)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            get;
            [DispId(1280)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FHidden)]
            [param: In]
            [param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_COLOR")]
            set;
        }

        /// <summary>
        /// DispIds restart at 1 for the members added over the base interface, and these still sit
        /// after all earlier slots because of declaration order.
        /// </summary>
        [DispId(1)]
        object InsertionPoint {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [param: MarshalAs(UnmanagedType.Struct)]
            [param: In]
            set;
        }

        /// <summary>
        /// Both the getter and the setter use DispId 2, and IDispatch tells them apart by the
        /// invoke kind.
        /// </summary>
        [DispId(2)]
        string Name {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(2)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            set;
        }

        /// <summary>
        /// The value is read and written as a VARIANT boxed into object, so the caller must supply
        /// and unpack whatever form the server uses.
        /// </summary>
        [DispId(3)]
        object Normal {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(3)]
            [return: MarshalAs(UnmanagedType.Struct)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            get;
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            [param: In]
            [param: MarshalAs(UnmanagedType.Struct)]
            set;
        }

        /// <summary>
        /// ACAD_ANGLE is a type-library alias only, so the value travels as a plain double.
        /// </summary>
        [DispId(4)]
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
        double Rotation {
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
            get;
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_ANGLE")]
            set;
        }

        /// <summary>
        /// The three axis factors are separate properties with their own DispIds 5 to 7 and two
        /// slots each.
        /// </summary>
        [DispId(5)]
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double XScaleFactor {
            [DispId(5)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            get;
            [DispId(5)]
            [param: In]
            [param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(6)]
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double YScaleFactor {
            [DispId(6)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            get;
            [DispId(6)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            set;
        }

        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        [DispId(7)]
        double ZScaleFactor {
            [DispId(7)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            get;
            [DispId(7)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            set;
        }

        /// <summary>
        /// The exploded result is a VARIANT boxed into object, with no typed interface to guide the
        /// caller.
        /// </summary>
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object Explode();

        /// <summary>
        /// Like GetConstantAttributes, this returns a boxed VARIANT whose contents the caller must
        /// check before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(9)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetAttributes();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetConstantAttributes();

        /// <summary>
        /// A getter-only bool crossing as VARIANT_BOOL.
        /// </summary>
        [DispId(11)]
        bool HasAttributes {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(11)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            get;
        }

        /// <summary>
        /// Get-only BSTR, so there is no way to assign it through this interface; Name above is the
        /// writable one.
        /// </summary>
        [DispId(512)]
        string EffectiveName {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(512)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(513)]
        bool IsDynamicBlock {
            [DispId(513)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
            get;
        }

        /// <summary>
        /// Returns a boxed VARIANT; the caller must check its contents before use.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(514)]
        [return: MarshalAs(UnmanagedType.Struct)]
        object GetDynamicBlockProperties();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(515)]
        void ResetBlock();

        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(516)]
        void ConvertToAnonymousBlock();

        /// <summary>
        /// The new name is passed In as a BSTR.
        /// </summary>
        [DispId(517)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void ConvertToStaticBlock([In][MarshalAs(UnmanagedType.BStr)] string newBlockName);

        /// <summary>
        /// These effective factors are separate read-write properties with DispIds 518 to 520.
        /// </summary>
        [DispId(518)]
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double XEffectiveScaleFactor {
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            [DispId(518)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(518)]
            [param: In]
            [param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            set;
        }

        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        [DispId(519)]
        double YEffectiveScaleFactor {
            [DispId(519)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            [param: In]
            [DispId(519)]
            set;
        }

        [DispId(520)]
        [ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
        double ZEffectiveScaleFactor {
            [DispId(520)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(520)]
            [param: ComAliasName("Autodesk.AutoCAD.Interop.Common.ACAD_NOUNITS")]
            [param: In]
            set;
        }

        /// <summary>
        /// Read-only, returned as a BSTR, with no setter slot.
        /// </summary>
        [DispId(521)]
        string InsUnits {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(521)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// The last member fixes the end of the vtable, so any member added later must go after it
        /// to keep earlier slots where the server expects them.
        /// </summary>
        [DispId(528)]
        double InsUnitsFactor {
            [DispId(528)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }
    }
}

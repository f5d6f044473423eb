/*
 * Wraps a mesh COM object through extern InternalCall stubs that forward each call to the COM
 * side. It carries the same shared entity members and DispIds as AcadSplineClass, covering
 * extended data, copying, transforms, bounds and intersection, and declares nothing beyond them.
 * Points and matrices cross as VARIANT objects, and new entities return through IDispatch. Events
 * come from the IAcadObjectEvents source interface.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof (IAcadObjectEvents)), Guid("D829C6C4-3914-4AC1-B739-03062D50946E")]
  public class AcadSubDMeshClass : IAcadSubDMesh, AcadSubDMesh, IAcadObjectEvents_Event
  {
    /// <summary>
    /// The COM call fills both out VARIANTs, and AppName is marshaled as a BSTR.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1026)]
    public virtual extern void GetXData([MarshalAs(UnmanagedType.BStr), In] string AppName, [MarshalAs(UnmanagedType.Struct)] out object XDataType, [MarshalAs(UnmanagedType.Struct)] out object XDataValue);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1027)]
    public virtual extern void SetXData([MarshalAs(UnmanagedType.Struct), In] object XDataType, [MarshalAs(UnmanagedType.Struct), In] object XDataValue);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1028)]
    public virtual extern void Delete();
    /// <summary>
    /// Returned as an interface pointer and exposed as the typed AcadDictionary wrapper.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1033)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern AcadDictionary GetExtensionDictionary();
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1141), TypeLibFunc(TypeLibFuncFlags.FHidden)]
    public virtual extern void Erase();
    /// <summary>
    /// The count and the angle are passed by value, and the copies return packed in one VARIANT.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1285)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object ArrayPolar([In] int NumberOfObjects, [In] double AngleToFill, [MarshalAs(UnmanagedType.Struct), In] object CenterPoint);
    /// <summary>
    /// Three counts and three spacings are passed by value, and the resulting copies come back as
    /// one VARIANT.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1286)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object ArrayRectangular([In] int NumberOfRows, [In] int NumberOfColumns, [In] int NumberOfLevels, [In] double DistBetweenRows, [In] double DistBetweenCols, [In] double DistBetweenLevels);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1287)]
    public virtual extern void Highlight([In] bool HighlightFlag);
    /// <summary>
    /// The return travels through IDispatch, so the copy must be cast before typed use.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1288)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    public virtual extern object Copy();
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1289)]
    public virtual extern void Move([MarshalAs(UnmanagedType.Struct), In] object FromPoint, [MarshalAs(UnmanagedType.Struct), In] object ToPoint);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1290)]
    public virtual extern void Rotate([MarshalAs(UnmanagedType.Struct), In] object BasePoint, [In] double RotationAngle);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1291)]
    public virtual extern void Rotate3D([MarshalAs(UnmanagedType.Struct), In] object Point1, [MarshalAs(UnmanagedType.Struct), In] object Point2, [In] double RotationAngle);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1292)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    public virtual extern object Mirror([MarshalAs(UnmanagedType.Struct), In] object Point1, [MarshalAs(UnmanagedType.Struct), In] object Point2);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1293)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    public virtual extern object Mirror3D([MarshalAs(UnmanagedType.Struct), In] object Point1, [MarshalAs(UnmanagedType.Struct), In] object Point2, [MarshalAs(UnmanagedType.Struct), In] object point3);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1294)]
    public virtual extern void ScaleEntity([MarshalAs(UnmanagedType.Struct), In] object BasePoint, [In] double ScaleFactor);
    /// <summary>
    /// TransformationMatrix is a single VARIANT, so the compiler does not check its dimensions.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1295)]
    public virtual extern void TransformBy([MarshalAs(UnmanagedType.Struct), In] object TransformationMatrix);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1296)]
    public virtual extern void Update();
    /// <summary>
    /// The minimum and maximum corners come back through two out VARIANTs.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1297)]
    public virtual extern void GetBoundingBox([MarshalAs(UnmanagedType.Struct)] out object MinPoint, [MarshalAs(UnmanagedType.Struct)] out object MaxPoint);
    /// <summary>
    /// IntersectObject is marshaled as IDispatch, and the points found return as one VARIANT.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1298)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object IntersectWith([MarshalAs(UnmanagedType.IDispatch), In] object IntersectObject, [In] AcExtendOption option);
  }
}

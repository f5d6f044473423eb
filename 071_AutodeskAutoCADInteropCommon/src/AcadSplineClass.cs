/*
 * Wraps a spline COM object for managed callers. Every method is an extern InternalCall stub, so
 * the runtime forwards each call to the COM object and no managed body runs. Strings cross as
 * BSTR, while points, matrices and arrays cross as VARIANTs boxed in object, so the compiler
 * cannot check their shape. Entities created by Copy and Mirror return through IDispatch and need
 * a cast. IAcadObjectEvents is declared as the event source, and ClassInterfaceType.None keeps the
 * runtime from generating a class interface for COM clients.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.CompilerServices;

  [ComSourceInterfaces(typeof (IAcadObjectEvents)), Guid("F945E742-A541-44D2-AEEC-E404209BE985"), ComImport, ClassInterface(ClassInterfaceType.None)]
  public class AcadSplineClass : IAcadSpline, AcadSpline, IAcadObjectEvents_Event
  {
    /// <summary>
    /// AppName is sent as a BSTR, and the type and value come back as two separate out VARIANTs.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1026)]
    public virtual extern void GetXData([MarshalAs(UnmanagedType.BStr), In] string AppName, [MarshalAs(UnmanagedType.Struct)] out object XDataType, [MarshalAs(UnmanagedType.Struct)] out object XDataValue);
    /// <summary>
    /// Takes the type and value as two VARIANTs, the same pair that GetXData hands back.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1027)]
    public virtual extern void SetXData([MarshalAs(UnmanagedType.Struct), In] object XDataType, [MarshalAs(UnmanagedType.Struct), In] object XDataValue);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1028)]
    public virtual extern void Delete();
    /// <summary>
    /// The return is marshaled as a COM interface pointer, so callers get the typed AcadDictionary
    /// wrapper rather than a plain object.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1033)]
    [return: MarshalAs(UnmanagedType.Interface)]
    public virtual extern AcadDictionary GetExtensionDictionary();
    /// <summary>
    /// FHidden keeps this member out of type-library browsers, but it can still be called through
    /// its DispId.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1141), TypeLibFunc(TypeLibFuncFlags.FHidden)]
    public virtual extern void Erase();
    /// <summary>
    /// CenterPoint is a VARIANT, so its point layout is not checked at compile time, and all copies
    /// come back packed in one VARIANT.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1285)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object ArrayPolar([In] int NumberOfObjects, [In] double AngleToFill, [MarshalAs(UnmanagedType.Struct), In] object CenterPoint);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1286)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object ArrayRectangular([In] int NumberOfRows, [In] int NumberOfColumns, [In] int NumberOfLevels, [In] double DistBetweenRows, [In] double DistBetweenCols, [In] double DistBetweenLevels);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1287)]
    public virtual extern void Highlight([In] bool HighlightFlag);
    /// <summary>
    /// The return is marshaled as IDispatch, so the new entity arrives as an untyped object that
    /// must be cast before typed use.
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
    /// <summary>
    /// Like Copy, this returns the mirrored entity as an IDispatch-backed object.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1292)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    public virtual extern object Mirror([MarshalAs(UnmanagedType.Struct), In] object Point1, [MarshalAs(UnmanagedType.Struct), In] object Point2);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1293)]
    [return: MarshalAs(UnmanagedType.IDispatch)]
    public virtual extern object Mirror3D([MarshalAs(UnmanagedType.Struct), In] object Point1, [MarshalAs(UnmanagedType.Struct), In] object Point2, [MarshalAs(UnmanagedType.Struct), In] object point3);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1294)]
    public virtual extern void ScaleEntity([MarshalAs(UnmanagedType.Struct), In] object BasePoint, [In] double ScaleFactor);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1295)]
    public virtual extern void TransformBy([MarshalAs(UnmanagedType.Struct), In] object TransformationMatrix);
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1296)]
    public virtual extern void Update();
    /// <summary>
    /// Both corners come back through out VARIANTs rather than as a return value.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1297)]
    public virtual extern void GetBoundingBox([MarshalAs(UnmanagedType.Struct)] out object MinPoint, [MarshalAs(UnmanagedType.Struct)] out object MaxPoint);
    /// <summary>
    /// IntersectObject must be a COM object passed as IDispatch, and the intersection points return
    /// as one VARIANT.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1298)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object IntersectWith([MarshalAs(UnmanagedType.IDispatch), In] object IntersectObject, [In] AcExtendOption option);
    /// <summary>
    /// The spline members use DispIds 14 through 25, apart from the 1026–1298 range that the shared
    /// entity members above also use in AcadSubDMeshClass.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(14)]
    public virtual extern void SetControlPoint([In] int Index, [MarshalAs(UnmanagedType.Struct), In] object controlPoint);

    [MethodImpl(MethodImplOptions.InternalCall), DispId(15)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object GetControlPoint([In] int Index);

    [MethodImpl(MethodImplOptions.InternalCall), DispId(16)]
    public virtual extern void SetFitPoint([In] int Index, [MarshalAs(UnmanagedType.Struct), In] object fitPoint);

    [MethodImpl(MethodImplOptions.InternalCall), DispId(17)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object GetFitPoint([In] int Index);

    /// <summary>
    /// Index and weight are passed by value, and the stub itself does no range check on Index.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(18)]
    public virtual extern void SetWeight([In] int Index, [In] double weight);

    [MethodImpl(MethodImplOptions.InternalCall), DispId(19)]
    public virtual extern double GetWeight([In] int Index);

    /// <summary>
    /// fitPoint is passed as a VARIANT alongside the integer Index, matching the SetFitPoint
    /// signature.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(20)]
    public virtual extern void AddFitPoint([In] int Index, [MarshalAs(UnmanagedType.Struct), In] object fitPoint);

    [MethodImpl(MethodImplOptions.InternalCall), DispId(21)]
    public virtual extern void DeleteFitPoint([In] int Index);

    [MethodImpl(MethodImplOptions.InternalCall), DispId(22)]
    public virtual extern void ElevateOrder([In] int Order);

    /// <summary>
    /// The result comes back as a VARIANT rather than through IDispatch, unlike Copy and Mirror.
    /// </summary>
    [MethodImpl(MethodImplOptions.InternalCall), DispId(23)]
    [return: MarshalAs(UnmanagedType.Struct)]
    public virtual extern object Offset([In] double Distance);

    [MethodImpl(MethodImplOptions.InternalCall), DispId(24)]
    public virtual extern void PurgeFitData();

    [MethodImpl(MethodImplOptions.InternalCall), DispId(25)]
    public virtual extern void Reverse();
  }
}

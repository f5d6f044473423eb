/*
 * Wraps an AcadSubEntSolidVertex COM object. It exposes only the non-browsable OnModified stub at
 * DispId 1024 and no event source interface.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ComImport, ClassInterface(ClassInterfaceType.None), Guid("D72202C7-643E-4602-937B-BB0E0B2ADA36")]
  public class AcadSubEntSolidVertexClass : IAcadSubEntSolidVertex, AcadSubEntSolidVertex
  {
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1024), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
    public virtual extern void OnModified();
  }
}

/*
 * Wraps an AcadSubEntSolidEdge COM object with a single non-browsable OnModified stub at DispId
 * 1024. Unlike the mesh classes, it has no event source interface.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [Guid("E487E93F-11E8-4863-9C43-4046F8EE485E"), ComImport, ClassInterface(ClassInterfaceType.None)]
  public class AcadSubEntSolidEdgeClass : IAcadSubEntSolidEdge, AcadSubEntSolidEdge
  {
    [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), DispId(1024)]
    public virtual extern void OnModified();
  }
}

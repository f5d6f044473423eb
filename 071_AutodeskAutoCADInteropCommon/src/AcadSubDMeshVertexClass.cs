/*
 * Wraps a mesh vertex COM object. It declares only the non-browsable OnModified stub at DispId
 * 1024, and events come from IAcadObjectEvents.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.CompilerServices;

  [Guid("8FF6FA81-CE53-46A3-9D79-5BFB9E281D9F"), ClassInterface(ClassInterfaceType.None), ComImport, ComSourceInterfaces(typeof (IAcadObjectEvents))]
  public class AcadSubDMeshVertexClass : IAcadSubDMeshVertex, AcadSubDMeshVertex, IAcadObjectEvents_Event
  {
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1024), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
    public virtual extern void OnModified();
  }
}

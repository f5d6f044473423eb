/*
 * Wraps a mesh face COM object. It declares only OnModified, a non-browsable extern stub at DispId
 * 1024, and raises events through the IAcadObjectEvents source interface.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [Guid("AD66F3F9-94AA-4E51-8451-8E6F9B6FEC44"), ComImport, ComSourceInterfaces(typeof (IAcadObjectEvents)), ClassInterface(ClassInterfaceType.None)]
  public class AcadSubDMeshFaceClass : IAcadSubDMeshFace, AcadSubDMeshFace, IAcadObjectEvents_Event
  {
    [MethodImpl(MethodImplOptions.InternalCall), DispId(1024), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable)]
    public virtual extern void OnModified();
  }
}

/*
 * Wraps a mesh edge COM object. Its only declared member, OnModified, is a non-browsable
 * InternalCall stub at DispId 1024, and events arrive through IAcadObjectEvents.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.CompilerServices;

  [Guid("D67A0B56-FA3F-4DCB-B6E4-40954724EC58"), ComImport, ClassInterface(ClassInterfaceType.None), ComSourceInterfaces(typeof (IAcadObjectEvents))]
  public class AcadSubDMeshEdgeClass : IAcadSubDMeshEdge, AcadSubDMeshEdge, IAcadObjectEvents_Event
  {
    [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), DispId(1024)]
    public virtual extern void OnModified();
  }
}

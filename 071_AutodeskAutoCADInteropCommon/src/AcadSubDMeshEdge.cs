/*
 * Pairs IAcadSubDMeshEdge with object events; CoClass routes new AcadSubDMeshEdge() to
 * AcadSubDMeshEdgeClass.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;

  [Guid("646F37D0-10A3-4578-A733-EBA4B4237381"), CoClass(typeof (AcadSubDMeshEdgeClass)), ComImport, ComConversionLoss]
  public interface AcadSubDMeshEdge : IAcadSubDMeshEdge, IAcadObjectEvents_Event
  {
  }
}

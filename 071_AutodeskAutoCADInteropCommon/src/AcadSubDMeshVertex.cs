/*
 * Combines IAcadSubDMeshVertex with object events; CoClass sends new AcadSubDMeshVertex() to
 * AcadSubDMeshVertexClass.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;
  
  [CoClass(typeof (AcadSubDMeshVertexClass)), ComConversionLoss, Guid("F90B5FF2-C11A-4FAF-9D3E-131B4653FD2A"), ComImport]
  public interface AcadSubDMeshVertex : IAcadSubDMeshVertex, IAcadObjectEvents_Event
  {
  }
}

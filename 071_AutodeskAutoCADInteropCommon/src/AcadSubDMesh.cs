/*
 * Joins IAcadSubDMesh with object events; CoClass makes new AcadSubDMesh() create
 * AcadSubDMeshClass, and ComConversionLoss marks a lossy import.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;
  
  [ComImport, ComConversionLoss, Guid("DB75A5BD-BE29-44A5-B188-EBAE32D13927"), CoClass(typeof (AcadSubDMeshClass))]
  public interface AcadSubDMesh : IAcadSubDMesh, IAcadObjectEvents_Event
  {
  }
}

/*
 * Links IAcadSubDMeshFace with object events; CoClass makes new AcadSubDMeshFace() build
 * AcadSubDMeshFaceClass.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;

  [ComImport, ComConversionLoss, CoClass(typeof (AcadSubDMeshFaceClass)), Guid("32510E81-994A-41C1-9F71-0B61C9DC590A")]
  public interface AcadSubDMeshFace : IAcadSubDMeshFace, IAcadObjectEvents_Event
  {
  }
}

/*
 * Interface over IAcadSubEntSolidFace, whose CoClass makes new create AcadSubEntSolidFaceClass.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;

  [Guid("D61A6445-1268-40D6-B250-F12DCE9545D6"), ComImport, CoClass(typeof (AcadSubEntSolidFaceClass))]
  public interface AcadSubEntSolidFace : IAcadSubEntSolidFace
  {
  }
}

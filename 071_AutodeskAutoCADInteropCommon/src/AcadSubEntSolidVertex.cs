/*
 * Interface over IAcadSubEntSolidVertex, whose CoClass makes new create
 * AcadSubEntSolidVertexClass.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;

  [ComImport, CoClass(typeof (AcadSubEntSolidVertexClass)), Guid("D72202C7-643E-4602-937B-BB0E0B2ADA36")]
  public interface AcadSubEntSolidVertex : IAcadSubEntSolidVertex
  {
  }
}

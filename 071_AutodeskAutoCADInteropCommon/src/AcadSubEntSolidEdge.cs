/*
 * Interface over IAcadSubEntSolidEdge, whose CoClass makes new create AcadSubEntSolidEdgeClass.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;

  [ComImport, Guid("E487E93F-11E8-4863-9C43-4046F8EE485E"), CoClass(typeof (AcadSubEntSolidEdgeClass))]
  public interface AcadSubEntSolidEdge : IAcadSubEntSolidEdge
  {
  }
}

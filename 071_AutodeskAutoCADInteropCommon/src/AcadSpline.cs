/*
 * Pairs the spline COM members with object events; CoClass makes new AcadSpline() create
 * AcadSplineClass.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;
  
  [ComImport, CoClass(typeof (AcadSplineClass)), Guid("5AE94738-B75B-4C49-BDDC-CD35C9BE7FE2")]
  public interface AcadSpline : IAcadSpline, IAcadObjectEvents_Event
  {
  }
}

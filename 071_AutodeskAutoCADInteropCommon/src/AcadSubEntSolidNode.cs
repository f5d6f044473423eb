/*
 * Interface over IAcadSubEntSolidNode, whose CoClass makes new create AcadSubEntSolidNodeClass.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;

  [Guid("C94EE072-3987-4DB1-A9ED-F72E64326D7B"), ComImport, CoClass(typeof (AcadSubEntSolidNodeClass))]
  public interface AcadSubEntSolidNode : IAcadSubEntSolidNode
  {
  }
}

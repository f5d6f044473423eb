/*
 * Wraps an AcadSubEntSolidNode COM object through one non-browsable OnModified stub at DispId
 * 1024. It declares no ComSourceInterfaces, so no events are wired.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [ClassInterface(ClassInterfaceType.None), Guid("C94EE072-3987-4DB1-A9ED-F72E64326D7B"), ComImport]
  public class AcadSubEntSolidNodeClass : IAcadSubEntSolidNode, AcadSubEntSolidNode
  {
    [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), DispId(1024)]
    public virtual extern void OnModified();
  }
}

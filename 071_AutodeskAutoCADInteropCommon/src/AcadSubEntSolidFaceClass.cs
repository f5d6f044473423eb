/*
 * Wraps an AcadSubEntSolidFace COM object that exposes only the non-browsable OnModified stub at
 * DispId 1024. It declares no event source interface.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.CompilerServices;
  using System.Runtime.InteropServices;

  [Guid("D61A6445-1268-40D6-B250-F12DCE9545D6"), ClassInterface(ClassInterfaceType.None), ComImport]
  public class AcadSubEntSolidFaceClass : IAcadSubEntSolidFace, AcadSubEntSolidFace
  {
    [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), DispId(1024)]
    public virtual extern void OnModified();
  }
}

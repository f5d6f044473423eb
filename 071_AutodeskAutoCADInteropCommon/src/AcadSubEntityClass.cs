/*
 * Wraps an AcadSubEntity COM object with only the non-browsable OnModified stub at DispId 1024. It
 * declares no event source.
 */
namespace Autodesk.AutoCAD.Interop.Common
{
  using System;
  using System.Runtime.InteropServices;
  using System.Runtime.CompilerServices;

  [Guid("6F3AC208-DF4E-49F8-B220-BDF6E4AC8D89"), ComImport, ClassInterface(ClassInterfaceType.None)]
  public class AcadSubEntityClass : IAcadSubEntity, AcadSubEntity
  {
    [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FNonBrowsable), DispId(1024)]
    public virtual extern void OnModified();
  }
}

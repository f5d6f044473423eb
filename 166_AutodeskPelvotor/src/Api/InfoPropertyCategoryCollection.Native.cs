using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The member of InfoPropertyCategoryCollection that no file held: the size of its native vector.
  /// </summary>
  public partial class InfoPropertyCategoryCollection
  {
    internal unsafe int Size()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      int size = NativeMethods.GetCategoryVectorSize(GetNativePtr());
      GC.KeepAlive(this);
      return size;
    }
  }
}

using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Clash
{
  public partial class ClashTestFolder
  {
    /// <summary>
    /// Wraps a native clash test folder, or gives null for a null pointer.
    /// </summary>
    public static new unsafe ClashTestFolder InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (null == handleIn.ToPointer())
      {
        return null;
      }
      var init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
      return (ClashTestFolder)InternalFactory(ref init);
    }
  }
}

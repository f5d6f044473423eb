using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// Wraps a native folder.
  /// </summary>
  public partial class FolderItem
  {
    /// <summary>
    /// Wraps a native folder, or gives null for a null pointer.
    /// </summary>
    public static new unsafe FolderItem InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (null == handleIn.ToPointer())
      {
        return null;
      }
      var init = new NativeHandleInit(handleIn.ToPointer(), ownership, parent);
      return (FolderItem)InternalFactory(ref init);
    }
  }
}

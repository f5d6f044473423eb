using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of CommentCollection that read its native list, a vector of comment pointers whose
  /// first two words are its start and its end.
  /// </summary>
  public partial class CommentCollection
  {
    internal unsafe int Size()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var ptr = (long*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return (int)((ptr[1] - ptr[0]) / sizeof(void*));
    }

    /// <summary>
    /// The comment at the index, looked at through this collection.
    /// </summary>
    internal unsafe Comment SwigGetItem(int i)
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var ptr = (long*)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      var item = *(LcOpComment**)(ptr[0] + (long)i * sizeof(void*));
      return Comment.InternalCreator((IntPtr)item, NativeHandleOwnership.eEXTERNAL, this);
    }
  }
}

using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The members of the native find operation (LcOpFind) that no file holds: a find of a search in
  /// a document state, whether it shows progress, and the item it stands on.
  /// </summary>
  public partial class LcOpFind
  {
    public unsafe LcOpFind(LcOpState state, Search search) : this(NewFind(state, search))
    {
    }

    private LcOpFind(NativeHandleInit init) : this(ref init)
    {
    }

    private static unsafe NativeHandleInit NewFind(LcOpState state, Search search)
    {
      if (null == search)
      {
        throw new ArgumentNullException("search");
      }
      NativeHandleInit init;
      init.NativePtr = NativeMethods.FindNew(null == state ? null : state.GetNativePtr(), search.GetNativePtr());
      init.Ownership = NativeHandleOwnership.eWRAPPER;
      init.Source = null;
      GC.KeepAlive(state); GC.KeepAlive(search);
      return init;
    }

    private unsafe bool IsDisplayProgress()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool display = NativeMethods.FindIsDisplayProgress(GetNativePtr());
      GC.KeepAlive(this);
      return display;
    }

    private unsafe void SetDisplayProgress(bool value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.FindSetDisplayProgress(GetNativePtr(), value);
      GC.KeepAlive(this);
    }

    public unsafe ModelItem GetCurrentPath()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var item = GetNativePtr()->GetCurrentPath();
      GC.KeepAlive(this);
      var found = ModelItem.InternalCreator((IntPtr)item, NativeHandleOwnership.eWRAPPER, null);
      if (null != found) found.DocumentObject = DocumentObject;
      return found;
    }
  }
}

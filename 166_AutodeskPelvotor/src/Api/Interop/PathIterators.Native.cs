using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The members of the selection-path iterator that no file holds: a copy that walks on its own,
  /// and the step, validity and current item of the walk.
  /// </summary>
  public partial class LcOpSelectPathIt
  {
    public unsafe LcOpSelectPathIt(LcOpSelectPathIt other)
      : this(IteratorInit.Owned(NativeMethods.SelectPathItCopy(other.GetNativePtr())))
    {
      GC.KeepAlive(other);
    }

    private LcOpSelectPathIt(NativeHandleInit init) : this(ref init)
    {
    }

    public unsafe void Next()
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      NativeMethods.SelectPathItNext(GetNativePtr());
      GC.KeepAlive(this);
    }

    public unsafe bool IsValid()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool valid = NativeMethods.SelectPathItIsValid(GetNativePtr());
      GC.KeepAlive(this);
      return valid;
    }

    public unsafe ModelItem Current()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var item = NativeMethods.SelectPathItCurrent(GetNativePtr());
      GC.KeepAlive(this);
      return ModelItem.InternalCreator((IntPtr)item, NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  /// <summary>
  /// The members of the instance-GUID path iterator that no file holds.
  /// </summary>
  public partial class LcOaPathLinkGuidIt
  {
    public unsafe LcOaPathLinkGuidIt(LcOaPathLinkGuidIt other)
      : this(IteratorInit.Owned(NativeMethods.PathLinkGuidItCopy(other.GetNativePtr())))
    {
      GC.KeepAlive(other);
    }

    private LcOaPathLinkGuidIt(NativeHandleInit init) : this(ref init)
    {
    }

    public unsafe bool IsValid()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool valid = NativeMethods.PathLinkGuidItIsValid(GetNativePtr());
      GC.KeepAlive(this);
      return valid;
    }

    public unsafe ModelItem Current()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var item = NativeMethods.PathLinkGuidItCurrent(GetNativePtr());
      GC.KeepAlive(this);
      return ModelItem.InternalCreator((IntPtr)item, NativeHandleOwnership.eEXTERNAL, this);
    }
  }

  /// <summary>
  /// The copy of the path-link iterator that no file holds.
  /// </summary>
  public partial class LcOaPathLinkIt
  {
    public unsafe LcOaPathLinkIt(LcOaPathLinkIt other)
      : this(IteratorInit.Owned(NativeMethods.PathLinkItCopy(other.GetNativePtr())))
    {
      GC.KeepAlive(other);
    }

    private LcOaPathLinkIt(NativeHandleInit init) : this(ref init)
    {
    }
  }

  internal static class IteratorInit
  {
    /// <summary>
    /// The start of a wrapper that owns a native iterator copy.
    /// </summary>
    internal static unsafe NativeHandleInit Owned(void* copy)
    {
      NativeHandleInit init;
      init.NativePtr = copy;
      init.Ownership = NativeHandleOwnership.eWRAPPER;
      init.Source = null;
      return init;
    }
  }
}

/*
 * Managed wrapper for a native selection-tree interface, derived from LcOpStateWatcher. Its
 * factory builds wrappers under NativeHandleImpl ownership, and GetNativePtr returns the typed
 * native pointer. LcOpStdSelectionTreeInterface derives from it.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class LcOpSelectionTreeInterface : LcOpStateWatcher
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpSelectionTreeInterface(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpSelectionTreeInterface wrapper = new LcOpSelectionTreeInterface(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override unsafe bool IsReadOnly => false;

    internal unsafe global::LcOpSelectionTreeInterface* GetNativePtr()
    {
      // Reads the handle, then keeps the wrapper reachable up to that point.
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpSelectionTreeInterface*) nativeThis;
    }
  }
}

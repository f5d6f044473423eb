/*
 * Managed wrapper for the native standard selection-tree interface, derived from
 * LcOpSelectionTreeInterface. It hides the base factory with its own and adds a GetNativePtr that
 * returns its typed native pointer.
 */
namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using Autodesk.Pelvotor.Api;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  public class LcOpStdSelectionTreeInterface : LcOpSelectionTreeInterface
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpStdSelectionTreeInterface(ref NativeHandleInit init) : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static new NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpStdSelectionTreeInterface wrapper = new LcOpStdSelectionTreeInterface(ref reserved);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }

    public override unsafe bool IsReadOnly => false;

    internal unsafe global::LcOpStdSelectionTreeInterface* GetNativePtr()
    {
      // The handle read comes before KeepAlive, so the wrapper stays reachable until then.
      void* nativeThis = NativeHandleImpl.GetHandle(this).ToPointer();
      GC.KeepAlive(this);
      return (global::LcOpStdSelectionTreeInterface*) nativeThis;
    }
  }
}

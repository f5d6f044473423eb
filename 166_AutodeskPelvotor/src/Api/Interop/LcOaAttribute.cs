#define CODE_ANALYSIS
using Autodesk.Pelvotor.Internal.ApiImplementation;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Pelvotor.Api.Interop {
/// <summary>
/// Wraps a native scene attribute and reports itself as writable.
/// </summary>
public class LcOaAttribute : LcOaSceneBase {
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
  protected LcOaAttribute(ref NativeHandleInit init)
      : base(ref init) {
  }

  /// <summary>
  /// Creates the wrapper object for an unpacked native handle.
  /// </summary>
  /// <param name="reserved">Unpacked native handle</param>
  /// <returns>Implementation object</returns>
  [EditorBrowsable(EditorBrowsableState.Never)]
  [SuppressMessage("Microsoft.Design","CA1045:DoNotPassTypesByReference")]
  public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
  {
    NativeHandle rtn = new LcOaAttribute(ref reserved);
    // The ownership call's result is discarded; it is kept as in the other factories in this set.
    NativeHandleImpl.GetOwnership(rtn);
    return rtn;
  }

  /// <summary>
  /// True if this item cannot be written backwards to the lower level
  /// API.
  /// </summary>
  public override bool IsReadOnly {
    get { return false; }
  }

  internal unsafe global::LcOaAttribute* GetNativePtr()
  {
    void* handle = (void*)NativeHandleImpl.GetHandle(this);
    // Keeps this wrapper reachable until the handle has been read.
    GC.KeepAlive(this);
    return (global::LcOaAttribute*)handle;
  }

}
}

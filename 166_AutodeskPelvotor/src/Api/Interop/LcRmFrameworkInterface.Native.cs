/*
 * Wraps a native framework-interface pointer in a managed wrapper with the given ownership and
 * parent, and passes the new wrapper to NativeHandleImpl.GetOwnership before returning it.
 */
using System;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The generated factory of LcRmFrameworkInterface, which no file holds.
  /// </summary>
  public partial class LcRmFrameworkInterface
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static unsafe LcRmFrameworkInterface InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      global::LcRmFrameworkInterface* pNative = (global::LcRmFrameworkInterface*)handleIn.ToPointer();
      if (null == pNative)
      {
        // A null pointer gives null instead of a wrapper over nothing, so callers must check the
        // result.
        return null;
      }
      NativeHandleInit init = new NativeHandleInit(pNative, ownership, parent);
      LcRmFrameworkInterface wrapper = new LcRmFrameworkInterface(ref init);
      NativeHandleImpl.GetOwnership(wrapper);
      return wrapper;
    }
  }
}

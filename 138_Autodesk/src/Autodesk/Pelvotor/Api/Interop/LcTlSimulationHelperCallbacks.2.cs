/*
 * Wraps a native simulation-helper callbacks object as a NativeHandle that exposes only its native
 * pointer and no callback members of its own. Instances of it are what
 * LcTlSimulationHelper.RegisterDelegate and UnRegisterDelegate pass down to native code.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public  class LcTlSimulationHelperCallbacks : NativeHandle
  {
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected LcTlSimulationHelperCallbacks(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public new static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      NativeHandle r = new LcTlSimulationHelperCallbacks(ref reserved);
      // The wrapper is built first and then handed to GetOwnership, so the factory never returns
      // an object that has skipped that step.
      NativeHandleImpl.GetOwnership(r);
      return r;
    }

    /// <summary> Indicate whether the api-object is read-only. </summary>
    public override bool IsReadOnly
    {
      get
      {
        // Fixed at false, unlike types that derive read-only state from their ownership.
        return false;
      }
    }

    internal unsafe global::LcTlSimulationHelperCallbacks* GetNativePtr()
    {
      return (global::LcTlSimulationHelperCallbacks*)NativeHandleImpl.GetHandle(this).ToPointer();
    }
  }
}

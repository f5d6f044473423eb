namespace Autodesk.Pelvotor.Api.Interop
{
  using System;
  using System.ComponentModel;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Autodesk.Pelvotor.Internal.ApiImplementation;

  /// <summary>Managed wrapper for the native notifier.</summary>
  public class LcOpNotify : NativeHandle
  {
    /// <summary>
    /// Create an empty mew LcOpNotify object.
    /// </summary>
    /// <param name="init">The native pointer and its ownership type (eWRAPPER)</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcOpNotify(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    /// <summary>
    /// Managed harness factory method to create an empty LcOpNotify object.
    /// </summary>
    ///
    /// <param name="reserved">reserved parameter for initialisation</param>
    ///
    /// <returns>A new LcOpNotify object that wraps the provided null pointer</returns>
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcOpNotify __result = new LcOpNotify(ref reserved);
      // The ownership is read here but the value is not used.
      NativeHandleImpl.GetOwnership(__result);
      return __result;
    }

    /// <summary>
    /// Gets a value indicating whether this <see cref="Autodesk.Pelvotor.Api.Interop.LcOpNotify"/> 
    /// is read-only; always returns false
    /// </summary>
    /// <value><c>true</c> if this instance is read-only; otherwise, <c>false</c>.</value>
    public override bool IsReadOnly
    {
      [return: MarshalAs(UnmanagedType.U1)]
      get
      {
        // A notifier is always writable, whatever its ownership, unlike ModelItemCollection, which
        // takes this from ownership.
        return false;
      }
    }

    /// <summary>
    /// Gets the native pointer for this class. Use only when interfacing with the
    /// API layer as it has certain assumptions in it.
    /// </summary>
    ///
    /// <returns>The pointer.</returns>
    internal unsafe global::LcOpNotify* GetNativePtr()
    {
      global::LcOpNotify* __result = (global::LcOpNotify*)NativeHandleImpl.GetHandle(this).ToPointer();
      // The wrapper is kept alive only until the pointer has been read; a caller that keeps the
      // pointer must also keep the wrapper alive.
      GC.KeepAlive(this);
      return __result;
    }
  }
}

/*
 * Wraps a native clash element helper, a kind of LcOpStateWatcher, for managed code. Instances are
 * built only through InternalFactory, and GetNativePtr recovers the typed native pointer. Three
 * static methods, Initialise, Terminate and IsInitialised, need no instance and forward directly
 * to LcClClashElementHelperManaged.
 */
using System;
using System.Runtime.InteropServices.ComTypes;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// Managed wrapper class for instances of class LcClClashElementHelper.
  /// </summary>
  public partial class LcClClashElementHelper : LcOpStateWatcher
  {
    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    protected LcClClashElementHelper(ref NativeHandleInit init)
      : base(ref init)
    {
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    [SuppressMessage("Microsoft.Design", "CA1045:DoNotPassTypesByReference")]
    public static NativeHandle InternalFactory(ref NativeHandleInit reserved)
    {
      LcClClashElementHelper handle = new LcClClashElementHelper(ref reserved);
      // Called on each new wrapper before it is returned, the same as for the other wrappers.
      NativeHandleImpl.GetOwnership(handle);
      return handle;
    }

    public override bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Access to the underlying C++ object. Useful when interoperating with native code.
    /// </summary>
    internal unsafe global::LcClClashElementHelper* GetNativePtr()
    {
      // Converts the stored handle to the typed native pointer, keeping this wrapper alive until
      // the handle has been read.
      global::LcClClashElementHelper* native = (global::LcClClashElementHelper*)(void*)(IntPtr)NativeHandleImpl.GetHandle(this);
      GC.KeepAlive(this);
      return native;
    }

    public static void Initialise()
    {
      LcClClashElementHelperManaged.LcClClashElementHelper_Initialise();
    }

    public static void Terminate()
    {
      LcClClashElementHelperManaged.LcClClashElementHelper_Terminate();
    }

    public static bool IsInitialised()
    {
      // Returns the native answer unchanged; nothing on the managed side records whether
      // Initialise or Terminate has run.
      return LcClClashElementHelperManaged.LcClClashElementHelper_IsInitialised();
    }
  }
}

/*
 * Reads and writes a native progress through its wrapper. Each member checks the wrapper, passes
 * its native pointer to one native call, and then calls GC.KeepAlive so the wrapper stays
 * reachable until that call has returned. InternalCreator is the way in from a raw pointer.
 */
using System;
using System.Runtime.InteropServices;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api
{
  /// <summary>
  /// The members of Progress that reach its native progress.
  /// </summary>
  public partial class Progress
  {
    /// <summary>
    /// Wraps a native progress, or gives null for a null pointer.
    /// </summary>
    public static unsafe Progress InternalCreator(IntPtr handleIn, NativeHandleOwnership ownership, NativeHandle parent)
    {
      if (IntPtr.Zero == handleIn)
      {
        // A null pointer gives no wrapper at all, rather than a wrapper over nothing.
        return null;
      }
      NativeHandleInit init;
      init.NativePtr = handleIn.ToPointer();
      init.Ownership = ownership;
      init.Source = parent;
      // The factory chooses the wrapper from the init record. The cast throws InvalidCastException
      // if that wrapper is not a Progress.
      return (Progress)InternalFactory(ref init);
    }

    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool GetIsCanceled()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool canceled = NativeMethods.ProgressIsCanceled(GetNativePtr());
      GC.KeepAlive(this);
      return canceled;
    }

    private unsafe string GetWorkingFilename()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      char* name = NativeMethods.ProgressGetWorkingFilename(GetNativePtr());
      GC.KeepAlive(this);
      // A null native name reads as an empty string, so this getter never returns null.
      return null == name ? string.Empty : new string(name);
    }

    private unsafe void SetWorkingFilename(string value)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      if (null == value)
      {
        throw new ArgumentNullException("value");
      }
      // fixed pins the string so the collector cannot move its characters while the native side
      // reads them.
      fixed (char* name = value)
      {
        NativeMethods.ProgressSetWorkingFilename(GetNativePtr(), name);
      }
      GC.KeepAlive(this);
    }
  }
}

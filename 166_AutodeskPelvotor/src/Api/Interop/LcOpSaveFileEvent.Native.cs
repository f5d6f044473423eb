/*
 * Reads the save-file event record: its phase from the shared StateEventGetPhase, the saved file's
 * name, whether the save has completed, and whether it is a publish. Each getter checks the
 * wrapper, reads through NativeMethods, and calls GC.KeepAlive after the read.
 */
using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>The save-file event's phase, the file saved and how.</summary>
  public partial class LcOpSaveFileEvent
  {
    public unsafe LcOpSaveCommonEventSaveCommonEventPhase GetPhase()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      var phase = (LcOpSaveCommonEventSaveCommonEventPhase)NativeMethods.StateEventGetPhase(GetNativePtr());
      GC.KeepAlive(this);
      return phase;
    }

    public unsafe string GetFilename()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      // new string(char*) copies the native text, so the result no longer depends on the event
      // record.
      string filename = new string(NativeMethods.SaveFileEventGetFilename(GetNativePtr()));
      GC.KeepAlive(this);
      return filename;
    }

    public unsafe bool HasSaveCompleted()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool completed = NativeMethods.SaveFileEventHasSaveCompleted(GetNativePtr());
      GC.KeepAlive(this);
      return completed;
    }

    public unsafe bool IsPublish()
    {
      NativeHandleImpl.RuntimeChecks(this, true);
      bool publish = NativeMethods.SaveFileEventIsPublish(GetNativePtr());
      GC.KeepAlive(this);
      return publish;
    }
  }
}

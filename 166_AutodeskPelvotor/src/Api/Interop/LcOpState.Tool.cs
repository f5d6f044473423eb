using System;
using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  public partial class LcOpState
  {
    /// <summary>
    /// Makes the tool the state's current tool.
    /// </summary>
    public unsafe void SetTool(Tool tool)
    {
      NativeHandleImpl.RuntimeChecks(this, false);
      // The managed Tool value is cast straight to the native enum, as the kernel tool does.
      NativeMethods.StateSetTool(GetNativePtr(), (global::LcNvTool.Tool)tool);
      GC.KeepAlive(this);
    }
  }
}

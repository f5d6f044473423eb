using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Api.Interop
{
  /// <summary>
  /// The resolve callback written in managed code, members of LcOpSwigFileResolveCB that no file
  /// holds: the host's resolver calls ResolveExternal, ResolveInteractive and ResolveMonitor of each
  /// callback registered with it.
  /// </summary>
  public partial class LcOpSwigFileResolveCB
  {
    private readonly global::FileResolveExternalCallback m_external;
    private readonly global::FileResolveInteractiveCallback m_interactive;
    private readonly global::FileResolveMonitorCallback m_monitor;

    /// <summary>
    /// A callback written in managed code: the host makes its native callback, which calls back into
    /// this wrapper, and the wrapper owns it.
    /// </summary>
    protected unsafe LcOpSwigFileResolveCB()
      : this(new NativeHandleInit(global::NativeMethods.FileResolveCBNew(), NativeHandleOwnership.eWRAPPER, null))
    {
      m_external = SwigExternal;
      m_interactive = SwigInteractive;
      m_monitor = SwigMonitor;
      global::NativeMethods.FileResolveCBConnect(GetNativePtr(), m_external, m_interactive, m_monitor);
    }

    private LcOpSwigFileResolveCB(NativeHandleInit init)
      : this(ref init)
    {
    }

    /// <summary>
    /// Asks for a file reference that was not found. Answers nothing here: every remaining
    /// reference is ignored.
    /// </summary>
    public virtual FileResolutionResponse ResolveInteractive(FileReferenceResolver resolver, string file, out string resolved_to_open)
    {
      resolved_to_open = null;
      return FileResolutionResponse.IgnoreAll;
    }

    /// <summary>
    /// Resolves a file reference without asking; false when this callback does not resolve it, as
    /// here.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    public virtual bool ResolveExternal(FileReferenceResolver resolver, string file, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool resolving_to_open, out string resolved_to_open, out string resolved_to_store, out FileResolutionResponse status_to_return)
    {
      resolved_to_open = null;
      resolved_to_store = null;
      status_to_return = default(FileResolutionResponse);
      return false;
    }

    /// <summary>
    /// Told the outcome of each resolution. Does nothing here.
    /// </summary>
    public virtual void ResolveMonitor(FileReferenceResolver resolver, string file, string resolved_to_open, string resolved_to_store, FileResolutionResponse status)
    {
    }

    private static unsafe FileReferenceResolver Resolver(global::LcOpFileResolver* resolver)
    {
      return FileReferenceResolver.InternalCreator((System.IntPtr)resolver, NativeHandleOwnership.eEXTERNAL, null);
    }

    private unsafe bool SwigExternal(global::LcOpFileResolver* resolver, string file, bool resolving_to_open, out string resolved_to_open, out string resolved_to_store, out int status)
    {
      FileResolutionResponse response;
      bool handled = ResolveExternal(Resolver(resolver), file, resolving_to_open, out resolved_to_open, out resolved_to_store, out response);
      status = (int)response;
      return handled;
    }

    private unsafe int SwigInteractive(global::LcOpFileResolver* resolver, string file, out string resolved_to_open)
    {
      return (int)ResolveInteractive(Resolver(resolver), file, out resolved_to_open);
    }

    private unsafe void SwigMonitor(global::LcOpFileResolver* resolver, string file, string resolved_to_open, string resolved_to_store, int status)
    {
      ResolveMonitor(Resolver(resolver), file, resolved_to_open, resolved_to_store, (FileResolutionResponse)status);
    }
  }
}

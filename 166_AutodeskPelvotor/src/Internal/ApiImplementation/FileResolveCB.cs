/*
 * Forwards native file-reference resolution callbacks to managed application events. Interactive
 * resolution first raises a resolving event. If no handler claims it, it falls back to the roamer
 * resolver, then the GUI, and otherwise ignores all. The outcome is then announced through a
 * resolved event. External resolution lets event handlers supply the file names and the status,
 * and the monitor callback reports the final result when a resolver flag bit is set.
 */
using Autodesk.Pelvotor.Api.Interop;
using System;
using System.Runtime.InteropServices;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
  internal class FileResolveCB : Autodesk.Pelvotor.Api.Interop.LcOpSwigFileResolveCB
  {
    public override Autodesk.Pelvotor.Api.FileResolutionResponse ResolveInteractive(
      Autodesk.Pelvotor.Api.FileReferenceResolver resolver,
      string file,
      out string resolved_to_open)
    {
      // Does the actual resolution, then passes its outcome and the returned path to subscribers
      // of the interactive-resolved event.
      Autodesk.Pelvotor.Api.FileResolutionResponse fileResolutionResponse = this.ResolveInteractiveImpl(resolver, file, out resolved_to_open);
      string filePathIfLocallyDownloaded = resolved_to_open;
      Autodesk.Pelvotor.Api.Application.RaiseFileInteractiveResolved(new Autodesk.Pelvotor.Api.FileInteractiveResolvedEventArgs(resolver, file, resolver.IsDownloadFile(), fileResolutionResponse, filePathIfLocallyDownloaded));
      // Keeps this callback object reachable until the override returns, so it cannot be collected
      // while native code is still inside the call; every method here ends this way.
      GC.KeepAlive((object) this);
      return fileResolutionResponse;
    }

    public Autodesk.Pelvotor.Api.FileResolutionResponse ResolveInteractiveImpl(
      Autodesk.Pelvotor.Api.FileReferenceResolver resolver,
      string file,
      out string resolved_to_open)
    {
      // The out path starts as null, so a handler that claims the event without setting a
      // reference leaves nothing to open.
      resolved_to_open = null;
      Autodesk.Pelvotor.Api.FileInteractiveResolvingEventArgs e = new Autodesk.Pelvotor.Api.FileInteractiveResolvingEventArgs(resolver, file, resolver.IsDownloadFile());
      Autodesk.Pelvotor.Api.Application.RaiseFileInteractiveResolving(e);
      if (e.Handled)
      {
        resolved_to_open = e.ResolvedFileReference;
        Autodesk.Pelvotor.Api.FileResolutionResponse response = e.Response;
        GC.KeepAlive((object) this);
        return response;
      }
      // Fallback order: a claimed event wins, then the roamer resolver, then the GUI prompt; only
      // the first one available is used.
      if (ApplicationImpl.RoamerResolveImpl != null)
      {
        Autodesk.Pelvotor.Api.FileResolutionResponse resolutionResponse = ApplicationImpl.RoamerResolveImpl.ResolveXRefInteractive(resolver, file, ref resolved_to_open);
        GC.KeepAlive((object) this);
        return resolutionResponse;
      }
      if (ApplicationImpl.Gui != null)
      {
        Autodesk.Pelvotor.Api.FileResolutionResponse resolutionResponse = ApplicationImpl.Gui.ResolveInteractive(resolver, file, out resolved_to_open);
        GC.KeepAlive((object) this);
        return resolutionResponse;
      }
      GC.KeepAlive((object) this);
      // With no handler, roamer or GUI available, every unresolved reference is ignored rather
      // than failing.
      return Autodesk.Pelvotor.Api.FileResolutionResponse.IgnoreAll;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    public override bool ResolveExternal(
      Autodesk.Pelvotor.Api.FileReferenceResolver resolver,
      string file,
      [MarshalAs(UnmanagedType.U1)] bool resolving_to_open,
      out string resolved_to_open,
      out string resolved_to_store,
      out Autodesk.Pelvotor.Api.FileResolutionResponse status_to_return)
    {
      // The download flag counts only when resolving a file to open; when resolving to store,
      // handlers see false.
      bool isDownload = resolving_to_open && resolver.IsDownloadFile();
      Autodesk.Pelvotor.Api.FileResolvingEventArgs e = new Autodesk.Pelvotor.Api.FileResolvingEventArgs(resolver, file, isDownload);
      Autodesk.Pelvotor.Api.Application.RaiseFileResolving(e);
      // Returning false tells the caller no handler resolved the file; the outputs are null and
      // default only because out parameters must be assigned.
      if (!e.Handled)
      {
        resolved_to_open = null;
        resolved_to_store = null;
        status_to_return = default(Autodesk.Pelvotor.Api.FileResolutionResponse);
        GC.KeepAlive((object) this);
        return false;
      }
      resolved_to_open = e.FileNameToOpen;
      resolved_to_store = e.ResolvedFileReference;
      // A handled event with a file name to open yields UpdateReference; if FileNameToOpen is
      // null, the result is Cancel.
      Autodesk.Pelvotor.Api.FileResolutionResponse resolutionResponse = e.FileNameToOpen == null ? Autodesk.Pelvotor.Api.FileResolutionResponse.Cancel : Autodesk.Pelvotor.Api.FileResolutionResponse.UpdateReference;
      status_to_return = resolutionResponse;
      GC.KeepAlive((object) this);
      return true;
    }

    public override void ResolveMonitor(
      Autodesk.Pelvotor.Api.FileReferenceResolver resolver,
      string file,
      string resolved_to_open,
      string resolved_to_store,
      Autodesk.Pelvotor.Api.FileResolutionResponse status)
    {
      // The resolved event is raised only when bit 2048 of the resolver flags is set; otherwise
      // this callback does nothing.
      if ((resolver.GetFlags() & 2048U) != 0U)
      {
        bool isLocalFileExternallyResolvedAfterDownload = resolved_to_open != null && resolver.IsDownloadFile();
        string resolvedFileRef;
        string localFileNameAfterDownload;
        // For an externally resolved download that updated its reference, both paths are reported.
        // In any other case the reference is null, and the local name is kept only on
        // UpdateReference.
        if (isLocalFileExternallyResolvedAfterDownload && status == Autodesk.Pelvotor.Api.FileResolutionResponse.UpdateReference)
        {
          resolvedFileRef = resolved_to_open;
          localFileNameAfterDownload = resolved_to_store;
        }
        else
        {
          resolvedFileRef = (string) null;
          if (status == Autodesk.Pelvotor.Api.FileResolutionResponse.UpdateReference)
            localFileNameAfterDownload = resolved_to_store;
          else
            localFileNameAfterDownload = (string) null;
        }
        Autodesk.Pelvotor.Api.Application.RaiseFileResolved(new Autodesk.Pelvotor.Api.FileResolvedEventArgs(resolver, file, isLocalFileExternallyResolvedAfterDownload, localFileNameAfterDownload, resolvedFileRef));
      }
      GC.KeepAlive((object) this);
    }
  }
}

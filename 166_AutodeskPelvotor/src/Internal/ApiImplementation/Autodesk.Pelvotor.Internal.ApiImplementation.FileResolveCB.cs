/*
 * Bridges native file-reference resolution callbacks to Application events. Interactive resolution
 * first offers a resolving event, then the roamer implementation if one is set, then the
 * document's resolve GUI, and afterwards always raises a resolved-interactive event with the
 * outcome. External resolution lets handlers supply the names, and the monitor reports finished
 * resolutions only when flag bit 2048 is set.
 */
using System.Security.Permissions;
using System.Security;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;

using IO = System.IO;

#pragma warning disable 1591
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
	class FileResolveCB : Autodesk.Pelvotor.Api.Interop.LcOpSwigFileResolveCB
	{
		public override FileResolutionResponse ResolveInteractive(Autodesk.Pelvotor.Api.FileReferenceResolver resolver, string file, out string resolved_to_open)
		{
		    // Result and path are reported to listeners after resolution, whichever source
		    // supplied them.
		    FileResolutionResponse result = ResolveInteractiveImpl(resolver, file, out resolved_to_open);
		    Application.RaiseFileInteractiveResolved(new FileInteractiveResolvedEventArgs(resolver, file, resolver.IsDownloadFile(), result, resolved_to_open));
			return result;
		}

		public FileResolutionResponse ResolveInteractiveImpl(FileReferenceResolver resolver, string file, out string resolved_to_open)
		{
			FileInteractiveResolvingEventArgs ea = 
				new FileInteractiveResolvingEventArgs(resolver, file, resolver.IsDownloadFile());
			Application.RaiseFileInteractiveResolving(ea);
			
			// A handler that sets Handled wins; its path and response are returned unchanged.
			if (ea.Handled)
			{
				resolved_to_open = ea.ResolvedFileReference;
				return ea.Response;
			}
			
			if (ApplicationImpl.RoamerResolveImpl != null)
			{
				// Cleared first because it is passed by ref and an out parameter must be assigned.
				resolved_to_open = null;
				return ApplicationImpl.RoamerResolveImpl.ResolveXRefInteractive(resolver, file, ref resolved_to_open);
			}
			// default behaviour:
			Api.Interop.LcOwDocument docState = null;
			// Without an active document a null state is passed.
			if (Application.ActiveDocument != null)
				docState = Application.ActiveDocument.State;
			
			// pass state, so that it comes up in correct mode, RT or doc mode.
			return Api.Interop.LcOwDocument.ShowResolveXRefGui(resolver, file, out resolved_to_open, docState);
		}

		public override bool ResolveExternal(FileReferenceResolver resolver, string file, bool resolving_to_open, out string resolved_to_open, out string resolved_to_store, out FileResolutionResponse status_to_return)
		{
			FileResolvingEventArgs ea = new FileResolvingEventArgs(resolver, file, resolving_to_open && resolver.IsDownloadFile());
			Application.RaiseFileResolving(ea);
			
			// Unhandled: return false with null names and eOK status.
			if (!ea.Handled)
			{
				resolved_to_open = null;
				resolved_to_store = null;
				status_to_return = FileResolutionResponse.eOK;
				return false;
			}
			
			resolved_to_open = ea.FileNameToOpen;
			resolved_to_store = ea.ResolvedFileReference;
			// A handled event with no file to open reports eMISSING, otherwise eOK.
			status_to_return = (ea.FileNameToOpen == null) ?
				FileResolutionResponse.eMISSING : // assume that handlers don't throw exceptions.  They deal
					// with that in another way
				FileResolutionResponse.eOK;
			return true;
		}

		public override void ResolveMonitor(FileReferenceResolver resolver, string file, string resolved_to_open, string resolved_to_store, FileResolutionResponse status)
		{
			if ((resolver.GetFlags() & 2048u) == 0)
				return;
			
			// Counts as a download only when something was resolved to open.
			bool bIsDownload = (resolved_to_open != null) && resolver.IsDownloadFile();
			
			// We don't want to pass the full resolved _to_open because that would expose personal
			//  paths (e.g. for downloaded review paths in user App data).
			
			FileResolvedEventArgs e;
			// Only a successful download passes resolved_to_open; other cases pass the stored name
			// only on eOK and never the open path.
			if (bIsDownload && status == FileResolutionResponse.eOK)
			{
				e = new FileResolvedEventArgs(resolver, file, bIsDownload, resolved_to_store, resolved_to_open);
			}
			else
			{
				e = new FileResolvedEventArgs(resolver, file, bIsDownload,
				                                 (status == FileResolutionResponse.eOK) ? resolved_to_store : null, null);
			}
			Application.RaiseFileResolved(e);
		}
	}
}

using System;
using System.Windows;
using System.Linq.Expressions;
using System.Windows.Threading;
using System.ComponentModel.Design;
using System.Security.Policy;
using System.Security;
using System.Security.Permissions;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Dynamic;
using System.Windows.Controls;
using System.Windows.Markup;
using Microsoft.Win32.SafeHandles;
using System.Windows.Interop;
using Microsoft.VisualC;
using Autodesk.Pelvotor.Api;
using Autodesk.Pelvotor.Api.Interop;
using WPEffects = System.Windows.Media.Effects;
namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    /// Bridges native file-reference resolution to managed events, so add-ins can answer or observe
    /// lookups for missing referenced files.
    /// </summary>
    internal class FileResolveCB : LcOpSwigFileResolveCB
    {
        //Implements interactive time look up
        public override FileResolutionResponse ResolveInteractive(FileReferenceResolver resolver, string file, out string resolved_to_open){
            // The handled or fallback result is computed first so the resolved event can report
            // the final response and path.
            FileResolutionResponse resp = ResolveInteractiveImpl(resolver, file, out resolved_to_open);
#pragma warning disable 56500 // disable warning that we catch all exceptions...
            // These events are still advertised to work even when no valid ActiveDocument exists.  
            try
            {
                // Any exception from a subscriber is swallowed so a faulty handler cannot change
                // or abort the response already chosen.
                Autodesk.Pelvotor.Api.Application.RaiseFileInteractiveResolved(new FileInteractiveResolvedEventArgs(resolver, file, resolver.IsDownloadFile(), resp, resolved_to_open));
            }
            catch ( Exception ) { }
#pragma warning restore 56500
            return resp;
        }

        public FileResolutionResponse ResolveInteractiveImpl(FileReferenceResolver resolver,
                                                             string                       file,
                                                             out string                   resolved_to_open)
        {
            FileInteractiveResolvingEventArgs args = new FileInteractiveResolvingEventArgs( resolver, file, resolver.IsDownloadFile() );
            // These events are still advertised to work even when no valid ActiveDocument exists.  Note that 
            // consumers hooking these events need to cope with a null resolver and/or ActiveDocument.
            Autodesk.Pelvotor.Api.Application.RaiseFileInteractiveResolving( args );
            // A handler that sets Handled wins outright; the viewer resolver and the dialog are
            // never reached.
            if ( args.Handled )
            {
                resolved_to_open = args.ResolvedFileReference;
                return args.Response;
            }

            // When a viewer resolver is registered it replaces the interactive dialog entirely.
            if ( ApplicationImpl.RoamerResolveImpl != null )
                return ApplicationImpl.RoamerResolveImpl.ResolveXRefInteractive( resolver, 
                                                                                 file,
                                                                                 out resolved_to_open
                                                                               );

            // The dialog tolerates a null state, so resolution still works with no open document.
            LcOwDocument state = null;
            if ( Autodesk.Pelvotor.Api.Application.ActiveDocument != null )
                state = Autodesk.Pelvotor.Api.Application.ActiveDocument.State;

            return LcOwDocument.ShowResolveXRefGui( resolver, file, out resolved_to_open, state );
        }

        //Implements background and download time look up
        public override bool ResolveExternal(FileReferenceResolver resolver, string file, bool resolving_to_open, out string resolved_to_open, out string resolved_to_store, out FileResolutionResponse status_to_return) {
            // The download flag is only reported when resolving for opening; resolving for storage
            // always passes false.
            FileResolvingEventArgs args = new FileResolvingEventArgs(resolver, file, resolving_to_open && resolver.IsDownloadFile());
            // These events are still advertised to work even when no valid ActiveDocument exists.  Note that 
            // consumers hooking these events need to cope with a null resolver and/or ActiveDocument.
            Autodesk.Pelvotor.Api.Application.RaiseFileResolving(args);
            // Unhandled means no external answer: all outputs are null and None, and false tells
            // the caller to fall back.
            if (!args.Handled) {
                resolved_to_open = null;
                resolved_to_store = null;
                status_to_return = FileResolutionResponse.None;
                return false;
            }
            resolved_to_open = args.FileNameToOpen;
            resolved_to_store = args.ResolvedFileReference;
            // A handler that leaves FileNameToOpen null reports the file as Missing even though it
            // handled the event.
            status_to_return = args.FileNameToOpen == null
                ? FileResolutionResponse.Missing
                : FileResolutionResponse.ResolvedReplaced;
            return true;
        }

        //Provides real time updates of the previous look up result
        public override void ResolveMonitor(FileReferenceResolver resolver, string file, string resolved_to_open, string resolved_to_store, FileResolutionResponse status) {
            // Only download-flagged resolutions raise the resolved event; all others are observed
            // silently.
            if ((resolver.GetFlags() & (uint)FileReferenceResolver.FlagsOption.kFlagsDownloadFile) != 0) {
                // These events are still advertised to work even when no valid ActiveDocument exists.  Note that 
                // consumers hooking these events need to cope with a null resolver and/or ActiveDocument.
                bool download = resolved_to_open != null && resolver.IsDownloadFile();
                // A fresh download reports the path to open, an unmodified resolution the stored
                // path; any other status reports null.
                string resolved_to = (download && status == FileResolutionResponse.None) ? resolved_to_open
                    : status == FileResolutionResponse.ResolvedUnmodified ? resolved_to_store : null;
                Autodesk.Pelvotor.Api.Application.RaiseFileResolved(
                    new FileResolvedEventArgs(resolver, file, download, resolved_to_store, resolved_to));
            }
        }
    }
}

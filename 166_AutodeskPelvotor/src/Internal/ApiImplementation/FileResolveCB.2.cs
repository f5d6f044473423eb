using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;

using Autodesk.Pelvotor.Api;

using Autodesk.Pelvotor.Api.Interop;

using Autodesk.Pelvotor.Internal.ApiImplementation;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    /// <summary>
    ///     Cpp callback that implements external file resolution.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling",
        Justification = "Class has to integrate multiple different systems")]
    internal class FileResolveCB : LcOpSwigFileResolveCB
    {
        /// <summary>
        ///     This calls up to the special implementation function and once
        ///     control flow is passed back raises a special event to indicate
        ///     that the file resolution process has completed.
        /// </summary>
        /// <param name="resolver">The current file resolver</param>
        /// <param name="file">File to resolve</param>
        /// <param name="resolvedToOpen">To hold the resolved file to open</param>
        /// <returns>Result of the call</returns>
        [SuppressMessage("Design", "CA1021:AvoidOutParameters", Justification = "Match3rd Party")]
        public override FileResolutionResponse ResolveInteractive(FileReferenceResolver resolver, 
            string file,
            out string resolvedToOpen)
        {
            // The implementation runs first so that the resolved event reports the final response
            // and path, whichever path produced them.
            var response = ResolveInteractiveImpl(resolver, file, out resolvedToOpen);

            // Raise interactive resolved
            Application.RaiseFileInteractiveResolved(new FileInteractiveResolvedEventArgs(
                resolver,
                file,
                resolver.IsDownloadFile(),
                response,
                resolvedToOpen));

            return response;
        }

        /// <summary>
        ///     Implementation version of the ResolveInteractive function
        ///     Processes the generic interactive resolution request, then 
        ///     if the application does not handle the resolution hands 
        ///     over to Roamer's special callback if present, or otherwise
        ///     to the GUI's interactive resolver.
        /// </summary>
        /// <param name="resolver">The current file resolver</param>
        /// <param name="file">File to resolve</param>
        /// <param name="resolvedToOpen">To hold the resolved file to open</param>
        /// <returns>Result of the call</returns>
        [SuppressMessage("Design", "CA1021:AvoidOutParameters", Justification = "Match3rd Party")]
        public FileResolutionResponse ResolveInteractiveImpl(FileReferenceResolver resolver,
            string file,
            out string resolvedToOpen)
        {
            // Handlers get the first chance; the viewer callback and the user interface are
            // consulted only when no handler sets Handled.
            var args = new FileInteractiveResolvingEventArgs(resolver, file, resolver.IsDownloadFile());

            // Raise interactive resolving
            Application.RaiseFileInteractiveResolving(args);

            if (args.Handled)
            {
                // A handler that sets Handled supplies both the path and the response; no further
                // fallback is tried.
                resolvedToOpen = args.ResolvedFileReference;
                return args.Response;
            }

            // If handlers for ResolveInteractive then use them
            if (ApplicationImpl.RoamerResolveImpl != null)
            {
                // The out value is set to null first because it is passed by ref, and must be
                // definitely assigned before the call.
                resolvedToOpen = null;
                return ApplicationImpl.RoamerResolveImpl.ResolveXRefInteractive(resolver, file, ref resolvedToOpen);
            }

            // Otherwise try and find the GUI and use its Interactive resolver
            if (ApplicationImpl.Gui != null)
            {
                return ApplicationImpl.Gui.ResolveInteractive(resolver, file, out resolvedToOpen);
            }

            // Or otherwise just ignore all
            resolvedToOpen = null;
            // With no handler, viewer resolver or user interface, every unresolved reference is
            // ignored without prompting.
            return FileResolutionResponse.IgnoreAll;
        }

        /// <summary>
        ///     Resolve external first raises an event to give the application an opportunity
        ///     to resolve the file, and in the absence of anything happening there passes
        ///     the call back up to the Stub object to call back into managed code to handle
        ///     the resolve.
        /// </summary>
        /// <param name="resolver">The current file resolver for state</param>
        /// <param name="file">The file name in failed to resolve</param>
        /// <param name="resolving_to_open">TRUE if resolving to open that can be set, false to resolving to save that can't</param>
        /// <param name="resolved_to_open">The resolved file path to open</param>
        /// <param name="resolved_to_store">The resolved file path to store in the model</param>
        /// <param name="status_to_return">Resolution response</param>
        /// <returns>true if handled, false if not</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        [SuppressMessage("Design", 
            "CA1021:AvoidOutParameters", 
            Justification = "Match3rd Party")]
        public override bool ResolveExternal(FileReferenceResolver resolver, 
            string file,
            [MarshalAs(UnmanagedType.U1)] bool resolving_to_open, 
            out string resolved_to_open, 
            out string resolved_to_store,
            out FileResolutionResponse status_to_return)
        {
            var args = new FileResolvingEventArgs(
                resolver, 
                file, 
                resolving_to_open && resolver.IsDownloadFile());

            Application.RaiseFileResolving(args);

            if (args.Handled == false)
            {
                // When unhandled, all outputs are set but false tells the caller to carry on with
                // its own resolution.
                resolved_to_open = null;
                resolved_to_store = null;
                status_to_return = FileResolutionResponse.Ignore;
                return false;
            }

            resolved_to_open = args.FileNameToOpen;
            resolved_to_store = args.ResolvedFileReference;

            // A handled event with no file to open is reported as Ignore, even if a stored
            // reference was supplied.
            status_to_return = args.FileNameToOpen == null ?
                FileResolutionResponse.Ignore : FileResolutionResponse.Resolve;

            return true;
        }

        /// <summary>
        ///     Callback that implements file resolution event raising
        /// </summary>
        /// <param name="resolver">The current file resolver</param>
        /// <param name="file">File to resolve</param>
        /// <param name="resolvedToOpen">Resolved file to open</param>
        /// <param name="resolvedToStore">Resolved file to store in the model</param>
        /// <param name="status">Resolution response</param>
        public override void ResolveMonitor(FileReferenceResolver resolver, 
            string file,
            string resolvedToOpen, 
            string resolvedToStore, 
            FileResolutionResponse status)
        {
            // Raise the event only if the resolver flags ask for resolved events
            if ((resolver.GetFlags() & 2048u) != 0)
            {
                bool download = (resolvedToOpen != null) && resolver.IsDownloadFile();
                // The stored path is reported only on a successful Resolve.
                string resolvedStore = (status == FileResolutionResponse.Resolve) ?
                    resolvedToStore : null;
                // The open path is reported only when the file is a download that resolved
                // successfully; otherwise it is null.
                Application.RaiseFileResolved(new FileResolvedEventArgs(
                    resolver, file, download, resolvedStore, (download && (status == FileResolutionResponse.Resolve)) ?
                    resolvedToOpen : null));
            }
        }
    }
}

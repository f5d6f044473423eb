/*
 * Resolves a referenced file's path for a file-resolver callback. It delegates to the roamer
 * implementation when one is set, and otherwise to the resolve dialog. Either way it passes the
 * active document's state, or null when no document is open.
 */
using Autodesk.Pelvotor.Internal;
using Autodesk.Pelvotor.Api.Interop;
using Autodesk.Pelvotor.Api.Interop.ComApi;
using Autodesk.Pelvotor.Api.ComApi;
using ComApi = Autodesk.Pelvotor.Api.Interop.ComApi;

namespace Autodesk.Pelvotor.Internal.ApiImplementation
{
    internal class FileResolveCB : LcOpSwigFileResolveCB
    {
        public override LcOpFileResolverStatus Resolve(LcOpFileResolver resolver, string file, out string resolved_to_open)
        {
            resolved_to_open = null;
            if (ApplicationImpl.RoamerResolveImpl != null)
            {
                // Seeded with the requested path because ResolveXRef takes it by ref and may
                // replace it with the resolved one.
                resolved_to_open = file;
                return ApplicationImpl.RoamerResolveImpl.ResolveXRef(resolver, ref resolved_to_open
                    , Autodesk.Pelvotor.Api.Application.ActiveDocument != null ? Autodesk.Pelvotor.Api.Application.ActiveDocument.State : null);
            }
            else
                return LcOwDocument.ShowResolveXRefGui(resolver, file, out resolved_to_open
                    , Autodesk.Pelvotor.Api.Application.ActiveDocument != null ? Autodesk.Pelvotor.Api.Application.ActiveDocument.State : null);
        }
    }
}

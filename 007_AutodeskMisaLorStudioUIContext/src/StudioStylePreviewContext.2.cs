/*
 * Resolves resource ids through the shared site connection and copies each resource's content into
 * a new in-memory stream for style previews. Each getter asks the connection for resource info,
 * checks that it exists and only then creates and fills a MemoryStream. Missing, unresolved or
 * wrongly typed resources yield null instead of a stream.
 */
using System;
using System.IO;

using Autodesk.Gis.StylePreview;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UIContext
{
    public partial class StudioStylePreviewContext : IStylePreviewContext
    {
        public StudioStylePreviewContext(SiteConnection connection)
        {
            m_connection = connection;
        }

        public override MemoryStream GetSymbolDefinition(string resourceId)
        {
            SymbolDefinitionInfo resource = null;

            MemoryStream stream = null;
            resource = null;
            stream = null;
            // The as cast gives null when the id names another resource type, so the caller gets
            // null rather than an exception.
            resource = m_connection.NewResourceInfo(resourceId) as SymbolDefinitionInfo;

            if (resource != null && resource.Exists)
            {
                stream = new MemoryStream();
                resource.Open(stream);
            }

            return stream;
        }

        public override MemoryStream GetResourceData(string resourceId, String dataName)
        {
            ResourceInfo resource = null;

            MemoryStream stream = null;
            resource = null;
            stream = null;
            resource = m_connection.NewResourceInfo(resourceId);

            if (resource != null && resource.Exists)
            {
                stream = new MemoryStream();
                // The data item is read by its name from the resource.
                resource.GetData(dataName, stream);
            }

            return stream;
        }

        public override MemoryStream GetSymbolLibrary(string resourceId)
        {
            MemoryStream stream = null;
            SymbolLibraryInfo resource = null;

            stream = null;

            // Ids that fail the path check return null before the connection is queried.
            if (!ResourcePath.IsValid(resourceId))
            {
                return stream;
            }

            resource = m_connection.NewResourceInfo(resourceId) as SymbolLibraryInfo;

            if (resource != null && resource.Exists)
            {
                stream = new MemoryStream();
                resource.GetDwf(stream);
            }

            return stream;
        }
    }
}

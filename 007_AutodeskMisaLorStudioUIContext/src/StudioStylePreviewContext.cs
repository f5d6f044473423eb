/*
 * Supplies the style preview with raw bytes from the site. Each method resolves a resource id
 * through the connection given to the constructor and, when the resource exists, copies its
 * content into a new MemoryStream that the caller receives. A null return means the resource was
 * not found, and the symbol library method also returns null for an invalid path before any
 * lookup.
 */
using System.IO;

using Autodesk.Gis.Utility;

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
            SymbolDefinitionInfo symbolDef = null;
            MemoryStream stream = null;

            symbolDef = null;
            stream = null;
            // This direct cast throws if the id names another kind of resource, so only symbol
            // definition ids belong here.
            symbolDef = (SymbolDefinitionInfo)m_connection.NewResourceInfo(resourceId);

            if (symbolDef != null && symbolDef.Exists)
            {
                stream = new MemoryStream();
                symbolDef.Open(stream);
            }

            return stream;
        }

        public override MemoryStream GetResourceData(string resourceId, string dataName)
        {
            ResourceInfo res = null;
            MemoryStream stream = null;

            res = null;
            stream = null;

            res = m_connection.NewResourceInfo(resourceId);

            if (res != null && res.Exists)
            {
                stream = new MemoryStream();
                // dataName selects one named data item of the resource, which is written into the
                // new stream.
                res.GetData(dataName, stream);
            }

            return stream;
        }

        public override MemoryStream GetSymbolLibrary(string resourceId)
        {
            MemoryStream retVal = null;
            SymbolLibraryInfo dwfPackageInfo = null;

            retVal = null;

            // A malformed id is rejected before any connection lookup and gives null, the same
            // result as a missing library.
            if (ResourcePath.IsValid(resourceId) == false)
            {
                return retVal;
            }

            dwfPackageInfo = (SymbolLibraryInfo)m_connection.NewResourceInfo(resourceId);

            if (dwfPackageInfo != null && dwfPackageInfo.Exists)
            {
                retVal = new MemoryStream();
                // GetDwf writes the library package into the stream returned to the caller.
                dwfPackageInfo.GetDwf(retVal);
            }

            return retVal;
        }
    }
}

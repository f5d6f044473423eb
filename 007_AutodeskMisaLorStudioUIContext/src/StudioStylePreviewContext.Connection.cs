/*
 * Holds the site connection field of the style preview context.
 */
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.UIContext
{
    public partial class StudioStylePreviewContext
    {
        private SiteConnection m_connection;
    }
}

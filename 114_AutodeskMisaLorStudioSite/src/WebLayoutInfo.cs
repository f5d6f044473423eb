/*
 * Binds a site resource to the web layout type and exposes saving of its document.
 */
using System.Security.Cryptography;
using System.IO;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.Site
{
    public class WebLayoutInfo : ResourceInfo
    {
        internal WebLayoutInfo(SiteConnection connection, string fullName) : base(connection, fullName, ResourceType.WebLayout)
        {
        }


        public void Save (Stream resourceDocument)
        {
            // Passes the stream straight to the inherited save.
            this.SaveResourceDocument(resourceDocument);
        }
    }
}

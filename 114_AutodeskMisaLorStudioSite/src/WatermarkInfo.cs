/*
 * Binds a site resource to the watermark definition type and exposes saving of its document.
 */
using System.Security.Cryptography;
using System.IO;

namespace Autodesk.MisaLor.Studio.Site
{
    public class WatermarkInfo : ResourceInfo
    {
        internal WatermarkInfo(SiteConnection connection, string fullName) : base(connection,
                                                                                 fullName,
                                                                                 ResourceType.WatermarkDefinition)
        {
        }


        public void Save (Stream resourceDocument)
        {
            // Forwards the caller's stream unchanged to the inherited save routine.
            this.SaveResourceDocument(resourceDocument);
        }
    }
}

using System.IO;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// Allows manipulation of Print Layout resources.
    /// </summary>
    public class PrintLayoutInfo : ResourceInfo
    {
        // Called by the abstract class
        internal PrintLayoutInfo(SiteConnection connection, string fullName)
            : base(connection, fullName, ResourceType.PrintLayout)
        {
        }

        /// <summary>
        /// Saved the provided resource document to the resource service.
        /// </summary>
        /// <param name="resourceDocument">Print Layout resource document</param>
        public void Save(Stream resourceDocument)
        {
            // The document is stored as a PrintLayout resource under the name given at
            // construction.
            SaveResourceDocument(resourceDocument);
        }
    }
}

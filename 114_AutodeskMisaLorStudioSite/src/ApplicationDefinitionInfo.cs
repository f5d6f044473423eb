using Autodesk.MisaLor.Studio.Site;
using System.IO;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// Provides management operations against an application definition.
    /// Use SiteConnection.CreateResource to create an application definition,
    /// or use SiteConnection.GetResource to retrieve an application definition.
    /// </summary>
    public class ApplicationDefinitionInfo : ResourceInfo
    {
        /// <summary>
        /// Internal so instances come only through SiteConnection; the resource type is always
        /// ApplicationDefinition.
        /// </summary>
        internal ApplicationDefinitionInfo(SiteConnection connection, string fullName)
            : base(connection, fullName, ResourceType.ApplicationDefinition)
        {
        }

        /// <summary>
        /// Save the application definition. The stream should contain a valid
        /// application definition XML document that conforms to the WebLayout
        /// schema.
        /// </summary>
        /// <param name="resourceDocument"></param>
        public void Save(Stream resourceDocument)
        {
            // The stream is passed on as is; no schema check happens in this class.
            this.SaveResourceDocument(resourceDocument);
        }
    }
}

using System;
using System.IO;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// The class which represents the information in a Symbol Definition resource.
    /// </summary>
    public class SymbolDefinitionInfo : ResourceInfo
    {
        internal SymbolDefinitionInfo(SiteConnection connection, String fullName)
            : base(connection, fullName, ResourceType.SymbolDefinition)
        {
        }

        /// <summary>
        /// Saves the xml document of the resource.
        /// </summary>
        public void Save(Stream resourceDocument)
        {
            // The stream is passed straight to the base class, which does the upload.
            SaveResourceDocument(resourceDocument);
        }
    }
}

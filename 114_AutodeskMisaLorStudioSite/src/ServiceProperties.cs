/*
 * Keeps a resource's publishing properties in one name-to-text dictionary. It is filled from the
 * simple metadata of a resource document header and written back as that metadata. The typed
 * properties in the other parts of the class read and set entries in the same dictionary.
 */
using System.Collections.Generic;
using Autodesk.MisaLor.Studio.Site.Comm;

namespace Autodesk.MisaLor.Studio.Site
{
    /// <summary>
    /// The publishing properties of a resource, kept as the simple metadata properties of its
    /// resource document header.
    /// </summary>
    public partial class ServiceProperties
    {
        /// <summary>
        /// Keys are compared case-sensitively, so "Title" and "title" would be two entries.
        /// </summary>
        private readonly Dictionary<string, string> properties = new Dictionary<string, string>();

        public ServiceProperties()
        {
        }

        internal ServiceProperties(ResourceDocumentHeaderType header)
        {
            // If Metadata, Simple or the Property array is missing, the object starts with no
            // properties.
            if (header.Metadata != null && header.Metadata.Simple != null && header.Metadata.Simple.Property != null)
            {
                foreach (ResourceDocumentHeaderTypeMetadataSimpleProperty property in header.Metadata.Simple.Property)
                {
                    // Assigning through the indexer means a repeated name keeps its last value.
                    this.properties[property.Name] = property.Value;
                }
            }
        }

        /// <summary>
        /// Writes these properties into the header, in place of the metadata it held.
        /// </summary>
        internal void InitializeResourceDocumentHeader(ResourceDocumentHeaderType header)
        {
            List<ResourceDocumentHeaderTypeMetadataSimpleProperty> list = new List<ResourceDocumentHeaderTypeMetadataSimpleProperty>();
            foreach (KeyValuePair<string, string> pair in this.properties)
            {
                ResourceDocumentHeaderTypeMetadataSimpleProperty property = new ResourceDocumentHeaderTypeMetadataSimpleProperty();
                property.Name = pair.Key;
                property.Value = pair.Value;
                list.Add(property);
            }
            // The old Metadata is replaced as a whole, so every property the header held is
            // dropped and only this dictionary's entries remain.
            header.Metadata = new ResourceDocumentHeaderTypeMetadata();
            header.Metadata.Simple = new ResourceDocumentHeaderTypeMetadataSimple();
            header.Metadata.Simple.Property = list.ToArray();
        }
    }
}

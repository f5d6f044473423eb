/*
 * XML shapes for distributed configuration groups, each holding an id, a version id and name/value
 * pairs, as the manager stores them on the server and on disk.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Autodesk.DataManagement.Client.Framework.Vault.Forms.Services.Implementation
{
    public class DistributedConfigurationGroup
    {
        [XmlAttribute]
        public string GroupId { get; set; }

        [XmlAttribute]
        public string VersionId { get; set; }

        /// <summary>
        /// Each entry is written as a repeated DistributedConfiguration element directly under the
        /// group, with no wrapping list element.
        /// </summary>
        [XmlElement("DistributedConfiguration", typeof(DistributedConfiguration))]
        public List<DistributedConfiguration> Configurations { get; set; } = new List<DistributedConfiguration>();
    }

    public class DistributedConfiguration
    {
        [XmlAttribute]
        public string Name { get; set; }

        [XmlAttribute]
        public string Value { get; set; }
    }
}

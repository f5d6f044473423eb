using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.Feature.Xml
{
    /// <summary>
    /// The feature providers a site offers, as the site lists them (SiteConnection.GetFeatureProviders).
    /// </summary>
    [XmlRoot("FeatureProviderRegistry", Namespace = "", IsNullable = false)]
    public class FeatureProviderRegistry
    {
        [XmlElement("FeatureProvider")]
        public FeatureProviderRegistryFeatureProvider[] FeatureProvider { get; set; }
    }

    public class FeatureProviderRegistryFeatureProvider
    {
        public string Name { get; set; }

        [XmlArrayItem("ConnectionProperty", IsNullable = false)]
        public FeatureProviderRegistryFeatureProviderConnectionProperty[] ConnectionProperties { get; set; }
    }

    public class FeatureProviderRegistryFeatureProviderConnectionProperty
    {
        public string Name { get; set; }

        public string LocalizedName { get; set; }

        public string DefaultValue { get; set; }

        [XmlAttribute]
        public bool Required { get; set; }

        /// <summary>The property takes one of the values the provider lists for it.</summary>
        [XmlAttribute]
        public bool Enumerable { get; set; }
    }
}

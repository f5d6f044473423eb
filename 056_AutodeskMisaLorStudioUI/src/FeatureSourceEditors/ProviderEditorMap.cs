using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.FeatureSourceEditors
{
    /// <summary>
    /// The contents of ProviderEditorMap.xml beside the studio: for each feature provider, the type
    /// name of the editor that edits its feature sources and, where a provider is first set up
    /// through an editor for unmanaged data, that editor's type name.
    /// </summary>
    [System.SerializableAttribute()]
    [XmlRoot("ProviderEditorMap", Namespace = "", IsNullable = false)]
    public class ProviderEditorMap
    {
        [XmlElement("Entry")]
        public ProviderEditorMapEntry[] Entry { get; set; }
    }

    [System.SerializableAttribute()]
    public class ProviderEditorMapEntry
    {
        public string ProviderName { get; set; }

        public string Editor { get; set; }

        public string AlternateUnmanagedEditor { get; set; }
    }
}

/*
 * Loads one XML resource from a named assembly in the constructor and indexes the direct child
 * elements of its root by their Key attribute. An element is turned into a
 * ProgressivePanelDefinition by XML deserialization only when its key is looked up. The resource
 * is found either as a manifest resource or as an entry inside a .resources file. If no stream is
 * found, the index stays empty and every lookup returns null.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Reads tooltip panels from a XAML-like resource of a resource assembly: each child of the
    /// root element is one ProgressivePanel, found by its Key attribute.
    /// </summary>
    internal class CustomResourceProvider
    {
        private Hashtable panels;

        public CustomResourceProvider(string assemblyName, string resourceName)
        {
            // Keys compare ignoring case, so "Filter" and "FILTER" find the same panel.
            panels = new Hashtable(StringComparer.CurrentCultureIgnoreCase);
            // Any exception from loading the assembly, finding the resource or parsing the XML is
            // swallowed here, leaving only what was indexed before it.
            try
            {
                Assembly assembly = Assembly.Load(assemblyName);
                using (Stream stream = OpenResource(assembly, resourceName))
                {
                    if (stream != null)
                        Load(stream);
                }
            }
            catch (Exception)
            {
                // No tooltip assembly: every panel reads as null.
            }
        }

        public ProgressivePanelDefinition this[string name]
        {
            get
            {
                XmlElement element = panels[name] as XmlElement;
                if (element == null)
                    return null;
                // The root name and namespace are taken from the element itself, so the serializer
                // accepts whatever element name the panel uses; a new serializer is built for each
                // lookup.
                XmlSerializer serializer = new XmlSerializer(typeof(ProgressivePanelDefinition), new XmlRootAttribute(element.LocalName) { Namespace = element.NamespaceURI });
                using (XmlNodeReader reader = new XmlNodeReader(element))
                {
                    return serializer.Deserialize(reader) as ProgressivePanelDefinition;
                }
            }
        }

        private static Stream OpenResource(Assembly assembly, string resourceName)
        {
            foreach (string name in assembly.GetManifestResourceNames())
            {
                // Manifest names match by suffix, ignoring case; e.g. "Tips.xaml" matches
                // "Some.Namespace.Tips.xaml". The first match in manifest order wins.
                if (name.EndsWith(resourceName, StringComparison.OrdinalIgnoreCase))
                    return assembly.GetManifestResourceStream(name);
                if (name.EndsWith(".resources", StringComparison.Ordinal))
                {
                    // The manager's base name is the manifest name without ".resources"; an entry
                    // that is a string is UTF-8 encoded so the XML reader can read it.
                    ResourceManager manager = new ResourceManager(name.Substring(0, name.Length - ".resources".Length), assembly);
                    object value = manager.GetObject(resourceName);
                    if (value is Stream)
                        return (Stream)value;
                    if (value is string)
                        return new MemoryStream(System.Text.Encoding.UTF8.GetBytes((string)value));
                }
            }
            return null;
        }

        private void Load(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            document.Load(stream);
            foreach (XmlNode node in document.DocumentElement.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null)
                    continue;
                foreach (XmlAttribute attribute in element.Attributes)
                {
                    // A later element with the same key replaces an earlier one; elements without
                    // a Key attribute are not indexed.
                    if (attribute.LocalName == "Key")
                        panels[attribute.Value] = element;
                }
            }
        }
    }
}

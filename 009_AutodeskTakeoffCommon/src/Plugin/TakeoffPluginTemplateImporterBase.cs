using System;
using System.Xml;

namespace Autodesk.Takeoff.Plugin
{
    /// <summary>
    /// A template importer: Validate tells whether it reads a file; Prepare loads it, Import fills
    /// the import tree under the root, Close releases it.
    /// </summary>
    public abstract class TakeoffPluginTemplateImporterBase : ITakeoffPluginImporter, IDisposable
    {
        public abstract string Name { get; }

        public abstract string FileExtension { get; }

        public abstract string FileDescription { get; }

        public virtual string FileName
        {
            get { return string.Empty; }
        }

        public virtual TakeoffPluginComponentType PluginType
        {
            get { return TakeoffPluginComponentType.Importer; }
        }

        public abstract bool Validate(string fileName);

        public abstract void Prepare(string fileName, object options);

        public abstract void Import(string fileName, TakeoffTemplateImportRoot root);

        public abstract void Close();

        public abstract void Dispose();
    }

    /// <summary>
    /// Template importer reading an XML document.
    /// </summary>
    public abstract class TakeoffPluginTemplateImporterXMLBase : TakeoffPluginTemplateImporterBase
    {
        protected XmlDocument mXmlDoc;

        protected XmlNode AutoSelectSingleNode(XmlNode parent, string path)
        {
            return TakeoffPluginXml.SelectSingleNode(parent, path);
        }

        protected XmlNode AutoSelectSingleNode(XmlNode parent, string path, XmlNamespaceManager nameSpaceManager)
        {
            return TakeoffPluginXml.SelectSingleNode(parent, path);
        }

        protected XmlNodeList AutoSelectNodes(XmlNode parent, string path)
        {
            return TakeoffPluginXml.SelectNodes(parent, path);
        }

        /// <summary>
        /// The text of the element when it has the given name, else of its child of that name.
        /// A missing element gives an empty string, or an XmlException when it is required.
        /// </summary>
        protected string GetElementValue(XmlElement element, string name, bool required)
        {
            XmlNode node = null;
            if (element != null)
            {
                node = element.LocalName == name ? element : TakeoffPluginXml.SelectSingleNode(element, name);
            }
            if (node == null)
            {
                if (required)
                {
                    throw new XmlException(string.Format("The element '{0}' is missing.", name));
                }
                return string.Empty;
            }
            return node.InnerText.Trim();
        }

        protected string GetElementValue(XmlElement element, string name)
        {
            return GetElementValue(element, name, false);
        }

        /// <summary>
        /// The attribute's value; a missing attribute gives an empty string, or an XmlException
        /// when it is required.
        /// </summary>
        protected string GetAttributeValue(XmlElement element, string name, bool required)
        {
            if (element != null && element.HasAttribute(name))
            {
                return element.GetAttribute(name);
            }
            if (required)
            {
                throw new XmlException(string.Format("The attribute '{0}' is missing.", name));
            }
            return string.Empty;
        }

        protected string GetAttributeValue(XmlElement element, string name)
        {
            return GetAttributeValue(element, name, true);
        }
    }
}

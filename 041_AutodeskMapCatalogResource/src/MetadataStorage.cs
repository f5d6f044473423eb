using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.XPath;
using System.IO;

namespace Autodesk.Map.Catalog.Resource
{
    using Autodesk.Map.Metadata;

    /// <summary>
    /// Keeps an XML document of MetadataInstance elements, each with URI and Standard attributes
    /// and one content child, in step with a dictionary keyed by MetadataKey. Find and Exist read
    /// only the dictionary. ToXml and SaveTo write only the document.
    /// </summary>
    public class MetadataStorage
    {
        XmlDocument _metadataDocument = null;
        Dictionary<MetadataKey, Metadata> _metadataDictionary = null;

        public MetadataStorage()
        {
            _metadataDocument = new XmlDocument();
            // The empty root element gives Add and Insert a DocumentElement to attach to.
            _metadataDocument.LoadXml("<MetadataCollection></MetadataCollection>");
            _metadataDictionary = new Dictionary<MetadataKey, Metadata>();
        }

        public MetadataStorage(FileInfo fi)
        {
            _metadataDocument = new XmlDocument();
            FileStream fs = null;

            try
            {
                // Only XmlException is caught; file open errors propagate directly. The stream is
                // closed in either case.
                fs = fi.OpenRead();
                _metadataDocument.Load(fs);
            }
            catch (XmlException e)
            {
                _metadataDocument = null;
                throw (e);
            }
            finally
            {
                if (fs != null)
                    fs.Close();
            }

            InitializeDictionary();
        }

        public MetadataStorage(string metadataSet)
        {
            _metadataDocument = new XmlDocument();

            try
            {
                _metadataDocument.LoadXml(metadataSet);
            }
            catch (XmlException e)
            {
                _metadataDocument = null;
                throw (e);
            }

            InitializeDictionary();
        }

        public Dictionary<MetadataKey, Metadata> MetadataDictionary
        {
            get { return _metadataDictionary; }
        }

        /// <summary>
        /// Find the Metadata from the specified file
        /// by internal path and standard
        /// </summary>
        /// <param name="filePath">The file on which metadata is stored in side</param>
        /// <param name="key">The Metadata key, i.e the internal path and standard
        /// combination</param>
        /// <returns>A Metadata instance if hit</returns>
        /// <remarks>There are two major scenarios supported by this function, which is
        /// 1. The filePath is the metadata blob file, and key is an empty string, means
        /// get the Metadata of the current file.
        /// 2. The filePath is the surrounding file of blob file and the key is the
        /// internal path of the blob file inside the blob mounted folder.
        /// </remarks>
        public static Metadata FindMetadata(string filePath, MetadataKey key)
        {
            XPathDocument xDoc = new XPathDocument(filePath);
            XPathNavigator nav = xDoc.CreateNavigator();

            // Matches on both attributes, and only the first match is used. RelativePath arrives
            // with apostrophes already stripped by MetadataKey, because the value sits inside
            // single-quoted literals.
            XPathNavigator mdiNav = nav.SelectSingleNode("/MetadataCollection/MetadataInstance" +
                "[@URI='" + key.RelativePath +
                "' and @Standard='" + key.Standard + "']");
            if (mdiNav != null)
            {
                XmlDocument xDoc2 = new XmlDocument();
                // The instance's inner XML, which is its content child, is reparsed as a
                // standalone document, so it must have exactly one root element. Returns null when
                // nothing matches.
                xDoc2.LoadXml(mdiNav.InnerXml);
                return new Metadata(key.Standard, (XmlElement)xDoc2.DocumentElement);
            }
            return null;
        }

        public static Metadata FindMetadataFromXML(string xmlMetadataCol,
            MetadataKey key)
        {
            // Same lookup as FindMetadata, but over an XML string instead of a file.
            XPathDocument xDoc = new XPathDocument(new StringReader(xmlMetadataCol));
            XPathNavigator nav = xDoc.CreateNavigator();

            XPathNavigator mdiNav = nav.SelectSingleNode("/MetadataCollection/MetadataInstance" +
                "[@URI='" + key.RelativePath +
                "' and @Standard='" + key.Standard + "']");
            if (mdiNav != null)
            {
                XmlDocument xDoc2 = new XmlDocument();
                xDoc2.LoadXml(mdiNav.InnerXml);
                return new Metadata(key.Standard, (XmlElement)xDoc2.DocumentElement);
            }
            return null;
        }

        /// <summary>
        /// Save the Metadata to the specified file
        /// by internal path and standard
        /// </summary>
        /// <param name="filePath">The file on which metadata is stored in side</param>
        /// <param name="key">The Metadata key, i.e the internal path and standard
        /// combination</param>
        /// <param name="metadata">The Metadata instance</param>
        /// <remarks>There are two major scenarios supported by this function, which is
        /// 1. The filePath is the metadata blob file, and key is an empty string, means
        /// set the Metadata of the current file.
        /// 2. The filePath is the surrounding file of blob file and the key is the
        /// internal path of the blob file inside the blob mounted folder.
        /// </remarks>
        public static void SaveMetadata(string filePath, MetadataKey key,
            Metadata metadata)
        {
            // Rewrites the whole file. Existing content for the key is replaced; otherwise a new
            // instance is appended last. The file must already have a MetadataCollection root.
            XmlDocument xDoc = new XmlDocument();
            xDoc.Load(filePath);
            XmlElement rootElement = xDoc.DocumentElement;

            XmlElement mdiElement = xDoc.SelectSingleNode("/MetadataCollection/" +
                "MetadataInstance[@URI='" + key.RelativePath +
                "' and @Standard='" + key.Standard + "']") as XmlElement;

            if (mdiElement == null)
            {
                XmlElement newMdi = xDoc.CreateElement("MetadataInstance");
                XmlAttribute uriAttr = xDoc.CreateAttribute("URI");
                uriAttr.Value = key.RelativePath;
                XmlAttribute standardAttr = xDoc.CreateAttribute("Standard");
                standardAttr.Value = key.Standard;
                newMdi.Attributes.Append(uriAttr);
                newMdi.Attributes.Append(standardAttr);
                newMdi.InnerXml = metadata.Content.OuterXml;
                rootElement.AppendChild(newMdi);
            }
            else
            {
                mdiElement.InnerXml = metadata.Content.OuterXml;
            }

            // The file is overwritten and encoded as UTF-8.
            XmlTextWriter tw = new XmlTextWriter(filePath, Encoding.UTF8);
            xDoc.Save(tw);
            tw.Flush();
            tw.Close();
        }

        public static void SaveMetadataToXML(ref string xmlMetadataCol,
            MetadataKey key, Metadata metadata)
        {
            XmlDocument xDoc = new XmlDocument();
            xDoc.LoadXml(xmlMetadataCol);
            XmlElement rootElement = xDoc.DocumentElement;

            XmlElement mdiElement = xDoc.SelectSingleNode("/MetadataCollection/" +
                "MetadataInstance[@URI='" + key.RelativePath +
                "' and @Standard='" + key.Standard + "']") as XmlElement;

            if (mdiElement == null)
            {
                XmlElement newMdi = xDoc.CreateElement("MetadataInstance");
                XmlAttribute uriAttr = xDoc.CreateAttribute("URI");
                uriAttr.Value = key.RelativePath;
                XmlAttribute standardAttr = xDoc.CreateAttribute("Standard");
                standardAttr.Value = key.Standard;
                newMdi.Attributes.Append(uriAttr);
                newMdi.Attributes.Append(standardAttr);
                newMdi.InnerXml = metadata.Content.OuterXml;
                rootElement.AppendChild(newMdi);
            }
            else
            {
                mdiElement.InnerXml = metadata.Content.OuterXml;
            }

            // The caller's string is replaced with the root element's XML, so any XML declaration
            // is dropped.
            xmlMetadataCol = xDoc.DocumentElement.OuterXml;
        }

        /// <summary>
        /// Find the Metadata with the specified key
        /// </summary>
        /// <param name="key">Metadata key</param>
        /// <returns>A Metadata instance if hit</returns>
        public Metadata Find(MetadataKey key)
        {
            if (_metadataDocument == null)
                return (null);

            if (_metadataDictionary.ContainsKey(key))
                return (_metadataDictionary[key]);
            else
                return (null);
        }

        /// <summary>
        /// Add the Metadata with the specified key
        /// </summary>
        /// <param name="key">Metadata key</param>
        /// <param name="metadata">Metadata instance which is added</param>
        /// <returns>True if succeed</returns>
        public bool Add(MetadataKey key, Metadata metadata)
        {
            // An existing key is left untouched and the call still returns true. A new entry goes
            // last in the document.
            if (_metadataDocument == null)
                return (false);

            if (!_metadataDictionary.ContainsKey(key))
            {
                XmlElement element = _metadataDocument.CreateElement("MetadataInstance");
                XmlAttribute attribute = _metadataDocument.CreateAttribute("URI");
                attribute.Value = key.RelativePath;
                XmlAttribute attribute2 = _metadataDocument.CreateAttribute("Standard");
                attribute2.Value = key.Standard;
                element.Attributes.Append(attribute);
                element.Attributes.Append(attribute2);
                element.InnerXml = metadata.Content.OuterXml;

                _metadataDocument.DocumentElement.AppendChild(element);
                _metadataDictionary.Add(key, metadata);
            }

            return (true);
        }

        /// <summary>
        /// Insert the Metadata with the specified key
        /// </summary>
        /// <param name="key">Metadata key</param>
        /// <param name="metadata">Metadata instance which is added</param>
        /// <returns>True if succeed</returns>
        public bool Insert(MetadataKey key, Metadata metadata)
        {
            if (_metadataDocument == null)
                return (false);

            if (!_metadataDictionary.ContainsKey(key))
            {
                XmlElement element = _metadataDocument.CreateElement("MetadataInstance");
                XmlAttribute attribute = _metadataDocument.CreateAttribute("URI");
                attribute.Value = key.RelativePath;
                XmlAttribute attribute2 = _metadataDocument.CreateAttribute("Standard");
                attribute2.Value = key.Standard;
                element.Attributes.Append(attribute);
                element.Attributes.Append(attribute2);
                element.InnerXml = metadata.Content.OuterXml;

                // A null reference node makes InsertAfter place the element first among the root's
                // children.
                _metadataDocument.DocumentElement.InsertAfter(element, null);
                _metadataDictionary.Add(key, metadata);
            }

            return (true);
        }

        /// <summary>
        /// verify if scorresponding metadata exists
        /// </summary>
        /// <param name="key">Metadata key</param>
        public bool Exist(MetadataKey key)
        {
            return _metadataDictionary.ContainsKey(key);
        }

        /// <summary>
        /// Save the Metadata to the specified file
        /// </summary>
        /// <param name="filePath">Output file</param>
        /// <returns>True if succeed</returns>
        public bool SaveTo(string filePath)
        {
            if (_metadataDocument == null && File.Exists(filePath))
                return (false);

            _metadataDocument.Save(filePath);

            return (true);
        }

        /// <summary>
        /// Output the Metadata as an XML string
        /// </summary>
        /// <returns>XML string contains all the Metadata information</returns>
        public string ToXml()
        {
            return (_metadataDocument.OuterXml);
        }

        /// <summary>
        /// GetElementsByTagName searches all descendants, not only direct children. Only the first
        /// occurrence of a key is indexed; later duplicates stay in the document but are
        /// unreachable through Find.
        /// </summary>
        void InitializeDictionary()
        {
            if (_metadataDocument == null)
                return;

            // Build the metadata dictionary indexed by the relative path
            _metadataDictionary = new Dictionary<MetadataKey, Metadata>();
            XmlElement rootElement = _metadataDocument.DocumentElement;
            XmlNodeList metadataList = rootElement.GetElementsByTagName("MetadataInstance");

            // GetAttribute yields an empty string for a missing attribute, so an instance without
            // Standard gets the same key as the one-argument constructor.
            foreach (XmlElement element in metadataList)
            {
                // Get the relative path attribute
                MetadataKey key = new MetadataKey(element.GetAttribute("URI"),
                    element.GetAttribute("Standard")
                    );

                if (!_metadataDictionary.ContainsKey(key))
                {
                    // FirstChild is null here if the first child is not an element, such as
                    // whitespace or a comment.
                    Metadata metadata = new Metadata(
                        key.Standard,
                        element.FirstChild as XmlElement) as Metadata;
                    _metadataDictionary.Add(key, metadata);
                }
            }
        }

    }// class MetadataStorage
    
}

using System;
using System.ComponentModel;
using System.IO;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Xsl;

namespace Autodesk.DataManagement.Client.Framework.Internal
{
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    public static class XmlUtils
    {
        private static string NamespacePrefix = "ADSK";
        private static string NamespaceSearchPrefix = "ADSK:";

        public enum NamespaceOptions
        {
            /// <summary>
            /// Fetch the namespace from the node passed
            /// </summary>
            /// <remarks>
            /// Note that if none exist in the node passed (which will 
            /// often be the case if the node passed is null), then 
            /// an attempt will be made to use the namespace specified
            /// in the root node of the document.  In WebService responses
            /// the namespace should be specified in the root node 
            /// and all children will inherit that namespace automatically.
            /// </remarks>
            ComputeNamespace = 0,

            /// <summary>
            /// Use the namespace as a default and assumes the data passed will be returned in that namespace
            /// </summary>
            /// <remarks>
            /// this is useful when apis return xml data in a namespace and subsequent calls to fetch node values
            /// simply take a node he parent and a xpath element name for it.  It assumes all data is in a single 
            /// namespace.  This option can be used to control the namespace search and eliminate passing it
            /// into every call to GetNodeValue.
            /// </remarks>
            ImpliedNamespace = 1
        };

        /// <summary>
        /// Rewrites an XPath so every step carries the ADSK prefix. "a/b" becomes "ADSK:a/ADSK:b"
        /// and "/a/b" becomes "/ADSK:a/ADSK:b". Only '/' is treated as a separator, so predicates,
        /// attribute steps and functions are prefixed as plain text too.
        /// </summary>
        private static string FixXpath(string xpath)
        {
            string modifiedXpath = xpath.Replace("/", "/" + NamespaceSearchPrefix);
            // A relative path has no leading '/', so the first step would otherwise be left
            // without a prefix.
            if (!modifiedXpath.StartsWith("/"))
            {
                modifiedXpath = NamespaceSearchPrefix + modifiedXpath;
            }
            return modifiedXpath;
        }

        /// <summary>
        /// Selects nodes using one namespace, bound to the ADSK prefix. The namespace comes from
        /// the parent, or else from the root element's xmlns attribute. parent must be non-null and
        /// must belong to a document.
        /// </summary>
        public static XmlNodeList SelectNodes(XmlNode parent, string xpath)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            // Elements in no namespace return an empty string here, which triggers the fallback to
            // the root element.
            string ns = parent.NamespaceURI;
            if (string.IsNullOrEmpty(ns) && parent.OwnerDocument.DocumentElement != null)
            {
                // If the root element declares no default xmlns attribute, GetAttribute returns
                // an empty string and the prefix is bound to no namespace.
                ns = parent.OwnerDocument.DocumentElement.GetAttribute("xmlns");
            }
            // The manager must share the document's NameTable so that prefixes resolve against the
            // same atomized names.
            XmlNamespaceManager xnm = new XmlNamespaceManager(parent.OwnerDocument.NameTable);
            xnm.AddNamespace(NamespacePrefix, ns);
            return parent.SelectNodes(FixXpath(xpath), xnm);
        }

        /// <summary>
        /// Same namespace rules as SelectNodes, but returns only the first match, or null when
        /// nothing matches.
        /// </summary>
        public static XmlNode SelectSingleNode(XmlNode parent, string xpath)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            string ns = parent.NamespaceURI;
            if (string.IsNullOrEmpty(ns) && parent.OwnerDocument.DocumentElement != null)
            {
                ns = parent.OwnerDocument.DocumentElement.GetAttribute("xmlns");
            }
            XmlNamespaceManager xnm = new XmlNamespaceManager(parent.OwnerDocument.NameTable);
            xnm.AddNamespace(NamespacePrefix, ns);
            return parent.SelectSingleNode(FixXpath(xpath), xnm);
        }

        /// <summary>
        /// Reads the first child's text of the element at label, parsed as an int. defaultValue is
        /// returned only when the element or its text is absent. Text that is present but not a
        /// valid Int32 makes Int32.Parse throw FormatException or OverflowException.
        /// </summary>
        public static int GetNodeValue(XmlNode parent, string label, int defaultValue, NamespaceOptions options)
        {
            int retVal = defaultValue;
            XmlNode child = null;
            if (options == NamespaceOptions.ComputeNamespace)
            {
                child = SelectSingleNode(parent, label);
            }
            else
            {
                // lets avoid all that because the caller tells us that 
                // none of this namespace stuff is neccessary.  Not often,
                // but sometimes, this can really speed things up significantly
                if (parent == null)
                {
                    throw new ArgumentNullException("parent");
                }
                // With ImpliedNamespace the label is passed as-is with no namespace manager. In a
                // document with a default namespace, an unprefixed label therefore matches only
                // elements in no namespace.
                child = parent.SelectSingleNode(label);
            }

            if (child != null)
            {
                // Only the first child is read, so "<a>12<!--x-->3</a>" yields "12". An element
                // child here has a null Value, which keeps the default.
                child = child.FirstChild;
                if (child != null)
                {
                    if (child.Value != null)
                    {
                        retVal = Int32.Parse(child.Value);
                    }
                }
            }

            return retVal;
        }

        public static int GetNodeValue(XmlNode parent, string label, int defaultValue)
        {
            return GetNodeValue(parent, label, defaultValue, NamespaceOptions.ComputeNamespace);
        }

        /// <summary>
        /// Boolean variant of GetNodeValue. Boolean.Parse accepts only "True" or "False" (any case,
        /// trimmed). A value such as "1" or "yes" throws FormatException instead of returning the
        /// default.
        /// </summary>
        public static bool GetNodeValue(XmlNode parent, string label, bool defaultValue, NamespaceOptions options)
        {
            bool retVal = defaultValue;
            XmlNode child = null;

            if (options == NamespaceOptions.ComputeNamespace)
            {
                child = SelectSingleNode(parent, label);
            }
            else
            {
                // lets avoid all that because the caller tells us that 
                // none of this namespace stuff is neccessary.  Not often,
                // but sometimes, this can really speed things up significantly
                if (parent == null)
                {
                    throw new ArgumentNullException("parent");
                }
                child = parent.SelectSingleNode(label);
            }

            if (child != null)
            {
                child = child.FirstChild;
                if (child != null)
                {
                    if (child.Value != null)
                    {
                        retVal = Boolean.Parse(child.Value);
                    }
                }
            }

            return retVal;
        }

        public static bool GetNodeValue(XmlNode parent, string label, bool defaultValue)
        {
            return GetNodeValue(parent, label, defaultValue, NamespaceOptions.ComputeNamespace);
        }

        /// <summary>
        /// String variant of GetNodeValue. It returns the first child's text unchanged. An empty
        /// element has no child, so it yields defaultValue rather than "".
        /// </summary>
        public static string GetNodeValue(XmlNode parent, string label, string defaultValue, NamespaceOptions options)
        {
            string retVal = defaultValue;
            XmlNode child = null;
            if (options == NamespaceOptions.ComputeNamespace)
            {
                child = SelectSingleNode(parent, label);
            }
            else
            {
                // lets avoid all that because the caller tells us that 
                // none of this namespace stuff is neccessary.  Not often,
                // but sometimes, this can really speed things up significantly
                if (parent == null)
                {
                    throw new ArgumentNullException("parent");
                }
                child = parent.SelectSingleNode(label);
            }

            if (child != null)
            {
                child = child.FirstChild;
                if (child != null)
                {
                    if (child.Value != null)
                    {
                        retVal = child.Value;
                    }
                }
            }

            return retVal;
        }

        public static string GetNodeValue(XmlNode parent, string label, string defaultValue)
        {
            return GetNodeValue(parent, label, defaultValue, NamespaceOptions.ComputeNamespace);
        }

        /// <summary>
        /// Returns defaultValue when the attribute is absent. node must be an element, because
        /// other node types have a null Attributes collection.
        /// </summary>
        public static string GetAttribValue(XmlNode node, string attribLabel, string defaultValue)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            string retVal = defaultValue;
            XmlAttribute attrib = node.Attributes[attribLabel];
            if (attrib != null)
            {
                retVal = attrib.Value;
            }

            return retVal;
        }

        public static XmlNode AddNode(XmlNode parent, string label)
        {
            return AddNode(parent, label, null);
        }

        /// <summary>
        /// Appends a new element in the parent's namespace, so children stay in the same namespace
        /// that SelectNodes resolves. nodeValue is stored through ToString(), and null adds no text
        /// node.
        /// </summary>
        public static XmlNode AddNode(XmlNode parent, string label, object nodeValue)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            // parent.OwnerDocument is null when parent is itself an XmlDocument, so parent must be
            // an element inside a document.
            XmlNode child = parent.OwnerDocument.CreateElement(String.Empty, label, parent.NamespaceURI);

            if (nodeValue != null)
            {
                XmlText text = parent.OwnerDocument.CreateTextNode(nodeValue.ToString());
                child.AppendChild(text);
            }

            parent.AppendChild(child);
            return child;
        }

        /// <summary>
        /// Appends a new child element carrying one unnamespaced attribute, with attribValue
        /// converted through ToString().
        /// </summary>
        public static XmlNode AddAttribNode(XmlNode parent, string label, string attribLabel, object attribValue)
        {
            if (parent == null)
            {
                throw new ArgumentNullException("parent");
            }

            if (attribValue == null)
            {
                throw new ArgumentNullException("attribValue");
            }

            XmlNode child = parent.OwnerDocument.CreateElement(String.Empty, label, parent.NamespaceURI);

            // Attributes are created with an empty namespace, because unprefixed attributes do not
            // inherit the element's default namespace.
            XmlAttribute attribute = parent.OwnerDocument.CreateAttribute(String.Empty, attribLabel, String.Empty);
            attribute.Value = attribValue.ToString();
            child.Attributes.Append(attribute);

            parent.AppendChild(child);
            return child;
        }

        /// <summary>
        /// Appending an attribute whose name already exists on the node replaces the old one rather
        /// than adding a duplicate. Returns the same node so calls can be chained.
        /// </summary>
        public static XmlNode AddAttribValue(XmlNode node, string attribLabel, object attribValue)
        {
            if (node == null)
            {
                throw new ArgumentNullException("node");
            }

            if (attribLabel == null)
            {
                throw new ArgumentNullException("attribLabel");
            }

            if (attribValue == null)
            {
                throw new ArgumentNullException("attribValue");
            }

            XmlAttribute attribute = node.OwnerDocument.CreateAttribute(String.Empty, attribLabel, String.Empty);
            attribute.Value = attribValue.ToString();
            node.Attributes.Append(attribute);

            return node;
        }

        /// <summary> 
        /// Uses the specified xsl file to convert the xml document to a new text format
        /// </summary>
        /// <param name="myXPathDocument">XML Path document to transform</param>
        /// <param name="myXslTransform">XSL file to use</param>
        private static string Transform(XPathDocument myXPathDocument, XslCompiledTransform myXslTransform)
        {
            // The transform output is reparsed as XML, so the stylesheet must produce a single
            // well-formed document. Text or HTML output that is not well-formed makes Load throw.
            using (MemoryStream stream = new MemoryStream())
            {
                myXslTransform.Transform(myXPathDocument, null, stream);
                // Rewind the stream before reading it, because the transform leaves the position
                // at the end.
                stream.Position = 0;
                XmlDocument transformedDocument = new XmlDocument();
                transformedDocument.Load(stream);
                // OuterXml re-serializes the output, so the stylesheet's indentation and
                // xsl:output settings are not kept.
                return transformedDocument.OuterXml;
            }
        }

        /// <summary> 
        /// Uses the specified xsl text file to convert the xml text document to a new text format
        /// </summary>
        /// <param name="xmlText">XMLtext file to transform</param>
        /// <param name="xslText">XSLText file to use</param>
        public static string TransformXmlAndXslText(string xmlText, string xslText)
        {
            // Reads the xsl and xml file

            XmlTextReader myXmlReader = new XmlTextReader(new StringReader(xmlText));
            // Whitespace-only text nodes are dropped from both inputs before the transform runs.
            myXmlReader.WhitespaceHandling = WhitespaceHandling.None;
            // A null resolver stops both the document and the stylesheet from loading external
            // entities, DTDs or imported files.
            myXmlReader.XmlResolver = null;
            XmlTextReader myXslReader = new XmlTextReader(new StringReader(xslText));
            myXslReader.WhitespaceHandling = WhitespaceHandling.None;
            myXslReader.XmlResolver = null;

            XslCompiledTransform myXslTransform = new XslCompiledTransform();
            myXslTransform.Load(myXslReader);

            return Transform(new XPathDocument(myXmlReader), myXslTransform);
        }

        /// <summary> 
        /// Uses the specified xsl file to convert the xml document to a new text format
        /// </summary>
        /// <param name="xmlFile">XML file to transform</param>
        /// <param name="xslFile">XSL file to use</param>
        public static string TransformXmlAndXslFiles(string xmlFile, string xslFile)
        {
            // Reads the xsl and xml file
            XPathDocument myXPathDocument = new XPathDocument(xmlFile);
            // Unlike the text overload, this one loads from paths using the default resolver
            // settings.
            XslCompiledTransform myXslTransform = new XslCompiledTransform();
            myXslTransform.Load(xslFile);

            return Transform(myXPathDocument, myXslTransform);
        }

    }
}

/*
 * Reads and writes the text of one named element in an XML string. Each public call parses the
 * string into a new document with CreateXMLDocument and works on that document. A write then turns
 * the document back into a string with GetXML. No state is kept between calls, so the string
 * returned by SetElementValue is the only thing that carries the change.
 */
using System;
using System.Xml;
using System.IO;

namespace Autodesk.MisaLor.Studio.UI.MapEditor
{
    public class MetadataUtil
    {
        /// <summary>
        /// Only the document's own child nodes are checked, which in practice means the root
        /// element; nested elements are not searched. The result is the first text child of the
        /// match, or null when elemName is null, nothing matches, the match has no text child, or
        /// the input was empty. For example, "Meta" on "&lt;Meta&gt;x&lt;a/&gt;&lt;/Meta&gt;" gives
        /// "x", while "a" on the same string gives null.
        /// </summary>
        public static String GetElementValue(string elemName, string xmlString)
        {
            XmlDocument doc = CreateXMLDocument(xmlString);
            String elemValue = null;
            if (elemName != null)
            {
                foreach (XmlNode node in doc.ChildNodes) 
                {
                    if (node.NodeType == XmlNodeType.Element && node.LocalName == elemName)
                    {
                        //look for the text value
                        foreach (XmlNode child in node.ChildNodes) 
                        {
                            if (child.NodeType == XmlNodeType.Text)
                            {
                                elemValue = child.Value;
                                break;
                            }
                        }
                        break;
                    }
                }
            }
            return elemValue;
        }

        /// <summary>
        /// Unlike GetElementValue, this searches the whole tree, and only the first element whose
        /// local name equals elemName is changed. For example, "Title" and "New" on
        /// "&lt;Meta&gt;&lt;Title&gt;Old&lt;/Title&gt;&lt;/Meta&gt;" give
        /// "&lt;Meta&gt;&lt;Title&gt;New&lt;/Title&gt;&lt;/Meta&gt;", and on an empty string they
        /// give "&lt;Title&gt;New&lt;/Title&gt;".
        /// </summary>
        public static String SetElementValue(string elemName, string elemValue, string xmlString)
        {
            XmlDocument doc = CreateXMLDocument(xmlString);
            bool found = false;
            if (elemName != null)
            {
                
                // One text node is built in advance, and exactly one of the branches below inserts
                // it.
                XmlText txtNode = doc.CreateTextNode(elemValue);
                XmlNodeList lstNode = doc.GetElementsByTagName(elemName);
                foreach (XmlNode node in lstNode)
                {
                    if (node.NodeType == XmlNodeType.Element && node.LocalName == elemName) 
                    {
                        XmlElement elemNode = (XmlElement)node;
                        bool found2 = false;
                        foreach (XmlNode child in elemNode.ChildNodes) 
                        {
                            if (child.NodeType == XmlNodeType.Text)
                            {
                                elemNode.ReplaceChild(txtNode, child);
                                found2 = true;
                                break;
                            }
                        }

                        // An element with no text child, such as <Title/>, gets the text appended
                        // as its child.
                        if (!found2) 
                        {
                            elemNode.AppendChild(txtNode);
                        }
                        found = true;
                        break;
                    }
                }

                // With no match, the value goes into a new element appended under the root element,
                // or at document level when the document has no root.
                if (!found) 
                {
                    XmlElement newElem = doc.CreateElement(elemName);
                    newElem.AppendChild(txtNode);
                    XmlNode parent = (doc.DocumentElement != null) ? (XmlNode)doc.DocumentElement : doc;
                    parent.AppendChild(newElem);
                }
            }
            return GetXML(doc);
        }

        /// <summary>
        /// WriteContentTo writes the document's children with no indentation added, so the string
        /// holds just the XML nodes.
        /// </summary>
        private static String GetXML(XmlDocument doc)
        {
            StringWriter sw = new StringWriter();
            XmlTextWriter xw = new XmlTextWriter(sw);
            doc.WriteContentTo(xw);
            return sw.ToString();
        }

        /// <summary>
        /// Null or empty input gives an empty document. A parse failure writes its message to the
        /// console and returns the document instead of throwing.
        /// </summary>
        private static XmlDocument CreateXMLDocument(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // With no resolver, the parser does not fetch external DTDs or entities named in the
            // input.
            doc.XmlResolver = null;
            if (xml != null && xml.Length > 0)
            {
                try
                {
                    doc.LoadXml(xml);
                }
                catch (Exception ex)
                {
                    System.Console.WriteLine(ex.Message);
                }
            }
            return doc;
        }
    }
}

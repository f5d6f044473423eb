/*
 * Wraps a compiled schema set built around one schema and one global root element. It offers
 * helpers that navigate and edit XmlDocuments by slash-separated element-name paths and map those
 * paths onto schema declarations. The static helpers work only on the XML tree: they build name
 * paths, walk names down ChildNodes, create prefixed elements and strip empty subtrees. The
 * instance methods use the schema. FindSchemaElement walks the content model down from the root
 * declaration. GetChildSchemaElements flattens sequences and choices and expands substitution
 * groups, which are built lazily. InsertXmlElement and CreateMissingXmlElement use that child
 * order to place new nodes. CheckValidity shares state with the validation handler, so calls on
 * one instance must not overlap.
 */
using System;
using System.Collections;
using System.Xml;
using System.Xml.Schema;
using System.Xml.XPath;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace Autodesk.Map.Metadata.Common.Xml
{
    /// <summary>
    /// The XmlService includes the helper methods for manipulating with the
    /// Xml documents with associated Xsd/XmlSchema.
    /// </summary>
    public class XmlService
    {
        /// <summary>
        /// Create the Xml service object which will will make use of the info from the associated schema object
        /// </summary>
        /// <param name="elementSchema"></param>
        /// <param name="rootQName"></param>
        public XmlService(XmlSchema elementSchema, XmlQualifiedName rootQName)
        {
            // Kept so FindSchemaElement(string) can start its path walk from this global root
            // declaration.
            _rootQName = rootQName;

            // Compiling fills GlobalElements and the post-compile members, such as
            // ElementSchemaType, AttributeUses and ContentTypeParticle, that every schema lookup
            // below relies on.
            XmlSchemaSet sc = new XmlSchemaSet();
            // The resolver lets the compile step load schemas that the given schema includes or
            // imports.
            sc.XmlResolver = new System.Xml.XmlUrlResolver();
            sc.Add(elementSchema);
            sc.Compile();

            _xmlReaderSettings = new XmlReaderSettings();
            _xmlReaderSettings.DtdProcessing = DtdProcessing.Parse;
            _xmlReaderSettings.ValidationType = ValidationType.Schema;
            _xmlReaderSettings.Schemas = sc;
            // The handler is attached and then detached again. Only ValidationEventHandler stays
            // subscribed, and it is the one that collects errors for CheckValidity.
            _xmlReaderSettings.ValidationEventHandler += new ValidationEventHandler(EmptyValidationEventHandler);

            _elementSchema = elementSchema;
            _schemaSet = sc;
            _elementSearchStack = new List<string>();
            // A newly created delegate for the same method on the same instance compares equal to
            // the one added above, so this removes it.
            _xmlReaderSettings.ValidationEventHandler -= new ValidationEventHandler(EmptyValidationEventHandler);
            _xmlReaderSettings.ValidationEventHandler += new ValidationEventHandler(ValidationEventHandler);
            // Every path lookup starts at the root declaration, so a root name that is not a
            // global element of the compiled set is rejected here. The constructor throws after
            // all the fields have been assigned.
            if (!sc.GlobalElements.Contains(_rootQName))
            {
                throw new Exception("Root element is not global, or doesn't exist at all.");
            }
        }

        /// <summary>
        /// Attempts to create an element with a namespace and name
        /// </summary>
        /// <param name="doc"></param>
        /// <param name="qName"></param>
        /// <returns></returns>
        public static XmlElement CreateElement(XmlDocument doc, XmlQualifiedName qName)
        {
            string sPrefix = String.Empty;
            XmlElement el = null;
            // An element with an empty namespace is created with no namespace and no prefix.
            if (!string.IsNullOrEmpty(qName.Namespace))
            {
                // It looks for a prefix already in use for the namespace, first through the
                // document and then through its root element, so the new element reuses it. For
                // example, a namespace bound to "gmd" on the root gives an element named
                // "gmd:name".
                sPrefix = doc.GetPrefixOfNamespace(qName.Namespace);
                if (string.IsNullOrEmpty(sPrefix) && doc.DocumentElement != null)
                {
                    sPrefix = doc.DocumentElement.GetPrefixOfNamespace(qName.Namespace);
                }

                if (string.IsNullOrEmpty(sPrefix))
                {
                    // No prefix was found, so the element is created in the namespace without a
                    // prefix, as a default-namespace element.
                    el = doc.CreateElement(qName.Name, qName.Namespace);
                }
                else
                {
                    el = doc.CreateElement(sPrefix, qName.Name, qName.Namespace);
                }
            }
            else
            {
                el = doc.CreateElement(qName.Name);
            }

            return el;
        }

        /// <summary>
        /// Return the unique Xpath with element index
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static string GetUniquePath(XmlNode node) 
        {
            // Joins the Name, including any prefix, of the node and of each ancestor below the
            // document with '/', with no leading slash. For example, c under b under root a gives
            // "a/b/c". The path carries no position, so siblings with the same name give the same
            // string.
            StringBuilder path = new StringBuilder();
            path.Append(node.Name);
            node = node.ParentNode;
            // The loop stops at the document node or at a null parent, so a detached subtree
            // yields a path that starts at its top node.
            while (node != null && (!(node is XmlDocument))) 
            {
                path.Insert(0, "/");
                path.Insert(0, node.Name);
                node = node.ParentNode;
            }

            return path.ToString();
        }

        /// <summary>
        /// Search the xml element by the absolute Xpath, which stared with 
        /// </summary>
        /// <param name="xpath"></param>
        /// <param name="rootElement"></param>
        /// <returns></returns>
        public static XmlElement FindXmlElementByXPath(string xpath, XmlElement rootElement)
        {
            XmlElement element = null;
            try
            {
                // The XPath is tried first. A match that is not an element, such as an attribute,
                // comes back as null through the as cast and falls through to the name walk.
                element = rootElement.SelectSingleNode(xpath) as XmlElement;
            }
            catch (XPathException)
            {
                // Paths XPath cannot evaluate here are handled by the name walk below.
            }
            if (element == null)
            {
                // The name walk expects a leading '/' and drops it. The first name must equal the
                // root's Name, prefix included, and each later name picks the first child with
                // that exact Name.
                string[] elementNames = xpath.Substring(1).Split('/');
                if (elementNames[0].Equals(rootElement.Name))
                {
                    XmlNodeList childNodeList = rootElement.ChildNodes;
                    // The walk starts at index 1 without assigning the root, so a path naming only
                    // the root, such as "/a", ends with element null and returns null.
                    for (int i = 1; i < elementNames.Length; i++)
                    {
                        bool isContinue = false;
                        foreach (XmlNode child in childNodeList)
                        {
                            if (child.Name.Equals(elementNames[i]))
                            {
                                element = (XmlElement)child;

                                childNodeList = child.ChildNodes;

                                isContinue = true;
                                break;
                            }
                        }

                        // At the first name that has no matching child the walk stops. Element
                        // keeps the deepest match so far and is then checked against the last path
                        // name.
                        if (!isContinue)
                        {
                            break;
                        }

                    }
                }

                // For example, "/a/b/c" returns the c element only if the walk reached a c child
                // of the first b under root a.
                if (element != null && element.Name.Equals(elementNames[elementNames.Length - 1]))
                {
                    return element;
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return element;
            }
        }

        /// <summary>
        /// Retrieve the Xml element from a unique Xpath
        /// </summary>
        /// <param name="uniquePath"></param>
        /// <param name="rootElement"></param>
        /// <returns></returns>
        public static XmlElement FindXmlElement(string uniquePath, XmlElement rootElement)
        {
            XmlElement element = null;
            // Expects a path without a leading slash, in the form GetUniquePath produces. The
            // first name is compared with the root's Name, prefix included.
            string[] elementNames = uniquePath.Split('/');
            if (elementNames[0].Equals(rootElement.Name))
            {
                // Unlike FindXmlElementByXPath, the root is the starting result, so a path made of
                // just the root's name returns the root.
                element = rootElement;

                XmlNodeList childNodeList = rootElement.ChildNodes;
                for (int i = 1; i < elementNames.Length; i++)
                {
                    bool isContinue = false;
                    // Takes the first child with the matching Name. Because paths carry no
                    // position, a repeated element always resolves to its first occurrence.
                    foreach (XmlNode child in childNodeList)
                    {
                        if (child.Name.Equals(elementNames[i]))
                        {
                            element = (XmlElement)child;

                            childNodeList = child.ChildNodes;

                            isContinue = true;
                            break;
                        }
                    }

                    if (!isContinue)
                    {
                        // Any name that is missing ends the search with null, with no partial
                        // result.
                        return null;
                    }

                }
            }

            // This also returns null when the first name did not match the root, because element
            // is still null.
            if (element != null && element.Name.Equals(elementNames[elementNames.Length - 1]))
            {
                return element;
            }
            else
            {
                return null;
            }
        }
        
        /// <summary>
        /// Retrieve the root element from any descendant node
        /// </summary>
        /// <param name="node"></param>
        /// <returns></returns>
        public static XmlElement GetRootElement(XmlNode node)
        {
            // Climbs until the parent is the document. The node must belong to a document; a
            // detached node reaches a null parent, and reading its ParentNode throws.
            while (!(node.ParentNode is XmlDocument))
            {
                node = node.ParentNode;
            }

            return (XmlElement)node;
        }

        /// <summary>
        /// Retrieve all the child nodes with same qName
        /// </summary>
        /// <param name="node"></param>
        /// <param name="tagName"></param>
        /// <returns></returns>
        public static List<XmlNode> GetChildrenByTagName(XmlNode node, string tagName)
        {
            List<XmlNode> nodeList = new List<XmlNode>();
            foreach (XmlNode child in node.ChildNodes)
            {
                // Compares the full Name, so the tag must carry the same prefix that the children
                // use. Only direct children are returned, in document order.
                if (child.Name.Equals(tagName))
                {
                    nodeList.Add(child);
                }
            }

            return nodeList;
        }
        
        /// <summary>
        /// Create a new XmlElement from the source element and with the specified owner document.
        /// </summary>
        /// <param name="srcElement"></param>
        /// <param name="ownerDocument"></param>
        /// <returns></returns>
        public static XmlElement CloneXmlElement(XmlElement srcElement, XmlDocument ownerDocument)
        {
            // LoadXml replaces everything ownerDocument held with a parsed copy of the source's
            // markup, and the returned element is that document's new root.
            ownerDocument.LoadXml(srcElement.OuterXml);

            return ownerDocument.DocumentElement;
        }
        
        /// <summary>
        /// Retrieve the valid attributes with the input schema element
        /// </summary>
        /// <param name="xsElement"></param>
        /// <returns></returns>
        public IList<XmlSchemaAttribute> GetSchemaAttributes(XmlSchemaElement xsElement)
        {
            IList<XmlSchemaAttribute> attributes = new List<XmlSchemaAttribute>();

            // ElementSchemaType is filled only after the schema set is compiled. Simple types
            // carry no attributes, so for them the list stays empty.
            XmlSchemaType xsType = xsElement.ElementSchemaType;
            if (xsType is XmlSchemaComplexType)
            {
                XmlSchemaObjectTable attrTable = ((XmlSchemaComplexType)xsType).AttributeUses;
                // Attribute groups found here are flattened through FillSchemaAttributes. A group
                // reference is followed only if GlobalAttributes returns an
                // XmlSchemaAttributeGroup for its name; otherwise it is skipped.
                foreach (XmlSchemaObject schemaObject in attrTable.Values)
                {
                    if (schemaObject is XmlSchemaAttribute)
                    {
                        attributes.Add((XmlSchemaAttribute)schemaObject);
                    }
                    else if (schemaObject is XmlSchemaAttributeGroupRef)
                    {
                        XmlSchemaAttributeGroup attributeGroup = _schemaSet.GlobalAttributes[((XmlSchemaAttributeGroupRef)schemaObject).RefName] as XmlSchemaAttributeGroup;
                        if (attributeGroup != null)
                        {
                            FillSchemaAttributes(attributeGroup.Attributes, attributes);
                        }
                    }
                    else if (schemaObject is XmlSchemaAttributeGroup)
                    {
                        FillSchemaAttributes(((XmlSchemaAttributeGroup)schemaObject).Attributes, attributes);
                    }
                }
            }

            return attributes;
        }
        
        /// <summary>
        /// Adds attributes depth-first in collection order, recursing into referenced and inline
        /// groups. Nothing is de-duplicated, so an attribute reached twice appears twice.
        /// </summary>
        private void FillSchemaAttributes(XmlSchemaObjectCollection objCol, IList<XmlSchemaAttribute> attributes)
        {
            foreach (XmlSchemaObject schemaObject in objCol)
            {
                if (schemaObject is XmlSchemaAttribute)
                {
                    attributes.Add((XmlSchemaAttribute)schemaObject);
                }
                else if (schemaObject is XmlSchemaAttributeGroupRef)
                {
                    XmlSchemaAttributeGroup attributeGroup = _schemaSet.GlobalAttributes[((XmlSchemaAttributeGroupRef)schemaObject).RefName] as XmlSchemaAttributeGroup;
                    if (attributeGroup != null)
                    {
                        FillSchemaAttributes(attributeGroup.Attributes, attributes);
                    }
                }
                else if (schemaObject is XmlSchemaAttributeGroup)
                {
                    FillSchemaAttributes(((XmlSchemaAttributeGroup)schemaObject).Attributes, attributes);
                }
            }
        }

        /// <summary>
        /// Check if the element being passed in are valid based on the operated schema info
        /// </summary>
        /// <param name="node"></param>
        /// <param name="errorMessage"></param>
        /// <returns></returns>
        public bool CheckValidity(XmlNode node, StringBuilder errorMessage)
        {
            // Resets the fields that ValidationEventHandler writes to, so each call reports only
            // its own errors.
            _isValid = true;
            _errorMessage = new StringBuilder();

            XmlQualifiedName qName = new XmlQualifiedName(node.LocalName, node.NamespaceURI);
            // Only nodes whose local name and namespace match a global element are validated. For
            // any other node the method returns true and appends nothing.
            if (_schemaSet.GlobalElements.Contains(qName))
            {
                //temporary switch loc to US for delimiter checking
                string value = node.InnerText;
                decimal dValue;
                int iValue = 0;
                // The thread culture is replaced by a fresh CultureInfo built from the current
                // culture's name and is put back at the end of the block.
                CultureInfo currentCulture = Thread.CurrentThread.CurrentCulture;
                CultureInfo ci = new CultureInfo(currentCulture.ToString());
                Thread.CurrentThread.CurrentCulture = ci;
                // This branch runs only when the text is not an integer but does parse as a
                // decimal in the current culture, and the node holds nothing but that text. For
                // example, under a comma-decimal culture, "3,5" is rewritten to "3.5" for
                // validation and then set back to "3,5".
                if ((int.TryParse(value, out iValue)) == false && decimal.TryParse(value, out dValue) && value == node.InnerXml)
                {
                    //only force delimiter to be dot if the node has no other child
                    CultureInfo enUS = new CultureInfo("en-US");
                    // The "g" format with en-US number formatting writes a '.' delimiter and no
                    // group separators, which is the lexical form the schema decimal check
                    // accepts.
                    node.InnerText = dValue.ToString("g", enUS.NumberFormat);
                    XmlNodeReader reader = new XmlNodeReader(node);
                    // The validating reader reports problems through the handler registered in the
                    // constructor. Reading the node to its end is what runs the checks.
                    XmlReader r = XmlReader.Create(reader, _xmlReaderSettings);
                    while (r.Read()) ;
                    r.Close();
                    // Restores the original text, so the caller's document is left as it was after
                    // the check.
                    node.InnerText = value;
                }
                else
                {
                    XmlNodeReader reader = new XmlNodeReader(node);
                    XmlReader r = XmlReader.Create(reader, _xmlReaderSettings);
                    while (r.Read()) ;
                    r.Close();
                }
                Thread.CurrentThread.CurrentCulture = currentCulture;
            }

            // Errors are appended to the caller's builder, which is not cleared first, with one
            // line per validation message.
            errorMessage.Append(_errorMessage.ToString());
            return _isValid;
        }

        /// <summary>
        /// Retrieve the schema element of the XmlNode
        /// </summary>
        /// <param name="uniquePath"></param>
        /// <returns></returns>
        public XmlSchemaElement FindSchemaElement(string uniquePath)
        {
            // Path lookups always begin at the root declaration that the constructor checked.
            return FindSchemaElement(uniquePath, (XmlSchemaElement)_schemaSet.GlobalElements[_rootQName]);
        }

        /// <summary>
        /// Retrieve the schema element from qualified name
        /// </summary>
        /// <param name="qName"></param>
        /// <returns></returns>
        public XmlSchemaElement FindSchemaElement(XmlQualifiedName qName)
        {
            // Only global declarations are found here. Locally declared elements give null and
            // need the path-based overload.
            if (_schemaSet.GlobalElements.Contains(qName))
            {
                return _schemaSet.GlobalElements[qName] as XmlSchemaElement;
            }

            return null;
        }

        /// <summary>
        /// Retrieve the schema element from the XmlElement
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        public XmlSchemaElement FindSchemaElement(XmlElement element)
        {
            // A global match by namespace and local name is tried first. If none is found, the
            // element's name path is resolved from the root through nested declarations.
            XmlSchemaElement xsElement = FindSchemaElement(new XmlQualifiedName(element.LocalName, element.NamespaceURI));
            if (xsElement == null)
            {
                xsElement = FindSchemaElement(XmlService.GetUniquePath(element));
            }

            return xsElement;
        }

        /// <summary>
        /// Search the element schema from an specific element path (unique element path)
        /// </summary>
        /// <param name="elementPath">The target element path</param>
        /// <param name="rootElementSchema">The root element schema to search from</param>
        /// <returns>the found target element schema object</returns>
        public XmlSchemaElement FindSchemaElement(string elementPath, XmlSchemaElement rootElementSchema)
        {           
            // A missing root declaration or an empty path gives null.
            if (rootElementSchema == null || String.IsNullOrEmpty(elementPath))
            {                
                return null;
            }
            
            string[] pathItems = elementPath.Split('/');
            // Prefixes are stripped by taking the text after the first ':'. With no colon, IndexOf
            // returns -1 and the whole segment is kept. Only local names are compared, never
            // namespaces.
            if (!pathItems[0].Substring(pathItems[0].IndexOf(':') + 1).Equals(rootElementSchema.QualifiedName.Name))
            {                
                return null;
            }

            IList<XmlSchemaElement> elementSchemaList = new List<XmlSchemaElement>();
            // The candidate list starts as just the root, so the first path segment matches the
            // root and each later segment is looked up among the children of the previous match.
            elementSchemaList.Add(rootElementSchema);

            XmlSchemaElement element = null;
            foreach (string elementName in pathItems)
            {
                element = null;
                foreach (XmlSchemaElement child in elementSchemaList)
                {
                    // For example, "gmd:MD_Metadata/gmd:contact" matches the root MD_Metadata,
                    // then finds contact among its flattened child declarations.
                    if (elementName.Substring(elementName.IndexOf(':') + 1).Equals(child.QualifiedName.Name))
                    {
                        element = child;
                        break;
                    }
                }

                if (element == null)
                {  
                    // A segment with no matching declaration ends the walk with element null, so
                    // the method returns null.
                    break;
                }
                
                // Children are flattened through sequences, choices and substitution groups, so a
                // substituting element is found under its head's position.
                elementSchemaList = GetChildSchemaElements(element);
            }
            
            return element;
        }

        /// <summary>
        /// Retrieve the schema type from the unique element path
        /// </summary>
        /// <param name="uniquePath"></param>
        /// <returns></returns>
        public XmlSchemaType FindSchemaType(string uniquePath)
        {
            XmlSchemaElement xsElement = FindSchemaElement(uniquePath);
            if (xsElement != null)
            {
                return xsElement.ElementSchemaType;
            }

            return null;
        }

        /// <summary>
        /// Insert the Xml element based on the parent element and also the schema defination info
        /// </summary>
        /// <param name="newElement"></param>
        /// <param name="parentElement"></param>
        public bool InsertXmlElement(XmlElement newElement, XmlElement parentElement)
        {
            // The parent must resolve to a declaration, whether global or through its name path;
            // otherwise nothing is inserted and the result is false.
            XmlSchemaElement parentElementSchema = FindSchemaElement(parentElement);
            if (parentElementSchema == null)
            {
                return false;
            }

            bool isMatch = false;
            XmlElement refElement = null;

            IList<XmlSchemaElement> elementSchemaList = GetChildSchemaElements(parentElementSchema);
            // Child declarations are visited in schema order. refElement tracks the last existing
            // child of each declaration passed, so the new element lands after every sibling the
            // schema places before it.
            foreach (XmlSchemaElement elementSchema in elementSchemaList)
            {
                string qName = elementSchema.QualifiedName.Name;

                string prefix = parentElement.GetPrefixOfNamespace(elementSchema.QualifiedName.Namespace);
                // The tag is built with the prefix the parent has in scope for the declaration's
                // namespace, because GetChildrenByTagName compares full names.
                string tagName = String.IsNullOrEmpty(prefix) ? qName : prefix + ":" + qName;
                List<XmlNode> childElementList = GetChildrenByTagName(parentElement, tagName);
                if (childElementList.Count > 0)
                {
                    // This update runs before the name test, so a new element whose kind already
                    // exists goes after the last existing one of that kind.
                    refElement = (XmlElement)childElementList[childElementList.Count - 1];
                }

                // Matches on local name only. If no declaration matches, the document is left
                // unchanged and the result is false.
                if (newElement.LocalName.Equals(qName))
                {
                    isMatch = true;
                    break;
                }
            }

            if (isMatch)
            {
                // For example, with schema order a, b, c and existing children a and c, inserting
                // b sets refElement to the last a, so b goes between a and c. When refElement is
                // still null, InsertAfter puts the new element first.
                parentElement.InsertAfter(newElement, refElement);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Create the missing element for the newly added XmlElement (It support to create a tree of XmlElement)
        /// </summary>
        /// <param name="uniquePath"></param>
        /// <param name="rootElement"></param>
        public void CreateMissingXmlElement(string uniquePath, XmlElement rootElement)
        {
            XmlDocument ownerDocument = rootElement.OwnerDocument;
            XmlNode parentXmlNode = null;
            XmlNode firstNewXmlNode = null;
            XmlElement refElement = null;

            // The path has the GetUniquePath form with no leading slash. If its first name is not
            // the root's Name, nothing is created.
            string[] elementNames = uniquePath.Split('/');
            string curUniquePath = String.Empty;
            if (elementNames[0].Equals(rootElement.Name))
            {
                curUniquePath = elementNames[0];

                refElement = rootElement;

                XmlNodeList childNodeList = rootElement.ChildNodes;
                // Existing elements are walked as in FindXmlElement. refElement ends as the
                // deepest existing element on the path, which becomes the parent of the new chain.
                for (int i = 1; i < elementNames.Length; i++)
                {
                    bool isContinue = false;
                    foreach (XmlNode child in childNodeList)
                    {
                        if (child.Name.Equals(elementNames[i]))
                        {
                            refElement = (XmlElement)child;

                            childNodeList = child.ChildNodes;

                            isContinue = true;
                            break;
                        }
                    }

                    if (!isContinue)
                    {
                        // From the first missing name to the end, one element is created per
                        // remaining name. Each is appended under the one created before it, so
                        // they form a single chain.
                        for (int j = i; j < elementNames.Length; j++)
                        {
                            string newUniquePath = String.Empty;
                            // Rebuilds the path prefix that ends at segment j. For example, for
                            // "r/a/b/c" with j = 2 it gives "r/a/b", and FindSchemaElement maps
                            // that to the declaration that supplies the namespace.
                            for (int k = 0; k < j; k++)
                            {
                                newUniquePath += elementNames[k] + "/";
                            }
                            newUniquePath += elementNames[j];
                            XmlSchemaElement xsElement = FindSchemaElement(newUniquePath);

                            // Each remaining segment must resolve to a schema declaration, because
                            // the namespace is read from it. The element name is the path segment
                            // as written, prefix included.
                            XmlNode newXmlNode = ownerDocument.CreateNode(XmlNodeType.Element, elementNames[j], xsElement.QualifiedName.Namespace);

                            if (parentXmlNode != null)
                            {
                                parentXmlNode.AppendChild(newXmlNode);
                            }

                            if (firstNewXmlNode == null)
                            {
                                firstNewXmlNode = newXmlNode;
                            }

                            parentXmlNode = newXmlNode;
                        }
                        // Stops the outer walk, since everything below the first missing element
                        // has now been created.
                        break;
                    }
                }
            }

            // Nothing is inserted when the whole path already exists. Otherwise the top of the new
            // chain is placed under refElement in schema order; if InsertXmlElement finds no
            // place, the new chain stays out of the document.
            if (refElement != null && firstNewXmlNode != null)
            {
                InsertXmlElement(firstNewXmlNode as XmlElement, refElement);
            }
        }

        /// <summary>
        /// Clean up the empty xml element in a xml element tree
        /// </summary>
        /// <param name="element"></param>
        public static void CleanEmptyXmlElement(XmlElement element)
        {
            if (element != null)
            {
                // Children are copied first because removing nodes from the live ChildNodes list
                // while enumerating it would disturb the enumeration.
                List<XmlNode> children = new List<XmlNode>();
                foreach (XmlNode child in element.ChildNodes)
                {
                    children.Add(child);
                }

                foreach (XmlNode child in children)
                {
                    // Removes any child node whose InnerText is empty. This includes elements
                    // whose whole subtree has no text, even if they carry attributes.
                    // Whitespace-only text counts as not empty.
                    if (String.IsNullOrEmpty(child.InnerText))
                    {
                        element.RemoveChild(child);
                    }
                    else if (child is XmlElement)
                    {
                        // Recurses only into children that are kept, so deeper empty elements are
                        // removed bottom-up within each kept subtree.
                        XmlService.CleanEmptyXmlElement(child as XmlElement);
                    }
                }
            }
        }
        
        /// <summary>
        /// Flattens an arbitrary particle directly, with the same expansion rules as the element
        /// overload.
        /// </summary>
        public IList<XmlSchemaElement> GetChildSchemaElements(XmlSchemaParticle xsParticle)
        {
            IList<XmlSchemaElement> xsElementList = new List<XmlSchemaElement>();
            FillChildSchemaElementsFromParticle(xsParticle, xsElementList);

            return xsElementList;
        }
        
        /// <summary>
        /// Retrieve the child schema elements as an array
        /// </summary>
        /// <param name="xsElement"></param>
        /// <returns></returns>
        public IList<XmlSchemaElement> GetChildSchemaElements(XmlSchemaElement xsElement)            
        {
            IList<XmlSchemaElement> xsElementList = new List<XmlSchemaElement>();

            // Only complex types have child elements. A simple-typed declaration gives an empty
            // list.
            XmlSchemaComplexType complexType = xsElement.ElementSchemaType as XmlSchemaComplexType;
            if (complexType != null)
            {
                // ContentTypeParticle is the compiled content model, so this list is only
                // meaningful after the schema set has been compiled, which the constructor does.
                FillChildSchemaElementsFromParticle(complexType.ContentTypeParticle, xsElementList);
            }

            return xsElementList;
        }

        private void FillChildSchemaElementsFromParticle(XmlSchemaParticle xsParticle, IList<XmlSchemaElement> xsElementList)
        {
            if (xsParticle == null)
            {
                return;
            }

            // Sequences, choices and all-groups are walked in item order, so the list follows the
            // schema's declared order, which InsertXmlElement depends on.
            if (xsParticle is XmlSchemaGroupBase)
            {
                FillChildSchemaElementsFromGroupBase((XmlSchemaGroupBase)xsParticle, xsElementList);
            }
            else if (xsParticle is XmlSchemaGroupRef)
            {
                // Group references are not expanded.
            }
            else if (xsParticle is XmlSchemaElement)
            {
                XmlSchemaElement element = (XmlSchemaElement)xsParticle;
                // A declaration that heads a substitution group is replaced by the group's
                // non-abstract members, so elements that may stand in its place are matched too.
                XmlSchemaChoice choice = GetSubstitutionChoice(element);
                if (choice != null)
                {
                    foreach (XmlSchemaObject schemaObject in choice.Items)
                    {
                        // The cast holds because GetSubstitutionChoice fills the choice only with
                        // element declarations.
                        XmlSchemaElement subsElement = (XmlSchemaElement)schemaObject;
                        xsElementList.Add(subsElement);
                    }
                }
                else
                {
                    xsElementList.Add(element);
                }
            }
            else
            {
                // Any other particle kind, such as a wildcard, contributes no elements.
                return;
            }
        }

        /// <summary>
        /// Fill the child schema elements via the items of a XmlSchemaGroupBase
        /// </summary>
        /// <param name="xsgBase"></param>
        /// <param name="xsElementList"></param>
        private void FillChildSchemaElementsFromGroupBase(XmlSchemaGroupBase xsgBase, IList<XmlSchemaElement> xsElementList)
        {
            foreach (XmlSchemaObject schemaObject in xsgBase.Items)
            {
                XmlSchemaParticle particle = (XmlSchemaParticle)schemaObject;
                FillChildSchemaElementsFromParticle(particle, xsElementList);
            }
        }

        private void EmptyValidationEventHandler(object sender, ValidationEventArgs e)
        {
            //Do nothing here
        }

        /// <summary>
        /// Every validation message is collected, one per line, and the result is marked invalid.
        /// CheckValidity reads both values after its reader finishes.
        /// </summary>
        private void ValidationEventHandler(object sender, ValidationEventArgs e)
        {
            _errorMessage.AppendLine(e.Message);
            _isValid = false;
        }

        /// <summary>
        /// Groups the global elements by the head named in their SubstitutionGroup, then resolves
        /// nested groups. The table is created only if at least one such element exists, so with
        /// none it stays null and GetSubstitutionChoice rescans on each call.
        /// </summary>
        private void BuildSubstitutionGroups()
        {
            foreach (XmlSchemaElement element in _schemaSet.GlobalElements.Values)
            {
                XmlQualifiedName head = element.SubstitutionGroup;
                if (!head.IsEmpty)
                {
                    if (_substitutionGroupTable == null)
                    {
                        _substitutionGroupTable = new Hashtable();
                    }

                    SubstitutionGroup group = (SubstitutionGroup)_substitutionGroupTable[head];
                    if (group == null)
                    {
                        group = new SubstitutionGroup();
                        group.Head = head;

                        _substitutionGroupTable.Add(head, group);
                    }

                    ArrayList members = group.Members;
                    // The Contains check keeps each element at most once in its head's list.
                    if (!members.Contains(element))
                    {
                        members.Add(element);
                    }
                }
            }

            if (_substitutionGroupTable != null)
            {
                foreach (SubstitutionGroup group in _substitutionGroupTable.Values)
                {
                    ResolveSubstitutionGroup(group);
                }
            }
        }

        /// <summary>
        /// For each head element, iterate through the member list and resolve the references. 
        /// The members of nested substitution groups are added, followed by the head itself.
        /// </summary>
        /// <param name="substitutionGroup"></param>
        private void ResolveSubstitutionGroup(SubstitutionGroup substitutionGroup)
        {
            ArrayList newMembers = null;

            XmlSchemaElement head = (XmlSchemaElement)_schemaSet.GlobalElements[substitutionGroup.Head];

            // Resolution appends the head last, so a head already in its own list marks a group
            // that has been resolved. This stops repeated work when groups are nested.
            if (substitutionGroup.Members.Contains(head))
            {
                return;
            }

            foreach (XmlSchemaElement member in substitutionGroup.Members)
            {
                SubstitutionGroup memberGroup = (SubstitutionGroup)_substitutionGroupTable[member.QualifiedName];
                if (memberGroup != null)
                {
                    // Resolves the member's own group first, so elements that substitute for a
                    // member also count as members of this group.
                    ResolveSubstitutionGroup(memberGroup);
                    foreach (XmlSchemaElement mbrmember in memberGroup.Members)
                    {
                        // The member is already in this list, so only the other entries of its
                        // group are copied. For example, if C substitutes for B and B for A, group
                        // B becomes [C, B] and group A becomes [B, C, A].
                        if (mbrmember != member)
                        {
                            if (newMembers == null)
                            {
                                newMembers = new ArrayList();
                            }

                            newMembers.Add(mbrmember);
                        }
                    }
                }
            }

            // New members are gathered separately and added after the loop, because adding to an
            // ArrayList while enumerating it with foreach throws.
            if (newMembers != null)
            {
                foreach (XmlSchemaElement mbrmember in newMembers)
                {
                    substitutionGroup.Members.Add(mbrmember);
                }
            }

            substitutionGroup.Members.Add(head);
        }

        /// <summary>
        /// Builds a choice over the head's non-abstract members that carries the head's occurrence
        /// bounds, or returns null when the element heads no substitution group. The choice is
        /// created fresh on each call and is not added to the schema.
        /// </summary>
        public XmlSchemaChoice GetSubstitutionChoice(XmlSchemaElement element)
        {
            if (_substitutionGroupTable == null)
            {
                BuildSubstitutionGroups();
            }

            if (_substitutionGroupTable != null)
            {
                SubstitutionGroup substitutionGroup = (SubstitutionGroup)_substitutionGroupTable[element.QualifiedName];
                if (substitutionGroup != null)
                {
                    XmlSchemaChoice choice = new XmlSchemaChoice();
                    choice.MinOccurs = element.MinOccurs;
                    choice.MaxOccurs = element.MaxOccurs;
                    foreach (XmlSchemaElement member in substitutionGroup.Members)
                    {
                        if (!member.IsAbstract)
                        {
                            choice.Items.Add(member);
                        }
                    }

                    return choice;
                }
            }

            return null;
        }
        
        /// <summary>
        /// _isValid and _errorMessage are written by ValidationEventHandler and reset by each
        /// CheckValidity call.
        /// </summary>
        private bool _isValid = true;
        private StringBuilder _errorMessage;       
        private XmlReaderSettings _xmlReaderSettings;
        private XmlSchema _elementSchema;
        private XmlSchemaSet _schemaSet;
        private List<string> _elementSearchStack;
        private XmlQualifiedName _rootQName;
        /// <summary>
        /// Maps a head element's qualified name to its SubstitutionGroup. It is built lazily on the
        /// first GetSubstitutionChoice call.
        /// </summary>
        private Hashtable _substitutionGroupTable;
    }

    /// <summary>
    /// Holds a head's qualified name and its member declarations. Once resolved, the list also
    /// holds members of nested groups and ends with the head itself.
    /// </summary>
    internal class SubstitutionGroup
    {
        XmlQualifiedName head;
        internal XmlQualifiedName Head { get { return head; } set { head = value; } }
        internal ArrayList Members { get { return members; } }
        ArrayList members = new ArrayList();
    }
}

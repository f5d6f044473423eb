using System;
using System.Collections.Generic;

using System.Xml;
using System.Xml.Serialization;

using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Update.Xml;
using Autodesk.Map.IM.ImportExport.Exceptions;
using Autodesk.Map.IM.ImportExport.Properties;

namespace Autodesk.Map.IM.ImportExport
{
    /// <summary>
    /// ISM specific export content
    /// </summary>
    [Serializable]
    public abstract class XmlBaseRootNode : IExportRootNode, IXmlSerializable
    {
        private const string XmlHeader = "Header";
        private const string XmlModules = "Modules";
        private const string XmlUnits = "Units";
        private const string XmlOracle = "Oracle";
        private const string XmlStructure = "Structure";
        private const string XmlExtension = "Extension";

        private const string XmlAttVersion = "version";
        private const string XmlAttTbsysVersion = "tbsysversion";
        private const string XmlAttDocumentVersion = "documentversion";
        private const string XmlAttDocumentName = "documentname";
        private const string XmlAttSrid = "srid";
        private const string XmlAttSdotTolerance = "sdotolerance";

        IDictionary<string, string> moduleCodes = new Dictionary<string, string>();
        IDictionary<MeasuringUnitType, MeasuringUnit> units = new Dictionary<MeasuringUnitType, MeasuringUnit>();
        IEnumerable<StructureNode> structureNodes = new List<StructureNode>();

        /// <summary>Initializes a new instance of the <see cref="XmlBaseRootNode"/> class.</summary>
        protected XmlBaseRootNode()
        {
        }

        /// <summary>
        /// Gets or sets the document name of the exported document
        /// </summary>
        /// <value>
        /// The name of the document.
        /// </value>
        public string DocumentName
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the tbsys version of the exported document.
        /// </summary>
        /// <value>
        /// The tbsys version.
        /// </value>
        public string TbsysVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the document version of the exported document.
        /// </summary>
        /// <value>
        /// The document version.
        /// </value>
        public string DocumentVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the library version of the exported document.
        /// </summary>
        /// <value>
        /// The library version.
        /// </value>
        public String LibraryVersion
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the oracle SRID stored in the TB_SYS schema, if any
        /// </summary>
        /// <value>
        /// The oracle SRID.
        /// </value>
        public Int64? OracleSrid
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the oracle spatial tolerance stored in the TB_SYS schema, if any
        /// </summary>
        /// <value>
        /// The oracle spatial tolerance.
        /// </value>
        public Double? SDOTolerance
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the structure of the tables  included in the export.
        /// </summary>
        /// <value>
        /// The structure.
        /// </value>
        public IEnumerable<StructureNode> Structure
        {
            get { return structureNodes; }
            set { structureNodes = value ?? new List<StructureNode>(); }
        }

        /// <summary>
        /// Gets or sets the module codes used by the document, by module name.
        /// </summary>
        /// <value>
        /// The module codes.
        /// </value>
        public IDictionary<string, string> ModuleCodes
        {
            get { return moduleCodes; }
            set { moduleCodes = value ?? new Dictionary<string, string>(); }
        }

        /// <summary>
        /// Gets or sets the measuring units used by the document.
        /// </summary>
        /// <value>
        /// The units.
        /// </value>
        public IDictionary<MeasuringUnitType, MeasuringUnit> Units
        {
            get { return units; }
            set { units = value ?? new Dictionary<MeasuringUnitType, MeasuringUnit>(); }
        }

        #region IXmlSerializable Members

        /// <summary>
        /// This method is reserved and should not be used. When implementing the IXmlSerializable interface, you should return null (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the XmlSchemaProviderAttribute to the class. 
        /// </summary>
        /// <returns></returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer">
        /// <see cref="T:System.Xml.XmlWriter"/> stream to which the object is serialized.
        /// </param>
        public void WriteXml(XmlWriter writer)
        {
            // The element order written here (Header, Structure, Extension) is the order that
            // ReadXml demands; changing one side alone breaks round-tripping.
            writer.WriteStartElement(XmlHeader);
            // Empty or null header values are omitted, and ReadXml likewise ignores empty
            // attributes, so null and empty both come back as unset.
            if (!string.IsNullOrEmpty(DocumentName))
                writer.WriteAttributeString(XmlAttDocumentName, string.Empty, DocumentName);

            if (!string.IsNullOrEmpty(DocumentVersion))
                writer.WriteAttributeString(XmlAttDocumentVersion, string.Empty, DocumentVersion);

            if (!string.IsNullOrEmpty(TbsysVersion))
                writer.WriteAttributeString(XmlAttTbsysVersion, string.Empty, TbsysVersion);

            if (!string.IsNullOrEmpty(LibraryVersion))
                writer.WriteAttributeString(XmlAttVersion, string.Empty, LibraryVersion);

            if (moduleCodes.Count != 0)
            {
                writer.WriteStartElement(XmlModules);
                // Dictionaries are not serializable by XmlSerializer, so each entry is wrapped as
                // an XmlPair list.
                List<XmlPair<string, string>> moduleCodeList = new List<XmlPair<string, string>>();
                foreach (KeyValuePair<string, string> modEntry in moduleCodes)
                    moduleCodeList.Add(new XmlPair<string, string>(modEntry));

                XmlSerializer mcSer = new XmlSerializer(moduleCodeList.GetType());
                mcSer.Serialize(writer, moduleCodeList);

                writer.WriteEndElement();
            }

            if (units.Count != 0)
            {
                writer.WriteStartElement(XmlUnits);
                List<XmlPair<MeasuringUnitType, MeasuringUnit>> unitList = new List<XmlPair<MeasuringUnitType, MeasuringUnit>>();
                foreach (KeyValuePair<MeasuringUnitType, MeasuringUnit> uEntry in units)
                    unitList.Add(new XmlPair<MeasuringUnitType, MeasuringUnit>(uEntry));

                XmlSerializer uSer = new XmlSerializer(unitList.GetType());
                uSer.Serialize(writer, unitList);
                writer.WriteEndElement();
            }

            bool hasSrid = OracleSrid.HasValue;
            bool hasSdoTol = SDOTolerance.HasValue;

            // The Oracle element is written only when at least one of SRID or tolerance is set;
            // each attribute appears on its own.
            if (hasSrid || hasSdoTol)
            {
                writer.WriteStartElement(XmlOracle);
                if (hasSrid)
                    writer.WriteAttributeString(XmlAttSrid, string.Empty, XmlConvert.ToString(OracleSrid.Value));
                if (hasSdoTol)
                    writer.WriteAttributeString(XmlAttSdotTolerance, string.Empty, XmlConvert.ToString(SDOTolerance.Value));
                writer.WriteEndElement();
            }

            //end of header
            writer.WriteEndElement();

            //continue with structure!
            writer.WriteStartElement(XmlStructure);

            foreach (StructureNode node in structureNodes)
            {
                // Each node is serialized with its runtime type, so the element name is the
                // subclass name that ReadXml dispatches on.
                XmlSerializer nSer = new XmlSerializer(node.GetType());
                nSer.Serialize(writer, node);
            }

            writer.WriteEndElement();

            //extension is the final part of the document
            writer.WriteStartElement(XmlExtension);
            OnExtensionWritten(writer);
            writer.WriteEndElement();
        }

        /// <summary>
        /// Generates an object from its XML representation.
        /// </summary>
        /// <param name="reader">
        /// <see cref="T:System.Xml.XmlReader"/> stream from which the object is deserialized.
        /// </param>
        public void ReadXml(XmlReader reader)
        {
            // The root element must be named after the concrete runtime type, so the document can
            // only be read by the same subclass that wrote it.
            reader.ReadStartElement(GetType().Name);

            reader.MoveToContent();
            if (!XmlHeader.Equals(reader.LocalName, StringComparison.InvariantCulture))
                throw new InvalidXmlStructureException(string.Format(Autodesk.Map.IM.ImportExport.Properties.Resources.ErrorInvalidXmlStructureNestedElementNotFound, XmlHeader, GetType().Name));

            string attribute;

            // Attributes are read before ReadStartElement, because the reader moves past them once
            // the start tag is consumed.
            attribute = reader.GetAttribute(XmlAttDocumentName);
            if (!string.IsNullOrEmpty(attribute))
                this.DocumentName = attribute;

            attribute = reader.GetAttribute(XmlAttDocumentVersion);
            if (!string.IsNullOrEmpty(attribute))
                this.DocumentVersion = attribute;

            attribute = reader.GetAttribute(XmlAttTbsysVersion);
            if (!string.IsNullOrEmpty(attribute))
                this.TbsysVersion = attribute;

            attribute = reader.GetAttribute(XmlAttVersion);
            if (!string.IsNullOrEmpty(attribute))
                this.LibraryVersion = attribute;

            // IsEmptyElement must be captured before ReadStartElement; afterwards, a self-closing
            // Header has no end tag to read.
            bool emptyHeader = reader.IsEmptyElement;
            reader.ReadStartElement(XmlHeader);

            if (!emptyHeader)
            {
                // Modules, Units and Oracle are each optional but must appear in this order; an
                // element out of order is left unread and makes the header end read throw.
                if (reader.IsStartElement(XmlModules))
                {
                    reader.ReadStartElement(XmlModules);

                    XmlSerializer modSer = new XmlSerializer(typeof(List<XmlPair<string, string>>));
                    List<XmlPair<string, string>> moduleList = (List<XmlPair<string, string>>)modSer.Deserialize(reader);

                    foreach (XmlPair<string, string> modPair in moduleList)
                    {
                        // The first occurrence of a key wins, and entries already present in
                        // moduleCodes are kept rather than overwritten.
                        if (!moduleCodes.ContainsKey(modPair.Key))
                            moduleCodes.Add(modPair.Key, modPair.Value);
                    }

                    reader.ReadEndElement();
                }

                if (reader.IsStartElement(XmlUnits))
                {
                    reader.ReadStartElement(XmlUnits);

                    XmlSerializer uSer = new XmlSerializer(typeof(List<XmlPair<MeasuringUnitType, MeasuringUnit>>));
                    List<XmlPair<MeasuringUnitType, MeasuringUnit>> unitList = (List<XmlPair<MeasuringUnitType, MeasuringUnit>>)uSer.Deserialize(reader);

                    foreach (XmlPair<MeasuringUnitType, MeasuringUnit> uEntry in unitList)
                    {
                        // Same rule as for modules: units already present are not replaced by the
                        // document.
                        if (!units.ContainsKey(uEntry.Key))
                            units.Add(uEntry.Key, uEntry.Value);
                    }

                    reader.ReadEndElement();
                }

                if (reader.IsStartElement(XmlOracle))
                {
                    attribute = reader.GetAttribute(XmlAttSrid);
                    if (!string.IsNullOrEmpty(attribute))
                        OracleSrid = (Int64)XmlConvert.ToDouble(attribute);

                    attribute = reader.GetAttribute(XmlAttSdotTolerance);
                    if (!string.IsNullOrEmpty(attribute))
                        SDOTolerance = XmlConvert.ToDouble(attribute);

                    // MoveToContent returns the reader from the attributes to the element node
                    // before the start tag is consumed.
                    reader.MoveToContent();
                    // A self-closing Oracle element is assumed here; an Oracle element with
                    // content would leave its end tag where the Header end is expected.
                    reader.ReadStartElement(XmlOracle);
                }

                reader.ReadEndElement();//header end
            }

            reader.MoveToContent();
            if (!XmlStructure.Equals(reader.LocalName, StringComparison.InvariantCulture))
                throw new InvalidXmlStructureException(string.Format(Autodesk.Map.IM.ImportExport.Properties.Resources.ErrorInvalidXmlStructureNestedElementNotFound, XmlStructure, GetType().Name));

            // A self-closing Structure leaves structureNodes at its previous value instead of
            // clearing it.
            bool emptyStructure = reader.IsEmptyElement;
            reader.ReadStartElement(XmlStructure);
            if (!emptyStructure)
            {
                reader.MoveToContent();
                List<StructureNode> localNodes = new List<StructureNode>();

                // Only the four known node types are accepted; any other element name aborts the
                // read.
                while (XmlNodeType.Element == reader.NodeType)
                {
                    string elemName = reader.LocalName;

                    if (elemName.Equals(typeof(TableNode).Name, StringComparison.InvariantCulture))
                    {
                        XmlSerializer tblSer = new XmlSerializer(typeof(TableNode));
                        TableNode nextNode = tblSer.Deserialize(reader) as TableNode;
                        if (null == nextNode)
                            throw new InvalidXmlStructureException(string.Format(Autodesk.Map.IM.ImportExport.Properties.Resources.ErrorStructureNodeNotDeserialized, "TableNode"));

                        localNodes.Add(nextNode);
                            
                    }
                    else if (elemName.Equals(typeof(FeatureClassNode).Name, StringComparison.InvariantCulture))
                    {
                        XmlSerializer fcSer = new XmlSerializer(typeof(FeatureClassNode));
                        FeatureClassNode nextNode = fcSer.Deserialize(reader) as FeatureClassNode;
                        if (null == nextNode)
                            throw new InvalidXmlStructureException(string.Format(Autodesk.Map.IM.ImportExport.Properties.Resources.ErrorStructureNodeNotDeserialized, "FeatureClassNode"));

                        localNodes.Add(nextNode);
                    }
                    else if (elemName.Equals(typeof(LabelFeatureClassNode).Name, StringComparison.InvariantCulture))
                    {
                        XmlSerializer lfcSer = new XmlSerializer(typeof(LabelFeatureClassNode));
                        LabelFeatureClassNode nextNode = lfcSer.Deserialize(reader) as LabelFeatureClassNode;
                        if (null == nextNode)
                            throw new InvalidXmlStructureException(string.Format(Autodesk.Map.IM.ImportExport.Properties.Resources.ErrorStructureNodeNotDeserialized, "LabelFeatureClassNode"));

                        localNodes.Add(nextNode);
                    }
                    else if (elemName.Equals(typeof(DomainTableNode).Name, StringComparison.InvariantCulture))
                    {
                        XmlSerializer dtSer = new XmlSerializer(typeof(DomainTableNode));
                        DomainTableNode nextNode = dtSer.Deserialize(reader) as DomainTableNode;
                        if (null == nextNode)
                            throw new InvalidXmlStructureException(string.Format(Autodesk.Map.IM.ImportExport.Properties.Resources.ErrorStructureNodeNotDeserialized, "DomainTableNode"));

                        localNodes.Add(nextNode);
                    }
                    else
                        throw new InvalidXmlStructureException(string.Format(Autodesk.Map.IM.ImportExport.Properties.Resources.ErrorInvalidXmlStructureElementNotExpected, elemName, XmlStructure));
                                
                    reader.MoveToContent();
                }

                // Nodes are assigned only after every child has parsed, so a failure partway
                // leaves the previous structure intact.
                structureNodes = localNodes;

                if (XmlNodeType.EndElement != reader.NodeType || !XmlStructure.Equals(reader.LocalName, StringComparison.InvariantCulture))
                    throw new InvalidXmlStructureException(string.Format(Autodesk.Map.IM.ImportExport.Properties.Resources.ErrorInvalidXmlStructureClosingElementExpected, XmlStructure));

                reader.ReadEndElement();
                //invariant will enforce that the next element HAS to be the extension element, so that OnExtension can be safely called
            }

            bool emptyElement;
            reader.MoveToContent();
            if (!XmlExtension.Equals(reader.LocalName, StringComparison.InvariantCulture))
                throw new InvalidXmlStructureException(string.Format(Autodesk.Map.IM.ImportExport.Properties.Resources.ErrorInvalidXmlStructureNestedElementNotFound, XmlExtension, GetType().Name));

            emptyElement = reader.IsEmptyElement;
            reader.ReadStartElement(XmlExtension);

            // The reader is positioned on the first content node before the subclass hook runs.
            XmlNodeType nType = reader.MoveToContent();
            // The hook is called even for an empty Extension, with isEmpty true, and may consume
            // any amount of content.
            OnExtensionRead(reader, emptyElement);

            if (!emptyElement)
            {
                reader.MoveToContent();

                // Whatever the hook did not read is skipped; nested Extension elements are counted
                // so that only the outer closing tag ends the skip.
                int openedExtensions = 0;
                while (XmlNodeType.None != reader.NodeType)
                {
                    //exhaust the current extension element.

                    if (XmlNodeType.Element == reader.NodeType && reader.LocalName.Equals(XmlExtension, StringComparison.InvariantCulture))
                    {
                        if (!reader.IsEmptyElement)
                            ++openedExtensions;
                    }
                    else if (XmlNodeType.EndElement == reader.NodeType && reader.LocalName.Equals(XmlExtension, StringComparison.InvariantCulture))
                    {
                        // A count of zero at an Extension end tag means the outer Extension end
                        // has been reached.
                        if (0 == openedExtensions)
                            break;
                        --openedExtensions;
                    }

                    if (!reader.Read())
                        break;
                }

                // The loop also stops at end of input, so the reader must be resting on the
                // Extension end tag with no nested Extension left open.
                if (0 < openedExtensions || XmlNodeType.EndElement != reader.NodeType || !reader.LocalName.Equals(XmlExtension, StringComparison.InvariantCulture))
                    throw new InvalidXmlStructureException(string.Format(Autodesk.Map.IM.ImportExport.Properties.Resources.ErrorInvalidXmlStructureClosingElementExpected, XmlExtension));

                reader.ReadEndElement();
                nType  = reader.MoveToContent();
            }

            // This consumes the end tag of the root element opened at the start of ReadXml.
            reader.ReadEndElement(); //read until root end!
        }

        #endregion

        /// <summary>
        /// Called when the extension element content can be serialized. Customization point for subclasses
        /// </summary>
        /// <param name="xmlWriter">XML writer used by the caller. Cannot be null</param>
        protected virtual void OnExtensionWritten(System.Xml.XmlWriter xmlWriter)
        {
        }

        /// <summary>
        /// Called when the extension element content can be serialized. Customization point for subclasses
        /// </summary>
        /// <param name="xmlReader">XML reader used by the caller. Cannot be null</param>
        /// <param name="isEmpty">Will be true if the extension element was empty and therefore contains no content</param>
        protected virtual void OnExtensionRead(System.Xml.XmlReader xmlReader, bool isEmpty)
        {
        }
    }
}

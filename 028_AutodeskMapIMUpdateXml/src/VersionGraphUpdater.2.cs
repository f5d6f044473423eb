using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Annotations;
using Autodesk.Map.IM.Exceptions;
using Autodesk.Map.IM.Update.Xml.Properties;
using log4net;
using Autodesk.Map.IM.Utilities;

namespace Autodesk.Map.IM.Update.Xml
{
  /// <summary>
  /// Re-writes all necessary information from an earlier Structure Versioning XML data format to the most recent one.
  /// </summary>
  internal class VersionGraphUpdater
  {
    /// <summary>
    /// Returns a fresh <see cref="XmlReader"/> pointing to the source of a structure versioning XML file.
    /// </summary>
    internal delegate XmlReader CreateXmlReader();

    private readonly Version version1_1_1_0 = new Version(1, 1, 1, 0);
    private readonly Version version1_2_0_0 = new Version(1, 2, 0, 0);
    private readonly Version version1_3_0_0 = new Version(1, 3, 0, 0);
    private readonly Version version1_4_0_0 = new Version(1, 4, 0, 0);
    private readonly Version version1_5_0_0 = new Version(1, 5, 0, 0);
    private readonly Version version1_6_0_0 = new Version(1, 6, 0, 0);

    private readonly CreateXmlReader xmlReaderCreator;
    private XElement rootNode;

    /// <summary>
    /// Initializes a new instance of the <see cref="VersionGraphUpdater"/> class that will read an XML file from the specified source.
    /// </summary>
    /// <param name="xmlReaderCreator">A delegate function that can be invoked to get a fresh <see cref="XmlReader"/> pointing to the source of a
    /// structure versioning XML file.</param>
    internal VersionGraphUpdater([NotNull] CreateXmlReader xmlReaderCreator)
    {
      if (xmlReaderCreator == null)
        throw new ArgumentNullException("xmlReaderCreator");
      this.xmlReaderCreator = xmlReaderCreator;
    }

    /// <summary>
    /// Reads the version out of the XML file as quickly as possible, and return it.
    /// </summary>
    /// <returns>The version number of the structure versioning XML file.</returns>
    [NotNull]
    internal Version GetCurrentVersion()
    {
      return ReadVersionQuickly();
    }

    /// <summary>
    /// Gets an <see cref="XmlReader"/> object pointing at the most recent structure versioning XML data format.  If the current data 
    /// is older, it will be updated in memory and a reader over the updated data will be returned.
    /// </summary>
    /// <returns>An <see cref="XmlReader"/> object that points at the most recent structure versioning XML data format.</returns>
    /// <exception cref="InvalidXmlDataModelException">The file cannot be read based on the version stored inside it affirms it is incompatible.</exception>
    /// <exception cref="XmlException">Unable to read the version number out of the file because the serialization format has been broken.</exception>
    [NotNull]
    internal XmlReader GetUpToDateXmlReader()
    {
      Version currentFileVersion = ReadVersionQuickly();
      // Only the first three version components are compared, so a file differing from the latest
      // version only in the revision number counts as current and is returned unchanged.
      if (currentFileVersion.CompareTo(VersionGraph.LatestXmlFileVersion, 3) >= 0) {
        if (currentFileVersion.CompareTo(VersionGraph.LatestXmlFileVersion, 3) > 0) {
          ILog logger = LogManager.GetLogger(GetType());
          // A newer file with the same major version is assumed readable and only logs a warning;
          // a different major version is rejected because its layout cannot be trusted.
          if (currentFileVersion.Major != VersionGraph.LatestXmlFileVersion.Major) {
            logger.ErrorFormat("Cannot open {0} file since version do not match. Application Version: {1}; File Version: {2}", VersionGraph.DefaultFileExtension, VersionGraph.LatestXmlFileVersion, currentFileVersion);
            throw new InvalidXmlDataModelException(Resources.ErrorTextLastlySavedWithIncompatibleVersion);
          } else {
            logger.WarnFormat(Resources.WarningTextLastlySavedWithNewerVersion);
          } 
        } 
        // Current or newer files skip the in-memory load entirely and get a fresh reader straight
        // from the source.
        return xmlReaderCreator();
      }

      // A second reader is requested here because the one used to read the version has already
      // been advanced past the start of the document. Line info is kept so later errors can point
      // into the original file.
      XDocument doc;
      using (XmlReader sourceReader = xmlReaderCreator())
        doc = XDocument.Load(sourceReader, LoadOptions.SetLineInfo);
      rootNode = doc.Element("StructureVersioning");

      // Each step applies only to files older than its target, and the steps run oldest first, so
      // a 1.0 file passes through every step and a 1.3 file starts at the 1.4 step. A new format
      // step must be appended after the last one and must also raise the latest version.
      if (currentFileVersion < version1_1_1_0)    // Version 1.1.1.0
        this.UpdateToVersion1_1_1_0();
      if (currentFileVersion < version1_2_0_0)    // Version 1.2.0.0
        this.UpdateToVersion1_2_0_0();
      if (currentFileVersion < version1_3_0_0)    // Version 1.3.0.0
        this.UpdateToVersion1_3_0_0();
      if (currentFileVersion < version1_4_0_0)    // Version 1.4.0.0
        this.UpdateToVersion1_4_0_0();
      if (currentFileVersion < version1_5_0_0)    // Version 1.5.0.0
        this.UpdateToVersion1_5_0_0();
      if (currentFileVersion < version1_6_0_0)    // Version 1.6.0.0
        this.UpdateToVersion1_6_0_0();

      string newVersion = GetVersionElement().Value;
      return doc.CreateReader();
    }

    [NotNull]
    private Version ReadVersionQuickly()
    {
      // Each call opens a new reader from the delegate, so the version can be read without loading
      // the whole document.
      using (XmlReader xmlReader = xmlReaderCreator()) {

      // The file must start with a StructureVersioning root element, otherwise this throws an
      // XmlException.
      xmlReader.ReadStartElement("StructureVersioning");
      xmlReader.MoveToContent();
      // Version is normally the first child; if it is not, the reader skips ahead through its
      // siblings, and a missing Version element fails here.
      if (xmlReader.NodeType != XmlNodeType.Element || xmlReader.LocalName != "Version")
        if (!xmlReader.ReadToNextSibling("Version"))
          throw new XmlException("Invalid XML file. Unable to read the version number out of the file.");
      try {
        // Version accepts two to four numeric components; any other text is rethrown as an
        // XmlException with the original as inner exception.
        return new Version(xmlReader.ReadString());
      } catch (Exception exc) {
        throw new XmlException(string.Format("Invalid XML file. Cannot convert the <Version>{0}</Version> value to a version number.",
                                             xmlReader.Value), exc);
      }
      }
    }
    
    [NotNull]
    private XElement GetVersionElement()
    {
      // Only direct children of the root are searched, so a nested Version element is never picked
      // up. Returns null if none exists.
      var versionnstanceElement = from childNode in rootNode.Nodes() 
                        where childNode is XElement 
                        let childElement = (XElement)childNode
                        where childElement.Name.LocalName == "Version" select childElement;
      return versionnstanceElement.FirstOrDefault();
    }

    private void SetVersionGraphNumber([NotNull] Version newVersion)
    {
      var versionNode = GetVersionElement();
      // Assumes the Version element exists, which ReadVersionQuickly has already required before
      // any update runs.
      versionNode.Value = string.Format("{0}", newVersion);
    }

    private void UpdateToVersion1_1_1_0()
    {
      /* Version 1.1.1.0 introduced the ability to place a label definition on a feature definition
       * (or tag def or structure def if that makes you feel better).  It requires two modifications
       * to the structure of the XML file.  First, LabelDefNode elements require a new child Name element,
       * and second, the name given to the LabelDefNode previously as an attribute has to be relocated
       * to the newly-created Name element,
       */
      var labelDefLabelElements = from labelDefElement in rootNode.Descendants("LabelDefNode")
                                         where labelDefElement.Attribute("Name") != null
                                         select labelDefElement;

      foreach (var labelDefElement in labelDefLabelElements) {
        var nameAttribute = labelDefElement.Attribute("Name");
        if (nameAttribute != null) {
          // The attribute is removed even when a Name element already exists; in that case the
          // element's value wins and the attribute value is dropped.
          nameAttribute.Remove();
          var nameElement = (from node in labelDefElement.Nodes() where node is XElement
                             let e = (XElement)node where e.Name.LocalName == "Name" select e).FirstOrDefault();
          if (nameElement == null) {
            nameElement = new XElement("Name", nameAttribute.Value);
            labelDefElement.Add(nameElement);
          }
        }
      }

      // Each step stamps its own version, so the document always records the last step applied.
      SetVersionGraphNumber(version1_1_1_0);
    }
    
    private void UpdateToVersion1_2_0_0()
    {
      /* We renamed VersioningStructures to AcceptedStructures; otherwise, we only added optional attributes so this
       * time we just change the version number.
       */
      SetVersionGraphNumber(version1_2_0_0);
    }

    private void UpdateToVersion1_3_0_0()
    {
      /* We added an IsOptional attribute to the TagDefNode element; this is an optional attribute, so we don't
       * need to it to validate, but the file format constructor for this version will expect the data to be there.
       */
      SetVersionGraphNumber(version1_3_0_0);
    }

    private void UpdateToVersion1_4_0_0()
    {
      /* We added an IsReverse attribute to the StructureDefNode element; this is an optional attribute, so we don't
       * need to it to validate, but the file format constructor for this version will expect the data to be there.
       */
      SetVersionGraphNumber(version1_4_0_0);
    }

    private void UpdateToVersion1_5_0_0()
    {
      /* We added a DefaultValue attribute to the TagDefNode element; this is an optional attribute, so we don't
       * need to it to validate, but the file format constructor for this version will expect the data to be there.
       */
      SetVersionGraphNumber(version1_5_0_0);
    }

    private void UpdateToVersion1_6_0_0() {
      /* We added PresentableName element to the LabelDefNode element(s); LabelDefNode Name element should be unique, 
       * but PresentableName element is not necessarily unique to support localization. Starting in 19.0, we added an optional
       * PresentableName element to the LabelDefNode element; this is an optional element, so we don't need it to validate,
       * but the file format constructor for this version will expect the data to be there.
       */
      SetVersionGraphNumber(version1_6_0_0);
    }
  }
}

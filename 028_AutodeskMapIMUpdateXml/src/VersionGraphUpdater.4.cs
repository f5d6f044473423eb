using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using log4net;
namespace Autodesk.Map.IM.Update.Xml
{
    /// <summary>
    /// Reads the Version element under the StructureVersioning root and applies each upgrade step
    /// in turn, from the file's version up to the latest one.
    /// </summary>
    internal class VersionGraphUpdater
    {
        [NotNull]
        internal delegate XmlReader CreateXmlReader();  //System.Func could do the trick, but this way we get a clearer method signature.

        [NotNull]
        private readonly CreateXmlReader xmlReaderCreator;
        private XElement rootNode;

        #region XML File versions
        [NotNull]
        private readonly Version version1_1_1_0 = new Version(1, 1, 1, 0); //rebuild Device Builder label template configuration to use single node for label name instead of attribute 
        [NotNull]
        private readonly Version version1_2_0_0 = new Version(1, 2, 0, 0); //no actual changes, just version update (because of new import/export functionality)
        [NotNull]
        private readonly Version version1_3_0_0 = new Version(1, 3, 0, 0); //no actual changes, just version update (because of new import/export functionality)
        [NotNull]
        private readonly Version version1_4_0_0 = new Version(1, 4, 0, 0);//no actual changes, just version update (because of new import/export functionality)
        #endregion

        internal VersionGraphUpdater([NotNull]CreateXmlReader xmlReaderCreator)
        {
            if (xmlReaderCreator == null)
            {
                throw new ArgumentNullException("xmlReaderCreator");
            }
            this.xmlReaderCreator = xmlReaderCreator;
        }

        /// <summary>
        /// Reads the version of the current xml file.
        /// This method does not modify the current xml file.
        /// To retrieve the Version and an XmlReader with up to date structure use <see cref="GetUpToDateXmlReader"/>.
        /// </summary>
        /// <returns>The version of the current xml file.</returns>
        [NotNull]
        internal Version GetCurrentVersion()
        {
            return ReadVersionQuickly();
        }

        [NotNull]
        internal XmlReader GetUpToDateXmlReader()
        {
            var version = ReadVersionQuickly();

            // Only the first three version parts are compared, so a file whose version differs
            // only in the revision part is treated as current.
            int comparison = version.CompareTo(VersionGraph.LatestXmlFileVersion, 3);
            if (comparison >= 0) {
                // A newer file with the same major version is opened with a warning. A different
                // major version is refused.
                if (comparison > 0) {
                    var log = LogManager.GetLogger(GetType());
                    if (version.Major != VersionGraph.LatestXmlFileVersion.Major) {
                        log.ErrorFormat("Cannot open {0} file since version do not match. " +
                                        "Application Version: {1}; File Version: {2}",
                                        VersionGraph.DefaultFileExtension, VersionGraph.LatestXmlFileVersion, version);
                        throw new InvalidXmlDataModelException(Properties.Resources.ErrorTextLastlySavedWithIncompatibleVersion);
                    }
                    log.WarnFormat(Properties.Resources.WarningTextLastlySavedWithNewerVersion);
                }

                // A current or newer file is returned without changes from a fresh reader, and no
                // upgrade steps run for it.
                return xmlReaderCreator();
            }

            // Line information is kept so that later errors can point to a position in the file.
            XDocument document = XDocument.Load(xmlReaderCreator(), LoadOptions.SetLineInfo);
            rootNode = document.Element("StructureVersioning");

            // we add new version steps here
            // version update steps have to be chained, so the have have to be executed one after an other:
            if (version < version1_1_1_0)
                UpdateToVersion1_1_1_0();
            if (version < version1_2_0_0)
                UpdateToVersion1_2_0_0();
            if (version < version1_3_0_0)
                UpdateToVersion1_3_0_0();
            if (version < version1_4_0_0)
                UpdateToVersion1_4_0_0();

            var updatedVersion = GetVersionElement().Value;
            return document.CreateReader();
        }

        [NotNull]
        private Version ReadVersionQuickly()
        {
            //get xml elements version quickly using enumeration - we parse the document until the version element is found (format version differs on release)   
            XmlReader xmlReader = xmlReaderCreator();
            xmlReader.ReadStartElement("StructureVersioning");
            xmlReader.MoveToContent();

            if (xmlReader.NodeType != XmlNodeType.Element || xmlReader.LocalName != "Version") {
                if (!xmlReader.ReadToNextSibling("Version")) {
                    // The xml file does not contain any version information.
                    throw new XmlException("Invalid XML file. Unable to read the version number out of the file.");
                }
            }

            try {
                return new Version(xmlReader.ReadString());
            }
            catch (Exception e) {
                // When this runs, ReadString may already have moved the reader, so the text in the
                // message can be blank.
                throw new XmlException(string.Format("Invalid XML file. Cannot convert the <Version>{0}</Version> value to a version number.", xmlReader.Value), e);
            }
        }

        [NotNull]
        private XElement GetVersionElement()
        {
            // Finds only a direct child of the root. SetVersionGraphNumber fails if no such
            // element exists, but ReadVersionQuickly has already refused files without one.
            XElement xElement = (from childNode in rootNode.Nodes()
                                 where (childNode is XElement)
                                 let childElement = (XElement)childNode
                                 where (childElement.Name.LocalName == "Version")
                                 select childElement).FirstOrDefault();
            return xElement;
        }

        private void SetVersionGraphNumber([NotNull] Version newVersion)
        {
            XElement xElement = GetVersionElement();
            xElement.Value = newVersion.ToString();
        }


        private void UpdateToVersion1_1_1_0()
        {
            // The query is lazy and the loop only changes attributes on the elements it returns,
            // so the sequence stays valid while the loop runs.
            var labelDefElements = from labelDefElement in rootNode.Descendants("LabelDefNode")
                                   where (labelDefElement.Attribute("Name") != null)
                                   select labelDefElement;
            foreach (var labelDefElement in labelDefElements) {
                var nameAttribute = labelDefElement.Attribute("Name");

                if (nameAttribute != null) {
                    nameAttribute.Remove();
                    XElement nameNode = (from node in labelDefElement.Nodes()
                                         where (node is XElement)
                                         let childElement = (XElement)node
                                         where (childElement.Name.LocalName == "Name")
                                         select childElement).FirstOrDefault();

                    if (nameNode == null) {
                        // The attribute value can still be read after Remove. If a Name child
                        // element already exists, it is kept and the attribute value is dropped.
                        nameNode = new XElement("Name", nameAttribute.Value);

                        labelDefElement.Add(nameNode);
                    }
                }
            }

            SetVersionGraphNumber(version1_1_1_0);
        }


        private void UpdateToVersion1_2_0_0()
        {
            SetVersionGraphNumber(version1_2_0_0);
        }

        private void UpdateToVersion1_3_0_0()
        {
            SetVersionGraphNumber(version1_3_0_0);
        }

        private void UpdateToVersion1_4_0_0()
        {
            SetVersionGraphNumber(version1_4_0_0);
        }
    }
}

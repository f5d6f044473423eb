/*
 * Hands out an XmlReader over a version-graph XML file, migrating the file's content in memory
 * when its version is older than VersionGraph.LatestXmlFileVersion. The caller supplies a factory
 * delegate that is called once to read the version number and again to get a reader for the
 * returned content or for loading, so each call must yield a new reader from the start of the
 * file. Older files are loaded into an XDocument and passed through ordered update steps, each of
 * which rewrites its part of the tree and then stamps its own version into the Version element.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    class VersionGraphUpdater
    {
        /// <summary>
        /// Must return a new reader positioned before the root element on every call, because each
        /// reader is consumed separately.
        /// </summary>
        internal delegate XmlReader CreateXmlReader();

        private readonly CreateXmlReader xmlReaderCreator;

        private readonly Version version1_1_1_0;
        private readonly Version version1_2_0_0;
        private readonly Version version1_3_0_0;
        private readonly Version version1_4_0_0;

        /// <summary>
        /// Set only on the update path in GetUpToDateXmlReader; the update steps and
        /// GetVersionElement depend on it.
        /// </summary>
        private XElement rootNode;

        internal VersionGraphUpdater([NotNull] CreateXmlReader xmlReaderCreator)
        {
            version1_1_1_0 = new Version(1, 1, 1, 0);
            version1_2_0_0 = new Version(1, 2, 0, 0);
            version1_3_0_0 = new Version(1, 3, 0, 0);
            version1_4_0_0 = new Version(1, 4, 0, 0);

            if (xmlReaderCreator == null)
            {
                throw new ArgumentNullException("xmlReaderCreator");
            }

            this.xmlReaderCreator = xmlReaderCreator;
        }

        /// <summary>
        /// Gets the current version number of the current Vlule.
        /// </summary>
        [NotNull]
        internal Version GetCurrentVersion()
        {
            return ReadVersionQuickly();
        }
        
        /// <summary>
        /// Gets an 'up-to-date' xml reader (based on the latest version number) to access the raw XML file.
        /// </summary>
        [NotNull]
        internal XmlReader GetUpToDateXmlReader()
        {
            var currentVersion = ReadVersionQuickly();

            // If the file version is 'bigger or equal' to the current graph version, we don't have to check the XML'
            var compareResult = currentVersion.CompareTo(VersionGraph.LatestXmlFileVersion, 3);
            if (compareResult >= 0)
            {
                if (compareResult > 0)
                {
                    var logger = log4net.LogManager.GetLogger(GetType());
                    // A newer file with the same major version only logs a warning, while a
                    // different major version is rejected.
                    if (currentVersion.Major != VersionGraph.LatestXmlFileVersion.Major)
                    {
                        logger.ErrorFormat("Cannot open {0} file since version do not match. Application Version: {1}; File Version: {2}", VersionGraph.DefaultFileExtension, VersionGraph.LatestXmlFileVersion, currentVersion);
                        throw new InvalidXmlDataModelException(Properties.Resources.ErrorTextLastlySavedWithIncompatibleVersion);                        
                    }

                    logger.WarnFormat(Properties.Resources.WarningTextLastlySavedWithNewerVersion);                    
                }
                // Up-to-date files are not loaded into memory; a fresh reader is returned because
                // ReadVersionQuickly has already advanced its own reader.
                return xmlReaderCreator();
            }

            // Load the vlude into memory so we can start the update process
            var document = XDocument.Load(xmlReaderCreator(), LoadOptions.SetLineInfo);
            rootNode = document.Element("StructureVersioning");

            if (currentVersion < version1_1_1_0) UpdateToVersion1_1_1_0();
            if (currentVersion < version1_2_0_0) UpdateToVersion1_2_0_0();
            if (currentVersion < version1_3_0_0) UpdateToVersion1_3_0_0();
            if (currentVersion < version1_4_0_0) UpdateToVersion1_4_0_0();

            var currentGraphVersion = GetVersionElement().Value;

            return document.CreateReader();
        }

        [NotNull]
        private Version ReadVersionQuickly()
        {
            var reader = xmlReaderCreator();
            // Throws an XmlException if the root element is not StructureVersioning; MoveToContent
            // then skips whitespace and comments before the first child.
            reader.ReadStartElement("StructureVersioning");
            reader.MoveToContent();

            if (!(reader.NodeType == XmlNodeType.Element && reader.LocalName == "Version"))
            {
                // If the first child is not Version, the following siblings are searched; finding
                // none means the file carries no version.
                if (reader.ReadToNextSibling("Version") == false)
                {
                    throw new XmlException("Invalid XML file. Unable to read the version number out of the file.");
                }
            }

            try
            {
                var versionNumber = new Version(reader.ReadString());
                return versionNumber;
            }
            catch (Exception e)
            {
                throw new XmlException(string.Format("Invalid XML file. Cannot convert the <Version>{0}</Version> value to a version number.", reader.Value), e);
            }
        }

        [NotNull]
        private XElement GetVersionElement()
        {
            // Reads the element node "Version" out of the XML file
            var result = rootNode
                .Nodes()
                .Where(childNode => childNode is XElement)
                .Select(childNode => new {childNode, childElement = (XElement) childNode})
                .Where(e => e.childElement.Name.LocalName == "Version")
                .Select(e => e.childElement)
                .FirstOrDefault();
            return result;
        }
        
        private void SetVersionGraphNumber([NotNull] Version newVersion)
        {
            var versionElement = GetVersionElement();
            // Version.ToString writes every component that was set, so new Version(1, 1, 1, 0) is
            // stored as 1.1.1.0.
            versionElement.Value = newVersion.ToString();
        }
        
        /// <summary>
        /// Moves the Name attribute of every LabelDefNode into a child Name element; if such a
        /// child already exists, it is kept and the attribute value is dropped.
        /// </summary>
        private void UpdateToVersion1_1_1_0()
        {
            var l = rootNode
                .Descendants("LabelDefNode")
                .Where(labelDefElement => labelDefElement.Attribute("Name") != null);

            foreach (var labelDefinitionElement in l)
            {
                var nameAttribute = labelDefinitionElement.Attribute("Name");
                if (nameAttribute != null)
                {
                    nameAttribute.Remove();
                    var nameElement = labelDefinitionElement.Nodes().Where(node => node is XElement)
                        .Select(node => new { node, childElement = (XElement) node })
                        .Where(e => e.childElement.Name.LocalName == "Name")
                        .Select(e => e.childElement)
                        .FirstOrDefault();
                    if (nameElement == null)
                    {
                        // The removed attribute still holds its value, so it can be copied into
                        // the new element.
                        nameElement = new XElement("Name", nameAttribute.Value);
                        labelDefinitionElement.Add(nameElement);
                    }
                }
            }

            SetVersionGraphNumber(version1_1_1_0);
        }

        /// <summary>
        /// The remaining steps change no content; they only advance the stored version number.
        /// </summary>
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

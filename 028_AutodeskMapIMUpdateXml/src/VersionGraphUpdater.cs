using System;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

using JetBrains.Annotations;

using log4net;

using Autodesk.Map.IM.Update.Xml.Properties;

namespace Autodesk.Map.IM.Update.Xml
{
	/// <summary>
	/// Supports comparing the <see cref="XmlReader"/> data against <see cref="VersionGraph.LatestXmlFileVersion"/>
	/// and supplying an <see cref="XmlReader"/> (to an in-memory <c>VersionGraph</c> XML) to serialize specified <see cref="VersionGraph"/>
	/// with the last XML schema used inside <c>IMX*.dll</c>.
	/// </summary>
	internal class VersionGraphUpdater
	{
		/// <summary>Creates a new reader over the underlying XML data.</summary>
		internal delegate XmlReader CreateXmlReader();

		private readonly Version version1_1_1_0 = new Version(1, 1, 1, 0);
		private readonly Version version1_2_0_0 = new Version(1, 2, 0, 0);
		private readonly Version version1_3_0_0 = new Version(1, 3, 0, 0);
		private readonly Version version1_4_0_0 = new Version(1, 4, 0, 0);
		private readonly Version version1_5_0_0 = new Version(1, 5, 0, 0);
		private readonly Version version1_6_0_0 = new Version(1, 6, 0, 0);
		private readonly Version version1_7_0_0 = new Version(1, 7, 0, 0);
		private readonly Version version1_8_0_0 = new Version(1, 8, 0, 0);
		private readonly Version version1_9_0_0 = new Version(1, 9, 0, 0);
		private readonly Version version2_0_0_0 = new Version(2, 0, 0, 0);
		private readonly Version version2_1_0_0 = new Version(2, 1, 0, 0);
		private readonly Version version2_2_0_0 = new Version(2, 2, 0, 0);
		private readonly Version version2_3_0_0 = new Version(2, 3, 0, 0);
		private readonly Version version2_4_0_0 = new Version(2, 4, 0, 0);
		private readonly Version version2_5_0_0 = new Version(2, 5, 0, 0);
		private readonly Version version2_6_0_0 = new Version(2, 6, 0, 0);

		/// <summary>Backs field with the same name.</summary>
		private readonly CreateXmlReader xmlReaderCreator;

		private XElement rootNode;

		internal VersionGraphUpdater([NotNull] CreateXmlReader xmlReaderCreator)
		{
			if (xmlReaderCreator == null)
				throw new ArgumentNullException("xmlReaderCreator");

			this.xmlReaderCreator = xmlReaderCreator;
		}

		/// <summary>
		/// Gets the undelryying version number (of the <c>VersionGraph.xml</c>-based data) of the XML data.
		/// </summary>
		[NotNull]
		internal Version GetCurrentVersion()
		{
			return ReadVersionQuickly();
		}
		/// <summary>
		/// Gets the up to date XML reader for the underlying version number of the XML data.
		/// </summary>
		/// <remarks>If the underlying XML data has an older version than
		/// <see cref="VersionGraph.LatestXmlFileVersion"/> then this method updates in-memory the XML.</remarks>
		[NotNull]
		internal XmlReader GetUpToDateXmlReader()
		{
			var version = ReadVersionQuickly();
			var comparison = version.CompareTo(VersionGraph.LatestXmlFileVersion, 3);

			if (comparison >= 0) // the XML is not older than the code expects, serialize normally
			{
				if (comparison > 0) // the XML has a newer version than the code expects
				{
					var log = LogManager.GetLogger(GetType());
					// A newer file is still read as long as the major number matches, and only a
					// warning is logged. A different major number, for example 3.x read by a 2.x
					// build, is logged as an error and refused.
					if (version.Major != VersionGraph.LatestXmlFileVersion.Major)
					{
						const string format = "Cannot open {0} file since version do not match. Application Version: {1}; File Version: {2}";
						log.ErrorFormat(format, VersionGraph.DefaultFileExtension, VersionGraph.LatestXmlFileVersion, version);
						throw new InvalidXmlDataModelException(Resources.ErrorTextLastlySavedWithIncompatibleVersion);
					}
					log.WarnFormat(Resources.WarningTextLastlySavedWithNewerVersion);
				}
				// A fresh reader is created here because ReadVersionQuickly already consumed its
				// own reader.
				return xmlReaderCreator();
			}

			// The document is loaded only when an upgrade is needed. Line info is kept so that
			// later read errors can point into the file.
			XDocument document = XDocument.Load(xmlReaderCreator(), LoadOptions.SetLineInfo);
			rootNode = document.Element(XName.Get("StructureVersioning"));

			// update the version in case an earlier one has to be upgraded

			if (version < version1_1_1_0) UpdateToVersion1_1_1_0();
			if (version < version1_2_0_0) UpdateToVersion1_2_0_0();
			if (version < version1_3_0_0) UpdateToVersion1_3_0_0();
			if (version < version1_4_0_0) UpdateToVersion1_4_0_0();
			if (version < version1_5_0_0) UpdateToVersion1_5_0_0();
			if (version < version1_6_0_0) UpdateToVersion1_6_0_0();
			if (version < version1_7_0_0) UpdateToVersion1_7_0_0();
			if (version < version1_8_0_0) UpdateToVersion1_8_0_0();
			if (version < version1_9_0_0) UpdateToVersion1_9_0_0();
			if (version < version2_0_0_0) UpdateToVersion2_0_0_0();
			//set version for ID of data element like featureClass, class
			//No property replacement and so no changes are required
			if (version < version2_1_0_0) UpdateToVersion2_1_0_0();
			//set version for Interval tolerance of feature class
			//No property replacement and so no changes are required
			if (version < version2_2_0_0) UpdateToVersion2_2_0_0();
			if (version < version2_3_0_0) UpdateToVersion2_3_0_0();
			if (version < version2_4_0_0) UpdateToVersion2_4_0_0();
			//set version for Raster Tolerance, Raster Layer Settings and Render Setting
			if (version < version2_5_0_0) UpdateToVersion2_5_0_0();
			//set version for Post Draw Actions and CustomId moved from FdoModel to RasterLayer
			if (version < version2_6_0_0) UpdateToVersion2_6_0_0(); 

			var strValue = GetVersionElement().Value;
			return document.CreateReader();
		}

		[NotNull]
		private Version ReadVersionQuickly()
		{
			// This scans only as far as the first Version child of StructureVersioning, without
			// loading the whole document. The root must be named StructureVersioning, or
			// ReadStartElement throws.
			XmlReader reader = xmlReaderCreator();
			reader.ReadStartElement("StructureVersioning");
			reader.MoveToContent();
			if (reader.NodeType != XmlNodeType.Element || reader.LocalName != "Version")
			{
				// Other children, comments or whitespace may come before Version. The first
				// Version sibling at this level is used.
				bool found = reader.ReadToNextSibling("Version");
				if (!found)
					throw new XmlException("Invalid XML file. Unable to read the version number out of the file.");
			}
			try
			{
				// The text must parse as a Version with two to four numeric parts. Any parse
				// failure is rethrown as an XmlException that carries the raw value.
				return new Version(reader.ReadString());
			}
			catch (System.Exception e)
			{
				throw new XmlException(
					String.Format("Invalid XML file. Cannot convert the <Version>{0}</Version> value to a version number.", reader.Value), e);
			}
		}
		[NotNull]
		private XElement GetVersionElement()
		{
			// the out of the box code failed if the <Version> element got comment
			// in order to fix this and make the code a bit lighter we do the filtering directly
			var nodeResult = from childNode in rootNode.Nodes()
								  where childNode is XElement
								  select new {childNode, childElement = (XElement) childNode} into e
								  where e.childElement.Name.LocalName == "Version"
								  select e.childElement;

			var result = nodeResult.FirstOrDefault();

			return result;
		}
		private void SetVersionGraphNumber([NotNull] Version newVersion)
		{
			XElement versionElement = GetVersionElement();
			versionElement.Value = newVersion.ToString();
		}

		private void UpdateToVersion1_1_1_0()
		{
			var labelDefNodes = rootNode.Descendants(XName.Get("LabelDefNode")).Where(labelDefElement => labelDefElement.Attribute(XName.Get("Name")) != null);
			
			foreach (var node in labelDefNodes)
			{
				// The Name attribute is checked again here because each removal changes the tree
				// while the sequence is being enumerated.
				XAttribute nameAttribute = node.Attribute(XName.Get("Name"));
				if (nameAttribute == null) continue;
				// The attribute is removed before any child element is added. Its value is still
				// read afterwards, because the detached XAttribute keeps it.
				nameAttribute.Remove();
				var nodeResult =
					(from innerNode in node.Nodes()
					 where innerNode is XElement
					 select new { innerNode, childElement = (XElement) innerNode }
						into e
						where e.childElement.Name.LocalName == "Name"
						select e.childElement);
				XElement nameElement = nodeResult.FirstOrDefault();
				// An existing Name element takes precedence, and the attribute value is then
				// dropped. A new element is added only when none exists, so no duplicate Name
				// element is created.
				if (nameElement == null)
				{
					nameElement = new XElement(XName.Get("Name"), nameAttribute.Value);
					node.Add(nameElement);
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
		private void UpdateToVersion1_5_0_0()
		{
			SetVersionGraphNumber(version1_5_0_0);
		}
		private void UpdateToVersion1_6_0_0()
		{
			SetVersionGraphNumber(version1_6_0_0);
		}
		private void UpdateToVersion1_7_0_0()
		{
			SetVersionGraphNumber(version1_7_0_0);
		}
		private void UpdateToVersion1_8_0_0()
		{
			SetVersionGraphNumber(version1_8_0_0);
		}
		private void UpdateToVersion1_9_0_0()
		{
			SetVersionGraphNumber(version1_9_0_0);
		}

		private void UpdateToVersion2_0_0_0()
		{
			SetVersionGraphNumber(version2_0_0_0);
		}

		private void UpdateToVersion2_1_0_0()
		{
			SetVersionGraphNumber(version2_1_0_0);
		}
		private void UpdateToVersion2_2_0_0()
		{
			SetVersionGraphNumber(version2_2_0_0);
		}

		private void UpdateToVersion2_3_0_0()
		{
			SetVersionGraphNumber(version2_3_0_0);
		}

		private void UpdateToVersion2_4_0_0()
		{
			SetVersionGraphNumber(version2_4_0_0);
		}

		/// <summary>
		/// No XML rewrite happens here. The listed changes are handled when the model classes read
		/// the XML, so this step only stamps the version.
		/// </summary>
		private void UpdateToVersion2_5_0_0()
		{
			// This update takes care of the following underlying xml changes:
			// Feature source + Raster Tolerance(unreferenced IMEnhancementProperties) becomes: FdoModelElement -> Resolved in method FdoModelElement.ReadXml()
			// Layer + RasterTolerance (unreferenced RERTolerance)--->dropped as was unused feature.
			// RasterLayer + RasterLayerSettings --> calls to FixNoisyAndHolePixelsLayerSettingModel and FixRasterClassificationLayerSettingModel. (Resolved in RasterLayer.ReadXml()) 
			// Removal of BackLight from ILightModel
			// Renderingsettings obsolete property Color ambientLightColor type has been changed.
			SetVersionGraphNumber(version2_5_0_0);
		}

		/// <summary>
		/// Like the other empty steps, this only raises the version number so that readers that
		/// depend on it treat the data as 2.6.0.0.
		/// </summary>
		private void UpdateToVersion2_6_0_0()
		{
			// This update keep PostDrawActions and CustomId as it was in 2.5.0.0, but set here so that Post Draw values
			// can be forward-ported as The Custom Id property is moved from FdoModel to "MapObjectModel" in use cases like "Entity"
			// and "RasterLayer". 
			SetVersionGraphNumber(version2_6_0_0); // This property is moved from FdoModel to "MapObjectModel" in use cases like "Entity" and "RasterLayer"
		}
	}
}

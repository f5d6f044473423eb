/*
 * Layer definition resource whose Save stores the document and, outside session resources, sets
 * the header icon from the layer type found in the XML. DetermineIcon picks the type from the
 * first matching element name, and SetIcon writes it into the full header, then refreshes the
 * containing folder's cached data.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Autodesk.MisaLor.Studio.Site
{
	/// <summary>
	/// Summary description for LayerInfo.
	/// </summary>
	public class LayerInfo : ResourceInfo
	{
		internal LayerInfo(SiteConnection connection, string fullName)
			: base(connection, fullName, ResourceType.LayerDefinition)
		{}

		public void Save(Stream resourceDocument)
		{
			// The stream is read once into text so the same contents can be both saved and parsed
			// for the icon.
			string strContents = new StreamReader(resourceDocument, Encoding.UTF8).ReadToEnd();
			SaveResourceDocument(new MemoryStream(Encoding.UTF8.GetBytes(strContents)));

			if (!ResourcePath.IsSessionResource(ToString())) {
                SetIcon(strContents);
			}
		}

		public void SetServiceProperties(ServiceProperties serviceProperties)
		{
			SetCommonServiceProperties(serviceProperties);
		}

		public ServiceProperties GetServiceProperties()
		{
			return GetCommonServiceProperties();
		}

		internal static IconType DetermineIcon(string resourceDocAsString)
		{
			IconType iconType = IconType.LayerDefinition;
			XmlTextReader reader = new XmlTextReader(new StringReader(resourceDocAsString));
			// Stops at the first matching element, since the icon then leaves its default; no
			// match keeps LayerDefinition.
			while (iconType == IconType.LayerDefinition && reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					switch (reader.Name)
					{
						case "DrawingLayerDefinition":
							iconType = IconType.LayerDefinitionDrawing;
							break;
						case "GridLayerDefinition":
							iconType = IconType.LayerDefinitionGrid;
							break;
						case "VectorLayerDefinition":
							iconType = IconType.LayerDefinitionVector;
							break;
						default:
							break;
					}
				}
			}
			reader.Close();
			return iconType;
		}

		/// <summary>
		/// Creates the General header section when it is missing, stores the enum name as IconName,
		/// and swallows any failure so that an icon problem never fails a save that already went
		/// through.
		/// </summary>
		private void SetIcon(string resourceDocAsString)
		{
			try
			{
				IconType iconType = DetermineIcon(resourceDocAsString);
				Comm.ResourceDocumentHeaderType rdht = GetFullHeader();
				if (rdht.General == null)
				{
					rdht.General = new Comm.ResourceDocumentHeaderTypeGeneral();
				}
				rdht.General.IconName = iconType.ToString();
				resourceId.SetFullHeader(RequestManager,  rdht);
                this.SiteConnection.RefreshCrlTable(this.Folder);
            }
			catch (Exception) {}
		}
	}
}

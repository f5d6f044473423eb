/*
 * Load procedure resource handled the same way as layers: Save stores the UTF-8 document and,
 * outside session resources, sets the header icon. DetermineIcon picks the load procedure type
 * from the first of five known element names, and SetIcon writes it as IconName before refreshing
 * the containing folder's cached data.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;

namespace Autodesk.MisaLor.Studio.Site
{
	/// <summary>
	/// Summary description for LoadProcedureInfo.
	/// </summary>
	public class LoadProcedureInfo : ResourceInfo
	{
		internal LoadProcedureInfo(SiteConnection connection, string fullName)
			: base(connection, fullName, ResourceType.LoadProcedure)
		{}

		public void Save(Stream resourceDocument)
		{
			string strContents = new StreamReader(resourceDocument, Encoding.UTF8).ReadToEnd();
			// Re-encodes the text read above, because the original stream has already been
			// consumed by the reader.
			SaveResourceDocument(new MemoryStream(Encoding.UTF8.GetBytes(strContents)));

			if (!ResourcePath.IsSessionResource(ToString())) {
                SetIcon(strContents);
			}
		}

		internal static IconType DetermineIcon(string resourceDocAsString)
		{
			IconType iconType = IconType.LoadProcedure;
			XmlTextReader reader = new XmlTextReader(new StringReader(resourceDocAsString));
			// Ends at the first of the five names found; a document with none keeps the generic
			// LoadProcedure icon.
			while (iconType == IconType.LoadProcedure && reader.Read())
			{
				if (reader.NodeType == XmlNodeType.Element)
				{
					switch (reader.Name)
					{
						case "DwfLoadProcedure":
							iconType = IconType.LoadProcedureDwf;
							break;
						case "DwgLoadProcedure":
							iconType = IconType.LoadProcedureDwg;
							break;
						case "RasterLoadProcedure":
							iconType = IconType.LoadProcedureRaster;
							break;
						case "SdfLoadProcedure":
							iconType = IconType.LoadProcedureSdf;
							break;
						case "ShpLoadProcedure":
							iconType = IconType.LoadProcedureShp;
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
		/// All errors are swallowed, leaving the icon unchanged while the save still stands.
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

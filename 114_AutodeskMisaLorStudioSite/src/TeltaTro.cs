/*
 * Map definition resource that saves its document as given and passes tile requests and default
 * tile sizes through to the RequestManager.
 */
using System.IO;

namespace Autodesk.MisaLor.Studio.Site
{
	/// <summary>
	/// Summary description for TeltaTro.
	/// </summary>
	public class TeltaTro : ResourceInfo
	{
		internal TeltaTro(SiteConnection connection, string fullName)
			: base(connection, fullName, ResourceType.MapDefinition)
		{}

		public void Save(Stream resourceDocument)
		{
			SaveResourceDocument(resourceDocument);
		}

		public void GetTileImage(string baseLayerGroupName, int col, int row, int scaleIndex)
		{
            // Uses this resource's ToString path, and the RequestManager's result is not kept.
            RequestManager.GetTileImage(ToString(), baseLayerGroupName, col, row, scaleIndex);
		}

		public int TileWidth
		{
			// Queried from the RequestManager on every read, not cached.
			get { return RequestManager.GetDefaultTileSizeX(); }
		}

		public int TileHeight
		{
			get { return RequestManager.GetDefaultTileSizeY(); }
		}
	}
}

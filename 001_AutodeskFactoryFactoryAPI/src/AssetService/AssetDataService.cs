using System;
using System.IO;

namespace Autodesk.Factory.Core.AssetService.Objects
{
    /// <summary>
    /// Gives access to the asset catalog, the file FactoryAssets.xml beside this assembly.
    /// </summary>
    public class AssetDataService
    {
        public const string CatalogFileName = "FactoryAssets.xml";

        private AssetDataSources assetDataSources;

        /// <summary>The catalog's families, read when first asked for.</summary>
        public AssetDataSources AssetDataSources
        {
            get
            {
                // The code base, not the location, so that a shadow-copied assembly still finds
                // the catalog in its own folder.
                if (assetDataSources == null)
                    assetDataSources = new AssetDataSources(Path.Combine(Path.GetDirectoryName(new Uri(typeof(AssetDataService).Assembly.CodeBase).LocalPath), CatalogFileName));
                return assetDataSources;
            }
        }
    }
}

using Autodesk.Factory.Core.AssetService.Objects;

namespace Autodesk.Factory.AutoCAD.Core.DwgResources
{
    /// <summary>
    /// What an asset instance in a drawing stands for: the catalog family, its parameters and the
    /// chosen variant.
    /// </summary>
    public class AssetInstanceContext
    {
        public AssetFamily AssetFamily { get; set; }

        public bool HasParameters { get; set; }

        public string AssetParameters { get; set; }

        /// <summary>The chosen variant; empty for the family's own block.</summary>
        public string ActiveAssetVariant { get; set; }
    }
}

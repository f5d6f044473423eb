using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// An appearance as a rule gives it: by name (looked up in the appearance libraries) or as an
    /// asset object the rule already has.
    /// </summary>
    public class StringOrAsset
    {
        private StringOrAsset(string name, Asset asset)
        {
            Name = name;
            Asset = asset;
        }

        public string Name { get; }

        public Asset Asset { get; }

        public static implicit operator StringOrAsset(string name)
        {
            return name == null ? null : new StringOrAsset(name, null);
        }

        public static implicit operator StringOrAsset(AssetWrapper asset)
        {
            return asset == null ? null : new StringOrAsset(null, asset.Asset);
        }
    }
}

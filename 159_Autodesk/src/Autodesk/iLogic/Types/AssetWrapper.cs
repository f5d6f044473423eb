using Inventor;

namespace Autodesk.iLogic.Types
{
    /// <summary>
    /// An appearance asset that a rule got (from the document, or copied into it from a library)
    /// and hands on to the component objects.
    /// </summary>
    public class AssetWrapper
    {
        public AssetWrapper(Asset asset)
        {
            Asset = asset;
        }

        public Asset Asset { get; }
    }
}

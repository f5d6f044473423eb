/*
 * Declares read-only asset details: a name, a moniker, a thumbnail path and a variant name.
 */
namespace Autodesk.Factory.FactoryApiCurrency
{
    public interface IFactoryAssetInfo
    {
        string Name { get; }

        string Moniker { get; }

        string ThumbnailPath { get; }

        string VariantName { get; }
    }
}

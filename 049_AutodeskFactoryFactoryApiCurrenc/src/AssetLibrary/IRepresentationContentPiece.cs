/*
 * Describes one piece of representation content by its name, relative path, absolute path and
 * size.
 */
namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
    public interface IRepresentationContentPiece
    {
        string Name { get; }

        string RelativePath { get; }

        string AbsolutePath { get; }

        long Size { get; }
    }
}

using System.Collections.ObjectModel;

namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
    /// <summary>
    /// Represent an installed asset's file or directory.
    /// </summary>
    public interface IRepresentationInstance
    {
        IRepresentationDefinition Definition { get; }

        /// <summary>
        /// Read-only view of this instance's string parameters.
        /// </summary>
        ReadOnlyDictionary<string, string> Parameters { get; }

        IRepresentationContentPiece RootContentPiece { get; }
    }
}

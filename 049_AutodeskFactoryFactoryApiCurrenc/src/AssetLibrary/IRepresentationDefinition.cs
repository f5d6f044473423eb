using System.Collections.Generic;

namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
    /// <summary>
    /// A structure that represents a Factory asset in a specific representation format type.
    /// </summary>
    public interface IRepresentationDefinition
    {
        IRepresentationFormat Format { get; }

        string GetProperty(string groupName, string propertyName);

        void SetProperty(string groupName, string propertyName, string propertyValue);

        void RemoveProperty(string groupName, string propertyName);

        /// <summary>
        /// Nested map from group name to property name to value, addressed by the same two keys
        /// that GetProperty, SetProperty and RemoveProperty take.
        /// </summary>
        Dictionary<string, Dictionary<string, string>> AllProperties { get; }

        IRepresentationContentPiece RootContentPiece { get; }

        IList<IRepresentationContentPiece> Contents { get; }
    }
}

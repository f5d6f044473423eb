namespace Autodesk.Factory.FactoryApiCurrency.AssetLibrary
{
    /// <summary>
    /// Represent Asset definition.
    /// </summary>
    internal interface IAsset
    {
        string ID
        {
            get;
        }

        /// <summary>
        /// Asset display name
        /// </summary>
        string Name
        {
            get;
        }

        /// <summary>
        /// Reads one property, addressed first by its group name and then by its property name.
        /// </summary>
        string GetProperty(string PropertyGroupName, string PropertyName);

        /// <summary>
        /// Returns this asset's definition in the requested representation format.
        /// </summary>
        IRepresentationDefinition GetRepresentationDefinition(IRepresentationFormat format);
    }
}

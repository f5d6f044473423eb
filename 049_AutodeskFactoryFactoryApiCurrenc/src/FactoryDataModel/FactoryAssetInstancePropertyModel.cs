namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// The properties of one asset instance, handed on with <see cref="Autodesk.Factory.FactoryApiCurrency.AssetLibrary.AssetInstanceServiceOptions"/>.
    /// </summary>
    public class FactoryAssetInstancePropertyModel
    {
    }
}

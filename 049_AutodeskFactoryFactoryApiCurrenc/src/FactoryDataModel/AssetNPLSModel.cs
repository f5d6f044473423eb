namespace Autodesk.Factory.Core.Data.FactoryDataModel
{
    /// <summary>
    /// The NPLS model of an asset, handed on with <see cref="Autodesk.Factory.FactoryApiCurrency.AssetLibrary.AssetInstanceServiceOptions"/>.
    /// </summary>
    public class AssetNPLSModel
    {
    }
}

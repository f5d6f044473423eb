namespace Autodesk.Map.IM.Data.Provider.FDO.FeatureServiceWrapper
{
    /// <summary>
    /// Base of the feature services that the map host provides; commands check a feature class
    /// through its class definition rather than through the class names of the schema.
    /// </summary>
    public abstract class MapFeatureService : AbstractFeatureService
    {
        protected override FeatureServiceType FeatureServiceType
        {
            get { return FeatureServiceType.Map; }
        }
    }
}

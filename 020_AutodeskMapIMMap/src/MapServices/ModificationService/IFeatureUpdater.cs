using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map.MapServices.ModificationService
{
    internal interface IFeatureUpdater 
    {
        /// <summary>
        /// Returns whether the feature was updated for the given editor action.
        /// </summary>
        bool UpdateFeature(MapLogicImpl maplogic, MapInterface.EditorAction action);
    }
}

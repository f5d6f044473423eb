using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map.MapServices.ModificationService
{
    internal interface IFeatureUpdater 
    {
        /// <summary>
        /// Returns whether the feature was updated for the given editor action; notes go to the map logic's message line.
        /// </summary>
        bool UpdateFeature(MessageDelegate message, MapInterface.EditorAction action);
    }
}

using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Map.MapServices.ModificationService
{
    /// <summary>
    /// Used to do nothing on feature level (in case we need to update a related point only)
    /// </summary>
    internal class NullUpdater : GeometryUpdater, IFeatureUpdater
    {
        /// <summary>
        /// Returning false tells the caller the feature itself was not changed.
        /// </summary>
        public bool UpdateFeature(MessageDelegate message, MapInterface.EditorAction action)
        {
            return false;
        }
    }
}

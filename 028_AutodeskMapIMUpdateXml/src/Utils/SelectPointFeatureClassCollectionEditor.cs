using System.Collections.Generic;

namespace Autodesk.Map.IM.Update.Xml.Utils
{
    /// <summary>
    /// <see cref="SelectFeatureClassCollectionEditor"/> for <see cref="FeatureClassNode"/>s of type
    /// <see cref="Autodesk.Map.IM.Data.FeatureClassType.Point"/>.
    /// Other nodes are filtered away.
    /// </summary>
    public class SelectPointFeatureClassCollectionEditor : SelectFeatureClassCollectionEditor
    {
        /// <summary>
        /// Filters all the given <paramref name="featureClasses"/> if they are from type
        /// <see cref="Autodesk.Map.IM.Data.FeatureClassType.Point"/>
        /// </summary>
        /// <param name="featureClasses">The found feature classes</param>
        /// <returns>
        /// All the <paramref name="featureClasses"/> which have the type
        /// <see cref="Autodesk.Map.IM.Data.FeatureClassType.Point"/>
        /// </returns>
        protected override List<FeatureClassNode> FilterFeatureClasses(System.Collections.Generic.List<FeatureClassNode> featureClasses)
        {
            // Only point feature classes stay; FindAll returns a new list and leaves the input
            // list as it is.
            return featureClasses.FindAll(node => node.Type == Data.FeatureClassType.Point);
        }
    }
}

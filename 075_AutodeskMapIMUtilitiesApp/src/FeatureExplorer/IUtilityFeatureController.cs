using System.Collections.Generic;
using Autodesk.Map.IM.Data;

namespace Autodesk.Map.IM.Utilities.App.FeatureExplorer
{
    /// <summary>
    /// A feature explorer controller of the utility model: it hands out the utility features under a
    /// node of its tree (the workflows' non-split-point search reads the selection through it).
    /// </summary>
    public interface IUtilityFeatureController
    {
        ICollection<UtilityFeature> GetFeaturesForTreeNode(object treeNode, bool onlyGeometryFeatures);
    }
}

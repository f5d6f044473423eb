/*
 * Contract with an integer Priority and a Split method taking an old parent, new parents, a
 * feature to split, its split results and attributes.
 */
using Autodesk.Map.IM.Data;
using System.Collections.Generic;

namespace Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures
{
    public interface IFeatureSplitLogic
    {
        int Priority { get; }

        void Split(Feature oldParentFeature, IList<Feature> newParentFeatures, Feature featureToSplit, IList<Feature> splitFeatures, List<Attribute> attributesToSplit);
    }
}

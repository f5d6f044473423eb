/*
 * Contract with an integer Priority, a Merge method that combines features and attributes under
 * old and new parents into one merged feature, and a check comparing attributes of two
 * parent-child pairs.
 */
using Autodesk.Map.IM.Data;
using System.Collections.Generic;

namespace Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures
{
    public interface IFeatureMergeLogic
    {
        int Priority { get; }

        void Merge(IList<Feature> oldParentFeatures, Feature newParentFeature, IList<Feature> featuresToMerge, Feature mergedFeature, List<Attribute> attributesToMerge);

        void CheckIdenticalAttributes(Feature firstParent, Feature first, Feature secondParent, Feature second, List<string> attributesToCheck);
    }
}

/*
 * Contract with an integer Priority and a method that takes a relation, old parent, new parents
 * and child feature and returns an optional integer.
 */
using Autodesk.Map.IM.Data;
using System.Collections;
using System.Collections.Generic;

namespace Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures
{
    public interface IFeatureAssignLogic
    {
        int Priority { get; }

        int? AssignChildFeature(Relation relation, Feature oldParentFeature, IList<Feature> newParentFeatures, Feature childFeature);
    }
}

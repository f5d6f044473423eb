using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;

/// <summary>
/// A parent of an imported feature that is matched by FID or attribute values rather than by the
/// usual feature matching.
/// </summary>
internal class ParentFeatureOfSimpleFeatureToMatch : UnmatchableFeatureToMatch
{
    private readonly IList<IFeatureToMatch> importFeaturesToMatch;
    private bool hasMatchingFeature;
    private List<long> matchingFids = new ( );

    public new List<long> MatchingFids
    {
        get => matchingFids;
        // Setting the list also sets the new/matched state: an empty list marks a new feature with
        // no match. Mutating the list in place does not update this state.
        set
        {
            matchingFids = value;

            if (value.Count == 0)
            {
                IsNewFeature = true;
                hasMatchingFeature = false;
            }
            else
            {
                hasMatchingFeature = true;
                IsNewFeature = false;
            }

        }
    }

    public bool HasMatchingFeature => this.hasMatchingFeature;

    public ParentFeatureOfSimpleFeatureToMatch([NotNull] Feature feature, [NotNull] IList<IFeatureToMatch> importFeatures):base(feature,null)
    {
        importFeaturesToMatch = importFeatures;
    }

    /// <summary>
    /// Used when reloading saved matches. No import feature list is stored, so a later search in
    /// the main document has no list to check.
    /// </summary>
    public ParentFeatureOfSimpleFeatureToMatch([NotNull] Feature feature):base(feature,null)
    {
    }

    protected override Feature[] InternalFindFeaturesInMainDocument([NotNull] TBConnection tbConnection)
    {
        // The same class is looked up by name in the main connection, since class objects are per
        // connection.
        FeatureClass fc = tbConnection.FeatureClasses.Get(this.Feature.FeatureClass.Name);
            
        // check if any of the importedFeaturesToMatch have the same FID as the Feature holded in this class
        List<IFeatureToMatch> matchingImportedfeaturesToMatch = importFeaturesToMatch.Where(impF => impF.Feature.FID == Feature.FID).ToList();

        // if this ParentFeature is only attached to this child, e.g. a feature new in the imported data, 
        // exact this one feature must be attached to this feature
        if (matchingImportedfeaturesToMatch.Count > 0)
        {
            // The parent is itself a feature being imported, so it may only follow that feature's
            // own match and not be matched by attributes.
            IsExcluded = true; // a "new stucture" must not be assigned to an existing structure

            // find the matching feature of the imported feature - there can be only one since it does not have to match at all
            Feature matchingFeature = matchingImportedfeaturesToMatch[0].MatchingFeature;
            if (matchingFeature != null)
            {
                // save the matching FID
                MatchingFids = [matchingFeature.FID];
                return [matchingFeature];
            }
            // When there is no match, the array is empty and MatchingFids is cleared.
            MatchingFids = [];
            return [];
        }

        Condition condition = null;
            
        // now the attributes of this feature are checked for their actual values
        // put all non-system attributes into a condition list with an "and" condition 
        foreach (var attr in ((Row)Feature).Attributes.Where(attr => !attr.IsSystemAttribute))
        {
            if (condition is null)
            {
                // Every non-system attribute must be equal, and a null must be null, so any
                // differing value prevents a match.
                condition = attr.IsDBNull ? Condition.IsNull(attr) : Condition.Equals(attr, attr.Value);
            }
            else if (attr.IsDBNull)
            {
                condition &= Condition.IsNull(attr);
            }
            else
            {
                condition &= Condition.Equals(attr, attr.Value);
            }
        }
            
        // With no non-system attributes the condition stays null, which leaves the query
        // unfiltered.
        Feature[] features = fc.GetFeatures(null, condition, null).ToArray();

        MatchingFids = features.Select(f => f.FID).ToList();
            
        return features;
    }
}

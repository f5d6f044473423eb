using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using IStatusDisplay = Autodesk.Map.IM.Data.Util.IStatusDisplay;

namespace Autodesk.Map.IM.Modules.WasteWater.Exchange.DataMatching;
using Exception = System.Exception;
using Math = System.Math;

/// <summary>
/// Keeps, per import, the imported parent features of matched child features and the main-database
/// FIDs each parent matches, so child parent references can be compared and remapped.
/// </summary>
public class ParentFeatureMatchHelper
{
    private readonly long fidImport;
    private bool isCommitToMainStep;

    public bool IsCommitToMainStep
    {
        set => isCommitToMainStep = value;
    }

    /// <summary>
    /// Keyed by the parent FID in the imported database; one entry per parent, so a parent shared
    /// by several children is matched only once.
    /// </summary>
    private readonly Dictionary<long, ParentFeatureOfSimpleFeatureToMatch> parentMatchingFeatures = new();

    #region ctor-like initialisation

    public ParentFeatureMatchHelper(long importFid)
    {
        fidImport = importFid;
    }

    /// <summary>
    /// Loads the persisted Parent FeaturesToMatch from the IMPORTED database.
    /// </summary>
    /// <param name="featuresToMatch"></param>
    /// <param name="tbImpConnection"></param>
    public void LoadParentFeatures([NotNull] List<IFeatureToMatch> featuresToMatch,
        [NotNull] TBConnection tbImpConnection)
    {
        QTable wwImpFeatParent = new ("WW_IMP_FEAT_PARENT", "p");
        QField wwImpFeatParentColParentFID = new (wwImpFeatParent, "FID_PARENT");
        QField wwImpFeatParentColFID = new (wwImpFeatParent, "FID");
        QField wwImpFeatParentFClassIDParent = new (wwImpFeatParent, "F_CLASS_ID_PARENT");
        QField wwImpFeatParentFidImport = new (wwImpFeatParent, "FID_IMPORT");
        QTable wwImpFeatParentMatch = new ("WW_IMP_FEAT_PARENT_MATCH", "pm");
        QField wwImpFeatParentMatchFidFeatParent = new (wwImpFeatParentMatch, "FID_PARENT_MATCHING");
        QField wwImpFeatParentMatchFidImpFeatParent = new (wwImpFeatParentMatch, "FID_IMP_FEAT_PARENT");

        SelectFromWhereQuery query = new Query()
            .Select(wwImpFeatParentFClassIDParent, wwImpFeatParentColParentFID, wwImpFeatParentMatchFidFeatParent)
            .From(wwImpFeatParent)
            .InnerJoin(wwImpFeatParentMatch, wwImpFeatParentColFID == wwImpFeatParentMatchFidImpFeatParent)
            .Where(wwImpFeatParentFidImport == fidImport);

        // Rows are grouped by parent feature class ID; a null class ID yields a null key and is
        // skipped below.
        var queryResult = query.Execute(tbImpConnection).GroupBy(fClass => fClass.GetInt64(0));

        foreach (var matchFeaturesByFClassIDParent in queryResult)
        {
            if (matchFeaturesByFClassIDParent.Key == null)
            {
                continue;
            }

            var featureClass = tbImpConnection.FeatureClasses[matchFeaturesByFClassIDParent.Key.Value];
            if (featureClass == null)
            {
                continue;
            }

            // Each parent FID becomes one entry whose MatchingFids holds every FID_PARENT_MATCHING
            // row joined to it.
            foreach (var matchInformation in matchFeaturesByFClassIDParent.GroupBy(parentf => parentf.GetValue(1)))
            {
                // Dictionary.Add throws if the same parent FID is already present, so this load
                // has to run on an empty helper, before FindParentFeatures.
                parentMatchingFeatures.Add((long)matchInformation.Key, new ParentFeatureOfSimpleFeatureToMatch(new Feature(featureClass, (long)matchInformation.Key)) { MatchingFids = matchInformation.Select(matchingf => matchingf.GetInt64(2).Value).ToList()});
            }
        }

        // Each feature to match gets this helper, so its parent reference comparison can use the
        // loaded matches.
        featuresToMatch.ForEach(matchF => matchF.SetParentFeatureMatchHelper(this));
    }

    #endregion

    #region central imported features match determination

    /// <summary>
    /// This method tries to find child features FIDs for the given parent Feature. However only attribute values
    /// of the child features are taken into account when determining possibly matching FIDs.
    /// Cascading does not work therefore, unless attribute values in the child features match the imported values, too.
    /// </summary>
    /// <param name="featuresToMatch"></param>
    /// <param name="tbMainConnection"></param>
    public void FindParentFeatures([NotNull] IList<IFeatureToMatch> featuresToMatch,
        [NotNull] TBConnection tbMainConnection)
    {
        // With no features to match there are no parents to look up.
        if (featuresToMatch.Count <= 0)
        {
            return;
        }

        var groupedByFeatureClass = featuresToMatch.GroupBy(matchF => matchF.Feature.FeatureClass);
        foreach (var featureGroup in groupedByFeatureClass)
        {
            // Each parent is given the full list of features to match, not only those in this
            // class group, because its child may sit in another group.
            var parentFeatures = GetParentFeatures(featureGroup.Key, featureGroup.Select(matchf => matchf.Feature)).Select(parentFeature => new ParentFeatureOfSimpleFeatureToMatch(parentFeature, featuresToMatch));

            foreach (var toMatchParentFeature in parentFeatures)
            {
                toMatchParentFeature.FindFeaturesInMainDocument(tbMainConnection);
                // also include already loaded matches
                if (!parentMatchingFeatures.ContainsKey(toMatchParentFeature.Feature.FID))
                {
                    parentMatchingFeatures.Add(toMatchParentFeature.Feature.FID, toMatchParentFeature);
                }
            }
        }
    }

    /// <summary>
    /// Removes every parent FID held here from the map for its feature class, so these parents are
    /// not matched again through the general matching.
    /// </summary>
    public void ExcludeParentMatchedFeatures(MultiHashMap<FeatureClass, long, BTreeSet<long>> map)
    {
        // remove already matched objects
        foreach (var featuresByFClass in parentMatchingFeatures.Values.GroupBy(parentMatch => parentMatch.Feature.FeatureClass).Where(group => map.ContainsKey(group.Key)))
        {
            map.RemoveValues(featuresByFClass.Key, featuresByFClass.Select(feature => feature.Feature.FID).ToList());
        }            
    }

    #endregion

    #region mapping for import

    /// <summary>
    /// Feature Mapping for structure features for preparing import.
    /// </summary>
    /// <param name="fidMapping"></param>
    public void MapFeaturesForImportOfParentFeature(HashMap<long, long> fidMapping)
    {
         foreach (var matchedParentFeature in parentMatchingFeatures.Values)
         {
             // Only the first matching FID is used, so with several candidates the order of
             // MatchingFids decides the mapping. An entry with no match is not mapped.
             if (!matchedParentFeature.HasMatchingFeature)
             {
                 continue;
             }
             fidMapping.Put(matchedParentFeature.Feature.FID, matchedParentFeature.MatchingFids[0]);
         }
    }
        
    #endregion


    public bool CompareAttributes([NotNull] Attribute firstAttribute, [NotNull] Attribute secondAttribute, [NotNull] Feature newFeature)
    {
        // In the commit-to-main step the two attributes come in the other order, so they are
        // swapped to keep the imported value as the "new" side.
        return isCommitToMainStep ? CompareAttributesForMatching(secondAttribute, firstAttribute, newFeature) : CompareAttributesForMatching(firstAttribute, secondAttribute, newFeature);
    }
        
    #region Save
        
    public void SaveParentFeatures([NotNull] TBConnection tbImpConnection, IStatusDisplay statusDisplay)
    {
        statusDisplay.Status = Resources.SaveParentFeatures;

        var importedFeatureParentFc = tbImpConnection.FeatureClasses.Get("WW_IMP_FEAT_PARENT");
        var importedFeatureParentMatchFc = tbImpConnection.FeatureClasses.Get("WW_IMP_FEAT_PARENT_MATCH");

        List<Feature> impFeatParentFeatures = new ();
        List<Feature> impFeatParentMatchFeatures = new ();

        using (FidGetter fidGetter = FidGetter.Create(tbImpConnection))
        {
            // Reserves one FID per parent, including parents that are skipped below because they
            // have no match.
            fidGetter.ReserveFids(parentMatchingFeatures.Count);

            foreach (var parentMatchingFeature in parentMatchingFeatures.Values)
            {
                // Parents without a match are not saved, so after reload they reappear only if
                // FindParentFeatures finds them again.
                if (!parentMatchingFeature.HasMatchingFeature)
                {
                    continue;
                }

                // create ImpFeatParent
                ImpFeatParent impFeatParent = new ImpFeatParent(new Feature(importedFeatureParentFc, fidGetter.NextFid)) {ImportFID = fidImport, ParentFID = parentMatchingFeature.Feature.FID, FClassIdParent = parentMatchingFeature.Feature.FeatureClass.ID};
                impFeatParentFeatures.Add(impFeatParent.Feature);

                // The match rows draw their FIDs from the same reservation, after the parent row's
                // FID.
                fidGetter.ReserveFids(parentMatchingFeature.MatchingFids.Count);

                // create a ImpFeatParentMatch foreach Match
                impFeatParentMatchFeatures.AddRange(parentMatchingFeature.MatchingFids.Select(matchingFid => new ImpFeatParentMatch(new Feature(importedFeatureParentMatchFc, fidGetter.NextFid)) {ImpFeatParentFID = impFeatParent.FID, ParentMatchingFID = matchingFid}).Select(impFeatParentMatch => impFeatParentMatch.Feature));
            }
        }

        // Count number of features which will be processed because this is only known now.
        statusDisplay.Maximum = impFeatParentMatchFeatures.Count + impFeatParentFeatures.Count;
        statusDisplay.Value = 0;
        // Updates the display about every 1% of the steps; with fewer than 100 steps it updates
        // every step. For example, 250 steps gives an interval of 2.
        statusDisplay.UpdateInterval = Math.Max(statusDisplay.Maximum / 100, 1);

        using Transaction transaction = tbImpConnection.BeginTransaction();
        try
        {
            ExecuteBulkInserter(tbImpConnection, impFeatParentMatchFeatures, impFeatParentFeatures, importedFeatureParentMatchFc, importedFeatureParentFc, BulkInserter.InsertMethod.API, statusDisplay);
        }
        catch (Exception)
        {
            // If insertion fails, nothing from this save stays in the import database, and the
            // exception is rethrown.
            transaction.Rollback();
            throw;
        }
        transaction.Commit();
    }

    #endregion

    #region static methods

    private bool CompareAttributesForMatching(Attribute oldAttribute, Attribute newAttribute, Feature newFeature)
    {
        // Only attributes that hold a parent relation column can match here; any other attribute
        // returns false.
        if (!newFeature.FeatureClass.ParentRelations.Exists(rel => rel.ChildColumnName.Equals(newAttribute.Name)))
        {
            return false;
        }

        // The new attribute value is read as an imported parent FID. If that parent is unknown,
        // the attributes do not count as equal.
        if (!parentMatchingFeatures.TryGetValue(newAttribute.ValueLong, out var parent))
        {
            return false;
        }

        // The old value must be one of the main-database FIDs the parent was matched to.
        return parent.HasMatchingFeature && parent.MatchingFids.Contains(oldAttribute.ValueLong);
    }

    /// <summary>
    /// Return all Parent-Features for the given list of child features.
    /// </summary>
    /// <param name="featureClass"></param>
    /// <param name="features"></param>
    /// <returns></returns>
    private static IEnumerable<Feature> GetParentFeatures(FeatureClass featureClass, IEnumerable<Feature> features)
    {
        Dictionary<FeatureClass, List<long>> parentFeatureValues = new Dictionary<FeatureClass, List<long>>();
        // list of parent features which will be returned
        List<Feature> parentFeatures = new List<Feature>();
        // Find Relation object of the Child-FeatureClass to its ParentFeatureClasses (like FID_RWCHANNEL)

        var parentRelations = featureClass.ParentRelations.Where(rel => rel.ParentFeatureClass != null && !rel.ChildColumnName.Equals("FID_ATTR"));

        // Look in all existing Relations of this FeatureClass
        foreach (Relation rel in parentRelations)
        {
            // Look in all given features of the child featureClass
            foreach (var subFeature in features)
            {
                // check weather the subFeature contains a relation to a ParentFeatureClass
                if (subFeature.Attributes.TryGet(rel.ChildColumnName, out Attribute parentRelation) && !parentRelation.IsDBNull)
                {
                    // put the ParentFeatureClass as key and the actual value as value into a dictionary
                    // example key: RWMAIN_TAB
                    // example value: [34112]
                    // orContinue if the ParentFeatureClass is already known. If so, add the actual value to the value list
                    // example key: RWMAIN_TAB
                    // example value: [34112, 34145]
                    if (!parentFeatureValues.ContainsKey(rel.ParentFeatureClass))
                    {
                        parentFeatureValues.Add(rel.ParentFeatureClass, new List<long>());
                    }

                    parentFeatureValues[rel.ParentFeatureClass].Add(parentRelation.ValueLong);
                }
            }
        }

        // One GetFeatures call per parent class with all collected FIDs. The FID list can hold
        // duplicates when children share a parent.
        foreach (var parentValues in parentFeatureValues)
        {
            // parentValues.Value -> List of FIDs
            // parentValues.Key   -> FeatureClass
            parentFeatures.AddRange(parentValues.Key.GetFeatures(false, parentValues.Value, null));
        }
            
        return parentFeatures;
    }
        
    private static void ExecuteBulkInserter([NotNull] TBConnection tbImpConnection, [NotNull] IEnumerable<Feature> impFeatParentMatchs, [NotNull] IEnumerable<Feature> impFeatParents, [NotNull] FeatureClass importedFeatureParentMatchFc, [NotNull] FeatureClass importedFeatureParentFc, [NotNull] BulkInserter.InsertMethod insertMethod, [NotNull] IStatusDisplay statusDisplay)
    {
        using (BulkInserter bulkInserter = BulkInserter.Create(tbImpConnection, insertMethod).KeepOrder(true))
        {
            // Parent rows are inserted and finished before the match rows that refer to them;
            // KeepOrder keeps this order.
            foreach (Feature parentFeature in impFeatParents)
            {
                bulkInserter.HandleFeature(parentFeature);
                statusDisplay.PerformStep();
            }
            bulkInserter.FeatureClassFinished(importedFeatureParentFc);

            foreach (Feature matchFeature in impFeatParentMatchs)
            {
                bulkInserter.HandleFeature(matchFeature);
                statusDisplay.PerformStep();
            }
            bulkInserter.FeatureClassFinished(importedFeatureParentMatchFc);

            // while BulkInserter is disposing (define by using block), 
            // inserting process is finished but not waited for completion
            bulkInserter.WaitForCompletion();
        }
}

    #endregion
}

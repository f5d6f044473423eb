namespace Autodesk.Map.IM.Map
{
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Utilities;

    using Data.DAL;
    using Data.DAL.Schema;
    using System.Collections;
    using System.Linq;

    internal class ViewSupport
    {
        /// <summary>
        /// Gets a dictionary that contains all feature classes and objectIds that are needed to select the features including dependent views.
        /// </summary>
        /// <param name="featureClassFIDs">The original dictionary containing feature class / feature IDs.</param>
        /// <returns>The updated (original and dependent views dictionary) feature class / feature IDs.</returns>
        internal static MapFeatureClassFIDs GetFeatureClassFIDsWithViews(MapFeatureClassFIDs featureClassFIDs)
        {
            // A null dictionary throws, while an empty one yields an empty result.
            if (featureClassFIDs == null)
            {
                throw new ArgumentException("FeatureClassFIDs is null");
            }
            
            MapFeatureClassFIDs allClassFIDs = new MapFeatureClassFIDs();
            IM.Data.Utility utility;
            foreach (KeyValuePair<IM.Data.FeatureClass, ICollection<long>> pair in featureClassFIDs)
            {
                IM.Data.FeatureClass featureClass = pair.Key;

                if (featureClass == null)
                {
                    continue;
                }

                // The original selection is always copied first. Null keys are dropped and never
                // reach the result.
                allClassFIDs.Add(featureClass, pair.Value);
                utility = featureClass.Connection.Utilities.GetUtility(featureClass);
                if (utility != null)
                {
                    // This re-reads the selected features only to follow each one's utility link.
                    // The features themselves are not changed.
                    IM.Data.FeatureList features = featureClass.GetFeatures(false, pair.Value); //Select features
                    foreach (IM.Data.Feature feature in features)
                    {
                        long? fid = feature.GetUtilityAttributeFID();
                        if (fid != null)
                        {
                            IM.Data.Attribute fcidAttr = feature.Attributes["F_CLASS_ID_ATTR"];
                            if (!fcidAttr.IsDBNull)
                            {
                                // The linked feature is filed under the class named by its
                                // F_CLASS_ID_ATTR value. It ends up in the same result as the
                                // selected features, so the second pass also expands it to views.
                                allClassFIDs.Add(featureClass.Connection.FeatureClasses[fcidAttr.ValueLong], fid.Value);
                            }
                        }
                    }
                }
            }
            
            // The second pass starts from allClassFIDs so that views are found for linked classes
            // as well as for the selected ones. Only classes without a utility are expanded.
            MapFeatureClassFIDs viewClassFIDs = new MapFeatureClassFIDs();
            foreach (KeyValuePair<IM.Data.FeatureClass, ICollection<long>> pair in allClassFIDs)
            {
                IM.Data.FeatureClass featureClass = pair.Key;

                if (featureClass == null)
                {
                    continue;
                }

                // Every input class is kept, even when no views are found for it.
                viewClassFIDs.Add(featureClass, pair.Value);
                utility = featureClass.Connection.Utilities.GetUtility(featureClass);
                if (utility == null)
                {
                    UtilityFeatureClass utilityFC = UtilityFeatureClassFactory.GetInstance(featureClass);
                    ICollection<long> geomFIDs = new long[0];
                    if (utilityFC != null)
                    {
                        // This reads from the caller's original dictionary, not from allClassFIDs.
                        // FIDs added in the first pass through utility attributes are therefore
                        // never used here.
                        geomFIDs = featureClassFIDs[utilityFC.GeomFeatureClass];
                    }

                    var schema = featureClass.Connection.GetSchemaInfo();
                    ITable curTable;
                    if (schema.TryGetTable(featureClass.Name, out curTable))
                    {
                        //Get all views based on the current feature class
                        var viewsSynonyms = curTable.IsSynonym ? curTable.SynonymTarget.DependentViewsAndSynonyms
                            : curTable.DependentViewsAndSynonyms;
                        foreach (var tbl in viewsSynonyms)
                        {
                            // Only views and synonyms that the connection exposes as feature
                            // classes get an entry. Lookups that return null are skipped, so the
                            // result can hold fewer classes than the schema lists.
                            FeatureClass fc = featureClass.Connection.FeatureClasses[tbl.Name];
                            if (fc != null)
                            {
                                viewClassFIDs.Add(fc, pair.Value);
                                // Geometry FIDs are added to each view alongside the view's own
                                // FIDs. They are added only when the caller's original selection
                                // had an entry for the geometry class.
                                if (geomFIDs.Count > 0)
                                {
                                    viewClassFIDs.Add(fc, geomFIDs);
                                }
                            }
                        }
                    }
                }
            }

            return viewClassFIDs;
        }

        /// <summary>
        /// Returns all views and tables for a specified feature class
        /// </summary>
        /// <param name="featureClassFIDs"></param>
        /// <returns>the whole feature class/FID list which includes the views and the tables</returns>
        internal static MapFeatureClassFIDs GetFeatureClassFIDsResolvedViewsAndTable(MapFeatureClassFIDs featureClassFIDs)
        {
            if (featureClassFIDs == null)
            {
                throw new ArgumentException("FeatureClassFIDs is null");
            }
            
            var result = new MapFeatureClassFIDs();

            foreach (KeyValuePair<FeatureClass, ICollection<long>> featureClassSelection in featureClassFIDs)
            {
                var fc = featureClassSelection.Key;

                if (fc == null)
                {
                    continue;
                }

                // The selection is copied before expanding, so the result always contains every
                // non-null input class.
                result.Add(fc, featureClassSelection.Value);

                var name = fc.Name;

                {
                    // A class without a name is kept as is, with no views or tables resolved for
                    // it.
                    if (name != null)
                    {
                        var schema = fc.Connection.GetSchemaInfo();
                        ITable table;
                        if (schema.TryGetTable(name, out table))
                        {
                            // get synonyms and views on this table
                            foreach (var viewOrSynonym in table.DependentViewsAndSynonyms)
                            {
                                var view = fc.Connection.FeatureClasses[viewOrSynonym.Name];
                                if (view != null) // if null, maybe user is not authorized to access view
                                {
                                    result.Add(view, featureClassSelection.Value);
                                }
                            }

                            // get views that this table maps to
                            if (table.IsView)
                            {
                                foreach (var viewTarget in table.ViewTargets)
                                {
                                    var target = fc.Connection.FeatureClasses[viewTarget.Name];
                                    if (target != null)
                                    {
                                        result.Add(target, featureClassSelection.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Helper method to determine if a FeatureClass is actually a view of another FeatureClass.
        /// </summary>
        /// <param name="fc">A FeatureClass</param>
        /// <returns>True if the specified FeatureClass is actually a view, false otherwise</returns>
        internal static bool IsView(FeatureClass fc)
        {
            if (fc == null)
            {
                return false;
            }

            var schemaInfo = fc.Connection.GetSchemaInfo();
            ITable fcTable;
            // False is returned when the name is not found in the schema info as well as for real
            // tables.
            return schemaInfo.TryGetTable(fc.Name, out fcTable) && fcTable.IsView;
        }

        /// <summary>
        /// Helper method to get a queryable FeatureClass from a view.
        /// This method is to workaround the issue in the MisaLor DBProvider. The issue is DBProvider cannot cannot return featureclasses
        /// of other schema from a view owned by another schema. This issue is resolved in MGOS 2015 with GetFeatureClassWithFID API.
        /// However, O&M stack still be designed to work for both MGOS 14 and 15. To avoid breaking MGOS 14, we have to use this workaround
        /// foR MGOS 14 and 15.
        /// </summary>
        /// <param name="view">The view to be queried</param>
        /// <param name="fid">A fid in the view</param>
        /// <param name="fc">The target FeatureClass for executing getfeature request.</param>
        /// <returns>
        /// true: if the work around is needed.
        /// false: otherwise
        /// </returns>
        internal static bool GetFeatureClassFromView(FeatureClass view, long fid, out FeatureClass fc)
        {
            ITable fcTable;
            bool needWorkaround = false;
            fc = null;

            if (view == null)
            {
                return false;
            }

            var schemaInfo = view.Connection.GetSchemaInfo();
            if (schemaInfo.TryGetTable(view.Name, out fcTable) && fcTable.IsView)
            {
                Autodesk.Map.IM.Data.FeatureClasses adminFcs;
                //if the feature class is owned by the administrator(shared schema), then
                //the view target owner is the administrator. 
                //No need for the work around.
                //If the view is owned by some other schema, then the view target owner is 
                //administrator.
                //need the work around.
                foreach (var viewTarget in fcTable.ViewTargets
                                                  .Where(viewTarget => !string.Equals(viewTarget.Owner, fcTable.Owner, StringComparison.Ordinal)))
                {
                    //if there is a synonym of the view, it would not be possible to determine the 
                    //target feature class of the view. 
                    //see LW PR: 1919608.Work item: 836169.
                    //However, Alias synonym is OK.
                    if (!viewTarget.DependentViewsAndSynonyms
                                   .Any(viewsAndSynonym => viewsAndSynonym.IsSynonym
                                                           && viewsAndSynonym
                                                           .Owner
                                                           .Equals(fcTable.Owner, StringComparison.Ordinal)))
                    {
                        //Alias, do not need the workaround
                        fc = view;
                        // Returning true here hands back the view itself as the class to query.
                        // This happens for the first target owned by a different schema that has
                        // no synonym owned by the view's owner.
                        return true;
                    }
                }

                adminFcs = view.Connection.FeatureClasses;
                if (adminFcs != null)
                {
                    try
                    {
                        // This is reached when the view's targets all share its owner, or when
                        // every cross-owner target has a synonym owned by the view's owner. The
                        // owning class is then found from the fid across the whole connection
                        // rather than from the view.
                        fc = adminFcs.GetFeatureClassWithFID(fid);
                    }
                    catch (InvalidFIDException)
                    {
                        //the view is missing OBJECTID in its SELECT clause
                        //no need for the work around.
                        fc = view;
                    }
                    // The result is true whenever a class was found, which includes the view
                    // itself when the fid is rejected. It is false if the lookup returned null or
                    // the connection has no feature class collection.
                    needWorkaround = (fc != null);
                }
            }
            // A null view, or a name that is not a view in the schema info, leaves fc null and
            // returns false.
            return needWorkaround;
        }
    }
}

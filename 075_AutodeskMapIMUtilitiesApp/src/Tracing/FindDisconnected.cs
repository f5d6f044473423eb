using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.LogicalTopology.Analysis;
using Autodesk.Map.IM.Utilities.App.Tracing;

namespace Autodesk.Map.IM.Utilities.App.Tracing
{
    public class FindDisconnected : UtilityTracing
    {
        private IList<FeatureClass> _attrFeatureClasses;
        /// <summary>
        /// Starts empty, which means unrestricted until RestrictResult is called.
        /// </summary>
        private FeatureList _restrictedGeomFeatures = new FeatureList();

        /// <summary>
        /// Trace all disconnected features for the specified feature classes
        /// </summary>
        /// <param name="document">document object to which this utility tracing instance is belong</param>
        /// <param name="utility">Utility instance which will able to get the attribute feature classes</param>
        /// <param name="attributeFeatureClasses">attribute feature classes for tracing disconnected features. Only attribute feature
        /// classes and their relevant geometry feature classes belong to the given utility are considered</param>
        public FindDisconnected(Document document, Utility utility, IList<FeatureClass> attributeFeatureClasses)
            : base(document, utility)
        {
            // Null is rejected here, but an empty list is allowed and makes StartTrace return with
            // no result.
            if (attributeFeatureClasses == null)
                throw new ArgumentNullException("attributeFeatureClasses");

            _attrFeatureClasses = attributeFeatureClasses;
        }

        /// <summary>
        /// Restrict the result, so only feature in the geometry feature list considered
        /// </summary>
        /// <param name="geometryFeatures">geometry features for restriction</param>
        public void RestrictResult(FeatureList geometryFeatures)
        {
            if (geometryFeatures == null)
                throw new ArgumentNullException("geometryFeatures");
            // This replaces any earlier restriction. Passing an empty list lifts the restriction.
            _restrictedGeomFeatures = geometryFeatures;
        }

        public override void StartTrace()
        {
            // The old result is cleared first, so the early return below leaves an empty result
            // rather than a stale one.
            EmptyResultFeatures();

            if (_attrFeatureClasses.Count == 0)
                return;

            // An empty restriction list means no restriction: every feature of the chosen classes
            // is searched.
            if (_restrictedGeomFeatures.Count == 0)
                GetDisconnectedFeatures();
            else
                GetDisconnectedFeaturesWithRestriction();
        }


        private void GetDisconnectedFeaturesWithRestriction()
        {
            Autodesk.Map.IM.Collections.Generic.HashSet<long> geomFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            Autodesk.Map.IM.Collections.Generic.HashSet<long> attrFcIds = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

            foreach (Feature f in _restrictedGeomFeatures)
            {
                // A restricted feature counts only if it has both an attribute class id and an
                // attribute FID. Features without them are dropped, so if none qualify, both sets
                // are empty but non-null and the trace returns nothing rather than running
                // unrestricted.
                if (f.Attributes.Contains("F_CLASS_ID_ATTR") &&
                    !f.Attributes["F_CLASS_ID_ATTR"].IsDBNull &&
                    f.Attributes.Contains("FID_ATTR") &&
                    !f.Attributes["FID_ATTR"].IsDBNull)
                {
                    geomFids.Put(f.FID);
                    attrFcIds.Put(f.Attributes["F_CLASS_ID_ATTR"].ValueLong);
                }
            }
            InternalGetDisconnectedFeatures(geomFids, attrFcIds);
        }

        private void GetDisconnectedFeatures()
        {
            InternalGetDisconnectedFeatures(null, null);
        }

        private void InternalGetDisconnectedFeatures(Autodesk.Map.IM.Collections.Generic.HashSet<long> geomFids, Autodesk.Map.IM.Collections.Generic.HashSet<long> attrFcIds)
        {
            HashMap<long, UtilityFeatureClass> utilityFeatureClasses = new HashMap<long, UtilityFeatureClass>(EqualityComparers.Int64EqualityComparer.Instance);
            // Geometry classes are grouped per utility, so that one error finder per utility
            // handles all its geometry classes.
            MultiHashMap<Utility, FeatureClass, object> filterFeatureClasses = new MultiHashMap<Utility, FeatureClass, object>((IContainerManipulator<object, FeatureClass>)ContainerManipulators
                .DynamicManipulator<FeatureClass>
                .Instance);


            // 1. Initialize some utility related objects
            foreach (FeatureClass attributeFc in this._attrFeatureClasses)
            {
                // With a restriction, attribute classes that no restricted feature refers to are
                // skipped. This avoids running the connection search for their geometry classes.
                if (attrFcIds != null && !attrFcIds.Contains(attributeFc.ID))
                    continue;
                UtilityFeatureClass utilfc = UtilityFeatureClassFactory.GetInstance(attributeFc);
                if (utilfc != null)
                {
                    utilityFeatureClasses.Put(attributeFc.ID, utilfc);
                    // store the mapping between attribute classes and geometry classess
                    filterFeatureClasses.PutValue(utilfc.Utility, utilfc.GeomFeatureClass);
                }
            }

            List<Feature> result = new List<Feature>();
            // 2. for each utility get the global error checker and find the not connected features
            foreach (var kvp in filterFeatureClasses)
            {
                // The finder is disposed after each utility's classes are searched.
                using (IErrorFinder errorFinder = new GlobalErrorFinder(kvp.Key.TBConnection, kvp.Key.Topology))
                {
                    foreach (FeatureClass fc in kvp.Value)
                    {
                        foreach (Feature f in errorFinder.FindFeaturesWithoutConnection(fc))
                        {
                            // Only disconnected features that are in the restricted list are kept.
                            if (geomFids != null && !geomFids.Contains(f.FID))
                                continue;

                            // A geometry class can hold features of several attribute classes.
                            // Only those whose attribute class was requested are kept, and a null
                            // class id excludes the feature.
                            if (!f.Attributes["F_CLASS_ID_ATTR"].IsDBNull)
                            {
                                long id = f.Attributes["F_CLASS_ID_ATTR"].ValueLong;
                                if (utilityFeatureClasses.ContainsKey(id))
                                {
                                    result.Add(f);
                                }
                            }
                        }
                    } // for each feature class
                }
            }

            // This is set even when nothing was found, replacing the cleared result with an empty
            // one.
            FoundFeatures = UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(result);
        }

        /// <summary>
        /// Adds the features of the geometry feature class whose ids the query returns in the fid_geom column
        /// </summary>
        private void GetGeomFeatures(string sql, FeatureClass geomFClass, FeatureList geomFeatures)
        {
            using (Command cmd = new Command(sql, (Autodesk.Map.IM.Data.Provider.Connection)Document.Connection))
            {
                // Checked before the query runs and on each row. Stopping returns early and leaves
                // the features already added in the list.
                if (IsStopTracing())
                    return;

                using (DataReader reader = cmd.ExecuteReader())
                {
                    int fidColumn = reader.GetOrdinal("fid_geom");
                    while (reader.Read())
                    {
                        if (IsStopTracing())
                            return;

                        long fid = reader.GetInt64(fidColumn);

                        // Rows whose fid no longer gives a feature are skipped.
                        Feature feature = geomFClass.GetFeature(fid);
                        if (feature != null)
                        {
                            geomFeatures.Add(feature);
                        }
                    } // while
                }
            }
        }

        private void GetUtilityFeatures(FeatureClasses filterAttrFeatureClasses, FeatureList geomFeatures, List<UtilityFeature> utilityFeatures)
        {
            foreach (Feature f in geomFeatures)
            {
                if (IsStopTracing())
                    return;

                UtilityFeatureClass utilFeatureClass = UtilityFeatureClassFactory.GetInstance(f);
                // Only features of this tracing's utility whose attribute class is in the filter
                // are turned into utility features.
                if (utilFeatureClass != null && utilFeatureClass.Utility.ID == Utility.ID
                    && filterAttrFeatureClasses.Contains(utilFeatureClass.AttrFeatureClass))
                {
                    // if the attribute feature is null, then the utility feature won't be created
                    UtilityFeature uf = utilFeatureClass.GetUtilityFeature(f);
                    if (uf != null)
                        utilityFeatures.Add(uf);
                }
            }
        }
    }
}

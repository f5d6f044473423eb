/*
 * Helper methods of the waste-water feature rules. One recalculates the derived attributes of a
 * WW_SECTION. It resolves the section and its start and end manholes on demand, keeping an end
 * only when it is of class WW_MANHOLE. It then either swaps paired start/end attributes when the
 * section is reversed, or flags the manholes' BOTTOM_ELEVATION as modified. Finally it hands
 * everything to PerformCalculations, using priorities from WasteWaterOptions, and writes the
 * section back. The other methods find the utility owning a connectivity class and run spatial
 * searches between areas, sub drain areas, utility features and covers; in 2D each search builds a
 * database Query with spatial conditions, otherwise it calls the global ISpatialQueryService with
 * an SdoRelateParameter built from a Struct of relations.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using static Autodesk.Map.IM.Data.Spatial_Mask;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Map.IM.Modules.WasteWater
{
    using Autodesk.Map.IM.Tools.Delegates;

    public partial class FeatureRules : FeatureRulePlugIn
    {
        /// <summary>
        /// Updates the attributes of a section based on the topology
        /// </summary>
        private void CalculateSectionAttributes(UtilityFeature utilityFeature, bool reverse)
        {
            // Stays null unless the feature belongs to WW_SECTION; it is only assigned inside that
            // branch.
            ComputeSectionAttributePriority[] options = null;

            FeatureClass featureClass = utilityFeature.UtilityFeatureClass.AttrFeatureClass;
            Feature sectionFeature = utilityFeature.AttrFeature;

            // A utility feature without an attribute class or attribute feature has nothing to
            // recalculate, so the method returns without touching anything.
            if ((featureClass == null) || (sectionFeature == null))
            {
                return;
            }

            // Only sections are recalculated; features of any other attribute class fall through
            // and the method does nothing.
            if (string.Equals(featureClass.Name, "WW_SECTION", StringComparison.OrdinalIgnoreCase))
            {
                // The section is built from the attribute feature inside a deferred value read
                // through Invoke. The manhole and cover values below are chained on it, so each is
                // resolved from the section only when first invoked.
                Lazy<Section> section = new Lazy<Section>(() =>
                {
                    return new Section(sectionFeature);

                }).GetCached();

                Lazy<NodeFeature> startManhole = new Lazy<NodeFeature>(() =>
                {
                    return section.Invoke().StartManhole;

                }).GetCached();

                Lazy<NodeFeature> endManhole = new Lazy<NodeFeature>(() =>
                {
                    return section.Invoke().EndManhole;

                }).GetCached();

                // A start node of any class other than WW_MANHOLE is replaced by a deferred null.
                // The elevation flags, the cover lookup and the calculation data then all treat
                // the section as having no start manhole.
                if (startManhole.Invoke() != null)
                {
                    if (!string.Equals(startManhole.Invoke().AttrFeatureClass.Name, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase))
                    {// start manhole is another type but not manhole
                        startManhole = new Lazy<NodeFeature>(() => { return null; });
                    }
                }
                // Same rule for the end node: a non-manhole end counts as missing from here on.
                if (endManhole.Invoke() != null)
                {
                    if (!string.Equals(endManhole.Invoke().AttrFeatureClass.Name, "WW_MANHOLE", StringComparison.OrdinalIgnoreCase))
                    {// end manhole is another type but not manhole
                        endManhole = new Lazy<NodeFeature>(() => { return null; });
                    }
                }

                // A reversed section keeps its numbers but exchanges the roles of its ends, so
                // each start/end pair of attributes is swapped in place.
                if (reverse)
                {
                    //section should be reversed, updating computed attributes
                    object computingValue = section.Invoke().AttrFeature.Attributes["FALL_HEIGHT"].Value;
                    section.Invoke().AttrFeature.Attributes["FALL_HEIGHT"].Value = section.Invoke().AttrFeature.Attributes["INPUT_STEP"].Value;
                    section.Invoke().AttrFeature.Attributes["INPUT_STEP"].Value = computingValue;

                    // Example: START_Z 10 and END_Z 8 become START_Z 8 and END_Z 10. FALL_HEIGHT
                    // with INPUT_STEP and OUTPUT_Z with INPUT_Z are exchanged the same way, using
                    // computingValue as the temporary.
                    computingValue = section.Invoke().AttrFeature.Attributes["END_Z"].Value;
                    section.Invoke().AttrFeature.Attributes["END_Z"].Value = section.Invoke().AttrFeature.Attributes["START_Z"].Value;
                    section.Invoke().AttrFeature.Attributes["START_Z"].Value = computingValue;

                    computingValue = section.Invoke().AttrFeature.Attributes["OUTPUT_Z"].Value;
                    section.Invoke().AttrFeature.Attributes["OUTPUT_Z"].Value = section.Invoke().AttrFeature.Attributes["INPUT_Z"].Value;
                    section.Invoke().AttrFeature.Attributes["INPUT_Z"].Value = computingValue;
                }
                else
                {
                    //section direction unchanged, updating manholes' elevation to be recalculated
                    if (startManhole.Invoke() != null)
                    {
                        ((Row)startManhole.Invoke().AttrFeature).Attributes["BOTTOM_ELEVATION"].Modified = true;
                    }

                    // Each end is flagged on its own. An end that is missing or was nulled above
                    // as a non-manhole is skipped, and only the Modified flag changes, never the
                    // stored value.
                    if (endManhole.Invoke() != null)
                    {
                        ((Row)endManhole.Invoke().AttrFeature).Attributes["BOTTOM_ELEVATION"].Modified = true;
                    }
                }

                // Yields the start manhole's FirstCoverFeatureWithZValue, or null when the start
                // has no WW_MANHOLE. Nothing here invokes it, so the cover is looked up only if
                // something later asks for it.
                var startManholeCover = new Lazy<Feature>(() =>
                {
                    var startManhole_Value = startManhole.Invoke();
                    if (startManhole_Value != null)
                    {
                        return startManhole_Value.FirstCoverFeatureWithZValue;
                    }

                    return null;

                }).GetCached();

                // Mirror of the start cover for the end manhole, again null when there is no end
                // manhole.
                var endManholeCover = new Lazy<Feature>(() =>
                {
                    var endManhole_Value = endManhole.Invoke();
                    if (endManhole_Value != null)
                    {
                        return endManhole_Value.FirstCoverFeatureWithZValue;
                    }

                    return null;

                }).GetCached();

                // The data object receives the deferred values themselves, not resolved features.
                // The covers are still unresolved at this point.
                var data = new ComputeSectionAttributeData(section, startManhole, endManhole, startManholeCover, endManholeCover);

                // The priorities are read from a fresh options object over the current Connection
                // on each call, and PerformCalculations receives them together with the data.
                options = new WasteWaterOptions(Connection).ComputeSectionAttributePriorities;


                // The calculations run before Update, so the single write below carries both the
                // swapped values from a reversal and whatever the calculations changed.
                PerformCalculations(data, options);

                // update the section feature with all the changes
                section.Invoke().Update();
            }
        }

        /// <summary>
        /// Searches the Utility linked to the given connFeatureClass
        /// </summary>
        [CanBeNull]
        private Utility GetUtility([NotNull] FeatureClass connFeatureClass)
        {
            // A null argument raises ArgumentNullException rather than returning null; null is
            // reserved for "no matching utility".
            if (connFeatureClass == null)
            {
                throw new ArgumentNullException(nameof(connFeatureClass));
            }

            UtilityList utilities = Connection.Utilities;
            // Utilities without a topology are skipped. The first one whose topology's
            // connectivity class equals the argument is returned, so with duplicates the earlier
            // one in Connection.Utilities wins.
            foreach (Utility utility in utilities)
            {
                if (utility.Topology != null)
                {
                    if (utility.Topology.ConnectivityClass.Equals(connFeatureClass))
                    {
                        return utility;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Find drain areas for a subDrainAreaFeature
        /// </summary>
        private FeatureList FindDrainAreasForSubDrainArea(Feature subDrainAreaFeature)
        {
            // A geometry that is not a polygon, or is invalid under the sub drain area class
            // tolerance, yields an empty list without any query.
            Polygon polygon = subDrainAreaFeature.Geometry as Polygon;
            if (polygon == null || !polygon.IsValid(subDrainAreaFeature.FeatureClass.Tolerance))
            {
                return new FeatureList();
            }

            // The branch depends on the connection's default dimension: 2 uses a database query,
            // any other value uses the spatial query service.
            if (subDrainAreaFeature.FeatureClass.Connection.DefaultDimension == 2)
            {//Query based implementation in 2D for better performance
                FeatureList result = new FeatureList();
                if (subDrainAreaFeature.Geometry != null)
                {
                    FeatureClass drainAreaFeatureClass = Connection.FeatureClasses["WW_DRAIN_AREA"];

                    QTable table = new QTable(drainAreaFeatureClass);
                    QField geomField = new QField(drainAreaFeatureClass.Attributes.Geometry);
                    Query query = new Query();
                    // Matches drain areas whose geometry contains or covers the sub drain area,
                    // meaning the sub area lies wholly within them. Only FIDs are selected; each
                    // feature is then loaded separately with GetFeature.
                    query.Select(new QField(table, "FID")).From(table).Where(Condition.Contains(geomField, subDrainAreaFeature.Geometry) | Condition.Covers(geomField, subDrainAreaFeature.Geometry));

                    foreach (Record record in query.Execute(subDrainAreaFeature.FeatureClass.Connection))
                    {
                        // Rows whose FID reads as null are skipped instead of being added.
                        long? FID = record.GetInt64(0);
                        if (FID != null)
                        {
                            Feature drainAreaFeature = drainAreaFeatureClass.GetFeature(FID.Value);
                            result.Add(drainAreaFeature);
                        }
                    }
                }
                return result;
            }
            else
            {//Spatial indexed approach in 3D
                // The 3D path sets the same Contains and Covers relations as the 2D condition and
                // returns the service's feature list directly.
                ISpatialQueryService spatialQueryService = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;

                Struct spatialOperations = new Struct();
                spatialOperations.Contains = true;
                spatialOperations.Covers = true;
                SdoRelateParameter sdoRelateParameter = new SdoRelateParameter(spatialOperations, Double.NaN, Double.NaN, "window");
                return spatialQueryService.GetFeatures(Connection.FeatureClasses["ww_drain_area"], subDrainAreaFeature.Geometry, sdoRelateParameter);
            }
        }

        /// <summary>
        /// Find sub drain areas for the area feature
        /// </summary>
        private FeatureList FindSubDrainAreasForDrainArea(Feature drainAreaFeature)
        {
            // The reverse lookup of FindDrainAreasForSubDrainArea, with the same dimension switch.
            // Here the drain area's geometry goes into the query as it is.
            if (drainAreaFeature.FeatureClass.Connection.DefaultDimension == 2)
            {//Query based implementation in 2D for better performance
                FeatureList result = new FeatureList();
                FeatureClass subbDrainAreaFeatureClass = Connection.FeatureClasses["WW_SUB_DRAIN_AREA"];

                QTable table = new QTable(subbDrainAreaFeatureClass);
                QField geomField = new QField(subbDrainAreaFeatureClass.Attributes.Geometry);
                Query query = new Query();
                // Inside and CoveredBy are the converse of Contains and Covers: a sub drain area
                // matches when it lies within the drain area, including on its boundary.
                query.Select(new QField(table, "FID")).From(table).Where(Condition.Inside(geomField, drainAreaFeature.Geometry) | Condition.CoveredBy(geomField, drainAreaFeature.Geometry));

                foreach (Record record in query.Execute(drainAreaFeature.FeatureClass.Connection))
                {
                    // Null FIDs are skipped; every other FID is loaded as a sub drain area
                    // feature.
                    long? FID = record.GetInt64(0);
                    if (FID != null)
                    {
                        Feature subDrainAreaFeature = subbDrainAreaFeatureClass.GetFeature(FID.Value);
                        result.Add(subDrainAreaFeature);
                    }
                }

                return result;
            }
            else
            {//Spatial indexed approach in 3D
                ISpatialQueryService spatialQueryService = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;

                Struct spatialOperations = new Struct();
                // Same Inside and CoveredBy relations as the 2D query, evaluated by the spatial
                // query service.
                spatialOperations.Inside = true;
                spatialOperations.CoveredBy = true;
                SdoRelateParameter sdoRelateParameter = new SdoRelateParameter(spatialOperations, Double.NaN, Double.NaN, "window");
                return spatialQueryService.GetFeatures(Connection.FeatureClasses["ww_sub_drain_area"], drainAreaFeature.Geometry, sdoRelateParameter);
            }
        }

        /// <summary>
        /// Find areas covering/containing a given feature
        /// </summary>
        /// <param name="geomFeature">Line, node or point cover geometry feature</param>
        /// <param name="areaFCname">Area feature table's name</param>
        /// <returns>Surface area feature id list</returns>
        private List<long> FindAreasForFeature(Feature geomFeature, string areaFCname)
        {
            // Without a geometry there is nothing to relate, so an empty id list is returned.
            if (geomFeature.Geometry == null)
            {
                return new List<long>();
            }

            // The dimension test uses the area class's own Dimensions, unlike the other searches,
            // which read the connection default.
            FeatureClass featureClass = Connection.FeatureClasses.Get(areaFCname);
            if (featureClass.Dimensions == 2)
            {
                //Query based implementation in 2D for better performance
                var queryType = new Struct();
                queryType.Contains = true;
                queryType.Covers = true;

                // A line also matches areas it only touches, such as a pipe running along an
                // area's boundary. Points and nodes rely on contains and covers alone.
                if (geomFeature.FeatureClass.Type == FeatureClassType.LineString)// Point don't need touch
                {
                    queryType.Touch = true;
                }

                List<long> Fids = new List<long>();
                Query query = new Query();
                // The area class's primary key is selected, and each record's first column is
                // collected as a FID.
                query.Select(featureClass.Attributes.PrimaryKey).From(featureClass).
                    Where(Condition.SpatialRelates(featureClass.Attributes.Geometry, geomFeature.Geometry, queryType));

                foreach (Record record in query.Execute(featureClass.Connection))
                {
                    Fids.Add(record.GetInt64(0).Value);
                }

                return Fids;
            }
            else
            {//Spatial indexed approach in 3D
                ISpatialQueryService spatialQueryService = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;

                var queryType = new Struct();
                queryType.Contains = true;
                queryType.Covers = true;

                // Same relation set as the 2D path, including Touch for lines, so both paths
                // select the same kind of areas.
                if (geomFeature.FeatureClass.Type == FeatureClassType.LineString)// Point don't need touch
                {
                    queryType.Touch = true;
                }

                SdoRelateParameter sdoRelateParameter = new SdoRelateParameter(queryType, Double.NaN, Double.NaN, "window");

                List<long> Fids = new List<long>();
                // The service returns whole features, and only their FIDs are kept, so both paths
                // give the same result shape.
                foreach (Feature feature in spatialQueryService.GetFeatures(Connection.FeatureClasses[areaFCname], geomFeature.Geometry, sdoRelateParameter))
                {
                    Fids.Add(feature.FID);
                }

                return Fids;
            }
        }

        /// <summary>
        /// Find utility features (nodes or lines) in the passed area
        /// </summary>
        private List<UtilityFeature> FindUtilityFeaturesInArea(Feature polygonGeomFeature, UtilityFeatureClass utilityFeatureClass)
        {
            // Validity is checked with the tolerance of the utility's geometry class. A
            // non-polygon or invalid polygon yields an empty list.
            Polygon polygon = polygonGeomFeature.Geometry as Polygon;
            if (polygon == null || !polygon.IsValid(utilityFeatureClass.GeomFeatureClass.Tolerance))
            {
                return new List<UtilityFeature>();
            }

            // The dimension switch reads the polygon feature's connection default, while the query
            // itself runs on the utility class's connection.
            if (polygonGeomFeature.FeatureClass.Connection.DefaultDimension == 2)
            {//Query based implementation in 2D for better performance
                List<UtilityFeature> result = new List<UtilityFeature>();
                if (polygonGeomFeature.Geometry == null)
                {
                    return result;
                }


                FeatureClass featureClass = utilityFeatureClass.GeomFeatureClass;

                QTable table = new QTable(featureClass);
                QField geomField = new QField(featureClass.Attributes.Geometry);
                Query query = new Query();
                // Selects utility geometries lying inside or covered by the polygon, so features
                // crossing its boundary are not returned.
                query.Select(new QField(table, "FID")).From(table).Where(Condition.Inside(geomField, polygonGeomFeature.Geometry) | Condition.CoveredBy(geomField, polygonGeomFeature.Geometry));

                foreach (Record record in query.Execute(utilityFeatureClass.Connection))
                {
                    long? FID = record.GetInt64(0);
                    if (FID != null)
                    {
                        Feature cntFeature = utilityFeatureClass.GeomFeatureClass.GetFeature(FID.Value, false, false);
                        // Each geometry row is mapped to its UtilityFeature through the utility
                        // feature class, so callers get nodes or lines rather than raw geometry
                        // features.
                        UtilityFeature utilityFeature = utilityFeatureClass.GetUtilityFeature(cntFeature);
                        result.Add(utilityFeature);
                    }
                }
                return result;
            }
            else
            {//Spatial indexed approach in 3D
                List<UtilityFeature> result = new List<UtilityFeature>();
                if (polygonGeomFeature.Geometry == null)
                {
                    return result;
                }

                ISpatialQueryService spatialQueryService = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;

                Struct spatialOperations = new Struct();
                spatialOperations.Inside = true;
                spatialOperations.CoveredBy = true;
                SdoRelateParameter sdoRelateParameter = new SdoRelateParameter(spatialOperations, Double.NaN, Double.NaN, "window");

                FeatureList utilityFeatures = spatialQueryService.GetFeatures(utilityFeatureClass.GeomFeatureClass, polygonGeomFeature.Geometry, sdoRelateParameter);

                foreach (Feature geomFeature in utilityFeatures)
                {
                    // The 3D path maps the service's geometry features to utility features the
                    // same way as the 2D path.
                    UtilityFeature utilityFeature = utilityFeatureClass.GetUtilityFeature(geomFeature);
                    result.Add(utilityFeature);
                }
                return result;
            }
        }

        /// <summary>
        /// Finds WW_COVER features lying inside the WW_POINT_DETAIL_POLYGON row that has the same
        /// FID as the given feature, and returns them as an array.
        /// </summary>
        private Feature[] FindCoversForPolygonPointDetails(Feature geomFeature)
        {
            FeatureList coverFeatureList;

            // The point detail polygon is read by the passed feature's FID. The given feature must
            // therefore share its FID with a row of WW_POINT_DETAIL_POLYGON, and that row's
            // geometry is the search area.
            Feature pointGeometryFeature = Connection.FeatureClasses["WW_POINT_DETAIL_POLYGON"].GetFeature(geomFeature.FID, true, true);

            if (geomFeature.FeatureClass.Connection.DefaultDimension == 2)
            {
                //Query based implementation in 2D for better performance
                List<long> coverFids = new List<long>();
                FeatureClass coverFeatureClass = Connection.FeatureClasses["WW_COVER"];

                QTable table = new QTable(coverFeatureClass);

                Query query = new Query();
                // Distinct lists each cover FID once. The covers are then fetched together in one
                // GetFeatures call over the collected ids.
                query.Select(new QField(table, "FID")).Distinct.From(table).
                    Where(Condition.Inside(new QField(table, "GEOM"), pointGeometryFeature.Geometry));
                foreach (Record record in query.Execute(Connection))
                {
                    long? FID = record.GetInt64(0);

                    if (FID != null)
                    {
                        coverFids.Add(FID.Value);
                    }
                }

                coverFeatureList = coverFeatureClass.GetFeatures(true, coverFids);
            }
            else
            {
                //Spatial indexed approach in 3D
                ISpatialQueryService spatialQueryService = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
                Struct spatialOperations = new Struct();
                // Only the Inside relation is used, matching the 2D condition; covers merely
                // touching the polygon are not included.
                spatialOperations.Inside = true;

                SdoRelateParameter sdoRelateParameter = new SdoRelateParameter(spatialOperations, Double.NaN, Double.NaN, "window");
                coverFeatureList = spatialQueryService.GetFeatures(Connection.FeatureClasses["WW_COVER"], pointGeometryFeature.Geometry, sdoRelateParameter);

            }

            // Both paths end in a FeatureList that is copied into an array of exactly its count,
            // so no covers gives an empty array.
            Feature[] covers = new Feature[coverFeatureList.Count];
            coverFeatureList.CopyTo(covers, 0);

            return covers;
        }
    }
}

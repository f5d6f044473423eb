/*
 * Finds the WW_POINT features whose detail polygon in WW_POINT_DETAIL_POLYGON contains a given
 * point geometry, and returns them as utility points. Two-dimensional polygon classes are searched
 * with one relational query. It joins points to polygons on FID_POINT and applies a spatial
 * Contains condition. Other dimensions go through the global spatial query service with a Contains
 * mask. They then use SQL joins built from the matching polygon FIDs. Both paths only collect
 * point FIDs into one list. A shared tail loads those features and converts them.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.SpatialQueryService;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Services;
using Autodesk.Map.IM.Tools.Delegates;
using Autodesk.Map.IM.Utilities;
using log4net;

namespace Autodesk.Map.IM.Modules.WasteWater;

public partial class FeatureRules : FeatureRulePlugIn
{
        /// <summary>
        /// Lazy, so the logger is only created the first time Value is read.
        /// </summary>
        private static readonly System.Lazy<ILog> logger = new System.Lazy<ILog>(() => LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType));

        /// <summary>
        /// Each entry has an explicit integer value, so the numbering stays fixed if entries are
        /// reordered.
        /// </summary>
        private enum DictEntries
        {
                UtilityFeature = 0,
                StartManholePoint = 1,
                EndManholePoint = 2,
                ManholePoint = 3,
                Cover = 4,
                PointDetailPolygon = 5,
        }

        /// <summary>
        /// Precondition: both WW_POINT and WW_POINT_DETAIL_POLYGON must be registered feature
        /// classes on the connection. If no polygon contains the point, the result is an empty
        /// array.
        /// </summary>
        private UtilityPoint[] FindPolygonPointDetailsForPoint(Feature pointGeomFeature)
        {
                var fids = new List<long>();
                var pointFeatureClass = Connection.FeatureClasses["WW_POINT"];
                var featureClass = Connection.FeatureClasses["WW_POINT_DETAIL_POLYGON"];

                // A class with exactly two dimensions uses the relational Contains query. Any
                // other value, including 3, takes the spatial service path.
                if (featureClass.Dimensions == 2)
                {
                        var detailPolygonQueryTable = new Data.DAL.Queries.QTable(featureClass);
                        var pointQueryTable = new Data.DAL.Queries.QTable(pointFeatureClass);
                        var fidField = new Data.DAL.Queries.QField(pointQueryTable, "FID");

                        var query = new Data.DAL.Queries.Query();
                        // Distinct keeps a point from being listed twice when several of its
                        // detail polygons contain the geometry.
                        query.Select(fidField)
                                .Distinct
                                .From(pointQueryTable, detailPolygonQueryTable)
                                .Where(fidField == new Data.DAL.Queries.QField(detailPolygonQueryTable, "FID_POINT") & 
                                        Data.DAL.Queries.Condition.Contains(new Data.DAL.Queries.QField(detailPolygonQueryTable, "GEOM"), pointGeomFeature.Geometry));
                        var records = query.Execute(Connection);
                        foreach (var record in records)
                        {
                                var fid= record.GetInt64(0);
                                // Rows whose FID reads back as null are skipped, so the list holds
                                // only real identifiers.
                                if (fid != null)
                                {
                                        fids.Add((long)fid!);
                                }
                        }
                }
                else
                {
                        // 3D
                        var service = ServiceRegistry.GlobalServices.GetService(typeof(ISpatialQueryService)) as ISpatialQueryService;
                        // Only the Contains flag is set in the mask, so the relate test matches
                        // polygons that contain the point geometry.
                        var relateMask = new Spatial_Mask.Struct();
                        relateMask.Contains = true;
                        var parameter = new SdoRelateParameter(relateMask, double.NaN, double.NaN, "window");
                        // ISpatialQueryService must be registered globally. If it is not, the
                        // as-cast yields null and this dereference throws NullReferenceException.
                        var features = service!.GetFeatures(featureClass, pointGeomFeature.Geometry, parameter);
                        // Each entry pairs a WHERE fragment over the polygon primary key (Key)
                        // with the parameters it references (Value). The loop below runs one query
                        // per entry.
                        var dictionary = Data.DAL.Extensions.BuildMultipleInConditionsEnumerable(Connection, features.FIDs, featureClass.Attributes.PrimaryKey);
                        foreach (var item in dictionary)
                        {
                                string commandText = $"SELECT distinct p.FID, p.F_CLASS_ID_ATTR, d.FID, p.FID_ATTR FROM WW_POINT_DETAIL_POLYGON d, WW_POINT p where {item.Key} AND d.FID_POINT = p.FID";
                                using (var cmd = new Command(commandText, Connection))
                                {
                                        cmd.Parameters.AddRange(item.Value);
                                        using (DataReader dataReader = cmd.ExecuteReader())
                                        {
                                                while (dataReader.Read())
                                                {
                                                        // Only column 0 (the point FID) is used; the other
                                                        // selected columns are not read.
                                                        long fid = dataReader.GetInt64(0);
                                                        fids.Add(fid);
                                                }
                                        }
                                }
                        }

                }

                // The FIDs from either path are resolved here into WW_POINT features.
                var details = pointFeatureClass.GetFeatures(true, fids);
                var detailUtilityPoints = UtilityFeatureClass.CreateUtilityFeaturesFromMixedGeomFeatures(details);
                var detailUtilityFeatures = new UtilityPoint[detailUtilityPoints.Count];
                for (int i = 0; i < detailUtilityPoints.Count; i++)
                {
                        // Each converted feature is cast to UtilityPoint. An element of any other
                        // type makes the cast throw InvalidCastException.
                        detailUtilityFeatures[i] = (UtilityPoint)detailUtilityPoints[i];
                }

                return detailUtilityFeatures;
        }
}

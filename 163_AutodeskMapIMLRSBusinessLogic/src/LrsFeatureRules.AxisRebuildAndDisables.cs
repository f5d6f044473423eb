/*
 * Rebuilds an LRS axis geometry from its segments and carries the change through to route segments
 * and assets. Both rebuild methods join each chain of axis segments into one line string, store
 * the chains as a MultiLineString on the axis and save it. UpdateAxisGeometryAssetsRoutes then
 * refreshes route segments, deletes, detaches or trims assets in a measure range according to LRS
 * settings, and recalculates line assets that start at the range end. Saves that the rules would
 * otherwise guard or recompute run inside Disable* scopes, each setting a flag on the recursion
 * context named RecursionContextName.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.Graphic;
using static Autodesk.Map.IM.Graphic.Extensions;
// using Autodesk.Map.IM.Interfaces; (no part holds it; nothing here uses it)
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.LRS.API.Tracing;
using Autodesk.Map.IM.LRS.BusinessLogic.Properties;
// using Autodesk.Map.IM.LRS.BusinessLogic.Tracing; (no part holds it; nothing here uses it)
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
// using Autodesk.Map.IM.LRS.DataModel.Versioning; (no part holds it; nothing here uses it)
using Autodesk.Map.IM.Modules.Common.API;
// using Autodesk.Map.IM.Modules.Common.Exceptions; (no part holds it; nothing here uses it)
// using Autodesk.Map.IM.Modules.Common.Settings; (no part holds it; nothing here uses it)
// using Autodesk.Map.IM.Modules.Common.Utilities.Mapscript; (no part holds it; nothing here uses it)
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.SpaceGeometry;
using Autodesk.Map.IM.Utilities;
using JetBrains.Annotations;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using Axis = Autodesk.Map.IM.LRS.DataModel.DataAccess.Axis;

using LrsInvalidOperationException = Autodesk.Map.IM.LRS.DataModel.LrsInvalidOperationException;
namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    /// <summary>
    /// Class containing feature rules for axes, segments, and events
    /// </summary>
    public partial class LrsFeatureRules : Autodesk.Map.IM.FeatureRules.FeatureRulePlugIn
    {
        /// <summary>
        /// Logger keyed on the declaring type found by reflection; being static, it is shared by
        /// every part of this partial class.
        /// </summary>
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().ReflectedType);

        /// <summary>
        /// Feature events are mapped to axis segments, non-segment events are dropped and the rest
        /// are grouped by AxisFID, so each affected axis is rebuilt and saved once; the result
        /// holds one axis per group, in group order.
        /// </summary>
        private IList<Axis> UpdateAxisGeometryAfterInsertUpdate(IList<FeatureEventArgs> eventArgs)
        {
            var axisToSegments =
                eventArgs.Select(e => AxisSegment.Get(e.Feature)).Where(a => a != null).GroupBy(a => a.AxisFID);
            var result = new List<Axis>();

            var dim3d = false;
            foreach (var g in axisToSegments)
            {
                var axisFID = g.Key;
                Axis axis;
                // An axis that cannot be loaded aborts the batch with an exception, after axes
                // earlier in the loop have already been saved.
                if (!Axis.TryGet(Connection, axisFID, out axis))
                {
                    throw new LrsInvalidOperationException(Resources.Exception_LrsFeatureRules_UpdateAxisGeometryAfterInsertUpdate_Axis0NotFound(axisFID));
                }

                var segs = axis.GetSegments();
                // A feature class with any dimension count other than 2 selects the 3D branch
                // below.
                if (axis.FeatureClass.Dimensions != 2)
                {
                    dim3d = true;
                }

                var entireAxis = new API.Axis();
                // Null segments and segments without geometry are skipped; each item of
                // entireAxis.Segments is a sequence of API segments that becomes one geometry.
                entireAxis.Segments.Add(segs.Where(x => x?.HasGeometry == true).Select(x => x.GetAPISegment()));

                var axisTolerance = Tolerance.Create(axis.Tolerance);

                // The projection is deferred and runs when the MultiLineString constructor
                // enumerates it; each chain is split into 2D or 3D line segments, cleaned up with
                // the axis tolerance and rebuilt, the 3D branch passing true to GetCleanedUp.
                var geometries = entireAxis.Segments.Select(cs =>
                {
                    if (!dim3d)
                    {
                        return cs.SelectMany(s => s.LineString.ToLineSegments2D()).GetCleanedUp(axisTolerance)
                            .BuildGeometry();
                    }

                    return cs.SelectMany(s => s.LineString.ToLineSegments3D()).GetCleanedUp(axisTolerance, true)
                        .BuildGeometry();
                });
                // OfType keeps only LineString results, so a chain whose rebuilt geometry is null
                // or of another type is dropped; with none left the axis geometry is set to null
                // rather than an empty collection.
                var multiLineString = new MultiLineString(geometries.OfType<LineString>());
                axis.Geometry = multiLineString.Count > 0 ? multiLineString : null;
                using (DisableAxisGeomPrevention())
                {
                    axis.Update();
                }
                result.Add(axis);
            }

            return result;
        }

        /// <summary>
        /// Recomputes measures and geometry of route segments against apiAxis, then saves and
        /// deletes them in one batch each; a caller-supplied subset is still filtered to segments
        /// whose AxisFID matches the axis.
        /// </summary>
        private void UpdateRouteSegments([NotNull] Axis axis, [NotNull] API.Axis apiAxis,
            IEnumerable<RouteSegment> specificRouteSegments = null)
        {
            var routeSegments = specificRouteSegments ?? axis.GetRouteSegments();
            var rsToRemove = new List<long>();
            var rsToUpdate = routeSegments.Where(rs => rs.AxisFID == axis.FID)
                .Select(rs =>
                {
                    // A false return leaves the route segment out of both batches; true with
                    // remove set queues its FID for deletion instead of an update.
                    if (!rs.UpdateRouteSegmentMeasuresAndGeometry(axis, apiAxis, out var remove))
                        return null;
                    if (remove)
                    {
                        rsToRemove.Add(rs.FID);
                        return null;
                    }

                    return rs.Feature;
                })
                .Where(f => f != null);
            // Both the route segment geometry update and its geometry-edit prevention are switched
            // off, because the new geometry comes from UpdateRouteSegmentMeasuresAndGeometry.
            using (DisableRouteSegmentGeomUpdate())
            {
                using (DisableRouteSegmentGeomPrevention())
                {
                    var fc =
                        Connection
                            .FeatureClasses
                            .Get(axis.LRS.RouteSegmentTableName);
                    fc.UpdateFeatures(rsToUpdate, true);
                    // rsToRemove fills only while UpdateFeatures enumerates the deferred
                    // rsToUpdate query, so this check must stay after that call; moved earlier it
                    // would always see an empty list.
                    if (rsToRemove.Count > 0)
                    {
                        fc.DeleteFeatures(rsToRemove);
                    }
                }
            }
        }

        /// <summary>
        /// Rebuilds the axis geometry as UpdateAxisGeometryAfterInsertUpdate does, then aligns
        /// route segments and assets with it; startMeasure and endMeasure bound the range whose
        /// assets are handled.
        /// </summary>
        private void UpdateAxisGeometryAssetsRoutes(Axis axis,
            double startMeasure,
            double endMeasure)
        {
            var dim3d = false;
            var entireAxis = new API.Axis();
            entireAxis.Segments.Add(axis.GetSegments().Where(x => x?.HasGeometry == true)
                .Select(seg => seg.GetAPISegment()));

            if (axis.FeatureClass.Dimensions != 2)
            {
                dim3d = true;
            }

            var axisTolerance = Tolerance.Create(axis.Tolerance);

            var geometries = entireAxis.Segments.Select(cs =>
            {
                if (!dim3d)
                {
                    return cs.SelectMany(s => s.LineString.ToLineSegments2D()).GetCleanedUp(axisTolerance)
                        .BuildGeometry();
                }

                return cs.SelectMany(s => s.LineString.ToLineSegments3D()).GetCleanedUp(axisTolerance, true).BuildGeometry();
            });
            var multiLineString = new MultiLineString(geometries.OfType<LineString>());
            axis.Geometry = multiLineString.Count > 0 ? multiLineString : null;
            using (DisableAxisGeomPrevention())
            {
                axis.Update();
            }

            UpdateRouteSegments(axis, entireAxis);
            // Runs after UpdateRouteSegments has saved, so route segments that update left without
            // geometry are deleted here.
            foreach (var routeSegment in axis.GetRouteSegments())
            {
                if (!routeSegment.HasGeometry)
                {
                    routeSegment.Delete();
                }
            }

            var settings = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);
            // DeleteChildAssets deletes each asset in the range and DetachChildAssets deletes only
            // its axis link; any other setting leaves the asset as it is.
            foreach (var asset in axis.GetAssets(startMeasure, endMeasure))
            {
                if (settings.AfterDeleteSegmentBehavior == AfterDeleteSegmentBehavior.DeleteChildAssets)
                {
                    asset.Delete();
                }
                else if (settings.AfterDeleteSegmentBehavior == AfterDeleteSegmentBehavior.DetachChildAssets)
                {
                    asset.AxisAsset.Delete();
                }
            }

            //Delete or move non-touching lineassets that are partially on the deleted segment
            ILineAsset parallelLocation = null;
            var lrsImd = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);
            // Strict comparisons pick line assets with either end strictly inside the range: for
            // 100 to 200, an asset from 150 to 300 is picked, while one from 50 to 250 or exactly
            // 100 to 200 is not; a null measure never matches.
            foreach (var lsa in axis.GetAssets()
                         .OfType<LineStringAsset>().Where(lsa =>
                             startMeasure < lsa.MeasureEnd && lsa.MeasureEnd < endMeasure ||
                             startMeasure < lsa.MeasureStart && lsa.MeasureStart < endMeasure))
            {
                if (lrsImd.AssetPartInSegmentRangeBehavior == AssetPartInSegmentRangeBehavior.DetachLineAsset)
                {
                    lsa.AxisAsset.Delete();
                }
                else if (lrsImd.AssetPartInSegmentRangeBehavior ==
                         AssetPartInSegmentRangeBehavior.TrimDeletedPart)
                {
                    // The asset is deleted here, and the parallel calculation and update below
                    // are skipped for it.
                    if (lsa.AsPointAsset)
                    {
                        lsa.Delete();
                        continue;
                    }

                    // The parallel line is recomputed on the rebuilt axis from the stored
                    // measures, offset and directions; .Value throws if one of these nullable
                    // values is unset, and a failed calculation aborts with an exception.
                    if (!entireAxis.TryGetParallel(lsa.MeasureStart.Value, lsa.MeasureEnd.Value, lsa.OffsetMathematical.Value,
                            out parallelLocation, lsa.DirectionStart, lsa.DirectionEnd, lsa.Dimensions))
                    {
                        throw new LrsInvalidOperationException(
                            Resources.LrsFeatureRules_SegmentFeatureDeleteAd_FailedToCalculateTheNewParallelLineForTheAsset0(
                                lsa.FID));
                    }

                    lsa.MeasureStart = parallelLocation.StartPoint.Measure;
                    lsa.DirectionStart = parallelLocation.StartPoint.Direction;
                    lsa.MeasureEnd = parallelLocation.EndPoint.Measure;
                    lsa.DirectionEnd = parallelLocation.EndPoint.Direction;
                    // The offset written back is the one at the start point of the new parallel
                    // line.
                    lsa.OffsetMathematical = parallelLocation.StartPoint.Offset;
                    lsa.Geometry = parallelLocation.Geometry;
                    // An asset whose MeasureDirection is false gets the computed geometry
                    // reversed.
                    if (!lsa.MeasureDirection)
                    {
                        lsa.Geometry.Reverse();
                    }

                    // Measure recalculation is off so the measures just set are saved as they are.
                    using (DisableAssetMeasureUpdate())
                    {
                        using (DisableAssetGeomPrevention())
                        {
                            lsa.Update(false);
                        }
                    }
                }
            }

            // Line assets whose start measure equals endMeasure are recalculated last, against the
            // rebuilt entireAxis.
            RecalculateTouchingLineAssetGeometries(axis, entireAxis, endMeasure);
        }

        /// <summary>
        /// Only assets returned by GetAssets(touchMeasure) that are LineStringAsset with
        /// MeasureStart exactly equal to touchMeasure are recalculated; a null MeasureStart never
        /// matches.
        /// </summary>
        private void RecalculateTouchingLineAssetGeometries(Axis axis, API.Axis apiAxis, double touchMeasure)
        {   
            var lazList = new List<LineStringAsset>();
            foreach (var asset in axis.GetAssets(touchMeasure))
            {   
                if (asset is LineStringAsset && ((LineStringAsset)asset).MeasureStart == touchMeasure)
                {   
                    var lsa = (LineStringAsset)asset;
                    var apiAsset = lsa.GetAPIAsset();
                    apiAsset.Behavior = LrsBehavior.Recalculate; // Force geometry recalculate.

                    // An asset that apiAxis cannot update is skipped unchanged, while a successful
                    // update that yields no geometry aborts with an exception.
                    if (!apiAxis.UpdateAsset(apiAsset))
                    {
                        continue;
                    }

                    if (apiAsset.Geometry == null)
                    {
                        throw new LrsInvalidOperationException(
                            $"Could not recalculate geometry of line asset {lsa.FID}");
                    }
                    
                    lsa.Geometry = apiAsset.Geometry;
                    // Geometry is reversed when the API marks the asset as Reversed.
                    if (apiAsset.Reversed)
                    {
                        lsa.Geometry.Reverse();
                    }

                    lazList.Add(lsa);
                }
            }

            // One UpdateFeatures call per feature class, with geometry prevention and measure
            // recalculation off so the recalculated geometries are saved unchanged.
            foreach (var fc in lazList.GroupBy(lsa => lsa.FeatureClass))
            {
                using (DisableAssetGeomPrevention())
                {
                    using (DisableAssetMeasureUpdate())
                    {
                        fc.Key.UpdateFeatures(fc.Select(lsa => lsa.Feature), true);
                    }
                }
            }
        }

        #region RecursionContext disables

        /// <summary>
        /// Each of these methods sets one flag to true on the recursion context named
        /// RecursionContextName and returns that context as IDisposable; callers in this file open
        /// them in using blocks around the saves they cover.
        /// </summary>
        public IDisposable DisableAxisAssetDataValidation()
        {
            var rc = GetRecursionContext(RecursionContextName);
            rc.SetValue(InsertAxisAssetValidateDataDisabled, true);
            return rc;
        }

        public IDisposable DisableAxisSegmentDataValidation()
        {
            var rc = GetRecursionContext(RecursionContextName);
            rc.SetValue(InsertAxisSegmentValidateDataDisabled, true);
            return rc;
        }

        public IDisposable DisableSegmentMeasureUpdate()
        {
            var rc = GetRecursionContext(RecursionContextName);
            rc.SetValue(UpdateSegmentMeasureDisabled, true);
            return rc;
        }

        public IDisposable DisableDeleteSegmentFeatureRules()
        {
            var rc = GetRecursionContext(RecursionContextName);
            rc.SetValue(DeleteSegmentFeatureRulesDisabled, true);
            return rc;
        }

        public IDisposable DisableAssetMeasureUpdate()
        {
            var rc = GetRecursionContext(RecursionContextName);
            rc.SetValue(UpdateAssetMeasureDisabled, true);
            return rc;
        }

        /// <summary>
        /// Opened around each axis save in this file.
        /// </summary>
        public IDisposable DisableAxisGeomPrevention()
        {
            var rc = GetRecursionContext(RecursionContextName);
            rc.SetValue(AxisFeaturePreventGeomEditDisabled, true);
            return rc;
        }

        /// <summary>
        /// Opened together with DisableRouteSegmentGeomPrevention around the route segment batch.
        /// </summary>
        public IDisposable DisableRouteSegmentGeomUpdate()
        {
            var rc = GetRecursionContext(RecursionContextName);
            rc.SetValue(RouteSegmentGeomUpdateDisabled, true);
            return rc;
        }

        public IDisposable DisableRouteSegmentGeomPrevention()
        {
            var rc = GetRecursionContext(RecursionContextName);
            rc.SetValue(RouteSegmentFeaturePreventGeomEditDisabled, true);
            return rc;
        }

        /// <summary>
        /// Opened around each asset update in this file, alongside DisableAssetMeasureUpdate.
        /// </summary>
        public IDisposable DisableAssetGeomPrevention()
        {
            var rc = GetRecursionContext(RecursionContextName);
            rc.SetValue(AssetFeaturePreventGeomEditDisabled, true);
            return rc;
        }

        public IDisposable DisableDeleteAxisSegmentFeatureRules()
        {
            var rc = GetRecursionContext(RecursionContextName);
            rc.SetValue(DeleteAxisSegmentFeatureRulesDisabled, true);
            return rc;
        }

        #endregion RecursionContext disables
    }
}

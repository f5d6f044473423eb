/*
 * Keeps axis segment measures consistent when a segment is edited, using two feature rules that
 * run before and after the update. The before-update rule groups edited segments by axis and
 * compares each one with its stored copy. Depending on the all-users LRS setting, it either
 * rejects a non-increasing measure range or shifts the unedited end so the segment keeps its
 * original length. It then attaches a MeasureUpdateInfo to each event. In recalculate mode, the
 * after-update rule renumbers the segments that follow each edited one and updates the assets
 * along that span. It then writes the changed segment features and refreshes the route segments of
 * the axis.
 */
using LrsInvalidOperationException = Autodesk.Map.IM.LRS.DataModel.LrsInvalidOperationException;
namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    using Autodesk.Map.IM.Data;
    using Autodesk.Map.IM.Events;
    using Autodesk.Map.IM.FeatureRules;
    using Autodesk.Map.IM.LRS.API;
    using Autodesk.Map.IM.LRS.DataModel;
    using Autodesk.Map.IM.LRS.DataModel.DataAccess;
    using Autodesk.Map.IM.PlaneGeometry;
    using Autodesk.Map.IM.Settings;
    using Autodesk.Map.IM.Tools.Extensions;
    using JetBrains.Annotations;
    using log4net;
    using System.Linq;
    using Axis = Autodesk.Map.IM.LRS.DataModel.DataAccess.Axis;

    /// <summary>
    /// Contains feature rule plugins for LRS
    /// </summary>
    public partial class LrsFeatureRules : FeatureRulePlugIn
    {
        /// <summary>
        /// Recalculates measures along the axis when a change was made to an existing axis segment.
        /// </summary>
        /// <param name="eventArgs">Event arguments</param>
        /// <param name="parameters">Optional list of rule parameters not in use</param>
        [BeforeInsertUpdateFeatureRuleDef(30, "LrsAxisSegmentFeature_UpdateMeasure_BU", "FeatureRuleDescription_AxisSegmentFeatureUpdateMeasure_BUAU", RuleTriggerEvent.BeforeUpdate, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void AxisSegmentFeatureUpdateSegmentMeasureBu(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Each rule returns at once while the recursion context flag
            // UpdateSegmentMeasureDisabled is set. This lets measure recalculation be turned off
            // for nested updates.
            using (var context = GetRecursionContext(RecursionContextName))
            {
                bool dontUpdateMeasure = context.GetValue<bool>(UpdateSegmentMeasureDisabled);
                if (dontUpdateMeasure)
                    return;
            }
            // Grouping by the FID_AXIS value means each axis is fetched once, however many of its
            // segments are in the batch.
            var featuresGrouped = eventArgs.GroupBy(x => x.Feature.Attributes.Get("FID_AXIS").ValueLong);
            foreach (var fgroup in featuresGrouped)
            {
                var longFID = fgroup.Key;

                // An axis that cannot be loaded is logged and skipped. The rest of the batch still
                // gets processed.
                if (!Axis.TryGet(Connection, longFID, out var axis))
                {
                    Log.WarnFormat("Failed to fetch axis {0}", longFID);
                    continue;
                }

                // AxisInfo holds every segment of the axis as API segments and is shared by all
                // MeasureUpdateInfo objects of this group.
                var allSegsForAxis = axis.GetSegments().Select(s => s.GetAPISegment()).ToList();
                var axInfo = new AxisInfo(axis, allSegsForAxis, null);

                var lrsSettings = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);

                foreach (var feature in fgroup)
                {

                    // axisSegment wraps the feature being edited, with its new values.
                    // origSegment, fetched by FID from the connection, holds the stored values
                    // before this update.
                    if (!AxisSegment.TryGet(feature.Feature, out var axisSegment))
                        throw new DataModel.LrsInvalidOperationException(Properties.Resources.Exception_FailedToCreateSegmentWrapper);

                    var measureStartAttribute = feature.Feature.Attributes.Get("MEASURE_START");
                    var measureEndAttribute = feature.Feature.Attributes.Get("MEASURE_END");
                    // Only the Modified flags decide which measure the user changed. An attribute
                    // set to its old value still counts as changed.
                    bool measureStartUpdated = measureStartAttribute.Modified;
                    bool measureEndUpdated = measureEndAttribute.Modified;

                    if (!AxisSegment.TryGet(Connection, feature.Feature.FID, out var origSegment))
                        throw new DataModel.LrsInvalidOperationException(Properties.Resources.Exception_FailedToCreateSegmentWrapper);

                    double? origStart = null;
                    double? origEnd = null;

                    if (measureStartUpdated || measureEndUpdated)
                    {
                        double measureStart = measureStartAttribute.ValueDouble;
                        double measureEnd = measureEndAttribute.ValueDouble;

                        // In keep mode the segment must keep a positive length. For example, start
                        // 10 with end 10, or any end within the tolerance of the first axis
                        // segment, is rejected.
                        if (lrsSettings.AfterMeasureChangedBehavior == AfterMeasureChangedBehavior.KeepFollowingMeasures)
                        {
                            //Check if end is smaller than start..
                            if (measureEnd < measureStart || (allSegsForAxis[0].Tolerance.AreEqual(measureEnd, measureStart)))
                                throw new API.LrsInvalidOperationException(Properties.Resources.Exception_SegmentsEndMeasureBiggerThanStartMeasure);
                        }

                        // origStart and origEnd stay null for an end that was not edited, so
                        // MeasureUpdateInfo can tell edited ends from untouched ones.
                        if (measureStartUpdated)
                            origStart = origSegment.MeasureStart.Value;
                        if (measureEndUpdated)
                            origEnd = origSegment.MeasureEnd.Value;

                        // In recalculate mode, a segment whose start or end alone was edited is
                        // shifted as a whole. For example, a stored range of 10..25 gives diff 15,
                        // and a new start of 12 moves the end to 27. If both ends were edited, the
                        // new values are kept as they are.
                        if (lrsSettings.AfterMeasureChangedBehavior == AfterMeasureChangedBehavior.RecalculateFollowingMeasures)
                        {
                            var diff = origSegment.MeasureEnd - origSegment.MeasureStart;

                            if (measureStartUpdated && !measureEndUpdated)
                                axisSegment.MeasureEnd = axisSegment.MeasureStart + diff;
                            else if (!measureStartUpdated && measureEndUpdated)
                                axisSegment.MeasureStart = axisSegment.MeasureEnd - diff;
                        }
                    }

                    // The stored start and end are passed along with the edited-end values and
                    // attached to the event through SetValue.
                    var updatedInfo = new MeasureUpdateInfo(origStart, origEnd, origSegment.MeasureStart, origSegment.MeasureEnd) { AxisInfo = axInfo };
                    feature.SetValue(updatedInfo);
                }
            }
        }

        /// <summary>
        /// Recalculates measures along the axis when an axis segment was updated.
        /// </summary>
        /// <param name="eventArgs">Event arguments</param>
        /// <param name="parameters">Optional list of rule parameters not in use</param>
        [AfterInsertUpdateFeatureRuleDef(150, "LrsAxisSegmentFeature_UpdateMeasure_AI", "FeatureRuleDescription_AxisSegmentFeatureUpdateMeasure_AI", RuleTriggerEvent.AfterUpdate, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void AxisSegmentFeatureUpdateMeasureAi([NotNull] FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            using (var context = GetRecursionContext(RecursionContextName))
            {
                bool dontUpdateMeasure = context.GetValue<bool>(UpdateSegmentMeasureDisabled);
                if (dontUpdateMeasure)
                    return;
            }
            var lrsSettings = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);

            // Following measures are recalculated only in RecalculateFollowingMeasures mode. In
            // other modes this rule does nothing.
            if (lrsSettings.AfterMeasureChangedBehavior == AfterMeasureChangedBehavior.RecalculateFollowingMeasures)
            {
                var featuresGrouped = eventArgs.GroupBy(x => x.Feature.Attributes.Get("FID_AXIS").ValueLong);

                foreach (var fgroup in featuresGrouped)
                {
                    // Segments are sorted by descending start, so Last() is the edited segment
                    // nearest the axis start. Its start marks where renumbering begins.
                    var updated = fgroup.Select(a => AxisSegment.Get(a.Feature)).Where(a => a != null).OrderByDescending(a => a.MeasureStart).ToList();
                    var origStart = updated.Last().MeasureStart;
                    var longFID = fgroup.Key;

                    if (!Axis.TryGet(Connection, longFID, out var axis))
                    {
                        Log.WarnFormat("Failed to fetch axis {0}", longFID);
                        continue;
                    }

                    //Take all segments from frozen segment to end.
                    var tmpGraph = new API.Axis(true, null);
                    // Only segments from origStart onward go into the working graph. Segments
                    // before that point cannot be affected by the edits.
                    tmpGraph.Segments.Add(axis.GetSegments(origStart.Value).Select(seg => seg.GetAPISegment()));
                    tmpGraph.Segments.ReSortItems(true);

                    foreach (var updSeg in updated)
                    {
                        // segs begins with the edited segment and continues through the segments
                        // that GetAllSegments returns after it.
                        var segs = tmpGraph.Segments.GetAllSegments(updSeg.SegmentFID, true).ToList();

                        if (!segs.Any())
                            continue;

                        // The span is captured before renumbering, so UpdateAssets receives the
                        // old start and end measures.
                        var start = segs.First().MeasureStart;
                        var end = segs.Last().MeasureEnd;

                        // The edited segment keeps its own values. Each segment after it is
                        // renumbered by UpdateMeasures, starting from the edited segment's end
                        // measure.
                        segs.Skip(1).UpdateMeasures(updSeg.MeasureEnd.Value);

                        // Asset geometry is updated only for the edited segment nearest the axis
                        // start, using the graph built from its segment run.
                        if (ReferenceEquals(updSeg, updated.Last()))
                        {
                            var lastGraph = new API.Axis(true, null);
                            lastGraph.Segments.Add(segs);

                            //Set geometry for all line assets that have ending measure less than last segment
                            UpdateAssets(axis, lastGraph, start.Value.Value, end.Value.Value);

                            //Calculate geometries for all point and line assets that touch last segment end measure
                            RecalculateTouchingLineAssetGeometries(axis, lastGraph, updSeg.MeasureEnd.Value);
                        }
                    }

                    // Measures and direction are copied back to the underlying data segments only
                    // where they differ. MeasureDirection is true when the API segment is not
                    // reversed.
                    tmpGraph.Segments.SelectMany(s => s).ForEach(s =>
                    {
                        if (s.TryGetDataSegment(out var dataSeg))
                        {
                            if (dataSeg.MeasureStart != s.MeasureStart)
                                dataSeg.MeasureStart = s.MeasureStart.Value;
                            if (dataSeg.MeasureEnd != s.MeasureEnd)
                                dataSeg.MeasureEnd = s.MeasureEnd.Value;
                            if (dataSeg.MeasureDirection != !s.Reversed)
                                dataSeg.MeasureDirection = !s.Reversed;
                        }
                    });

                    // The feature class comes from the axis segment table named by the axis's LRS.
                    var axSegFc = Connection.FeatureClasses.Get(axis.LRS.AxisSegmentTableName);

                    // Only modified segment features are written, inside the scope from
                    // DisableSegmentMeasureUpdate. The using block closes that scope even if
                    // UpdateFeatures throws.
                    using (DisableSegmentMeasureUpdate())
                    {
                        axSegFc.UpdateFeatures(tmpGraph.Segments.SelectMany(s => s).Select(s => s.TryGetDataSegment(out var dataSeg) ? dataSeg.AxisSegment.Feature : null).Where(f => f.Modified), false);
                    }

                    //recalculate route measures.
                    tmpGraph.Segments.Add(axis.GetSegments(0, origStart.Value).Select(seg => seg.GetAPISegment()));
                    // Before this call, the segments from measure 0 up to origStart were added to
                    // tmpGraph, so the route segment update sees the whole axis.
                    UpdateRouteSegments(axis, tmpGraph);
                }
            }
        }
    }
}

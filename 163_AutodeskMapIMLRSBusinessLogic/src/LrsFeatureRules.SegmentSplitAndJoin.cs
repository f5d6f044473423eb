using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
// using Autodesk.Map.IM.Data.UnitSupport.API; (no part holds it; nothing here uses it)
// using Autodesk.Map.IM.Data.UnitSupport.ValueTypes; (no part holds it; nothing here uses it)
// using Autodesk.Map.IM.Data.Utilities.API; (no part holds it; nothing here uses it)
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
// using Autodesk.Map.IM.LRS.BusinessLogic.Framework; (no part holds it; nothing here uses it)
// using Autodesk.Map.IM.LRS.BusinessLogic.MeasureFeatureRules; (no part holds it; nothing here uses it)
using Autodesk.Map.IM.Modules.Common.API;
// using Autodesk.Map.IM.Modules.Common.API.Events; (no part holds it; nothing here uses it)
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.SpaceGeometry;
// using Autodesk.Map.IM.SpaceGeometry.Algorithms.TransformationComponentBased; (no part holds it; nothing here uses it)
// using Autodesk.Map.IM.Tools.Utilities.API; (no part holds it; nothing here uses it)
using JetBrains.Annotations;
using DataAccess = Autodesk.Map.IM.LRS.DataModel.DataAccess;
// using Display = Autodesk.Map.IM.Graphic.API.Display; (no part holds it; nothing here uses it)

using LrsInvalidOperationException = Autodesk.Map.IM.LRS.DataModel.LrsInvalidOperationException;
using Segment = Autodesk.Map.IM.LRS.DataModel.DataAccess.Segment;
namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    /// <summary>
    /// Feature rules that keep the linear referencing segments, axes and measures consistent.
    /// </summary>
    public partial class LrsFeatureRules : FeatureRulePlugIn
    {        
        /// <summary>
        /// Recalculates the route segments of axes whose segment geometries changed.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        /// <param name="parameters">The parameters.</param>
        [AfterInsertUpdateFeatureRuleDef(150, "LrsSegmentFeatureGeometry_UpdateRouteSegmentGeometry_AIU", "FeatureRuleDescription_SegmentFeatureGeometry_UpdateRouteSegment", RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void SegmentFeatureGeometryUpdateRouteSegmentGeometryAiu(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // Get all relevant data for for the trigger
            var axisInfos = eventArgs.Select(arg =>
                                                 {
                                                     AxisInfo info;
                                                     arg.TryGetValue(out info);
                                                     return info;
                                                 })
                                     .Where(a => a != null).Distinct();

            // Distinct keeps an axis reported by several event args from being rebuilt and
            // recalculated more than once in the same batch.
            foreach (var info in axisInfos)
            {
                // create a new axis with the axis 
                var axis = new API.Axis(true);
                // The temporary axis keeps the original segment order and only swaps in the
                // modified version where one exists, so the route segments are recalculated
                // against the axis as it looks after the edit.
                foreach (var seg in info.OriginalSegments)
                {
                    if (info.ModifiedSegmentsDictionary.ContainsKey(seg.ID))
                    {
                        axis.Segments.Add(info.ModifiedSegmentsDictionary[seg.ID]);
                    }
                    else
                    {
                        axis.Segments.Add(seg);
                    }
                }

                // The stored axis and the rebuilt in-memory axis are passed together, so the route
                // segments can be updated from the new segment geometry.
                UpdateRouteSegments(info.Axis, axis);
            }

        }
        /// <summary>
        /// Collects the segments and axes of a segment feature that is about to be split.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        /// <param name="parameters">The parameters.</param>
        [BeforeDeleteFeatureRuleDef(70, "LrsSegmentFeature_SplitSegments_BD", "FeatureRuleDescription_SegmentFeature_DeleteSegmentSplit", "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void SegmentFeatureSplitSegmentsBd(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Lets do stuff only where needed. It should be fine if it is done on not switched-off changes.
            var datas = eventArgs.Where(args => args.IsPartOfSplit);
            // Nothing is collected when no deleted feature belongs to a split, so ordinary deletes
            // leave no split data behind.
            if (!datas.Any())
            {
                return;
            }
            foreach (var fidCancelEventArgs in datas)
            {
                // Axes are cached per feature, so one axis read from the data source serves all of
                // that feature's segments.
                var axisLookup = new Dictionary<long, DataAccess.Axis>();
                var segments = new List<Segment>();
                var seg = fidCancelEventArgs.FeatureClass.GetFeature(fidCancelEventArgs.FID);
                // One geometry feature can carry one segment per axis it belongs to, so every one
                // is collected and checked.
                foreach (var s in Segment.Get(seg))
                {
                    segments.Add(s);
                    DataAccess.Axis ax;
                    if (!axisLookup.TryGetValue(s.AxisFID, out ax))
                    {
                        ax = s.GetAxis();
                        axisLookup.Add(ax.FID, ax);
                    }

                    // if assets are above this measure range, user can't delete it
                    if (ax.GetAxisAssetFIDsBetween(s.MeasureStart, s.MeasureEnd).Any()
                        || ax.GetAxisAssetFIDsEnclosing(s.MeasureStart, s.MeasureEnd).Any())
                    {
                        // Throwing here cancels the whole split before anything is deleted,
                        // because redistributing measures would move assets placed on this range.
                        throw new LrsInvalidOperationException(Properties.Resources.Exception_LrsFeatureRules_SplittingSegmentWithAssetsNotSupported);
                    }
                }

                var data = new SegmentSplitData(segments, axisLookup);
                // This key must match the one read by the after-delete split rule, or the new
                // pieces get no axis segments.
                fidCancelEventArgs.SetValue("LrsSegmentFeature_SplitSegments_BD", data);

            }
        }
        /// <summary>
        /// Creates the axis segments for the features created by a split and distributes the measures.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        /// <param name="parameters">The parameters.</param>
        [AfterDeleteFeatureRuleDef(135, "LrsSegmentFeature_SplitSegments_AD", "FeatureRuleDescription_SegmentFeature_DeleteSegmentSplit", "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void SegmentFeatureSplitSegmentsAd(FidEventArgs[] eventArgs, params string[] parameters)
        {
            SegmentSplitData data = null;
            foreach (var fidEventArgs in eventArgs)
            {
                // The data is only present when the before-delete rule ran for this feature, so
                // deletes outside a split are skipped.
                if (!fidEventArgs.IsPartOfSplit || !fidEventArgs.TryGetValue("LrsSegmentFeature_SplitSegments_BD", out data))
                {
                    continue;
                }

                var segs = data.Segments;
                var axisDictionary = data.Axes;
                foreach (var segment in segs)
                {
                    DataAccess.Axis axis;
                    // Every segment's axis was cached before the delete, so a miss means the
                    // collected data does not match.
                    if (!axisDictionary.TryGetValue(segment.AxisFID, out axis))
                    {
                        throw new LrsInvalidOperationException(Properties.Resources.Exception_LrsFeatureRules_AxisNotFound(segment.AxisFID));
                    }

                    // The original segment is the reference geometry that each new piece's end
                    // point is projected onto to find its measure.
                    var rangeToRepair = segment.GetAPISegment();

                    // The projection is lazy, so the wrapper segments are only created when the
                    // temporary axis enumerates them.
                    var newSegments = fidEventArgs.SplitEventArgs.NewFeatures
                                                  .Select(f =>
                                                              {
                                                                  AxisSegment axisSeg = AxisSegment.CreateNew(axis.LRS);
                                                                  axisSeg.AxisFID = axis.FID;
                                                                  Segment axSegment;
                                                                  if (!Segment.TryGet(f, axisSeg, out axSegment))
                                                                  {
                                                                      throw new LrsInvalidOperationException(Properties.Resources.Exception_FailedToCreateSegmentWrapper);
                                                                  }

                                                                  return axSegment.GetAPISegment();
                                                              });

                    var newSegAxis = new API.Axis(false);
                    newSegAxis.Segments.Add(newSegments);

                    // The temporary axis groups segments into connected chains, so more than one
                    // chain means the new features do not form a single continuous line.
                    if (newSegAxis.Segments.Count != 1)
                    {
                        throw new LrsInvalidOperationException(Properties.Resources.Exception_TriedToAddInconsecutiveFeaturesInSplit(segment.FIDGeom));
                    }

                    // order by measure
                    var segs2 = newSegAxis.Segments.SelectMany(s => s);
                    // Pieces are reversed for a descending segment so the loop always walks from
                    // the segment's measure start toward its measure end.
                    var allSegments = (segment.MeasureDirection ? segs2 : segs2.Reverse()).ToList();

                    /* measure calc */
                    DoubleWithTolerance measure = segment.MeasureStart;
                    foreach (var seg in allSegments)
                    {
                        /* find the end of the measure range. we do not allow the segment to change it's measure start anyways */
                        IPointInfo info = null;
                        // The end of each piece in the measure direction gives its end measure.
                        // For a segment measured 0 to 100 that is split at a point projecting to
                        // 40, the pieces get 0 to 40 and 40 to 100.
                        if (segment.MeasureDirection)
                        {
                            if (!rangeToRepair.GetMeasureAndOffset(seg.End, out info))
                            {
                                throw new LrsInvalidOperationException(Properties.Resources.Exception_FailedToGetPointOnSegmentSplitOperation(seg.End.ToString(), segment.FIDGeom));
                            }
                        }
                        else if (!rangeToRepair.GetMeasureAndOffset(seg.Start, out info))
                        {
                            throw new LrsInvalidOperationException(Properties.Resources.Exception_FailedToGetPointOnSegmentSplitOperation(seg.Start.ToString(), segment.FIDGeom));
                        }

                        Segment updateSegment;
                        if (!seg.TryGetDataSegment(out updateSegment))
                        {
                            throw new LrsInvalidOperationException(Properties.Resources.Exception_FailedToGetSegmentFeatureInSplitOperation(segment.FIDGeom));
                        }

                        // Each piece inherits the direction of the segment it replaces, so
                        // measures keep running the same way along the axis.
                        updateSegment.MeasureDirection = segment.MeasureDirection;
                        updateSegment.MeasureStart = measure;
                        updateSegment.MeasureEnd = info.Measure;

                        // Each piece starts where the previous one ended, which keeps the range
                        // gapless and leaves the overall start measure unchanged.
                        measure = info.Measure;
                        /* measure calc end */
                        // Insert - caching & repairing is done in feature rules and off-switchable
                        using (DisableSegmentMeasureUpdate())
                        using (DisableAxisSegmentDataValidation())
                        {
                            // Measure updates and validation are switched off during the insert
                            // because the measures were already set above and repair runs in the
                            // feature rules.
                            updateSegment.AxisSegment.Insert();
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Collects the segments and axes of the features that are about to be joined.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        /// <param name="parameters">The parameters.</param>
        [BeforeInsertUpdateFeatureRuleDef(30, "LrsSegmentFeature_JoinSegments_BI", "FeatureRuleDescription_SegmentFeature_InsertSegmentJoin", RuleTriggerEvent.BeforeInsert, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void SegmentFeatureJoinSegmentsBi(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var feature in eventArgs)
            {
                if (!feature.IsPartOfJoin)
                {
                    continue;
                }
                var segmentDictionary = new Dictionary<long, DataAccess.Segment>();
                var axisDictionary = new Dictionary<long, AxisSegmentInfoNullable>();
                var segmentsWithoutAxis = new List<Feature>();

                FeatureList oldFeatures = feature.JoinEventArgs.OldFeatures;

                Segment firstSegment = null;
                var axisSegmentInfos = new List<AxisSegmentInfoNullable>();
                foreach (var oldFeature in oldFeatures)
                {
                    var segments = Segment.Get(oldFeature);
                    // A joined feature that belongs to no axis is set aside instead of rejected,
                    // so unassigned lines can still take part in a join.
                    bool noAxisAssigned = segments.Count() == 0;

                    if (noAxisAssigned)
                    {
                        segmentsWithoutAxis.Add(oldFeature);
                        continue;
                    }
                    foreach (var segment in segments)
                    {
                        DataAccess.Axis axis = segment.GetAxis();

                        if (axis == null)
                        {
                            throw new LrsInvalidOperationException(Properties.Resources.Exception_InvalidDataFoundNoAxisAssignedToSegmentFeature(segment.FID,
                                                                                                                           segment
                                                                                                                               .FeatureClass.
                                                                                                                               ID));
                        }
                        // if assets are above this measure range, user can't join it
                        if (axis.GetAxisAssetFIDsBetween(segment.MeasureStart, segment.MeasureEnd).Any()
                            || axis.GetAxisAssetFIDsEnclosing(segment.MeasureStart, segment.MeasureEnd).Any())
                        {
                            // Throwing here cancels the join before the new feature is inserted,
                            // because recalculating measures would shift assets on this range.
                            throw new LrsInvalidOperationException(Properties.Resources.Exception_LrsFeatureRules_JoiningSegmentsWithAssetsNotSupported);
                        }

                        // Gets the range of the mergable segment that is NOT changed by join to apply it to the hidden segment later.
                        if (firstSegment == null)
                        {
                            firstSegment = segment;
                            var item = new AxisSegmentInfoNullable(axis, axis.GetMeasureStart(),
                                                                    axis.GetMeasureEnd());
                            axisSegmentInfos.Add(item);
                        }
                        else if (segment.FID == firstSegment.FID)
                        {
                            var item = new AxisSegmentInfoNullable(axis, axis.GetMeasureStart(),
                                                                    axis.GetMeasureEnd());
                            axisSegmentInfos.Add(item);
                        }
                        else
                        {
                            // Keyed by geometry FID, so a second segment of the same feature on
                            // another axis keeps the entry already stored for that feature.
                            if (!segmentDictionary.ContainsKey(segment.FIDGeom.Value))
                            {
                                segmentDictionary.Add(segment.FIDGeom.Value, segment);
                            }

                            if (axisDictionary.ContainsKey(segment.AxisFID) == false)
                            {
                                var item = new AxisSegmentInfoNullable(axis, axis.GetMeasureStart(),
                                                                    axis.GetMeasureEnd());
                                axisDictionary.Add(axis.FID, item);
                            }
                        }
                    }
                }

                // When none of the joined features had an axis, no join info is stored and the
                // after-insert rule does nothing for this feature.
                if (firstSegment != null)
                {
                    var joinInfo = new JoinInfo(segmentDictionary, axisDictionary, segmentsWithoutAxis, firstSegment,
                                                axisSegmentInfos);
                    feature.SetValue(joinInfo);
                }
            }
        }


        /// <summary>
        /// Inserts the axis segments for a joined feature and recalculates the measures of the affected axes.
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        /// <param name="parameters">The parameters.</param>
        [AfterInsertUpdateFeatureRuleDef(150, "LrsSegmentFeature_JoinSegments_AI", "FeatureRuleDescription_SegmentFeature_InsertSegmentJoin", RuleTriggerEvent.AfterInsert, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void SegmentFeatureJoinSegmentsAi(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var feature in eventArgs)
            {
                JoinInfo jdata;
                // Join info only exists when the before-insert rule found at least one axis
                // segment, so other inserts are skipped.
                if (!feature.IsPartOfJoin || !feature.TryGetValue(out jdata))
                {
                    continue;
                }
                foreach (var axisInfo in jdata.FirstFoundSegmentAxes)
                {
                    var axis = axisInfo.Axis;

                    var lrs = axis.LRS;

                    // insert a new hidden LrsSegmentFeature
                    var axisSegment = AxisSegment.CreateNew(lrs);
                    if (axisSegment == null)
                    {
                        throw new LrsInvalidOperationException(Properties.Resources.Exception_LrsFeatureRules_SegmentFeatureJoinSegmentsAi_Failed_to_create_axis_segment_feature);
                    }
                    axisSegment.AxisFID = axis.FID;

                    Segment segment;
                    // This links the newly inserted joined geometry to a fresh axis segment on the
                    // same axis as the first old segment.
                    Segment.TryGet(feature.Feature, axisSegment, out segment); // add data segment to axissegment wrapper

                    var axisNew = new API.Axis(true);
                    var segments = new Dictionary<long, DataAccess.Segment>();

                    bool done = false;
                    // Only segments from the first old segment's measure start onward are loaded,
                    // because the range before that point is not touched by the join.
                    foreach (var seg in axis.GetSegments(jdata.FirstFoundSegment.MeasureStart.Value, null))
                    {
                        // The new segment goes in just ahead of the first loaded segment that
                        // starts beyond the old start measure, which keeps the axis in measure
                        // order.
                        if (seg.MeasureStart > jdata.FirstFoundSegment.MeasureStart)
                        {
                            // wait until we reach the "left-most" position to insert this one
                            if (!done) // just do it once
                            {
                                axisNew.Segments.Add(segment.GetAPISegment(true));
                                done = true;
                            }
                        }

                        axisNew.Segments.Add(seg.GetAPISegment());
                        segments.Add(seg.FIDGeom.Value, seg);
                    }

                    // If no loaded segment starts beyond the old start, the new segment is the
                    // last one and is appended.
                    if (!done)
                    {
                        axisNew.Segments.Add(segment.GetAPISegment(true));
                        done = true;
                    }

                    // recalculate measures, starting at the given measure
                    ICollection<LRSApiException> exceptions;
                    // Measures are recalculated from the old first segment's start, so the joined
                    // segment takes over that start and everything after it shifts along.
                    axisNew.RecalculateMeasure(out exceptions, jdata.FirstFoundSegment.MeasureStart.Value, true, true);

                    // Hack to recalculate the new segment's measure after updating the other's segment (internal join)
                    DoubleWithTolerance newMeasureEnd = default(DoubleWithTolerance);
                    bool newIsSet = false;
                    foreach (var newSegment in axisNew.Segments.SelectMany(cs => cs))
                    {
                        // The recalculated measures and direction are copied back onto the data
                        // segment, because the API axis only changed its in-memory copies.
                        if (newSegment.ID == segment.FIDGeom)
                        {
                            if (newSegment.MeasureStart.HasValue)
                            {
                                segment.MeasureStart = newSegment.MeasureStart.Value;
                            }
                            if (newSegment.MeasureEnd.HasValue)
                            {
                                segment.MeasureEnd = newSegment.MeasureEnd.Value;
                            }

                            // The new end is kept so the next segment on the axis can be set to
                            // start exactly where the joined segment now ends.
                            newMeasureEnd = newSegment.MeasureEnd.Value;
                            newIsSet = true;
                            segment.MeasureDirection = !newSegment.Reversed;
                            break;
                        }
                    }

                    // if setting is enabled update dependent data
                    var setting = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);

                    // The following segment is only adjusted when the setting asks for repair, and
                    // its update fires its own event.
                    if (setting.AfterMeasureChangedBehavior == AfterMeasureChangedBehavior.KeepFollowingMeasures)
                    {
                        long segmentFID = 0;
                        if (axis.GetFollowingSegmentFID(jdata.FirstFoundSegment.MeasureStart.Value, out segmentFID))
                        {
                            foreach (var aSeg in AxisSegment.GetWithSegment(Connection, segmentFID))
                            {
                                if (newIsSet)
                                {
                                    aSeg.MeasureStart = newMeasureEnd;
                                    aSeg.Update(); // this will fire an event.
                                }
                            }
                        }
                    }

                    // updating events are disabled algoritm - repair done by Lrs.cs/LrsFeatureRules.cs
                    using (DisableSegmentMeasureUpdate())
                    using (DisableAxisSegmentDataValidation())
                    {
                        // The insert happens after the measures are set, with automatic measure
                        // update and validation switched off so they are not recomputed here.
                        segment.AxisSegment.Insert();
                    }


                    // repair - fires geometry recalculation (only once!)
                    UpdateAxisGeometryAfterInsertUpdate
                        (
                            axis.GetAxisSegments(null, null).Select(axs => new FeatureEventArgs(axs.Feature)).ToList());
                }
            }
        }

        /// <summary>
        /// Called when deleting a segment
        /// </summary>
        /// <param name="eventArgs">The event args.</param>
        /// <param name="parameters">The parameters.</param>
        [BeforeDeleteFeatureRuleDef(70, "LrsSegmentFeature_Delete_BD", "FeatureRuleDescription_SegmentFeature_DeleteSegment", "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void SegmentFeatureDeleteBd(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // A caller can set this flag in the recursion context to skip the delete bookkeeping,
            // for example while it removes segments itself.
            using (var context = GetRecursionContext(RecursionContextName))
            {
                bool bReturn = context.GetValue<bool>(DeleteSegmentFeatureRulesDisabled);

                if (bReturn == true)
                {
                    return;
                }
            }

            foreach (var feature in eventArgs)
            {
                // Split and join deletes are handled by their own rules, so recording them here
                // would repair the same range twice.
                if (feature.IsPartOfSplit || feature.IsPartOfJoin)
                {
                    continue;
                }

                var list = new List<AxisSegmentInfo>();
                foreach (var segment in Segment.Get(feature.FeatureClass.GetFeature(feature.FID)))
                {
                    DataAccess.Axis axis = segment.GetAxis();

                    if (axis == null)
                    {
                        // A segment without an axis means inconsistent data, and the delete is
                        // cancelled instead of leaving a measure range unaccounted for.
                        throw new LrsInvalidOperationException(Properties.Resources.Exception_InvalidDataFoundNoAxisAssignedToSegmentFeature(segment.FID,
                                                                                                                        segment.FeatureClass.ID));
                    }

                    // The segment's own measure range is captured now because it can no longer be
                    // read once the feature is deleted.
                    var item = new AxisSegmentInfo(axis, segment.MeasureStart,
                                                        segment.MeasureEnd);
                    list.Add(item);
                }

                // The list is stored on the event args so a later delete rule can repair the
                // affected axes.
                feature.SetValue(list);
            }
        }
    }
}

/*
 * Recomputes linear referencing measures for segments newly attached to an axis and writes the
 * results back to their data records. The new segments are loaded per feature class and combined
 * with the axis segments the axis reports for their start and end points. Together they form a
 * graph inside a temporary API axis. The LRS setting AfterMeasureChangedBehavior then decides two
 * things: whether runs without end measures are anchored to the nearest existing neighbours, or
 * whether each run keeps its original start measure. After recalculation, runs that run backwards
 * between existing and new parts are shifted forward. Overlaps, changed existing measures and
 * missing measures raise LrsInvalidOperationException before any measure is written back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.LRS.API.Tracing;
using Autodesk.Map.IM.LRS.BusinessLogic.Properties;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.FeatureRules;

using Axis = Autodesk.Map.IM.LRS.DataModel.DataAccess.Axis;
using ApiAxis = Autodesk.Map.IM.LRS.API.Axis;
using SegmentID = System.Int64;
using FeatureID = System.Int64;

using LrsInvalidOperationException = Autodesk.Map.IM.LRS.DataModel.LrsInvalidOperationException;
using Segment = Autodesk.Map.IM.LRS.DataModel.DataAccess.Segment;
namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    public partial class LrsFeatureRules : FeatureRulePlugIn
    {
        /// <summary>
        /// Handle the segment change measure after change.
        /// </summary>
        private void UpdateSegmentMeasures(Axis axis, List<AxisSegment> newAxisSegments)
        {
            // Starts empty and is extended lazily with one projected sequence per feature class,
            // so nothing is fetched or converted until the ToList below.
            IEnumerable<Segment> newSegments =
               Enumerable.Empty<Segment>();
            // Grouping by segment feature class lets each class load all its needed features in
            // one GetFeatures call.
            foreach (IGrouping<long, AxisSegment> group
                     in newAxisSegments.GroupBy(s => s.FeatureClassIDSegment))
            {
                FeatureClass createAxisSegmentClass = this.Connection.FeatureClasses.Get(group.Key);
                FeatureList axisSegments =
                    createAxisSegmentClass.GetFeatures(
                        false,
                        group.Select(a => a.SegmentFID));
                // ToDictionary throws if one feature class lists the same SegmentFID twice.
                Dictionary<SegmentID, AxisSegment> segmentFIDAxisSegments =
                    group.ToDictionary(a => a.SegmentFID);
                newSegments = newSegments.Concat(axisSegments.Select(
                        f =>
                        {
                            AxisSegment axisSegment;

                            // Every fetched feature must map back to the axis segment that
                            // requested it, otherwise the whole update aborts.
                            if (!segmentFIDAxisSegments.TryGetValue(f.FID, out axisSegment))
                            {
                                throw new InvalidOperationException(
                                    "Failed to get the axis segment");
                            }

                            Segment segment;

                            // A segment that cannot be built is only logged; the null it returns
                            // is dropped by the Where filter below.
                            if (!Segment.TryGet(f, axisSegment, out segment))
                            {
                                Log.WarnFormat(
                                    "Failed to create a segment for {0} with axis segment {1}",
                                    f.FID,
                                    axisSegment.FID);
                            }

                            return segment;
                        })
                    .Where(s => s != null));
            }

            // Materialising here runs the deferred feature queries exactly once, so the several
            // enumerations that follow see the same Segment objects.
            newSegments = newSegments.ToList();

            // Only segments with geometry become candidates; reading FIDGeom.Value relies on
            // HasGeometry implying that FIDGeom is set.
            HashSet<FeatureID> segmentCandidates =
                newSegments
                    .Distinct()
                    .Where(s => s.HasGeometry)
                    .Select(s => s.FIDGeom.Value)
                    .ConvertToHashSet(fid => fid);

            // The start and end of every new segment, plus the candidate geometry IDs, are passed
            // to the axis to obtain the surrounding segments it already holds.
            IEnumerable<Segment> predefinedSegments =
                axis.GetSegments(
                    newSegments.SelectMany(
                        s => new[] { s.Start, s.End }),
                    true,
                    true,
                    segmentCandidates);

            Graph<ISegment> newAxisGraph = new Graph<ISegment>(axis.Dimensions);

            // Existing and new segments are kept in separate lists because later checks use
            // existingSegments to tell old segments from new ones.
            List<ISegment> existingSegments =
                predefinedSegments.Select(s => s.GetAPISegment())
            .ToList();

            List<ISegment> newSegmentsTmp =
                newSegments.Select(s => s.GetAPISegment(true))
            .ToList();

            newAxisGraph.Add(existingSegments.Concat(newSegmentsTmp), true);

            ApiAxis newAxis = new ApiAxis(true, newAxisGraph);

            LrsSettings settings =
                LrsSettings.GetInstance(
                    this.Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);


            // Unless following measures are recalculated, each connected run whose first start or
            // last end measure is missing gets anchored. The nearest axis segment before or after
            // its known measures is pulled in for this.
            if (settings.AfterMeasureChangedBehavior != AfterMeasureChangedBehavior.RecalculateFollowingMeasures)
            {
                List<FeatureID> closestFIDs = new List<FeatureID>();

                foreach (ConsecutiveLineSegments<ISegment> segmentBox in newAxis.Segments)
                {
                    {
                        if (!segmentBox.First.MeasureStart.HasValue)
                        {
                            ISegment segment;
                            if (segmentBox.TryGetFirst(
                                    out segment,
                                    s => s.MeasureStart.HasValue ||
                                    s.MeasureEnd.HasValue))
                            {
                                // Example: if the run's first segment has no start but the second
                                // has MeasureStart 12.5, alpha is 12.5 and the axis segment
                                // preceding 12.5 is looked up. The double Value unwraps the
                                // nullable measure to its number.
                                double alpha =
                                    (segment.MeasureStart ??
                                    segment.MeasureEnd).Value.Value;
                                FeatureID fid = 0;
                                if (axis.GetPrecedingSegmentFID(alpha, out fid))
                                {
                                    closestFIDs.Add(fid);
                                }
                            }
                        }
                    }
                    {
                        if (!segmentBox.Last.MeasureEnd.HasValue)
                        {
                            // Mirrors the start case: search from the end of the run for the last
                            // segment carrying any measure, preferring its end measure.
                            ISegment segment =
                                segmentBox.LastOrDefault(
                                    s => s.MeasureEnd.HasValue ||
                                    s.MeasureStart.HasValue);

                            if (segment != null)
                            {
                                double omega =
                                    (segment.MeasureEnd ??
                                    segment.MeasureStart).Value.Value;

                                FeatureID fid = 0;
                                if (axis.GetFollowingSegmentFID(omega, out fid))
                                {
                                    closestFIDs.Add(fid);
                                }
                            }
                        }
                    }
                }

                {
                    // The neighbours join existingSegments so that the gap and overlap checks
                    // below treat them as existing, and join the axis so that recalculation
                    // measures against them.
                    IEnumerable<Segment> closestSegments =
                        axis.GetSegments(closestFIDs, true);

                    IEnumerable<ISegment> closestAPISegments =
                        closestSegments.Select(a =>
                                a.GetAPISegment());

                    existingSegments.AddRange(closestAPISegments);

                    newAxis.Segments.Add(closestAPISegments);
                }
            }
            // The capacity only matters when original starts are recorded; otherwise the list
            // stays empty and is never indexed.
            List<double?> originalMeasureStart =
                new List<double?>(
                    settings.AfterMeasureChangedBehavior ==
                        AfterMeasureChangedBehavior.RecalculateFollowingMeasures ?
                    newAxis.Segments.Count : 0);

            if (settings.AfterMeasureChangedBehavior ==
                AfterMeasureChangedBehavior.RecalculateFollowingMeasures)
            {
                // Sorting first fixes the run order, so index i here refers to the same run as in
                // the restore loop after recalculation.
                newAxis.Segments.ReSortItems(true);

                for (int i = 0; i < newAxis.Segments.Count; ++i)
                {
                    ConsecutiveLineSegments<ISegment> segmentBox =
                        newAxis.Segments[i];

                    if (!segmentBox.First.MeasureStart.HasValue)
                    {
                        ISegment first;

                        // Walks forward from the run's first node to the first segment that has a
                        // start measure and records that value for the run.
                        if (segmentBox.FirstNode.GetLinkedNodesForward().Select(n => n.Value)
                            .TryGetFirst(out first, s => s.MeasureStart.HasValue))
                        {
                            originalMeasureStart.Add(first.MeasureStart.Value.Value);

                            continue;
                        }
                    }

                    // Adding null for runs without a recorded start keeps the list index-aligned
                    // with newAxis.Segments.
                    originalMeasureStart.Add(null);
                }
            }

            ICollection<LRSApiException> exceptions;

            // Problems other than overlapping segments are collected into exceptions rather than
            // thrown, and are inspected further down.
            newAxis.RecalculateMeasure(
                out exceptions,
                overwriteModified: true,
                throwOverlappingSegmentsException: true);

            if (exceptions.Any(e => e is LRSMissingMeasureException) &&
                axis.GetSegmentsCount() == 0)
            {
                // If the axis is created with disconnected lines and
                // no measures entered for the axis or any lines,
                // set the first line measure start as zero.
                newAxis.RecalculateMeasure(
                    out exceptions, startValue: 0.0,
                    overwriteModified: true,
                    throwOverlappingSegmentsException: true);
            }

            if (settings.AfterMeasureChangedBehavior ==
                AfterMeasureChangedBehavior.RecalculateFollowingMeasures)
            {
                for (int i = 0; i < newAxis.Segments.Count; ++i)
                {
                    // Re-bases each run to its recorded start measure, so recalculation does not
                    // move runs that already had a start value.
                    if (originalMeasureStart[i] != null)
                    {
                        newAxis.Segments[i].UpdateMeasures(originalMeasureStart[i].Value);
                    }
                }
            }

            HashSet<FeatureID> existingFIDs = existingSegments.ConvertToHashSet(s => s.ID);

            // Compares each pair of neighbouring runs. Only where one side is existing and the
            // other new, and the first ends after the second starts, is the second run shifted.
            // Example: the first ends at 100 and the second starts at 95, giving a distance of -5,
            // so the second run is re-based to start at 100.
            for (int i = 0; i < newAxis.Segments.Count - 1; ++i)
            {
                ConsecutiveLineSegments<ISegment> firstBox =
                    newAxis.Segments[i],
                    secondBox = newAxis.Segments[i + 1];

                bool isFirstBoxExisting = existingFIDs.Contains(firstBox.Last.ID),
                     isSecondBoxExisting = existingFIDs.Contains(secondBox.First.ID);

                DoubleWithTolerance? measureDistance =
                    firstBox.Last.MeasureEnd - secondBox.First.MeasureStart;

                if (isFirstBoxExisting != isSecondBoxExisting &&
                    measureDistance.HasValue && measureDistance.Value < 0.0)
                {
                    secondBox.UpdateMeasures(firstBox.Last.MeasureEnd.Value.Value);
                }
            }

            if (settings.AfterMeasureChangedBehavior !=
                AfterMeasureChangedBehavior.RecalculateFollowingMeasures)
            {
                // Every overlap becomes one message line listing the new segment IDs involved.
                IEnumerable<LRSMeasureOverlapException> overlapExceptions =
                    exceptions.OfType<LRSMeasureOverlapException>();

                StringBuilder errorMessage = new StringBuilder();

                foreach (LRSMeasureOverlapException ex in overlapExceptions)
                {
                    // Collects the nodes backward from the end of the first run and forward from
                    // the start of the second run. Each walk stops at the first existing segment,
                    // so only new segments are named.
                    IEnumerable<SegmentID> segmentIDs =
                            ex.FirstSegments.LastNode.GetLinkedNodeBackwards()
                            .TakeWhile(s => !existingFIDs.Contains(s.Value.ID))
                        .Concat(ex.SecondSegments.FirstNode.GetLinkedNodesForward()
                            .TakeWhile(s => !existingFIDs.Contains(s.Value.ID)))
                        .Select(s => s.Value.ID)
                        .Distinct();

                    errorMessage.Append(
                        Resources.ExceptionText_LrsFeatureRules_AxisSegmentFeatureUpdateSegmentMeasureBi_CannotAddNewSegments0ToAxis1(
                            segmentIDs.JoinToString(", "), axis.FID)).AppendLine();
                }

                if (errorMessage.Length > 0)
                {
                    throw new LrsInvalidOperationException(errorMessage.ToString());
                }

                // A segment tagged SegmentClone carries an earlier copy of itself. A measure
                // difference from that copy means adding the new segments would alter existing
                // measures, which is rejected.
                if (existingSegments.Any(s =>
                {
                    object oldOne;

                    return (s.Tags.TryGetValue("SegmentClone", out oldOne) &&
                            s.CompareByMeasure((ISegment)oldOne) != 0);
                }))
                {
                    throw new LrsInvalidOperationException(
                        Resources.ExceptionText_LrsFeatureRules_AxisSegmentFeatureUpdateSegmentMeasureBi_CannotAddNewSegmentsToAxis0(
                            axis.FID));
                }
            }

            // Missing measures abort the update in every behaviour mode, naming each affected
            // segment once.
            IEnumerable<LRSMissingMeasureException> missingMeasures =
                exceptions.OfType<LRSMissingMeasureException>();

            if (missingMeasures.Any())
            {
                IEnumerable<SegmentID> segments =
                    missingMeasures.SelectMany(e => e.Segments.Select(s => s.ID))
                    .Distinct();

                throw new LrsInvalidOperationException(
                    Resources.Exception_LrsFeatureRules_AxisSegmentFeatureUpdateSegmentMeasureBi_CannotAddNewSegments0ToAxis1GeometricalConnectivityIsWrong(
                        segments.JoinToString(", "), axis.FID));
            }

            // This sets the new measures to the actual segments.
            newSegmentsTmp.Where(s => s.MeasureModified).ForEach(s =>
            {
                Segment axisSegment;
                // API segments without a backing data segment are skipped silently.
                if (!s.TryGetDataSegment(out axisSegment))
                {
                    return;
                }

                axisSegment.MeasureStart = s.MeasureStart.Value;
                axisSegment.MeasureEnd = s.MeasureEnd.Value;
                // The stored direction is the inverse of the API segment's Reversed flag.
                axisSegment.MeasureDirection = !s.Reversed;
            });
        }
    }
}

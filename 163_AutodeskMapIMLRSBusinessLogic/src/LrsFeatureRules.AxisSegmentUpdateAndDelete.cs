using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.LRS.API.Tracing;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Extensions;
// using Autodesk.Map.IM.Tools.Extensions.Logging; (no part holds it; nothing here uses it)
using DoubleWithTolerance = Autodesk.Map.IM.PlaneGeometry.DoubleWithTolerance;
using Axis = Autodesk.Map.IM.LRS.DataModel.DataAccess.Axis;
using log4net;

namespace Autodesk.Map.IM.LRS.BusinessLogic
{
/// <summary>
/// Business rules for AxisSegment features
/// </summary>
public partial class LrsFeatureRules : FeatureRulePlugIn
{
    /// <summary>
    /// Recalculate measures of neighboring segments when AxisSegment is updated by using the following algorithm:
    /// 1. For each axis whose segments have been modified within one transaction, do steps 2-5:
    /// 2. Create an instance of Axis class using measures without line segments after modification, leaving deleted segments out
    /// 3. Update modified segments in the segment's collection of the axis by using new measures.
    /// 4. When measures follow the length of the modified segment only, update measures of the segments after it
    ///    from the previous or next neighboring segment and save them.
    /// 5. Update assets and route segments of the axis.
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [AfterInsertUpdateFeatureRuleDef(
        150,
        "LrsAxisSegmentFeature_UpdateMeasure_AU",
        "FeatureRuleDescription_AxisSegmentFeatureUpdateMeasure_BUAU",
        RuleTriggerEvent.AfterUpdate,
        "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)]
    [JetBrains.Annotations.UsedImplicitly]
    private void AxisSegmentFeatureUpdateMeasureAu(FeatureEventArgs[] eventArgs, params string[] parameters)
    {
        // The recursion context lets code that is already updating segment measures turn this rule
        // off, so its own saves do not start another recalculation.
        using (RecursionContext recursionContext = GetRecursionContext(RecursionContextName))
        {
            bool disabled = recursionContext.GetValue<bool>(UpdateSegmentMeasureDisabled);
            if (disabled)
                return;
        }

        //Group by axis ID as transaction may have updated segments across multiple axes
        IEnumerable<IGrouping<long, FeatureEventArgs>> allAxesEventArgs = eventArgs.GroupBy(e => e.Feature.Attributes.TryGet(AxisSegment.ATTRIBUTE_FID_AXIS, out var fidAxis) && !fidAxis.IsDBNull ? fidAxis.ValueLong : -1);

        LrsSettings lrsSettings = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);

        foreach (var axisEventArgs in allAxesEventArgs)
        {
            if (axisEventArgs.First() == null)
                continue;

            MeasureUpdateInfo measureUpdateInfo;
            
            //First segment will work just as fine as all have been updated as one update transaction (updateFeature functions in TopoManager)
            if (!axisEventArgs.First().TryGetValue(out measureUpdateInfo) ||
                measureUpdateInfo.AxisInfo == null ||
                measureUpdateInfo.AxisInfo.Axis == null ||
                measureUpdateInfo.AxisInfo.OriginalSegments == null)
                continue;

            Axis axis = measureUpdateInfo.AxisInfo.Axis;
			
            //Create axis object based on measures without modified segments, properly handles deleted ones
            var tempAxis = new API.Axis(true, null);
            // Rebuilds the axis from the pre-modification segments, skipping ones flagged deleted,
            // so later lookups by segment ID only find segments that still exist after the
            // transaction.
            tempAxis.Segments.Add(measureUpdateInfo.AxisInfo.OriginalSegments.Where(s => s.IsDeleted == false));

            foreach (var eArgs in axisEventArgs)
            {
                AxisSegment thisAxisSegment = null;
                if (!AxisSegment.TryGet(eArgs.Feature, out thisAxisSegment))
                {
                    continue;
                }

                ISegment oldSegment;
                //ID is set from a segment feature
                if (tempAxis.Segments.SelectMany(s => s).TryGetFirst(out oldSegment, segment => segment.ID == thisAxisSegment.SegmentFID))
                {
                    oldSegment.MeasureStart = thisAxisSegment.MeasureStart;
                    oldSegment.MeasureEnd = thisAxisSegment.MeasureEnd;
                    // The feature stores direction as a flag where true means not reversed, so the
                    // segment's reversed flag is its negation.
                    oldSegment.IsMeasureReversed = !thisAxisSegment.MeasureDirection;
                }
            }

            bool measureByLength = lrsSettings.AfterMeasureChangedBehavior == AfterMeasureChangedBehavior.KeepFollowingMeasures;

            if (measureByLength)
            {
                MeasureUpdateInfo measure;
                AxisSegment axisSeg = null;

                // Segments are processed in OID order so that earlier renumbering is in place
                // before later segments read their neighbours' measures.
                foreach (FeatureEventArgs eArg in axisEventArgs.OrderBy(eArg => eArg.Feature.FID)) // assuming OIDs increment as features are inserted
                {
                    if (!eArg.TryGetValue(out measure))
                    {
                        Log.WarnFormat("Failed to fetch MeasureUpdateInfo for feature {0}", eArg.Feature.FID);
                        continue;
                    }

                    if (!AxisSegment.TryGet(eArg.Feature, out axisSeg))
                    {
                        Log.WarnFormat("Failed to fetch AxisSegment for feature {0}", eArg.Feature.FID);
                        continue;
                    }

                    var segs = tempAxis.Segments.SelectMany(cls => cls).ToList();

                    // With neither previous measure recorded there is no neighbour to stay
                    // contiguous with, so this segment causes no renumbering.
                    if (measure.StartMeasureBefore is null && measure.EndMeasureBefore is null)
                    {
                        continue;
                    }

                    if (measure.StartMeasureBefore is not null && measure.EndMeasureBefore is null)
                    {
                        // contiguous from previous segment, update measures after that previous segment
                        for (var index = 0; index < segs.Count; index++)
                        {
                            var segment = segs[index];

                            if (segment.ID == axisSeg.SegmentFID)
                            {
                                // When the modified segment is the last one there is nothing after
                                // it to shift.
                                if (segs.Count <= index + 1)
                                {
                                    break;
                                }

                                var previous = segs[index + 1];
                                // Offset is the next segment's current start minus this segment's
                                // original end; for example, a next segment starting at 120 after
                                // an original end of 100 gives 20, so a new end of 90 restarts the
                                // following segments at 110.
                                var diff = previous.MeasureStart.Value - measure.OrigMeasureEnd;
                                var start = segment.MeasureEnd + diff;

                                // Only the segments after the modified one are renumbered; the
                                // modified segment keeps the measures copied from its feature.
                                segs.Skip(index + 1).UpdateMeasures(start.Value.Value);

                                break;
                            }
                        }
                    }
                    else if ((measure.StartMeasureBefore is null && measure.EndMeasureBefore is not null) ||
                             (measure.StartMeasureBefore is not null && measure.EndMeasureBefore is not null))
                    {
                        // contiguous from next segment, update measures from next segment
                        for (var index = 0; index < segs.Count; index++)
                        {
                            var segment = segs[index];

                            // The last segment of the axis has no successor, so nothing after it
                            // is renumbered.
                            if (segment.ID == axisSeg.SegmentFID && segs.Count > index + 1)
                            {
                                var next = segs[index + 1];

                                // Gap is the next segment's start minus the end measure recorded
                                // before the change; adding it to the new end keeps the same
                                // spacing, so a gap of 5 after a new end of 80 restarts the
                                // following segments at 85.
                                var start = next.MeasureStart.Value - measure.EndMeasureBefore;
                                var end = segment.MeasureEnd + start;

                                segs.Skip(index + 1).UpdateMeasures(end.Value.Value);

                                break;
                            }
                        }
                    }

                    // do it before disable measure update otherwise it won't save
                    var features = segs.Select(s => s.Feature).Where(f => f != null);

                    var axisSegmentClass = Connection.FeatureClasses.Get(axis.LRS.AxisSegmentTableName);

                    // Saving the renumbered segments would trigger this rule again; the recursion
                    // context flag stops that re-entry.
                    using (DisableSegmentMeasureUpdate())
                    {
						axisSegmentClass.UpdateFeatures(features, false);
                    }
                }
            }

            // Assets and routes are refreshed against the recalculated axis even when measures
            // were not renumbered by length.
            UpdateAssets(axis, tempAxis, null, null);
            UpdateRouteSegments(axis, tempAxis, null);
        }
    }

    /// <summary>
    /// Update Axis's end measure when new geometry is added
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [AfterInsertUpdateFeatureRuleDef(
        155,
        "LrsAxisSegmentFeature_UpdateAxisGeometry_AIU",
        "FeatureRuleDescription_AxisSegmentFeature_UpdateAxisGeometry_AIU",
        RuleTriggerEvent.AfterInsert|RuleTriggerEvent.AfterUpdate,
        "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)]
    [JetBrains.Annotations.UsedImplicitly]
    private void AxisSegmentFeatureUpdateAxisGeometryAiu(FeatureEventArgs[] eventArgs, params string[] parameters)
    {
        IList<Axis> changedAxes = UpdateAxisGeometryAfterInsertUpdate(eventArgs);
    }

    /// <summary>
    /// Pass AxisSegment info used to update axis to AfterDelete rule
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [BeforeDeleteFeatureRuleDef(70, "LrsAxisSegmentFeature_UpdateAxis_BD",
        "FeatureRuleDescription_AxisSegmentFeature_DeleteUpdateAxis", "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)]
    [JetBrains.Annotations.UsedImplicitly]
    private void AxisSegmentFeatureUpdateAxisBd(FidCancelEventArgs[] eventArgs, params string[] parameters)
    {
        using (RecursionContext recursionContext = GetRecursionContext(RecursionContextName))
        {
            bool disabled = recursionContext.GetValue<bool>(DeleteAxisSegmentFeatureRulesDisabled);
            if (disabled)
                return;
        }

        //Store axis and segment measures before AxisSegment is deleted, used during segment gap detection(2 or more gaps if 2 or more AxisSegments are deleted)
        foreach (FidCancelEventArgs args in eventArgs)
        {
            AxisSegment segment = AxisSegment.Get(args.FeatureClass.GetFeature(args.FID));
            if (segment != null)
            {
                Axis ownerAxis = segment.GetAxis();

                if (ownerAxis != null)
                {
                    var info = new AxisSegmentInfo(ownerAxis, segment.MeasureStart, segment.MeasureEnd);

                    args.SetValue(info);
                }
            }
        }
    }

    /// <summary>
    /// Update axis geometry, assets and routes in the measure range of the deleted segment
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [AfterDeleteFeatureRuleDef(
        130,
        "LrsAxisSegmentFeature_UpdateAxis_AD",
        "FeatureRuleDescription_AxisSegmentFeature_DeleteUpdateAxis",
        "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)]
    [JetBrains.Annotations.UsedImplicitly]
    private void AxisSegmentFeatureUpdateAxisAd(FidEventArgs[] eventArgs, params string[] parameters)
    {
        using (RecursionContext recursionContext = GetRecursionContext(RecursionContextName))
        {
            bool disabled = recursionContext.GetValue<bool>(DeleteAxisSegmentFeatureRulesDisabled);
            if (disabled)
                return;
        }

        AxisSegmentInfo axisInfo = null;
        foreach (FidEventArgs args in eventArgs)
        {
            if (args.TryGetValue(out axisInfo))
            {
                // Runs once for each deleted segment, using the measure range stored before the
                // delete.
                UpdateAxisGeometryAssetsRoutes(axisInfo.Axis, axisInfo.MeasureStart.Value, axisInfo.MeasureEnd.Value);
            }
        }
    }

    /// <summary>
    /// Round values of AxisSegment features before they are inserted or updated
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [BeforeInsertUpdateFeatureRuleDef(
        50,
        "LrsAxisSegmentFeature_RoundValues_BIU",
        "FeatureRuleDescription_AxisSegmentFeatureRoundValues_Biu",
        RuleTriggerEvent.BeforeInsert|RuleTriggerEvent.BeforeUpdate,
        "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)]
    [JetBrains.Annotations.UsedImplicitly]
    private void AxisSegmentFeatureRoundValuesBiu(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
        // Count() forces the lazy sequence to run, so the rounding actually happens; the result
        // itself is not used.
        eventArgs.
            Select(e => e.Feature).
            Select(AxisSegment.Get).
            Where(a => a != null).RoundValues().Count();
    }

    /// <summary>
    /// Get Segments before deleting AxisSegments.
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [BeforeDeleteFeatureRuleDef(70, "LrsAxisSegmentFeature_DeleteSegment_BD",
        "FeatureRuleDescription_AxisSegmentFeature_DeleteSegment", "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)]
    [JetBrains.Annotations.UsedImplicitly]
    private void AxisSegmentFeatureDeleteSegmentBd(FidCancelEventArgs[] eventArgs, params string[] parameters)
    {
        if (eventArgs.Length == 0)
            return;
        
        LrsSettings settings = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);
        // Underlying segments are removed only when the settings ask for it; otherwise the
        // after-delete rule finds no stored map and does nothing.
        if (settings.AfterDeleteAxisBehavior != AfterDeleteAxisBehavior.DeleteChildSegments)
            return;

        var featureClassToFids = new MultiHashMap<long, long, List<long>>(ContainerManipulators.CollectingListManipulator<long>.Instance);

        // Every event is assumed to belong to the same axis segment class as the first, since one
        // query covers all FIDs.
        var mainFeatureClass = eventArgs[0].FeatureClass;

        new Query()
            .Select(new QField("F_CLASS_ID_SEGMENT"), new QField("FID_SEGMENT"))
            .From(mainFeatureClass)
            .Where(new QField("FID").In(eventArgs.Select(e => e.FID)))
            .Execute(Connection)
            .ForEach(r => featureClassToFids.PutValue(r.GetInt64(0).Value, r.GetInt64(1).Value));

        // The same map is attached to every event, but the after-delete rule reads it only from
        // the first one.
        eventArgs.ForEach(e => e.SetValue("LrsAxisSegmentFeature_DeleteSegment_BD", featureClassToFids));
    }

    /// <summary>
    /// Delete corresponding segment after deleting AxisSegment
    /// </summary>
    /// <param name="eventArgs"></param>
    /// <param name="parameters"></param>
    [AfterDeleteFeatureRuleDef(130, "LrsAxisSegmentFeature_DeleteSegment_AD",
        "FeatureRuleDescription_AxisSegmentFeature_DeleteSegment", "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)]
    [JetBrains.Annotations.UsedImplicitly]
    private void AxisSegmentFeatureDeleteSegmentAd(FidEventArgs[] eventArgs, params string[] parameters)
    {
        if (eventArgs.Length == 0)
            return;

        object info;
        if (!eventArgs[0].TryGetValue("LrsAxisSegmentFeature_DeleteSegment_BD", out info))
            return;

        var featureClassToFids = (MultiHashMap<long, long, List<long>>)info;
        foreach (var item in featureClassToFids)
        {
            // delete the segment as well
            using (DisableDeleteSegmentFeatureRules())
            {
                // Keys are feature class ids, so each class deletes its own batch of segment FIDs.
                Connection.FeatureClasses.Get(item.Key).DeleteFeatures(item.Value);
            }
        }
    }
}
}

/*
 * Keeps linear-referencing links between line or point assets and their axes in step when assets
 * are split, joined or edited. After a split, the old line assets and their parent axes are read
 * from the event args, and new axis-asset rows with chained measures are inserted for each new
 * piece. A join runs in two steps: before insert, the distinct parent axis FIDs of the joined
 * features are stored in the event args as JoinAssetData, and after insert, one axis-asset row per
 * stored axis is inserted for the new feature. For axis-asset rows, validation and measure update
 * are skipped when flags in the recursion context are set. The measure update fills missing
 * measures by projecting the asset geometry onto its axis. A final rule rejects inserts whose axis
 * and asset pair already exists.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
using log4net;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.LRS.API.Tracing;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.PlaneGeometry;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Validation;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.LRS.BusinessLogic.Properties;
using Autodesk.Map.IM.Tools;
using Autodesk.Map.IM.Data.UnitSupport;
using Axis = Autodesk.Map.IM.LRS.DataModel.DataAccess.Axis;
using LrsInvalidOperationException = Autodesk.Map.IM.LRS.DataModel.LrsInvalidOperationException;

using PointAsset = Autodesk.Map.IM.LRS.DataModel.DataAccess.PointAsset;
namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    /// <inheritdoc />
    public partial class LrsFeatureRules : FeatureRulePlugIn
    {
        #region Feature Rule Impementations

        /// <summary>
        /// Updates assets when a linestring asset is split.
        /// </summary>
        /// <param name="eventArgs">Event information.</param>
        /// <param name="parameters">Parameters passed from Map.Dat</param>
        [AfterDeleteFeatureRuleDef(130, "LrsAssetFeature_SplitLineAsset_AD", "FeatureRuleDescription_AssetFeature_DeleteAssetSplit", "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void AssetFeatureSplitLineAssetAd(FidEventArgs[] eventArgs, params string[] parameters)
        {
            // Each event is handled on its own; only deletes that belong to a split and carry an
            // object array under the split key are processed.
            foreach (FidEventArgs eventArg in eventArgs)
            {
                // Index 0 of the stored array is read as the old assets and index 1 as their
                // parent axes; the casts throw InvalidCastException if other types were stored.
                if (eventArg.IsPartOfSplit && eventArg.TryGetValue("LrsAssetFeature_SplitLineAsset_BD", out var val) && val is object[])
                {
                    var splittedAssetData = (object[])val;

                    var oldAssets = (List<Asset>)splittedAssetData[0];
                    var parentAxes = (List<Axis>)splittedAssetData[1];

                    // assetCount is the shared index into oldAssets and parentAxes.
                    var assetCount = 0;
                    foreach (var asset in oldAssets)
                    {
                        // parentAxes is read by the same index as oldAssets, so the two lists must
                        // stay in the same order. assetCount rises for every old asset, including
                        // skipped ones.
                        if (parentAxes[assetCount] == null || !(asset is LineStringAsset oldLineAsset))
                        {
                            assetCount++;
                            continue;
                        }

                        var parentAxis = parentAxes[assetCount];
                        // Despite its name, the running measure starts at the old asset's start
                        // measure, so each new piece begins where the previous one ended. Example:
                        // old start 100 with pieces of length 30 then 20 gives 100–130 and
                        // 130–150.
                        var oldMeasureEnd = oldLineAsset.MeasureStart;

                        // Pieces get measures in the order NewFeatures yields them, so that order
                        // decides which piece gets the lower measures.
                        foreach (Feature feature in eventArg.SplitEventArgs.NewFeatures)
                        {
                            // One new axis-asset row is built per new piece for each old line
                            // asset that has a parent axis.
                            var newAternative = AxisAsset.CreateNew(parentAxis.LRS);
                            newAternative.AxisFID = parentAxis.FID;
                            newAternative.AssetFID = feature.FID;
                            newAternative.FeatureClassIDAsset = feature.FeatureClass.ID;
                            newAternative.MeasureStart = oldMeasureEnd;
                            var newAssetGeometry = feature.Geometry.ConvertTo<LineString>(feature.FID);
                            // The measure span is the piece's geometry length, not a projection
                            // onto the axis.
                            newAternative.MeasureEnd = oldMeasureEnd + newAssetGeometry.Length;
                            // Every piece keeps the old asset's offset unchanged.
                            newAternative.OffsetMathematical = oldLineAsset.OffsetMathematical;
                            // Advancing the running measure here makes the next piece start at
                            // this piece's end.
                            oldMeasureEnd = newAternative.MeasureEnd;
                            // The insert runs inside both disable scopes; the using blocks close
                            // them even if Insert throws.
                            using (DisableAssetMeasureUpdate())
                            using (DisableAxisAssetDataValidation())
                            {
                                newAternative.Insert();
                            }
                        }

                        assetCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Stores relevant information in the event args so that it is possible to connect the newly inserted Asset with Axis or multiple Axes.
        /// </summary>
        /// <param name="eventArgs">Event information.</param>
        /// <param name="parameters">Parameters passed from Map.Dat</param>
        [BeforeInsertUpdateFeatureRuleDef(30, "LrsAssetFeature_JoinLineAssets_BI", "FeatureRuleDescription_AssetFeature_InsertAssetJoin", RuleTriggerEvent.BeforeInsert, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void AssetFeatureJoinLineAssetsBi(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var eventArg in eventArgs)
            {
                // Inserts that are not part of a join get no JoinAssetData and are ignored by the
                // after-insert rule.
                if (!eventArg.IsPartOfJoin)
                {
                    continue;
                }

                // The FID sequence is lazy and is enumerated inside GetWithAsset.
                var oldAssetFIDs = eventArg.JoinEventArgs.OldFeatures.Select(f => f.FID);
                // Distinct gives one entry per axis even when several joined assets lie on it.
                // Example: asset A on axis 5 and asset B on axes 5 and 7 give [5, 7].
                var parentAxisFIDs = AxisAsset.GetWithAsset(Connection, oldAssetFIDs).Select(a => a.AxisFID)
                    .Distinct().ToList();

                // The data is stored by type, so the after-insert rule can read it back with
                // TryGetValue<JoinAssetData>.
                var anchor = new JoinAssetData(parentAxisFIDs);
                eventArg.SetValue(anchor);
            }
        }

        /// <summary>
        /// Inserts relevant AxisAsset data with the new Asset to connect it with the corresponding Axis.
        /// </summary>
        /// <param name="eventArgs">Event information.</param>
        /// <param name="parameters">Parameters passed from Map.Dat</param>
        [AfterInsertUpdateFeatureRuleDef(150, "LrsAssetFeature_JoinLineAssets_AI", "FeatureRuleDescription_AssetFeature_InsertAssetJoin", RuleTriggerEvent.AfterInsert, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void AssetFeatureJoinLineAssetsAi(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var eventArg in eventArgs)
            {
                // By now the inserted feature has its FID, which the new axis-asset rows point to.
                if (eventArg.IsPartOfJoin && eventArg.TryGetValue<JoinAssetData>(out var anchor))
                {
                    var newAternatives = new List<Feature>();
                    foreach (var parentAxisFid in anchor.AxisFIDs)
                    {
                        // Only the axis, asset and feature class links are set here; no measures
                        // or offsets are given.
                        var newAternative = AxisAsset.CreateNew(Connection, parentAxisFid);
                        newAternative.FeatureClassIDAsset = eventArg.FeatureClass.ID;
                        newAternative.AssetFID = eventArg.FID;
                        newAternative.AxisFID = parentAxisFid;
                        newAternatives.Add(newAternative.Feature);
                    }

                    using (DisableAxisAssetDataValidation())
                    {
                        // Grouping by feature class lets each class insert its new rows with one
                        // InsertFeatures call.
                        var featureClasses = newAternatives.GroupBy(a => a.FeatureClass);
                        foreach (var newFeatures in featureClasses)
                        {
                            newFeatures.Key.InsertFeatures(newFeatures);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Validates whether a new AxisAssetFeature is valid.
        /// </summary>
        /// <param name="eventArgs">Event information.</param>
        /// <param name="parameters">Parameters passed from Map.Dat</param>
        [BeforeInsertUpdateFeatureRuleDef(34, "LrsAxisAssetFeature_ValidateData_BI", "FeatureRuleDescription_AxisAssetFeatureValidateData", RuleTriggerEvent.BeforeInsert, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Attribute)]
        [UsedImplicitly]
        private void AxisAssetFeatureValidateDataBi(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // When the recursion context flag is set, the whole batch is accepted without
            // validation.
            using (var ctx = GetRecursionContext(RecursionContextName))
            {
                var valueDisabled = ctx.GetValue<bool>(InsertAxisAssetValidateDataDisabled);
                if (valueDisabled)
                {
                    return;
                }
            }

            var features = eventArgs.Select(e => e.Feature);
            // Only the first validation exception is thrown; any others for the same batch are not
            // reported.
            if (AxisAsset.ValidateFeatures(features).TryGetFirst(out var exception))
            {
                throw exception;
            }
        }

        /// <summary>
        /// Updates the Asset feature to ensure data consistency when an AxisAssetFeature changes.
        /// </summary>
        /// <param name="eventArgs">Event information.</param>
        /// <param name="parameters">Parameters passed from Map.Dat</param>
        [BeforeInsertUpdateFeatureRuleDef(35, "LrsAxisAssetFeature_UpdateAsset_BIU", "FeatureRuleDescription_AxisAssetFeatureUpdateAsset", RuleTriggerEvent.BeforeInsertUpdate, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Attribute)]
        [UsedImplicitly]
        private void AxisAssetFeatureUpdateAssetBiu(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // When the recursion context flag is set, no measures are derived or checked for any
            // event in the batch.
            using (var ctx = GetRecursionContext(RecursionContextName))
            {
                var valueDisabled = ctx.GetValue<bool>(UpdateAssetMeasureDisabled);
                if (valueDisabled)
                {
                    return;
                }
            }

            // Rows are grouped by their FID_AXIS attribute, so each axis is loaded and turned into
            // an API axis only once.
            var axisAssetsGroupedByAxes = eventArgs
                .GroupBy(x => ((Row)x.Feature).Attributes.Get("FID_AXIS").ValueLong);

            long axisFID;
            foreach (var group in axisAssetsGroupedByAxes)
            {
                axisFID = group.Key;
                // A missing axis aborts the whole batch with an exception, not just this group.
                if (!Axis.TryGet(Connection, axisFID, out var axis))
                {
                    Log.ErrorFormat("Failed to fetch axis {0}", axisFID);
                    throw new LrsInvalidOperationException(Resources.Exception_LrsFeatureRules_AxisNotFound(axisFID));
                }

                // The API axis built from the stored segments is used below to project points and
                // to build parallel lines.
                var api = new API.Axis();
                var segments = axis.GetSegments().Select(seg => seg.GetAPISegment()).ToList();
                api.Segments.Add(segments);

                foreach (var args in group)
                {
                    if (!AxisAsset.TryGet(args.Feature, out var axisAsset))
                    {
                        throw new LrsInvalidOperationException(
                                    Resources
                                        .Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetBiu_CouldNotCreateAxisAssetWrapperFromAxisAssetFeature0(
                                            args.Feature.FID));
                    }

                    if (axisAsset.AssetFeatureClass.Type == FeatureClassType.Point)
                    {
                        // A point asset must have equal start and end measures. An explicitly set
                        // start wins, and the end is copied from it; the end is copied back only
                        // when just the end was set or changed.
                        bool onlyEndChanged = axisAsset.MeasureEndSet
                            && args.Feature.Attributes.Get("MEASURE_END").Modified
                            && !args.Feature.Attributes.Get("MEASURE_START").Modified;
                        // Example: start set to 10 and end not set gives end 10; only end changed
                        // from 5 to 8 gives start 8; neither set with start 3 and end 4 gives end
                        // 3.
                        if ((axisAsset.MeasureStartSet && !onlyEndChanged)
                            || (!axisAsset.MeasureEndSet && axisAsset.MeasureStart != axisAsset.MeasureEnd))
                        {
                            axisAsset.MeasureEnd = axisAsset.MeasureStart;
                        }
                        else if (axisAsset.MeasureEndSet)
                        {
                            axisAsset.MeasureStart = axisAsset.MeasureEnd;
                        }
                    }
                    else if (axisAsset.AssetFeatureClass.Type == FeatureClassType.LineString)
                    {
                        // A line asset needs both measures or neither; exactly one set is
                        // rejected.
                        if ((!axisAsset.MeasureStartSet && axisAsset.MeasureEndSet)
                            || (axisAsset.MeasureStartSet && !axisAsset.MeasureEndSet))
                        {
                            throw new LrsInvalidOperationException(
                                    Resources
                                        .Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetBiu_OneOfMeasureStartOrEndIsNotDefinedForLineStringAsset0(
                                            axisAsset.AxisFID));
                        }
                    }
                    else
                    {
                        // Only point and line asset classes are handled; any other asset class
                        // type throws.
                        throw new NotSupportedException(
                            $"{axisAsset.FeatureClass.Type} ({axisAsset.FeatureClass.Name}) is not a supported asset type");
                    }

                    // If the asset cannot be wrapped, only a warning is logged and this row is
                    // stored with the measures it has so far.
                    if (!Asset.TryGet(axisAsset, false, out var asset))
                    {
                        Log.WarnFormat("Could not create asset wrapper from axis asset feature {0}", args.Feature.FID);
                        continue;
                    }

                    // Without a start measure and without geometry there is nothing to derive the
                    // position from.
                    if (!axisAsset.MeasureStartSet && !asset.HasGeometry)
                    {
                        throw new LrsInvalidOperationException(
                                    Resources
                                        .Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetBiu_NeitherMeasureNorGeometrAreDefinedForLineStringAsset0(
                                            axisAsset.AssetFID));
                    }

                    if (axisAsset.AssetFeatureClass.Type == FeatureClassType.LineString && axisAsset.MeasureStartSet)
                    {
                        // An end below the start is allowed only when the stored row was
                        // zero-length and exactly one side changed; that side is copied to the
                        // other. Example: stored 50/50, new start 60 with end still 50 gives end
                        // 60.
                        if (axisAsset.MeasureEnd < axisAsset.MeasureStart)
                        {
                            if (AxisAsset.TryGet(Connection, axisAsset.FID, out var oldAxisAsset)
                                && oldAxisAsset.MeasureStart == oldAxisAsset.MeasureEnd)
                            {
                                if (oldAxisAsset.MeasureStart != axisAsset.MeasureStart
                                    && oldAxisAsset.MeasureEnd == axisAsset.MeasureEnd)
                                {
                                    axisAsset.MeasureEnd = axisAsset.MeasureStart;
                                }
                                else if (oldAxisAsset.MeasureEnd != axisAsset.MeasureEnd
                                    && oldAxisAsset.MeasureStart == axisAsset.MeasureStart)
                                {
                                    axisAsset.MeasureStart = axisAsset.MeasureEnd;
                                }
                            }
                            else
                            {
                                // This throws when the row is not yet stored or the stored row had
                                // different start and end measures.
                                throw new LrsInvalidOperationException(
                                    Resources
                                        .Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetBiu_MeasureEndIsLessOrEqualThanMeasureStartForLineStringAsset0(
                                            axisAsset.AssetFID));
                            }
                        }
                    }

                    // With no start measure, a point asset gets its measure, offset and direction
                    // by projecting its geometry onto the axis.
                    if (!axisAsset.MeasureStartSet && axisAsset.AssetFeatureClass.Type == FeatureClassType.Point)
                    {
                        Point geometry = null;
                        geometry = ((PointAsset)asset).Geometry;

                        IPointInfo pointInfo;
                        // A point that cannot be projected onto this axis fails the whole batch.
                        if (!api.TryGetPointInfo(geometry, out pointInfo))
                        {
                            throw new LrsInvalidOperationException(
                                        Resources
                                            .Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetBiu_TheGeometryOfTheAssetFeature0IsOutOfTheBoundariesOfTheAxis1(
                                                asset.FID, axisAsset.AxisFID));
                        }

                        axisAsset.MeasureStart = pointInfo.Measure;
                        axisAsset.MeasureEnd = pointInfo.Measure;
                        axisAsset.OffsetMathematical = pointInfo.Offset;
                        axisAsset.DirectionStart = pointInfo.Direction ?? null;
                    }
                    else if (!axisAsset.MeasureStartSet && axisAsset.AssetFeatureClass.Type == FeatureClassType.LineString)
                    {
                        // With no start measure, a line asset's two endpoints are projected onto
                        // the axis separately.
                        var la = (LineStringAsset)asset;
                        IPointInfo start;
                        if (!api.TryGetPointInfo(la.Start, out start))
                        {
                            throw new LrsInvalidOperationException(
                                Resources
                                    .Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetBiu_TheStartPointGeometryOfTheLineAssetFeature0IsOutOfTheBoundariesOfTheAxis1(
                                        asset.FID, axisAsset.AxisFID));
                        }

                        IPointInfo end;
                        if (!api.TryGetPointInfo(la.End, out end))
                        {
                            throw new LrsInvalidOperationException(
                                Resources
                                    .Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetBiu_TheEndPointGeometryOfTheLineAssetFeature0IsOutOfTheBoundariesOfTheAxis1(
                                        asset.FID, axisAsset.AxisFID));
                        }

                        bool measureDirection = false;
                        // The endpoints are swapped so start holds the lower measure;
                        // MeasureDirection is true only when the geometry already runs with rising
                        // measure. Example: measures 80 then 20 are swapped and MeasureDirection
                        // becomes false.
                        if (start.Measure > end.Measure)
                        {
                            var pointHelper = end;
                            end = start;
                            start = pointHelper;
                            measureDirection = true;
                        }

                        // Both measures first take the start measure, so the row is zero-length
                        // unless the parallel check below accepts the end.
                        axisAsset.MeasureStart = start.Measure;
                        axisAsset.MeasureEnd = start.Measure;
                        axisAsset.OffsetMathematical = start.Offset;
                        axisAsset.DirectionStart = start.Direction;
                        axisAsset.DirectionEnd = start.Direction;
                        axisAsset.MeasureDirection = !measureDirection;

                        // The end measure is only taken when both endpoints lie at the same offset
                        // from the axis.
                        if (start.Offset == end.Offset)
                        {
                            ILineAsset parallelLine;
                            // A line parallel to the axis is built between the two measures at the
                            // shared offset; failure to build it throws.
                            if (!api.TryGetParallel(start.Measure.Value, end.Measure.Value, start.Offset.Value, out parallelLine, start.Direction, end.Direction, asset.Dimensions))
                            {
                                throw new LrsInvalidOperationException((Resources
                                        .Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetBiu_FailedToGetParallelLineOnAxis0WithStartMeasure1EndMeasure2Offset3(
                                            axisAsset.AxisFID, start.Measure, end.Measure, start.Offset)));
                            }

                            // The end measure and direction are kept only if the asset geometry
                            // equals that parallel line within the asset's tolerance; otherwise
                            // the row stays zero-length.
                            if (la.Geometry.AreEqual(parallelLine.Geometry, Tolerance.Create(la.Tolerance), la.Dimensions))
                            {
                                axisAsset.MeasureEnd = end.Measure;
                                axisAsset.DirectionEnd = end.Direction;
                            }
                        }
                    }
                    else
                    {
                        // When measures were given, the asset, the stored row if one is found, and
                        // the API axis are stored under the rule's key for readers of that key.
                        if (!AxisAsset.TryGet(Connection, args.Feature.FID, out var oldAxisAsset))
                        {
                            args.SetValue(
                                "LrsAxisAssetFeature_UpdateAsset_BIU",
                                new AxisAssetUIData(asset, null, api));
                        }
                        args.SetValue(
                            "LrsAxisAssetFeature_UpdateAsset_BIU",
                            new AxisAssetUIData(asset, oldAxisAsset, api));
                    }
                }
            }
        }

        /// <summary>
        /// Validates whether a new LineStringAsset is valid.
        /// </summary>
        /// <param name="eventArgs">Event information.</param>
        /// <param name="parameters">Parameters passed from Map.Dat</param>
        [BeforeInsertUpdateFeatureRuleDef(200, "LrsAxisAssetFeature_Constraint_BI", "FeatureRuleDescription_AxisAssetFeatureConstraint", RuleTriggerEvent.BeforeInsert, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Attribute)]
        [UsedImplicitly]
        private void AxisAssetFeatureConstraintBi(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Rows whose feature cannot be wrapped as an axis asset are dropped by the null filter
            // and are not checked.
            var axisAssets = eventArgs
                .Select(e => AxisAsset.Get(e.Feature))
                .Where(a => a != null);

            // For each axis, the stored rows are searched for any asset FID already linked to that
            // axis; a hit means the pair exists.
            foreach (var axisAsset in axisAssets.GroupBy(a => a.AxisFID))
            {
                var expr = new QField("FID_ASSET");
                var cond = expr.In(axisAsset.Select(a => a.AssetFID));

                // The IN condition is split into several conditions that are queried one by one;
                // the first one with a hit throws.
                foreach (var splittedCondition in cond.Split((Autodesk.Map.IM.Data.Provider.Connection)Connection))
                {
                    // For every group the table queried is the feature class of the first event
                    // argument.
                    var q = new Query()
                        .Select(expr)
                        .From(eventArgs[0].Feature.FeatureClass)
                        .Where((new QField("FID_AXIS")) == axisAsset.Key
                               & splittedCondition);

                    var query = q.Execute((Autodesk.Map.IM.Data.Provider.Connection)Connection).ToList();
                    if (query.Count > 0)
                    {
                        // The message lists every asset FID found in this chunk and the axis FID.
                        throw new API.LrsInvalidOperationException(
                                    Resources.Exception_LrsFeatureRules_AxisAssetContraintViolation(query.Select(r => r.GetInt64(0)).JoinToString(","), axisAsset.Key));
                    }
                }
            }
        }

        #endregion

    }
}

/*
 * Keeps LRS asset features consistent with the axis they sit on, and guards their reference
 * fields. After an insert or update, it reads data that another rule stored on each event argument
 * and recomputes the point or line geometry on the API axis. For point assets whose orientation is
 * relative to the axis, it also recomputes the orientation. It then saves each asset inside scopes
 * that disable asset geometry prevention and measure update. Before updates, it rejects edits to
 * asset and axis reference attributes and to route segment geometry unless a recursion context
 * flag is set. Deletion runs in two steps: the before-delete rule stores a class-to-FIDs map on
 * the event arguments, and the after-delete rule reads that map and deletes those features, so
 * both must see the same batch in that order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.UnitSupport;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Graphic;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
using Attribute = Autodesk.Map.IM.Data.Attribute;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Settings;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.LRS.BusinessLogic.Properties;
using JetBrains.Annotations;

using LrsInvalidOperationException = Autodesk.Map.IM.LRS.DataModel.LrsInvalidOperationException;
using PointAsset = Autodesk.Map.IM.LRS.DataModel.DataAccess.PointAsset;
namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    /// <summary>
    /// Contains generic rules for the LRS that may be applied by the LRS service extension.
    /// </summary>
    public partial class LrsFeatureRules : FeatureRulePlugIn
    {
        /// <summary>
        /// Updates an LRS asset linear of point geometry when the axis geometry 
        /// (and its measure scale) on which the asset is located is changed.
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        [AfterInsertUpdateFeatureRuleDef(150, "LrsAxisAssetFeature_UpdateAsset_AIU",
            "FeatureRuleDescription_AxisAssetFeatureUpdateAsset", RuleTriggerEvent.AfterInsertUpdate, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        [UsedImplicitly]
        private void AxisAssetFeatureUpdateAssetAiu(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // Returns early while the UpdateAssetMeasureDisabled flag of the shared recursion
            // context is set. The Update calls further down run inside DisableAssetMeasureUpdate
            // scopes.
            using (var ctx = GetRecursionContext(RecursionContextName))
            {
                var updateDisabled = ctx.GetValue<bool>(UpdateAssetMeasureDisabled);
                if (updateDisabled)
                    return;
            }

            // This projection is lazy, so UpdateAsset runs for each argument only as the foreach
            // below enumerates it. Arguments that carry no value under the
            // "LrsAxisAssetFeature_UpdateAsset_BIU" key are filtered out and never touched.
            var axisAssetUIDatas = eventArgs.Select(arg =>
            {
                if (arg.TryGetValue("LrsAxisAssetFeature_UpdateAsset_BIU", out object obj))
                {
                    var data = (AxisAssetUIData)obj;
                    // Hands the saved feature to the stored data before its Asset, OldAxisAsset
                    // and ApiAxis are read in the loop.
                    data.UpdateAsset(arg.Feature);
                    return data;
                }
                return null;

            }).Where(a => a != null);

            foreach (var axisAssetUIData in axisAssetUIDatas)
            {
                var previousAsset = axisAssetUIData.Asset;
                var previousAxisAsset = axisAssetUIData.OldAxisAsset;
                var axis = axisAssetUIData.ApiAxis;

                // Point assets are located by measure, mathematical offset and direction. If the
                // axis cannot resolve that position, an exception is thrown and the rest of the
                // batch is not processed.
                if (previousAsset is PointAsset pointAsset)
                {
                    // Edited measurement
                    if (!axis.TryGetPoint(pointAsset.Measure.Value, pointAsset.OffsetMathematical.Value, out Point point,
                            out MathOrientation orientation, pointAsset.Direction))
                    {
                        throw new LrsInvalidOperationException(
                            Resources.Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetAiu_Measure0Offset1ForThePointAsset2IsUndefinedOnTheAxis3
                                (pointAsset.Measure.Value, pointAsset.Offset, pointAsset.FIDGeom, pointAsset.AxisFID));
                    }

                    // To avoid the geometry triggering, we need to check for whether someone already modified geometry (i.e. synchronization/API)
                    if (!pointAsset.HasGeometry)
                    {
                        // With no geometry yet, the orientation is taken straight from the axis at
                        // the computed point.
                        pointAsset.DocumentOrientation = DocumentOrientation.FromMathOrientation(Connection, orientation);
                        pointAsset.Geometry = point;

                        // Both scopes stay open only for this Update(true) call and are disposed
                        // right after it.
                        using (DisableAssetGeomPrevention())
                        using (DisableAssetMeasureUpdate())
                            pointAsset.Update(true);
                    }
                    else
                    {
                        // Only assets whose orientation is relative to the axis get a new
                        // orientation. For other behaviours the stored orientation is kept and
                        // only the position moves.
                        if (pointAsset.OrientationBehavior == LrsOrientationBehavior.RelativeToAxis)
                        {
                            if (previousAxisAsset != null)
                            {
                                // The previous orientation is evaluated on the current axis, at
                                // the MeasureStart and offset of the old axis asset.
                                if (axis.TryGetPoint(previousAxisAsset.MeasureStart.Value, previousAxisAsset.OffsetMathematical.Value, out Point previousAxisPoint, out MathOrientation previousAxisOrientation))
                                {
                                    // The asset keeps its angle relative to the axis. For example,
                                    // if the axis orientation is 1.2 now and was 1.0 before, the
                                    // difference is 0.2, and an asset orientation of 0.5 becomes
                                    // 0.7.
                                    var relativeDifference = orientation.Value - previousAxisOrientation.Value;

                                    var assetOrientation = pointAsset.DocumentOrientation.ToMathOrientation().Value + relativeDifference;

                                    // Doc orientation allows for only 3 decimal places
                                    pointAsset.DocumentOrientation = DocumentOrientation.FromMathOrientation(Connection, new MathOrientation(assetOrientation, false));
                                }
                                else
                                {
                                    // If the old position cannot be resolved on the axis, the
                                    // asset falls back to the axis orientation at the new point.
                                    pointAsset.DocumentOrientation = DocumentOrientation.FromMathOrientation(Connection, orientation);
                                }
                            }
                            else
                            {
                                // Without old axis data there is no difference to apply, so the
                                // axis orientation is used.
                                pointAsset.DocumentOrientation = DocumentOrientation.FromMathOrientation(Connection, orientation);
                            }
                        }

                        // Set in both orientation cases: the position always follows the axis
                        // point for the current measure and offset.
                        pointAsset.Geometry = point;

                        using (DisableAssetGeomPrevention())
                        using (DisableAssetMeasureUpdate())
                            pointAsset.Update(true);
                    }

                }

                else if (previousAsset is LineStringAsset lineAsset)
                {
                    // It is possible to have an invalid geometry (i.e. outside of axis bounds). We need to check for this and update geometry/measurement properly
                    var isReGeometryFromed = lineAsset.HasGeometry && lineAsset.AsPointAsset;
                    // This branch runs unless the asset already has geometry and is flagged
                    // AsPointAsset. Here the geometry is rebuilt as a parallel from MeasureStart
                    // to MeasureEnd at the mathematical offset, using the asset's dimensions.
                    if (!isReGeometryFromed)
                    {
                        //Edited measurements
                        if (!axis.TryGetParallel(lineAsset.MeasureStart.Value, lineAsset.MeasureEnd.Value,
                                lineAsset.OffsetMathematical.Value, out ILineAsset apiResult, null, null, lineAsset.Dimensions))
                        {
                            throw new LrsInvalidOperationException(
                                Resources.Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetAiu_Start_measure0EndMeasure1Offset2ForTheLineAsset3IsUndefinedOnTheAxis4
                                    (lineAsset.MeasureStart, lineAsset.MeasureEnd, lineAsset.Offset, lineAsset.FIDGeom, lineAsset.AxisFID));
                        }

                        // The parallel is taken from the API result, which follows the axis
                        // direction.
                        lineAsset.Geometry = apiResult.Geometry;

                        // When MeasureDirection is false, Reverse is called on the newly assigned
                        // geometry before saving.
                        if (!lineAsset.MeasureDirection)
                            lineAsset.Geometry.Reverse();

                        // This branch saves with Update(false), unlike the point and AsPointAsset
                        // branches, which pass true.
                        using (DisableAssetGeomPrevention())
                        using (DisableAssetMeasureUpdate())
                            lineAsset.Update(false);
                    }
                    else
                    {
                        // handling for measurement-line assets, and also, and or, invalid assets. The edited geometry
                        // is in the right direction, but sub-segement measurements need to be updated

                        // Get the point's orientation for update
                        if (!axis.TryGetPoint(lineAsset.MeasureStart.Value, lineAsset.OffsetMathematical.Value, out Point point, out MathOrientation orientation))
                        {
                            // Failing to locate MeasureStart and the offset on the axis aborts the
                            // batch before any recalculation is attempted.
                            throw new LrsInvalidOperationException(
                                Resources.Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetAiu_Measure0Offset1ForTheLineAsset2TreatedAPointAssetIsUndefinedOnTheAxis3
                                    (lineAsset.MeasureStart.Value, lineAsset.Offset, lineAsset.FIDGeom, lineAsset.AxisFID));
                        }

                        // Recalculate the measurement on the asset's partial start side
                        var apiAsset = lineAsset.GetAPIAsset();

                        // take the previously evaluted value if measures are available
                        if (previousAxisAsset != null && !axis.RecalculateGeometry(apiAsset, previousAxisAsset.MeasureStart.Value))
                        {
                            // RecalculateGeometry is only attempted when old axis data exists,
                            // using its MeasureStart. When OldAxisAsset is null, the API asset
                            // geometry is used as it is.
                            throw new LrsInvalidOperationException(
                                Resources.Exception_LrsFeatureRules_AxisAssetFeatureUpdateAssetAiu_Measure0Offset1ForTheLineAsset2TreatedAPointAssetCouldNotBeRecalculatedOnTheAxis3
                                    (previousAxisAsset.MeasureStart, previousAxisAsset.Offset, lineAsset.FIDGeom, lineAsset.AxisFID));
                        }

                        // In preperation for update
                        lineAsset.Geometry = apiAsset.Geometry;

                        // Saves the recalculated geometry with the same two suppression scopes as
                        // the other branches.
                        using (DisableAssetGeomPrevention())
                        using (DisableAssetMeasureUpdate())
                            lineAsset.Update(true);
                    }
                }

                else
                {
                    // Any asset that is neither a PointAsset nor a LineStringAsset stops the batch
                    // with this exception.
                    throw new NotSupportedException($"{previousAsset.FeatureClass.Type} ({previousAsset.FeatureClass.Name}) is not a supported asset type");
                }
            }
        }

        /// <summary>
        /// Prevents from updating referential FIDs. This ensures that manual updates won't lead to 
        /// corrupted data structures.
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        [BeforeInsertUpdateFeatureRuleDef(30, "LrsAxisAssetFeature_PreventReferenceFidUpdates_BU",
            "FeatureRuleDescription_AxisAssetFeature_PreventReferenceFidUpdates", RuleTriggerEvent.BeforeUpdate,
            "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        [UsedImplicitly]
        private void AxisAssetFeaturePreventReferenceFidUpdatesBu(FeatureCancelEventArgs[] eventArgs,
            params string[] parameters)
        {
            // Same early return as the after-insert/update rule. While the flag is set, the
            // reference attributes may be changed.
            using (var ctx = GetRecursionContext(RecursionContextName))
            {
                var updateDisabled = ctx.GetValue<bool>(UpdateAssetMeasureDisabled);
                if (updateDisabled)
                    return;
            }

            // Checks four attributes. A change to any one of them on any feature in the batch
            // counts as an update.
            var updateDetected = eventArgs.Select(e => e.Feature).Where(f =>
                f.Attributes.Get("FID_ASSET").Modified ||
                f.Attributes.Get("F_CLASS_ID_ASSET").Modified ||
                f.Attributes.Get("FID_AXIS").Modified ||
                f.Attributes.Get("MEASURE_DIRECTION").Modified);

            // Any stops at the first match. For example, if only the second of three features
            // changed FID_AXIS, the whole update is rejected.
            if (updateDetected.Any())
            {
                throw new LrsInvalidOperationException(Resources.LrsFeatureRules_AxisAssetFeaturePreventReferenceFidUpdatesBu_AttributesCanNotBeUpdated);
            }
        }

        /// <summary>
        /// Ensure all asset values are rounded
        /// Measure should always be truncated as we don't need them to be as super precise as offset and other values
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        [BeforeInsertUpdateFeatureRuleDef(50, "LrsAxisAssetFeature_RoundValues_BIU",
            "FeatureRuleDescription_AxisAssetFeatureRoundValues_Biu", RuleTriggerEvent.BeforeInsert |
                                                                      RuleTriggerEvent.BeforeUpdate, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        [UsedImplicitly]
        private void AxisAssetFeatureRoundValuesBiu(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
            => eventArgs.Select(e => e.Feature).Select(AxisAsset.Get).Where(a => a != null).RoundValues().Count();

        /// <summary>Actions to fix up the segment data when an asset is removed.</summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        [BeforeDeleteFeatureRuleDef(70, "LrsAxisAssetFeature_DeleteAsset_BD",
            "FeatureRuleDescription_AxisAssetFeature_DeleteAsset", "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        [UsedImplicitly]
        private void AxisAssetFeatureDeleteAssetBd(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // An empty batch has no first argument to read the feature class from, so the rule
            // returns.
            if (eventArgs.Length == 0)
            {
                return;
            }

            // Reads the settings for all users, not the current user's settings.
            var settings = LrsSettings.GetInstance(Connection, Autodesk.Map.IM.Settings.Dependency.AllUsers);

            // For any other behaviour no map is stored, so the after-delete rule finds nothing and
            // deletes nothing.
            if (settings.AfterDeleteSegmentBehavior != AfterDeleteSegmentBehavior.DeleteChildAssets)
            {
                return;
            }

            // Groups asset FIDs by asset class ID. For example, rows (12, 100), (12, 101) and (15,
            // 7) become 12 → [100, 101] and 15 → [7].
            var dict = new MultiHashMap<long, long, List<long>>
                (ContainerManipulators.CollectingListManipulator<long>.Instance);

            // The query reads from the class of the first argument, so every FID in the batch is
            // looked up in that class.
            var featureClass = eventArgs[0].FeatureClass;

            // Runs before the delete, while the rows that reference the assets can still be read.
            new Query().Select(new QField("F_CLASS_ID_ASSET"), new QField("FID_ASSET")).From(featureClass)
                .Where(new QField("FID").In(eventArgs.Select(e => e.FID))).Execute(Connection)
                .ForEach(r => { dict.PutValue(r.GetInt64(0).Value, r.GetInt64(1).Value); });

            // Stores the same map on every argument under the rule key. The after-delete rule
            // reads it from the first argument only.
            eventArgs.ForEach(e => e.SetValue("LrsAxisAssetFeature_DeleteAsset_BD", dict));
        }

        /// <summary>Actions to fix up the segment data when an asset is removed.</summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        [AfterDeleteFeatureRuleDef(130, "LrsAxisAssetFeature_DeleteAsset_AD",
            "FeatureRuleDescription_AxisAssetFeature_DeleteAsset", "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        [UsedImplicitly]
        private void AxisAssetFeatureDeleteAssetAd(FidEventArgs[] eventArgs, params string[] parameters)
        {
            // An empty batch has no first argument to read the map from.
            if (eventArgs.Length == 0)
            {
                return;
            }

            // The map is missing when the before-delete rule returned early, for example when the
            // setting is not DeleteChildAssets.
            if (!eventArgs[0].TryGetValue("LrsAxisAssetFeature_DeleteAsset_BD", out object obj))
            {
                return;
            }

            // The cast matches the type built in the before-delete rule. Both rules use the same
            // key string.
            var dict = (MultiHashMap<long, long, List<long>>)obj;

            foreach (var kvp in dict)
            {
                // Deletes, for each asset class ID, all collected asset FIDs in one call.
                Connection.FeatureClasses.Get(kvp.Key).DeleteFeatures(kvp.Value);
            }
        }

        /// <summary>
        /// Prevents from updating route segment geometry
        /// </summary>
        /// <param name="eventArgs"></param>
        /// <param name="parameters"></param>
        [BeforeInsertUpdateFeatureRuleDef(30, "LrsRouteSegmentFeature_PreventGeometryEdit_BIU",
            "FeatureRuleDescription_RouteSegmentFeaturePreventGeomEdit_BIU",
            RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void RouteSegmentFeaturePreventGeomEditBiu(FeatureCancelEventArgs[] eventArgs,
            params string[] parameters)
        {
            // While RouteSegmentGeomUpdateDisabled is set, geometry edits to route segments are
            // allowed.
            using (var ctx = GetRecursionContext(RecursionContextName))
            {
                var updateDisabled = ctx.GetValue<bool>(RouteSegmentGeomUpdateDisabled);
                if (updateDisabled)
                    return;
            }

            foreach (var arg in eventArgs)
            {
                // Only a non-null geometry that is marked modified is rejected, so edits to
                // attributes alone pass. One such feature cancels the whole batch.
                if (arg.Feature.Attributes.Geometry != null && arg.Feature.Attributes.Geometry.Modified)
                {
                    throw new LrsLockedGeometryException(Resources.Exception_RouteSegmentGeometriesCannotBeModified);
                }
            }
        }
    }
}

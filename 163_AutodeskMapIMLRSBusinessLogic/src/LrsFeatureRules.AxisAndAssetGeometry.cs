/*
 * Feature rules for LRS axis, axis segment and asset feature classes, run before or after insert,
 * update and delete events. Several rules first read a flag from the recursion context and return
 * at once when it is set, so other code can switch them off. Before and after rules pass data to
 * each other through values stored on the event args under the rule's name. The axis delete pair
 * hands on the route segment FIDs that the after-delete rule removes. The asset geometry pair
 * marks features whose geometry changed so the after-update rule clears the measure info of the
 * linked axis assets.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.DAL.Queries;
using Autodesk.Map.IM.Data.DAL.Queries.Support;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.LRS.API;
using Autodesk.Map.IM.LRS.BusinessLogic.Properties;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Tools.Extensions;
// using Autodesk.Map.IM.Tools.Helpers; (no part holds it; nothing here uses it)
using JetBrains.Annotations;
using log4net;
using System;
using System.Collections.Generic;
using System.Linq;
using Expression = Autodesk.Map.IM.Data.DAL.Queries.Expression;

using LrsInvalidOperationException = Autodesk.Map.IM.LRS.DataModel.LrsInvalidOperationException;
namespace Autodesk.Map.IM.LRS.BusinessLogic
{
    public partial class LrsFeatureRules : FeatureRulePlugIn
    {
        [BeforeInsertUpdateFeatureRuleDef(200, "LrsAxisSegmentFeature_Constraint_BI", "FeatureRuleDescription_AxisSegmentFeatureConstraint", RuleTriggerEvent.BeforeInsert, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Attribute)]
        [UsedImplicitly]
        private void AxisSegmentFeatureConstraintBi(Events.FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Features that AxisSegment.Get cannot turn into an axis segment come back null and
            // are dropped.
            var segments = eventArgs.Select(e => DataModel.DataAccess.AxisSegment.Get(e.Feature))
                .Where(a => a != null);

            // One query per axis: for example, new segments 5 and 7 on axis 3 are checked with
            // FID_AXIS = 3 and FID_SEGMENT IN (5, 7).
            foreach (var axisSegments in segments.GroupBy(a => a.AxisFID))
            {
                var fidCondition = new QField("FID_SEGMENT");
                var condition = fidCondition.In(axisSegments.Select(a => a.SegmentFID));
                // Split on the connection turns the IN condition into one or more conditions; each
                // runs as its own query, and the first one with hits throws.
                foreach (var cond in condition.Split(Connection))
                {
                    // The table queried is the feature class of the first event arg, so all args
                    // are taken to belong to that class.
                    List<Record> results = new Query()
                        .Select(fidCondition)
                        .From(eventArgs[0].Feature.FeatureClass)
                        .Where(new QField("FID_AXIS") == axisSegments.Key & cond)
                        .Execute(Connection)
                        .ToList();
                    // Rows found before the insert mean the axis and segment pair is already
                    // stored; the message lists the clashing segment FIDs joined by commas, plus
                    // the axis FID.
                    if (results.Count > 0)
                    {
                        throw new API.LrsInvalidOperationException(Resources.Exception_LrsFeatureRules_AxisSegmentContraintViolation(StringUtils.JoinToString(results.Select(r => r.GetInt64(0)), ","),
                            axisSegments.Key));
                    }
                }
            }
        }

        [BeforeInsertUpdateFeatureRuleDef(30, "LrsAxisFeature_PreventGeomEdit_BIU", "FeatureRuleDescription_AxisFeaturePreventGeomEdit_BIU", RuleTriggerEvent.BeforeInsert | RuleTriggerEvent.BeforeUpdate, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitlyAttribute]
        private void AxisFeaturePreventGeomEditBiu(Events.FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // When the recursion context flag is set, the geometry lock is skipped for the whole
            // batch.
            using (var context = GetRecursionContext(RecursionContextName))
            {
                var disabled = context.GetValue<bool>(AxisFeaturePreventGeomEditDisabled);
                if (disabled)
                {
                    return;
                }
            }

            foreach (var arg in eventArgs)
            {
                // Only a changed geometry is rejected; inserts or updates that leave the geometry
                // untouched pass.
                if (arg.Feature.Attributes.Geometry != null && arg.Feature.Attributes.Geometry.Modified)
                {
                    throw new LrsLockedGeometryException(Resources.Exception_AxisGeometriesCannotBeModified);
                }
            }
        }

        [AfterInsertUpdateFeatureRuleDef(150, "LrsAxisFeature_UpdateGeometry_AI", "FeatureRuleDescription_AxisFeature_UpdateGeometry_AI", RuleTriggerEvent.AfterInsert, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void AxisFeatureUpdateGeometryAi(Events.FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var arg in eventArgs)
            {
                DataModel.DataAccess.Axis axis;
                // An axis that cannot be loaded is logged and skipped rather than thrown, so the
                // other args are still handled.
                if (!DataModel.DataAccess.Axis.TryGet(arg.Feature, out axis))
                {
                    Log.WarnFormat("Failed to fetch axis {0}", arg.FID);
                    continue;
                }

                // Every segment returned for the axis is wrapped as an event arg, so the shared
                // geometry update runs over them as if they had been inserted or updated.
                var segments = axis.GetAxisSegments(null, null);
                var featureArgs = segments
                    .Select(axs => new Events.FeatureEventArgs(axs.Feature))
                    .ToList();

                UpdateAxisGeometryAfterInsertUpdate(featureArgs);
            }
        }

        [BeforeDeleteFeatureRuleDef(70, "LrsAxisFeature_Delete_BD", "FeatureRuleDescription_AxisFeature_Delete", "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void AxisFeatureDeleteBd(Events.FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Guards the eventArgs[0] lookup below.
            if (eventArgs.Length == 0)
            {
                return;
            }
            Lrs lrs;
            // The LRS is found from the first arg's feature class only; if none is found, nothing
            // is stored and the after-delete rule returns early.
            if (Connection.LrsDefinitions.GetWithFC(eventArgs[0].FeatureClass, null).TryGetFirst(out lrs))
            {
                // Collects the FIDs of the route segments that reference any axis being deleted; a
                // null FID reads as -1.
                var deleteList = new Query()
                    .Select(new QField("FID"))
                    .From(new QTable(lrs.RouteSegmentTableName))
                    .Where(new QField("FID_AXIS")
                        .In(eventArgs.Select(e => e.FID))).Execute(Connection)
                    .Select(r => r.GetInt64(0, -1)).ToList();
                // The same list is stored on every arg, though the after-delete rule reads only
                // the first.
                eventArgs.ForEach(e => e.SetValue("LrsAxisFeature_Delete_BD", deleteList));
            }
        }

        [AfterDeleteFeatureRuleDef(130, "LrsAxisFeature_Delete_AD", "FeatureRuleDescription_AxisFeature_Delete", "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.LineString)]
        [UsedImplicitly]
        private void AxisFeatureDeleteAd(Events.FidEventArgs[] eventArgs, params string[] parameters)
        {
            if (eventArgs.Length == 0)
            {
                return;
            }
            object value;
            // With no list stored by the before-delete rule, there is nothing to remove.
            if (!eventArgs[0].TryGetValue("LrsAxisFeature_Delete_BD", out value))
            {
                return;
            }
            // The cast relies on the before-delete rule having stored a List<long>.
            var deleteList = (List<long>)value;
            Lrs lrs;
            if (Connection.LrsDefinitions.GetWithFC(eventArgs[0].FeatureClass, null).TryGetFirst(out lrs))
            {
                Connection.FeatureClasses.Get(lrs.RouteSegmentTableName).DeleteFeatures(deleteList);
            }
        }

        [BeforeInsertUpdateFeatureRuleDef(30, "LrsAssetFeature_PreventGeomEdit_BU", "FeatureRuleDescription_AssetFeaturePreventGeomEdit_BU", RuleTriggerEvent.BeforeUpdate, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        [RuleFeatureClassType(FeatureClassType.Attribute)]
        [UsedImplicitlyAttribute]
        private void AssetFeaturePreventGeomEditBu(Events.FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            using (var context = GetRecursionContext(RecursionContextName))
            {
                var disabled = context.GetValue<bool>(AssetFeaturePreventGeomEditDisabled);
                if (disabled)
                {
                    return;
                }
            }

            var fcIDs = eventArgs.Select(e => e.Feature.FeatureClass.ID);
            // Joins asset-role LRS feature classes that lock geometry with the updated features'
            // class IDs; this yields one entry per matching event arg, so the same pair can
            // repeat.
            var lrsFcs = Connection.LrsDefinitions
                .SelectMany(lrs => lrs.FeatureClasses).Where(fc => fc.LockGeometry && fc.LrsRole == Role.Asset)
                .Join(fcIDs, lrsFC => lrsFC.FeatureClassId, id => id, (lrs, id) => new { LRS = lrs, FClassID = id })
                .ToList();

            if (lrsFcs.Count != 0)
            {
                var exceptions = new List<FeatureClassesLockedException>();
                // The group key is the LRS feature class entry; its Lrs names the axis asset table
                // to check.
                foreach (var lrsInfo in lrsFcs.GroupBy(i => i.LRS))
                {
                    var idHash = lrsInfo.Select(i => i.FClassID).Distinct().ConvertToHashSet(id => id);
                    var featIDs = eventArgs.Where(arg => idHash.Contains(arg.Feature.FeatureClass.ID)).Select(arg => arg.Feature.FID);
                    var fClass = Connection.FeatureClasses.Get(lrsInfo.Key.Lrs.AxisAssetTableName);
                    // A class is only reported as locked when an updated feature is actually
                    // registered as an asset in the axis asset table, and one row is enough to
                    // know that.
                    var assetCheck = new Query()
                        .Select(Expression.Constant(1))
                        .From(fClass)
                        .Where(new QField("F_CLASS_ID_ASSET").In(idHash) & new QField("FID_ASSET").In(featIDs))
                        .LimitTo(1); // we are only interested in if we have any result.
                    if (assetCheck.Execute(Connection).Any())
                    {
                        // Distinct drops repeated class and ID pairs, since the anonymous type
                        // compares by value.
                        var lockedFc = lrsInfo.Distinct().Select(info => Connection.FeatureClasses.Get(info.FClassID));
                        var exeption = new FeatureClassesLockedException(lrsInfo.Key.Lrs, lockedFc.ToList());
                        exceptions.Add(exeption);
                    }
                }
                // All locked LRS are gathered first, then thrown together as one exception whose
                // message joins theirs with newlines; the single exceptions stay reachable under
                // Data["LockExceptions"].
                if (exceptions.Count > 0)
                {
                    var exception = new DataModel.LrsInvalidOperationException(exceptions.Select(exeption => exeption.Message).JoinToString(Environment.NewLine));
                    exception.Data.Add("LockExceptions", exceptions);
                    throw exception;
                }
            }

            // Reached only when no lock was hit; marks args whose geometry changed so the
            // after-update rule recomputes their measures.
            foreach (var arg in eventArgs)
            {
                if (arg.Feature.Attributes.Geometry != null && arg.Feature.Attributes.Geometry.Modified)
                {
                    arg.SetValue("LrsAssetFeature_PreventGeomEdit_BU", true);
                }
            }
        }

        [AfterInsertUpdateFeatureRuleDef(150, "LrsAssetFeatureGeometry_UpdateAssetMeasure_AU", "FeatureRuleDescription_AssetFeatureGeometry_UpdateAssetMeasure_AU", RuleTriggerEvent.AfterUpdate, "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Point)]
        [RuleFeatureClassType(FeatureClassType.Attribute)]
        [UsedImplicitly]
        private void AssetFeatureGeometryUpdateAssetMeasureAu(Events.FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            using (var context = GetRecursionContext(RecursionContextName))
            {
                var disabled = context.GetValue<bool>(UpdateAssetMeasureDisabled);
                if (disabled)
                {
                    return;
                }
            }

            // Only the presence of the mark set before the update counts; its value is ignored.
            var updateMeasureArgs = eventArgs.Where(arg => arg.TryGetValue("LrsAssetFeature_PreventGeomEdit_BU", out _));
            var ids = updateMeasureArgs.Select(arg => arg.FID);

            // Axis assets linked to the marked features have their measure info cleared, and are
            // then saved in one UpdateFeatures call per feature class.
            var axisAssets = DataModel.DataAccess.AxisAsset
                .GetWithAsset(Connection, ids)
                .ForEachChained(a => a.ClearMeasureInfo())
                .Select(a => ((FeatureItem)a).Feature);

            foreach (var group in axisAssets.GroupBy(f => f.FeatureClass))
            {
                group.Key.UpdateFeatures(group, false);
            }
        }

        [BeforeDeleteFeatureRuleDef(70, "LrsAssetFeature_SplitLineAsset_BD", "FeatureRuleDescription_AssetFeature_DeleteAssetSplit", "1.00.00")]
        [RuleFeatureClassType(FeatureClassType.Attribute)]
        [UsedImplicitly]
        private void AssetFeatureSplitLineAssetBd(Events.FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (var arg in eventArgs)
            {
                // Only deletes that are part of a split are handled; all others pass untouched.
                if (!arg.IsPartOfSplit)
                {
                    continue;
                }

                var delAssets = new List<DataModel.DataAccess.Asset>();
                var axisForDelAssets = new List<DataModel.DataAccess.Axis>();

                // The feature is loaded here, before the delete, while it still exists.
                var feature = arg.FeatureClass.GetFeature(arg.FID);
                foreach (var asset in DataModel.DataAccess.Asset.Get(feature))
                {
                    delAssets.Add(asset);
                    // The two lists run in parallel: the axis at index i belongs to the asset at
                    // index i.
                    axisForDelAssets.Add(asset.GetAxis());
                }

                // Stored as a two-element array with the assets first and the axes second; any
                // reader must unpack it in that order.
                var value = new object[] { delAssets, axisForDelAssets };
                arg.SetValue("LrsAssetFeature_SplitLineAsset_BD", value);
            }
        }
    }
}

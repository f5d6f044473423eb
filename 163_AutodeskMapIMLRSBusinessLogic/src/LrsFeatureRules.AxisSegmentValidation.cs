/*
 * Before-insert and before-update rules for axis segment features, plus an after-delete rule for
 * segment features; each handler first reads a flag from the recursion context named by
 * RecursionContextName and returns early when it is set. The insert path validates the new
 * features and then recomputes segment measures per axis, while the update path rejects edits to
 * the attributes that tie a segment to its axis.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.LRS.DataModel;
using Autodesk.Map.IM.LRS.DataModel.DataAccess;
using Autodesk.Map.IM.LRS.BusinessLogic.Properties;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Validation;
using JetBrains.Annotations;
using System.Linq;
using log4net;

using LrsInvalidOperationException = Autodesk.Map.IM.LRS.DataModel.LrsInvalidOperationException;
namespace Autodesk.Map.IM.LRS.BusinessLogic;

public partial class LrsFeatureRules : FeatureRulePlugIn
{
    #region Methods

    [AfterDeleteFeatureRuleDef(130, "LrsSegmentFeature_Delete_AD", "FeatureRuleDescription_SegmentFeature_DeleteSegment", "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)]
    [UsedImplicitly]
    private void SegmentFeatureDeleteAd(FidEventArgs[] eventArgs, params string[] parameters)
    {
        using (var ctx = GetRecursionContext(RecursionContextName))
        {
            if (ctx.GetValue<bool>(DeleteSegmentFeatureRulesDisabled))
            {
                return;
            }
        }
    }
    [BeforeInsertUpdateFeatureRuleDef(29, "LrsAxisSegmentFeature_ValidateData_BI", "FeatureRuleDescription_AxisSegmentFeatureValidateData", RuleTriggerEvent.Insert, "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)]
    [UsedImplicitly]
    private void AxisSegmentFeatureValidateDataBI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
        using (var ctx = GetRecursionContext(RecursionContextName))
        {
            // Set within the recursion context to skip validation, so this rule can be bypassed
            // while the flag is on.
            if (ctx.GetValue<bool>(InsertAxisSegmentValidateDataDisabled))
            {
                return;
            }
        }

        var features = eventArgs.Select(e => e.Feature);
        // Validation covers the whole batch in one call rather than one feature at a time.
        var validationExceptions = AxisSegment.ValidateFeatures(features,true);

        // Only the first ValidationException found is thrown; any further errors in the batch are
        // not reported.
        if (validationExceptions.TryGetFirst<ValidationException>(out var validationException))
        {
            throw validationException;
        }
    }
    [BeforeInsertUpdateFeatureRuleDef(30, "LrsAxisSegmentFeature_PreventReferenceFidUpdates_BU", "FeatureRuleDescription_AxisSegmentFeature_PreventReferenceFidUpdates", RuleTriggerEvent.Update, "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)]
    [UsedImplicitly]
    private void AxisSegmentFeaturePreventReferenceFidUpdatesBu(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
        using (var ctx = GetRecursionContext(RecursionContextName))
        {
            // This guard uses the same UpdateSegmentMeasureDisabled flag as the measure update
            // rule below, so both are switched off together.
            if (ctx.GetValue<bool>(UpdateSegmentMeasureDisabled))
            {
                return;
            }
        }

        // The check covers the whole batch: if any one feature changes any of the four reference
        // attributes, the update of every feature in the batch throws.
        bool isUpdating = eventArgs.Select(e => e.Feature).Where(f => f.Attributes.Get("FID_AXIS").Modified ||
                                                f.Attributes.Get("FID_SEGMENT").Modified||
                                                f.Attributes.Get("F_CLASS_ID_SEGMENT").Modified||
                                                f.Attributes.Get("MEASURE_DIRECTION").Modified
                                                ).Any();

        if (isUpdating)
        {
            throw new LrsInvalidOperationException(Resources.LrsFeatureRules_AxisSegmentFeaturePreventReferenceFidUpdatesBu_AttributesCanNotBeUpdated);
        }
    }
    [BeforeInsertUpdateFeatureRuleDef(35, "LrsAxisSegmentFeature_UpdateMeasure_BI", "FeatureRuleDescription_AxisSegmentFeatureUpdateMeasure_BI", RuleTriggerEvent.Insert, "1.00.00")]
    [RuleFeatureClassType(FeatureClassType.Attribute)]
    [UsedImplicitly]
    private void AxisSegmentFeatureUpdateSegmentMeasureBi(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
    {
        using (var ctx = GetRecursionContext(RecursionContextName))
        {
            if (ctx.GetValue<bool>(UpdateSegmentMeasureDisabled))
            {
                return;
            }
        }

        // Features for which AxisSegment.Get returns null are dropped, and the rest are grouped by
        // axis FID. For example, segments on axes 5, 5 and 7 form two groups, so
        // UpdateSegmentMeasures runs twice, once with both axis 5 segments together.
        var segmentGroups= eventArgs.Select(e => AxisSegment.Get(e.Feature)).Where(a => a != null).GroupBy(a => a.AxisFID);
        long axisFid;
        Axis axis = default;
        foreach (var segmentGroup in segmentGroups)
        {
            axisFid = segmentGroup.Key;
            // An axis FID that cannot be resolved through Connection is skipped without error, and
            // its segments get no measure update.
            if (Axis.TryGet(Connection, axisFid, out axis))
            {
                var axisSegments = segmentGroup.ToList();
                if (axisSegments.Count != 0)
                {
                    UpdateSegmentMeasures(axis, axisSegments);
                }
            }
        }
    }

    #endregion Methods
}

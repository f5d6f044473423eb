/*
 * Applies a pending SyncOperation for a feature class in the Segment role to an Lrs doc.
 * ApplyChanges switches on Operation: Insert creates and adds an LrsFeatureClass and registers its
 * feature rules, Delete removes the bound LrsFeatureClass and its rules, and Update re-registers
 * rules. Every operation except an unknown value, which throws, then goes through UpdateRelation
 * with the axis-segment table and the FID_SEGMENT attribute, and Operation returns to None. Get
 * builds a configuration from an existing LrsFeatureClass, and Reset rebinds one; neither touches
 * the doc.
 */
using System;
using System.Diagnostics;

using JetBrains.Annotations;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Update.Properties;

namespace Autodesk.Map.IM.Update.DataModels.LRS
{
    /// <summary>
    /// Represents a Segment table.
    /// </summary>
    [DebuggerDisplay("{FeatureClass.Name}")]
    public class SegmentConfiguration : FeatureClassConfiguration
    {
        #region Fields

        /// <summary>
        /// Attribute name passed to UpdateRelation as the segment key column on the axis-segment
        /// table.
        /// </summary>
        private string ATTRIBUTE_FID_SEGMENT = "FID_SEGMENT";

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="SegmentConfiguration"/> class.
        /// </summary>
        public SegmentConfiguration()
            : base()
        {

        }

        #endregion

        #region Methods

        // "Applies" this itself to LRS doc.
        internal override LrsFeatureClass ApplyChanges(Lrs lrs)
        {
            SyncOperation operation = Operation;

            // Only the Insert branch assigns this, so Delete, Update and None return null.
            LrsFeatureClass lrsFeatureClass = null;

            switch (operation)
            {
                case SyncOperation.Insert:
                    lrsFeatureClass = new LrsFeatureClass(lrs) { FeatureClassId = FeatureClass.ID, LrsRole = Role.Segment };
                    lrs.FeatureClasses.Add(lrsFeatureClass);
                    AssignFeatureRules(lrsFeatureClass);
                    break;

                case SyncOperation.Delete:
                    if (LrsFeatureClass != null)
                    {
                        lrs.FeatureClasses.Remove(LrsFeatureClass);
                        RemoveFeatureRules(LrsFeatureClass);
                    }
                    // Cleared even when already null, so a later Update skips rule assignment
                    // until a new class is bound.
                    LrsFeatureClass = null;
                    break;

                case SyncOperation.Update:
                    // Update with no bound LrsFeatureClass assigns no rules but still refreshes
                    // the relation below.
                    if (LrsFeatureClass != null)
                    {
                        AssignFeatureRules(LrsFeatureClass);
                    }
                    break;

                // None still reaches UpdateRelation, so the relation is refreshed without changing
                // the doc's feature classes.
                case SyncOperation.None:
                    // Used when relation is changed and we need to inform this class call its relation as well.
                    break;

                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The target class must also be updated so that relation is re-created.
            Relation r;
            // The captured operation, not the reset value, decides how the relation is rebuilt;
            // the out relation is not used afterwards.
            UpdateRelation(operation, lrs.AxisSegmentTableName, ATTRIBUTE_FID_SEGMENT, out r);

            // Resetting makes a repeated ApplyChanges with no new change a no-op in the switch, so
            // it won't insert or delete twice.
            Operation = SyncOperation.None;

            return lrsFeatureClass;
        }

        // We do not want doc changes.
        internal override void Reset(LrsFeatureClass lrsFeatureClass)
        {
            // Null is accepted and simply unbinds the configuration.
            if (lrsFeatureClass != null && lrsFeatureClass.LrsRole != Role.Segment)
            {
                throw new ArgumentException("Role does not match");
            }

            LrsFeatureClass = lrsFeatureClass;
        }

        // We do not want doc changes.
        [NotNull]
        internal static SegmentConfiguration Get([NotNull] LrsFeatureClass featureClassConfig)
        {
            if (featureClassConfig == null) throw new ArgumentNullException("featureClassConfig");
            if (featureClassConfig.LrsRole != Role.Segment) throw new ArgumentException("LrsFeatureClass is not type of segment");

            // Operation starts as None, so applying changes right after loading only refreshes the
            // relation instead of re-inserting the class.
            var result = new SegmentConfiguration(){ FeatureClassId = featureClassConfig.FeatureClassId, FeatureClass = featureClassConfig.FeatureClass, Operation = SyncOperation.None, LrsFeatureClass = featureClassConfig };
            return result;
        }

        private void AssignFeatureRules([NotNull] LrsFeatureClass lrsFeatureClass)
        {
            if (lrsFeatureClass.LrsRole != Role.Segment)
            {
                throw new LrsInvalidOperationException(Resources.Exception_LRSSegmentFeature_AIUFeatureRuleCanOnlyBeAssignedToSegmentFeatureClasses);
            }

            FeatureClass segmentFeatureClass = lrsFeatureClass.FeatureClass;

            // Rules are added in list order; if a later definition is missing, AddFeatureRule
            // throws and the earlier rules stay added.
            AddFeatureRule("LrsSegmentFeatureGeometry_UpdateAxisAssetRouteGeometries_BIU", segmentFeatureClass);

            AddFeatureRule("LrsSegmentFeatureGeometry_UpdateAxisGeometry_AIU", segmentFeatureClass);
            AddFeatureRule("LrsSegmentFeatureGeometry_UpdateAssetGeometry_AIU", segmentFeatureClass);
            AddFeatureRule("LrsSegmentFeatureGeometry_UpdateRouteSegmentGeometry_AIU", segmentFeatureClass);
            AddFeatureRule("LrsSegmentFeature_SplitSegments_BD", segmentFeatureClass);
            AddFeatureRule("LrsSegmentFeature_SplitSegments_AD", segmentFeatureClass);
            AddFeatureRule("LrsSegmentFeature_JoinSegments_BI", segmentFeatureClass);
            AddFeatureRule("LrsSegmentFeature_JoinSegments_AI", segmentFeatureClass);
            AddFeatureRule("LrsSegmentFeature_Delete_BD", segmentFeatureClass);
            AddFeatureRule("LrsSegmentFeature_Delete_AD", segmentFeatureClass);
        }

        private void AddFeatureRule(string featureRuleName, FeatureClass segmentFeatureClass)
        {
            // LrsDefinition must be set before Insert or Update reaches here; the check runs once
            // per rule.
            if (LrsDefinition == null)
            {
                throw new LrsInvalidOperationException("No LrsDefinition set for this segment configuration");
            }

            // Definitions are looked up by rule name, assembly file and rule class; a null result
            // means the definition is not registered on this connection.
            RuleDef ruleDef = LrsDefinition.Connection.RuleDefs[featureRuleName, "Autodesk.Map.IM.LRS.BusinessLogic.dll", "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules"];
            if (ruleDef == null)
            {
                throw new LrsInvalidOperationException(string.Format(Resources.Exception_FeatureRule0InClass1NotFound, featureRuleName, "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules"));
            }

            // Add may return null, and only a non-null rule base is passed to Update.
            RuleBase ruleBase = segmentFeatureClass.Connection.RuleBases.Add(ruleDef, segmentFeatureClass);
            if (ruleBase != null)
            {
                segmentFeatureClass.Connection.RuleBases.Update(ruleBase);
            }
        }

        /// <summary>
        /// Uses the same ten rule names as AssignFeatureRules, so a rule added there needs a
        /// matching line here for deletion to remove it.
        /// </summary>
        private void RemoveFeatureRules(LrsFeatureClass lrsFeatureClass)
        {
            // BIU
            RemoveFeatureRuleIfNoMoreNeeded("LrsSegmentFeatureGeometry_UpdateAxisAssetRouteGeometries_BIU", lrsFeatureClass.FeatureClassId, Role.Segment);

            // AIU
            RemoveFeatureRuleIfNoMoreNeeded("LrsSegmentFeatureGeometry_UpdateAxisGeometry_AIU", lrsFeatureClass.FeatureClassId, Role.Segment);
            RemoveFeatureRuleIfNoMoreNeeded("LrsSegmentFeatureGeometry_UpdateAssetGeometry_AIU", lrsFeatureClass.FeatureClassId, Role.Segment);
            RemoveFeatureRuleIfNoMoreNeeded("LrsSegmentFeatureGeometry_UpdateRouteSegmentGeometry_AIU", lrsFeatureClass.FeatureClassId, Role.Segment);
            RemoveFeatureRuleIfNoMoreNeeded("LrsSegmentFeature_SplitSegments_BD", lrsFeatureClass.FeatureClassId, Role.Segment);
            RemoveFeatureRuleIfNoMoreNeeded("LrsSegmentFeature_SplitSegments_AD", lrsFeatureClass.FeatureClassId, Role.Segment);
            RemoveFeatureRuleIfNoMoreNeeded("LrsSegmentFeature_JoinSegments_BI", lrsFeatureClass.FeatureClassId, Role.Segment);
            RemoveFeatureRuleIfNoMoreNeeded("LrsSegmentFeature_JoinSegments_AI", lrsFeatureClass.FeatureClassId, Role.Segment);

            // Delete
            RemoveFeatureRuleIfNoMoreNeeded("LrsSegmentFeature_Delete_BD", lrsFeatureClass.FeatureClassId, Role.Segment);
            RemoveFeatureRuleIfNoMoreNeeded("LrsSegmentFeature_Delete_AD", lrsFeatureClass.FeatureClassId, Role.Segment);
        }

        #endregion
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Resources;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Lrs;
using Autodesk.Map.IM.Update.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.DataModels.LRS
{
    /// <summary>
    /// Defines the configuration of a LRS Asset.
    /// </summary>
    [DebuggerDisplay("{FeatureClass.Name}, Behavior: {Behavior}, OrientationBehavior: {OrientationBehavior}")]
    public class AssetConfiguration : FeatureClassConfiguration, ICloneable
    {
        /// <summary>
        /// Backing field for Operation; while it is None the getter works out None or Update by
        /// comparing against the stored LrsFeatureClass instead of returning this value.
        /// </summary>
        private SyncOperation operation;
        /// <summary>
        /// Column name of Asset featur class fid
        /// </summary>
        string ATTRIBUTE_FID_ASSET = "FID_ASSET";

        /// <summary>
        /// creates a new AssetConfiguration instance. Initialized with default settings: Behavior = EditCLR and OrientationBehavior = EditListCor
        /// </summary>
        public AssetConfiguration()
        {
            // Defaults used for a configuration that has no stored definition yet; Get overwrites
            // them with the stored values.
            Behavior = LrsBehavior.Normal;
            OrientationBehavior = LrsOrientationBehavior.Free;
        }

        /// <summary>
        /// Gets or sets the LrsOrientationBehavior that should be used for edits in this assets feature class
        /// </summary>
        public LrsOrientationBehavior OrientationBehavior { get; set; }

        /// <summary>
        /// Gets or sets the LrsBehavior that should be used for edits in this assets feature class
        /// </summary>
        public LrsBehavior Behavior { get; set; }

        /// <summary>
        /// Gets or sets a flag indicating whether the geometry of this segment feature class should be locked
        /// </summary>
        public bool LockGeometry { get; set; }
        /// <summary>
        /// Gets the current operation for this Asset configuration.<br/>
        /// Automatically set to <see cref="SyncOperation.Update"/> if a change is recognized.
        /// </summary>
        internal override SyncOperation Operation
        {
            get
            {
                // Change detection runs only when a stored definition exists and no explicit
                // operation was set, so an explicit Insert or Delete always wins over a computed
                // Update.
                if (LrsFeatureClass != null && operation == SyncOperation.None)
                {
                    // Only these three settings count as a change; FeatureClass and FeatureClassId
                    // differences never produce Update here.
                    var changed = Behavior != LrsFeatureClass.Behavior || OrientationBehavior != LrsFeatureClass.OrientationBehavior || LockGeometry != LrsFeatureClass.LockGeometry;
                    if (!changed)
                    {
                        // Returning None here leaves the backing field at None, so the comparison
                        // runs again on the next read.
                        return SyncOperation.None;
                    }

                    // Update is reported but never stored, so reverting the settings to the stored
                    // values makes the operation None again.
                    return SyncOperation.Update;
                }

                return operation;
            }
            set
            {
                // Once the field holds Update, any further assignment throws, including a reset to
                // None.
                if (operation == SyncOperation.Update)
                {
                    throw new InvalidOperationException("Update cannot be set");
                }

                // Assigning None re-enables the computed Update from the getter whenever a stored
                // definition is present.
                operation = value;
            }
        }

        /// <summary>
        /// Gets the type (format of geometry) that this LRS Asset requires.<br/>
        /// Can be: Point, Line, None
        /// </summary>
        public string Type
        {
            get
            {
                // A configuration with no feature class reports "None", the same as an unsupported
                // geometry type.
                if (FeatureClass == null)
                {
                    return "None";
                }

                // Only single points and multi linestrings map to a geometry type; every other
                // feature class type is reported as "None".
                switch (FeatureClass.Type)
                {
                    case FeatureClassType.Point:
                        return "Point";
                    case FeatureClassType.LineString:
                        return "Line";
                    default:
                        return "None";
                }
            }
        }
        #region Internal Integration

        /// <inheritdoc/>
        internal override LrsFeatureClass ApplyChanges(Autodesk.Map.IM.Data.Doc.Lrs.Lrs lrs)
        {
            // The operation is read once, because the steps below change LrsFeatureClass, and that
            // changes what the getter would return.
            var currentOperation = Operation;
            switch (currentOperation)
            {
                case SyncOperation.Insert:
                    // FeatureClass must be set for an insert; its ID becomes the stored feature
                    // class id.
                    LrsFeatureClass = new LrsFeatureClass(lrs)
                    {
                        FeatureClassId = FeatureClass.ID,
                        LrsRole = Role.Asset,
                        Behavior = Behavior,
                        OrientationBehavior = OrientationBehavior,
                        LockGeometry = LockGeometry
                    };

                    // The new entry is added to the collection before its rules are assigned,
                    // because the rules are created against the feature class it names.
                    lrs.FeatureClasses.Add(LrsFeatureClass);
                    AssignFeatureRules(LrsFeatureClass);

                    // Every branch ends in the None case, so the relation step and the reset of
                    // Operation run after each operation.
                    goto case SyncOperation.None;
                case SyncOperation.Delete:
                    // A delete without a stored definition skips the removal from the collection
                    // and the removal of the feature rules.
                    if (LrsFeatureClass != null)
                    {
                        lrs.FeatureClasses.Remove(LrsFeatureClass);
                        RemoveFeatureRules(LrsFeatureClass);
                    }

                    // Cleared so that a later Operation read no longer compares against the
                    // removed definition.
                    LrsFeatureClass = null;
                    goto case SyncOperation.None;
                case SyncOperation.Update:
                    // An Update with no stored definition has nothing to write to, so only the
                    // relation step runs.
                    if (LrsFeatureClass == null)
                    {
                        goto case SyncOperation.None;
                    }

                    LrsFeatureClass.Behavior = Behavior;
                    LrsFeatureClass.OrientationBehavior = OrientationBehavior;
                    LrsFeatureClass.LockGeometry = LockGeometry;
                    // Update is called after all three settings are copied, so they are saved
                    // together.
                    LrsFeatureClass.Update();
                    goto case SyncOperation.None;
                default:
                    // Reached only for operation values that have no case above.
                    throw new ArgumentOutOfRangeException();
                case SyncOperation.None:
                    Relation relation;
                    // The operation read at the start decides the relation work: Insert adds the
                    // link from the axis asset table, Delete removes it, and None leaves it as it
                    // is.
                    UpdateRelation(currentOperation, lrs.AxisAssetTableName,ATTRIBUTE_FID_ASSET,out relation);
                    // Written to the backing field, so the setter's check that rejects a stored
                    // Update does not apply here.
                    operation = SyncOperation.None;
                    // The return is always null, even after an insert.
                    return null;
            }
        }

        /// <inheritdoc/>
        internal override void Reset(LrsFeatureClass lrsFeatureClass)
        {
            // A null argument is accepted and detaches the configuration; a non-null one must have
            // the Asset role.
            if (lrsFeatureClass != null && lrsFeatureClass.LrsRole != Role.Asset)
            {
                throw new ArgumentException("Role does not match");
            }

            LrsFeatureClass = lrsFeatureClass;
        }

        /// <summary>
        /// Returns a new LrsAssetConfiguration instance by the given one.
        /// </summary>
        /// <param name="featureClassConfig">Lrs feature class</param>
        /// <exception cref="ArgumentNullException">thrown when featureClassConfig is null</exception>
        /// <exception cref="ArgumentException">thrown when featureClassConfig.LrsRole is not asset</exception>
        [NotNull]
        public static AssetConfiguration Get([NotNull] LrsFeatureClass featureClassConfig)
        {
            // The null check comes first because the role check after it reads the argument.
            if (featureClassConfig == null)
            {
                throw new ArgumentNullException("featureClassConfig");
            }

            // Only Asset roles are accepted, the same rule that Reset applies.
            if (featureClassConfig.LrsRole != Role.Asset)
            {
                throw new ArgumentException("LrsFeatureClass is not type of asset");
            }

            // Operation is set to None here, so later edits to these copied settings are picked up
            // as an Update.
            return new AssetConfiguration()
            {
                FeatureClassId = (long)featureClassConfig.FeatureClass.ID,
                FeatureClass = featureClassConfig.FeatureClass,
                Behavior = featureClassConfig.Behavior,
                OrientationBehavior = featureClassConfig.OrientationBehavior,
                LockGeometry = featureClassConfig.LockGeometry,
                Operation = SyncOperation.None,
                LrsFeatureClass = featureClassConfig
            };
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Adds all required feature rules for an lrs feature class of role Asset.
        /// </summary>
        /// <param name="lrsFeatureClass">lrs feature class</param>
        /// <exception cref="LrsInvalidOperationException">Thrown when the lrs feature class does not have the asset role</exception>
        private void AssignFeatureRules([NotNull] LrsFeatureClass lrsFeatureClass)
        {
            // Defensive role check; ApplyChanges always creates the entry with Role.Asset before
            // calling this.
            if (lrsFeatureClass.LrsRole != Role.Asset)
            {
                throw new LrsInvalidOperationException(Resources.Exception_LRSAssetFeature_AIUFeatureRuleCanOnlyBeAssignedToAssetFeatureClasses);
            }

            // Rules attach to the underlying feature class, not to the LRS entry, so the same
            // table can share them across definitions.
            FeatureClass featureClass = lrsFeatureClass.FeatureClass;

            //Add feature rule for preventing geometry edits
            AddFeatureRule("LrsAssetFeature_PreventGeomEdit_BU", featureClass);

            #region Update AssetMeasure column when asset geometry gets edited
            AddFeatureRule("LrsAssetFeatureGeometry_UpdateAssetMeasure_AU", featureClass);
            #endregion Update AssetMeasure column when asset geometry gets edited

            // Add split/join methods for line asset feature class 

            if (featureClass.Type == FeatureClassType.LineString)
            {
                // The split and join rules are registered only for line assets and removed under
                // the same type check in RemoveFeatureRules; keep the two lists in step.
                AddFeatureRule("LrsAssetFeature_SplitLineAsset_BD", featureClass);
                AddFeatureRule("LrsAssetFeature_SplitLineAsset_AD", featureClass);

                AddFeatureRule("LrsAssetFeature_JoinLineAssets_BI", featureClass);
                AddFeatureRule("LrsAssetFeature_JoinLineAssets_AI", featureClass);
            }
        }

        /// <summary>
        /// Adds a feature rule by the given params
        /// </summary>
        /// <param name="featureRuleName">name of the feature rule to add</param>
        /// <param name="assetFeatureClass">the asset feature class the featureRule gets added to</param>
        private void AddFeatureRule(string featureRuleName, FeatureClass assetFeatureClass)
        {
            // The rule definition is looked up through the connection of the LrsDefinition, so a
            // configuration without one cannot register rules.
            if (LrsDefinition == null)
            {
                throw new LrsInvalidOperationException("No LrsDefinition set for this asset configuration");
            }

            var ruleDef = LrsDefinition.Connection.RuleDefs[featureRuleName, "Autodesk.Map.IM.LRS.BusinessLogic.dll", "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules"];
            // A rule name missing from the business logic assembly stops the insert, after the
            // entry was already added to the collection.
            if (ruleDef == null)
            {
                throw new LrsInvalidOperationException(string.Format(Resources.Exception_FeatureRule0InClass1NotFound, featureRuleName, "Autodesk.Map.IM.LRS.BusinessLogic.LrsFeatureRules"));
            }

            // The rule is saved only when Add returns an object; when it returns null nothing is
            // saved and no error is raised.
            var ruleBase = assetFeatureClass.Connection.RuleBases.Add(ruleDef, assetFeatureClass);
            if (ruleBase != null)
            {
                assetFeatureClass.Connection.RuleBases.Update(ruleBase);
            }
        }

        /// <summary>
        /// Removes the required feature rules for the specified lrs feature class
        /// </summary>
        /// <param name="lrsFeatureClass">lrs feature class</param>
        private void RemoveFeatureRules(LrsFeatureClass lrsFeatureClass)
        {
            // Each rule is removed only if no other definition still uses this feature class as an
            // asset.
            RemoveFeatureRuleIfNoMoreNeeded("LrsAssetFeature_PreventGeomEdit_BU",
                lrsFeatureClass.FeatureClassId, Role.Asset);
            RemoveFeatureRuleIfNoMoreNeeded("LrsAssetFeatureGeometry_UpdateAssetMeasure_AU",
                lrsFeatureClass.FeatureClassId, Role.Asset);


            // This reads FeatureClass through the argument, which must therefore not be null.
            if (lrsFeatureClass.FeatureClass.Type == FeatureClassType.LineString)
            {
                RemoveFeatureRuleIfNoMoreNeeded("LrsAssetFeature_SplitLineAsset_BD",
                    lrsFeatureClass.FeatureClassId, Role.Asset);
                RemoveFeatureRuleIfNoMoreNeeded("LrsAssetFeature_SplitLineAsset_AD",
                    lrsFeatureClass.FeatureClassId, Role.Asset);

                RemoveFeatureRuleIfNoMoreNeeded("LrsAssetFeature_JoinLineAssets_BI",
                    lrsFeatureClass.FeatureClassId, Role.Asset);
                RemoveFeatureRuleIfNoMoreNeeded("LrsAssetFeature_JoinLineAssets_AI",
                    lrsFeatureClass.FeatureClassId, Role.Asset);
            }
        }
        #endregion Private Methods
    }
}

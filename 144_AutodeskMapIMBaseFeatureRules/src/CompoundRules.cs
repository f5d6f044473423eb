/*
 * Keeps compound polygon and compound linestring parents in step with their linestring
 * subfeatures, by rebuilding each affected parent with BuildCompound after subfeatures are
 * inserted, updated or deleted. Each rule reads the subfeature's parent FID from its FID_PARENT
 * attribute and finds the parent class through Connection.Compounds, starting from the feature
 * class named by the rule's first parameter. Before-update and before-delete rules store parent
 * FIDs on the event args with SetValue, and the matching after rules read them back with GetValue,
 * because the old parent link can only be read before the row changes. The shared fidsDelCompound
 * set marks parents that are being deleted, so subfeature deletes skip rebuilding them. The
 * linestring rules repeat the polygon rules under their own IDs, names and group.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using Attribute = Autodesk.Map.IM.Data.Attribute;

namespace Autodesk.Map.IM.BaseFeatureRules
{
    /// <summary>
    /// Server side rules that build compound polygons and linestrings from their subfeatures.
    /// </summary>
    public class CompoundRules : ServerSideReplacement
    {
        /// <summary>
        /// Version string passed to every rule attribute in this class.
        /// </summary>
        private const string RuleVersion = "9.00.02";

        /// <summary>
        /// Fixed rule definition IDs handed to the attributes as FixedRuleDefId. Each rule method
        /// gets its own ID, and the names do not always match the trigger: polyRuleDefID_AD is on
        /// the before-delete polygon rule.
        /// </summary>
        private const long polyRuleDefID_BI = 40;
        private const long polyRuleDefID_BU = 41;
        private const long polyRuleDefID_AD = 44;
        private const long polyRuleDefID_AIS = 45;
        private const long polyRuleDefID_AUS = 46;
        private const long polyRuleDefID_ADS = 49;
        private const long delCompoundDefID_BD = 42;
        private const long delCompoundDefID_AD = 43;
        private const long lineRuleDefID_BI = 60;
        private const long lineRuleDefID_BU = 61;
        private const long lineRuleDefID_AD = 64;
        private const long lineRuleDefID_AIS = 65;
        private const long lineRuleDefID_AUS = 66;
        private const long lineRuleDefID_ADS = 69;

        /// <summary>
        /// Display names given to the rule attributes. The statement rules are the after-event
        /// rules, which work on the whole batch of event args at once.
        /// </summary>
        private const string polyRuleName_BI = "Compound Polygon Row (BI)";
        private const string polyRuleName_AIS = "Compound Polygon Statement (AI)";
        private const string polyRuleName_BU = "Compound Polygon Row (BU)";
        private const string polyRuleName_AUS = "Compound Polygon Statement (AU))";
        private const string polyRuleName_AD = "Compound Polygon Row (AD)";
        private const string polyRuleName_ADS = "Compound Polygon Statement (AD)";
        private const string delCompoundRuleName_BD = "Delete compound (BD)";
        private const string delCompoundRuleName_AD = "Delete compound (AD)";
        private const string lineRuleName_BI = "Compound Line Row (BI)";
        private const string lineRuleName_AIS = "Compound Line Statement (AI)";
        private const string lineRuleName_BU = "Compound Line Row (BU)";
        private const string lineRuleName_AUS = "Compound Line Statement (AU))";
        private const string lineRuleName_AD = "Compound Line Row (AD)";
        private const string lineRuleName_ADS = "Compound Line Statement (AD)";

        /// <summary>
        /// Resource keys for the rule descriptions. Each key is shared by every rule in its group.
        /// </summary>
        private const string descriptionPolygonResourceKey = "descrCompoundPolygonRules";
        private const string descriptionDelCompoundResourceKey = "descrDelCompoundRules";
        private const string descriptionLineResourceKey = "descrCompoundLineRules";

        /// <summary>
        /// Group names and IDs used as Group and FixedRuleGroupId, one pair for each of the three
        /// regions below.
        /// </summary>
        private const string polyGroupName = "Generate compound polygon";
        private const long polyGroupId = 40;
        private const string lineGroupName = "Generate compound linestring";
        private const long lineGroupId = 60;
        private const string delCompoundGroupName = "Delete compound";
        private const long delCompoundGroupId = 42;


        /// <summary>
        /// FIDs of compound parent features whose delete has started but not finished. They are
        /// added in DeleteCompound_BD and removed in DeleteCompound_AD, and the subfeature delete
        /// rules read them. It is instance state shared across rule calls, so every access is
        /// inside lock (fidsDelCompound).
        /// </summary>
        private Autodesk.Map.IM.Collections.Generic.HashSet<long> fidsDelCompound = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();

        #region Polygon rules

        /// <summary>
        /// This rule marks the row before insert compound polygon.
        /// </summary>
        [BeforeInsertUpdateFeatureRuleDefAttribute(70, polyRuleName_BI, descriptionPolygonResourceKey,
            RuleTriggerEvent.BeforeInsert, RuleVersion, Group = polyGroupName,
            FixedRuleDefId = polyRuleDefID_BI, FixedRuleGroupId = polyGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundPolygon_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
        }

        /// <summary>
        /// This rule creates the compound polygon after the statement is inserted.
        /// </summary>
        [AfterInsertUpdateFeatureRuleDefAttribute(150, polyRuleName_AIS, descriptionPolygonResourceKey,
            RuleTriggerEvent.AfterInsert, RuleVersion, Group = polyGroupName,
            FixedRuleDefId = polyRuleDefID_AIS, FixedRuleGroupId = polyGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundPolygon_AI(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // The first rule parameter names the subfeature class. When it is missing or empty,
            // the rule does nothing.
            string featClassName = ParseStringParameterValue(parameters, 0);
            if (string.IsNullOrEmpty(featClassName))
                return;

            // If the lookup gives null, the rule stops before touching any feature.
            FeatureClass fc = Connection.FeatureClasses[featClassName];
            if (fc == null)
                return;

            // A set, so that several inserted subfeatures with the same parent lead to one
            // rebuild. For example, three new lines with FID_PARENT 17 and one with 22 give {17,
            // 22}, and BuildCompound runs twice.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> updateFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            foreach (FeatureEventArgs args in eventArgs)
            {
                Feature feat = args.Feature;
                long fidParent;
                // New subfeatures with no usable FID_PARENT (null, zero or negative) are left out
                // and trigger no rebuild.
                if ((feat != null) && IsAttrFidParentValid(feat, out fidParent))
                    updateFids.Put(fidParent);
            }

            // The parent class is resolved only after the FIDs are collected. If there is none,
            // the collected FIDs are dropped and nothing is built.
            FeatureClass fcParent = Connection.Compounds.GetParentFeatureClass(fc);
            if (fcParent == null)
                return;

            foreach (long fidParent in updateFids)
            {
                // An exception from one parent's build is caught and discarded. The loop goes on
                // with the remaining parents, and the insert statement itself is not failed by it.
                try
                {
                    fcParent.BuildCompound(fidParent);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// This rule marks the row before update compound polygon.
        /// </summary>
        [BeforeInsertUpdateFeatureRuleDefAttribute(70, polyRuleName_BU, descriptionPolygonResourceKey,
            RuleTriggerEvent.BeforeUpdate, RuleVersion, Group = polyGroupName,
            Column = "GEOM", FixedRuleDefId = polyRuleDefID_BU, FixedRuleGroupId = polyGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundPolygon_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Same parameter handling as the after-insert rule: an empty or unknown class name
            // ends the rule.
            string featClassName = ParseStringParameterValue(parameters, 0);
            if (string.IsNullOrEmpty(featClassName))
                return;

            FeatureClass fc = Connection.FeatureClasses[featClassName];
            if (fc == null)
                return;

            // Each event arg gets its own list, so the after-update rule can read back exactly the
            // parents that this row touched.
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                // Capacity 2 holds at most the old parent and the new parent. If a line moves from
                // parent 17 to parent 22, the list is [17, 22], so 17 is rebuilt without the line
                // and 22 with it. If the parent is unchanged, the list is [17, 17], and the
                // after-update set merges the two.
                List<long> updateFids = new List<long>(2);
                // Fetched by FID from the class, this is the row as still stored before this
                // update. It carries the parent link that the pending change may overwrite.
                Feature featOrg = fc.GetFeature(args.Feature.FID);
                long fidParent;
                if ((featOrg != null) && IsAttrFidParentValid(featOrg, out fidParent))
                    updateFids.Add(fidParent);

                // args.Feature carries the values being written, so its FID_PARENT is the new
                // parent link.
                Feature featNew = args.Feature;
                if ((featNew != null) && IsAttrFidParentValid(featNew, out fidParent))
                    updateFids.Add(fidParent);

                // The list is stored even when empty. CompoundPolygon_AU then finds a list with
                // nothing to add.
                SetValue(args, updateFids);
            }
        }

        /// <summary>
        /// This rule create compound polygon after the statement is updated.
        /// </summary>
        [AfterInsertUpdateFeatureRuleDefAttribute(150, polyRuleName_AUS, descriptionPolygonResourceKey,
            RuleTriggerEvent.AfterUpdate, RuleVersion, Group = polyGroupName,
            FixedRuleDefId = polyRuleDefID_AUS, FixedRuleGroupId = polyGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundPolygon_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // Reads the class again from the parameter. It is needed here only to resolve the
            // parent class below.
            string featClassName = ParseStringParameterValue(parameters, 0);
            if (string.IsNullOrEmpty(featClassName))
                return;

            FeatureClass fc = Connection.FeatureClasses[featClassName];
            if (fc == null)
                return;

            // Merges the parent lists of all updated rows, so each parent is rebuilt once per
            // statement whatever the number of its changed subfeatures.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> updateFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            foreach (FeatureEventArgs args in eventArgs)
            {
                // The as-cast gives null when no list was stored for these args. Such args are
                // skipped rather than failing the cast.
                List<long> fidParents = GetValue(args) as List<long>;
                if (fidParents != null)
                {
                    foreach (long fidParent in fidParents)
                        updateFids.Put(fidParent);
                }
            }

            // If no parent class is found, the merged FIDs are not used.
            FeatureClass fcParent = Connection.Compounds.GetParentFeatureClass(fc);
            if (fcParent == null)
                return;

            // Same per-parent build as after insert. Each failure is swallowed so the other
            // parents are still processed.
            foreach (long fidParent in updateFids)
            {
                try
                {
                    fcParent.BuildCompound(fidParent);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// This rule marks the parent feature before a subfeature is deleted.
        /// </summary>
        [BeforeDeleteFeatureRuleDefAttribute(70, polyRuleName_AD, descriptionPolygonResourceKey,
            RuleVersion, Group = polyGroupName,
            FixedRuleDefId = polyRuleDefID_AD, FixedRuleGroupId = polyGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundPolygon_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Before the delete, the subfeature row still exists, so its parent link can be read
            // here.
            string featClassName = ParseStringParameterValue(parameters, 0);
            if (string.IsNullOrEmpty(featClassName))
                return;

            FeatureClass fc = Connection.FeatureClasses[featClassName];
            if (fc == null)
                return;

            // The lock covers the reads of fidsDelCompound while DeleteCompound_BD or
            // DeleteCompound_AD may change it.
            lock (fidsDelCompound)
            {
                foreach (FidCancelEventArgs args in eventArgs)
                {
                    // Looked up by FID because delete events carry only the FID, not the feature.
                    // If the row is not found, nothing is stored for these args.
                    Feature featOrg = fc.GetFeature(args.FID);
                    long fidParent;
                    // No parent FID is stored when that parent is itself marked for deletion, so
                    // the after-delete rule will not try to rebuild a compound that is being
                    // removed. The value is stored as a single long, not a list.
                    if ((featOrg != null) && IsAttrFidParentValid(featOrg, out fidParent) && !fidsDelCompound.Contains(fidParent))
                        SetValue(args, fidParent);
                }
            }
        }

        /// <summary>
        /// This rule create compound polygon if a subfeature is deleted.
        /// </summary>
        [AfterDeleteFeatureRuleDefAttribute(150, polyRuleName_ADS, descriptionPolygonResourceKey,
            RuleVersion, Group = polyGroupName,
            FixedRuleDefId = polyRuleDefID_ADS, FixedRuleGroupId = polyGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundPolygon_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            // Same class lookup and early return as the other polygon rules.
            string featClassName = ParseStringParameterValue(parameters, 0);
            if (string.IsNullOrEmpty(featClassName))
                return;

            FeatureClass fc = Connection.FeatureClasses[featClassName];
            if (fc == null)
                return;

            // Deduplicates parents when several subfeatures of one compound are deleted in the
            // same statement.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> updateFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            // The deletion marks are checked again after the delete. A parent marked since the
            // before-delete step is skipped here too.
            lock (fidsDelCompound)
            {
                foreach (FidEventArgs args in eventArgs)
                {
                    // Args with no stored value had no valid parent, or their parent was already
                    // marked at before-delete time.
                    object value = GetValue(args);
                    if (value != null)
                    {
                        // Unboxing to long matches the single long stored by CompoundPolygon_BD.
                        long fidParent = (long)value;
                        if (!fidsDelCompound.Contains(fidParent))
                            updateFids.Put(fidParent);
                    }
                }
            }

            // The parent class lookup runs after the lock is released, so the builds below do not
            // hold the lock.
            FeatureClass fcParent = Connection.Compounds.GetParentFeatureClass(fc);
            if (fcParent == null)
                return;

            foreach (long fidParent in updateFids)
            {
                try
                {
                    fcParent.BuildCompound(fidParent);
                }
                catch
                {
                }
            }
        }
        #endregion

        #region Delete compound rules

        /// <summary>
        /// This rule marks the row before delete the parent feature.
        /// </summary>
        [BeforeDeleteFeatureRuleDefAttribute(75, delCompoundRuleName_BD, descriptionDelCompoundResourceKey,
            RuleVersion, Group = delCompoundGroupName, IsDefaultRule = true,
            FixedRuleDefId = delCompoundDefID_BD, FixedRuleGroupId = delCompoundGroupId)]
        [RuleFeatureClassTypeAttribute(FeatureClassType.CompoundPolygon)]
        [RuleFeatureClassTypeAttribute(FeatureClassType.CompoundLineString)]
        private void DeleteCompound_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Marks every compound feature in this delete batch. For the duration of the delete,
            // the subfeature delete rules then leave these parents alone.
            lock (fidsDelCompound)
            {
                foreach (FidCancelEventArgs args in eventArgs)
                    fidsDelCompound.Put(args.FID);
            }
        }

        /// <summary>
        /// This rule removes the marks after deleting the parent feature.
        /// </summary>
        [AfterDeleteFeatureRuleDefAttribute(195, delCompoundRuleName_AD, descriptionDelCompoundResourceKey,
            RuleVersion, Group = delCompoundGroupName, IsDefaultRule = true,
            FixedRuleDefId = delCompoundDefID_AD, FixedRuleGroupId = delCompoundGroupId)]
        [RuleFeatureClassTypeAttribute(FeatureClassType.CompoundPolygon)]
        [RuleFeatureClassTypeAttribute(FeatureClassType.CompoundLineString)]
        private void DeleteCompound_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            // Clears the marks of the deleted compounds, so the set holds only FIDs whose delete
            // is still in progress and does not grow over time.
            lock (fidsDelCompound)
            {
                foreach (FidEventArgs args in eventArgs)
                    fidsDelCompound.Remove(args.FID);
            }
        }
        #endregion

        #region Linestring rules

        /// <summary>
        /// This rule marks the row before insert compound linestring.
        /// </summary>
        [BeforeInsertUpdateFeatureRuleDefAttribute(70, lineRuleName_BI, descriptionLineResourceKey,
            RuleTriggerEvent.BeforeInsert, RuleVersion, Group = lineGroupName,
            FixedRuleDefId = lineRuleDefID_BI, FixedRuleGroupId = lineGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundLine_BI(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
        }

        /// <summary>
        /// This rule create compound linestring after the statement is inserted.
        /// </summary>
        [AfterInsertUpdateFeatureRuleDefAttribute(150, lineRuleName_AIS, descriptionLineResourceKey,
            RuleTriggerEvent.AfterInsert, RuleVersion, Group = lineGroupName,
            FixedRuleDefId = lineRuleDefID_AIS, FixedRuleGroupId = lineGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundLine_AI(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // Linestring counterpart of CompoundPolygon_AI, with the same steps and early returns.
            string featClassName = ParseStringParameterValue(parameters, 0);
            if (string.IsNullOrEmpty(featClassName))
                return;

            FeatureClass fc = Connection.FeatureClasses[featClassName];
            if (fc == null)
                return;

            // Deduplicates the parent FIDs of the inserted lines. For example, two inserted lines
            // under parent 5 give a single rebuild of 5.
            Autodesk.Map.IM.Collections.Generic.HashSet<long> updateFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            foreach (FeatureEventArgs args in eventArgs)
            {
                Feature feat = args.Feature;
                long fidParent;
                if ((feat != null) && IsAttrFidParentValid(feat, out fidParent))
                    updateFids.Put(fidParent);
            }

            // The compound linestring parent class, resolved from the subfeature class. If it is
            // null, no rebuild takes place.
            FeatureClass fcParent = Connection.Compounds.GetParentFeatureClass(fc);
            if (fcParent == null)
                return;

            foreach (long fidParent in updateFids)
            {
                try
                {
                    fcParent.BuildCompound(fidParent);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// This rule marks the row before update compound linestring.
        /// </summary>
        [BeforeInsertUpdateFeatureRuleDefAttribute(70, lineRuleName_BU, descriptionLineResourceKey,
            RuleTriggerEvent.BeforeUpdate, RuleVersion, Group = lineGroupName,
            Column = "GEOM", FixedRuleDefId = lineRuleDefID_BU, FixedRuleGroupId = lineGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundLine_BU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Linestring counterpart of CompoundPolygon_BU, which records old and new parent links
            // before the update.
            string featClassName = ParseStringParameterValue(parameters, 0);
            if (string.IsNullOrEmpty(featClassName))
                return;

            FeatureClass fc = Connection.FeatureClasses[featClassName];
            if (fc == null)
                return;

            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                // Holds the stored and the incoming parent FIDs, in that order, when each is
                // valid.
                List<long> updateFids = new List<long>(2);
                Feature featOrg = fc.GetFeature(args.Feature.FID);
                long fidParent;
                if ((featOrg != null) && IsAttrFidParentValid(featOrg, out fidParent))
                    updateFids.Add(fidParent);

                Feature featNew = args.Feature;
                if ((featNew != null) && IsAttrFidParentValid(featNew, out fidParent))
                    updateFids.Add(fidParent);

                // Read back by CompoundLine_AU through GetValue on the matching after-update args.
                SetValue(args, updateFids);
            }
        }

        /// <summary>
        /// This rule create compound linestring after the statement is updated.
        /// </summary>
        [AfterInsertUpdateFeatureRuleDefAttribute(150, lineRuleName_AUS, descriptionLineResourceKey,
            RuleTriggerEvent.AfterUpdate, RuleVersion, Group = lineGroupName,
            FixedRuleDefId = lineRuleDefID_AUS, FixedRuleGroupId = lineGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundLine_AU(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            // Linestring counterpart of CompoundPolygon_AU.
            string featClassName = ParseStringParameterValue(parameters, 0);
            if (string.IsNullOrEmpty(featClassName))
                return;

            FeatureClass fc = Connection.FeatureClasses[featClassName];
            if (fc == null)
                return;

            Autodesk.Map.IM.Collections.Generic.HashSet<long> updateFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            foreach (FeatureEventArgs args in eventArgs)
            {
                // Only lists stored by CompoundLine_BU are used. Args without one add no parents.
                List<long> fidParents = GetValue(args) as List<long>;
                if (fidParents != null)
                {
                    foreach (long fidParent in fidParents)
                        updateFids.Put(fidParent);
                }
            }

            // Resolved once for the whole statement, after all parent FIDs are merged.
            FeatureClass fcParent = Connection.Compounds.GetParentFeatureClass(fc);
            if (fcParent == null)
                return;

            foreach (long fidParent in updateFids)
            {
                try
                {
                    fcParent.BuildCompound(fidParent);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// This rule marks the parent feature before a subfeature is deleted.
        /// </summary>
        [BeforeDeleteFeatureRuleDefAttribute(70, lineRuleName_AD, descriptionLineResourceKey,
            RuleVersion, Group = lineGroupName,
            FixedRuleDefId = lineRuleDefID_AD, FixedRuleGroupId = lineGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundLine_BD(FidCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // Linestring counterpart of CompoundPolygon_BD, sharing the same fidsDelCompound
            // marks.
            string featClassName = ParseStringParameterValue(parameters, 0);
            if (string.IsNullOrEmpty(featClassName))
                return;

            FeatureClass fc = Connection.FeatureClasses[featClassName];
            if (fc == null)
                return;

            // Same lock as every other access to the shared deletion set.
            lock (fidsDelCompound)
            {
                foreach (FidCancelEventArgs args in eventArgs)
                {
                    Feature featOrg = fc.GetFeature(args.FID);
                    long fidParent;
                    // A line whose parent compound is also being deleted stores nothing, so that
                    // parent is not rebuilt after the delete.
                    if ((featOrg != null) && IsAttrFidParentValid(featOrg, out fidParent) && !fidsDelCompound.Contains(fidParent))
                        SetValue(args, fidParent);
                }
            }
        }

        /// <summary>
        /// This rule create compound linestring if a subfeature is deleted.
        /// </summary>
        [AfterDeleteFeatureRuleDefAttribute(150, lineRuleName_ADS, descriptionLineResourceKey,
            RuleVersion, Group = lineGroupName,
            FixedRuleDefId = lineRuleDefID_ADS, FixedRuleGroupId = lineGroupId)]
        [RuleParameterAttribute(1, "feature class name")]
        [RuleFeatureClassTypeAttribute(FeatureClassType.LineString)]
        private void CompoundLine_AD(FidEventArgs[] eventArgs, params string[] parameters)
        {
            // Linestring counterpart of CompoundPolygon_AD.
            string featClassName = ParseStringParameterValue(parameters, 0);
            if (string.IsNullOrEmpty(featClassName))
                return;

            FeatureClass fc = Connection.FeatureClasses[featClassName];
            if (fc == null)
                return;

            Autodesk.Map.IM.Collections.Generic.HashSet<long> updateFids = new Autodesk.Map.IM.Collections.Generic.HashSet<long>();
            lock (fidsDelCompound)
            {
                foreach (FidEventArgs args in eventArgs)
                {
                    // A null value means no parent was recorded before the delete. Otherwise it is
                    // the boxed long from CompoundLine_BD.
                    object value = GetValue(args);
                    if (value != null)
                    {
                        long fidParent = (long)value;
                        if (!fidsDelCompound.Contains(fidParent))
                            updateFids.Put(fidParent);
                    }
                }
            }

            // If there is no parent class, the collected FIDs are discarded.
            FeatureClass fcParent = Connection.Compounds.GetParentFeatureClass(fc);
            if (fcParent == null)
                return;

            foreach (long fidParent in updateFids)
            {
                try
                {
                    fcParent.BuildCompound(fidParent);
                }
                catch
                {
                }
            }
        }
        #endregion


        /// <summary>
        /// Gives true only when the feature has a FID_PARENT attribute that is not DB null and is
        /// greater than zero. fidParent is then that value; in every other case it is 0.
        /// </summary>
        private static bool IsAttrFidParentValid(Feature feature, out long fidParent)
        {
            // Set first because out parameters must be assigned on every return path.
            fidParent = 0;

            if (feature != null)
            {
                // Returns false when the class has no FID_PARENT attribute or the row leaves it
                // null. Such subfeatures belong to no compound.
                Attribute attr = feature.Attributes["FID_PARENT"];
                if ((attr == null) || attr.IsDBNull)
                    return false;

                // A stored value of 0 or below counts as no parent. For example, 17 gives true
                // with fidParent 17, while 0 gives false with fidParent 0, and -3 gives false with
                // fidParent still -3.
                fidParent = attr.ValueLong;
                if (fidParent > 0)
                    return true;
                else
                    return false;
            }

            return false;
        }

    }
}

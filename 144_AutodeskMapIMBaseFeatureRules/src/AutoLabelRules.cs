using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Events;
using Autodesk.Map.IM.FeatureRules;
using log4net;
using Autodesk.Map.IM.Exception.DbException;
using Attribute = Autodesk.Map.IM.Data.Attribute;


namespace Autodesk.Map.IM.BaseFeatureRules
{
    /// <summary>
    /// The server side rule for creating/re-creating the automatic labels.
    /// </summary>
    public class AutoLabelRules : ServerSideReplacement
    {
        private const string ruleVersion = "8.00.08";
        private const long ruleDefIdBURow = 140;
        private const long ruleDefIdBIURow = 141;
        private const long ruleDefIdAIU = 142;
        private const long ruleDefIdBIUStatement = 143;
        private const string GroupName = "AutoLabelGroup";
        private const long GroupId = 140;



        /// <summary>
        /// Server side rule for updating/deleting labels when a feature is updated.
        /// This rule is only called by features without an own SetCenter function.
        /// </summary>
        /// <param name="eventArgs">The event arguments containing the feature </param>
        /// <param name="parameters">The rule parameter.</param>
        [BeforeInsertUpdateFeatureRuleDefAttribute(170, "AutoLabel_BU_Row", "AutoLabelBeforeUpdateRow", RuleTriggerEvent.BeforeUpdate, ruleVersion,
            FixedRuleDefId = ruleDefIdBURow, Group = GroupName, FixedRuleGroupId = GroupId)]
        private void AutoLabel_BU_Row(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
            // For each feature about to be updated, records which attributes changed so the
            // after-update rule can tell an insert from an update and decide what to refresh.
            foreach (FeatureCancelEventArgs args in eventArgs)
            {
                Feature feat = args.Feature;
                // Holds attribute names, not a semicolon-joined string; an update with no modified
                // attributes stores an empty list, which still counts as an update later.
                List<string> semicolonNames = new List<string>();
                foreach (Attribute attr in feat.Attributes)
                {
                    if (attr.Modified)
                        semicolonNames.Add(attr.Name);
                }
                // The list stored here is the only thing that marks a row as updated;
                // AutoLabel_AIU treats a row with no stored value as an insert.
                SetValue(args, semicolonNames);
            }
        }

        /// <summary>
        /// Server side rule for updating/inserting labels when a feature is updated/inserted.
        /// This rule is only called by features without an own SetCenter function.
        /// </summary>
        /// <param name="eventArgs">The event arguments containing the feature </param>
        /// <param name="parameters">The rule parameter.</param>
        [BeforeInsertUpdateFeatureRuleDefAttribute(170, "AutoLabel_BIU", "AutoLabelBeforeInsertUpdateRow", RuleTriggerEvent.BeforeInsertUpdate, ruleVersion,
            FixedRuleDefId = ruleDefIdBIURow, Group = GroupName, FixedRuleGroupId = GroupId)]
        private void AutoLabel_BIU(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
        }

        /// <summary>
        /// Server side rule for updating/inserting Auto Labels after the update/insert of a feature is done.
        /// This rule is only called by features without an own SetCenter function.
        /// </summary>
        /// <param name="eventArgs">The event arguments containing the feature </param>
        /// <param name="parameters">The rule parameter.</param>
        [AfterInsertUpdateFeatureRuleDefAttribute(170, "AutoLabel_AIU", "AutoLabelAfterInsertUpdate", RuleTriggerEvent.AfterInsert | RuleTriggerEvent.AfterUpdate,
            ruleVersion, FixedRuleDefId = ruleDefIdAIU, Group = GroupName, FixedRuleGroupId = GroupId)]
        private void AutoLabel_AIU(FeatureEventArgs[] eventArgs, params string[] parameters)
        {
            foreach (FeatureEventArgs args in eventArgs)
            {
                Feature feat = args.Feature;
                // A null result means AutoLabel_BU_Row never ran for this row, which only happens
                // on insert, so the whole feature gets new labels.
                List<string> semicolonNames = GetValue(args) as List<string>;
                if (semicolonNames == null) // insertion
                {
                    try
                    {
                        // An SQL failure is only logged so the feature's own insert still commits
                        // even when its labels cannot be built.
                        feat.FeatureClass.CreateAutoLabels(feat.FID);
                    }
                    catch (InvalidSqlStatementException exp)
                    {
                        // The Exception is caught if the Feature SetCenter triggers this Rule. (it's hard to avoid, so 
                        //  don't break the database
                        ILog logger = LogManager.GetLogger(GetType());
                        logger.Error(string.Format("Unable to create an auto label for the feature class '{0}' with the fid '{1}'.",
                            feat.FeatureClass.Name, feat.FID), exp);
                    }
                }
                else // update
                {
                    // Both maps collect FIDs per feature class; a feature with several changed
                    // attributes is put in once per attribute, so the lists may hold the same FID
                    // more than once.
                    MultiHashMap<FeatureClass, long, List<long>> addedLabels = 
                        new MultiHashMap<FeatureClass, long, List<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                            ContainerManipulators.CollectingListManipulator<long>.Instance);
                    MultiHashMap<FeatureClass, long, List<long>> renewedLabels = 
                        new MultiHashMap<FeatureClass, long, List<long>>(EqualityComparers.DefaultEqualityComparer<FeatureClass>.Instance,
                            ContainerManipulators.CollectingListManipulator<long>.Instance);

                    foreach (string attName in semicolonNames)
                    {
                        // A change of GEOM or ORIENTATION moves the label, so the label geometry
                        // is rebuilt; any other changed attribute only needs the label text
                        // refreshed.
                        if (String.Equals(attName, "GEOM", StringComparison.OrdinalIgnoreCase) ||
                            String.Equals(attName, "ORIENTATION", StringComparison.OrdinalIgnoreCase))
                        {
                            addedLabels.PutValue(feat.FeatureClass, feat.FID);
                        }
                        else
                            renewedLabels.PutValue(feat.FeatureClass, feat.FID);
                    }

                    // Geometry-driven updates run before text updates so the text refresh works on
                    // labels already placed for the new position.
                    foreach (KeyValuePair<FeatureClass, ICollection<long>> fidsForFeatureClass in addedLabels)
                    {
                        try
                        {
                            fidsForFeatureClass.Key.UpdateLabels(fidsForFeatureClass.Value);
                        }
                        catch (InvalidSqlStatementException exp)
                        {
                            // The Exception is caught if the Feature SetCenter triggers this Rule. (it's hard to avoid, so 
                            //  don't break the database
                            ILog logger = LogManager.GetLogger(GetType());
                            logger.Error(string.Format("Unable to update all labels of this label feature class '{0}'.",
                                fidsForFeatureClass.Key.Name), exp);
                        }
                    }

                    foreach (KeyValuePair<FeatureClass, ICollection<long>> fidsForFeatureClass in renewedLabels)
                    {
                        try
                        {
                            // Feature classes without a label class are skipped; the text refresh
                            // has nothing to update for them.
                            if (fidsForFeatureClass.Key.LabelFeatureClass != null)
                                fidsForFeatureClass.Key.LabelFeatureClass.UpdateLabelTexts(fidsForFeatureClass.Value);
                        }
                        catch (InvalidSqlStatementException exp)
                        {
                            // The Exception is caught if the Feature SetCenter triggers this Rule. (it's hard to avoid, so 
                            //  don't break the database
                            ILog logger = LogManager.GetLogger(GetType());
                            // Only reached when LabelFeatureClass was non-null, so reading its
                            // name here does not fail.
                            logger.Error(string.Format("Unable to update all label texts of this label feature class '{0}'.",
                                fidsForFeatureClass.Key.LabelFeatureClass.Name), exp);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Server side rule before insert/update of a statement.
        /// </summary>
        /// <param name="eventArgs">The event arguments containing the feature </param>
        /// <param name="parameters">The rule parameter.</param>
        [BeforeInsertUpdateFeatureRuleDefAttribute(170, "AutoLabel_BUI_Statement", "AutoLabelBeforeInsertUpdateStatement",
            RuleTriggerEvent.BeforeInsertUpdate, ruleVersion, FixedRuleDefId = ruleDefIdBIUStatement, Group = GroupName, FixedRuleGroupId = GroupId)]
        private void AutoLabel_BUI_Statement(FeatureCancelEventArgs[] eventArgs, params string[] parameters)
        {
        }
    }
}

/*
 * Supplies a fallback for the delete-child-features rule, used when a child feature cannot be
 * matched to a new parent by coordinates. The constructor registers the instance with the engine's
 * DeleteChildFeaturesRules plug-in if one exists, and DetachLogic unregisters it. Between
 * RelationStarted and RelationEnded, each AssignChildFeature call logs a warning and records a
 * user message. It then returns null for a nullable child column, or defers to the default
 * assignment. RelationEnded shows the collected messages, at most twenty, in one dialog.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Map.IM.BaseFeatureRules.DeleteChildFeatures;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.FeatureRules;
using Autodesk.Map.IM.Modules.ElectricCE.Properties;
using Autodesk.Map.IM.Tools.Extensions;
using JetBrains.Annotations;
using log4net;

namespace Autodesk.Map.IM.Modules.ElectricCE
{
    using Electric.Common;

    internal class CEFallbackFeatureAssignLogic : DefaultFeatureAssignLogic
    {
        /// <summary>
        /// Caps how many collected messages go into the user dialog; any beyond this are replaced
        /// by a truncation notice.
        /// </summary>
        private const int maxNumberOfMessages = 20;

        private static readonly ILog Log = LogManager.GetLogger(
           typeof(CEFallbackFeatureAssignLogic));

        [NotNull]
        private readonly RuleEngine ruleEngine;

        [NotNull]
        private readonly IElectricHelper electricHelper;
        /// <summary>
        /// Written by every AssignChildFeature call and read by AllowNullValue, so it reflects only
        /// the most recently processed child.
        /// </summary>
        private bool allowNullValue;

        /// <summary>
        /// Holds one formatted message per unmatched child; filled during a relation and shown when
        /// it ends.
        /// </summary>
        private List<string> logMessages = new List<string>();


        private CEFallbackFeatureAssignLogic([NotNull] RuleEngine engine, [NotNull] IElectricHelper elHelper)
        {
            // If the engine has no DeleteChildFeaturesRules plug-in, nothing is registered and
            // this instance never receives calls.
            Engine_LogicAttach(engine);
            ruleEngine = engine;
            electricHelper = elHelper;
        }

        /// <summary>
        /// When it's registered, default feature assign logic will be used.
        /// </summary>        
        public static CEFallbackFeatureAssignLogic AttachLogic(
            [NotNull] RuleEngine engine, [NotNull] IElectricHelper elHelper)
        {
            return new CEFallbackFeatureAssignLogic(engine, elHelper);
        }

        /// <summary>
        /// Use this to stop this logic from working.
        /// </summary>
        public void DetachLogic()
        {
            FeatureRulePlugIn delRulePlugin;
            if (ruleEngine.TryGetFeatureRulePlugin(typeof(DeleteChildFeaturesRules), out delRulePlugin))
            {
                ((DeleteChildFeaturesRules)delRulePlugin).UnRegisterFallbackFeatureAssignLogic(this);
            }
        }

        /// <summary>
        /// Registers the logic for the <see cref="DeleteChildFeaturesRules"/> rule.
        /// </summary>
        private void Engine_LogicAttach([NotNull] RuleEngine engine)
        {
            FeatureRulePlugIn delRulePlugin;
            if (engine.TryGetFeatureRulePlugin(typeof(DeleteChildFeaturesRules), out delRulePlugin))
            {
                ((DeleteChildFeaturesRules)delRulePlugin).RegisterFallbackFeatureAssignLogic(this);
            }
        }

        // ReSharper disable once CSharpWarnings::CS1591
        public override int? AssignChildFeature(
            Relation relation,
            Feature oldParentFeature,
            IList<Feature> newParentFeatures,
            Feature childFeature)
        {
            Log.WarnFormat(
                "Could not correct assign '{0}' to FID = {1} of '{2}'! The coordinates do not match!",
                relation.ChildColumnName,
                childFeature.FID,
                childFeature.FeatureClass.Name);

            // Reads the first element of newParentFeatures, so the list must hold at least one
            // feature; the message also carries the caption and current value of the child's
            // parent column.
            logMessages.Add(
               string.Format(
                  CultureInfo.InvariantCulture,
                  Resources.NotCorrectChildParentAssignment,
                  newParentFeatures[0].FeatureClass.Caption,
                  childFeature.FID,
                  childFeature.FeatureClass.Caption,
                  childFeature.Attributes.Get(relation.ParentColumnName).Caption,
                  childFeature.Attributes.Get(relation.ParentColumnName).Value));

            int? defVal = null;
            // For a nullable child column the method returns null, leaving the child without a
            // parent; otherwise the base default assignment decides the value.
            allowNullValue = childFeature.Attributes.Get(relation.ChildColumnName).Nullable;
            if (!allowNullValue)
            {
                defVal = base.AssignChildFeature(relation, oldParentFeature, newParentFeatures, childFeature);
            }

            return defVal;
        }

        // ReSharper disable once CSharpWarnings::CS1591
        public override bool AllowNullValue()
        {
            return allowNullValue;
        }
        
        // ReSharper disable once CSharpWarnings::CS1591
        public override void RelationEnded()
        {
            // A relation with no unmatched children shows no dialog.
            if(logMessages.Count == 0)
            {
               return;
            }

            string message = string.Empty;
            // Each kept message is followed by a newline; for example, 25 messages give 20 lines,
            // then the truncation text appended at the end.
            logMessages.Take(maxNumberOfMessages).ForEach(s => message += s + "\n");
            var newMessage = logMessages.Count > maxNumberOfMessages ?
               message.Insert(message.Length, Resources.MessageTruncated)
               : message;
            
            // The user is shown one combined message per relation rather than one per child.
            electricHelper.ShowMessageToUser(newMessage, false);
        }
        
        // ReSharper disable once CSharpWarnings::CS1591
        public override void RelationStarted()
        {
            // Clearing here keeps messages from an earlier relation out of the next dialog.
            logMessages.Clear();
        }
    }
}

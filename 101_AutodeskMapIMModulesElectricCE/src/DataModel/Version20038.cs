/*
 * Replaces six common tracing search templates of the EL logical topology. Each one is deleted
 * together with its search conditions, and then the factory creates every tracing template that
 * does not exist. RemoveTracingTemplate finds a template by its name, ignoring case, and detaches
 * its conditions. It then deletes those conditions that IsStillInUse finds in no other template,
 * and finally deletes the template itself. Removing comes first because the create call only adds
 * templates that are absent.
 */
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.LocalizationHelper.Framework.Extensions;
using Autodesk.Map.IM.Modules.ElectricCE.Tracing;
using Autodesk.Map.IM.Update;
using System;
using System.Collections.Generic;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{

    /// <summary>
    /// TFS 248534
    /// ELECTRIC, NEW TOPOLOGY ALGORITHM IMPLEMENTING NETWORK TRACE
    /// Version 2.0.38
    /// </summary>
    public class Version20038 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(2, 0, 38);

        public override string Commentary => Properties.Resources.Version20038Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            TopologySearchTemplatesFactory factory = TopologySearchTemplatesFactory.GetInstance(TBConnection);
            RemoveTracingTemplate(factory.GetTemplateName(Electric.Common.Tracing.CommonSearchTemplateType.Find_path));
            RemoveTracingTemplate(factory.GetTemplateName(Electric.Common.Tracing.CommonSearchTemplateType.Trace_upstream));
            RemoveTracingTemplate(factory.GetTemplateName(Electric.Common.Tracing.CommonSearchTemplateType.Trace_downstream));

            RemoveTracingTemplate(factory.GetTemplateName(Electric.Common.Tracing.CommonSearchTemplateType.Shortest_path));
            RemoveTracingTemplate(factory.GetTemplateName(Electric.Common.Tracing.CommonSearchTemplateType.Lowest_cost_path));
            RemoveTracingTemplate(factory.GetTemplateName(Electric.Common.Tracing.CommonSearchTemplateType.Minimum_turns));

            // This runs last, after all six are gone, so those templates are created afresh
            // instead of being kept as they were.
            TopologySearchTemplatesFactory.CreateAllTracingTemplatesWhenNotExist(TBConnection);
        }

        private void RemoveTracingTemplate(string searchTemplateName)
        {
            // The topology is looked up again for each template. If EL is missing, the method
            // returns without removing anything or sending a message.
            LogicalTopology topology = (LogicalTopology)TBConnection.Topologies["EL"];
            if (topology == null)
            {
                return;
            }
            NetworkSearchTemplate templateToRemove = null;
            foreach(NetworkSearchTemplate template in topology.NetworkSearchTemplates)
            {
                if (String.Equals(template.Name, searchTemplateName, StringComparison.CurrentCultureIgnoreCase))
                {
                    templateToRemove = template;
                    break;
                }
            }
            HashSet<string> stopConditionNames = new HashSet<string>();
            List<NetworkSearchCondition> conditionsToRemove = new List<NetworkSearchCondition>();
            // When no template has that name, conditions are matched by generated names instead.
            // The StopConditionNameFormat resource is filled with the indexes 1 to 9 and the
            // template name, and each result is lowercased so the later match ignores case.
            if (templateToRemove == null)
            {
                for (int i = 1; i < 10; i++)
                {
                    stopConditionNames.Add(String.Format(System.Globalization.CultureInfo.CurrentCulture, Properties.Resources.StopConditionNameFormat, i, searchTemplateName).ToLowerInvariant());
                }
            }
            else
            {
                foreach(NetworkSearchTemplateCondition condition in templateToRemove.Conditions)
                {
                    conditionsToRemove.Add(condition.SearchCondition);
                }
                // Clearing the links first means IsStillInUse no longer counts this template, so
                // its own conditions can be deleted.
                templateToRemove.Conditions.Clear();
            }
            // This loop only matches anything in the not-found branch, because otherwise
            // stopConditionNames stays empty.
            foreach (NetworkSearchCondition stopCondition in topology.NetworkSearchConditions)
            {
                if (stopConditionNames.Contains(stopCondition.Name.ToLowerInvariant()))
                {
                    conditionsToRemove.Add(stopCondition);
                }
            }
            // A condition still linked to another template is kept, so shared conditions survive.
            foreach (NetworkSearchCondition condition in conditionsToRemove)
            {
                if (!IsStillInUse(condition, topology))
                {
                    condition.Remove();
                }
            }
            if (templateToRemove != null)
            {
                templateToRemove.Remove();
            }
            // The message is sent whenever the topology exists, even if no template with that name
            // was found.
            SendUpdateInfoMessage(Properties.Resources.UpdateMessageNetworkSearchTemplateRemoved, searchTemplateName);
        }

        /// <summary>
        /// Scans every condition link of every template in the topology and returns true on the
        /// first link whose SearchCondition equals the given condition.
        /// </summary>
        private bool IsStillInUse(NetworkSearchCondition condition, LogicalTopology topology)
        {
            foreach(NetworkSearchTemplate searchTemplate in topology.NetworkSearchTemplates)
            {
                foreach(NetworkSearchTemplateCondition templateCondition in searchTemplate.Conditions)
                {
                    if (templateCondition.SearchCondition.Equals(condition))
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}

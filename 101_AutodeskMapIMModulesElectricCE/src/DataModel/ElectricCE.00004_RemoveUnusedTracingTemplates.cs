/*
 * Removes five tracing templates from the "EL" logical topology, along with any of their search
 * conditions that no remaining template uses. UpdateStructure supplies the names: four come from
 * this module's resources and one from the Electric Common resources. For each name,
 * RemoveTracingTemplate finds the template, detaches its conditions, checks each one with
 * IsStillInUse against every remaining template, and deletes the unused ones before deleting the
 * template. If the template is already absent, conditions are matched instead by nine generated
 * stop-condition names.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Update;
using System.Globalization;

using Autodesk.Map.IM.Modules.Electric.Common;
using System.Resources;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Update to version 2.00.022
    /// </summary>
    public class Version20022 : DocumentStructureUpdateVersionBase
    {
        #region Overrides of Version
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 00, 022); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20022Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            RemoveTracingTemplate(Properties.Resources.SearchTemplateNameFindFedDevicesBreaker);
            RemoveTracingTemplate(Properties.Resources.SearchTemplateNameFindFedDevicesTransforator);
            RemoveTracingTemplate(Properties.Resources.SearchTemplateNameFindFeedersBreaker);
            RemoveTracingTemplate(Properties.Resources.SearchTemplateNameFindFeedersTransformator);

            // The fifth name is stored in the Electric Common assembly, which is located through
            // the MaintenanceWorkflows type, so it needs its own ResourceManager. It is read with
            // this module's culture.
            ResourceManager commonResourceManager = new ResourceManager("Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources", typeof(MaintenanceWorkflows).Assembly);
            string findFedDevicesByFlow = commonResourceManager.GetString("SearchTemplateNameReconfigureCircuitAndFlow", Properties.Resources.Culture);
            RemoveTracingTemplate(findFedDevicesByFlow);
        }

        private void RemoveTracingTemplate(string searchTemplateName)
        {
            // If the lookup yields null, the call ends without sending any message.
            LogicalTopology topology = (LogicalTopology)TBConnection.Topologies["EL"];
            if (topology == null)
            {
                return;
            }

            NetworkSearchTemplate searchTemplateToRemove = null;
            // Only the first template whose name matches, ignoring case under the current culture,
            // is taken.
            foreach (NetworkSearchTemplate searchTemplate in topology.NetworkSearchTemplates)
            {
                if (String.Equals(searchTemplate.Name, searchTemplateName, StringComparison.CurrentCultureIgnoreCase))
                {
                    searchTemplateToRemove = searchTemplate;
                    break;
                }
            }

            // preconditions for correct removing of our NS
            HashSet<string> conditionNamesToCheck = new HashSet<string>();
            List<NetworkSearchCondition> conditionsToCheck = new List<NetworkSearchCondition>();
            // With no template, the format receives an index from 1 to 9 and the template name,
            // giving nine lowercased candidates. When a template was found, this set stays empty,
            // so the name scan below adds nothing.
            if (searchTemplateToRemove == null)
            {
                // fill by default values
                for (int i = 1; i < 10; i++)
                {
                    conditionNamesToCheck.Add(String.Format(CultureInfo.CurrentCulture, Properties.Resources.StopConditionNameFormat, i, searchTemplateName).ToLowerInvariant());
                }
            }
            else
            {
                foreach (NetworkSearchTemplateCondition searchTemplateCondition in searchTemplateToRemove.Conditions)
                {
                    conditionsToCheck.Add(searchTemplateCondition.SearchCondition);
                }
                // The links must be cleared before the usage check. Otherwise IsStillInUse would
                // find the doomed template itself and keep every one of its conditions.
                searchTemplateToRemove.Conditions.Clear();
            }

            // gather conditions that are ours
            foreach (NetworkSearchCondition condition in topology.NetworkSearchConditions)
            {
                if (conditionNamesToCheck.Contains(condition.Name.ToLowerInvariant()))
                {
                    conditionsToCheck.Add(condition);
                }
            }

            // check if conditions are still in use and remove them if they are not used
            foreach (NetworkSearchCondition condition in conditionsToCheck)
            {
                // A condition shared with another template survives. Only unreferenced ones are
                // deleted.
                if (!IsStillInUse(condition, topology))
                {
                    condition.Remove();
                }
            }

            // remove the search template
            if (searchTemplateToRemove != null)
            {
                searchTemplateToRemove.Remove();
            }

            // Sent whenever the topology exists, even when nothing matched.
            SendUpdateInfoMessage(Properties.Resources.UpdateMessageNetworkSearchTemplateRemoved, searchTemplateName);
        }

        private bool IsStillInUse(NetworkSearchCondition condition, LogicalTopology topology)
        {
            // Returns true at the first template link equal to the condition, and false when no
            // template references it.
            foreach (NetworkSearchTemplate searchTemplate in topology.NetworkSearchTemplates)
            {
                foreach (NetworkSearchTemplateCondition searchTemplateCondition in searchTemplate.Conditions)
                {
                    if (searchTemplateCondition.SearchCondition.Equals(condition))
                    {
                        return true;
                    }
                }
            }

            return false;
        }
        #endregion
    }
}

/*
 * Clears six tracing templates with fixed English names from the "EL" logical topology, together
 * with conditions no other template still uses. It then asks TopologySearchTemplatesFactory to
 * create any tracing templates that are missing. RemoveTracingTemplate looks up one template by
 * name, unlinks its conditions, deletes those that IsStillInUse finds nowhere else, and then
 * deletes the template. If the template is missing, conditions are matched by nine generated
 * stop-condition names.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;
using System.Globalization;


using Autodesk.Map.IM.Modules.ElectricCE.Tracing;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Update to version 2.00.031
    /// 
    /// Workaround to update broken EL Electric Solution update to include traching templates for Other Current/Single Phase in all variants and adapt final create tracing template procedure.
    /// </summary>
    public class Version20031 : DocumentStructureUpdateVersionBase
    {
        #region Overrides of Version
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 00, 031); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20031Description; }
        }

        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            // The names are literal strings rather than resources, so they match only templates
            // stored under these English names, ignoring case.
            RemoveTracingTemplate("Find fed devices (starting on a Transformator)");
            RemoveTracingTemplate("Find fed devices (starting on a transformer)");
            RemoveTracingTemplate("Find fed devices (starting on a Breaker)");
            RemoveTracingTemplate("Find feederes (starting on a Transformator)");
            RemoveTracingTemplate("Find feeders (starting on a transformer)");
            RemoveTracingTemplate("Find feeders (starting on a Breaker)");
            // This runs after all six removals, so the factory sees the topology with those
            // templates already gone.
            TopologySearchTemplatesFactory.CreateAllTracingTemplatesWhenNotExist(TBConnection);
        }

        private void RemoveTracingTemplate(string searchTemplateName)
        {
            // A null lookup passes the cast and ends the call silently.
            LogicalTopology topology = (LogicalTopology)TBConnection.Topologies["EL"];
            if (topology == null)
            {
                return;
            }

            NetworkSearchTemplate searchTemplateToRemove = null;
            foreach (NetworkSearchTemplate searchTemplate in topology.NetworkSearchTemplates)
            {
                // Case-insensitive match under the current culture; the first hit wins.
                if (String.Equals(searchTemplate.Name, searchTemplateName, StringComparison.CurrentCultureIgnoreCase))
                {
                    searchTemplateToRemove = searchTemplate;
                    break;
                }
            }

            // preconditions for correct removing of our NS
            HashSet<string> conditionNamesToCheck = new HashSet<string>();
            List<NetworkSearchCondition> conditionsToCheck = new List<NetworkSearchCondition>();
            // The format takes an index of 1 to 9 and the template name, and the results are
            // lowercased so condition names match regardless of case. If a template was found,
            // this set remains empty and the scan below adds nothing.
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
                // Unlinking comes before the usage check. Without it, IsStillInUse would count the
                // template being removed and keep all of its conditions.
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
                // Any condition still referenced by another template is kept.
                if (!IsStillInUse(condition, topology))
                {
                    condition.Remove();
                }
            }

            // remove the search template
            if (searchTemplateToRemove != null)
            {
                // Removed last, once its conditions are dealt with.
                searchTemplateToRemove.Remove();
            }

            // Reported even if nothing was found, as long as the topology exists.
            SendUpdateInfoMessage(Properties.Resources.UpdateMessageNetworkSearchTemplateRemoved, searchTemplateName);
        }

        private bool IsStillInUse(NetworkSearchCondition condition, LogicalTopology topology)
        {
            // Returns true as soon as any template links to the condition; otherwise returns
            // false.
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

/*
 * Deletes four tracing templates, whose names come from this module's resources, from the "EL"
 * logical topology, and drops search conditions left unreferenced. RemoveTracingTemplate handles
 * one name at a time: it locates the template, unlinks its conditions, and keeps any condition
 * that IsStillInUse finds in another template. If the template no longer exists, conditions are
 * found by nine generated stop-condition names, so leftovers from an earlier partial removal are
 * still caught.
 */
using System;
using System.Collections.Generic;

using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Data.MetaData;
using Autodesk.Map.IM.Update;
using System.Globalization;

namespace Autodesk.Map.IM.Modules.ElectricCE.DataModel
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    /// <summary>
    /// Update to version 2.00.027
    /// 
    /// Workaround to update patch release EL Electric Patch Release update 2.00.022. 
    /// 
    /// If EL Electric Patch Release update 2.00.022 was already applied, run this update 
    /// to remove the old tracing templates.
    /// </summary>
    public class Version20027 : DocumentStructureUpdateVersionBase
    {
        #region Overrides of Version
        public override VersionNumber Version
        {
            get { return new VersionNumber(2, 00, 027); }
        }

        public override string Commentary
        {
            get { return Properties.Resources.Version20027Description; }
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
        }

        private void RemoveTracingTemplate(string searchTemplateName)
        {
            // A null topology passes the cast and returns early without any message.
            LogicalTopology topology = (LogicalTopology)TBConnection.Topologies["EL"];
            if (topology == null)
            {
                return;
            }

            NetworkSearchTemplate searchTemplateToRemove = null;
            foreach (NetworkSearchTemplate searchTemplate in topology.NetworkSearchTemplates)
            {
                // The comparison is case-insensitive under the current culture, and the loop stops
                // at the first hit.
                if (String.Equals(searchTemplate.Name, searchTemplateName, StringComparison.CurrentCultureIgnoreCase))
                {
                    searchTemplateToRemove = searchTemplate;
                    break;
                }
            }

            // preconditions for correct removing of our NS
            HashSet<string> conditionNamesToCheck = new HashSet<string>();
            List<NetworkSearchCondition> conditionsToCheck = new List<NetworkSearchCondition>();
            // Missing template: the format is given an index of 1 through 9 plus the template
            // name, and each result is lowercased for a case-free match below. A found template
            // leaves this set empty.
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
                // The template's own links are cleared first. Otherwise the usage check would
                // count the template being removed and delete nothing.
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
                // Conditions still linked from some other template are left in place.
                if (!IsStillInUse(condition, topology))
                {
                    condition.Remove();
                }
            }

            // remove the search template
            if (searchTemplateToRemove != null)
            {
                // The template is removed only after its conditions have been handled.
                searchTemplateToRemove.Remove();
            }

            // This message goes out even if no template or condition matched.
            SendUpdateInfoMessage(Properties.Resources.UpdateMessageNetworkSearchTemplateRemoved, searchTemplateName);
        }

        private bool IsStillInUse(NetworkSearchCondition condition, LogicalTopology topology)
        {
            // Stops at the first template link equal to the condition. Returns false if none
            // exists, including when the topology has no templates.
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

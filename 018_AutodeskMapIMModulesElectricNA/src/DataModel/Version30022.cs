/*
 * Removes the built-in tracing template for feeder/flow reconfiguration from the Electric logical
 * topology, along with the stop conditions that only it used. The template name is read from the
 * Electric.Common resource table in Resources.Culture, so it matches the localized name.
 * RemoveTracingTemplate gathers conditions in one of two ways: from the template itself, which it
 * then clears, or, if the template is already gone, by matching leftover conditions to the
 * built-in naming pattern. A gathered condition is deleted only when IsStillInUse finds no other
 * template using it, and the template itself is removed last.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Doc.Topologies;
using Autodesk.Map.IM.Modules.Electric.Common.Workflows;
using Autodesk.Map.IM.Update;
using System.Globalization;
using Autodesk.Map.IM.Modules.ElectricNA.Properties;
using System.Resources;

namespace Autodesk.Map.IM.Modules.ElectricNA.DataModel
{
    using LogicalTopology = Autodesk.Map.IM.Data.Doc.Topologies.LogicalTopology;

    public class Version30022 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version
        {
            get { return new VersionNumber(3, 0, 22); }
        }

        public override string Commentary
        {
            get { return Resources.Version30022Description; }
        }

        /// <summary>
        /// Returns true unconditionally, so this property never holds the step back.
        /// </summary>
        public override bool UpdateCondition
        {
            get { return true; }
        }

        public override void UpdateStructure()
        {
            // Remove out-of-box tracing template for Feeder/Flow Reconfiguration.
            ResourceManager rm = new ResourceManager("Autodesk.Map.IM.Modules.Electric.Common.Properties.Resources", typeof(MaintenanceWorkflows).Assembly);
            // Looked up in the same culture as this module's resources, so it matches a template
            // created under that localized name.
            string searchTemplateName = rm.GetString("SearchTemplateNameReconfigureCircuitAndFlow", Resources.Culture);
            RemoveTracingTemplate(searchTemplateName);
        }

        private void RemoveTracingTemplate(string searchTemplateName)
        {
            //search topology for search templates
            LogicalTopology lt = (LogicalTopology)TBConnection.Topologies["Electric"];
            // A missing "Electric" topology ends the step with no message. A topology that exists
            // but is not logical makes the cast above throw InvalidCastException.
            if (lt == null)
            {
                return;
            }
            NetworkSearchTemplate nst = null;
            // Matches names ignoring case under the current culture and keeps only the first
            // matching template.
            foreach (NetworkSearchTemplate searchTemplate in lt.NetworkSearchTemplates)
            {
                if (string.Equals(searchTemplate.Name, searchTemplateName, StringComparison.CurrentCultureIgnoreCase))
                {
                    nst = searchTemplate;
                    break;
                }
            }

            //if out-of-box template does exist: collect stop conditions to be removed
            //if out-of-box template doesn't exist: collect out-of-box stop conditions to be removed
            HashSet<string> outOfBoxStopConditionNames = new HashSet<string>();
            List<NetworkSearchCondition> removableStopConditions = new List<NetworkSearchCondition>();
            // Without the template, its conditions can only be found by name. Indices 1 to 9 are
            // each formatted with the template name and lowercased, giving nine candidate names.
            if (nst == null)
            {
                //collect out-of-box stop conditions
                for (int i = 1; i < 10; i++)
                {
                    outOfBoxStopConditionNames.Add(string.Format(
                        CultureInfo.CurrentCulture,
                        Autodesk.Map.IM.Modules.ElectricNA.Properties.Resources.StopConditionNameFormat,
                        i,
                        searchTemplateName).ToLowerInvariant()
                            );
                }
            }
            else
            {
                //collect all stop conditions of search template
                foreach (NetworkSearchTemplateCondition searchCondition in nst.Conditions)
                {
                    // Conditions are collected before the clear below, so they can still be
                    // removed after the template no longer lists them.
                    removableStopConditions.Add(searchCondition.SearchCondition);
                }

                // Clearing first means IsStillInUse will not count this template as a user of its
                // own conditions.
                nst.Conditions.Clear();
            }

            //add all out-of-box stop condition to the list
            foreach (NetworkSearchCondition searchCondition in lt.NetworkSearchConditions)
            {
                // Both sides are lowercased with invariant rules, so the match ignores case like
                // the set built above.
                if (outOfBoxStopConditionNames.Contains(searchCondition.Name.ToLowerInvariant()))
                {
                    removableStopConditions.Add(searchCondition);
                }
            }

            //remove every possible stop condition if it doesn't belong to another search template
            foreach (NetworkSearchCondition nsc in removableStopConditions)
            {
                // A condition that any remaining template still lists is kept; only conditions no
                // template uses are deleted.
                if(IsStillInUse(nsc, lt))
                {
                    continue;
                }
                nsc.Remove();
            }

            //finally remove search template
            if (nst != null)
            {
                // Removed after its conditions were detached and deleted.
                nst.Remove();
            }

            // Sent whether or not a template or any conditions were found.
            SendUpdateInfoMessage(Resources.UpdateMessageNetworkSearchTemplateRemoved, searchTemplateName);
        }

        /// <summary>
        /// Checks every condition of every template in the topology with Equals, returning true at
        /// the first match. The cost grows with the total number of template conditions.
        /// </summary>
        private bool IsStillInUse(NetworkSearchCondition condition, LogicalTopology topology)
        {
            // search templates
            foreach (NetworkSearchTemplate template in topology.NetworkSearchTemplates)
            {
                // template conditions
                foreach (NetworkSearchTemplateCondition templateCondition in template.Conditions)
                {
                    // search condition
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

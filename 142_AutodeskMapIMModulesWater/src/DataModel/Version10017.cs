/*
 * Makes the AutoSoftSplitAtVertex_AIU rule on the WA_LINE feature class run after
 * CreateStartEndNode. It scans the class's rule bases by definition name. The split rule's
 * priority is raised only when both rules are found and the split rule's priority is not already
 * higher.
 */
using System;
using Autodesk.Map.IM.Update;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Utilities;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Exception.DbException;
using Autodesk.Map.IM.Data.MetaData;

namespace Autodesk.Map.IM.Modules.Water.DataModel
{
    public class Version10017 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(1, 0, 17);

        public override string Commentary => Properties.Resources.Version10017Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            // We need to ensure that AutoSoftSplitAtVertex_AIU runs after CreateStartEndNode.

            const string rdAutoSoftSplitAtVertex = "AutoSoftSplitAtVertex_AIU";
            const string rdCreateStartEndNode = "CreateStartEndNode";

            var conn = TBConnection;

            FeatureClass wl = conn.FeatureClasses["WA_LINE"];
            RuleBase rbAutoSoftSplit = null;
            RuleBase rbCreateStartEndNode = null;
            // When several rule bases share a definition name, the last one in the list is the one
            // kept.
            foreach (RuleBase rb in wl.RuleBases)
            {
                if (rb.RuleDef.Name == rdCreateStartEndNode)
                    rbCreateStartEndNode = rb;

                if (rb.RuleDef.Name == rdAutoSoftSplitAtVertex)
                    rbAutoSoftSplit = rb;
            }

            // Update priority if necessary
            if (rbCreateStartEndNode != null && rbAutoSoftSplit != null)
            {
                // Example: if CreateStartEndNode has priority 5 and the split rule also has 5, the
                // split rule becomes 6. A split rule already at 7 is left alone.
                if (rbAutoSoftSplit.Priority <= rbCreateStartEndNode.Priority)
                {
                    rbAutoSoftSplit.Priority = rbCreateStartEndNode.Priority + 1;
                    // Only the changed rule base is written back, and nothing is saved when the
                    // order is already right.
                    conn.RuleBases.Update(rbAutoSoftSplit);
                }
            }
        }
    }
}

/*
 * Applies the same priority adjustment to the WA_C_LINE feature class. AutoSoftSplitAtVertex_AIU
 * is set one above CreateStartEndNode when its priority is equal or lower. The step does nothing
 * when the class is absent or when either rule is not attached to it.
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
    public class Version10018 : DocumentStructureUpdateVersionBase
    {
        public override VersionNumber Version => new VersionNumber(1, 0, 18);

        public override string Commentary => Properties.Resources.Version10018Description;

        public override bool UpdateCondition => true;

        public override void UpdateStructure()
        {
            // We need to ensure that AutoSoftSplitAtVertex_AIU runs after CreateStartEndNode.

            const string rdAutoSoftSplitAtVertex = "AutoSoftSplitAtVertex_AIU";
            const string rdCreateStartEndNode = "CreateStartEndNode";

            var conn = TBConnection;

            FeatureClass wl = conn.FeatureClasses["WA_C_LINE"];
            // Returning here lets the update pass over databases that have no WA_C_LINE class.
            if (wl == null)
                return;
            RuleBase rbAutoSoftSplit = null;
            RuleBase rbCreateStartEndNode = null;
            // A later rule base with the same definition name replaces an earlier match.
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
                // For example, with CreateStartEndNode at 10 and the split rule at 3, the split
                // rule becomes 11 and is saved through the connection.
                if (rbAutoSoftSplit.Priority <= rbCreateStartEndNode.Priority)
                {
                    rbAutoSoftSplit.Priority = rbCreateStartEndNode.Priority + 1;
                    conn.RuleBases.Update(rbAutoSoftSplit);
                }
            }
        }
    }
}

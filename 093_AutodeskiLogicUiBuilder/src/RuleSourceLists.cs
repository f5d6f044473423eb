/*
 * Fills a tree list with the document's rules and its external rules from InventorConnector, each
 * set under its own top-level node, in one batched unbound load that is followed by expanding all
 * nodes.
 */
using Autodesk.iLogic.UiBuilder.Resources;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using System.Collections.Generic;

namespace Autodesk.iLogic.UiBuilder
{
    internal class RuleSourceLists
    {
        private readonly InventorConnector InventorConnector;
        private readonly TreeList treeList;
        private readonly int imageIndex;
        private readonly int imageIndexCodeblocks;

        internal RuleSourceLists(
            InventorConnector connector,
            TreeList treeList,
            int imageIndex,
            int imageIndexCodeblocks)
        {
            InventorConnector = connector;
            this.treeList = treeList;
            this.imageIndex = imageIndex;
            this.imageIndexCodeblocks = imageIndexCodeblocks;
        }

        internal void Load()
        {
            treeList.BeginUnboundLoad();

            IList<iLogicRule> rules = InventorConnector.Rules;
            // The Rules node is added only when there is at least one rule, so an empty list
            // leaves no header.
            if (rules.Count > 0)
            {
                TreeListNode rulesNode = treeList.AppendNode(new object[] { UiStrings.Rules }, null);
                rulesNode.StateImageIndex = imageIndex;
                foreach (iLogicRule rule in rules)
                {
                    TreeListNode node = treeList.AppendNode(new object[] { rule.Name }, rulesNode);
                    // Codeblocks rules get their own icon; the header and the other rules use the
                    // shared one.
                    node.StateImageIndex = rule.IsCodeblocks ? imageIndexCodeblocks : imageIndex;
                    node.Tag = rule;
                }
            }

            IList<iLogicExternalRule> externalRules = InventorConnector.ExternalRules;
            // External rules follow the same pattern but always use the shared icon.
            if (externalRules.Count > 0)
            {
                TreeListNode externalRulesNode = treeList.AppendNode(new object[] { UiStrings.ExternalRules }, null);
                externalRulesNode.StateImageIndex = imageIndex;
                foreach (iLogicExternalRule externalRule in externalRules)
                {
                    TreeListNode node = treeList.AppendNode(new object[] { externalRule.Name }, externalRulesNode);
                    node.StateImageIndex = imageIndex;
                    // The rule object is kept on Tag so a selected node can be mapped back to its
                    // rule.
                    node.Tag = externalRule;
                }
            }

            treeList.EndUnboundLoad();

            treeList.ExpandAll();
        }
    }
}

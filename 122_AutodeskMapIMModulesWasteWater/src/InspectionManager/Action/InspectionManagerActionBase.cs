/*
 * Shared base for the inspection manager's context actions. The constructor wires two callbacks.
 * AdaptAction shows and enables the action only when the subclass's GetNodeCondition accepts the
 * current selection. Execute collects feature/FID pairs from the selected node and runs
 * ExecuteSpecificAction inside a connection transaction. It commits after refreshing the explorer,
 * or rolls back and shows the message if anything throws. GetParentFeature lets subclasses find
 * the section, manhole or site feature above a selected inspection node.
 */
using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data.DAL;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using JetBrains.Annotations;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Modules.Common.API;
using Autodesk.Map.IM.Modules.WasteWater.API;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action
{
    internal abstract class InspectionManagerActionBase : UniversalAction
    {
        protected abstract bool GetNodeCondition(
            [NotNull] UniversalController controller,
            [NotNull] UniversalAction action);

        protected abstract void ExecuteSpecificAction(
            [NotNull] List<FcFidPair> fcFidPairs,
            [NotNull] InspectionManagerExplorerController controller,
            [NotNull] INodeInformation nodeInformation);

        protected InspectionManagerActionBase(
            string key,
            string contextMenuCaption,
            string tooltipText,
            string toolbarImageName,
            bool enabled,
            bool visible)
            : base(key, contextMenuCaption, tooltipText, toolbarImageName, enabled, visible, null, null)
        {
            // Wiring both delegates here means subclasses supply only the node condition and the
            // specific work.
            ExecuteAction = Execute;
            AdaptActionToSelection = AdaptAction;
        }

        private void AdaptAction([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            // The state is reset first, so a failed condition leaves the action hidden and
            // disabled whatever the previous selection allowed.
            action.Visible = false;
            action.Enabled = false;

            if (GetNodeCondition(controller, action))
            {
                action.Visible = true;
                action.Enabled = true;
            }
        }

        protected virtual void Execute(
            [NotNull] UniversalController controller,
            [NotNull] UniversalAction action)
        {
            var nodeInformation = controller.Selected;
            // Each guard below returns quietly before any transaction is opened.
            if (nodeInformation == null)
            {
                return;
            }
            // Subclasses need the inspection manager controller; any other controller type ends
            // the action.
            var iManController = controller as InspectionManagerExplorerController;
            if (iManController == null)
            {
                return;
            }
            var fcFidPairs = new List<FcFidPair>();
            nodeInformation.GetFcFidPairs(fcFidPairs);
            if (fcFidPairs.Count == 0)
            {
                return;
            }

            // A normal return from ExecuteSpecificAction, including an early one such as a
            // declined confirmation, still reaches RefreshExplorer and Commit; only an exception
            // skips them.
            using (var trans = controller.Document.Connection.BeginTransaction())
            {
                try
                {
                    ExecuteSpecificAction(fcFidPairs, iManController, nodeInformation);

                    controller.RefreshExplorer();

                    trans.Commit();
                }
                catch (System.Exception ex)
                {
                    // Any exception, including one from the refresh or the commit, leads to
                    // Rollback and an error message; it is not rethrown.
                    trans.Rollback();
                    controller.ShowErrorMessage(Resources.ModuleName, ex.Message);
                }
            }
        }

        /// <summary>
        /// Looks under each section or manhole category node for a child whose own subnodes
        /// directly contain the given node, and takes that child's Key as the parent Feature. Only
        /// these two levels are searched. No match, or a Key that is not a Feature, returns null.
        /// </summary>
        [CanBeNull]
        protected static FeatureItem GetParentFeature(
            [NotNull] INodeInformation inspectionNodeInformation,
            [NotNull] InspectionManagerExplorerController controller)
        {
            // Get parent of selected node
            Feature tmpResult = null;
            foreach (var node in controller.Nodes)
            {
                if (node is SectionCategoryNodeInformation || node is ManholeCategoryNodeInformation)
                {
                    foreach (var subnode in node.GetSubnodes())
                    {
                        if (!subnode.HasSubnodes)
                        {
                            continue;
                        }

                        if (subnode.GetSubnodes().Contains(inspectionNodeInformation))
                        {
                            tmpResult = subnode.Key as Feature;
                            break;
                        }
                    }
                }

                if (tmpResult != null)
                {
                    break;
                }
            }

            if (tmpResult == null)
            {
                return null;
            }

            // Return Item
            switch (tmpResult.FeatureClass.Name)
            {
                case "WW_SECTION":
                    return new Section(tmpResult);
                case "WW_MANHOLE":
                    // Manholes go through the feature-item lookup and become null if the item
                    // there is not a Manhole.
                    return UtilityFeatureItem.GetFeatureItemFromFeature(tmpResult) as Manhole;
                case "WW_SITE":
                    return new WWSite(tmpResult);
                default:
                    return null;
            }
        }
    }
}

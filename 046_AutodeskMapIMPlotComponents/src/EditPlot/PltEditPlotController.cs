using System;
using System.Collections.Generic;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Plot.Api;
using Autodesk.Map.IM.Plot.Data;
using Autodesk.Map.IM.Plot.Data.Model;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// The plot explorer's controller: shows the active plot as a tree (the plot, its maps and its
    /// decoration texts) and adapts the edit actions (<see cref="PltEditActionBase"/>) to the
    /// selected node by the attributes of the action and of the node.
    /// </summary>
    public class PltEditPlotController : UniversalController
    {
        private PltEditControllerCreatingEventArgs creatingArgs;
        private IPlotBase activePlot;

        private PltEditPlotController([NotNull] Document document, [NotNull] FeatureExplorerUserControl control,
            [NotNull] GenericDelegate<UniversalController> actionToPerformFirst)
            : base(document, control, actionToPerformFirst)
        {
        }

        /// <summary>
        /// Creates a controller bound to the given explorer control.
        /// </summary>
        public static PltEditPlotController Create([NotNull] Document document, [NotNull] FeatureExplorerUserControl control,
            [CanBeNull] GenericDelegate<UniversalController> actionToPerformFirst, [CanBeNull] PltEditControllerCreatingEventArgs args)
        {
            // The creating arguments are stored before the base constructor binds the control,
            // which asks for the actions.
            GenericDelegate<UniversalController> first = c =>
            {
                ((PltEditPlotController)c).creatingArgs = args;
                if (actionToPerformFirst != null)
                {
                    actionToPerformFirst(c);
                }
            };
            return new PltEditPlotController(document, control, first);
        }

        /// <summary>
        /// Occurs after the tree was built for a new active plot (also for none).
        /// </summary>
        public event EventHandler<PltEditorEventArgs> EditorTreeInitialized;

        /// <summary>
        /// Gets or sets the plot or template shown in the tree; setting it rebuilds the tree.
        /// </summary>
        [CanBeNull]
        public IPlotBase ActivePlot
        {
            get { return activePlot; }
            set
            {
                activePlot = value;
                Reload();
                if (EditorTreeInitialized != null)
                {
                    EditorTreeInitialized(this, new PltEditorEventArgs(activePlot));
                }
            }
        }

        /// <summary>
        /// Rebuilds the tree from the active plot.
        /// </summary>
        public void Reload()
        {
            Reload(false);
        }

        /// <summary>
        /// Rebuilds the tree from the active plot.
        /// </summary>
        /// <param name="keepSelection">Selects again the node of the feature that was selected.</param>
        public void Reload(bool keepSelection)
        {
            var selected = keepSelection ? Selected as FeatureNodeInformation : null;
            long selectedFid = selected == null || selected.Feature == null ? 0 : selected.Feature.FID;

            Nodes.Clear();
            if (activePlot != null)
            {
                FeatureClasses featureClasses = activePlot.Connection.Connection.FeatureClasses;
                var plotNode = new PltPlotNodeInformation(activePlot);
                var mapCategory = new PltEditMapCategoryNodeInformation(featureClasses[DMConst.PLT_PLOT_MAP_FEATCLASS]);
                foreach (IPlotMap map in activePlot.Maps)
                {
                    mapCategory.GetSubnodes().Add(new PltEditMapNodeInformation(map));
                }
                var textCategory = new PltPlotStaticTextCategoryNode(featureClasses[DMConst.PLT_PLOT_DECORATION_TEXT.Name]);
                foreach (IPlotText text in activePlot.GetAllText())
                {
                    textCategory.GetSubnodes().Add(new PltPlotStaticTextFeatureNode(text));
                }
                plotNode.GetSubnodes().Add(mapCategory);
                plotNode.GetSubnodes().Add(textCategory);
                Nodes.Add(plotNode);
            }
            RefreshExplorer();

            if (selectedFid != 0)
            {
                INodeInformation node = FindFeatureNode(Nodes, selectedFid);
                if (node != null)
                {
                    Selected = node;
                }
            }
        }

        private static INodeInformation FindFeatureNode(IEnumerable<INodeInformation> nodes, long fid)
        {
            foreach (INodeInformation node in nodes)
            {
                var featureNode = node as FeatureNodeInformation;
                if (featureNode != null && featureNode.Feature != null && featureNode.Feature.FID == fid)
                {
                    return featureNode;
                }
                if (node is CategoryNodeInformation)
                {
                    INodeInformation found = FindFeatureNode(node.GetSubnodes(), fid);
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// The explorer's default actions, then the plot edit actions, then those that the
        /// creating arguments add; the inspectors see the final list.
        /// </summary>
        public override IList<UniversalAction> CreateActions()
        {
            var actions = new List<UniversalAction>(CreateDefaultActions());
            actions.Add(UniversalAction.CreateSeparator());
            actions.Add(new PltEditCaptureMapUniversalAction(this));
            actions.Add(new PltEditRemoveAllTextAction(this));

            PltEditControllerCreatingEventArgs args = creatingArgs;
            if (args != null)
            {
                int inserted = 0;
                foreach (KeyValuePair<int, UniversalAction> pair in args.EditorActions)
                {
                    if (pair.Key == 0)
                    {
                        actions.Insert(inserted++, pair.Value);
                    }
                    else
                    {
                        actions.Add(pair.Value);
                    }
                }
                args.InvokeInspectors(actions);
            }
            return actions;
        }

        /// <summary>
        /// Checks that there is an active plot and, when asked, that its drawing is rendered.
        /// </summary>
        /// <param name="requireDwg">The active plot's drawing must be open.</param>
        /// <param name="activateDwg">The active plot's drawing is made the active document.</param>
        /// <param name="plotBase">The active plot.</param>
        public bool VerifyDwgPrerequisites(bool requireDwg, bool activateDwg, [CanBeNull] out IPlotBase plotBase)
        {
            plotBase = activePlot;
            if (plotBase == null)
            {
                return false;
            }
            if (!requireDwg && !activateDwg)
            {
                return true;
            }
            PltAutoCadConnector connector = PltAutoCadConnector.GetCurrent(plotBase.Connection);
            PltPlotDwg plotDwg = connector.GetPlotDwg(plotBase);
            if (plotDwg == null)
            {
                return !requireDwg;
            }
            if (activateDwg && connector.ActiveDocument != plotDwg.AcadDocument)
            {
                connector.ActiveDocument = plotDwg.AcadDocument;
            }
            return true;
        }

        /// <summary>
        /// Adapts an edit action to the selected node: the action's node-type, template and
        /// privilege attributes, then the node's action attributes, then the action itself.
        /// </summary>
        public void AdaptPltEditAction([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            IPlotBase plot = activePlot;
            INodeInformation node = Selected;
            if (plot == null || node == null)
            {
                action.Enabled = false;
                return;
            }

            Type actionType = action.GetType();
            PltEditActionNodeTypeEnablerAttribute nodeRule = null;
            foreach (PltEditActionNodeTypeEnablerAttribute rule in actionType.GetCustomAttributes(typeof(PltEditActionNodeTypeEnablerAttribute), true))
            {
                if (rule.ValidNodeInformationType == null)
                {
                    if (nodeRule == null)
                    {
                        nodeRule = rule;
                    }
                }
                else if (rule.ValidNodeInformationType.IsInstanceOfType(node))
                {
                    nodeRule = rule;
                    break;
                }
            }
            action.Enabled = nodeRule == null || nodeRule.Enabled;
            action.Visible = nodeRule == null || nodeRule.Visible;

            var plotInstance = plot as IPlot;
            if (plotInstance != null && plotInstance.PlotTemplate != null)
            {
                foreach (PltEditActionTemplatePlotEnablerAttrtibue rule in actionType.GetCustomAttributes(typeof(PltEditActionTemplatePlotEnablerAttrtibue), true))
                {
                    action.Enabled &= rule.EnabledOnTemplateInstance;
                    action.Visible &= rule.Visible;
                }
            }

            FeatureClass plotClass = plot.Feature.FeatureClass;
            foreach (PltEditActionRequiredPrivilegeAttribute rule in actionType.GetCustomAttributes(typeof(PltEditActionRequiredPrivilegeAttribute), true))
            {
                if (!plotClass.IsDatabaseOperationAllowed(new[] { rule.Privilege }))
                {
                    action.Enabled = false;
                    action.Visible &= rule.SetVisibleWhenMissing;
                }
            }

            foreach (PltEditActionEnablerAttribute rule in node.GetType().GetCustomAttributes(typeof(PltEditActionEnablerAttribute), true))
            {
                if (rule.ActionKey == action.Key)
                {
                    action.Enabled &= rule.Enabled;
                    action.Visible &= rule.Visible;
                }
            }

            var editAction = action as PltEditActionBase;
            if (!action.Enabled || editAction == null)
            {
                return;
            }
            var template = plot as IPlotTemplate;
            if (template != null)
            {
                editAction.AdaptActionToTemplate(this, template, node);
            }
            else if (plotInstance != null)
            {
                editAction.AdaptActionToPlot(this, plotInstance, node);
            }
        }
    }
}

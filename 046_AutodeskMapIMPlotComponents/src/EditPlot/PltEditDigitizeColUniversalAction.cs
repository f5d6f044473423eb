using System;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Data.Provider;
using Autodesk.Map.IM.Data.Util;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.ImageResources.Desktop;
using Autodesk.Map.IM.Plot.Components.Properties;
using Autodesk.Map.IM.Plot.Components.Runtime;
using Autodesk.Map.IM.Plot.Data;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Plot.Components.EditPlot
{
    /// <summary>
    /// Editor action to manage the add of plot features.
    /// </summary>
    [PltOperationAction(PltOperationModeType.Exclusive)]
    [PltEditActionNodeTypeEnabler(ValidNodeInformationType = typeof (FeatureClassCategoryNodeInformation))]
    [PltEditActionNodeTypeEnabler(Enabled=false, Visible= false, ValidNodeInformationType = null)]
    [PltEditActionRequiredPrivilege(Privilege = PrivilegeType.Update)]
    public class PltEditDigitizeColUniversalAction : PltEditActionBase
    {
        /// <summary>
        /// The feature class type chosen at construction; it is forwarded to DigitizeFeatures.
        /// </summary>
        private FeatureClassType type;
        /// <summary>
        /// The type name is appended, giving one distinct key per feature class type.
        /// </summary>
        private const string DigitizeActionName = "ACT_PLT_DIGITIZE_";
        private const string DigitizeImage = "Digitize";

        /// <summary>
        /// Standard constructor.
        /// </summary>
        /// <param name="editPlotController">Plot Editpan.</param>
        /// <param name="type">DraftingFeatureClassType.</param>
        public PltEditDigitizeColUniversalAction(PltEditPlotController editPlotController,
                                                 FeatureClassType type)
            : base(
                 editPlotController, DigitizeActionName + type,
                 Resources.ResourceManager.GetString("menu_Digitize_" + Enum.GetName(typeof(FeatureClassType), type)),
                 Resources.ResourceManager.GetString("menu_Digitize_" + Enum.GetName(typeof(FeatureClassType), type) + "_Tooltip"),
                DigitizeImage, true,
                editPlotController.AdaptPltEditAction, null)
        {
            // The handler is assigned here; the base constructor receives null for it.
            ExecuteAction = OnDigitizeAction;
            this.type = type;
        }

        /// <summary>
        /// Stipulates the action's availability on plot template based on the type of node selected
        /// </summary>
        /// <param name="controller">The controller that manages the context-menu operation</param>
        /// <param name="selectedTemplate">The plot template selected</param>
        /// <param name="selectedNode">The selected node</param>
        public override void AdaptActionToTemplate(PltEditPlotController controller, IPlotTemplate selectedTemplate, INodeInformation selectedNode)
        {
            AdaptActionToPlotBase(controller, selectedTemplate, selectedNode);
        }

        /// <summary>
        /// Stipulates the action's availability on plot based on the type of node selected
        /// </summary>
        /// <param name="controller">The controller that manages the context-menu operation</param>
        /// <param name="selectedPlot">The plot selected</param>
        /// <param name="selectedNode">The selected node</param>
        public override void AdaptActionToPlot(PltEditPlotController controller, IPlot selectedPlot, INodeInformation selectedNode)
        {
            AdaptActionToPlotBase(controller, selectedPlot, selectedNode);
        }

        /// <summary>
        /// Stipulates the action's availability on plot based on the type of node selected
        /// </summary>
        /// <param name="controller">The controller that manages the context-menu operation</param>
        /// <param name="selectedPlot">The plot selected</param>
        /// <param name="selectedNode">The selected node</param>
        private void AdaptActionToPlotBase(PltEditPlotController controller, IPlotBase selectedPlot, INodeInformation selectedNode)
        {
            FeatureClassCategoryNodeInformation info = (FeatureClassCategoryNodeInformation)selectedNode;
            FeatureClass fc = info.FeatureClass;
            // Only drafting area feature classes show the action; a null class hides it.
            bool enabled = fc != null && FeatureClassType.DraftingArea == fc.Type;
            Visible = enabled;
        }
        
        /// <summary>
        /// Handler of the execute action delegate
        /// </summary>
        /// <param name="universalController">ctrl</param>
        /// <param name="action">action</param>
        protected void OnDigitizeAction(UniversalController universalController, UniversalAction action)
        {
            using (PltOperationRegistrator register = new PltOperationRegistrator(new PltOperationImpl(Resources.txt_DigitizePlotFeatures)))
            {
                // If another exclusive operation is active, digitizing does not start.
                if (!register.InitiateOperation())
                    return;
                try
                {
                    PltEditPlotController controller = (PltEditPlotController)universalController;
                    DigitizeAction(controller);
                }
                catch (Exception exception)
                {
                    PltGlobalExceptionHandler globalExceptionHandler = new PltGlobalExceptionHandler(true);
                    if (!globalExceptionHandler.Handle(exception))
                    {
                        throw;
                    }
                    // A handled exception ends the action without disabling it.
                    return;
                }

            }
        }

        /// <summary>
        /// Digitize Drafting feature to current plot
        /// </summary>
        /// <param name="controller">Ribbon callback controller.</param>
        private void DigitizeAction([NotNull] PltEditPlotController controller)
        {
            // Try to get plot
            IPlotBase plotBase;
            if (!controller.VerifyDwgPrerequisites(true, true, out plotBase))
                return;
            // Try to get the fetaure class from the currently selected node.
            var node = controller.Selected;
            if (node == null)
                return;

            var categoryInformationNode = node as FeatureClassCategoryNodeInformation;
            if (categoryInformationNode == null)
                return;

            FeatureClass fc = categoryInformationNode.FeatureClass;
            // New features are linked to the verified plot or template through its feature, written to
            // FID_PARENT_PLOT.
            Feature plotFeature = plotBase.Feature;

            // Call the Digitize method
            controller.Document.Map.DigitizeFeatures(fc, type, string.Format(Resources.action_DigitizeFeature, fc.Caption), false, plotFeature, "FID_PARENT_PLOT");
        }
    }
}

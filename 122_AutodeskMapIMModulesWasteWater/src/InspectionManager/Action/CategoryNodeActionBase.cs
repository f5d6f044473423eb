using System.Collections.Generic;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Data;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action
{
    /// <summary>
    /// Common base for action concerning category node in inspection manager explorer.
    /// </summary>
    internal abstract class CategoryNodeActionBase: InspectionManagerActionBase
    {
        #region CategoryDependentActionBase members

        /// <summary>
        /// Executes action for specific category node information.
        /// </summary>
        /// <param name="controller">Current explorer controller.</param>
        /// <param name="categoryNodeInformation">Current node where action have been executed.</param>
        protected abstract void ExecuteCategoryNodeAction([NotNull] InspectionManagerExplorerController controller, [NotNull] INodeInformation categoryNodeInformation);

        #endregion

        #region Constructors

        /// <summary>
        /// Creates a new instance of the CategoryNodeActionBase class.
        /// </summary>
        /// <param name="key"> Contains resource key for given action </param>
        /// <param name="contextMenuCaption"> Contains caption for context menu.</param>
        /// <param name="tooltipText"> Contains tooltip.</param>
        /// <param name="toolbarImageName"> Contains image for tooltip and button icon in toolbar.</param>
        /// <param name="enabled"> Specifies default state for this action.</param>
        /// <param name="visible"> Specifies default visibility for this action.</param>
        protected CategoryNodeActionBase([NotNull] string key, [NotNull] string contextMenuCaption, [NotNull] string tooltipText, [CanBeNull] string toolbarImageName, bool enabled, bool visible)
            : base(key, contextMenuCaption, tooltipText, toolbarImageName, enabled, visible)
        {            
        }

        #endregion

        #region InspectionManagerActionBase members

        /// <inheritdoc />
        protected override void ExecuteSpecificAction([CanBeNull] List<FcFidPair> fcFidPairs, [NotNull] InspectionManagerExplorerController controller, [NotNull] INodeInformation categoryNodeInformation)
        {
            // Category actions work on the node alone. The feature pairs are ignored, and callers
            // here always pass null.
            ExecuteCategoryNodeAction(controller, categoryNodeInformation);
        }

        /// <inheritdoc />
        protected override void Execute([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            var categoryNodeInformation = controller.Selected;
            // With nothing selected there is no category node to act on, so the call returns at
            // once.
            if (categoryNodeInformation == null)
            {
                return;
            }

            var inspectionManagerExplorerController = controller as InspectionManagerExplorerController;
            // Category actions need the inspection manager's own controller. Any other controller
            // type ends the call silently.
            if (inspectionManagerExplorerController == null)
            {
                return;
            }

            // No feature pairs are passed because category actions do not use them.
            ExecuteSpecificAction(null, inspectionManagerExplorerController, categoryNodeInformation);

            // The explorer is refreshed after every executed action, so filter changes show in the
            // tree.
            controller.RefreshExplorer();  
        }

        #endregion

        #region Utilities
        
        /// <summary>
        /// Gets a feature class name of features inside CategoryNode.
        /// </summary>
        /// <param name="categoryNodeInformation">Node we want to get the feature class from.</param>
        protected string GetFcNameFromNode([NotNull] INodeInformation categoryNodeInformation)
        {
            // The names must match the feature classes of each category. A mismatch filters the
            // wrong class.
            if (categoryNodeInformation is ManholeCategoryNodeInformation)
            {
                return "WW_MANHOLE";
            }
            if (categoryNodeInformation is  SectionCategoryNodeInformation)
            {
                return "WW_SECTION";
            }
            if (categoryNodeInformation is  InspectionCategoryNodeInformation)
            {
                return "WW_INSPECTION";
            }
            if (categoryNodeInformation is ContractCategoryNodeInformation)
            {
                return "WW_CONTRACT";
            }
            // Any other node type gives an empty string. The GetNodeCondition checks in the shown
            // actions keep such nodes out.
            return string.Empty;
        }


        #endregion


    }
}

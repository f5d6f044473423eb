/*
 * Offers an explorer action that filters a selected inspection, manhole or section category node
 * by features taken from the map graphic. Unlike the plain filter action it is not offered for
 * contract nodes, and it is enabled only while the running product is the client. Execution takes
 * the same path: the base class passes the selected node in, the node type becomes a feature class
 * name, the controller applies the graphic filter, and the base class refreshes the explorer.
 */
using Autodesk.Map.IM.Config;
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action
{
    /// <summary>
    /// Applies a filter for node.
    /// </summary>
    internal class ApplyFilterFromGraphicAction : CategoryNodeActionBase
    {
        #region Fields

        private const string applyFilterFromGraphicActionName = "ACT_WW_CKE_APPLY_FROM_GRAPHIC_FILTER";
        private const string imageName = "SelectInMap";
        #endregion

        /// <summary>
        /// Creates a new instance of ApplyFilterFromGraphicAction.
        /// </summary>
        public ApplyFilterFromGraphicAction()
            : base(applyFilterFromGraphicActionName, Resources.ApplyFilterFromGraphic, Resources.ApplyFilterFromGraphicDescription, imageName, false, false)
        {
        }

        #region CategoryFilterActionBase members

        /// <inheritdoc />
        protected override bool GetNodeCondition([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            if (action.Key == applyFilterFromGraphicActionName)
            {
                if (controller.Selected is InspectionCategoryNodeInformation
                    || controller.Selected is ManholeCategoryNodeInformation
                    || controller.Selected is SectionCategoryNodeInformation)
                {
                    // Even with a matching node type, any product other than Product.Client leaves
                    // the action unavailable.
                    return ProductInfo.CurrentlyRunning == Product.Client;
                }
            }

            return false;            
        }

        /// <inheritdoc />
        protected override void ExecuteCategoryNodeAction([NotNull] InspectionManagerExplorerController controller, [NotNull] INodeInformation fcNodeInformation)
        {
            // GetFcNameFromNode supplies the name; a manhole category node gives "WW_MANHOLE", for
            // example.
            var fcName = GetFcNameFromNode(fcNodeInformation);
            controller.ApplyFilterFromGraphic(fcName);
        }

        #endregion
    }
}

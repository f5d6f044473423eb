/*
 * Offers a context action in the inspection manager explorer that filters the contents of a
 * selected category node. GetNodeCondition enables it for contract, inspection, manhole and
 * section category nodes. When it runs, the base class passes the selected node to
 * ExecuteCategoryNodeAction. That method turns the node type into a feature class name and hands
 * it to the controller, and the base class then refreshes the explorer.
 */
using Autodesk.Map.IM.Forms.UserControls.FeatureExplorer.Controller;
using Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Controller;
using Autodesk.Map.IM.Modules.WasteWater.Properties;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Modules.WasteWater.InspectionManager.Action
{
    /// <summary>
    /// Applies a filter for node.
    /// </summary>
    internal class ApplyFilterAction : CategoryNodeActionBase
    {
        #region Fields

        /// <summary>
        /// Key the action is registered under; GetNodeCondition compares against it, so the two
        /// must stay identical.
        /// </summary>
        private const string applyFilterActionName = "ACT_WW_CKE_APPLY_FILTER";
        private const string imageName = "AddFilter";
        #endregion

        /// <summary>
        /// Creates a new instance of ApplyFilterAction.
        /// </summary>
        public ApplyFilterAction()
            : base(applyFilterActionName, Resources.ApplyFilterAction, Resources.ApplyFilterDesciption, imageName, false, false)
        {
        }

        #region CategoryFilterActionBase members

        /// <inheritdoc />
        protected override bool GetNodeCondition([NotNull] UniversalController controller, [NotNull] UniversalAction action)
        {
            return action.Key == applyFilterActionName && ((controller.Selected is ContractCategoryNodeInformation
                || controller.Selected is InspectionCategoryNodeInformation
                || controller.Selected is ManholeCategoryNodeInformation 
                || controller.Selected is SectionCategoryNodeInformation));
        }

        /// <inheritdoc />
        protected override void ExecuteCategoryNodeAction([NotNull] InspectionManagerExplorerController controller, [NotNull] INodeInformation fcNodeInformation)
        {
            // A contract category node yields "WW_CONTRACT", for example; an unmapped node type
            // would yield an empty string.
            var fcName = GetFcNameFromNode(fcNodeInformation);
            controller.ApplyFilter(fcName);
        }

        #endregion
    }
}

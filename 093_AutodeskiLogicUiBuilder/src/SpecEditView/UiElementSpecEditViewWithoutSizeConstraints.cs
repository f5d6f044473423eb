/*
 * General property-grid view for elements that hides the size constraints and otherwise behaves
 * like its base. The override keeps its own storage and does not call the base.
 */
using System.ComponentModel;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder.SpecEditView
{
    class UiElementSpecEditViewWithoutSizeConstraints : UiElementSpecEditView
    {
        [Browsable(false)]
        public override SizeConstraintsForEditor SizeConstraints { get; set; }

        public UiElementSpecEditViewWithoutSizeConstraints(UiElement elementSpec, InventorConnector connector,
            TreeListNode node)
            : base(elementSpec, connector, node)
        {
        }
    }
}

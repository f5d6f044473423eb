/*
 * Marks a container spec as a column in the model UI tree and gives it the localized Column type
 * name. Its edit view comes from the element that UiElementFactory creates around this spec.
 */
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraLayout;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;

namespace Autodesk.iLogic.UiBuilder
{
    public class ControlColumnSpec : UiElementContainerSpec
    {
        public override ModelUiTreeNodeType ModelUiTreeNodeType { get { return ModelUiTreeNodeType.Column; } }

        public override string LocalizedTypeName { get { return UiElementNames.Column; } }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }
    }
}

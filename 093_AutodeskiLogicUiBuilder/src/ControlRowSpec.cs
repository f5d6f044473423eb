/*
 * Marks a container spec as a row in the model UI tree and gives it the localized Row type name.
 * Its edit view comes from the element that UiElementFactory creates around this spec.
 */
using System.Windows.Forms;
using DevExpress.XtraLayout;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    public class ControlRowSpec : UiElementContainerSpec
    {
        public override ModelUiTreeNodeType ModelUiTreeNodeType { get { return ModelUiTreeNodeType.Row; } }

        public override string LocalizedTypeName { get {return UiElementNames.Row; } }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }
    }
}

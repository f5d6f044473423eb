/*
 * A button spec tagged as a form button, using the localized Form type name. The button and its
 * layout come from ButtonControlSpec, and its edit view comes from the element UiElementFactory
 * creates for it.
 */
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    public class FormButtonControlSpec : ButtonControlSpec
    {
        public override ModelUiTreeNodeType ModelUiTreeNodeType { get { return ModelUiTreeNodeType.FormButton; } }

        public override string LocalizedTypeName { get { return UiElementNames.Form; } }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }
    }
}

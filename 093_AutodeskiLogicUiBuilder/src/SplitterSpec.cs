using System.Windows.Forms;

using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;

using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilder.Resources;

namespace Autodesk.iLogic.UiBuilder
{
    public class SplitterSpec: UnconnectedLayoutItemSpec
    {
        public override ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get { return ModelUiTreeNodeType.Splitter; }
        }

        public override string LocalizedTypeName
        {
            get { return UiElementNames.Splitter; }
        }

        internal override UiElementSpecEditView CreateEditView( InventorConnector connector, TreeListNode node )
        {
            // Splitters have no settings of their own, so the generic edit view is used.
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }

        public override LayoutControlItem CreateItem()
        {
            // note that doing this on the designer surface causes it to resize the layout
            // and that displaces the node selections
            SplitterItem item = new SplitterItem();
            return item;
        }
    }
}

using System.Windows.Forms;
using DevExpress.XtraLayout;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Root folder that holds pictures in the controls tree; it uses only the generic edit view.
    /// </summary>
    public class PictureFolderSpec : UiElementContainerSpec
    {
        //  This element is for the Bitmap root folder located within Controls and is the same type
        public override ModelUiTreeNodeType ModelUiTreeNodeType { get { return ModelUiTreeNodeType.BitmapFolder; } }

        public override string LocalizedTypeName { get { return UiElementNames.PictureFolder; } }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }
    }
}

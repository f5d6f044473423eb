using DevExpress.XtraTreeList.Nodes;
using Autodesk.iLogic.UiBuilder.Resources;
using Autodesk.iLogic.UiBuilder.SpecEditView;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Contains the data for a bitmap source element, 
    /// which doesn't appear directly in the form but may be 
    /// referenced by PictureControls.
    /// </summary>
    public class PictureSourceSpec : UiElementSpec
    {
        /// <summary>
        /// The bitmap is never null after the default constructor, but the copy constructor takes
        /// whatever Image the picture control holds, which may be null.
        /// </summary>
        public BitmapSerializable Bitmap { get; set; }

        public PictureSourceSpec()
        {
            Bitmap = new BitmapSerializable();
        }

        /// <summary>
        /// Builds a source from a picture control, sharing its name and image object rather than
        /// copying the bitmap.
        /// </summary>
        public PictureSourceSpec(PictureControlSpec pcs)
        {
            this.Name = pcs.Name;
            this.Bitmap = pcs.Image;
        }

        public override ModelUiTreeNodeType ModelUiTreeNodeType
        {
            get { return ModelUiTreeNodeType.BitmapSource; }
        }

        public override string LocalizedTypeName
        {
            get { return UiElementNames.PictureSource; }
        }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }
    }
}

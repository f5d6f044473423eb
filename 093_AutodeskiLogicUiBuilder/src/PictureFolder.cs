using System.Windows.Forms;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;
using Autodesk.iLogic.UiBuilder.Resources;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Nests a group of picture source items.
    /// </summary>
    public class PictureFolder : UiElementContainer
    {
        /// <summary>
        /// Same instance as the base UiElementSpec, kept typed so no cast is needed.
        /// </summary>
        private readonly PictureFolderSpec pictureFolderSpec;

        /// <summary>
        /// Constructor with a <see cref="PictureFolderSpec"/>.
        /// The <see cref="PictureFolderSpec"/> object is the same
        /// instance as the UiElementSpec of this instance.
        /// </summary>
        /// <param name="pictureFolderSpec"></param>
        public PictureFolder(PictureFolderSpec pictureFolderSpec)
            : base(pictureFolderSpec)
        {
            this.pictureFolderSpec = pictureFolderSpec;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PictureFolder()
            : this(new())
        {
        }

        /// <summary>
        /// Shown as a bitmap folder node in the model UI tree.
        /// </summary>
        public override ModelUiTreeNodeType ModelUiTreeNodeType => ModelUiTreeNodeType.BitmapFolder;

        public override string LocalizedTypeName => UiElementNames.PictureFolder;

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            // Folders get an edit view without the size constraints settings.
            return new UiElementSpecEditViewWithoutSizeConstraints(this, connector, node);
        }
    }
}

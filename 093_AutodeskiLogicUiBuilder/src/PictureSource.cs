using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraTreeList.Nodes;
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilder.Resources;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Picture source used with the <see cref="PictureControl"/> class.
    /// </summary>
    public class PictureSource : UiElement
    {
        /// <summary>
        /// Same instance as the base UiElementSpec, kept typed so no cast is needed.
        /// </summary>
        private readonly PictureSourceSpec pictureSourceSpec;

        /// <summary>
        /// The picture.
        /// </summary>
        public BitmapSerializable Bitmap
        {
            get => pictureSourceSpec.Bitmap;
            set => pictureSourceSpec.Bitmap = value;
        }

        /// <summary>
        /// Constructor with a <see cref="PictureSourceSpec"/>.
        /// The <see cref="PictureSourceSpec"/> object is the same
        /// instance as the UiElementSpec of this instance.
        /// </summary>
        /// <param name="pictureSourceSpec"></param>
        public PictureSource(PictureSourceSpec pictureSourceSpec)
            : base(pictureSourceSpec)
        {
            this.pictureSourceSpec = pictureSourceSpec;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PictureSource()
            : this(new PictureSourceSpec())
        {
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PictureSource(PictureControl pcs)
            : this(new PictureSourceSpec())
        {
            // Only the name and image are taken over, so a picture control can serve as a source.
            // PictureParameterName and LabelVisible are not carried across.
            Name = pcs.Name;
            Bitmap = pcs.Image;
        }

        /// <summary>
        /// Shown as a bitmap source node in the model UI tree.
        /// </summary>
        public override ModelUiTreeNodeType ModelUiTreeNodeType => ModelUiTreeNodeType.BitmapSource;

        public override string LocalizedTypeName => UiElementNames.PictureSource;

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return new PictureSourceSpecEditView(this, connector);
        }
    }
}

/*
 * A form element that shows a read-only, zoomed picture whose image can be switched by an Inventor
 * parameter. Its properties read and write straight through to the PictureControlSpec, so edits
 * land in the specification. CreateControl builds the PictureEdit with the default image, and
 * UpdateValue later reads the parameter's value and swaps in the matching picture source's bitmap.
 * The first time a bitmap reaches a layout item, the control's minimum size is set to the image's
 * pixel size, tracked by bitmapHasBeenLoaded.
 */
using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraLayout;
using DevExpress.XtraTreeList.Nodes;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.iLogic.UiBuilder.Resources;

namespace Autodesk.iLogic.UiBuilder
{
    /// <summary>
    /// Displays pictures based on a control and a parameter.
    /// </summary>
    public class PictureControl : UiControl
    {
        private readonly PictureControlSpec pictureControlSpec;

        /// <summary>
        /// False until ApplySpecializedSizeConstraints succeeds, and reset for each newly created
        /// control.
        /// </summary>
        private bool bitmapHasBeenLoaded;

        /// <summary>
        /// The control image.
        /// </summary>
        public BitmapSerializable Image
        {
            get => pictureControlSpec.Image;
            set => pictureControlSpec.Image = value;
        }

        /// <summary>
        /// The parameter that controls which image is shown when multiple
        /// images are available in the bitmap folder.
        /// </summary>
        public string PictureParameterName
        {
            get => pictureControlSpec.PictureParameterName;
            set => pictureControlSpec.PictureParameterName = value;
        }

        /// <summary>
        /// Choose whether to show the name of the control as a label next to the image.
        /// LabelVisible property of the inherited control is ignored.
        /// </summary>
        public bool LabelVisible
        {
            get => pictureControlSpec.LabelVisible;
            set => pictureControlSpec.LabelVisible = value;
        }

        /// <summary>
        /// Constructor with a specification for serialization and compatibility
        /// with other UI editors.
        /// </summary>
        public PictureControl(PictureControlSpec pictureControlSpec)
            : base(pictureControlSpec)
        {
            // The base class receives the same instance, so both work on the same data.
            this.pictureControlSpec = pictureControlSpec;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public PictureControl()
            : this(new())
        {
        }

        public override ModelUiTreeNodeType ModelUiTreeNodeType => ModelUiTreeNodeType.Bitmap;

        public override string LocalizedTypeName => UiElementNames.Picture;

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return new PictureControlSpecEditView(this, connector);
        }

        public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            var pictureEdit = new PictureEdit();

            // Cleared so that the next UpdateValue finding a picture applies size constraints for
            // this new control.
            bitmapHasBeenLoaded = false;
            pictureEdit.Image = Image.Bitmap;
            pictureEdit.Properties.ReadOnly = true;
            pictureEdit.Properties.ShowMenu = false;
            pictureEdit.BackColor = Color.Transparent;

            SetControlProperties(pictureEdit, controlName);
            pictureEdit.Properties.SizeMode = PictureSizeMode.Zoom;
            return pictureEdit;
        }

        public override void InitializeLayout(LayoutControlItem controlItem)
        {
            // The base layout runs first; TextVisible is then overwritten so this control's own
            // LabelVisible wins.
            base.InitializeLayout(controlItem);
            controlItem.TextVisible = LabelVisible;
        }

        public override void UpdateValue(FormSpecificationWithConnector connector)
        {
            // Does nothing when no picture parameter is named or before the control has been
            // created.
            if (!string.IsNullOrEmpty(PictureParameterName) && Control != null)
            {
                ValueWithOverride<string> parameterValue = connector.InventorConnector.GetParameterValue(PictureParameterName);
                // An overridden parameter value leaves the current picture as it is.
                if (parameterValue.IsOverridden)
                {
                    return;
                }

                // The parameter's value selects the picture source; when none matches, the image
                // stays unchanged.
                var pictureSourceSpec = connector.FormSpecification.FindPictureSourceSpec(parameterValue.Value);
                if (pictureSourceSpec != null)
                {
                    if (Control is PictureEdit pictureEdit)
                    {
                        pictureEdit.Image = pictureSourceSpec.Bitmap.Bitmap;
                        // ApplySizeConstraints is called only while bitmapHasBeenLoaded is false;
                        // once ApplySpecializedSizeConstraints has set it, later picture switches
                        // here do not call it.
                        if (!bitmapHasBeenLoaded)
                        {
                            ApplySizeConstraints();
                        }

                        // An empty tooltip on the source keeps whatever tooltip the control
                        // already had.
                        if (!string.IsNullOrEmpty(pictureSourceSpec.ToolTip))
                        {
                            pictureEdit.ToolTip = pictureSourceSpec.ToolTip;
                        }
                    }
                }
            }
        }

        public override bool DependsOnParameter(string parameterName)
        {
            return pictureControlSpec.DependsOnParameter(parameterName);
        }

        /// <summary>
        /// Make the minimum size of the control the actual size of the image.
        /// E.g. the image is not compressed.
        /// </summary>
        internal override bool ApplySpecializedSizeConstraints()
        {
            // Returns false without touching the layout when the control, its image or its layout
            // item is missing, leaving bitmapHasBeenLoaded false so a later call can try again.
            if (Control is not PictureEdit pictureEdit || pictureEdit.Image == null || LayoutControlItem == null)
                return false;

            bitmapHasBeenLoaded = true;

            Size size = ActualImageSize(pictureEdit);

            if (LayoutControlItem.SizeConstraintsType != SizeConstraintsType.Custom)
                LayoutControlItem.SizeConstraintsType = SizeConstraintsType.Custom;
            // The minimum becomes the image's pixel size, so the layout cannot shrink the picture
            // below its own size.
            LayoutControlItem.ControlMinSize = size;
            LayoutControlItem.ControlMaxSize = Size.Empty; // clear any user-edited max size

            return true;
        }

        internal override Size GetCurrentSizeForCapture()
        {
            // With an image present, capture uses the image's pixel size instead of the base
            // class's size.
            if (Control is not PictureEdit pictureEdit || pictureEdit.Image == null)
                return base.GetCurrentSizeForCapture();

            return ActualImageSize(pictureEdit);
        }

        /// <summary>
        /// Adds 2 to each image dimension and converts the result from device-independent units to
        /// pixels, so a 100 x 50 image is converted as 102 x 52 for the control's DPI.
        /// </summary>
        private Size ActualImageSize(PictureEdit pictureEdit)
        {
            var dpiConverter = new DpiConverter(pictureEdit);
            int piWidth = dpiConverter.DipToPixelsInX(pictureEdit.Image.Size.Width + 2); // looks wrong without +2
            int piHeight = dpiConverter.DipToPixelsInY(pictureEdit.Image.Size.Height + 2);

            return new Size(piWidth, piHeight);
        }
    }
}

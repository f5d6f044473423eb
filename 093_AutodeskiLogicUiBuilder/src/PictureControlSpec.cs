/*
 * Shows a zoomed, read-only picture. The picture starts as the spec's stored bitmap and can be
 * swapped on refresh for the picture source found for a parameter's value. UpdateValue reads the
 * parameter named by PictureParameterName, skips overridden values, looks the value up with
 * FindPictureSourceSpec in the form specification, and applies that source's bitmap and tooltip.
 * The same name drives DependsOnParameter, RenameParameter and the display name.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Autodesk.iLogic.UiBuilder.Resources;
using DevExpress.XtraLayout;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using DevExpress.XtraTreeList.Nodes;

namespace Autodesk.iLogic.UiBuilder
{
    public class PictureControlSpec : ControlSpec
    {
        public BitmapSerializable Image { get; set; }

        /// <summary>
        /// Optional. When it is null or empty, refresh leaves the built picture unchanged.
        /// </summary>
        public string PictureParameterName { get; set; }

        public bool LabelVisible { get; set; }

        public PictureControlSpec()
        {
            // Pictures default to no layout caption; InitializeLayout applies this flag.
            this.LabelVisible = false;
            this.Image = new BitmapSerializable();
        }

        public override ModelUiTreeNodeType ModelUiTreeNodeType { get { return ModelUiTreeNodeType.Bitmap; } }

        public override string LocalizedTypeName { get { return UiElementNames.Picture; } }

        internal override UiElementSpecEditView CreateEditView(InventorConnector connector, TreeListNode node)
        {
            return UiElementFactory.CreateElement(this).CreateEditView(connector, node);
        }

        public override Control CreateControl(string controlName, FormControlHandlers controlHandlers)
        {
            var pictureEdit = new PictureEdit();
            pictureEdit.Image = Image.Bitmap;
            pictureEdit.Properties.ReadOnly = true;
            pictureEdit.Properties.ShowMenu = false;
            pictureEdit.BackColor = System.Drawing.Color.Transparent;
            // The minimum size is fixed from the stored bitmap, when there is one, before the
            // layout sees the control.
            EnsureMinimumSize(pictureEdit);
            
            // Zoom scales the image to fit the control while keeping its proportions.
            pictureEdit.Properties.SizeMode = DevExpress.XtraEditors.Controls.PictureSizeMode.Zoom;

            SetControlProperties(pictureEdit, controlName);
            return pictureEdit;
        }

        public override void InitializeLayout(LayoutControlItem controlItem)
        {
            base.InitializeLayout(controlItem);
            // The base layout setup runs first; this line then replaces its caption visibility
            // with LabelVisible.
            controlItem.TextVisible = this.LabelVisible;
        }

        public override void UpdateValue(FormSpecificationWithConnector connector)
        {
            // Only set the value if the parameter name has been set
            if (!string.IsNullOrEmpty(this.PictureParameterName) && this.Control != null)
            {
                var parameterValue = connector.InventorConnector.GetParameterValue(this.PictureParameterName);
                if (parameterValue.IsOverridden)
                {
                    // Cannot update picture because parameter is overridden
                    return;
                }
                // A value with no matching picture source keeps the current image.
                var pictureSourceSpec = connector.FormSpecification.FindPictureSourceSpec(parameterValue.Value);
                if (pictureSourceSpec != null)
                {
                    var pictureEdit = this.Control as PictureEdit;
                    if (pictureEdit != null)
                    {
                        pictureEdit.Image = pictureSourceSpec.Bitmap.Bitmap;
                        // EnsureMinimumSize acts only while the minimum width is still 0. The
                        // first image to arrive therefore sets the minimum, and later, larger
                        // pictures do not enlarge it.
                        EnsureMinimumSize(pictureEdit);

                        // Set the tool tip if there is an associated tool tip
                        if (!String.IsNullOrEmpty(pictureSourceSpec.ToolTip))
                        {
                            // An empty source tooltip leaves the control's current tooltip in
                            // place.
                            pictureEdit.ToolTip = pictureSourceSpec.ToolTip;
                        }
                    }
                }
            }
        }

        public override bool DependsOnParameter(string parameterName)
        {
            // A null or empty name returns true; otherwise only an exact match with
            // PictureParameterName counts.
            return string.IsNullOrEmpty(parameterName) || parameterName == this.PictureParameterName;
        }

        public override bool RenameParameter(string oldName, string newName)
        {
            var result = base.RenameParameter(oldName, newName);
            // A match renames the picture parameter and returns true whatever the base result;
            // unlike parameter specs, the label Name is not changed.
            if (oldName == this.PictureParameterName)
            {
                this.PictureParameterName = newName;
                return true;
            }
            return result;
        }

        public override string InventorObjectDisplayName { get { return PictureParameterName; } }
        
        private static void EnsureMinimumSize(PictureEdit pictureEdit)
        {
            // The minimum is the image size plus 2 pixels each way; for example, 100x60 gives
            // 102x62. A null image or an already-set width leaves it unchanged.
            if (pictureEdit.Image != null && pictureEdit.MinimumSize.Width == 0)
            {
                pictureEdit.MinimumSize = new System.Drawing.Size(pictureEdit.Image.Size.Width + 2, pictureEdit.Image.Size.Height + 2);
            }
        }
    }
}

/*
 * Binds a DevExpress property grid to whichever UiElement is selected in the tree. Each time the
 * selection changes, the grid is fed a fresh edit view created by that element, and the caption of
 * the surrounding group box is updated to show the element's localized type name. Pressing Delete
 * or Backspace on an image row clears the image, and on a font row resets the font to the default.
 * The grid is then refreshed and the caller's preview callback runs. AddEventHandlers must be
 * called after the grid's child controls exist, because it attaches the key handler to them
 * directly.
 */
using System;
using System.Windows.Forms;

using Autodesk.iLogic.Runtime;
using Autodesk.iLogic.UiBuilder.SpecEditView;
using Autodesk.iLogic.UiBuilderCore.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.DXErrorProvider;
using DevExpress.XtraTreeList.Nodes;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraVerticalGrid.Rows;
namespace Autodesk.iLogic.UiBuilder
{
    internal class UiElementPropertyGrid
    {
        private readonly PropertyGridControl propertyGrid;
        private readonly DevExpress.XtraEditors.GroupControl objectLabelDisplayBox;
        private UiElement currentObject;
        private readonly InventorConnector InventorConnector;
        private readonly Action UpdatePreview;
        /// <summary>
        /// Holds the group box caption as it was at construction. Each new caption is built from
        /// this saved text, so repeated selections replace the type name instead of appending to
        /// it.
        /// </summary>
        private readonly string originalLabelString;
        internal UiElementPropertyGrid(PropertyGridControl pgc, DevExpress.XtraEditors.GroupControl objectLabelBox,
            InventorConnector connector, Action updatePreview)
        {
            this.propertyGrid = pgc;
            this.objectLabelDisplayBox = objectLabelBox;
            this.InventorConnector = connector;
            this.UpdatePreview = updatePreview;

            this.originalLabelString = objectLabelBox.Text;
        }
        private UiElementPropertyGrid() { }

        internal void AddEventHandlers()
        {
            propertyGrid.Leave += propertyGrid_Leave;
            propertyGrid.Enter += propertyGrid_Enter;

            // KeyUp is attached to every child of the grid's third child control, not to the grid
            // itself, so key presses inside those controls reach propertyGrid_KeyUp. This throws
            // if the grid has fewer than three child controls.
            Control.ControlCollection coll = propertyGrid.Controls[2].Controls;
            foreach (var elem in coll)
            {
                Control cntrl = elem as Control;
                cntrl.KeyUp += propertyGrid_KeyUp;
            }
        }

        private void propertyGrid_Leave(object? sender, EventArgs e)
        {
        }

        private void propertyGrid_KeyUp(object? sender, KeyEventArgs e)
        {
            // Delete and Backspace on an image or font row reset that value instead of editing
            // text. Keys on any other row type are left alone.
            if (e.KeyCode == Keys.Delete || e.KeyCode == Keys.Back)
            {
                BaseRow row = propertyGrid.FocusedRow;

                if (row.Properties.RowType == typeof(BitmapWithFileName))
                {
                    EditViewWithBitmap spec = this.propertyGrid.SelectedObject as EditViewWithBitmap;
                    if (spec != null && spec.Image != null)
                    {
                        // The image is replaced with a new empty BitmapWithFileName rather than
                        // null. Nothing happens when the image is already null.
                        spec.Image = new BitmapWithFileName();
                        FinishKeyHandling(e);
                    }
                }
                else if (row.Properties.RowType == typeof(FontWithToString))
                {
                    UiElementSpecEditViewWithFont spec = this.propertyGrid.SelectedObject as UiElementSpecEditViewWithFont;
                    if (spec != null)
                    {
                        // The two font rows share one row type, so the row name decides which font
                        // is reset. ContentsFont exists only on container edit views.
                        if (row.Name == "rowFont")
                        {
                            spec.Font = new FontWithToString(FontDescriptionWrapper.DefaultFont);
                        }
                        else if (row.Name == "rowContentsFont")
                        {
                            UiElementContainerSpecEditView containerSpec = spec as UiElementContainerSpecEditView;
                            if (containerSpec != null)
                            {
                                containerSpec.ContentsFont = new FontWithToString(FontDescriptionWrapper.DefaultFont);
                            }
                        }
                        FinishKeyHandling(e);
                    }
                }
            }
        }
        /// <summary>
        /// The refresh shows the reset value in the grid, and Handled stops further processing of
        /// the key. The preview is then rebuilt from the changed edit view.
        /// </summary>
        private void FinishKeyHandling(KeyEventArgs e)
        {
            propertyGrid.Refresh();
            e.Handled = true;
            UpdatePreview();
        }
        private void propertyGrid_Enter(object? sender, EventArgs e)
        {
        }

        internal void SelectedObjectChange(TreeListNode node)
        {
            // A tag that is not a UiElement gives null, and the grid is then left empty.
            currentObject = node.Tag as UiElement;
            LoadCurrentObject(node);
        }

        internal void SetLabelText()
        {
            if (currentObject != null)
            {
                SetLabelText(currentObject.DisplayName);
            }
        }
        private void SetLabelText(string name)
        {
            if (currentObject != null)
            {
                objectLabelDisplayBox.ResetText();
                // The result is the saved caption, three spaces, and the element's localized type
                // name.
                objectLabelDisplayBox.Text = string.Format("{0}   {1}", originalLabelString, currentObject.LocalizedTypeName);
            }
        }
        private void LoadCurrentObject(TreeListNode node)
        {
            SetLabelText();

            if (!propertyGrid.AutoGenerateRows)
            {
                propertyGrid.AutoGenerateRows = true;
            }
            // The old object is cleared before the new edit view is assigned. With
            // AutoGenerateRows on, rows are built from the edit view's properties.
            propertyGrid.SelectedObject = null;
            if (currentObject != null)
            {
                UiElementSpecEditView ruleControlSpecEditView = currentObject.CreateEditView(this.InventorConnector, node);
                propertyGrid.SelectedObject = ruleControlSpecEditView;
            }
        }
    }
}

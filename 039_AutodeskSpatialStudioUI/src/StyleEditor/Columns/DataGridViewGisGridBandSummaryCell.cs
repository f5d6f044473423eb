/*
 * Shows one band's style choice as a cell in a grid-layer style table, and lets the user change it
 * from a drop-down list. Paint draws a background that follows selection, a small downward
 * triangle at the bottom right, a strip of theme colors for themed bands, and the style name.
 * Editing reuses a combo box filled from DropdownItems. Picking the theme entry opens the theming
 * dialog modally; on OK its color rules are copied into a new BandStyleHelper stored as Value, and
 * LabelFormatInfoChanged is raised. The cell registers with the idle manager so Application_Idle
 * can reset the wait cursor shown while the dialog is first built.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.EnhancedStyleEditor;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.Spatial.Studio.UI.StyleEditor.Columns.Util;
using Autodesk.Spatial.Studio.UI.StyleEditor.Theming;
using GridLayerStyleEditor = global::Autodesk.Spatial.Studio.UI.StyleEditor.StyleEditor;

// ReSharper disable once CheckNamespace
namespace Autodesk.Spatial.Studio.UI.StyleEditor.Columns
{
    public class DataGridViewGisGridBandSummaryCell : DataGridViewTextBoxCell, IdleInterface
    {
        /// <summary>
        /// These are pixel offsets at a scale of 1. The constructor rescales them, which readonly
        /// fields allow.
        /// </summary>
        private readonly int leftPointIndentation = 14;
        private readonly int midPointIndentation = 10;
        private readonly int rightPointIndentation = 5;
        private readonly int topPointIndentation = 10;
        private readonly int bottomPointIndentation = 5;
        private readonly int widthIndentation = 16;

        /// <summary>
        /// This is the text shown for a band with an empty Style. InitializeEditingControl shows it
        /// in place of "", and SelectedValueChanged turns it back into "".
        /// </summary>
        private readonly string EMPTY_BAND = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.EmptyBandName");
        /// <summary>
        /// This is the localized name of the theme entry. Picking it opens the theming dialog, and
        /// a Style equal to it makes Paint draw the color strip.
        /// </summary>
        private readonly string THEME_BAND = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.Theme");

        /// <summary>
        /// Set when the wait cursor is shown before the theming dialog is created; cleared by
        /// Application_Idle once the arrow cursor is restored.
        /// </summary>
        private bool waitCursorSet;
        /// <summary>
        /// Set at the start of a selection change. It is cleared when the band is missing or the
        /// dialog is cancelled, and it decides whether Value gets replaced.
        /// </summary>
        private bool styleComboBoxItemChanged;
        private Gis.StylePreview.StylePreview stylePreview;
        /// <summary>
        /// These are copied into the combo box each time editing starts. If they lack EMPTY_BAND, a
        /// band with an empty style shows no selection.
        /// </summary>
        public object[] DropdownItems;

        /// <summary>
        /// These events pass on the editing control's drop-down opening and closing to whoever
        /// subscribed on this cell.
        /// </summary>
        public event EventHandler ComboboxDropDown;
        public event EventHandler ComboboxDropDownClose;
        /// <summary>
        /// Raised with the theming dialog's label text and format only after the dialog returns OK.
        /// </summary>
        public event LabelFormatInfoHandler LabelFormatInfoChanged;

        /// <summary>
        /// Multiplies each offset by the DPI factor that HiDpi reports, x for horizontal offsets
        /// and y for vertical ones. For example, 14 × 1.25 = 17.5, which Convert.ToInt32 rounds to
        /// the even value 18.
        /// </summary>
        public DataGridViewGisGridBandSummaryCell()
        {
            var xScale = Gis.Map.HiPPI.HiDpi.GetMonitorDpiXScale(IntPtr.Zero);
            var yScale = Gis.Map.HiPPI.HiDpi.GetMonitorDpiYScale(IntPtr.Zero);
            leftPointIndentation = Convert.ToInt32(leftPointIndentation * xScale);
            rightPointIndentation = Convert.ToInt32(rightPointIndentation * xScale);
            midPointIndentation = Convert.ToInt32(midPointIndentation * xScale);
            topPointIndentation = Convert.ToInt32(topPointIndentation * yScale);
            bottomPointIndentation = Convert.ToInt32(bottomPointIndentation * yScale);
            widthIndentation = Convert.ToInt32(widthIndentation * xScale);
            // Registers for idle callbacks so Application_Idle can restore the cursor. Dispose
            // removes the registration.
            IdleManager.Instance().AddIdle(this, 0);
        }

        /// <summary>
        /// Value and formatted value are both BandStyleHelper, so Paint receives the helper object
        /// itself rather than text.
        /// </summary>
        public override Type ValueType => typeof(BandStyleHelper);

        /// <summary>
        /// The grid creates this combo box as the editor for cells of this type and shares it
        /// across them.
        /// </summary>
        public override Type EditType => typeof(DataGridViewGisGridBandSummaryEditingControl);

        public override Type FormattedValueType => typeof(BandStyleHelper);

        public GridLayerDefinition Layer { get; set; }

        /// <summary>
        /// Used to find the style editor whose palette roll-up is suspended while the theming
        /// dialog is open.
        /// </summary>
        public Control Parent { get; set; }

        /// <summary>
        /// Created on the first theme pick and reused afterwards. Clones share the same instance.
        /// </summary>
        public GisGridThemingDialog ThemingDialog { get; set; }
        
        /// <summary>
        /// The grid clones the column's template cell for each new row, and the base clone does not
        /// copy this class's own members. So they are copied here, and the clone shares the same
        /// objects and event subscribers.
        /// </summary>
        public override object Clone()
        {
            var column = (DataGridViewGisGridBandSummaryCell) base.Clone();
            column.Layer = Layer;
            column.Parent = Parent;
            column.DropdownItems = DropdownItems;
            column.ThemingDialog = ThemingDialog;
            column.ComboboxDropDown = ComboboxDropDown;
            column.ComboboxDropDownClose = ComboboxDropDownClose;
            column.LabelFormatInfoChanged = LabelFormatInfoChanged;
            
            return column;
        }
        
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            var control = DataGridView.EditingControl as DataGridViewGisGridBandSummaryEditingControl;
            if (control != null)
            {
                // The editing control is shared between cells, so handlers are removed first to
                // avoid subscribing twice.
                control.DropDown -= ComboboxDropDownHandler;
                control.SelectedIndexChanged -= SelectedValueChanged;
                control.DropDownClosed -= ComboboxDropDownCloseHandler;

                control.BackColor = dataGridViewCellStyle.BackColor;
                control.ForeColor = dataGridViewCellStyle.ForeColor;

                // The item list is rebuilt for every edit, so the items always come from this
                // cell's DropdownItems.
                control.Items.Clear();
                control.Items.AddRange(DropdownItems);

                // When Value is not a BandStyleHelper, or its Style is "", the empty entry is
                // selected.
                var text = "";
                var style = Value as BandStyleHelper;
                if (style != null)
                {
                    text = style.Style;
                }

                control.SelectedItem = text.Equals("") ? EMPTY_BAND : text;
                // Handlers are attached only after SelectedItem is set, so the selection set in
                // code does not run SelectedValueChanged.
                control.DropDown += ComboboxDropDownHandler;
                control.DropDownClosed += ComboboxDropDownCloseHandler;
                control.SelectedIndexChanged += SelectedValueChanged;
            }
        }
        
        public override void DetachEditingControl()
        {
            // DataGridView may be null when the cell is being detached, so the null-conditional
            // access is used; the handlers are removed before the shared control moves to another
            // cell.
            var control = DataGridView?.EditingControl as DataGridViewGisGridBandSummaryEditingControl;
            if (control != null)
            {
                control.DropDown -= ComboboxDropDownHandler;
                control.SelectedIndexChanged -= SelectedValueChanged;
                control.DropDownClosed -= ComboboxDropDownCloseHandler;
            }
            base.DetachEditingControl();
        }

        protected override void Paint(Graphics g, Rectangle clipBounds, Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value, object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            // After base painting, the cell paints over its whole area with its own background,
            // border, triangle and content.
            base.Paint(g, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            
            // The preview object is built once, on the first paint, using the Graphics DPI.
            if (stylePreview == null)
            {
                var styleEditorContext = GridLayerStyleEditor.ContextCreator.GetNewContext(true);
                stylePreview = new Gis.StylePreview.StylePreview(styleEditorContext.StylePreviewContext,
                    LocalizedStringsS.GetString("StylePreview.NoneText"), LocalizedStringsS.GetString("StylePreview.ExpressionText"),
                    (int)g.DpiX);
            }

            // Without a current cell, nothing beyond the base painting is drawn.
            var currentCell = DataGridView.CurrentCell;
            if (currentCell == null)
            {
                return;
            }

            Color foreColor, backColor;
            // Selection colors are used when the row is selected or when this exact cell is the
            // current cell.
            if (DataGridViewHelper.IsRowSelected(DataGridView, rowIndex) || (currentCell.RowIndex == rowIndex && currentCell.ColumnIndex == ColumnIndex))
            {
                foreColor = cellStyle.SelectionForeColor;
                backColor = cellStyle.SelectionBackColor;
            }
            else
            {
                foreColor = cellStyle.ForeColor;
                backColor = cellStyle.BackColor;
            }

            using (var brush = new SolidBrush(foreColor))
            {
                using (var backgroundBrush = new SolidBrush(backColor))
                {
                    g.FillRectangle(backgroundBrush, cellBounds);
                    PaintBorder(g, clipBounds, cellBounds, cellStyle, advancedBorderStyle);

                    // For a cell at X=0, Y=0, 100×20 at scale 1, the points are (86,10), (90,15)
                    // and (95,10). That is a small triangle pointing down, near the bottom-right
                    // corner.
                    var points = new[] { 
                        new Point(cellBounds.X + cellBounds.Width - 
                            this.leftPointIndentation, 
                            cellBounds.Y + cellBounds.Height - this.topPointIndentation),
                        new Point(cellBounds.X + cellBounds.Width - this.midPointIndentation,
                            cellBounds.Y + cellBounds.Height - this.bottomPointIndentation), 
                        new Point(cellBounds.X + cellBounds.Width - this.rightPointIndentation,
                            cellBounds.Y + cellBounds.Height - this.topPointIndentation)
                    };

                    g.FillPolygon(brush, points);
                }
            }

            // The content area stops widthIndentation pixels short of the right edge so the strip
            // does not cover the triangle, and it is one pixel shorter than the cell.
            var rect = new Rectangle(cellBounds.X, cellBounds.Y, cellBounds.Width - this.widthIndentation, cellBounds.Height - 1);

            if (value is BandStyleHelper)
            {
                var bandInfo = value as BandStyleHelper;

                // The strip is drawn only for the theme style with at least one rule, which also
                // avoids dividing by zero.
                if (bandInfo.Style.Equals(THEME_BAND) && bandInfo.ColorStyle.ColorRules.Count > 0)
                {
                    var width = (float)rect.Width / bandInfo.ColorStyle.ColorRules.Count;

                    for (var i = 0; i < bandInfo.ColorStyle.ColorRules.Count; ++i)
                    {
                        var bounds = new Rectangle();
                        // Each edge is rounded from its float position, and the width is the
                        // difference of the rounded edges, so strips meet without gaps. For 84 px
                        // and 5 rules the step is 16.8, the edges are 0, 17, 34, 50, 67 and 84,
                        // and the widths are 17, 17, 16, 17 and 17.
                        bounds.X = (int)Math.Round(rect.X + width * i);
                        bounds.Y = rect.Y;
                        bounds.Width = (int)Math.Round(rect.X + width * (i + 1)) - bounds.X;
                        bounds.Height = rect.Height;

                        var color = GridThemeColorEditor.ExplicitColorToColor(bandInfo.ColorStyle.ColorRules[i].Color.ExplicitColor);
                        using (var colorBrush = new SolidBrush(color))
                        {
                            g.FillRectangle(colorBrush, bounds);
                        }
                    }
                }

                using (var brush2 = new SolidBrush(foreColor))
                {
                    // The style name is drawn on top of the strip, 2 px in from the cell's
                    // top-left corner.
                    g.DrawString(bandInfo.Style, cellStyle.Font, brush2, cellBounds.Left + 2, cellBounds.Top + 2);
                }
            }
        }

        public override void PositionEditingControl(bool setLocation, bool setSize, Rectangle cellBounds, Rectangle cellClip,
            DataGridViewCellStyle cellStyle, bool singleVerticalBorderAdded, bool singleHorizontalBorderAdded, bool isFirstDisplayedColumn,
            bool isFirstDisplayedRow)
        {
            base.PositionEditingControl(setLocation, setSize, cellBounds, cellClip, cellStyle, singleVerticalBorderAdded,
                singleHorizontalBorderAdded, isFirstDisplayedColumn, isFirstDisplayedRow);
            // After base positioning, the combo box is moved down by half the spare height so it
            // sits vertically centred. A cell height of 30 and a control height of 21 give a shift
            // of 9 / 2 = 4 px with integer division.
            DataGridView.EditingControl.Location = new Point(DataGridView.EditingControl.Location.X,
                DataGridView.EditingControl.Location.Y + (cellBounds.Height - DataGridView.EditingControl.Height)/2);

        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IdleManager.Instance().RemoveIdle(this);
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Runs when the user picks an entry. A non-theme pick replaces Value only if the style
        /// name differs. A theme pick needs the band named in column 0 to exist, then opens the
        /// dialog modally and keeps the change only on OK.
        /// </summary>
        private void SelectedValueChanged(object sender, EventArgs e)
        {
            if (Value == null || Value is DBNull)
            {
                return;
            }

            var dataGridComboBoxEditingControl = sender as DataGridViewGisGridBandSummaryEditingControl;
            if (dataGridComboBoxEditingControl == null)
            {
                return;
            }

            styleComboBoxItemChanged = true;

            // EMPTY_BAND maps back to "", the reverse of the mapping in InitializeEditingControl.
            var bandStyle = (dataGridComboBoxEditingControl.SelectedItem.Equals(EMPTY_BAND) ? "" : dataGridComboBoxEditingControl.SelectedItem) as string;
            
            // The band name comes from the first column of the same row; a non-string value
            // becomes an empty name.
            var bandNameValue = DataGridView[0, RowIndex].Value;
            var bandName = bandNameValue is string ? bandNameValue as string : "";

            var bandStyleHelper = Value as BandStyleHelper;
            if (bandStyle.Equals(THEME_BAND))
            {
                
                // With no grid, or no band of that name, the theme pick is dropped and Value stays
                // as it was.
                if (bandStyleHelper.GisGrid == null || bandStyleHelper.GisGrid.GetBand(bandName) == null)
                {
                    styleComboBoxItemChanged = false;
                }
                else
                {
                    if (ThemingDialog == null)
                    {
                        // The wait cursor covers building the dialog. IdleRequested lets
                        // Application_Idle reset it later.
                        WaitCursorHandler.SetCursor(DataGridView, Cursors.WaitCursor);
                        waitCursorSet = true;
                        var handler = CommandHandler.FindCommandHandler(DataGridView);
                        IdleRequested = true;

                        ThemingDialog = new GisGridThemingDialog(handler);
                    }
                    else
                    {
                        // command handler is replaced every time the SE is opened
                        ThemingDialog.SetCommandHandler(CommandHandler.FindCommandHandler(DataGridView));
                    }
                    
                    // If the style editor's palette set rolls up automatically, that is turned off
                    // for the dialog's lifetime. Afterwards it is turned back on and the palette
                    // is left unrolled.
                    var rollUp = false;
                    var styleEditor = GridFeatureTypeStyleEditor.StyleEditor(Parent);
                    if (styleEditor != null)
                    {
                        rollUp = styleEditor.PalleteSet.AutoRollUp;
                        if (rollUp)
                        {
                            styleEditor.PalleteSet.AutoRollUp = false;
                        }
                    }
                    // The dialog receives ColorStyle.Clone() rather than the helper's own object.
                    // Edited rules are read back from ThemingDialog.ColorStyle only after OK.
                    ThemingDialog.SetContents(Layer, bandStyleHelper.GisGrid, bandStyleHelper.GisGrid?.GetBand(bandName), 
                        (bandStyleHelper.ColorStyle.Clone() as GridColorStylization));

                    var result = FormsUtilities.SetupDialog(ThemingDialog);

                    // While "OK" is detected in ThemingDialog close, will try to update the "Theming" band and label format info.
                    if (result != DialogResult.OK)
                    {
                        styleComboBoxItemChanged = false;
                    }
                    else
                    {
                        LabelFormatInfoChanged?.Invoke(ThemingDialog.LabelText, ThemingDialog.LabelFormat);
                    }
                    if (styleEditor != null && rollUp == true)
                    {
                        styleEditor.PalleteSet.AutoRollUp = true;
                        styleEditor.PalleteSet.RolledUp = false;
                    }
                }

            }

            if (styleComboBoxItemChanged)
            {
                styleComboBoxItemChanged = false;

                if (bandStyle.Equals(THEME_BAND))
                {
                    // The helper's rule list is emptied and refilled with clones of the dialog's
                    // rules. A new helper is then assigned so the grid sees a changed Value.
                    bandStyleHelper.ColorStyle.ColorRules.Clear();
                    for (var i = 0; i < ThemingDialog.ColorStyle.ColorRules.Count; ++i)
                    {
                        bandStyleHelper.ColorStyle.ColorRules.Add(ThemingDialog.ColorStyle.ColorRules[i].Clone() as GridColorRule);
                    }
                    var helper = new BandStyleHelper(bandStyle, bandStyleHelper.ColorStyle, bandStyleHelper.GisGrid);
                    Value = helper;
                }

                // For non-theme picks, Value is replaced only when the style name actually
                // differs.
                if (!bandStyleHelper.Style.Equals(bandStyle))
                {
                    var helper = new BandStyleHelper(bandStyle, bandStyleHelper.ColorStyle, bandStyleHelper.GisGrid);
                    Value = helper;
                }
            }
        }

        /// <summary>
        /// Passes the shared control's event on to this cell's subscribers, with the control as
        /// sender.
        /// </summary>
        private void ComboboxDropDownHandler(object sender, EventArgs e)
        {
            ComboboxDropDown?.Invoke(sender, e);
        }

        private void ComboboxDropDownCloseHandler(object sender, EventArgs e)
        {
            ComboboxDropDownClose?.Invoke(sender, e);
        }

        /// <summary>
        /// IdleRequested is set to true when the wait cursor is shown for the theming dialog.
        /// </summary>
        public bool IdleRequested { get; set; }
        public int Priority { get; set; }

        public void Application_Idle(object sender, EventArgs e)
        {
            // Restores the arrow cursor only once after each wait cursor; otherwise idle calls do
            // nothing.
            if (waitCursorSet)
            {
                WaitCursorHandler.SetCursor(DataGridView, Cursors.Arrow);
                waitCursorSet = false;
            }
        }
    }
}

/*
 * Shows and edits a per-row band style (a BandStyleHelper value) in a DataGrid column, using one
 * drop-down combo box laid over the cell being edited. Edit moves the combo box onto the cell and
 * hooks its selection handler. Picking an item goes straight to EndEditing; picking the theme
 * entry first runs a theming dialog, whose color rules are later copied into the row's color
 * style. EndEditing and Commit write a value back only when the selection changed, then unhook the
 * handler and hide the combo box. Paint draws the cell itself, and a wait cursor set while the
 * dialog is first built is reset on the next idle callback.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.Forms;
using Autodesk.MisaLor.Studio.UI.Command;
using Autodesk.Gis.UI.ExpressionEditor;
using Autodesk.Gis.StylePreview;
using Autodesk.Spatial.Studio.UI.StyleEditor.Theming;
using System.Data;
using Autodesk.Gis.Map.HiPPI;
using GridLayerStyleEditor = global::Autodesk.Spatial.Studio.UI.StyleEditor.StyleEditor;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.ColumnStyles
{
    /// <summary>
    /// A grid column whose band style is chosen from a drop-down list
    /// </summary>

    public class GisGridBandSummaryColumnStyle : DataGridColumnStyle,IdleInterface
    {
        #region Member Variables
        /// <summary>
        /// Combo box items are compared against these localized labels. The empty-band label is
        /// stored in the row as the empty string "", and the theme label marks a band colored by
        /// rules.
        /// </summary>
        private string EMPTY_BAND = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.EmptyBandName");
        private string THEME_BAND = LocalizedStringsS.GetString("GridFeatureTypeStyleEditor.Theme");
        private Autodesk.Gis.StylePreview.StylePreview stylePreview = null;
        /// <summary>
        /// One combo box serves every row; Edit moves it over whichever cell is being edited.
        /// </summary>
        private CustomDataGridComboBox comboBox;
        /// <summary>
        /// Set when the selection handler shows the wait cursor, and cleared by the idle callback
        /// once the arrow cursor is back.
        /// </summary>
        private bool waitCursorSet = false;
        /// <summary>
        /// Stays null until the first Edit, so the combo box is added to the grid's Controls only
        /// once.
        /// </summary>
        private DataTable parentTable=null;
        /// <summary>
        /// The row and currency manager from the last Edit. The selection handler and EndEditing
        /// get no cell arguments, so they read and write the row through these.
        /// </summary>
        private int rowNum;
        private CurrencyManager source;
        private GridLayerDefinition layer;
        /// <summary>
        /// Set by the selection handler, cleared when the dialog is cancelled or when a commit uses
        /// it. A commit with no selection change leaves the row value alone.
        /// </summary>
        private bool styleComboBoxItemChanged = false;
        private Control parent;
        /// <summary>
        /// Built on the first theme selection and reused after that; commits read its ColorStyle.
        /// </summary>
        private GisGridThemingDialog themingDialog;
        private bool m_bIdleRequested;
        private int m_iPriority;
        public event EventHandler ComboboxDropDown;
        public event EventHandler ComboboxDropDownClose;
        public event LabelFormatInfoHandler LabelFormatInfoChanged;
        #endregion
        #region IdleInterface Members
        /// <summary>
        /// Pixel offsets for the drop-down triangle, measured back from the cell's right and bottom
        /// edges, plus the width kept free of text. The constructor scales them by monitor DPI.
        /// </summary>
        private readonly int leftPointIndentation = 14;
        private readonly int midPointIndentation = 10;
        private readonly int rightPointIndentation = 5;
        private readonly int topPointIndentation = 10;
        private readonly int bottomPointIndentation = 5;
        private readonly int widthIndentation = 16;

        bool IdleInterface.IdleRequested
        {
            get
            {
                return m_bIdleRequested;
            }
            set
            {
                m_bIdleRequested = value;
            }
        }

        int IdleInterface.Priority
        {
            get
            {
                return m_iPriority;
            }
            set
            {
                m_iPriority = value;
            }
        }
        #endregion

        #region Constructor, Destructor
        /// <summary>
        /// In HiPPI mode each offset is scaled and rounded by Convert.ToInt32, which rounds halves
        /// to even. At a scale of 1.25, widthIndentation 16 becomes 20 and midPointIndentation 12.5
        /// becomes 12.
        /// </summary>
        public GisGridBandSummaryColumnStyle(GridLayerDefinition gridLayer, object[] dropdownItems)
        {
            if (HiDpi.IsHiPPIMode())
            {
                double dx = HiDpi.GetMonitorDpiXScale(System.IntPtr.Zero);
                double dy = HiDpi.GetMonitorDpiYScale(System.IntPtr.Zero);
                this.leftPointIndentation = Convert.ToInt32(this.leftPointIndentation * dx);
                this.rightPointIndentation = Convert.ToInt32(this.rightPointIndentation * dx);
                this.midPointIndentation = Convert.ToInt32(this.midPointIndentation * dx);
                this.topPointIndentation = Convert.ToInt32(this.topPointIndentation * dy);
                this.bottomPointIndentation = Convert.ToInt32(this.bottomPointIndentation * dy);
                this.widthIndentation = Convert.ToInt32(this.widthIndentation * dx);
            }
            // Paired with RemoveIdle in Dispose.
            IdleManager.Instance().AddIdle(this, 0);
            layer = gridLayer;
            //initialize combo box
            comboBox = new CustomDataGridComboBox();
            comboBox.Items.AddRange(dropdownItems);
            // DropDownList lets the user pick only listed items, never free text.
            comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBox.DropDown += new EventHandler(ComboboxDropDownHandler);
            comboBox.DropDownClosed += new EventHandler(ComboboxDropDownCloseHandler);
        }
        /// <summary>
        /// Replaces the whole item list; clearing the items also drops the current selection.
        /// </summary>
        public void SetStyleOptions(object[] options)
        {
            comboBox.Items.Clear();
            comboBox.Items.AddRange(options);
        }
        public Control Parent
        {
            get { return parent; }
            set { parent = value; }
        }
        /// <summary>
        /// Unregisters from the idle manager and takes the combo box off the grid before disposing
        /// it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                IdleManager.Instance().RemoveIdle(this);
                this.DataGridTableStyle.DataGrid.Controls.Remove(comboBox);
                comboBox.Dispose();
            }
            base.Dispose(disposing);            
        }

        #endregion

        #region DataColumnStyle overridden methods

        /// <summary>
        /// Leaves the row value and the combo box as they are.
        /// </summary>
        protected override void Abort(int rowNum)
        {
        }
                
        /// <summary>
        /// Mirrors EndEditing, with one difference. On a theme selection it only refreshes the
        /// rules inside the existing ColorStyle, and a new value is written only when the style
        /// name differs. It returns true in every case.
        /// </summary>
        protected override bool Commit(CurrencyManager source, int rowNum)
        {
            if (comboBox.Visible)
            {
                //committing happens when drag is stopped
                //don't set style values if only horizontal scrolling was performed                       
                if (styleComboBoxItemChanged)
                {
                    styleComboBoxItemChanged = false;
                    // Maps the empty-band label back to "" so it compares equal to the stored
                    // style.
                    string currentSelectedValue = ((comboBox.SelectedItem.Equals(EMPTY_BAND)) ? "" :
                        comboBox.SelectedItem) as string;                   
                    BandStyleHelper StyleTemp = GetColumnValueAtRow(source, rowNum) as BandStyleHelper;
                    if (currentSelectedValue.Equals(THEME_BAND))
                    {
                        // The row's rules are replaced by clones of the dialog's rules, not by
                        // shared references.
                        StyleTemp.ColorStyle.ColorRules.Clear();
                        for (int i = 0; i < themingDialog.ColorStyle.ColorRules.Count; i++)
                            StyleTemp.ColorStyle.ColorRules.Add(themingDialog.ColorStyle.ColorRules[i].Clone() as GridColorRule);
                    }
                    if (!StyleTemp.Style.Equals(currentSelectedValue))
                    {
                        BandStyleHelper NewStyle = new BandStyleHelper(currentSelectedValue, StyleTemp.ColorStyle, StyleTemp.GisGrid);
                        SetColumnValueAtRow(source, rowNum, NewStyle);
                        CommandHandler m_cmdHandler = Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this.DataGridTableStyle.DataGrid);
                    }
                }
              
                // Edit adds a handler each time it runs, so removing it here keeps at most one
                // subscription. Removal works with a new delegate because delegates compare equal
                // by target and method.
                comboBox.SelectedIndexChanged -= new EventHandler(comboBox_SelectedValueChanged);
                comboBox.Visible = false;
            }
        
            return true;
        }

        /// <summary>
        /// Runs on each selection change while the combo box is shown. Empty or DBNull cells are
        /// ignored.
        /// </summary>
        private void comboBox_SelectedValueChanged(object sender, EventArgs e)
        {
            if (GetColumnValueAtRow(source, rowNum) == null || GetColumnValueAtRow(source, rowNum) is DBNull)
            {
                return;
            }

            styleComboBoxItemChanged = true;

            string selectedStyleName = comboBox.SelectedItem as string;
            // The band name comes from column 0 of the row being edited. It falls back to "" when that
            // cell is not a string, which then makes GetBand below find no band.
            DataRowView rowView = source.List[rowNum] as DataRowView;
            string bandName = (rowView != null && rowView[0] is string) ? rowView[0] as string : "";           
            BandStyleHelper StyleTemp = GetColumnValueAtRow(source, rowNum) as BandStyleHelper;

            if (selectedStyleName.Equals(THEME_BAND))
            {
                // With no grid or no band to theme, the selection is dropped and editing ends
                // without a write.
                if(StyleTemp.GisGrid == null || StyleTemp.GisGrid.GetBand(bandName) == null)
                {
                    styleComboBoxItemChanged = false;
                    this.EndEditing();
                    return;
                }
                // Building the dialog happens once, under a wait cursor that the idle callback
                // resets.
                if (themingDialog == null)
                {
                    //show busy cursor
                    WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.WaitCursor);
                    waitCursorSet = true;
                    Autodesk.MisaLor.Studio.UI.Command.CommandHandler commandHandler = Autodesk.MisaLor.Studio.UI.Command.CommandHandler.FindCommandHandler(this.DataGridTableStyle.DataGrid);
                    this.m_bIdleRequested = true;
                    themingDialog = new GisGridThemingDialog(commandHandler);
                }

                // Auto roll-up of the editor's palette is switched off while the modal dialog is
                // open, then restored, with the palette left unrolled.
                bool rolledUp = false;
                GridLayerStyleEditor editor = GridFeatureTypeStyleEditor.StyleEditor(this.Parent);

                if (editor != null)
                {
                    rolledUp = editor.PalleteSet.AutoRollUp;
                    if (rolledUp)
                    {
                        editor.PalleteSet.AutoRollUp = false;
                    }
                }

                // The dialog gets a clone of the color style, so cancelling leaves the row's rules
                // unchanged.
                themingDialog.SetContents(layer, StyleTemp.GisGrid,(StyleTemp.GisGrid == null)? null :StyleTemp.GisGrid.GetBand(bandName), StyleTemp.ColorStyle.Clone() as GridColorStylization);

                System.Windows.Forms.DialogResult res = FormsUtilities.SetupDialog(themingDialog);
                // On OK, subscribers receive the dialog's label text and format. On cancel the
                // change flag is cleared, so EndEditing writes nothing.
                if (res == DialogResult.OK)
                {
                    if (LabelFormatInfoChanged != null)
                        LabelFormatInfoChanged(themingDialog.LabelText, themingDialog.LabelFormat);
                }
                else
                {
                    styleComboBoxItemChanged = false;
                }
                if (editor != null && rolledUp)
                {
                    editor.PalleteSet.AutoRollUp = true;
                    editor.PalleteSet.RolledUp = false;
                }
            }
            //ensure color change
            this.EndEditing();
        }

        /// <summary>
        /// Does nothing on a read-only grid. A stored style of "" is shown as the empty-band label.
        /// </summary>
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            if (this.DataGridTableStyle.DataGrid.ReadOnly)
                return;
            if (parentTable == null)
            {
                this.DataGridTableStyle.DataGrid.Controls.Add(comboBox);
                parentTable = this.DataGridTableStyle.DataGrid.DataSource as DataTable;
            }
            this.source = source;
            this.rowNum = rowNum;
            BandStyleHelper StyleTemp = GetColumnValueAtRow(source, rowNum) as BandStyleHelper;
            string currentStyleName = "";
            if(StyleTemp != null)
            {
                currentStyleName = StyleTemp.Style;
            }
            comboBox.SelectedItem = (currentStyleName.Equals("")) ? EMPTY_BAND : currentStyleName;

            // Hooked after the initial selection is set, so setting it does not count as a user
            // change.
            comboBox.SelectedIndexChanged += new EventHandler(comboBox_SelectedValueChanged);

            comboBox.Bounds = bounds;
            comboBox.Visible = true;
            comboBox.Focus();
        }

        /// <summary>
        /// Unlike Commit, a theme selection always writes a new BandStyleHelper, even when the
        /// style name is unchanged. The grid therefore gets a new value after the rules change.
        /// </summary>
        public void EndEditing()
        {
            if (comboBox.Visible)
            {
                //committing happens when drag is stopped
                //don't set style values if only horizontal scrolling was performed                       
                if (styleComboBoxItemChanged)
                {
                    styleComboBoxItemChanged = false;
                    string currentSelectedValue = ((comboBox.SelectedItem.Equals(EMPTY_BAND)) ? "" :
                        comboBox.SelectedItem) as string;
                    BandStyleHelper StyleTemp = GetColumnValueAtRow(source, rowNum) as BandStyleHelper;
                    if (currentSelectedValue.Equals(THEME_BAND))
                    {
                        StyleTemp.ColorStyle.ColorRules.Clear();
                        for (int i = 0; i < themingDialog.ColorStyle.ColorRules.Count; i++)
                            StyleTemp.ColorStyle.ColorRules.Add(themingDialog.ColorStyle.ColorRules[i].Clone() as GridColorRule);
                        BandStyleHelper NewStyle = new BandStyleHelper(currentSelectedValue, StyleTemp.ColorStyle, StyleTemp.GisGrid);
                        SetColumnValueAtRow(source, rowNum, NewStyle);
                    }
                    if (!StyleTemp.Style.Equals(currentSelectedValue))
                    {
                        BandStyleHelper NewStyle = new BandStyleHelper(currentSelectedValue, StyleTemp.ColorStyle, StyleTemp.GisGrid);
                        SetColumnValueAtRow(source, rowNum, NewStyle);
                    }
                }

                comboBox.SelectedIndexChanged -= new EventHandler(comboBox_SelectedValueChanged);
                comboBox.Visible = false;
            }
        }
        #endregion
        #region Abstract DataColumnStyl Methods Implementation
        
        /// <summary>
        /// Fixed heights and sizes that are not DPI-scaled.
        /// </summary>
        protected override int GetMinimumHeight()
        {
            return 16;
        }

        protected override int GetPreferredHeight(System.Drawing.Graphics g, object o)
        {
            return 16;
        }

        protected override System.Drawing.Size GetPreferredSize(System.Drawing.Graphics g, object o)
        {
            return new System.Drawing.Size(104, 16);
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum)
        {            
            Paint(g, bounds, source, rowNum, false);
        }

        /// <summary>
        /// Unlike Commit, a theme selection always writes a new BandStyleHelper, even when the
        /// style name is unchanged. The grid therefore gets a new value after the rules change.
        /// </summary>
        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle bounds, System.Windows.Forms.CurrencyManager source, int rowNum, bool alignToRight)
        {
            // Created lazily on first paint, using the DPI of the first Graphics it sees.
            if (stylePreview == null)
            {                
                Autodesk.Gis.UI.StyleEditor.IStyleEditorContext context = GridLayerStyleEditor.ContextCreator.GetNewContext(true);
                stylePreview = new Autodesk.Gis.StylePreview.StylePreview(context.StylePreviewContext, LocalizedStringsS.GetString("StylePreview.NoneText"), LocalizedStringsS.GetString("StylePreview.ExpressionText"), (int)g.DpiX);
            }
            //set colors which correspond to the current style(whether it is current row or not)
            DataGridCell currentCell = this.DataGridTableStyle.DataGrid.CurrentCell;
            // The cell is highlighted only when both the grid's current row and its current column
            // are this one.
            bool currentStyle = (currentCell.RowNumber == rowNum &&
                this.DataGridTableStyle.GridColumnStyles[currentCell.ColumnNumber]==(this as DataGridColumnStyle));
            Color backColor = (currentStyle) ? Color.FromKnownColor(KnownColor.Highlight) : Color.White;

            // Only editable columns fill the background and draw the triangle; read-only cells get
            // neither.
            if (!this.ReadOnly)
            {
                Color dropDownBackColor = (currentStyle) ? Color.FromKnownColor(KnownColor.HighlightText) : Color.Black;
                //paint dropdown triangle
                SolidBrush triaBrush = new SolidBrush(dropDownBackColor);
                SolidBrush backColorBrush = new SolidBrush(backColor);
                g.FillRectangle(backColorBrush, bounds);
                Point[] points = new Point[3];
                // For bounds X=0, Y=0, W=100, H=16 with unscaled offsets, the points are (86,6),
                // (90,11) and (95,6), a downward-pointing triangle.
                points[0] = new Point(bounds.X + bounds.Width - leftPointIndentation, bounds.Y + bounds.Height - topPointIndentation);
                points[1] = new Point(bounds.X + bounds.Width - midPointIndentation, bounds.Y + bounds.Height - bottomPointIndentation);
                points[2] = new Point(bounds.X + bounds.Width - rightPointIndentation, bounds.Y + bounds.Height - topPointIndentation);
                g.FillPolygon(triaBrush, points);
                triaBrush.Dispose();
                backColorBrush.Dispose();
            }
            //paint style name
            Rectangle textBoxRect = new Rectangle(bounds.X, bounds.Y, bounds.Width - widthIndentation, bounds.Height);
            BandStyleHelper StyleTemp = GetColumnValueAtRow(source, rowNum) as BandStyleHelper;
            if (StyleTemp != null)
            {
                if (StyleTemp.Style.Equals(THEME_BAND) && StyleTemp.ColorStyle.ColorRules.Count > 0)
                {
                    // The width is split evenly and both edges of each strip are rounded, so
                    // strips meet without gaps. For a width of 84 and 5 rules (16.8 each), the
                    // edges fall at 0, 17, 34, 50, 67 and 84, giving widths 17, 17, 16, 17 and 17.
                    float rectWidth = (float)textBoxRect.Width / StyleTemp.ColorStyle.ColorRules.Count;
                    for (int i = 0; i < StyleTemp.ColorStyle.ColorRules.Count; ++i)
                    {
                        Rectangle rect = new Rectangle();
                        rect.X = (int)Math.Round((double)(textBoxRect.X + rectWidth * i));
                        rect.Y = textBoxRect.Y;
                        rect.Width = (int)Math.Round((double)(textBoxRect.X + rectWidth * (i + 1))) - rect.X;
                        rect.Height = textBoxRect.Height;
                        Color color = GridThemeColorEditor.ExplicitColorToColor(StyleTemp.ColorStyle.ColorRules[i].Color.ExplicitColor);
                        SolidBrush colorBrush = new SolidBrush(color);
                        g.FillRectangle(colorBrush, rect);
                        colorBrush.Dispose();
                    }
                }
                // The style name is drawn in black at a 2-pixel inset, over any strips and
                // whatever the highlight.
                Font cellFont = new Font("tahoma", 10);
                SolidBrush styleNameBrush = new SolidBrush(Color.Black);
                g.DrawString(StyleTemp.Style, cellFont, styleNameBrush, bounds.Left + 2, bounds.Top + 2);
                styleNameBrush.Dispose();
                cellFont.Dispose();
            }
        }
        #endregion
        #region IdleInterface Members

        /// <summary>
        /// Runs on idle and puts back the arrow cursor once after the wait cursor was set for the
        /// dialog.
        /// </summary>
        void IdleInterface.Application_Idle(object sender, EventArgs e)
        {
            if (waitCursorSet)
            {
                WaitCursorHandler.SetCursor(this.DataGridTableStyle.DataGrid, Cursors.Arrow);
                waitCursorSet = false;
            }
        }
        #endregion
        #region Private Methods
        /// <summary>
        /// Passes the combo box's drop-down open and close events on to this column's subscribers.
        /// </summary>
        private void ComboboxDropDownHandler(object sender, EventArgs e)
        {
            if (ComboboxDropDown != null)
                ComboboxDropDown(sender, e);
        }
        private void ComboboxDropDownCloseHandler(object sender, EventArgs e)
        {
            if (ComboboxDropDownClose != null)
                ComboboxDropDownClose(sender, e);
        }
        #endregion
    }
}

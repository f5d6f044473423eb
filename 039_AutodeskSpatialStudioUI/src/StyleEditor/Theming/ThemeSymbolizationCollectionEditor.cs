/*
 * Edits the ordered stroke lists of all line rules in a line type style in lockstep, shown as one
 * owner-drawn list box whose rows come from the first rule's strokes in reverse order, so the last
 * stroke in the collection is the top row. Toolbar clicks and model-change notifications only edit
 * the collections and set the rebuildDisplay, redrawList and indexToSelect flags plus the idle
 * request. The idle handler later refills the list, restores the selection and repaints. Each row
 * is painted by splitting its width among the rules and drawing a preview of the stroke at that
 * row's position in each rule.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Spatial.Studio.UI.StyleEditor;
using DefaultSymbolizations = Autodesk.MisaLor.Studio.UI.DefaultSymbolizations;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
    public partial class ThemeSymbolizationCollectionEditor : UserControl, IdleInterface
    {
        /// <summary>
        /// Raised on every list selection change, including the ones made when the idle handler
        /// rebuilds the list and reselects a row.
        /// </summary>
        public event EventHandler SymbolizationSelectionChanged;
        public ThemeSymbolizationCollectionEditor()
        {
            // Registers with the idle manager before the controls exist; the matching removal
            // happens in Dispose.
            IdleManager.Instance().AddIdle(this, 0);
            InitializeComponent();
            // The list box is owner-drawn, so without this handler its rows would show no stroke
            // previews.
            listBox.DrawItem += listBox_DrawItem;
        }

        #region Interface stuff

        /// <summary>
        /// Set to true by every edit or model change, so the pending flags are applied on the next
        /// idle pass.
        /// </summary>
        bool IdleInterface.IdleRequested { get { return m_bIdleRequested; } set { m_bIdleRequested = value; } }
        int IdleInterface.Priority { get { return m_iPriority; } set { m_iPriority = value; } }

        #endregion

        /// <summary>
        /// Write-only. It moves the ModelChanged subscription from the old style to the new one and
        /// takes the first line rule as the source of the list rows. It then asks for a full
        /// rebuild that selects the top row. A non-null style must have at least one line rule,
        /// because LineRules[0] is read.
        /// </summary>
        public LineTypeStyle FeatureTypeStyle
        {
            set
            {
                if (fts != null)
                {
                    fts.ModelChanged -= OnFtsChanged;
                }
                fts = value;
                if (fts != null)
                {
                    fts.ModelChanged += OnFtsChanged;
                }
                rule = fts != null ? fts.LineRules[0] : null;
                rebuildDisplay = true;
                indexToSelect = 0;
                m_bIdleRequested = true;
            }
        }
        #region Event Handlers
        /// <summary>
        /// A change in stroke count means strokes were added or removed elsewhere, so the list is
        /// rebuilt and selection returns to the top row. Otherwise the same Stroke objects stay in
        /// the list and only a repaint is needed to show their new look.
        /// </summary>
        private void OnFtsChanged(object sender, EventArgs e)
        {
            if (rule.LineSymbolization2Ds.Count != this.listBox.Items.Count)
            {
                rebuildDisplay = true;
                indexToSelect = 0;
            }
            redrawList = true;
            m_bIdleRequested = true;
        }
        #endregion

        /// <summary>
        /// The row items are the first rule's own Stroke objects, so this returns a live model
        /// object, or null when no row is selected.
        /// </summary>
        public Stroke SelectedSymbolization { get { return this.listBox.SelectedItem as Stroke; } }

        #region Private Methods
        /// <summary>
        /// Up needs a row above the selection, so it is enabled only when SelectedIndex &gt; 0.
        /// Down needs a selected row that is not the last one. With 3 rows and row 2 selected, up
        /// is enabled and down is not.
        /// </summary>
        private void EnableButtons()
        {
            duplicateButton.Enabled = listBox.SelectedIndex == -1 ? false : true;
            deleteButton.Enabled = listBox.SelectedIndex == -1 ? false : true;
            upButton.Enabled = listBox.SelectedIndex > 0 ? true : false;
            downButton.Enabled = listBox.SelectedIndex > -1 && listBox.SelectedIndex < (listBox.Items.Count - 1) ? true : false;
        }

        /// <summary>
        /// Appends a default stroke to the end of every rule's collection, which becomes the top
        /// row after the rebuild. The new stroke takes the unit of the selected stroke when one is
        /// selected. indexToSelect is left at its previous value.
        /// </summary>
        private void AddSymbolization()
        {
            foreach (var theme in fts.LineRules)
            {
                Stroke stroke = DefaultSymbolizations.DefaultStroke();
                if (listBox.SelectedIndex > -1)
                {
                    var selectedStroke = listBox.SelectedItem as Stroke;
                    stroke.Unit = selectedStroke.Unit;
                }
                theme.LineSymbolization2Ds.Add(stroke);
            }
            rebuildDisplay = true;
            m_bIdleRequested = true;
        }

        /// <summary>
        /// Row pos maps to collection index Count-1-pos. The clone is inserted just after the
        /// original in each rule, so it lands at row pos and the original moves down to pos+1.
        /// Example: with Count 4 and pos 1, index is 2, and the clone goes in at 3, which is row
        /// 4-1-3=0 of the new count 5... the new count is 5, so row 5-1-3=1, which equals pos.
        /// </summary>
        private void DuplicateSymbolization()
        {
            int pos = listBox.SelectedIndex;
            int index = fts.LineRules[0].LineSymbolization2Ds.Count - 1 - pos;
            foreach (var rule in fts.LineRules)
            {
                Stroke toDuplicate = rule.LineSymbolization2Ds[index];
                Stroke newDuplicate = toDuplicate.Clone() as Stroke;

                rule.LineSymbolization2Ds.Insert(index + 1, newDuplicate);
            }
            rebuildDisplay = true;
            indexToSelect = pos;
            m_bIdleRequested = true;
        }

        private void DeleteSymbolization()
        {
            // The row index is mirrored per rule so that the same logical stroke is removed from
            // every rule.
            int i = listBox.SelectedIndex;
            foreach (var rule in fts.LineRules)
            {
                rule.LineSymbolization2Ds.RemoveAt(rule.LineSymbolization2Ds.Count - 1 - i);
            }
            rebuildDisplay = true;
            // Deleting the bottom row selects the row above it; otherwise the next stroke slides
            // into the same row. Deleting the only row gives -1, which is never applied because
            // the rebuilt list is empty.
            if (i == listBox.Items.Count - 1)
            {
                indexToSelect = i - 1;
            }
            else
            {
                indexToSelect = i;
            }
            m_bIdleRequested = true;
        }

        /// <summary>
        /// Moving up in the list means moving toward the end of the collection. Example: with Count
        /// 3 and row 1 selected, index is 1 and the stroke goes to 2, which is row 0. The up button
        /// is enabled only for rows above 0, so index+1 stays in range.
        /// </summary>
        private void MoveSymbolizationUp()
        {
            int i = listBox.SelectedIndex;
            int index = rule.LineSymbolization2Ds.Count - 1 - i;
            foreach (var r in fts.LineRules)
            {
                Stroke symbol = r.LineSymbolization2Ds[index];
                r.LineSymbolization2Ds.RemoveAt(index);
                r.LineSymbolization2Ds.Insert(index + 1, symbol);
            }
            rebuildDisplay = true;
            indexToSelect = i - 1;
            m_bIdleRequested = true;
        }

        /// <summary>
        /// The mirror of moving up: the stroke goes one place toward the start of the collection.
        /// The down button is enabled only when the row is not the last, so index is at least 1 and
        /// index-1 is valid.
        /// </summary>
        private void MoveSymbolizationDown()
        {
            int i = listBox.SelectedIndex;
            int index = rule.LineSymbolization2Ds.Count - 1 - i;
            foreach (var r in fts.LineRules)
            {
                Stroke symbol = r.LineSymbolization2Ds[index];
                r.LineSymbolization2Ds.RemoveAt(index);
                r.LineSymbolization2Ds.Insert(index - 1, symbol);
            }
            rebuildDisplay = true;
            indexToSelect = i + 1;
            m_bIdleRequested = true;
        }
        #endregion

        #region Private Event Handlers
        private void toolBar_ButtonClick(object sender, ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == newButton)
            {
                AddSymbolization();
            }
            else if (e.ClickedItem == duplicateButton)
            {
                DuplicateSymbolization();
            }
            else if (e.ClickedItem == deleteButton)
            {
                DeleteSymbolization();
            }
            else if (e.ClickedItem == upButton)
            {
                MoveSymbolizationUp();
            }
            else if (e.ClickedItem == downButton)
            {
                MoveSymbolizationDown();
            }
        }

        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (SymbolizationSelectionChanged!=null)
            {
                SymbolizationSelectionChanged(this, EventArgs.Empty);
            }
            EnableButtons();
        }

        /// <summary>
        /// The preview renderer is created on the first paint so that it can use the DPI of a real
        /// Graphics object; later DPI changes are not picked up.
        /// </summary>
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {

            if (stylePreview == null)
            {
                var context = StyleEditor.ContextCreator.GetNewContext(true);
                stylePreview = new Autodesk.Gis.StylePreview.StylePreview(context.StylePreviewContext, LocalizedStringsS.GetString("StylePreview.NoneText"), LocalizedStringsS.GetString("StylePreview.ExpressionText"), (int)e.Graphics.DpiX);
            }

            // Each row is cleared to white first, so slices left undrawn, such as the leftover
            // pixels from integer division, stay blank.
            SolidBrush brush = new SolidBrush(Color.White);
            e.Graphics.FillRectangle(brush, e.Bounds);
            brush.Dispose();


            if (e.Index >= 0 && fts != null && fts.LineRules.Count > 0)
            {
                int totalThemes = fts.LineRules.Count;
                int maxThemesToDisplay = 20;

                // If there are more than maxThemesToDisplay themes then draw both ends of the theme and a "..." in between.
                if (totalThemes > maxThemesToDisplay)
                {
                    // With more than 20 rules the row is cut into 21 slices. Slices 0–9 show the
                    // first ten rules, slice 10 shows "...", and slices 11–20 show the last ten.
                    // Example: 25 rules and a width of 420 give slices 20 pixels wide, with slice
                    // 11 showing rule 15 and slice 20 showing rule 24.
                    int pieces = maxThemesToDisplay + 1;
                    int pieceWidth = e.Bounds.Width / pieces;
                    int half = maxThemesToDisplay / 2;
                    int remaining = half;


                    for (int n = 0; n < pieces; n++)
                    {
                        LineRule rule = null;

                        Rectangle section = new Rectangle((e.Bounds.X + (n * pieceWidth)), e.Bounds.Y, pieceWidth, e.Bounds.Height);
                        if (n < half)
                        {
                            rule = fts.LineRules[n];
                        }
                        else
                        {
                            if (n == half)
                            {
                                // Draw "..."
                                e.Graphics.DrawString("...", e.Font, Brushes.Black, new Point(section.X, section.Y));
                                continue;
                            }
                            else if(remaining>=1)
                            {
                                // remaining counts down from 10 to 1, so the rules are taken in
                                // ascending order up to the last one.
                                rule = fts.LineRules[totalThemes - remaining--];
                            }
                        }

                        if (rule != null)
                        {
                            // The symbolization collection is ordered bottom to top,
                            // so it is displayed in reverse order.
                            int index = rule.LineSymbolization2Ds.Count - 1 - e.Index;
                            // Every rule is indexed with the same e.Index, so this relies on all
                            // rules having as many strokes as the first rule, which the lockstep
                            // edits keep.
                            Stroke symbolization = rule.LineSymbolization2Ds[index];
                            Bitmap image = stylePreview.CreateBitmap(symbolization, section.Width, section.Height, Color.White);
                            if (image != null)
                            {
                                e.Graphics.DrawImage(image, section.Left, section.Top);
                            }
                        }
                    }
                }
                else
                {
                    // Draw the whole array of themes
                    int pieceWidth = e.Bounds.Width / totalThemes;
                    // Example: 4 rules on a 200-pixel-wide row give each rule a 50-pixel slice,
                    // drawn from left to right in rule order.
                    int rectCounter = 0;
                    foreach (var theme in fts.LineRules)
                    {
                        // The symbolization collection is ordered bottom to top,
                        // so it is displayed in reverse order.
                        int index = theme.LineSymbolization2Ds.Count - 1 - e.Index;
                        var symbolization = theme.LineSymbolization2Ds[index];

                        Rectangle section = new Rectangle((e.Bounds.X + (rectCounter * pieceWidth)), e.Bounds.Y, pieceWidth, e.Bounds.Height);
                        Bitmap image = stylePreview.CreateBitmap(symbolization, section.Width, section.Height, Color.White);
                        if (image != null)
                        {
                            e.Graphics.DrawImage(image, section.Left, section.Top);
                        }
                        rectCounter++;
                    }
                }
            }

            // Draw a blue line around the highlighted symbolization.
            if ((e.State & DrawItemState.Selected) > 0)
            {
                Pen pen = new Pen(Color.Blue, 2);
                // The rectangle is inset so that the 2-pixel pen stays inside the row bounds and
                // is not clipped by the neighbouring rows.
                Rectangle highlight = new Rectangle((e.Bounds.X + 1), e.Bounds.Y + 1, e.Bounds.Width - 3, e.Bounds.Height - 3);
                e.Graphics.DrawRectangle(pen, highlight);
                pen.Dispose();
            }
        }
        #endregion

        #region Variables
        /// <summary>
        /// The style being edited; the control also subscribes to its ModelChanged event here.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.LineTypeStyle fts = null;
        /// <summary>
        /// The first line rule of the style; its stroke count and order define the list rows for
        /// all rules.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.LineRule rule = null;
        private Autodesk.Gis.Forms.CaptionBar captionBar;
        private bool redrawList;
        private bool rebuildDisplay;
        /// <summary>
        /// The row to select after the next rebuild, set by each operation so that the edited
        /// stroke stays selected.
        /// </summary>
        private int indexToSelect;
        private Autodesk.Gis.StylePreview.StylePreview stylePreview = null;

        private bool m_bIdleRequested = false;
        private int m_iPriority = 0;  // ensures sequence of idle handler calls
        #endregion

        /// <summary>
        /// Processes pending work in order: a rebuild first, then a repaint. Inserting each stroke
        /// at position 0 reverses the collection, so its last stroke becomes row 0. Setting
        /// SelectedIndex raises the selection event, and EnableButtons runs again for the new row
        /// count.
        /// </summary>
        void IdleInterface.Application_Idle(object sender, EventArgs e)
        {
            if (rebuildDisplay)
            {
                listBox.Items.Clear();
                if (rule != null)
                foreach (Stroke s in rule.LineSymbolization2Ds)
                {
                    listBox.Items.Insert(0, s);
                }
                if (listBox.Items.Count > 0)
                {
                    listBox.SelectedIndex = indexToSelect;
                }
                EnableButtons();
                rebuildDisplay = false;
            }
            if (redrawList)
            {
                redrawList = false;
                // Refresh repaints every row, because changed strokes keep the same list items and
                // so trigger no redraw on their own.
                listBox.Refresh();
            }
        }
    }
}

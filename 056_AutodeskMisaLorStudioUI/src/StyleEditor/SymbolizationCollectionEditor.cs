/*
 * Edits the strokes of one line rule through a toolbar and an owner-drawn list box that shows each
 * stroke as a rendered preview. The list shows the rule's LineSymbolization2Ds in reverse, so list
 * index i matches collection index Count-1-i, and the last stroke appears at the top. Toolbar
 * actions change only the rule's collection. OnRuleChanged, which is hooked to the rule's
 * ModelChanged, rebuilds the list when its count no longer matches. Rule must be set before any
 * toolbar action, since every action uses the rule field. Selection changes raise
 * SymbolizationSelectionChanged, and callers then read SelectedSymbolization.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.UI;
using Autodesk.MisaLor.Studio.UIContext;
using System.Globalization;
using Autodesk.Gis.Utility;

#endregion // Using directives

namespace Autodesk.MisaLor.Studio.UI.StyleEditor
{
    /// <summary>
    /// A collection editor style control to allow link user interaction to build
    /// up a collection of symbolizations into style rules.
    /// </summary>
    [ToolboxItem(false)]
    public class SymbolizationCollectionEditor : UserControl
    {
        #region " Events "

        /// <summary>
        /// Event raised when the selected symbolization changes.
        /// </summary>
        public event EventHandler SymbolizationSelectionChanged;

        #endregion // Events

        #region " Member Variables "

        /// <summary>
        /// Button order here must match the AddRange in InitializeComponent, and
        /// toolBar_ButtonClick tells buttons apart by reference.
        /// </summary>
        private ToolBar toolBar;
        private ToolBarButton newButton;
        private ToolBarButton separator1;
        private ToolBarButton duplicateButton;
        private ToolBarButton deleteButton;
        private ToolBarButton separator2;
        private ToolBarButton upButton;
        private ToolBarButton downButton;
        private IContainer components;
        private ListBox listBox;
        protected ImageList imageList;

        // Currently edited line rule.
        private LineRule rule;
        /// <summary>
        /// The style preview renderer is created on the first item draw and reused for every later
        /// draw.
        /// </summary>
        private StudioCaptionBar captionBar;
        private StylePreview stylePreview;

        #endregion // Member Variables

        #region " Initialization "

        /// <summary>
        /// Constructs the symbol definition collection editor.
        /// </summary>
        public SymbolizationCollectionEditor()
        {
            InitializeComponent();
            // An empty size clears any fixed button size, so the toolbar sizes its buttons from
            // their content.
            toolBar.ButtonSize = Size.Empty;
        }

        #endregion // Initialization

        #region " Properties "
        /// <summary>
        /// Property to set the line rule whose strokes are edited.
        /// </summary>
        public LineRule Rule
        {
            set
            {
                // Unhooking the old rule keeps it from updating this control after a new rule
                // replaces it.
                if (rule != null)
                    rule.ModelChanged -= new EventHandler(OnRuleChanged);

                rule = value;
                if (rule != null)
                    rule.ModelChanged += new EventHandler(OnRuleChanged);

                // The list is rebuilt from scratch and the top item is selected, which raises the
                // selection event.
                listBox.Items.Clear();
                foreach (Stroke stroke in rule.LineSymbolization2Ds)
                {
                    // Insert backwards so the last stroke is listed first.
                    listBox.Items.Insert(0, stroke);
                }
                if (listBox.Items.Count > 0)
                {
                    listBox.SelectedIndex = 0;
                }
            }
        }

        private void OnRuleChanged(object sender, EventArgs e)
        {
            // A rebuild happens only when the stroke count differs, as after an add, duplicate or
            // delete. When only a stroke's properties change, the refresh below just repaints the
            // previews.
            if (rule.LineSymbolization2Ds.Count != listBox.Items.Count)
            {
                // Adding or removing items.
                listBox.Items.Clear();
                foreach (Stroke stroke in rule.LineSymbolization2Ds)
                {
                    // Insert backwards so the last stroke is listed first.
                    listBox.Items.Insert(0, stroke);
                }
                if (rule.LineSymbolization2Ds.Count > 0)
                {
                    listBox.SelectedIndex = 0;
                }
            }
            listBox.Refresh();
        }

        /// <summary>
        /// Property to get the currently selected symbol definition.
        /// </summary>
        public Stroke SelectedSymbolization
        {
            get 
            {
                // This is null when nothing is selected.
                return listBox.SelectedItem as Stroke;
            }
        }
        #endregion // Properties

        #region " Methods "

        /// <summary>
        /// Method to clean up any resources being used.
        /// </summary>
        /// <param name="disposing"><see langword="true" />If managed resources should be
        /// disposed; otherwise, <see langword="false" />.</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // The handler is removed with a new delegate, which works because delegates
                // compare equal by target and method. Without this, the rule would keep a
                // reference to this disposed control.
                if (rule != null)
                    rule.ModelChanged -= new EventHandler(OnRuleChanged);
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support. 
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolizationCollectionEditor));
            this.toolBar = new System.Windows.Forms.ToolBar();
            this.newButton = new System.Windows.Forms.ToolBarButton();
            this.separator1 = new System.Windows.Forms.ToolBarButton();
            this.duplicateButton = new System.Windows.Forms.ToolBarButton();
            this.deleteButton = new System.Windows.Forms.ToolBarButton();
            this.separator2 = new System.Windows.Forms.ToolBarButton();
            this.upButton = new System.Windows.Forms.ToolBarButton();
            this.downButton = new System.Windows.Forms.ToolBarButton();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.listBox = new System.Windows.Forms.ListBox();
            this.captionBar = new StudioCaptionBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
            this.newButton,
            this.separator1,
            this.duplicateButton,
            this.deleteButton,
            this.separator2,
            this.upButton,
            this.downButton});
            this.toolBar.Divider = false;
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Name = "toolBar";
            this.toolBar.TabStop = true;
            this.toolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.toolBar_ButtonClick);
            // 
            // newButton
            // 
            resources.ApplyResources(this.newButton, "newButton");
            // 
            // separator1
            // 
            resources.ApplyResources(this.separator1, "separator1");
            // 
            // duplicateButton
            // 
            resources.ApplyResources(this.duplicateButton, "duplicateButton");
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            // 
            // separator2
            // 
            resources.ApplyResources(this.separator2, "separator2");
            // 
            // upButton
            // 
            resources.ApplyResources(this.upButton, "upButton");
            // 
            // downButton
            // 
            resources.ApplyResources(this.downButton, "downButton");
            // 
            // imageList
            // 
            this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList.Images.SetKeyName(0, "new_generic.png");
            this.imageList.Images.SetKeyName(1, "duplicate.png");
            this.imageList.Images.SetKeyName(2, "remove.png");
            this.imageList.Images.SetKeyName(3, "move_up.png");
            this.imageList.Images.SetKeyName(4, "move_down.png");
            // 
            // listBox
            // 
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.listBox.Name = "listBox";
            this.listBox.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.listBox_DrawItem);
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            // 
            // captionBar
            // 
            resources.ApplyResources(this.captionBar, "captionBar");
            this.captionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar.HelpNamespace = MisaLorStudio.HelpNamespace;
            this.captionBar.Name = "captionBar";
            this.captionBar.TabStop = false;
            // 
            // SymbolizationCollectionEditor
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.captionBar);
            this.Controls.Add(this.listBox);
            this.Controls.Add(this.toolBar);
            this.Name = "SymbolizationCollectionEditor";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// Method to enable or disable the buttons, depending upon the currently 
        /// selected symbol definition.
        /// </summary>
        private void EnableButtons()
        {
            // Up is disabled at list index 0 because the top item is already the last stroke in
            // the collection.
            this.duplicateButton.Enabled = (this.listBox.SelectedIndex != -1);
            this.deleteButton.Enabled = (this.listBox.SelectedIndex != -1);
            this.upButton.Enabled = (this.listBox.SelectedIndex > 0);
            this.downButton.Enabled = (this.listBox.SelectedIndex < (this.listBox.Items.Count-1));
        }

        private void AddSymbolization()
        {
            // The new stroke starts from the default stroke. When a stroke is selected, the new
            // stroke takes that stroke's unit, and its thickness is converted through meters so
            // its physical size stays the same. If the thickness text doesn't parse as an
            // invariant float, only the unit is changed.
            Stroke newStroke = DefaultSymbolizations.DefaultStroke() as Stroke;
            if (listBox.SelectedIndex > -1)
            {
                Stroke prevStroke = this.listBox.SelectedItem as Stroke;
                double newThickness;
                if (double.TryParse(newStroke.Thickness, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out newThickness))
                {
                    newThickness = LengthConversion.UnitToMeters(newStroke.Unit, newThickness);
                    newThickness = LengthConversion.MetersToUnit(prevStroke.Unit, newThickness);
                    newStroke.Thickness = newThickness.ToString(NumberFormatInfo.InvariantInfo);
                }
                newStroke.Unit = prevStroke.Unit;
            }
            // Appending to the end of the collection places the new stroke at list index 0, which
            // is then selected.
            this.rule.LineSymbolization2Ds.Add(newStroke);
            listBox.SelectedIndex = 0;
            EnableButtons();
        }

        private void DuplicateSymbolization()
        {
            // This assumes a selection, which is guaranteed because the duplicate button is
            // enabled only when one exists.
            Stroke stroke = this.listBox.SelectedItem as Stroke;
            Stroke clone = stroke.Clone() as Stroke;
            int index = listBox.SelectedIndex;
            // Example with 3 strokes and list index 1: the original is at collection index 1 and
            // the clone is inserted at 2. In the 4-item list, the clone is at 4-1-2=1, directly
            // above the original, which moves down to list index 2.
            rule.LineSymbolization2Ds.Insert(rule.LineSymbolization2Ds.Count - index, clone);
            listBox.SelectedIndex = index;
            EnableButtons();
        }

        private void DeleteSymbolization()
        {
            int index = listBox.SelectedIndex;
            // Example with 3 strokes and list index 2: collection index 0 is removed.
            rule.LineSymbolization2Ds.RemoveAt(rule.LineSymbolization2Ds.Count - 1 - index);
            // When the bottom item was deleted, the old index is now past the end, so the item
            // above it is selected. If the list is now empty, this sets index 0-1 = -1 and clears
            // the selection.
            if (index == listBox.Items.Count)
            {
                listBox.SelectedIndex = index - 1;
            }
            else
            {
                listBox.SelectedIndex = index;
            }
            EnableButtons();
        }

        private void MoveSymbolizationUp()
        {
            Stroke stroke = this.listBox.SelectedItem as Stroke;
            int index = listBox.SelectedIndex;
            // Moving up in the list means moving later in the collection. Example with 3 strokes
            // and list index 1: the stroke is removed from collection index 1, reinserted at 2,
            // and shows at list index 0.
            int prevPos = this.rule.LineSymbolization2Ds.Count - 1 - index;
            this.rule.LineSymbolization2Ds.RemoveAt(prevPos);
            this.rule.LineSymbolization2Ds.Insert(prevPos+1, stroke);
            listBox.SelectedIndex = index-1;
            EnableButtons();
        }

        private void MoveSymbolizationDown()
        {
            Stroke stroke = this.listBox.SelectedItem as Stroke;
            int index = listBox.SelectedIndex;
            // Moving down in the list means moving earlier in the collection. The down button
            // keeps index below Count-1, so prevPos is at least 1 and prevPos-1 is never negative.
            int prevPos = this.rule.LineSymbolization2Ds.Count - 1 - index;
            this.rule.LineSymbolization2Ds.RemoveAt(prevPos);
            this.rule.LineSymbolization2Ds.Insert(prevPos-1, stroke);
            listBox.SelectedIndex = index+1;
            EnableButtons();
        }
        #endregion // Methods

        #region " Event Handlers "
        /// <summary>
        /// Event handler for toolbar buttons being clicked.
        /// </summary>
        private void toolBar_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            if (e.Button == newButton)
            {
                AddSymbolization();
            }
            else if (e.Button == duplicateButton)
            {
                DuplicateSymbolization();
            }
            else if (e.Button == deleteButton)
            {
                DeleteSymbolization();
            }
            else if (e.Button == upButton)
            {
                MoveSymbolizationUp();
            }
            else if (e.Button == downButton)
            {
                MoveSymbolizationDown();
            }
        }

        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The event is raised before the buttons are updated, and handlers receive no
            // arguments beyond the sender.
            if (SymbolizationSelectionChanged != null)
            {
                SymbolizationSelectionChanged(this, EventArgs.Empty);
            }
            EnableButtons();
        }

        /// <summary>
        /// Event handler for user draw of items in listbox.
        /// </summary>
        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            // The whole item is painted white first, so an item with no stroke, or an index of -1,
            // still clears old pixels.
            using (SolidBrush brush = new SolidBrush(Color.White))
            {
                e.Graphics.FillRectangle(brush, e.Bounds);
            }

            if (e.Index >= 0)
            {
                Stroke stroke = this.listBox.Items[e.Index] as Stroke;
                if (stroke != null)
                {
                    if (stylePreview == null)
                    {
                        // The preview is rendered at the control's horizontal DPI. The temporary
                        // Graphics is used only to read that value and is then disposed.
                        Graphics grfx = this.CreateGraphics();
                        StudioStylePreviewContext context = new StudioStylePreviewContext(MisaLorStudio.GetInstance().SiteConnection);
                        stylePreview = new StylePreview(context, "", "", (int)grfx.DpiX);
                        stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
                        stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));
                        grfx.Dispose();
                    }

                    // The renderer keeps the bitmap in its cache per stroke, so it is not disposed
                    // here; the preview is drawn over the white background painted above, and the
                    // selection frame below.
                    Bitmap bitmap = stylePreview.CreateBitmap(stroke, e.Bounds.Width, e.Bounds.Height, Color.White);
                    e.Graphics.DrawImage(bitmap, e.Bounds.Left, e.Bounds.Top);
                }
            }
            if ((e.State & DrawItemState.Selected) > 0)
            {
                // A thicker frame marks the selected item while the list box has keyboard focus.
                float penWidth = (listBox.Focused ? 2.0f : 1.0f);
                using (Pen pen = new Pen(System.Drawing.Color.Blue, penWidth))
                {
                    Rectangle imageRect = e.Bounds;
                    // The frame is inset one pixel and shrunk by three, so the pen's right and
                    // bottom edges stay inside the item bounds.
                    Rectangle rect = new Rectangle(imageRect.X+1, e.Bounds.Y+1, e.Bounds.Width-3,e.Bounds.Height-3);
                    e.Graphics.DrawRectangle(pen, rect);
                }
            }
        }
        #endregion // Event Handlers
    }
}

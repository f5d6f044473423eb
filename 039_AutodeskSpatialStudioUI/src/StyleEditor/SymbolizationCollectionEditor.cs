/*
 * Shows the line strokes of a line rule as owner-drawn preview images, with toolbar buttons to
 * add, duplicate, delete and reorder them. The list box shows the rule's collection in reverse
 * order, so display index i maps to collection index Count - 1 - i, and every edit converts
 * between the two. Edits go to the rule's collection, and the list box is rebuilt only from the
 * rule's ModelChanged event, and only when the item count differs. Selection changes are passed on
 * through SymbolizationSelectionChanged, and each action updates which buttons are enabled.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using DefaultSymbolizations = Autodesk.MisaLor.Studio.UI.DefaultSymbolizations;
using Autodesk.Gis.UI.StyleEditor;
using Autodesk.Gis.StylePreview;

namespace Autodesk.Spatial.Studio.UI.StyleEditor
{
    /// <summary>
    /// User control that edits the stroke list of one LineRule; the Rule property must be set
    /// before the toolbar actions are used.
    /// </summary>
    public class SymbolizationCollectionEditor : System.Windows.Forms.UserControl
    {
        #region Private Controls
        private ToolStrip toolBar;
        private ToolStripButton newButton;
        private ToolStripSeparator separator1;
        private ToolStripButton duplicateButton;
        private ToolStripButton deleteButton;
        private ToolStripSeparator separator2;
        private ToolStripButton upButton;
        private ToolStripButton downButton;
        private System.Windows.Forms.ListBox listBox;
        private System.ComponentModel.IContainer components;
        protected System.Windows.Forms.ImageList imageList;
        private Autodesk.Gis.Forms.CaptionBar captionBar;
        #endregion
        #region Data members

        /// <summary>
        /// The rule being edited; the control subscribes to its ModelChanged event while it holds
        /// it.
        /// </summary>
        LineRule rule;
        #endregion

        #region Constructors

        /// <summary>
        /// Owner draw is switched on after InitializeComponent, so each row is painted by
        /// listBox_DrawItem as a stroke preview 20 pixels high.
        /// </summary>
        public SymbolizationCollectionEditor()
        {
            // This call is required by the Windows Forms Designer.
            InitializeComponent();
            InitializeToolbar();

            this.listBox.DrawMode = DrawMode.OwnerDrawVariable;
            this.listBox.ItemHeight = (int)(20);
            this.listBox.DrawItem += new DrawItemEventHandler(this.listBox_DrawItem);
        }

        /// <summary>
        /// Borrows the toolbar image strip from ScaleRangeCollectionEditor's resources and splits
        /// it into images; if the strip is missing, the designer's image list is kept.
        /// </summary>
        private void InitializeToolbar()
        {
            System.ComponentModel.ComponentResourceManager resources = new ComponentResourceManager(typeof(Autodesk.MisaLor.Studio.UI.StyleEditor.ScaleRangeCollectionEditor));
            System.Drawing.Bitmap imageStrip = (Bitmap)resources.GetObject("scaleRangeImageList");
            if (imageStrip != null)
            {
                imageList.Images.AddStrip(imageStrip);
                toolBar.ImageList = imageList;
            }
        }
        #endregion



        #region Public Properties
        /// <summary>
        /// Moves the ModelChanged subscription from the old rule to the new one. It then fills the
        /// list box by inserting each stroke at position 0, which reverses the order, and selects
        /// the top entry when there is one.
        /// </summary>
        public LineRule Rule
        {
            set
            {
                if (rule != null)
                {
                    rule.ModelChanged -= new EventHandler(OnRuleChanged);
                }
                rule = value;
                if (rule != null)
                {
                    rule.ModelChanged += new EventHandler(OnRuleChanged);
                }

                this.listBox.Items.Clear();
                foreach( Autodesk.Gis.ObjectModels.LayerDefinition.Stroke line in rule.LineSymbolization2Ds )
                {
                    this.listBox.Items.Insert(0, line);
                }
                if (this.listBox.Items.Count > 0)
                {
                    this.listBox.SelectedIndex = 0;
                }

            }
        }

        /// <summary>
        /// Rebuilds the list only when the number of strokes has changed, which covers add,
        /// duplicate and delete. Otherwise it just repaints, so edits to the strokes' properties
        /// appear in the previews.
        /// </summary>
        private void OnRuleChanged(Object sender, System.EventArgs e)
        {
            if (rule.LineSymbolization2Ds.Count != this.listBox.Items.Count)
            {
                this.listBox.Items.Clear();
                foreach( Autodesk.Gis.ObjectModels.LayerDefinition.Stroke line in rule.LineSymbolization2Ds )
                {
                    this.listBox.Items.Insert(0, line);
                }
                if (rule.LineSymbolization2Ds.Count > 0)
                {
                    this.listBox.SelectedIndex = 0;
                }
            }
            this.listBox.Refresh();
        }


        /// <summary>
        /// Null when nothing is selected or the selected item is not a Stroke.
        /// </summary>
        public Autodesk.Gis.ObjectModels.LayerDefinition.Stroke SelectedSymbolization
        {
            get
            {
                return this.listBox.SelectedItem as Autodesk.Gis.ObjectModels.LayerDefinition.Stroke;
            }
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Raised from listBox_SelectedIndexChanged with empty event args whenever the list
        /// selection changes.
        /// </summary>
        public event System.EventHandler SymbolizationSelectionChanged;
        #endregion

        #region Mehtods


        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                // Unhooks from the rule so the rule's event no longer calls back into a disposed
                // control.
                if (rule != null)
                {
                    rule.ModelChanged -= new EventHandler(OnRuleChanged);
                }
               
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code


        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolizationCollectionEditor));
            this.toolBar = new System.Windows.Forms.ToolStrip();
            this.newButton = new System.Windows.Forms.ToolStripButton();
            this.separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.duplicateButton = new System.Windows.Forms.ToolStripButton();
            this.deleteButton = new System.Windows.Forms.ToolStripButton();
            this.separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.upButton = new System.Windows.Forms.ToolStripButton();
            this.downButton = new System.Windows.Forms.ToolStripButton();
            this.imageList = new System.Windows.Forms.ImageList(components);
            this.listBox = new System.Windows.Forms.ListBox();
            this.captionBar = new Autodesk.Gis.Forms.CaptionBar();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            resources.ApplyResources(this.toolBar, "toolBar");
            this.toolBar.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newButton,
            this.separator1,
            this.duplicateButton,
            this.deleteButton,
            this.separator2,
            this.upButton,
            this.downButton});
            this.toolBar.ImageList = this.imageList;
            this.toolBar.Name = "toolBar";
            this.toolBar.TabStop = true;
            this.toolBar.GripStyle = ToolStripGripStyle.Hidden;
            this.toolBar.ItemClicked += new ToolStripItemClickedEventHandler(this.toolBar_ButtonClick);
            // 
            // newButton
            // 
            resources.ApplyResources(this.newButton, "newButton");
            this.newButton.Name = "newButton";
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            // 
            // duplicateButton
            // 
            resources.ApplyResources(this.duplicateButton, "duplicateButton");
            this.duplicateButton.Name = "duplicateButton";
            // 
            // deleteButton
            // 
            resources.ApplyResources(this.deleteButton, "deleteButton");
            this.deleteButton.Name = "deleteButton";
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            // 
            // upButton
            // 
            resources.ApplyResources(this.upButton, "upButton");
            this.upButton.Name = "upButton";
            // 
            // downButton
            // 
            resources.ApplyResources(this.downButton, "downButton");
            this.downButton.Name = "downButton";
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Magenta;
            // 
            // listBox
            // 
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.listBox.Name = "listBox";
            this.listBox.SelectedIndexChanged += new System.EventHandler(this.listBox_SelectedIndexChanged);
            // 
            // captionBar
            // 
            resources.ApplyResources(this.captionBar, "captionBar");
            this.captionBar.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.captionBar.HelpKeyword = null;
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


        #endregion

        #region UI Logic

        /// <summary>
        /// Duplicate and delete need a selection; up is disabled on the top row and down on the
        /// bottom row.
        /// </summary>
        private void EnableButtons()
        {
            this.duplicateButton.Enabled =
                !(this.listBox.SelectedIndex == -1);
            this.deleteButton.Enabled =
                !(this.listBox.SelectedIndex == -1);
            this.upButton.Enabled =
                ( this.listBox.SelectedIndex > 0 );
            this.downButton.Enabled =
                (this.listBox.SelectedIndex < this.listBox.Items.Count - 1);
        }

        private void AddSymbolization()
        {
            // New strokes take the unit of the selected stroke so they match the entry being
            // worked on.
            Autodesk.Gis.ObjectModels.LayerDefinition.Stroke ls = DefaultSymbolizations.DefaultStroke();
            if ( this.listBox.SelectedIndex > -1 )
            {
                Autodesk.Gis.ObjectModels.LayerDefinition.Stroke selectedStroke = this.listBox.SelectedItem as Autodesk.Gis.ObjectModels.LayerDefinition.Stroke;
                ls.Unit = selectedStroke.Unit;
            }
            // Adding to the end of the collection puts the stroke at display index 0 because of
            // the reversed order, which is why row 0 is selected next.
            rule.LineSymbolization2Ds.Add(ls);
            this.listBox.SelectedIndex = 0;
            EnableButtons();
        }

        private void DuplicateSymbolization()
        {
            Autodesk.Gis.ObjectModels.LayerDefinition.Stroke symbolization = this.listBox.SelectedItem as Autodesk.Gis.ObjectModels.LayerDefinition.Stroke;
            Autodesk.Gis.ObjectModels.LayerDefinition.Stroke symbolCopy = symbolization.Clone() as Autodesk.Gis.ObjectModels.LayerDefinition.Stroke;
            int index = this.listBox.SelectedIndex;
            // The original sits at collection index Count - 1 - index, so inserting at Count -
            // index puts the copy right after it. In display order the copy takes display index
            // index and the original moves down one row. For example, with 3 strokes and row 1
            // selected, the copy goes into collection slot 2 and shows at row 1.
            this.rule.LineSymbolization2Ds.Insert(this.rule.LineSymbolization2Ds.Count - index, symbolCopy);
            this.listBox.SelectedIndex = index;
            EnableButtons();
        }

        private void DeleteSymbolization()
        {
            int index = this.listBox.SelectedIndex;
            // Converts the display index to the collection index before removing.
            this.rule.LineSymbolization2Ds.RemoveAt(this.rule.LineSymbolization2Ds.Count - 1 - index);

            // When the last row was deleted, the index now equals the item count, so the row above
            // is selected. Deleting the only row selects -1, which leaves nothing selected.
            if ( index == this.listBox.Items.Count )
            {
                this.listBox.SelectedIndex = index - 1;
            }
            else
            {
                this.listBox.SelectedIndex = index; 
            }
            EnableButtons();
        }

        private void MoveSymbolizationUp()
        {
            Autodesk.Gis.ObjectModels.LayerDefinition.Stroke symbolization = this.listBox.SelectedItem as Autodesk.Gis.ObjectModels.LayerDefinition.Stroke;
            int index = this.listBox.SelectedIndex;
            // Moving up on screen means moving one slot later in the collection. For example, with
            // 3 strokes and row 2 selected, revIndex is 0 and the stroke is reinserted at 1, which
            // displays at row 1.
            int revIndex = this.rule.LineSymbolization2Ds.Count - 1 - index;
            this.rule.LineSymbolization2Ds.RemoveAt(revIndex);
            this.rule.LineSymbolization2Ds.Insert(revIndex + 1, symbolization);
            this.listBox.SelectedIndex = index - 1;

            EnableButtons();

        }

        private void MoveSymbolizationDown()
        {
            Autodesk.Gis.ObjectModels.LayerDefinition.Stroke symbolization = this.listBox.SelectedItem as Autodesk.Gis.ObjectModels.LayerDefinition.Stroke;
            int index = this.listBox.SelectedIndex;
            // Moving down on screen means moving one slot earlier in the collection, the reverse
            // of MoveSymbolizationUp.
            int revIndex = this.rule.LineSymbolization2Ds.Count - 1 - index;
            this.rule.LineSymbolization2Ds.RemoveAt(revIndex);
            this.rule.LineSymbolization2Ds.Insert(revIndex - 1, symbolization);

            this.listBox.SelectedIndex = index + 1;

            EnableButtons();
        }

        #endregion

        #region Win Forms Event Handlers

        /// <summary>
        /// Sends each toolbar click to the matching action by comparing the clicked item with the
        /// button fields; separators match none of them.
        /// </summary>
        private void toolBar_ButtonClick(object sender,
                                  System.Windows.Forms.ToolStripItemClickedEventArgs e)
        {
            if (e.ClickedItem == this.newButton)
            {
                AddSymbolization();
            }
            else if (e.ClickedItem == this.duplicateButton)
            {
                DuplicateSymbolization();
            }
            else if (e.ClickedItem == this.deleteButton)
            {
                DeleteSymbolization();
            }
            else if (e.ClickedItem == this.upButton)
            {
                MoveSymbolizationUp();
            }
            else if (e.ClickedItem == this.downButton)
            {
                MoveSymbolizationDown();
            }

        }

        private void listBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if ( SymbolizationSelectionChanged != null )
            {
                SymbolizationSelectionChanged(this, System.EventArgs.Empty);
            }
            EnableButtons();
        }

        /// <summary>
        /// Created on the first row paint, because that is the first point where a Graphics is
        /// available to supply the DPI.
        /// </summary>
        private Autodesk.Gis.StylePreview.StylePreview stylePreview;

        /// <summary>
        /// Paints each row with a white background, a blue frame when the row is selected (2 px
        /// when the list has focus, 1 px otherwise), and a preview bitmap of the stroke inset by 2
        /// px. Index -1 paints only the background.
        /// </summary>
        private void listBox_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
        {
            if (this.stylePreview == null)
            {
                IStyleEditorContext context = StyleEditor.ContextCreator.GetNewContext(true);
            
                this.stylePreview = new Autodesk.Gis.StylePreview.StylePreview(context.StylePreviewContext, LocalizedStringsS.GetString("StylePreview.NoneText"), LocalizedStringsS.GetString("StylePreview.ExpressionText"),(int)e.Graphics.DpiX);
            }


            SolidBrush whiteBrush = new SolidBrush(Color.White);
            e.Graphics.FillRectangle(whiteBrush, e.Bounds);
            whiteBrush.Dispose();
            
            if ((e.State & DrawItemState.Selected) > 0)
            {
                float penWidth = this.listBox.Focused ? 2.0f : 1.0f;
                Pen pen = new Pen(Color.Blue, penWidth);
                Rectangle rect = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 1, e.Bounds.Width - 3, e.Bounds.Height - 3);
                e.Graphics.DrawRectangle(pen, rect);
                pen.Dispose();
            }
            if (e.Index >= 0)
            {
                Autodesk.Gis.ObjectModels.LayerDefinition.Stroke stroke = this.listBox.Items[ e.Index ] as Autodesk.Gis.ObjectModels.LayerDefinition.Stroke;
                if ( stroke != null )
                {
                    Rectangle rect = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, e.Bounds.Width - 4, e.Bounds.Height - 4);
                    Bitmap bitmap = this.stylePreview.CreateBitmap(stroke, rect.Width, rect.Height, Color.White);
                    if ( bitmap != null )
                    {
                        e.Graphics.DrawImage(bitmap, rect.Left, rect.Top);
                    }
                }
            }
        }

        #endregion

        #endregion
    }
}

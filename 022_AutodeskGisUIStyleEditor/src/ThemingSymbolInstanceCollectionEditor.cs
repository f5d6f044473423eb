using Autodesk.Gis.Map.HiPPI;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.Utility;
using System;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Gis.UI.StyleEditor
{
    // Since we don't support multiple composite styles, this control is a simplified version of CompositeStyleEditor
    internal partial class ThemingSymbolInstanceCollectionEditor : UserControl
    {
        #region Public
        public ThemingSymbolInstanceCollectionEditor()
        {
            InitializeComponent();

            this.toolStripButtonUp.AutoSize = true;
            this.toolStripButtonDown.AutoSize = true;
            // Toolbar icons are 16 pixels scaled by DPI; at a scaling of 1.5 they become 24 x 24.
            this.toolStrip.ImageScalingSize = new System.Drawing.Size((int)(16 * HiDpi.GetDpiScalingValue()), (int)(16 * HiDpi.GetDpiScalingValue()));
            //see MappingControl.ShowStylizationDialog()
            listBox.ItemHeight = (int)(32 * HiDpi.GetDpiScalingValue());
            // Sizes are in 96 DPI pixels and scaled the same way; at 1.5 the list is 396 x 102.
            listBox.Size = new Size((int)(264*HiDpi.GetDpiScalingValue()), (int)(68*HiDpi.GetDpiScalingValue()));
            panelExpanded.Size = new Size((int)(280 * HiDpi.GetDpiScalingValue()), (int)(101 * HiDpi.GetDpiScalingValue()));
            this.Size = new Size((int)(280 * HiDpi.GetDpiScalingValue()), (int)(101 * HiDpi.GetDpiScalingValue()));
        }

        [Browsable(true)]
        public event EventHandler SelectionChanged;

        public void SetContents(IStyleEditorContext context, GeometryContextType geometry, CompositeTypeStyle typeStyle, SymbolizationType symbolsToDisplay)
        {
            this.context = context;
            this.geometryType = geometry;
            this.typeStyle = typeStyle;
            this.symbolsToDisplay = symbolsToDisplay;
            //This control only works with one composite rule, so changes on second, third, and so on, are
            //already ignored (see OnInstanceCollectionChanged).

            if (fromInstances != null)
            {
                fromInstances.CollectionChanged -= OnInstanceCollectionChanged;
                foreach (SymbolInstance instance in fromInstances)
                {
                    instance.ModelChanged -= instance_ModelChanged;
                }
            }
            // Only the first rule's collection is shown and watched, so typeStyle must have at
            // least one composite rule. Handlers on the previous collection are removed first so
            // the old style no longer drives this control.
            fromInstances = typeStyle.CompositeRules[0].CompositeSymbolization.SymbolInstances;
            if (fromInstances != null)
            {
                fromInstances.CollectionChanged += OnInstanceCollectionChanged;
                foreach (SymbolInstance instance in fromInstances)
                {
                    instance.ModelChanged += instance_ModelChanged;
                }
            }

            // Only area geometry shows the Border and Fill items, so only it gets a drop-down
            // arrow.
            this.toolStripDropDownButtonAdd.ShowDropDownArrow = geometry == GeometryContextType.Area; //see SimpleSymbolEditor.CreateContextMenu
            this.toolStripMenuItemBorder.Visible = geometry == GeometryContextType.Area;
            this.toolStripMenuItemFill.Visible = geometry == GeometryContextType.Area;

            ReloadListBox();
            EnableButtons();
        }

        public SymbolInstance SelectedInstance
        {
            get
            {
                // Null when no row is selected.
                return listBox.SelectedItem as SymbolInstance;
            }
        }
        
        //Used to Create the right size of symbols.
        public SizeContext SizeContext
        {
            set
            {
                this.sizeContext = value;
            }
        }
        #endregion

        #region Private

        //event handlers

        //When a symbol instance is added to or removed from the SymbolInstanceCollection this keeps
        //the model change listeners and rendering passes in step.
        private void OnInstanceCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (ignoreIndexChanges)
                return; //SetContents is sorting it out

            //adding or removing an instance
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                (e.NewItems[0] as SymbolInstance).ModelChanged += instance_ModelChanged;
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                (e.OldItems[0] as SymbolInstance).ModelChanged -= instance_ModelChanged;
            }

            //update render passes
            if (geometryType == GeometryContextType.Line || geometryType == GeometryContextType.Area)
            {
                for (int i = 0; i < fromInstances.Count; i++)
                {
                    // Each position gets its index as its rendering pass in every rule, so index 0
                    // gets "0". Every rule must hold at least as many instances as the first.
                    for (int j = 0; j < typeStyle.CompositeRules.Count; j++) //for multiple CompositeRules.
                        typeStyle.CompositeRules[j].CompositeSymbolization.SymbolInstances[i].RenderingPass = i.ToString();
                }
            }
            ReloadListBox();
        }


        //Resorts instances so that the earliest drawn instances are at the bottom, and the last drawn symbol
        //instances are at the top.
        private void ReloadListBox()
        {
            listBox.SuspendLayout();
            listBox.Items.Clear();
            foreach (SymbolInstance instance in fromInstances)
            {
                // Inserting at 0 reverses the order, so A, B, C in drawing order are listed C, B,
                // A with the last drawn on top.
                listBox.Items.Insert(0, instance);
            }
            if (listBox.Items.Count > 0)
            {
                // Selecting row 0 raises SelectedIndexChanged, which reports SelectionChanged
                // unless ignoreIndexChanges is set.
                listBox.SelectedIndex = 0;
            }

            listBox.ResumeLayout();
        }


        private void instance_ModelChanged(object sender, EventArgs e)
        {
            this.listBox.Invalidate();
        }

        private void EnableButtons()
        {
            // With an empty list SelectedIndex is -1, so Delete, Up and Down are all disabled.
            toolStripButtonDelete.Enabled = listBox.SelectedIndex != -1;
            // Row 0 is the top, last drawn instance and cannot move further up; the last row
            // likewise cannot move down.
            toolStripButtonUp.Enabled = listBox.SelectedIndex > 0;
            toolStripButtonDown.Enabled = listBox.SelectedIndex < listBox.Items.Count - 1;
        }

        private void toolStripDropDownButtonAdd_Click(object sender, EventArgs e)
        {
            //clicking on the button (not a menu) for area-based geometry only opens the drop down
            if (sender == toolStripDropDownButtonAdd && geometryType == GeometryContextType.Area)
            {
                return;
            }

            SimpleSymbolDefinition ssd;
            SymbolInstance instance;
            if (geometryType == GeometryContextType.Point)
            {
                ssd = DefaultSymbolizations.CreatePointSymbol();
                DefaultSymbolizations.AddPointUsage(ssd);
                instance = DefaultSymbolizations.CreateInstance(ssd, GeometryContextType.Point);
            }
            else if (geometryType == GeometryContextType.Line)
            {
                ssd = DefaultSymbolizations.CreateLineSymbol();
                DefaultSymbolizations.AddLineUsage(ssd);
                instance = DefaultSymbolizations.CreateInstance(ssd, GeometryContextType.Line);
            }
            else
            {
                if (sender == toolStripMenuItemFill)
                {
                    ssd = DefaultSymbolizations.CreateAreaSymbol();
                    DefaultSymbolizations.AddAreaUsage(ssd);
                    instance = DefaultSymbolizations.CreateInstance(ssd, GeometryContextType.Area);
                }
                else
                {
                    // For areas, anything other than the Fill item adds a border: a line symbol
                    // placed in an area context.
                    ssd = DefaultSymbolizations.CreateLineSymbol();
                    DefaultSymbolizations.AddLineUsage(ssd);
                    instance = DefaultSymbolizations.CreateInstance(ssd, GeometryContextType.Area);
                }
            }


            // Set on the template before cloning.
            instance.SizeContext = this.sizeContext; //update sizeContext in case this instance was made after initial symbol was made.

            ignoreIndexChanges = true;

            foreach (CompositeRule rule in typeStyle.CompositeRules) //To get this to work with multiple composite rules.
                rule.CompositeSymbolization.SymbolInstances.Add(instance.Clone() as SymbolInstance);

            ignoreIndexChanges = false;
            ReloadListBox();
            EnableButtons();
        }

        private void toolStripButtonDelete_Click(object sender, EventArgs e)
        {
            // The list shows newest first, so row pos maps to collection index Count - 1 - pos;
            // with 3 instances, row 0 is index 2 and row 2 is index 0.
            int pos = listBox.SelectedIndex;      // 0 <= pos < listBox.Items.Count
            // Reversed because fromInstances is reverse ordered
            int index = fromInstances.Count - 1 - pos;    // 0 <= index < fromInstances.Count

            // While set, OnInstanceCollectionChanged returns early and SelectedIndexChanged raises
            // no SelectionChanged, so the edits across every rule report nothing.
            ignoreIndexChanges = true;

            foreach (CompositeRule rule in typeStyle.CompositeRules) //For case where there are more rules than just the one
                rule.CompositeSymbolization.SymbolInstances.RemoveAt(index);

            // Note: the delete button should be disabled if there are no items remaining
            if (pos == listBox.Items.Count)
            {
                listBox.SelectedIndex = pos - 1;
                if (listBox.SelectedIndex == -1 && SelectionChanged != null)
                {
                    //the selection is supposed to change here, but since index != -1 for some reason
                    //it has already been activated by "listBox.SelectedIndex = pos - 1;" (caused by SelectedIndexChange)
                    //but the bottom sections of style editor do not update(need this here to update them
                    SelectionChanged(this, EventArgs.Empty);
                }
            }
            else
            {
                listBox.SelectedIndex = pos;
            }
            // The flag is cleared before ReloadListBox so the reload's reselection of row 0 raises
            // SelectionChanged once.
            ignoreIndexChanges = false;

            ReloadListBox();
            EnableButtons();
        }

        private void toolStripButtonUp_Click(object sender, EventArgs e)
        {
            int pos = listBox.SelectedIndex;
            // Note: the Up button should be disabled if the current pos == 0
            // Also, pos == listBox.Items.Count - 1 has the same index as pos == 0
            // Reversed because fromInstances is reverse ordered
            int index = fromInstances.Count - 1 - pos;
            // Moving a row up moves its instance to index + 1, drawn later; with 3 instances, row
            // 1 (index 1) moves to index 2.
            ignoreIndexChanges = true;

            foreach (CompositeRule rule in typeStyle.CompositeRules) //for multiple Composite Rules
            {
                SymbolInstance instance = rule.CompositeSymbolization.SymbolInstances[index];
                rule.CompositeSymbolization.SymbolInstances.RemoveAt(index);
                rule.CompositeSymbolization.SymbolInstances.Insert(index + 1, instance);
            }
            listBox.SelectedIndex = pos - 1;            //because selected item will be 1 value higher, displaying lower on screen.
            ignoreIndexChanges = false;

            ReloadListBox();
            EnableButtons();
        }

        private void toolStripButtonDown_Click(object sender, EventArgs e)
        {
            int pos = listBox.SelectedIndex;
            // Note: the Down button should be disabled if the current pos is the last one
            int index = fromInstances.Count - 1 - pos; 

            // Moving a row down moves its instance to index - 1, drawn earlier; with 3 instances,
            // row 1 (index 1) moves to index 0.
            ignoreIndexChanges = true; //prevent callback to tell symbol instances that the collection has changed

            foreach (CompositeRule rule in typeStyle.CompositeRules) //For multiple Composite Rules
            {
                SymbolInstance instance = rule.CompositeSymbolization.SymbolInstances[index];
                rule.CompositeSymbolization.SymbolInstances.RemoveAt(index);
                rule.CompositeSymbolization.SymbolInstances.Insert(index - 1, instance);
            }
            listBox.SelectedIndex = pos + 1; //because selected item will be -1 ,displayed higher on screen.
            ignoreIndexChanges = false;

            ReloadListBox();
            EnableButtons();
        }

        private void listBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Suppressed while this control edits the collections itself.
            if (!ignoreIndexChanges && SelectionChanged != null)
            {
                SelectionChanged(this, EventArgs.Empty);
            }

            EnableButtons();
        }

        private void listBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            SolidBrush backBrush = new SolidBrush(Color.White);
            e.Graphics.FillRectangle(backBrush, e.Bounds);
            backBrush.Dispose();
            if (e.Index >= 0)
            {
                SymbolInstance si = listBox.Items[e.Index] as SymbolInstance;
                if (si != null)
                {
                    // The preview is created on first draw, using the control's horizontal DPI,
                    // and reused for every later item.
                    if (stylePreview == null)
                    {
                        Graphics graphics = this.CreateGraphics();
                        stylePreview = new StylePreview.StylePreview(context.StylePreviewContext, "", "", (int)graphics.DpiX);

                        stylePreview.UseFont(LocalizedStrings.GetString("StylePreview.FontName"));
                        stylePreview.SetErrorText(LocalizedStrings.GetString("StylePreview.ErrorText"));

                        graphics.Dispose();
                    }
                    Bitmap bitmap = this.stylePreview.CreateBitmap(si, e.Bounds.Width, e.Bounds.Height, Color.White);
                    e.Graphics.DrawImage(bitmap, e.Bounds.Left, e.Bounds.Top);
                }
            }

            if ((e.State & DrawItemState.Selected) > 0)
            {
                // The selection frame is 2 pixels wide while the list has focus and 1 otherwise.
                float weight = listBox.Focused ? 2 : 1;
                Pen penSelect = new Pen(Color.Blue, weight);
                // Inset by 1 and shrunk by 3 so the frame stays inside the row; a 264 x 48 row
                // gets a 261 x 45 frame at (1, 1).
                Rectangle rectFill = new Rectangle(e.Bounds.X + 1, e.Bounds.Y + 1, e.Bounds.Width - 3, e.Bounds.Height - 3);
                e.Graphics.DrawRectangle(penSelect, rectFill);
                penSelect.Dispose();
            }
        }

        #endregion

        private IStyleEditorContext context;
        private GeometryContextType geometryType;
        private CompositeTypeStyle typeStyle;
        private SymbolInstanceCollection fromInstances;
        private SymbolizationType symbolsToDisplay;
        private StylePreview.StylePreview stylePreview;
        private SizeContext sizeContext;
        private bool ignoreIndexChanges;
    }
}

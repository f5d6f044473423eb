/*
 * Edits a drawing layer's sheet, layer filter and minimum and maximum scale. Setting DrawingLayer
 * moves the ModelChanged subscription to the new layer, loads the drawing source info and
 * sections, and refreshes every control through UpdateProperties. User edits are not written to
 * the layer directly. Each one becomes a SetPropertyCommand given to the CommandHandler found for
 * this control: the minimum-scale textbox is registered with the handler, while maximum scale,
 * sheet and layer filter are added with AddCommand. When the layer reports one of the four handled
 * properties as changed, the whole editor is refreshed again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Data;

using Autodesk.Gis.ObjectModels.LayerDefinition;

using Autodesk.MisaLor.Studio.Site;
using Autodesk.MisaLor.Studio.Load;

using Autodesk.MisaLor.Studio.UI.Command;

namespace Autodesk.MisaLor.Studio.UI.LayerEditor
{
    /// <summary>
    /// DrawingDataSetupEditor is a control that allows the user to view and set
    /// the DrawingLayer ScaleRangeFrom and ScaleRangeTo properties.
    /// </summary>
    [ToolboxItem(false)]
    public class DrawingDataSetupEditor: UserControl
    {
        /// <summary>
        /// These strings name the layer property in each SetPropertyCommand built here, and are
        /// also matched against PropertyName in drawingLayer_ModelChanged, so one string serves
        /// both directions.
        /// </summary>
        private const string PROP_MINSCALE = "MinScale";
        private const string PROP_MAXSCALE = "MaxScale";
        private const string PROP_SHEET = "Sheet";
        private const string PROP_LAYERFILTER = "LayerFilter";

        private System.Windows.Forms.Label layerFilter_label;
        private System.Windows.Forms.Label sheet_label;
        private System.Windows.Forms.GroupBox drawingDataSetup_groupBox;
        private System.Windows.Forms.ComboBox sheet_comboBox;
        private System.Windows.Forms.GroupBox scaleRange_groupBox;
        private System.Windows.Forms.Label scaleRangeFrom_label;
        private System.Windows.Forms.TextBox scaleRangeFrom_textBox;
        private System.Windows.Forms.Label scaleRangeTo_label;
        private System.Windows.Forms.Panel textField_panel;
        private System.Windows.Forms.TextBox layers_textBox;
        private System.Windows.Forms.Button selectLayers_button;
        private Autodesk.Gis.Forms.InfinityComboBox infinityComboBoxScaleRangeTo;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Null when no layer is shown; RegisterControls, DeregisterControls and
        /// ValidateLayerFilter check it before touching the layer.
        /// </summary>
        private DrawingLayerDefinition drawingLayer;        // the selected drawing layer
        /// <summary>
        /// Item i of sheet_comboBox is built from element i of this array, so a combo SelectedIndex
        /// can be used directly as an index into it.
        /// </summary>
        private DrawingSection[] drawingSections;           // the selected drawing layer's section info
        private DrawingSourceInfo drawingSourceInfo;        // the drawing source document info

        /// <summary>
        /// True while focus is inside the maximum-scale combo; reported through IsEditingItem.
        /// </summary>
        private bool editingScaleRangeTo;

        /// <summary>
        /// Constructor.
        /// </summary>
        public DrawingDataSetupEditor()
        {
            InitializeComponent();
            this.drawingLayer = null;

            this.infinityComboBoxScaleRangeTo.Infinity = 1e+12;
        }

        /// <summary>
        /// Gets and sets the layer object for this editor.
        /// </summary>
        [DefaultValue(null)]
        [Browsable(false)]
        public DrawingLayerDefinition DrawingLayer
        {
            get { return this.drawingLayer; }
            set
            {
                // Assigning the instance already held does nothing, so the handler is never
                // subscribed twice and no refresh runs.
                if (!Object.ReferenceEquals(this.drawingLayer, value))
                {
                    if (this.drawingLayer != null)
                    {
                        // Unhooks the old layer so its later changes no longer refresh this
                        // editor.
                        drawingLayer.ModelChanged -= this.drawingLayer_ModelChanged;
                    }

                    this.drawingLayer = value;

                    if (this.drawingLayer != null)
                    {
                        drawingLayer.ModelChanged += this.drawingLayer_ModelChanged;
                    }

                    // Must run before UpdateProperties, which fills the sheet combo from
                    // drawingSections.
                    UpdateDrawingInfo();
                    UpdateProperties();
                }
            }
        }

        /// <summary>
        /// Passes the request on to the maximum-scale combo.
        /// </summary>
        public void EndEditing()
        {
            this.infinityComboBoxScaleRangeTo.EndEditing();
        }

        private double minScale;
        private double MinScale
        {
            get { return minScale; }
            set
            {
                // Controls are written only when the value differs from the cached field, which
                // starts at 0.0; for example, a layer with MinScale 0 on a fresh editor leaves the
                // textbox text unchanged.
                if (minScale != value)
                {
                    minScale = value;
                    this.scaleRangeFrom_textBox.Text = minScale.ToString();
                }
            }
        }

        private double maxScale;
        private double MaxScale
        {
            get { return maxScale; }
            set
            {
                if (maxScale != value)
                {
                    maxScale = value;
                    // The combo's ValueChanged is wired to ToValueChanged, which adds a command
                    // only when the command handler is not executing.
                    this.infinityComboBoxScaleRangeTo.Value = maxScale;
                }
            }
        }

        private void UpdateDrawingInfo()
        {
            // With no layer or a blank resource id, nothing is loaded and the previous source info
            // and sections are kept rather than cleared.
            if (this.DrawingLayer != null && DrawingLayer.ResourceId.Trim().Length > 0)
            {
                ResourceInfo drawingInfo =
                    MisaLorStudio.GetInstance().SiteConnection.NewResourceInfo(
                        DrawingLayer.ResourceId);

                // Becomes null if the resource info is not drawing source info.
                this.drawingSourceInfo = drawingInfo as DrawingSourceInfo;
                // The sections come from the layer editor's data source helper, not from
                // drawingSourceInfo.
                this.drawingSections = (this.LayerEditor.DataSourceHelper as DrawingSourceHelper).DrawingSections;
            }
        }

        /// <summary>
        /// Updates the editor using the underlying layer object.
        /// </summary>
        public void UpdateProperties()
        {
            // Unhooks the minimum-scale textbox first, so that the text written below does not set
            // NeedsSave through textbox_TextChanged.
            DeregisterControls();

            if (this.DrawingLayer != null)
            {
                UpdateDrawingSheetComboBox();

                // LayerFilter
                if (this.DrawingLayer.LayerFilter != string.Empty)
                {
                    // An empty filter is shown as the localized "all layers" text rather than as
                    // blank.
                    this.layers_textBox.Text = this.DrawingLayer.LayerFilter;
                }
                else
                {
                    this.layers_textBox.Text = LocalizedStrings.GetString("DrawingDataSetupEditor.AllLayers");
                }
                // Runs after the sheet combo is filled, because validation compares the layer's
                // sheet with the selected combo item.
                ValidateLayerFilter();

                // Scale Ranges
                this.MinScale = this.DrawingLayer.MinScale;
                this.MaxScale = this.DrawingLayer.MaxScale;
                // Only the first failing check is shown, and every message goes on the
                // minimum-scale textbox; for example, Min -1 and Max 0 give only the
                // negative-minimum error, and Min 5 with Max 2 gives the backwards-range error.
                if (this.MinScale < 0.0)
                {
                    this.errorProvider.SetError(
                        this.scaleRangeFrom_textBox,
                        LocalizedStrings.GetString("DrawingDataSetupEditor.ScaleRangeFromError"));
                }
                else if (this.MaxScale <= 0.0)
                {
                    this.errorProvider.SetError(
                        this.scaleRangeFrom_textBox,
                        LocalizedStrings.GetString("DrawingDataSetupEditor.ScaleRangeToError"));
                }
                else if (this.MinScale >= this.MaxScale)
                {
                    this.errorProvider.SetError(
                        this.scaleRangeFrom_textBox,
                        LocalizedStrings.GetString("DrawingDataSetupEditor.ScaleRangeBackwardsError"));
                }
                else
                {
                    // A null message clears any earlier error icon.
                    this.errorProvider.SetError(this.scaleRangeFrom_textBox, null);
                }
            }

            RegisterControls();

            // Make sure the layer sheet is set correctly.  We must do this AFTER the call to RegisterControls()
            // so that the proper change command gets added to the command handler.
            if (DrawingLayer != null && sheet_comboBox.SelectedIndex >= 0 &&
                DrawingLayer.Sheet != drawingSections[sheet_comboBox.SelectedIndex].Name)
            {
                // When the layer's sheet matched no section, the combo defaulted to index 0, so
                // this assigns the first section's name; if that assignment raises a Sheet
                // notification, the rerun finds the names equal and does not assign again.
                DrawingLayer.Sheet = drawingSections[sheet_comboBox.SelectedIndex].Name;
            }
        }

        /// <summary>
        /// Nothing is registered when no layer is shown.
        /// </summary>
        private void RegisterControls()
        {
            if (this.drawingLayer != null)
            {
                CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);

                // ScaleRangeFrom
                if (cmdHandler != null)
                {
                    // ParseDouble turns the textbox text into the value the command sets.
                    cmdHandler.RegisterTextBoxControl(
                        this.scaleRangeFrom_textBox,
                        new SetPropertyCommand(
                            DrawingLayer,
                            DrawingDataSetupEditor.PROP_MINSCALE,
                            LocalizedStrings.GetString("DrawingLayerDefinition.MinScaleChange")),
                        ParseDouble);
                }
                // Any edit in the minimum-scale textbox marks the owning resource as needing to be
                // saved.
                this.scaleRangeFrom_textBox.TextChanged += this.textbox_TextChanged;

                // ScaleRangeTo listeners
                // We don't register the control here since it's event sources are the
                // numeric textbox and combobox - we have to check for changes inside
                // those events.

                // LayerFilter listeners are handled by selectLayers_button_Click

                // Sheet listeners are handled by sheet_comboBox_SelectionChangeCommitted
            }
        }

        /// <summary>
        /// The handler deregistration runs even without a layer; the TextChanged unhook uses the
        /// same layer check as RegisterControls.
        /// </summary>
        private void DeregisterControls()
        {
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
            if (cmdHandler != null)
            {
                cmdHandler.DeregisterControl(this.scaleRangeFrom_textBox);
            }
            if (this.drawingLayer != null)
            {
                this.scaleRangeFrom_textBox.TextChanged -= this.textbox_TextChanged;
            }
        }

        /// <summary>
        /// Raised for every text change while the textbox is registered.
        /// </summary>
        private void textbox_TextChanged(object sender, EventArgs e)
        {
            ResourceControl control = ResourceControl.FindResourceControl(this);
            control.NeedsSave = true;
        }

        /// <summary>
        /// Wired to ValueChanged of the maximum-scale combo; it sends the combo's current value as
        /// the new MaxScale.
        /// </summary>
        private void ToValueChanged(object sender, EventArgs e)
        {
            // if we're in the middle of updating values via UpdateProperties, then we
            // shouldn't be setting any new values
            CommandHandler cmdHandler = CommandHandler.FindCommandHandler(this);
            if (cmdHandler.Executing == false)
            {
                cmdHandler.AddCommand(
                    new SetPropertyCommand(
                        DrawingLayer,
                        PROP_MAXSCALE,
                        this.infinityComboBoxScaleRangeTo.Value,
                        LocalizedStrings.GetString("DrawingLayerDefinition.MaxScaleChange")));
            }
        }

        /// <summary>
        /// Null or empty text yields 0.0. Other text is parsed with the current culture and float
        /// styles, so "1e3" gives 1000, "1,5" gives 1.5 where the comma is the decimal separator,
        /// and "abc" throws.
        /// </summary>
        private object ParseDouble(string text)
        {
            double val = 0.0;
            if (text != null &&
                text.Length > 0 &&
                !double.TryParse(text,
                    System.Globalization.NumberStyles.Float,
                    System.Globalization.NumberFormatInfo.CurrentInfo,
                    out val))
            {
                throw new Exception();
            }
            return val;
        }

        /// <summary>
        /// Updates the sheet ComboBox and selects the matching sheet.
        /// </summary>
        private void UpdateDrawingSheetComboBox()
        {
            // The combo shows section titles, while sheet lookups elsewhere go by section Name at
            // the same index.
            this.sheet_comboBox.Items.Clear();

            string[] titles = new string[drawingSections.Length];

            int index = 0;
            foreach (DrawingSection sectionInfo in drawingSections)
            {
                titles[index] = sectionInfo.Title;
                index++;
            }

            this.sheet_comboBox.Items.AddRange(titles);

            // The lookup matches the layer's Sheet against section names, not titles.
            int comboBoxSelectedIndex = this.SheetIndex(this.DrawingLayer.Sheet);

            if (comboBoxSelectedIndex != -1)
            {
                this.sheet_comboBox.SelectedIndex = comboBoxSelectedIndex;
            }
            else
            {
                // With no sections, SelectedIndex stays -1, so the later index-based code in
                // UpdateProperties, ValidateLayerFilter and sheet changes is skipped.
                if (this.sheet_comboBox.Items.Count > 0)
                {
                    // default to first section
                    this.sheet_comboBox.SelectedIndex = 0;
                }
            }
        }

        /// <summary>
        /// Returns the index of the sheetName that is passed in.
        /// </summary>
        /// <param name="sheetName">The name of the sheet for which you want to find the index.</param>
        private int SheetIndex(string sheetName)
        {
            // The first section with an equal name wins, so with duplicate names the earlier index
            // is returned.
            for (int i = 0; i < drawingSections.Length; i++)
            {
                if (drawingSections[i].Name == sheetName)
                {
                    return i;
                }
            }

            // i.e. failed to find matching sheet
            return -1;
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrawingDataSetupEditor));
            this.layerFilter_label = new System.Windows.Forms.Label();
            this.sheet_label = new System.Windows.Forms.Label();
            this.drawingDataSetup_groupBox = new System.Windows.Forms.GroupBox();
            this.selectLayers_button = new System.Windows.Forms.Button();
            this.textField_panel = new System.Windows.Forms.Panel();
            this.sheet_comboBox = new System.Windows.Forms.ComboBox();
            this.layers_textBox = new System.Windows.Forms.TextBox();
            this.scaleRange_groupBox = new System.Windows.Forms.GroupBox();
            this.infinityComboBoxScaleRangeTo = new Autodesk.Gis.Forms.InfinityComboBox();
            this.scaleRangeTo_label = new System.Windows.Forms.Label();
            this.scaleRangeFrom_textBox = new System.Windows.Forms.TextBox();
            this.scaleRangeFrom_label = new System.Windows.Forms.Label();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.drawingDataSetup_groupBox.SuspendLayout();
            this.textField_panel.SuspendLayout();
            this.scaleRange_groupBox.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // layerFilter_label
            // 
            this.layerFilter_label.FlatStyle = System.Windows.Forms.FlatStyle.System;
            resources.ApplyResources(this.layerFilter_label, "layerFilter_label");
            this.layerFilter_label.Name = "layerFilter_label";
            // 
            // sheet_label
            // 
            resources.ApplyResources(this.sheet_label, "sheet_label");
            this.sheet_label.Name = "sheet_label";
            // 
            // drawingDataSetup_groupBox
            // 
            resources.ApplyResources(this.drawingDataSetup_groupBox, "drawingDataSetup_groupBox");
            this.drawingDataSetup_groupBox.Controls.Add(this.selectLayers_button);
            this.drawingDataSetup_groupBox.Controls.Add(this.textField_panel);
            this.drawingDataSetup_groupBox.Controls.Add(this.layerFilter_label);
            this.drawingDataSetup_groupBox.Controls.Add(this.sheet_label);
            this.drawingDataSetup_groupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.drawingDataSetup_groupBox.Name = "drawingDataSetup_groupBox";
            this.drawingDataSetup_groupBox.TabStop = false;
            // 
            // selectLayers_button
            // 
            resources.ApplyResources(this.selectLayers_button, "selectLayers_button");
            this.selectLayers_button.Name = "selectLayers_button";
            this.selectLayers_button.Click += new System.EventHandler(this.selectLayers_button_Click);
            // 
            // textField_panel
            // 
            this.textField_panel.Controls.Add(this.sheet_comboBox);
            this.textField_panel.Controls.Add(this.layers_textBox);
            resources.ApplyResources(this.textField_panel, "textField_panel");
            this.textField_panel.Name = "textField_panel";
            // 
            // sheet_comboBox
            // 
            resources.ApplyResources(this.sheet_comboBox, "sheet_comboBox");
            this.sheet_comboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.errorProvider.SetIconAlignment(this.sheet_comboBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("sheet_comboBox.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.sheet_comboBox, ((int)(resources.GetObject("sheet_comboBox.IconPadding"))));
            this.sheet_comboBox.Name = "sheet_comboBox";
            this.sheet_comboBox.SelectionChangeCommitted += new System.EventHandler(this.sheet_comboBox_SelectionChangeCommitted);
            // 
            // layers_textBox
            // 
            resources.ApplyResources(this.layers_textBox, "layers_textBox");
            this.layers_textBox.HideSelection = false;
            this.errorProvider.SetIconAlignment(this.layers_textBox, ((System.Windows.Forms.ErrorIconAlignment)(resources.GetObject("layers_textBox.IconAlignment"))));
            this.errorProvider.SetIconPadding(this.layers_textBox, ((int)(resources.GetObject("layers_textBox.IconPadding"))));
            this.layers_textBox.Name = "layers_textBox";
            this.layers_textBox.ReadOnly = true;
            // 
            // scaleRange_groupBox
            // 
            resources.ApplyResources(this.scaleRange_groupBox, "scaleRange_groupBox");
            this.scaleRange_groupBox.Controls.Add(this.infinityComboBoxScaleRangeTo);
            this.scaleRange_groupBox.Controls.Add(this.scaleRangeTo_label);
            this.scaleRange_groupBox.Controls.Add(this.scaleRangeFrom_textBox);
            this.scaleRange_groupBox.Controls.Add(this.scaleRangeFrom_label);
            // 
            // infinityComboBoxScaleRangeTo
            // 
            resources.ApplyResources(this.infinityComboBoxScaleRangeTo, "infinityComboBoxScaleRangeTo");
            this.infinityComboBoxScaleRangeTo.Leave += new System.EventHandler(this.infinityComboBoxScaleRangeTo_Leave);
            this.infinityComboBoxScaleRangeTo.Enter += new System.EventHandler(this.infinityComboBoxScaleRangeTo_Enter);
            this.infinityComboBoxScaleRangeTo.ValueChanged += new System.EventHandler(this.ToValueChanged);
            // 
            // scaleRangeTo_label
            // 
            resources.ApplyResources(this.scaleRangeTo_label, "scaleRangeTo_label");
            // 
            // scaleRangeFrom_textBox
            // 
            resources.ApplyResources(this.scaleRangeFrom_textBox, "scaleRangeFrom_textBox");
            // 
            // scaleRangeFrom_label
            // 
            resources.ApplyResources(this.scaleRangeFrom_label, "scaleRangeFrom_label");
            // 
            // errorProvider
            // 
            resources.ApplyResources(this.errorProvider, "errorProvider");
            this.errorProvider.ContainerControl = this;
            // 
            // DrawingDataSetupEditor
            // 
            this.Controls.Add(this.scaleRange_groupBox);
            this.Controls.Add(this.drawingDataSetup_groupBox);
            resources.ApplyResources(this, "$this");
            this.Resize += new System.EventHandler(this.DrawingDataSetupEditor_Resize);
            this.drawingDataSetup_groupBox.ResumeLayout(false);
            this.textField_panel.ResumeLayout(false);
            this.textField_panel.PerformLayout();
            this.scaleRange_groupBox.ResumeLayout(false);
            this.scaleRange_groupBox.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Fits the text panel to the group box minus the right margin, capped at the maximum
        /// width, then places the browse button the set spacing to its right. For example, a group
        /// width of 400, a margin of 10 and a panel X of 100 give a width of 290 unless the maximum
        /// is smaller.
        /// </summary>
        private void DrawingDataSetupEditor_Resize(object sender, EventArgs e)
        {
            int textFieldWidth = drawingDataSetup_groupBox.Width - MisaLorStudio.TextFieldRightMargin -
                                   this.textField_panel.Location.X;
            if (textFieldWidth > MisaLorStudio.MaxTextFieldWidth)
            {
                textFieldWidth = MisaLorStudio.MaxTextFieldWidth;
            }
            this.textField_panel.Width = textFieldWidth;

            this.selectLayers_button.Location = new Point(this.textField_panel.Location.X + textField_panel.Width +
                                   MisaLorStudio.BrowseButtonSpacing, this.selectLayers_button.Location.Y);
        }

        /// <summary>
        /// The combo is a drop-down list, so its text comes only from a chosen item.
        /// </summary>
        private void sheet_comboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            string newSheet = "";
            // Only do this if we have actually selected the value in the combobox, not just
            // typed it in.
            if (this.sheet_comboBox.Text.Length > 0)
            {
                newSheet = drawingSections[sheet_comboBox.SelectedIndex].Name;
            }

            // Does not assign the sheet directly; it queues a command only when the name actually
            // differs.
            if (DrawingLayer.Sheet != newSheet)
            {
                CommandHandler.FindCommandHandler(this).AddCommand(
                    new SetPropertyCommand(
                        this.DrawingLayer,
                        PROP_SHEET,
                        newSheet,
                        LocalizedStrings.GetString("DrawingLayerDefinition.SheetChange")));
            }
        }

        /// <summary>
        /// Each of the four handled property names causes a full refresh; other property names and
        /// other sources are ignored.
        /// </summary>
        private void drawingLayer_ModelChanged(object source, EventArgs e)
        {
            if (source is DrawingLayerDefinition && e is PropertyChangedEventArgs)
            {
                PropertyChangedEventArgs p = e as PropertyChangedEventArgs;

                switch (p.PropertyName)
                {
                    case DrawingDataSetupEditor.PROP_MINSCALE:
                    case DrawingDataSetupEditor.PROP_MAXSCALE:
                    case DrawingDataSetupEditor.PROP_SHEET:
                        this.UpdateProperties();
                        break;
                    case DrawingDataSetupEditor.PROP_LAYERFILTER:
                        this.UpdateProperties();
                        break;
                }
            }
        }

        /// <summary>
        /// Opens the layer picker for the layer's current sheet and turns a changed selection into
        /// a layer-filter command; any exception raised on the way is shown to the user in a
        /// message box instead of being thrown further.
        /// </summary>
        private void selectLayers_button_Click(object sender, EventArgs e)
        {
            try
            {
                SelectLayersDialog selDialog = new SelectLayersDialog();
                ListView.ListViewItemCollection listViewItems = selDialog.GetListViewItems();

                // The layer list comes from the layer's Sheet property, not from the combo
                // selection.
                InitializeSelectLayersDialogListView(
                    listViewItems,
                    drawingSourceInfo.GetDrawingLayers(DrawingLayer.Sheet),
                    DrawingLayer.LayerFilter);

                DialogResult result = FormsUtilities.SetupDialog(selDialog);

                if (result == DialogResult.OK)
                {
                    string layersList = selDialog.GetLayersList();
                    // An unchanged filter string adds no command.
                    if (layersList != DrawingLayer.LayerFilter)
                    {
                        CommandHandler.FindCommandHandler(this).AddCommand(
                            new SetPropertyCommand(
                                this.DrawingLayer,
                                PROP_LAYERFILTER,
                                layersList,
                                LocalizedStrings.GetString("DrawingLayerDefinition.LayerFilterChange")));
                    }
                }
            }
            catch (Exception ex)
            {
                FormsUtilities.AssertDialogOwner(this);
                MessageBox.Show(this, ex.Message, Application.ProductName);
            }
        }

        /// <summary>
        /// Fills the dialog's list with the sheet's layers and checks those named in the
        /// comma-separated filter.
        /// </summary>
        private void InitializeSelectLayersDialogListView(ListView.ListViewItemCollection listViewItems, string[] layers, string layerFilter)
        {
            listViewItems.Clear();

            // If the layers parameter is non-null, add each member of the array
            // into the returned list.
            if (layers != null)
            {
                foreach (string layer in layers)
                {
                    listViewItems.Add(layer);
                }
            }

            // Now, parse out the layer filter string, and check the items that match
            // the list items in the layerFilter.
            string[] filter = layerFilter.Split(',');

            // Matching is exact and case-sensitive, with tokens not trimmed, so the filter "A, B"
            // checks item "A" but not "B".
            foreach (ListViewItem item in listViewItems)
            {
                foreach (string token in filter)
                {
                    if (item.Text == token)
                    {
                        item.Checked = true;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Marks the layers textbox when any filter token names no layer of the current sheet.
        /// </summary>
        private void ValidateLayerFilter()
        {
            // If we are updating the LayerEditor, such as when switching between
            // resources, then the DrawingLayer object might not have been updated
            // yet.  In such scenarios, we want to skip the validation step, since
            // the drawing information will have been DIFFERENT from the information
            // in the DrawingLayer object, so any layers we are displaying will be
            // not be valid with respect to the next Drawing Layer object that gets
            // set on this page.
            if (this.DrawingLayer != null)
            {
                // Validates only when the layer names a sheet and that sheet is the selected combo
                // item.
                if (this.DrawingLayer.Sheet != string.Empty &&
                    this.sheet_comboBox.SelectedIndex >= 0 &&
                    this.DrawingLayer.Sheet == this.drawingSections[this.sheet_comboBox.SelectedIndex].Name)
                {
                    bool valid = false;
                    // An empty filter means every layer and is always valid.
                    if (this.DrawingLayer.LayerFilter == string.Empty)
                    {
                        valid = true;
                    }
                    else
                    {
                        string[] layers = drawingSourceInfo.GetDrawingLayers(this.DrawingLayer.Sheet);
                        string[] filter = this.DrawingLayer.LayerFilter.Split(',');

                        foreach (string filterToken in filter)
                        {
                            foreach (string layer in layers)
                            {
                                // The assignment inside the condition resets valid on each
                                // comparison, so a token counts as valid only if some layer equals
                                // it. With layers {A, B} and filter "A,C", A passes, C fails and
                                // the outer loop stops; an empty layer list leaves valid false.
                                if (valid = (filterToken == layer))
                                {
                                    break;
                                }
                            }

                            if (!valid)
                            {
                                break;
                            }
                        }
                    }

                    if (valid)
                    {
                        // Go ahead and clear the error signaling that the layer
                        // filter was valid.
                        errorProvider.SetError(this.layers_textBox, null);
                    }
                    else
                    {
                        // Present a red x indicating that the current layers in the layer
                        // filter are not present on the current sheet.
                        errorProvider.SetError(this.layers_textBox, LocalizedStrings.GetString(
                                "DrawingDataSetupEditor.LayerFilterError"));
                    }
                }
            }
        }

        /// <summary>
        /// Focus entering the maximum-scale combo counts as editing.
        /// </summary>
        private void infinityComboBoxScaleRangeTo_Enter(object sender, EventArgs e)
        {
            this.editingScaleRangeTo = true;
        }

        /// <summary>
        /// Leaving the combo ends the editing state.
        /// </summary>
        private void infinityComboBoxScaleRangeTo_Leave(object sender, EventArgs e)
        {
            this.editingScaleRangeTo = false;
        }

        /// <summary>
        /// Lets the owner ask whether the maximum-scale combo still has focus before it commits or
        /// switches resources.
        /// </summary>
        public bool IsEditingItem
        {
            get { return this.editingScaleRangeTo; }
        }

        /// <summary>
        /// Looked up again on each access through FindLayerEditor rather than stored.
        /// </summary>
        private LayerEditor LayerEditor
        {
            get { return LayerEditor.FindLayerEditor(this); }
        }
    }
}

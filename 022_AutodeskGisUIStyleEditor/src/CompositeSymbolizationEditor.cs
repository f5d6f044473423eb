/*
 * Lets the user edit the symbol instances of one composite symbolization. A list editor on the
 * left picks an instance, an instance editor beside it edits that instance, and a top panel sets
 * the size context and length unit. SetContents binds a symbolization: it seeds the unit once,
 * sets the radio buttons from the first instance and pushes that size context onto every instance.
 * The unit lives in a static field, so every editor in the process shares it, and each editor
 * reloads it into its combo box when it becomes visible. Once wired, list selection changes are
 * forwarded to the instance editor.
 */
using System;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// Edits the symbol instances of one composite symbolization: the list of instances, the
    /// selected instance, and the size context and units that all its instances share. The
    /// theming counterpart is ThemingCompositeSymbolizationEditor.
    /// </summary>
    internal class CompositeSymbolizationEditor : UserControl
    {
        private CompositeSymbolization symbolization;
        /// <summary>
        /// Records that SelectionChanged was subscribed, so SetContents subscribes at most once and
        /// Dispose unsubscribes only in that case.
        /// </summary>
        private bool eventsWired = false;

        // units are maintained across edits as long as the user has the editor open
        private static LengthUnit units;
        /// <summary>
        /// Static, so the context's default unit is applied only on the first SetContents call made
        /// on any editor of this class.
        /// </summary>
        private static bool unitsInitialized = false;

        private Panel panelUnitsAndSizeContext;
        private Label labelSizeContext;
        private RadioButton radioButtonDevice;
        private RadioButton radioButtonMap;
        private Label labelUnits;
        private UnitComboBox unitComboBox;
        private SymbolInstanceCollectionEditor symbolInstanceCollectionEditor;
        private Panel panelSymbolEditor;
        private SymbolInstanceEditor symbolInstanceEditor;

        public CompositeSymbolizationEditor()
        {
            InitializeComponent();
            this.symbolInstanceEditor.SetOwningPanel(panelSymbolEditor);
            // Both start in device units, matching radioButtonDevice, which InitializeComponent
            // checks by default.
            this.symbolInstanceCollectionEditor.SizeContext = SizeContext.DeviceUnits;
            this.unitComboBox.SizeContext = SizeContext.DeviceUnits;
        }

        /// <summary>
        /// Shows the instances of the symbolization, of the kind given by symbolsToDisplay.
        /// </summary>
        public void SetContents(IStyleEditorContext context, GeometryContextType geometry,
            CompositeSymbolization symbolization, SymbolizationType symbolsToDisplay)
        {
            this.symbolization = symbolization;

            // The first call seeds the shared units from the context's default for its geometry;
            // later calls keep the user's last choice.
            if (!unitsInitialized)
            {
                units = context.GetDefaultUnits(geometry);
                unitsInitialized = true;
            }

            // The sizing mode is read from the first instance; no instances means device units.
            SymbolInstanceCollection instances = symbolization.SymbolInstances;
            if (instances.Count == 0 || instances[0].SizeContext == SizeContext.DeviceUnits)
            {
                this.radioButtonDevice.Checked = true;
            }
            else
            {
                this.radioButtonMap.Checked = true;
            }
            // Called directly because setting Checked to the value it already has raises no
            // CheckedChanged; this way the child editors and every instance get the context in
            // either case.
            this.radioButtonSizeContext_CheckedChanged(null, EventArgs.Empty);

            this.symbolInstanceCollectionEditor.SetContents(context, geometry, instances, symbolsToDisplay);
            this.symbolInstanceEditor.SetContents(context, geometry, symbolsToDisplay);
            // The instance editor starts on whatever the list editor selects after loading the
            // instances.
            this.symbolInstanceEditor.Instance = this.symbolInstanceCollectionEditor.SelectedInstance;

            if (!eventsWired && context != null)
            {
                this.symbolInstanceCollectionEditor.SelectionChanged += new EventHandler(symbolInstanceCollectionEditor_SelectionChanged);
                this.eventsWired = true;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // The shared unit may have been changed by another editor in the meantime.
            if (Visible)
            {
                this.unitComboBox.SelectedItem = units;
            }
        }

        private void radioButtonSizeContext_CheckedChanged(object sender, EventArgs e)
        {
            // When the choice changes, both radio buttons raise CheckedChanged, one for unchecking
            // and one for checking; both calls read radioButtonDevice, so the second repeats the
            // first.
            SizeContext newContext = radioButtonDevice.Checked ? SizeContext.DeviceUnits : SizeContext.MapUnits;
            this.unitComboBox.SizeContext = newContext;
            this.symbolInstanceCollectionEditor.SizeContext = newContext;

            // All instances of the symbolization share one size context.
            if (this.symbolization != null)
            {
                // Before the first SetContents call the symbolization is null, and only the combo
                // box and the list editor change.
                foreach (SymbolInstance instance in this.symbolization.SymbolInstances)
                {
                    instance.SizeContext = newContext;
                }
            }
        }

        private void unitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Writing the static field keeps this choice for other editors and for later
            // SetContents calls.
            units = this.unitComboBox.SelectedItem;
            this.symbolInstanceEditor.Unit = this.unitComboBox.SelectedItem;
        }

        private void symbolInstanceCollectionEditor_SelectionChanged(object sender, EventArgs e)
        {
            this.symbolInstanceEditor.Instance = this.symbolInstanceCollectionEditor.SelectedInstance;
        }

        protected override void Dispose(bool disposing)
        {
            if (eventsWired)
            {
                // A new delegate for the same method and target compares equal, so this removes
                // the handler added in SetContents.
                this.symbolInstanceCollectionEditor.SelectionChanged -= new EventHandler(symbolInstanceCollectionEditor_SelectionChanged);
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.panelUnitsAndSizeContext = new Panel();
            this.labelSizeContext = new Label();
            this.radioButtonDevice = new RadioButton();
            this.radioButtonMap = new RadioButton();
            this.labelUnits = new Label();
            this.unitComboBox = new UnitComboBox();
            this.symbolInstanceCollectionEditor = new SymbolInstanceCollectionEditor();
            this.panelSymbolEditor = new Panel();
            this.symbolInstanceEditor = new SymbolInstanceEditor();
            this.panelUnitsAndSizeContext.SuspendLayout();
            this.panelSymbolEditor.SuspendLayout();
            this.SuspendLayout();

            this.labelSizeContext.AutoSize = true;
            this.labelSizeContext.Location = new System.Drawing.Point(3, 8);
            this.labelSizeContext.Text = LocalizedStrings.GetString("CompositeSymbolizationEditor.SizeContext");
            this.radioButtonDevice.AutoSize = true;
            this.radioButtonDevice.Checked = true;
            this.radioButtonDevice.Location = new System.Drawing.Point(100, 6);
            this.radioButtonDevice.Text = LocalizedStrings.GetString("CompositeSymbolizationEditor.DeviceUnits");
            this.radioButtonDevice.CheckedChanged += new EventHandler(this.radioButtonSizeContext_CheckedChanged);
            this.radioButtonMap.AutoSize = true;
            this.radioButtonMap.Location = new System.Drawing.Point(220, 6);
            this.radioButtonMap.Text = LocalizedStrings.GetString("CompositeSymbolizationEditor.MapUnits");
            this.radioButtonMap.CheckedChanged += new EventHandler(this.radioButtonSizeContext_CheckedChanged);
            this.labelUnits.AutoSize = true;
            this.labelUnits.Location = new System.Drawing.Point(3, 36);
            this.labelUnits.Text = LocalizedStrings.GetString("CompositeSymbolizationEditor.Units");
            this.unitComboBox.Location = new System.Drawing.Point(100, 32);
            this.unitComboBox.Size = new System.Drawing.Size(122, 21);
            this.unitComboBox.SelectedItem = default(LengthUnit);
            this.unitComboBox.SelectedIndexChanged += new EventHandler(this.unitComboBox_SelectedIndexChanged);
            this.panelUnitsAndSizeContext.Controls.Add(this.labelSizeContext);
            this.panelUnitsAndSizeContext.Controls.Add(this.radioButtonDevice);
            this.panelUnitsAndSizeContext.Controls.Add(this.radioButtonMap);
            this.panelUnitsAndSizeContext.Controls.Add(this.labelUnits);
            this.panelUnitsAndSizeContext.Controls.Add(this.unitComboBox);
            this.panelUnitsAndSizeContext.Dock = DockStyle.Top;
            this.panelUnitsAndSizeContext.Height = 60;

            this.symbolInstanceCollectionEditor.Dock = DockStyle.Left;
            this.symbolInstanceCollectionEditor.MinimumSize = new System.Drawing.Size(280, 4);
            this.symbolInstanceCollectionEditor.Width = 280;

            this.symbolInstanceEditor.Dock = DockStyle.Top;
            this.symbolInstanceEditor.MinimumSize = new System.Drawing.Size(340, 0);
            this.panelSymbolEditor.Controls.Add(this.symbolInstanceEditor);
            this.panelSymbolEditor.Dock = DockStyle.Fill;

            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.Controls.Add(this.panelSymbolEditor);
            this.Controls.Add(this.symbolInstanceCollectionEditor);
            this.Controls.Add(this.panelUnitsAndSizeContext);
            this.MinimumSize = new System.Drawing.Size(500, 0);
            this.Name = "CompositeSymbolizationEditor";
            this.panelUnitsAndSizeContext.ResumeLayout(false);
            this.panelUnitsAndSizeContext.PerformLayout();
            this.panelSymbolEditor.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

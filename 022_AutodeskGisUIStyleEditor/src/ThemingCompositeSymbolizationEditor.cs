/*
 * Edits the composite symbolization of a theming type style through a size-context radio pair, a
 * unit combo box, a collection editor over the first rule's symbol instances, and an instance
 * editor. SetContents stores the style, picks the size context from the first instance, fills both
 * child editors and pairs the selected instance with its counterpart in the last rule. Later
 * selection changes repeat that pairing, and radio changes rewrite the size context of every
 * instance in place. The chosen unit lives in a static field, so it is shared by every instance of
 * this editor and put back into the combo box whenever the control becomes visible.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;

namespace Autodesk.Gis.UI.StyleEditor
{
    internal partial class ThemingCompositeSymbolizationEditor : UserControl
    {
        /// <summary>
        /// Style being edited; the radio handler changes its symbol instances in place, so it must
        /// be set before that handler runs.
        /// </summary>
        CompositeTypeStyle typeStyle;
        /// <summary>
        /// Keeps repeated SetContents calls from adding SelectionChanged more than once, and tells
        /// Dispose whether to remove it.
        /// </summary>
        bool eventsWired = false;

        // units are maintained across edits as long as the user has the editor open
        static LengthUnit units;
        /// <summary>
        /// Static, so only the first SetContents of any editor seeds units from the context
        /// defaults; later calls keep the user's last choice.
        /// </summary>
        static bool unitsInitialized = false;

        /// <summary>
        /// Creates a new instance of the ThemingCompositeSymbolizationEditor
        /// </summary>
        public ThemingCompositeSymbolizationEditor()
        {
            InitializeComponent();
            this.symbolInstanceEditor.SetOwningPanel(panelSymbolEditor);
            // Device units match radioButtonDevice, which the designer checks by default.
            this.symbolInstanceCollectionEditor.SizeContext = SizeContext.DeviceUnits;
            this.unitComboBox.SizeContext = SizeContext.DeviceUnits;
            this.unitComboBox.AutoScaleMode = AutoScaleMode.Dpi;
            // Scales the designed 122 by 21 size by the DPI factor; at 1.5 it becomes 183 by 31,
            // as 31.5 is truncated.
            this.unitComboBox.Size = new System.Drawing.Size((int)((122) * Autodesk.Gis.Map.HiPPI.HiDpi.GetDpiScalingValue()), (int)((21) * Autodesk.Gis.Map.HiPPI.HiDpi.GetDpiScalingValue()));
        }

        /// <summary>
        /// Initialize the composite symbolization editor
        /// </summary>
        /// <param name="context">The current editor context</param>
        /// <param name="typeStyle">The type style to initialize the editor with</param>
        public void SetContents(IStyleEditorContext context, GeometryContextType geometry,
            CompositeTypeStyle typeStyle, SymbolizationType symbolsToDisplay, List<ColorPalette> palettes)
        {
            this.typeStyle = typeStyle;

            if (!unitsInitialized)
            {
                units = context.GetDefaultUnits(geometry);
                unitsInitialized = true;
            }

            // Only the first instance of the first rule decides the context, and an empty list
            // counts as device units. If the chosen button is already checked no CheckedChanged is
            // raised, which is why the handler is then called directly.
            if (typeStyle.CompositeRules[0].CompositeSymbolization.SymbolInstances.Count == 0 ||
                typeStyle.CompositeRules[0].CompositeSymbolization.SymbolInstances[0].SizeContext == SizeContext.DeviceUnits)
            {
                this.radioButtonDevice.Checked = true;
            }
            else
            {
                this.radioButtonMap.Checked = true;
            }

            //Now that we've chosen our unit menu
            this.radioButtonSizeContext_CheckedChanged(null, EventArgs.Empty);

            this.symbolInstanceCollectionEditor.SetContents(context, geometry, 
                                                            this.typeStyle, 
                                                            symbolsToDisplay);

            this.symbolInstanceEditor.SetContents(context, geometry, typeStyle, 
                                                  symbolsToDisplay, palettes);
            {
                // The selection comes from the first rule; the instance at the same index in the
                // last rule is its partner. With one rule both are the same object, and an index
                // of -1 leaves the partner null.
                SymbolInstance basecomposite = this.symbolInstanceCollectionEditor.SelectedInstance;
                int index = this.typeStyle.CompositeRules[0].CompositeSymbolization.SymbolInstances.IndexOf(basecomposite);
                int count = this.typeStyle.CompositeRules.Count;
                SymbolInstance instance = null;
                // this could be -1 if there are no composite symbol instances
                if (index >= 0)
                {
                    instance = this.typeStyle.CompositeRules[(count - 1)].CompositeSymbolization.SymbolInstances[index]; //Last rule
                }
                this.symbolInstanceEditor.SetInstances(basecomposite, instance);
            }

            //Wire the event after creating the collection!
            if (!eventsWired && context != null)
            {
                this.symbolInstanceCollectionEditor.SelectionChanged += new EventHandler(symbolInstanceCollectionEditor_SelectionChanged);
                this.eventsWired = true;
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            // update the combobox every time the dialog is made visible (so when unit symbol
            // dialogs are opened repeatedly)
            if (Visible)
            {
                // Restores the shared unit each time the editor is reopened.
                this.unitComboBox.SelectedItem = units;
            }
        }

        void radioButtonSizeContext_CheckedChanged(object sender, EventArgs e)
        {
            SizeContext newContext;
            if (radioButtonDevice.Checked)
            {
                newContext = SizeContext.DeviceUnits;
            }
            else
            {
                newContext = SizeContext.MapUnits;
            }
            this.unitComboBox.SizeContext = newContext;
            this.symbolInstanceCollectionEditor.SizeContext = newContext;

            // Every instance of every rule gets the same context, so the rules stay consistent
            // with the radio choice.
            foreach (CompositeRule rule in this.typeStyle.CompositeRules)
            {

                foreach (SymbolInstance inst in rule.CompositeSymbolization.SymbolInstances)
                {
                    inst.SizeContext = newContext;
                }
            }
        }

        void unitComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Saved in the static field so the next opening of any editor shows this unit.
            units = this.unitComboBox.SelectedItem;
            this.symbolInstanceEditor.Unit = this.unitComboBox.SelectedItem;
        }

        void symbolInstanceCollectionEditor_SelectionChanged(object sender, EventArgs e)
        {
            SymbolInstance basecomposite = this.symbolInstanceCollectionEditor.SelectedInstance;
            // Same pairing as in SetContents: index in the first rule, object taken from the last
            // rule.
            int index = this.typeStyle.CompositeRules[0].CompositeSymbolization.SymbolInstances.IndexOf(basecomposite);
            int count = this.typeStyle.CompositeRules.Count;
            SymbolInstance instance = null;
            if (index >= 0)
            {
                instance = this.typeStyle.CompositeRules[(count - 1)].CompositeSymbolization.SymbolInstances[index]; //Last rule
            }
            this.symbolInstanceEditor.SetInstances(basecomposite, instance);
        }

        protected override void Dispose(bool disposing)
        {
            if (eventsWired)
            {
                // A new delegate for the same method and target compares equal, so this removes
                // the handler added in SetContents.
                this.symbolInstanceCollectionEditor.SelectionChanged -= new EventHandler(symbolInstanceCollectionEditor_SelectionChanged);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}

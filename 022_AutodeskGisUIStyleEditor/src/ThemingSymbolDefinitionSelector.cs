/*
 * Lets the user pick the symbol for a theming rule and writes the choice into a SymbolInstance.
 * SetContents fills the combo box with standard symbols chosen by symbolization type and geometry.
 * The Instance setter then binds the instance and selects its current symbol. A combo box
 * selection or a Load dialog result sets one of three sources on the instance (simple definition,
 * compound definition or resource id) and clears the other two. SetContents must run before the
 * Load button is used, because the dialog and the symbol lookup use the stored context.
 */
using System;
using System.Text;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.Utility;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.UI;
using Autodesk.Gis.Forms;
using Autodesk.Gis.Map.HiPPI;


namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// Summary description for ThemingSymbolDefinitionSelector.
    /// </summary>
    internal class ThemingSymbolDefinitionSelector : UserControl
    {
        /// <summary>
        /// Designer container; disposed in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label;
        private Button buttonLoad;
        private SymbolComboBox symbolComboBox;

        /// <summary>
        /// Stored by SetContents and used later by the Load button for the picker and for resolving
        /// resource ids into definitions.
        /// </summary>
        private IStyleEditorContext context;
        private GeometryContextType geometry;
        /// <summary>
        /// Together with geometry, decides which standard list fills the combo box and whether
        /// label handling applies.
        /// </summary>
        private SymbolizationType symbolsToDisplay;
        /// <summary>
        /// The object edited in place; every selection change or load result mutates it directly.
        /// </summary>
        private SymbolInstance instance;

        /// <summary>
        /// Created on the first Load click and reused for later clicks; SetContents is called on it
        /// again each time.
        /// </summary>
        private SymbolPicker picker;

        //True if a symbol is loaded
        public bool IsSymbolLoaded
        {
            // Set to true after the picker returns OK; nothing here sets it back to false.
            get;
            set;
        }

        /// <summary>
        /// Default constructor for the ThemingSymbolDefinitionSelector control.
        /// </summary>
        public ThemingSymbolDefinitionSelector()
        {
            // This call is required by the Windows.Forms Form Designer.
            InitializeComponent();

            //using a percentage of a known good resolution is sometimes better
            buttonLoad.Location = new System.Drawing.Point((int)(300 * HiDpi.GetDpiScalingValue()), (int)(6 * HiDpi.GetDpiScalingValue()));
            // Offsets from a 96 DPI layout are multiplied by the scaling value and truncated, e.g.
            // at 1.5 the button is 84 by 31 (21 * 1.5 = 31.5 truncates to 31).
            buttonLoad.Size = new System.Drawing.Size((int)(56 * HiDpi.GetDpiScalingValue()), (int)(21 * HiDpi.GetDpiScalingValue()));

            // At scale 1 the combo box spans x 158 to 280, leaving room before the button at x
            // 300.
            symbolComboBox.Location = new System.Drawing.Point((int)(158 * HiDpi.GetDpiScalingValue()), (int)(0 * HiDpi.GetDpiScalingValue()));
            symbolComboBox.Size = new System.Drawing.Size((int)(122 * HiDpi.GetDpiScalingValue()), (int)(32 * HiDpi.GetDpiScalingValue()));

            this.Size = new System.Drawing.Size((int)(465 * HiDpi.GetDpiScalingValue()), (int)(32 * HiDpi.GetDpiScalingValue()));
        }

        /// <summary>
        /// Clears and refills the combo box on each call, so earlier entries, including ones added
        /// from an instance, are dropped.
        /// </summary>
        public void SetContents(IStyleEditorContext context, GeometryContextType geometry, SymbolizationType symbolsToDisplay)
        {
            this.context = context;
            symbolComboBox.StylePreviewContext = context.StylePreviewContext;
            // Both label types switch the combo box into label mode; plain symbols do not.
            symbolComboBox.LabelMode = (symbolsToDisplay == SymbolizationType.SymbolLabel || symbolsToDisplay == SymbolizationType.TextLabel);

            this.geometry = geometry;
            this.symbolsToDisplay = symbolsToDisplay;

            // Suspended while items are cleared and re-added, and resumed after all branches
            // finish.
            symbolComboBox.SuspendLayout();
            symbolComboBox.Clear();

            if (this.symbolsToDisplay == SymbolizationType.TextLabel)
            {
                label.Text = LocalizedStrings.GetString("SymbolDefinitionSelector.TextLabel");
                foreach (SymbolDefinitionBase symbol in StandardSymbols.TextLabelSymbols)
                {
                    // Usage is added to a clone, not to the entry held in StandardSymbols; the
                    // third argument is true here for text labels and false in the symbol-label
                    // branch.
                    SymbolDefinitionBase clonedSymbol = symbol.Clone() as SymbolDefinitionBase;
                    DefaultSymbolizations.AddUsageForLabels(clonedSymbol, this.geometry, true);
                    symbolComboBox.FindOrAddSymbol(clonedSymbol);
                }
            }
            else if (this.symbolsToDisplay == SymbolizationType.SymbolLabel)
            {
                label.Text = LocalizedStrings.GetString("SymbolDefinitionSelector.SymbolLabel");
                foreach (SymbolDefinitionBase symbol in StandardSymbols.SymbolLabelSymbols)
                {
                    SymbolDefinitionBase clonedSymbol = symbol.Clone() as SymbolDefinitionBase;
                    DefaultSymbolizations.AddUsageForLabels(clonedSymbol, this.geometry, false);
                    symbolComboBox.FindOrAddSymbol(clonedSymbol);
                }
            }
            else
            {
                if (this.geometry == GeometryContextType.Point)
                {
                    label.Text = LocalizedStrings.GetString("SymbolDefinitionSelector.Symbol");
                    // Adds every point symbol except the last two in the list; with 10 entries,
                    // indices 0 through 7 are added.
                    for (int i = 0; i < StandardSymbols.PointSymbols.Count - 2; ++i)
                    {
                        symbolComboBox.FindOrAddSymbol(StandardSymbols.PointSymbols[i]);
                    }
                }
                else if (this.geometry == GeometryContextType.Line)
                {
                    label.Text = LocalizedStrings.GetString("SymbolDefinitionSelector.LinePattern");
                    foreach (SymbolDefinitionBase symbol in StandardSymbols.LineSymbols)
                    {
                        // Line and area symbols are added without cloning or usage changes, so the
                        // combo box holds the StandardSymbols objects themselves.
                        symbolComboBox.FindOrAddSymbol(symbol);
                    }
                }
                else
                {
                    label.Text = LocalizedStrings.GetString("SymbolDefinitionSelector.FillPattern");
                    foreach (SymbolDefinitionBase symbol in StandardSymbols.AreaSymbols)
                    {
                        symbolComboBox.FindOrAddSymbol(symbol);
                    }
                }
            }
            symbolComboBox.ResumeLayout();
        }

        /// <summary>
        /// Write-only. A null value is stored, but the selection is left unchanged. Otherwise the
        /// combo box selects the index from AddSymbolToDropdown, which can raise
        /// SelectedIndexChanged and write the same symbol back into the instance.
        /// </summary>
        public SymbolInstance Instance
        {
            set
            {
                instance = value;
                if (null != instance)
                {
                    symbolComboBox.SelectedIndex = AddSymbolToDropdown();
                }
            }
        }

        /// <summary>
        /// The type of the selected item decides which source the instance keeps. Each branch
        /// clears the other two sources so the instance refers to one source only. Nothing happens
        /// for text labels or before an instance is set.
        /// </summary>
        private void symbolComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            //currently text labels don't use symbols
            if (this.symbolsToDisplay != SymbolizationType.TextLabel && null != instance)
            {
                Object obj = symbolComboBox.SelectedItem;
                if (obj is SimpleSymbolDefinition)
                {
                    //replace the external reference
                    if (null != instance.CompoundSymbolDefinition)
                    {
                        instance.CompoundSymbolDefinition = null;
                    }
                    // An empty ResourceId is what the code uses for "no external reference".
                    if (instance.ResourceId != "")
                    {
                        instance.ResourceId = "";
                    }
                    instance.SimpleSymbolDefinition = obj as SimpleSymbolDefinition;
                }
                else if (obj is CompoundSymbolDefinition)
                {
                    //replace the external reference
                    if (null != instance.SimpleSymbolDefinition)
                    {
                        instance.SimpleSymbolDefinition = null;
                    }
                    if (instance.ResourceId != "")
                    {
                        instance.ResourceId = "";
                    }
                    instance.CompoundSymbolDefinition = obj as CompoundSymbolDefinition;
                }
                else if (obj is String) //String implies symbol is selected from doc list
                {
                    //replace the symbol definition
                    if (null != instance.SimpleSymbolDefinition)
                    {
                        instance.SimpleSymbolDefinition = null;
                    }
                    if (null != instance.CompoundSymbolDefinition)
                    {
                        instance.CompoundSymbolDefinition = null;
                    }
                    // String items in the combo box are resource ids, as added by
                    // AddSymbolToDropdown from an instance's ResourceId.
                    instance.ResourceId = obj as String;
                }
            }
        }

        private void buttonLoad_Click(object sender, EventArgs e)
        {
            if (null == picker)
            {
                picker = new SymbolPicker();
            }
            // The picker is reconfigured on every click so it reflects the current context,
            // geometry and label mode.
            picker.SetContents(context, geometry,
                (symbolsToDisplay == SymbolizationType.SymbolLabel || symbolsToDisplay == SymbolizationType.TextLabel));

            // Preselects the instance's current reference in the picker when it has one.
            if (instance.ResourceId != "")
            {
                picker.ResourceName = instance.ResourceId;
            }

            if (DialogResult.OK == picker.ShowDialog())
            {
                IsSymbolLoaded = true;
                // As a reference, only the resource id is kept. Otherwise the definition is
                // resolved from the resource id and embedded in the instance, and the reference is
                // cleared.
                if (picker.AddAsReference)
                {
                    instance.ResourceId = picker.ResourceName;
                    instance.SimpleSymbolDefinition = null;
                    instance.CompoundSymbolDefinition = null;
                }
                else
                {
                    SymbolDefinitionBase symbol = Utility.SymbolizationHelper.GetSymbolFromResourceId(context.UtilityContext, picker.ResourceName);
                    if (symbolsToDisplay == SymbolizationType.SymbolLabel || symbolsToDisplay == SymbolizationType.TextLabel)
                    {
                        // Loaded label symbols get their label usage added through the
                        // non-standard path; the flag is true only for text labels.
                        DefaultSymbolizations.AddUsageForNonStandardLabels(symbol, geometry, symbolsToDisplay == SymbolizationType.TextLabel);
                    }
                    if (symbol is SimpleSymbolDefinition)
                    {
                        instance.SimpleSymbolDefinition = (symbol as SimpleSymbolDefinition);
                        if (null != instance.CompoundSymbolDefinition)
                        {
                            instance.CompoundSymbolDefinition = null;
                        }
                    }
                    else
                    {
                        instance.CompoundSymbolDefinition = (symbol as CompoundSymbolDefinition);
                        if (null != instance.SimpleSymbolDefinition)
                        {
                            instance.SimpleSymbolDefinition = null;
                        }
                    }
                    if (instance.ResourceId != "")
                    {
                        instance.ResourceId = "";
                    }
                }
                // Reselects so the combo box shows the loaded symbol; FindOrAddSymbol adds it
                // first if it is not already listed.
                symbolComboBox.SelectedIndex = AddSymbolToDropdown();
            }
        }

        /// <summary>
        /// Checks the simple definition first, then the compound definition, then a non-empty
        /// resource id, and returns the index FindOrAddSymbol gives for the first one found.
        /// Returns -1 when the instance has none of the three.
        /// </summary>
        private int AddSymbolToDropdown()
        {
            if (null != instance.SimpleSymbolDefinition)
            {
                return symbolComboBox.FindOrAddSymbol(instance.SimpleSymbolDefinition);
            }
            else if (null != instance.CompoundSymbolDefinition)
            {
                return symbolComboBox.FindOrAddSymbol(instance.CompoundSymbolDefinition);
            }
            else if (instance.ResourceId != "")
            {
                return symbolComboBox.FindOrAddSymbol(instance.ResourceId);
            }
            return -1;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal, not from a finalizer
            // path.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemingSymbolDefinitionSelector));
            this.label = new System.Windows.Forms.Label();
            this.buttonLoad = new System.Windows.Forms.Button();
            this.symbolComboBox = new Autodesk.Gis.UI.StyleEditor.SymbolComboBox();
            this.SuspendLayout();
            // 
            // label
            // 
            resources.ApplyResources(this.label, "label");
            this.label.Name = "label";
            // 
            // buttonLoad
            // 
            resources.ApplyResources(this.buttonLoad, "buttonLoad");
            this.buttonLoad.Name = "buttonLoad";
            this.buttonLoad.UseVisualStyleBackColor = true;
            this.buttonLoad.Click += new System.EventHandler(this.buttonLoad_Click);
            // 
            // symbolComboBox
            // 
            resources.ApplyResources(this.symbolComboBox, "symbolComboBox");
            this.symbolComboBox.Name = "symbolComboBox";
            this.symbolComboBox.SelectedItem = null;
            this.symbolComboBox.SelectedIndexChanged += new System.EventHandler(symbolComboBox_SelectedIndexChanged);
            // 
            // ThemingSymbolDefinitionSelector
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.buttonLoad);
            this.Controls.Add(this.symbolComboBox);
            this.Controls.Add(this.label);
            this.Name = "ThemingSymbolDefinitionSelector";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}

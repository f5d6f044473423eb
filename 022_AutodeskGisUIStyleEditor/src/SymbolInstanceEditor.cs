/*
 * A Windows Forms control that edits one symbol instance: a symbol chooser, one editor per
 * parameter override, and width, height and insertion-offset editors. SetOwningPanel and then
 * SetContents must run before the Instance setter, because the setter reads context, stylePreview
 * and owningPanel. The width and height editors bind to this control's ScaleX and ScaleY
 * properties, which convert between the instance's scale factors and absolute sizes using the
 * symbol extents that UpdateInstanceSize measures through the style preview. The instance's
 * ModelChanged event drives InstanceChanged, which rebuilds or retargets the parameter editors
 * when the chosen symbol changes; ignoreInstanceChanges stops that handler from reacting to writes
 * this control makes itself.
 */
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.Utility;
using Autodesk.Gis.StylePreview;
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// A UserControl for inserting and editing symbol instances.
    /// It contains a SymbolDefinitionSelector for choosing the symbol, a parameter editor for each
    /// parameter override of the instance, and editors for the instance size and insertion offset.
    /// When an instance is set it populates the controls to display the contents of the instance.
    /// </summary>
    /// <exclude/>
    internal class SymbolInstanceEditor : UserControl
    {
        public SymbolInstanceEditor()
        {
            InitializeComponent();
            // Six selector heights is the height SetOwningPanel gives the outer panel and the
            // minimum scroll height SetContents sets on it.
            editorsHeight = 6 * symbolDefinitionSelector.Height;
        }

        public void SetContents(IStyleEditorContext context, GeometryContextType geometry, SymbolizationType symbolsToDisplay)
        {
            this.context = context;
            this.geometry = geometry;
            this.symbolsToDisplay = symbolsToDisplay;

            // The preview is built only on the first call, so later calls keep the first context's
            // preview and DPI.
            if (stylePreview == null)
            {
                Graphics gr;
                gr = CreateGraphics();
                float systemDPI;
                // Only the horizontal DPI is needed, so the Graphics object is released at once.
                systemDPI = gr.DpiX;
                gr.Dispose();

                stylePreview = new StylePreview.StylePreview(context.StylePreviewContext, GraphicTilesType.SYMBOL, GraphicTilesType.SYMBOL, (int)systemDPI);
            }

            symbolDefinitionSelector.SetContents(context, geometry, symbolsToDisplay);

            // Annotations hide the symbol picker and let the outer panel grow to fit; other types
            // use a fixed, scrolling panel at least editorsHeight tall. Either branch dereferences
            // owningPanel, so SetOwningPanel must already have run.
            if (symbolsToDisplay == SymbolizationType.Annotation)
            {
                panelSymbolPicker.Visible = false;

                owningPanel.AutoSize = true;
                owningPanel.AutoScroll = false;                
            }
            else
            {
                owningPanel.AutoSize = false;
                owningPanel.AutoScroll = true;
                owningPanel.AutoScrollMinSize = new Size(0, editorsHeight);
            }

            // The size editors are hidden for text labels and annotations; the offset editors show
            // only for point styles.
            panelSize.Visible = (symbolsToDisplay != SymbolizationType.TextLabel && symbolsToDisplay != SymbolizationType.Annotation);
            panelOffset.Visible = (geometry == GeometryContextType.Point && symbolsToDisplay == SymbolizationType.Style);

            // With no instance set yet, UpdateControls just hides this control.
            UpdateControls();
        }

        public Autodesk.Gis.ObjectModels.LayerDefinition.SymbolInstance Instance
        {
            set
            {
                if (instance != null)
                {
                    // Detaching first stops the previous instance's changes from reaching
                    // InstanceChanged after it is replaced.
                    instance.ModelChanged -= InstanceChanged;
                }

                instance = value;

                if (instance != null)
                {
                    instance.ModelChanged += InstanceChanged;
                }

                // The list of text editors is emptied even when the new value is null.
                textStyleEditors.Clear();

                if (instance != null)
                {
                    // The symbols must be cached before the next two calls, which both read this
                    // list.
                    symbols = SymbolizationHelper.GetSymbolsUsedByInstance(context.UtilityContext, instance);
                    UpdateParameterEditors();
                    // Sets instanceWidth and instanceHeight, which the ScaleX and ScaleY getters
                    // use when UpdateControls fills the size editors.
                    UpdateInstanceSize();
                }

                UpdateControls();
            }
        }

        public LengthUnit Unit
        {
            set
            {
                unit = value;

                // The editors built by UpdateParameterEditors are reached through the panel's
                // child controls; controls of other types are skipped.
                foreach (Control ctrl in panelParameterEditors.Controls)
                {
                    if (ctrl is ConstantParameterEditor)
                    {
                        ((ConstantParameterEditor)ctrl).Unit = unit;
                    }
                    else if (ctrl is TextStyleEditor)
                    {
                        ((TextStyleEditor)ctrl).Unit = unit;
                    }
                }

                // The unit label text shown by these four editors is only computed in
                // UpdateControls, so this sets just their unit value.
                constantParameterEditorWidth.Unit = unit;
                constantParameterEditorHeight.Unit = unit;
                constantParameterEditorXOffset.Unit = unit;
                constantParameterEditorYOffset.Unit = unit;
            }
        }

        // the parameter editor for the width is not necessarily the scalex value in the instance
        // this takes the scalex which is a scale and converts it to a width, and vice versa
        public string ScaleX
        {
            get
            {
                // The getter shows an absolute width. For example, a stored ScaleX of "2.0" with
                // instanceWidth 5 displays "10".
                double currentScale = DataConversion.LocaleIndependentStringToDouble(instance.ScaleX);
                if (double.IsNaN(currentScale))
                {
                    // it cannot be parsed, so it will display the default which is always a constant
                    return instance.ScaleX;
                }
                else
                {
                    // The width is formatted locale-independently, matching the format the setter
                    // parses.
                    return DataConversion.DoubleToLocaleIndependentString(currentScale * instanceWidth);
                }
            }

            set
            {
                // The setter turns an absolute width back into a scale. A value that does not
                // parse as a number, such as an expression, is stored unchanged.
                double scale = DataConversion.LocaleIndependentStringToDouble(value);
                if (double.IsNaN(scale))
                {
                    // is not a constant so just set it
                    instance.ScaleX = value;
                }
                else
                {
                    // For example, entering 10 with instanceWidth 5 gives a scale of 2.
                    scale /= instanceWidth;
                    string scaleStr = DataConversion.DoubleToLocaleIndependentString(scale);
                    // Values are compared as formatted strings, so entering the same width again
                    // leaves the instance and the height untouched.
                    if (scaleStr != instance.ScaleX)
                    {
                        if (checkBoxMaintainAspect.Checked)
                        {
                            // Both old scales are read before ScaleX is overwritten, so the ratio
                            // uses the values from before the edit.
                            double oldXScale = DataConversion.LocaleIndependentStringToDouble(instance.ScaleX);
                            double oldYScale = DataConversion.LocaleIndependentStringToDouble(instance.ScaleY);
                            if (!(double.IsNaN(oldXScale) || double.IsNaN(oldYScale)))
                            {
                                // The height scale follows the width proportionally. For example,
                                // old X 1, old Y 3 and new X 2 give a new Y of 6.
                                double newY = oldYScale * scale / oldXScale;
                                instance.ScaleY = DataConversion.DoubleToLocaleIndependentString(newY);
                                // AcceptNewValue is called after the instance is written, which
                                // lets the height editor show the adjusted value.
                                constantParameterEditorHeight.AcceptNewValue();
                            }
                        }

                        instance.ScaleX = scaleStr;
                        constantParameterEditorWidth.AcceptNewValue();
                    }
                }                               
            }
        }

        public string ScaleY
        {
            get
            {
                // Mirrors ScaleX with instanceHeight: a stored "0.5" with height 4 displays "2",
                // and a non-numeric value is shown as stored.
                double currentScale = DataConversion.LocaleIndependentStringToDouble(instance.ScaleY);
                if (double.IsNaN(currentScale))
                {
                    // it cannot be parsed, so it will display the default which is always a constant
                    return instance.ScaleY;
                }
                else
                {
                    return DataConversion.DoubleToLocaleIndependentString(currentScale * instanceHeight);
                }
            }

            set
            {
                double scale = DataConversion.LocaleIndependentStringToDouble(value);
                if (double.IsNaN(scale))
                {
                    // is not a constant so just set it
                    instance.ScaleY = value;
                }
                else
                {
                    // For example, entering 8 with instanceHeight 4 stores a Y scale of 2.
                    scale /= instanceHeight;
                    string scaleStr = DataConversion.DoubleToLocaleIndependentString(scale);
                    if (scaleStr != instance.ScaleY)
                    {
                        if (checkBoxMaintainAspect.Checked)
                        {
                            double oldYScale = DataConversion.LocaleIndependentStringToDouble(instance.ScaleY);
                            double oldXScale = DataConversion.LocaleIndependentStringToDouble(instance.ScaleX);
                            if (!(double.IsNaN(oldXScale) || double.IsNaN(oldYScale)))
                            {
                                // With aspect kept, the X scale moves by the same factor as Y. For
                                // example, old X 2, old Y 1 and new Y 3 give a new X of 6.
                                double newX = oldXScale * scale / oldYScale;
                                instance.ScaleX = DataConversion.DoubleToLocaleIndependentString(newX);
                                constantParameterEditorWidth.AcceptNewValue();
                            }
                        }                       

                        instance.ScaleY = scaleStr;
                        constantParameterEditorHeight.AcceptNewValue();
                    }
                }                
            }
        }

        /// <summary>
        /// The symbol display is dirty, refresh it from the instance.
        /// </summary>
        private void UpdateControls()
        {
            if (instance != null)
            {
                // Assigning the selector's instance and filling the editors can raise
                // ModelChanged; the flag makes InstanceChanged ignore those events until the
                // refresh ends.
                ignoreInstanceChanges = true;
                // The selector is configured for the symbol's own geometry, falling back to this
                // editor's geometry when that cannot be determined.
                GeometryContextType symGeometry = GetInstanceGeometryType(instance);
                if (symGeometry == GeometryContextType.Unknown)
                {
                    symGeometry = geometry;
                }
                symbolDefinitionSelector.SetContents(context, symGeometry, symbolsToDisplay);
                symbolDefinitionSelector.Instance = instance;
                this.Visible = true;

                // Defaults are a scale of 1 and a zero offset.
                constantParameterEditorWidth.DefaultValue = "1.0";
                constantParameterEditorHeight.DefaultValue = "1.0";
                constantParameterEditorXOffset.DefaultValue = "0.0";
                constantParameterEditorYOffset.DefaultValue = "0.0";

                string lenUnit = string.Empty;
                
                // Picks the localized unit name passed to the size and offset editors; units
                // without a case here leave the label empty.
                switch (unit)
                {
                    case LengthUnit.Millimeters:
                        lenUnit = LocalizedStrings.GetString("UnitComboBox.Millimeters");
                        break;
                    case LengthUnit.Centimeters:
                        lenUnit = LocalizedStrings.GetString("UnitComboBox.Centimeters");
                        break;
                    case LengthUnit.Meters:
                        lenUnit = LocalizedStrings.GetString("UnitComboBox.Meters");
                        break;
                    case LengthUnit.Kilometers:
                        lenUnit = LocalizedStrings.GetString("UnitComboBox.Kilometers");
                        break;
                    case LengthUnit.Inches:
                        lenUnit = LocalizedStrings.GetString("UnitComboBox.Inches");
                        break;
                    case LengthUnit.Feet:
                        lenUnit = LocalizedStrings.GetString("UnitComboBox.Feet");
                        break;
                    case LengthUnit.Yards:
                        lenUnit = LocalizedStrings.GetString("UnitComboBox.Yards");
                        break;
                    case LengthUnit.Miles:
                        lenUnit = LocalizedStrings.GetString("UnitComboBox.Miles");
                        break;
                    case LengthUnit.Points:
                        lenUnit = LocalizedStrings.GetString("UnitComboBox.Points");
                        break;
                }
                    
                // Width and height bind to this control's ScaleX and ScaleY by property name, so
                // edits go through the conversion to scale factors.
                constantParameterEditorWidth.SetContents(context, this, "ScaleX", LocalizedStrings.GetString("SymbolInstanceEditor.Width"), DataType.Double, lenUnit, unit);
                constantParameterEditorHeight.SetContents(context, this, "ScaleY", LocalizedStrings.GetString("SymbolInstanceEditor.Height"), DataType.Double, lenUnit, unit);
                // The offsets bind straight to the instance, with no conversion.
                constantParameterEditorXOffset.SetContents(context, instance, "InsertionOffsetX", LocalizedStrings.GetString("SymbolInstanceEditor.XOffset"), DataType.Double, lenUnit, unit);
                constantParameterEditorYOffset.SetContents(context, instance, "InsertionOffsetY", LocalizedStrings.GetString("SymbolInstanceEditor.YOffset"), DataType.Double, lenUnit, unit);

                ignoreInstanceChanges = false;
            }
            else
            {
                this.Visible = false;
            }

        }

        /// <summary>
        /// Gets the Suitable geomtery type for the instance. This is used to configure the SymbolDefinitionSelector when the instance is set.
        /// </summary>
        /// <param name="instance">A symbol instance.</param>
        /// <returns>The geomtery type of the instance.</returns>
        private GeometryContextType GetInstanceGeometryType(Autodesk.Gis.ObjectModels.LayerDefinition.SymbolInstance instance)
        {
            Autodesk.Gis.ObjectModels.SymbolDefinition.SymbolDefinitionBase symbolDefinition;
            symbolDefinition = null;

            // A symbol is looked up in this order: a non-empty resource id, then an inline simple
            // definition, then an inline compound definition.
            if (instance.ResourceId != "")
            {
                symbolDefinition = SymbolizationHelper.GetSymbolFromResourceId(context.UtilityContext, instance.ResourceId);
            }
            else if (instance.SimpleSymbolDefinition != null)
            {
                symbolDefinition = instance.SimpleSymbolDefinition;
            }
            else if (instance.CompoundSymbolDefinition != null)
            {
                symbolDefinition = instance.CompoundSymbolDefinition;
            }

            if (symbolDefinition == null)
            {
                return GeometryContextType.Unknown;
            }

            Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition simpleSymbolDefintion;
            simpleSymbolDefintion = null;
            
            if (symbolDefinition is SimpleSymbolDefinition)
            {
                simpleSymbolDefintion = symbolDefinition as SimpleSymbolDefinition;
            }
            else if ((symbolDefinition is CompoundSymbolDefinition) && ((symbolDefinition as CompoundSymbolDefinition).SimpleSymbols.Count > 0))
            {
                SimpleSymbol simp = (symbolDefinition as CompoundSymbolDefinition).SimpleSymbols[0];
                if (simp.SimpleSymbolDefinition != null)
                {
                    simpleSymbolDefintion = simp.SimpleSymbolDefinition;
                }
                else if (simp.ResourceId != "")
                {
                    // The "as" cast leaves the result null when the referenced resource is not a
                    // simple symbol, and the method then returns Unknown.
                    simpleSymbolDefintion = SymbolizationHelper.GetSymbolFromResourceId(context.UtilityContext, simp.ResourceId) as SimpleSymbolDefinition;
                }
            }

            if (simpleSymbolDefintion == null)
            {
                return GeometryContextType.Unknown;
            }

            // Usages are tested in the order point, line, area, so a symbol with several usages
            // reports the first one found.
            if (simpleSymbolDefintion.PointUsage != null)
            {
                return GeometryContextType.Point;
            }
            else if (simpleSymbolDefintion.LineUsage != null)
            {
                return GeometryContextType.Line;
            }
            else if (simpleSymbolDefintion.AreaUsage != null)
            {
                return GeometryContextType.Polygon;
            }

            return GeometryContextType.Unknown;            
        }

        /// <summary>
        /// Called when the symbol instance changed. This checks that the symbol definition has changed (if not then it
        /// does not need to do everything.
        /// </summary>
        /// <param name="sender">not used.</param>
        /// <param name="e">not used.</param>
        private void InstanceChanged(object sender, EventArgs e)
        {
            // Set while this control writes to the instance, so those writes are not handled again
            // here.
            if (ignoreInstanceChanges)
            {
                return;
            }

            // The XOR chain is true when an odd number of the three sources is set. Only
            // ResourceId set passes; two set fails; all three set also passes.
            if((instance.SimpleSymbolDefinition != null) ^ 
                (instance.CompoundSymbolDefinition != null) ^ 
                (instance.ResourceId != ""))
            {
                PropertyChangedEventArgs pce = e as PropertyChangedEventArgs;
                if (pce != null)
                {
                    // Only changes to one of the three symbol-source properties trigger the work
                    // below; other property changes are ignored here.
                    if (pce.PropertyName == "SimpleSymbolDefinition" || 
                        pce.PropertyName == "CompoundSymbolDefinition" || 
                        pce.PropertyName == "ResourceId")
                    {
                        // Symbols stays null until an instance has been assigned through the
                        // Instance setter, and then nothing is updated.
                        if (symbols != null)
                        {
                            bool updateParams = true;

                            // previous instance had symbols, and new one has some symbols as well.
                            List<Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition> newSymbols =
                                SymbolizationHelper.GetSymbolsUsedByInstance(context.UtilityContext, instance);

                            // Parameters are kept only when the old and new sources each hold
                            // exactly one simple symbol with the same parameter count, and every
                            // old identifier exists in the new symbol. Old {A,B} and new {B,A}
                            // keep them; new {A,C} rebuilds. Any source with several symbols
                            // always rebuilds.
                            if (symbols.Count == 1 && newSymbols.Count == 1 && symbols[0].ParameterDefinition.Parameters.Count == newSymbols[0].ParameterDefinition.Parameters.Count)
                            {
                                updateParams = false;
                                foreach (Autodesk.Gis.ObjectModels.SymbolDefinition.Parameter parmold in symbols[0].ParameterDefinition.Parameters)
                                {
                                    bool found = false;
                                    foreach (Autodesk.Gis.ObjectModels.SymbolDefinition.Parameter parm in newSymbols[0].ParameterDefinition.Parameters)
                                    {
                                        if (parmold.Identifier == parm.Identifier)
                                        {
                                            found = true;
                                            break;
                                        }
                                    }

                                    if (!found)
                                    {
                                        updateParams = true;
                                        break;
                                    }
                                }
                            }

                            symbols = newSymbols;
                            if (updateParams)
                            {
                                // Rebuild: the existing overrides are discarded, default overrides
                                // are created for the new symbols, and the editors are rebuilt
                                // from them.
                                instance.ParameterOverrides.Overrides.Clear();
                                DefaultSymbolizations.CreateParametersOverrides(context.UtilityContext, instance);
                                UpdateParameterEditors();
                            }
                            else
                            {
                                // Keep: the current override values stay, renamed to the new
                                // symbol so FindNamedParameter can still match them.
                                foreach (Override over in instance.ParameterOverrides.Overrides)
                                {
                                    over.SymbolName = newSymbols[0].Name;
                                }
                            }

                            // The displayed sizes are read with the old extents, before
                            // UpdateInstanceSize replaces them, so the absolute width survives the
                            // symbol change. For example, old width 5 at scale 2 shows 10; a new
                            // symbol of width 4 then gets scale 2.5.
                            string xs = ScaleX;
                            string ys = ScaleY;

                            UpdateInstanceSize();
                            ignoreInstanceChanges = true;
                            // With aspect kept, this setter also rescales Y by the same factor,
                            // keeping the old ratio of Y to X.
                            ScaleX = xs;

                            if (!checkBoxMaintainAspect.Checked)
                            {
                                // The old height string is used only to check that it is numeric.
                                double newYScale = DataConversion.LocaleIndependentStringToDouble(ys);
                                if (!double.IsNaN(newYScale))
                                {
                                    double scale = DataConversion.LocaleIndependentStringToDouble(xs);
                                    // Dividing by instanceHeight in the setter cancels this
                                    // product, so Y gets the same scale as X. For example, a width
                                    // of 10 on a 4 by 2 symbol passes 5, which becomes a Y scale
                                    // of 2.5.
                                    ScaleY = DataConversion.DoubleToLocaleIndependentString(scale * 
                                        instanceHeight / 
                                        instanceWidth);
                                }
                            }
                            
                            
                            ignoreInstanceChanges = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Updates the parameter editors. This remove the parameter controls for the symbol that is currently
        /// being displayed. It then creates one parameter control for each parameter override of the instance, choosing the suitable
        /// control type for the parameter type.
        /// </summary>
        private void UpdateParameterEditors()
        {
            // Layout is suspended so removing and adding many docked controls does not re-layout
            // after each change.
            this.SuspendLayout();
            if (owningPanel != null)
            {
                owningPanel.SuspendLayout();
            }

            // Remove existing parameter editors
            while (panelParameterEditors.Controls.Count > 0)
            {
                // The controls are only taken out of the panel here.
                panelParameterEditors.Controls.RemoveAt(0);
            }

            textStyleEditors.Clear();

            // list all parameter overrides within the instance and create corresponding parameter editors (stuffed with controls preset to the overrides
            // assigned to the instance.
            Stack<Control> controlStack = new Stack<Control>();
            int tabIndexBase = 0x0;
            foreach (Override paramOverride in instance.ParameterOverrides.Overrides)
            {
                // An override whose symbol or parameter is not in the cached symbols gets no
                // editor and uses no tab index.
                Parameter parm = FindNamedParameter(paramOverride.SymbolName,paramOverride.ParameterIdentifier);

                if (parm != null)
                {
                    
                    // All plain-text parameters of one symbol share a single TextStyleEditor; each
                    // further override is added to it with AddOverride.
                    if (TextStyleEditor.IsPlainTextParameter(parm))
                    {
                        // single line text parameters are drawn using a single composite control so find the control used
                        // for the first line (if one already exists)
                        TextStyleEditor arrangeableParameterEditor = null;
                        foreach (TextStyleEditor textStyleEditor in textStyleEditors)
                        {
                            // Only one editor is ever created per symbol name, so this loop
                            // matches at most one entry.
                            if (textStyleEditor.SymbolName == paramOverride.SymbolName)
                            {
                                arrangeableParameterEditor = (TextStyleEditor)textStyleEditor;
                            }
                        }
                        // not found a control so create a new one of the appropriate type.
                        if (arrangeableParameterEditor == null)
                        {
                            arrangeableParameterEditor = new TextStyleEditor();
                            arrangeableParameterEditor.Dock = DockStyle.Top;
                            arrangeableParameterEditor.Unit = unit;
                            arrangeableParameterEditor.Context = context;
                            arrangeableParameterEditor.TabStop = true;
                            // The shared text editor takes the tab index of its first override,
                            // but every later override still advances tabIndexBase, which leaves
                            // gaps in the order.
                            arrangeableParameterEditor.TabIndex = tabIndexBase;
                            
                            controlStack.Push(arrangeableParameterEditor);

                            textStyleEditors.Add(arrangeableParameterEditor);
                        }
                        arrangeableParameterEditor.AddOverride(paramOverride, parm);
                    }
                    else
                    {
                        ConstantParameterEditor parameterEditor;

                        parameterEditor = new ConstantParameterEditor();
                        parameterEditor.Dock = DockStyle.Top;
                        parameterEditor.Stretch = true;
                        parameterEditor.Unit = unit;
                        // Parameter editors are told whether they are editing annotation symbols.
                        parameterEditor.IsAnnotation = symbolsToDisplay == SymbolizationType.Annotation;

                        // The display name is shown when present; otherwise the raw identifier is
                        // shown.
                        string paramName = !string.IsNullOrEmpty(parm.DisplayName) ? parm.DisplayName : parm.Identifier;
                        
                        // Each editor binds to its override's ParameterValue property, so edits
                        // are written straight into the instance.
                        parameterEditor.SetContents(context, paramOverride, "ParameterValue", paramName, parm.DataType, parm.Description, unit);
                        parameterEditor.TabIndex = tabIndexBase;

                        controlStack.Push(parameterEditor);
                    }
                    tabIndexBase++;
                }
            }

            while (controlStack.Count > 0)
            {
                panelParameterEditors.Controls.Add(controlStack.Pop());
            }

            this.ResumeLayout();
            owningPanel.ResumeLayout();
        }

        /// <summary>
        /// Sets the owning panel. This is used because all the parameter controls for a symbol
        /// are contained within an outer panel.
        /// </summary>
        /// <param name="panel">the outer panel</param>
        internal void SetOwningPanel(Panel panel)
        {
            owningPanel = panel;
            // The outer panel gets the editors height that the constructor computed.
            owningPanel.Size = new Size(0, this.editorsHeight);
        }

        /// <summary>
        /// Finds an instance's named parameter.
        /// </summary>
        /// <param name="symbolName">The symbol name specified in the <c>Autodesk.Gis.ObjectModels.LayerDefinition.Override</c>.</param>
        /// <param name="parameterId">The parameter identifier specified in the <c>Autodesk.Gis.ObjectModels.LayerDefinition.Override</c>.</param>
        /// <returns>A ref to the parameter structure from the cached symbols, or null.</returns>
        private Parameter FindNamedParameter(string symbolName, string parameterId)
        {
            // search within the symbol for the named parameter within the overrides
            foreach (Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition simpleSymbolDefinition in symbols)
            {
                // The symbol name is matched first, then the parameter identifier. The first match
                // is returned, and null is returned when no symbol or parameter matches.
                if (simpleSymbolDefinition.Name == symbolName)
                {
                    foreach (Autodesk.Gis.ObjectModels.SymbolDefinition.Parameter parm in simpleSymbolDefinition.ParameterDefinition.Parameters)
                    {
                        if (parm.Identifier == parameterId)
                        {
                            return parm;
                        }
                    }
                }
            }

            return null;
        }

        private void UpdateInstanceSize()
        {
            // The bounds start at the opposite extremes, so the first measured symbol replaces all
            // four.
            float minX = float.MaxValue;
            float maxX = float.MinValue;
            float minY = float.MaxValue;
            float maxY = float.MinValue;
            RectangleF symbolBounds;

            foreach (SimpleSymbolDefinition simpleSymbolDefinition in symbols)
            {
                symbolBounds = new RectangleF();
                // The measured extents of all symbols are joined into one bounding box; symbols
                // that the preview cannot measure are skipped.
                if (stylePreview.GetSymbolExtents(simpleSymbolDefinition, ref symbolBounds))
                {
                    if (symbolBounds.Left < minX)
                    {
                        minX = symbolBounds.Left;
                    }

                    if (symbolBounds.Right > maxX)
                    {
                        maxX = symbolBounds.Right;
                    }

                    // The Y range is built from the smallest Bottom and the largest Top of the
                    // measured rectangles.
                    if (symbolBounds.Bottom < minY)
                    {
                        minY = symbolBounds.Bottom;
                    }

                    if (symbolBounds.Top > maxY)
                    {
                        maxY = symbolBounds.Top;
                    }
                }
            }

            // If minX is still at its start value, no symbol was measured, including when the list
            // is empty. The size then falls back to 1 by 1.
            if (minX == float.MaxValue)
            {
                // No symbol extents found, so just use 1 as the size for symbol
                instanceWidth = 1;
                instanceHeight = 1;
            }
            else
            {
                instanceWidth = maxX - minX;
                instanceHeight = maxY - minY;

                if (instanceWidth == 0)
                {
                    if (instanceHeight == 0)
                    {
                        instanceWidth = 1;
                        instanceHeight = 1;
                    }
                    else
                    {
                        instanceWidth = instanceHeight;
                    }
                }
                else
                {
                    if (instanceHeight == 0)
                    {
                        instanceHeight = instanceWidth;
                    }
                }
            }


        }


        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }

            // Expects SetContents to have created the preview. The reference is only dropped here,
            // not disposed.
            System.Diagnostics.Debug.Assert(stylePreview != null);
            stylePreview = null;

            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SymbolInstanceEditor));
            this.panelSymbolPicker = new System.Windows.Forms.Panel();
            this.panelParameterEditors = new System.Windows.Forms.Panel();
            this.panelInstanceProperties = new System.Windows.Forms.Panel();
            this.panelOffset = new System.Windows.Forms.Panel();
            this.panelSize = new System.Windows.Forms.Panel();
            this.checkBoxMaintainAspect = new System.Windows.Forms.CheckBox();
            this.constantParameterEditorYOffset = new ConstantParameterEditor();
            this.constantParameterEditorXOffset = new ConstantParameterEditor();
            this.constantParameterEditorHeight = new ConstantParameterEditor();
            this.constantParameterEditorWidth = new ConstantParameterEditor();
            this.themeEditor = new Autodesk.Gis.UI.StyleEditor.ThemeEditor();
            this.symbolDefinitionSelector = new Autodesk.Gis.UI.StyleEditor.ThemingSymbolDefinitionSelector();
            this.panelSymbolPicker.SuspendLayout();
            this.panelInstanceProperties.SuspendLayout();
            this.panelOffset.SuspendLayout();
            this.panelSize.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelSymbolPicker
            // 
            this.panelSymbolPicker.Controls.Add(this.symbolDefinitionSelector);
            resources.ApplyResources(this.panelSymbolPicker, "panelSymbolPicker");
            this.panelSymbolPicker.Name = "panelSymbolPicker";
            this.panelSymbolPicker.TabStop = true;
            // 
            // panelParameterEditors
            // 
            resources.ApplyResources(this.panelParameterEditors, "panelParameterEditors");
            this.panelParameterEditors.Name = "panelParameterEditors";
            this.panelParameterEditors.TabStop = true;
            // 
            // panelInstanceProperties
            // 
            resources.ApplyResources(this.panelInstanceProperties, "panelInstanceProperties");
            this.panelInstanceProperties.Controls.Add(this.panelOffset);
            this.panelInstanceProperties.Controls.Add(this.panelSize);
            this.panelInstanceProperties.Name = "panelInstanceProperties";
            this.panelInstanceProperties.TabStop = true;
            // 
            // panelOffset
            // 
            this.panelOffset.Controls.Add(this.constantParameterEditorYOffset);
            this.panelOffset.Controls.Add(this.constantParameterEditorXOffset);
            resources.ApplyResources(this.panelOffset, "panelOffset");
            this.panelOffset.Name = "panelOffset";
            this.panelOffset.TabStop = true;
            // 
            // panelSize
            // 
            this.panelSize.Controls.Add(this.constantParameterEditorHeight);
            this.panelSize.Controls.Add(this.constantParameterEditorWidth);
            this.panelSize.Controls.Add(this.checkBoxMaintainAspect);
            resources.ApplyResources(this.panelSize, "panelSize");
            this.panelSize.Name = "panelSize";
            this.panelSize.TabStop = true;
            // 
            // checkBoxMaintainAspect
            // 
            resources.ApplyResources(this.checkBoxMaintainAspect, "checkBoxMaintainAspect");
            this.checkBoxMaintainAspect.Checked = true;
            this.checkBoxMaintainAspect.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxMaintainAspect.Name = "checkBoxMaintainAspect";
            this.checkBoxMaintainAspect.UseVisualStyleBackColor = true;
            // 
            // constantParameterEditorYOffset
            // 
            this.constantParameterEditorYOffset.AllowMerge = false;
            this.constantParameterEditorYOffset.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            resources.ApplyResources(this.constantParameterEditorYOffset, "constantParameterEditorYOffset");
            this.constantParameterEditorYOffset.Name = "constantParameterEditorYOffset";
            this.constantParameterEditorYOffset.TabStop = true;
            // 
            // constantParameterEditorXOffset
            // 
            this.constantParameterEditorXOffset.AllowMerge = false;
            this.constantParameterEditorXOffset.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            resources.ApplyResources(this.constantParameterEditorXOffset, "constantParameterEditorXOffset");
            this.constantParameterEditorXOffset.Name = "constantParameterEditorXOffset";
            this.constantParameterEditorXOffset.TabStop = true;
            // 
            // constantParameterEditorHeight
            // 
            this.constantParameterEditorHeight.AllowMerge = false;
            this.constantParameterEditorHeight.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            resources.ApplyResources(this.constantParameterEditorHeight, "constantParameterEditorHeight");
            this.constantParameterEditorHeight.Name = "constantParameterEditorHeight";
            this.constantParameterEditorHeight.TabStop = true;
            // 
            // constantParameterEditorWidth
            // 
            this.constantParameterEditorWidth.AllowMerge = false;
            this.constantParameterEditorWidth.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            resources.ApplyResources(this.constantParameterEditorWidth, "constantParameterEditorWidth");
            this.constantParameterEditorWidth.Name = "constantParameterEditorWidth";
            this.constantParameterEditorWidth.TabStop = true;
            // 
            // themeEditor
            // 
            resources.ApplyResources(this.themeEditor, "themeEditor");
            this.themeEditor.MinimumSize = new System.Drawing.Size(300, 0);
            this.themeEditor.Name = "themeEditor";
            // 
            // symbolDefinitionSelector
            // 
            resources.ApplyResources(this.symbolDefinitionSelector, "symbolDefinitionSelector");
            this.symbolDefinitionSelector.Name = "symbolDefinitionSelector";
            // 
            // SymbolInstanceEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.panelInstanceProperties);
            this.Controls.Add(this.panelParameterEditors);
            this.Controls.Add(this.themeEditor);
            this.Controls.Add(this.panelSymbolPicker);
            this.MinimumSize = new System.Drawing.Size(340, 0);
            this.Name = "SymbolInstanceEditor";
            this.panelSymbolPicker.ResumeLayout(false);
            this.panelInstanceProperties.ResumeLayout(false);
            this.panelOffset.ResumeLayout(false);
            this.panelOffset.PerformLayout();
            this.panelSize.ResumeLayout(false);
            this.panelSize.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        /// <summary>
        /// Meters is used until the Unit setter is called.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit unit = Autodesk.Gis.ObjectModels.LayerDefinition.LengthUnit.Meters;

        private IStyleEditorContext context;
        private GeometryContextType geometry;
        private SymbolizationType symbolsToDisplay;
        /// <summary>
        /// The instance being edited; the Instance setter keeps the ModelChanged subscription tied
        /// to whichever instance is current.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.SymbolInstance instance;
        /// <summary>
        /// List of symbols used by the instance. These are cached to reduce server access as each symbol as it is used during a callback. Either when the symbol editor is displayed
        /// or the parameter value is changed.
        /// </summary>
        private List<Autodesk.Gis.ObjectModels.SymbolDefinition.SimpleSymbolDefinition> symbols;

        /// <summary>
        /// True while this control writes to the instance, so InstanceChanged ignores the resulting
        /// events.
        /// </summary>
        private bool ignoreInstanceChanges;
        
        /// <summary>
        /// Set once in the constructor, from the selector's designed height.
        /// </summary>
        private int editorsHeight;

        /// <summary>
        /// Holds at most one shared text editor per symbol name and is emptied whenever the
        /// parameter editors are rebuilt.
        /// </summary>
        List<TextStyleEditor> textStyleEditors = new List<TextStyleEditor>();
        
        private Autodesk.Gis.StylePreview.StylePreview stylePreview = null;
        /// <summary>
        /// The symbol's measured size; after UpdateInstanceSize neither dimension is zero. ScaleX
        /// and ScaleY divide and multiply by these values.
        /// </summary>
        private double instanceWidth;
        private double instanceHeight;

        private System.Windows.Forms.Panel panelSymbolPicker;
        private System.Windows.Forms.Panel panelParameterEditors;
        private System.Windows.Forms.Panel panelInstanceProperties;
        private System.Windows.Forms.Panel panelOffset;
        private System.Windows.Forms.Panel panelSize;
        private System.Windows.Forms.CheckBox checkBoxMaintainAspect;
        private System.ComponentModel.IContainer components;
        private Autodesk.Gis.UI.StyleEditor.ThemeEditor themeEditor;
        private Autodesk.Gis.UI.StyleEditor.ThemingSymbolDefinitionSelector symbolDefinitionSelector;
        private Autodesk.Gis.UI.StyleEditor.ConstantParameterEditor constantParameterEditorYOffset;
        private Autodesk.Gis.UI.StyleEditor.ConstantParameterEditor constantParameterEditorXOffset;
        private Autodesk.Gis.UI.StyleEditor.ConstantParameterEditor constantParameterEditorHeight;
        private Autodesk.Gis.UI.StyleEditor.ConstantParameterEditor constantParameterEditorWidth;
        /// <summary>
        /// The outer panel that contains this control; it must be supplied through SetOwningPanel.
        /// </summary>
        private System.Windows.Forms.Panel owningPanel;         
    }
}

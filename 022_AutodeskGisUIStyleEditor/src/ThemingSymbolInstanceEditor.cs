/*
 * Edits a pair of symbol instances for the theming inspector, where the first instance sits at a
 * fixed index in the first composite rule and the same index addresses matching instances in the
 * other rules. The caller calls SetOwningPanel, then SetContents, then SetInstances, because each
 * step reads state the one before it stored. Width and height editors bind to this control's Scale
 * properties, which turn the relative scale stored in an instance into an absolute size by using
 * the measured symbol extents. When the first instance changes its symbol, InstanceChanged copies
 * that symbol to every rule, rebuilds the overrides and editors, and rescales. Any other change is
 * passed to CompositeRuleInterpolator for that index.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.StylePreview;
using Autodesk.Gis.Utility;

namespace Autodesk.Gis.UI.StyleEditor;

// Edits Rule/Symbol instances in theming inspector. 
internal class ThemingSymbolInstanceEditor : UserControl
{
    /// <summary>
    /// Supplies the StylePreviewContext used to build the preview and the UtilityContext used for
    /// symbol lookups and for creating default overrides.
    /// </summary>
    private IStyleEditorContext context;
    private GeometryContextType geometry;
    /// <summary>
    /// The usage resolved by the last UpdateControls call. It is reused when the instance has no
    /// usage and the selector reports a symbol as loaded.
    /// </summary>
    private UsageContextType currentUsage;
    private CompositeTypeStyle typeStyle;
    /// <summary>
    /// Decides which panels SetContents shows: annotations hide the picker and the size editors,
    /// text labels hide the size editors, and only point styles show the offsets.
    /// </summary>
    private SymbolizationType symbolsToDisplay;
    private List<ColorPalette> palettes;
    /// <summary>
    /// The instance whose ModelChanged events drive the propagation to all composite rules; the
    /// second instance is edited alongside it.
    /// </summary>
    private SymbolInstance firstInstance;
    private SymbolInstance secondInstance;
    /// <summary>
    /// Position of firstInstance in the instance list of CompositeRules[0]. InstanceChanged uses it
    /// to reach the corresponding instance in every rule.
    /// </summary>
    private int instanceIndex;
    /// <summary>
    /// Simple symbol definitions used by firstInstance. It stays null until SetInstances receives
    /// two non-null instances, and InstanceChanged does nothing while it is null.
    /// </summary>
    private List<SimpleSymbolDefinition> symbols;
    /// <summary>
    /// Set while this control writes to the instances itself, so that InstanceChanged returns at
    /// once and does not react to those writes.
    /// </summary>
    private bool ignoreInstanceChanges;
    /// <summary>
    /// Six selector heights. It is the minimum scroll height in SetContents and the starting height
    /// that SetOwningPanel gives the owning panel.
    /// </summary>
    private int editorsHeight;
    private StylePreview.StylePreview stylePreview;
    /// <summary>
    /// Horizontal extent of the symbols, set by UpdateInstanceSize. The ScaleX getters multiply by
    /// it and the setters divide by it.
    /// </summary>
    private double instanceWidth;
    /// <summary>
    /// Vertical counterpart of instanceWidth, used the same way by the ScaleY properties.
    /// </summary>
    private double instanceHeight;
    /// <summary>
    /// SetContents reads this panel without a null check, so SetOwningPanel must run first.
    /// </summary>
    private Panel owningPanel;

    #region created by designer

    private IContainer components;
    private Panel panelSymbolPicker;
    private Panel panelParameterEditors;
    private Panel panelInstanceProperties;
    private Panel panelOffset;
    private Panel panelSize;
    private CheckBox checkBoxMaintainAspect;
    private ThemeEditor themeEditor;
    private ThemingSymbolDefinitionSelector symbolDefinitionSelector;
    private ThemingParameterEditor themingParameterEditorYOffset;
    private ThemingParameterEditor themingParameterEditorXOffset;
    private ThemingParameterEditor themingParameterEditorHeight;
    private ThemingParameterEditor themingParameterEditorWidth;

    #endregion

    /// <summary>
    /// Default unit until the Unit setter is called. Editors created later read this field.
    /// </summary>
    private LengthUnit unit = LengthUnit.Meters;
    /// <summary>
    /// Holds one text style editor per symbol name. UpdateParameterEditors rebuilds it, and it is
    /// cleared whenever the instances change.
    /// </summary>
    private List<ThemingTextStyleEditor> textStyleEditors = new();

    public ThemingSymbolInstanceEditor()
    {
        InitializeComponent();
        // Needs the designer-sized selector, so it must follow InitializeComponent.
        editorsHeight = 6 * symbolDefinitionSelector.Height;
    }

    /// <summary>
    /// Stores the editing context, refreshes the picker and shows or hides panels for the kind of
    /// symbolization, then calls UpdateControls. It may be called more than once; only the style
    /// preview persists between calls.
    /// </summary>
    public void SetContents
    (
        IStyleEditorContext context,
        GeometryContextType geometry,
        CompositeTypeStyle typeStyle,
        SymbolizationType symbolsToDisplay,
        List<ColorPalette> palettes
    )
    {
        this.context = context;
        this.geometry = geometry;
        this.typeStyle = typeStyle;
        this.symbolsToDisplay = symbolsToDisplay;
        this.palettes = palettes;
        // The preview is created once, at this control's DPI, and later calls reuse it.
        // UpdateInstanceSize depends on it to measure symbols.
        if (stylePreview == null)
        {
            Graphics graphics = CreateGraphics();
            stylePreview = new(context.StylePreviewContext, "", "", (int) graphics.DpiX);
            graphics.Dispose();
        }

        // Starts the selector with the layer geometry. UpdateControls later replaces this with the
        // geometry taken from the instance's usage.
        symbolDefinitionSelector.SetContents(context, geometry, symbolsToDisplay);
        // Annotations hide the picker and let the owning panel size itself to its content; every
        // other type scrolls within a fixed-height panel.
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
            // Always make the auto scroll on to make sure the vertical scroll bar is shown 
            // so we know how much width we lose.
            ((ScrollableControl) owningPanel).AutoScrollMinSize = new Size(0, editorsHeight);
        }

        // Text labels and annotations have no size editors. Offsets are shown only for point
        // geometry with plain style symbolization.
        panelSize.Visible = symbolsToDisplay != SymbolizationType.TextLabel && symbolsToDisplay != SymbolizationType.Annotation;
        panelOffset.Visible = (geometry == GeometryContextType.Point) && (symbolsToDisplay == SymbolizationType.Style);
        UpdateControls();
    }

    /// <summary>
    /// Moves the ModelChanged subscriptions from the old pair of instances to the new pair.
    /// Removing before adding means an instance passed again still has exactly one handler.
    /// </summary>
    public void SetInstances(SymbolInstance firstInstance, SymbolInstance secondInstance)
    {
        if (this.firstInstance != null)
            this.firstInstance.ModelChanged -= InstanceChanged;
        this.firstInstance = firstInstance;
        if (this.firstInstance != null)
            this.firstInstance.ModelChanged += InstanceChanged;
        // Computed before the null check below, so it is refreshed even when no instance is given.
        instanceIndex = typeStyle.CompositeRules[0].CompositeSymbolization.SymbolInstances.IndexOf(firstInstance);
        if (this.secondInstance != null)
            this.secondInstance.ModelChanged -= InstanceChanged;
        this.secondInstance = secondInstance;
        if (this.secondInstance != null)
            this.secondInstance.ModelChanged += InstanceChanged;
        // Text style editors belong to the previous instances. They are rebuilt only when both new
        // instances exist.
        textStyleEditors.Clear();

        // With either instance null, symbols, editors and sizes are left as they were, and
        // UpdateControls hides the control.
        if (firstInstance != null && secondInstance != null)
        {
            symbols = SymbolizationHelper.GetSymbolsUsedByInstance(context.UtilityContext, this.firstInstance);
            UpdateParameterEditors();
            // Measures after symbols is refreshed, so the Scale properties convert against the new
            // symbols.
            UpdateInstanceSize();
        }

        UpdateControls();
    }

    /// <summary>
    /// Pushes the unit to the size and offset editors and to every existing constant or text style
    /// parameter editor. The localized unit label shown next to the size and offset editors is only
    /// refreshed by the next UpdateControls.
    /// </summary>
    public LengthUnit Unit
    {
        set
        {
            unit = value;
            foreach (Control control in panelParameterEditors.Controls)
            {
                if (control is ConstantParameterEditor)
                    (control as ConstantParameterEditor).Unit = unit;
                else if (control is ThemingTextStyleEditor)
                    (control as ThemingTextStyleEditor).Unit = unit;
            }

            themingParameterEditorWidth.Unit = unit;
            themingParameterEditorHeight.Unit = unit;
            themingParameterEditorXOffset.Unit = unit;
            themingParameterEditorYOffset.Unit = unit;
        }
    }

    /// <summary>
    /// Absolute width of the first instance, equal to the stored ScaleX times instanceWidth. For
    /// example, ScaleX "2" with instanceWidth 5 gives "10". A ScaleX that does not parse as a
    /// number, such as an expression, is returned unchanged.
    /// </summary>
    public string ScaleXFirst
    {
        get
        {
            double value = DataConversion.LocaleIndependentStringToDouble(firstInstance.ScaleX);
            if (double.IsNaN(value))
                return firstInstance.ScaleX;
            return DataConversion.DoubleToLocaleIndependentString(value * instanceWidth);
        }
        // Stores the relative scale, value divided by instanceWidth, or stores a non-numeric value
        // as written. With maintain aspect checked and both scales numeric, ScaleY keeps its ratio
        // to ScaleX. For example, with width 5, ScaleX 1 and ScaleY 2, setting "10" gives relative
        // 2, and ScaleY becomes 2*2/1 = 4.
        set
        {
            double dvalue = DataConversion.LocaleIndependentStringToDouble(value);
            if (double.IsNaN(dvalue))
            {
                firstInstance.ScaleX = value;
                return;
            }

            double newRelativeValue = dvalue / instanceWidth;
            string svalue = DataConversion.DoubleToLocaleIndependentString(newRelativeValue);
            // Comparing the formatted strings skips writes that would not change the model, so no
            // change event is raised.
            if (svalue != firstInstance.ScaleX)
            {
                if (checkBoxMaintainAspect.Checked)
                {
                    double scaleX = DataConversion.LocaleIndependentStringToDouble(firstInstance.ScaleX);
                    double scaleY = DataConversion.LocaleIndependentStringToDouble(firstInstance.ScaleY);
                    if (!double.IsNaN(scaleX) && !double.IsNaN(scaleY))
                    {
                        // Scales Y by the same factor as X, new ScaleX over old ScaleX. This needs
                        // the old ScaleX, which is why ScaleY is written before ScaleX.
                        double newScaleY = scaleY * newRelativeValue / scaleX;
                        firstInstance.ScaleY = DataConversion.DoubleToLocaleIndependentString(newScaleY);
                        themingParameterEditorHeight.AcceptNewValue();
                    }
                }

                firstInstance.ScaleX = svalue;
                themingParameterEditorWidth.AcceptNewValue();
            }
        }
    }

    /// <summary>
    /// Height counterpart of ScaleXFirst. It converts with instanceHeight, and with maintain aspect
    /// checked it adjusts ScaleX by the same factor.
    /// </summary>
    public string ScaleYFirst
    {
        get
        {
            double value = DataConversion.LocaleIndependentStringToDouble(firstInstance.ScaleY);
            if (double.IsNaN(value))
                return firstInstance.ScaleY;
            return DataConversion.DoubleToLocaleIndependentString(value * instanceHeight);
        }
        set
        {
            double dvalue = DataConversion.LocaleIndependentStringToDouble(value);
            if (double.IsNaN(dvalue))
            {
                firstInstance.ScaleY = value;
                return;
            }

            double newRelativeValue = dvalue / instanceHeight;
            string svalue = DataConversion.DoubleToLocaleIndependentString(newRelativeValue);
            if (svalue != firstInstance.ScaleY)
            {
                if (checkBoxMaintainAspect.Checked)
                {
                    double scaleY = DataConversion.LocaleIndependentStringToDouble(firstInstance.ScaleY);
                    double scaleX = DataConversion.LocaleIndependentStringToDouble(firstInstance.ScaleX);
                    if (!double.IsNaN(scaleY) && !double.IsNaN(scaleX))
                    {
                        double newScaleX = scaleX * newRelativeValue / scaleY;
                        firstInstance.ScaleX = DataConversion.DoubleToLocaleIndependentString(newScaleX);
                        themingParameterEditorWidth.AcceptNewValue();
                    }
                }

                firstInstance.ScaleY = svalue;
                themingParameterEditorHeight.AcceptNewValue();
            }
        }
    }

    /// <summary>
    /// Same conversion as ScaleXFirst, applied to the second instance.
    /// </summary>
    public string ScaleXSecond
    {
        get
        {
            double value = DataConversion.LocaleIndependentStringToDouble(secondInstance.ScaleX);
            if (double.IsNaN(value))
                return secondInstance.ScaleX;
            return DataConversion.DoubleToLocaleIndependentString(value * instanceWidth);
        }
        set
        {
            double dvalue = DataConversion.LocaleIndependentStringToDouble(value);
            if (double.IsNaN(dvalue))
            {
                secondInstance.ScaleX = value;
                return;
            }

            double newRelativeValue = dvalue / instanceWidth;
            string svalue = DataConversion.DoubleToLocaleIndependentString(newRelativeValue);
            if (svalue != secondInstance.ScaleX)
            {
                if (checkBoxMaintainAspect.Checked)
                {
                    double scaleX = DataConversion.LocaleIndependentStringToDouble(secondInstance.ScaleX);
                    double scaleY = DataConversion.LocaleIndependentStringToDouble(secondInstance.ScaleY);
                    if (!double.IsNaN(scaleX) && !double.IsNaN(scaleY))
                    {
                        double newScaleY = scaleY * newRelativeValue / scaleX;
                        secondInstance.ScaleY = DataConversion.DoubleToLocaleIndependentString(newScaleY);
                        themingParameterEditorHeight.AcceptNewValue();
                    }
                }

                secondInstance.ScaleX = svalue;
                themingParameterEditorWidth.AcceptNewValue();
            }
        }
    }

    /// <summary>
    /// Same conversion as ScaleYFirst, applied to the second instance.
    /// </summary>
    public string ScaleYSecond
    {
        get
        {
            double value = DataConversion.LocaleIndependentStringToDouble(secondInstance.ScaleY);
            if (double.IsNaN(value))
                return secondInstance.ScaleY;
            return DataConversion.DoubleToLocaleIndependentString(value * instanceHeight);
        }
        set
        {
            double dvalue = DataConversion.LocaleIndependentStringToDouble(value);
            if (double.IsNaN(dvalue))
            {
                secondInstance.ScaleY = value;
                return;
            }

            double newRelativeValue = dvalue / instanceHeight;
            string svalue = DataConversion.DoubleToLocaleIndependentString(newRelativeValue);
            if (svalue != secondInstance.ScaleY)
            {
                if (checkBoxMaintainAspect.Checked)
                {
                    double scaleY = DataConversion.LocaleIndependentStringToDouble(secondInstance.ScaleY);
                    double scaleX = DataConversion.LocaleIndependentStringToDouble(secondInstance.ScaleX);
                    if (!double.IsNaN(scaleY) && !double.IsNaN(scaleX))
                    {
                        double newScaleX = scaleX * newRelativeValue / scaleY;
                        secondInstance.ScaleX = DataConversion.DoubleToLocaleIndependentString(newScaleX);
                        themingParameterEditorWidth.AcceptNewValue();
                    }
                }

                secondInstance.ScaleY = svalue;
                themingParameterEditorHeight.AcceptNewValue();
            }
        }
    }

    /// <summary>
    /// Resolves and stores the instance usage, points the selector at the matching geometry, and
    /// rebinds the size and offset editors. It hides the control unless both instances are set.
    /// </summary>
    private void UpdateControls()
    {
        if (firstInstance != null && secondInstance != null)
        {
            // Writes below, such as UsageContext, must not start propagation through
            // InstanceChanged.
            ignoreInstanceChanges = true;
            UsageContextType instanceUsage = firstInstance.UsageContext;
            // An unset usage is filled in on both instances, so both instances always carry the
            // same usage after this block.
            if (instanceUsage == UsageContextType.NotSpecified)
            {
                // The selector's loaded flag is cleared further down on every pass, so the
                // previous usage is reused only if a symbol was loaded since the last update.
                if (symbolDefinitionSelector.IsSymbolLoaded)
                {
                    instanceUsage = currentUsage;
                }
                else
                {
                    instanceUsage = GetInstanceUsageType(firstInstance);
                }

                firstInstance.UsageContext = secondInstance.UsageContext = instanceUsage;
            }

            currentUsage = instanceUsage;

            // NotSpecified maps to None, and the layer geometry is used in that case.
            GeometryContextType instanceGeomContext = Usage2GeometryContextType(instanceUsage);
            if (instanceGeomContext == GeometryContextType.None)
                instanceGeomContext = geometry;

            symbolDefinitionSelector.SetContents(context, instanceGeomContext, symbolsToDisplay);
            symbolDefinitionSelector.Instance = firstInstance;
            symbolDefinitionSelector.IsSymbolLoaded = false;
            Visible = true;
            // Defaults are a relative scale of 1 and an offset of 0.
            themingParameterEditorWidth.DefaultValue = "1.0";
            themingParameterEditorHeight.DefaultValue = "1.0";
            themingParameterEditorXOffset.DefaultValue = "0.0";
            themingParameterEditorYOffset.DefaultValue = "0.0";
            // For a unit not in the switch, the label stays empty.
            var localizedUnit = "";
            switch (unit)
            {
                case LengthUnit.Millimeters:
                    localizedUnit = LocalizedStrings.GetString("UnitComboBox.Millimeters");
                    break;
                case LengthUnit.Centimeters:
                    localizedUnit = LocalizedStrings.GetString("UnitComboBox.Centimeters");
                    break;
                case LengthUnit.Meters:
                    localizedUnit = LocalizedStrings.GetString("UnitComboBox.Meters");
                    break;
                case LengthUnit.Kilometers:
                    localizedUnit = LocalizedStrings.GetString("UnitComboBox.Kilometers");
                    break;
                case LengthUnit.Inches:
                    localizedUnit = LocalizedStrings.GetString("UnitComboBox.Inches");
                    break;
                case LengthUnit.Feet:
                    localizedUnit = LocalizedStrings.GetString("UnitComboBox.Feet");
                    break;
                case LengthUnit.Yards:
                    localizedUnit = LocalizedStrings.GetString("UnitComboBox.Yards");
                    break;
                case LengthUnit.Miles:
                    localizedUnit = LocalizedStrings.GetString("UnitComboBox.Miles");
                    break;
                case LengthUnit.Points:
                    localizedUnit = LocalizedStrings.GetString("UnitComboBox.Points");
                    break;
            }

            // Width and height bind by property name to this control's Scale properties, so the
            // editors show absolute sizes. The offsets bind straight to the instances'
            // InsertionOffsetX and InsertionOffsetY.
            themingParameterEditorWidth.SetContents(context, this, "ScaleXFirst", this, "ScaleXSecond",
                LocalizedStrings.GetString("SymbolInstanceEditor.Width"), DataType.Double, localizedUnit, unit);
            themingParameterEditorHeight.SetContents(context, this, "ScaleYFirst", this, "ScaleYSecond",
                LocalizedStrings.GetString("SymbolInstanceEditor.Height"), DataType.Double, localizedUnit, unit);
            themingParameterEditorXOffset.SetContents(context, firstInstance, "InsertionOffsetX", secondInstance, "InsertionOffsetX",
                LocalizedStrings.GetString("SymbolInstanceEditor.XOffset"), DataType.Double, localizedUnit, unit);
            themingParameterEditorYOffset.SetContents(context, firstInstance, "InsertionOffsetY", secondInstance, "InsertionOffsetY",
                LocalizedStrings.GetString("SymbolInstanceEditor.YOffset"), DataType.Double, localizedUnit, unit);
            ignoreInstanceChanges = false;
        }
        else
        {
            Visible = false;
        }
    }

    //
    // This method determines the usage of a symbol instance. It will first try and get the usage context defined
    // in the instance. Then if this is not set, it will look at the underlying symbol definition, either by resource
    // ID if available or by inline symbol definition. If it finds a symbol definition, it looks at its usage definition
    // to determine what the instance usage is
    //
    private UsageContextType GetInstanceUsageType(SymbolInstance instance)
    {
        UsageContextType usageType = instance.UsageContext;
        if (usageType != UsageContextType.NotSpecified)
            return usageType;
        SymbolDefinitionBase symbolDef = null;
        // A resource reference takes priority over inline definitions, and a simple definition
        // over a compound one.
        if (instance.ResourceId != "")
            symbolDef = SymbolizationHelper.GetSymbolFromResourceId(context.UtilityContext, instance.ResourceId);
        else if (instance.SimpleSymbolDefinition != null)
            symbolDef = instance.SimpleSymbolDefinition;
        else if (instance.CompoundSymbolDefinition != null)
            symbolDef = instance.CompoundSymbolDefinition;
        if (symbolDef == null)
            return usageType;
        SimpleSymbolDefinition simpleDef = null;
        if (symbolDef is SimpleSymbolDefinition)
            simpleDef = symbolDef as SimpleSymbolDefinition;
        else if (symbolDef is CompoundSymbolDefinition)
        {
            // For a compound symbol, only its first simple symbol decides the usage. A compound
            // with no simple symbols returns NotSpecified.
            if ((symbolDef as CompoundSymbolDefinition).SimpleSymbols.Count > 0)
            {
                SimpleSymbol simpleSym = (symbolDef as CompoundSymbolDefinition).SimpleSymbols[0];
                if (simpleSym.SimpleSymbolDefinition != null)
                    simpleDef = simpleSym.SimpleSymbolDefinition;
                else if (simpleSym.ResourceId != "")
                    simpleDef =
                        SymbolizationHelper.GetSymbolFromResourceId(context.UtilityContext, simpleSym.ResourceId) as
                            SimpleSymbolDefinition;
            }
        }

        if (simpleDef == null)
            return usageType;
        // The checks run in the order point, line, area, so a definition with several usages
        // reports the first one set in that order. With none set, NotSpecified is returned.
        if (simpleDef.PointUsage != null)
            usageType = UsageContextType.PointUsage;
        else if (simpleDef.LineUsage != null)
            usageType = UsageContextType.LineUsage;
        else if (simpleDef.AreaUsage != null)
            usageType = UsageContextType.AreaUsage;
        return usageType;
    }

    //
    // Simple routine for converting UsageContextType to GeometryContextType
    //
    private GeometryContextType Usage2GeometryContextType(UsageContextType usageType)
    {
        // Any usage other than the three listed, including NotSpecified, yields None.
        GeometryContextType geomType = GeometryContextType.None;
        if (usageType == UsageContextType.AreaUsage)
            geomType = GeometryContextType.Polygon;
        else if (usageType == UsageContextType.LineUsage)
            geomType = GeometryContextType.Line;
        else if (usageType == UsageContextType.PointUsage)
            geomType = GeometryContextType.Point;
        return geomType;
    }

    //
    // Event Handling Methods
    //

    // Listens for changes in our instance objects and any changes in their parameter overrides
    private void InstanceChanged(object sender, EventArgs e)
    {
        if (ignoreInstanceChanges) return; // Our own operations will be ignored
        // Changes arriving before SetInstances has loaded symbols are ignored.
        if (symbols == null)
            return;
        // With several rules but no instances in the first rule, there is nothing at instanceIndex
        // to propagate.
        if (typeStyle.CompositeRules.Count > 1 && typeStyle.CompositeRules[0].CompositeSymbolization.SymbolInstances.Count == 0)
            return;
        // Skip the intermediate states the instance goes through while its symbol is being replaced
        if (!((firstInstance.SimpleSymbolDefinition != null) ^ (firstInstance.CompoundSymbolDefinition != null) ^
              (firstInstance.ResourceId != "")))
        {
            return;
        }

        {
            //if we are inspeting multiple composite rules, then update the instances in the additional composite rules
            //to match the one in the first composite rule.

            ignoreInstanceChanges = true;
            // Only a change to one of the three symbol reference properties reassigns symbols.
            // Every other change, such as a scale or override value, goes to the interpolator
            // below.
            if (e is PropertyChangedEventArgs args &&
                (args.PropertyName == "SimpleSymbolDefinition" ||
                 args.PropertyName == "CompoundSymbolDefinition" ||
                 args.PropertyName == "ResourceId"))
            {
                // Copies the symbol reference and usage from the first instance into the instance
                // at the same index in every other rule. Each rule must hold an instance at
                // instanceIndex.
                for (int i = 1;
                     i < typeStyle.CompositeRules.Count;
                     ++i)
                {
                    SymbolInstance symbol = typeStyle.CompositeRules[i].CompositeSymbolization.SymbolInstances[instanceIndex];
                    symbol.SimpleSymbolDefinition = firstInstance.SimpleSymbolDefinition;
                    symbol.CompoundSymbolDefinition = firstInstance.CompoundSymbolDefinition;
                    symbol.ResourceId = firstInstance.ResourceId;
                    symbol.UsageContext = firstInstance.UsageContext;
                }

                // Returns false only when the new symbol has the same parameter identifiers as the
                // old one. In that case the existing overrides are kept and only relabeled.
                bool canInterpolate = InstallNewSymbols();
                if (canInterpolate)
                {
                    for (int i = 0;
                         i < typeStyle.CompositeRules.Count;
                         ++i)
                    {
                        SymbolInstance symbol = typeStyle.CompositeRules[i].CompositeSymbolization.SymbolInstances[instanceIndex];
                        // Every rule, the first included, gets fresh default overrides for its new
                        // symbol, and the editors are rebuilt to match.
                        symbol.ParameterOverrides.Overrides.Clear();
                        DefaultSymbolizations.CreateParametersOverrides(context.UtilityContext, symbol);
                    }

                    UpdateParameterEditors();
                }
                else
                {
                    for (int i = 0;
                         i < typeStyle.CompositeRules.Count;
                         ++i)
                    {
                        SymbolInstance symbol =
                            typeStyle.CompositeRules[i].CompositeSymbolization.SymbolInstances[instanceIndex];
                        // symbols now holds the new definitions, so each kept override points at
                        // the new symbol's name.
                        foreach (Override parameterOverride in symbol.ParameterOverrides.Overrides)
                            parameterOverride.SymbolName = symbols[0].Name;
                    }
                }

                // Re-measures the new symbol while keeping the displayed sizes, then interpolates.
                UpdateScales();
            }
            else
            {
                CompositeRuleInterpolator.InterpolateInstance(typeStyle.CompositeRules, instanceIndex, context, palettes);
            }

            ignoreInstanceChanges = false;
        }
    }

    /// <summary>
    /// Decides whether the overrides must be regenerated and always replaces symbols with the
    /// definitions used by the new symbol. It returns false only when old and new each have exactly
    /// one symbol with equal parameter counts and every old identifier appears in the new set. For
    /// example, {A,B} to {B,A} returns false, while {A,B} to {A,C} returns true. Identifiers are
    /// compared with == and are case-sensitive.
    /// </summary>
    private bool InstallNewSymbols()
    {
        bool canInterpolate = true;
        List<SimpleSymbolDefinition> newSymbols = SymbolizationHelper.GetSymbolsUsedByInstance(context.UtilityContext, firstInstance);
        if (symbols.Count == 1 && newSymbols.Count == 1 &&
            symbols[0].ParameterDefinition.Parameters.Count ==
            newSymbols[0].ParameterDefinition.Parameters.Count)
        {
            canInterpolate = false;
            foreach (Parameter param in symbols[0].ParameterDefinition.Parameters)
            {
                bool hasSameOverride = false;
                foreach (Parameter newParam in newSymbols[0].ParameterDefinition.Parameters)
                {
                    if (param.Identifier == newParam.Identifier)
                    {
                        hasSameOverride = true;
                        break;
                    }
                }

                if (!hasSameOverride)
                {
                    canInterpolate = true;
                    break;
                }
            }
        }

        symbols = newSymbols;
        return canInterpolate;
    }

    /// <summary>
    /// Reads the absolute sizes before re-measuring, then writes them back so that the visible
    /// width survives a change in symbol extents. For example, width 5 with ScaleX 2 shows 10; if
    /// the new symbol is 20 wide, ScaleX becomes 0.5.
    /// </summary>
    private void UpdateScales()
    {
        // Update the instance size and Try to preserve the scale factors
        string firstXval = ScaleXFirst;
        string firstYval = ScaleYFirst;
        string secondXval = ScaleXSecond;
        string secondYval = ScaleYSecond;
        UpdateInstanceSize();
        ScaleXFirst = firstXval;
        // With aspect unlocked and a numeric height, the height is set to the width times
        // instanceHeight/instanceWidth. The setter then divides by instanceHeight, so relative
        // ScaleY ends up equal to relative ScaleX. With aspect locked, the ScaleX setter has
        // already adjusted Y.
        if (!checkBoxMaintainAspect.Checked)
        {
            double dvalue = DataConversion.LocaleIndependentStringToDouble(firstYval);
            if (!double.IsNaN(dvalue))
            {
                double newValue = DataConversion.LocaleIndependentStringToDouble(firstXval);
                ScaleYFirst =
                    DataConversion.DoubleToLocaleIndependentString(newValue * instanceHeight / instanceWidth);
            }
        }

        ScaleXSecond = secondXval;
        if (!checkBoxMaintainAspect.Checked)
        {
            double dvalue = DataConversion.LocaleIndependentStringToDouble(secondYval);
            if (!double.IsNaN(dvalue))
            {
                double newValue = DataConversion.LocaleIndependentStringToDouble(secondXval);
                ScaleYSecond =
                    DataConversion.DoubleToLocaleIndependentString(newValue * instanceHeight / instanceWidth);
            }
        }

        // Runs after both instances are rescaled, so the interpolation uses their final scales.
        CompositeRuleInterpolator.InterpolateInstance(typeStyle.CompositeRules, instanceIndex, context, palettes);
    }

    // Updates parameter overrides editors
    private void UpdateParameterEditors()
    {
        // Suspends layout on this control and on the owning panel while many child controls are
        // removed and added.
        SuspendLayout();
        if (owningPanel != null)
            owningPanel.SuspendLayout();

        // Remove any controls currently in the panel
        while (panelParameterEditors.Controls.Count > 0)
            panelParameterEditors.Controls.RemoveAt(0);

        // Add new controls to panel. Note: We want the controls to appear in the order the
        // user defined them, but DockStyle to Top adds the controls in reverse order, so we
        // fill a stack with the controls (in order) and then pop them off in the right order
        textStyleEditors.Clear();
        Stack<Control> ctrls = new();
        int i = 0;
        // i counts only the editors actually shown and sets their tab order.
        foreach (Override o in firstInstance.ParameterOverrides.Overrides)
        {
            // Skip all of our generated parameters: we don't show them
            Parameter param = FindNamedParameter(o.SymbolName, o.ParameterIdentifier);
            // param is null when the override names a symbol or parameter not found in symbols.
            // Such overrides are skipped, as are the generated parameters.
            if (param == null ||
                param.Identifier.StartsWith("StyleEditorGenerated_", StringComparison.Ordinal) ||
                param.Identifier.StartsWith("BlockConverterGenerated_", StringComparison.Ordinal))
            {
                continue;
            }

            // The second instance's override at the same list position is treated as the partner
            // of o, so both instances must hold their overrides in the same order.
            int index = firstInstance.ParameterOverrides.Overrides.IndexOf(o);
            Override o2 = secondInstance.ParameterOverrides.Overrides[index];
            // All plain text parameters of one symbol share a single text style editor. The first
            // such override creates it, and later ones are added to it.
            if (ThemingTextStyleEditor.IsPlainTextParameter(param))
            {
                ThemingTextStyleEditor editor = null;
                foreach (ThemingTextStyleEditor ed in textStyleEditors)
                {
                    if (ed.SymbolName == o.SymbolName)
                        editor = ed;
                }

                if (editor == null) // Not found, create a new one
                {
                    editor = new ThemingTextStyleEditor();
                    editor.Dock = DockStyle.Top;
                    editor.Unit = unit;
                    editor.Context = context;
                    editor.TabStop = true;
                    editor.TabIndex = i;
                    ctrls.Push(editor);
                    textStyleEditors.Add(editor);
                }

                editor.AddOverride(o, o2, param);
            }
            else if (param.DataType == DataType.FillColor)
            {
                PaletteColorParameterEditor editor = new();
                editor.Dock = DockStyle.Top;
                editor.SetContents(context, typeStyle, instanceIndex, param, index, palettes);
                editor.TabIndex = i;
                ctrls.Push(editor);
            }
            else
            {
                ThemingParameterEditor editor = new();
                editor.Dock = DockStyle.Top;
                editor.Stretch = true;
                editor.Unit = unit;
                // Falls back to the parameter identifier when no display name is defined.
                string localizedDisplayName = param.DisplayName != "" ? param.DisplayName : param.Identifier;
                editor.SetContents(context, o, "ParameterValue", o2, "ParameterValue", localizedDisplayName, param.DataType,
                    localizedDisplayName, unit);
                editor.TabIndex = i;
                ctrls.Push(editor);
            }

            ++i;
        }

        while (ctrls.Count > 0)
            panelParameterEditors.Controls.Add(ctrls.Pop());
        ResumeLayout();
        if (owningPanel != null)
            owningPanel.ResumeLayout();
    }

    /// <summary>
    /// Stores the scrolling panel that SetContents configures and that UpdateParameterEditors
    /// suspends. It must be called before SetContents.
    /// </summary>
    internal void SetOwningPanel(Panel panel)
    {
        // Save away the panel that owns us
        owningPanel = panel;
        // In case it hasnt been remeasured, adjust its size
        owningPanel.Size = new Size(0, editorsHeight);
    }

    /// <summary>
    /// Linear search over symbols. It returns the first parameter whose symbol name and identifier
    /// both match, or null if none does.
    /// </summary>
    private Parameter FindNamedParameter(string symbolName, string parameterId)
    {
        foreach (SimpleSymbolDefinition symbol in symbols)
        {
            if (symbol.Name == symbolName)
            {
                foreach (Parameter param in symbol.ParameterDefinition.Parameters)
                {
                    if (param.Identifier == parameterId)
                        return param;
                }
            }
        }

        return null;
    }

    //
    // Compute the average insertion size of the instance
    //
    private void UpdateInstanceSize()
    {
        double minX = Double.MaxValue;
        double maxX = Double.MinValue;
        double minY = Double.MaxValue;
        double maxY = Double.MinValue;
        foreach (SimpleSymbolDefinition symbol in symbols)
        {
            RectangleF box = new();
            if (stylePreview.GetSymbolExtents(symbol, ref box))
            {
                if (box.Left < minX)
                    minX = box.Left;
                if (box.Right > maxX)
                    maxX = box.Right;
                if (box.Bottom < minY)
                    minY = box.Bottom;
                if (box.Top > maxY)
                    maxY = box.Top;
            }
        }

        // No symbol measured gives a size of 1 by 1, so the Scale properties stay usable.
        if (minX == Double.MaxValue)
        {
            instanceWidth = instanceHeight = 1;
        }
        else
        {
            instanceWidth = maxX - minX;
            instanceHeight = maxY - minY;
            // A zero dimension takes the other one, and both zero become 1. Neither ends at zero,
            // so the Scale setters never divide by zero.
            if (instanceWidth == 0)
            {
                if (instanceHeight == 0)
                    instanceWidth = instanceHeight = 1;
                else
                    instanceWidth = instanceHeight;
            }
            else if (instanceHeight == 0)
            {
                instanceHeight = instanceWidth;
            }
        }
    }

    /// <summary>
    /// Unsubscribes from both instances whether or not disposing is true, so they stop calling into
    /// this disposed control. The preview is only released, not disposed.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (firstInstance != null)
            firstInstance.ModelChanged -= InstanceChanged;
        if (secondInstance != null)
            secondInstance.ModelChanged -= InstanceChanged;
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        stylePreview = null;
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Builds the child panels and editors, with layout coming from resources. The maintain-aspect
    /// box starts checked, so by default editing width or height keeps the ratio between the two
    /// scales.
    /// </summary>
    private void InitializeComponent()
    {
        var resources = new System.ComponentModel.ComponentResourceManager(typeof(ThemingSymbolInstanceEditor));
        this.panelSymbolPicker = new System.Windows.Forms.Panel();
        this.symbolDefinitionSelector = new Autodesk.Gis.UI.StyleEditor.ThemingSymbolDefinitionSelector();
        this.panelParameterEditors = new System.Windows.Forms.Panel();
        this.panelInstanceProperties = new System.Windows.Forms.Panel();
        this.panelOffset = new System.Windows.Forms.Panel();
        this.themingParameterEditorYOffset = new Autodesk.Gis.UI.StyleEditor.ThemingParameterEditor();
        this.themingParameterEditorXOffset = new Autodesk.Gis.UI.StyleEditor.ThemingParameterEditor();
        this.panelSize = new System.Windows.Forms.Panel();
        this.themingParameterEditorHeight = new Autodesk.Gis.UI.StyleEditor.ThemingParameterEditor();
        this.themingParameterEditorWidth = new Autodesk.Gis.UI.StyleEditor.ThemingParameterEditor();
        this.checkBoxMaintainAspect = new System.Windows.Forms.CheckBox();
        this.themeEditor = new Autodesk.Gis.UI.StyleEditor.ThemeEditor();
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
        // symbolDefinitionSelector
        // 
        resources.ApplyResources(this.symbolDefinitionSelector, "symbolDefinitionSelector");
        this.symbolDefinitionSelector.Name = "symbolDefinitionSelector";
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
        this.panelOffset.Controls.Add(this.themingParameterEditorYOffset);
        this.panelOffset.Controls.Add(this.themingParameterEditorXOffset);
        resources.ApplyResources(this.panelOffset, "panelOffset");
        this.panelOffset.Name = "panelOffset";
        this.panelOffset.TabStop = true;
        // 
        // themingParameterEditorYOffset
        // 
        this.themingParameterEditorYOffset.AllowMerge = false;
        this.themingParameterEditorYOffset.CanOverflow = false;
        this.themingParameterEditorYOffset.GripStyle = ToolStripGripStyle.Hidden;
        resources.ApplyResources(this.themingParameterEditorYOffset, "themingParameterEditorYOffset");
        this.themingParameterEditorYOffset.Name = "themingParameterEditorYOffset";
        this.themingParameterEditorYOffset.TabStop = true;
        // 
        // themingParameterEditorXOffset
        // 
        this.themingParameterEditorXOffset.AllowMerge = false;
        this.themingParameterEditorXOffset.CanOverflow = false;
        this.themingParameterEditorXOffset.GripStyle = ToolStripGripStyle.Hidden;
        resources.ApplyResources(this.themingParameterEditorXOffset, "themingParameterEditorXOffset");
        this.themingParameterEditorXOffset.Name = "themingParameterEditorXOffset";
        this.themingParameterEditorXOffset.TabStop = true;
        // 
        // panelSize
        // 
        this.panelSize.Controls.Add(this.themingParameterEditorHeight);
        this.panelSize.Controls.Add(this.themingParameterEditorWidth);
        this.panelSize.Controls.Add(this.checkBoxMaintainAspect);
        resources.ApplyResources(this.panelSize, "panelSize");
        this.panelSize.Name = "panelSize";
        this.panelSize.TabStop = true;
        // 
        // themingParameterEditorHeight
        // 
        this.themingParameterEditorHeight.AllowMerge = false;
        this.themingParameterEditorHeight.CanOverflow = false;
        this.themingParameterEditorHeight.GripStyle = ToolStripGripStyle.Hidden;
        resources.ApplyResources(this.themingParameterEditorHeight, "themingParameterEditorHeight");
        this.themingParameterEditorHeight.Name = "themingParameterEditorHeight";
        this.themingParameterEditorHeight.TabStop = true;
        // 
        // themingParameterEditorWidth
        // 
        this.themingParameterEditorWidth.AllowMerge = false;
        this.themingParameterEditorWidth.CanOverflow = false;
        this.themingParameterEditorWidth.GripStyle = ToolStripGripStyle.Hidden;
        resources.ApplyResources(this.themingParameterEditorWidth, "themingParameterEditorWidth");
        this.themingParameterEditorWidth.Name = "themingParameterEditorWidth";
        this.themingParameterEditorWidth.TabStop = true;
        // 
        // checkBoxMaintainAspect
        // 
        resources.ApplyResources(this.checkBoxMaintainAspect, "checkBoxMaintainAspect");
        this.checkBoxMaintainAspect.Checked = true;
        this.checkBoxMaintainAspect.CheckState = CheckState.Checked;
        this.checkBoxMaintainAspect.Name = "checkBoxMaintainAspect";
        this.checkBoxMaintainAspect.UseVisualStyleBackColor = true;
        // 
        // themeEditor
        // 
        resources.ApplyResources(this.themeEditor, "themeEditor");
        this.themeEditor.MinimumSize = new System.Drawing.Size(300, 0);
        this.themeEditor.Name = "themeEditor";
        // 
        // ThemingSymbolInstanceEditor
        // 
        resources.ApplyResources(this, "$this");
        this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        this.Controls.Add(this.panelInstanceProperties);
        this.Controls.Add(this.panelParameterEditors);
        this.Controls.Add(this.themeEditor);
        this.Controls.Add(this.panelSymbolPicker);
        this.MinimumSize = new System.Drawing.Size(500, 0);
        this.Name = "ThemingSymbolInstanceEditor";
        this.panelSymbolPicker.ResumeLayout(false);
        this.panelInstanceProperties.ResumeLayout(false);
        this.panelOffset.ResumeLayout(false);
        this.panelOffset.PerformLayout();
        this.panelSize.ResumeLayout(false);
        this.panelSize.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}

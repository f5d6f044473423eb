/*
 * Converts layer definitions whose vector scale ranges use standard area, line and point styles
 * into composite styles built from symbol definitions and symbol instances. A layer passes down a
 * chain of overloads: the layer definition is cloned, each scale range is cloned and emptied, and
 * each standard style and its rules are rebuilt as composite rules. In those rules, fills,
 * strokes, point symbols and labels become symbol instances with parameter overrides and scale
 * factors. Standard patterns are found by mapped name, cloned before editing and scaled by
 * GetProperScaleFactor. Block symbols go through block converters cached per uppercased path for
 * the object's lifetime, so Dispose must be called to release them.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;

using Autodesk.Gis.ObjectModels;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using Autodesk.Gis.StyleConversion;

namespace Autodesk.Gis.Utility
{
    /// <summary>
    /// Holds one block fallback source, either a native database pointer or a database path
    /// depending on the constructor, plus the converter cache that Dispose releases.
    /// </summary>
    public class StyleConverter: IDisposable
    {
        /// <summary>
        /// Block converters keyed by the uppercased drawing or database path, so paths that differ
        /// only in case share one converter; entries stay until Dispose.
        /// </summary>
        private Dictionary<string, ManagedBlockConverter> _cachedBlockConverters = new Dictionary<string, ManagedBlockConverter>();
        private const double DefaultTextHeight = 4.0;
        /// <summary>
        /// Nominal label width that label ScaleX divides by: a label whose SizeX comes to this many
        /// millimetres gets a ScaleX of 1.
        /// </summary>
        private const double DefaultLabelSizeX = 3.0;
        /// <summary>
        /// Nominal point symbol height; a point's default scale is its unit factor divided by this.
        /// </summary>
        private const double DefaultPointHeight = 3.0;
        /// <summary>
        /// Preview widths, in points, used when StyleMapping has no repeat entry for a line or area
        /// pattern; GetProperScaleFactor turns them into millimetres with mmPerPoint.
        /// </summary>
        private const double DefaultWidthToPreviewForLineRepeat = 25.4;
        private const double DefaultWidthToPreviewForAreaRepeatX = 100.0;
        /// <summary>
        /// Parameter identifiers are compared with ==, so matching is exact and case-sensitive; a
        /// parameter whose identifier is not handled keeps its default value.
        /// </summary>
        private const string PARAM_OVERRIDE_CONTENT = "CONTENT";
        private const string PARAM_OVERRIDE_FONTNAME = "FONTNAME";
        private const string PARAM_OVERRIDE_BOLD = "BOLD";
        private const string PARAM_OVERRIDE_ITALIC = "ITALIC";
        private const string PARAM_OVERRIDE_UNDERLINED = "UNDERLINED";
        private const string PARAM_OVERRIDE_JUSTIFICATION = "JUSTIFICATION";
        private const string PARAM_OVERRIDE_FONTHEIGHT = "FONTHEIGHT";
        private const string PARAM_OVERRIDE_OVERLINED = "OVERLINED";
        private const string PARAM_OVERRIDE_LINESPACING = "LINESPACING";
        private const string PARAM_OVERRIDE_GHOSTCOLOR = "GHOSTCOLOR";
        private const string PARAM_OVERRIDE_FRAMELINECOLOR = "FRAMELINECOLOR";
        private const string PARAM_OVERRIDE_FRAMEFILLCOLOR = "FRAMEFILLCOLOR";
        private const string PARAM_OVERRIDE_TEXTCOLOR = "TEXTCOLOR";
        private const string PARAM_OVERRIDE_ROTATION = "ROTATION";
        private const string PARAM_OVERRIDE_HALIGNMENT = "HORIZONTALALIGNMENT";
        private const string PARAM_OVERRIDE_VALIGNMENT = "VERTICALALIGNMENT";
        private const string PARAM_OVERRIDE_LINECOLOR = "LINECOLOR";
        private const string PARAM_OVERRIDE_LINEWEIGHT = "LINEWEIGHT";
        private const string PARAM_OVERRIDE_FILLCOLOR = "FILLCOLOR";
        private const string PARAM_OVERRIDE_HATCHCOLOR = "HATCHCOLOR";
        private const string PARAM_OVERRIDE_HATCHANGLE = "HATCHANGLE";
        private const string PARAM_OVERRIDE_BACKGROUNDCOLOR = "BACKGROUNDCOLOR";

        /// <summary>
        /// Templates filled by String.Format when a size or insertion value is not a plain number,
        /// so the value is written out as an expression string; the first takes a size and a scale,
        /// the second an insertion point, a size and a unit factor.
        /// </summary>
        private const string REESES_EXPR_FORMAT = "({0})*(5.4321+{1}-5.4321)";				// a function of {0} and {1}
        private const string REESES_EXPR_FORMAT2 = "((0.5-{0})*{1})*(5.4321+{2}-5.4321)";	// a function of {0}, {1} and {2}

        /// <summary>
        /// Set by the pointer constructor; when non-zero, ConvertBlock builds an uncached converter
        /// on it for a block whose drawing file is missing or fails to open.
        /// </summary>
        private IntPtr _pWorkingDatabase = IntPtr.Zero;
        /// <summary>
        /// Set by the path constructor; ConvertBlock uses it as the last fallback and caches its
        /// converter under the uppercased path.
        /// </summary>
        private string _workingDatabasePath = null;

        /// <summary>
        /// The block fallback is the native database pointer; the path field stays null.
        /// </summary>
        public StyleConverter(IntPtr pWorkingDatabase)
        {
            _pWorkingDatabase = pWorkingDatabase;
        }

        /// <summary>
        /// The block fallback is the database at this path; the pointer field stays zero.
        /// </summary>
        public StyleConverter(string workingDatabasePath)
        {
            _workingDatabasePath = workingDatabasePath;
        }

        /// <summary>
        /// Disposes every cached converter and empties the cache, so a second call finds nothing to
        /// do. Converters made from the database pointer are never cached; ConvertBlock disposes
        /// them itself.
        /// </summary>
        public void Dispose()
        {
            if (_cachedBlockConverters.Count > 0)
            {
                foreach (KeyValuePair<string, ManagedBlockConverter> item in _cachedBlockConverters)
                {
                    ManagedBlockConverter converter = item.Value;
                    converter.Dispose();
                }
                _cachedBlockConverters.Clear();
            }
        }

        /// <summary>
        /// Parses the XML into a layer definition, converts it and serializes the result. Null or
        /// empty input, or a layer whose base is not a vector layer, yields an empty string.
        /// </summary>
        public string ConvertStandardToEnhancedStyles(string xml)
        {
            string newXml = string.Empty;

            if (!string.IsNullOrEmpty(xml))
            {
                LayerDefinition currLayerDef = new LayerDefinition(xml);
                Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition newLayerDef = ConvertStandardToEnhancedStyles(currLayerDef);
                if (newLayerDef != null)
                {
                    newXml = newLayerDef.Serialize(true);
                }
            }

            return newXml;
        }

        /// <summary>
        /// Works on clones, so the passed definition is not changed: the vector base is cloned, its
        /// scale ranges are replaced by converted ones, and a clone of the outer definition gets
        /// the new base. Returns null for null input or a non-vector base.
        /// </summary>
        public Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition ConvertStandardToEnhancedStyles(Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition layerDef)
        {
            if (layerDef == null)
            {
                return null;
            }

            Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition newLayerDef = null;
            if (layerDef.BaseLayerDefinition != null && layerDef.BaseLayerDefinition is Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition)
            {
                VectorLayerDefinition newVectorLayerDef = (layerDef.BaseLayerDefinition as LayerDefinitionObject).Clone() as VectorLayerDefinition;
                VectorScaleRangeCollection scaleRanges = newVectorLayerDef.VectorScaleRanges;
                VectorScaleRangeCollection newScaleRanges = ConvertStandardToEnhancedStyles(scaleRanges);
                if (newScaleRanges != null)
                {
                    newVectorLayerDef.VectorScaleRanges = newScaleRanges;

                    // create new layer descriptor and base properties
                    newLayerDef = (layerDef as LayerDefinitionObject).Clone() as Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition;
                    newLayerDef.BaseLayerDefinition = newVectorLayerDef;
                }
            }

            return newLayerDef;
        }

        /// <summary>
        /// Builds a new collection holding one cloned range per input range, in the same order.
        /// Within a range, composite styles win: if any composite style exists, only composites are
        /// copied and standard styles are dropped; otherwise each area, line or point style is
        /// converted. Example: a range holding an AreaTypeStyle and a CompositeTypeStyle ends up
        /// with only the composite's clone. A range with neither kind is still added, with no
        /// styles.
        /// </summary>
        public VectorScaleRangeCollection ConvertStandardToEnhancedStyles(VectorScaleRangeCollection vecScaleRanges)
        {
            if (vecScaleRanges == null)
            {
                return null;
            }

            VectorScaleRangeCollection newVecScaleRanges = new VectorScaleRangeCollection();
            foreach (VectorScaleRange currVectorRange in vecScaleRanges)
            {
                VectorScaleRange newVectorRange = (currVectorRange as LayerDefinitionObject).Clone() as VectorScaleRange;
                // The clone keeps the range's own properties, but its styles are rebuilt below
                // from the source range.
                newVectorRange.FeatureTypeStyles.Clear();

                bool hasStandardStyles = false;
                bool hasEnhancedStyles = false;
                foreach (FeatureTypeStyle currStyle in currVectorRange.FeatureTypeStyles)
                {
                    if (currStyle is AreaTypeStyle
                        || currStyle is LineTypeStyle
                        || currStyle is PointTypeStyle)
                    {
                        hasStandardStyles = true;
                    }
                    else if (currStyle is CompositeTypeStyle)
                    {
                        hasEnhancedStyles = true;
                    }
                }

                if (hasEnhancedStyles)
                {
                    // copy all composite feature styles
                    foreach (FeatureTypeStyle currStyle in currVectorRange.FeatureTypeStyles)
                    {
                        CompositeTypeStyle newCompositeStyle = null;
                        if (currStyle is CompositeTypeStyle)
                        {
                            newCompositeStyle = (currStyle as LayerDefinitionObject).Clone() as CompositeTypeStyle;
                        }
                        if (newCompositeStyle != null)
                        {
                            newVectorRange.FeatureTypeStyles.Add(newCompositeStyle);
                        }
                    }
                }
                else if (hasStandardStyles)
                {
                    // convert FDO style to enhanced style
                    foreach (FeatureTypeStyle currStyle in currVectorRange.FeatureTypeStyles)
                    {
                        CompositeTypeStyle newCompositeStyle = null;
                        if (currStyle is AreaTypeStyle)
                        {
                            newCompositeStyle = ConvertAreaToCompositeTypeStyle(currStyle as AreaTypeStyle);
                        }
                        else if (currStyle is LineTypeStyle)
                        {
                            newCompositeStyle = ConvertLineToCompositeTypeStyle(currStyle as LineTypeStyle);
                        }
                        else if (currStyle is PointTypeStyle)
                        {
                            newCompositeStyle = ConvertPointToCompositeTypeStyle(currStyle as PointTypeStyle);
                        }
                        if (newCompositeStyle != null)
                        {
                            newVectorRange.FeatureTypeStyles.Add(newCompositeStyle);
                        }
                    }
                }
                newVecScaleRanges.Add(newVectorRange);
            }

            return newVecScaleRanges;
        }


        /// <summary>
        /// True when the XML parses to a vector layer with at least one area, line or point style
        /// in any scale range; empty input gives false without parsing.
        /// </summary>
        public bool HasStandardStyle(string xml)
        {
            return !string.IsNullOrEmpty(xml) && HasStandardStyle(new LayerDefinition(xml));
        }

        public bool HasStandardStyle(Autodesk.Gis.ObjectModels.LayerDefinition.LayerDefinition layerDef)
        {
            return (layerDef != null && layerDef.BaseLayerDefinition != null
            && layerDef.BaseLayerDefinition is Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition
            && HasStandardStyle((layerDef.BaseLayerDefinition as Autodesk.Gis.ObjectModels.LayerDefinition.VectorLayerDefinition).VectorScaleRanges));
        }

        /// <summary>
        /// Returns on the first standard style found; a null collection, or one that holds only
        /// composite styles, gives false.
        /// </summary>
        public bool HasStandardStyle(VectorScaleRangeCollection vecScaleRanges)
        {
            if (vecScaleRanges != null)
            {
                foreach (VectorScaleRange currVectorRange in vecScaleRanges)
                {
                    foreach (FeatureTypeStyle currStyle in currVectorRange.FeatureTypeStyles)
                    {
                        if (currStyle is AreaTypeStyle
                            || currStyle is LineTypeStyle
                            || currStyle is PointTypeStyle)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }


        /// <summary>
        /// Converts the area rules in order, skipping any that come back null, and copies the
        /// legend flag and extended data; the line and point versions below follow the same
        /// pattern.
        /// </summary>
        private CompositeTypeStyle ConvertAreaToCompositeTypeStyle(AreaTypeStyle fts)
        {
            if (fts == null)
            {
                return null;
            }

            CompositeTypeStyle newStyle = new CompositeTypeStyle();
            foreach (AreaRule oldRule in fts.AreaRules)
            {
                CompositeRule newRule = ConvertAreaToCompositeRule(oldRule);
                if (newRule != null)
                {
                    newStyle.CompositeRules.Add(newRule);
                }
            }

            newStyle.ShowInLegend = fts.ShowInLegend;
            newStyle.ExtendedData1 = fts.ExtendedData1;

            return newStyle;
        }

        private CompositeTypeStyle ConvertLineToCompositeTypeStyle(LineTypeStyle fts)
        {
            if (fts == null)
            {
                return null;
            }

            CompositeTypeStyle newStyle = new CompositeTypeStyle();
            foreach (LineRule oldRule in fts.LineRules)
            {
                CompositeRule newRule = ConvertLineToCompositeRule(oldRule);
                if (newRule != null)
                {
                    newStyle.CompositeRules.Add(newRule);
                }
            }

            newStyle.ShowInLegend = fts.ShowInLegend;
            newStyle.ExtendedData1 = fts.ExtendedData1;

            return newStyle;
        }

        /// <summary>
        /// Display-as-text and overpost flags belong to the point style, so they are passed down to
        /// every rule's label.
        /// </summary>
        private CompositeTypeStyle ConvertPointToCompositeTypeStyle(PointTypeStyle fts)
        {
            if (fts == null)
            {
                return null;
            }

            CompositeTypeStyle newStyle = new CompositeTypeStyle();
            foreach (PointRule oldRule in fts.PointRules)
            {
                CompositeRule newRule = ConvertPointToCompositeRule(oldRule, fts.DisplayAsText, fts.AllowOverpost);
                if (newRule != null)
                {
                    newStyle.CompositeRules.Add(newRule);
                }
            }

            newStyle.ShowInLegend = fts.ShowInLegend;
            newStyle.ExtendedData1 = fts.ExtendedData1;

            return newStyle;
        }

        /// <summary>
        /// The composite symbolization gets the fill instance, then the stroke instance, then the
        /// label, in that order; filter, legend label and extended data are copied unchanged.
        /// </summary>
        private CompositeRule ConvertAreaToCompositeRule(AreaRule rule)
        {
            if (rule == null)
            {
                return null;
            }

            CompositeRule newRule = new CompositeRule();
            // Null when the rule has no area symbolization, in which case only the label is added.
            SymbolInstanceCollection newSymbol2Ds = ConvertAreaSymbolization2DToSymbolInstance(rule.AreaSymbolization2D);
            if (newSymbol2Ds != null)
            {
                foreach (SymbolInstance newSymbol in newSymbol2Ds)
                {
                    newRule.CompositeSymbolization.SymbolInstances.Add(newSymbol);
                }
            }
            if (rule.Label != null)
            {
                SymbolInstance labelInstance = ConvertLabelToSymbolInstance(rule.Label, GeometryContextType.Polygon, false, false);
                if (labelInstance != null)
                {
                    newRule.CompositeSymbolization.SymbolInstances.Add(labelInstance);
                }
            }

            newRule.Filter = rule.Filter;
            newRule.LegendLabel = rule.LegendLabel;
            newRule.ExtendedData1 = rule.ExtendedData1;

            return newRule;
        }

        /// <summary>
        /// Each converted stroke gets a RenderingPass equal to its position among the strokes that
        /// converted, and null results use no number. Example: strokes A, null, B get passes "0"
        /// and "1". The label instance gets no rendering pass.
        /// </summary>
        private CompositeRule ConvertLineToCompositeRule(LineRule rule)
        {
            if (rule == null)
            {
                return null;
            }

            CompositeRule newRule = new CompositeRule();
            SymbolInstance newSymbol2;
            UInt32 symbolCount = 0;
            foreach (Stroke oldSymbol2D in rule.LineSymbolization2Ds)
            {
                newSymbol2 = ConvertLineSymbolization2DToSymbolInstance(oldSymbol2D);
                if (newSymbol2 != null)
                {
                    newSymbol2.RenderingPass = symbolCount.ToString();
                    newRule.CompositeSymbolization.SymbolInstances.Add(newSymbol2);
                    ++symbolCount;
                }
            }
            if (rule.Label != null)
            {
                newSymbol2 = ConvertLabelToSymbolInstance(rule.Label, GeometryContextType.Line, false, false);
                if (newSymbol2 != null)
                {
                    newRule.CompositeSymbolization.SymbolInstances.Add(newSymbol2);
                }
            }

            newRule.Filter = rule.Filter;
            newRule.LegendLabel = rule.LegendLabel;
            newRule.ExtendedData1 = rule.ExtendedData1;

            return newRule;
        }

        /// <summary>
        /// The point symbolization helper returns an empty collection rather than null, so its
        /// result is looped over without a null check.
        /// </summary>
        private CompositeRule ConvertPointToCompositeRule(PointRule rule, bool displayAsText, bool allowOverpost)
        {
            if (rule == null)
            {
                return null;
            }

            CompositeRule newRule = new CompositeRule();
            if (rule.PointSymbolization2D != null)
            {
                SymbolInstanceCollection newSymbol2Ds = ConvertPointSymbolization2DToSymbolInstance(rule.PointSymbolization2D);
                foreach (SymbolInstance newSymbol2 in newSymbol2Ds)
                {
                    newRule.CompositeSymbolization.SymbolInstances.Add(newSymbol2);
                }
            }
            if (rule.Label != null)
            {
                SymbolInstance labelInstance = ConvertLabelToSymbolInstance(rule.Label, GeometryContextType.Point, displayAsText, allowOverpost);
                if (labelInstance != null)
                {
                    newRule.CompositeSymbolization.SymbolInstances.Add(labelInstance);
                }
            }

            newRule.Filter = rule.Filter;
            newRule.LegendLabel = rule.LegendLabel;
            newRule.ExtendedData1 = rule.ExtendedData1;

            return newRule;
        }

        /// <summary>
        /// Builds a text symbol instance for a label. Each parameter of the new text definition
        /// gets an override: the handled identifiers take values from the label and the rest keep
        /// the definition's default. Sizes are converted to millimetres with labelUnitFactor, and a
        /// size that is not a plain number is wrapped into an expression instead.
        /// </summary>
        private SymbolInstance ConvertLabelToSymbolInstance(Autodesk.Gis.ObjectModels.LayerDefinition.TextSymbol label, GeometryContextType geometry,
            bool displayAsText, bool allowOverpost)
        {
            if (label == null)
            {
                return null;
            }

            SimpleSymbolDefinition textDefinition = DefaultSymbolizations.CreateTextSymbol();
            // temp syntax since the standard label doesn't have these parameters
            DefaultSymbolizations.AddHorizontalAlignmentParameter(textDefinition);
            DefaultSymbolizations.AddVerticalAlignmentParameter(textDefinition);
            DefaultSymbolizations.AddUsageForLabels(textDefinition, geometry, true);

            const double mmPerMeter = 1000.0;
            // Millimetres per label unit: UnitToMeters of one unit times 1000. Example: a unit for
            // which UnitToMeters returns 0.001 gives a factor of 1.0.
            double labelUnitFactor = LengthConversion.UnitToMeters(label.Unit, 1.0) * mmPerMeter;

            SymbolInstance instance = DefaultSymbolizations.CreateLabelInstance(textDefinition, geometry);
            // For point styles shown as text, the exclusion check is turned off and the label adds
            // itself to the exclusion region unless overposting is allowed; bool.ToString writes
            // "True" or "False".
            if (displayAsText)
            {
                instance.PositioningAlgorithm = "'Default'";
                instance.CheckExclusionRegion = "false";
                instance.AddToExclusionRegion = (!allowOverpost).ToString();
            }

            // Overrides made along with the instance are dropped, so the loop below is the only
            // source of override values.
            instance.ParameterOverrides.Overrides.Clear();
            foreach (Parameter param in textDefinition.ParameterDefinition.Parameters)
            {
                // handled the parameters in symbol definition
                if (DefaultSymbolizations.OverrideExists(instance, param, textDefinition.Name))
                {
                    continue;
                }

                Override param_override = new Override();
                param_override.SymbolName = textDefinition.Name;
                param_override.ParameterIdentifier = param.Identifier;
                string value = param.DefaultValue;
                if (param.Identifier == PARAM_OVERRIDE_CONTENT)
                {
                    value = label.Text.Replace('\n', ' ');	//'\n' is still being written to the text symbol 
                }
                else if (param.Identifier == PARAM_OVERRIDE_FONTNAME)
                {
                    // Single quotes are removed from the font name before it is quoted, so a name
                    // like A'B becomes 'AB' and cannot close the quoted string early.
                    value = "'" + label.FontName.Replace("'", "") + "'";
                }
                else if (param.Identifier == PARAM_OVERRIDE_BOLD)
                {
                    value = label.Bold;
                }
                else if (param.Identifier == PARAM_OVERRIDE_ITALIC)
                {
                    value = label.Italic;
                }
                else if (param.Identifier == PARAM_OVERRIDE_UNDERLINED)
                {
                    value = label.Underlined;
                }
                else if (param.Identifier == PARAM_OVERRIDE_JUSTIFICATION)
                {
                    // Justification is always Left, whatever the label's own alignment.
                    value = "'Left'";
                }
                else if (param.Identifier == PARAM_OVERRIDE_FONTHEIGHT)
                {
                    // A numeric SizeY is scaled to millimetres, so "2.5" with a factor of 1000
                    // gives "2500"; any other SizeY becomes "(SizeY)*factor" and stays an
                    // expression.
                    double sizeYInDouble = 0.0;
                    if (Double.TryParse(label.SizeY, out sizeYInDouble))
                    {
                        double fontHeight = sizeYInDouble * labelUnitFactor;
                        value = fontHeight.ToString();
                    }
                    else
                    {
                        value = String.Format("({0})*{1}", label.SizeY, labelUnitFactor);
                    }
                }
                else if (param.Identifier == PARAM_OVERRIDE_GHOSTCOLOR)
                {
                    // The ghost color is set only for Ghosted backgrounds; other background styles
                    // keep the parameter default.
                    if (label.BackgroundStyle == BackgroundStyle.Ghosted)
                    {
                        value = label.BackgroundColor;
                    }
                }
                else if (param.Identifier == PARAM_OVERRIDE_FRAMELINECOLOR)
                {
                    // Frame line and fill colors copy the background color only for Opaque labels;
                    // every other style writes the fixed color string below.
                    if (label.BackgroundStyle == BackgroundStyle.Opaque)
                    {
                        value = label.BackgroundColor;
                    }
                    else
                    {
                        value = "0x00000000";
                    }
                }
                else if (param.Identifier == PARAM_OVERRIDE_FRAMEFILLCOLOR)
                {
                    if (label.BackgroundStyle == BackgroundStyle.Opaque)
                    {
                        value = label.BackgroundColor;
                    }
                    else
                    {
                        value = "0x00000000";
                    }
                }
                else if (param.Identifier == PARAM_OVERRIDE_TEXTCOLOR)
                {
                    value = label.ForegroundColor;
                }
                else if (param.Identifier == PARAM_OVERRIDE_ROTATION)
                {
                    value = label.Rotation;
                }
                else if (param.Identifier == PARAM_OVERRIDE_HALIGNMENT)
                {
                    value = label.HorizontalAlignment;
                }
                else if (param.Identifier == PARAM_OVERRIDE_VALIGNMENT)
                {
                    value = label.VerticalAlignment;
                }

                param_override.ParameterValue = value;
                instance.ParameterOverrides.Overrides.Add(param_override);
            }

            instance.SizeContext = label.SizeContext;

            double sizeXInDouble = 0.0;
            // ScaleX relates the label width in millimetres to DefaultLabelSizeX. Example: SizeX
            // "6" with a factor of 1 gives 6/3 = 2. A non-numeric SizeX becomes "(SizeX)*"
            // followed by the factor divided by 3.
            if (Double.TryParse(label.SizeX, out sizeXInDouble))
            {
                instance.ScaleX = (sizeXInDouble * labelUnitFactor / DefaultLabelSizeX).ToString();
            }
            else
            {
                instance.ScaleX = String.Format("({0})*{1}", label.SizeX, labelUnitFactor / DefaultLabelSizeX);
            }

            // Line labels that have no advanced placement, or whose ScaleLimit is zero, use the
            // default positioning algorithm.
            if (geometry == GeometryContextType.Line)
            {
                if (label.AdvancedPlacement == null
                    || label.AdvancedPlacement.ScaleLimit == 0.0)
                {
                    instance.PositioningAlgorithm = "'Default'";
                }
            }

            instance.ExtendedData1 = label.ExtendedData1;

            return instance;
        }

        /// <summary>
        /// Returns the fill instance ahead of the stroke instance and skips either one when it
        /// converts to null; once the symbolization exists the result is never null, though it may
        /// be empty.
        /// </summary>
        private SymbolInstanceCollection ConvertAreaSymbolization2DToSymbolInstance(AreaSymbolizationFill areaSymbolization2D)
        {
            if (areaSymbolization2D == null)
            {
                return null;
            }

            Autodesk.Gis.ObjectModels.LayerDefinition.SymbolInstance newSymbol1 = ConvertFillToSymbolInstance(areaSymbolization2D.Fill, GeometryContextType.Polygon);
            Autodesk.Gis.ObjectModels.LayerDefinition.SymbolInstance newSymbol2 = ConvertStrokeToSymbolInstance(areaSymbolization2D.Stroke, GeometryContextType.Polygon);

            SymbolInstanceCollection newSymbol2Ds = new SymbolInstanceCollection();
            if (newSymbol1 != null)
            {
                newSymbol2Ds.Add(newSymbol1);
            }
            if (newSymbol2 != null)
            {
                newSymbol2Ds.Add(newSymbol2);
            }

            return newSymbol2Ds;
        }

        private SymbolInstance ConvertLineSymbolization2DToSymbolInstance(Stroke stroke)
        {
            return ConvertStrokeToSymbolInstance(stroke, GeometryContextType.Line);
        }

        /// <summary>
        /// Builds at most one instance for a point symbol. Mark, font and block symbols each set
        /// outInstance and their own scale. The shared loop then sets the size context, the
        /// insertion offsets and, for all but font symbols, ScaleX and ScaleY. A null symbolization
        /// or symbol, or a symbol kind that sets no instance, gives an empty collection.
        /// </summary>
        private SymbolInstanceCollection ConvertPointSymbolization2DToSymbolInstance(PointSymbolization2D ptSym2D)
        {
            SymbolInstanceCollection newSymbol2Ds = new SymbolInstanceCollection();
            if (ptSym2D == null || ptSym2D.Symbol == null)
            {
                return newSymbol2Ds;
            }

            Symbol inSymbol = ptSym2D.Symbol;
            SymbolInstance outInstance = null;

            const double mmPerMeter = 1000.0;
            // Millimetres per symbol unit, as for labels. The default scale is this divided by
            // DefaultPointHeight, so it is 1000/3 ≈ 333.33 when UnitToMeters returns 1.
            double mapUnitFactor = LengthConversion.UnitToMeters(inSymbol.Unit, 1.0) * mmPerMeter;

            double scaleX = mapUnitFactor / DefaultPointHeight;
            double scaleY = mapUnitFactor / DefaultPointHeight;

            bool textSpecialHandling = false;
            bool appendSymbolInstace = false;
            if (inSymbol is MarkSymbol)
            {
                MarkSymbol markSymbol = ptSym2D.Symbol as MarkSymbol;
                string standardStyleName = StyleMapping.GetMappedPointPatternName(markSymbol.Shape.ToString());
                SymbolDefinitionBase pattern = StandardSymbols.FindPointSymbol(standardStyleName);
                SimpleSymbolDefinition ptSymDdefinition = pattern.Clone() as SimpleSymbolDefinition;

                outInstance = DefaultSymbolizations.CreateInstance(ptSymDdefinition, GeometryContextType.Point);
                // Only the overrides that CreateInstance already produced are updated; this list
                // is not cleared first, unlike the font and stroke paths. The line color keeps its
                // default when the mark has no edge.
                foreach (Override p_override in outInstance.ParameterOverrides.Overrides)
                {
                    if (p_override.ParameterIdentifier == PARAM_OVERRIDE_FILLCOLOR)
                    {
                        p_override.ParameterValue = markSymbol.Fill.ForegroundColor;
                    }
                    else if (p_override.ParameterIdentifier == PARAM_OVERRIDE_LINECOLOR)
                    {
                        if (markSymbol.Edge != null)
                        {
                            p_override.ParameterValue = markSymbol.Edge.Color;
                        }
                    }
                    else if (p_override.ParameterIdentifier == PARAM_OVERRIDE_ROTATION)
                    {
                        p_override.ParameterValue = markSymbol.Rotation;
                    }
                }

                // set scale factors
                double renderingFactorX = 1.0;
                double renderingFactorY = 1.0;
                // With an empty pattern and a null symbol, GetProperScaleFactor takes its point
                // branch and returns true with 1.5, so the reset to 1.0 is not reached. scaleX
                // then becomes the unit factor / 3 * 1.5, for example 1000/3*1.5 = 500.
                if (!GetProperScaleFactor(string.Empty, null, GeometryContextType.Point, out renderingFactorX, out renderingFactorY))
                {
                    renderingFactorX = renderingFactorY = 1.0;
                }

                scaleX = mapUnitFactor / DefaultPointHeight * renderingFactorX;
                scaleY = mapUnitFactor / DefaultPointHeight * renderingFactorY;
            }
            else if (inSymbol is ImageSymbol)
            {
            }
            else if (inSymbol is FontSymbol)
            {
                FontSymbol fontSymbol = inSymbol as FontSymbol;
                SimpleSymbolDefinition textDefinition = DefaultSymbolizations.CreateTextSymbol();
                // temp syntax since the standard label doesn't have these parameters
                DefaultSymbolizations.AddHorizontalAlignmentParameter(textDefinition);
                DefaultSymbolizations.AddVerticalAlignmentParameter(textDefinition);
                DefaultSymbolizations.AddPointUsage(textDefinition);

                outInstance = DefaultSymbolizations.CreateInstance(textDefinition, GeometryContextType.Point);

                // Every text parameter gets an explicit override: character and font name are
                // wrapped in single quotes, booleans are written with bool.ToString, and a numeric
                // SizeY is multiplied by the unit factor.
                outInstance.ParameterOverrides.Overrides.Clear();
                foreach (Parameter param in textDefinition.ParameterDefinition.Parameters)
                {
                    Override param_override = new Override();
                    param_override.SymbolName = textDefinition.Name;
                    param_override.ParameterIdentifier = param.Identifier;
                    string value = param.DefaultValue;
                    if (param.Identifier == PARAM_OVERRIDE_CONTENT)
                    {
                        value = "'" + fontSymbol.Character + "'";
                    }
                    else if (param.Identifier == PARAM_OVERRIDE_FONTNAME)
                    {
                        value = "'" + fontSymbol.FontName + "'";
                    }
                    else if (param.Identifier == PARAM_OVERRIDE_BOLD)
                    {
                        value = fontSymbol.Bold.ToString();
                    }
                    else if (param.Identifier == PARAM_OVERRIDE_ITALIC)
                    {
                        value = fontSymbol.Italic.ToString();
                    }
                    else if (param.Identifier == PARAM_OVERRIDE_UNDERLINED)
                    {
                        value = fontSymbol.Underlined.ToString();
                    }
                    else if (param.Identifier == PARAM_OVERRIDE_FONTHEIGHT)
                    {
                        double sizeYInDouble = 0.0;
                        if (Double.TryParse(fontSymbol.SizeY, out sizeYInDouble))
                        {
                            value = (sizeYInDouble * mapUnitFactor).ToString();
                        }
                        else
                        {
                            value = String.Format("({0})*{1}", fontSymbol.SizeY, mapUnitFactor);
                        }
                    }
                    else if (param.Identifier == PARAM_OVERRIDE_TEXTCOLOR)
                    {
                        value = fontSymbol.ForegroundColor;
                    }
                    else if (param.Identifier == PARAM_OVERRIDE_ROTATION)
                    {
                        value = fontSymbol.Rotation;
                    }

                    param_override.ParameterValue = value;
                    outInstance.ParameterOverrides.Overrides.Add(param_override);
                }
                // Font symbols skip the ScaleX/ScaleY step below; their size goes into the
                // FONTHEIGHT override instead.
                textSpecialHandling = true;
            }
            else if (inSymbol is W2DSymbolX)
            {
            }
            else if (inSymbol is BlockSymbol)
            {
                // Any exception while converting the block leaves outInstance null, so the point
                // gets no symbol and the exception does not propagate.
                try
                {
                    // Starting sizes passed by reference; ConvertBlock may replace them with the
                    // width and height reported by the converter.
                    double blkWidth = 10.0;
                    double blkHeight = 10.0;
                    outInstance = ConvertBlock(inSymbol as BlockSymbol, ref blkWidth, ref blkHeight);
                    // The larger side sets the scale, so after ScaleX = SizeX * scaleX is applied
                    // the block's longer side comes to SizeX millimetres. Example: width 20 and
                    // height 5 give scaleX = factor/20. A size that is not positive keeps the
                    // point default.
                    double renderingSize = (blkWidth > blkHeight) ? blkWidth : blkHeight;
                    if (renderingSize > 0.0)
                    {
                        scaleX = mapUnitFactor / renderingSize;
                        scaleY = mapUnitFactor / renderingSize;
                    }
                }
                catch (System.Exception)
                {
                    // do nothing
                }
            }

            if (outInstance != null)
            {
                newSymbol2Ds.Add(outInstance);
            }

            // Offsets are (0.5 minus the insertion point) times the size times the unit factor.
            // Example: InsertionPointX 0.2, SizeX 10 and factor 1000 give 0.3*10*1000 = 3000, and
            // an insertion point of 0.5 gives zero.
            foreach (SymbolInstance newSymbol2 in newSymbol2Ds)
            {
                newSymbol2.SizeContext = inSymbol.SizeContext;

                if (!appendSymbolInstace)
                {
                    double renderingFactorX = mapUnitFactor;
                    double renderingFactorY = mapUnitFactor;
                    double posX = 0.0;
                    double posY = 0.0;
                    double sizeX = 0.0;
                    double sizeY = 0.0;
                    // If the insertion point parses but the size does not, a value of exactly 0.5
                    // still gives a literal "0.0"; any other mix goes to REESES_EXPR_FORMAT2,
                    // built from the raw strings and the unit factor.
                    if (Double.TryParse(inSymbol.InsertionPointX, out posX)
                        && Double.TryParse(inSymbol.SizeX, out sizeX))
                    {
                        newSymbol2.InsertionOffsetX = ((0.5 - posX) * sizeX * renderingFactorX).ToString();
                    }
                    else if (Double.TryParse(inSymbol.InsertionPointX, out posX)
                        && 0.5 == posX)
                    {
                        newSymbol2.InsertionOffsetX = "0.0";
                    }
                    else
                    {
                        newSymbol2.InsertionOffsetX = String.Format(REESES_EXPR_FORMAT2, inSymbol.InsertionPointX, inSymbol.SizeX, mapUnitFactor);
                    }

                    if (Double.TryParse(inSymbol.InsertionPointY, out posY)
                        && Double.TryParse(inSymbol.SizeY, out sizeY))
                    {
                        newSymbol2.InsertionOffsetY = ((0.5 - posY) * sizeY * renderingFactorY).ToString();
                    }
                    else if (Double.TryParse(inSymbol.InsertionPointY, out posY)
                        && 0.5 == posY)
                    {
                        newSymbol2.InsertionOffsetY = "0.0";
                    }
                    else
                    {
                        newSymbol2.InsertionOffsetY = String.Format(REESES_EXPR_FORMAT2, inSymbol.InsertionPointY, inSymbol.SizeY, mapUnitFactor);
                    }
                }

                // ScaleX is SizeX times the scale chosen for the symbol kind, so SizeX 2 with
                // scaleX 500 gives "1000"; a non-numeric size goes through REESES_EXPR_FORMAT
                // along with the scale.
                if (!textSpecialHandling)
                {
                    double sizeX = 0.0;
                    double sizeY = 0.0;
                    if (Double.TryParse(inSymbol.SizeX, out sizeX))
                    {
                        newSymbol2.ScaleX = (sizeX * scaleX).ToString();
                    }
                    else
                    {
                        newSymbol2.ScaleX = String.Format(REESES_EXPR_FORMAT, inSymbol.SizeX, scaleX);
                    }

                    if (Double.TryParse(inSymbol.SizeY, out sizeY))
                    {
                        newSymbol2.ScaleY = (sizeY * scaleY).ToString();
                    }
                    else
                    {
                        newSymbol2.ScaleY = String.Format(REESES_EXPR_FORMAT, inSymbol.SizeY, scaleY);
                    }
                }
            }

            return newSymbol2Ds;
        }

        /// <summary>
        /// Tries block converter sources in order: the block's own drawing file (cached), then a
        /// new converter on the database pointer (disposed after use), then the working database
        /// path (cached). A constructor failure moves on to the next source, and the result is null
        /// when none is available. sizeX and sizeY are passed straight through to Convert.
        /// </summary>
        private Autodesk.Gis.ObjectModels.LayerDefinition.SymbolInstance ConvertBlock(BlockSymbol block, ref double sizeX, ref double sizeY)
        {
            if (block == null)
            {
                return null;
            }

            Autodesk.Gis.ObjectModels.LayerDefinition.SymbolInstance outInstance = null;
            bool releaseConverter = false;
            ManagedBlockConverter converter = null;
            if (File.Exists(block.DrawingName))
            {
                try
                {
                    // The key is uppercased, so the same drawing reached through paths with
                    // different casing reuses one converter.
                    if (!_cachedBlockConverters.TryGetValue(block.DrawingName.ToUpper(), out converter))
                    {
                        converter = new ManagedBlockConverter(block.DrawingName);
                        _cachedBlockConverters.Add(block.DrawingName.ToUpper(), converter);
                    }
                    // Marks the converter as owned by the cache, so it must not be disposed here.
                    releaseConverter = true;
                }
                catch
                {
                    converter = null;
                }
            }
            if (converter == null && _pWorkingDatabase != IntPtr.Zero)
            {
                try
                {
                    converter = new ManagedBlockConverter(_pWorkingDatabase);
                }
                catch
                {
                    converter = null;
                }
            }
            if (converter == null && !string.IsNullOrEmpty(_workingDatabasePath))
            {
                try
                {
                    if (!_cachedBlockConverters.TryGetValue(_workingDatabasePath.ToUpper(), out converter))
                    {
                        converter = new ManagedBlockConverter(_workingDatabasePath);
                        _cachedBlockConverters.Add(_workingDatabasePath.ToUpper(), converter);
                    }
                    releaseConverter = true;
                }
                catch
                {
                    converter = null;
                }
            }

            if (converter == null)
            {
                return null;
            }

            SymbolDefinitionBase blockSymbol = converter.Convert(block.BlockName, ref sizeX, ref sizeY);

            // Only the uncached, pointer-based converter is disposed here; cached ones stay open
            // for later blocks and are released in Dispose.
            if (!releaseConverter)
            {
                converter.Dispose();
            }

            // A converted definition of any other type leaves outInstance null.
            if (blockSymbol is SimpleSymbolDefinition)
            {
                outInstance = DefaultSymbolizations.CreateInstance(blockSymbol as SimpleSymbolDefinition, GeometryContextType.Point);
            }
            else if (blockSymbol is CompoundSymbolDefinition)
            {
                outInstance = DefaultSymbolizations.CreateInstance(blockSymbol as CompoundSymbolDefinition, GeometryContextType.Point);
            }

            if (outInstance != null)
            {
                // Identifiers are matched by substring, so any parameter whose name contains
                // COLORBYLAYER, COLORBYBLOCK or ROTATION takes the block's layer color, block
                // color or rotation. An identifier that matches more than one test ends with the
                // value of the last match.
                foreach (Override overrideItem in outInstance.ParameterOverrides.Overrides)
                {
                    // in case of indirect color reference, should change it into block's color, since we cloned normal one and cannot get the block's color
                    if(overrideItem.ParameterIdentifier.Contains("COLORBYLAYER"))
                    {
                        overrideItem.ParameterValue = block.LayerColor;
                    }
                    if (overrideItem.ParameterIdentifier.Contains("COLORBYBLOCK"))
                    {
                        overrideItem.ParameterValue = block.BlockColor;
                    }
                    if(overrideItem.ParameterIdentifier.Contains(PARAM_OVERRIDE_ROTATION))
                    {
                        overrideItem.ParameterValue = block.Rotation;
                    }
                }
            }

            return outInstance;
        }

        /// <summary>
        /// Maps the stroke's line style to a standard line symbol, clones it and overrides every
        /// parameter: LINECOLOR from the stroke color, LINEWEIGHT in millimetres when it is
        /// numeric, and the rest at their defaults. The scale comes from GetProperScaleFactor using
        /// the thickness in millimetres; when that returns false, ScaleX and ScaleY are not set.
        /// </summary>
        private SymbolInstance ConvertStrokeToSymbolInstance(Stroke stroke, GeometryContextType geometry)
        {
            if (stroke == null)
            {
                return null;
            }

            string standardStyleName = StyleMapping.GetMappedLinePatternName(stroke.LineStyle);
            SymbolDefinitionBase pattern = StandardSymbols.FindLineSymbol(standardStyleName);
            SimpleSymbolDefinition result = pattern.Clone() as SimpleSymbolDefinition;

            SymbolInstance outInstance = DefaultSymbolizations.CreateInstance(result, geometry);
            outInstance.ParameterOverrides.Overrides.Clear();
            foreach (Parameter param in result.ParameterDefinition.Parameters)
            {
                Override param_override = new Override();
                param_override.SymbolName = result.Name;
                param_override.ParameterIdentifier = param.Identifier;
                string value = param.DefaultValue;
                if (param.Identifier == PARAM_OVERRIDE_LINECOLOR)
                {
                    value = stroke.Color;
                }
                else if (param.Identifier == PARAM_OVERRIDE_LINEWEIGHT)
                {
                    const double mmPerMeter = 1000.0;
                    // Example: Thickness "0.5" in a unit for which UnitToMeters returns 1 gives
                    // "500"; a non-numeric Thickness is written unchanged.
                    double factor = LengthConversion.UnitToMeters(stroke.Unit, 1.0) * mmPerMeter;
                    value = stroke.Thickness;
                    double thicknessValue = 0.0;
                    if (Double.TryParse(stroke.Thickness, out thicknessValue))
                    {
                        value = (thicknessValue * factor).ToString();
                    }
                }

                param_override.ParameterValue = value;
                outInstance.ParameterOverrides.Overrides.Add(param_override);
            }

            double factorX = 0.0;
            double factorY = 0.0;
            double lineThickness = 0.0;
            // Thickness stays 0 when it is not numeric, which turns off the dash and dot widening
            // in GetProperScaleFactor.
            if (Double.TryParse(stroke.Thickness, out lineThickness))
            {
                lineThickness = LengthConversion.UnitToMeters(stroke.Unit, lineThickness) * 1000.0;
            }
            if (GetProperScaleFactor(stroke.LineStyle, result, GeometryContextType.Line, lineThickness, out factorX, out factorY))
            {
                outInstance.ScaleX = factorX.ToString();
                outInstance.ScaleY = factorY.ToString();
            }
            outInstance.SizeContext = stroke.SizeContext;
            outInstance.ExtendedData1 = stroke.ExtendedData1;
            return outInstance;
        }

        /// <summary>
        /// Builds a fill instance from the mapped area pattern. Patterns other than SOLID first get
        /// a background layer, so FILLCOLOR or HATCHCOLOR and also BACKGROUNDCOLOR can be
        /// overridden from the fill.
        /// </summary>
        private SymbolInstance ConvertFillToSymbolInstance(Autodesk.Gis.ObjectModels.LayerDefinition.Fill fill, GeometryContextType geometry)
        {
            if (fill == null)
            {
                return null;
            }

            string standardStyleName = StyleMapping.GetMappedAreaPatternName(fill.FillPattern);
            // A pattern that maps to None, compared without case, produces no fill instance, and
            // the area rule then carries only its stroke.
            if (standardStyleName.Equals("None", StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }

            SymbolDefinitionBase pattern = StandardSymbols.FindAreaSymbol(standardStyleName);
            pattern = pattern.Clone() as SymbolDefinitionBase;
            if (!standardStyleName.Equals("SOLID", StringComparison.OrdinalIgnoreCase))
            {
                AddSymbolBackground(pattern);
            }

            SymbolInstance outInstance = null;
            if (pattern is SimpleSymbolDefinition)
            {
                SimpleSymbolDefinition sspattern = pattern as SimpleSymbolDefinition;
                outInstance = DefaultSymbolizations.CreateInstance(sspattern, geometry);

                outInstance.ParameterOverrides.Overrides.Clear();
                AddParameterOverride(outInstance, sspattern, fill);

                double factorX = 0.0;
                double factorY = 0.0;
                if (GetProperScaleFactor(fill.FillPattern, sspattern, geometry, out factorX, out factorY))
                {
                    outInstance.ScaleX = factorX.ToString();
                    outInstance.ScaleY = factorY.ToString();
                }
            }
            else if (pattern is CompoundSymbolDefinition)
            {
                CompoundSymbolDefinition cspattern = pattern as CompoundSymbolDefinition;
                outInstance = DefaultSymbolizations.CreateInstance(cspattern, geometry);

                outInstance.ParameterOverrides.Overrides.Clear();
                // Overrides are added for every simple symbol, including the background-only
                // symbol inserted by AddSymbolBackground.
                foreach (SimpleSymbol item in cspattern.SimpleSymbols)
                {
                    SimpleSymbolDefinition sspattern = item.SimpleSymbolDefinition;
                    AddParameterOverride(outInstance, sspattern, fill);
                }

                double factorX = 0.0;
                double factorY = 0.0;
                // For a non-SOLID compound pattern, AddSymbolBackground inserted a background-only
                // symbol at index 0, so index 1 is the pattern's own first symbol and its repeat
                // sets the scale.
                int simpleSymbolIndex = cspattern.SimpleSymbols.Count > 1 ? 1 : 0;
                if (GetProperScaleFactor(fill.FillPattern, cspattern.SimpleSymbols[simpleSymbolIndex].SimpleSymbolDefinition, geometry, out factorX, out factorY))
                {
                    outInstance.ScaleX = factorX.ToString();
                    outInstance.ScaleY = factorY.ToString();
                }
            }
            outInstance.ExtendedData1 = fill.ExtendedData1;

            return outInstance;
        }

        /// <summary>
        /// Adds a rectangle the size of one pattern repeat, filled through the %BACKGROUNDCOLOR%
        /// parameter, together with that parameter's definition. A simple symbol gets the rectangle
        /// in its own graphics. A compound symbol gets a new simple symbol inserted first, cloned
        /// from the standard Solid area symbol with its graphics and parameters cleared. The
        /// rectangle is added only when the target symbol has an area usage.
        /// </summary>
        private static void AddSymbolBackground(SymbolDefinitionBase symbolBase)
        {
            if (symbolBase == null)
            {
                return;
            }

            SimpleSymbolDefinition ssSymbol = null;
            if (symbolBase is SimpleSymbolDefinition)
            {
                ssSymbol = symbolBase as SimpleSymbolDefinition;
            }
            else if (symbolBase is CompoundSymbolDefinition)
            {
                CompoundSymbolDefinition mySymbol = symbolBase as CompoundSymbolDefinition;
                if (mySymbol.SimpleSymbols.Count > 0)
                {
                    SymbolDefinitionBase someSymbol = StandardSymbols.FindAreaSymbol("Solid");
                    ssSymbol = (someSymbol as SymbolDefinitionBase).Clone() as SimpleSymbolDefinition;
                    ssSymbol.Graphics.GraphicBases.Clear();
                    ssSymbol.ParameterDefinition.Parameters.Clear();
                    SimpleSymbol mySSSymbol = new SimpleSymbol();
                    mySSSymbol.SimpleSymbolDefinition = ssSymbol;
                    mySymbol.SimpleSymbols.Insert(0, mySSSymbol);
                }
            }

            if (ssSymbol != null && ssSymbol.AreaUsage != null)
            {
                AreaUsage areaUsage = ssSymbol.AreaUsage;
                Autodesk.Gis.ObjectModels.SymbolDefinition.Path bgPath = new Autodesk.Gis.ObjectModels.SymbolDefinition.Path();
                // Example: RepeatX 10 and RepeatY 5 give "M 0,0 h 10 v 5 h -10 z", a closed 10 by
                // 5 rectangle.
                bgPath.Geometry = string.Format("M 0,0 h {0} v {1} h -{0} z", areaUsage.RepeatX, areaUsage.RepeatY);
                bgPath.FillColor = string.Format("%{0}%", PARAM_OVERRIDE_BACKGROUNDCOLOR);
                // Placed at the front of the graphics list, ahead of the pattern's own graphics.
                ssSymbol.Graphics.GraphicBases.Insert(0, bgPath);
                Parameter symbolBGParam = new Parameter();
                symbolBGParam.Identifier = PARAM_OVERRIDE_BACKGROUNDCOLOR;
                symbolBGParam.DataType = DataType.ARGB;
                symbolBGParam.DefaultValue = "0xFFFFFFFF";
                symbolBGParam.DisplayName = LocalizedStrings.GetString("AreaSymbol.Backgroundcolor.DisplayName"); ;
                symbolBGParam.Description = LocalizedStrings.GetString("AreaSymbol.Backgroundcolor.Description");
                ssSymbol.ParameterDefinition.Parameters.Add(symbolBGParam);
            }
        }

        /// <summary>
        /// Adds an override for each of the symbol's parameters unless OverrideExists reports one
        /// already. FILLCOLOR and HATCHCOLOR take the fill's foreground color, BACKGROUNDCOLOR
        /// takes its background color, and all others keep their defaults. A null argument adds
        /// nothing.
        /// </summary>
        private static void AddParameterOverride(SymbolInstance instance, SimpleSymbolDefinition symbol, Autodesk.Gis.ObjectModels.LayerDefinition.Fill fill)
        {
            if (instance == null || symbol == null || fill == null)
            {
                return;
            }

            foreach (Parameter param in symbol.ParameterDefinition.Parameters)
            {
                // handled the parameters in symbol definition
                if (DefaultSymbolizations.OverrideExists(instance, param, symbol.Name))
                {
                    continue;
                }

                Override param_override = new Override();
                param_override.SymbolName = symbol.Name;
                param_override.ParameterIdentifier = param.Identifier;
                string value = param.DefaultValue;
                if (param.Identifier == PARAM_OVERRIDE_FILLCOLOR)
                {
                    value = fill.ForegroundColor;
                }
                else if (param.Identifier == PARAM_OVERRIDE_HATCHCOLOR)
                {
                    value = fill.ForegroundColor;
                }
                else if (param.Identifier == PARAM_OVERRIDE_BACKGROUNDCOLOR)
                {
                    value = fill.BackgroundColor;
                }
                param_override.ParameterValue = value;
                instance.ParameterOverrides.Overrides.Add(param_override);
            }
        }

        /// <summary>
        /// Overload without thickness, used for fills and point symbols.
        /// </summary>
        private static bool GetProperScaleFactor(string pattern, SimpleSymbolDefinition symbol, GeometryContextType geometry,
            out double factorX, out double factorY)
        {
            return GetProperScaleFactor(pattern, symbol, geometry, 0.0, out factorX, out factorY);
        }

        /// <summary>
        /// Sets scale factors for a standard pattern and returns whether they apply; both start at
        /// 1.0. Non-point geometry with an empty pattern or a null symbol returns false, and SOLID
        /// returns true with 1.0. Otherwise the factor is the preview width in millimetres over the
        /// symbol's repeat, and the return value says whether the repeat parsed, so a repeat of 0
        /// returns true with 1.0.
        /// </summary>
        private static bool GetProperScaleFactor(string pattern, SimpleSymbolDefinition symbol, GeometryContextType geometry, double thickness,
            out double factorX, out double factorY)
        {
            factorX = factorY = 1.0;
            if (string.IsNullOrEmpty(pattern) || symbol == null)
            {
                if (GeometryContextType.Point != geometry)
                {
                    return false;
                }
            }

            bool useRepeat = false;
            double repeat = 0.0;

            if (GeometryContextType.Polygon == geometry)
            {
                if (pattern.Equals("SOLID", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (symbol.AreaUsage != null)
                {
                    useRepeat = double.TryParse(symbol.AreaUsage.RepeatX, out repeat);
                    if (useRepeat && 0.0 != repeat)
                    {
                        double widthToPreview = 1.0;
                        double offsetToPreview = 0.0;
                        // Example: a pattern with no standard repeat uses 100 points, so with
                        // RepeatX 10 the factor is 100*0.3528/10 ≈ 3.528, applied to both axes.
                        if (!StyleMapping.GetStandardAreaRepeat(pattern, out widthToPreview, out offsetToPreview))
                        {
                            widthToPreview = DefaultWidthToPreviewForAreaRepeatX;
                        }

                        const double mmPerPoint = 0.35277777777777775;
                        factorX = widthToPreview * mmPerPoint / repeat;
                        factorY = factorX;
                    }
                }
            }
            else if (GeometryContextType.Line == geometry)
            {
                if (pattern.Equals("SOLID", StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }

                if (symbol.LineUsage != null)
                {
                    useRepeat = double.TryParse(symbol.LineUsage.Repeat, out repeat);
                    if (useRepeat && 0.0 != repeat)
                    {
                        double widthToPreview = 1.0;
                        double offsetToPreview = 0.0;
                        if (!StyleMapping.GetStandardLineRepeat(pattern, out widthToPreview, out offsetToPreview))
                        {
                            widthToPreview = DefaultWidthToPreviewForLineRepeat;
                        }

                        const double mmPerPoint = 0.35277777777777775;
                        widthToPreview *= mmPerPoint;
                        // Thick lines widen the preview by the thickness once per dot and twice
                        // per dash. Example: 25.4 points is about 8.961 mm; with thickness 0.5,
                        // two dashes and one dot, 0.5*5 = 2.5 is added, and a repeat of 10 gives a
                        // factor of about 1.146.
                        if (thickness > 0.0)
                        {
                            int dashCount = 0;
                            int dotCount = 0;
                            if (StyleMapping.GetDashDotCount(pattern, out dashCount, out dotCount))
                            {
                                double thicknessOffset = thickness * (dashCount * 2 + dotCount);
                                widthToPreview += thicknessOffset;
                            }
                        }
                        factorX = widthToPreview / repeat;
                        factorY = factorX;
                    }
                }
            }
            else if (GeometryContextType.Point == geometry)
            {
                // Points always get 1.5 on both axes and a true result, whatever the pattern and
                // symbol.
                factorX = factorY = 1.5;
                useRepeat = true;
            }

            return useRepeat;
        }

    }
}

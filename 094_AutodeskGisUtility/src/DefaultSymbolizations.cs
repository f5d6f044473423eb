using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;
using System.Collections.Generic;

namespace Autodesk.Gis.Utility
{
    /// <summary>
    /// Factory helpers for default symbol definitions and symbol instances. In every symbol built
    /// here, a graphic property holding "%NAME%" is tied to the parameter whose identifier is NAME,
    /// so a placeholder and its parameter must be renamed together.
    /// </summary>
    public class DefaultSymbolizations
    {
        /// <summary>
        /// Creates a Parameter from the passed in values.
        /// Sets the display name and description with localized values.
        /// </summary>
        public static Parameter CreateParameter(string sponsor, string id, DataType dataType, string defaultValue)
        {
            Parameter p = new Parameter();

            p.Identifier = id;
            p.DataType = dataType;
            p.DefaultValue = defaultValue;
            // The lookup key is sponsor.id.DisplayName, for example
            // "PointSymbol.FILLCOLOR.DisplayName", so the sponsor and id passed in must match
            // entries in the localized string table.
            p.DisplayName = LocalizedStrings.GetString(sponsor + "." + id + ".DisplayName");
            p.Description = LocalizedStrings.GetString(sponsor + "." + id + ".Description");
            return p;
        }

        /// <summary>
        /// Creates a point symbol with a fill color.
        /// </summary>
        /// <returns>SimpleSymbolDefinition object representing the new symbol.</returns>
        public static SimpleSymbolDefinition CreatePointSymbol()
        {
            return CreatePointSymbol(true);
        }


        /// <summary>
        /// Creates a square shaped point symbol with a customizible color
        /// for the interior of the square.
        /// </summary>
        /// <param name="hasFillColor">Indicates if the new symbol should have a fill color.</param>
        /// <returns>SimpleSymbolDefinition object representing the new symbol.</returns>
        public static SimpleSymbolDefinition CreatePointSymbol(bool hasFillColor)
        {
            // Create the graphics for the symbol.
            Path pathGraphic = new Path();
            // A closed square from -1 to 1 on both axes, so the shape is centred on the symbol
            // origin and 2 units wide.
            pathGraphic.Geometry = "M -1.0,-1.0 L 1.0,-1.0 L 1.0,1.0 L -1.0,1.0 L -1.0,-1.0";

            // Without a fill color the square is drawn as an outline only, and the FILLCOLOR
            // parameter is left out below so that no parameter is added without a matching
            // placeholder.
            if (hasFillColor)
            {
                pathGraphic.FillColor = "%FILLCOLOR%";
            }

            pathGraphic.LineColor = "%LINECOLOR%";
            pathGraphic.LineWeight = "%LINEWEIGHT%";

            // Add them to the symbol definition.
            SimpleSymbolDefinition simpleSymbol = new SimpleSymbolDefinition();
            simpleSymbol.Graphics.GraphicBases.Add(pathGraphic);
            simpleSymbol.Description = LocalizedStrings.GetString("PointSymbol.Description");
            simpleSymbol.Name = LocalizedStrings.GetString("PointSymbol.Name");

            ParameterCollection parameters = simpleSymbol.ParameterDefinition.Parameters;
            // This must follow the same condition as the FillColor assignment above; a FILLCOLOR
            // parameter with no %FILLCOLOR% in the graphic would produce an override that has no
            // effect.
            if (hasFillColor)
            {
                // Colors are written as ARGB hex strings: 0xffffffff is opaque white and
                // 0xff000000 is opaque black, with the leading ff giving full alpha.
                parameters.Add(CreateParameter("PointSymbol", "FILLCOLOR", DataType.FillColor, "0xffffffff"));
            }
            parameters.Add(CreateParameter("PointSymbol", "LINECOLOR", DataType.LineColor, "0xff000000"));
            parameters.Add(CreateParameter("PointSymbol", "LINEWEIGHT", DataType.LineWeight, "0.0"));

            return simpleSymbol;
        }


        /// <summary>
        /// Creates a line symbol.
        /// </summary>
        /// <returns>SimpleSymbolDefinition object representing the new symbol.</returns>
        public static SimpleSymbolDefinition CreateLineSymbol()
        {
            // Create the graphics for the symbol.
            Path pathGraphic = new Path();
            // A single horizontal segment one unit long, used as the repeating unit along the
            // line; AddLineUsage sets its repeat to 1.0 to match this length.
            pathGraphic.Geometry = "M 0.0,0.0 L 1.0,0.0";
            pathGraphic.LineColor = "%LINECOLOR%";
            pathGraphic.LineWeight = "%LINEWEIGHT%";
            // The line weight does not scale with the symbol, so a LINEWEIGHT value keeps the same
            // drawn width at any symbol size.
            pathGraphic.LineWeightScalable = "false";

            // Add them to the symbol definition.
            SimpleSymbolDefinition simpleSymbol = new SimpleSymbolDefinition();
            simpleSymbol.Graphics.GraphicBases.Add(pathGraphic);
            simpleSymbol.Description = LocalizedStrings.GetString("LineSymbol.Description");
            simpleSymbol.Name = LocalizedStrings.GetString("LineSymbol.Name");

            ParameterCollection parameters = simpleSymbol.ParameterDefinition.Parameters;
            parameters.Add(CreateParameter("LineSymbol", "LINECOLOR", DataType.LineColor, "0xff000000"));
            parameters.Add(CreateParameter("LineSymbol", "LINEWEIGHT", DataType.LineWeight, "0.0"));

            return simpleSymbol;
        }


        /// <summary>
        /// Creates an area symbol.
        /// </summary>
        /// <returns>SimpleSymbolDefinition object representing the new symbol.</returns>
        public static SimpleSymbolDefinition CreateAreaSymbol()
        {
            // Create the graphics for the symbol.
            Path boxGraphic = new Path();
            // A 100 by 100 box drawn with relative h and v moves and closed with z. AddAreaUsage
            // uses 100.0 for RepeatX and RepeatY so that tiles meet edge to edge.
            boxGraphic.Geometry = "M 0.0,0.0 h 100.0 v 100.0 h -100.0 z";
            boxGraphic.FillColor = "%FILLCOLOR%";

            // Add them to the symbol definition.
            SimpleSymbolDefinition simpleSymbol = new SimpleSymbolDefinition();
            simpleSymbol.Graphics.GraphicBases.Add(boxGraphic);
            simpleSymbol.Description = LocalizedStrings.GetString("AreaSymbol.Description");
            simpleSymbol.Name = LocalizedStrings.GetString("AreaSymbol.Name");

            ParameterCollection parameters = simpleSymbol.ParameterDefinition.Parameters;
            parameters.Add(CreateParameter("AreaSymbol", "FILLCOLOR", DataType.FillColor, "0xffbfbfbf"));

            return simpleSymbol;
        }


        /// <summary>
        /// Creates a plain text symbol.
        /// </summary>
        /// <returns>SimpleSymbolDefinition object representing the new symbol.</returns>
        public static SimpleSymbolDefinition CreateTextSymbol()
        {
            // The type is written with its full namespace to keep this Text type apart from other
            // types with the same short name.
            Autodesk.Gis.ObjectModels.SymbolDefinition.Text textGraphic = new Autodesk.Gis.ObjectModels.SymbolDefinition.Text();
            textGraphic.Content = "%CONTENT%";
            textGraphic.FontName = "%FONTNAME%";
            textGraphic.Bold = "%BOLD%";
            textGraphic.Italic = "%ITALIC%";
            textGraphic.Underlined = "%UNDERLINED%";
            textGraphic.Overlined = "%OVERLINED%";
            textGraphic.Height = "%FONTHEIGHT%";
            textGraphic.Justification = "%JUSTIFICATION%";
            textGraphic.LineSpacing = "%LINESPACING%";
            textGraphic.TextColor = "%TEXTCOLOR%";
            textGraphic.GhostColor = "%GHOSTCOLOR%";

            // The frame exists only to carry the FRAMELINECOLOR and FRAMEFILLCOLOR placeholders;
            // their default values are empty strings below.
            textGraphic.Frame = new TextFrame();
            textGraphic.Frame.LineColor = "%FRAMELINECOLOR%";
            textGraphic.Frame.FillColor = "%FRAMEFILLCOLOR%";

            // Add them to the symbol definition.
            SimpleSymbolDefinition simpleSymbol = new SimpleSymbolDefinition();
            simpleSymbol.Graphics.GraphicBases.Add(textGraphic);

            simpleSymbol.Description = LocalizedStrings.GetString("PlainTextSymbol.Description");
            simpleSymbol.Name = LocalizedStrings.GetString("PlainTextSymbol.Name");

            ParameterCollection parameters = simpleSymbol.ParameterDefinition.Parameters;
            // The default label text and font name come from the localized table, so they follow
            // the UI language rather than being fixed in code.
            string defaultValueText = LocalizedStrings.GetString("TextSymbol.CONTENT.Default");
            parameters.Add(CreateParameter("TextSymbol", "CONTENT", DataType.Content, defaultValueText));
            string defaultValueFontName = LocalizedStrings.GetString("TextSymbol.FONTNAME.Default");
            parameters.Add(CreateParameter("TextSymbol", "FONTNAME", DataType.FontName, defaultValueFontName));
            parameters.Add(CreateParameter("TextSymbol", "FONTHEIGHT", DataType.FontHeight, "4.0"));
            parameters.Add(CreateParameter("TextSymbol", "BOLD", DataType.Bold, "false"));
            parameters.Add(CreateParameter("TextSymbol", "ITALIC", DataType.Italic, "false"));
            parameters.Add(CreateParameter("TextSymbol", "UNDERLINED", DataType.Underlined, "false"));
            parameters.Add(CreateParameter("TextSymbol", "OVERLINED", DataType.Overlined, "false"));
            // Enumeration-style values are given inside single quotes, as string literals in the
            // expression syntax used for parameter values; a bare FromAlignment would not be read
            // as a string literal.
            parameters.Add(CreateParameter("TextSymbol", "JUSTIFICATION", DataType.Justification, "'FromAlignment'"));
            parameters.Add(CreateParameter("TextSymbol", "LINESPACING", DataType.LineSpacing, "1.05"));
            // GHOSTCOLOR, FRAMELINECOLOR and FRAMEFILLCOLOR default to the empty string rather
            // than a color value, unlike TEXTCOLOR below.
            parameters.Add(CreateParameter("TextSymbol", "GHOSTCOLOR", DataType.GhostColor, ""));
            parameters.Add(CreateParameter("TextSymbol", "FRAMELINECOLOR", DataType.FrameLineColor, ""));
            parameters.Add(CreateParameter("TextSymbol", "FRAMEFILLCOLOR", DataType.FrameFillColor, ""));
            parameters.Add(CreateParameter("TextSymbol", "TEXTCOLOR", DataType.TextColor, "0xff000000"));

            return simpleSymbol;
        }


        /// <summary>
        /// Adds a HorizontalAlignment attribute to
        /// the text graphic of a text symbol definition.
        /// </summary>
        public static void AddHorizontalAlignmentParameter(SimpleSymbolDefinition symbol)
        {
            // This assumes the first graphic is a Text, as in symbols from CreateTextSymbol. For
            // any other graphic the 'as' cast gives null and the next line throws
            // NullReferenceException.
            Autodesk.Gis.ObjectModels.SymbolDefinition.Text textGraphic = symbol.Graphics.GraphicBases[0] as Autodesk.Gis.ObjectModels.SymbolDefinition.Text;
            textGraphic.HorizontalAlignment = "%HORIZONTALALIGNMENT%";
            ParameterCollection parameters = symbol.ParameterDefinition.Parameters;
            // Calling this twice on the same symbol adds a second HORIZONTALALIGNMENT parameter,
            // because nothing here checks for an existing one.
            parameters.Add(CreateParameter("TextSymbol", "HORIZONTALALIGNMENT", DataType.HorizontalAlignment, "'Center'"));
        }

        /// <summary>
        /// Adds a VerticalAlignment attribute to
        /// the text graphic of a text symbol definition.
        /// </summary>
        public static void AddVerticalAlignmentParameter(SimpleSymbolDefinition symbol)
        {
            // The same precondition as the horizontal case applies: graphic 0 must be a Text. A
            // repeated call adds a duplicate VERTICALALIGNMENT parameter.
            Autodesk.Gis.ObjectModels.SymbolDefinition.Text textGraphic = symbol.Graphics.GraphicBases[0] as Autodesk.Gis.ObjectModels.SymbolDefinition.Text;
            textGraphic.VerticalAlignment = "%VERTICALALIGNMENT%";
            ParameterCollection parameters = symbol.ParameterDefinition.Parameters;
            parameters.Add(CreateParameter("TextSymbol", "VERTICALALIGNMENT", DataType.VerticalAlignment, "'Halfline'"));
        }

        /// <summary>
        /// Creates a text symbol definition with an MTEXT attribute.
        /// </summary>
        /// <returns>SimpleSymbolDefinition object representing the new symbol.</returns>
        public static SimpleSymbolDefinition CreateRichTextSymbol()
        {
            // This reuses the full plain text setup, with all its placeholders and parameters, and
            // then changes only the name, the description and the markup.
            SimpleSymbolDefinition simpleSymbol = CreateTextSymbol();

            simpleSymbol.Description = LocalizedStrings.GetString("RichTextSymbol.Description");
            simpleSymbol.Name = LocalizedStrings.GetString("RichTextSymbol.Name");

            Autodesk.Gis.ObjectModels.SymbolDefinition.Text textGraphic = simpleSymbol.Graphics.GraphicBases[0] as Autodesk.Gis.ObjectModels.SymbolDefinition.Text;
            // The markup value is quoted like the other enumeration values, so it is read as the
            // string MTEXT.
            textGraphic.Markup = "'MTEXT'";

            return simpleSymbol;
        }

        /// <summary>
        /// Add a PointUsage element and a ROTATION parameter to a symbol.
        /// </summary>
        public static void AddPointUsage(SimpleSymbolDefinition symbol)
        {
            symbol.PointUsage = new PointUsage();
            symbol.PointUsage.Angle = "%ROTATION%";
            // ROTATION is given in the PointUsage sponsor, so its display name is looked up under
            // "PointUsage.ROTATION".
            symbol.ParameterDefinition.Parameters.Add(CreateParameter("PointUsage", "ROTATION", DataType.Angle, "0.0"));
        }

        /// <summary>
        /// Add a LineUsage element to a symbol.
        /// </summary>
        public static void AddLineUsage(SimpleSymbolDefinition symbol)
        {
            symbol.LineUsage = new LineUsage();
            // A repeat of 1.0 equals the length of the line symbol's one-unit segment.
            symbol.LineUsage.Repeat = "1.0";
        }

        /// <summary>
        /// Add an AreaUsage element to a symbol.
        /// </summary>
        public static void AddAreaUsage(SimpleSymbolDefinition symbol)
        {
            symbol.AreaUsage = new AreaUsage();
            symbol.AreaUsage.RepeatX = "100.0";
            symbol.AreaUsage.RepeatY = "100.0";
        }

        /// <summary>
        /// Add point, line or area usage to a symbol.
        /// </summary>
        public static void AddUsageForLabels(SimpleSymbolDefinition symbol, GeometryContextType geometry, bool isText)
        {
            // Any geometry other than Point, Line or Area leaves the symbol unchanged.
            if (geometry == GeometryContextType.Point)
            {
                AddPointUsage(symbol);
            }
            else if (geometry == GeometryContextType.Line)
            {
                AddLineUsage(symbol);
                // Text on a line gets a vertical alignment parameter and no ROTATION parameter;
                // only non-text line labels get the fixed FromAngle control below.
                if (isText)
                {
                    AddVerticalAlignmentParameter(symbol);
                }
                else
                {
                    // Rotation for line labels is treated specially. The symbol
                    // has a rotation property but it is not used by the map server
                    // for labeling lines. Instead, the label position algorith sets
                    // the angle control and angle overrides. This is neccessary because
                    // label rotation must fit along the line. Setting the instance's
                    // angle control via the editor will have no effect.
                    symbol.LineUsage.AngleControl = "'FromAngle'";
                    // Each of the point, line and area branches adds its own ROTATION parameter.
                    // Applying usage twice to one symbol therefore adds a second ROTATION
                    // parameter.
                    symbol.LineUsage.Angle = "%ROTATION%";
                    ParameterCollection parameters = symbol.ParameterDefinition.Parameters;
                    parameters.Add(CreateParameter("LineUsage", "ROTATION", DataType.Angle, "0.0"));
                }
            }
            else if (geometry == GeometryContextType.Area)
            {
                AddAreaUsage(symbol);
                symbol.AreaUsage.Angle = "%ROTATION%";
                ParameterCollection parameters = symbol.ParameterDefinition.Parameters;
                parameters.Add(CreateParameter("AreaUsage", "ROTATION", DataType.Angle, "0.0"));
            }
        }

        /// <summary>
        /// Add point, line or area usage to a symbol.
        /// </summary>
        public static void AddUsageForLabels(SymbolDefinitionBase symbol, GeometryContextType geometry, bool isText)
        {
            // Symbol types other than simple and compound are silently ignored.
            if (symbol is SimpleSymbolDefinition)
            {
                AddUsageForLabels(symbol as SimpleSymbolDefinition, geometry, isText);
            }
            else if (symbol is CompoundSymbolDefinition)
            {
                // Each simple symbol inside the compound is changed in place, so a definition
                // shared with other symbols is changed for them as well.
                foreach (SimpleSymbol simpleSym in (symbol as CompoundSymbolDefinition).SimpleSymbols)
                {
                    AddUsageForLabels(simpleSym.SimpleSymbolDefinition, geometry, isText);
                }
            }
        }

        /// <summary>
        /// Remove point, line or area usage from a symbol and add the correct usage tag.
        /// </summary>
        public static void AddUsageForNonStandardLabels(SimpleSymbolDefinition symbol, GeometryContextType geometry, bool isText)
        {
            // This keeps exactly one usage element, the one that matches the geometry. An existing
            // matching usage is kept as it is, with its angle and repeat values, and is never
            // replaced with defaults. The isText argument is not read here.
            if (geometry == GeometryContextType.Point)
            {
                if (symbol.PointUsage == null)
                {
                    symbol.PointUsage = new PointUsage();
                }
                if (symbol.LineUsage != null)
                {
                    symbol.LineUsage = null;
                }
                if (symbol.AreaUsage != null)
                {
                    symbol.AreaUsage = null;
                }
            }
            else if (geometry == GeometryContextType.Line)
            {
                if (symbol.LineUsage == null)
                {
                    symbol.LineUsage = new LineUsage();
                }
                if (symbol.PointUsage != null)
                {
                    symbol.PointUsage = null;
                }
                if (symbol.AreaUsage != null)
                {
                    symbol.AreaUsage = null;
                }
            }
            else if (geometry == GeometryContextType.Area)
            {
                if (symbol.AreaUsage == null)
                {
                    symbol.AreaUsage = new AreaUsage();
                }
                if (symbol.PointUsage != null)
                {
                    symbol.PointUsage = null;
                }
                if (symbol.LineUsage != null)
                {
                    symbol.LineUsage = null;
                }
            }
        }

        /// <summary>
        /// Remove point, line or area usage from a symbol and add the correct usage tag.
        /// </summary>
        public static void AddUsageForNonStandardLabels(SymbolDefinitionBase symbol, GeometryContextType geometry, bool isText)
        {
            // Types other than simple and compound are skipped, as in AddUsageForLabels.
            if (symbol is SimpleSymbolDefinition)
            {
                AddUsageForNonStandardLabels(symbol as SimpleSymbolDefinition, geometry, isText);
            }
            else if (symbol is CompoundSymbolDefinition)
            {
                foreach (SimpleSymbol simpleSym in (symbol as CompoundSymbolDefinition).SimpleSymbols)
                {
                    AddUsageForNonStandardLabels(simpleSym.SimpleSymbolDefinition, geometry, isText);
                }
            }
        }

        /// <summary>
        /// Returns true if a parameter override already exists for a specified parameter and symbol name.
        /// </summary>
        public static bool OverrideExists(SymbolInstance instance, Parameter parameter, string name)
        {
            foreach (Override symbolOverride in instance.ParameterOverrides.Overrides)
            {
                // An override is identified by both the parameter identifier and the symbol name,
                // because in a compound symbol two simple symbols can each have a parameter such
                // as LINECOLOR.
                if (symbolOverride.ParameterIdentifier == parameter.Identifier && symbolOverride.SymbolName == name) return true;
            }
            return false;
        }

        /// <summary>
        /// Adds a parameter override to a symbol instance.
        /// </summary>
        static private void AddParameterOverride(SymbolInstance instance, Parameter parameter, string name)
        {
            Override symbolOverride = new Override();
            symbolOverride.SymbolName = name;
            symbolOverride.ParameterIdentifier = parameter.Identifier;
            // The override starts out holding the parameter's default value, so a new instance
            // draws just like the bare definition until the value is edited.
            symbolOverride.ParameterValue = parameter.DefaultValue;
            instance.ParameterOverrides.Overrides.Add(symbolOverride);
        }

        /// <summary>
        /// Creates all symbol parameter overrides using the parameter default values.
        /// </summary>
        public static void CreateParametersOverrides(IUtilityContext context, SymbolInstance instance)
        {
            // Existing overrides are kept; only the pairs of parameter and symbol name that are
            // missing are added, so calling this again adds nothing new.
            List<SimpleSymbolDefinition> list = SymbolizationHelper.GetSymbolsUsedByInstance(context, instance);
            for (int index = 0; index < list.Count; index++)
            {
                foreach (Parameter p in list[index].ParameterDefinition.Parameters)
                {
                    if (!OverrideExists(instance, p, list[index].Name))
                    {
                        AddParameterOverride(instance, p, list[index].Name);
                    }
                }
            }
        }

        /// <summary>
        /// Creates a symbol instance for a simple the symbol and
        /// geometry type and renders overrides for the symbol's parameters.
        /// </summary>
        /// <param name="symbol">Symbol for which the symbol instance is being created.</param>
        /// <param name="geometry">Geometry of the symbol for which the symbol instance is being created.</param>
        /// <returns>The new symbol instance object.</returns>
        public static SymbolInstance CreateInstance(SimpleSymbolDefinition symbol, GeometryContextType geometry)
        {
            SymbolInstance instance = new SymbolInstance();
            instance.SimpleSymbolDefinition = symbol;
            instance.GeometryContext = geometry;

            // Area geometry and any other value both map to Unspecified, since only Point and Line
            // have their own usage context here.
            if (geometry == GeometryContextType.Point)
            {
                instance.UsageContext = UsageContextType.Point;
            }
            else if (geometry == GeometryContextType.Line)
            {
                instance.UsageContext = UsageContextType.Line;
            }
            else
            {
                instance.UsageContext = UsageContextType.Unspecified;
            }

            // Symbols that have point usage add their drawn area to the exclusion region, so
            // labels that check that region are not placed on top of them.
            if (symbol.PointUsage != null)
            {
                instance.AddToExclusionRegion = "true";
            }

            // Unlike the compound overload, this skips the OverrideExists check because the
            // instance was just created with no overrides. A parameter identifier listed twice
            // would therefore give two overrides.
            foreach (Parameter parameter in instance.SimpleSymbolDefinition.ParameterDefinition.Parameters)
            {
                AddParameterOverride(instance, parameter, instance.SimpleSymbolDefinition.Name);
            }

            return instance;
        }

        /// <summary>
        /// Creates a symbol instance for a compound symbol.
        /// Renders overrides for all simple symbols in the compound symbol that do not
        /// already have overrides, for each parameter in all of the simple symbols.
        /// </summary>
        /// <param name="compSymbol">Symbol for which the symbol instance is being created.</param>
        /// <param name="geometry">Geometry of the symbol for which the symbol instance is being created.</param>
        /// <returns>The new symbol instance object.</returns>
        public static SymbolInstance CreateInstance(CompoundSymbolDefinition compSymbol, GeometryContextType geometry)
        {
            SymbolInstance instance = new SymbolInstance();
            instance.CompoundSymbolDefinition = compSymbol;
            instance.GeometryContext = geometry;

            if (geometry == GeometryContextType.Point)
            {
                instance.UsageContext = UsageContextType.Point;
            }
            else if (geometry == GeometryContextType.Line)
            {
                instance.UsageContext = UsageContextType.Line;
            }
            else
            {
                instance.UsageContext = UsageContextType.Unspecified;
            }

            foreach (SimpleSymbol s in compSymbol.SimpleSymbols)
            {
                SimpleSymbolDefinition symbol = s.SimpleSymbolDefinition;
                foreach (Parameter param in symbol.ParameterDefinition.Parameters)
                {
                    // This check stops a duplicate when two simple symbols in the compound share a
                    // name and a parameter identifier; only the first one gets an override.
                    if (!OverrideExists(instance, param, symbol.Name))
                    {
                        AddParameterOverride(instance, param, symbol.Name);
                    }
                }
            }

            return instance;
        }

        /// <summary>
        /// Creates a label symbol instance for a simple symbol.
        /// </summary>
        /// <param name="symbol">Symbol for which the symbol instance is being created.</param>
        /// <param name="geometry">Geometry of the symbol for which the symbol instance is being created.</param>
        /// <returns>The new symbol instance object.</returns>
        public static SymbolInstance CreateLabelInstance(SimpleSymbolDefinition symbol, GeometryContextType geometry)
        {
            SymbolInstance instance = CreateInstance(symbol, geometry);

            // Labels are drawn after other features and both check and add to the exclusion
            // region, so they neither overlap nor get hidden by later drawing. This also sets
            // AddToExclusionRegion for symbols without point usage.
            instance.DrawLast = "true";
            instance.CheckExclusionRegion = "true";
            instance.AddToExclusionRegion = "true";

            // Geometry values other than Point, Line and Area leave the positioning algorithm
            // unset.
            if (geometry == GeometryContextType.Point)
            {
                instance.PositioningAlgorithm = "'EightSurrounding'";
            }
            else if (geometry == GeometryContextType.Line)
            {
                instance.PositioningAlgorithm = "'PathLabels'";
            }
            else if (geometry == GeometryContextType.Area)
            {
                instance.PositioningAlgorithm = "'Default'";
            }

            return instance;
        }
    }
}

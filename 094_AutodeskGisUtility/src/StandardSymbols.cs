/*
 * Builds, caches and looks up stock symbol definitions for point, line, area, text-label and
 * symbol-label styles, and tests vector layer definitions for annotation symbolization and
 * geometry contexts. Point symbols are assembled in code from path geometry strings. Line and area
 * symbols are parsed from XML in embedded resources, and the line list also gets line-usage clones
 * of the point symbols. Each list sits in a static field that stays null until its property or
 * Find method first fills it, and every Find method falls back to index 0. Parameter display text
 * comes from localized strings keyed by symbol type and identifier.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Resources;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.Gis.Utility
{
    /// <summary>
    /// Metadata about symbols supported by Infrastructure Editor
    /// </summary>
    public class StandardSymbols
    {
        /// <summary>
        /// Stays null until InitializePointSymbols assigns it. The PointSymbols getter and
        /// FindPointSymbol both check it, so the first access through either builds the list and
        /// later accesses reuse it.
        /// </summary>
        private static List<SymbolDefinitionBase> pointSymbols = null;
        
        /// <summary>Helper method for creating geometries</summary>
        private static string AddToGeometry(string cmd, double x, double y)
        {
            // Produces one path segment shaped as "cmd x,y " with a trailing space, so consecutive
            // calls can be concatenated into a single path string. Because a comma separates x
            // from y, the number text must not contain a comma of its own.
            return cmd + " " + DataConversion.DoubleToLocaleIndependentString(x) + "," + DataConversion.DoubleToLocaleIndependentString(y) + " ";
        }

        /// <summary>
        /// Initialize list of point symbols
        /// </summary>
        private static void InitializePointSymbols()
        {
            // A fresh list is assigned first and then filled in a fixed order. The square is added
            // first, which makes it the index-0 fallback that FindPointSymbol returns for unknown
            // names.
            pointSymbols = new List<SymbolDefinitionBase>();

            //Square
            SimpleSymbolDefinition symbol = DefaultSymbolizations.CreatePointSymbol(true);
            // Most shapes below follow the same sequence: create the base point symbol, set its
            // localized name, replace the geometry of its first graphic (cast to Path), add point
            // usage, localize parameters as point parameters, then append. The square path starts
            // at (-1,-1) and draws relative sides of length 2, so it spans -1 to 1 on both axes
            // like the other shapes.
            symbol.Name = LocalizedStrings.GetString("PointSymbol.Square");
            ((symbol.Graphics.GraphicBases[0]) as Path).Geometry = "M -1.0,-1.0 h 2.0 v 2.0 h -2.0 z";
            DefaultSymbolizations.AddPointUsage(symbol);
            LocalizeParameters(symbol, SymbolType.PointSymbol);
            pointSymbols.Add(symbol);

            //Circle
            symbol = DefaultSymbolizations.CreatePointSymbol(true);
            symbol.Name = LocalizedStrings.GetString("PointSymbol.Circle");
            ((symbol.Graphics.GraphicBases[0]) as Path).Geometry = "M -1,0 A 1,1 0 1 1 1,0 A 1,1 0 1 1 -1,0";
            DefaultSymbolizations.AddPointUsage(symbol);
            LocalizeParameters(symbol, SymbolType.PointSymbol);
            pointSymbols.Add(symbol);

            //Triangle
            symbol = DefaultSymbolizations.CreatePointSymbol(true);
            symbol.Name = LocalizedStrings.GetString("PointSymbol.Triangle");
            ((symbol.Graphics.GraphicBases[0]) as Path).Geometry = "M -1.0,-1.0 h 2.0 l -1.0,2.0 z";
            DefaultSymbolizations.AddPointUsage(symbol);
            LocalizeParameters(symbol, SymbolType.PointSymbol);
            pointSymbols.Add(symbol);

            //Star
            string geometry = "";
            // The star outline is built from trigonometric values of 36 and 18 degree angles:
            // alpha = cos 36° ≈ 0.809, beta = cos 18° ≈ 0.951, delta = sin 36° ≈ 0.588.
            double alpha = System.Math.Cos(Math.PI / 5d);
            double beta = System.Math.Cos(Math.PI / 10d);
            double delta = System.Math.Sin(Math.PI / 5d);
            // sigma = 2 - 1/alpha ≈ 2 - 1.236 = 0.764, used to place the inner corners between the
            // tips.
            double sigma = 2d - 1d / alpha;

            // Ten vertices alternate between outer tips and inner corners, mirrored about x = 0.
            // Traced: the first tip is (1 - 2·0.809, -0.951) ≈ (-0.618, -0.951). The next inner
            // corner is (0, -0.951 + 0.764·0.588) ≈ (0, -0.502), the next tip is (0.618, -0.951),
            // and the top tip is (0, 0.951).
            geometry += AddToGeometry("M", 1d - 2d * alpha, -beta);
            geometry += AddToGeometry("L", 0d, -beta + sigma * delta);
            geometry += AddToGeometry("L", -1d + 2d * alpha, -beta);
            geometry += AddToGeometry("L", 1d - sigma * alpha, -1d + 2d * delta - sigma * delta);
            geometry += AddToGeometry("L", 1d, -1d + 2d * delta);
            geometry += AddToGeometry("L", 1d - sigma, -1d + 2d * delta);
            geometry += AddToGeometry("L", 0d, beta);
            geometry += AddToGeometry("L", -1d + sigma, -1d + 2d * delta);
            geometry += AddToGeometry("L", -1d, -1d + 2d * delta);
            geometry += AddToGeometry("L", -1d + sigma * alpha, -1d + 2d * delta - sigma * delta);
            // The outline is closed by a final L back to the starting tip instead of a z command.
            geometry += AddToGeometry("L", 1d - 2d * alpha, -beta);

            symbol = DefaultSymbolizations.CreatePointSymbol(true);
            symbol.Name = LocalizedStrings.GetString("PointSymbol.Star");
            ((symbol.Graphics.GraphicBases[0]) as Path).Geometry = geometry;
            DefaultSymbolizations.AddPointUsage(symbol);
            LocalizeParameters(symbol, SymbolType.PointSymbol);
            pointSymbols.Add(symbol);

            //Cross
            double phi = 1.618033988749895;
            // phi is (1 + √5)/2, so w = 1/(2·2.618) ≈ 0.191 is the half-width of each arm. The
            // arms are therefore about 0.382 wide and reach ±1.
            double w = 1d / (2d * (phi + 1d));
            geometry = string.Empty;
            // Twelve corners trace the plus-shaped outline, starting with the bottom arm. The last
            // L returns to the starting corner (-w, -1).
            geometry += AddToGeometry("M", -w, -1d);
            geometry += AddToGeometry("L", w, -1d);
            geometry += AddToGeometry("L", w, -w);
            geometry += AddToGeometry("L", 1d, -w);
            geometry += AddToGeometry("L", 1d, w);
            geometry += AddToGeometry("L", w, w);
            geometry += AddToGeometry("L", w, 1d);
            geometry += AddToGeometry("L", -w, 1d);
            geometry += AddToGeometry("L", -w, w);
            geometry += AddToGeometry("L", -1d, w);
            geometry += AddToGeometry("L", -1d, -w);
            geometry += AddToGeometry("L", -w, -w);
            geometry += AddToGeometry("L", -w, -1d);

            symbol = DefaultSymbolizations.CreatePointSymbol(true);
            symbol.Name = LocalizedStrings.GetString("PointSymbol.Cross");
            ((symbol.Graphics.GraphicBases[0]) as Path).Geometry = geometry;
            DefaultSymbolizations.AddPointUsage(symbol);
            LocalizeParameters(symbol, SymbolType.PointSymbol);
            pointSymbols.Add(symbol);

            //X
            double sinuscos = 4d * w / System.Math.Sqrt(2d);
            geometry = "";
            geometry += AddToGeometry("M", -1d + sinuscos, -1d);
            geometry += AddToGeometry("L", 0d, -sinuscos);
            
            geometry += AddToGeometry("L", 1d - sinuscos, -1d);
            geometry += AddToGeometry("L", 1d, -1d + sinuscos);
            geometry += AddToGeometry("L", sinuscos, 0d);

            geometry += AddToGeometry("L", 1d, 1d - sinuscos);
            geometry += AddToGeometry("L", 1d - sinuscos, 1d);
            geometry += AddToGeometry("L", 0d, sinuscos);

            geometry += AddToGeometry("L", -1d + sinuscos, 1d);
            geometry += AddToGeometry("L", -1d, 1d - sinuscos);
            geometry += AddToGeometry("L", -sinuscos, 0d);

            geometry += AddToGeometry("L", -1d, -1d + sinuscos);
            // The final L returns to the first vertex, closing the outline explicitly.
            geometry += AddToGeometry("L", -1d + sinuscos, -1d);

            symbol = DefaultSymbolizations.CreatePointSymbol(true);
            symbol.Name = LocalizedStrings.GetString("PointSymbol.X");
            ((symbol.Graphics.GraphicBases[0]) as Path).Geometry = geometry;
            DefaultSymbolizations.AddPointUsage(symbol);
            LocalizeParameters(symbol, SymbolType.PointSymbol);
            pointSymbols.Add(symbol);

            // Standard Star using an x and a cross
            double root2 = System.Math.Sqrt(.5);
            geometry = "";
            geometry += AddToGeometry("M", -root2, root2);
            geometry += AddToGeometry("L", root2, -root2);
            geometry += AddToGeometry("M", -root2, -root2);
            geometry += AddToGeometry("L", root2, root2);
            geometry += AddToGeometry("M", -1d, 0d);
            geometry += AddToGeometry("L", 1d, 0d);
            geometry += AddToGeometry("M", 0d, -1d);
            geometry += AddToGeometry("L", 0d, 1d);
            // These open-segment symbols pass false to CreatePointSymbol, whereas the closed
            // outlines above pass true.
            symbol = DefaultSymbolizations.CreatePointSymbol(false);
            symbol.Name = LocalizedStrings.GetString("PointSymbol.StandardStar");
            ((symbol.Graphics.GraphicBases[0]) as Path).Geometry = geometry;
            DefaultSymbolizations.AddPointUsage(symbol);
            LocalizeParameters(symbol, SymbolType.PointSymbol);
            pointSymbols.Add(symbol);

            // Standard Cross
            geometry = "";
            // Same horizontal and vertical strokes as the standard star, without the diagonals.
            geometry += AddToGeometry("M", -1d, 0d);
            geometry += AddToGeometry("L", 1d, 0d);
            geometry += AddToGeometry("M", 0d, -1d);
            geometry += AddToGeometry("L", 0d, 1d);
            symbol = DefaultSymbolizations.CreatePointSymbol(false);
            symbol.Name = LocalizedStrings.GetString("PointSymbol.StandardCross");
            ((symbol.Graphics.GraphicBases[0]) as Path).Geometry = geometry;
            DefaultSymbolizations.AddPointUsage(symbol);
            LocalizeParameters(symbol, SymbolType.PointSymbol);
            pointSymbols.Add(symbol);

            // Standard X
            geometry = "";
            // Same diagonals as the standard star, reusing root2, without the horizontal and
            // vertical strokes.
            geometry += AddToGeometry("M", -root2, root2);
            geometry += AddToGeometry("L", root2, -root2);
            geometry += AddToGeometry("M", -root2, -root2);
            geometry += AddToGeometry("L", root2, root2);
            symbol = DefaultSymbolizations.CreatePointSymbol(false);
            symbol.Name = LocalizedStrings.GetString("PointSymbol.StandardX");
            ((symbol.Graphics.GraphicBases[0]) as Path).Geometry = geometry;
            DefaultSymbolizations.AddPointUsage(symbol);
            LocalizeParameters(symbol, SymbolType.PointSymbol);
            pointSymbols.Add(symbol);

            // Text Point Symbol
            symbol = DefaultSymbolizations.CreateTextSymbol();
            // The text symbol keeps the name and graphic given by DefaultSymbolizations and gains
            // alignment parameters. After LocalizeParameters, any parameter identifier other than
            // FILLCOLOR, LINECOLOR, LINEWEIGHT or ROTATION ends with null Description and
            // DisplayName.
            DefaultSymbolizations.AddHorizontalAlignmentParameter(symbol);
            DefaultSymbolizations.AddVerticalAlignmentParameter(symbol);
            DefaultSymbolizations.AddPointUsage(symbol);
            LocalizeParameters(symbol, SymbolType.PointSymbol);
            pointSymbols.Add(symbol);

            // Rich Text Point Symbol
            symbol = DefaultSymbolizations.CreateRichTextSymbol();
            // Mirrors the text symbol setup for the rich text variant, making it the last entry in
            // the point list.
            DefaultSymbolizations.AddHorizontalAlignmentParameter(symbol);
            DefaultSymbolizations.AddVerticalAlignmentParameter(symbol);
            DefaultSymbolizations.AddPointUsage(symbol);
            LocalizeParameters(symbol, SymbolType.PointSymbol);
            pointSymbols.Add(symbol);
        }

        /// <summary>
        /// Point symbols
        /// </summary>
        public static List<SymbolDefinitionBase> PointSymbols
        {
            get
            {
                // Builds the list lazily on first read. Afterwards the same list instance is
                // returned, so a caller that adds, removes or edits entries changes what every
                // later caller and FindPointSymbol see.
                if (pointSymbols == null) 
                    InitializePointSymbols();
                return pointSymbols;
            }
        }

        /// <summary>
        /// Locate point symbol by name
        /// </summary>
        /// <remarks>
        /// Returns first symbol (square) if not found
        /// </remarks>
        public static SymbolDefinitionBase FindPointSymbol(string name)
        {
            // Lookup is a linear scan using ordinal, case-sensitive string equality on Name. Names
            // come from LocalizedStrings, so the caller must pass the same text produced when the
            // list was built; a null name matches only a symbol whose Name is null. When nothing
            // matches, index 0 (the square) is returned, so a miss cannot be told from a hit by
            // the result alone.
            if (pointSymbols == null)
                InitializePointSymbols();
            foreach (var symbol in pointSymbols)
            {
                if (symbol.Name == name)
                    return symbol;
            }
            return pointSymbols[0];
        }

        /// <summary>
        /// Filled by InitializeLineSymbols. When a SOLID entry is present, it is moved to index 0
        /// so FindLineSymbol's fallback returns it.
        /// </summary>
        private static List<SymbolDefinitionBase> lineSymbols = null;
        /// <summary>
        /// Manifest resource names beginning with this prefix are treated as line style XML files.
        /// </summary>
        private static string LINE_STYLE_PREFIX = "Autodesk.Gis.Utility.LineStyles.";
        /// <summary>
        /// Initialize list of line symbols
        /// </summary>
        private static void InitializeLineSymbols()
        {
            lineSymbols = new List<SymbolDefinitionBase>();
            // Each matching resource's XML is read through this ResourceManager, keyed by the
            // resource name with the prefix and .xml removed. Every embedded style therefore needs
            // an entry with that key in LineStyleList; ResourceManager.GetString returns null for
            // a missing key.
            var rm = new ResourceManager("Autodesk.Gis.Utility.LineStyleList", Assembly.GetExecutingAssembly());
            var resNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            // Manifest resource names come in no guaranteed order. Sorting them gives the line
            // list an order by resource name, which also decides which symbol sits at index 0 when
            // no SOLID exists.
            Array.Sort(resNames);
            foreach (var resName in resNames)
            {
                if (resName.StartsWith(LINE_STYLE_PREFIX, StringComparison.Ordinal))
                {
                    // Replace strips the prefix and then the .xml suffix is cut, so a resource
                    // named Autodesk.Gis.Utility.LineStyles.SOLID.xml yields the key SOLID.
                    // Replace removes every occurrence of the prefix, not only the leading one.
                    string name = resName.Replace(LINE_STYLE_PREFIX,"");
                    if (name.EndsWith(".xml",StringComparison.Ordinal))
                        name = name.Remove(name.Length - 4, 4);
                    // The current culture is passed, so ResourceManager can return
                    // culture-specific XML from satellite resources and falls back to neutral
                    // resources otherwise.
                    string xml = rm.GetString(name, CultureInfo.CurrentCulture);
                    var symbol = SymbolizationHelper.ParseSymbolDefinition(xml);
                    // Resources whose XML does not parse into a symbol definition are skipped
                    // without error.
                    if (symbol != null)
                    {
                        LocalizeParameters(symbol, SymbolType.LineSymbol);
                        lineSymbols.Add(symbol);
                    }
                }
            }
            
            //All point symbols are valid line symbols when placed on a line
            foreach (var pointSymbol in PointSymbols)
            {
                // Reading PointSymbols here builds the point list first if needed. Each point
                // symbol is cloned, and only clones that are SimpleSymbolDefinition are added.
                var lineSymbol = pointSymbol.Clone() as SimpleSymbolDefinition;
                if (lineSymbol != null)
                {
                    // Point usage is dropped and replaced by a line usage with Repeat "16",
                    // VertexControl "OverlapNone" and VertexAngleLimit "180", all held as strings.
                    // The clone keeps its point symbol name and its parameters as localized for
                    // point symbols.
                    lineSymbol.PointUsage = null;
                    lineSymbol.LineUsage = new LineUsage();
                    lineSymbol.LineUsage.Repeat = "16";
                    lineSymbol.LineUsage.VertexControl = "OverlapNone";
                    lineSymbol.LineUsage.VertexAngleLimit = "180";
                    lineSymbols.Add(lineSymbol);
                }
            }

            //Reorder so solid is first
            SymbolDefinitionBase solid = null;
            foreach (var symbol in lineSymbols)
            {
                if (symbol.Name == "SOLID")
                {
                    solid = symbol;
                    break;
                }
            }
            if (solid != null)
            {
                // Remove followed by Insert keeps every other symbol in its relative order.
                lineSymbols.Remove(solid);
                lineSymbols.Insert(0, solid);
            }
        }

        /// <summary>
        /// Line symbols
        /// </summary>
        public static List<SymbolDefinitionBase> LineSymbols
        {
            get 
            {
                // Reading this builds the line list and, through PointSymbols, the point list as
                // well if it was not built yet.
                if (lineSymbols == null) 
                    InitializeLineSymbols();
                return lineSymbols;
            }
        }

        /// <summary>
        /// Locate line symbol by name
        /// </summary>
        /// <remarks>
        /// Returns first symbol (SOLID) if not found
        /// </remarks>
        public static SymbolDefinitionBase FindLineSymbol(string name)
        {
            // Same lookup rules as FindPointSymbol. If the list is empty, because no resources
            // matched and no clones were added, lineSymbols[0] throws ArgumentOutOfRangeException.
            if (lineSymbols == null) 
                InitializeLineSymbols();
            foreach (var symbol in lineSymbols)
            {
                if (symbol.Name == name)
                    return symbol;
            }
            return lineSymbols[0];
        }

        /// <summary>
        /// Filled by InitializeAreaSymbols from resources only; unlike the line list, no clones are
        /// added.
        /// </summary>
        private static List<SymbolDefinitionBase> areaSymbols = null;
        private static string AREA_STYLE_PREFIX = "Autodesk.Gis.Utility.AreaStyles.";
        /// <summary>
        /// Initialize list of area symbols
        /// </summary>
        private static void InitializeAreaSymbols()
        {
            areaSymbols = new List<SymbolDefinitionBase>();
            // Reads area style XML the same way InitializeLineSymbols reads line styles, using the
            // AreaStyleList resource set and the AreaStyles prefix, and localizes parameters as
            // area parameters.
            var rm = new ResourceManager("Autodesk.Gis.Utility.AreaStyleList", Assembly.GetExecutingAssembly());
            var resNames = Assembly.GetExecutingAssembly().GetManifestResourceNames();
            Array.Sort(resNames);
            foreach (var resName in resNames)
            {
                if (resName.StartsWith(AREA_STYLE_PREFIX, StringComparison.Ordinal))
                {
                    string name = resName.Replace(AREA_STYLE_PREFIX, "");
                    if (name.EndsWith(".xml", StringComparison.Ordinal))
                        name = name.Remove(name.Length - 4, 4);
                    string xml = rm.GetString(name, CultureInfo.CurrentCulture);
                    var symbol = SymbolizationHelper.ParseSymbolDefinition(xml);
                    if (symbol != null)
                    {
                        LocalizeParameters(symbol, SymbolType.AreaSymbol);
                        areaSymbols.Add(symbol);
                    }
                }
            }

            //Reorder so solid is first
            SymbolDefinitionBase solid = null;
			// As for line symbols, a SOLID entry is moved to index 0 so it becomes
			// FindAreaSymbol's fallback.
			foreach (var symbol in areaSymbols)
			{
				if (symbol.Name == "SOLID")
				{
					solid = symbol;
					break;
				}
			}
			if (solid != null)
			{
				areaSymbols.Remove(solid);
				areaSymbols.Insert(0, solid);
			}
		}

        /// <summary>
        /// Area symbols
        /// </summary>
        public static List<SymbolDefinitionBase> AreaSymbols
        {
            get 
            {
                // Builds the list lazily on first read and then returns the shared cached list.
                if (areaSymbols == null) 
                    InitializeAreaSymbols();
                return areaSymbols;
            }
        }

        /// <summary>
        /// Locate area symbol by name
        /// </summary>
        /// <remarks>
        /// Returns first symbol (SOLID) if not found
        /// </remarks>
        public static SymbolDefinitionBase FindAreaSymbol(string name)
        {
            // With no parsed area resources the list is empty, and areaSymbols[0] throws
            // ArgumentOutOfRangeException instead of falling back.
            if (areaSymbols == null) 
                InitializeAreaSymbols();
            foreach (var symbol in areaSymbols)
            {
                if (symbol.Name == name)
                    return symbol;
            }
            return areaSymbols[0];
        }

        /// <summary>
        /// Holds fresh text and rich text symbols, separate instances from those in PointSymbols.
        /// No alignment parameters, point usage or parameter localization is added to them here.
        /// </summary>
        private static List<SymbolDefinitionBase> textLabelSymbols = null;
        /// <summary>
        /// Initialize list of Text Label symbols
        /// </summary>
        private static void InitializeTextLabelSymbols()
        {
            textLabelSymbols = new List<SymbolDefinitionBase>();

            // Text Point Symbol
            SimpleSymbolDefinition symbol = DefaultSymbolizations.CreateTextSymbol();
            // The text symbol is added first, so FindTextLabelSymbol falls back to it.
            textLabelSymbols.Add(symbol);

            // Rich Text Point Symbol
            symbol = DefaultSymbolizations.CreateRichTextSymbol();
            textLabelSymbols.Add(symbol);
        }

        /// <summary>
        /// Text label symbols
        /// </summary>
        public static List<SymbolDefinitionBase> TextLabelSymbols
        {
            get
            {
                if (textLabelSymbols == null)
                    InitializeTextLabelSymbols();
                return textLabelSymbols;
            }
        }

        /// <summary>
        /// Locate text label symbol by name
        /// </summary>
        /// <remarks>
        /// Returns first symbol (text) if not found
        /// </remarks>
        public static SymbolDefinitionBase FindTextLabelSymbol(string name)
        {
            // Matches against the names DefaultSymbolizations gave the two symbols, since this
            // class sets none.
            if (textLabelSymbols == null)
                InitializeTextLabelSymbols();
            foreach (var symbol in textLabelSymbols)
            {
                if (symbol.Name == name)
                    return symbol;
            }
            return textLabelSymbols[0];
        }

        /// <summary>
        /// Holds a single square built like the point square, but without a name, point usage or
        /// parameter localization.
        /// </summary>
        private static List<SymbolDefinitionBase> symbolLabelSymbols = null;
        /// <summary>
        /// Initialize list of Symbol Label symbols
        /// </summary>
        private static void InitializeSymbolLabelSymbols()
        {
            symbolLabelSymbols = new List<SymbolDefinitionBase>();
            //Square
            SimpleSymbolDefinition symbol = DefaultSymbolizations.CreatePointSymbol(true);
            ((symbol.Graphics.GraphicBases[0]) as Path).Geometry = "M -1.0,-1.0 h 2.0 v 2.0 h -2.0 z";
            // With only this one entry, FindSymbolLabelSymbol returns the square whether or not
            // the name matches.
            symbolLabelSymbols.Add(symbol);
        }

        /// <summary>
        /// Symbol label symbols
        /// </summary>
        public static List<SymbolDefinitionBase> SymbolLabelSymbols
        {
            get
            {
                if (symbolLabelSymbols == null)
                    InitializeSymbolLabelSymbols();
                return symbolLabelSymbols;
            }
        }

        /// <summary>
        /// Locate symbol label symbol by name
        /// </summary>
        /// <remarks>
        /// Returns first symbol (square) if not found
        /// </remarks>
        public static SymbolDefinitionBase FindSymbolLabelSymbol(string name)
        {
            if (symbolLabelSymbols == null)
                InitializeSymbolLabelSymbols();
            foreach (var symbol in symbolLabelSymbols)
            {
                if (symbol.Name == name)
                    return symbol;
            }
            return symbolLabelSymbols[0];
        }

        /// <summary>
        /// Returns true if the MGOS layer is actually a set of symbolization, text, and symbol label symbols
        /// placed on top of each other.
        /// </summary>
        /// <remarks>
        /// <para>
        /// We look for only the following symbols for our criteria:
        /// </para>
        /// <list type="">
        /// <listheader>
        /// <item>Must have only 1 instance per rule/scale range/feature type style</item>
        /// <item>must have a symbol with 1 symbol reference and no positioning algorithm</item>
        /// <item>symbol reference refers to a symbol that has just 1 simple symbol in it (1 Text primitive)</item>
        /// </listheader>
        /// <item>this simple symbol has a PointUsage but no AreaUsage or LineUsage</item>
        /// <item>Must have one parameter of DataType.SolidColor and one parameter of DataType.PlottableColor</item>
        /// </list>
        /// </remarks>
        public static bool IsAnnotationLayer(IUtilityContext context, VectorLayerDefinition layerDef)
        {
            // Returns false early in three cases: the collection is null (null layer or no scale
            // ranges), it is empty (no composite rules with symbol instances), or any rule's
            // symbolization has other than one instance.
            bool isFoundNotSingleInstancePerRule = false;
            var collection = GetCompositeSymbolizations(layerDef, out isFoundNotSingleInstancePerRule);
            if (isFoundNotSingleInstancePerRule || collection == null || collection.Count == 0)
                return false;

            //all rules must match criteria to be an annotation layer
            foreach (var symbolization in collection)
            {
                // Every collected symbolization must pass; a single failing rule rejects the whole
                // layer.
                if (!SymbolizationIsAnnotation(context, symbolization))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Collects the composite symbolization of each composite rule across all scale ranges, in
        /// scale range, style and rule order. Only CompositeTypeStyle entries contribute, so a
        /// layer whose styles are all point, line or area type styles gives an empty collection.
        /// Rules with a null symbolization or null instance list are skipped and do not affect the
        /// flag.
        /// </summary>
        private static System.Collections.ObjectModel.ObservableCollection<CompositeSymbolization> GetCompositeSymbolizations(VectorLayerDefinition layerDef, out bool isFoundNotSingleInstancePerRule)
        {
            isFoundNotSingleInstancePerRule = false;

            //Get all the symbolizations used throughout all the Scale Ranges in this Layer Definition
            if (layerDef == null || layerDef.VectorScaleRanges == null || layerDef.VectorScaleRanges.Count == 0)
                return null;

            var symbolizationCollection = new System.Collections.ObjectModel.ObservableCollection<CompositeSymbolization>();

            foreach (var vsr in layerDef.VectorScaleRanges)
            {
                if (vsr.FeatureTypeStyles != null && vsr.FeatureTypeStyles.Count > 0)
                {
                    foreach (var fts in vsr.FeatureTypeStyles)
                    {
                        var cfts = fts as CompositeTypeStyle;
                        if (cfts != null && cfts.CompositeRules != null && cfts.CompositeRules.Count > 0)
                        {
                            foreach (var rule in cfts.CompositeRules)
                            {
                                if (rule.CompositeSymbolization != null && rule.CompositeSymbolization.SymbolInstances != null)
                                {
                                    // Once a rule with other than one instance sets the flag, this
                                    // guard keeps later single-instance rules from resetting it to
                                    // false. Collection continues regardless.
                                    if (!isFoundNotSingleInstancePerRule)
                                    {
                                        //we must only find 1 simple instance in the rule for this to be an annotation
                                        isFoundNotSingleInstancePerRule = (rule.CompositeSymbolization.SymbolInstances.Count != 1);
                                    }

                                    symbolizationCollection.Add(rule.CompositeSymbolization);
                                }
                            }
                        }
                    }
                }
            }

            return symbolizationCollection;
        }

        /// <summary>
        /// Tests one symbolization against each annotation criterion in turn and returns false at
        /// the first failure. It requires exactly one instance, an empty positioning algorithm,
        /// exactly one simple symbol used by that instance, point usage without line or area usage,
        /// a single Text graphic, and both a SolidColor and a PlottableColor parameter.
        /// </summary>
        public static bool SymbolizationIsAnnotation(IUtilityContext context, CompositeSymbolization symbolization)
        {
            //We must only find 1 instance in the rule for this to be an annotation
            if (symbolization.SymbolInstances.Count == 1)
            {
                // Only the sole instance is examined. Its PositioningAlgorithm must equal
                // string.Empty exactly; null or any named algorithm makes the result false.
                SymbolInstance instance = symbolization.SymbolInstances[0];

                //and no positioning algorithm
                if (instance.PositioningAlgorithm == string.Empty)
                {
                    //Find the 1 simple symbol used by the instance
                    List<SimpleSymbolDefinition> symbols = SymbolizationHelper.GetSymbolsUsedByInstance(context, instance);
                    // GetSymbolsUsedByInstance resolves the instance's symbols through the
                    // context; anything other than exactly one simple symbol fails.
                    if (symbols.Count == 1)
                    {
                        SimpleSymbolDefinition simpleSymbol = symbols[0];

                        // PointUsage is required, and LineUsage and AreaUsage must both be absent.
                        if ((simpleSymbol.PointUsage == null) || (simpleSymbol.LineUsage != null) || (simpleSymbol.AreaUsage != null))
                            return false;

                        if (simpleSymbol.Graphics.GraphicBases.Count == 1)
                        {
                            if (simpleSymbol.Graphics.GraphicBases[0] is Text)
                            {
                                bool isLabel = false;
                                bool isSymbolLabel = false;

                                // The two flags may be set by different parameters in any order.
                                // The loop returns true as soon as both have been seen and falls
                                // through to false if the parameter list ends first. Extra
                                // parameters of other data types are allowed.
                                foreach (Parameter param in simpleSymbol.ParameterDefinition.Parameters)
                                {
                                    if (param.DataType == DataType.SolidColor)
                                    {
                                        isLabel = true;
                                    }

                                    if (param.DataType == DataType.PlottableColor)
                                    {
                                        isSymbolLabel = true;
                                    }

                                    if (isLabel && isSymbolLabel) //clean break for both we've found a match
                                        return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Looks through the layer's base definition. Only a VectorLayerDefinition base with scale
        /// ranges is searched; everything else gives false.
        /// </summary>
        public static bool HasGeometryContextType(LayerDefinition layerDef, GeometryContextType geoType)
        {
            if (layerDef != null && layerDef.BaseLayerDefinition != null && layerDef.BaseLayerDefinition is VectorLayerDefinition)
            {
                var baseLayer = layerDef.BaseLayerDefinition as VectorLayerDefinition;
                if (baseLayer.VectorScaleRanges != null)
                    return HasGeometryContextType(baseLayer.VectorScaleRanges, geoType);
            }
            return false;
        }

        /// <summary>
        /// True when any scale range contains a matching style. An empty collection gives false.
        /// </summary>
        public static bool HasGeometryContextType(VectorScaleRangeCollection vecScaleRanges, GeometryContextType geoType)
        {
            foreach (VectorScaleRange vsr in vecScaleRanges)
            {
                if (HasGeometryContextType(vsr, geoType))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Checks each feature type style of one scale range and stops at the first match.
        /// </summary>
        public static bool HasGeometryContextType(VectorScaleRange vecScaleRange, GeometryContextType geoType)
        {
            foreach (FeatureTypeStyle fts in vecScaleRange.FeatureTypeStyles)
            {
                if (HasGeometryContextType(fts, geoType))
                    return true;
            }
            return false;
        }

        public static bool HasGeometryContextType(FeatureTypeStyle fts, GeometryContextType geoType)
        {
            // Plain type styles match only their own kind: an AreaTypeStyle answers true only for
            // AreaSymbol, a LineTypeStyle only for LineSymbol and a PointTypeStyle only for
            // PointSymbol. A mismatch falls through to false because these styles are not
            // composite.
            if ((fts is AreaTypeStyle && geoType == GeometryContextType.AreaSymbol) ||
                (fts is LineTypeStyle && geoType == GeometryContextType.LineSymbol) ||
                (fts is PointTypeStyle && geoType == GeometryContextType.PointSymbol))
            {
                return true;
            }
            else if (fts is CompositeTypeStyle)
            {
                // For a composite style, the answer is true if any symbol instance in any rule
                // declares the requested geometry context. Rules without a symbolization or
                // instance list are skipped.
                var comp = fts as CompositeTypeStyle;
                if (comp.CompositeRules != null)
                {
                    foreach (CompositeRule rule in comp.CompositeRules)
                    {
                        var cs = rule.CompositeSymbolization;
                        if (cs != null && cs.SymbolInstances != null)
                        {
                            foreach (SymbolInstance si in cs.SymbolInstances)
                            {
                                if (geoType == si.GeometryContext)
                                    return true;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Enumeration of symbols
        /// </summary>
        public enum SymbolType
        {
            /// <summary>
            /// Line symbol
            /// </summary>
            LineSymbol = 1,
            /// <summary>
            /// Area symbol
            /// </summary>
            AreaSymbol = 2,
            /// <summary>
            /// Point symbol
            /// </summary>
            PointSymbol = 3
        }

        /// <summary>
        /// Localize parameters using string resources
        /// </summary>
        public static void LocalizeParameters(SymbolDefinitionBase symbol, SymbolType symbolType)
        {
            // Dispatches by runtime type. The cast gives the argument the static type
            // SimpleSymbolDefinition, so overload resolution picks the simple overload below
            // rather than recursing into this one. Each simple symbol inside a compound symbol is
            // localized with the same symbol type, and any other definition type is left
            // unchanged.
            if (symbol is SimpleSymbolDefinition)
            {
                LocalizeParameters(symbol as SimpleSymbolDefinition, symbolType);
            }
            else if (symbol is CompoundSymbolDefinition)
            {
                foreach (var simple in ((symbol as CompoundSymbolDefinition)).SimpleSymbols)
                {
                    LocalizeParameters(simple.SimpleSymbolDefinition, symbolType);
                }
            }
        }

        /// <summary>
        /// Localize parameters using string resources
        /// </summary>
        public static void LocalizeParameters(SimpleSymbolDefinition symbol, SymbolType symbolType)
        {
            // Every parameter's Description and DisplayName are overwritten. An identifier the
            // chosen helper does not recognise, or a symbolType outside the three enum values,
            // leaves both null, replacing any text the symbol definition already carried.
            foreach (var param in symbol.ParameterDefinition.Parameters)
            {
                string description = null, displayName = null;
                switch (symbolType)
                {
                    case SymbolType.LineSymbol:
                        LocalizeLineParameter(param.Identifier, out description, out displayName);
                        break;
                    case SymbolType.AreaSymbol:
                        LocalizeAreaParameter(param.Identifier, out description, out displayName);
                        break;
                    case SymbolType.PointSymbol:
                        LocalizePointParameter(param.Identifier, out description, out displayName);
                        break;
                }
                param.Description = description;
                param.DisplayName = displayName;
            }
        }

        /// <summary>
        /// Localize line symbol parameter
        /// </summary>
        public static void LocalizeLineParameter(string identifier, out string description, out string displayName)
        {
            description = null;
            displayName = null;
            // The string switch is ordinal and case-sensitive, so only upper-case identifiers
            // match. Resource keys follow the pattern LineSymbol.IDENTIFIER.Description and
            // LineSymbol.IDENTIFIER.DisplayName.
            switch (identifier)
            {
                case "LINECOLOR":
                    description = LocalizedStrings.GetString("LineSymbol.LINECOLOR.Description");
                    displayName = LocalizedStrings.GetString("LineSymbol.LINECOLOR.DisplayName");
                    return;
                case "LINEWEIGHT":
                    description = LocalizedStrings.GetString("LineSymbol.LINEWEIGHT.Description");
                    displayName = LocalizedStrings.GetString("LineSymbol.LINEWEIGHT.DisplayName");
                    return;
                case "TEXTCOLOR":
                    description = LocalizedStrings.GetString("LineSymbol.TEXTCOLOR.Description");
                    displayName = LocalizedStrings.GetString("LineSymbol.TEXTCOLOR.DisplayName");
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Localize area symbol parameter
        /// </summary>
        public static void LocalizeAreaParameter(string identifier, out string description, out string displayName)
        {
            description = null;
            displayName = null;
            // Same scheme as the line helper, using AreaSymbol keys. FILLCOLOR, HATCHCOLOR,
            // HATCHANGLE and LINEWEIGHT are recognised; everything else yields nulls.
            switch (identifier)
            {
                case "FILLCOLOR":
                    description = LocalizedStrings.GetString("AreaSymbol.FILLCOLOR.Description");
                    displayName = LocalizedStrings.GetString("AreaSymbol.FILLCOLOR.DisplayName");
                    return;
                case "HATCHCOLOR":
                    description = LocalizedStrings.GetString("AreaSymbol.HATCHCOLOR.Description");
                    displayName = LocalizedStrings.GetString("AreaSymbol.HATCHCOLOR.DisplayName");
                    return;
                case "HATCHANGLE":
                    description = LocalizedStrings.GetString("AreaSymbol.HATCHANGLE.Description");
                    displayName = LocalizedStrings.GetString("AreaSymbol.HATCHANGLE.DisplayName");
                    return;
                case "LINEWEIGHT":
                    description = LocalizedStrings.GetString("AreaSymbol.LINEWEIGHT.Description");
                    displayName = LocalizedStrings.GetString("AreaSymbol.LINEWEIGHT.DisplayName");
                    return;
                default:
                    return;
            }
        }

        /// <summary>
        /// Localize point symbol parameter
        /// </summary>
        public static void LocalizePointParameter(string identifier, out string description, out string displayName)
        {
            description = null;
            displayName = null;
            // Same scheme with PointSymbol keys for FILLCOLOR, LINECOLOR, LINEWEIGHT and ROTATION.
            // LINEWEIGHT appears for all three symbol types, but each type looks up its own key,
            // so the texts can differ per type.
            switch (identifier)
            {
                case "FILLCOLOR":
                    description = LocalizedStrings.GetString("PointSymbol.FILLCOLOR.Description");
                    displayName = LocalizedStrings.GetString("PointSymbol.FILLCOLOR.DisplayName");
                    return;
                case "LINECOLOR":
                    description = LocalizedStrings.GetString("PointSymbol.LINECOLOR.Description");
                    displayName = LocalizedStrings.GetString("PointSymbol.LINECOLOR.DisplayName");
                    return;
                case "LINEWEIGHT":
                    description = LocalizedStrings.GetString("PointSymbol.LINEWEIGHT.Description");
                    displayName = LocalizedStrings.GetString("PointSymbol.LINEWEIGHT.DisplayName");
                    return;
                case "ROTATION":
                    description = LocalizedStrings.GetString("PointSymbol.ROTATION.Description");
                    displayName = LocalizedStrings.GetString("PointSymbol.ROTATION.DisplayName");
                    return;
                default:
                    return;
            }
        }
    }
}

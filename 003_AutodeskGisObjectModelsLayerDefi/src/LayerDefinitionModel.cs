/*
 * Models a layer definition document as objects: a vector, drawing or grid layer built on
 * BaseLayerDefinition, and under a vector layer its scale ranges, their point, line, area or
 * composite styles, the rules of each style, and the symbols, fills and strokes those rules draw
 * with. Every class derives from LayerDefinitionObject and keeps its values through Get and Set,
 * so each property is a one-line getter and setter with no field of its own. Each class has a
 * parameterless constructor for building a definition in code, and one that takes an XmlNode for
 * reading it. The concrete classes call ReadXml on that node themselves, while the abstract bases
 * only pass it on. Collections start empty in InitializeComplexMembers, and some classes override
 * ElementName where the element name differs from the class name.
 */
using System.Collections.ObjectModel;
using System.Xml;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.Gis.ObjectModels.LayerDefinition
{
    /// <summary>
    /// The part every kind of layer shares: a resource id and the watermarks.
    /// VectorLayerDefinition, DrawingLayerDefinition and GridLayerDefinition each add their own
    /// members to it.
    /// </summary>
    public abstract class BaseLayerDefinition : LayerDefinitionObject
    {
        protected BaseLayerDefinition()
        {
        }

        /// <summary>
        /// Only passes the node on; each concrete layer class calls ReadXml in its own constructor,
        /// after this base chain has run.
        /// </summary>
        protected BaseLayerDefinition(XmlNode node)
            : base(node)
        {
        }

        public string ResourceId
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>The layer's watermarks; null while it has none.</summary>
        public Autodesk.Gis.ObjectModels.WatermarkDefinition.WatermarkInstanceCollection Watermarks
        {
            get { return Get<Autodesk.Gis.ObjectModels.WatermarkDefinition.WatermarkInstanceCollection>(); }
            set { Set(value); }
        }
    }

    public class VectorLayerDefinition : BaseLayerDefinition
    {
        public VectorLayerDefinition()
        {
        }

        /// <summary>
        /// base(node) runs first, then ReadXml fills this class's members from the same node.
        /// </summary>
        public VectorLayerDefinition(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>
        /// Gives a new vector layer empty VectorScaleRanges and PropertyMappings collections, each
        /// stored under the name of the property that reads it, so callers can add items at once.
        /// PropertyMappings has no setter, so this collection is the one callers fill.
        /// </summary>
        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            Set(new VectorScaleRangeCollection(), "VectorScaleRanges");
            Set(new ObservableCollection<NameStringPair>(), "PropertyMappings");
        }

        public string FeatureName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Geometry
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Settable, unlike PropertyMappings, so a caller may swap in a whole new list of ranges as
        /// well as edit this one.
        /// </summary>
        public VectorScaleRangeCollection VectorScaleRanges
        {
            get { return Get<VectorScaleRangeCollection>(); }
            set { Set(value); }
        }

        public string Filter
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string ToolTip
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Url
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>The feature properties the layer shows, each with the name it shows it under.</summary>
        public ObservableCollection<NameStringPair> PropertyMappings
        {
            get { return Get<ObservableCollection<NameStringPair>>(); }
        }
    }

    /// <summary>A feature property (Name) and the name it is shown under (Value).</summary>
    public class NameStringPair : LayerDefinitionObject
    {
        public NameStringPair()
        {
        }

        public NameStringPair(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>
        /// Gives this type the element name PropertyMapping in place of its class name, the
        /// singular of the PropertyMappings collection it fills.
        /// </summary>
        protected internal override string ElementName
        {
            get { return "PropertyMapping"; }
        }

        public string Name
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Value
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// A layer drawn from a drawing source. It seeds no collections and keeps one
    /// MinScale..MaxScale range of its own, where vector and grid layers keep a collection of
    /// ranges.
    /// </summary>
    public class DrawingLayerDefinition : BaseLayerDefinition
    {
        public DrawingLayerDefinition()
        {
        }

        public DrawingLayerDefinition(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>The sheet of the drawing source that the layer shows.</summary>
        public string Sheet
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>The drawing's layers that the layer shows, separated by commas.</summary>
        public string LayerFilter
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public double MinScale
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public double MaxScale
        {
            get { return Get<double>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// A grid (raster) layer; its styles for each scale range are the GridScaleRange objects in
    /// GridScaleRanges.
    /// </summary>
    public class GridLayerDefinition : BaseLayerDefinition
    {
        public GridLayerDefinition()
        {
        }

        public GridLayerDefinition(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>
        /// Seeds the empty GridScaleRanges collection. The property has no setter, so ranges are
        /// added to and removed from this one collection.
        /// </summary>
        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            Set(new GridScaleRangeCollection(), "GridScaleRanges");
        }

        public string FeatureName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Geometry
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public GridScaleRangeCollection GridScaleRanges
        {
            get { return Get<GridScaleRangeCollection>(); }
        }

        /// <summary>
        /// The grid layer's XML text; the grid style previews read a scale range's colour style from it.
        /// </summary>
        public string ToXml()
        {
            // Unindented, unlike LayerDefinition.Serialize, which lets its caller choose.
            return XmlModel.Save(ToElement(), false);
        }
    }

    /// <summary>
    /// The styles of a vector layer between MinScale and MaxScale. FeatureTypeStyles may hold
    /// point, line, area and composite styles side by side, because the collection's item type is
    /// the abstract FeatureTypeStyle.
    /// </summary>
    public class VectorScaleRange : LayerDefinitionObject
    {
        public VectorScaleRange()
        {
        }

        public VectorScaleRange(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>
        /// A new range starts with an empty FeatureTypeStyles collection stored under that
        /// property's name.
        /// </summary>
        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            Set(new FeatureTypeStyleCollection(), "FeatureTypeStyles");
        }

        public FeatureTypeStyleCollection FeatureTypeStyles
        {
            get { return Get<FeatureTypeStyleCollection>(); }
            set { Set(value); }
        }

        public double MinScale
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public double MaxScale
        {
            get { return Get<double>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// Base of the four style kinds; it adds no members and serves as the item type of
    /// FeatureTypeStyleCollection.
    /// </summary>
    public abstract class FeatureTypeStyle : LayerDefinitionObject
    {
        protected FeatureTypeStyle()
        {
        }

        /// <summary>
        /// As with the other abstract bases here, the node is only passed on and ReadXml is left to
        /// the subclass.
        /// </summary>
        protected FeatureTypeStyle(XmlNode node)
            : base(node)
        {
        }
    }

    /// <summary>
    /// Point style: its PointRules plus three flags. Only ShowInLegend is shared with the line,
    /// area and composite styles.
    /// </summary>
    public class PointTypeStyle : FeatureTypeStyle
    {
        public PointTypeStyle()
        {
        }

        public PointTypeStyle(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>
        /// Each style kind seeds its own rules collection under its own name: PointRules here, and
        /// LineRules, AreaRules and CompositeRules in the other three.
        /// </summary>
        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            Set(new RuleCollection<PointRule>(), "PointRules");
        }

        public bool DisplayAsText
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool AllowOverpost
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public bool ShowInLegend
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        /// <summary>
        /// This ExtendedData1, like every ExtendedData1 of type ExtendedDataType in this model,
        /// holds the raw inner XML it was read from and writes it back unchanged.
        /// </summary>
        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The setter replaces the whole rule list; adding or removing single rules goes through
        /// the collection itself.
        /// </summary>
        public RuleCollection<PointRule> PointRules
        {
            get { return Get<RuleCollection<PointRule>>(); }
            set { Set(value); }
        }
    }

    public class LineTypeStyle : FeatureTypeStyle
    {
        public LineTypeStyle()
        {
        }

        public LineTypeStyle(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            Set(new RuleCollection<LineRule>(), "LineRules");
        }

        public bool ShowInLegend
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }

        public RuleCollection<LineRule> LineRules
        {
            get { return Get<RuleCollection<LineRule>>(); }
            set { Set(value); }
        }
    }

    public class AreaTypeStyle : FeatureTypeStyle
    {
        public AreaTypeStyle()
        {
        }

        public AreaTypeStyle(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            Set(new RuleCollection<AreaRule>(), "AreaRules");
        }

        public bool ShowInLegend
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }

        public RuleCollection<AreaRule> AreaRules
        {
            get { return Get<RuleCollection<AreaRule>>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// Composite style: its rules are CompositeRule objects in a CompositeRuleCollection, not in a
    /// RuleCollection&lt;T&gt; as the point, line and area styles use.
    /// </summary>
    public class CompositeTypeStyle : FeatureTypeStyle
    {
        public CompositeTypeStyle()
        {
        }

        public CompositeTypeStyle(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            Set(new CompositeRuleCollection(), "CompositeRules");
        }

        public bool ShowInLegend
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }

        public CompositeRuleCollection CompositeRules
        {
            get { return Get<CompositeRuleCollection>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// Members every rule kind shares: LegendLabel, Filter and a TextSymbol Label. Each subclass
    /// adds its own symbolization and ExtendedData1.
    /// </summary>
    public abstract class Rule : LayerDefinitionObject
    {
        protected Rule()
        {
        }

        protected Rule(XmlNode node)
            : base(node)
        {
        }

        public string LegendLabel
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Filter
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public TextSymbol Label
        {
            get { return Get<TextSymbol>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// A point rule draws with one PointSymbolization2D, whose Symbol may be any Symbol subclass:
    /// mark, font, block, W2D, image or text.
    /// </summary>
    public class PointRule : Rule
    {
        public PointRule()
        {
        }

        public PointRule(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public PointSymbolization2D PointSymbolization2D
        {
            get { return Get<PointSymbolization2D>(); }
            set { Set(value); }
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }
    }

    public class LineRule : Rule
    {
        public LineRule()
        {
        }

        public LineRule(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>
        /// A line rule can hold several strokes, so it seeds an empty collection of Stroke objects
        /// under LineSymbolization2Ds.
        /// </summary>
        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            Set(new RuleCollection<Stroke>(), "LineSymbolization2Ds");
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }

        public RuleCollection<Stroke> LineSymbolization2Ds
        {
            get { return Get<RuleCollection<Stroke>>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// An area rule draws with one AreaSymbolizationFill, which pairs a Fill with a Stroke.
    /// </summary>
    public class AreaRule : Rule
    {
        public AreaRule()
        {
        }

        public AreaRule(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public AreaSymbolizationFill AreaSymbolization2D
        {
            get { return Get<AreaSymbolizationFill>(); }
            set { Set(value); }
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }
    }

    public class CompositeRule : Rule
    {
        public CompositeRule()
        {
        }

        public CompositeRule(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            // Assigned through the property setter rather than Set with a name, so a new composite
            // rule holds its own CompositeSymbolization object from the start.
            CompositeSymbolization = new CompositeSymbolization();
        }

        public CompositeSymbolization CompositeSymbolization
        {
            get { return Get<CompositeSymbolization>(); }
            set { Set(value); }
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// The symbols a composite rule draws, each one a SymbolInstance in SymbolInstances.
    /// </summary>
    public class CompositeSymbolization : LayerDefinitionObject
    {
        public CompositeSymbolization()
        {
        }

        public CompositeSymbolization(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            // A new symbolization starts with an empty SymbolInstances collection stored under
            // that property's name.
            Set(new SymbolInstanceCollection(), "SymbolInstances");
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }

        public SymbolInstanceCollection SymbolInstances
        {
            get { return Get<SymbolInstanceCollection>(); }
            set { Set(value); }
        }

        /// <summary>
        /// The symbolization's XML text; the style editor's commands compare two of them.
        /// </summary>
        public string ToXml()
        {
            // Written without indenting; the comparison is made on these plain strings.
            return XmlModel.Save(ToElement(), false);
        }
    }

    /// <summary>
    /// Holds one Symbol; since Symbol is abstract, the value is an object of one of its subclasses.
    /// </summary>
    public class PointSymbolization2D : LayerDefinitionObject
    {
        public PointSymbolization2D()
        {
        }

        public PointSymbolization2D(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public Symbol Symbol
        {
            get { return Get<Symbol>(); }
            set { Set(value); }
        }
    }

    public class AreaSymbolizationFill : LayerDefinitionObject
    {
        public AreaSymbolizationFill()
        {
        }

        public AreaSymbolizationFill(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public Fill Fill
        {
            get { return Get<Fill>(); }
            set { Set(value); }
        }

        public Stroke Stroke
        {
            get { return Get<Stroke>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// A line's style, colour, thickness and unit, used by line rules, area fills and the Edge of a
    /// mark symbol. Thickness and Color are kept as text, not numbers.
    /// </summary>
    public class Stroke : LayerDefinitionObject
    {
        public Stroke()
        {
        }

        public Stroke(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>
        /// Goes by LineSymbolization2D, the singular of LineRule's LineSymbolization2Ds, in place
        /// of the class name Stroke.
        /// </summary>
        protected internal override string ElementName
        {
            get { return "LineSymbolization2D"; }
        }

        public string LineStyle
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Thickness
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Color
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public LengthUnit Unit
        {
            get { return Get<LengthUnit>(); }
            set { Set(value); }
        }

        public SizeContext SizeContext
        {
            get { return Get<SizeContext>(); }
            set { Set(value); }
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// A pattern and two colours, all as text; AreaSymbolizationFill and MarkSymbol both use it.
    /// </summary>
    public class Fill : LayerDefinitionObject
    {
        public Fill()
        {
        }

        public Fill(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public string FillPattern
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string ForegroundColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string BackgroundColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// Base of the six symbol classes below (mark, font, block, W2D, image and text). Sizes,
    /// rotation and insertion point are kept as text, and Unit and SizeContext tell how the sizes
    /// are measured.
    /// </summary>
    public abstract class Symbol : LayerDefinitionObject
    {
        protected Symbol()
        {
        }

        /// <summary>Whether the symbol keeps its width to height ratio when it is sized.</summary>
        public bool MaintainAspect
        {
            get { return Get<bool>(); }
            set { Set(value); }
        }

        protected Symbol(XmlNode node)
            : base(node)
        {
        }

        public LengthUnit Unit
        {
            get { return Get<LengthUnit>(); }
            set { Set(value); }
        }

        public SizeContext SizeContext
        {
            get { return Get<SizeContext>(); }
            set { Set(value); }
        }

        public string SizeX
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string SizeY
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Rotation
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string InsertionPointX
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string InsertionPointY
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }

    public class MarkSymbol : Symbol
    {
        public MarkSymbol()
        {
        }

        public MarkSymbol(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>
        /// Each symbol subclass overrides ElementName with a short name: Mark here, and Font,
        /// Block, W2D, Image and Text below.
        /// </summary>
        protected internal override string ElementName
        {
            get { return "Mark"; }
        }

        public Shape Shape
        {
            get { return Get<Shape>(); }
            set { Set(value); }
        }

        public Fill Fill
        {
            get { return Get<Fill>(); }
            set { Set(value); }
        }

        public Stroke Edge
        {
            get { return Get<Stroke>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// A symbol drawn from a character of a font. Bold, Italic and Underlined are text values, not
    /// bools.
    /// </summary>
    public class FontSymbol : Symbol
    {
        public FontSymbol()
        {
        }

        public FontSymbol(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected internal override string ElementName
        {
            get { return "Font"; }
        }

        public string FontName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Character
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Bold
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Italic
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Underlined
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string ForegroundColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// A symbol taken from a named block of a named drawing, with colours for the block and for its
    /// layer.
    /// </summary>
    public class BlockSymbol : Symbol
    {
        public BlockSymbol()
        {
        }

        public BlockSymbol(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected internal override string ElementName
        {
            get { return "Block"; }
        }

        public string DrawingName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string BlockName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string BlockColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string LayerColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// A symbol taken from a symbol library through W2DSymbol, with fill, line and text colours.
    /// </summary>
    public class W2DSymbolX : Symbol
    {
        public W2DSymbolX()
        {
        }

        public W2DSymbolX(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected internal override string ElementName
        {
            get { return "W2D"; }
        }

        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            // A new symbol gets its own empty W2DSymbolReference, so W2DSymbol holds an object
            // before any library is chosen.
            Set(new W2DSymbolReference(), "W2DSymbol");
        }

        public string SymbolName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        /// <summary>The symbol library and the symbol in it that this symbol draws.</summary>
        public W2DSymbolReference W2DSymbol
        {
            get { return Get<W2DSymbolReference>(); }
            set { Set(value); }
        }

        public string FillColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string LineColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string TextColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// A symbol of a symbol library: the library's resource id and the symbol's name in it.
    /// </summary>
    public class W2DSymbolReference : LayerDefinitionObject
    {
        public W2DSymbolReference()
        {
        }

        public W2DSymbolReference(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>
        /// W2DSymbol is also the name of the W2DSymbolX property that holds this object.
        /// </summary>
        protected internal override string ElementName
        {
            get { return "W2DSymbol"; }
        }

        public string ResourceId
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string LibraryItemName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// An image symbol with two text members, ResourceId and Content.
    /// </summary>
    public class ImageSymbol : Symbol
    {
        public ImageSymbol()
        {
        }

        public ImageSymbol(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected internal override string ElementName
        {
            get { return "Image"; }
        }

        public string ResourceId
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Content
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// Also the Label type of every Rule. Alignments and font styles are text, and BackgroundStyle
    /// chooses between transparent, opaque and ghosted.
    /// </summary>
    public class TextSymbol : Symbol
    {
        public TextSymbol()
        {
        }

        public TextSymbol(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected internal override string ElementName
        {
            get { return "Text"; }
        }

        public string Text
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string FontName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string ForegroundColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string BackgroundColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public BackgroundStyle BackgroundStyle
        {
            get { return Get<BackgroundStyle>(); }
            set { Set(value); }
        }

        public string HorizontalAlignment
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string VerticalAlignment
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Bold
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Italic
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Underlined
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public AdvancedPlacement AdvancedPlacement
        {
            get { return Get<AdvancedPlacement>(); }
            set { Set(value); }
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// Holds only a ScaleLimit, as a double.
    /// </summary>
    public class AdvancedPlacement : LayerDefinitionObject
    {
        public AdvancedPlacement()
        {
        }

        public AdvancedPlacement(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public double ScaleLimit
        {
            get { return Get<double>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// One symbol of a composite symbolization, with its scale, offset and drawing options. Most
    /// options are text values; UsageContext and GeometryContext are enums.
    /// </summary>
    public class SymbolInstance : LayerDefinitionObject
    {
        public SymbolInstance()
        {
        }

        public SymbolInstance(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            // Goes through the setter, so each new instance has its own ParameterOverrides object
            // rather than a shared one.
            ParameterOverrides = new ParameterOverrides();
            // A new instance has empty texts, as its callers compare them with "" and read DrawLast as a bool.
            ResourceId = string.Empty;
            PositioningAlgorithm = string.Empty;
            DrawLast = "false";
        }

        public string ResourceId
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public SimpleSymbolDefinition SimpleSymbolDefinition
        {
            get { return Get<SimpleSymbolDefinition>(); }
            set { Set(value); }
        }

        public CompoundSymbolDefinition CompoundSymbolDefinition
        {
            get { return Get<CompoundSymbolDefinition>(); }
            set { Set(value); }
        }

        public ParameterOverrides ParameterOverrides
        {
            get { return Get<ParameterOverrides>(); }
            set { Set(value); }
        }

        /// <summary>
        /// Scale and offset are text values, like the sizes of Symbol.
        /// </summary>
        public string ScaleX
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string ScaleY
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string InsertionOffsetX
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string InsertionOffsetY
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public SizeContext SizeContext
        {
            get { return Get<SizeContext>(); }
            set { Set(value); }
        }

        public string DrawLast
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string CheckExclusionRegion
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string AddToExclusionRegion
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string PositioningAlgorithm
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string RenderingPass
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public UsageContextType UsageContext
        {
            get { return Get<UsageContextType>(); }
            set { Set(value); }
        }

        public GeometryContextType GeometryContext
        {
            get { return Get<GeometryContextType>(); }
            set { Set(value); }
        }

        public ExtendedDataType ExtendedData1
        {
            get { return Get<ExtendedDataType>(); }
            set { Set(value); }
        }
    }

    public class ParameterOverrides : LayerDefinitionObject
    {
        public ParameterOverrides()
        {
        }

        public ParameterOverrides(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            // A new ParameterOverrides starts with an empty Overrides collection stored under that
            // property's name.
            Set(new OverrideCollection(), "Overrides");
        }

        public OverrideCollection Overrides
        {
            get { return Get<OverrideCollection>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// A value for one parameter of one symbol, both named by text. Its ExtendedData1 is a plain
    /// string, not an ExtendedDataType.
    /// </summary>
    public class Override : LayerDefinitionObject
    {
        public Override()
        {
        }

        public Override(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public string SymbolName
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string ParameterIdentifier
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string ParameterValue
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string ExtendedData1
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }


    /// <summary>
    /// These typed collections add nothing to ObservableCollection&lt;T&gt;. They give each list a
    /// concrete type and raise CollectionChanged when items are added, removed or replaced.
    /// </summary>
    public class VectorScaleRangeCollection : ObservableCollection<VectorScaleRange>
    {
    }

    public class FeatureTypeStyleCollection : ObservableCollection<FeatureTypeStyle>
    {
    }

    public class CompositeRuleCollection : ObservableCollection<CompositeRule>
    {
    }

    public class OverrideCollection : ObservableCollection<Override>
    {
    }

    /// <summary>
    /// The rules of a point, line or area style, or the strokes of a line rule.
    /// </summary>
    public class RuleCollection<T> : ObservableCollection<T>
    {
    }

    /// <summary>
    /// Data that an element carries for other programs: kept as it was read, and written back
    /// unchanged.
    /// </summary>
    public class ExtendedDataType : LayerDefinitionObject
    {
        public ExtendedDataType()
        {
        }

        /// <summary>
        /// Does not call ReadXml: the element's inner XML is kept whole as Content. For an element
        /// holding &lt;Foo&gt;1&lt;/Foo&gt;, Content is the text &lt;Foo&gt;1&lt;/Foo&gt;.
        /// </summary>
        public ExtendedDataType(XmlNode node)
            : base(node)
        {
            Content = node.InnerXml;
        }

        public string Content
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public override void AddToDom(XmlDocument doc, XmlElement node)
        {
            // Writes Content back as the element's inner XML, so the example above comes back as
            // <Foo>1</Foo>. A null Content is written as an empty string, which gives an empty
            // element.
            node.InnerXml = Content ?? "";
        }
    }

    /// <summary>
    /// Members count up from 0 in this order, so default(LengthUnit) is Millimeters. Inserting a
    /// member shifts the numbers of every member after it.
    /// </summary>
    public enum LengthUnit
    {
        Millimeters,
        Centimeters,
        Meters,
        Kilometers,
        Inches,
        Feet,
        Yards,
        Miles,
        Points,
        Pixels,
        USSurveyFoot,
        Unknown
    }

    /// <summary>
    /// Whether sizes are in map units or on the device (paper or screen).
    /// </summary>
    public enum SizeContext
    {
        /// <summary>
        /// MapUnits comes first and is 0, so it is the type's default value.
        /// </summary>
        MapUnits,
        DeviceUnits
    }

    /// <summary>
    /// Which usage of its symbol an instance takes.
    /// </summary>
    public enum UsageContextType
    {
        /// <summary>
        /// Unspecified is 0 and the default value. NotSpecified, at the end, is a separate value
        /// with its own number.
        /// </summary>
        Unspecified,
        Point,
        Line,
        Area,
        PointUsage,
        LineUsage,
        AreaUsage,
        NotSpecified
    }

    /// <summary>
    /// The kind of geometry an instance is drawn for.
    /// </summary>
    public enum GeometryContextType
    {
        /// <summary>
        /// Invalid, the first member, is 0 and so is default(GeometryContextType).
        /// </summary>
        Invalid,
        Unspecified,
        Point,
        Line,
        Area,
        Polygon,
        PointContext,
        LineContext,
        AreaContext,
        PointSymbol,
        LineSymbol,
        AreaSymbol,
        Automatic,
        Curve,
        GeometryCurve,
        GeometryPoint,
        None,
        Polyline,
        Text,
        Unknown
    }

    public enum BackgroundStyle
    {
        /// <summary>
        /// Transparent is 0, the default value of the type.
        /// </summary>
        Transparent,
        Opaque,
        Ghosted
    }

    public enum Shape
    {
        /// <summary>
        /// Square is 0, the default value of Shape.
        /// </summary>
        Square,
        Circle,
        Triangle,
        Star,
        Cross,
        X
    }
}

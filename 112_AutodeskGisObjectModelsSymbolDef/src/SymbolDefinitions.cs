/*
 * Declares the object model of symbol definitions: a simple symbol with its graphics, usages and
 * parameters, and a compound symbol made of simple symbols. Each class's XmlNode constructor hands
 * the element to ReadXml from SymbolDefinitionObject, which fills the properties from the matching
 * child elements. Collection properties are get-only and are created with their owner, so reading
 * adds items to them rather than replacing them. The string constructors parse text with RootOf
 * first. Writing follows the declared property order, so reordering properties here changes the
 * order of elements in the xml that is produced.
 */
using System.Collections.ObjectModel;
using System.Xml;

namespace Autodesk.Gis.ObjectModels.SymbolDefinition
{
    /// <summary>
    /// A symbol definition: a simple one, drawn from graphics, or a compound one made of simple
    /// symbols.
    /// </summary>
    public abstract class SymbolDefinitionBase : SymbolDefinitionObject
    {
        /// <summary>
        /// Declared on the base, so Name and Description come before any property of a derived
        /// class when a symbol is written.
        /// </summary>
        public string Name { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// Reads the symbol from the root of an xml document.
        /// </summary>
        protected static XmlNode RootOf(string xml)
        {
            XmlDocument doc = new XmlDocument();
            // Malformed text makes LoadXml throw an XmlException, so the string constructors fail
            // before any property is set.
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }
    }

    public class SimpleSymbolDefinition : SymbolDefinitionBase
    {
        public SimpleSymbolDefinition()
        {
            // These two start non-null, unlike the three usages, which stay null until set or read
            // and so are left out when written.
            Graphics = new SymbolGraphics();
            ParameterDefinition = new ParameterDefinition();
        }

        public SimpleSymbolDefinition(XmlNode node)
            : this()
        {
            ReadXml(node);
        }

        public SimpleSymbolDefinition(string xml)
            : this(RootOf(xml))
        {
        }

        public SymbolGraphics Graphics { get; set; }

        public PointUsage PointUsage { get; set; }

        public LineUsage LineUsage { get; set; }

        public AreaUsage AreaUsage { get; set; }

        public ParameterDefinition ParameterDefinition { get; set; }
    }

    public class CompoundSymbolDefinition : SymbolDefinitionBase
    {
        /// <summary>
        /// Built with the object, before ReadXml runs, so that each simple-symbol child read from
        /// xml has a collection to be added to.
        /// </summary>
        private readonly ObservableCollection<SimpleSymbol> simpleSymbols = new ObservableCollection<SimpleSymbol>();

        public CompoundSymbolDefinition()
        {
        }

        public CompoundSymbolDefinition(XmlNode node)
        {
            ReadXml(node);
        }

        public CompoundSymbolDefinition(string xml)
            : this(RootOf(xml))
        {
        }

        public ObservableCollection<SimpleSymbol> SimpleSymbols
        {
            get { return simpleSymbols; }
        }
    }

    /// <summary>
    /// One simple symbol of a compound symbol: given inline or by its resource id.
    /// </summary>
    public class SimpleSymbol : SymbolDefinitionObject
    {
        public SimpleSymbol()
        {
        }

        /// <summary>
        /// SimpleSymbolDefinition and ResourceId are both null until read or set; either one can
        /// name the simple symbol, and a null one is left out when written.
        /// </summary>
        public SimpleSymbol(XmlNode node)
        {
            ReadXml(node);
        }

        public SimpleSymbolDefinition SimpleSymbolDefinition { get; set; }

        public string ResourceId { get; set; }
    }

    /// <summary>
    /// The graphics a simple symbol draws, in order.
    /// </summary>
    public class SymbolGraphics : SymbolDefinitionObject
    {
        /// <summary>
        /// Items are written in collection order, each under its ElementName, which by default is
        /// its class name, so a Path becomes a Path element.
        /// </summary>
        private readonly ObservableCollection<GraphicBase> graphicBases = new ObservableCollection<GraphicBase>();

        public SymbolGraphics()
        {
        }

        public SymbolGraphics(XmlNode node)
        {
            ReadXml(node);
        }

        public ObservableCollection<GraphicBase> GraphicBases
        {
            get { return graphicBases; }
        }
    }

    /// <summary>
    /// Has no members of its own; it only gives Path, Text and Image a common item type for
    /// GraphicBases.
    /// </summary>
    public abstract class GraphicBase : SymbolDefinitionObject
    {
    }

    public class Path : GraphicBase
    {
        public Path()
        {
        }

        public Path(XmlNode node)
        {
            ReadXml(node);
        }

        /// <summary>
        /// The graphic values are strings rather than numbers or booleans, so each can hold a
        /// literal or a parameter reference such as %Width%.
        /// </summary>
        public string Geometry { get; set; }

        public string FillColor { get; set; }

        public string LineColor { get; set; }

        public string LineWeight { get; set; }

        public string LineWeightScalable { get; set; }
    }

    public class Text : GraphicBase
    {
        public Text()
        {
        }

        public Text(XmlNode node)
        {
            ReadXml(node);
        }

        public string Content { get; set; }

        public string FontName { get; set; }

        public string Bold { get; set; }

        public string Italic { get; set; }

        public string Underlined { get; set; }

        public string Overlined { get; set; }

        public string Height { get; set; }

        public string HorizontalAlignment { get; set; }

        public string VerticalAlignment { get; set; }

        public string Justification { get; set; }

        public string LineSpacing { get; set; }

        public string TextColor { get; set; }

        public string GhostColor { get; set; }

        /// <summary>
        /// Frame is the one nested object of Text; while null, no frame element is written.
        /// </summary>
        public TextFrame Frame { get; set; }

        public string Markup { get; set; }
    }

    public class TextFrame : SymbolDefinitionObject
    {
        public TextFrame()
        {
        }

        public TextFrame(XmlNode node)
        {
            ReadXml(node);
        }

        public string LineColor { get; set; }

        public string FillColor { get; set; }
    }

    public class Image : GraphicBase
    {
        public Image()
        {
        }

        public Image(XmlNode node)
        {
            ReadXml(node);
        }

        public string Content { get; set; }
    }

    public class PointUsage : SymbolDefinitionObject
    {
        public PointUsage()
        {
        }

        public PointUsage(XmlNode node)
        {
            ReadXml(node);
        }

        public string Angle { get; set; }
    }

    public class LineUsage : SymbolDefinitionObject
    {
        public LineUsage()
        {
        }

        public LineUsage(XmlNode node)
        {
            ReadXml(node);
        }

        public string AngleControl { get; set; }

        public string Angle { get; set; }

        public string Repeat { get; set; }

        public string VertexAngleLimit { get; set; }

        public string VertexControl { get; set; }
    }

    public class AreaUsage : SymbolDefinitionObject
    {
        public AreaUsage()
        {
        }

        public AreaUsage(XmlNode node)
        {
            ReadXml(node);
        }

        public string Angle { get; set; }

        public string RepeatX { get; set; }

        public string RepeatY { get; set; }
    }

    public class ParameterDefinition : SymbolDefinitionObject
    {
        /// <summary>
        /// Created with the definition, so that reading adds each parameter child to it.
        /// </summary>
        private readonly ParameterCollection parameters = new ParameterCollection();

        public ParameterDefinition()
        {
        }

        public ParameterDefinition(XmlNode node)
        {
            ReadXml(node);
        }

        public ParameterCollection Parameters
        {
            get { return parameters; }
        }
    }

    /// <summary>
    /// A named type for the parameter list, adding no members to ObservableCollection.
    /// </summary>
    public class ParameterCollection : ObservableCollection<Parameter>
    {
    }

    /// <summary>
    /// A parameter of a symbol: graphics name it as %Identifier%, and an instance may override
    /// its default value.
    /// </summary>
    public class Parameter : SymbolDefinitionObject
    {
        public Parameter()
        {
        }

        public Parameter(XmlNode node)
        {
            ReadXml(node);
        }

        public string Identifier { get; set; }

        public string DefaultValue { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }

        /// <summary>
        /// An enumeration, so the value written for a parameter comes from one of the DataType
        /// members.
        /// </summary>
        public DataType DataType { get; set; }
    }

    /// <summary>
    /// What a parameter's value is, which tells an editor how to show it.
    /// </summary>
    public enum DataType
    {
        /// <summary>
        /// Members take the numbers 0, 1, 2 and so on in declaration order, so inserting one shifts
        /// the number of every member after it.
        /// </summary>
        String,
        Boolean,
        Integer,
        Real,
        Color,
        Angle,
        ARGB,
        PlottableColor,
        SolidColor,
        FillColor,
        LineColor,
        LineWeight,
        Content,
        FontName,
        FontHeight,
        Bold,
        Italic,
        Underlined,
        Overlined,
        Justification,
        LineSpacing,
        TextColor,
        GhostColor,
        FrameLineColor,
        FrameFillColor,
        HorizontalAlignment,
        VerticalAlignment,
        AlignText,
        AngularUnit,
        BoldText,
        Bool,
        ColorDef,
        ColorDefSize,
        ColorDefSizeRequired,
        Distance,
        Distance_Feet,
        Distance_Inch,
        Double,
        EndOffset,
        Float,
        Font,
        HatchPattern,
        Image,
        Integer32,
        ItalicText,
        Length,
        LineStyle,
        LineThickness,
        LineUnit,
        MTextBackgroundFillColor,
        MTextBackgroundFillFillColor,
        MTextBackgroundOutlineColor,
        Mark,
        Markup,
        Number,
        ObliqueAngle,
        OverlinedText,
        Positive,
        RepeatX,
        RepeatY,
        Rotation,
        Scale,
        SizeContext,
        SizeContext_Feet,
        SizeContext_Inch,
        StartOffset,
        StringProperty,
        SubDefinition,
        TextBold,
        TextFillColor,
        TextGhostColor,
        TextItalic,
        TextJustification,
        TextLineColor,
        TextLineSpacing,
        TextOverline,
        TextTextColor,
        TextUnderline,
        Text_Color,
        TrackSpacing,
        UnderlinedText,
        Unknown,
        UnsignedInteger
    }
}

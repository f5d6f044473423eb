using System.Collections.ObjectModel;
using System.Xml;

namespace Autodesk.Gis.ObjectModels.LayerDefinition
{
    // The grid (raster) layer's styles: for each scale range, how its cells are coloured (rules
    // of colours, shading) and, for an elevation band, its surface.

    public class GridScaleRangeCollection : ObservableCollection<GridScaleRange>
    {
    }

    public class GridColorRuleCollection : ObservableCollection<GridColorRule>
    {
    }

    /// <summary>The styles of a grid layer between two scales.</summary>
    public class GridScaleRange : LayerDefinitionObject
    {
        public GridScaleRange()
        {
            RebuildFactor = 1.0;
        }

        public GridScaleRange(XmlNode node)
            : this()
        {
            ReadXml(node);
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

        public GridSurfaceStylization SurfaceStyle
        {
            get { return Get<GridSurfaceStylization>(); }
            set { Set(value); }
        }

        public GridColorStylization ColorStyle
        {
            get { return Get<GridColorStylization>(); }
            set { Set(value); }
        }

        /// <summary>How far the view may change before the grid is drawn again.</summary>
        public double RebuildFactor
        {
            get { return Get<double>(); }
            set { Set(value); }
        }
    }

    /// <summary>The band a grid's surface (elevation) is read from, and the colour where it has none.</summary>
    public class GridSurfaceStylization : LayerDefinitionObject
    {
        public GridSurfaceStylization()
        {
        }

        public GridSurfaceStylization(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public string Band
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string DefaultColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }
    }

    /// <summary>How a grid's cells are coloured: shading, transparency, brightness, contrast and rules.</summary>
    public class GridColorStylization : LayerDefinitionObject
    {
        public GridColorStylization()
        {
        }

        public GridColorStylization(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            Set(new GridColorRuleCollection(), "ColorRules");
        }

        public HillShade HillShade
        {
            get { return Get<HillShade>(); }
            set { Set(value); }
        }

        public string TransparencyColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public double BrightnessFactor
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public double ContrastFactor
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public GridColorRuleCollection ColorRules
        {
            get { return Get<GridColorRuleCollection>(); }
        }
    }

    /// <summary>Shading of a band as lit from the given azimuth and altitude (degrees).</summary>
    public class HillShade : LayerDefinitionObject
    {
        public HillShade()
        {
        }

        public HillShade(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public string Band
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public double Azimuth
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public double Altitude
        {
            get { return Get<double>(); }
            set { Set(value); }
        }
    }

    /// <summary>The colour of the cells that the filter selects, with its legend text and label.</summary>
    public class GridColorRule : LayerDefinitionObject
    {
        public GridColorRule()
        {
        }

        public GridColorRule(XmlNode node)
            : base(node)
        {
            ReadXml(node);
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

        public GridColor Color
        {
            get { return Get<GridColor>(); }
            set { Set(value); }
        }
    }

    /// <summary>
    /// A cell colour: one explicit colour, the value of one band, or three bands mixed as red,
    /// green and blue.
    /// </summary>
    public class GridColor : LayerDefinitionObject
    {
        public GridColor()
        {
        }

        public GridColor(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public string ExplicitColor
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string Band
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public GridColorBands Bands
        {
            get { return Get<GridColorBands>(); }
            set { Set(value); }
        }
    }

    public class GridColorBands : LayerDefinitionObject
    {
        public GridColorBands()
        {
        }

        public GridColorBands(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public ChannelBand RedBand
        {
            get { return Get<ChannelBand>(); }
            set { Set(value); }
        }

        public ChannelBand GreenBand
        {
            get { return Get<ChannelBand>(); }
            set { Set(value); }
        }

        public ChannelBand BlueBand
        {
            get { return Get<ChannelBand>(); }
            set { Set(value); }
        }
    }

    /// <summary>A band stretched onto a colour channel: band values LowBand..HighBand become LowChannel..HighChannel.</summary>
    public class ChannelBand : LayerDefinitionObject
    {
        public ChannelBand()
        {
        }

        public ChannelBand(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public string Band
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public double LowBand
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public double HighBand
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public double LowChannel
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public double HighChannel
        {
            get { return Get<double>(); }
            set { Set(value); }
        }
    }
}

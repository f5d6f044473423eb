using System.Collections.ObjectModel;
using System.Xml;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.ObjectModels.SymbolDefinition;

namespace Autodesk.Gis.ObjectModels.WatermarkDefinition
{
    /// <summary>
    /// A watermark definition resource: what it shows (a simple symbol holding one text or one
    /// image), how (its appearance) and where (its position). Read from and written to the
    /// resource document like the layer definition model.
    /// </summary>
    public class WatermarkDefinition : LayerDefinitionObject
    {
        public WatermarkDefinition()
        {
        }

        public WatermarkDefinition(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        /// <summary>Reads the definition from the text of its resource document.</summary>
        public WatermarkDefinition(string xml)
            : this(RootOf(xml))
        {
        }

        public SimpleSymbolDefinition Content
        {
            get { return Get<SimpleSymbolDefinition>(); }
            set { Set(value); }
        }

        public WatermarkAppearance Appearance
        {
            get { return Get<WatermarkAppearance>(); }
            set { Set(value); }
        }

        public PositionOverride Position
        {
            get { return Get<PositionOverride>(); }
            set { Set(value); }
        }

        /// <summary>The resource document of this definition, with its declaration, in UTF-8.</summary>
        public string Serialize(bool indent)
        {
            return XmlModel.Save(ToElement(), indent);
        }

        private static XmlNode RootOf(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }
    }

    /// <summary>
    /// A watermark placed on a map or layer: the definition it shows, where it is used, and the
    /// appearance and position that it sets for itself instead of the definition's (null: none).
    /// </summary>
    public class Watermark : LayerDefinitionObject
    {
        public Watermark()
        {
        }

        public Watermark(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public string Name
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public string ResourceId
        {
            get { return Get<string>(); }
            set { Set(value); }
        }

        public Usage Usage
        {
            get { return Get<Usage>(); }
            set { Set(value); }
        }

        public WatermarkAppearance AppearanceOverride
        {
            get { return Get<WatermarkAppearance>(); }
            set { Set(value); }
        }

        public PositionOverride PositionOverride
        {
            get { return Get<PositionOverride>(); }
            set { Set(value); }
        }
    }

    /// <summary>The watermarks of a map or layer, in drawing order.</summary>
    public class WatermarkCollection : ObservableCollection<Watermark>
    {
    }

    /// <summary>The element of a layer definition that holds its watermarks.</summary>
    public class WatermarkInstanceCollection : LayerDefinitionObject
    {
        public WatermarkInstanceCollection()
        {
        }

        public WatermarkInstanceCollection(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        protected override void InitializeComplexMembers()
        {
            base.InitializeComplexMembers();
            Set(new WatermarkCollection(), "Watermarks");
        }

        public WatermarkCollection Watermarks
        {
            get { return Get<WatermarkCollection>(); }
        }
    }

    /// <summary>Transparency (per cent) and rotation (degrees) of a watermark.</summary>
    public class WatermarkAppearance : LayerDefinitionObject
    {
        public WatermarkAppearance()
        {
        }

        public WatermarkAppearance(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public double Transparency
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public double Rotation
        {
            get { return Get<double>(); }
            set { Set(value); }
        }
    }

    /// <summary>Holds the one position of a definition, or an instance's override of it.</summary>
    public class PositionOverride : LayerDefinitionObject
    {
        public PositionOverride()
        {
        }

        public PositionOverride(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public Position Position
        {
            get { return Get<Position>(); }
            set { Set(value); }
        }
    }

    /// <summary>Where a watermark is drawn: once (XYPosition) or tiled (TilePosition).</summary>
    public abstract class Position : LayerDefinitionObject
    {
        protected Position()
        {
        }

        protected Position(XmlNode node)
            : base(node)
        {
        }
    }

    /// <summary>A watermark drawn once, placed by its horizontal and vertical position.</summary>
    public class XYPosition : Position
    {
        public XYPosition()
        {
        }

        public XYPosition(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public HorizontalPosition XPosition
        {
            get { return Get<HorizontalPosition>(); }
            set { Set(value); }
        }

        public VerticalPosition YPosition
        {
            get { return Get<VerticalPosition>(); }
            set { Set(value); }
        }
    }

    /// <summary>A watermark repeated in tiles of the given size, placed inside each tile.</summary>
    public class TilePosition : Position
    {
        public TilePosition()
        {
        }

        public TilePosition(XmlNode node)
            : base(node)
        {
            ReadXml(node);
        }

        public double TileWidth
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public double TileHeight
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public HorizontalPosition HorizontalPosition
        {
            get { return Get<HorizontalPosition>(); }
            set { Set(value); }
        }

        public VerticalPosition VerticalPosition
        {
            get { return Get<VerticalPosition>(); }
            set { Set(value); }
        }
    }

    /// <summary>An offset from a horizontal alignment; a new one is centred with no offset.</summary>
    public class HorizontalPosition : LayerDefinitionObject
    {
        public HorizontalPosition()
        {
            Alignment = WatermarkHorizontalAlignment.Center;
        }

        public HorizontalPosition(XmlNode node)
            : this()
        {
            ReadXml(node);
        }

        public double Offset
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public Unit Unit
        {
            get { return Get<Unit>(); }
            set { Set(value); }
        }

        public WatermarkHorizontalAlignment Alignment
        {
            get { return Get<WatermarkHorizontalAlignment>(); }
            set { Set(value); }
        }
    }

    /// <summary>An offset from a vertical alignment; a new one is centred with no offset.</summary>
    public class VerticalPosition : LayerDefinitionObject
    {
        public VerticalPosition()
        {
            Alignment = WatermarkVerticalAlignment.Center;
        }

        public VerticalPosition(XmlNode node)
            : this()
        {
            ReadXml(node);
        }

        public double Offset
        {
            get { return Get<double>(); }
            set { Set(value); }
        }

        public Unit Unit
        {
            get { return Get<Unit>(); }
            set { Set(value); }
        }

        public WatermarkVerticalAlignment Alignment
        {
            get { return Get<WatermarkVerticalAlignment>(); }
            set { Set(value); }
        }
    }
}

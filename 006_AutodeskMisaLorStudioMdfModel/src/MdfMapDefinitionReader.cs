/*
 * Keeps one parsed map per parser in a weak table, so a result lives only as long as its parser.
 * ParseString clears the old result and lets MdfLayerDefinitionReader try the same text. It then
 * reads a MapDefinition root into a new map with its extents, background colour and MapLayer
 * children. Succeeded is true when either reader kept a result.
 */
using System.Runtime.CompilerServices;
using System.Xml;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    /// <summary>
    /// Reads a map definition document with the SAX parser (the parser stands in stubs/MdfModel,
    /// which cannot see the map wrapper): the map's name, coordinate system, extents, background
    /// colour and its layers, in their order, as MdfMapDefinitionWriter writes them. A layer
    /// definition is read by MdfLayerDefinitionReader. A document that is neither leaves
    /// Succeeded false and Map null.
    /// </summary>
    public static class MdfMapDefinitionReader
    {
        private static readonly ConditionalWeakTable<MdfSax2Parser, MdfMapDefinition> maps = new ConditionalWeakTable<MdfSax2Parser, MdfMapDefinition>();

        extension(MdfSax2Parser parser)
        {
            public bool Succeeded
            {
                get { return parser.Map != null || MdfLayerDefinitionReader.Layer(parser) != null; }
            }

            public MdfMapDefinition Map
            {
                get
                {
                    MdfMapDefinition map;
                    return maps.TryGetValue(parser, out map) ? map : null;
                }
            }

            public void ParseString(string xml)
            {
                // ConditionalWeakTable.Add throws when the key is already present, so the previous
                // map is removed first. This also leaves Map null when the new text is not a map.
                maps.Remove(parser);
                // The layer reader parses the same text on its own; a map document leaves the
                // layer entry empty, because its root is not LayerDefinition.
                MdfLayerDefinitionReader.Parse(parser, xml);
                MdfMapDefinition map = Read(xml);
                if (map != null)
                {
                    maps.Add(parser, map);
                }
            }
        }

        private static MdfMapDefinition Read(string xml)
        {
            XmlDocument document = new XmlDocument();
            try
            {
                document.LoadXml(xml ?? string.Empty);
            }
            catch (XmlException)
            {
                return null;
            }
            XmlElement root = document.DocumentElement;
            if (root == null || root.LocalName != "MapDefinition")
            {
                return null;
            }

            MdfMapDefinition map = new MdfMapDefinition(Text(root, "Name"), Text(root, "CoordinateSystem"));
            XmlElement extents = Child(root, "Extents");
            if (extents != null)
            {
                // A coordinate missing from Extents reads as 0.0. With no Extents element at all,
                // the map keeps the extents the new native map starts with.
                map.Extents = new MdfBox2D(Number(extents, "MinX"), Number(extents, "MinY"), Number(extents, "MaxX"), Number(extents, "MaxY"));
            }
            map.BackgroundColor = Text(root, "BackgroundColor");

            foreach (XmlNode node in root.ChildNodes)
            {
                XmlElement element = node as XmlElement;
                if (element == null || element.LocalName != "MapLayer")
                {
                    continue;
                }
                MdfMapLayer layer = new MdfMapLayer(Text(element, "Name"), Text(element, "ResourceId"));
                // Missing flags take these defaults: selectable, shown in the legend and visible,
                // but not expanded. For example, a MapLayer with only Name and ResourceId comes
                // out visible and collapsed.
                layer.Selectable = Flag(element, "Selectable", true);
                layer.ShowInLegend = Flag(element, "ShowInLegend", true);
                layer.LegendLabel = Text(element, "LegendLabel");
                layer.ExpandInLegend = Flag(element, "ExpandInLegend", false);
                layer.Visible = Flag(element, "Visible", true);
                layer.Group = Text(element, "Group");
                map.Layers.Add(layer);
            }
            return map;
        }

        /// <summary>
        /// Only direct children are searched, by local name, so any namespace prefix is ignored;
        /// the first match wins.
        /// </summary>
        private static XmlElement Child(XmlElement parent, string name)
        {
            foreach (XmlNode node in parent.ChildNodes)
            {
                if (node is XmlElement && node.LocalName == name)
                {
                    return (XmlElement)node;
                }
            }
            return null;
        }

        private static string Text(XmlElement parent, string name)
        {
            XmlElement child = Child(parent, name);
            return child != null ? child.InnerText : string.Empty;
        }

        private static double Number(XmlElement parent, string name)
        {
            XmlElement child = Child(parent, name);
            return child != null ? XmlConvert.ToDouble(child.InnerText.Trim()) : 0.0;
        }

        private static bool Flag(XmlElement parent, string name, bool absent)
        {
            XmlElement child = Child(parent, name);
            // XmlConvert.ToBoolean accepts true, false, 1 and 0, so <Visible>0</Visible> reads as
            // false; other text throws a FormatException.
            return child != null ? XmlConvert.ToBoolean(child.InnerText.Trim()) : absent;
        }
    }
}

/*
 * Writes a map as an indented UTF-8 file without a byte order mark, under a MapDefinition root. It
 * writes the name, coordinate system, the four extent bounds and the background colour, then one
 * MapLayer element per layer in collection order, using the element names MdfMapDefinitionReader
 * reads back.
 */
using System.Text;
using System.Xml;

namespace Autodesk.MisaLor.Studio.MdfModel
{
    /// <summary>
    /// Writes a map definition with the SAX writer (the writer stands in stubs/MdfModel, which cannot
    /// see the map wrapper): the map's name, coordinate system, extents, background colour and its
    /// layers, in their order.
    /// </summary>
    public static class MdfMapDefinitionWriter
    {
        public static void WriteToFile(this MdfSax2Parser parser, string fileName, MdfMapDefinition map)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Encoding = new UTF8Encoding(false);
            settings.Indent = true;
            using (XmlWriter writer = XmlWriter.Create(fileName, settings))
            {
                writer.WriteStartElement("MapDefinition");
                writer.WriteElementString("Name", map.Name);
                writer.WriteElementString("CoordinateSystem", map.CoordinateSystem);
                MdfBox2D extents = map.Extents;
                writer.WriteStartElement("Extents");
                // The bounds are written MinX, MaxX, MinY, MaxY. The reader looks each child up by
                // name, so their order here does not matter.
                writer.WriteElementString("MinX", XmlConvert.ToString(extents.MinX));
                writer.WriteElementString("MaxX", XmlConvert.ToString(extents.MaxX));
                writer.WriteElementString("MinY", XmlConvert.ToString(extents.MinY));
                writer.WriteElementString("MaxY", XmlConvert.ToString(extents.MaxY));
                writer.WriteEndElement();
                writer.WriteElementString("BackgroundColor", map.BackgroundColor);
                for (int i = 0; i < map.Layers.Count; i++)
                {
                    MdfMapLayer layer = (MdfMapLayer)map.Layers[i];
                    writer.WriteStartElement("MapLayer");
                    writer.WriteElementString("Name", layer.Name);
                    writer.WriteElementString("ResourceId", layer.LayerResourceID);
                    // XmlConvert writes booleans as true or false and doubles in invariant form,
                    // which the reader's XmlConvert parsing takes back unchanged.
                    writer.WriteElementString("Selectable", XmlConvert.ToString(layer.Selectable));
                    writer.WriteElementString("ShowInLegend", XmlConvert.ToString(layer.ShowInLegend));
                    // A null string is written as an empty element, which the reader returns as an
                    // empty string rather than null.
                    writer.WriteElementString("LegendLabel", layer.LegendLabel);
                    writer.WriteElementString("ExpandInLegend", XmlConvert.ToString(layer.ExpandInLegend));
                    writer.WriteElementString("Visible", XmlConvert.ToString(layer.Visible));
                    writer.WriteElementString("Group", layer.Group);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }
    }
}

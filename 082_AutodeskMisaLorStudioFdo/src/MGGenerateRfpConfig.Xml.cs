/*
 * Writes the raster configuration's spatial contexts and images to an XML stream and fills the
 * collections back from one. Unlike the ODBC document, every text element is always written, with
 * "" standing in for null. A null description therefore reads back as an empty string. ReadConfig
 * finds entries by absolute path, so only a document rooted at RasterConfiguration yields any
 * contexts or images.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace Autodesk.MisaLor.Studio.Fdo
{
    /// <summary>
    /// The raster configuration document: the spatial contexts with their coordinate systems and
    /// one entry per image with its georeference string.
    /// </summary>
    public partial class RfpConfiguration
    {
        public void WriteConfig(Stream stream)
        {
            // There is no byte order mark, and the caller's stream stays open after the writer is
            // disposed.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false), CloseOutput = false };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement("RasterConfiguration");
                foreach (SpatialContextConfiguration context in spatialContexts.SpatialContexts)
                {
                    writer.WriteStartElement("SpatialContext");
                    writer.WriteAttributeString("name", context.Name ?? "");
                    // These elements are always present, so after a round trip the three strings
                    // are "" rather than null.
                    writer.WriteElementString("Description", context.Description ?? "");
                    writer.WriteElementString("CoordinateSystem", context.CoordinateSystem ?? "");
                    writer.WriteElementString("CoordinateSystemWkt", context.CoordinateSystemWkt ?? "");
                    writer.WriteEndElement();
                }
                foreach (RasterImageConfig image in images)
                {
                    writer.WriteStartElement("Image");
                    writer.WriteAttributeString("name", image.Name ?? "");
                    // Only the georeference string of each image is kept. The image object must
                    // already have a GeoReference.
                    writer.WriteElementString("GeoReference", image.GeoReference.GeoRefString);
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        public void ReadConfig(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            document.Load(stream);
            // The absolute path means a document with a different root element reads as empty
            // without an error.
            foreach (XmlElement element in document.SelectNodes("/RasterConfiguration/SpatialContext"))
            {
                SpatialContextConfiguration context = new SpatialContextConfiguration();
                context.Name = element.GetAttribute("name");
                context.Description = element.SelectSingleNode("Description")?.InnerText;
                context.CoordinateSystem = element.SelectSingleNode("CoordinateSystem")?.InnerText;
                context.CoordinateSystemWkt = element.SelectSingleNode("CoordinateSystemWkt")?.InnerText;
                spatialContexts.SpatialContexts.Add(context);
            }
            // Images are appended to the existing images collection, so reading into a filled
            // configuration keeps the earlier entries.
            foreach (XmlElement element in document.SelectNodes("/RasterConfiguration/Image"))
            {
                RasterImageConfig image = new RasterImageConfig();
                image.Name = element.GetAttribute("name");
                XmlNode geoReference = element.SelectSingleNode("GeoReference");
                // Without a GeoReference element, the image keeps whatever georeference its
                // constructor gave it.
                if (geoReference != null)
                    image.GeoReference.GeoRefString = geoReference.InnerText;
                images.Add(image);
            }
        }
    }
}

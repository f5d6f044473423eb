/*
 * Turns the ODBC configuration held by this class into an XML document on a stream and fills it
 * back from one. WriteConfig emits one root element holding the optional schema name, then each
 * spatial context, then each feature class with its nested properties. ReadConfig walks the same
 * children by element name and appends new objects to the spatialContexts and featureClasses
 * collections. Unset optional strings are left out when writing and come back as null, while unset
 * names come back as empty strings. Missing numbers read as 0 through ReadDouble.
 */
using System.IO;
using System.Text;
using System.Xml;

namespace Autodesk.MisaLor.Studio.Fdo
{
    /// <summary>
    /// The ODBC configuration document: the schema name, the spatial contexts with their
    /// coordinate systems, tolerances and extents, and one entry per feature class with its table,
    /// point columns and properties.
    /// </summary>
    public partial class OdbcConfiguration
    {
        /// <summary>
        /// Serializes the whole configuration into the caller's stream and leaves the stream open
        /// and positioned after the document.
        /// </summary>
        public void WriteConfig(Stream stream)
        {
            // UTF8Encoding(false) writes no byte order mark. CloseOutput = false keeps the stream
            // usable by the caller once the writer is disposed.
            XmlWriterSettings settings = new XmlWriterSettings { Indent = true, Encoding = new UTF8Encoding(false), CloseOutput = false };
            // Disposing the writer flushes the buffered XML into the stream, so the stream holds
            // the full document only after this block ends.
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartElement("OdbcConfiguration");
                // A null schema name writes no attribute. On reading, an absent attribute leaves
                // the field as it already was.
                if (schemaName != null)
                    writer.WriteAttributeString("schemaName", schemaName);
                // Every spatial context is written before any feature class. ReadConfig selects
                // each kind by element name, so it does not depend on this order.
                foreach (SpatialContextConfiguration context in spatialContexts.SpatialContexts)
                {
                    writer.WriteStartElement("SpatialContext");
                    // A null name is written as an empty attribute. It therefore reads back as an
                    // empty string, not as null.
                    writer.WriteAttributeString("name", context.Name ?? "");
                    // XmlConvert writes booleans as "true" or "false", which XmlConvert.ToBoolean
                    // in ReadConfig parses back.
                    writer.WriteAttributeString("isStatic", XmlConvert.ToString(context.IsStaticExtentType));
                    WriteOptional(writer, "Description", context.Description);
                    WriteOptional(writer, "CoordinateSystem", context.CoordinateSystem);
                    WriteOptional(writer, "CoordinateSystemWkt", context.CoordinateSystemWkt);
                    // XmlConvert formats numbers independently of the current culture, so a file
                    // written in one locale reads back the same in another.
                    writer.WriteElementString("XYTolerance", XmlConvert.ToString(context.XYTolerance));
                    writer.WriteElementString("ZTolerance", XmlConvert.ToString(context.ZTolerance));
                    // Every context gets an Extent element whose four corners are attributes. This
                    // assumes context.Envelope is set.
                    writer.WriteStartElement("Extent");
                    writer.WriteAttributeString("minX", XmlConvert.ToString(context.Envelope.MinX));
                    writer.WriteAttributeString("minY", XmlConvert.ToString(context.Envelope.MinY));
                    writer.WriteAttributeString("maxX", XmlConvert.ToString(context.Envelope.MaxX));
                    writer.WriteAttributeString("maxY", XmlConvert.ToString(context.Envelope.MaxY));
                    writer.WriteEndElement();
                    writer.WriteEndElement();
                }
                foreach (OdbcConfigFeatureClass featureClass in featureClasses)
                {
                    writer.WriteStartElement("FeatureClass");
                    writer.WriteAttributeString("name", featureClass.Name ?? "");
                    writer.WriteAttributeString("table", featureClass.Table ?? "");
                    WriteOptional(writer, "XColumn", featureClass.XColumn);
                    WriteOptional(writer, "YColumn", featureClass.YColumn);
                    WriteOptional(writer, "ZColumn", featureClass.ZColumn);
                    WriteOptional(writer, "GeometryPropertyName", featureClass.GeometryPropertyName);
                    WriteOptional(writer, "CoordSysCode", featureClass.CoordSysCode);
                    // Each property becomes one empty Property element nested in its feature
                    // class, carrying four attributes.
                    foreach (OdbcConfigProperty property in featureClass.Properties)
                    {
                        writer.WriteStartElement("Property");
                        writer.WriteAttributeString("name", property.Name ?? "");
                        writer.WriteAttributeString("column", property.Column ?? "");
                        // Written as "true" or "false", which is exactly the text the reader tests
                        // for.
                        writer.WriteAttributeString("isKey", XmlConvert.ToString(property.IsKey));
                        writer.WriteAttributeString("fdoDataType", XmlConvert.ToString(property.FdoDataType));
                        writer.WriteEndElement();
                    }
                    writer.WriteEndElement();
                }
                writer.WriteEndElement();
            }
        }

        /// <summary>
        /// Parses the whole stream into memory first. It then adds contexts and feature classes to
        /// the existing collections without clearing them, so reading twice duplicates the entries.
        /// </summary>
        public void ReadConfig(Stream stream)
        {
            XmlDocument document = new XmlDocument();
            document.Load(stream);
            // The root element's name is not checked. Only its direct children are read.
            XmlElement root = document.DocumentElement;
            if (root.HasAttribute("schemaName"))
                schemaName = root.GetAttribute("schemaName");
            // "SpatialContext" is a relative path, so it matches only children of the root and not
            // deeper descendants.
            foreach (XmlElement element in root.SelectNodes("SpatialContext"))
            {
                SpatialContextConfiguration context = new SpatialContextConfiguration();
                context.Name = element.GetAttribute("name");
                // When isStatic is absent, the value set by the new context's constructor stays.
                if (element.HasAttribute("isStatic"))
                    context.IsStaticExtentType = XmlConvert.ToBoolean(element.GetAttribute("isStatic"));
                // A missing element gives null through ?., matching WriteOptional, which wrote
                // nothing for null. A present but empty element gives "".
                context.Description = element.SelectSingleNode("Description")?.InnerText;
                context.CoordinateSystem = element.SelectSingleNode("CoordinateSystem")?.InnerText;
                context.CoordinateSystemWkt = element.SelectSingleNode("CoordinateSystemWkt")?.InnerText;
                // A missing or empty tolerance reads as 0.0 through ReadDouble.
                context.XYTolerance = ReadDouble(element.SelectSingleNode("XYTolerance")?.InnerText);
                context.ZTolerance = ReadDouble(element.SelectSingleNode("ZTolerance")?.InnerText);
                // Without an Extent element the envelope stays as the constructor made it. A
                // missing corner attribute gives "" from GetAttribute, which reads as 0.0.
                XmlElement extent = element.SelectSingleNode("Extent") as XmlElement;
                if (extent != null)
                {
                    context.Envelope.MinX = ReadDouble(extent.GetAttribute("minX"));
                    context.Envelope.MinY = ReadDouble(extent.GetAttribute("minY"));
                    context.Envelope.MaxX = ReadDouble(extent.GetAttribute("maxX"));
                    context.Envelope.MaxY = ReadDouble(extent.GetAttribute("maxY"));
                }
                spatialContexts.SpatialContexts.Add(context);
            }
            foreach (XmlElement element in root.SelectNodes("FeatureClass"))
            {
                OdbcConfigFeatureClass featureClass = new OdbcConfigFeatureClass();
                featureClass.Name = element.GetAttribute("name");
                // GetAttribute returns "" for an absent attribute, so name and table are never
                // null after reading.
                featureClass.Table = element.GetAttribute("table");
                featureClass.XColumn = element.SelectSingleNode("XColumn")?.InnerText;
                featureClass.YColumn = element.SelectSingleNode("YColumn")?.InnerText;
                featureClass.ZColumn = element.SelectSingleNode("ZColumn")?.InnerText;
                featureClass.GeometryPropertyName = element.SelectSingleNode("GeometryPropertyName")?.InnerText;
                featureClass.CoordSysCode = element.SelectSingleNode("CoordSysCode")?.InnerText;
                foreach (XmlElement propertyElement in element.SelectNodes("Property"))
                {
                    OdbcConfigProperty property = new OdbcConfigProperty();
                    property.Name = propertyElement.GetAttribute("name");
                    property.Column = propertyElement.GetAttribute("column");
                    // Only the exact text "true" marks a key. Any other value or a missing
                    // attribute gives false.
                    property.IsKey = propertyElement.GetAttribute("isKey") == "true";
                    // A missing data type reads as 0. A present attribute that is not an integer
                    // makes XmlConvert.ToInt32 throw.
                    property.FdoDataType = propertyElement.HasAttribute("fdoDataType") ? XmlConvert.ToInt32(propertyElement.GetAttribute("fdoDataType")) : 0;
                    featureClass.Properties.Add(property);
                }
                featureClasses.Add(featureClass);
            }
        }

        /// <summary>An unset value writes no element, so it reads back as null.</summary>
        private static void WriteOptional(XmlWriter writer, string name, string value)
        {
            if (value != null)
                writer.WriteElementString(name, value);
        }

        private static double ReadDouble(string text)
        {
            return string.IsNullOrEmpty(text) ? 0.0 : XmlConvert.ToDouble(text);
        }
    }
}

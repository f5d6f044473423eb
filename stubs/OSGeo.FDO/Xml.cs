// Stands in for the feature data access library (OSGeo.FDO): its streams (OSGeo.FDO.Common.Io),
// its XML reader and writer over them (OSGeo.FDO.Common.Xml), the spatial-context writer and
// flags of a configuration document (OSGeo.FDO.Xml), and the physical schema mappings read from
// one (OSGeo.FDO.Commands.Schema). A configuration document is one DataStore element holding
// the spatial contexts, the feature schemas and the provider's schema mappings, in that order.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace OSGeo.FDO.Common.Io
{
    public partial class IoStream : IDisposable
    {
        protected IoStream(Stream native) { Native = native; }

        internal Stream Native { get; }

        public long Length => Native.Length;

        public uint Read(byte[] buffer, uint count) => (uint)Native.Read(buffer, 0, (int)count);

        public void Write(byte[] buffer, uint count) => Native.Write(buffer, 0, (int)count);

        public void Reset() => Native.Position = 0;

        public void Dispose() => Native.Dispose();
    }

    public partial class IoMemoryStream : IoStream
    {
        public IoMemoryStream() : base(new MemoryStream()) { }
    }

    public partial class IoFileStream : IoStream
    {
        public IoFileStream(string fileName, string accessModes)
            : base(accessModes != null && accessModes.Contains("w") ? File.Open(fileName, FileMode.OpenOrCreate, FileAccess.ReadWrite) : File.OpenRead(fileName)) { }
    }
}

namespace OSGeo.FDO.Common.Xml
{
    using OSGeo.FDO.Common.Io;

    /// <summary>
    /// Writes a configuration document into a stream: the DataStore root is opened at once and
    /// closed by Close, which leaves the stream open for reading back.
    /// </summary>
    public partial class XmlWriter : IDisposable
    {
        internal const string FdoNamespace = "http://fdo.osgeo.org/schemas";

        public XmlWriter(IoStream stream)
        {
            Native = System.Xml.XmlWriter.Create(stream.Native, new XmlWriterSettings { CloseOutput = false, Indent = true });
            Native.WriteStartElement("fdo", "DataStore", FdoNamespace);
            Native.WriteAttributeString("xmlns", "xs", null, "http://www.w3.org/2001/XMLSchema");
            Native.WriteAttributeString("xmlns", "gml", null, "http://www.opengis.net/gml");
        }

        public XmlWriter(string fileName) : this(new IoFileStream(fileName, "w")) { }

        internal System.Xml.XmlWriter Native { get; }

        public void Close()
        {
            if (Native.WriteState == WriteState.Closed)
                return;
            Native.WriteEndElement();
            Native.Close();
        }

        public void Dispose() => Close();
    }

    /// <summary>Reads a configuration document from a file or a stream.</summary>
    public partial class XmlReader : IDisposable
    {
        public XmlReader(string fileName)
        {
            Document = new XmlDocument();
            Document.Load(fileName);
        }

        public XmlReader(IoStream stream)
        {
            Document = new XmlDocument();
            stream.Reset();
            Document.Load(stream.Native);
        }

        internal XmlDocument Document { get; }

        public void Dispose() { }
    }
}

namespace OSGeo.FDO.Xml
{
    using OSGeo.FDO.Commands.SpatialContext;

    public partial class XmlFlags
    {
    }

    /// <summary>Writes one spatial context (a SpatialContext element) into a configuration document.</summary>
    public partial class XmlSpatialContextWriter
    {
        private readonly Common.Xml.XmlWriter writer;

        public XmlSpatialContextWriter(Common.Xml.XmlWriter writer) { this.writer = writer; }

        public string Name { get; set; }
        public string Description { get; set; }
        public string CoordinateSystem { get; set; }
        public string CoordinateSystemWkt { get; set; }
        public double XYTolerance { get; set; }
        public double ZTolerance { get; set; }
        public SpatialContextExtentType ExtentType { get; set; }
        public byte[] Extent { get; set; }

        public void WriteSpatialContext()
        {
            System.Xml.XmlWriter w = writer.Native;
            w.WriteStartElement("fdo", "SpatialContext", Common.Xml.XmlWriter.FdoNamespace);
            w.WriteAttributeString("name", Name ?? string.Empty);
            w.WriteAttributeString("extentType", ExtentType == SpatialContextExtentType.SpatialContextExtentType_Static ? "static" : "dynamic");
            w.WriteElementString("fdo", "Description", Common.Xml.XmlWriter.FdoNamespace, Description ?? string.Empty);
            w.WriteStartElement("fdo", "CoordinateSystem", Common.Xml.XmlWriter.FdoNamespace);
            w.WriteAttributeString("name", CoordinateSystem ?? string.Empty);
            w.WriteString(CoordinateSystemWkt ?? string.Empty);
            w.WriteEndElement();
            w.WriteElementString("fdo", "XYTolerance", Common.Xml.XmlWriter.FdoNamespace, XYTolerance.ToString("R", CultureInfo.InvariantCulture));
            w.WriteElementString("fdo", "ZTolerance", Common.Xml.XmlWriter.FdoNamespace, ZTolerance.ToString("R", CultureInfo.InvariantCulture));
            if (Extent != null)
                w.WriteElementString("fdo", "Extent", Common.Xml.XmlWriter.FdoNamespace, Convert.ToBase64String(Extent));
            w.WriteEndElement();
        }
    }
}

namespace OSGeo.FDO.Commands.Schema
{
    /// <summary>An element of a provider's schema mapping: anything with a name.</summary>
    public partial class PhysicalElementMapping
    {
        public string Name { get; set; }
    }

    /// <summary>A provider's mapping of one feature schema, as read from a SchemaMapping element.</summary>
    public partial class PhysicalSchemaMapping : PhysicalElementMapping
    {
        public string Provider { get; set; }

        internal XmlElement Element { get; set; }
    }

    /// <summary>The schema mappings of a configuration document.</summary>
    public partial class PhysicalSchemaMappingCollection : IDisposable, IEnumerable
    {
        private readonly List<PhysicalSchemaMapping> items = new List<PhysicalSchemaMapping>();

        public int Count => items.Count;

        public PhysicalSchemaMapping this[int index] => items[index];

        public void ReadXml(Common.Xml.XmlReader reader)
        {
            foreach (XmlElement element in reader.Document.GetElementsByTagName("*"))
            {
                if (element.LocalName == "SchemaMapping")
                    items.Add(new PhysicalSchemaMapping { Name = element.GetAttribute("name"), Provider = element.GetAttribute("provider"), Element = element });
            }
        }

        public IEnumerator GetEnumerator() => items.GetEnumerator();

        public void Dispose() { }
    }
}

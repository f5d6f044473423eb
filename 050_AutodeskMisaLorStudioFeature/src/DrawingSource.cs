using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Autodesk.MisaLor.Studio.Site;

namespace Autodesk.MisaLor.Studio.Feature
{
	/// <summary>
	/// Creates a drawing source definition XML document. Provides properties that allow
	/// for populating and manipulating drawing source XML documents.
	/// </summary>
	[System.Xml.Serialization.XmlRootAttribute(Namespace="", IsNullable=false)]
	public class DrawingSource
	{

		// Determines where the data files like shp, db are stored
		private const string PATH = "%MG_DATA_FILE_PATH%";
		// The coordinate space to use by default when generating drawing source contents.
		// MisaLor drawing source profilers will sometimes generate converted contents above a defined
		// limitation. To avoid this situation, we provide the repository's WGS84 based coordinate system
		// definition as the default value. In the unlikely event that the user's CAD files exceed this
		// space, additional extensibility of the drawing source editor should be provided to allow for
		// alternative coordinate system selection, perhaps by allowing the user to pick an associated drawing
		// source coordinate system resource.
		private const string DEFAULTCOORDINATESPACE = "GEOGCS[\"LL84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.25722293287],TOWGS84[0,0,0,0,0,0,0]],PRIMEM[\"Greenwich\",0],UNIT[\"Degrees\",0.01745329252]]";

		/// <summary>
		/// Defaults are an empty source name and the WGS84 coordinate space described above.
		/// </summary>
		public DrawingSource()
		{
			sourceName = "";
			coordinateSpace = DEFAULTCOORDINATESPACE;
		}

        /// <summary>
        /// Written as the xsi:noNamespaceSchemaLocation attribute. Because it is a mapped member,
        /// reading it back does not trigger HandleUnknownAttribute.
        /// </summary>
        [XmlAttribute(AttributeName="noNamespaceSchemaLocation", Namespace="http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation = "DrawingSource-1.0.0.xsd";
		private string sourceName;

		[System.Xml.Serialization.XmlElementAttribute("SourceName")]
		/// <summary>
		/// SourceName is the path to the drawing source files generated from profiling the CAD content
		/// </summary>
		public string SourceName
		{
			get
			{
				return sourceName;
			}
			set
			{
				sourceName = value;
			}
		}

		private string coordinateSpace;

		[System.Xml.Serialization.XmlElementAttribute("CoordinateSpace")]
		/// <summary>
		/// CoordinateSpace is the definition of the Coordinate System in Well Known Text format
		/// </summary>
		public string CoordinateSpace
		{
			get
			{
				// Callers never receive null, even when the field was set to null.
				return coordinateSpace == null ? "" : coordinateSpace;
			}
			set
			{
				coordinateSpace = value;
			}
		}

		/// <summary>
		/// Opens a <see cref="Autodesk.MisaLor.Studio.Feature.DrawingSource">DrawingSource</see>.
		/// </summary>
		public static DrawingSource Open(DrawingSourceInfo existingDrawingSource)
		{			
			MemoryStream stream = new MemoryStream();
			existingDrawingSource.Open(stream);

			XmlSerializer serializer = new XmlSerializer(typeof(DrawingSource));
			// XmlSerializer skips unmapped XML by default. These handlers make any unrecognised
			// element or attribute abort loading instead, so content this class cannot represent
			// is never silently dropped.
			serializer.UnknownNode += new XmlNodeEventHandler(HandleUnknownNode);
			serializer.UnknownAttribute += new XmlAttributeEventHandler(HandleUnknownAttribute);
			DrawingSource drawingSource = (DrawingSource)serializer.Deserialize(stream);
			stream.Close();
			return drawingSource;
		}

		/// <summary>
		/// Holds repeated Sheet elements with no wrapper element. It stays null when the document
		/// has none.
		/// </summary>
		private DrawingSourceSheet[] sheetField;

		[System.Xml.Serialization.XmlElementAttribute("Sheet")]
		/// <summary>
		/// This assists in returning the value when the XmlSerializer does a GET. 
		/// </summary>
		public DrawingSourceSheet[] Sheet
		{
			get
			{
				return this.sheetField;
			}
			set
			{
				this.sheetField = value;
			}
		}

		/// <summary>
		/// This event handler alerts when there is an unknow xml node. 
		/// </summary>
		private static void HandleUnknownNode(object sender, XmlNodeEventArgs e)
		{
			throw new Exception("Unknown Node:" + e.Name + "\t" + e.Text);
		}

		/// <summary>
		/// This event handler alerts when there is an unknown xml attribute. 
		/// </summary>
		private static void HandleUnknownAttribute(object sender, XmlAttributeEventArgs e)
		{
			XmlAttribute attr = e.Attr;
			throw new Exception("Unknown attribute " + attr.Name + "='" + attr.Value + "'");
		}
        /// <summary>
        /// The writer is flushed but not disposed, because disposing it would close docStream. The
        /// stream is rewound to 0 so the caller reads the document from the start.
        /// </summary>
        public Stream WriteXml()
        {
            Stream docStream = new MemoryStream();
            XmlSerializer xml = new XmlSerializer(typeof(DrawingSource));

            TextWriter writer = new StreamWriter(docStream);
            xml.Serialize(writer, this);
            writer.Flush();
            docStream.Position = 0;
            return docStream;
        }

        /// <summary>
        /// The id is appended with no separator, e.g. "a.dwf" gives SourceName
        /// "%MG_DATA_FILE_PATH%a.dwf".
        /// </summary>
        public static Stream CreateDocument(string dwfId)
        {
            DrawingSource options = new DrawingSource();
            options.SourceName = PATH + dwfId;
            return options.WriteXml();
        }

        /// <summary>
        /// Public fields are serialized as the child elements Name and Extent.
        /// </summary>
        public class DrawingSourceSheet
        {
            /// <remarks/>
            public string Name;

            public DrawingSourceSheetExtent Extent;

        }

        public class DrawingSourceSheetExtent
        {

            /// <remarks/>
            public double MinX;

            /// <remarks/>
            public double MinY;

            /// <remarks/>
            public double MaxX;

            /// <remarks/>
            public double MaxY;

            /// <summary>
            /// XmlSerializer requires a parameterless constructor to rebuild the extent.
            /// </summary>
            public DrawingSourceSheetExtent()
            {
            }

            public DrawingSourceSheetExtent(double minX, double minY, double maxX, double maxY)
            {
                MinX = minX;
                MinY = minY;
                MaxX = maxX;
                MaxY = maxY;
			}

		}
	}
}

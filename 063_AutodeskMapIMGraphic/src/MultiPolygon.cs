/*
 * Holds Polygon members and serializes them to and from XML without a schema. Writing emits
 * preserved unknown attributes first, then each member through an XmlSerializer for Polygon, and
 * preserved unknown elements last. Reading collects child elements named Polygon as members and
 * routes other elements and other content to separate handlers.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// A MultiPolygon contains a number of <see cref="Polygon"/>s.
    /// </summary>
    [System.Serializable]
    public class MultiPolygon : CompoundGeometry<Polygon>, IXmlSerializable
    {
        /// <summary>
        /// Default element name of the wrapper start tag; ReadXml accepts the wrapper under any name.
        /// </summary>
        internal const string MultiPolygonElement = "MultiPolygon";

        /// <summary>
        /// Creates a multi-polygon with null given to the base as its initial members.
        /// </summary>
        public MultiPolygon() : base(null)
        {
        }

        public MultiPolygon([CanBeNull] IEnumerable<Polygon> geometries)
            : base(geometries) { }

        public override object Clone()
        {
            return Clone<MultiPolygon>();
        }

        #region IXmlSerializable implementation

        [CanBeNull]
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.WriteXml([NotNull] XmlWriter writer)
        {
            // Runs first because attributes belong to the wrapper's open start tag and cannot
            // follow a child element.
            WriteUnknownAttributes(writer);

            XmlSerializer serializer = new XmlSerializer(typeof(Polygon));
            foreach (Polygon polygon in this)
            {
                serializer.Serialize(writer, polygon);
            }
            WriteUnknownElements(writer);
        }

        void IXmlSerializable.ReadXml([NotNull] XmlReader reader)
        {
            reader.MoveToElement();
            ReadUnknownAttributes(reader);
            // Returns early because an empty wrapper has no children or end tag to read.
            if (reader.IsEmptyElement)
            {
                reader.Skip();
                return;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(Polygon));

            reader.ReadStartElement();
            reader.MoveToContent();

            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    // Only the local name is compared; the namespace is not checked here.
                    if (reader.LocalName == "Polygon")
                    {
                        Polygon polygon = (Polygon)serializer.Deserialize(reader);
                        if (polygon != null)
                        {
                            Add(polygon);
                        }
                    }
                    else
                    {
                        ReadUnknownElement(reader);
                    }
                }
                else
                {
                    LogUnexpectedNode(reader);
                }

                // Must run after every branch so the loop test sees the next child or the end tag
                // rather than whitespace.
                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        #endregion
    }
}

/*
 * Holds Point members and reads and writes them as XML by hand, in the same shape as the other
 * multi-geometries: preserved unknown attributes, one serialized Point element per member, then
 * preserved unknown elements. Reading adds each child element named Point as a member and passes
 * any other child element to the unknown-element reader.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// A MultiPoint contains a number of <see cref="Point"/>s.
    /// </summary>
    [System.Serializable]
    public class MultiPoint : CompoundGeometry<Point>, IXmlSerializable
    {
        /// <summary>
        /// Default element name of the wrapper start tag; ReadXml accepts the wrapper under any name.
        /// </summary>
        internal const string MultiPointElement = "MultiPoint";

        public MultiPoint() : base(null)
        {
        }

        public MultiPoint([CanBeNull] IEnumerable<Point> geometries)
            : base(geometries) { }

        public override object Clone()
        {
            return Clone<MultiPoint>();
        }

        #region IXmlSerializable implementation

        [CanBeNull]
        XmlSchema IXmlSerializable.GetSchema()
        {
            // Returns null, the usual result for IXmlSerializable; no schema is offered for this
            // type.
            return null;
        }

        void IXmlSerializable.WriteXml([NotNull] XmlWriter writer)
        {
            WriteUnknownAttributes(writer);

            // A single serializer is reused for every member instead of being built inside the
            // loop.
            var serializer = new XmlSerializer(typeof(Point));
            foreach (Point point in this)
            {
                serializer.Serialize(writer, point);
            }
            WriteUnknownElements(writer);
        }

        void IXmlSerializable.ReadXml([NotNull] XmlReader reader)
        {
            reader.MoveToElement();
            ReadUnknownAttributes(reader);
            if (reader.IsEmptyElement)
            {
                reader.Skip();
                return;
            }

            var serializer = new XmlSerializer(typeof(Point));
            reader.ReadStartElement();

            reader.MoveToContent();

            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName == "Point")
                    {
                        // Deserialize reads the whole Point element, leaving the reader after it;
                        // a null result adds nothing.
                        Point point = (Point)serializer.Deserialize(reader);
                        if (point != null)
                        {
                            Add(point);
                        }
                    }
                    else
                    {
                        ReadUnknownElement(reader);
                    }
                }
                else
                {
                    // Non-element content, such as text directly inside the wrapper, is reported
                    // instead of stored.
                    LogUnexpectedNode(reader);
                }

                reader.MoveToContent();
            }
            // Consumes the wrapper's end tag, leaving the reader on whatever follows the wrapper.
            reader.ReadEndElement();
        }

        #endregion
    }
}

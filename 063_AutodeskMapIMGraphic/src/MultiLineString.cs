/*
 * Holds LineString members and reads and writes them as XML by hand. WriteXml emits preserved
 * unknown attributes, one serialized element per member, then preserved unknown elements. ReadXml
 * turns each child element with local name LineString into a member and hands every other child
 * element to the unknown-element reader.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// A MultiLineString contains a number of <see cref="LineString"/>s.
    /// </summary>
    [System.Serializable]
    public class MultiLineString : CompoundGeometry<LineString>, IXmlSerializable
    {
        /// <summary>
        /// Default element name of the wrapper start tag; ReadXml accepts the wrapper under any
        /// name.
        /// </summary>
        internal const string MultiLineStringElement = "MultiLineString";

        public MultiLineString() : base(null)
        {
        }

        public MultiLineString([CanBeNull] IEnumerable<LineString> geometries) : base(geometries)
        {
        }

        public override object Clone()
        {
            return Clone<MultiLineString>();
        }

        #region IXmlSerializable implementation

        [CanBeNull]
        XmlSchema IXmlSerializable.GetSchema()
        {
            return null;
        }

        void IXmlSerializable.WriteXml([NotNull] XmlWriter writer)
        {
            // Attributes can only be written while the wrapper's start tag is open, so this comes
            // before the member elements.
            WriteUnknownAttributes(writer);

            XmlSerializer serializer = new XmlSerializer(typeof(LineString));
            foreach (LineString lineString in this)
            {
                serializer.Serialize(writer, lineString);
            }
            WriteUnknownElements(writer);
        }

        void IXmlSerializable.ReadXml([NotNull] XmlReader reader)
        {
            // Brings the reader back from any attribute to the wrapper element. That way
            // attributes are read and the empty check runs before ReadStartElement moves past the
            // start tag.
            reader.MoveToElement();
            ReadUnknownAttributes(reader);
            if (reader.IsEmptyElement)
            {
                // A self-closing wrapper has no end tag for ReadEndElement, so it is skipped whole
                // and adds no members.
                reader.Skip();
                return;
            }

            XmlSerializer serializer = new XmlSerializer(typeof(LineString));

            reader.ReadStartElement();
            reader.MoveToContent();

            // Ends at the wrapper's end tag, or at None if the input runs out; MoveToContent skips
            // whitespace and comments between children.
            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.LocalName == "LineString")
                    {
                        LineString lineString = (LineString)serializer.Deserialize(reader);
                        if (lineString != null)
                        {
                            Add(lineString);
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

                reader.MoveToContent();
            }
            reader.ReadEndElement();
        }

        #endregion
    }
}

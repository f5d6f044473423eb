using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

using JetBrains.Annotations;

namespace Autodesk.Map.IM.Graphic
{
    /// <summary>
    /// A class representing a collection of <see cref="SimpleGeometry"/> objects
    /// </summary>
    [Serializable]
    public class Collection : CompoundGeometry<SimpleGeometry>, IXmlSerializable
    {
        /// <summary>
        /// Name of the collection element in XML
        /// </summary>
        internal const string CollectionElement = "Collection";
        /// <summary>
        /// Default constructor
        /// </summary>
        public Collection()
            : base(null)
        {
        }

        /// <summary>
        /// Create a collection of <see cref="SimpleGeometry"/> objects from the collection of <see cref="SimpleGeometry"/> (child) objects
        /// </summary>
        /// <param name="geometries">
        /// The <see cref="SimpleGeometry"/> objects to use as members of the collection, or null to create empty <see cref="Collection"/>
        /// </param>
        public Collection([CanBeNull] IEnumerable<SimpleGeometry> geometries)
            : base(geometries)
        {
        }

        /// <summary>
        /// object.Clone() implementation
        /// </summary>
        /// <returns>Returns a clone of the object</returns>
        public override object Clone()
        {
            return this.Clone<Collection>();
        }

        /// <summary>
        /// This method is reserved and should not be used.When implementing the IXmlSerializable interface, you should return null
        /// (Nothing in Visual Basic) from this method, and instead, if specifying a custom schema is required, apply the
        /// <see cref="XmlSchemaProviderAttribute"/> to the class.
        /// </summary>
        /// <returns/>
        [CanBeNull]
        XmlSchema? IXmlSerializable.GetSchema()
        {
            return null;
        }

        /// <summary>
        /// Converts an object into its XML representation.
        /// </summary>
        /// <param name="writer"></param>
        void IXmlSerializable.WriteXml([NotNull] XmlWriter writer)
        {
            // Attributes must be written before any child element, so unknown attributes come
            // first.
            WriteUnknownAttributes(writer);
            // One serializer per concrete geometry type is reused for every member of that type,
            // rather than built once per member.
            var serializersMap = new Dictionary<Type, XmlSerializer>();
            foreach (SimpleGeometry geometry in this)
            {
                var geometryType = geometry.GetType();
                if (!serializersMap.TryGetValue(geometryType, out var serializer))
                {
                    serializer = new XmlSerializer(geometry.GetType());
                    serializersMap.Add(geometryType, serializer);
                }

                serializer.Serialize(writer, geometry);
            }

            WriteUnknownElements(writer);
        }

        void IXmlSerializable.ReadXml([NotNull] XmlReader reader)
        {
            // Attributes are read first, while still on the start element, since ReadStartElement
            // moves past them.
            reader.MoveToElement();
            ReadUnknownAttributes(reader);
            // An empty <Collection/> has no end tag, so ReadStartElement and ReadEndElement would
            // fail; skipping leaves the collection empty.
            if (reader.IsEmptyElement)
            {
                reader.Skip();
                return;
            }

            var assembly = Assembly.GetAssembly(typeof(SimpleGeometry));
            var serializersMap = new Dictionary<String, XmlSerializer>(StringComparer.Ordinal);
            reader.ReadStartElement();
            reader.MoveToContent();
            // Stopping on None as well ends the loop at end of input instead of spinning on
            // truncated XML.
            while (reader.NodeType != XmlNodeType.EndElement && reader.NodeType != XmlNodeType.None)
            {
                if (reader.NodeType == XmlNodeType.Element)
                {
                    string name = reader.LocalName;
                    // Serializers are cached per element name because building an XmlSerializer
                    // for a type is costly; names compare ordinally, so case differences resolve
                    // as different types.
                    if (!serializersMap.TryGetValue(name, out var serializer))
                    {
                        // The element's local name is mapped to a type in the same namespace and
                        // assembly as SimpleGeometry, so only geometry types declared there can be
                        // read back.
                        var type = assembly.GetType(string.Format(CultureInfo.InvariantCulture, "{0}.{1}", typeof(SimpleGeometry).Namespace, reader.LocalName));
                        if (null == type)
                        {
                            // The element name matched no SimpleGeometry type, so the element is
                            // consumed and kept as an unknown element; serializer stays null and
                            // nothing is added for it.
                            ReadUnknownElement(reader);
                        }
                        else
                        {
                            serializer = new XmlSerializer(type);
                            serializersMap.Add(name, serializer);
                        }
                    }

                    if (serializer != null)
                    {
                        var geometry = (SimpleGeometry)serializer.Deserialize(reader);
                        Add(geometry);
                    }
                }
                else
                {
                    LogUnexpectedNode(reader);
                }

                // Advances past whitespace and comments so the loop condition sees the next
                // element or the end tag.
                reader.MoveToContent();
            }

            reader.ReadEndElement();
        }
    }
}

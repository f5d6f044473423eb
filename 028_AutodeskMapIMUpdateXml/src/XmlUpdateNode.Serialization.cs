/*
 * Converts the node to and from .NET serialization data by reflecting over its public read-write
 * properties and storing each non-null value under a prefixed key. GetObjectData and the
 * deserialization constructor both use SerializationPropertyFilter, so the same properties are
 * written and read back. UnknownAttributes and UnknownElements hold XmlNode objects, so
 * GetObjectData turns them into one XML string, and the constructor parses that string back into a
 * new list. Any other value is stored as the object itself and is assigned back through the
 * property setter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Autodesk.Map.IM.Tools.Extensions;
using Autodesk.Map.IM.Tools.Streams;
using JetBrains.Annotations;

namespace Autodesk.Map.IM.Update.Xml
{
    public partial class XmlUpdateNode
    {
        /// <summary>
        /// Every key written by GetObjectData starts with this prefix. For example, a property Name
        /// is stored as "XmlUpdateNode.Name". The constructor ignores any entry whose key lacks the
        /// prefix.
        /// </summary>
        private const string serializationPrefix = "XmlUpdateNode.";

        /// <summary>
        /// Deserialization constructor.
        /// </summary>
        /// <param name="info">The serialization info.</param>
        /// <param name="context">The streaming context.</param>
        protected XmlUpdateNode([NotNull] SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            // Lookup by plain property name. ToDictionary throws if two returned properties share
            // a name, so serializable property names must be unique on the runtime type.
            Dictionary<string, PropertyInfo> properties = GetProperties(SerializationPropertyFilter).ToDictionary(p => p.Name);

            var infoEnumerator = info.GetEnumerator();
            while (infoEnumerator.MoveNext())
            {
                SerializationEntry serializationEntry = infoEnumerator.Current;
                string propertyName = serializationEntry.Name;

                // Entries added under other keys are passed over, so other data can share the same
                // SerializationInfo.
                if (propertyName == null || !propertyName.StartsWith(serializationPrefix, StringComparison.Ordinal))
                {
                    continue;
                }

                // Remove the prefix with the field name.
                propertyName = propertyName.Substring(serializationPrefix.Length);

                PropertyInfo property;
                // Entries that name a property the type no longer has, or that the filter now
                // excludes, are dropped without error.
                if (!properties.TryGetValue(propertyName, out property))
                {
                    continue;
                }

                object value = serializationEntry.Value;

                // Unknown elements and attributes are deserialized as an XML string and have to convert back.
                if (property.Name == "UnknownAttributes" || property.Name == "UnknownElements")
                {
                    var serializationDocument = new XmlDocument();
                    // The string is the wrapper document that GetObjectData built, with the stored
                    // nodes held as its attributes and children.
                    serializationDocument.LoadXml((string)value);

                    if (serializationDocument.DocumentElement == null)
                    {
                        continue;
                    }

                    var nodeList = (IList)Activator.CreateInstance(property.PropertyType);

                    // Both loops run for either property, because the wrapper only holds the kind
                    // of node that was written. Namespace declarations can appear on the wrapper
                    // when prefixed nodes were imported, but they were never in the original list.
                    foreach (XmlAttribute attribute in serializationDocument.DocumentElement.Attributes)
                    {
                        // Skip namespace definitions.
                        if (!string.Equals(attribute.Prefix, "xmlns", StringComparison.OrdinalIgnoreCase))
                        {
                            nodeList.Add(attribute);
                        }
                    }

                    // LoadXml drops the indentation that GetObjectData wrote, because
                    // PreserveWhitespace defaults to false. Only the stored elements are
                    // enumerated here.
                    foreach (XmlNode element in serializationDocument.DocumentElement)
                    {
                        nodeList.Add(element);
                    }

                    value = nodeList;
                }

                // The value is assigned through the public setter, so any change notifications in
                // that setter run during deserialization.
                property.SetValue(this, value, null);
            }
        }

        /// <inheritdoc/>
        public virtual void GetObjectData([NotNull] SerializationInfo info, StreamingContext context)
        {
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }

            IEnumerable<PropertyInfo> properties = GetProperties(SerializationPropertyFilter);

            foreach (PropertyInfo property in properties)
            {
                object value = property.GetValue(this, null);
                // A null property is not written at all, so after deserialization it keeps
                // whatever value the constructor left.
                if (value == null)
                {
                    continue;
                }

                // Nodes of unknown elements and attributes have to convert to a serializable format.
                if (property.Name == "UnknownAttributes" || property.Name == "UnknownElements")
                {
                    var serializationDocument = new XmlDocument();
                    // The wrapper's name only holds the nodes together and is never checked when
                    // the string is read back.
                    XmlElement childElement = serializationDocument.CreateElement("ForSerializationElement");
                    serializationDocument.AppendChild(childElement);

                    // Append unknown nodes into the created element.
                    foreach (XmlNode node in (IEnumerable<XmlNode>)value)
                    {
                        // ImportNode copies each node deeply into the new document, so the node's
                        // own document is left untouched.
                        XmlNode appendedNode = serializationDocument.ImportNode(node, true);

                        if (appendedNode is XmlAttribute)
                        {
                            childElement.SetAttributeNode((XmlAttribute)appendedNode);
                        }
                        else
                        {
                            childElement.AppendChild(appendedNode);
                        }
                    }

                    // Serialize the created Xml node as the only element of the document.
                    using (var stringWriter = new StringWriterWithEncoding(Encoding.UTF8))
                    {
                        var settings = new XmlWriterSettings
                        {
                            Indent = true,
                            IndentChars = "\t",
                            NewLineChars = Environment.NewLine,
                            NewLineHandling = NewLineHandling.Replace
                        };

                        using (XmlWriter serializationWriter = XmlWriter.Create(stringWriter, settings))
                        {
                            serializationDocument.WriteTo(serializationWriter);
                        }

                        value = stringWriter.ToString();
                    }
                }

                // Other property values are added as the objects themselves, so the formatter in
                // use must be able to serialize them.
                info.AddValue(serializationPrefix + property.Name, value);
            }
        }

        /// <summary>
        /// Filter for determining which properties should be serialized.
        /// </summary>
        [NotNull]
        private static bool SerializationPropertyFilter([NotNull] PropertyInfo propertyInfo)
        {
            // A property qualifies only if it has both a getter and a setter. XmlIgnore excludes
            // it, except for Parent, which is kept so the parent link survives serialization.
            return propertyInfo.CanRead && propertyInfo.CanWrite && (propertyInfo.Name == "Parent" || !propertyInfo.IsDefinedCached(typeof(XmlIgnoreAttribute), false));
        }
    }
}

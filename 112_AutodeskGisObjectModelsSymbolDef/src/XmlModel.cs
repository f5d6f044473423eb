using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;
using System.Xml;

namespace Autodesk.Gis.ObjectModels.SymbolDefinition
{
    /// <summary>
    /// What the symbol and layer definition models share to read objects from their xml elements
    /// and write them back: the properties that stand as elements, the kinds of object an element
    /// may name, and the text of simple values.
    /// </summary>
    public static class XmlModel
    {
        private static readonly Dictionary<string, Type> FoundTypes = new Dictionary<string, Type>();

        /// <summary>
        /// Reads an object of the given type from node; an error in the xml is thrown as it is,
        /// not wrapped.
        /// </summary>
        public static object Create(Type type, XmlNode node)
        {
            try
            {
                return Activator.CreateInstance(type, node);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        /// <summary>
        /// Reads a simple value (text, enumeration, number, flag) or a nested object.
        /// </summary>
        public static object ReadValue(Type type, XmlNode node)
        {
            if (type == typeof(string))
            {
                return node.InnerText;
            }
            if (type.IsEnum)
            {
                return Enum.Parse(type, node.InnerText.Trim());
            }
            if (type == typeof(double))
            {
                return double.Parse(node.InnerText, CultureInfo.InvariantCulture);
            }
            if (type == typeof(bool))
            {
                return XmlConvert.ToBoolean(node.InnerText.Trim());
            }
            return Create(type, node);
        }

        /// <summary>
        /// The text of a simple value, as ReadValue reads it back.
        /// </summary>
        public static string ToText(object value)
        {
            if (value is double)
            {
                return ((double)value).ToString(CultureInfo.InvariantCulture);
            }
            if (value is bool)
            {
                return XmlConvert.ToString((bool)value);
            }
            return value.ToString();
        }

        public static bool IsCollection(Type type)
        {
            return typeof(IList).IsAssignableFrom(type);
        }

        public static Type ItemType(Type collectionType)
        {
            while (!collectionType.IsGenericType)
            {
                collectionType = collectionType.BaseType;
            }
            return collectionType.GetGenericArguments()[0];
        }

        /// <summary>
        /// The concrete type of baseType (baseType itself, or one of its assembly's types) whose
        /// element name is name, or null; elementName gives the element name of an instance.
        /// The answer is remembered for each kind and name.
        /// </summary>
        public static Type FindType(Type baseType, string name, Func<object, string> elementName)
        {
            string key = baseType.FullName + "/" + name;
            Type found;
            lock (FoundTypes)
            {
                if (!FoundTypes.TryGetValue(key, out found))
                {
                    IEnumerable<Type> candidates = baseType.IsAbstract ? baseType.Assembly.GetTypes() : new[] { baseType };
                    foreach (Type candidate in candidates)
                    {
                        if (!candidate.IsAbstract && baseType.IsAssignableFrom(candidate)
                            && (candidate.Name == name || elementName(Activator.CreateInstance(candidate)) == name))
                        {
                            found = candidate;
                            break;
                        }
                    }
                    FoundTypes[key] = found;
                }
            }
            return found;
        }

        /// <summary>
        /// The public read-write properties and collections, base class first, in declared order.
        /// </summary>
        public static List<PropertyInfo> XmlProperties(Type type)
        {
            List<PropertyInfo> properties = new List<PropertyInfo>();
            if (type.BaseType != typeof(object))
            {
                properties.AddRange(XmlProperties(type.BaseType));
            }
            List<PropertyInfo> own = new List<PropertyInfo>();
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
            {
                if (property.GetIndexParameters().Length == 0 && (property.CanWrite || IsCollection(property.PropertyType)))
                {
                    own.Add(property);
                }
            }
            own.Sort((a, b) => a.MetadataToken.CompareTo(b.MetadataToken));
            properties.AddRange(own);
            return properties;
        }

        /// <summary>
        /// The text of a document that holds root, with its declaration, in UTF-8.
        /// </summary>
        public static string Save(XmlElement root, bool indent)
        {
            XmlDocument doc = root.OwnerDocument;
            doc.InsertBefore(doc.CreateXmlDeclaration("1.0", "utf-8", null), doc.DocumentElement);
            MemoryStream text = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(text, new XmlWriterSettings { Indent = indent, Encoding = new UTF8Encoding(false) }))
            {
                doc.Save(writer);
            }
            return Encoding.UTF8.GetString(text.ToArray());
        }
    }
}

/*
 * Serializes objects to XML strings or files and reads them back with XmlSerializer. The public
 * methods pass an empty list of extra types to private overloads. File output runs through
 * Serialize, can insert a stylesheet processing instruction, and rewrites the declared encoding
 * from utf-16 to utf-8 before writing. Both deserializers first load the text into an XmlDocument
 * with no resolver, then hand an XmlNodeReader to XmlSerializer.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using Autodesk.Takeoff.Common.Interfaces;
using Autodesk.Takeoff.DataModel.Entities;
using Autodesk.Takeoff.Utilities.UOM;

namespace Autodesk.Takeoff.DataModel.Processor
{
    public class EntityXmlSerializer
    {
        public static string Serialize<T>(T obj)
        {
            return Serialize<T>(obj, new Type[] { });
        }

        public static void SerializeToFile<T>(string fileName, T obj)
        {
            SerializeToFile<T>(obj, new Type[] { }, fileName, string.Empty, false);
        }

        public static T Deserialize<T>(string xmlContent)
        {
            return Deserialize<T>(xmlContent, new Type[] { });
        }

        public static T DeserializeFromFile<T>(string fileName)
        {
            return DeserializerFromFile<T>(new Type[] { }, fileName);
        }

        private static string Serialize<T>(T obj, Type[] extendsTypes)
        {
            StringWriter stringWriter = new StringWriter();
            // The object's runtime type is used rather than T, so a derived instance is written
            // with its own members, and obj must not be null. StringWriter reports UTF-16, so the
            // declaration says utf-16, which ReplaceEncoding relies on.
            XmlSerializer serializer = new XmlSerializer(obj.GetType(), extendsTypes);
            serializer.Serialize(stringWriter, obj);

            return stringWriter.ToString();
        }

        private static void SerializeToFile<T>(T obj, Type[] extendsTypes, string fileName, string xslFileName,
            bool styleSheet)
        {
            string xml = Serialize<T>(obj, extendsTypes);
            if (styleSheet)
                xml = InsertStyleSheet(xml, xslFileName);

            // StreamWriter given only a path writes UTF-8 and overwrites an existing file, which
            // matches the utf-8 declaration substituted into the text.
            using (StreamWriter writer = new StreamWriter(fileName))
            {
                writer.Write(ReplaceEncoding(xml));
            }
        }

        private static void SerializeToFile<T>(T obj, Type[] extendsTypes, string fileName, string xslFileName)
        {
            SerializeToFile<T>(obj, extendsTypes, fileName, xslFileName, true);
        }

        private static void SerializeToFile<T>(T obj, Type[] extendsTypes, string fileName)
        {
            SerializeToFile<T>(obj, extendsTypes, fileName, string.Empty, false);
        }

        private static string InsertStyleSheet(string xml, string xslFileName)
        {
            // The instruction goes right after the XML declaration, which is expected to end at
            // the first CRLF in the serialized text.
            int position = xml.IndexOf("\r\n");
            string xsl = "\r\n<?xml-stylesheet type=\"text/xsl\" href=\"" + xslFileName + "\"?>";

            return xml.Insert(position, xsl);
        }

        private static T DeserializerFromFile<T>(Type[] extendsTypes, string fileName)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // With no resolver, external DTDs or entities referenced by the input are not fetched
            // while loading.
            xmlDocument.XmlResolver = null;
            xmlDocument.Load(fileName);

            XmlNode xmlNode = xmlDocument.DocumentElement;

            XmlSerializer serializer = new XmlSerializer(typeof(T), extendsTypes);
            return (T)serializer.Deserialize(new XmlNodeReader(xmlNode));
        }

        private static T Deserialize<T>(string xmlContent, Type[] extendsTypes)
        {
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXml(xmlContent);

            // Selecting "/" returns the document node, so the reader covers the whole document,
            // while DeserializerFromFile starts at the root element.
            XmlNode xmlNode = xmlDocument.SelectSingleNode(@"/");

            XmlSerializer serializer = new XmlSerializer(typeof(T), extendsTypes);
            return (T)serializer.Deserialize(new XmlNodeReader(xmlNode));
        }

        private static string ReplaceEncoding(string xml)
        {
            int position = xml.IndexOf("utf-16");
            // Only the first "utf-16" is replaced, which is the one in the declaration, e.g.
            // encoding="utf-16" becomes encoding="utf-8"; the text must contain it.
            return xml.Substring(0, position) + "utf-8" + xml.Substring(position + ("utf-16").Length);
        }
    }
}

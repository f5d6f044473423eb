/*
 * XML-serializable logger settings read from an ExtensionLoggerConfiguration root element. Each
 * public property maps one child element and is backed by a private field, with no validation in
 * the accessors.
 */
using System;
using System.Xml.Serialization;

namespace Autodesk.Connectivity.Extensibility.Framework
{
    [System.Xml.Serialization.XmlRootAttribute("ExtensionLoggerConfiguration")]
    public class ExtensionLoggerConfigData
    {
        private string m_BaseFileName;
        [XmlElement("BaseFileName", typeof(String))]
        public string BaseFileName
        {
            get { return m_BaseFileName; }
            set { m_BaseFileName = value; }
        }

        private String m_Format;
        /// <summary>
        /// The property is named Format but serializes as the DateFormat element, just as Extension
        /// below serializes as FileExtension.
        /// </summary>
        [XmlElement("DateFormat", typeof(String))]
        public string Format
        {
            get { return m_Format; }
            set { m_Format = value; }
        }

        /// <summary>
        /// Stays 0 when the element is absent from the XML.
        /// </summary>
        private Int32 m_KeepLogsFor;
        [XmlElement("KeepLogsFor", typeof(Int32))]
        public Int32 KeepLogsFor
        {
            get { return m_KeepLogsFor; }
            set { m_KeepLogsFor = value; }
        }

        private String m_Extension;
        [XmlElement("FileExtension", typeof(String))]
        public String Extension
        {
            get { return m_Extension; }
            set { m_Extension = value; }
        }
    }
}

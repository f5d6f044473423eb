/*
 * Logger settings that XmlSerializer maps to an ExtensionLoggerConfiguration root element. Each
 * property only wraps a private field, and the empty constructor lets the serializer create
 * instances.
 */
namespace Autodesk.Connectivity.Extensibility.Framework
{
    [System.Xml.Serialization.XmlRoot("ExtensionLoggerConfiguration")]
    public class ExtensionLoggerConfigData
    {
        private string m_BaseFileName;
        private string m_Format;
        private int m_KeepLogsFor;
        private string m_Extension;

        public ExtensionLoggerConfigData()
        {

        }

        [System.Xml.Serialization.XmlElement("BaseFileName", typeof(string))]
        public string BaseFileName
        {
            get => m_BaseFileName;
            set => m_BaseFileName = value;
        }

        /// <summary>
        /// This value is stored in the DateFormat element, so its XML name differs from the
        /// property name.
        /// </summary>
        [System.Xml.Serialization.XmlElement("DateFormat", typeof(string))]
        public string Format
        {
            get => m_Format;
            set => m_Format = value;
        }

        /// <summary>
        /// If the element is absent, the value stays at 0.
        /// </summary>
        [System.Xml.Serialization.XmlElement("KeepLogsFor", typeof(int))]
        public int KeepLogsFor
        {
            get => m_KeepLogsFor;
            set => m_KeepLogsFor = value;
        }

        /// <summary>
        /// This value is serialized as the FileExtension element.
        /// </summary>
        [System.Xml.Serialization.XmlElement("FileExtension", typeof(string))]
        public string Extension
        {
            get => m_Extension;
            set => m_Extension = value;
        }
    }
}

using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// XML mapping of a bitmap's Key and UriSource attributes. It stores the strings only and does
    /// no loading or checking.
    /// </summary>
    [XmlType("BitmapImage")]
    public class BitmapImageDefinition
    {
        private string keyField;
        private string uriSourceField;

        public BitmapImageDefinition()
        {
        }


        /// <summary>
        /// Gets or sets a value of Key property
        /// </summary>
        [XmlAttribute("Key")]
        public string Key
        {
            set {  keyField = value; }
            get { return keyField; }
        }

        /// <summary>
        /// Gets or sets a value of UriSource property
        /// </summary>
        [XmlAttribute("UriSource")]
        public string UriSource
        {
            set { uriSourceField = value; }
            get { return uriSourceField; }
        }
    }
}

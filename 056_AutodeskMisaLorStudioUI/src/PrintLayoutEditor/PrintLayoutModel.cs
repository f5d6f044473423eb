/*
 * Object model for a print layout document read and written with XmlSerializer. PrintLayout is the
 * root and holds the page background color, layout visibility flags, and arrays of custom logos
 * and text, each with a position, a size or font, and units. Fields named XxxSpecified follow the
 * XmlSerializer convention: each one decides whether the optional element Xxx is written, and
 * records whether that element was present when read.
 */
using System.Xml.Serialization;

namespace Autodesk.MisaLor.Studio.UI.PrintLayoutEditor
{
    [XmlRootAttribute(Namespace = "", IsNullable = false)]
    public class PrintLayout // Class to be serialized.
    {
        public PrintLayoutPageProperties PageProperties;
        public PrintLayoutLayoutProperties LayoutProperties;

        /// <summary>
        /// Each array entry is written as a Logo element, and null entries are not allowed.
        /// </summary>
        [XmlArrayItemAttribute("Logo", IsNullable = false)]
        public PrintLayoutLogo[] CustomLogos;

        [XmlArrayItemAttribute("Text", IsNullable = false)]
        public PrintLayoutText[] CustomText;

        /// <summary>
        /// Written as the xsi:noNamespaceSchemaLocation attribute, which points readers at the
        /// schema file named by the default value.
        /// </summary>
        [XmlAttribute(AttributeName = "noNamespaceSchemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string noNamespaceSchemaLocation = "PrintLayout-1.0.0.xsd";
    }

    public class PrintLayoutPageProperties
    {
        public PrintLayoutPagePropertiesBackgroundColor BackgroundColor;
    }

    public class PrintLayoutPagePropertiesBackgroundColor
    {
        /// <summary>
        /// Color channels are kept as strings but declared as xs:integer in the XML.
        /// </summary>
        [XmlElement(DataType = "integer")]
        public string Red;
        [XmlElement(DataType = "integer")]
        public string Blue;
        [XmlElement(DataType = "integer")]
        public string Green;
    }

    public class PrintLayoutTextFont
    {
        public string Name;
        public float Height;
        public string Units;
    }
    public class PrintLayoutTextPosition
    {
        public float Left;
        public float Bottom;
        public string Units;
    }
    public class PrintLayoutText
    {
        public PrintLayoutTextPosition Position;
        public PrintLayoutTextFont Font;
        public string Value;
    }

    public class PrintLayoutLogoSize
    {
        public float Width;
        public float Height;
        public string Units;
    }
    public class PrintLayoutLogoPosition
    {
        public float Left;
        public float Bottom;
        public string Units;
    }
    public class PrintLayoutLogo
    {
        public PrintLayoutLogoPosition Position;
        public string ResourceId;
        public string Name;
        public PrintLayoutLogoSize Size;

        public float Rotation;
        /// <summary>
        /// Rotation is written only when this is true, and this is set to true on reading when the
        /// element is present.
        /// </summary>
        [XmlIgnoreAttribute()]
        public bool RotationSpecified;
    }

    public class PrintLayoutLayoutProperties
    {
        public bool ShowTitle;
        /// <summary>
        /// Each Specified flag gates its Show element the same way: a flag left false omits that
        /// element even if the value is true.
        /// </summary>
        [XmlIgnoreAttribute()]
        public bool ShowTitleSpecified;
        public bool ShowLegend;
        [XmlIgnoreAttribute()]
        public bool ShowLegendSpecified;
        public bool ShowScaleBar;
        [XmlIgnoreAttribute()]
        public bool ShowScaleBarSpecified;
        public bool ShowNorthArrow;
        [XmlIgnoreAttribute()]
        public bool ShowNorthArrowSpecified;
        public bool ShowURL ;
        [XmlIgnoreAttribute()]
        public bool ShowURLSpecified;
        public bool ShowDateTime;
        [XmlIgnoreAttribute()]
        public bool ShowDateTimeSpecified;
        public bool ShowCustomLogos;
        [XmlIgnoreAttribute()]
        public bool ShowCustomLogosSpecified;
        public bool ShowCustomText;
        [XmlIgnoreAttribute()]
        public bool ShowCustomTextSpecified;

    }
}

using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Represents a FormatText object
    /// </summary>
    [XmlType("TextBlock")]
    public class TextBlockDefinition : ParagraphDefinition
    {

        /// <summary>
        /// Constructor
        /// </summary>
        public TextBlockDefinition() : base(TextWrappings.NoWrap)
        {
            // Default left padding of 5. The factory methods in ProgressivePanelDefinition
            // override it.
            Padding = new System.Windows.Forms.Padding(5, 0, 0, 0);
        }


        /// <summary>
        /// Gets or sets a value of TextWrapping property
        /// </summary>
        [XmlAttribute("TextWrappings"), System.ComponentModel.DefaultValue(TextWrappings.NoWrap)]
        public TextWrappings TextWrappingEx
        {
            // Maps the XML TextWrappings attribute onto the inherited TextWrapping, which defaults
            // to no wrap.
            set { TextWrapping = value; }
            get { return TextWrapping; }
        }
    }
}

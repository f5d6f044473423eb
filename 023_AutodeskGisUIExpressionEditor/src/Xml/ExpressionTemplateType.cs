using System.Windows.Forms;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor.Xml
{
    // IMPORTANT: Template type is used during valiadtion of template as a guide to what property can be used 
    //            as in Content Part Expression template can't have extended constant ( listed in Common.xml)
    //
    [XmlType("ExpressionTemplateType")]
    public enum ExpressionTemplateType
    {
        /// <summary>
        /// Template type controls which properties validation allows; for example, Content
        /// templates cannot use extended constants.
        /// </summary>
        Template = 0,
        PartialTemplate = 1,
        Content = 2
    }
}

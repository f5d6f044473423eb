/*
 * Styles its children in italics. It is read from an Italic XML element, and its constructor sets
 * FontStyles.Italic so that the style passes down to descendants. Restyling, hyperlink collection
 * and hit testing each walk every child in Items in order, after the base class has merged this
 * node's colours and font style with its parent's.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    [XmlType("Italic")]
    public class ItalicDefinition : DrawingStyle
    {
        private object[] items;


        /// <summary>
        /// The value goes through the FontStyle setter, so FontStyleSet is raised and Italic is
        /// ORed into every descendant style node during the style pass.
        /// </summary>
        public ItalicDefinition() : base(FontStyles.Italic)
        {}


        /// <summary>
        /// Gets or sets a value of Items property
        /// </summary>
        [XmlElement("RowText", typeof(TextAreaDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Bold", typeof(BoldDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Underline", typeof(UnderlineDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Hyperlink", typeof(HyperlinkDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object[] Items
        {
            set { items = value; }
            get { return items; }
        }

        public override void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
            // This node's own values must be merged before the loop, because each child reads this
            // node as its parent.
            base.UpdateDrawingStyle(parent, drawContext);
            
            if (items != null)
                foreach (IDrawingStyleBase item in items)
                    item.UpdateDrawingStyle(this, drawContext);
        }

        /// <summary>
        /// Contributes only the hyperlinks found below it, appended to the caller's list in item
        /// order.
        /// </summary>
        public override void GetHyperlinks(IList array)
        {
            if (items != null)
                foreach (IDrawingStyleBase item in items)
                    item.GetHyperlinks(array);
        }

        /// <summary>
        /// Returns on the first child hit; a null Items array means no hot area.
        /// </summary>
        public override bool IsPointInHotArea(Point point)
        {
            if (items != null)
                foreach (IDrawingStyleBase item in items)
                    if(item.IsPointInHotArea(point))
                        return true;
            return false;
        }
    }
}

/*
 * Applies underlining to its children. It is read from an Underline XML element, and its
 * constructor sets FontStyles.Underline so the style reaches every descendant. Restyling,
 * hyperlink collection and hit testing each forward to every child in Items in order, after the
 * base class has merged this node's colours and font style with its parent's.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;


namespace Autodesk.Gis.UI.ExpressionEditor
{
    [XmlType("Underline")]
    public class UnderlineDefinition : DrawingStyle
    {
        private object[] items;

        /// <summary>
        /// The value goes through the FontStyle setter, which raises FontStyleSet, so children OR
        /// Underline into their own style.
        /// </summary>
        public UnderlineDefinition() : base(FontStyles.Underline)
        {}


        /// <summary>
        /// Gets or sets a value of Items property
        /// </summary>
        [XmlElement("RowText", typeof(TextAreaDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Italic", typeof(ItalicDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Bold", typeof(BoldDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Hyperlink", typeof(HyperlinkDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object[] Items
        {
            set { items = value; }
            get { return items; }
        }

        public override void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
            // Runs before the loop so the children see this node's merged colours and style when
            // they treat it as their parent.
            base.UpdateDrawingStyle(parent, drawContext);
            
            if (items != null)
                foreach (IDrawingStyleBase item in items)
                    item.UpdateDrawingStyle(this, drawContext);
        }

        /// <summary>
        /// Passes the caller's list down unchanged; only hyperlinks nested below this node add to
        /// it.
        /// </summary>
        public override void GetHyperlinks(IList array)
        {
            if (items != null)
                foreach (IDrawingStyleBase item in items)
                    item.GetHyperlinks(array);
        }

        /// <summary>
        /// The first child that reports a hit ends the search; with a null Items array the result
        /// is false.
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

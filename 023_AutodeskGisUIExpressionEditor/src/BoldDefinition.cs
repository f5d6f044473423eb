/*
 * Styles its children in bold. It is read from a Bold XML element and passes FontStyles.Bold to
 * the base constructor, which raises the FontStyleSet flag. Restyling, hyperlink collection and
 * hit testing each forward to every child in Items in order. Before its children restyle, the base
 * class merges this node's colours and font style with its parent's.
 */
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;


namespace Autodesk.Gis.UI.ExpressionEditor
{
    [XmlType("Bold")]
    public class BoldDefinition : DrawingStyle
    {
        private object[] items;

        
        /// <summary>
        /// The style goes through the FontStyle setter, so FontStyleSet is raised and every
        /// descendant style node ORs Bold into its own style during the style pass.
        /// </summary>
        public BoldDefinition() : base(FontStyles.Bold)
        {}


        /// <summary>
        /// Gets or sets a value of Items property
        /// </summary>
        [XmlElement("RowText", typeof(TextAreaDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Italic", typeof(ItalicDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Underline", typeof(UnderlineDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Hyperlink", typeof(HyperlinkDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object[] Items
        {
            set { items = value; }
            get { return items; }
        }

        public override void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
            // The base merge runs first so that this node's colours and combined font style are
            // final before the children read them as their parent.
            base.UpdateDrawingStyle(parent, drawContext);
            
            if (items != null)
                foreach (IDrawingStyleBase item in items)
                    item.UpdateDrawingStyle(this, drawContext);
        }

        /// <summary>
        /// Adds nothing itself; hyperlinks nested at any depth below this node reach the caller's
        /// list in item order.
        /// </summary>
        public override void GetHyperlinks(IList array)
        {
            if (items != null)
                foreach (IDrawingStyleBase item in items)
                    item.GetHyperlinks(array);
        }
        
        /// <summary>
        /// Stops at the first child whose hot area holds the point; a null Items array gives false.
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

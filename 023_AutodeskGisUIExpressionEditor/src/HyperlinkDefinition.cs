/*
 * A hyperlink node in the tooltip style tree, underlined and blue by default;
 * ProgressivePanelDefinition finds it by its Name. When hyperlinks are collected it registers
 * itself rather than its children. Its hot area is the union of its children's text rectangles.
 */
using System.Collections;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Represents a rectangula area which handles mouse events.
    /// </summary>
    [XmlType("Hyperlink")]
    public class HyperlinkDefinition : DrawingStyle
    {
        private string name = string.Empty;
        private object[] items;


        /// <summary>
        /// Constructor
        /// </summary>
        public HyperlinkDefinition() : base(FontStyles.Underline, "Blue")
        {
        }


        /// <summary>
        /// Gets or sets a value of Name property
        /// </summary>
        [XmlAttribute("Name"), DefaultValue("")]
        public string Name
        {
            set {  name = value; }
            get { return name;}
        }

        /// <summary>
        /// Gets or sets a value of Items property
        /// </summary>
        [XmlElement("RowText", typeof(TextAreaDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Italic", typeof(ItalicDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Bold", typeof(BoldDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Underline", typeof(UnderlineDefinition),Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object[] Items
        {
            set { items = value; }
            get { return items; }
        }


        /// <summary>
        /// Skips the base merge: only a missing background is inherited. The node therefore keeps
        /// its own font style and foreground inside a bold or coloured parent. Unlike the base
        /// method, this one dereferences parent, so parent must not be null.
        /// </summary>
        public override void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
            if( (DrawingStyleState & StyleState.BackgroundSet) != StyleState.BackgroundSet &&
                (parent.DrawingStyleState & StyleState.BackgroundSet) == StyleState.BackgroundSet)
                Background = parent.Background;
            
            if (items != null)
                foreach (IDrawingStyleBase item in items)
                    item.UpdateDrawingStyle(this, drawContext);
        }



        /// <summary>
        /// Adds only itself and does not search nested items, so callers hit-test the link as a
        /// whole.
        /// </summary>
        public override void GetHyperlinks(IList array)
        {
            array.Add(this);
        }


        /// <summary>
        /// True as soon as any child's hot area holds the point; with a null Items array the link
        /// can never be hit.
        /// </summary>
        public override bool IsPointInHotArea(Point point)
        {
            if (items != null)
                foreach (IDrawingStyleBase item in items)
                    if(item.IsPointInHotArea(point) == true)
                        return true;
            return false;
        }
    }
}

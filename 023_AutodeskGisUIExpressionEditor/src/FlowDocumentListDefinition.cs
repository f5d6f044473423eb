using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// A bulleted list below the paragraphs of a flow document. Each list item holds paragraphs
    /// like a flow document and is drawn indented, after a bullet.
    /// </summary>
    [XmlType("List")]
    public class FlowDocumentListDefinition : DrawingStyle
    {
        private const int BulletIndent = 12;
        private FlowDocumentListItemDefinition[] items;

        [XmlElement("ListItem", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FlowDocumentListItemDefinition[] ListItem
        {
            get { return items; }
            set { items = value; }
        }

        public Size PerformLayout(Rectangle bounds)
        {
            int height = 0;
            if (items != null)
            {
                foreach (FlowDocumentListItemDefinition item in items)
                {
                    Size size = item.PerformLayout(new Rectangle(bounds.Left + BulletIndent, bounds.Top + height, bounds.Width - BulletIndent, 0));
                    item.DrawingBounds = new Rectangle(new Point(bounds.Left + BulletIndent, bounds.Top + height), size);
                    height += size.Height;
                }
            }
            return new Size(bounds.Width, height);
        }

        public Size GetPreferedSize(Size proposedSize)
        {
            Size result = Size.Empty;
            if (items != null)
            {
                foreach (FlowDocumentListItemDefinition item in items)
                {
                    Size size = item.GetPreferedSize(new Size(proposedSize.Width - BulletIndent, proposedSize.Height));
                    result.Width = System.Math.Max(result.Width, size.Width + BulletIndent);
                    result.Height += size.Height;
                }
            }
            return result;
        }

        public void DrawItem(PaintEventArgs e)
        {
            if (items == null)
                return;
            foreach (FlowDocumentListItemDefinition item in items)
            {
                Rectangle bounds = item.DrawingBounds;
                using (Brush brush = new SolidBrush(SystemColors.InfoText))
                {
                    e.Graphics.FillEllipse(brush, bounds.Left - BulletIndent + 3, bounds.Top + 8, 4, 4);
                }
                item.DrawItem(e);
            }
        }

        public override void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
            base.UpdateDrawingStyle(parent, drawContext);
            if (items != null)
            {
                foreach (FlowDocumentListItemDefinition item in items)
                    item.UpdateDrawingStyle(this, drawContext);
            }
        }

        public override void GetHyperlinks(IList array)
        {
            if (items != null)
            {
                foreach (FlowDocumentListItemDefinition item in items)
                    item.GetHyperlinks(array);
            }
        }

        public bool ContainsHyperlink(string linkName)
        {
            if (items != null)
            {
                foreach (FlowDocumentListItemDefinition item in items)
                {
                    if (item.ContainsHyperlink(linkName))
                        return true;
                }
            }
            return false;
        }
    }

    /// <summary>
    /// One item of a list: paragraphs laid out and drawn like a flow document's.
    /// </summary>
    [XmlType("ListItem")]
    public class FlowDocumentListItemDefinition : FlowDocumentDefinition
    {
    }
}

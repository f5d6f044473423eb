/*
 * Serializable display frame that stacks an array of paragraph items and an optional list top to
 * bottom inside one uniform page padding. GetPreferedSize measures the visible children to suggest
 * a size. PerformLayout gives each visible child its position by writing its DrawingBounds and
 * ItemBounds, then places the list below them. DrawItem paints the visible children in the same
 * order, UpdateDrawingStyle passes style down with this frame as parent, and GetHyperlinks and
 * ContainsHyperlink search the items and the list. The integer page padding is shared by layout
 * and measurement.
 */
using System;
using System.Drawing;
using System.Xml;
using System.Xml.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

using System.Windows.Forms;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Represents a display frame.
    /// </summary>
    [XmlType("FlowDocument")]
    public class FlowDocumentDefinition : DrawingStyle, IDrawingContext, IDrawingTextStyle
    {
        /// <summary>
        /// Optional list that is always laid out, measured and drawn after every paragraph item.
        /// </summary>
        private FlowDocumentListDefinition flowDocumentList;
        /// <summary>
        /// Backing array for the serialized Paragraph elements; it is typed object, so layout,
        /// measure and draw skip entries that are not IDrawingContext, while UpdateDrawingStyle and
        /// GetHyperlinks cast every entry to IDrawingStyleBase.
        /// </summary>
        private object[] items;

        /// <summary>
        /// Raw PagePadding attribute text, returned unchanged by PagePaddingField.
        /// </summary>
        private string paddingString = string.Empty;
        /// <summary>
        /// Single padding value in pixels applied to all four sides; the default is 5.
        /// </summary>
        private int pagePaddingField = 5;
        private TextAlignments textAlignment = TextAlignments.Left;

        private Rectangle drawingBounds = Rectangle.Empty;
        private Rectangle itemBounds = Rectangle.Empty;
        private ArrayList drawingList = new ArrayList();
        private bool visible = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="FlowDocumentDefinition"/> class.
        /// </summary>
        public FlowDocumentDefinition()
        {
        }

        /// <summary>
        /// Gets or sets the paragraph.
        /// </summary>
        /// <value>The paragraph.</value>
        [XmlElement("Paragraph", typeof(ParagraphDefinition), Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object[] Paragraph
        {
            get { return items; }
            set { items = value; }
        }

        /// <summary>
        /// Gets or sets the text alignment.
        /// </summary>
        /// <value>The text alignment.</value>
        [XmlAttribute("TextAlignment")]
        public TextAlignments TextAlignment
        {
            get { return textAlignment; }
            set
            {
                textAlignment = value;
                // Sets the flag in the inherited DrawingStyleState even when the assigned value
                // equals the default Left.
                DrawingStyleState |= StyleState.TextAlignmentsSet;
            }
        }

        /// <summary>
        /// Gets or sets the FlowDocumentListDefinition.
        /// </summary>
        /// <value>The FlowDocumentListDefinition.</value>
        [XmlElement("List", Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public FlowDocumentListDefinition List
        {
            get { return flowDocumentList; }
            set { flowDocumentList = value; }
        }

        /// <summary>
        /// Gets or sets the string field for page padding.
        /// </summary>
        /// <value>pagePaddingField.</value>
        [XmlAttribute("PagePadding")]
        [DefaultValue("5")]
        public string PagePaddingField
        {
            get { return paddingString; }
            set 
            { 
                paddingString = value;
                // Only the Top side of the parsed padding is used; when Top parses to 0 the
                // previous value is kept, so text giving Top 8 yields 8 on every side, while text
                // giving 0 leaves the padding unchanged.
                Padding pedding = PaddingUtil.PaddingFromString(paddingString);
                if (pedding.Top != 0)
                    pagePaddingField = pedding.Top;
            }
        }

        [XmlIgnore]
        [Browsable(false)]
        public Padding PagePadding
        {
            // Builds a uniform padding from the single stored value; the setter keeps only Top and
            // does not update the PagePaddingField text.
            get { return new Padding(pagePaddingField); }
            set { pagePaddingField = value.Top; }
        }

        /// <summary>
        /// Gets the drawing list.
        /// </summary>
        /// <value>The drawing list.</value>
        [XmlIgnore]
        [Browsable(false)]
        public IList DrawingList
        {
            get { return drawingList; }
        }

        /// <summary>
        /// Gets the number of text lines.
        /// </summary>
        /// <value>The number of text lines.</value>
        [XmlIgnore]
        [Browsable(false)]
        public int LinesCount
        {
            // The frame always reports exactly one text line.
            get { return 1; }
        }

        /// <summary>
        /// Gets or sets the drawing bounds.
        /// </summary>
        /// <value>The drawing bounds.</value>
        [XmlIgnore]
        [Browsable(false)]
        public Rectangle DrawingBounds
        {
            get { return drawingBounds; }
            set { drawingBounds = value; }
        }

        /// <summary>
        /// Gets or sets the item bounds.
        /// </summary>
        /// <value>The item bounds.</value>
        [XmlIgnore]
        [Browsable(false)]
        public Rectangle ItemBounds
        {
            get { return itemBounds; }
            set { itemBounds = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="FlowDocumentDefinition"/> is visible.
        /// </summary>
        /// <value><c>true</c> if visible; otherwise, <c>false</c>.</value>
        [XmlIgnore]
        [Browsable(false)]
        public bool Visible
        {
            get { return visible; }
            set { visible = value; }
        }

        /// <summary>
        /// Performs the layout.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        public Size PerformLayout(Rectangle bounds)
        {
            // When the padding is wider than the bounds, an empty size is returned and no child
            // receives new bounds.
            if (pagePaddingField > bounds.Width)
            {
                return System.Drawing.Size.Empty;
            }
            Rectangle clientRect = bounds;

            // A negative inflate shrinks every side by the padding, e.g. bounds (0,0,200,100) with
            // padding 5 become (5,5,190,90).
            clientRect.Inflate(-pagePaddingField, -pagePaddingField);

            // Running y coordinate, not a height; it starts at the top of the padded area and
            // grows by each child's height.
            int height = clientRect.Top;

            if (items != null)
            {
                foreach (object item in items)
                {
                    IDrawingContext drawable = item as IDrawingContext;
                    if ((drawable != null) && drawable.Visible)
                    {
                        Size drawableSize = drawable.PerformLayout(clientRect);

                        //Update the drawingbound.
                        drawable.DrawingBounds = new Rectangle(new Point(clientRect.Left, height), drawableSize);
                        // ItemBounds spans the full client width, while DrawingBounds uses only
                        // the width the child reported.
                        drawable.ItemBounds = new Rectangle(new Point(clientRect.Left, height), new Size(clientRect.Width, drawableSize.Height));
                        height += drawable.DrawingBounds.Height;
                    }
                }
            }
            Size listSize = Size.Empty;
            if (flowDocumentList != null)
            {
                // The list starts at the y coordinate after the last paragraph and receives a
                // rectangle of zero height, so it must size itself.
                listSize = flowDocumentList.PerformLayout(new Rectangle(clientRect.Left, height, clientRect.Width, 0));
            }

            // Subtracting bounds.Top turns the y coordinate into an extent, then bottom padding
            // and list height are added; with top 0, padding 5 and paragraphs 20 and 30 high,
            // height ends at 55, giving 60 plus the list height.
            return new Size(bounds.Width, height - bounds.Top + pagePaddingField + listSize.Height);
        }

        /// <summary>
        /// Gets the preferred size.
        /// </summary>
        /// <param name="proposedSize">Size of the proposed.</param>
        public Size GetPreferedSize(Size proposedSize)
        {
            if (pagePaddingField > proposedSize.Width)
            {
                return System.Drawing.Size.Empty;
            }
            // Only one padding is subtracted from the width passed to the children, although two
            // are added back in the returned width.
            proposedSize.Width -= pagePaddingField;
            Size size = new Size(proposedSize.Width, 0);

            int maxWidth = 0;
            int maxHeight = 0;
            int paragraphCount = 0;
            int totalWidth = 0;
            bool isOnelinesCount = true;

            if (items != null)
            {
                foreach (object item in items)
                {
                    IDrawingContext drawable = item as IDrawingContext;
                    if ((drawable != null) && drawable.Visible)
                    {
                        Size drawableSize = drawable.GetPreferedSize(size);
                        maxWidth = Math.Max(maxWidth, drawableSize.Width);
                        maxHeight += drawableSize.Height;
                        paragraphCount ++;
                        totalWidth += drawableSize.Width;

                        // One child with more than one line switches the width rule from widest
                        // child to a blended estimate.
                        if (drawable.LinesCount !=1)
                            isOnelinesCount = false;
                    }
                }
                
                if (paragraphCount != 0)
                {
                    if (!isOnelinesCount)
                    {
                        // The average is taken by integer division before weighting, e.g. widths
                        // 100 and 150 with 300 available give 250/2=125, then 125*0.4 + 300*0.6 =
                        // 230.
                        totalWidth = (int) (totalWidth / paragraphCount * 0.4f + proposedSize.Width * 0.6f);
                    }
                    else
                    {
                        // When every visible child is a single line, the widest child sets the
                        // width.
                        totalWidth = maxWidth;
                    }
                }
            }
            // The list is measured with the same width reduced by a single padding.
            Size listPreferSize = (flowDocumentList != null)? flowDocumentList.GetPreferedSize(proposedSize): Size.Empty;
            // Paragraph heights and the list height are summed. Top and bottom padding are
            // included in the height, as in the width.
            return new Size(Math.Max(totalWidth, listPreferSize.Width) + 2 * pagePaddingField, maxHeight + listPreferSize.Height + 2 * pagePaddingField);
        }

        /// <summary>
        /// Draws the item.
        /// </summary>
        /// <param name="e">The <see cref="System.Windows.Forms.PaintEventArgs"/> instance containing the event data.</param>
        public void DrawItem(PaintEventArgs e)
        {
            // Children are painted in array order and the list last; this method does not check
            // the frame's own Visible flag.
            if (items != null)
            {
                foreach (object item in items)
                {
                    IDrawingContext drawable = item as IDrawingContext;
                    if ((drawable != null) && drawable.Visible)
                    {
                        drawable.DrawItem(e);
                    }
                }
            }

            if (flowDocumentList != null)
            {
                flowDocumentList.DrawItem(e);
            }
        }

        /// <summary>
        /// Updates the drawing style.
        /// </summary>
        /// <param name="parent">The parent.</param>
        /// <param name="drawContext">The draw context.</param>
        public override void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
            // Base style is updated first, then each child and the list receive this frame as
            // their parent style.
            base.UpdateDrawingStyle(parent, drawContext);
            if (items != null)
            {
                // Every item, visible or not, is cast directly, so an entry that is not
                // IDrawingStyleBase throws InvalidCastException.
                foreach (object item in items)
                {
                    ((IDrawingStyleBase)item).UpdateDrawingStyle(this, drawContext);
                }
            }
            if (flowDocumentList != null)
            {
                flowDocumentList.UpdateDrawingStyle(this, drawContext);
            }
        }

        /// <summary>
        /// Gets the hyperlinks.
        /// </summary>
        public override void GetHyperlinks(System.Collections.IList array)
        {
            // A hidden frame adds nothing; otherwise every item, visible or not, and then the list
            // append their hyperlinks to the caller's list.
            if ((items != null) && visible)
            {
                foreach (object item in items)
                {
                    ((IDrawingStyleBase)item).GetHyperlinks(array);
                }
            }
            if ((flowDocumentList != null) && visible)
            {
                flowDocumentList.GetHyperlinks(array);
            }
        }

        /// <summary>
        /// Checks only direct items that are HyperlinkDefinition instances, by exact Name equality
        /// with the == operator, without looking inside paragraphs.
        /// </summary>
        public bool ContainsHyperlink(string linkName)
        {
            //Search in Hyperlink list
            if (items != null)
            {
                foreach (object item in items)
                {
                    HyperlinkDefinition hl = item as HyperlinkDefinition;
                    if (hl != null)
                    {
                        if (hl.Name == linkName)
                        {
                            return true;
                        }
                    }
                }
            }

            if (flowDocumentList != null)
            {
                // If no direct item matches, the list's answer is returned; with no list the
                // result is false.
                return flowDocumentList.ContainsHyperlink(linkName);
            }

            return false;
        }
    }
}

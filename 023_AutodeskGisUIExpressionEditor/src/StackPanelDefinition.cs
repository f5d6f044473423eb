/*
 * A vertical stack. Measuring, layout, painting and hyperlink collection each walk the items in
 * order, and the first three skip items that are hidden or do not implement IDrawingContext.
 * ProgressivePanelDefinition calls GetPreferedSize to choose a width and then PerformLayout with
 * that size. PerformLayout places the items top to bottom below an 8-unit gap and records each
 * item's bounds, which DrawItems uses.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Represents a vertical stack of items
    /// </summary>
    [XmlType("StackPanel")]
    public class StackPanelDefinition
    {
        private object[] items;

        public StackPanelDefinition()
        {
        }


        /// <summary>
        /// Gets or sets a value of Items property
        /// </summary>
        [XmlElement("FlowDocumentScrollViewer", typeof(FlowDocumentScrollViewerDefinition), Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Image", typeof(ImageBlockDefinition), Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("TextBlock", typeof(TextBlockDefinition), Form=System.Xml.Schema.XmlSchemaForm.Unqualified),
         XmlElement("Canvas", typeof(CanvasBlockDefinition), Form=System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public object[] Items
        {
            set { items = value; }
            get { return items; }
        }

        /// <summary>
        /// The height is the sum of the visible item heights and the width starts as the widest
        /// item. If any item has other than one line, the width becomes 40% of the integer mean of
        /// the non-zero widths plus 60% of the proposed width; a mean of 200 with 320 proposed
        /// gives 80+192=272. With no items, or none having a width, the result is empty.
        /// </summary>
        public Size GetPreferedSize(Size proposedSize)
        {
            Size avaliableSpace = new Size(proposedSize.Width, 0);
            
            int maxWidth = 0, heightSum = 0;
            int itemWithCount = 0, itemPosibleWidthSum = 0;
            bool AllItemsAreLinear = true;

            if (items == null)
                return Size.Empty;

            //try to distribute equelly all items width
            foreach (object item in items)
            {
                IDrawingContext layoutItem = item as IDrawingContext;
                if (layoutItem == null || !layoutItem.Visible)
                    continue;
                
                Size size = layoutItem.GetPreferedSize(avaliableSpace);
                maxWidth = Math.Max(maxWidth, size.Width);
                heightSum += size.Height;
                //only items with a width take part in the width distribution
                if(size.Width != 0)
                {
                    itemWithCount +=1;
                    itemPosibleWidthSum += size.Width;
                }
                
                if (layoutItem.LinesCount != 1)
                    AllItemsAreLinear = false;
            }

            if (itemWithCount == 0)
                return Size.Empty;
            
            if (AllItemsAreLinear == false)
                maxWidth = (int)((itemPosibleWidthSum / itemWithCount) * 0.4f + proposedSize.Width * 0.6f);

            // A shape wider or taller than 5 to 1 is pulled toward a square by averaging width and
            // height; for example, width 300 and height 40 (ratio 7.5) become width 170.
            if ((maxWidth != 0 && (float) maxWidth/(float)heightSum > 5) ||
                (maxWidth != 0 && ((float) heightSum/(float)maxWidth) > 5))
            {
                maxWidth = (int)((maxWidth + heightSum)/ 2.0f);
            }
            
            return new Size(maxWidth, heightSum);
        }

        //performView layout
        public Size PerformLayout(Size size)
        {
            Size avaliableSpace = new Size(size.Width, 0);
            const int gapSum = 8;
            // The running height starts 8 units below the top, and the stack keeps the full width
            // it was given.
            int currentHeight = gapSum ;//space from popup top bound

            if (items == null)
                return Size.Empty;

            foreach (object item in items)
            {
                IDrawingContext drawingItem = item as IDrawingContext;
                if (drawingItem == null || !drawingItem.Visible)
                    continue;

                // Each item lays itself out in a rectangle of the stack's width, starting at the
                // current height with height 0, and returns the size it needs.
                Size bounds = drawingItem.PerformLayout(new Rectangle(new Point(0, currentHeight), avaliableSpace));
                drawingItem.DrawingBounds = new Rectangle(new Point(0, currentHeight), bounds);
                // DrawingBounds keeps the item's own width while ItemBounds spans the whole stack
                // width. The height advances by the drawn height, and hidden items were skipped,
                // so they take no space.
                drawingItem.ItemBounds = new Rectangle(new Point(0, currentHeight), new Size(size.Width,bounds.Height));
                currentHeight += drawingItem.DrawingBounds.Height;
            }
            
            //stack width is already adjusted
            return new Size(size.Width, currentHeight);
        }

        // Draws items
        public  void DrawItems(PaintEventArgs e)
        {
            // Paints only visible items, using the bounds from the last PerformLayout.
            if (items == null)
                return;

            foreach(object item in items)
            {
                IDrawingContext layoutItem = item as IDrawingContext;
                if (layoutItem  != null && layoutItem.Visible)
                    layoutItem.DrawItem(e);
            }
        }

        // Performs search of hyperlinks
        public void GetHyperlinks(IList array)
        {
            // Collects from every item, hidden ones included, and appends to the caller's list in
            // item order.
            if (items != null)
                foreach (IDrawingStyleBase item in items)
                    item.GetHyperlinks(array);
        }
    }
}

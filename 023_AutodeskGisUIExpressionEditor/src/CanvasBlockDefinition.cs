/*
 * A fixed-height filled band in the expression editor's drawing tree, configured from XML
 * attributes. The string setters for Background, Height and Margin parse their text once into the
 * private backColor, height and margin fields. Layout and drawing then read only those parsed
 * fields. PerformLayout and GetPreferedSize both report a height equal to the rounded-up height
 * plus the top and bottom margins, and DrawItem fills a rectangle inside ItemBounds using the same
 * values. The band holds no child items, links or hot areas.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Graphical element of type Canvas
    /// </summary>
    [XmlType("Canvas")]
    public class CanvasBlockDefinition : IDrawingContext, IDrawingStyleBase
    {
        #region Constructors
        // -----------
        // Constructor
        // -----------
        public CanvasBlockDefinition()
        {
        }
        #endregion

        #region XML Mapped Elements
        // ------------------
        // XML-Mapped Element
        // ------------------

        // XmlAttribute
        [XmlAttribute("Background")]
        public string Background
        {
            get
            {
                return background;
            }
            set
            {
                background = value;
                // If FromHtml cannot convert the value it throws, and the exception is swallowed.
                // backColor then keeps whatever it held before, which at first is the field
                // initializer's default, while background still stores the raw text.
                try
                {
                    this.backColor = System.Drawing.ColorTranslator.FromHtml(value);
                }
                catch (System.Exception)
                {

                }
            }
        }

        [XmlAttribute("Height")]
        [DefaultValue("1")]
        public string Height
        {
            get
            {
                return heightField;
            }
            set
            {
                heightField = value;
                // Only digits and a decimal point are accepted, read with the invariant culture,
                // so "2.5" gives 2.5 in any locale. A sign, an exponent, whitespace or other text
                // makes TryParse fail, and TryParse then sets height to 0.
                double.TryParse(value, System.Globalization.NumberStyles.AllowDecimalPoint,
                    System.Globalization.NumberFormatInfo.InvariantInfo, out this.height);
            }
        }

        [XmlAttribute("Margin")]
        [DefaultValue("")]
        public string MarginField
        {
            get
            {
                return marginString;
            }
            set
            {
                marginString = value;
                // The Padding is derived again on every assignment, which keeps the string and the
                // parsed margin in step. Setting the Margin property directly does not update
                // marginString.
                margin = PaddingUtil.PaddingFromString(marginString);
            }
        }
        #endregion

        #region XML Ignored Elements
        // ------------------
        // XML-Ignored Elements
        // ------------------
        #region IDrawingContent interface
        // =================================

        [Browsable(false)]
        [XmlIgnore]
        public Padding Margin
        {
            get
            {
                return margin;
            }
            set
            {
                margin = value;
            }
        }

        // Implement IDrawingContext
        [Browsable(false)]
        [XmlIgnore]
        public System.Collections.IList DrawingList
        {
            get
            {
                // Returning null marks the canvas as a leaf with no nested drawing items.
                return null;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Rectangle DrawingBounds
        {
            get
            {
                return drawingBounds;
            }
            set
            {
                drawingBounds = value;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Rectangle ItemBounds
        {
            get
            {
                return itemBounds;
            }
            set
            {
                itemBounds = value;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public int LinesCount
        {
            get
            {
                // A canvas always counts as exactly one line.
                return 1;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool Visible
        {
            get
            {
                return visible;
            }
            set
            {
                visible = value;
            }
        }
        #endregion

        #endregion

        #region Protected Methods
        // Implement IDrawingContext

        /// <summary>
        /// At this point we know for sure the bounds completely so we can layout 
        /// correctly, Padding is evaluated at this step
        /// </summary>
        /// <param name="bounds"></param>
        /// <returns></returns>
        public Size PerformLayout(Rectangle bounds)
        {
            // Reserve padding width and height
            return new Size(bounds.Size.Width, 
                (int)System.Math.Ceiling(this.height) + this.margin.Top + this.margin.Bottom);
        }

        // Implement IDrawingContext
        public Size GetPreferedSize(System.Drawing.Size constrainingSize)
        {
            // A width of 0 asks for no horizontal space; the full width is taken only when
            // PerformLayout receives real bounds. For example, height 2.5 with margins Top 3 and
            // Bottom 4 gives ceil(2.5) + 3 + 4 = 3 + 3 + 4 = 10.
            return new Size(0, 
                (int)System.Math.Ceiling(this.height) + this.margin.Top + this.margin.Bottom);
        }

        // Implement IDrawingContext
        public void DrawItem(PaintEventArgs e)
        {
            // The fill is inset inside ItemBounds by the left and top margins and narrowed by both
            // side margins. Its height is the unrounded height, so with height 2.5 the fill is 2.5
            // pixels tall while layout reserved 3. The bottom margin is left unpainted.
            var rect = new RectangleF(itemBounds.Left + this.margin.Left,
                itemBounds.Top + this.margin.Top, itemBounds.Width - this.margin.Left - this.margin.Right,
                (float)this.height);
            // The brush is taken from a temporary Pen in backColor, and the using block disposes
            // the pen after the single fill.
            using (var backColor = new Pen(this.backColor))
                e.Graphics.FillRectangle(backColor.Brush, rect);
        }

        //Implement IDrawingStyleBase
        public virtual void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
        }

        /// <summary>
        /// Get all the links defined (like hyperlinks and buttons)
        /// </summary>
        /// <param name="array"></param>
        public virtual void GetHyperlinks(System.Collections.IList array)
        {
        }

        /// <summary>
        /// Returns true if one of the contained hyperlinks has the given name
        /// </summary>
        /// <param name="linkName"></param>
        /// <returns></returns>
        public bool ContainsHyperlink(string linkName)
        {
            // A canvas contains no hyperlinks, so a lookup by name always fails here.
            return false;
        }

        /// <summary>
        /// Called to see if we repond to the point if we are inside of an active area
        /// </summary>
        /// <param name="point">relative location</param>
        /// <returns>true if it is a hot area</returns>
        public virtual bool IsPointInHotArea(Point point)
        {
            // No part of a canvas reacts to the pointer, so hit tests always fail.
            return false;
        }
        #endregion

        #region Private Variables
        // --------------------
        // XML-Serializeable Properties
        // --------------------
        private string background = string.Empty;
        private string heightField = string.Empty;
        private string marginString = string.Empty;
        /// <summary>
        /// Starts at 1, so a canvas with no Height attribute still lays out one pixel tall;
        /// heightField stays empty in that case.
        /// </summary>
        private double height = 1;

        // --------------------
        // XML-Ignored Properties
        // --------------------
        private System.Drawing.Color backColor = System.Drawing.ColorTranslator.FromHtml("#FF69696B");
        /// <summary>
        /// An empty margin means no inset until MarginField or Margin is set.
        /// </summary>
        private Padding margin = Padding.Empty;
        private Rectangle drawingBounds = Rectangle.Empty;
        private Rectangle itemBounds = Rectangle.Empty;
        private bool visible = true;
        #endregion
    }
}

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace Autodesk.Gis.UI.ExpressionEditor
{
    /// <summary>
    /// Represents a paragraph element; recieves it's content from the items that
    /// are contained in this paragraph element.
    /// </summary>
    [XmlType("Paragraph")]
    public class ParagraphDefinition : DrawingStyle, IDrawingContext, IDrawingTextStyle
    {
        #region Constructors
        // -----------
        // Constructor
        // -----------
        public ParagraphDefinition() : base () { }
        /// <summary>
        /// Builds a paragraph with a given wrapping mode; the parameterless constructor keeps the
        /// default of Wrap.
        /// </summary>
        public ParagraphDefinition(TextWrappings textWrapping)
        {
            this.textWrapping = textWrapping;
        }
        #endregion

        #region Public Methods
        // ---------------
        // Public Methods
        // ---------------

        public void ConvertToHyperlink(string linkUrl)
        {
            // Moves every current item under one new hyperlink named by the URL, so the paragraph
            // ends up with exactly one item, the hyperlink, and the old items keep their order
            // inside it.
            HyperlinkDefinition hyperLink = new HyperlinkDefinition();
            hyperLink.Name = linkUrl;
            hyperLink.Items = items;
            items = new object[1];
            items[0] = hyperLink;
        }
        #endregion

        #region Properties
        #region XMLMapped

        // --------------
        // XMLMapped Properties
        // --------------

        [XmlElement("RowText", typeof(TextAreaDefinition), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("Bold", typeof(BoldDefinition), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("Italic", typeof(ItalicDefinition), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("Underline", typeof(UnderlineDefinition), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("Hyperlink", typeof(HyperlinkDefinition), Form = XmlSchemaForm.Unqualified)]
        [XmlElement("Image", typeof(ImageBlockDefinition), Form = XmlSchemaForm.Unqualified)]
        public object[] Items
        {
            get
            {
                return items;
            }
            set
            {
                this.items = value;
            }
        }

        [XmlAttribute("Name")]
        [DefaultValue("")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                this.name = value;
            }
        }

        [XmlAttribute("Padding")]
        [DefaultValue("")]
        public string PaddingField
        {
            get
            {
                return paddingString;
            }
            set
            {
                // The raw string is kept so serialization writes back what was read, while the
                // parsed Padding is what layout uses.
                paddingString = value;
                padding = PaddingUtil.PaddingFromString(paddingString);
            }
        }

        [XmlAttribute("TextAlignment")]
        [DefaultValue(TextAlignments.Left)]
        public TextAlignments TextAlignment
        {
            get
            {
                return textAlignment;
            }
            set
            {
                // Setting the alignment marks it as explicitly set, which stops UpdateDrawingStyle
                // from replacing it with the parent's alignment.
                textAlignment = value;
                this.DrawingStyleState |= StyleState.TextAlignmentsSet;
            }
        }
        #endregion

        #region XML-Ignored

        // ------------------
        // XML-Ignored Properties
        // ------------------

        [XmlIgnore]
        public TextWrappings TextWrapping
        {
            get
            {
                return textWrapping;
            }
            set
            {
                textWrapping = value;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public Padding Padding
        {
            get
            {
                return padding;
            }
            set
            {
                padding = value;
            }
        }

        // IDrawingContext Interface 

        [Browsable(false)]
        [XmlIgnore]
        public IList DrawingList
        {
            get
            {
                return drawingList;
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
                // Counts the line widths recorded by the last layout pass, so it is only
                // meaningful after GetPreferedSize or PerformLayout has run.
                return widthLinesList.Count;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public bool Visible
        {
            get
            {
                return this.visible;
            }
            set
            {
                this.visible = value;
            }
        }
        #endregion
        #endregion

        #region Protected Methods
        // -----------------
        // Protected Methods
        // -----------------

        // IDrawingStyleBase Interface 

        // Need to map my object hierarchy to the interface UpdateDrawingStyle
        // passes the current IDrawingStyle and the IDrawingContext frame
        public override void UpdateDrawingStyle(IDrawingStyle parent, IDrawingContext drawContext)
        {
            // The drawing list is rebuilt on every style pass; without clearing it, each layout
            // would append the child items again and draw them twice.
            drawingList.Clear();

            base.UpdateDrawingStyle(parent, drawContext);

            // text alignment is context sensitive thus can not fit into base mixin
            // mixin base pass on parent style
            var parentTextStyle = parent as IDrawingTextStyle;

            // Alignment is inherited only when this paragraph left it unset and the parent set it
            // explicitly; an explicit value here always wins.
            if (parentTextStyle != null)
                // text alignment is the only property that has a context dependent meaning
                // from parent, it is inherit from parent block
                if (((this.DrawingStyleState & StyleState.TextAlignmentsSet) != StyleState.TextAlignmentsSet) &&
                    ((parent.DrawingStyleState & StyleState.TextAlignmentsSet) == StyleState.TextAlignmentsSet))
                {
                    this.TextAlignment = parentTextStyle.TextAlignment;
                }

            // Each child adds its drawable pieces to drawContext.DrawingList, so the order of
            // items sets the order of drawing and layout.
            if (items != null)
                foreach (IDrawingStyleBase item in items)
                    item.UpdateDrawingStyle(this, drawContext);
        }
        #endregion

        #region IDrawingContext methods

        // IDrawingContext Interface 

        public void DrawItem(PaintEventArgs e)
        {
            foreach (object obj in drawingList)
            {
                // Text regions are drawn from the pieces cached by the last layout with saveBounds
                // set; a region with no cached pieces is skipped.
                if (obj is ITextRegion)
                {
                    var region = obj as ITextRegion;

                    // Skip this text block if empty
                    if (region.Text.Length == 0)
                        continue;

                    IList cachedDrawItems = region.CachedDrawItems;
                    if (cachedDrawItems.Count == 0)
                        continue;

                    // Fill a rectangle in the text's backcolor only if
                    // the color is set differently than transparent

                    var brush = (region.BackColor != Color.Transparent) ?
                       new Pen(region.BackColor) : null;

                    foreach (CachedDrawItem item in cachedDrawItems)
                    {
                        Rectangle targetBounds = new Rectangle(item.Bounds.Location, item.Bounds.Size);
                        // Cached bounds are relative to the paragraph, so the paragraph's current
                        // location is added at draw time and the same layout stays valid if the
                        // paragraph moves.
                        item.Offset = drawingBounds.Location;
                        targetBounds.Offset(item.Offset);
                        if (brush != null)
                            e.Graphics.FillRectangle(brush.Brush, targetBounds);

                        var flags = TextFormatFlags.Bottom | TextFormatFlags.ExpandTabs |
                            TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl;
                        // A length of -1 marks a piece that runs to the end of the region's text.
                        var text = (item.Length != -1) ?
                            region.Text.Substring(item.StartPos, item.Length) :
                            region.Text.Substring(item.StartPos);
                        TextRenderer.DrawText(e.Graphics, text, region.Font,
                            targetBounds, region.ForeColor, region.BackColor, flags);
                    }
                    if (brush != null) brush.Dispose();
                }
                else if (obj is ImageBlockDefinition)
                {
                    var imageDefinition = obj as ImageBlockDefinition;
                    // The image is drawn at the paragraph's top but keeps its own left and size;
                    // the original ItemBounds are restored afterwards so the temporary change does
                    // not carry into later layouts.
                    var itemBounds = imageDefinition.ItemBounds;
                    // For images we fit them on the row itself and for this reason we update
                    // its ItemBounds
                    imageDefinition.ItemBounds = new Rectangle(
                        new Point(itemBounds.Left, drawingBounds.Top), itemBounds.Size);
                    imageDefinition.DrawItem(e);
                    imageDefinition.ItemBounds = itemBounds;
                }
            }
        }

        /// <summary>
        /// Called to determine the size this paragraph takes up given 
        /// the specified constraining size.
        /// </summary>
        /// <param name="constrainingSize"></param>
        /// <returns></returns>
        public Size GetPreferedSize(Size constrainingSize)
        {
            return GetPreferedSizeInternal(constrainingSize, false);
        }

        /// <summary>
        /// Same measurement as GetPreferedSize, but it also stores the per-piece bounds that
        /// DrawItem relies on.
        /// </summary>
        public Size PerformLayout(Rectangle bounds)
        {
            // here we know the bounds, we want to cache the size of the
            // drawing items inside so I need to clear the previously
            // calculated bounds and recalculate again
            return this.GetPreferedSizeInternal(bounds.Size, true);
        }

        /// <summary>
        /// Measures the paragraph and, when saveBounds is true, caches where each text piece goes.
        /// An empty constrainingSize returns the one-line width without any wrapping, and a width
        /// of zero means no wrapping limit.
        /// </summary>
        public Size GetPreferedSizeInternal(Size constrainingSize, bool saveBounds)
        {
            // Line widths and styles are recomputed from scratch, so a repeated call gives the
            // same result as the first.
            widthLinesList.Clear();
            // We need to apply the mixin classes to all the subelements
            this.UpdateDrawingStyle(null, this);

            Size newSize = new Size(0, 0);
            int maxHeight = 0;
            int top;
            int left;
            HeightProvider lineHeightProvider;
            bool addAllToNewLine;

            // Set enough room to layout all the text
            // after this loop, newSize will contain the width of all
            // text on one line.
            foreach (object obj in drawingList)
            {
                var region = obj as ITextRegion;
                if (region != null)
                {
                    newSize.Width += region.Size.Width;
                    maxHeight = Math.Max(maxHeight, region.Size.Height);
                }
                else
                {
                    var imageDefinition = obj as ImageBlockDefinition;
                    if (imageDefinition != null)
                    {
                        Size prefSize = imageDefinition.GetPreferedSize(constrainingSize);
                        newSize.Width += prefSize.Width;
                        continue;
                    }
                }
            }

            // With no constraint only the natural one-line width is reported; the height stays
            // zero here and no padding is added.
            if (constrainingSize.IsEmpty)
                return newSize;

            top = this.padding.Top;                                 // top accumulates vertical position
            left = this.padding.Left;                               // left accumulates horizontal position
            lineHeightProvider = null;
            addAllToNewLine = false;

            // Handle wrapping
            if (constrainingSize.Width != 0 && newSize.Width > constrainingSize.Width)
            {
                int maxLineWidth = 0;
                // All pieces on one line share the same HeightProvider, so each piece's drawn
                // height follows the tallest piece on that line.
                lineHeightProvider = new HeightProvider();
                foreach (object obj in drawingList)
                {
                    var region = obj as ITextRegion;
                    if (region == null) // only text is laid out while wrapping
                        continue;
                    region.CachedDrawItems.Clear();
                    // Once a region could not be placed, every later region is left with no cached
                    // pieces and is not drawn.
                    if (addAllToNewLine)
                        continue;

                    if (region.Size.Width + left <= constrainingSize.Width)
                    {
                        // The piece of drawing item fits on the current line
                        lineHeightProvider.Height = region.Size.Height;
                        if (saveBounds)
                            region.CachedDrawItems.Add(new CachedDrawItem(0, -1,
                                new Rectangle(left, top, region.Size.Width, 0))
                            { HeightProvider = lineHeightProvider });
                        left += region.Size.Width;
                        continue;
                    }

                    //
                    // Text does not fit in current line,
                    // We need to split the text according to the space left
                    //
                    string text = region.Text;
                    int startPos = 0;
                    bool regionDone = false;

                    // Break the text into char

                    while (true)
                    {
                        Size boundsSize, partialSize;
                        int charactersFitted = 0;

                        // ignore space characters occurring at the beginning of a wrap line.
                        if (left == this.padding.Left && text[0] == ' ')
                        {
                            int length = text.Length;
                            text = text.TrimStart(new char[] { ' ' });
                            startPos += (length - text.Length);
                            if (text.Length == 0)
                            {
                                regionDone = true;
                                break;
                            }
                        }

                        // The room left on the current line is the constraint width minus the
                        // position reached so far; for example, 200 - 150 gives 50 pixels.
                        boundsSize = new Size(constrainingSize.Width - left, region.Size.Height);
                        partialSize = HelperFunctions.GetSizeTextFitsIn(text, region.Font,
                            boundsSize, ref charactersFitted);             // width of the text that fits 

                        // If a word doesn't fit on an empty line we still must fit it somehow so we begin
                        // to truncate characters until we get a part that fits
                        if (partialSize.IsEmpty && left == this.padding.Left)
                            partialSize = HelperFunctions.GetSizeTextForcedFitsIn(text, region.Font,
                                boundsSize, ref charactersFitted);

                        if (partialSize.IsEmpty == false)
                        {
                            startPos += charactersFitted;
                            if (charactersFitted == text.Length)
                            {
                                lineHeightProvider.Height = partialSize.Height;

                                if (saveBounds)
                                    region.CachedDrawItems.Add(new CachedDrawItem(
                                        region.Text.Length - charactersFitted, -1,
                                        new Rectangle(left, top, partialSize.Width, 0))
                                    {
                                        HeightProvider = lineHeightProvider
                                    });

                                left += partialSize.Width;
                                // Reaching the constraint width closes the line at once, so the
                                // next region begins at the left padding on a fresh line.
                                if (left >= constrainingSize.Width)
                                {
                                    // The line is full just start another one
                                    widthLinesList.Add(left);
                                    maxLineWidth = Math.Max(maxLineWidth, left);

                                    left = this.padding.Left;
                                    top += lineHeightProvider.Height;
                                    maxHeight += lineHeightProvider.Height;
                                    // Need to start it on a new line now
                                    lineHeightProvider = new HeightProvider();
                                }
                                regionDone = true;
                                break;
                            }
                            var location = new Point(left, top);

                            lineHeightProvider.Height = partialSize.Height;
                            // Adjust extent
                            maxLineWidth = Math.Max(maxLineWidth, left + partialSize.Width);
                            widthLinesList.Add(left + partialSize.Width);
                            // the rest does not fit below constrainingSize.Width, need to start a new line
                            left = this.padding.Left;
                            top += lineHeightProvider.Height;
                            maxHeight += lineHeightProvider.Height;

                            if (saveBounds)
                                region.CachedDrawItems.Add(new CachedDrawItem(startPos - charactersFitted,
                                    charactersFitted, new Rectangle(location, new Size(partialSize.Width, 0)))
                                { HeightProvider = lineHeightProvider });

                            // The next line starts with at least this region's full height, so a
                            // shorter tail piece does not shrink it.
                            lineHeightProvider = new HeightProvider(region.Size.Height);
                            text = charactersFitted < text.Length ? text.Substring(charactersFitted) : "";

                            // The region has been fully measured
                            if (text.Length == 0)
                            {
                                lineHeightProvider = new HeightProvider();
                                regionDone = true;
                                break;
                            }
                        }
                        else
                        {
                            // The text itself doesn't even fit on a new line
                            if (left == this.padding.Left)
                                break;

                            // start another line
                            widthLinesList.Add(left);
                            maxLineWidth = Math.Max(maxLineWidth, left);

                            left = this.padding.Left;
                            top += lineHeightProvider.Height;
                            maxHeight += lineHeightProvider.Height;

                            lineHeightProvider = new HeightProvider();
                        }
                    }

                    if (!regionDone)
                    {
                        if (region.CachedDrawItems.Count != 0)
                            widthLinesList.Add(left);
                        newSize = Size.Empty;                           // ignore left over  
                        addAllToNewLine = true;                         // Add everything else on a new line
                    }

                    lineHeightProvider.Height = region.Size.Height;
                }

                // The last, partly filled line is recorded so LinesCount includes it.
                widthLinesList.Add(left);
                maxLineWidth = Math.Max(maxLineWidth, left);

                newSize.Width = maxLineWidth;
                newSize.Height = maxHeight;
            }
            else
            {
                if (saveBounds)
                {
                    lineHeightProvider = new HeightProvider();
                    // Need to save a line height for each item so I can draw them correctly
                    foreach (object obj in drawingList)
                    {
                        var region = obj as ITextRegion;
                        if (region != null)
                        {
                            region.CachedDrawItems.Clear();
                            lineHeightProvider.Height = region.Size.Height;
                            region.CachedDrawItems.Add(new CachedDrawItem(0, -1,
                                new Rectangle(left, top, region.Size.Width, 0))
                            { HeightProvider = lineHeightProvider });

                            left += region.Size.Width;
                            continue;
                        }

                        // Images get a real layout only on this path; while wrapping, images are
                        // skipped and only text is placed.
                        var imageBlockDefinition = obj as ImageBlockDefinition;
                        if (imageBlockDefinition != null)
                        {
                            Size prefSize = imageBlockDefinition.GetPreferedSize(constrainingSize);
                            Size actualSize = imageBlockDefinition.PerformLayout(new Rectangle(
                                new Point(left, top), prefSize));
                            imageBlockDefinition.DrawingBounds = new Rectangle(new Point(left, top), actualSize);
                            imageBlockDefinition.ItemBounds = imageBlockDefinition.DrawingBounds;
                            left += prefSize.Width;
                        }
                    }
                }

                // With no wrapping the paragraph is a single line whose width is the whole content
                // width.
                widthLinesList.Add(newSize.Width);

                // Tranfer in height the line maximum height
                newSize.Height = maxHeight;
            }

            // If there is any height left let's left it as padding
            newSize.Height += this.padding.Top + this.padding.Bottom;

            return newSize;
        }

        /// <summary>
        /// Get all the links defined (like hyperlinks and buttons)
        /// </summary>
        /// <param name="array"></param>
        public override void GetHyperlinks(IList array)
        {
            // A hidden paragraph reports no links, so hidden content cannot be activated.
            if (items != null && visible)
                foreach (IDrawingStyleBase item in items)
                    item.GetHyperlinks(array);
        }

        /// <summary>
        /// Returns true if one of the contained hyperlinks has the given name
        /// </summary>
        /// <param name="linkName"></param>
        /// <returns></returns>
        public bool ContainsHyperlink(string linkName)
        {
            // Only hyperlinks that are direct items are checked; links nested inside Bold or
            // Italic items are not found.
            if (items != null)
                foreach (object item in items)
                {
                    HyperlinkDefinition link = item as HyperlinkDefinition;
                    if (link != null)
                        if (link.Name == linkName)
                            return true;
                }
            return false;
        }
        #endregion

        #region Private Variables

        // ---------------
        // Private Variables
        // ---------------

        // XML-Ignored
        private IList drawingList = new ArrayList();
        private Rectangle drawingBounds = Rectangle.Empty;
        private Rectangle itemBounds = Rectangle.Empty;
        private ArrayList widthLinesList = new ArrayList();

        // XML-Mapped properties
        private object[] items;
        private string name = string.Empty;
        private string paddingString = string.Empty;
        private Padding padding = Padding.Empty;
        private TextAlignments textAlignment = TextAlignments.Left;

        private bool visible = true;
        private TextWrappings textWrapping = TextWrappings.Wrap;
        #endregion
    }
}

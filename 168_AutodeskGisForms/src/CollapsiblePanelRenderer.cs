/*
 * Paints the header of a collapsible panel and hit-tests points against it, through one shared
 * renderer instance. Render takes the panel size, the sizes of the toggle, help and edit/preview
 * bitmaps, and a mode that picks the left-side bitmap. It fills the header background and may add
 * a vertical rule down the left of an expanded panel. It then draws the left bitmap, the clipped
 * title and the help bitmap. Render and CheckRegion place things with the same helpers and padding
 * constants. The top padding is a field that Render sets from the mode, and HeaderHeight and
 * CheckRegion read whatever value the last Render left there.
 */
namespace Autodesk.Gis.Forms
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class CollapsiblePanelRenderer
    {
        /// <summary>
        /// Chooses what Render draws at the left of the header: nothing, the plus/minus toggle, or
        /// the edit or preview bitmap. Preview also switches to the larger top padding.
        /// </summary>
        public enum LeftSideBitmap { None, Toggle, Edit, Preview };
        // Region constants
        public const int REGION_NONE = 0;
        public const int REGION_TOGGLE = 1;
        public const int REGION_HELP = 2;
        public const int REGION_TITLE = 3;

        /// <summary>
        /// Selects which preloaded bitmap RenderButton draws; each member maps to one bitmap field.
        /// </summary>
        public enum ButtonType
        {
            Plus,
            Minus,
            Help,
            Edit,
            Preview
        };

        // Positioning
        private const int HEADER_PADDING_LEFT = 2;
        private const int HEADER_PADDING_RIGHT = 2;
        private const int HEADER_PADDING_TOP = 1;
        private const int HEADER_PADDING_BOTTOM = 1;
        private const int HEADER_PADDING_SPACING = 4;
        private const int HEADER_PADDING_RULE_TOP = 0;
        private const int HEADER_PADDING_RULE_BOTTOM = 5;
        /// <summary>
        /// Used instead of HEADER_PADDING_TOP when the left bitmap is Preview, which makes that
        /// header 3 pixels taller.
        /// </summary>
        private const int HEADER_PADDING_PREVIEW_TOP = 4;

        /// <summary>
        /// Top padding read by HeaderHeight and by every position helper. Render overwrites it on
        /// each call, and one instance serves all callers, so HeaderHeight and CheckRegion see the
        /// value from the most recent Render.
        /// </summary>
        private int currHeaderTopPadding = HEADER_PADDING_TOP;
        /// <summary>
        /// The five button bitmaps are loaded once from resources embedded with this type and kept
        /// for the life of the shared instance.
        /// </summary>
        private Bitmap plusBitmap = new Bitmap(typeof(CollapsiblePanelRenderer), "images.expand_pane.gif");
        private Bitmap minusBitmap = new Bitmap(typeof(CollapsiblePanelRenderer), "images.collapse_pane.gif");
        private Bitmap helpBitmap = new Bitmap(typeof(CollapsiblePanelRenderer), "images.help.gif");
        private Bitmap editBitmap = new Bitmap(typeof(CollapsiblePanelRenderer), "images.edit_mode.gif");
        private Bitmap previewBitmap = new Bitmap(typeof(CollapsiblePanelRenderer), "images.preview_mode.gif");
        private Font titleFontNormal;
        private Font titleFontMajorHeading;
        /// <summary>
        /// Left-aligned format that cuts titles too long for their rectangle and ends them with an
        /// ellipsis.
        /// </summary>
        private StringFormat titleFormat;

        /// <summary>
        /// Single shared renderer, created when the type is first used and returned by Instance.
        /// </summary>
        static CollapsiblePanelRenderer instance = new CollapsiblePanelRenderer();
        internal CollapsiblePanelRenderer()
        {
            this.titleFontNormal = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.titleFontMajorHeading = new Font("Tahoma", 10F, FontStyle.Bold);

            this.titleFormat = new StringFormat();
            this.titleFormat.Alignment = StringAlignment.Near;
            this.titleFormat.Trimming = StringTrimming.EllipsisCharacter;
        }
        public static CollapsiblePanelRenderer Instance
        {
            get
            {
                return instance;
            }
        }
        /// <summary>
        /// Padded header height, for example toggle 9x9 and help 16x16 with top padding 1 give 16 +
        /// 1 + 1 = 18.
        /// </summary>
        public int HeaderHeight(System.Drawing.Size toggleSize, Size helpSize)
        {
            return this.MaxHeight(toggleSize, helpSize) + this.currHeaderTopPadding + HEADER_PADDING_BOTTOM;
        }
        /// <summary>
        /// Right edge of the vertical rule, which depends only on toggleSize.Width. For width 9 the
        /// rule starts at 2 + 4 - 1 = 5 and is 4 wide, so this returns 9.
        /// </summary>
        public int LeftSidebarWidth(System.Drawing.Size toggleSize, int width, int height, int headerHeight)
        {
            System.Drawing.Rectangle r = this.RulePosition(toggleSize, width, height, headerHeight);
            return r.Left + r.Width;
        }
        /// <summary>
        /// Tests a point in panel coordinates. The toggle is tested first, so it wins where its
        /// rectangle overlaps the title, and the help area counts only when helpSize is not empty.
        /// Rectangles are built from toggleSize as passed and from the padding the last Render
        /// left.
        /// </summary>
        public int CheckRegion(int x, int y, int width, Size toggleSize, Size helpSize)
        {
            // Holds only the taller bitmap height, which the helpers take as maxHeight; it is not
            // the padded header height.
            int headerHeight = this.MaxHeight(toggleSize, helpSize);

            if (this.TogglePosition(toggleSize, headerHeight).Contains(x, y))
            {
                return REGION_TOGGLE;
            }
            if (!helpSize.IsEmpty)
            {
                if (this.HelpPosition(width, helpSize, headerHeight).Contains(x, y))
                {
                    return REGION_HELP;
                }
            }
            if (this.TitlePosition(toggleSize, helpSize, headerHeight, width).Contains(x, y))
            {
                return REGION_TITLE;
            }
            return REGION_NONE;
        }
        public void Render(Graphics g, String title, bool collapsed, bool checkValue, bool verticalRule, Size toggleSize, Size helpSize, Size editPreviewSize, bool helpDepressed, int height, int width, Color titleBarColor, Color titleBarTextColor, LeftSideBitmap leftSideBitmap, bool fancy)
        {
            // Nothing is drawn into a zero-sized panel.
            if (width == 0 || height == 0)
            {
                return;
            }
            // Must be set before any position is computed, because every helper below reads it.
            this.currHeaderTopPadding = leftSideBitmap == LeftSideBitmap.Preview ? HEADER_PADDING_PREVIEW_TOP : HEADER_PADDING_TOP;
            // In edit/preview mode the edit/preview bitmap, not the toggle, is compared with the
            // help height.
            int maxHeight = (leftSideBitmap == LeftSideBitmap.Edit || leftSideBitmap == LeftSideBitmap.Preview) ?
                this.MaxHeight(editPreviewSize, helpSize) : this.MaxHeight(toggleSize, helpSize);


            // compute header height
            int headerHeight = maxHeight + this.currHeaderTopPadding + HEADER_PADDING_BOTTOM;

            // draw panel header
            DrawHeaderBackground(new Rectangle(0, 0, width, headerHeight), g, titleBarColor, fancy);

            // If not collapsed draw a rule down left display area
            if (!collapsed & verticalRule)
            {
                // The rule is two pixels wide and runs down from the header bottom. It ends in a
                // two-pixel-thick foot pointing right, and it is placed from toggleSize in every
                // mode.
                System.Drawing.Pen pen = new System.Drawing.Pen(titleBarColor);
                System.Drawing.Rectangle r = this.RulePosition(toggleSize, width, height, headerHeight);

                g.DrawLine(pen, r.Left, r.Top, r.Left, r.Bottom - 1);
                g.DrawLine(pen, r.Left + 1, r.Top, r.Left + 1, r.Bottom - 1);
                g.DrawLine(pen, r.Left + 1, r.Bottom - 0, r.Left + 5, r.Bottom - 0);
                g.DrawLine(pen, r.Left + 1, r.Bottom - 1, r.Left + 5, r.Bottom - 1);

                pen.Dispose();
            }

            // Draw toggle or edit/preview button
            if (leftSideBitmap == LeftSideBitmap.Toggle)
            {
                // Plus is shown while collapsed and minus while expanded. The bitmap is centred
                // vertically within maxHeight below the top padding.
                System.Drawing.Rectangle checkBoxArea = this.TogglePosition(toggleSize, maxHeight);
                ButtonType bitmap = collapsed ? CollapsiblePanelRenderer.ButtonType.Plus : CollapsiblePanelRenderer.ButtonType.Minus;

                CollapsiblePanelRenderer.Instance.RenderButton(
                    g, bitmap, new System.Drawing.Rectangle(0, 0, toggleSize.Width, toggleSize.Height),
                    new Point(checkBoxArea.X, checkBoxArea.Y),
                    true, // enabled 
                    false, // highlighted
                    false, // pressed
                    false);
            }
            else if (leftSideBitmap == LeftSideBitmap.Edit || leftSideBitmap == LeftSideBitmap.Preview)
            {
                // Positioned with the same centring as the toggle, using the edit/preview size.
                System.Drawing.Rectangle checkBoxArea = this.TogglePosition(editPreviewSize, maxHeight);
                ButtonType bitmap = leftSideBitmap == LeftSideBitmap.Edit ?
                    CollapsiblePanelRenderer.ButtonType.Edit : CollapsiblePanelRenderer.ButtonType.Preview;

                CollapsiblePanelRenderer.Instance.RenderButton(
                    g, bitmap, new System.Drawing.Rectangle(0, 0, editPreviewSize.Width, editPreviewSize.Height),
                    new Point(checkBoxArea.X, checkBoxArea.Y),
                    true, // enabled 
                    false, // highlighted
                    false, // pressed
                    false);
            }

            // Draw title
            System.Drawing.Color titleBarColorToUse = System.Drawing.SystemColors.ActiveCaptionText;
            System.Drawing.Font titleFont = titleFontNormal;

            // From here toggleSize only shapes the title rectangle: its width sets where the title
            // starts, and its height sets the title height and centring. Edit and Preview also
            // switch to the 10-point font and the caller's text color; the other modes keep
            // ActiveCaptionText.
            switch (leftSideBitmap)
            {
                case LeftSideBitmap.Toggle:
                    {
                        toggleSize = new Size(toggleSize.Width, toggleSize.Height);
                        break;
                    }
                case LeftSideBitmap.Edit:
                case LeftSideBitmap.Preview:
                    {
                        toggleSize = new Size(editPreviewSize.Width, editPreviewSize.Height);
                        titleFont = titleFontMajorHeading;
                        titleBarColorToUse = titleBarTextColor;
                        break;
                    }
                case LeftSideBitmap.None:
                default:
                    {
                        // With no left bitmap the width is zeroed, so the title starts just after
                        // the left padding and spacing.
                        toggleSize = new Size(0, toggleSize.Height);
                        break;
                    }
            }
            // Example: toggle 9x9, help 16x16, maxHeight 16, width 200 and top padding 1 give a
            // title at x 15, y 4, width 163, height 9.
            System.Drawing.RectangleF titleRect = this.TitlePosition(toggleSize, helpSize, maxHeight, width);
            System.Drawing.SolidBrush forebrush = new SolidBrush(titleBarColorToUse);
            g.DrawString(title, titleFont, forebrush, titleRect, this.titleFormat);
            forebrush.Dispose();

            // Draw help button
            System.Drawing.Rectangle helpArea = this.ButtonPosition(helpSize, maxHeight, width);
            // The help bitmap is drawn whatever helpSize is, and helpSize only sets its
            // right-aligned position. CheckRegion, by contrast, skips the help area when helpSize
            // is empty.
            CollapsiblePanelRenderer.Instance.RenderButton
                (g, CollapsiblePanelRenderer.ButtonType.Help,
                new System.Drawing.Rectangle(0, 0, helpSize.Width, helpSize.Height),
                new Point(helpArea.X, helpArea.Y),
                true, // enabled
                false, // highlighted
                false, // pressed
                false);
        }

        /// <summary>
        /// Fills a shape whose corners are cut diagonally by one or two pixels, reaching x + Width
        /// and y + Height. When fancy is set, the same shape is filled again with a gradient.
        /// </summary>
        public static void DrawHeaderBackground(Rectangle headerRectangle, Graphics g, Color titleBarColor,
                                  bool fancy)
        {
            Brush headerBrush = new SolidBrush(titleBarColor);
            // Draw header base 
            System.Drawing.Drawing2D.GraphicsPath path = new System.Drawing.Drawing2D.GraphicsPath();
            path.AddLine(headerRectangle.X + 1, headerRectangle.Y,
                   headerRectangle.X + headerRectangle.Width - 1, headerRectangle.Y);
            path.AddLine(headerRectangle.X + headerRectangle.Width, headerRectangle.Y + 1,
                  headerRectangle.X + headerRectangle.Width, headerRectangle.Y + headerRectangle.Height - 2);
            path.AddLine(headerRectangle.X + headerRectangle.Width - 2, headerRectangle.Y + headerRectangle.Height,
                    headerRectangle.X + 1, headerRectangle.Y + headerRectangle.Height);
            path.AddLine(headerRectangle.X, headerRectangle.Y + headerRectangle.Height - 2,
                   headerRectangle.X, headerRectangle.Y + 1);
            path.CloseFigure();
            g.FillPath(headerBrush, path);

            if (fancy)
            {
                // The gradient rectangle is stretched upward by Height / 1.25, so the header shows
                // only its lower part. For height 18, h is 14 and the gradient spans 32 pixels
                // from y - 14. The header top is then already 14/32 of the way from titleBarColor
                // toward ActiveCaption.
                int h = (int)(headerRectangle.Height / 1.25);
                BrushIt(new Rectangle(headerRectangle.X, headerRectangle.Y - h, headerRectangle.Width, headerRectangle.Height + h), g, titleBarColor, path);
            }
            path.Dispose();
            headerBrush.Dispose();
        }
        private static void BrushIt(Rectangle rect, Graphics g, Color color,
                 GraphicsPath outerPath)
        {
            // A LinearGradientBrush cannot be built on an empty rectangle, so a zero size returns
            // without drawing.
            if (rect.Width == 0 || rect.Height == 0)
            {
                return;
            }
            System.Drawing.Drawing2D.GraphicsPath path =
                new System.Drawing.Drawing2D.GraphicsPath();
            path.AddRectangle(rect);
            System.Drawing.Drawing2D.LinearGradientBrush bb =
                new System.Drawing.Drawing2D.LinearGradientBrush(
                rect, color, System.Drawing.SystemColors.ActiveCaption,
                System.Drawing.Drawing2D.LinearGradientMode.Vertical);
            // The gradient is clipped to the header shape passed in, not to the larger gradient
            // rectangle.
            g.FillPath(bb, outerPath);
            path.Dispose();
            bb.Dispose();
        }
        private int MaxHeight(System.Drawing.Size toggleSize, Size helpSize)
        {
            return helpSize.Height > toggleSize.Height ? helpSize.Height : toggleSize.Height;
        }
        private Rectangle TogglePosition(System.Drawing.Size toggleSize, int maxHeight)
        {
            // Left-aligned and centred in maxHeight below the top padding. Integer division rounds
            // down, so heights 16 and 9 give an offset of 3.
            return new Rectangle(new System.Drawing.Point(
                HEADER_PADDING_LEFT, this.currHeaderTopPadding + (maxHeight - toggleSize.Height) / 2),
                new Size(toggleSize.Width, toggleSize.Height));
        }
        private Rectangle HelpPosition(int width, System.Drawing.Size helpSize, int maxHeight)
        {
            // Right-aligned inside HEADER_PADDING_RIGHT: width 200 and help width 16 give x 182.
            // ButtonPosition computes the same rectangle.
            return new Rectangle(new System.Drawing.Point(
                width - helpSize.Width - HEADER_PADDING_RIGHT,
                this.currHeaderTopPadding + (maxHeight - helpSize.Height) / 2),
                new Size(helpSize.Width, helpSize.Height));
        }
        private RectangleF TitlePosition(Size toggleSize, Size helpSize, int maxHeight, int width)
        {
            // Starts after the left bitmap and spacing and takes the width left up to the help
            // area, keeping a 4-pixel gap before help when there is one.
            return new RectangleF(new Point(
                HEADER_PADDING_LEFT + HEADER_PADDING_SPACING + toggleSize.Width,
                this.currHeaderTopPadding + (maxHeight - toggleSize.Height) / 2),
                new SizeF(width - HEADER_PADDING_LEFT - HEADER_PADDING_RIGHT - 4 - toggleSize.Width - (helpSize.IsEmpty ? 0 : (4 + helpSize.Width)),
                toggleSize.Height));

        }
        private Rectangle ButtonPosition(Size buttonSize, int maxHeight, int width)
        {
            return new Rectangle(new System.Drawing.Point(
                width - HEADER_PADDING_RIGHT - buttonSize.Width,
                this.currHeaderTopPadding + (maxHeight - buttonSize.Height) / 2),
                new Size(buttonSize.Width, buttonSize.Height));
        }
        private System.Drawing.Rectangle RulePosition(Size toggleSize, int width, int height, int headerHeight)
        {
            // Centred under the left bitmap, from the header bottom to HEADER_PADDING_RULE_BOTTOM
            // above the panel bottom. Toggle width 9, height 100 and header 18 give x 5, width 4,
            // height 77.
            return new System.Drawing.Rectangle(new System.Drawing.Point(
                HEADER_PADDING_LEFT + toggleSize.Width / 2 - 1,
                headerHeight),
                new System.Drawing.Size(toggleSize.Width / 2, height - headerHeight - HEADER_PADDING_RULE_BOTTOM));
        }
        /// <summary>
        /// Maps the button type to its preloaded bitmap and draws it with its top-left corner at
        /// checkLoc. A value outside the five members leaves the bitmap null, and DrawImage rejects
        /// a null image.
        /// </summary>
        public void RenderButton(System.Drawing.Graphics gr, ButtonType buttonType, System.Drawing.Rectangle rect,
                                        System.Drawing.Point checkLoc, bool enabled, bool highlighted,
                                        bool pressed, bool focused)
        {

            System.Drawing.Bitmap workingLocalBitmap = null;
            switch (buttonType)
            {
                case ButtonType.Plus:
                    workingLocalBitmap = plusBitmap;
                    break;
                case ButtonType.Minus:
                    workingLocalBitmap = minusBitmap;
                    break;
                case ButtonType.Help:
                    workingLocalBitmap = helpBitmap;
                    break;
                case ButtonType.Edit:
                    workingLocalBitmap = editBitmap;
                    break;
                case ButtonType.Preview:
                    workingLocalBitmap = previewBitmap;
                    break;
            }

            gr.DrawImage(workingLocalBitmap, checkLoc);
        }
    }
}

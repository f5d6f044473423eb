/*
 * Draws a custom-painted button with a soft drop shadow, a white rounded face, an image centered
 * above word-wrapped text, and an orange shadow while the mouse is over it. Setting Text or Font
 * runs CalculateLayout, which measures the text into textSize and may grow the button's height.
 * The new Bounds fire OnSizeChanged, which rebuilds the clipping Region from the same rounded
 * shape that painting uses. The shared matrix shifts both the region and the painted paths by
 * shadowDistance, so painting and hit-testing agree on where the shape sits.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Autodesk.Gis.UI.ExpressionEditor.Controls
{
    internal class CustomButton : Button
    {
        /// <summary>
        /// Scaled by the DPI factor, so it is -7 at 100% scaling. The painting code and
        /// CalculateLayout use it as an offset, an inset and a layout margin.
        /// </summary>
        float shadowDistance = (float)(-7 * Autodesk.Gis.Map.HiPPI.HiDpi.GetDpiScalingValue());   //negative value to have shadow to the right and below

        /// <summary>
        /// Hover state toggled by the mouse enter and leave handlers; it picks between the two draw
        /// routines.
        /// </summary>
        bool selected = false;
        /// <summary>
        /// Translation by shadowDistance on both axes, set up once in the constructor and shared by
        /// the region and both draw routines until ReleaseResources disposes it.
        /// </summary>
        Matrix matrix = new Matrix();
        Image image;
        string text = ""; 
        /// <summary>
        /// Side length of the square image slot, for example 40 pixels at 100% scaling.
        /// </summary>
        int imageSize = (int)(40 * Autodesk.Gis.Map.HiPPI.HiDpi.GetDpiScalingValue());
        /// <summary>
        /// Measured size of the wrapped text. It stays Empty until Text or Font is set, and both
        /// draw routines use it to place the image and text.
        /// </summary>
        Size textSize = Size.Empty;

        public CustomButton()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, false);
            // The control paints everything itself, double-buffered, and repaints whenever it is
            // resized.
            SetStyle(ControlStyles.UserPaint |
               ControlStyles.AllPaintingInWmPaint |
               ControlStyles.ResizeRedraw |
               ControlStyles.OptimizedDoubleBuffer, true);
            matrix.Translate(shadowDistance, shadowDistance);

            this.TextAlign = ContentAlignment.MiddleCenter;
            this.ImageAlign = ContentAlignment.MiddleCenter;
            // Assigning base.Font skips the overridden Font setter, so this 15% enlargement does
            // not run CalculateLayout. A failure to create the font is ignored and the default
            // font is kept.
            try
            {
                base.Font = new Font(this.Font.Name, this.Font.Size * 1.15f, this.Font.Style, this.Font.Unit);
            }
            catch
            { }
        }

        /// <summary>
        /// Only stored. Setting it does not invalidate, so a new image shows on the next repaint.
        /// </summary>
        public Image Image
        {
            get { return image; }
            set { image = value; }
        }

        /// <summary>
        /// Declared without override, so code holding a Button or Control reference reaches the
        /// base Text and bypasses this layout pass; DrawText renders this property's value.
        /// </summary>
        public string Text
        {
            get { return text; }
            set 
            { 
                text = value;
                // Assigning Bounds can change the size, which triggers OnSizeChanged and rebuilds
                // the Region.
                this.Bounds = CalculateLayout(this.Bounds);
            }
        }

        public override Font Font
        {
            get { return base.Font; }
            set 
            { 
                base.Font = value;
                // A new font changes the text measurements, so the layout is recomputed just as it
                // is for Text.
                this.Bounds = CalculateLayout(this.Bounds);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                ReleaseResources();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Called from Dispose(true); after it runs, the shared matrix can no longer be used for
        /// drawing or region building.
        /// </summary>
        public void ReleaseResources()
        {
            matrix.Dispose();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // Uses 98% of the width and 95% of the height, the same rectangle DrawSelected starts
            // from. A 100x80 button gives a 98x76 shape shifted by (-7,-7) at 100% scaling.
            GraphicsPath path = HelperFunctions.GetDrawRegion(new RectangleF(0, 0, this.Width * 1.96f/2, this.Height * 1.9f/2), 2.8f);
            
            path.Transform(matrix);
            // The region clips both painting and mouse hit-testing to the rounded shape.
            this.Region = new Region(path);
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Invalidates only on a real state change, so repeated enter events do not cause extra
            // repaints.
            if (!selected)
            {
                selected = true;
                this.Invalidate();
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (selected)
            {
                selected = false;
                this.Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Both shadow colors use alpha 180, which keeps the shadow partly transparent.
            if (selected)
                DrawSelected(e, Color.FromArgb(180, Color.FromArgb(255,128,0)));
            else
                DrawNotSelected(e, Color.FromArgb(180, Color.DimGray));
        }

        void DrawSelected(PaintEventArgs e, Color shadow)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            RectangleF rect = new RectangleF(0, 0, this.Width * 1.96f / 2, this.Height * 1.9f / 2);

            // The shadow is the full rounded shape, shifted by the matrix to match the Region.
            using (GraphicsPath path = HelperFunctions.GetDrawRegion(rect, 2.8f))
            {   // draw shadow
                path.Transform(matrix);
                using (PathGradientBrush pgb = new PathGradientBrush(path))
                {
                    pgb.WrapMode = WrapMode.Clamp;
                    // For a PathGradientBrush, position 0 is the path boundary and 1 is its
                    // center. The shadow therefore fades to transparent over the outer 15% and is
                    // solid inside.
                    ColorBlend colorBlend = new ColorBlend(3);
                    colorBlend.Colors = new Color[] { Color.Transparent, shadow, shadow };
                    colorBlend.Positions = new float[] { 0f, .15f, 1f };
                    pgb.InterpolationColors = colorBlend;
                    e.Graphics.FillPath(pgb, path);
                }
            }

            // A negative inflate shrinks the face: the 98x76 rectangle becomes 84x62 at (7,7), so
            // the shadow shows around it.
            rect.Inflate(shadowDistance, shadowDistance);
            // Any exception while drawing the face, such as one from DrawImage, is swallowed,
            // leaving only the shadow painted.
            try
            {
                using (GraphicsPath path2 = HelperFunctions.GetDrawRegion(rect, 2.4f))
                {
                    path2.Transform(matrix);
                    // GetBounds applies the matrix again on top of the transformed path, so rcDest
                    // ends up roughly 7 pixels right of and below the face when the path fills its
                    // rectangle.
                    RectangleF bounds = path2.GetBounds(matrix);
                    Rectangle rcDest = new Rectangle((int)(-bounds.Left), (int)(-bounds.Top), (int)(bounds.Width), (int)(bounds.Height));
                    Rectangle rcDest2 = new Rectangle(0, 0, textSize.Width + imageSize, textSize.Height + imageSize + 5);
                    // Centers the image-plus-text block horizontally within the button's width.
                    rcDest2.X = (int)((rcDest.Width - rcDest2.Width) / 2f) + (int)((this.Bounds.Width - rcDest.Width) / 2f);
                    // At 100% scaling, rcDest.Top is 7 and 7 + 14 gives an image top of 21, the
                    // same value DrawNotSelected reaches.
                    rcDest2.Y = (int)(rcDest.Top - 2f * this.shadowDistance);
                    Rectangle imgBounds = new Rectangle(rcDest2.X + (int)(rcDest2.Width / 2.0) - (int)(imageSize / 2f), rcDest2.Y, imageSize, imageSize);
                    // The text sits 5 pixels below the image, matching the 5 added to rcDest2's
                    // height.
                    Rectangle txtBounds = new Rectangle(rcDest2.X + (int)(rcDest2.Width / 2.0) - (int)(textSize.Width / 2f), imgBounds.Top + imgBounds.Height + 5, textSize.Width, textSize.Height);
                    using (Pen p = new Pen(Color.White))
                    {
                        e.Graphics.FillPath(p.Brush, path2);
                        e.Graphics.DrawImage(this.Image, imgBounds.X, imgBounds.Y, imgBounds.Width, imgBounds.Height);
                        DrawText(e.Graphics, txtBounds);
                    }
                    using (Pen t = new Pen(Color.FromArgb(140, Color.DimGray), 1f))
                    {   //Draw border
                        e.Graphics.DrawPath(t, path2);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        void DrawNotSelected(PaintEventArgs e, Color shadow)
        {
            e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
            
            // The resting shape is slightly smaller (96% by 90%) and is not inset; its shadow is
            // drawn unshifted at the origin.
            RectangleF rect = new RectangleF(0, 0, .96f * this.Width, .9f * this.Height);

            try
            {   // draw shadow
                using (GraphicsPath path = HelperFunctions.GetDrawRegion(rect, 2.5f))
                {
                    using (PathGradientBrush pgb = new PathGradientBrush(path))
                    {
                        pgb.WrapMode = WrapMode.Clamp;
                        ColorBlend colorBlend = new ColorBlend(3);
                        colorBlend.Colors = new Color[] { Color.Transparent, shadow, shadow };
                        colorBlend.Positions = new float[] { 0f, .1f, 1f };
                        pgb.InterpolationColors = colorBlend;
                        e.Graphics.FillPath(pgb, path);
                    }

                    // The face is the shadow path shifted by shadowDistance, so the shadow peeks
                    // out on the opposite sides.
                    path.Transform(matrix);

                    RectangleF bounds = path.GetBounds(matrix);
                    Rectangle rcDest = new Rectangle((int)(-bounds.Left), (int)(-bounds.Top), (int)(bounds.Width), (int)(bounds.Height));
                    Rectangle rcDest2 = new Rectangle(0, 0, textSize.Width + imageSize, textSize.Height + imageSize + 5);
                    rcDest2.X = (int)((rcDest.Width - rcDest2.Width) / 2f) + (int)((this.Bounds.Width - rcDest.Width) / 2f);
                    // At 100% scaling, the doubly-shifted bounds give rcDest.Top 14, and 14 + 7
                    // puts the image top at 21, as in DrawSelected.
                    rcDest2.Y = (int)(rcDest.Top - 1f * this.shadowDistance);
                    Rectangle imgBounds = new Rectangle(rcDest2.X + (int)(rcDest2.Width / 2.0) - (int)(imageSize / 2f), rcDest2.Y, imageSize, imageSize);
                    Rectangle txtBounds = new Rectangle(rcDest2.X + (int)(rcDest2.Width / 2.0) - (int)(textSize.Width / 2f), imgBounds.Top + imgBounds.Height + 5, textSize.Width, textSize.Height);

                    using (Pen p = new Pen(Color.White))
                    {
                        e.Graphics.FillPath(p.Brush, path);
                        e.Graphics.DrawImage(this.Image, imgBounds.X, imgBounds.Y, imgBounds.Width, imgBounds.Height);
                        DrawText(e.Graphics, txtBounds);
                    }

                    using (Pen p2 = new Pen(Color.FromArgb(140, Color.DimGray), 1f))
                    {   //Draw border
                        e.Graphics.DrawPath(p2, path);
                    }
                }
            }
            catch (Exception)
            { }
        }

        void DrawText(Graphics g, Rectangle txtBounds)
        {
            // Masks of the three alignments on each side let any vertical variant select the
            // horizontal flag.
            const ContentAlignment anyRight = ContentAlignment.TopRight | ContentAlignment.MiddleRight | ContentAlignment.BottomRight;
            const ContentAlignment anyLeft = ContentAlignment.TopLeft | ContentAlignment.MiddleLeft | ContentAlignment.BottomLeft;

            TextFormatFlags flags = TextFormatFlags.WordBreak | TextFormatFlags.TextBoxControl;

            if ((this.TextAlign & anyRight) != 0)
                flags |= TextFormatFlags.Right;
            else if ((this.TextAlign & anyLeft) != 0)
                flags |= TextFormatFlags.Left;
            else
                flags |= TextFormatFlags.HorizontalCenter;

            if (this.RightToLeft == RightToLeft.Yes)
                flags |= TextFormatFlags.RightToLeft;

            // When mnemonics are off, ampersands are printed literally. Otherwise the underline is
            // hidden until keyboard cues are shown.
            if (!UseMnemonic)
                flags |= TextFormatFlags.NoPrefix;
            else if (!ShowKeyboardCues)
                flags |= TextFormatFlags.HidePrefix;

            TextRenderer.DrawText(g, Text, Font, txtBounds, ForeColor, flags);
        }

        private Rectangle CalculateLayout(Rectangle bounds)
        {
            // Reserves space for shadow margins and the image. Bounds of 120x100 at 100% scaling
            // give a 102x42 text area (120-17.5 and 100-17.5-40, truncated).
            Rectangle layoutRect = new Rectangle(0, 0, (int)(bounds.Width + 2.5f * this.shadowDistance), (int)(bounds.Height + 2.5f * this.shadowDistance - this.imageSize));

            string tmp = this.text;
            int written = 0;
            int curLineIndex = 0;

            Size sizeText = Size.Empty;

            do
            {   // Get Size of part of text that fits in a line.
                int available = 0;
                // available receives how many characters of tmp fit on one line. The line heights
                // are summed and the widest line is kept.
                Size sz = HelperFunctions.GetSizeTextFitsIn(tmp, this.Font, new Size(layoutRect.Width - curLineIndex, layoutRect.Height), ref available);
                // When nothing fits normally, a forced fit is tried so that a word too long for
                // the line still makes progress.
                if ((sz.IsEmpty) && (curLineIndex == 0))
                {
                    sz = HelperFunctions.GetSizeTextForcedFitsIn(tmp, this.Font, new Size(layoutRect.Width - curLineIndex, layoutRect.Height), ref available);
                }
                if (sz.IsEmpty)
                {   //error calculating size, exit the loop
                    break;
                }

                written += available;
                if (available == tmp.Length)
                {   // if wrote all the text
                    sizeText.Height += sz.Height;
                    if (sizeText.Width < sz.Width)
                        sizeText.Width = sz.Width;
                    break;
                }
                else
                {   //prepare next iteration
                    sizeText.Height += sz.Height;
                    if (sizeText.Width < sz.Width)
                        sizeText.Width = sz.Width;

                    // Drops the consumed characters so the next pass measures the rest as a new
                    // line.
                    tmp = (available < tmp.Length) ? tmp.Substring(available) : "";
                }
            } while (tmp.Length != 0);
            this.textSize = sizeText;

            // Only the height grows, by however much the text overflows its area; width is never
            // changed and a shorter text never shrinks the button.
            if (layoutRect.Height < sizeText.Height)
            {
                bounds.Height += sizeText.Height - layoutRect.Height;
            }

            return bounds;
        }
    }
}

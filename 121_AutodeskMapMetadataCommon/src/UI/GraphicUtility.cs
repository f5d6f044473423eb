/*
 * Static drawing helpers for double-chevron icons and coloured title bars. The offsets are set
 * once in the static constructor and scaled by the DPI value in high-DPI mode, so every call in
 * the process uses the same sizes. The title bar helpers fill the bounds, write the title in white
 * and place the matching icon near the right edge.
 */
using System;
using System.Drawing;

namespace Autodesk.Map.Metadata.Common.UI
{
    public class GraphicUtility
    {
        //size related define
        private static readonly int leftPointOffsetX;
        private static readonly int rightPointOffsetX;
        private static readonly int midPointOffsetX;
        private static readonly int bottomPointOffsetY;
        private static readonly int topPointOffsetY;
        private static readonly int offsetY;
        private static readonly int iconOffsetX;

        /// <summary>
        /// Readonly statics can still be assigned here, so the unscaled values are set first and
        /// then replaced with rounded scaled ones.
        /// </summary>
        static GraphicUtility()
        {
            leftPointOffsetX = 0; 
            rightPointOffsetX = 6; 
            midPointOffsetX = 3;
            bottomPointOffsetY = 0;
            topPointOffsetY = 3;
            offsetY = 4;
            iconOffsetX = 12;

            // modity the size when DpiScalinValue is bigger than 100%
            if (Gis.Map.HiPPI.HiDpi.IsHiPPIMode())
            {
                double ZoomScale = Gis.Map.HiPPI.HiDpi.GetDpiScalingValue();

                leftPointOffsetX = Convert.ToInt32(leftPointOffsetX*ZoomScale);
                rightPointOffsetX = Convert.ToInt32(rightPointOffsetX * ZoomScale);
                midPointOffsetX = Convert.ToInt32(midPointOffsetX * ZoomScale);
                bottomPointOffsetY = Convert.ToInt32(bottomPointOffsetY * ZoomScale);
                topPointOffsetY = Convert.ToInt32(topPointOffsetY * ZoomScale);
                offsetY = Convert.ToInt32(offsetY * ZoomScale);
                iconOffsetX = Convert.ToInt32(iconOffsetX * ZoomScale);
            }
        }

        /// <summary>
        /// Draws two upward chevrons, the second offsetY lower. At 96 DPI, starting from (100, 8),
        /// the lines run from (100, 11) to (103, 8) to (106, 11), then from (100, 15) to (103, 12)
        /// to (106, 15): an icon 6 by 7 pixels.
        /// </summary>
        public static void DrawCollapseIcon(Graphics g, Point start, Color foreColor)
        {
            Point topLeft = new Point(start.X, start.Y + topPointOffsetY);
            Point mid = new Point(start.X + midPointOffsetX, start.Y );
            Point topRight = new Point(start.X + rightPointOffsetX, start.Y + topPointOffsetY);
            using (Pen pen = new Pen(foreColor))
            {
                g.DrawLine(pen, topLeft, mid);
                g.DrawLine(pen, mid, topRight);

                

                // Point is a struct, so Offset moves only these local copies.
                topLeft.Offset(0, offsetY);
                mid.Offset(0, offsetY);
                topRight.Offset(0, offsetY);

                g.DrawLine(pen, topLeft, mid);
                g.DrawLine(pen, mid, topRight);

            }
        }

        /// <summary>
        /// Same as DrawCollapseIcon but with the tips pointing down: from (100, 8) the lines run
        /// (100, 8) to (103, 11) to (106, 8), then the same shape 4 px lower.
        /// </summary>
        public static void DrawExpandIcon(Graphics g, Point start, Color foreColor)
        {
            Point topLeft = new Point(start.X, start.Y);
            Point mid = new Point(start.X+midPointOffsetX, start.Y+topPointOffsetY);
            Point topRight = new Point(start.X + rightPointOffsetX, start.Y);
            using (Pen pen = new Pen(foreColor))
            {

                g.DrawLine(pen, topLeft, mid);
                g.DrawLine(pen, mid, topRight);

                topLeft.Offset(0, offsetY);
                mid.Offset(0, offsetY);
                topRight.Offset(0, offsetY);

                g.DrawLine(pen, topLeft, mid);
                g.DrawLine(pen, mid, topRight);
            }
        }

        public static void DrawCollapseTitleBar(Graphics g, Rectangle bounds, string title, Font textFont, bool bActive)
        {
            // Active bars use the system active-caption colour and inactive ones ControlDark.
            if (bActive == true)
            {
                using (Brush brush = new SolidBrush(SystemColors.ActiveCaption))
                {

                    g.FillRectangle(brush, bounds);
                }
            }
            else
            {
                using (Brush brush = new SolidBrush(SystemColors.ControlDark))
                {
                    g.FillRectangle(brush, bounds);

                }
            }

            // The 2 px text inset and the 3 px icon drop are fixed, while the icon's distance from
            // the right edge, iconOffsetX, is scaled: 12 px at 96 DPI.
            g.DrawString(title, textFont, Brushes.White, bounds.X + 2, bounds.Y + 2);
            DrawCollapseIcon(g, new Point(bounds.X + bounds.Width - iconOffsetX, bounds.Y + 3), Color.White);
        }

        /// <summary>
        /// Same as DrawCollapseTitleBar but shows the expand icon.
        /// </summary>
        public static void DrawExpandTitleBar(Graphics g, Rectangle bounds, string title, Font textFont, bool bActive)
        {    
            if(bActive==true)
            {
                using (Brush brush = new SolidBrush(SystemColors.ActiveCaption))
                {

                    g.FillRectangle(brush, bounds);
                }
            }
            else
            {
                using (Brush brush = new SolidBrush(SystemColors.ControlDark))
                {
                    g.FillRectangle(brush, bounds);

                }
            }

            g.DrawString(title, textFont, Brushes.White, bounds.X + 2, bounds.Y + 2);
            DrawExpandIcon(g, new Point(bounds.X + bounds.Width - iconOffsetX, bounds.Y + 3), Color.White);
        }
    }
}

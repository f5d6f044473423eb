using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Takeoff.Utilities.Controls;

namespace Autodesk.Takeoff.Core.Navigator.UI
{
    /// <summary>
    /// Used by main viewer to draw a colored bounding box of what the main viewer is currently looking at.  This shows
    /// all of the intermediate areas in the main viewer that are being passed through as the user pans and zooms.
    /// </summary>
    public class MarqueePanel : BasePanel
    {
        #region  // Attibutes and Properties
        private bool mIsMouseInFrame = false;
        private bool mIsMouseInResizeRegion = false;
        private Color mFrameColor;
        #endregion

        #region // Constructors
        public MarqueePanel()
        {
            // A transparent background lets the view under the panel show through inside the
            // frame.
            BackColor = Color.Transparent;
            mFrameColor = Color.Blue;
        }
        #endregion

        #region // Public Properties        
        public Color FrameColor
        {
            get { return mFrameColor; }
            set { mFrameColor = value; }
        }

        public bool IsMouseInFrame
        {
            get { return mIsMouseInFrame; }
        }

        public bool IsMouseInResizeRegion
        {
            get { return mIsMouseInResizeRegion; }
        }
        #endregion

        #region // Protected Methods
        /// <summary>
        /// Draws a thick frame made of 4 nested rectangles.
        /// </summary>
        /// <param name="g">The graphics to draw on.</param>
        protected override void Draw(Graphics g)
        {
            // Each rectangle is inset by 1 pixel and is 2 pixels smaller, so together they make a
            // 4-pixel border; for example, on a 100x80 panel the innermost one is 3,3 with size
            // 93x73.
            base.Draw(g);

            // Draw a thick frame to represent the overview (navigator) region.
            using (Pen pen = new Pen(mFrameColor))
            {
                g.DrawRectangle(pen, new Rectangle(0, 0, Width - 1, Height - 1));
                g.DrawRectangle(pen, new Rectangle(1, 1, Width - 3, Height - 3));// to create thicker line
                g.DrawRectangle(pen, new Rectangle(2, 2, Width - 5, Height - 5));
                g.DrawRectangle(pen, new Rectangle(3, 3, Width - 7, Height - 7));
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            // The bottom-right 4x4 square matches the frame thickness, so grabbing the corner of
            // the border counts as a resize.
            Rectangle resizeRegion = new Rectangle(Width - 4, Height - 4, 4, 4);

            // The two flags exclude each other, and the resize corner takes priority over the
            // frame.
            if (ClientRectangle.Contains(e.Location) && !resizeRegion.Contains(e.Location))
            {
                mIsMouseInFrame = true;
                mIsMouseInResizeRegion = false;
            }
            else if (resizeRegion.Contains(e.Location))
            {
                mIsMouseInResizeRegion = true;
                mIsMouseInFrame = false;
            }
            else
            {
                mIsMouseInFrame = false;
                mIsMouseInResizeRegion = false;
            }
        }

        /// <summary>
        /// Only the frame flag is cleared here; IsMouseInResizeRegion may stay true after the
        /// pointer leaves until the next mouse move.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            mIsMouseInFrame = false;
            base.OnMouseLeave(e);
        }
        #endregion
    }
}

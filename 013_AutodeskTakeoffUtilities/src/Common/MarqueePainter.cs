/*
 * Draws a flashing dashed frame (a marquee) inside given bounds on a control. A WinForms timer
 * ticking every 200 ms toggles mShiftToBlack and invalidates the control; DrawMarquee reads that
 * flag to swap its pen colours, so each repaint after a tick shows the other colour set. Setting
 * Draw starts or stops the timer, and stopping it also invalidates the control once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Autodesk.Takeoff.Utilities.Common
{
    using Color = System.Drawing.Color;
    /// <summary>
    /// Holds no Graphics of its own; whoever paints the control passes one to DrawMarquee.
    /// </summary>
    public class MarqueePainter
    {
        #region Constructor/Destructor
        public MarqueePainter(Control control)
        {
            // The timer is created disabled, so nothing flashes until Draw is set to true.
            this.InitData(control);
        }
        #endregion

        #region Public methods and properties

        /// <summary>
        /// Draws the marquee using the given graphics object, in the given bounds
        /// </summary>
        /// <param name="g">Graphics object used for drawing</param>
        /// <param name="bounds">Marquee bounds in physical coordinates</param>
        public void DrawMarquee(Graphics g, Rectangle bounds)
        {
            // A null Graphics is ignored rather than treated as an error.
            if (g == null)
                return;

            // Marquee drawn over the whole control
            Point topLeft = new Point(bounds.X, bounds.Y + 2);
            // Outer points sit 1 px inside the top and bottom edges, inner points 2 px, and the
            // right edge is at Width - 2 for both. For bounds (0,0,100,50), outer corners are
            // (0,1),(98,1),(98,49),(0,49) and inner ones (0,2),(98,2),(98,48),(0,48).
            Point topLeft2 = new Point(bounds.X, bounds.Y + 1);
            Point topRight = new Point(bounds.X + bounds.Width - 2, bounds.Y + 2);
            Point topRight2 = new Point(bounds.X + bounds.Width - 2, bounds.Y + 1);
            Point bottomLeft = new Point(bounds.X, bounds.Y + bounds.Height - 2);
            Point bottomLeft2 = new Point(bounds.X, bounds.Y + bounds.Height - 1);
            Point bottomRight = new Point(bounds.X + bounds.Width - 2, bounds.Y + bounds.Height - 2);
            Point bottomRight2 = new Point(bounds.X + bounds.Width - 2, bounds.Y + bounds.Height - 1);

            // When mShiftToBlack is true the white and grey pens become black and the 2 px solid
            // pen becomes white, so each tick inverts the frame.
            using (Pen whitePen = new Pen(mShiftToBlack ? Color.Black : Color.White))
            using (Pen greyPen = new Pen(mShiftToBlack ? Color.Black : Color.Gray))
            using (Pen blackPen = new Pen(mShiftToBlack ? Color.White : Color.Black, 2f))
            {
                whitePen.DashStyle = DashStyle.Custom;
                // Six on, six off; GDI+ dash lengths are in multiples of pen width, which is 1 px
                // here.
                whitePen.DashPattern = new float[] { 6.0f, 6.0f };
                greyPen.DashStyle = DashStyle.Custom;
                greyPen.DashPattern = new float[] { 6.0f, 6.0f };

                // darw solid line around the rectangle
                g.DrawLine(blackPen, topLeft2, topRight2);
                g.DrawLine(blackPen, topRight2, bottomRight2);
                g.DrawLine(blackPen, bottomRight2, bottomLeft2);
                g.DrawLine(blackPen, bottomLeft2, topLeft2);

                // draw scrolling line around the rectangle
                g.DrawLine(whitePen, topLeft, topRight);
                g.DrawLine(whitePen, topRight, bottomRight);
                g.DrawLine(whitePen, bottomRight, bottomLeft);
                g.DrawLine(whitePen, bottomLeft, topLeft);
  
                // Grey dashes follow the same outer path as the solid frame, while the white
                // dashes run 1 px further in.
                g.DrawLine(greyPen, topLeft2, topRight2);
                g.DrawLine(greyPen, topRight2, bottomRight2);
                g.DrawLine(greyPen, bottomRight2, bottomLeft2);
                g.DrawLine(greyPen, bottomLeft2, topLeft2);
            }
        }

        /// <summary>
        /// Gets or sets the draw flag
        /// </summary>
        public bool Draw
        {
            // Reports whether the timer is running.
            get { return mColorShiftTimer.Enabled; }
            set 
            {
                mColorShiftTimer.Enabled = value;

                // Only stopping invalidates here; after starting, the first repaint comes from the
                // first tick, 200 ms later.
                if (!value) 
                    mControl.Invalidate(); 
            }
        }
        #endregion
        #region Private methods

        /// <summary>
        /// Fires periodically, drives the marquee appearance
        /// </summary>
        private void mColorShiftTimer_Tick(object sender, EventArgs e)
        {
            // Toggle the color
            mShiftToBlack = !mShiftToBlack;

            // Forces a repaint so the toggled colours show.
            mControl.Invalidate();
        }

        /// <summary>
        /// Initializes the class member variables
        /// </summary>
        private void InitData(Control control)
        {
            // Keep the control
            mControl = control;

            // Create timer
            mColorShiftTimer = new System.Windows.Forms.Timer();
            // 200 ms gives five colour flips per second.
            mColorShiftTimer.Interval = 200;
            mColorShiftTimer.Tick += new EventHandler(mColorShiftTimer_Tick);
        }

        #endregion
        #region Private members
        /// <summary>
        /// Starts false, so the first frame uses the white, grey and black pen set.
        /// </summary>
        private bool mShiftToBlack;
        private System.Windows.Forms.Timer mColorShiftTimer;
        private Control mControl;
        #endregion

    }
}

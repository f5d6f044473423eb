/*
 * Draws a round previous/next button on a BasePanel. On each resize it clips itself to an ellipse
 * and caches a slightly inset outline rectangle. On each Draw it fills a hover or pressed
 * background, outlines the ellipse and fills a triangle pointing in the direction of State. The
 * mouse overrides track whether the pointer is inside and whether the left button is held, then
 * invalidate so Draw repaints with the new look. A disabled button draws its outline and triangle
 * in gray, with no highlight fill.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    public class NavigationButton : BasePanel
    {
        public NavigationButton()
            : this(NavigationState.Prev) { }
        
        public NavigationButton(NavigationState state)
        {
            mNavState = state;
            SizeChanged += new EventHandler(NavigationButton_SizeChanged);
        }
        public NavigationState State
        {
            get { return mNavState; }
            // Setting State does not invalidate, so the new triangle only appears on the next
            // repaint.
            set { mNavState = value; }
        }

        #region Protected Methods
        void NavigationButton_SizeChanged(object sender, EventArgs e)
        {
            SetRegion();
            // The rectangle is inset by one pixel on each side so the 1-pixel outline lies inside
            // the elliptical Region, which would otherwise clip its edges; until the first size
            // change this rectangle is empty.
            mRectangleEllipse = new System.Drawing.Rectangle(this.ClientRectangle.X + 1, this.ClientRectangle.Y + 1,
                                         this.ClientRectangle.Width - 2, this.ClientRectangle.Height - 2);
        }

        protected override void Draw(System.Drawing.Graphics g)
        {
            base.Draw(g);

            g.SmoothingMode = SmoothingMode.AntiAlias;
            if (this.Enabled)
            {
                // The fill is light blue while hovering without pressing, or while the left button
                // is still held after the pointer has left; when the button is pressed with the
                // pointer inside, the darker fill below is used instead.
                if ((mMouseEnter && !mLeftMouseButtonDown) || (!mMouseEnter && mLeftMouseButtonDown))
                {
                    DrawMouseEnterBkgrnd(g);
                }
                if (mMouseEnter && mLeftMouseButtonDown)
                {
                    DrawMouseDownBkgrnd(g);
                }
                g.DrawEllipse(Pens.Black, mRectangleEllipse);
                DrawNavTriangle(g, Brushes.Black);
            }
            else
            {
                DrawDisabledBkgrnd(g);
                g.DrawEllipse(Pens.Gray, mRectangleEllipse);
                DrawNavTriangle(g, Brushes.Gray);
            }
        }
        #endregion

        #region Private Methods
        private void DrawNavTriangle( Graphics g, Brush brush )
        {
            switch( mNavState )
            {
                case NavigationState.Next:
                    // Points are eighths of the width, using integer division; for a width of 32
                    // they are (12,12), (12,20) and (24,16) from the client origin, a triangle
                    // pointing right. The Y offsets are also computed from Width.
                    Point[] pointsNext = new Point[]{
                        new Point(ClientRectangle.X + (ClientRectangle.Width * 3 / 8),
                        ClientRectangle.Y + (ClientRectangle.Width * 3 / 8)),
                        new Point(ClientRectangle.X + (ClientRectangle.Width * 3 / 8),
                        ClientRectangle.Y + (ClientRectangle.Width * 5 / 8)),
                        new Point(ClientRectangle.X + (ClientRectangle.Width * 6 / 8),
                        ClientRectangle.Y + (ClientRectangle.Width * 4 / 8))
                    };// triangle points

                    g.FillPolygon( brush, pointsNext );
                    break;

                case NavigationState.Prev:
                    // Mirror of the Next case: for a width of 32 the points are (20,12), (20,20)
                    // and (8,16), a triangle pointing left.
                    Point[] pointsPrev = new Point[]{
                        new Point(ClientRectangle.X + (ClientRectangle.Width * 5 / 8),
                        ClientRectangle.Y + (ClientRectangle.Width * 3 / 8)),
                        new Point(ClientRectangle.X + (ClientRectangle.Width * 5 / 8),
                        ClientRectangle.Y + (ClientRectangle.Width * 5 / 8)),
                        new Point(ClientRectangle.X + (ClientRectangle.Width * 2 / 8),
                        ClientRectangle.Y + (ClientRectangle.Width * 4 / 8))
                    };// triangle points

                    g.FillPolygon( brush, pointsPrev );
                    break;
             }
        }

        private void DrawMouseDownBkgrnd(Graphics g)
        {
            //Draw Blue highlighted background for mouse button down
            g.FillRegion(Brushes.LightSkyBlue, this.Region);
        }

        private void DrawMouseEnterBkgrnd(Graphics g)
        {
            //Draw rounded icon background
            g.FillRegion(Brushes.LightBlue, this.Region);
        }

        private void DrawDisabledBkgrnd(Graphics g)
        {
            g.DrawEllipse(Pens.Gray, new Rectangle());
        }

        #region Methods to Set Buttons to be Circular
        private void SetRegion()
        {
            // Set the new border region for the button
            GraphicsPath path = new GraphicsPath();
            // The ellipse fills the whole client area, so Region clips both painting and mouse
            // hits to the circle.
            path.AddEllipse( new Rectangle(ClientRectangle.Location, ClientRectangle.Size) );
            this.Region = new Region(path);
        }
        #endregion

        #endregion

        #region Overridden Virtual Methods
        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter (e);
            mMouseEnter = true;

            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
 	        base.OnMouseLeave (e);
            // Only the hover flag is cleared; mLeftMouseButtonDown is kept, which gives the
            // light-blue dragged-out look handled in Draw.
            mMouseEnter = false;

            this.Invalidate();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
 	        base.OnMouseDown (e);

            // Only the left button counts as pressed; other buttons still trigger a repaint but
            // leave the state unchanged.
            if (e.Button == MouseButtons.Left)
                mLeftMouseButtonDown = true;

            this.Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
 	        base.OnMouseUp (e);
            
            if (e.Button == MouseButtons.Left)
                mLeftMouseButtonDown = false;

            this.Invalidate();
        }
        #endregion

        #region Member Variables
        private Rectangle mRectangleEllipse;
        private bool mLeftMouseButtonDown = false;
        private bool mMouseEnter = false;
        private NavigationState mNavState;
        #endregion
    }
}

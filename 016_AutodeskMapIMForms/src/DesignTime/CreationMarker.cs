/*
 * Draws a dashed rubber-band rectangle in screen coordinates while the left button is dragged over
 * a control, but only while IsActive is true. MouseDown records the press point, MouseMove resizes
 * the frame from that point to the cursor, and MouseUp erases it. DrawReversibleFrame inverts
 * pixels, so each frame is drawn a second time with the same rectangle to erase it, and mRect must
 * always hold the frame now on screen.
 */
using System;

namespace Autodesk.Map.IM.Forms.DesignTime
{

internal class CreationMarker
{
    /// <summary>
    /// The frame currently on screen, in screen coordinates; it must match what was last drawn for
    /// the next erase to work.
    /// </summary>
    private System.Drawing.Rectangle mRect = new System.Drawing.Rectangle();
    private bool mMouseDown = false;

    private System.Drawing.Point mOldLocation = new System.Drawing.Point();
    /// <summary>
    /// Press position in client coordinates, the fixed corner of the band.
    /// </summary>
    private int mMouseX;
    private int mMouseY;
    private System.Windows.Forms.Control mControl;
    private bool mIsActive = false;

    public CreationMarker(System.Windows.Forms.Control control)
    {
        mControl = control;
        mControl.MouseDown += MouseDown;
        mControl.MouseUp += MouseUp;
        mControl.MouseMove += MouseMove;
    }

    public bool IsActive
    {
        get
        {
            bool temp = mIsActive;
            return temp;
        }
        set
        {
            mIsActive = value;
        }
    }

    private void MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (mIsActive && e.Button == System.Windows.Forms.MouseButtons.Left) {

            mMouseDown = true;
            mMouseX = e.X;
            mMouseY = e.Y;

            // mMouseX and mMouseY were just set to e.X and e.Y, so this point is (0, 0), the
            // control's client origin, and the frame starts there with zero size.
            mRect.Location = mControl.PointToScreen(new System.Drawing.Point(e.X - mMouseX, e.Y - mMouseY));
            mOldLocation = mControl.PointToScreen(new System.Drawing.Point(e.X - mMouseX, e.Y - mMouseY));

            mRect.Width = 0;
            mRect.Height = 0;

            // Drawn once here; the next MouseMove or MouseUp draws the same rectangle again and so
            // removes it.
            System.Windows.Forms.ControlPaint.DrawReversibleFrame(mRect, System.Drawing.Color.DarkGray, System.Windows.Forms.FrameStyle.Dashed);
        }
    }

    private void MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (mIsActive && mMouseDown) {

            mMouseDown = false;
            // Drawing the last rectangle again erases it, leaving nothing on screen after release.
            System.Windows.Forms.ControlPaint.DrawReversibleFrame(mRect, System.Drawing.Color.DarkGray, System.Windows.Forms.FrameStyle.Dashed);
            mRect.Width = 0;
            mRect.Height = 0;
        }
    }

    private void MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
    {
        if (mIsActive && mMouseDown) {
            // Ignores moves of 2 pixels or less on both axes, so a plain click does not redraw the
            // frame.
            if (Math.Abs(mMouseX - e.X) > 2 | Math.Abs(mMouseY - e.Y) > 2) {
                int tmpX = e.X;
                int tmpY = e.Y;

                // The top-left corner is the smaller coordinate on each axis: press at (10, 10)
                // and move to (4, 20) gives corner (4, 10), width 6 and height 10.
                if (mMouseX < tmpX)
                    tmpX = mMouseX;
                if (mMouseY < tmpY)
                    tmpY = mMouseY;

                // Erase the old frame before changing mRect, then draw the new one.
                System.Windows.Forms.ControlPaint.DrawReversibleFrame(mRect, System.Drawing.Color.DarkGray, System.Windows.Forms.FrameStyle.Dashed);
                mRect.Location = mControl.PointToScreen(new System.Drawing.Point(tmpX, tmpY));
                mRect.Width = Math.Abs(mMouseX - e.X);
                mRect.Height = Math.Abs(mMouseY - e.Y);
                System.Windows.Forms.ControlPaint.DrawReversibleFrame(mRect, System.Drawing.Color.DarkGray, System.Windows.Forms.FrameStyle.Dashed);
            }
        }
    }
}
} // DesignTime

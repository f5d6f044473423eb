/*
 * Draws a straight line across a user control for a forms-library line. On each paint it reads the
 * owner's style, color and thickness and draws a vertical line, a horizontal line, or a two-tone
 * "3D" horizontal line through the middle of the control. Styles other than these three draw
 * nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.Ui.Desktop
{
    [ToolboxItem(false)]
    public class Line : System.Windows.Forms.UserControl, Ui.Interfaces.IControl, Ui.Interfaces.ILine
    {
        #region Class Members
        private Autodesk.Map.IM.Forms.Line mOwner;
        /// <summary>
        /// The white pen for the lower stroke of the Horizontal3D style. It is made once and reused
        /// on every paint.
        /// </summary>
        private Pen mPen2;
        #endregion

        #region Constructors
        internal Line(Autodesk.Map.IM.Forms.Line owner) : base()
        {
            // Paint is wired before the owner is stored. No paint can run inside the constructor,
            // so the order makes no difference to drawing.
            base.Paint += Line_Paint;

            mOwner = owner;
            mPen2 = new Pen(Color.White);
        }
        #endregion

        #region IControl Members

        Control Interfaces.IControl.Owner
        {
            get
            {
                return mOwner;
            }
        }

        #endregion

        #region Utility Functions
        /// <summary>
        /// The width and height are passed in rather than read from the control. Line_Paint
        /// supplies the control's own size.
        /// </summary>
        internal void DrawIt(PaintEventArgs e, int drawWidth, int drawHeight)
        {
            switch (mOwner.Style)
            {
                case Autodesk.Map.IM.Forms.Line.LineStyle.Vertical:
                    {
                        // Math.Round here uses banker's rounding. A width of 7 gives 3.5, which
                        // rounds to 4, but a width of 5 gives 2.5, which rounds to 2.
                        int left = (int)Math.Round(drawWidth / (double)2);
                        e.Graphics.DrawLine(new Pen(mOwner.Color, mOwner.Thickness), left, 0, left, drawHeight);
                        break;
                    }

                case Autodesk.Map.IM.Forms.Line.LineStyle.Horizontal:
                    {
                        int top = (int)Math.Round(drawHeight / (double)2);
                        e.Graphics.DrawLine(new Pen(mOwner.Color, mOwner.Thickness), 0, top, drawWidth, top);
                        break;
                    }

                case Autodesk.Map.IM.Forms.Line.LineStyle.Horizontal3D:
                    {
                        // Horizontal3D ignores the owner's Thickness. It draws a 1-pixel line in
                        // the owner's color, then a white line one pixel below it, which gives an
                        // etched look.
                        int top = (int)Math.Round(drawHeight / (double)2);
                        e.Graphics.DrawLine(new Pen(mOwner.Color, 1), 0, top, drawWidth, top);
                        float top2 = top + 1;
                        e.Graphics.DrawLine(mPen2, 0, top2, drawWidth, top2);
                        break;
                    }
            }
        }
        #endregion

        #region Event Handlers
        private void Line_Paint(object sender, PaintEventArgs e)
        {
            DrawIt(e, Width, Height);
        }
        #endregion
    }
}

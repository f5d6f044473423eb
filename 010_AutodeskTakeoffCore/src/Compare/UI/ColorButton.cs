using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Takeoff.Utilities.Controls
{
    /// <summary>
    /// A button that shows a colour as its swatch; a click offers the colour dialog and takes the
    /// colour picked there.
    /// </summary>
    public class ColorButton : Button
    {
        private System.Drawing.Color mColor = System.Drawing.Color.White;
        private BorderStyle mBorderStyle = BorderStyle.None;

        /// <summary>
        /// The colour shown and picked.
        /// </summary>
        public System.Drawing.Color Color
        {
            get { return mColor; }
            set
            {
                mColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// FixedSingle draws a line around the swatch.
        /// </summary>
        public BorderStyle BorderStyle
        {
            get { return mBorderStyle; }
            set
            {
                mBorderStyle = value;
                Invalidate();
            }
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = mColor;
                if (dialog.ShowDialog(FindForm()) == DialogResult.OK)
                {
                    Color = dialog.Color;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            Rectangle swatch = ClientRectangle;
            swatch.Inflate(-3, -3);
            using (SolidBrush brush = new SolidBrush(mColor))
            {
                pevent.Graphics.FillRectangle(brush, swatch);
            }
            if (mBorderStyle == BorderStyle.FixedSingle)
            {
                pevent.Graphics.DrawRectangle(SystemPens.WindowFrame, swatch);
            }
        }
    }
}

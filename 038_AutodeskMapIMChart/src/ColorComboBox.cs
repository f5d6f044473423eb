/*
 * Shows a color as the control's own background and lets a click replace it. A click runs
 * PickColor, which opens the color dialog on the stored color; on OK the choice goes through the
 * Color setter, which stores it, repaints the swatch and raises ColorChanged.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Chart
{
    /// <summary>
    /// Shows a color as a swatch; a click opens the color dialog to pick another.
    /// </summary>
    internal class ColorComboBox : UserControl
    {
        private Color mColor = Color.White;

        public event EventHandler ColorChanged;

        public ColorComboBox()
        {
            this.Height = 21;
            this.BackColor = mColor;
            this.Click += (sender, e) => this.PickColor();
        }

        public Color Color
        {
            get
            {
                return mColor;
            }
            set
            {
                // Setting the same color returns early, so there is no repaint and no
                // ColorChanged.
                if (mColor == value)
                {
                    return;
                }
                mColor = value;
                // The swatch is always drawn opaque, but the field keeps the alpha: (128, 255, 0,
                // 0) is returned as it is, yet painted as (255, 255, 0, 0).
                this.BackColor = value.A == 255 ? value : Color.FromArgb(255, value);
                if (ColorChanged != null)
                {
                    ColorChanged(this, EventArgs.Empty);
                }
            }
        }

        private void PickColor()
        {
            using (ColorDialog dialog = new ColorDialog())
            {
                dialog.Color = mColor;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.Color = dialog.Color;
                }
            }
        }
    }
}

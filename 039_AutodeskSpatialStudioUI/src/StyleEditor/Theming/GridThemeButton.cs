/*
 * A flat, borderless button that paints its own caption in light-theme colours, with a separate
 * fill and text colour when disabled. The caption is kept in a private field behind a shadowing
 * Text property. OnPaint blanks base.Text before the base button paints, so the base draws only
 * the background, and then draws the stored caption centred over the whole control. SetThemeColor
 * runs from the constructor and can be called again to reapply the theme colours.
 */
using System;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Spatial.Studio.UI.StyleEditor.Theming
{
    public class GridThemeButton : Button
    {
        /// <summary>
        /// Holds the caption that OnPaint draws; it is kept apart from base.Text because OnPaint
        /// clears that on every paint.
        /// </summary>
        private string text = string.Empty;

        public GridThemeButton()
        {
            FlatStyle = FlatStyle.Flat;
            FlatAppearance.BorderSize = 0;
            SetThemeColor();
        }

        /// <summary>
        /// Shadows Control.Text, so only calls through a GridThemeButton reference reach this
        /// field; setting it invalidates so the next paint shows the new caption.
        /// </summary>
        public new String Text
        {
            set
            {
                text = value;
                Invalidate();
            }
            get
            {
                return text;
            }
        }

        public void SetThemeColor()
        {
            ForeColor = AcMapThemeUtilMgd.AcMapLightTheme.ApplyButtonForeColor;
            BackColor = AcMapThemeUtilMgd.AcMapLightTheme.ApplyButtonBackColor;
            FlatAppearance.MouseOverBackColor = AcMapThemeUtilMgd.AcMapLightTheme.ApplyButtonHoverBackColor;
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.Text = string.Empty;
            base.OnPaint(e);
            if (!Enabled)
            {
                // The disabled fill is drawn over the base's flat background for the clip area,
                // and the caption then uses the disabled fore colour.
                using (Brush b = new SolidBrush(AcMapThemeUtilMgd.AcMapLightTheme.ApplyButtonDisabledBackColor))
                {
                    e.Graphics.FillRectangle(b, e.ClipRectangle);
                }
                TextRenderer.DrawText(e.Graphics, Text, Font,
                            new Rectangle(0, 0, Width, Height),
                            AcMapThemeUtilMgd.AcMapLightTheme.ApplyButtonDisabledForeColor,
                            TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
            else
            {
                // The enabled caption takes the theme's button fore colour directly, not the
                // ForeColor property.
                TextRenderer.DrawText(e.Graphics, Text, Font,
                        new Rectangle(0, 0, Width, Height),
                        AcMapThemeUtilMgd.AcMapLightTheme.ApplyButtonForeColor,
                        TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
            }
        }
    }
}

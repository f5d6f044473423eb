/*
 * Label that draws its own text with TextRenderer, taking the color from the theme on every paint
 * and the layout from a settable set of format flags.
 */
using System.Drawing;
using System.Windows.Forms;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls
{
    /// <summary>
    /// AcmapThemedLabel
    /// </summary>
    public class AcMapThemedLabel : System.Windows.Forms.Label
    {
        #region --- Property ---
        
        /// <summary>
        /// Text color
        /// </summary>
        protected virtual Color TextColor
        {
            get
            {
                // Derived classes can override this color; this version picks the theme's disabled
                // text color when Enabled is false.
                return Enabled ? AcMapCurrentTheme.ControlTextColor : AcMapCurrentTheme.ControlDisabledTextColor;
            }
        }

        /// <summary>
        /// Text format flags
        /// </summary>
        public TextFormatFlags TextFlags
        {
            get
            {
                return textFlags;
            }
            set
            {
                // The setter does not invalidate, so new flags take effect at the next repaint.
                textFlags = value;
            }
        }
        #endregion

        #region --- Constructor ---
        /// <summary>
        /// Constructor
        /// </summary>
        public AcMapThemedLabel()
        {
        }
        #endregion

        #region --- Member variable ---

        /// <summary>
        /// By default the text is centered vertically in ClientRectangle and wraps at word
        /// boundaries.
        /// </summary>
        private TextFormatFlags textFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak;
        #endregion

        #region --- Event ---

        /// <inheritdoc/>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base OnPaint is skipped, so the standard label text is replaced rather than
            // overlaid; the background is painted in the separate background step.
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, TextColor, TextFlags);
        }
        #endregion
    }
}

/*
 * Group box that paints its own frame and caption in theme colors, chosen on each paint from the
 * Enabled state. It does not subscribe to theme changes, so new theme colors appear at its next
 * repaint.
 */
using System.Drawing;
using System.Windows.Forms;
using AcMapThemeUtilMgd;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls
{
    /// <summary>
    /// AcmapThemedGroupBox
    /// </summary>
    public class AcMapThemedGroupBox : System.Windows.Forms.GroupBox
    {
        #region --- Constructor ---

        /// <summary>
        /// Constructor
        /// </summary>
        public AcMapThemedGroupBox()
        {
        }
        #endregion

        #region --- Event ---

        ///<inheritdoc/>
        protected override void OnPaint(PaintEventArgs e)
        {
            // The base OnPaint is not called, so the standard group box frame and caption are
            // replaced rather than drawn underneath.
            Color textColor = Enabled ? AcMapCurrentTheme.ControlTextColor : AcMapCurrentTheme.ControlDisabledTextColor;
            Color borderColor = Enabled ? AcMapCurrentTheme.ButtonHoverBackgroundColor : AcMapCurrentTheme.ButtonClickBackgroundColor;
            AcMapGroupBoxRenderer.DrawGroupBoxWithText(e.Graphics, textColor, borderColor, Text, Font, ClientRectangle, new Point(Padding.Left, 0));
        }
        #endregion
    }
}

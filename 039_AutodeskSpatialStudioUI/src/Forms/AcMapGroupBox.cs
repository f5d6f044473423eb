/*
 * Paints a GroupBox without base painting: the caption in the light theme's style-editor text
 * color and the frame in the box's own BackColor, through AcMapGroupBoxRenderer.
 */
using AcMapThemeUtilMgd;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Spatial.Studio.UI.Forms
{
    public class AcMapGroupBox: GroupBox
    {
        protected override void OnPaint(PaintEventArgs e)
        {         
            Color textColor = AcMapLightTheme.StyleEditorTextColor;
            Color borderColor = this.BackColor;
            AcMapGroupBoxRenderer.DrawGroupBoxWithText(e.Graphics, textColor, borderColor, Text, Font, ClientRectangle, new Point(Padding.Left, 0));
        }
    }
}

/*
 * Renders a history menu tool strip, styling only ToolStripButton items and passing other items to
 * the base theme renderer. Button text uses the theme's shortcut text color, is shifted down a
 * little, and is underlined while the enabled button is under the mouse. A pressed button gets a
 * bordered rectangle and no background fill. All pixel sizes are scaled through
 * ControlHiPPIHelper.
 */
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Map.IM.Map;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

internal class AcMapHistoryMenuToolStripRenderer : AcMapToolStripThemeRenderer
{
    /// <summary>
    /// These scaled sizes are computed once, when the renderer is constructed, and stay fixed for
    /// its lifetime.
    /// </summary>
    private readonly int _lineOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
    private readonly int _borderWidth = ControlHiPPIHelper.ReCalcValueUnderHiPPI(2);
    private readonly int _textOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);
    private readonly int _borderOffset = ControlHiPPIHelper.ReCalcValueUnderHiPPI(3);

    public AcMapHistoryMenuToolStripRenderer(ProfessionalColorTable colors)
        : base(colors)
    {
    }

    protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
    {
        if (e == null || e.Item == null)
            return;

        if (e.Item is ToolStripButton)
        {
            e.TextColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ShortcutButtonTextColor;
            // The text rectangle is shifted down by _textOffset before the base class draws the
            // text. The underline is placed at the bottom of this shifted rectangle.
            e.TextRectangle = new Rectangle(e.TextRectangle.X, e.TextRectangle.Y +_textOffset, e.TextRectangle.Width, e.TextRectangle.Height);

            // Hover is judged from the live cursor position when painting, not from the item's own
            // state.
            if (e.Item.Enabled && HitTest(e.Item))
                DrawUnderline(e.Graphics, e.TextRectangle);
        }

        base.OnRenderItemText(e);
    }

    protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
    {
        if (e == null || e.Item == null)
            return;

        if (e.Item is ToolStripButton)
        {
            // No background is drawn for an unpressed button, because the base renderer is not
            // called on this branch. A pressed button gets a border inset by _borderWidth, with
            // width and height reduced by _borderOffset.
            if (e.Item.Pressed)
            {
                using (var penBordered = new Pen(AcMapThemeUtilMgd.AcMapCurrentTheme.ShortcutButtonBorderColor, _borderWidth))
                {
                    var bounds = e.Item.Size;
                    var rectangle = new Rectangle(_borderWidth,_borderWidth, bounds.Width - _borderOffset, bounds.Height- _borderOffset);

                    e.Graphics.DrawRectangle(penBordered, rectangle);
                }
            }
        }
        else
        {
           base.OnRenderButtonBackground(e);
        }
    }

    private bool HitTest(ToolStripItem item)
    {
        if (item == null)
            return false;

        // The screen cursor position is converted into the owner's client coordinates, which is
        // the space item.Bounds uses.
        var pos = item.Owner.PointToClient(System.Windows.Forms.Control.MousePosition);
        return item.Bounds.Contains(pos);
    }

    private void DrawUnderline(Graphics graphics, Rectangle rect)
    {
        using (var linePen = new Pen(AcMapThemeUtilMgd.AcMapCurrentTheme.ShortcutButtonTextColor))
        {
            var bounds = rect.Size;
            // The line runs along the bottom edge of the text rectangle, inset by _lineOffset at
            // each end.
            var lineStart = new Point(rect.X + _lineOffset, rect.Y+bounds.Height);
            var lineEnd = new Point(rect.X + bounds.Width - _lineOffset, rect.Y + bounds.Height );

            graphics.DrawLine(linePen, lineStart, lineEnd);
        }
    }
}

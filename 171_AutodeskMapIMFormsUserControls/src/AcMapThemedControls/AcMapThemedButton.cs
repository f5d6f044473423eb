/*
 * A flat WinForms button that takes its colors from the current Map theme and draws its own
 * caption. Its Text property hides Control.Text and stores the caption in a private field, so code
 * that goes through a Button or Control reference still reaches the base text. On each paint,
 * OnPaint clears the base text and then draws the stored caption with TextRenderer, using
 * FormatText and the normal or disabled theme color. The border color follows hover, leave and
 * press through FlatAppearance. The hover and pressed back colors are set once, in SetThemeColor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

/// <summary>
/// Themed flat button
/// </summary>
public class AcMapThemedButton : System.Windows.Forms.Button
{
    /// <summary>
    /// Buttons border size
    /// </summary>
    private readonly int _borderSize = ControlHiPPIHelper.ReCalcValueUnderHiPPI(1);

    /// <summary>
    /// Hold the text button
    /// </summary>
    private string _text = string.Empty;

    /// <summary>
    /// Set the format for Text Alignment
    /// </summary>
    private TextFormatFlags _formatText = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;

    /// <summary>
    /// Default Constructor
    /// </summary>
    public AcMapThemedButton()
    {
        // FlatAppearance colors and border size take effect only while FlatStyle is Flat.
        FlatStyle = FlatStyle.Flat;
        FlatAppearance.BorderSize = _borderSize;

        // SetThemeColor is virtual and is called from the constructor, so a derived override runs
        // before the derived constructor body.
        SetThemeColor();
    }

    /// <summary>
    /// Gets or sets the Button Text
    /// </summary>
    public string Text
    {
        get => _text;
        set
        {
            _text = value;
            // The base text is blanked on every paint, so the caption is also exposed to
            // accessibility clients through AccessibleName.
            AccessibleName = _text;
            Invalidate();
        }
    }

    /// <summary>
    /// Gets or sets the Text Format
    /// </summary>
    public TextFormatFlags FormatText
    {
        get => _formatText;
        set
        {
            _formatText = value;
            Invalidate();
        }
    }

    /// <summary>
    /// Set Theme color
    /// </summary>
    public virtual void SetThemeColor()
    {
        ForeColor = AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor;
        BackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PushButtonBackgroundColor;
        FlatAppearance.BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PushButtonBorderColor;
        FlatAppearance.MouseOverBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PushButtonHoverBackgroundColor;
        FlatAppearance.MouseDownBackColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PushButtonPressedBackgroundColor;
    }

    /// <summary>
    /// Custom drawing for the button
    /// <paramref name="e"/> Paint event args
    /// </summary>
    protected override void OnPaint(PaintEventArgs e)
    {
        // The base paints the flat background and border first. Clearing base.Text afterwards
        // stops the base class from drawing a second caption on later paints, so only the
        // TextRenderer call below draws text.
        base.OnPaint(e);

        // Remove the default text
        base.Text = string.Empty;

        // When disabled, the themed disabled fill and border are drawn over the base painting. The
        // border rectangle is shrunk by the pen width, so a 1 px pen on a 75x23 button spans (0,0)
        // to (74,22).
        if (!Enabled)
        {
            using (Brush backgroundColor =
                   new SolidBrush(AcMapThemeUtilMgd.AcMapCurrentTheme.PushButtonDisabledBackgroundColor))
            {
                e.Graphics.FillRectangle(backgroundColor, e.ClipRectangle);
            }

            using (Pen borderPen =
                   new Pen(AcMapThemeUtilMgd.AcMapCurrentTheme.PushButtonDisabledBorderColor, _borderSize))
            {
                e.Graphics.DrawRectangle(borderPen, 0, 0, Width - _borderSize, Height - _borderSize);
            }

            TextRenderer.DrawText(e.Graphics, Text, this.Font, new Rectangle(0, 0, Width, Height),
                AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor, FormatText);
        }
        else
        {
            TextRenderer.DrawText(e.Graphics, Text, this.Font, new Rectangle(0, 0, Width, Height),
                AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor, FormatText);
        }
    }

    protected override void OnMouseHover(EventArgs e)
    {
        base.OnMouseHover(e);
        // The hover border color stays until the mouse leaves or presses the button.
        FlatAppearance.BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PushButtonHoverBorderColor;
    }


    protected override void OnMouseLeave(EventArgs e)
    {
        base.OnMouseLeave(e);
        FlatAppearance.BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PushButtonBorderColor;
    }

    protected override void OnMouseDown(MouseEventArgs mevent)
    {
        base.OnMouseDown(mevent);
        // The pressed border color stays until OnMouseLeave or OnMouseHover sets the border color
        // again.
        FlatAppearance.BorderColor = AcMapThemeUtilMgd.AcMapCurrentTheme.PushButtonPressedBorderColor;
    }
}

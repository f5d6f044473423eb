using System;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Forms.UserControls.AcMapThemedControls;

/// <summary>
/// Text box that takes the host's theme colours
/// </summary>
public class AcMapThemedTextBox : System.Windows.Forms.TextBox
{
    /// <summary>
    /// Default Constructor: themed
    /// </summary>
    public AcMapThemedTextBox() : this(true)
    {
    }

    /// <summary>
    /// Constructor
    /// <paramref name="isThemeSupportable"/> whether the box takes the theme colours
    /// </summary>
    public AcMapThemedTextBox(bool isThemeSupportable)
    {
        IsThemeSupportable = isThemeSupportable;
        SetThemeColor();
    }

    /// <summary>
    /// Constructor for a box whose focus a controller of its dialog steers (046's edit-plot view passes none)
    /// </summary>
    public AcMapThemedTextBox(bool isThemeSupportable, IFocusController focusController) : this(isThemeSupportable)
    {
    }

    /// <summary>
    /// Gets whether the box takes the theme colours
    /// </summary>
    public bool IsThemeSupportable { get; }

    /// <summary>
    /// Gets or sets whether the text is valid; a step that checks its input marks the box (076's template name)
    /// </summary>
    public bool ValidText { get; set; } = true;

    /// <summary>
    /// Gets or sets the colour a step gives the box's border to show focus or an error
    /// </summary>
    public System.Drawing.Color BorderColor { get; set; }

    /// <summary>
    /// Set Theme color
    /// </summary>
    public virtual void SetThemeColor()
    {
        if (!IsThemeSupportable)
        {
            return;
        }

        ForeColor = Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ControlTextColor : AcMapThemeUtilMgd.AcMapCurrentTheme.ControlDisabledTextColor;
        BackColor = Enabled ? AcMapThemeUtilMgd.AcMapCurrentTheme.ComboBoxBackgroundTopColor : AcMapThemeUtilMgd.AcMapCurrentTheme.DisabledTextBoxBackgroundColor;
    }

    protected override void OnEnabledChanged(EventArgs e)
    {
        base.OnEnabledChanged(e);
        SetThemeColor();
    }
}

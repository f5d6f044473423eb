using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic.UI;

/// <summary>
/// Class resembling an instance of <see cref="ValueDefinition"/>
/// </summary>
public partial class PositionValueDefinitionControl : UserControl
{
    /// <summary>
    /// Initializes an instance of the <see cref="PositionValueDefinitionControl"/> class
    /// </summary>
    public PositionValueDefinitionControl()
    {
        InitializeComponent();
        btnSelect.Image = ImageResources.Desktop.IconAsImage.SelectEnd;
    }

    /// <summary>
    /// MouseClick Event Handler
    /// </summary>
    public event EventHandler MouseClick;

    /// <summary>
    /// SelectClick Event Handler
    /// </summary>
    public event EventHandler SelectClick;

    /// <summary>
    /// Escape Event Handler
    /// </summary>
    public event EventHandler Escape;

    /// <summary>
    /// Gets or sets whether this instance is active
    /// </summary>
    public bool Active
    {
        get { return cbxActive.Checked; }
        set { cbxActive.Checked = value; }
    }

    /// <summary>
    /// Sets the Title representing the value
    /// </summary>
    [Localizable(true)]
    public string Title
    {
        get { return lblTitle.Text; }
        set { lblTitle.Text = value; }
    }

    /// <summary>
    /// Gets or sets the represented value definition
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    internal ValueDefinition ValueDefinition
    {
        get
        {
            var valueDef = new ValueDefinition
            {
                Active = this.Active
            };
            // Blank or non-numeric text leaves the parsed value at 0 instead of throwing, so an
            // empty box reads back as position 0. Each read builds a new ValueDefinition, so
            // changing the result does not update the control.
            int start;
            int.TryParse(tbxStartPos.Text, out start);
            int end;
            int.TryParse(tbxEndPos.Text, out end);
            valueDef.Start = start;
            valueDef.End = end;
            return valueDef;
        }
        set
        {
            if (value != null)
            {
                // Text is written before Active because the TextChanged handlers set Active to
                // true for any non-empty text. In this order value.Active has the final say.
                tbxStartPos.Text = value.Start.ToString(CultureInfo.CurrentCulture);
                tbxEndPos.Text = value.End.ToString(CultureInfo.CurrentCulture);
                this.Active = value.Active;
            }
            else
            {
                // With no definition, both boxes fall back to the resource default. Active is not
                // assigned here, though the text change can still set it.
                tbxStartPos.Text = Resources.DefaultValueDefinitionIndex;
                tbxEndPos.Text = Resources.DefaultValueDefinitionIndex;
            }
        }
    }

    private void btnSelect_Click(object sender, EventArgs e)
    {
        SelectClick?.Invoke(this, e);
    }

    private void lblTitle_MouseClick(object sender, MouseEventArgs e)
    {
        MouseClick?.Invoke(this, e);
    }

    private void btnSelect_KeyPress(object sender, KeyPressEventArgs e)
    {
        // Only the Escape character raises Escape, and every other key is ignored.
        if (e.KeyChar != (char)Keys.Escape)
            return;

        Escape?.Invoke(this, e);
    }

    private void tbxStartPos_TextChanged(object sender, EventArgs e)
    {
        // Entering text turns Active on, but clearing either box never turns it off.
        if (!string.IsNullOrEmpty(tbxStartPos.Text))
            Active = true;
    }

    private void tbxEndPos_TextChanged(object sender, EventArgs e)
    {
        if (!string.IsNullOrEmpty(tbxEndPos.Text))
            Active = true;
    }
}

using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;
using Autodesk.Map.IM.Exchange.CoordinateFiles.Properties;

namespace Autodesk.Map.IM.Exchange.CoordinateFiles.Common.Generic.UI;

/// <summary>
/// Class resembling an instance of <see cref="ValueDefinition"/>
/// </summary>
public partial class SeparatorValueDefinitionControl : UserControl
{
    /// <summary>
    /// Initializes an instance of the <see cref="SeparatorValueDefinitionControl"/> class
    /// </summary>
    public SeparatorValueDefinitionControl()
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
    public ValueDefinition ValueDefinition
    {
        get
        {
            var valueDef = new ValueDefinition
            {
                Active = this.Active
            };
            // Blank or non-numeric text yields index 0 instead of an exception. Each read builds a
            // new ValueDefinition, so changing the result leaves the control as it is.
            int index;
            int.TryParse(tbxIndex.Text, out index);
            valueDef.Index = index;
            return valueDef;
        }
        set
        {
            if (value != null)
            {
                // Index text is set before Active so that value.Active overrides the Active = true
                // set by tbxIndex_TextChanged.
                tbxIndex.Text = value.Index.ToString(CultureInfo.CurrentCulture);
                this.Active = value.Active;
            }
            else
            {
                // With no definition, the box shows the resource default and Active is not
                // assigned.
                tbxIndex.Text = Resources.DefaultValueDefinitionIndex;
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
        if (e.KeyChar != (char)Keys.Escape)
            return;

        Escape?.Invoke(this, e);
    }

    private void tbxIndex_TextChanged(object sender, EventArgs e)
    {
        // Entering text turns Active on, but clearing the box never turns it off.
        if (!string.IsNullOrEmpty(tbxIndex.Text))
            Active = true;
    }
}

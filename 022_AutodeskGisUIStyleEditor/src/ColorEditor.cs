using System;
using System.Drawing;
using System.Windows.Forms;
using Autodesk.Gis.ObjectModels.LayerDefinition;
using Autodesk.Gis.Utility;

namespace Autodesk.Gis.UI.StyleEditor;

/// <summary>
/// An Editor for colors.
/// </summary>
/// <remarks>
/// This editor allows users to select a color from a set of known colors.
/// </remarks>
internal class ColorEditor : ToolStripComboBox, ValueEditor
{
  /// <summary>
  /// Instantiates ColorEditor.
  /// </summary>
  public ColorEditor()
    : base()
  {
    InitializeComponent();

    // Enable owner draw for color list.
    ComboBox.DrawMode = DrawMode.OwnerDrawFixed;

    // Add event handling to our combo box.
    ComboBox.DrawItem += ComboBox_DrawItem;

    // Item layout: index 0 is the "keep current" entry (Color.Empty), indexes 1 to 16 hold the
    // colors array, and the last index is "More Colors" (also Color.Empty).
    PopulateComboBox();
  }

  /// <summary>
  /// Sets the style editor context.
  /// </summary>
  public IStyleEditorContext Context
  {
    set { this.context = value; }
  }

  #region ValueEditor Members

  /// <summary>
  /// Gets / Sets the unit to use for evaluation.
  /// </summary>
  public LengthUnit Unit
  {
    set { }
  }

  /// <summary>
  /// Gets/Sets the value to display.
  /// </summary>
  /// <remarks>
  /// This property servies double duty, "Value" can represent colors from our
  /// color list, custom colors, or the current, or no color.
  /// </remarks>
  public string Value
  {
    get
    {
      // Get value from custom color?
      if (this.SelectedIndex == (this.Items.Count - 1))
        return DataConversion.ColorToString(this.customColor);

      // Specify "current color"?
      if ((this.SelectedIndex == -1) || Color.Empty == (Color)this.SelectedItem!)
        return string.Empty;

      return DataConversion.ColorToString((Color)this.SelectedItem!);
    }
    set
    {
      // IndexOf finds the first match, so an empty color selects index 0 ("keep current"), never
      // the last item.
      Color color = DataConversion.StringToColor(value);

      // Find position in control for this color value.
      int index = this.Items.IndexOf(color);

      // Ignore events from this, because the color should not be sent back to the host.
      this.ignoreSelect = true;

      // Any color not in the list is kept as the custom color and shown on the "More Colors" item.
      if (index > -1)
      {
        // Set the index found.
        this.SelectedIndex = index;
      }
      else
      {
        // Set the custom color and select "more colors".
        this.customColor = color;
        this.SelectedIndex = (this.Items.Count - 1);
      }

      this.ignoreSelect = false;

      // Recorded so that cancelling the color picker can return to this entry.
      this.previousIndex = this.SelectedIndex;
    }
  }

  /// <summary>
  /// Event raised when the value changes.
  /// </summary>
  public event ValueChangedDelegate? ValueChanged;

  #endregion // ValueEditor Members

  /// <summary>
  /// Populate the combobox with the specified colors.
  /// </summary>
  private void PopulateComboBox()
  {
    this.Items.Clear();

    // Add none color.
    this.Items.Add(Color.Empty);
    foreach (Color color in colors)
      this.Items.Add(color);

    // Add "More Colors...".
    this.Items.Add(Color.Empty);
  }

  #region EventHandlers

  private void ColorEditor_SelectedIndexChanged(object sender, EventArgs e)
  {
    if (!this.ignoreSelect)
    {
      // More colors selected?
      if (this.SelectedIndex == this.Items.Count - 1)
      {
        // Only proceed if dropdown is not visible.
        if (!this.DroppedDown)
        {
          Color initialColor;

          // Start with black, if the previous one was none (default) color.
          if (this.previousIndex == 0)
            initialColor = Color.Black;

          // Start with the current custom color, if the previous one was "more colors".
          else if (this.previousIndex == (Items.Count - 1))
            initialColor = this.customColor;

          // Start with the previously selected color.
          else
            initialColor = colors[this.previousIndex - 1];

          // Invoke color picker.
          Color color = this.context!.InvokeColorPicker(initialColor);

          // If a color other than Empty, change to new color.
          if (color != Color.Empty)
          {
            string newValue = DataConversion.ColorToString(color);
            // Setting Value suppresses the selection event, so ValueChanged is raised here, and
            // only for a real change.
            if (newValue != this.Value)
            {
              this.Value = newValue;

              // Signal value changed.
              if (this.ValueChanged != null)
              {
                this.ValueChanged(this);
              }
            }
          }
          // Set back previous (not more colors) item value.
          else
            this.SelectedIndex = this.previousIndex;
        }
      }
      // User selected a predefined color.
      else
      {
        // Keep new color as index to select when done with dropdown.
        this.previousIndex = this.SelectedIndex;

        // Signal value changed.
        if (this.ValueChanged != null)
          this.ValueChanged(this);
      }
    }
  }
  #endregion // EventHandlers

  #region Drawing

  /// <summary>
  /// Helper method for drawing the text.
  /// </summary>
  private void DrawText(Graphics g, Rectangle bounds, string text, bool disabled)
  {
    SizeF size = g.MeasureString(text, this.fontText);

    Brush brush;
    if (disabled)
      brush = new SolidBrush(Color.FromKnownColor(KnownColor.ControlDark));
    else
      brush = new SolidBrush(Color.Black);

    // Indent the text 4 px and centre it vertically in the item.
    g.DrawString(text, this.fontText, brush, bounds.Left + 4, bounds.Top + (bounds.Height - size.Height) / 2);

    brush.Dispose();
  }

  /// <summary>
  /// Event handler for drawing the combobox items.
  /// </summary>
  private void ComboBox_DrawItem(object? sender, DrawItemEventArgs e)
  {
    // Draw background.
    Brush brush;
    if ((e.State & DrawItemState.Disabled) != 0)
      brush = new SolidBrush(Color.FromKnownColor(KnownColor.Control));
    else
      brush = new SolidBrush(Color.White);
    e.Graphics.FillRectangle(brush, e.Bounds);
    brush.Dispose();

    // Empty list.
    if (e.Index == -1)
      return;

    // If selected, draw a border around the full past of the item.
    if ((e.State & DrawItemState.Selected) != 0)
    {
      Rectangle rect = new Rectangle(e.Bounds.Left, e.Bounds.Top + 1, e.Bounds.Width, e.Bounds.Height - 2);
      Pen pen = new Pen(Color.FromArgb(0, 0, 0), 1.0f);

      e.Graphics.DrawRectangle(pen, rect);
      pen.Dispose();
    }

    bool disabled = ((e.State & DrawItemState.Disabled) != 0);

    // Draw none color?
    if (e.Index == 0 && (Color)this.Items[e.Index] == Color.Empty)
    {
      DrawText(e.Graphics, e.Bounds, this.defaultText, disabled);
    }
    // Draw transparent color?
    else if ((Color)this.Items[e.Index] == Color.Transparent)
    {
      DrawText(e.Graphics, e.Bounds, LocalizedStrings.GetString("ColorComboBox.TransparentText"), disabled);
    }
    // Draw "More Colors..." item when not expanded.
    else if ((e.Index == (this.Items.Count - 1)) && ((e.State & DrawItemState.ComboBoxEdit) == 0))
    {
      DrawText(e.Graphics, e.Bounds, LocalizedStrings.GetString("ColorComboBox.MoreColorsText"), disabled);
    }
    else
    {
      // Compute color rectangle.
      Rectangle rect = new Rectangle(e.Bounds.Left + 2, e.Bounds.Top + 2, e.Bounds.Width - 4, e.Bounds.Height - 4);

      // Select color to display.
      Color color;
      // A disabled control shows a neutral swatch rather than the real color.
      if (disabled)
        color = Color.FromKnownColor(KnownColor.ControlLight);
      else if (e.Index < this.Items.Count - 1)
        color = (Color)this.Items[e.Index];
      else
        color = this.customColor;
      SolidBrush fill = new SolidBrush(color);
      e.Graphics.FillRectangle(fill, rect);
      fill.Dispose();

      // Frame the color rectangle.
      Pen frame = new Pen(Color.FromArgb(0, 0, 0), 1.0f);
      e.Graphics.DrawRectangle(frame, rect);
      frame.Dispose();
    }
  }
  #endregion // Drawing

  /// <summary>
  /// Callback for ColorEditor Keydown event handler.
  /// </summary>
  private void ColorEditor_KeyDown(object sender, KeyEventArgs e)
  {
    // Was "Enter" pressed and dropdown is visible and current selection is on "more colors"?
    if ((e.Modifiers == 0) && (e.KeyCode == Keys.Enter) && this.DroppedDown && (this.SelectedIndex == (Items.Count - 1)))
    {
      // Close the list.
      this.DroppedDown = false;
      // With the list open the selection event skips the picker, so it is run here when Enter
      // closes the list.
      ColorEditor_SelectedIndexChanged(this, EventArgs.Empty);
    }
  }

  /// <summary>
  /// Release clean-up.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (disposing && (components != null))
    {
      components.Dispose();
    }

    base.Dispose(disposing);
  }

  #region GeneratedCode

  /// <summary>
  /// Required designer variable.
  /// </summary>
  private System.ComponentModel.IContainer? components;

  private void InitializeComponent()
  {
    System.ComponentModel.ComponentResourceManager resources =
      new System.ComponentModel.ComponentResourceManager(typeof(ColorEditor));

    this.DropDownStyle = ComboBoxStyle.DropDownList;
    resources.ApplyResources(this, "$this");
    this.KeyDown += this.ColorEditor_KeyDown;
    this.SelectedIndexChanged += ColorEditor_SelectedIndexChanged;
  }

  #endregion // GeneratedCode

  /// <summary>
  /// The style editor context logic.
  /// </summary>
  private IStyleEditorContext? context;

  /// <summary>
  /// A flag to ignore transient selection events.
  /// </summary>
  private bool ignoreSelect = false;

  /// <summary>
  /// The font to display text items.
  /// </summary>
  private Font fontText = new Font("Tahoma", 8.0f, FontStyle.Regular);

  /// <summary>
  /// The custom color (set when using the "More Colors" editor).
  /// </summary>
  private Color customColor = Color.Empty;

  /// <summary>
  /// The default text during the color entry.
  /// </summary>
  private string defaultText = LocalizedStrings.GetString("ColorComboBox.KeepColorText");

  /// <summary>
  /// The ColorEditor remembers the last selected index with this field so that
  /// it can be restored when the user chooses "More color..", and cancels.
  /// </summary>
  private int previousIndex = -1;

  /// <summary>
  /// The list of colors to display in the combobox.
  /// </summary>
  private static readonly Color[] colors = new Color[]
  {
    Color.FromArgb(0, 0, 0),
    Color.FromArgb(255, 255, 255),
    Color.FromArgb(128, 0, 0),
    Color.FromArgb(0, 128, 0),
    Color.FromArgb(128, 128, 0),
    Color.FromArgb(0, 0, 128),
    Color.FromArgb(128, 0, 128),
    Color.FromArgb(0, 128, 128),
    Color.FromArgb(192, 192, 192),
    Color.FromArgb(128, 128, 128),
    Color.FromArgb(255, 0, 0),
    Color.FromArgb(0, 255, 0),
    Color.FromArgb(255, 255, 0),
    Color.FromArgb(0, 0, 255),
    Color.FromArgb(255, 0, 255),
    Color.FromArgb(0, 255, 255)
  };
}

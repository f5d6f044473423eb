using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Autodesk.Map.IM.Plot.Components
{
  /// <summary>
  /// A heading line that separates the sections of the plot dialogs: the heading text, followed
  /// by a horizontal line in <see cref="LineColor"/> when <see cref="HeadingLineVisible"/> is set.
  /// </summary>
  public class PltSeparatorLine : Control
  {
    private bool headingLineVisible;
    private Color lineColor = SystemColors.ControlDark;

    /// <summary>
    /// Creates an instance of <see cref="PltSeparatorLine"/>.
    /// </summary>
    public PltSeparatorLine()
    {
      SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.SupportsTransparentBackColor, true);
    }

    /// <summary>
    /// Gets or sets the heading text drawn at the start of the line.
    /// </summary>
    [Browsable(true), DefaultValue("")]
    public string HeadingText
    {
      get { return Text; }
      set { Text = value; }
    }

    /// <summary>
    /// Gets or sets whether the line after the heading text is drawn.
    /// </summary>
    [DefaultValue(false)]
    public bool HeadingLineVisible
    {
      get { return headingLineVisible; }
      set
      {
        headingLineVisible = value;
        Invalidate();
      }
    }

    /// <summary>
    /// Gets or sets the colour of the line.
    /// </summary>
    public Color LineColor
    {
      get { return lineColor; }
      set
      {
        lineColor = value;
        Invalidate();
      }
    }

    /// <inheritdoc/>
    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);
      Invalidate();
    }

    /// <inheritdoc/>
    protected override void OnPaint(PaintEventArgs e)
    {
      base.OnPaint(e);
      int lineStart = 0;
      if (!string.IsNullOrEmpty(Text))
      {
        Size textSize = TextRenderer.MeasureText(e.Graphics, Text, Font);
        TextRenderer.DrawText(e.Graphics, Text, Font, new Point(0, (Height - textSize.Height) / 2), ForeColor);
        lineStart = textSize.Width;
      }

      if (headingLineVisible && lineStart < Width)
      {
        int y = Height / 2;
        using (Pen pen = new Pen(lineColor))
        {
          e.Graphics.DrawLine(pen, lineStart, y, Width, y);
        }
      }
    }
  }
}

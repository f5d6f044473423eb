/*
 * Lightweight WinForms controls that show form elements on a design surface, each tied to an owner
 * or parent object it reads while painting. Most turn on double buffering and override OnPaint to
 * draw the owner's name or text, or a simple shape, over a plain base control. Line hands all
 * painting to its parent's Desktop, while Panel, Picturebox and TabPage only set border or image
 * options.
 */
namespace Autodesk.Map.IM.Forms.DesignTime.Controls
{

internal class Line : System.Windows.Forms.UserControl
{
    private Autodesk.Map.IM.Forms.Line mParent;

    /// <summary>
    /// Holds the parent only so that OnPaint can hand it the drawing.
    /// </summary>
    public Line(Autodesk.Map.IM.Forms.Line parent)
    {
        mParent = parent;
        SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        // Passes the control's current client size so the parent draws the line to fit however the
        // surface has sized it.
        mParent.Desktop.DrawIt(e,Width, Height);
    }
}

/// <summary>
/// A multiline white text box that shows the owner's Name, not any list content.
/// </summary>
internal class ListBox : System.Windows.Forms.TextBox
{
    private Control mOwner;

    public ListBox(Control owner)
    {
        mOwner = owner;
        
        SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
        BackColor = System.Drawing.Color.White;
        Multiline = true;

    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);        
        // Drawn at (-1, 1) on top of whatever the base text box painted.
        e.Graphics.DrawString(mOwner.Name, Font, System.Drawing.Brushes.Black, -1, 1);
    }
}

internal class Panel : System.Windows.Forms.Panel
{
    public Panel()
    {
        BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    }
}

internal class Picturebox : System.Windows.Forms.PictureBox
{
    /// <summary>
    /// Write-only: null or empty names are ignored, and a failed image lookup is swallowed, so the
    /// previous Image stays in place.
    /// </summary>
    public string PictureFile
    {
        set
        {
            if (!string.IsNullOrEmpty( value )) {
                try {
                    Image = (System.Drawing.Image)Autodesk.Map.IM.ImageResources.Desktop.Images.GetImage(value, true);
                }
                catch (System.Exception) {
                }
            }
        }
    }
    public bool Stretch
    {
        // True stretches the image to the box; false uses AutoSize, which resizes the box to the
        // image.
        set
        {

            if (value == true) {
                SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            }
            else {
                SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            }
        }
    }

    public Picturebox()
    {
        SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
    }
}
/// <summary>
/// A Label painted as a radio button: a 10-pixel circle at the left edge with the text starting at
/// x = 12.
/// </summary>
internal class RadioButton : System.Windows.Forms.Label
{

    private System.Drawing.StringFormat mStringFormat;
    private Autodesk.Map.IM.Forms.RadioButton mParent;

    public RadioButton(Autodesk.Map.IM.Forms.RadioButton parent)
    {
        mParent = parent;
        SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
        mStringFormat = new System.Drawing.StringFormat();
        mStringFormat.LineAlignment = System.Drawing.StringAlignment.Center;

    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        // Top of the circle, about centred: Height 20 gives 10 - 6 = 4; Height 21 gives 4.5, which
        // Math.Round takes to 4.
        int y = (int)System.Math.Round(Height / 2d - 5 - 1);

        // The centre line alignment set in the constructor centres the text vertically in the
        // strip right of the circle.
        e.Graphics.DrawString(Text, Font, System.Drawing.Brushes.Black, new System.Drawing.RectangleF(12, 0, Width - 12, Height), mStringFormat);
        e.Graphics.FillEllipse(System.Drawing.Brushes.White, 0, y, 10, 10);
        e.Graphics.DrawEllipse(System.Drawing.Pens.Black, 0, y, 10, 10);

        // A 6-pixel dot inset by 2 fills the middle of the 10-pixel circle.
        if (mParent.Checked)
            e.Graphics.FillEllipse(System.Drawing.Brushes.Black, 2, y + 2, 6, 6);
    }
}


internal class SimpleControl : System.Windows.Forms.Panel
{
    private Control mOwner;

    public SimpleControl(Control owner)
    {
        mOwner = owner;
        SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
        BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);
        e.Graphics.DrawString(mOwner.Name, Font, System.Drawing.Brushes.Black, 0, 0);
    }
}

internal class TabPage : System.Windows.Forms.Panel
{
    private Autodesk.Map.IM.Forms.TabPage mParent;

    public TabPage(Autodesk.Map.IM.Forms.TabPage parent)
    {
        mParent = parent;
        BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
    }
}

internal class TextBox : System.Windows.Forms.TextBox
{
    private Autodesk.Map.IM.Forms.TextBox mOwner;

    public TextBox(Autodesk.Map.IM.Forms.TextBox owner)
    {
        mOwner = owner;

        SetStyle(System.Windows.Forms.ControlStyles.DoubleBuffer, true);
        BackColor = System.Drawing.Color.White;
    }

    protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
    {
        base.OnPaint(e);

        // Copies the owner's colour on every paint; once the colours match the check fails, so
        // setting BackColor does not keep setting off repaints.
        if (!BackColor.Equals(mOwner.BackColor))
            BackColor = mOwner.BackColor;
        // Shows the owner's Text and ForeColor rather than this box's own.
        e.Graphics.DrawString(mOwner.Text, Font, new System.Drawing.SolidBrush(mOwner.ForeColor), -1, 1);
    }
}
} // Controls

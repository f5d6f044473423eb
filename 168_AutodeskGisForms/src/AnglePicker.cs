/*
 * A fixed-size dialog for choosing a whole-degree angle from 0 to 359 with a slider, a text box
 * and a rotating line preview. Each control's change handler updates the other control and the
 * angle field. The disableChangeEvent flag stops those updates from echoing back and forth. OnLoad
 * computes the rectangles that OnPaint and the invalidations use, so until the form loads the
 * preview is empty.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Windows.Forms;

namespace Autodesk.Gis.Forms;

public class AnglePicker : Form
{
    private TrackBar slider;
    private TextBox textAngle;
    private IContainer components;
    private Button cancelButton;
    private Button okButton;
    private int angle;
    private Panel panelOkCancel;
    private Label labelSpace;
    private bool disableChangeEvent;
    private Rectangle rcInner = new Rectangle(0, 0, 0, 0);
    private Rectangle rcPreview = new Rectangle(0, 0, 0, 0);
    
    
    /// <summary>
    /// The angle is read and written as invariant-culture text. Setting it also moves the slider
    /// and rewrites the text box in the current culture.
    /// </summary>
    public string Angle
    {
        get
        {
            return angle.ToString(NumberFormatInfo.InvariantInfo);
        }
        set
        {
            double a;

            // Any parsed value is wrapped into the range from 0 up to under 360 and then
            // truncated: "-30" gives 330, "725" gives 5 and "359.9" gives 359. Text that does not
            // parse gives 0.
            if (double.TryParse(value, NumberStyles.Float, NumberFormatInfo.InvariantInfo, out var num))
            {
                a = num;
                if (a < 0.0)
                {
                    while (a < 0.0)
                        a += 360.0;
                }
                else
                {
                    while (a >= 360.0)
                        a -= 360.0;
                }
            }
            else
                a = 0.0;

            angle = (int)a;
            slider.Value = angle;
            textAngle.Text = angle.ToString(NumberFormatInfo.CurrentInfo);
        }
    }

    public AnglePicker(EventHandler onAnglePicked)
    {
        InitializeComponent();
        disableChangeEvent = false;
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        SolidBrush solidBrush = new SolidBrush(Color.White);
        Pen framePen = new Pen(Color.Black, 1f);
        Pen linePen = new Pen(Color.Red, 1f);
        e.Graphics.FillRectangle(solidBrush, 0, rcInner.Top, rcInner.Width, rcInner.Height);
        var matrix = new Matrix();
        var pointF = new PointF((float)(rcPreview.Left + rcPreview.Width / 2),
            (float)(rcPreview.Top + rcPreview.Height / 2));
        // Rotating by the negated angle turns the line counterclockwise on screen, because
        // positive GDI+ angles turn clockwise when y points down. At 0 the line points right, and
        // at 90 it points up.
        matrix.RotateAt((float)-angle, pointF, MatrixOrder.Append);
        e.Graphics.Clip = new Region(rcInner);
        e.Graphics.Transform = matrix;
        e.Graphics.DrawLine(linePen, pointF.X, pointF.Y, (float)(rcPreview.Right - 1), pointF.Y);
        e.Graphics.DrawRectangle(framePen, rcPreview);
        solidBrush.Dispose();
        framePen.Dispose();
        linePen.Dispose();
    }

    private void OnLoad(object sender, EventArgs e)
    {
        // The paint band runs from 2 pixels below the slider to 4 pixels above the OK button. The
        // preview square's side is 60% of the form height below the slider, so a form 200 high
        // with previewTop 50 gets a 90-pixel square centred in the band.
        int previewTop = slider.Location.Y + slider.Bounds.Height + 2;
        int previewBottom = okButton.Location.Y - 4;
        rcInner = new Rectangle(0, previewTop, Width, previewBottom - previewTop);
        int previewSide = (int)((Height - previewTop) * 0.6);
        rcPreview = new Rectangle((Width - previewSide) / 2, rcInner.Top + (rcInner.Height - previewSide) / 2, previewSide, previewSide);
    }

    private void OnSliderChanged(object sender, EventArgs e)
    {
        if (disableChangeEvent)
            return;
        textAngle.Text = slider.Value.ToString(NumberFormatInfo.CurrentInfo);
        angle = slider.Value;
        Invalidate(rcInner, false);
    }

    private void OnTextChanged(object sender, EventArgs e)
    {
        if (disableChangeEvent)
            return;
        try
        {
            // The flag is set first because writing textAngle.Text and slider.Value below raises
            // TextChanged and ValueChanged again. The catch clears the flag so that later edits
            // are still handled.
            disableChangeEvent = true;
            var text = textAngle.Text;
            var str = NormalizeAngle(text);
            var flag = !str.Equals(text);
            if (double.TryParse(str, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out var result))
                angle = (int)result;
            else
                angle = 0;

            // A third digit can push the value past 359. Dropping the last typed character
            // restores the earlier value, so "400" becomes "40".
            if (angle > 359)
            {
                str = str.Substring(0, str.Length - 1);
                double.TryParse(str, NumberStyles.Float, NumberFormatInfo.CurrentInfo, out result);
                angle = (int)result;
                flag = true;
            }

            if (flag)
            {
                textAngle.Text = str;
                textAngle.Select(textAngle.Text.Length, 0);
            }

            slider.Value = angle;
            disableChangeEvent = false;
            Invalidate(rcInner);
        }
        catch
        {
            disableChangeEvent = false;
        }
    }

    protected string NormalizeAngle(string angle)
    {
        // Only the leading run of digits is kept: "12a" gives "12" and "a12" gives "". A sign or a
        // decimal point ends the run.
        for (var index = 0; index < angle.Length; ++index)
        {
            if (!char.IsDigit(angle[index]))
            {
                if (index == 0)
                    return "";
                return angle.Substring(0, index);
            }
        }

        return angle;
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
            components.Dispose();
        base.Dispose(disposing);
    }
    
    private void InitializeComponent()
    {
        ComponentResourceManager res = new ComponentResourceManager(typeof(AnglePicker));
        this.slider = new TrackBar();
        this.textAngle = new TextBox();
        this.cancelButton = new Button();
        this.okButton = new Button();
        this.panelOkCancel = new Panel();
        this.labelSpace = new Label();
        this.slider.BeginInit();
        this.panelOkCancel.SuspendLayout();
        this.SuspendLayout();
        res.ApplyResources(this.slider, "slider");
        this.slider.BackColor = SystemColors.Control;
        this.slider.Maximum = 359;
        this.slider.Name = "slider";
        this.slider.TickStyle = TickStyle.None;
        this.slider.ValueChanged += new EventHandler(this.OnSliderChanged);
        res.ApplyResources(this.textAngle, "textAngle");
        this.textAngle.Name = "textAngle";
        this.textAngle.TextChanged += new EventHandler(this.OnTextChanged);
        res.ApplyResources(this.cancelButton, "cancelButton");
        this.cancelButton.DialogResult = DialogResult.Cancel;
        this.cancelButton.Name = "cancelButton";
        this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
        res.ApplyResources(this.okButton, "okButton");
        this.okButton.Name = "okButton";
        this.okButton.Click += new EventHandler(this.okButton_Click);
        this.panelOkCancel.Controls.Add(this.okButton);
        this.panelOkCancel.Controls.Add(this.labelSpace);
        this.panelOkCancel.Controls.Add(this.cancelButton);
        res.ApplyResources(this.panelOkCancel, "panelOkCancel");
        this.panelOkCancel.Name = "panelOkCancel";
        res.ApplyResources(this.labelSpace, "labelSpace");
        this.labelSpace.Name = "labelSpace";
        this.AcceptButton = this.okButton;
        res.ApplyResources((object)this, "$this");
        this.CancelButton = this.cancelButton;
        this.ControlBox = false;
        this.Controls.Add(this.panelOkCancel);
        this.Controls.Add(this.textAngle);
        this.Controls.Add(this.slider);
        this.FormBorderStyle = FormBorderStyle.FixedDialog;
        this.Name = nameof (AnglePicker);
        this.ShowInTaskbar = false;
        this.SizeGripStyle = SizeGripStyle.Hide;
        this.Load += new EventHandler(this.OnLoad);
        this.slider.EndInit();
        this.panelOkCancel.ResumeLayout(false);
        this.panelOkCancel.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
    
    
    private void okButton_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.OK;
        Close();
    }

    private void cancelButton_Click(object sender, EventArgs e)
    {
        DialogResult = DialogResult.Cancel;
        Close();
    }
}

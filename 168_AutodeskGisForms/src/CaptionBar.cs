/*
 * A caption strip holding a checkbox, a caption label and a help picture, painted over a header
 * background. The checkbox's state and change event are exposed as the bar's own Checked and
 * CheckedChanged. Clicking the help picture can open online help and then raises HelpButtonClick.
 * The caption text is drawn in the label's Paint handler from CaptionText, trimmed with an
 * ellipsis to leave room for the help picture.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Autodesk.Gis.Forms
{
  [ToolboxItem(false)]
  public class CaptionBar : UserControl
  {
    private const int HEADER_PADDING_LEFT = 4;
    private const int HEADER_PADDING_RIGHT = 4;
    private const int HEADER_PADDING_TOP = 1;
    private const int HEADER_PADDING_BOTTOM = 1;
    private const int HEADER_PADDING_RULE_TOP = 0;
    private const int HEADER_PADDING_RULE_BOTTOM = 5;
    private ImageList imageList;
    private CheckBox checkBox;
    private Label textLabel;
    private PictureBox helpButton;
    private IContainer components;
    private Color background;
    private Color foreground;
    private string helpKeyword;
    private string helpNamespace;
    private string captionText;

    [Description("Occurs when the value of Checked changes")]
    [Browsable(true)]
    public event EventHandler CheckedChanged;

    [Description("Occurs when the Help button is clicked")]
    [Browsable(true)]
    public event EventHandler HelpButtonClick;

    [Description("Indicates whether a checkbox is displayed in the CaptionBar")]
    [DefaultValue(false)]
    [Browsable(true)]
    public bool CheckBoxVisible
    {
      get => checkBox.Visible;
      set => checkBox.Visible = value;
    }

    [Description("The state of the CaptionBar's checkbox")]
    [DefaultValue(false)]
    [Browsable(true)]
    public bool Checked
    {
      get => checkBox.Checked;
      set => checkBox.Checked = value;
    }

    [DefaultValue(false)]
    [Browsable(true)]
    [Description("Indicates whether a help button is displayed in the CaptionBar")]
    public bool HelpButtonVisible
    {
      get => helpButton.Visible;
      set => helpButton.Visible = value;
    }

    [DefaultValue(null)]
    [Browsable(true)]
    [Description("Stores the help keyword associated with this CaptionBar's Help button")]
    public string HelpKeyword
    {
      get => helpKeyword;
      set => helpKeyword = value;
    }

    [Browsable(false)]
    public string HelpNamespace
    {
      get => helpNamespace;
      set => helpNamespace = value;
    }

    [Localizable(true)]
    [Browsable(true)]
    [Description("The text that appears in the CaptionBar")]
    [DefaultValue(null)]
    public string CaptionText
    {
      get => captionText;
      set
      {
        captionText = value;
        // Only the label is invalidated, because only the label's Paint handler draws the caption.
        textLabel.Invalidate();
      }
    }

    public CaptionBar()
    {
      InitializeComponent();
      // The first image list entry is copied into a new Bitmap for the help picture, so
      // InitializeComponent must already have loaded the image list.
      helpButton.Image = new Bitmap(imageList.Images[0]);
      background = this.BackColor;
      foreground = textLabel.ForeColor;
      SelectColors();
    }

    protected override void OnPaintBackground(PaintEventArgs e)
    {
      // The whole client area is filled with the control colour first, and then the header
      // background is drawn over it in the main heading colour.
      Brush brush = (Brush) new SolidBrush(SystemColors.Control);
      e.Graphics.FillRectangle(brush, ClientRectangle);
      brush.Dispose();
      CollapsiblePanelRenderer.DrawHeaderBackground(ClientRectangle, e.Graphics, Utilities.MainHeadingColor, true);
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void checkBox_CheckedChanged(object sender, EventArgs e)
    {
      if (CheckedChanged == null)
        return;
      CheckedChanged(this, e);
    }

    private void helpButton_Click(object sender, EventArgs e)
    {
      // Online help opens only when both the keyword and the namespace are non-empty. The event is
      // raised either way, with EventArgs.Empty in place of the click arguments.
      if (helpKeyword != null && helpKeyword != "" && helpNamespace != null && helpNamespace != "")
        Utilities.ShowOnlineHelp(helpNamespace, helpKeyword);
      if (HelpButtonClick == null)
        return;
      HelpButtonClick(this, EventArgs.Empty);
    }

    private void InitializeComponent()
    {
      this.components = (IContainer) new System.ComponentModel.Container();
      ComponentResourceManager componentResourceManager = new ComponentResourceManager(typeof (CaptionBar));
      this.checkBox = new CheckBox();
      this.imageList = new ImageList(this.components);
      this.helpButton = new PictureBox();
      this.textLabel = new Label();
      ((ISupportInitialize) this.helpButton).BeginInit();
      this.SuspendLayout();
      this.checkBox.BackColor = Color.Transparent;
      componentResourceManager.ApplyResources((object) this.checkBox, "checkBox");
      this.checkBox.Name = "checkBox";
      this.checkBox.UseVisualStyleBackColor = false;
      this.checkBox.CheckedChanged += new EventHandler(this.checkBox_CheckedChanged);
      this.imageList.ImageStream = (ImageListStreamer) componentResourceManager.GetObject("imageList.ImageStream");
      this.imageList.TransparentColor = Color.Transparent;
      this.imageList.Images.SetKeyName(0, "");
      this.imageList.Images.SetKeyName(1, "");
      componentResourceManager.ApplyResources((object) this.helpButton, "helpButton");
      this.helpButton.BackColor = Color.Transparent;
      this.helpButton.Name = "helpButton";
      this.helpButton.TabStop = false;
      this.helpButton.Click += new EventHandler(this.helpButton_Click);
      this.textLabel.BackColor = Color.Transparent;
      componentResourceManager.ApplyResources((object) this.textLabel, "textLabel");
      this.textLabel.ForeColor = SystemColors.ActiveCaptionText;
      this.textLabel.Name = "textLabel";
      this.textLabel.Paint += new PaintEventHandler(this.textLabel_Paint);
      this.BackColor = SystemColors.ActiveCaption;
      this.Controls.Add((Control) this.helpButton);
      this.Controls.Add((Control) this.textLabel);
      this.Controls.Add((Control) this.checkBox);
      this.Name = nameof (CaptionBar);
      componentResourceManager.ApplyResources((object) this, "$this");
      this.SystemColorsChanged += new EventHandler(this.CaptionBar_SystemColorsChanged);
      ((ISupportInitialize) this.helpButton).EndInit();
      this.ResumeLayout(false);
    }

    private void SelectColors() => textLabel.ForeColor = SystemColors.ActiveCaptionText;

    private RectangleF TitlePosition()
    {
      // The text area starts 4 pixels in and 1 pixel down. Its width loses 4 pixels on each side
      // and also the help picture's width when the picture is shown, so a 200-wide label with a
      // visible 16-wide picture leaves 176.
      return new RectangleF(new PointF(4f, 1f), new SizeF((float) (textLabel.Width - 4 - (helpButton.Visible ? helpButton.Width : 0) - 4), (float) helpButton.Height));
    }

    private void textLabel_Paint(object sender, PaintEventArgs e)
    {
      Brush brush = (Brush) new SolidBrush(textLabel.ForeColor);
      StringFormat format = new StringFormat();
      format.Alignment = StringAlignment.Near;
      format.Trimming = StringTrimming.EllipsisCharacter;
      RectangleF layoutRectangle = TitlePosition();
      // The height from TitlePosition is replaced by the help picture's width.
      layoutRectangle.Height = (float) helpButton.Width;
      if (textLabel.Visible)
        e.Graphics.DrawString(CaptionText, textLabel.Font, brush, layoutRectangle, format);
      brush.Dispose();
    }

    /// <summary>
    /// Utilities.RegenerateColors is called first, and then the caption text colour is reapplied
    /// from the current system colours.
    /// </summary>
    private void CaptionBar_SystemColorsChanged(object sender, EventArgs e)
    {
      Utilities.RegenerateColors();
      SelectColors();
    }
  }
}

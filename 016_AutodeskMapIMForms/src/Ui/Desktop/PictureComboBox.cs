/*
 * Picture combo box made of an owner-drawn ComboBox behind a panel that holds a picture, a label
 * and a drop-down button. Clicking the button, the label or the picture opens the inner list. A
 * selection in that list is copied to the owner's Items.SelectedIndex, and RefreshPicture copies
 * the selected item's text and image into the label and picture. The control's height is kept at
 * one item plus the panel border.
 */
using Autodesk.Map.IM.Forms.Ui.Interfaces;
using Microsoft.VisualBasic.CompilerServices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

#nullable disable
namespace Autodesk.Map.IM.Forms.Ui.Desktop;

[ToolboxItem(false)]
public partial class PictureComboBox : System.Windows.Forms.UserControl, IControl, IPictureComboBox
{
  private Autodesk.Map.IM.Forms.PictureComboBox mOwner;
  /// <summary>
  /// Each AccessedThroughProperty field is assigned only through its property, whose setter moves
  /// the event handler from the old control to the new one.
  /// </summary>
  [AccessedThroughProperty("ButtonDropDown")]
  private System.Windows.Forms.Button _ButtonDropDown;
  [AccessedThroughProperty("IntComboBox")]
  private PictureComboBox.InternalComboBox _IntComboBox;
  [AccessedThroughProperty("PanelOutter")]
  private System.Windows.Forms.Panel _PanelOutter;
  [AccessedThroughProperty("PictureBoxLeft")]
  private System.Windows.Forms.PictureBox _PictureBoxLeft;
  [AccessedThroughProperty("LabelText")]
  private System.Windows.Forms.Label _LabelText;

  internal PictureComboBox(Autodesk.Map.IM.Forms.PictureComboBox owner)
  {
    // This handler is hooked before InitializeComponent, so the Size assigned there already runs
    // UpdateSize.
    this.SizeChanged += new EventHandler(this.PictureComboBox_SizeChanged);
    this.mOwner = owner;
    this.InitializeComponent();
    // The combo is added after the fill-docked panel, so it lies below the panel in z-order. The
    // panel shows the selection, while this combo supplies the drop-down list.
    this.Controls.Add((System.Windows.Forms.Control) this.IntComboBox);
    this.IntComboBox.Left = 0;
    this.IntComboBox.Top = 0;
    // Bottom-aligns the combo inside the control; the Top = 0 set just before is overwritten here.
    this.IntComboBox.Top = this.Height - this.IntComboBox.Height;
    this.ButtonDropDown.BackColor = SystemColors.Control;
    this.ButtonDropDown.Cursor = Cursors.Arrow;
    this.ButtonDropDown.Width = 20;
    // Makes the left picture square, as wide as the control is high.
    this.PictureBoxLeft.Width = this.Height;
  }

  internal virtual System.Windows.Forms.Button ButtonDropDown
  {
    get => this._ButtonDropDown;
    [MethodImpl(MethodImplOptions.Synchronized)] set
    {
      // A freshly created delegate still unsubscribes the old one, because delegates compare equal
      // by target and method.
      EventHandler eventHandler = new EventHandler(this.ButtonDropDown_Click);
      if (this._ButtonDropDown != null)
        this._ButtonDropDown.Click -= eventHandler;
      this._ButtonDropDown = value;
      if (this._ButtonDropDown == null)
        return;
      this._ButtonDropDown.Click += eventHandler;
    }
  }

  internal virtual PictureComboBox.InternalComboBox IntComboBox
  {
    get => this._IntComboBox;
    [MethodImpl(MethodImplOptions.Synchronized)] set
    {
      EventHandler eventHandler = new EventHandler(this.IntComboBox_SelectedIndexChanged);
      if (this._IntComboBox != null)
        this._IntComboBox.SelectedIndexChanged -= eventHandler;
      this._IntComboBox = value;
      if (this._IntComboBox == null)
        return;
      this._IntComboBox.SelectedIndexChanged += eventHandler;
    }
  }

  internal virtual System.Windows.Forms.Panel PanelOutter
  {
    get => this._PanelOutter;
    [MethodImpl(MethodImplOptions.Synchronized)] set => this._PanelOutter = value;
  }

  internal virtual System.Windows.Forms.PictureBox PictureBoxLeft
  {
    get => this._PictureBoxLeft;
    [MethodImpl(MethodImplOptions.Synchronized)] set
    {
      MouseEventHandler mouseEventHandler = new MouseEventHandler(this.PictureBoxLeft_MouseDown);
      if (this._PictureBoxLeft != null)
        this._PictureBoxLeft.MouseDown -= mouseEventHandler;
      this._PictureBoxLeft = value;
      if (this._PictureBoxLeft == null)
        return;
      this._PictureBoxLeft.MouseDown += mouseEventHandler;
    }
  }

  internal virtual System.Windows.Forms.Label LabelText
  {
    get => this._LabelText;
    [MethodImpl(MethodImplOptions.Synchronized)] set
    {
      MouseEventHandler mouseEventHandler = new MouseEventHandler(this.LabelText_MouseDown);
      if (this._LabelText != null)
        this._LabelText.MouseDown -= mouseEventHandler;
      this._LabelText = value;
      if (this._LabelText == null)
        return;
      this._LabelText.MouseDown += mouseEventHandler;
    }
  }

  private void InitializeComponent()
  {
    System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof (PictureComboBox));
    this.ButtonDropDown = new System.Windows.Forms.Button();
    this.IntComboBox = new PictureComboBox.InternalComboBox();
    this.PanelOutter = new System.Windows.Forms.Panel();
    this.LabelText = new System.Windows.Forms.Label();
    this.PictureBoxLeft = new System.Windows.Forms.PictureBox();
    this.PanelOutter.SuspendLayout();
    this.SuspendLayout();
    this.ButtonDropDown.Dock = DockStyle.Right;
    this.ButtonDropDown.Image = (System.Drawing.Image) resources.GetObject("ButtonDropDown.Image");
    this.ButtonDropDown.Location = new Point(184, 0);
    this.ButtonDropDown.Name = nameof (ButtonDropDown);
    this.ButtonDropDown.Size = new Size(20, 20);
    this.ButtonDropDown.TabIndex = 1;
    this.IntComboBox.DrawMode = DrawMode.OwnerDrawFixed;
    this.IntComboBox.ItemWidth = 0;
    this.IntComboBox.Location = new Point(0, 0);
    this.IntComboBox.Name = "IntComboBox";
    this.IntComboBox.Size = new Size(121, 21);
    this.IntComboBox.TabIndex = 0;
    this.PanelOutter.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
    this.PanelOutter.Controls.Add((System.Windows.Forms.Control) this.LabelText);
    this.PanelOutter.Controls.Add((System.Windows.Forms.Control) this.PictureBoxLeft);
    this.PanelOutter.Controls.Add((System.Windows.Forms.Control) this.ButtonDropDown);
    this.PanelOutter.Dock = DockStyle.Fill;
    this.PanelOutter.Location = new Point(0, 0);
    this.PanelOutter.Name = "PanelOutter";
    this.PanelOutter.Size = new Size(208, 24);
    this.PanelOutter.TabIndex = 2;
    this.LabelText.BackColor = Color.White;
    this.LabelText.Dock = DockStyle.Fill;
    this.LabelText.Location = new Point(32, 0);
    this.LabelText.Name = "LabelText";
    this.LabelText.Size = new Size(152, 20);
    this.LabelText.TabIndex = 3;
    this.PictureBoxLeft.BackColor = Color.White;
    this.PictureBoxLeft.Dock = DockStyle.Left;
    this.PictureBoxLeft.Location = new Point(0, 0);
    this.PictureBoxLeft.Name = "PictureBoxLeft";
    this.PictureBoxLeft.Size = new Size(32, 20);
    this.PictureBoxLeft.SizeMode = PictureBoxSizeMode.StretchImage;
    this.PictureBoxLeft.TabIndex = 2;
    this.PictureBoxLeft.TabStop = false;
    this.Controls.Add((System.Windows.Forms.Control) this.PanelOutter);
    this.Name = nameof (PictureComboBox);
    this.Size = new Size(208, 24);
    this.PanelOutter.ResumeLayout(false);
    this.ResumeLayout(false);
  }

  public Control Owner => (Control) this.mOwner;

  public int ItemWidth
  {
    get => this.IntComboBox.ItemWidth;
    set => this.IntComboBox.ItemWidth = value;
  }

  public int ItemHeight
  {
    get => this.IntComboBox.ItemHeight;
    set
    {
      this.IntComboBox.ItemHeight = value;
      // Resizes the control immediately so it matches the new item height.
      this.UpdateSize();
    }
  }

  internal System.Windows.Forms.ComboBox.ObjectCollection Items => this.IntComboBox.Items;

  private void PictureComboBox_SizeChanged(object sender, EventArgs e) => this.UpdateSize();

  /// <summary>
  /// Keeps the control one item high, plus the 3D border of the outer panel (2 px each side).
  /// </summary>
  private void UpdateSize()
  {
    // For example, an ItemHeight of 16 gives a height of 20. Setting Height raises SizeChanged
    // again, and the equality check ends that second pass.
    int height = this.IntComboBox.ItemHeight + 4;
    if (this.Height != height)
      this.Height = height;
  }

  /// <summary>
  /// The label and picture change only when this method is called; the SelectedIndexChanged handler
  /// below does not call it.
  /// </summary>
  public void RefreshPicture()
  {
    // Every item must be a PictureComboBoxItem. A null selection clears both the label and the
    // picture.
    PictureComboBoxItem selectedItem = (PictureComboBoxItem) this.IntComboBox.SelectedItem;
    if (selectedItem == null)
    {
      this.LabelText.Text = "";
      this.PictureBoxLeft.Image = (System.Drawing.Image) null;
    }
    else
    {
      this.LabelText.Text = selectedItem.Text;
      this.PictureBoxLeft.Image = selectedItem.Image;
    }
  }

  private void ButtonDropDown_Click(object sender, EventArgs e) => this.IntComboBox.DroppedDown = true;

  private void IntComboBox_SelectedIndexChanged(object sender, EventArgs e)
  {
    // Pushes the inner combo's index to the owner's item list, keeping both selections in step.
    this.mOwner.Items.SelectedIndex = this.IntComboBox.SelectedIndex;
  }

  private void LabelText_MouseDown(object sender, MouseEventArgs e) => this.IntComboBox.DroppedDown = true;

  private void PictureBoxLeft_MouseDown(object sender, MouseEventArgs e) => this.IntComboBox.DroppedDown = true;

  internal class InternalComboBox : System.Windows.Forms.ComboBox
  {
    /// <summary>
    /// Width in pixels of the image column. The value 0, set by InitializeComponent, gives a
    /// zero-width image and text starting at x = 2.
    /// </summary>
    private int mItemWidth;

    public InternalComboBox() => this.DrawMode = DrawMode.OwnerDrawFixed;

    public int ItemWidth
    {
      get => this.mItemWidth;
      set => this.mItemWidth = value;
    }

    protected override void OnDrawItem(DrawItemEventArgs e)
    {
      Graphics graphics = e.Graphics;
      // A negative index has no item to draw, so only the default drawing runs.
      if (e.Index < 0)
      {
        base.OnDrawItem(e);
        return;
      }
      PictureComboBoxItem pictureComboBoxItem = (PictureComboBoxItem) this.Items[e.Index];
      // For example, bounds (0, 0, 200, 20) with ItemWidth 16 give an image at (2, 2, 16, 16) and
      // text starting at x = 18 with width 182.
      Rectangle imageBounds = e.Bounds;
      imageBounds.Width = this.mItemWidth;
      imageBounds.X += 2;
      imageBounds.Y += 2;
      imageBounds.Height -= 4;
      RectangleF textBounds = (RectangleF) e.Bounds;
      // X is set to an absolute value rather than offset from the bounds, so the text column
      // always starts ItemWidth + 2 pixels from the left.
      textBounds.X = (float) (this.mItemWidth + 2);
      textBounds.Width -= (float) (this.mItemWidth + 2);
      // Selected rows are filled with the highlight colour and their text is drawn in the back
      // colour. Other rows are filled with the back colour and their text is drawn in the fore
      // colour.
      if ((e.State & DrawItemState.Selected) != DrawItemState.None)
      {
        graphics.FillRectangle((System.Drawing.Brush) new SolidBrush(SystemColors.Highlight), e.Bounds);
        if (pictureComboBoxItem.Image != null)
          graphics.DrawImage(pictureComboBoxItem.Image, imageBounds);
        graphics.DrawString(pictureComboBoxItem.Text, this.Font, (System.Drawing.Brush) new SolidBrush(this.BackColor), textBounds);
      }
      else
      {
        graphics.FillRectangle((System.Drawing.Brush) new SolidBrush(this.BackColor), e.Bounds);
        if (pictureComboBoxItem.Image != null)
          graphics.DrawImage(pictureComboBoxItem.Image, imageBounds);
        graphics.DrawString(pictureComboBoxItem.Text, this.Font, (System.Drawing.Brush) new SolidBrush(this.ForeColor), textBounds);
      }
      base.OnDrawItem(e);
    }
  }
}

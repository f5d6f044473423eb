/*
 * Hosts a DevExpress SimpleButton as a ToolStrip item that the designer offers for status strips.
 * Image and Text read and write the hosted button directly. Each set re-runs setStyle, so the
 * image position follows whether both an image and text are present. The item's size comes from
 * the button's own best-size calculation.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace Autodesk.DataManagement.Client.Framework.Forms.Controls
{
  [EditorBrowsable(EditorBrowsableState.Never)]
  [Browsable(false)]
  [ToolStripItemDesignerAvailability(ToolStripItemDesignerAvailability.StatusStrip)]
  public class ButtonToolStripItem : ToolStripControlHost
  {
    public ButtonToolStripItem()
      : base(new SimpleButton())
    {
      // The base constructor keeps the new SimpleButton as Control. The cast gets it back so that
      // the style setup below and every property can use it.
      m_btn = Control as SimpleButton;
      if (m_btn == null)
        return;

      m_btn.ButtonStyle = BorderStyles.UltraFlat;
      m_btn.TabStop = true;
    }

    [Description("Gets or sets the image displayed within the button control.")]
    [Category("Appearance")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [Browsable(true)]
    public override Image Image
    {
      get
      {
        return m_btn.Image;
      }
      set
      {
        m_btn.Image = value;
        setStyle();
      }
    }

    public Control ActualControl
    {
      get { return m_btn; }
    }

    public override string Text
    {
      get
      {
        return m_btn.Text;
      }
      set
      {
        m_btn.Text = value; setStyle();
      }
    }

    private void setStyle()
    {
      // An image with text is placed MiddleLeft; every other combination is centered. This runs
      // on each Image or Text set.
      if (Image == null || string.IsNullOrEmpty(Text))
        m_btn.ImageLocation = ImageLocation.MiddleCenter;
      else
        m_btn.ImageLocation = ImageLocation.MiddleLeft;
    }

    SimpleButton m_btn = null;

    public override Size GetPreferredSize(Size constrainingSize)
    {
      // Returns the button's own best size and ignores constrainingSize.
      return m_btn.CalcBestSize();
    }
  }
}

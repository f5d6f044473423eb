/*
 * Small user control that holds the close picture box and the horizontal scroll bar
 * CustomTabControl uses as left/right arrows. Both are exposed through properties, and their
 * layout and images come from resources.
 */
namespace Autodesk.Gis.Forms
{
    using System.Windows.Forms;
    using System.Drawing;
    using System.ComponentModel;

    [ToolboxItem(false)]
    public class CustomTabControlButtons : UserControl
    {
        private HScrollBar hScrollBar1;
        private PictureBox pictureBoxClose;
        private ImageList imageList1;
        private IContainer components;

        public CustomTabControlButtons()
        {
            this.InitializeComponent();
            // Takes a copy of the image list's first image, replacing any image set from
            // resources.
            this.pictureBoxClose.Image = new Bitmap(this.imageList1.Images[0]);
        }
        /// <summary>
        /// CustomTabControl uses this close-picture height as the strip's height.
        /// </summary>
        public int TheHeight
        {
            get
            {
                return this.pictureBoxClose.Height;
            }
        }
        public PictureBox CloseButton
        {
            get
            {
                return this.pictureBoxClose;
            }
        }
        public HScrollBar LeftRightButtons
        {
            get
            {
                return this.hScrollBar1;
            }
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            this.components = new Container();
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(CustomTabControlButtons));
            this.hScrollBar1 = new HScrollBar();
            this.pictureBoxClose = new PictureBox();
            this.imageList1 = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.AccessibleDescription = resources.GetString("hScrollBar1.AccessibleDescription");
            this.hScrollBar1.AccessibleName = resources.GetString("hScrollBar1.AccessibleName");
            this.hScrollBar1.Anchor = (AnchorStyles)resources.GetObject("hScrollBar1.Anchor");
            this.hScrollBar1.BackgroundImage = (Image)resources.GetObject("hScrollBar1.BackgroundImage");
            this.hScrollBar1.Dock = (DockStyle)resources.GetObject("hScrollBar1.Dock");
            this.hScrollBar1.Enabled = (bool)resources.GetObject("hScrollBar1.Enabled");
            this.hScrollBar1.Font = (Font)resources.GetObject("hScrollBar1.Font");
            this.hScrollBar1.ImeMode = (ImeMode)resources.GetObject("hScrollBar1.ImeMode");
            this.hScrollBar1.Location = (Point)resources.GetObject("hScrollBar1.Location");
            this.hScrollBar1.Maximum = 1000000000;
            this.hScrollBar1.Minimum = -1000000000;
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.RightToLeft = (RightToLeft)resources.GetObject("hScrollBar1.RightToLeft");
            this.hScrollBar1.Size = (Size)resources.GetObject("hScrollBar1.Size");
            this.hScrollBar1.TabIndex = (int)resources.GetObject("hScrollBar1.TabIndex");
            this.hScrollBar1.Visible = (bool)resources.GetObject("hScrollBar1.Visible");
            // 
            // pictureBoxClose
            // 
            this.pictureBoxClose.AccessibleDescription = resources.GetString("pictureBoxClose.AccessibleDescription");
            this.pictureBoxClose.AccessibleName = resources.GetString("pictureBoxClose.AccessibleName");
            this.pictureBoxClose.Anchor = (AnchorStyles)resources.GetObject("pictureBoxClose.Anchor");
            this.pictureBoxClose.BackgroundImage = (Image)resources.GetObject("pictureBoxClose.BackgroundImage");
            this.pictureBoxClose.Dock = (DockStyle)resources.GetObject("pictureBoxClose.Dock");
            this.pictureBoxClose.Enabled = (bool)resources.GetObject("pictureBoxClose.Enabled");
            this.pictureBoxClose.Font = (Font)resources.GetObject("pictureBoxClose.Font");
            this.pictureBoxClose.Image = (Image)resources.GetObject("pictureBoxClose.Image");
            this.pictureBoxClose.ImeMode = (ImeMode)resources.GetObject("pictureBoxClose.ImeMode");
            this.pictureBoxClose.Location = (Point)resources.GetObject("pictureBoxClose.Location");
            this.pictureBoxClose.Name = "pictureBoxClose";
            this.pictureBoxClose.RightToLeft = (RightToLeft)resources.GetObject("pictureBoxClose.RightToLeft");
            this.pictureBoxClose.Size = (Size)resources.GetObject("pictureBoxClose.Size");
            this.pictureBoxClose.SizeMode = (PictureBoxSizeMode)resources.GetObject("pictureBoxClose.SizeMode");
            this.pictureBoxClose.TabIndex = (int)resources.GetObject("pictureBoxClose.TabIndex");
            this.pictureBoxClose.TabStop = false;
            this.pictureBoxClose.Text = resources.GetString("pictureBoxClose.Text");
            this.pictureBoxClose.Visible = (bool)resources.GetObject("pictureBoxClose.Visible");
            // 
            // imageList1
            // 
            this.imageList1.ImageSize = (Size)resources.GetObject("imageList1.ImageSize");
            this.imageList1.ImageStream = (ImageListStreamer)resources.GetObject("imageList1.ImageStream");
            this.imageList1.TransparentColor = Color.Black;
            // 
            // CustomTabControlButtons
            // 
            this.AccessibleDescription = resources.GetString("$this.AccessibleDescription");
            this.AccessibleName = resources.GetString("$this.AccessibleName");
            this.AutoScroll = (bool)resources.GetObject("$this.AutoScroll");
            this.AutoScrollMargin = (Size)resources.GetObject("$this.AutoScrollMargin");
            this.AutoScrollMinSize = (Size)resources.GetObject("$this.AutoScrollMinSize");
            this.BackgroundImage = (Image)resources.GetObject("$this.BackgroundImage");
            this.Controls.Add(this.pictureBoxClose);
            this.Controls.Add(this.hScrollBar1);
            this.Enabled = (bool)resources.GetObject("$this.Enabled");
            this.Font = (Font)resources.GetObject("$this.Font");
            this.ImeMode = (ImeMode)resources.GetObject("$this.ImeMode");
            this.Location = (Point)resources.GetObject("$this.Location");
            this.Name = "CustomTabControlButtons";
            this.RightToLeft = (RightToLeft)resources.GetObject("$this.RightToLeft");
            this.Size = (Size)resources.GetObject("$this.Size");
            this.ResumeLayout(false);
        }
    }
}

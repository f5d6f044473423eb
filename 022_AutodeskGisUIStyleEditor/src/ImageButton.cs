/*
 * Makes a picture box act as a button by swapping its image from an assigned image list as the
 * mouse and the enabled state change. The list is indexed by the four state constants, and each
 * handler returns early when no list is set.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace Autodesk.Gis.UI.StyleEditor
{
    /// <summary>
    /// Provides ToolStripButton style button to have a button but still use HiRes images
    /// </summary>
    public partial class ImageButton : PictureBox
    {
        /// <summary>
        /// These are indexes into the image list; the list needs at least four images, because
        /// index 3 is read when the control is disabled.
        /// </summary>
        private const int Normal = 0;
        private const int HighLighted = 1;
        private const int Pushed = 2;
        private const int Disabled = 3;

        private ImageList buttonImageList;

        public ImageButton()
        {
            InitializeComponent();
        }

        public ImageList ButtonImageList
        {
            set
            {
                // A null list stops the image changes but keeps whatever image is already shown.
                if (value == null)
                {
                    this.buttonImageList = null;
                    return;
                }

                this.buttonImageList = value;
                // A new list shows its normal image right away.
                base.Image = buttonImageList.Images[Normal];
            }
            get
            {
                return this.buttonImageList;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            // Call the OnPaint method of the base class.
            base.OnPaint(pe);
        }

        private void ImageButton_MouseEnter(object sender, EventArgs e)
        {
            if (ButtonImageList == null)
                return;

            base.Image = ButtonImageList.Images[HighLighted];
        }

        private void ImageButton_MouseLeave(object sender, EventArgs e)
        {
            if (ButtonImageList == null)
                return;

            base.Image = ButtonImageList.Images[Normal];
        }

        private void ImageButton_EnabledChanged(object sender, EventArgs e)
        {
            if (ButtonImageList == null)
                return;

            base.Image = ButtonImageList.Images[(this.Enabled ? Normal : Disabled)];
        }

        private void ImageButton_MouseDown(object sender, MouseEventArgs e)
        {
            if (ButtonImageList == null)
                return;

            base.Image = ButtonImageList.Images[Pushed];
        }

        /// <summary>
        /// Goes back to the normal image, not the highlighted one, even if the pointer is still
        /// over the control.
        /// </summary>
        private void ImageButton_MouseUp(object sender, MouseEventArgs e)
        {
            if (ButtonImageList == null)
                return;

            base.Image = ButtonImageList.Images[Normal];
        }

        /// <summary>
        /// Wires the private handlers above; without these subscriptions the image never changes.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // ImageButton
            // 
            this.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.EnabledChanged += new System.EventHandler(this.ImageButton_EnabledChanged);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.ImageButton_MouseDown);
            this.MouseEnter += new System.EventHandler(this.ImageButton_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.ImageButton_MouseLeave);
            this.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ImageButton_MouseUp);
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}

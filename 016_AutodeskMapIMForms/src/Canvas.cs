using System.ComponentModel;
using System.Drawing;
using Autodesk.Map.IM.Forms.Ui.Interfaces;

namespace Autodesk.Map.IM.Forms
{
    /// <summary>
    /// Logical drawing surface. Drawing goes into an image of the control's size, which the
    /// control shows; Refresh puts what was drawn on the screen.
    /// </summary>
    [ToolboxItem(true)]
    public class Canvas : Control
    {
        private readonly ICanvas mGui;

        private readonly CanvasDraw mDraw;

        private Bitmap mImage;

        private Graphics mGraphics;

        public Canvas()
        {
            if (IsDesktop)
            {
                mGui = new Ui.Desktop.Canvas(this);
            }
            Gui = (IControl)mGui;
            mDraw = new CanvasDraw(this);
        }

        [Browsable(false)]
        public new Ui.Desktop.Canvas Desktop => (Ui.Desktop.Canvas)base.Desktop;

        /// <summary>
        /// Drawing surface of the control's current size; a new, empty one is made after the
        /// control was resized.
        /// </summary>
        [Browsable(false)]
        public Graphics Graphics
        {
            get
            {
                Size size = new Size(System.Math.Max(1, Size.Width), System.Math.Max(1, Size.Height));
                if (mImage == null || mImage.Size != size)
                {
                    mGraphics?.Dispose();
                    Bitmap old = mImage;
                    mImage = new Bitmap(size.Width, size.Height);
                    mGraphics = Graphics.FromImage(mImage);
                    if (Desktop != null)
                    {
                        Desktop.Image = mImage;
                    }
                    old?.Dispose();
                }
                return mGraphics;
            }
        }

        [Browsable(false)]
        public CanvasDraw Draw => mDraw;

        /// <summary>
        /// Fills the surface with the control's back colour.
        /// </summary>
        public void Clear()
        {
            Clear(Desktop?.BackColor ?? Color.White);
        }

        public void Clear(Color backgroundcolor)
        {
            Graphics.Clear(backgroundcolor);
        }

        public void Refresh()
        {
            Desktop?.Refresh();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                mGraphics?.Dispose();
                mImage?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
